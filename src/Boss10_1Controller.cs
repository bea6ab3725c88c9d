/*
 * Drives one boss through a looping pattern of flying in, firing and flying out, and handles its
 * damage, death and loot drop. OnEnable resets the pooled object and sets the first target. Each
 * FixedUpdate, unless the stage is paused or the boss is dead, calls ActionCircle. ActionCircle
 * ends the entry once z drops below 3, then advances fightState through nine phases: it steers
 * toward targetPosition, starts guns from fireGunList by index and waits a fixed number of seconds
 * in each firing phase. OnDemage lowers life only during Fight and calls OnDead at zero, which
 * shakes the model and schedules the loot drop three seconds later.
 */
using System.Collections.Generic;
using QFramework;
using UnityEngine;
using DG.Tweening;
//boss10的一个部分 加托机舱
public class Boss10_1Controller : EnemyController
{
    /// <summary>
    /// The child "ModelContainer" is tilted, flipped and shaken on its own, while the root
    /// transform carries the flight path. OnEnable zeroes its local pose so a reused boss starts
    /// untilted.
    /// </summary>
    private Transform modelContainer;//boss模型容器
    /// <summary>
    /// These are pool keys passed to PoolManager.GetObject for the death explosion and the loot.
    /// The diamond key gets a suffix _0 to _2 when it is used.
    /// </summary>
    private string explosionDir = "Prefabs/Effect/BossEnemyExplosion";
    private string diamondDir = "Prefabs/DropItem/Diamond2";
    private string bulletDir = "Prefabs/EnemyBullet/EnemyBullet1";
    private string redEnvelope3Dir = "Prefabs/DropItem/RedEnvelopeItem3";
    private float generateTime;//生成时间
    public string bossName = "";
    //生成点坐标 (0,2,2.5)
    //战斗行为  飞到生成点  开火2秒  飞走 回到生成点 生成 3秒  离开  (开空枪)
    //循环点 基准点基础上二维平面随机移动 巡航
    private Vector3 targetPosition = new Vector3(0, 2, 2.5f);
    /// <summary>
    /// Seconds spent in the Fire, Generate and Fire2 phases, measured against Time.time from the
    /// moment the matching guns start.
    /// </summary>
    private float fireInterval = 2;
    private float generateInterval = 3;
    private float fire2Interval = 3;
    /// <summary>
    /// Cycle lengths for the difficulty fire handlers. The counter runs from 0 up to 401 and then
    /// wraps to 0, so one cycle is 401 calls.
    /// </summary>
    private int easyTotalFireCircleFrameCount = 400;
    private int normalTotalFireCircleFrameCount = 400;
    private int hardTotalFireCircleFrameCount = 400;
    /// <summary>
    /// Guns are started by index: 0 in Fire, 1 in Generate, and 2 and 3 in Fire2. The list must
    /// therefore hold at least four entries.
    /// </summary>
    public List<EnemyFireGunController> fireGunList;//开火点列表
    private GameObject PlaneOBJ;//模型
    /// <summary>
    /// Holds the first material of each renderer under the model, rebuilt by every SetPlaneColor
    /// call.
    /// </summary>
    private List<Material> OBJRender;//材质列表
    //参数配置
    private Boss10FightState fightState;
    //开火倒计时计时器
    private float startFireTime;
    //生成倒计时计时器
    private float startGeneraterTime;
    private float startFire2Time;
    private int fireCircleFrameCount;
    /// <summary>
    /// Caches the container and the Boss10 model once. Unity runs Awake before the first OnEnable,
    /// which uses modelContainer.
    /// </summary>
    private void Awake()
    {
        modelContainer = transform.GetChildByName("ModelContainer");
        PlaneOBJ = transform.GetChildByName("Boss10").gameObject;
        OBJRender = new List<Material>();

    }
    // Start is called before the first frame update
    void Start()
    {
      
    }
    /// <summary>
    /// Runs on every activation, including reuse from the pool. It restores full life, clears the
    /// death flag and homing counters, and restarts both state machines. The pause and resume
    /// handlers registered here are removed again in OnDisable.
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
        fireCircleFrameCount = 0;
        targetPosition = new Vector3(0, 2, 2.5f);
        fightState = Boss10FightState.FireEnter;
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
    /// All movement and phase changes happen at the fixed timestep. Once isDead is set, nothing
    /// here advances, so only the death tweens move the boss.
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

