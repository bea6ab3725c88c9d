/*
 * Drives a boss that flies in, hovers with a small drift and fires four guns on a fixed frame
 * schedule, and handles its damage, death and loot drop. OnEnable resets the pooled object on each
 * activation. FixedUpdate, unless the stage is paused or the boss is dead, calls FireHandler and
 * then MoveHandler. MoveHandler ends the entry at z < 3 by showing the life bar and switching to
 * Fight, which both starts FireHandler's schedule and lets OnDemage lower life. At zero life,
 * OnDead shakes the model, and three seconds later the boss is returned and loot drops.
 */
using System.Collections.Generic;
using QFramework;
using UnityEngine;
using DG.Tweening;


public class Boss2_1Controller : EnemyController
{
    /// <summary>
    /// The child model transform is tilted by MoveHandler and shaken on death, separately from the
    /// root, which carries the movement.
    /// </summary>
    private Transform modelContainer;
    /// <summary>
    /// Pool keys for the explosion and the loot. The diamond key gets a suffix _0 to _2 when it is
    /// used.
    /// </summary>
    private string explosionDir = "Prefabs/Effect/BossEnemyExplosion";
    private string diamondDir = "Prefabs/DropItem/Diamond2";
    private string redEnvelope3Dir = "Prefabs/DropItem/RedEnvelopeItem3";
    private string bulletDir = "Prefabs/EnemyBullet/EnemyBullet1";
    private float generateTime;//生成时间

    /// <summary>
    /// The counter wraps once it passes this value, so one fire cycle is 401 fixed steps. At
    /// Unity's default step of 0.02 s, that is about 8 seconds.
    /// </summary>
    private int totalFireCircleFrameCount = 400;//一次开火周期总帧数

    public string bossName = "波音747";
    /// <summary>
    /// FireHandler indexes this list from 0 to 3, so at least four guns must be assigned.
    /// </summary>
    public List<EnemyFireGunController> fireGunList;//开火点列表

    private GameObject PlaneOBJ;//模型
    private List<Material> OBJRender;

    /// <summary>
    /// This counter is not reset in OnEnable, so a reused boss continues its cycle from the count
    /// it last reached.
    /// </summary>
    private int fireCircleFrameCount;//开火周期计时器

