/*
 * Runs a second boss enemy with the same lifecycle: an enter phase flying in along z, a fight
 * phase that fires guns from fireGunList on a repeating step schedule chosen by difficulty while
 * swaying within a small box, and a death sequence. OnEnable resets the fight state, registers
 * pause and resume handlers and recolours the model. FixedUpdate drives firing, then movement, and
 * stops both while paused or dead. OnDemage feeds OnDead, which shakes the model, spawns an
 * explosion and after three seconds returns the boss and scatters drops.
 */
using System.Collections.Generic;
using DG.Tweening;
using QFramework;
using UnityEngine;

public class Boss4_1Controller : EnemyController
{
	/// <summary>
	/// Resource paths for PoolManager.GetObject; diamondDir is a prefix that the drop loops
	/// complete with "_0", "_1" or "_2".
	/// </summary>
	private string explosionDir = "Prefabs/Effect/BossEnemyExplosion";
    private string diamondDir = "Prefabs/DropItem/Diamond2";
    private string bulletDir = "Prefabs/EnemyBullet/EnemyBullet1";
    private string redEnvelope3Dir = "Prefabs/DropItem/RedEnvelopeItem3";

    /// <summary>
    /// The label RefreshBossLife shows on the life bar.
    /// </summary>
    public string bossName = "波音747";

    /// <summary>
    /// Child that takes the movement tilt and the death shake; its local pose is zeroed on each
    /// activation.
    /// </summary>
    private Transform modelContainer;

    float generateTime;

    /// <summary>
    /// Indexed directly: Easy uses guns 0 to 2, Normal and Hard also gun 3, so the list needs at
    /// least three or four entries or indexing throws.
    /// </summary>
    public System.Collections.Generic.List<EnemyFireGunController> fireGunList;

    private GameObject PlaneOBJ;
    /// <summary>
    /// Holds the material instances SetPlaneColor collects and recolours.
    /// </summary>
    private System.Collections.Generic.List<Material> OBJRender;

    /// <summary>
    /// Step position in the fire loop, shared by all schedules; it advances only on live, unpaused
    /// Fight steps.
    /// </summary>
    private int fireCircleFrameCount = 0;

    /// <summary>
    /// Counts run 0 to 600 before wrapping, a loop of 601 fixed steps.
    /// </summary>
    private int easyTotalFireCircleFrameCount = 600;
    private int normalTotalFireCircleFrameCount = 600;
    private int hardTotalFireCircleFrameCount = 600;

    /// <summary>
    /// Runs once before the first OnEnable, which needs modelContainer and calls ChangeColor.
    /// </summary>
    private void Awake()
    {
        modelContainer = this.transform.GetChildByName("ModelContainer");
        PlaneOBJ = this.transform.GetChildByName("Boss4").gameObject;
        OBJRender = new System.Collections.Generic.List<Material>();

    }

    private void Start()
    {

    }

    /// <summary>
    /// Executed on every activation, including pool reuse, so life, state, counters and the model
    /// pose are reset here; StageManager is told a boss fight has begun.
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

