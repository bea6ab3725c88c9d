/*
 * FightPlayerInfoManager is a lazily created singleton holding run state (stage indices, counters,
 * weapon type and levels, fire timers, life, shield and flash times) that PlayerPlaneController
 * reads and writes. PlayerPlaneController drives the plane through a state switch in FixedUpdate:
 * Enter flies forward to z -1 then becomes Fight, Fight steers the tilt animation, fires the gun
 * and missiles and times out shield and flash, Exit flies on to z 20 and then shows the
 * end-of-stage dialog or popup once. Damage, power-ups, death and restart change the shared state
 * and refresh the fight info panel.
 */
using System.Collections.Generic;
using UnityEngine;

// 玩家战斗飞机的数据临时存储类
// 用于统一存储飞机记录信息
public class FightPlayerInfoManager {

    /// <summary>
    /// The two stage indices combine in DoExitAction as (big - 1) * 7 + little; Reset leaves them
    /// untouched.
    /// </summary>
    public int bigStageIndex;
    public int littleStageIndex;
    public int diamondCount;
    public int beDemageTimes;
    public int getRedEnvelopeCount;
    public int getPowerItemCount;
    public int killEnemyCount;

    public int gunType;// 枪支类型
    public int gunLevel = 1;//默认枪支等级为1
    public float lastFireTime;
    public const float FIRE_INTERVAL = 0.2f;// 开枪时间间隔

    public int missileType = 1;
    public int missileLevel = 1;
    /// <summary>
    /// MissileFire compares Time.time against this; Reset sets it to 0, so the first missile volley
    /// can come as soon as Time.time reaches MISSLE_INTERVAL.
    /// </summary>
    public float lastMissleTime; 
    public const float MISSLE_INTERVAL = 2f; //导弹发射时间间隔

    /// <summary>
    /// Caps for gunLevel and missileLevel used by the power-up methods.
    /// </summary>
    public const int MAX_BULLET_LEVEL = 5;
    public const int MAX_MISSILE_LEVEL = 3;

    public int life = 100;
    public int lifeMax = 100;

    /// <summary>
    /// Written when the shield opens; SheildHandler closes the shield once SHEILD_LAST_TIME has
    /// passed since this value.
    /// </summary>
    public float lastOpenShieldTime;
    public const float SHEILD_CD_TIME = 30f; // 免疫CD

    public const float SHEILD_LAST_TIME = 10f; // 免疫持续时间

    /// <summary>
    /// FlashHandler ends the flash once Time.time passes this value.
    /// </summary>
    public float endFlashTime;

    private static FightPlayerInfoManager instance;
    public static FightPlayerInfoManager Instance {
        get {
            // The instance is created on first access; the private constructor means this is the
            // only way to get one.
            if(instance == null) {
                instance = new FightPlayerInfoManager();
            }
            return instance;
        }
    }

    private FightPlayerInfoManager() { }

    /// <summary>
    /// Restores weapons, timers, life and counters for a new run, but not stage indices, lifeMax,
    /// shield or flash times. gunType becomes 0, which callers must account for before calling
    /// SwitchFireGun.
    /// </summary>
    public void Reset() {
        gunType = 0;
        gunLevel = 1;
        missileType = 1;
        missileLevel = 1;
        lastMissleTime = 0;
        lastFireTime = 0;
        life = lifeMax;
        diamondCount = 0;
        beDemageTimes = 0;
        getRedEnvelopeCount = 0;
        getPowerItemCount = 0;
        killEnemyCount = 0;
    }
}

// 玩家战斗飞机的总体控制类
public class PlayerPlaneController : MonoBehaviour {

    public static PlayerPlaneController Instance;

    private Transform firePoint;// 只有一个出弹口
    private Animator planeAnimator;
    private Animation flashAnimation; // 闪动效果
    private Transform sheildContainer; // 防护罩容器
    private Transform fireGunContainer; // 枪械容器
    public AudioSource audioFlyAway;
    public AudioSource audioFire;
    public AudioSource audioMissile;
    public AudioSource audioGetPower;// 获取道具音效
    public AudioSource audioGetDiamond;// 获取钻石音效

