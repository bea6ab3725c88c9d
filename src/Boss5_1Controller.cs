/*
 * Runs one boss enemy from fly-in to death and loot drop. Each enable resets its life, state, tilt
 * and fire counter, tells StageManager the boss fight has begun, registers pause messages and may
 * repaint the model. Every FixedUpdate, unless the game is paused or the boss is dead, runs
 * FireHandler and then MoveHandler; the shared state field gates both, and MoveHandler switches it
 * from Enter to Fight once the boss has flown in. Fire patterns are scripts keyed on a looping
 * step counter chosen by difficulty. Death shakes the model, spawns an explosion and, three
 * seconds later, drops diamonds and a red envelope item.
 */
using System.Collections.Generic;
using UnityEngine;
using QFramework;
using DG.Tweening;

public class Boss5_1Controller : EnemyController
{
    /// <summary>
    /// Visual child that is tilted and shaken while the root transform does the moving; OnEnable
    /// zeroes it so a reused instance starts level.
    /// </summary>
    private Transform modelContainer;
    /// <summary>
    /// Time.time captured on each enable.
    /// </summary>
    private float generateTime = 0;

    //持有的发射器
    public List<EnemyFireGunController> fireGunList;

    /// <summary>
    /// Pool keys passed to PoolManager.GetObject; diamondDir gets a "_0" to "_2" suffix when drops
    /// are spawned.
    /// </summary>
    private string explosionDir = "Prefabs/Effect/BossEnemyExplosion";
    private string diamondDir = "Prefabs/DropItem/Diamond2";
    private string bulletDir = "Prefabs/EnemyBullet/EnemyBullet1";
    private string redEnvelope3Dir = "Prefabs/DropItem/RedEnvelopeItem3";

    public string bossName = "波音747";
    #region 发射状态时长
    /// <summary>
    /// Loop length in FixedUpdate steps; because the counter resets only after it exceeds this, an
    /// Easy loop runs steps 0 to 300, which is 301 steps.
    /// </summary>
    int easyTotalFireCircleFrameCount = 300;
    int normalTotalFireCircleFrameCount = 300;
    int hardTotalFireCircleFrameCount = 600;

    #endregion


    /// <summary>
    /// PlaneOBJ is the "Boss5" child whose renderers SetPlaneColor recolors; OBJRender holds the
    /// materials gathered on its last call.
    /// </summary>
    GameObject PlaneOBJ = null;
    List<Material> OBJRender = new List<Material>();
    // Use this for initialization
    void Awake()
    {
        // Awake runs before OnEnable, so both references exist when OnEnable resets modelContainer
        // and calls ChangeColor.
        modelContainer = transform.GetChildByName("ModelContainer");
        PlaneOBJ = transform.GetChildByName("Boss5").gameObject;
        OBJRender = new List<Material>();
    }

    void Start()
    {
    }

