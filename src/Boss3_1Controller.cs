/*
 * Runs one boss enemy through an enter-then-fight cycle on Unity's fixed timestep. OnEnable resets
 * life, state and the step counter and registers pause and resume handlers. Each FixedUpdate,
 * unless the stage is paused or the boss is dead, runs the fire schedule and then movement.
 * Movement flies the boss in until its z drops below 3, which shows the life bar and switches to
 * Fight; only then does the schedule for the current difficulty fire guns from fireGunList at
 * fixed step numbers in a repeating loop. Damage that empties life triggers OnDead, which shakes
 * the model, spawns an explosion and, three seconds later, returns the boss and scatters diamond
 * and red-envelope drops.
 */
using DG.Tweening;
using QFramework;
using UnityEngine;

public class Boss3_1Controller : EnemyController
{
    /// <summary>
    /// Resource paths handed to PoolManager.GetObject; diamondDir is only a prefix, completed with
    /// "_0", "_1" or "_2" when the drops are spawned.
    /// </summary>
    private string explosionDir = "Prefabs/Effect/BossEnemyExplosion";
    private string diamondDir = "Prefabs/DropItem/Diamond2";
    private string bulletDir = "Prefabs/EnemyBullet/EnemyBullet1";
    private string redEnvelope3Dir = "Prefabs/DropItem/RedEnvelopeItem3";

    /// <summary>
    /// Passed to RefreshBossLife so the fight panel labels the life bar with it.
    /// </summary>
    public string bossName = "波音747";

    /// <summary>
    /// Child that carries the visible tilt and the death shake; OnEnable zeroes its local pose so a
    /// reused boss starts level.
    /// </summary>
    private Transform modelContainer;

    float generateTime;

    /// <summary>
    /// The schedules index this list directly: Easy uses guns 0 to 5, Normal and Hard also 6 and 7,
    /// so it needs at least six or eight entries or the indexer throws ArgumentOutOfRangeException.
    /// </summary>
    public System.Collections.Generic.List<EnemyFireGunController> fireGunList;

    private GameObject PlaneOBJ;
    /// <summary>
    /// Filled by SetPlaneColor with the material instances that get recoloured.
    /// </summary>
    private System.Collections.Generic.List<Material> OBJRender;

    /// <summary>
    /// Step counter shared by all three fire schedules; it only advances on steps where the boss is
    /// in Fight, alive and not paused.
    /// </summary>
    private int fireCircleFrameCount = 0;

    /// <summary>
    /// A handler resets the counter once it exceeds its total, so 600 yields counts 0 to 600, a
    /// loop of 601 fixed steps.
    /// </summary>
    private int easyTotalFireCircleFrameCount = 600;
    private int normalTotalFireCircleFrameCount = 600;
    private int hardTotalFireCircleFrameCount = 600;

    private void Awake()
    {
        // Lookups run once, before the first OnEnable, which already uses modelContainer and calls
        // ChangeColor.
        modelContainer = this.transform.GetChildByName("ModelContainer");
        PlaneOBJ = this.transform.GetChildByName("Boss3").gameObject;
        OBJRender = new System.Collections.Generic.List<Material>();

    }

    private void Start()
    {

    }

    /// <summary>
    /// Runs on every activation, including reuse from the pool, so per-fight state is reset here
    /// rather than in Awake: full life, Enter state, counter at 0, and a new boss fight announced
    /// to StageManager.
    /// </summary>
    void OnEnable()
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
        fireCircleFrameCount = 0;