    private string explosingDir = "Prefabs/Effect/PlayerPlaneExplosion";
    private string bullet1Dir = "Prefabs/PlayerBullet/PlayerPinkBullet";
    private string bullet2Dir = "Prefabs/PlayerBullet/PlayerBullet2";
    private string missile1Dir = "Prefabs/PlayerMissile/PlayerMissile1";
    private string missile2Dir = "Prefabs/PlayerMissile/PlayerMissile2";
    private string blueSheildDir = "Prefabs/Effect/BlueShield";
    private string redSheild = "Prefabs/Effect/RedShield";
    private string pinkFireGunDir = "Prefabs/PlayerFireGun/PlayerPinkFireGun";
    private string laserGunDir = "Prefabs/PlayerFireGun/PlayerLaserGun";
    private string followFireGunDir = "Prefabs/PlayerFireGun/PlayerFollowFireGun";
    private string scattingFireGunDir = "Prefabs/PlayerFireGun/PlayerScattingFireGun";
    private string greenFireGunDir = "Prefabs/PlayerFireGun/PlayerGreenFireGun";


    [HideInInspector]public PlayerState playerState;
    [HideInInspector] public bool canFire;// 是否可以发射子弹
    [HideInInspector] public bool isDead;
    [HideInInspector] public bool isSheildOpen;// 是否开启防护罩
    [HideInInspector] public bool isInvincible;// 是否无敌
    [HideInInspector] public bool isFlash;//是否闪动
    
    private Vector3 lastPosition;
    private float XMove;
    private float YMove;

    [HideInInspector]public PlayerFireGunController playerFireGunController;

    private GameObject PlaneOBJ;//飞机本体
    private List<Material> OBJRender;

    private bool isShowDialog;

    void Awake() {
        Instance = this;
        planeAnimator = GetComponentInChildren<Animator>();
        flashAnimation = GetComponentInChildren<Animation>();
        fireGunContainer = transform.GetChildByName("FireGunContainer");
        PlaneOBJ = transform.GetChildByName("Plane_6").gameObject;
        OBJRender = new List<Material>();
        playerState = PlayerState.None;
    }

    void Start() {
        // Reset runs before the random gun is picked; the stored type is then cleared so any
        // picked type, 0 included, mounts a gun.
        FightPlayerInfoManager.Instance.Reset();
        FightInfoPanelController.Instance.RefreshAll();
        // Integer Random.Range excludes the upper bound, giving 0 to 4, one for each gun case in
        // SwitchFireGun.
        int randomGunType = Random.Range(0,5);
        FightPlayerInfoManager.Instance.gunType = -1;
        SwitchFireGun(randomGunType);
        // Early players get a stronger start: unlock index up to 3 gives gun level 3, 4 to 7 gives
        // level 2, and above 7 keeps the level 1 from Reset.
        if (DataManager.Instance.currentUnLockStageIndex <=3 ) {
            FightPlayerInfoManager.Instance.gunLevel = 3;
        }
        else if (DataManager.Instance.currentUnLockStageIndex <= 7) {
            FightPlayerInfoManager.Instance.gunLevel = 2;
        }
        FightInfoPanelController.Instance.RefreshLife();
        isSheildOpen = false;
        isInvincible = false;
        isFlash = false;
        // Pushes the last shield time 1000 seconds into the past so any elapsed-time check treats
        // the shield as long expired.
        FightPlayerInfoManager.Instance.lastOpenShieldTime = Time.time - 1000f;
        firePoint = transform.GetChildByName("FirePoint");
        sheildContainer = transform.GetChildByName("SheildContainer");
        lastPosition = transform.position;
        XMove = 0;
        YMove = 0;
        
        ChangeColor(PlayerInfo.Instance.playerPlaneModelDressInfo);
    }

    void FixedUpdate () {
        if (StageManager.Instance.isPause) {
            return;
        }
        // PlayerState.None, the value set in Awake, does nothing; the plane stays still until
        // EnterFight sets Enter.
        if (playerState == PlayerState.Enter) {
            DoEnterAction();
        }
        else if(playerState == PlayerState.Fight) {
            DoFightAction();
        }
        else if(playerState == PlayerState.Exit) {
            DoExitAction();
        }
    }