        // Matched by unregistration in OnDisable and OnDestroy.
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GameResume, OnResume);

        ChangeColor();
    }

    /// <summary>
    /// Empty because FixedUpdate already skips all action while StageManager reports a pause.
    /// </summary>
    public override void OnPause(params object[] paramList)
    {

    }

    public override void OnResume(params object[] paramList)
    {

    }

    /// <summary>
    /// Converts a z angle above 180 to its negative form, e.g. 300 becomes -60; other components
    /// are returned unchanged.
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
    /// Fixed steps give the schedules a frame-rate-independent clock; a dead boss freezes in place
    /// until the delayed cleanup.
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

    private void ActionCircle()
    {
        // Firing runs before moving, so the step that enters Fight fires nothing and count 0 fires
        // on the following step.
        FireHandler();
        MoveHandler();
    }

    private void FireHandler()
    {
        if (state != EnemyState.Fight)
        {
            return;
        }
        // Read each step; an unlisted difficulty uses the Easy schedule.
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
    /// Fires gun 0 at 0, gun 1 at 100, gun 2 at 150, then gun 1 again at 200, 300, 350, 400 and
    /// 500; steps 50, 180, 250 and 450 match a branch that fires nothing, and all other steps fire
    /// nothing too.
    /// </summary>
    private void EasyFireHandler()
    {
        if (state != EnemyState.Fight)
        { return; }

        if (fireCircleFrameCount == 0)
        {
            fireGunList[0].StartFire();
        }
        else if (fireCircleFrameCount == 50)
        {
        }
        else if (fireCircleFrameCount == 100)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 150)
        {
            fireGunList[2].StartFire();
        }
        else if (fireCircleFrameCount == 180)
        {

        }
        else if (fireCircleFrameCount == 200)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 250)
        {

        }
        else if (fireCircleFrameCount == 300)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 350)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 400)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 450)
        {

        }
        else if (fireCircleFrameCount == 500)
        {
            fireGunList[1].StartFire();
        }

        // Incrementing after the checks lets count 0 fire on the first Fight step; 600 becomes
        // 601, exceeds the total and wraps to 0.
        fireCircleFrameCount++;
        if (fireCircleFrameCount > easyTotalFireCircleFrameCount)
        {
            fireCircleFrameCount = 0;
        }
    }

    /// <summary>
    /// Fires gun 0 at 0 and 250, gun 1 at 100, 200, 350 and 500, gun 2 at 150 and gun 3 at 450.
    /// </summary>
    private void NormalFireHandler()
    {
        if (state != EnemyState.Fight)
        { return; }

        if (fireCircleFrameCount == 0)
        {
            fireGunList[0].StartFire();
        }
        else if (fireCircleFrameCount == 50)
        {
        }
        else if (fireCircleFrameCount == 100)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 150)
        {
            fireGunList[2].StartFire();
        }
        else if (fireCircleFrameCount == 180)
        {

        }
        else if (fireCircleFrameCount == 200)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 250)
        {
            fireGunList[0].StartFire();
        }
        else if (fireCircleFrameCount == 300)
        {

        }
        else if (fireCircleFrameCount == 350)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 400)
        {

        }
        else if (fireCircleFrameCount == 450)
        {
            fireGunList[3].StartFire();
        }
        else if (fireCircleFrameCount == 500)
        {
            fireGunList[1].StartFire();
        }

        fireCircleFrameCount++;
        if (fireCircleFrameCount > normalTotalFireCircleFrameCount)
        {
            fireCircleFrameCount = 0;
        }
    }

    /// <summary>
    /// Fires at every multiple of 50 plus step 180: gun 0 at 0 and 250, gun 1 at 50, 180, 300, 400
    /// and 500, gun 2 at 150, gun 3 at 100, 200, 350, 450 and 550.
    /// </summary>
    private void HardFireHandler()
    {
        if (state != EnemyState.Fight)
        { return; }

        if (fireCircleFrameCount == 0)
        {
            fireGunList[0].StartFire();
        }
        else if (fireCircleFrameCount == 50)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 100)
        {
            fireGunList[3].StartFire();
        }
        else if (fireCircleFrameCount == 150)
        {
            fireGunList[2].StartFire();
        }
        else if (fireCircleFrameCount == 180)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 200)
        {
            fireGunList[3].StartFire();
        }
        else if (fireCircleFrameCount == 250)
        {
            fireGunList[0].StartFire();
        }
        else if (fireCircleFrameCount == 300)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 350)
        {
            fireGunList[3].StartFire();
        }
        else if (fireCircleFrameCount == 400)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 450)
        {
            fireGunList[3].StartFire();
        }
        else if (fireCircleFrameCount == 500)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 550)
        {
            fireGunList[3].StartFire();
        }
        // The total compared here is also 600, so this loop has the same 601-step length as the
        // others.
        fireCircleFrameCount++;
        if (fireCircleFrameCount > normalTotalFireCircleFrameCount)
        {
            fireCircleFrameCount = 0;
        }
    }

    /// <summary>
    /// In Enter the boss moves 0.1 units per step along its local back axis until world z falls
    /// below 3; because the check runs before the move, Fight and the life bar begin one step after
    /// crossing.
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
            // Tilt targets: ±20 degrees of roll from the horizontal direction, ±10 of pitch from
            // the vertical; 0 when a direction is neither handled value.
            int leftRight = 0;
            int upDown = 0;

            // Sweeps x between -0.5 and 0.5 at 0.005 per step, roughly 200 steps each way,
            // flipping once a bound is passed.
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

            // Sweeps z between 2.8 and 3.2 at 0.002 per step, also roughly 200 steps each way.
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

            // Each step moves 10% of the way from the current tilt to the target, so the model
            // eases into new tilts after a flip.
            modelContainer.localRotation = Quaternion.Lerp(modelContainer.localRotation,
                Quaternion.Euler(new Vector3(upDown, 0, leftRight)), 0.1f);

        }
    }

    /// <summary>
    /// Ignores hits before Fight. Life is floored at 0 and the bar is refreshed after OnDead, so it
    /// reads 0; extra hits after death keep life at 0 and OnDead returns early.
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
    /// Guarded so the kill count and OnBossDead happen once per activation; isDead also halts
    /// FixedUpdate. Shakes last 3 seconds, the same as the delay before cleanup.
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

        modelContainer.DOShakePosition(3, new Vector3(0.3f,0.3f,0.3f));
        modelContainer.DOShakeRotation(3, new Vector3(10, 10, 10));
        Invoke("ReturnGameObject3SecondsLater", 3);

        // Placed under the map's effect container, not the boss, so the effect stays put while the
        // model shakes.
        var explosion = PoolManager.Instance.GetObject(explosionDir);
        explosion.transform.SetParent(MapManager.Instance.explosionEffectContainer);
        explosion.transform.position = this.transform.position;
        explosion.transform.rotation = Quaternion.identity;
    }

    /// <summary>
    /// Returns the boss through ReturnGameObject, cancels pending Invokes on this component, hides
    /// the life bar and then spawns drops at the boss's last position.
    /// </summary>
    void ReturnGameObject3SecondsLater()
    {
        ReturnGameObject();
        CancelInvoke();
        FightInfoPanelController.Instance.HideBossLife();

        // Three rings of 20 diamonds at radii 1.5, 1 and 0.5, spaced 18 degrees apart; e.g. i = 10
        // gives 180 degrees and a middle-ring target offset of (-1, 0, 0).
        for (int i = 0; i < 20; i++)
        {
            // Integer Range excludes 3, so one of three variants, 0 to 2, is chosen; the local
            // name shadows the field prefix.
            int diamondType = UnityEngine.Random.Range(0, 3);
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

        // A single red envelope drops at the boss position once the rings are placed.
        var redEnvelope = PoolManager.Instance.GetObject(redEnvelope3Dir);
        redEnvelope.transform.rotation = Quaternion.identity;
        redEnvelope.transform.SetParent(MapManager.Instance.itemContainer);
        redEnvelope.transform.position = this.transform.position;
        redEnvelope.transform.rotation = Quaternion.identity;
    }

    /// <summary>
    /// Pairs with OnEnable's registration so an inactive boss is not left registered.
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
        // Yields 0 to 18, so dress IDs 1000 to 1018 are used, each with three independently random
        // channel colours.
        int modeType = UnityEngine.Random.Range(0, 19);

        Color randomColorR = StaticFunction.Instance.GetRandomColor();
        Color randomColorG = StaticFunction.Instance.GetRandomColor();
        Color randomColorB = StaticFunction.Instance.GetRandomColor();

        SetPlaneColor(1000 + modeType, randomColorR, randomColorG, randomColorB);

    }

    /// <summary>
    /// Each call clears OBJRender and refills it with the first material of every skinned and plain
    /// mesh renderer under PlaneOBJ, skipping the one named "Tail (Instance)"; renderer.materials
    /// yields per-renderer instances, so only this boss changes colour.
    /// </summary>
    public void SetPlaneColor(int dressID, Color colorR, Color colorG, Color colorB)
    {
        Debug.LogError("dressID:" + dressID);
        // With a null PlaneOBJ the list keeps its previous materials and those are recoloured.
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

        // ID 0 changes nothing; other IDs load "Color_Dress/Dress" plus the ID as _RGBColorTex,
        // e.g. 1012 loads "Color_Dress/Dress1012", and IDs 1 to 1999 also receive the three
        // channel colours.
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