        // Registered here and removed in both OnDisable and OnDestroy, so an inactive boss is not
        // left registered.
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GameResume, OnResume);

        ChangeColor();
    }

    /// <summary>
    /// Left empty: pausing takes effect through the isPause check in FixedUpdate, which halts
    /// firing and movement alike.
    /// </summary>
    public override void OnPause(params object[] paramList)
    {

    }

    public override void OnResume(params object[] paramList)
    {

    }

    /// <summary>
    /// Maps a z angle above 180 to its signed equivalent, e.g. 340 becomes -20; x and y pass
    /// through unchanged.
    /// </summary>
    Vector3 GetEulerAngle(Vector3 angle)
    {
        if (angle.z > 180)
        {
            angle.z -= 360;
        }
        return angle;
    }

    /// <summary>
    /// Running in FixedUpdate makes the schedule's step numbers count fixed steps, independent of
    /// render frame rate; a dead boss stops moving and firing but stays until the delayed cleanup.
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
        // Firing is evaluated before moving, so on the step that switches Enter to Fight nothing
        // fires; count 0 fires on the next step.
        ActionCircle();
    }

    private void ActionCircle()
    {
        FireHandler();
        MoveHandler();
    }

    private void FireHandler()
    {
        if (state != EnemyState.Fight)
        {
            return;
        }
        // Difficulty is read every step; any value other than the three listed falls back to the
        // Easy schedule.
        switch (StageManager.Instance.bossDifficult)
        {
            case EnemyDifficult.Easy:
                EasyFireHandler();
                break;
            case EnemyDifficult.Normal:
                NormalFireHandler();
                break;
            case EnemyDifficult.Hard:
                HardFireHandler();
                break;
            default:
                EasyFireHandler();
                break;
        }
    }

    /// <summary>
    /// Opening wave: gun 4 at 0, gun 5 at 100, guns 0, 1 and 2 at 150, 180 and 210, gun 3 at 300;
    /// second wave: guns 0, 1 and 2 at 450, 480 and 510, gun 5 at 540. The two if chains test
    /// disjoint values, so at most one branch fires per step.
    /// </summary>
    private void EasyFireHandler()
    {
        if (state != EnemyState.Fight)
        { return; }

        if (fireCircleFrameCount == 0)
        {
            fireGunList[4].StartFire();
        }
        else if (fireCircleFrameCount == 100)
        {
            fireGunList[5].StartFire();
        }
        else if (fireCircleFrameCount == 150)
        {
            fireGunList[0].StartFire();
        }
        else if (fireCircleFrameCount == 180)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 210)
        {
            fireGunList[2].StartFire();
        }
        else if (fireCircleFrameCount == 300)
        {
            fireGunList[3].StartFire();
        }
        //第二波
        if (fireCircleFrameCount == 450)
        {
            fireGunList[0].StartFire();
        }
        else if (fireCircleFrameCount == 480)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 510)
        {
            fireGunList[2].StartFire();
        }
        else if (fireCircleFrameCount == 540)
        {
            fireGunList[5].StartFire();
        }

        // Incrementing after the checks lets count 0 fire on the first Fight step; e.g. count 600
        // becomes 601, exceeds 600 and wraps to 0.
        fireCircleFrameCount++;
        if (fireCircleFrameCount > easyTotalFireCircleFrameCount)
        {
            fireCircleFrameCount = 0;
        }
    }

    /// <summary>
    /// Same timeline as Easy except the step-540 volley, which fires guns 6 and 7 instead of gun 5.
    /// </summary>
    private void NormalFireHandler()
    {
        if (state != EnemyState.Fight)
        { return; }

        if (fireCircleFrameCount == 0)
        {
            fireGunList[4].StartFire();
        }
        else if (fireCircleFrameCount == 100)
        {
            fireGunList[5].StartFire();
        }
        else if (fireCircleFrameCount == 150)
        {
            fireGunList[0].StartFire();
        }
        else if (fireCircleFrameCount == 180)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 210)
        {
            fireGunList[2].StartFire();
        }
        else if (fireCircleFrameCount == 300)
        {
            fireGunList[3].StartFire();
        }
        //第二波
        if (fireCircleFrameCount == 450)
        {
            fireGunList[0].StartFire();
        }
        else if (fireCircleFrameCount == 480)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 510)
        {
            fireGunList[2].StartFire();
        }
        else if (fireCircleFrameCount == 540)
        {
            fireGunList[6].StartFire();
            fireGunList[7].StartFire();
        }

        fireCircleFrameCount++;
        if (fireCircleFrameCount > normalTotalFireCircleFrameCount)
        {
            fireCircleFrameCount = 0;
        }
    }

    /// <summary>
    /// Extends Easy: step 100 fires guns 5, 6 and 7 together, and an extra volley of guns 6 and 7
    /// comes at step 350.
    /// </summary>
    private void HardFireHandler()
    {
        if (state != EnemyState.Fight)
        { return; }

        if (fireCircleFrameCount == 0)
        {
            fireGunList[4].StartFire();
        }
        else if (fireCircleFrameCount == 100)
        {
            fireGunList[5].StartFire();
            fireGunList[6].StartFire();
            fireGunList[7].StartFire();
        }
        else if (fireCircleFrameCount == 150)
        {
            fireGunList[0].StartFire();
        }
        else if (fireCircleFrameCount == 180)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 210)
        {
            fireGunList[2].StartFire();
        }
        else if (fireCircleFrameCount == 300)
        {
            fireGunList[3].StartFire();
        }
        else if (fireCircleFrameCount == 350)
        {
            fireGunList[6].StartFire();
            fireGunList[7].StartFire();
        }

        //第二波
        if (fireCircleFrameCount == 450)
        {
            fireGunList[0].StartFire();
        }
        else if (fireCircleFrameCount == 480)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 510)
        {
            fireGunList[2].StartFire();
        }
        else if (fireCircleFrameCount == 540)
        {
            fireGunList[5].StartFire();
        }

        fireCircleFrameCount++;
        if (fireCircleFrameCount > hardTotalFireCircleFrameCount)
        {
            fireCircleFrameCount = 0;
        }
    }

    /// <summary>
    /// During Enter the boss slides 0.1 units per step along its local back axis until world z
    /// drops below 3; the check precedes the move, so the switch to Fight, with the life bar shown
    /// and refreshed, lands one step after crossing.
    /// </summary>
    private void MoveHandler()
    {
        if (state == EnemyState.Enter && this.transform.position.z < 3f)
        {
            FightInfoPanelController.Instance.ShowBossLife();
            FightInfoPanelController.Instance.RefreshBossLife(bossName, life, lifeMax);
            state = EnemyState.Fight;
        }

        if (state == EnemyState.Enter)
        {
            this.transform.Translate(Vector3.back * 0.1f, Space.Self);
        }
        else if (state == EnemyState.Fight)
        {
            // Target tilts: roll of ±20 degrees from the horizontal direction and pitch of ±10
            // from the vertical; each stays 0 if its direction is neither handled value.
            int leftRight = 0;
            int upDown = 0;

            // Ping-pongs x between -0.5 and 0.5 at 0.005 per step, about 200 steps per sweep; the
            // direction flips only once the bound is passed.
            if (horizonDirection == MoveDirection.Left)
            {
                this.transform.Translate(Vector3.left * 0.005f, Space.Self);
                leftRight = -20;
                if (this.transform.position.x < -0.5)
                {
                    horizonDirection = MoveDirection.Right;
                }
            }
            else if (horizonDirection == MoveDirection.Right)
            {
                leftRight = 20;
                this.transform.Translate(Vector3.right * 0.005f, Space.Self);
                if (this.transform.position.x > 0.5)
                {
                    horizonDirection = MoveDirection.Left;
                }
            }

            // Same ping-pong on z between 2.8 and 3.2 at 0.002 per step, also about 200 steps per
            // sweep.
            if (verticalDirection == MoveDirection.Up)
            {
                upDown = 10;
                this.transform.Translate(Vector3.forward * 0.002f, Space.Self);
                if (this.transform.position.z > 3.2f)
                {
                    verticalDirection = MoveDirection.Down;
                }
            }
            else if (verticalDirection == MoveDirection.Down)
            {
                upDown = -10;
                this.transform.Translate(Vector3.back * 0.002f, Space.Self);
                if (this.transform.position.z < 2.8f)
                {
                    verticalDirection = MoveDirection.Up;
                }
            }

            // Lerp by 0.1 closes 10% of the remaining gap to the target tilt each step, so a
            // direction flip turns the model gradually rather than snapping.
            modelContainer.localRotation = Quaternion.Lerp(modelContainer.localRotation,
                Quaternion.Euler(new Vector3(upDown, 0, leftRight)), 0.1f);

        }
    }

    /// <summary>
    /// Hits are ignored during Enter. Life is clamped at 0 and the panel refresh runs after OnDead,
    /// so the bar shows 0; later hits keep life at 0 and the isDead guard in OnDead stops a second
    /// kill.
    /// </summary>
    public override void OnDemage(int demage)
    {
        if (state != EnemyState.Fight)
        { return; }
        life -= demage;
        if (life <= 0)
        {
            life = 0;
            OnDead();
        }
        FightInfoPanelController.Instance.RefreshBossLife(bossName, life, lifeMax);

    }

    /// <summary>
    /// The isDead guard makes this run once per activation, and setting isDead also stops
    /// FixedUpdate; the 3-second shakes match the 3-second delay before cleanup.
    /// </summary>
    public override void OnDead()
    {
        if (isDead)
        {
            return;
        }
        isDead = true;

        FightPlayerInfoManager.Instance.killEnemyCount++;

        StageManager.Instance.OnBossDead();

        modelContainer.DOShakePosition(3, new Vector3(0.3f, 0.3f, 0.3f));
        modelContainer.DOShakeRotation(3, new Vector3(10, 10, 10));
        Invoke("ReturnGameObject3SecondsLater", 3);

        // The explosion is parented under the map's effect container rather than the boss, so it
        // does not shake with the model.
        var explosion = PoolManager.Instance.GetObject(explosionDir);
        explosion.transform.SetParent(MapManager.Instance.explosionEffectContainer);
        explosion.transform.position = this.transform.position;
        explosion.transform.rotation = Quaternion.identity;
    }

    /// <summary>
    /// Hands the boss back through ReturnGameObject, cancels any pending Invoke on this component,
    /// hides the life bar, then scatters drops around the boss's last position.
    /// </summary>
    void ReturnGameObject3SecondsLater()
    {
        ReturnGameObject();
        CancelInvoke();
        FightInfoPanelController.Instance.HideBossLife();

        // Three rings of 20 diamonds at radii 1.5, 1 and 0.5; i * 18 degrees spaces each ring
        // evenly over 360, e.g. i = 5 gives 90 degrees and an outer target offset of (0, 0, 1.5).
        // Each diamond spawns at the boss and DiamondController receives its target.
        for (int i = 0; i < 20; i++)
        {
            // Integer Range excludes its maximum, so the type is 0, 1 or 2, picking one of three
            // prefab variants.
            int diamondType = UnityEngine.Random.Range(0, 3);
            // This local shadows the field, which keeps the bare prefix for later iterations.
            string diamondDir = this.diamondDir + "_" + diamondType;
            var diamond = PoolManager.Instance.GetObject(diamondDir);
            diamond.transform.SetParent(MapManager.Instance.itemContainer);
            diamond.transform.position = this.transform.position;

            int randomAngle = UnityEngine.Random.Range(0, 360);
            float maxDistance = 1.5f;
            var targetPosition = this.transform.position + new Vector3(Mathf.Cos(Mathf.Deg2Rad * i * 18), 0, Mathf.Sin(Mathf.Deg2Rad * i * 18)) * maxDistance;

            diamond.GetComponent<DiamondController>().SetExplosionTargetPosition(targetPosition);

            diamond.transform.rotation = Quaternion.identity;
        }
        for (int i = 0; i < 20; i++)
        {
            int diamondType = UnityEngine.Random.Range(0, 3);
            string diamondDir = this.diamondDir + "_" + diamondType;
            var diamond = PoolManager.Instance.GetObject(diamondDir);
            diamond.transform.SetParent(MapManager.Instance.itemContainer);
            diamond.transform.position = this.transform.position;

            int randomAngle = UnityEngine.Random.Range(0, 360);
            float maxDistance = 1f;
            var targetPosition = this.transform.position + new Vector3(Mathf.Cos(Mathf.Deg2Rad * i * 18), 0, Mathf.Sin(Mathf.Deg2Rad * i * 18)) * maxDistance;

            diamond.GetComponent<DiamondController>().SetExplosionTargetPosition(targetPosition);

            diamond.transform.rotation = Quaternion.identity;
        }
        for (int i = 0; i < 20; i++)
        {
            int diamondType = UnityEngine.Random.Range(0, 3);
            string diamondDir = this.diamondDir + "_" + diamondType;
            var diamond = PoolManager.Instance.GetObject(diamondDir);
            diamond.transform.SetParent(MapManager.Instance.itemContainer);
            diamond.transform.position = this.transform.position;

            int randomAngle = UnityEngine.Random.Range(0, 360);
            float maxDistance = 0.5f;
            var targetPosition = this.transform.position + new Vector3(Mathf.Cos(Mathf.Deg2Rad * i * 18), 0, Mathf.Sin(Mathf.Deg2Rad * i * 18)) * maxDistance;

            diamond.GetComponent<DiamondController>().SetExplosionTargetPosition(targetPosition);

            diamond.transform.rotation = Quaternion.identity;
        }

        // One red envelope is dropped at the boss position after the diamonds.
        var redEnvelope = PoolManager.Instance.GetObject(redEnvelope3Dir);
        redEnvelope.transform.rotation = Quaternion.identity;
        redEnvelope.transform.SetParent(MapManager.Instance.itemContainer);
        redEnvelope.transform.position = this.transform.position;
        redEnvelope.transform.rotation = Quaternion.identity;
    }

    /// <summary>
    /// Pairs with the registration in OnEnable, so each reactivation registers afresh.
    /// </summary>
    void OnDisable()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }

    void OnDestroy()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }
    /// <summary>
    /// 换色
    /// </summary>
    public void ChangeColor()
    {
        //1/10的机会是原色
        if (UnityEngine.Random.Range(0, 100) < 10)
        {
            return;
        }
        // Range(0, 19) yields 0 to 18, so the dress ID passed on is 1000 to 1018; each of the
        // three channels gets its own random colour.
        int modeType = UnityEngine.Random.Range(0, 19);

        Color randomColorR = StaticFunction.Instance.GetRandomColor();
        Color randomColorG = StaticFunction.Instance.GetRandomColor();
        Color randomColorB = StaticFunction.Instance.GetRandomColor();

        SetPlaneColor(1000 + modeType, randomColorR, randomColorG, randomColorB);

    }

    /// <summary>
    /// Rebuilds OBJRender on each call from the first material of every skinned and plain mesh
    /// renderer under PlaneOBJ, skipping the one named "Tail (Instance)". Reading
    /// renderer.materials gives each renderer its own material instances, hence the " (Instance)"
    /// suffix, so recolouring affects only this boss; other material slots are left as they are.
    /// </summary>
    public void SetPlaneColor(int dressID, Color colorR, Color colorG, Color colorB)
    {
        Debug.LogError("dressID:" + dressID);
        // If PlaneOBJ is null the list is not rebuilt and whatever it already holds is recoloured.
        if (PlaneOBJ != null)
        {
            OBJRender.Clear();
            SkinnedMeshRenderer[] SkinnedMeshRenders = PlaneOBJ.GetComponentsInChildren<SkinnedMeshRenderer>();

            foreach (SkinnedMeshRenderer renderer in SkinnedMeshRenders)
            {
                var mat = renderer.materials[0];
                if (mat.name != "Tail (Instance)")
                {
                    OBJRender.Add(mat);
                }
            }

            MeshRenderer[] meshRenders = PlaneOBJ.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer renderer in meshRenders)
            {
                var mat = renderer.materials[0];
                if (mat.name != "Tail (Instance)")
                {
                    OBJRender.Add(mat);
                }
            }
        }

        // An ID of 0 leaves the materials untouched; any other ID loads "Color_Dress/Dress" plus
        // the ID, e.g. 1007 loads "Color_Dress/Dress1007". Only IDs from 1 to 1999 also get the
        // three channel colours, which covers the 1000 to 1018 that ChangeColor sends.
        int HeadID = dressID;
        if (HeadID != 0)
        {
            Texture2D tex = (Texture2D)Resources.Load("Color_Dress/Dress" + HeadID);
            foreach (var mat in OBJRender)
            {
                mat.SetTexture("_RGBColorTex", tex);
            }
            if (HeadID > 0 && HeadID < 2000)
            {
                foreach (var mat in OBJRender)
                {
                    mat.SetColor("_RColor", colorR);
                    mat.SetColor("_GColor", colorG);
                    mat.SetColor("_BColor", colorB);
                }
            }
        }

    }

}