    void DoEnterAction() {
        //入场动画
        if (transform.position.z < -1) {
            // Moves 0.05 per fixed step until z reaches -1, then hands over to Fight.
            transform.Translate(Vector3.forward * 0.05f);
        }
        else {
            playerState = PlayerState.Fight;
        }
    }

    void DoExitAction() {
        // Clearing canFire makes MissileFire return and tells the gun not to fire during the exit
        // flight.
        canFire = false;
        if (transform.position.z < 20) {
            // isShowDialog latches after the plane reaches z 20, so the dialog or popup is shown
            // once; it stays false while the plane is still flying.
            isShowDialog = false;
            transform.Translate(Vector3.forward * 0.15f);
        }
        else {
            if (!isShowDialog) {
                isShowDialog = true;

                int bigStageIndex = FightPlayerInfoManager.Instance.bigStageIndex;
                int littleStageIndex = FightPlayerInfoManager.Instance.littleStageIndex;
                // Example: big stage 2, little stage 3 gives (2 - 1) * 7 + 3 = 10.
                int playingStageIndex = (bigStageIndex - 1) * 7 + littleStageIndex;
                // With only the first stage unlocked, the player sees the after-fight dialog if
                // there is one and otherwise nothing, with no completion popup.
                if (DataManager.Instance.currentUnLockStageIndex == 1) {
                    StageBaseInfo stageConfig = DataManager.Instance.GetStageBaseInfo(playingStageIndex);
                    if (stageConfig.afterFightDialogID > 0) {
                        MapUIManager.Instance.ShowDialog(stageConfig.afterFightDialogID, DialogType.AfterFight);
                    }
                }
                else {
                    // Replaying an already passed stage skips the dialog and shows the completion
                    // popup directly.
                    if (playingStageIndex < DataManager.Instance.currentUnLockStageIndex) {
                        MapUIManager.Instance.ShowPopupPanel(MapPopUpType.StageComplete);
                    }
                    else {
                        StageBaseInfo stageConfig = DataManager.Instance.GetStageBaseInfo(playingStageIndex);
                        if (stageConfig.afterFightDialogID > 0) {
                            MapUIManager.Instance.ShowDialog(stageConfig.afterFightDialogID, DialogType.AfterFight);
                        }
                        else {
                            MapUIManager.Instance.ShowPopupPanel(MapPopUpType.StageComplete);
                        }
                    }
                }
            }
        }
    }

    void DoFightAction() {
        canFire = true;
        //阻力
        Vector3 offset = transform.position - lastPosition;
        lastPosition = transform.position;
        float XMovement = offset.x * 20f;
        float YMovement = offset.y * 20f;
        XMove = XMove + (XMovement - XMove) * 0.05f;
        YMove = YMove + (YMovement - YMove) * 0.05f;
        planeAnimator.SetFloat("XMove", XMove);
        planeAnimator.SetFloat("YMove", YMove);
        // Called every fight step; the gun controller receives canFire and handles its own firing
        // rhythm.
        Fire();
        MissileFire();
        if (isSheildOpen) {
            SheildHandler();
        }
        if (isFlash) {
            FlashHandler();
        }
    }
    // 进场动画
    public void EnterFight() {
        playerState = PlayerState.Enter;
        PlayFlyAwayAudio();
    }

    // 离场动画
    public void ExitFight() {
        playerState = PlayerState.Exit;
        PlayFlyAwayAudio();
    }

    // 获得升级道具
    public void GetPowerUpItem() {
        // Each power-up raises gun and missile level by one, each stopping at its cap.
        PlayGetPowerAudio();
        FightPlayerInfoManager.Instance.getPowerItemCount = FightPlayerInfoManager.Instance.getPowerItemCount + 1;
        if (FightPlayerInfoManager.Instance.gunLevel < FightPlayerInfoManager.MAX_BULLET_LEVEL) {
            FightPlayerInfoManager.Instance.gunLevel++;
        }
        if (FightPlayerInfoManager.Instance.missileLevel < FightPlayerInfoManager.MAX_MISSILE_LEVEL) {
            FightPlayerInfoManager.Instance.missileLevel++;
        }
    }