    private void OnEnable()
    {
        // Reset on every enable so that an instance reused after dying starts with full life and
        // no stale counts.
        isDead = false;
        autoAimedMissileCount = 0;
        autoFollowedBulletCount = 0;
        life = lifeMax;
        //刷新的时间
        generateTime = Time.time;
        // While in Enter, FireHandler and OnDemage ignore the boss until MoveHandler switches it
        // to Fight.
        state = EnemyState.Enter;
        //通知StageManager关卡Boss的出现
        StageManager.Instance.StartBossFight();

        //转体清零
        modelContainer.localRotation = Quaternion.identity;
        modelContainer.localPosition = Vector3.zero;
        //发射帧清零
        fireCircleFrameCount = 0;

        //注册暂停游戏
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        // Each registration here is matched by unregistration in OnDisable and OnDestroy.
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GameResume, OnResume);
        ChangeColor();
    }

    /// <summary>
    /// Both handlers are empty; pausing takes effect through FixedUpdate returning early while
    /// StageManager.Instance.isPause is set.
    /// </summary>
    public override void OnPause(params object[] paramList)
    {
    }

    public override void OnResume(params object[] paramList)
    {
    }


    /// <summary>
    /// 0-360度变为（-180-180）
    /// </summary>
    /// <returns></returns>
    Vector3 GetEulerAngle(Vector3 angle)
    {
        // Only z is folded: 270 becomes -90, while 180 and below stay unchanged; x and y pass
        // through as given.
        if (angle.z > 180)
        {
            angle.z = angle.z - 360;
        }
        return angle;
    }

    void FixedUpdate()
    {
        // Runs on the fixed timestep, so every frame count and per-step distance in this class is
        // counted in physics steps.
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

    /// <summary>
    /// 敌机固定的行为，
    /// 步骤：
    /// 1.条件判定是否退出、
    /// 2.发射控制、
    /// 3.移动控制
    /// </summary>
    void ActionCircle()
    {
        //回合发射的处理

        FireHandler();
        //移动位置处理
        MoveHandler();
    }

    /// <summary>
    /// Step counter shared by all three fire scripts; it only advances in Fight, so each fight
    /// starts its script at step 0.
    /// </summary>
    int fireCircleFrameCount = 0;

    /// <summary>
    /// 当前飞机持有的炮弹顺序发射的处理。
    /// </summary>
    void FireHandler()
    {
        if (state != EnemyState.Fight)
        {
            return;
        }

        // Any difficulty value not listed falls back to the Easy script.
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

        //前面的固定射击红色环
        if (fireCircleFrameCount == 0)
        {
            // The Easy script uses indices 0 to 2 and the Normal and Hard scripts use 0 to 4, so
            // fireGunList needs at least that many entries.
            fireGunList[0].StartFire();
        }
        //后面绿色的偏向射击随机的大炮
        else if (fireCircleFrameCount == 50)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 75)
        {
            fireGunList[1].StartFire();
        }

        //然后射击第二个绿色炮
        else if (fireCircleFrameCount == 150)
        {
            fireGunList[2].StartFire();
        }

        else if (fireCircleFrameCount == 225)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 250)
        {
            fireGunList[1].StartFire();
        }

        // Incremented after the checks, so step 0 fires on the first Fight step and fires again
        // right after the counter wraps.
        fireCircleFrameCount++;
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

        //前面的固定射击红色环
        if (fireCircleFrameCount == 0)
        {
            fireGunList[0].StartFire();
        }
        //后面绿色的偏向射击随机的大炮
        else if (fireCircleFrameCount == 50)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 75)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 100)
        {
            fireGunList[1].StartFire();
        }
        //然后射击第二个绿色炮
        else if (fireCircleFrameCount == 150)
        {
            // Three guns start together on the same step.
            fireGunList[2].StartFire();
            fireGunList[3].StartFire();
            fireGunList[4].StartFire();

        }

        else if (fireCircleFrameCount == 225)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 250)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 275)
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
    /// Two 300-step halves in one 601-step loop: the first half fires guns 0, 3 and 4 at 150, and
    /// the second repeats the pattern offset by 300 with guns 2, 3 and 4 at 450.
    /// </summary>
    void HardFireHandler()
    {
        if (state != EnemyState.Fight)
        {
            return;
        }

        //前面的固定射击红色环
        if (fireCircleFrameCount == 0)
        {
            fireGunList[0].StartFire();
        }
        //后面绿色的偏向射击随机的大炮
        else if (fireCircleFrameCount == 50)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 75)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 100)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 150)
        {
            fireGunList[0].StartFire();
            fireGunList[3].StartFire();
            fireGunList[4].StartFire();

        }
        else if (fireCircleFrameCount == 225)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 250)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 275)
        {
            fireGunList[1].StartFire();
        }

        else if (fireCircleFrameCount == 300)
        {
            fireGunList[0].StartFire();
        }

        //后面绿色的偏向射击随机的大炮
        else if (fireCircleFrameCount == 350)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 375)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 400)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 450)
        {
            fireGunList[2].StartFire();
            fireGunList[3].StartFire();
            fireGunList[4].StartFire();

        }

        else if (fireCircleFrameCount == 525)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 550)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 575)
        {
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
        //进入检测（生成一定时间选择返回）
        if (state == EnemyState.Enter)
        {
            // Tested before this step's move, so on the step z drops below 3.0 the boss shows its
            // life bar, enters Fight and performs its first Fight movement in the same call.
            if (transform.position.z < 3.0f)
            {
                FightInfoPanelController.Instance.ShowBossLife();
                FightInfoPanelController.Instance.RefreshBossLife(bossName, life, lifeMax);

                state = EnemyState.Fight;
            }
        }

        if (state == EnemyState.Enter)
        {
            // Translate moves along the object's local axes, 0.1 units per step, until the z check
            // above passes.
            transform.Translate(Vector3.back * 0.1f);
            return;
        }

        //战斗状态处理
        else if (state == EnemyState.Fight)
        {
            //飞机横移处理：左右横移、往下移动
            int horizonAngleZ = 0;
            int verticalAngleX = 0;
            // Horizontal ping-pong between world x -0.5 and 0.5 at 0.005 per step; if
            // horizonDirection is neither Left nor Right there is no sideways drift and the roll
            // target stays 0.
            if (horizonDirection == MoveDirection.Left)//向左
            {
                //飞机位置转动处理
                transform.Translate(Vector3.left * 0.005f);
                horizonAngleZ = -20;

                if (transform.position.x < -0.5)
                {
                    horizonDirection = MoveDirection.Right;
                }
            }
            else if (horizonDirection == MoveDirection.Right)//向右
            {
                //飞机位置转动处理
                horizonAngleZ = 20;
                transform.Translate(Vector3.right * 0.005f);

                if (transform.position.x > 0.5)
                {
                    horizonDirection = MoveDirection.Left;
                }
            }

            // Vertical bob between world z 2.8 and 3.2 at 0.002 per step; Fight begins just under
            // 3.0, inside that band.
            if (verticalDirection == MoveDirection.Up)
            {
                verticalAngleX = 10;
                transform.Translate(Vector3.forward * 0.002f);
                if (transform.position.z > 3.2f)
                {
                    verticalDirection = MoveDirection.Down;
                }
            }
            else if (verticalDirection == MoveDirection.Down)
            {
                verticalAngleX = -10;
                transform.Translate(Vector3.back * 0.002f);
                if (transform.position.z < 2.8f)
                {
                    verticalDirection = MoveDirection.Up;
                }
            }

            // Eases the model toward the target tilt by 10% of the remaining gap each step;
            // drifting left while moving up targets Euler(10, 0, -20).
            modelContainer.localRotation = Quaternion.Lerp(modelContainer.localRotation, Quaternion.Euler(new Vector3(verticalAngleX, 0, horizonAngleZ)), 0.1f);
        }
    }

    public override void OnDemage(int demage)
    {
        //只有在闯关状态下才可以碰撞到
        if (state != EnemyState.Fight)
        {
            return;
        }

        // Example: life 5 and damage 8 gives -3, which is clamped to 0 before OnDead, so the life
        // bar refreshes with 0 rather than a negative value.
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
        // Makes repeat calls, such as hits that land after life reaches 0, do nothing.
        if (isDead)
        {
            return;
        }

        isDead = true;
        FightPlayerInfoManager.Instance.killEnemyCount++;

        //通知StageManager消灭boss，通知飞机返回原点。
        StageManager.Instance.OnBossDead();
        //Boss死亡震动的效果
        modelContainer.DOShakePosition(3f, new Vector3(0.3f, 0.3f, 0.3f));
        // The 3-second shakes match the Invoke delay; Invoke looks the method up by its name
        // string, so renaming ReturnGameObject3SecondsLater would silently stop the drop.
        modelContainer.DOShakeRotation(3f, new Vector3(10f, 10f, 10f));
        //停留3秒后，消失
        Invoke("ReturnGameObject3SecondsLater", 3f);
        //播放爆炸动画
        GameObject explosionEffect = PoolManager.Instance.GetObject(explosionDir);
        // The explosion is placed at the boss position under the shared explosion container, with
        // no rotation.
        explosionEffect.transform.SetParent(MapManager.Instance.explosionEffectContainer);
        explosionEffect.transform.position = transform.position;
        explosionEffect.transform.rotation = Quaternion.identity;

    }

    private void ReturnGameObject3SecondsLater()
    {
        // The drop code below still reads transform.position after this call to place its items.
        ReturnGameObject();

        // Cancels every pending Invoke on this component, not only this one.
        CancelInvoke();

        FightInfoPanelController.Instance.HideBossLife();

        //生成钻石
        for (int i = 0; i < 20; i++)
        {
            // Random.Range with ints excludes the maximum, so the diamond variant is 0, 1 or 2.
            int goldRandom = Random.Range(0, 3);
            string goldDir2 = diamondDir + "_" + goldRandom;

            GameObject gold = PoolManager.Instance.GetObject(goldDir2);
            gold.transform.SetParent(MapManager.Instance.itemContainer);
            gold.transform.position = transform.position;

            int angle = Random.Range(0, 360);
            float r = 1.5f;
            // i * 18 degrees spaces 20 diamonds evenly around a flat ring; for i = 5 the angle is
            // 90 degrees and the target is 1.5 units along +z from the boss.
            Vector3 targetPos = transform.position + new Vector3(r * Mathf.Cos(Mathf.Deg2Rad * i * 18), 0,
                                        r * Mathf.Sin(Mathf.Deg2Rad * i * 18));
            // Each diamond starts at the boss and is handed its ring point as its target.
            gold.GetComponent<DiamondController>().SetExplosionTargetPosition(targetPos);

            gold.transform.rotation = Quaternion.identity;
        }

        // Second ring of 20 diamonds at radius 1.
        for (int i = 0; i < 20; i++)
        {
            int goldRandom = Random.Range(0, 3);
            string goldDir2 = diamondDir + "_" + goldRandom;

            GameObject gold = PoolManager.Instance.GetObject(goldDir2);
            gold.transform.SetParent(MapManager.Instance.itemContainer);
            gold.transform.position = transform.position;

            int angle = Random.Range(0, 360);
            float r = 1f;
            Vector3 targetPos = transform.position + new Vector3(r * Mathf.Cos(Mathf.Deg2Rad * i * 18), 0,
                                        r * Mathf.Sin(Mathf.Deg2Rad * i * 18));
            gold.GetComponent<DiamondController>().SetExplosionTargetPosition(targetPos);

            gold.transform.rotation = Quaternion.identity;
        }
        // Third ring of 20 diamonds at radius 0.5, making 60 in all.
        for (int i = 0; i < 20; i++)
        {
            int goldRandom = Random.Range(0, 3);
            string goldDir2 = diamondDir + "_" + goldRandom;

            GameObject gold = PoolManager.Instance.GetObject(goldDir2);
            gold.transform.SetParent(MapManager.Instance.itemContainer);
            gold.transform.position = transform.position;

            int angle = Random.Range(0, 360);
            float r = 0.5f;
            Vector3 targetPos = transform.position + new Vector3(r * Mathf.Cos(Mathf.Deg2Rad * i * 18), 0,
                                        r * Mathf.Sin(Mathf.Deg2Rad * i * 18));
            gold.GetComponent<DiamondController>().SetExplosionTargetPosition(targetPos);

            gold.transform.rotation = Quaternion.identity;
        }

        //生成红包预制体
        GameObject redEnvelope3 = PoolManager.Instance.GetObject(redEnvelope3Dir);
        // A single red envelope item is dropped at the boss position.
        redEnvelope3.transform.rotation = Quaternion.identity;
        redEnvelope3.transform.SetParent(MapManager.Instance.itemContainer);
        redEnvelope3.transform.position = transform.position;
        redEnvelope3.transform.rotation = Quaternion.identity;

    }

    void OnDisable()
    {
        // Unregistering here and in OnDestroy matches the registration made in each OnEnable.
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }

    void OnDestroy()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }
    public void ChangeColor()
    {
        // Range(0, 100) yields 0 to 99, so 10 of the 100 values keep the current paint: a 10%
        // chance.
        if (Random.Range(0,100)<10)
        {
            return;
        }
        // Gives 0 to 18, so SetPlaneColor receives 1000 to 1018.
        int dressID = Random.Range(0, 19);
        Color colorR = StaticFunction.Instance.GetRandomColor();
        Color colorG = StaticFunction.Instance.GetRandomColor();
        Color colorB = StaticFunction.Instance.GetRandomColor();
        SetPlaneColor(1000 + dressID, colorR, colorG, colorB);
    }

    public void SetPlaneColor(int dressID, Color colorR, Color colorG, Color colorB)
    {
        Debug.LogError("dressID:" + dressID);
        if (PlaneOBJ != null)
        {
            // Rebuilt from scratch on each call; only the first material of each skinned or plain
            // renderer is collected, and materials named "Tail (Instance)" are skipped so they
            // keep their own look.
            OBJRender.Clear();
            SkinnedMeshRenderer[] pSkin = PlaneOBJ.GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (var item in pSkin)
            {
                Material Def = item.materials[0];
                if (Def.name != "Tail (Instance)")
                {
                    OBJRender.Add(Def);
                }
            }
            MeshRenderer[] pMesh = PlaneOBJ.GetComponentsInChildren<MeshRenderer>();
            foreach (var item in pMesh)
            {
                Material Def = item.materials[0];
                if (Def.name != "Tail (Instance)")
                {
                    OBJRender.Add(Def);
                }
            }
        }

        // 0 means no recolor; 1 to 1999 also gets the three tint colors, so 1005 loads
        // "Color_Dress/Dress1005" and sets all three colors.
        int skinID = dressID;
        if (skinID != 0)
        {
            Texture2D texture = (Texture2D)Resources.Load("Color_Dress/Dress" + skinID);
            foreach (var item in OBJRender)
            {
                // The texture and the three colors go to each collected material through the
                // shader properties _RGBColorTex, _RColor, _GColor and _BColor.
                item.SetTexture("_RGBColorTex", texture);
            }
            if (skinID > 0 && skinID < 2000)
            {
                Color empR = colorR;
                Color empG = colorG;
                Color empB = colorB;
                foreach (var item in OBJRender)
                {
                    item.SetColor("_RColor", empR);
                    item.SetColor("_GColor", empG);
                    item.SetColor("_BColor", empB);
                }
            }
        }
    }

}
