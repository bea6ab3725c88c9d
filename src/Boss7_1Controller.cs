/*
 * Drives a boss enemy through three phases: an entry glide, a fighting phase, and a timed death.
 * OnEnable resets the shared state (life, death flag, phase, fire counter) and picks a random
 * paint scheme. FixedUpdate then runs FireHandler before MoveHandler on each physics tick, until
 * the boss dies or the stage pauses. MoveHandler switches the phase from Enter to Fight, which
 * turns on both the difficulty-based gun schedule and damage in OnDemage. When life reaches zero,
 * OnDead shakes the model and schedules ReturnGameObject3SecondsLater, which recycles the object
 * and scatters three rings of diamonds plus one red-envelope item.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using QFramework;

public class Boss7_1Controller : EnemyController
{               
    /// <summary>
    /// Pool key for the explosion effect that OnDead spawns at the boss position.
    /// </summary>
    string explosionDir = "Prefabs/Effect/BossEnemyExplosion";
    string diamondDir = "Prefabs/DropItem/Diamond2";
    string bulletDir = "Prefabs/EnemyBullet/EnemyBullet1";

    /// <summary>
    /// Pool key for the single extra item dropped after the diamond rings.
    /// </summary>
    string redEnvelope3Dir = "Prefabs/DropItem/RedEnvelopeItem3";

    /// <summary>
    /// Child that holds the visible model. Tilt and the death shake are applied here, so the root
    /// transform used for the position checks in MoveHandler is not rotated by them.
    /// </summary>
    Transform modelContainer;
    float generateTime = 0;
    /// <summary>
    /// Name passed to the boss life panel on every refresh.
    /// </summary>
    public string bossName = "波音747";


    /// <summary>
    /// The fire handlers address guns by fixed index. Easy uses 0 to 3, while Normal and Hard also
    /// use 4, so the list needs at least five entries for those difficulties.
    /// </summary>
    public List<EnemyFireGunController> fireGunList;


    /// <summary>
    /// 简单类型总的发射周期
    /// </summary>
    int easyTotalFireCircleFrameCount = 300;
    /// <summary>
    /// 普通类型
    /// </summary>
    int normalTotalFireCircleFrameCount = 300;

    /// <summary>
    /// 困难类型
    /// </summary>
    int hardTotalFireCircleFrameCount = 250;

    /// <summary>
    /// Physics-tick counter shared by all three fire handlers. It counts up from 0 past the
    /// difficulty's total, then wraps to 0, and OnEnable zeroes it for each activation.
    /// </summary>
    int fireCircleFrameCount;



    /// <summary>
    /// Root of the paintable plane model; SetPlaneColor searches it for renderers.
    /// </summary>
    GameObject PlaneOBJ;

    /// <summary>
    /// Material instances collected by SetPlaneColor and then retextured and recolored; the list is
    /// rebuilt on each call.
    /// </summary>
    List<Material> OBJRender;


    private void Awake()
    {
      
        // Both child lookups run once here, and OnEnable and SetPlaneColor use the results on
        // every later activation.
        modelContainer = transform.GetChildByName("ModelContainer");
        PlaneOBJ = transform.GetChildByName("Boss7").gameObject;
        OBJRender = new List<Material>();
    }
    void Start()
    {

    }


    //生成物体的时候开始移动
    private void OnEnable()
    {
        // OnEnable runs on every activation, so each value changed during an earlier life is reset
        // here before the boss enters again.
        isDead = false;
        autoAimedMissileCount = 0;
        autoFollowedBulletCount = 0;

        life = lifeMax;
        generateTime = Time.time;


        // Starting in Enter keeps the guns silent, and keeps OnDemage ignoring hits, until
        // MoveHandler switches to Fight.
        state = EnemyState.Enter;

        //显示Boss的血量
        StageManager.Instance.StartBossFight();
        // Clears any tilt or shake left on the model from an earlier activation.
        modelContainer.localRotation = Quaternion.identity;
        modelContainer.localPosition = Vector3.zero;

        fireCircleFrameCount = 0;

        // These registrations are matched by the unregister calls in OnDisable and OnDestroy.
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GameResume, OnResume);

        ChangeColor();
    }

    /// <summary>
    /// Both handlers do nothing here; pausing is handled by the isPause check at the top of
    /// FixedUpdate.
    /// </summary>
    public override void OnPause(params object[] paramList)
    {
        
    }
    public override void OnResume(params object[] paramList)
    {
      
    }

    /// <summary>
    /// Maps a z angle above 180 into the negative range, so 350 becomes -10; x and y are returned
    /// unchanged.
    /// </summary>
    private Vector3 GetEulerAngle(Vector3 angle)
    {
        if (angle.z > 180)
        {
            angle.z = angle.z - 360;
        }

        return angle;
    }

    /// <summary>
    /// Runs at the fixed physics rate, so every count and per-step distance below is per physics
    /// tick, not per rendered frame.
    /// </summary>
    void FixedUpdate()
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

    void ActionCircle()
    {        
        // Firing is checked before moving. On the tick where MoveHandler switches to Fight,
        // FireHandler still saw Enter, so the first shot comes one tick later at counter 0.
        FireHandler();
        MoveHandler();
    }

    /// <summary>
    /// 开火处理
    /// </summary>
    void FireHandler()
    {
        if (state != EnemyState.Fight)
        {
            return;
        }

        // Any difficulty value other than Easy, Normal or Hard falls back to the Easy schedule.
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
    void EasyFireHandler()
    {
        if (state != EnemyState.Fight)
        {
            return;
        }

        // Easy schedule: gun 0 at tick 0, guns 1 and 2 at tick 100, gun 3 at tick 200, then
        // nothing until the wrap.
        if (fireCircleFrameCount == 0)
        {
            fireGunList[0].StartFire();
        }
        else if (fireCircleFrameCount == 100)
        {
            fireGunList[1].StartFire();
            fireGunList[2].StartFire();
        }        
        else if (fireCircleFrameCount == 200)
        {
            fireGunList[3].StartFire();
        }         

        fireCircleFrameCount++;

        // The test uses > after the increment, so the counter holds 300 for one tick before
        // resetting. A full cycle is therefore 301 ticks (0 through 300).
        if (fireCircleFrameCount > easyTotalFireCircleFrameCount)
        {
            fireCircleFrameCount = 0;
        }           


    }
    void NormalFireHandler()
    {
        if (state != EnemyState.Fight)
        {
            return;
        }

        // Normal fires at ticks 0, 75, 150 and 200, then idles until the same 301-tick wrap.
        if (fireCircleFrameCount == 0)
        {
            fireGunList[0].StartFire();           
            
        }
        else if (fireCircleFrameCount == 75)
        {
            fireGunList[1].StartFire();
            fireGunList[2].StartFire();      
        }

        else if (fireCircleFrameCount == 150)
        {
            fireGunList[3].StartFire();
        }
        else if (fireCircleFrameCount == 200)
        {
            fireGunList[4].StartFire();

        }

        fireCircleFrameCount++;

        if (fireCircleFrameCount > normalTotalFireCircleFrameCount)
        {
            fireCircleFrameCount = 0;
        }
    }
    void HardFireHandler()
    {
        if (state != EnemyState.Fight)
        {
            return;
        }
        // Hard uses a shorter 251-tick cycle (0 through 250). It fires gun 4 twice, at 50 and 150,
        // around the other guns at 0, 80 and 100.
        if (fireCircleFrameCount == 0)
        {
            fireGunList[0].StartFire();

        }
        else if (fireCircleFrameCount == 50)
        {
            fireGunList[4].StartFire();
        }
        else if (fireCircleFrameCount == 80)
        {
            fireGunList[1].StartFire();
            fireGunList[2].StartFire();
        }
        else if (fireCircleFrameCount == 100)
        {
            fireGunList[3].StartFire();
        }
        else if (fireCircleFrameCount == 150)
        {
            fireGunList[4].StartFire();

        }

        fireCircleFrameCount++;

        if (fireCircleFrameCount > hardTotalFireCircleFrameCount)
        {
            fireCircleFrameCount = 0;
        }
    }


    /// <summary>
    /// 移动处理
    /// </summary>
    void MoveHandler()
    {
        // The phase switch is tested before the entry move. The tick that carries z below 3 still
        // moves; the next tick shows the life bar, pushes the current life to it and enters Fight.
        if (state == EnemyState.Enter && transform.position.z < 3f)
        {
            //boss显示  
            FightInfoPanelController.Instance.ShowBossLife();
            FightInfoPanelController.Instance.RefreshBossLife(bossName, life, lifeMax);
            state = EnemyState.Fight;
        }

        if (state == EnemyState.Enter)
        {
            // Entry glide at 0.1 units per tick along the local back axis, until the switch above
            // triggers.
            transform.Translate(Vector3.back * 0.1f);
            return;
        }
        if (state == EnemyState.Fight)
        {
            // Target tilt for this tick: ±20 degrees of roll while sliding sideways, ±10 degrees
            // of pitch while drifting in depth. An axis stays at 0 if its direction is neither
            // value handled below.
            int horizonAngle = 0;
            int verticleAngle = 0;

            //处理X方向的移动
            if (horizonDirection == MoveDirection.Left)
            {
                // Side-to-side sweep at 0.005 units per tick, turning when world x passes -0.5 or
                // 0.5. A 1-unit leg takes about 200 ticks.
                transform.Translate(Vector3.left * 0.005f);
                horizonAngle = -20;

                if (transform.position.x < -0.5)
                {
                    horizonDirection = MoveDirection.Right;
                }
            }
            else if (horizonDirection == MoveDirection.Right)
            {
                horizonAngle = 20;
                transform.Translate(Vector3.right * 0.005f);
                if (transform.position.x > 0.5)
                {
                    horizonDirection = MoveDirection.Left;
                }
            }

            //处理Z轴的移动
            if (verticalDirection == MoveDirection.Up)
            {
                // Depth bob at 0.002 units per tick between world z 2.8 and 3.2, again about 200
                // ticks per leg.
                verticleAngle = 10;
                transform.Translate(Vector3.forward * 0.002f);
                if (transform.position.z > 3.2f)
                {
                    verticalDirection = MoveDirection.Down;
                }
            }
            else if (verticalDirection == MoveDirection.Down)
            {
                verticleAngle = -10;
                transform.Translate(Vector3.back * 0.002f);
                if (transform.position.z < 2.8f)
                {
                    verticalDirection = MoveDirection.Up;
                }
            }

            // Eases the model 10% of the remaining way toward the target tilt each tick, so
            // direction flips become smooth banking instead of snaps.
            modelContainer.localRotation = Quaternion.Lerp(modelContainer.localRotation, Quaternion.Euler(new Vector3(verticleAngle, 0, horizonAngle)), 0.1f);

        }
    }    

    public override void OnDemage(int demage)
    {
        // Hits before the Fight phase are ignored, so the boss cannot be damaged during its entry.
        if (state != EnemyState.Fight)
        {
            return;
        }

        life -= demage;
        // Life is clamped at 0 before OnDead, so the refresh below never shows a negative value.
        // Later hits on a dead boss clamp again, and OnDead returns at its own guard.
        if (life <= 0)
        {
            life = 0;
            OnDead();
        }

        FightInfoPanelController.Instance.RefreshBossLife(bossName, life, lifeMax);
    }

    public override void OnDead()
    {
        // Guard so the kill count and the boss-dead notification happen only once per life,
        // however many hits land at zero life.
        if (isDead)
        {
            return;
        }

        isDead = true;

        //增加产出数量
        FightPlayerInfoManager.Instance.killEnemyCount++;

        StageManager.Instance.OnBossDead();

        // Shakes only the model child for 3 seconds, matching the delay of the Invoke below.
        // isDead already stops FixedUpdate from moving or firing.
        modelContainer.DOShakePosition(3, new Vector3(0.3f, 0.3f, 0.3f), 10);
        modelContainer.DOShakeRotation(3, new Vector3(10, 10, 10), 10);
        //等待3秒钟后再回收
        Invoke("ReturnGameObject3SecondsLater", 3);

        // Explosion effect taken from the pool, placed at the boss position with no rotation.
        GameObject effectGameObject = PoolManager.Instance.GetObject(explosionDir);
        effectGameObject.transform.SetParent(MapManager.Instance.explosionEffectContainer);
        effectGameObject.transform.position = transform.position;

        effectGameObject.transform.rotation = Quaternion.identity;       
    }

   
    /// <summary>
    /// Called by name from OnDead's Invoke, so renaming it means changing that string too.
    /// </summary>
    void ReturnGameObject3SecondsLater()
    {
        //回收至对象池
        ReturnGameObject();
        // CancelInvoke with no arguments cancels every pending Invoke on this component, not just
        // this one.
        CancelInvoke();
        FightInfoPanelController.Instance.HideBossLife();

        //显示宝石
        for (int i = 0; i < 20; i++)
        {
            // Three loops drop 60 diamonds in rings of radius 1.5, 1 and 0.5. The int Range
            // excludes its upper bound, so the prefab suffix is 0, 1 or 2.
            int diaomondIndex = UnityEngine.Random.Range(0, 3);


            string diaomondDir = "Prefabs/DropItem/Diamond2_" + diaomondIndex;
            GameObject item = PoolManager.Instance.GetObject(diaomondDir);

            item.transform.SetParent(MapManager.Instance.itemContainer);
            item.transform.position = transform.position;

            int randomAngle = UnityEngine.Random.Range(0, 360);
            float distance = 1.5f;
            // Twenty steps of 18 degrees cover a full circle. For i = 5 the angle is 90 degrees,
            // giving an offset of (0, 0, 1.5) on this outer ring.
            Vector3 targetPos = transform.position + new Vector3(Mathf.Cos(Mathf.Deg2Rad * (float)i * 18), 0, Mathf.Sin(Mathf.Deg2Rad * (float)i * 18)) * distance;
            item.GetComponent<DiamondController>().SetExplosionTargetPosition(targetPos);

            item.transform.rotation = Quaternion.identity;

        }

        for (int i = 0; i < 20; i++)
        {
            int diaomondIndex = UnityEngine.Random.Range(0, 3);


            string diaomondDir = "Prefabs/DropItem/Diamond2_" + diaomondIndex;
            GameObject item = PoolManager.Instance.GetObject(diaomondDir);

            item.transform.SetParent(MapManager.Instance.itemContainer);
            item.transform.position = transform.position;

            int randomAngle = UnityEngine.Random.Range(0, 360);
            float distance = 1f;
            // Middle ring: same angles at radius 1, so i = 0 lands at (+1, 0, 0) from the boss.
            Vector3 targetPos = transform.position + new Vector3(Mathf.Cos(Mathf.Deg2Rad * (float)i * 18), 0, Mathf.Sin(Mathf.Deg2Rad * (float)i * 18)) * distance;
            item.GetComponent<DiamondController>().SetExplosionTargetPosition(targetPos);

            item.transform.rotation = Quaternion.identity;

        }

        for (int i = 0; i < 20; i++)
        {
            int diaomondIndex = UnityEngine.Random.Range(0, 3);


            string diaomondDir = "Prefabs/DropItem/Diamond2_" + diaomondIndex;
            GameObject item = PoolManager.Instance.GetObject(diaomondDir);

            item.transform.SetParent(MapManager.Instance.itemContainer);
            item.transform.position = transform.position;

            int randomAngle = UnityEngine.Random.Range(0, 360);
            float distance = 0.5f;
            // Inner ring at radius 0.5, using the same twenty directions.
            Vector3 targetPos = transform.position + new Vector3(Mathf.Cos(Mathf.Deg2Rad * (float)i * 18), 0, Mathf.Sin(Mathf.Deg2Rad * (float)i * 18)) * distance;
            item.GetComponent<DiamondController>().SetExplosionTargetPosition(targetPos);

            item.transform.rotation = Quaternion.identity;

        }

        // One red-envelope item lands at the boss position after the diamonds.
        GameObject redEnvelopeObject = PoolManager.Instance.GetObject(redEnvelope3Dir);
        redEnvelopeObject.transform.rotation = Quaternion.identity;

        redEnvelopeObject.transform.SetParent(MapManager.Instance.itemContainer);
        redEnvelopeObject.transform.position = transform.position;

        redEnvelopeObject.transform.rotation = Quaternion.identity;    
    }

    private void OnDisable()
    {

        // Removes the handlers added in OnEnable, so a disabled boss stops receiving pause and
        // resume messages.
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }
    private void OnDestroy()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }



    /// <summary>
    /// 随机一套飞机的颜色
    /// </summary>
    public void ChangeColor()
    {
        // Range(0, 100) yields 0 to 99, so values 0 to 9 (10%) return without touching the
        // materials.
        if (UnityEngine.Random.Range(0, 100) < 10)
        {
            //10%的几率是默认值
            return;
        }

        // colorIndex 0 to 18 gives dressID 1000 to 1018. That passes both checks in SetPlaneColor,
        // so a texture and three colors are always applied.
        int colorIndex = UnityEngine.Random.Range(0, 19);
        Color colorR = StaticFunction.Instance.GetRandomColor();
        Color colorG = StaticFunction.Instance.GetRandomColor();
        Color colorB = StaticFunction.Instance.GetRandomColor();
        SetPlaneColor(1000 + colorIndex, colorR, colorG, colorB);
    }
    public void SetPlaneColor(int dressID, Color colorR, Color colorG, Color colorB)
    {
        Debug.LogError("dressID:" + dressID);
        if (PlaneOBJ != null)
        {
            // The list is cleared, then refilled from each renderer's first material. Reading
            // materials gives each renderer its own instances, so the edits below do not reach the
            // shared asset.
            OBJRender.Clear();
            var smr = PlaneOBJ.GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (var meshrender in smr)
            {
                var tempMat = meshrender.materials[0];
                // Materials named "Tail (Instance)" are left out and keep their look.
                if (tempMat.name != "Tail (Instance)")
                {
                    OBJRender.Add(tempMat);
                }
            }
            var mr = PlaneOBJ.GetComponentsInChildren<MeshRenderer>();
            foreach (var meshrender in mr)
            {
                var tempMat = meshrender.materials[0];
                if (tempMat.name != "Tail (Instance)")
                {
                    OBJRender.Add(tempMat);
                }

            }
        }


        ///-------------更换换装--------------
        int curTestID = dressID;

        //更换皮肤
        if (curTestID != 0)
        {
            // Loads Color_Dress/Dress followed by the ID from Resources and sets it on every
            // collected material. A dressID of 0 skips all recoloring.
            Texture2D tempDress = (Texture2D)Resources.Load("Color_Dress/Dress" + curTestID);
            foreach (var tempMat in OBJRender)
            {
                tempMat.SetTexture("_RGBColorTex", tempDress);
            }
            //除默认值0外，其它都是颜色索引
            if (curTestID > 0 && curTestID < 2000)
            {                
                // IDs from 1 to 1999 also get the three channel colors.
                Color RColor = colorR;
                Color GColor = colorG;
                Color BColor = colorB;
                foreach (var tempMat in OBJRender)
                {
                    tempMat.SetColor("_RColor", RColor);
                    tempMat.SetColor("_GColor", GColor);
                    tempMat.SetColor("_BColor", BColor);
                }
            }
        }
    }
}