    //满级道具
    public void GetPowerFullItem() {
        PlayGetPowerAudio();
        FightPlayerInfoManager.Instance.getPowerItemCount = FightPlayerInfoManager.Instance.getPowerItemCount + 1;
        // Jumps straight to the caps instead of stepping.
        if(FightPlayerInfoManager.Instance.gunLevel< FightPlayerInfoManager.MAX_BULLET_LEVEL) {
            FightPlayerInfoManager.Instance.gunLevel = FightPlayerInfoManager.MAX_BULLET_LEVEL;
        }
        if(FightPlayerInfoManager.Instance.missileLevel < FightPlayerInfoManager.MAX_MISSILE_LEVEL) {
            FightPlayerInfoManager.Instance.missileLevel = FightPlayerInfoManager.MAX_MISSILE_LEVEL;
        }
    }

    //获得主武器道具
    public void GetFirePowerItem(int powerType) {
        PlayGetPowerAudio();
        FightPlayerInfoManager.Instance.getPowerItemCount = FightPlayerInfoManager.Instance.getPowerItemCount + 1;
        if (FightPlayerInfoManager.Instance.gunLevel < FightPlayerInfoManager.MAX_BULLET_LEVEL) {
            FightPlayerInfoManager.Instance.gunLevel++;
        }
        if (FightPlayerInfoManager.Instance.missileLevel < FightPlayerInfoManager.MAX_MISSILE_LEVEL) {
            FightPlayerInfoManager.Instance.missileLevel++;
        }
        // Picking up the type already equipped keeps the current gun, because SwitchFireGun
        // returns early for an equal type.
        SwitchFireGun(powerType);
    }

    public void SwitchFireGun(int gunType) {
        // Returning on an equal type means callers that need a remount must first set a different
        // stored type, as Start does with -1.
        if(gunType == FightPlayerInfoManager.Instance.gunType) {
            return;
        }
        FightPlayerInfoManager.Instance.gunType = gunType;
        GameObject fireGunObject;
        // All current guns go back to the pool before one new gun is mounted.
        for (int i = 0; i < fireGunContainer.childCount; i++) {
            PoolManager.Instance.ReturnObject(fireGunContainer.GetChild(i).gameObject);
        }
        // Any type outside 0 to 4 mounts the pink gun but keeps the raw number as gunType.
        switch (gunType) {
            case 0:
                fireGunObject = PoolManager.Instance.GetObject(pinkFireGunDir);
                fireGunObject.transform.SetParent(fireGunContainer);
                fireGunObject.transform.position = fireGunContainer.position;
                // The localPosition write follows the position write and decides where the gun
                // sits: at the container origin.
                fireGunObject.transform.localPosition = Vector3.zero;
                break;
            case 1:
                fireGunObject = PoolManager.Instance.GetObject(laserGunDir);
                fireGunObject.transform.SetParent(fireGunContainer);
                fireGunObject.transform.position = fireGunContainer.position;
                fireGunObject.transform.localPosition = Vector3.zero;
                break;
            case 2:
                fireGunObject = PoolManager.Instance.GetObject(followFireGunDir);
                fireGunObject.transform.SetParent(fireGunContainer);
                fireGunObject.transform.position = fireGunContainer.position;
                fireGunObject.transform.localPosition = Vector3.zero;
                break;
            case 3:
                fireGunObject = PoolManager.Instance.GetObject(scattingFireGunDir);
                fireGunObject.transform.SetParent(fireGunContainer);
                fireGunObject.transform.position = fireGunContainer.position;
                fireGunObject.transform.localPosition = Vector3.zero;
                break;
            case 4:
                fireGunObject = PoolManager.Instance.GetObject(greenFireGunDir);
                fireGunObject.transform.SetParent(fireGunContainer);
                fireGunObject.transform.position = fireGunContainer.position;
                fireGunObject.transform.localPosition = Vector3.zero;
                break;
            default:
                fireGunObject = PoolManager.Instance.GetObject(pinkFireGunDir);
                fireGunObject.transform.SetParent(fireGunContainer);
                fireGunObject.transform.position = fireGunContainer.position;
                fireGunObject.transform.localPosition = Vector3.zero;
                break;
        }
        // Fire uses this reference; it stays null until the first successful switch.
        playerFireGunController = fireGunObject.GetComponent<PlayerFireGunController>();
    }
    // 打开防护罩 
    public void OpenSheild() {
        //如果已经开启，则直接返回
        if (isSheildOpen) {
            // Opening while open neither restarts the timer nor adds a second shield object.
            return;
        }
        Debug.Log("OpenSheild");
        FightPlayerInfoManager.Instance.lastOpenShieldTime = Time.time;
        GameObject sheildObject = PoolManager.Instance.GetObject(blueSheildDir);
        sheildObject.transform.SetParent(sheildContainer);
        sheildObject.transform.localPosition = Vector3.zero;
        isSheildOpen = true;
    }
    // 关闭防护罩
    public void CloseSheild() {
        isSheildOpen = false;
        Transform sheildTransform;
        for (int i = 0; i < sheildContainer.childCount; i++) {
            sheildTransform = sheildContainer.GetChild(i);
            PoolManager.Instance.ReturnObject(sheildTransform.gameObject);
        }
    }

