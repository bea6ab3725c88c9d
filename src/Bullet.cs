/*
 * Runs each projectile from spawn to removal. Start adjusts some stats by myID, registers the
 * bullet in GameMainData's player or enemy bullet list and starts movement, and OnDestroy takes it
 * out of that list again. Update moves the bullet forward every frame and retires it when it
 * leaves the attack area or goes too far. Move is the hit handler: it spends one point of
 * Life_2Penetrate, then either retires the bullet, turns it, or spawns Shrapnel_Obj children and
 * retires the parent. Del is the single exit path: movement and effects stop, the collider goes,
 * and the object is destroyed one second later.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
    public bool Enemy_Key = false;
    public int myID;
    public int Enemy_ID;
    public float Life_1Shrapnel;
    public float Life_2Penetrate;
    public float Life_3Rebound;
    /// <summary>
    /// Maximum travel distance for myID 100, copied from Speed in Start and measured from the spawn
    /// point in OldPos; Move also uses it as the reach for picking a new target.
    /// </summary>
    private float LightningLong;
    public float Speed;
    public float Power;
    /// <summary>
    /// Margin used two ways: a bullet must pass the attack bounds by more than Offset before it is
    /// retired, and myID 110 aims at points inset by Offset * 10 from each edge.
    /// </summary>
    public float Offset = 0.1f;
    public GameObject Shrapnel_Obj;
    /// <summary>
    /// Stays false until Start has registered the bullet and goes false again in Del, so Update
    /// neither moves nor re-checks a bullet that is being removed.
    /// </summary>
    bool Move_Key = false;
    private Vector3 OldPos;
    public GameObject[] Del_OBJ;
    public ParticleSystem[] FX;

    void Start () {
        // Worked example: Power 10 with Life_1Shrapnel 3 becomes 30; a Life_1Shrapnel of 0 makes
        // Power 0.
        if (myID == 111) {   //分裂额外增加武器伤害
            Power *= Life_1Shrapnel;
        }

        // Penetration is taken from Life_3Rebound so the hit count follows it: with Life_3Rebound
        // 3, Move drops penetration to 2, 1, then 0 and retires the bullet on the third hit when
        // Life_1Shrapnel is 0.
        if (myID == 100) {   //拉闪电武器 反弹次数等于触电次数
            Life_2Penetrate = Life_3Rebound;
        }
        LightningLong = Speed;



        // OldPos is recorded only here, so the myID 100 distance check measures from where the
        // bullet first started moving, not from its last turn.
        OldPos = gameObject.transform.position;
        if (GameMainData.Instance != null) {
            if (Enemy_Key) {
                GameMainData.Instance.EnemyBulletListAdd(this);
            }
            else {
                GameMainData.Instance.BulletListAdd(this);
            }
        }
        Move_Key = true;
    }

    private void OnDestroy() {
        if (GameMainData.Instance != null) {
            if (Enemy_Key) {
                GameMainData.Instance.EnemyBulletListRemove(this);
            }
            else {
                GameMainData.Instance.BulletListRemove(this);
            }
        }
    }

    /// <summary>
    /// Can be reached several times, from Update and from Move; the one-second delayed destroy
    /// leaves time for the stopped particle trails to fade.
    /// </summary>
    public void Del() {
        Move_Key = false;
        if (FX.Length > 0) {    //一定时间内自动隐藏尾巴
            for (int i = 0; i < FX.Length; i++) {
                FX[i].Stop();
            }
        }
        if (Del_OBJ.Length > 0) {
            for (int i = 0; i < Del_OBJ.Length; i++) {
                Destroy(Del_OBJ[i]);
            }
        }
        // Removing the collider right away stops further trigger hits during the one-second delay.
        Destroy(gameObject.GetComponent<Collider>());
        Destroy(gameObject, 1);
    }

    void Update() {
        if (Move_Key) {
            // Moves along the bullet's own forward axis, so any rotation set by Move or by the
            // rebound code below changes the path from the next frame on.
            gameObject.transform.Translate(Vector3.forward * Speed * Time.deltaTime);

            Vector3 ThisPos = gameObject.transform.position;   //判断是否超出范围  并且销毁OBJ

            if (myID == 100) {   //闪电限制距离
                // Example: with Speed 8 the bullet is retired once it is 8 units from OldPos,
                // which at that speed is about one second of flight.
                if (LightningLong <= Vector3.Distance(OldPos, gameObject.transform.position)) {
                    Del();
                }
            }

            if (myID == 110) {   //回旋超出范围
                // A myID 110 bullet that leaves the bounds is turned toward a random point inside
                // them, at its own height and inset by Offset * 10 (1 unit at the default 0.1),
                // and one rebound is spent. Once Life_3Rebound reaches 0 the else branch retires
                // it on the next frame, wherever it is.
                if (Life_3Rebound > 0) {
                    if (
                    ThisPos.x < GameMainData.Instance.myAttackMinPos.x
                    ||
                    ThisPos.x > GameMainData.Instance.myAttackMaxPos.x
                    ||
                    ThisPos.z < GameMainData.Instance.myAttackMinPos.z
                    ||
                    ThisPos.z > GameMainData.Instance.myAttackMaxPos.z
                    ) {
                        gameObject.transform.rotation = Quaternion.LookRotation(new Vector3(UnityEngine.Random.Range(GameMainData.Instance.myAttackMinPos.x + Offset * 10, GameMainData.Instance.myAttackMaxPos.x - Offset * 10), ThisPos.y, UnityEngine.Random.Range(GameMainData.Instance.myAttackMinPos.z + Offset * 10, GameMainData.Instance.myAttackMaxPos.z - Offset * 10)) - ThisPos);
                        Life_3Rebound--;
                    }
                }
                else {
                    Del();
                }
            }
            else {
                // Every other myID, myID 100 included, is retired only after it passes an edge by
                // more than Offset.
                if (
                    ThisPos.x + Offset < GameMainData.Instance.myAttackMinPos.x  //子弹超出边界
                    ||
                    ThisPos.x - Offset > GameMainData.Instance.myAttackMaxPos.x  //子弹超出边界
                    ||
                    ThisPos.z + Offset < GameMainData.Instance.myAttackMinPos.z  //子弹超出边界
                    ||
                    ThisPos.z - Offset > GameMainData.Instance.myAttackMaxPos.z  //子弹超出边界
                    ) {
                    Del();
                }
            }
        }
    }

    /// <summary>
    /// Called by Enemy.OnTriggerEnter for each hit by a player bullet. A bullet with penetration
    /// left or a nonzero Life_1Shrapnel stays alive unless its myID branch below calls Del; a myID
    /// without a branch just keeps flying unchanged.
    /// </summary>
    public void Move() {

        Life_2Penetrate -= 1;  //扣除单枚子弹穿透力

        // Example: Life_2Penetrate 2 and Life_1Shrapnel 0 survive the first hit with 1 and are
        // retired on the second.
        if (Life_2Penetrate < 1 && Life_1Shrapnel == 0) {
            Del();
        }
        else {
            // myID 10 ignores the hit and keeps its course.
            if (myID == 10) {   //近距离火焰换弹道
                return;
            }
            if (myID == 111) {  //追踪子弹
                // A new target is picked only when more than one enemy is in the group; a null
                // entry, or a group of one or none, gives a random heading instead.
                if (GameMainData.Instance.EnemyGroup.Count > 1) {
                    int i = Random.Range(0, GameMainData.Instance.EnemyGroup.Count);
                    if (GameMainData.Instance.EnemyGroup[i] != null) {
                        gameObject.transform.rotation = Quaternion.LookRotation(GameMainData.Instance.EnemyGroup[i].gameObject.transform.position - gameObject.transform.position);
                    }
                    else {
                        // The int overload of Random.Range excludes its upper bound, so the yaw is
                        // a whole degree from 0 to 359.
                        gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, Random.Range(0, 360), 0));
                    }
                }
                else {
                    gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, Random.Range(0, 360), 0));
                }
                return;
            }


            //判断子弹类型
            if (myID == 1) {    //二连
                // Children are spread over 180 degrees centred on the current yaw: with 3 children
                // at yaw 0 they get -90, 0 and 90. Children are set up with no shrapnel, one hit
                // and no rebounds, so each ends on its first hit.
                if (Life_1Shrapnel >= 2) {
                    float temp_Y = gameObject.transform.rotation.eulerAngles.y;
                    temp_Y -= 90;
                    float tempAdd = 180 / (Life_1Shrapnel - 1);
                    for (int i = 0; i < Life_1Shrapnel; i++) {
                        // The fields set on t right after Instantiate are in place before the
                        // child's Start runs, which happens later, so Start sees Speed, Power and
                        // the counters given here.
                        Bullet t = Instantiate(Shrapnel_Obj, transform.position, Quaternion.Euler(Vector3.up * (temp_Y + tempAdd * i))).GetComponent<Bullet>();
                        t.Speed = Speed;
                        t.Power = Power;
                        t.Life_1Shrapnel = 0;
                        t.Life_2Penetrate = 1;
                        t.Life_3Rebound = 0;
                    }
                }
                else {
                    Bullet t = Instantiate(Shrapnel_Obj, transform.position, transform.rotation).GetComponent<Bullet>();
                    t.Speed = Speed;
                    t.Power = Power;
                    t.Life_1Shrapnel = 0;
                    t.Life_2Penetrate = 1;
                    t.Life_3Rebound = 0;
                }
                Del();
            }


            else if (myID == 11) {    //三连
                // Same spread over 60 degrees: 4 children at yaw 0 get -30, -10, 10 and 30. These
                // children inherit the penetration left after this hit.
                if (Life_1Shrapnel > 1) {
                    float temp_Y = gameObject.transform.rotation.eulerAngles.y;
                    temp_Y -= 30;
                    float tempAdd = 60 / (Life_1Shrapnel - 1);
                    for (int i = 0; i < Life_1Shrapnel; i++) {
                        Bullet t = Instantiate(Shrapnel_Obj, transform.position, Quaternion.Euler(Vector3.up * (temp_Y + tempAdd * i))).GetComponent<Bullet>();
                        t.Speed = Speed;
                        t.Power = Power;
                        t.Life_1Shrapnel = 0;
                        t.Life_2Penetrate = Life_2Penetrate;
                        t.Life_3Rebound = 0;
                    }
                }
                else {
                    Bullet t = Instantiate(Shrapnel_Obj, transform.position, transform.rotation).GetComponent<Bullet>();
                    t.Speed = Speed;
                    t.Power = Power;
                    t.Life_1Shrapnel = 0;
                    t.Life_2Penetrate = Life_2Penetrate;
                    t.Life_3Rebound = 0;
                }
                Del();
            }


            else if (myID == 101) { //生成追踪子弹
                // Spawns Life_1Shrapnel children, each aimed at a random enemy. With more than one
                // enemy but a null entry, the child keeps the identity rotation and flies along
                // world forward; with one or none it gets a random yaw.
                for (int i = 0; i < Life_1Shrapnel; i++) {
                    Quaternion tempAngle = Quaternion.identity;
                    if (GameMainData.Instance.EnemyGroup.Count > 1) {
                        int temp = Random.Range(0, GameMainData.Instance.EnemyGroup.Count);
                        if (GameMainData.Instance.EnemyGroup[temp] != null) {
                            tempAngle = Quaternion.LookRotation(GameMainData.Instance.EnemyGroup[temp].gameObject.transform.position - gameObject.transform.position);
                        }
                    }
                    else {
                        tempAngle = Quaternion.Euler(Vector3.up * Random.Range(0, 360));
                    }
                    Bullet t = Instantiate(Shrapnel_Obj, transform.position, tempAngle).GetComponent<Bullet>();
                    t.Speed = Speed;
                    t.Power = Power;
                    t.Life_1Shrapnel = 0;
                    // Children get Life_3Rebound both as penetration and as rebounds.
                    t.Life_2Penetrate = Life_3Rebound;
                    t.Life_3Rebound = Life_3Rebound;
                }
                Del();
            }


            else if (myID == 100) { //拉闪电子弹
                // Chains to a random enemy only when the group has more than one member and the
                // chosen one is non-null and closer than LightningLong; every other case retires
                // the bullet.
                if (GameMainData.Instance.EnemyGroup.Count > 1) {
                    int temp = Random.Range(0, GameMainData.Instance.EnemyGroup.Count);
                    if (GameMainData.Instance.EnemyGroup[temp] != null) {
                        if (LightningLong > Vector3.Distance(gameObject.transform.position, GameMainData.Instance.EnemyGroup[temp].gameObject.transform.position)) {
                            Quaternion tempAngle = Quaternion.LookRotation(GameMainData.Instance.EnemyGroup[temp].gameObject.transform.position - gameObject.transform.position);
                            gameObject.transform.rotation = tempAngle;
                        }
                        else {
                            Del();
                        }
                    }
                    else {
                        Del();
                    }
                }
                else {
                    Del();
                }
            }
        }
    }
}