    /// <summary>
    /// Caches the children once. Awake runs before the first OnEnable, which uses modelContainer.
    /// </summary>
    private void Awake()
    {
        modelContainer = transform.GetChildByName("ModelContainer");
        PlaneOBJ = transform.GetChildByName("Boss2").gameObject;
        OBJRender = new List<Material>();

    }
    // Start is called before the first frame update
    void Start()
    {

    }
    /// <summary>
    /// Restores full life and the entry state on every activation, including reuse from the pool.
    /// It also registers pause and resume handlers, which OnDisable removes.
    /// </summary>
    private void OnEnable()
    {
        isDead = false;
        autoAimedMissileCount = 0;
        autoFollowedBulletCount = 0;
        life = lifeMax;
        generateTime = Time.time;
        state = EnemyState.Enter;
        StageManager.Instance.StartBossFight();
        modelContainer.localRotation = Quaternion.identity;
        modelContainer.localPosition = Vector3.zero;
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GameResume, OnResume);
        ChangeColor();
    }
    public override void OnPause(params object[] paramList)
    {
    }

    public override void OnResume(params object[] paramList)
    {

    }

    private Vector3 GetEulerAngle(Vector3 angle)
    {
        if (angle.z > 180)
        {
            angle.z -= 360;//欧拉角变为正负180   X轴和Y轴同理
        }
        return angle;
    }



    /// <summary>
    /// Once isDead is set, this stops calling ActionCircle, so the boss holds still while the death
    /// shake plays.
    /// </summary>
    private void FixedUpdate()
    {
        if (StageManager.Instance.isPause)
        {
            return;
        }
        if (isDead)
        {
            return;
        }
        ActionCircle();

    }

    //动作循环
    private void ActionCircle()
    {
        // Firing runs before movement. On the tick where MoveHandler switches to Fight, the first
        // shot therefore comes on the next tick, at count 0.
        FireHandler();
        MoveHandler();
    }

    private void FireHandler()
    {
        // Each gun is started once per cycle at its own count: gun 0 at 0, gun 1 at 30, gun 2 at
        // 60 and gun 3 at 150. Counts 151 to 400 start nothing.
        if (state != EnemyState.Fight)
        {
            return;
        }
        if (fireCircleFrameCount == 0)
        {
            //开局右后翼开火
            fireGunList[0].StartFire();
        }
        else if (fireCircleFrameCount == 30)
        {
            //左后翼开火
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 60)
        {
            //机械开火
            fireGunList[2].StartFire();
        }
        else if (fireCircleFrameCount == 150)
        {
            //尾部开火
            fireGunList[3].StartFire();
        }
        // The count climbs to 401 and then wraps to 0, so the next call restarts the schedule with
        // gun 0.
        fireCircleFrameCount++;
        if (fireCircleFrameCount > totalFireCircleFrameCount)
        {
            fireCircleFrameCount = 0;
        }
    }

    private void MoveHandler()
    {
        // Entry slides the root 0.1 per step along world -z. Once z < 3, the life bar appears and
        // the boss switches to a slow drift.
        if (state == EnemyState.Enter && transform.position.z < 3)
        {
            FightInfoPanelController.Instance.ShowBossLife();
            FightInfoPanelController.Instance.RefreshBossLife(bossName, life, lifeMax);
            state = EnemyState.Fight;
        }
        if (state == EnemyState.Enter)
        {
            transform.Translate(Vector3.back * 0.1f, Space.World);
        }
        else if (state == EnemyState.Fight)
        {
            // The tilt targets follow the drift: a roll of ±20 for sideways movement and a pitch
            // of ±10 for forward and back. If a direction field holds neither of its two values,
            // that axis neither moves nor tilts.
            int rotX = 0;//X轴 中 垂直移动
            int rotZ = 0;//Z轴 中 水平移动
            //左右飞机左右上下飘
            if (horizonDirection == MoveDirection.Left)
            {
                transform.Translate(Vector3.left * 0.005f, Space.World);
                rotZ = -20;
                // The direction flips only after the position passes ±0.5. At 0.005 per step, a
                // full sweep takes about 200 steps.
                if (transform.position.x < -0.5)
                {
                    horizonDirection = MoveDirection.Right;
                }
            }
            else if (horizonDirection == MoveDirection.Right)
            {
                rotZ = 20;
                transform.Translate(Vector3.right * 0.005f, Space.World);
                if (transform.position.x > 0.5)
                {
                    horizonDirection = MoveDirection.Left;
                }
            }

            //上下飞机左右上下飘
            if (verticalDirection == MoveDirection.Up)
            {
                rotX = 10;
                // Forward and back drift moves 0.002 per step between 2.8 and 3.2, which also
                // takes about 200 steps per sweep.
                transform.Translate(Vector3.forward * 0.002f, Space.World);
                if (transform.position.z > 3.2f)
                {
                    verticalDirection = MoveDirection.Down;
                }
            }
            else if (verticalDirection == MoveDirection.Down)
            {
                rotX = -10;
                transform.Translate(Vector3.back * 0.002f, Space.World);
                if (transform.position.z < 2.8f)
                {
                    verticalDirection = MoveDirection.Up;
                }
            }
            //模型平滑的根据上下左右飘动状态旋转  视觉上更生动
            modelContainer.localRotation = Quaternion.Lerp(modelContainer.localRotation, Quaternion.Euler(new Vector3(rotX, 0, rotZ)), 0.1f);
        }

    }

    public override void OnDemage(int demage)
    {
        if (state != EnemyState.Fight)
        {
            return;
        }
        // Damage is ignored until the entry ends. Life is clamped at 0, so 30 life taking 50
        // damage shows 0, and the bar is refreshed even on the killing hit.
        life -= demage;
        if (life <= 0)
        {
            life = 0;
            OnDead();
        }
        FightInfoPanelController.Instance.RefreshBossLife(bossName, life, lifeMax);
    }

    public override void OnDead()
    {
        // The isDead guard keeps the kill count and OnBossDead to a single call. The shake and the
        // delayed return both last 3 seconds.
        if (isDead)
        {
            return;
        }
        isDead = true;
        //爆炸特效
        //播放爆炸3s后还回对象池 生成掉落物奖励
        FightPlayerInfoManager.Instance.killEnemyCount++;
        StageManager.Instance.OnBossDead();
        modelContainer.DOShakePosition(3.0f, new Vector3(0.3f, 0.3f, 0.3f), 10, 90, false, true);
        modelContainer.DOShakeRotation(3.0f, new Vector3(10, 10, 10), 10, 90);
        // Invoke finds the method by its name string, so the string must change together with the
        // method name.
        Invoke("ReturnGameObject3SecondsLater", 3.0f);
        GameObject effect = PoolManager.Instance.GetObject(explosionDir);
        effect.transform.SetParent(MapManager.Instance.explosionEffectContainer);
        effect.transform.position = this.transform.position;
        effect.transform.rotation = Quaternion.identity;

    }


    private void ReturnGameObject3SecondsLater()
    {
        // Returns the boss, clears other pending Invokes, hides the life bar, and then drops loot
        // at the boss's current position.
        ReturnGameObject();
        CancelInvoke();
        //生成掉落物到自己的位置
        FightInfoPanelController.Instance.HideBossLife();
        //生成钻石
        for (int i = 0; i < 20; i++)
        {
            ////生成随机数字 0到2 三种分值钻石随机出现
            int prefabNumber = Random.Range(0, 3);
            // Random.Range with integer bounds excludes 3, so the key ends in _0, _1 or _2.
            string dir = diamondDir + "_" + prefabNumber;
            GameObject data = PoolManager.Instance.GetObject(dir);
            data.transform.SetParent(MapManager.Instance.itemContainer);
            data.transform.position = this.transform.position;//生成位置为死亡时位置
            //生成目标点 要散开
            int radius = Random.Range(0, 360);
            float circleRadius = 1.5f;
            // Twenty steps of 18 degrees cover the full circle. For example, i = 5 gives 90
            // degrees and an offset of (0, 0, 1.5).
            Vector3 targetPostion = transform.position + new Vector3(Mathf.Cos(Mathf.Deg2Rad * i * 18), 0, Mathf.Sin(Mathf.Deg2Rad * i * 18)) * circleRadius;
            data.GetComponent<DiamondController>().SetExplosionTargetPosition(targetPostion);
            data.transform.rotation = Quaternion.identity;

        }
        //第二圈生成钻石
        for (int i = 0; i < 20; i++)
        {
            ////生成随机数字 0到2 三种分值钻石随机出现
            int prefabNumber = Random.Range(0, 3);
            string dir = diamondDir + "_" + prefabNumber;
            GameObject data = PoolManager.Instance.GetObject(dir);
            data.transform.SetParent(MapManager.Instance.itemContainer);
            data.transform.position = this.transform.position;//生成位置为死亡时位置
            //生成目标点 要散开
            int radius = Random.Range(0, 360);
            float circleRadius = 1f;
            // The middle ring has radius 1 and the same angles as the outer ring.
            Vector3 targetPostion = transform.position + new Vector3(Mathf.Cos(Mathf.Deg2Rad * i * 18), 0, Mathf.Sin(Mathf.Deg2Rad * i * 18)) * circleRadius;
            data.GetComponent<DiamondController>().SetExplosionTargetPosition(targetPostion);
            data.transform.rotation = Quaternion.identity;
        }
        for (int i = 0; i < 20; i++)
        {
            ////生成随机数字 0到2 三种分值钻石随机出现
            int prefabNumber = Random.Range(0, 3);
            string dir = diamondDir + "_" + prefabNumber;
            GameObject data = PoolManager.Instance.GetObject(dir);
            data.transform.SetParent(MapManager.Instance.itemContainer);
            data.transform.position = this.transform.position;//生成位置为死亡时位置
            //生成目标点 要散开
            int radius = Random.Range(0, 360);
            float circleRadius = 0.5f;
            // The inner ring has radius 0.5, so the rings drop 60 diamonds in all.
            Vector3 targetPostion = transform.position + new Vector3(Mathf.Cos(Mathf.Deg2Rad * i * 18), 0, Mathf.Sin(Mathf.Deg2Rad * i * 18)) * circleRadius;
            data.GetComponent<DiamondController>().SetExplosionTargetPosition(targetPostion);
            data.transform.rotation = Quaternion.identity;
        }
        //生成红包
        GameObject redEnvelopeObj = PoolManager.Instance.GetObject(redEnvelope3Dir);
        // The red envelope is placed at the center of the rings.
        redEnvelopeObj.transform.rotation = Quaternion.identity;
        redEnvelopeObj.transform.SetParent(MapManager.Instance.itemContainer);
        redEnvelopeObj.transform.position = this.transform.position;
        redEnvelopeObj.transform.rotation = Quaternion.identity;
    }

    private void OnDisable()
    {
        // Pairs with the registration in OnEnable, so reuse from the pool does not stack handlers.
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }
    private void OnDestroy()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }
    public void ChangeColor()
    {
        // About one enable in ten keeps the current colors. Otherwise a dress id from 1000 to 1018
        // and three random colors are applied.
        if (Random.Range(0, 100) < 10)
        {
            return;
        }
        //从id20个飞机中选择一个
        int planeId = Random.Range(0, 19);
        //机翼颜色
        Color r = StaticFunction.Instance.GetRandomColor();
        //机身颜色
        Color g = StaticFunction.Instance.GetRandomColor();
        //尾翼颜色
        Color b = StaticFunction.Instance.GetRandomColor();
        SetPlaneColor(1000 + planeId, r, g, b);
    }

    /// <summary>
    /// 设置飞机的颜色
    /// </summary>
    /// <param name="dressID">飞机模型id</param>
    /// <param name="colorR">三个部分颜色</param>
    /// <param name="colorG"></param>
    /// <param name="colorB"></param>
    public void SetPlaneColor(int dressID, Color colorR, Color colorG, Color colorB)
    {
        Debug.LogError("dressID:" + dressID);
        // Collects the first material of each skinned and plain mesh renderer, leaving out the
        // instance named Tail. renderer.materials yields per-renderer copies, so the changes stay
        // on this boss.
        if (PlaneOBJ != null)
        {
            //清空
            OBJRender.Clear();
            foreach (SkinnedMeshRenderer render in PlaneOBJ.GetComponentsInChildren<SkinnedMeshRenderer>())
            {
                Material mat = render.materials[0];
                if (mat.name != "Tail (Instance)")
                {
                    OBJRender.Add(mat);
                }
            }
            foreach (MeshRenderer render in PlaneOBJ.GetComponentsInChildren<MeshRenderer>())
            {
                Material mat = render.materials[0];
                if (mat.name != "Tail (Instance)")
                {
                    OBJRender.Add(mat);
                }
            }
        }
        int Dress = dressID;
        if (Dress != 0)
        {
            // The resource path is built from the id: for example, 1012 loads
            // Color_Dress/Dress1012.
            Texture2D textureA = Resources.Load("Color_Dress/Dress" + Dress) as Texture2D;
            foreach (Material mat in OBJRender)
            {
                //RGB通道
                mat.SetTexture("_RGBColorTex", textureA);
            }
            //2000以内改变飞机的颜色
            if (Dress > 0 && Dress < 2000)
            {
                // The ids from ChangeColor always fall below 2000, so all three color slots get
                // set.
                Color colorA = colorR;
                Color colorD = colorG;
                Color colorC = colorB;
                foreach (Material mat in OBJRender)
                {
                    mat.SetColor("_RColor", colorA);
                    mat.SetColor("_GColor", colorD);
                    mat.SetColor("_BColor", colorC);

                }
            }
        }

    }
}