    //获取随机生成的点位
    private Vector3 GetRandomEnterTargetPosition()
    {
        float randomX = Random.Range(-1.5f, 1.5f);
        return new Vector3(randomX, 2, 2.5f);
    }
    //动作循环
    private void ActionCircle()
    {
        //飞机垂直到达一定位置 就进战斗状态
        if (state == EnemyState.Enter && transform.position.z < 3)
        {
            FightInfoPanelController.Instance.ShowBossLife();
            FightInfoPanelController.Instance.RefreshBossLife(bossName, life, lifeMax);
            state = EnemyState.Fight;
        }
        //如果计时未满足状态 飞机移动朝向目标点移动
        //如果满足 则代表赶到目标点来开火 切换进入下一个状态
        if (fightState == Boss10FightState.FireEnter)                     //飞向目标点
        {
            // The model faces along the flight direction while attacking. GenerateEnter turns it
            // by 180 degrees instead.
            modelContainer.localRotation = Quaternion.identity;
            Quaternion rotation1 = Quaternion.LookRotation(targetPosition - transform.position);
            transform.rotation = Quaternion.Lerp(transform.rotation, rotation1, 0.1f);
            transform.Translate(Vector3.forward * speed);
            if (Vector3.Distance(targetPosition, transform.position) < 0.1f)
            {
                //切换开火边界 
                //在2秒内开火
                fightState = Boss10FightState.Fire;
                // Gun 0 is only started here. The Fire phase then waits fireInterval seconds, 2 by
                // default, before heading out.
                fireGunList[0].StartFire();
                startFireTime = Time.time;
            }
        }
        else if (fightState == Boss10FightState.Fire)         //飞行器开火 战斗状态                                   
        {
            //开火时长计时
            if (Time.time - startFireTime > fireInterval)
            {
                // Off-screen exit point. All three escape phases fly here before a new entry point
                // is chosen.
                targetPosition = new Vector3(0, 2, 10);
                fightState = Boss10FightState.FireEscape;
            }
        }
        //飞行器离开
        else if (fightState == Boss10FightState.FireEscape)
        {
            Quaternion rotation2 = Quaternion.LookRotation(targetPosition - transform.position);
            transform.rotation = Quaternion.Lerp(transform.rotation, rotation2, 0.1f);
            transform.Translate(Vector3.forward * speed);
            if (Vector3.Distance(targetPosition, transform.position) < 0.1f)
            {
                //切换开火边界                      
                targetPosition = GetRandomEnterTargetPosition();
                fightState = Boss10FightState.GenerateEnter;
            }
        }
        //飞机生成状态机
        //状态机1 生成机进入
        //从远处赶过来 到随机点  即开火点 

        else if (fightState == Boss10FightState.GenerateEnter)           //飞向目标点
        {
            // The model is turned 180 degrees about y for this pass, so it appears to fly
            // backwards while the root still heads to the target.
            modelContainer.localRotation = Quaternion.Euler(0, 180, 0);
            Quaternion rotation1 = Quaternion.LookRotation(targetPosition - transform.position);
            transform.rotation = Quaternion.Lerp(transform.rotation, rotation1, 0.1f);
            transform.Translate(Vector3.forward * speed);
            if (Vector3.Distance(targetPosition, transform.position) < 0.1f)
            {
                //切换开火边界 在3秒内开火
                fightState = Boss10FightState.Generate;
                // Gun 1 starts on arrival, and Generate then holds for generateInterval, 3
                // seconds.
                fireGunList[1].StartFire();
                startGeneraterTime = Time.time;
            }
        }

        //飞机生成状态机
        //状态机2 飞机生成状态
        else if (fightState == Boss10FightState.Generate)                   //飞行器开火 战斗状态
        {
            //开火时长计时
            if (Time.time - startGeneraterTime > generateInterval)
            {
                targetPosition = new Vector3(0, 2, 10);      //飞出画面
                fightState = Boss10FightState.GenerateEscape;
            }
        }
        //飞机生成状态机
        //状态机3 生成机退出
        else if (fightState == Boss10FightState.GenerateEscape)
        {
            Quaternion rotation2 = Quaternion.LookRotation(targetPosition - transform.position);
            transform.rotation = Quaternion.Lerp(transform.rotation, rotation2, 0.1f);
            transform.Translate(Vector3.forward * speed);
            if (Vector3.Distance(targetPosition, transform.position) < 0.1f)
            {
                //切换开火边界                      
              targetPosition = GetRandomEnterTargetPosition();
                fightState = Boss10FightState.Fire2Enter;
            }
        }
        //飞机开火3状态机
        if (fightState == Boss10FightState.Fire2Enter)           //飞向目标点
        {
            modelContainer.localRotation = Quaternion.identity;
            Quaternion rotation1 = Quaternion.LookRotation(targetPosition - transform.position);
            transform.rotation = Quaternion.Lerp(transform.rotation, rotation1, 0.1f);
            transform.Translate(Vector3.forward * speed);
            if (Vector3.Distance(targetPosition, transform.position) < 0.1f)
            {
                //切换开火边界
                //在3秒内开火
                fightState = Boss10FightState.Fire2;
                // Both remaining guns start together for the last attack. Fire2 then waits
                // fire2Interval, 3 seconds.
                fireGunList[2].StartFire();
                fireGunList[3].StartFire();
                startFire2Time = Time.time;
                return;
            }
            
        }
        else if (fightState == Boss10FightState.Fire2)                     //飞行器开火 战斗状态                                   
        {
            //开火时长计时
            if (Time.time - startFire2Time > fire2Interval)
            {
                targetPosition = new Vector3(0, 2, 10);             //飞出画面
                fightState = Boss10FightState.Fire2Escape;
                return;
            }
        }
        //飞行器离开
        else if (fightState == Boss10FightState.Fire2Escape)
        {
            Quaternion rotation2 = Quaternion.LookRotation(targetPosition - transform.position);
            transform.rotation = Quaternion.Lerp(transform.rotation, rotation2, 0.1f);
            transform.Translate(Vector3.forward * speed);
            if (Vector3.Distance(targetPosition, transform.position) < 0.1f)
            {
                //切换开火边界                      
                targetPosition = GetRandomEnterTargetPosition();
                // Closes the loop: the next cycle starts at FireEnter with a random entry point
                // and fires gun 0 again.
                fightState = Boss10FightState.FireEnter;
            }
        }

    }