    private void SheildHandler() {
        if (!isSheildOpen) {
            return;
        }
        // The shield closes SHEILD_LAST_TIME (10 s) after opening, checked only during fight
        // steps.
        if (Time.time - FightPlayerInfoManager.Instance.lastOpenShieldTime >= FightPlayerInfoManager.SHEILD_LAST_TIME) {
            CloseSheild();
        }
    }
    //开启闪烁
    public void StartFlash(float duration =2f) {
        Debug.Log("StartFlash");
        FightPlayerInfoManager.Instance.endFlashTime = Time.time+ duration;
        flashAnimation.Play("PlayerPlaneFlash");
        isFlash = true;
    }
    //结束闪烁
    public void EndFlash() {
        flashAnimation.Play("PlayerPlaneNormal");
        isFlash = false;
    }

    private void FlashHandler() {
        if (!isFlash) {
            return;
        }
        // Strict > means the flash lasts a little past endFlashTime, until the first fight step
        // after it.
        if (Time.time > FightPlayerInfoManager.Instance.endFlashTime) {
            EndFlash();
        }
    }

    private void MissileFire() {
        if (!canFire) {
            return;
        }
        // Example: volley at time 5.0 means the next waits until Time.time reaches 7.0.
        if (Time.time - FightPlayerInfoManager.Instance.lastMissleTime < FightPlayerInfoManager.MISSLE_INTERVAL) {
            return;
        }
        PlayMissileAudio();
        FightPlayerInfoManager.Instance.lastMissleTime = Time.time;

        if (FightPlayerInfoManager.Instance.missileType == 1) {
            MissileFire1();
        }
        else {
            MissileFire2();
        }
    }

    private void MissileFire1() {
        // i runs from -level to level and skips 0, firing 2 * level missiles. Level 2 gives x
        // offsets -0.4, -0.2, 0.2 and 0.4, entering 1.5 ahead of the plane.
        int halfCount = FightPlayerInfoManager.Instance.missileLevel;
        GameObject missileObject;
        PlayerMissile1Controller playerMissile1Controller;
        Vector3 enterPosition;
        for (int i = (-halfCount); i < halfCount + 1; i++) {
            if (i != 0) {
                missileObject = PoolManager.Instance.GetObject(missile1Dir);
                missileObject.transform.SetParent(MapManager.Instance.playerBulletContainer);
                missileObject.transform.position = transform.position + new Vector3(0, 0, -.2f);
                playerMissile1Controller = missileObject.GetComponent<PlayerMissile1Controller>();
                enterPosition = transform.position + new Vector3(0.2f * i, 0, 1.5f);
                playerMissile1Controller.SetEnterPosition(enterPosition);
                // Each missile asks separately, so the aim counters spread a volley across
                // enemies; the target is null when no enemy qualifies.
                playerMissile1Controller.targetTransform = MapManager.Instance.GetAutoAimedEnemyTransform();
            }
        }
    }

