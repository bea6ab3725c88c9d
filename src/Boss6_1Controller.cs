/*
 * Drives one boss enemy through an entry glide, a fighting phase and a timed death that scatters
 * pickups. OnEnable resets the per-spawn state and recolours the model. Each unpaused FixedUpdate
 * then runs the fire schedule and the movement, both keyed on the shared state field, and both
 * stop once isDead is set. The fire schedule counts physics ticks in fireCircleFrameCount and
 * triggers entries of fireGunList at fixed counts chosen by the stage's boss difficulty. Damage is
 * taken only while fighting; OnDead shakes the model, and three seconds later
 * ReturnGameObject3SecondsLater hides the life bar and drops three rings of diamonds plus one red
 * envelope item.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using QFramework;
using UnityEngine;
using Random = UnityEngine.Random;

public class Boss6_1Controller : EnemyController
{
    /// <summary>
    /// Resource paths passed to PoolManager.GetObject; the diamond path is a prefix that gets "_0",
    /// "_1" or "_2" appended when drops spawn.
    /// </summary>
    private string explosionDir = "Prefabs/Effect/BossEnemyExplosion";
    private string diamondDir = "Prefabs/DropItem/Diamond2";
    private string bulletDir = "Prefabs/EnemyBullet/EnemyBullet1";
    private string redEnvelope3Dir = "Prefabs/DropItem/RedEnvelopeItem3";

    public string bossName = "波音747";
    //移动
    private Transform modelContainer;

    //计时
    private float generateTime;
    /// <summary>
    /// The fire schedules address guns by fixed index up to 8, so the list must hold at least nine
    /// entries in that order.
    /// </summary>
    public List<EnemyFireGunController> fireGunList = new List<EnemyFireGunController>();

    /// <summary>
    /// Physics ticks elapsed in the current fire cycle; all three schedules share it, and it is
    /// reset only by OnEnable or by wrapping past the difficulty's total.
    /// </summary>
    private int fireCircleFrameCount;

    /// <summary>
    /// The counter is compared with "&gt;" after incrementing, so every value from 0 up to the
    /// total runs once: Easy repeats every 601 ticks, Normal and Hard every 1201.
    /// </summary>
    private int easyTotalFireCircleFrameCount = 600;
    private int normalTotalFireCircleFrameCount = 1200;
    private int hardTotalFireCircleFrameCount = 1200;

    //换颜色

    private GameObject PlaneOBJ;

    /// <summary>
    /// Materials gathered by SetPlaneColor; the list is cleared and refilled on each call, so it
    /// holds only the current model's materials.
    /// </summary>
    private List<Material> OBJRender;

    /// <summary>
    /// Child lookups happen once here, so the hierarchy must already contain children named
    /// "ModelContainer" and "Boss6".
    /// </summary>
    private void Awake()
    {
        modelContainer = transform.GetChildByName("ModelContainer");
        PlaneOBJ = transform.GetChildByName("Boss6").gameObject;
        OBJRender = new List<Material>();
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    /// <summary>
    /// Runs on every activation, including reuse from the pool, so all per-fight state is reset
    /// here instead of in Start.
    /// </summary>
    private void OnEnable()
    {
        isDead = false;

        //发射子弹参数
        autoAimedMissileCount = 0;
        autoFollowedBulletCount = 0;

        life = lifeMax;
        generateTime = Time.time;
        // The boss starts in Enter, where it takes no damage and fires nothing until MoveHandler
        // switches it to Fight.
        state = EnemyState.Enter;
        StageManager.Instance.StartBossFight();

        // Clears the tilt and shake offsets that the previous fight's lean and death shake left on
        // the model.
        modelContainer.localRotation = Quaternion.identity;
        modelContainer.localPosition = Vector3.zero;

        fireCircleFrameCount = 0;

        // Paired with the unregistration in OnDisable, so each activation registers once.
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GameResume, OnResume);

        // Picks a new random paint each time the boss appears; see ChangeColor for the odds.
        ChangeColor();
    }

    /// <summary>
    /// Both handlers are empty; pausing is handled instead by polling StageManager.Instance.isPause
    /// in FixedUpdate.
    /// </summary>
    public override void OnPause(params object[] paramList)
    {
    }

    public override void OnResume(params object[] paramList)
    {
    }

    /// <summary>
    /// Maps a z Euler angle from 0..360 into -180..180, e.g. 350 becomes -10 while 170 stays 170;
    /// only z is adjusted.
    /// </summary>
    private Vector3 GetEulerAngle(Vector3 angle)
    {
        if (angle.z > 180)
        {
            angle.z -= 360;
        }

        return angle;
    }

    /// <summary>
    /// All timing is counted in physics ticks, so fire intervals and move speeds follow the fixed
    /// timestep rather than the frame rate.
    /// </summary>
    void FixedUpdate()
    {
        // While paused nothing runs, so the fire counter and the position freeze and resume where
        // they stopped.
        if (StageManager.Instance.isPause)
        {
            return;
        }

        // After death the boss neither fires nor moves while the death shake plays.
        if (isDead)
        {
            return;
        }

        ActionCircle();
    }

    /// <summary>
    /// Firing runs before moving, so the tick on which MoveHandler switches Enter to Fight fires
    /// nothing; the first schedule step runs on the next tick with the counter still at 0.
    /// </summary>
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

        // Difficulty is read every tick but the counter is shared, so a change of difficulty
        // mid-cycle continues the new schedule from the current count.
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
            // Any difficulty value other than the three named ones falls back to the Easy
            // schedule.
            default:
                EasyFireHandler();
                break;
        }
    }

    /// <summary>
    /// Easy cycle: gun 0 fires at 0, guns 2/4/6 at 10 and 200, guns 1/3/5/7 at 100 and 300, gun 8
    /// at 400 and gun 0 again at 450. It then stays silent until the counter wraps after 600.
    /// </summary>
    private void EasyFireHandler()
    {
        // FireHandler already checks the state; this repeat keeps the method correct if it is
        // called from elsewhere.
        if (state != EnemyState.Fight)
        {
            return;
        }

        // While the counter steps by one, each count is matched once per cycle, so each StartFire
        // call below runs once per cycle; counts with empty branches fire nothing.
        if (fireCircleFrameCount == 0)
        {
            fireGunList[0].StartFire();
        }
        else if (fireCircleFrameCount == 10)
        {
            fireGunList[2].StartFire();
            fireGunList[4].StartFire();
            fireGunList[6].StartFire();
        }
        else if (fireCircleFrameCount == 100)
        {
            fireGunList[1].StartFire();
            fireGunList[3].StartFire();
            fireGunList[5].StartFire();
            fireGunList[7].StartFire();
        }
        else if (fireCircleFrameCount == 200)
        {
            fireGunList[2].StartFire();
            fireGunList[4].StartFire();
            fireGunList[6].StartFire();
        }
        else if (fireCircleFrameCount == 300)
        {
            fireGunList[1].StartFire();
            fireGunList[3].StartFire();
            fireGunList[5].StartFire();
            fireGunList[7].StartFire();
        }
        else if (fireCircleFrameCount == 400)
        {
            fireGunList[8].StartFire();
        }
        else if (fireCircleFrameCount == 450)
        {
            fireGunList[0].StartFire();
        }
        else if (fireCircleFrameCount == 480)
        {
        }

        // The increment comes after the checks, so count 0 is handled on the first tick of each
        // cycle.
        fireCircleFrameCount++;

        // Example: at 600 the body runs, the counter becomes 601, exceeds 600 and resets to 0 for
        // the next tick.
        if (fireCircleFrameCount > easyTotalFireCircleFrameCount)
        {
            fireCircleFrameCount = 0;
        }
    }

    /// <summary>
    /// Normal cycle: up to 450 it matches Easy, except that gun 0 does not fire at 0. A second half
    /// from 650 to 1110 fires short staggered bursts on guns 1 to 7, then gun 8 at 1000 and gun 0
    /// at 1110.
    /// </summary>
    private void NormalFireHandler()
    {
        if (state != EnemyState.Fight)
        {
            return;
        }

        if (fireCircleFrameCount == 0)
        {
        }
        else if (fireCircleFrameCount == 10)
        {
            fireGunList[2].StartFire();
            fireGunList[4].StartFire();
            fireGunList[6].StartFire();
        }
        else if (fireCircleFrameCount == 100)
        {
            fireGunList[1].StartFire();
            fireGunList[3].StartFire();
            fireGunList[5].StartFire();
            fireGunList[7].StartFire();
        }
        else if (fireCircleFrameCount == 200)
        {
            fireGunList[2].StartFire();
            fireGunList[4].StartFire();
            fireGunList[6].StartFire();
        }
        else if (fireCircleFrameCount == 300)
        {
            fireGunList[1].StartFire();
            fireGunList[3].StartFire();
            fireGunList[5].StartFire();
            fireGunList[7].StartFire();
        }
        else if (fireCircleFrameCount == 400)
        {
            fireGunList[8].StartFire();
        }
        else if (fireCircleFrameCount == 450)
        {
            fireGunList[0].StartFire();
        }
        else if (fireCircleFrameCount == 480)
        {
        }
        else if (fireCircleFrameCount == 510)
        {
        }
        else if (fireCircleFrameCount == 600)
        {
        }
        else if (fireCircleFrameCount == 650)
        {
            // Guns 1 and 7 open burst groups at 650, 750, 880 and 980, with single middle guns a
            // few ticks around them.
            fireGunList[1].StartFire();
            fireGunList[7].StartFire();
        }
        else if (fireCircleFrameCount == 655)
        {
        }
        else if (fireCircleFrameCount == 660)
        {
            fireGunList[5].StartFire();
        }
        else if (fireCircleFrameCount == 665)
        {
            fireGunList[4].StartFire();
        }
        else if (fireCircleFrameCount == 750)
        {
            fireGunList[1].StartFire();
            fireGunList[7].StartFire();
        }
        else if (fireCircleFrameCount == 755)
        {
            fireGunList[2].StartFire();
        }
        else if (fireCircleFrameCount == 760)
        {
        }
        else if (fireCircleFrameCount == 765)
        {
            fireGunList[4].StartFire();
        }
        else if (fireCircleFrameCount == 865)
        {
        }
        else if (fireCircleFrameCount == 870)
        {
            fireGunList[3].StartFire();
            fireGunList[5].StartFire();
        }
        else if (fireCircleFrameCount == 875)
        {
        }
        else if (fireCircleFrameCount == 880)
        {
            fireGunList[1].StartFire();
            fireGunList[7].StartFire();
        }
        else if (fireCircleFrameCount == 965)
        {
            fireGunList[4].StartFire();
        }
        else if (fireCircleFrameCount == 970)
        {
        }
        else if (fireCircleFrameCount == 975)
        {
            fireGunList[2].StartFire();
        }
        else if (fireCircleFrameCount == 980)
        {
            fireGunList[1].StartFire();
            fireGunList[7].StartFire();
        }
        else if (fireCircleFrameCount == 1000)
        {
            fireGunList[8].StartFire();
        }
        else if (fireCircleFrameCount == 1050)
        {
        }
        else if (fireCircleFrameCount == 1080)
        {
        }
        else if (fireCircleFrameCount == 1110)
        {
            fireGunList[0].StartFire();
        }

        fireCircleFrameCount++;

        if (fireCircleFrameCount > normalTotalFireCircleFrameCount)
        {
            fireCircleFrameCount = 0;
        }
    }

    /// <summary>
    /// Hard cycle: Normal's layout with more slots filled. It adds gun 0 at 0, 480, 510, 600, 1050
    /// and 1080 and pairs guns 2/6 and 3/5 inside the later bursts.
    /// </summary>
    private void HardFireHandler()
    {
        if (state != EnemyState.Fight)
        {
            return;
        }

        if (fireCircleFrameCount == 0)
        {
            fireGunList[0].StartFire();
        }
        else if (fireCircleFrameCount == 10)
        {
            fireGunList[2].StartFire();
            fireGunList[4].StartFire();
            fireGunList[6].StartFire();
        }
        else if (fireCircleFrameCount == 100)
        {
            fireGunList[1].StartFire();
            fireGunList[3].StartFire();
            fireGunList[5].StartFire();
            fireGunList[7].StartFire();
        }
        else if (fireCircleFrameCount == 200)
        {
            fireGunList[2].StartFire();
            fireGunList[4].StartFire();
            fireGunList[6].StartFire();
        }
        else if (fireCircleFrameCount == 300)
        {
            fireGunList[1].StartFire();
            fireGunList[3].StartFire();
            fireGunList[5].StartFire();
            fireGunList[7].StartFire();
        }
        else if (fireCircleFrameCount == 400)
        {
            fireGunList[8].StartFire();
        }
        else if (fireCircleFrameCount == 450)
        {
            fireGunList[0].StartFire();
        }
        else if (fireCircleFrameCount == 480)
        {
            fireGunList[0].StartFire();
        }
        else if (fireCircleFrameCount == 510)
        {
            fireGunList[0].StartFire();
        }
        else if (fireCircleFrameCount == 600)
        {
            fireGunList[0].StartFire();
        }
        else if (fireCircleFrameCount == 650)
        {
            fireGunList[1].StartFire();
            fireGunList[7].StartFire();
        }
        else if (fireCircleFrameCount == 655)
        {
        }
        else if (fireCircleFrameCount == 660)
        {
            fireGunList[3].StartFire();
            fireGunList[5].StartFire();
        }
        else if (fireCircleFrameCount == 665)
        {
            fireGunList[4].StartFire();
        }
        else if (fireCircleFrameCount == 750)
        {
            fireGunList[1].StartFire();
            fireGunList[7].StartFire();
        }
        else if (fireCircleFrameCount == 755)
        {
            fireGunList[2].StartFire();
            fireGunList[6].StartFire();
        }
        else if (fireCircleFrameCount == 760)
        {
            fireGunList[3].StartFire();
            fireGunList[5].StartFire();
        }
        else if (fireCircleFrameCount == 765)
        {
        }
        else if (fireCircleFrameCount == 865)
        {
            fireGunList[4].StartFire();
        }
        else if (fireCircleFrameCount == 870)
        {
        }
        else if (fireCircleFrameCount == 875)
        {
            fireGunList[2].StartFire();
            fireGunList[6].StartFire();
        }
        else if (fireCircleFrameCount == 880)
        {
            fireGunList[1].StartFire();
            fireGunList[7].StartFire();
        }
        else if (fireCircleFrameCount == 965)
        {
            fireGunList[4].StartFire();
        }
        else if (fireCircleFrameCount == 970)
        {
            fireGunList[3].StartFire();
            fireGunList[5].StartFire();
        }
        else if (fireCircleFrameCount == 975)
        {
        }
        else if (fireCircleFrameCount == 980)
        {
            fireGunList[1].StartFire();
            fireGunList[7].StartFire();
        }
        else if (fireCircleFrameCount == 1000)
        {
            fireGunList[8].StartFire();
        }
        else if (fireCircleFrameCount == 1050)
        {
            fireGunList[0].StartFire();
        }
        else if (fireCircleFrameCount == 1080)
        {
            fireGunList[0].StartFire();
        }
        else if (fireCircleFrameCount == 1110)
        {
            fireGunList[0].StartFire();
        }

        fireCircleFrameCount++;

        if (fireCircleFrameCount > hardTotalFireCircleFrameCount)
        {
            fireCircleFrameCount = 0;
        }
    }

    /// <summary>
    /// In Enter the boss glides along world z until it drops below 3. In Fight it sways within x
    /// -0.5..0.5 and z 2.8..3.2 and tilts the model toward its direction of travel.
    /// </summary>
    private void MoveHandler()
    {
        // Checked before moving, so the switch to Fight happens on the tick after z first drops
        // below 3. It happens only once, because state no longer equals Enter afterwards.
        if (state == EnemyState.Enter && transform.position.z < 3)
        {
            //Boss来了
            FightInfoPanelController.Instance.ShowBossLife();
            FightInfoPanelController.Instance.RefreshBossLife(bossName, life, lifeMax);
            state = EnemyState.Fight;
        }

        if (state == EnemyState.Enter)
        {
            // Moves 0.1 world units per tick; e.g. starting at z 8 the boss needs 51 ticks to pass
            // below 3.
            transform.Translate(Vector3.back * 0.1f, Space.World);
        }
        else if (state == EnemyState.Fight)
        {
            // angle0 is the roll around z and angle1 the pitch around x; a direction value that
            // matches neither branch leaves its angle at 0, so the model levels out on that axis.
            int angle0 = 0;

            int angle1 = 0;
            // The direction flips only after the bound is passed, so x can overshoot by up to one
            // 0.005 step before reversing.
            if (horizonDirection == MoveDirection.Left)
            {
                transform.Translate(Vector3.left * 0.005f, Space.World);
                angle0 = -20;
                if (transform.position.x < -0.5)
                {
                    horizonDirection = MoveDirection.Right;
                }
            }
            else if (horizonDirection == MoveDirection.Right)
            {
                angle0 = 20;
                transform.Translate(Vector3.right * 0.005f, Space.World);
                if (transform.position.x > 0.5)
                {
                    horizonDirection = MoveDirection.Left;
                }
            }


            // The vertical sway moves 0.002 per tick, so one 0.4 swing in z and one 1.0 sweep in x
            // at 0.005 both take about 200 ticks.
            if (verticalDirection == MoveDirection.Up)
            {
                angle1 = 10;
                transform.Translate(Vector3.forward * 0.002f, Space.World);
                if (transform.position.z > 3.2f)
                {
                    verticalDirection = MoveDirection.Down;
                }
            }
            else if (verticalDirection == MoveDirection.Down)
            {
                angle1 = -10;
                transform.Translate(Vector3.back * 0.002f, Space.World);

                if (transform.position.z < 2.8f)
                {
                    verticalDirection = MoveDirection.Up;
                }
            }

            // A Lerp factor of 0.1 moves the model a tenth of the remaining way each tick, so the
            // lean eases in and out instead of snapping when a direction flips.
            modelContainer.localRotation = Quaternion.Lerp(modelContainer.localRotation,
                Quaternion.Euler(new Vector3(angle1, 0, angle0)), 0.1f);
        }
    }

    /// <summary>
    /// Damage outside Fight is ignored, so the boss cannot be hurt while gliding in.
    /// </summary>
    public override void OnDemage(int demage)
    {
        if (state != EnemyState.Fight)
        {
            return;
        }

        // Life is clamped at 0, so the bar never shows a negative value. After death the state
        // stays Fight, so further hits keep clamping and calling OnDead, which returns at its
        // guard.
        life -= demage;
        if (life <= 0)
        {
            life = 0;
            OnDead();
        }

        // The bar is refreshed on every accepted hit, including the killing one.
        FightInfoPanelController.Instance.RefreshBossLife(bossName, life, lifeMax);
    }

    /// <summary>
    /// The isDead guard makes the kill count and StageManager.OnBossDead run once per life, even if
    /// several hits land after life reaches 0.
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


        // Both shakes last 3 seconds, matching the 3-second Invoke of
        // ReturnGameObject3SecondsLater, so the drops appear as the shake ends.
        modelContainer
            .DOShakePosition(3, 0.3f * Vector3.one, 10, 90, false);
        modelContainer
            .DOShakeRotation(3, 10 * Vector3.one, 10, 90);

        //掉落颗粒效果             
        Invoke("ReturnGameObject3SecondsLater", 3);
        // The explosion effect is taken from the pool, placed at the boss position and parented to
        // the effect container rather than to the boss.
        GameObject effect = PoolManager.Instance.GetObject(explosionDir);
        effect.transform.SetParent(MapManager.Instance.explosionEffectContainer);

        effect.transform.position = transform.position;
        effect.transform.rotation = Quaternion.identity;
    }

    /// <summary>
    /// Called by Invoke three seconds after death. It calls ReturnGameObject, hides the life bar
    /// and spawns drops at transform.position, which movement stopped changing at death.
    /// </summary>
    private void ReturnGameObject3SecondsLater()
    {
        ReturnGameObject();
        // CancelInvoke without arguments cancels every pending Invoke on this component.
        CancelInvoke();
        FightInfoPanelController.Instance.HideBossLife();

        //掉落颗粒效果
        for (int i = 0; i < 20; i++)
        {
            // Random.Range with ints excludes the upper bound, so the type is 0, 1 or 2.
            int diamondType = Random.Range(0, 3);
            string diamondPath = diamondDir + "_" + diamondType;
            GameObject diamond = PoolManager.Instance.GetObject(diamondPath);
            diamond.transform.SetParent(MapManager.Instance.itemContainer);

            diamond.transform.position = transform.position;
            int randomAngle = Random.Range(0, 360);
            float randomDis = 1.5f;
            // Step i places the target at i * 18 degrees on a circle of radius randomDis around
            // the boss, so 20 steps cover the full circle; e.g. i = 5 gives 90 degrees and an
            // offset of (0, 0, 1.5). Diamonds spawn at the centre, and SetExplosionTargetPosition
            // receives the point they should end up at.
            Vector3 randomPos = transform.position + new Vector3(Mathf.Cos(2 * Mathf.PI / 360f * i * 18),
                0f,
                Mathf.Sin(2 * Mathf.PI / 360f * i * 18)) * randomDis;
            diamond.GetComponent<DiamondController>().SetExplosionTargetPosition(randomPos);

            diamond.transform.rotation = Quaternion.identity;
        }

        // The same ring with radius 1, so these diamonds land inside the first ring at the same
        // angles.
        for (int i = 0; i < 20; i++)
        {
            int diamondType = Random.Range(0, 3);
            string diamondPath = diamondDir + "_" + diamondType;
            GameObject diamond = PoolManager.Instance.GetObject(diamondPath);
            diamond.transform.SetParent(MapManager.Instance.itemContainer);

            diamond.transform.position = transform.position;
            int randomAngle = Random.Range(0, 360);
            float randomDis = 1f;
            Vector3 randomPos = transform.position + new Vector3(Mathf.Cos(2 * Mathf.PI / 360f * i * 18),
                0f,
                Mathf.Sin(2 * Mathf.PI / 360f * i * 18)) * randomDis;
            diamond.GetComponent<DiamondController>().SetExplosionTargetPosition(randomPos);

            diamond.transform.rotation = Quaternion.identity;
        }

        // A third ring at radius 0.5, for 60 diamonds in total, each of a random type.
        for (int i = 0; i < 20; i++)
        {
            int diamondType = Random.Range(0, 3);
            string diamondPath = diamondDir + "_" + diamondType;
            GameObject diamond = PoolManager.Instance.GetObject(diamondPath);
            diamond.transform.SetParent(MapManager.Instance.itemContainer);

            diamond.transform.position = transform.position;
            int randomAngle = Random.Range(0, 360);
            float randomDis = 0.5f;
            Vector3 randomPos = transform.position + new Vector3(Mathf.Cos(2 * Mathf.PI / 360f * i * 18),
                0f,
                Mathf.Sin(2 * Mathf.PI / 360f * i * 18)) * randomDis;
            diamond.GetComponent<DiamondController>().SetExplosionTargetPosition(randomPos);

            diamond.transform.rotation = Quaternion.identity;
        }

        // One red envelope item is dropped at the centre of the rings.
        GameObject redEnvelope = PoolManager.Instance.GetObject(redEnvelope3Dir);
        redEnvelope.transform.rotation = Quaternion.identity;
        redEnvelope.transform.SetParent(MapManager.Instance.itemContainer);
        redEnvelope.transform.position = transform.position;
        redEnvelope.transform.rotation = Quaternion.identity;
    }

    /// <summary>
    /// Unregistering here balances the registration in OnEnable, so a pooled boss holds no
    /// subscription while inactive.
    /// </summary>
    private void OnDisable()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }

    /// <summary>
    /// Also unregisters on destroy, covering destruction while the object is still enabled.
    /// </summary>
    private void OnDestroy()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }

    //换颜色

    public void ChangeColor()
    {
        // Returns early for results 0..9, so about 10% of spawns keep the current paint.
        int probability = Random.Range(0, 100);

        if (probability < 10)
            return;


        // Gives 0..18, so dress IDs 1000..1018 reach SetPlaneColor.
        int dressID = Random.Range(0, 19);
        Color colorR = StaticFunction.Instance.GetRandomColor();
        Color colorG = StaticFunction.Instance.GetRandomColor();
        Color colorB = StaticFunction.Instance.GetRandomColor();
        // Each of the three colour channels gets an independent random colour from StaticFunction.
        SetPlaneColor(dressID + 1000, colorR, colorG, colorB);
    }

    /// <summary>
    /// Collects the first material of every skinned and plain mesh renderer under the model, then
    /// assigns the dress texture and three tint colours to each of them.
    /// </summary>
    public void SetPlaneColor(int dressID, Color colorR, Color colorG,
        Color colorB)
    {
        Debug.LogError("dressID:" + dressID);
        if (PlaneOBJ != null)
        {
            OBJRender.Clear();
            SkinnedMeshRenderer[] renders = PlaneOBJ.GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (SkinnedMeshRenderer render in renders)
            {
                // Reading Renderer.materials gives this renderer its own material copies, so the
                // tint affects only this boss; only slot 0 is changed.
                Material objRender = render.materials[0];
                // Unity names such per-renderer copies with an " (Instance)" suffix, so this skips
                // the material named Tail.
                if (objRender.name != "Tail (Instance)")
                {
                    OBJRender.Add(objRender);
                }
            }


            MeshRenderer[] meshrenders = PlaneOBJ.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer render in meshrenders)
            {
                Material objRender = render.materials[0];
                if (objRender.name != "Tail (Instance)")
                {
                    OBJRender.Add(objRender);
                }
            }
        }


        int dressType = dressID;

        //可染色
        if (dressType != 0)
        {
            // Example: dressID 1005 loads "Color_Dress/Dress1005"; the "as" cast yields null if
            // the asset is missing or is not a texture.
            Texture2D dressTex = Resources.Load("Color_Dress/Dress" + dressType) as Texture2D;
            foreach (Material render in OBJRender)
            {
                render.SetTexture("_RGBColorTex", dressTex);
            }

            //可染色
            if (dressType > 0 && dressType < 2000)
            {
                // Tints are applied only for IDs from 1 to 1999; ChangeColor's 1000..1018 always
                // falls in that range.
                Color color_R = colorR;
                Color color_G = colorG;
                Color color_B = colorB;

                // The shader properties _RColor, _GColor and _BColor each receive one colour; how
                // they combine with _RGBColorTex is up to the shader.
                foreach (Material render in OBJRender)
                {
                    render.SetColor("_RColor", color_R);
                    render.SetColor("_GColor", color_G);
                    render.SetColor("_BColor", color_B);
                }
            }
        }
    }
}