    /// <summary>
    /// Chooses a frame-cycle pattern by the stage's bossDifficult. Any difficulty not listed uses
    /// the easy pattern.
    /// </summary>
    private void FireHandler()
    {
        if (state != EnemyState.Fight)
        {
            return;
        }
        if (StageManager.Instance.bossDifficult == EnemyDifficult.Easy)
        {
            EasyFireHandler();
        }
        else if (StageManager.Instance.bossDifficult == EnemyDifficult.Normal)
        {
            NormalFireHandler();
        }
        else if (StageManager.Instance.bossDifficult == EnemyDifficult.Hard)
        {
            HardFireHandler();
        }
        else
        {
            EasyFireHandler();
        }
    }
    //0波
    private void EasyFireHandler()
    {
        // Gun 0 starts at count 0 and gun 1 at count 200. The counter then climbs to 401 and wraps
        // to 0, so each gun restarts every 401 calls.
        if (state != EnemyState.Fight)
        {
            return;
        }
        if (fireCircleFrameCount == 0)
        {
            //开局左翼开火
            fireGunList[0].StartFire();
        }
        else if (fireCircleFrameCount == 200)
        {//右翼开火
            fireGunList[1].StartFire();
        }
        fireCircleFrameCount++;
        if (fireCircleFrameCount > easyTotalFireCircleFrameCount)
        {
            fireCircleFrameCount = 0;
        }
    }
    //1波
    private void NormalFireHandler()
    {
        // Uses the same schedule as the easy pattern but wraps on normalTotalFireCircleFrameCount.
        if (state != EnemyState.Fight)
        {
            return;
        }
        if (fireCircleFrameCount == 0)
        {
            //开局左翼开火
            fireGunList[0].StartFire();
        }
        else if (fireCircleFrameCount == 200)
        {//右翼开火
            fireGunList[1].StartFire();
        }
        fireCircleFrameCount++;
        if (fireCircleFrameCount > normalTotalFireCircleFrameCount)
        {
            fireCircleFrameCount = 0;
        }
    }