    private void MissileFire2() {
        // Each loop step fires a mirrored pair at ±0.2 * (i + 1) behind the plane; level 3 gives
        // six missiles at ±0.2, ±0.4 and ±0.6.
        int halfCount = FightPlayerInfoManager.Instance.missileLevel;
        for (int i = 0; i < halfCount; i++) {
            GameObject missileObject1 = PoolManager.Instance.GetObject(missile2Dir);
            missileObject1.transform.SetParent(MapManager.Instance.playerBulletContainer);
            missileObject1.transform.position = transform.position + new Vector3(0, 0, -.2f);
            PlayerMissile2Controller playerMissile2Controller1 = missileObject1.GetComponent<PlayerMissile2Controller>();
            Vector3 enterPosition1 = transform.position + new Vector3(0.2f * (i + 1), 0, -0.8f);
            playerMissile2Controller1.SetEnterPosition(enterPosition1);
            playerMissile2Controller1.targetTransform = MapManager.Instance.GetAutoAimedEnemyTransform();
            GameObject missileObject2 = PoolManager.Instance.GetObject(missile2Dir);
            missileObject2.transform.SetParent(MapManager.Instance.playerBulletContainer);
            missileObject2.transform.position = transform.position + new Vector3(0, 0, -.2f);
            PlayerMissile2Controller playerMissile2Controller2 = missileObject2.GetComponent<PlayerMissile2Controller>();
            Vector3 enterPosition2 = transform.position + new Vector3(-0.2f * (i + 1), 0, -0.8f);
            playerMissile2Controller2.SetEnterPosition(enterPosition2);
            playerMissile2Controller2.targetTransform = MapManager.Instance.GetAutoAimedEnemyTransform();
        }
    }
    private void Fire() {
        // Without a mounted gun nothing fires.
        if (playerFireGunController == null) {
            return;
        }
        playerFireGunController.FireHandler(canFire);
    }
    // 被打中了
    public void OnDemage(int demage) {
        // Shield, invincibility and the post-hit flash each block damage; a blocked hit does not
        // count toward beDemageTimes.
        if (isSheildOpen) {
            return;
        }
        if (isInvincible) {
            return;
        }
        if (isFlash) {
            return;
        }
        FightPlayerInfoManager.Instance.beDemageTimes++;
        FightPlayerInfoManager.Instance.life = FightPlayerInfoManager.Instance.life - demage;
        // Every hit that gets through starts a 2 s flash, so hits right after it are ignored.
        StartFlash(2f);
        if (FightPlayerInfoManager.Instance.life <= 0) {
            // Life is clamped at 0 before death, so the panel refreshed below never shows a
            // negative value.
            FightPlayerInfoManager.Instance.life = 0;
            OnDead();
        }
        FightInfoPanelController.Instance.RefreshLife();
    }

    // 死亡
    public void OnDead() {
        // Deactivating the object stops FixedUpdate and trigger callbacks until Restart
        // reactivates it.
        gameObject.SetActive(false);

        GameObject go = PoolManager.Instance.GetObject(explosingDir);
        go.transform.SetParent(MapManager.Instance.explosionEffectContainer);
        go.transform.position = transform.position;
        go.transform.rotation = Quaternion.identity;
        isDead = true;
        canFire = false;
        MapUIManager.Instance.ShowPopupPanel(MapPopUpType.GameOver);
        StageManager.Instance.Clear();
        StageManager.Instance.StopStageManager();
    }

    // 重生
    public void Restart() {
        isDead = false;
        gameObject.SetActive(true);
        // z -5 is behind the enter target of -1, so the Enter state flies the plane forward about
        // 4 units.
        transform.position = new Vector3(0, 2, -5);
        // The type is saved because Reset sets gunType to 0. SwitchFireGun then compares against
        // 0: if the saved type was 0 it returns early and the existing gun stays mounted; any
        // other type is remounted.
        int gunType = FightPlayerInfoManager.Instance.gunType;
        FightPlayerInfoManager.Instance.Reset();
        SwitchFireGun(gunType);
        FightInfoPanelController.Instance.RefreshAll();
        CloseSheild();
        FightPlayerInfoManager.Instance.lastOpenShieldTime = Time.time - 1000f;
        playerState = PlayerState.Enter;
        SetInvincible(false);
        EndFlash();
    }

