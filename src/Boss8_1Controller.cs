/*
 * Runs a boss with a larger gun set through the same entry glide, fighting phase and timed death.
 * OnEnable resets life, death flag, phase and fire counter, then repaints the model. After that,
 * each FixedUpdate tick runs FireHandler and then MoveHandler until death or pause. Reaching Fight
 * in MoveHandler starts both the gun schedule and damage handling. All three difficulties share
 * one 601-tick cycle and differ only in which of up to ten guns fire at each step. Death shakes
 * the model, drops an explosion, and after 3 seconds recycles the boss and scatters diamonds and a
 * red-envelope item.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using QFramework;

public class Boss8_1Controller : EnemyController
{               
    /// <summary>
    /// Pool key for the explosion effect placed at the boss by OnDead.
    /// </summary>
    string explosionDir = "Prefabs/Effect/BossEnemyExplosion";
    string diamondDir = "Prefabs/DropItem/Diamond2";
    string bulletDir = "Prefabs/EnemyBullet/EnemyBullet1";

    /// <summary>
    /// Pool key for the one bonus item dropped alongside the diamonds.
    /// </summary>
    string redEnvelope3Dir = "Prefabs/DropItem/RedEnvelopeItem3";

    /// <summary>
    /// Child holding the visible model. Banking and the death shake act on it, while movement and
    /// bounds checks use the root transform.
    /// </summary>
    Transform modelContainer;
    float generateTime = 0;
    /// <summary>
    /// Label shown on the boss life panel in every refresh.
    /// </summary>
    public string bossName = "波音747";


    /// <summary>
    /// Each difficulty uses different indices. Easy needs 0 to 7, Hard 0 to 8, and Normal 0 to 4,
    /// 6, 7 and 9. Normal therefore needs at least ten guns in the list.
    /// </summary>
    public List<EnemyFireGunController> fireGunList;


    /// <summary>
    /// 简单类型总的发射周期
    /// </summary>
    int easyTotalFireCircleFrameCount = 600;
    /// <summary>
    /// 普通类型
    /// </summary>
    int normalTotalFireCircleFrameCount = 600;

    /// <summary>
    /// 困难类型
    /// </summary>
    int hardTotalFireCircleFrameCount = 600;

    /// <summary>
    /// Tick position inside the current fire cycle, shared by the three handlers and zeroed in
    /// OnEnable.
    /// </summary>
    int fireCircleFrameCount;



    /// <summary>
    /// Model root whose child renderers SetPlaneColor recolors.
    /// </summary>
    GameObject PlaneOBJ;

    /// <summary>
    /// Working list of material instances rebuilt by every SetPlaneColor call.
    /// </summary>
    List<Material> OBJRender;


    private void Awake()
    {
      
        // Looked up once; every later activation reuses these references.
        modelContainer = transform.GetChildByName("ModelContainer");
        PlaneOBJ = transform.GetChildByName("Boss8").gameObject;
        OBJRender = new List<Material>();
    }
    void Start()
    {

    }


    //生成物体的时候开始移动
    private void OnEnable()
    {
        // Runs on every activation, so each value an earlier life changed is put back before the
        // new entry.
        isDead = false;
        autoAimedMissileCount = 0;
        autoFollowedBulletCount = 0;

        life = lifeMax;
        generateTime = Time.time;


        // Enter keeps FireHandler idle and OnDemage ignoring hits until MoveHandler moves to
        // Fight.
        state = EnemyState.Enter;

        //显示Boss的血量
        StageManager.Instance.StartBossFight();
        // Removes any banking or shake left on the model from a previous life.
        modelContainer.localRotation = Quaternion.identity;
        modelContainer.localPosition = Vector3.zero;

        fireCircleFrameCount = 0;

        // Paired with the unregister calls in OnDisable and OnDestroy.
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GameResume, OnResume);

        ChangeColor();
    }

    /// <summary>
    /// Both handlers are empty; FixedUpdate's isPause check is what halts the boss during a pause.
    /// </summary>
    public override void OnPause(params object[] paramList)
    {
        
    }
    public override void OnResume(params object[] paramList)
    {
      
    }

    /// <summary>
    /// Converts a z angle over 180 into its negative equivalent, so 270 becomes -90; x and y are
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
    /// Called at the physics rate, so the tick counts and per-step distances below are per physics
    /// tick.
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
        // Because firing runs first, the tick that enters Fight fires nothing, and counter 0 fires
        // on the following tick.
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

        // Unrecognised difficulty values fall back to the Easy schedule.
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

        // Easy, ticks 0 to 500: gun 2 alone, then pairs and triples, all of guns 0 to 4 at tick
        // 400, and a 5-6-7 volley at 250 and 500. Ticks 501 to 600 are quiet.
        if (fireCircleFrameCount == 0)
        {
            fireGunList[2].StartFire();
        }
        else if (fireCircleFrameCount == 100)
        {
            fireGunList[1].StartFire();
            fireGunList[3].StartFire();
        }        
        else if (fireCircleFrameCount == 200)
        {
            fireGunList[0].StartFire();
            fireGunList[2].StartFire();
            fireGunList[4].StartFire();
        }
        else if (fireCircleFrameCount == 250)
        {
            fireGunList[5].StartFire();
            fireGunList[6].StartFire();
            fireGunList[7].StartFire();
        }
        else if (fireCircleFrameCount == 300)
        {
            fireGunList[0].StartFire();
            fireGunList[1].StartFire();
            fireGunList[3].StartFire();
            fireGunList[4].StartFire();
        }
        else if (fireCircleFrameCount == 400)
        {
            fireGunList[0].StartFire();
            fireGunList[1].StartFire();
            fireGunList[2].StartFire();
            fireGunList[3].StartFire();
            fireGunList[4].StartFire();
        }
        else if (fireCircleFrameCount == 500)
        {
            fireGunList[5].StartFire();
            fireGunList[6].StartFire();
            fireGunList[7].StartFire();
        }

        fireCircleFrameCount++;

        // With a total of 600 and a > test after the increment, the counter holds 600 for one tick
        // and then resets. That makes 601 ticks per cycle, the same for every difficulty here.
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

        // Normal follows Easy's outline, but its late volleys use only guns 6 and 7, and it adds
        // gun 9 alone at ticks 150 and 450.
        if (fireCircleFrameCount == 0)
        {
            fireGunList[2].StartFire();           
            
        }
        else if (fireCircleFrameCount == 100)
        {
            fireGunList[1].StartFire();
            fireGunList[3].StartFire();      
        }
        else if (fireCircleFrameCount == 150)
        {
            // Gun 9 is used only by Normal, so the list must reach index 9 when that difficulty is
            // chosen.
            fireGunList[9].StartFire();
           
        }
        else if (fireCircleFrameCount == 200)
        {
            fireGunList[0].StartFire();
            fireGunList[2].StartFire();            
            fireGunList[4].StartFire();            
        }        
        else if (fireCircleFrameCount == 250)
        {
            fireGunList[6].StartFire();
            fireGunList[7].StartFire();            
        }
        else if (fireCircleFrameCount == 300)
        {
            fireGunList[0].StartFire();            
            fireGunList[1].StartFire();                           
            fireGunList[3].StartFire();
            fireGunList[4].StartFire();            
        }
        else if (fireCircleFrameCount == 400)
        {
            fireGunList[0].StartFire();
            fireGunList[1].StartFire();            
            fireGunList[2].StartFire();            
            fireGunList[3].StartFire();
            fireGunList[4].StartFire();            
        }
        else if (fireCircleFrameCount == 450)
        {
            fireGunList[9].StartFire();
        
        }
        else if (fireCircleFrameCount == 500)
        {
            fireGunList[6].StartFire();
            fireGunList[7].StartFire();         
        }

        fireCircleFrameCount++;

        // Same 601-tick wrap as Easy, because both totals are 600.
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
        // Hard keeps every Easy volley and adds gun 8 alone at ticks 150 and 350. The gaps between
        // shots shrink to 50 ticks for most of the cycle.
        if (fireCircleFrameCount == 0)
        {
            fireGunList[2].StartFire();

        }
        else if (fireCircleFrameCount == 100)
        {
            fireGunList[1].StartFire();
            fireGunList[3].StartFire();
        }
        else if (fireCircleFrameCount == 150)
        {
            // Gun 8 appears only in Hard, so the list needs at least nine entries for that
            // difficulty.
            fireGunList[8].StartFire();
        }
        else if (fireCircleFrameCount == 200)
        {
            fireGunList[0].StartFire();
            fireGunList[2].StartFire();
            fireGunList[4].StartFire();
        }
        else if (fireCircleFrameCount == 250)
        {
            fireGunList[5].StartFire();
            fireGunList[6].StartFire();
            fireGunList[7].StartFire();
        }
        else if (fireCircleFrameCount == 300)
        {
            fireGunList[0].StartFire();
            fireGunList[1].StartFire();
            fireGunList[3].StartFire();
            fireGunList[4].StartFire();
        }
        else if (fireCircleFrameCount == 350)
        {
            fireGunList[8].StartFire();
        }
        else if (fireCircleFrameCount == 400)
        {
            fireGunList[0].StartFire();
            fireGunList[1].StartFire();
            fireGunList[2].StartFire();
            fireGunList[3].StartFire();
            fireGunList[4].StartFire();
        }
        else if (fireCircleFrameCount == 500)
        {
            fireGunList[5].StartFire();
            fireGunList[6].StartFire();
            fireGunList[7].StartFire();
        }

        fireCircleFrameCount++;

        // Hard wraps after 601 ticks as well; what makes it harder is the extra gun, not a shorter
        // cycle.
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
        // The switch is tested before the entry move. The tick that takes z below 3 still moves,
        // and the next tick shows the life bar, refreshes it and sets Fight.
        if (state == EnemyState.Enter && transform.position.z < 3f)
        {
            //boss显示  
            FightInfoPanelController.Instance.ShowBossLife();
            FightInfoPanelController.Instance.RefreshBossLife(bossName, life, lifeMax);
            state = EnemyState.Fight;
        }

        if (state == EnemyState.Enter)
        {
            // Entry speed is 0.1 units per tick along the local back axis, 50 times the sideways
            // sweep speed below.
            transform.Translate(Vector3.back * 0.1f);
            return;
        }
        if (state == EnemyState.Fight)
        {
            // Target bank angles, ±20 degrees of roll sideways and ±10 degrees of pitch in depth.
            // Each stays 0 if its direction is neither value handled below.
            int horizonAngle = 0;
            int verticleAngle = 0;

            //处理X方向的移动
            if (horizonDirection == MoveDirection.Left)
            {
                // Sweeps 0.005 units per tick and turns when world x leaves -0.5 to 0.5, so a
                // 1-unit leg takes about 200 ticks.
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
                // Drifts 0.002 units per tick and turns outside world z 2.8 to 3.2, so a 0.4-unit
                // leg takes about 200 ticks.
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

            // Each tick closes 10% of the gap to the target bank. After a direction flip the model
            // takes several ticks to lean the other way.
            modelContainer.localRotation = Quaternion.Lerp(modelContainer.localRotation, Quaternion.Euler(new Vector3(verticleAngle, 0, horizonAngle)), 0.1f);

        }
    }    

    public override void OnDemage(int demage)
    {
        // Damage counts only in Fight, so shots during the entry glide are discarded.
        if (state != EnemyState.Fight)
        {
            return;
        }

        life -= demage;
        // Clamping before OnDead keeps the refresh at 0 rather than negative. Extra hits after
        // death clamp again and stop at OnDead's guard.
        if (life <= 0)
        {
            life = 0;
            OnDead();
        }

        FightInfoPanelController.Instance.RefreshBossLife(bossName, life, lifeMax);
    }

    public override void OnDead()
    {
        // Ensures the kill count and the stage's boss-dead call happen once per life.
        if (isDead)
        {
            return;
        }

        isDead = true;

        //增加产出数量
        FightPlayerInfoManager.Instance.killEnemyCount++;

        StageManager.Instance.OnBossDead();

        // The 3-second shake on the model child runs while isDead keeps FixedUpdate from moving or
        // firing, and the Invoke below waits the same 3 seconds.
        modelContainer.DOShakePosition(3, new Vector3(0.3f, 0.3f, 0.3f), 10);
        modelContainer.DOShakeRotation(3, new Vector3(10, 10, 10), 10);
        //等待3秒钟后再回收
        Invoke("ReturnGameObject3SecondsLater", 3);

        // Explosion effect from the pool, parented to the map's effect container at the boss
        // position.
        GameObject effectGameObject = PoolManager.Instance.GetObject(explosionDir);
        effectGameObject.transform.SetParent(MapManager.Instance.explosionEffectContainer);
        effectGameObject.transform.position = transform.position;

        effectGameObject.transform.rotation = Quaternion.identity;       
    }

   
    /// <summary>
    /// Invoked by name from OnDead; that string has to change if this method is renamed.
    /// </summary>
    void ReturnGameObject3SecondsLater()
    {
        //回收至对象池
        ReturnGameObject();
        // This parameterless CancelInvoke clears every pending Invoke on this component.
        CancelInvoke();
        FightInfoPanelController.Instance.HideBossLife();

        //显示宝石
        for (int i = 0; i < 20; i++)
        {
            // 60 diamonds in three rings of radius 1.5, 1 and 0.5. The int Range gives a prefab
            // suffix of 0, 1 or 2.
            int diaomondIndex = UnityEngine.Random.Range(0, 3);


            string diaomondDir = "Prefabs/DropItem/Diamond2_" + diaomondIndex;
            GameObject item = PoolManager.Instance.GetObject(diaomondDir);

            item.transform.SetParent(MapManager.Instance.itemContainer);
            item.transform.position = transform.position;

            int randomAngle = UnityEngine.Random.Range(0, 360);
            float distance = 1.5f;
            // Angle is i × 18 degrees, so 20 items close the circle. For i = 10 it is 180 degrees,
            // an offset of (-1.5, 0, 0) on this outer ring.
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
            // Middle ring at radius 1; i = 15 gives 270 degrees, an offset of (0, 0, -1).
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

        // Single red-envelope item dropped at the boss position.
        GameObject redEnvelopeObject = PoolManager.Instance.GetObject(redEnvelope3Dir);
        redEnvelopeObject.transform.rotation = Quaternion.identity;

        redEnvelopeObject.transform.SetParent(MapManager.Instance.itemContainer);
        redEnvelopeObject.transform.position = transform.position;

        redEnvelopeObject.transform.rotation = Quaternion.identity;    
    }

    private void OnDisable()
    {

        // Undoes the OnEnable registrations so a disabled boss ignores pause and resume messages.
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
        // 0 to 99 is drawn, so values 0 to 9 (a 10% chance) return and leave the materials as they
        // are.
        if (UnityEngine.Random.Range(0, 100) < 10)
        {
            //10%的几率是默认值
            return;
        }

        // colorIndex 0 to 18 maps to dressID 1000 to 1018, which passes both checks in
        // SetPlaneColor.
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
            // Rebuilt from the first material of every skinned and plain mesh renderer under the
            // model. Reading materials gives per-renderer instances, so edits stay on this boss.
            OBJRender.Clear();
            var smr = PlaneOBJ.GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (var meshrender in smr)
            {
                var tempMat = meshrender.materials[0];
                // Materials named "Tail (Instance)" are excluded and keep their appearance.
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
            // The texture path is Color_Dress/Dress followed by the ID; dressID 0 skips texture
            // and colors alike.
            Texture2D tempDress = (Texture2D)Resources.Load("Color_Dress/Dress" + curTestID);
            foreach (var tempMat in OBJRender)
            {
                tempMat.SetTexture("_RGBColorTex", tempDress);
            }
            //除默认值0外，其它都是颜色索引
            if (curTestID > 0 && curTestID < 2000)
            {                
                // Only IDs from 1 to 1999 receive the three channel colors.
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