    //2波
    private void HardFireHandler()
    {
        // Uses the same schedule again, wrapping on hardTotalFireCircleFrameCount.
        if (state != EnemyState.Fight)
        {
            return;
        }
        if (fireCircleFrameCount == 0)
        {
            //开局左翼开火
            fireGunList[0].StartFire();
        }
        else if (fireCircleFrameCount == 200)
        {//右翼开火
            fireGunList[1].StartFire();
        }
        fireCircleFrameCount++;
        if (fireCircleFrameCount > hardTotalFireCircleFrameCount)
        {
            fireCircleFrameCount = 0;
        }
    }

    private void MoveHandler()
    {
        // During entry the root slides 0.1 per call along world -z until it passes z < 3. After
        // that it drifts inside a small box while the model tilts toward the drift.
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
            int rotX = 0;//X轴 中 垂直移动
            int rotZ = 0;//Z轴 中 水平移动
            //左右飞机左右上下飘
            if (horizonDirection == MoveDirection.Left)
            {
                // At steps of 0.005, a sweep from -0.5 to 0.5 takes about 200 calls. The direction
                // flips only after the position passes the bound.
                transform.Translate(Vector3.left * 0.005f, Space.World);
                rotZ = -20;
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
                // Forward and back drift moves 0.002 per call between 2.8 and 3.2, which also
                // takes about 200 calls per sweep.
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

    /// <summary>
    /// 只有进入战斗状态才能触发伤害
    /// </summary>
    /// <param name="demage"></param>
    public override  void OnDemage(int demage)
    {
        if (state != EnemyState.Fight)
        {
            return;
        }
        // Life is clamped at 0 before OnDead runs: for example, 30 life taking 50 damage shows 0.
        // The bar is also refreshed on the killing hit.
        life -= demage;
        if (life <= 0)
        {
            life = 0;
            OnDead();
        }
        FightInfoPanelController.Instance.RefreshBossLife(bossName, life, lifeMax);
    }

    /// <summary>
    /// The isDead guard makes the kill count and OnBossDead run only once, even if more hits
    /// arrive. Setting it also stops FixedUpdate, so the boss holds still while the 3-second shake
    /// plays.
    /// </summary>
    public override void OnDead()
    {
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
        // Invoke finds the method by its name string. Renaming ReturnGameObject3SecondsLater
        // without changing this string would skip the loot drop.
        Invoke("ReturnGameObject3SecondsLater", 3.0f);
        // The explosion is taken from the pool and placed at the death position with no rotation.
        GameObject effect = PoolManager.Instance.GetObject(explosionDir);
        effect.transform.SetParent(MapManager.Instance.explosionEffectContainer);
        effect.transform.position = this.transform.position;
        effect.transform.rotation = Quaternion.identity;

    }


    /// <summary>
    /// Runs 3 seconds after death, matching the shake length. It returns the boss, hides the life
    /// bar, and then scatters loot around the position where the boss died.
    /// </summary>
    private void ReturnGameObject3SecondsLater()
    {
        ReturnGameObject();
        // Clears any other pending Invoke on this component, so nothing scheduled earlier fires on
        // the returned object.
        CancelInvoke();
        //生成掉落物到自己的位置
        FightInfoPanelController.Instance.HideBossLife();
        //小钻石间距大
        for (int i = 0; i < 20; i++)
        {
            ////生成随机数字 0到2 三种分值钻石随机出现
            int prefabNumber = Random.Range(0, 3);
            // Random.Range with integer bounds excludes the maximum, so the key ends in _0, _1 or
            // _2.
            string dir = diamondDir + "_" + prefabNumber;
            GameObject data = PoolManager.Instance.GetObject(dir);
            data.transform.SetParent(MapManager.Instance.itemContainer);
            data.transform.position = this.transform.position;//生成位置为死亡时位置
            //生成目标点 要散开
            int radius = Random.Range(0, 360);
            float circleRadius = 1.5f;
            // Twenty steps of 18 degrees go once around the circle. For example, i = 5 gives 90
            // degrees and an offset of (0, 0, 1.5). Each diamond starts at the center, and its
            // ring point is handed to SetExplosionTargetPosition.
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
            // The second ring has radius 1 and uses the same 20 angles, so its diamonds line up
            // with those of the outer ring.
            float circleRadius = 1f;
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
            // The inner ring has radius 0.5, so the three rings drop 60 diamonds in all.
            float circleRadius = 0.5f;
            Vector3 targetPostion = transform.position + new Vector3(Mathf.Cos(Mathf.Deg2Rad * i * 18), 0, Mathf.Sin(Mathf.Deg2Rad * i * 18)) * circleRadius;
            data.GetComponent<DiamondController>().SetExplosionTargetPosition(targetPostion);
            data.transform.rotation = Quaternion.identity;
        }
        //生成红包
        GameObject redEnvelopeObj = PoolManager.Instance.GetObject(redEnvelope3Dir);
        // A single red envelope is dropped at the center of the rings.
        redEnvelopeObj.transform.rotation = Quaternion.identity;
        redEnvelopeObj.transform.SetParent(MapManager.Instance.itemContainer);
        redEnvelopeObj.transform.position = this.transform.position;
        redEnvelopeObj.transform.rotation = Quaternion.identity;
    }

    /// <summary>
    /// Unregistering here pairs with the registration in OnEnable, so reuse from the pool does not
    /// stack duplicate handlers.
    /// </summary>
    private void OnDisable()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }
    private void OnDestroy()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }
    /// <summary>
    /// About one enable in ten keeps whatever colors the materials already hold. Otherwise a dress
    /// id from 1000 to 1018 is picked, since integer Random.Range excludes 19, along with three
    /// random colors.
    /// </summary>
    public void ChangeColor()
    {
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
        // Reading renderer.materials returns per-renderer instances, which is why the names carry
        // the " (Instance)" suffix and why recoloring affects only this boss. Only the first
        // material of each renderer is collected, and the one named Tail is left out.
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
            // The resource path is built from the id: for example, 1007 loads
            // Color_Dress/Dress1007. Every collected material receives this texture.
            Texture2D textureA = Resources.Load("Color_Dress/Dress" + Dress) as Texture2D;
            foreach (Material mat in OBJRender)
            {
                //RGB通道
                mat.SetTexture("_RGBColorTex", textureA);
            }
            //2000以内改变飞机的颜色
            if (Dress > 0 && Dress < 2000)
            {
                // The ids that ChangeColor passes, 1000 to 1018, always fall in this range, so the
                // three colors fill the _RColor, _GColor and _BColor slots.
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