    //设置无敌
    public void SetInvincible(bool invincible) {
        isInvincible = invincible;
    }

    void OnTriggerEnter(Collider other) {
        // Only colliders tagged SmallEnemy hurt the plane, for that enemy's hitDemage.
        if (other.tag == "SmallEnemy") {
            EnemyController smallEnemyController = other.gameObject.GetComponent<EnemyController>();
            OnDemage(smallEnemyController.hitDemage);
        }
    }

    private void PlayFlyAwayAudio() {
        if (audioFlyAway.isPlaying) {
            return;
        }
        audioFlyAway.Play();
    }

    private void PlayFireAudio() {
    }

    private void PlayMissileAudio() {
    }

    public void PlayGetPowerAudio() {
        audioGetPower.Play();
    }

    public void PlayGetDiamondAudio() {
        audioGetDiamond.Play();
    }

    /// <summary>
    /// 修改飞机颜色
    /// </summary>
    public void ChangeColor(PlaneModelDressInfo planeModelDressInfo) {
        // Dress colours are converted from 0–255 channels, and the dress ID is offset by 1000
        // before SetPlaneColor, so dress 0 becomes 1000.
        var colorR = PlaneModelColorToColor(planeModelDressInfo.colorR);
        var colorG = PlaneModelColorToColor(planeModelDressInfo.colorG);
        var colorB = PlaneModelColorToColor(planeModelDressInfo.colorB);
        SetPlaneColor(1000 + planeModelDressInfo.dressID, colorR, colorG, colorB);
    }


    private Color PlaneModelColorToColor(PlaneModelColor planeModelColor) {
        // Dividing by 255 maps bytes to Unity's 0–1 range: 128 gives about 0.502.
        Color color = new Color {
            r = planeModelColor.r / 255f,
            g = planeModelColor.g / 255f,
            b = planeModelColor.b / 255f,
            a = planeModelColor.a / 255f
        };
        return color;
    }
    public void SetPlaneColor(int dressID, Color colorR,Color colorG,Color colorB) {
        Debug.LogError("dressID:"+dressID);
        if (PlaneOBJ != null) {
            // The material list is rebuilt on every call; if PlaneOBJ is null the list from the
            // previous call is reused.
            OBJRender.Clear();
            foreach (SkinnedMeshRenderer skinnedMeshRenderer in PlaneOBJ.GetComponentsInChildren<SkinnedMeshRenderer>()) {
                Material material = skinnedMeshRenderer.materials[0];
                // Reading .materials yields per-renderer instances whose names end in "
                // (Instance)"; only the first material of each renderer is collected, and the tail
                // is left out.
                if (material.name != "Tail (Instance)") {
                    OBJRender.Add(material);
                }
            }
            foreach (MeshRenderer meshRenderer in PlaneOBJ.GetComponentsInChildren<MeshRenderer>()) {
                Material material = meshRenderer.materials[0];
                if (material.name != "Tail (Instance)") {
                    OBJRender.Add(material);
                }
            }
        }
        int ID = dressID;
        // ID 0 changes nothing; any other ID loads the texture "Color_Dress/Dress" + ID for all
        // collected materials.
        if (ID != 0) {
            Texture2D texture2D = (Texture2D)Resources.Load("Color_Dress/Dress" + ID);
            foreach (Material item2 in OBJRender) {
                item2.SetTexture("_RGBColorTex", texture2D);
            }

            // Only IDs 1 to 1999 also receive the three tint colours; the 1000 offset from
            // ChangeColor puts dress IDs 0 to 999 in this range.
            if (ID > 0 && ID < 2000) {
                var color1 = colorR;
                var color2 = colorG;
                var color3 = colorB;
                foreach (Material item2 in OBJRender) {
                    item2.SetColor("_RColor", color1);
                    item2.SetColor("_GColor", color2);
                    item2.SetColor("_BColor", color3);
                }
            }
        }
    }
}
