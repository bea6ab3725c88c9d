// The fight scene ("FightScene"): the map camera and MapManager with its containers and music, the
// scrolling map with its tank spawners (MapSceneControlloer), StageManager with every enemy and boss
// spawner, the player's plane, and the UI: MapUIManager with its nine popups (inactive), the HUD
// (FightInfoPanelController), the touch panel, FlyIconManager and AlertManager. Fields of engine and
// UI types that are left unset here get their blank objects from the engine (named after the field).
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the fight scene each time the engine loads "FightScene", with Register handing Build to
/// Engine.RegisterScene. Build creates the map camera, then the player through BuildPlayer, then
/// the scrolling map, then MapManager and StageManager, and calls BuildUI last. The player must
/// exist before MapManager so it can be stored as playerPlane. Two helpers make every object: Child
/// makes a plain Transform, and UI makes one with a RectTransform. Both parent without keeping
/// world values, so the local position set afterwards is the one that counts.
/// </summary>
public static class FightScene
{
    public static void Register()
    {
        Engine.RegisterScene("FightScene", Build);
    }

    /// <summary>
    /// A 180° turn about y, so local forward points down the screen toward -z, where the player
    /// sits. Non-boss spawners and every tank spawner use it.
    /// </summary>
    static readonly Quaternion Down = Quaternion.Euler(0, 180, 0);

    static void Build()
    {
        GameObject cameraObject = new GameObject("MapCamera");
        Camera mapCamera = cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<MapCameraController>();
        // Pitched 60° down from y=20, the view direction is (0, -0.866, 0.5), so its centre meets
        // the ground about 23 units along, near z=1.5.
        cameraObject.transform.position = new Vector3(0, 20, -10);
        cameraObject.transform.rotation = Quaternion.Euler(60, 0, 0);

        GameObject player = BuildPlayer();

        GameObject map = new GameObject("MapScene");
        MapSceneControlloer mapScene = map.AddComponent<MapSceneControlloer>();
        Child(map, "TankContainer");
        Transform tankGenerators = Child(map, "TankGenerators");
        // The four spawners sit at z 14, 18, 24 and 30 in the list's order, fixed and random types
        // taking turns. TankGenerators keeps the map's origin, so these local positions are also
        // world positions.
        mapScene.tankGeneratorList = new List<TankGeneratorController>
        {
            TankGenerator<Tank1GeneratorController>(tankGenerators, new Vector3(-2, 0, 14)),
            TankGenerator<Tank1RandomGeneratorController>(tankGenerators, new Vector3(2, 0, 18)),
            TankGenerator<Tank1GeneratorController>(tankGenerators, new Vector3(0, 0, 24)),
            TankGenerator<Tank1RandomGeneratorController>(tankGenerators, new Vector3(-1, 0, 30)),
        };

        GameObject managerObject = new GameObject("MapManager");
        MapManager mapManager = managerObject.AddComponent<MapManager>();
        mapManager.mapCamera = mapCamera;
        mapManager.playerPlane = player;
        mapManager.playerBulletContainer = Child(managerObject, "PlayerBulletContainer");
        mapManager.enemyBulletContainer = Child(managerObject, "EnemyBulletContainer");
        mapManager.enemyContainer = Child(managerObject, "EnemyContainer");
        mapManager.deadEnemyContainer = Child(managerObject, "DeadEnemyContainer");
        mapManager.explosionEffectContainer = Child(managerObject, "ExplosionEffectContainer");
        mapManager.itemContainer = Child(managerObject, "ItemContainer");
        // This is the only MapManager container parented under the MapScene object; every other
        // one hangs under MapManager.
        mapManager.mapBackGroundContainer = Child(map, "MapBackGroundContainer");
        // Each AudioSource gets its own child object, so the fight and boss tracks have separate
        // sources.
        mapManager.audioFight = Child(managerObject, "AudioFight").gameObject.AddComponent<AudioSource>();
        mapManager.audioBoss = Child(managerObject, "AudioBoss").gameObject.AddComponent<AudioSource>();
        // Scene music loops, on blank clips.
        mapManager.audioFight.clip = Resources.Load<AudioClip>("Sound/AudioFight");
        mapManager.audioBoss.clip = Resources.Load<AudioClip>("Sound/AudioBoss");
        mapManager.audioFight.loop = true;
        mapManager.audioBoss.loop = true;

        GameObject stageObject = new GameObject("StageManager");
        StageManager stageManager = stageObject.AddComponent<StageManager>();
        // All spawners come from Spawner at y=2 and z=8; only x differs. For example, the three
        // Enemy1 spawners give lanes at x 0, -1.2 and 1.2.
        stageManager.enemy1GeneratorControllerList = new List<Enemy1GeneratorController>
        {
            Spawner<Enemy1GeneratorController>(stageObject, "Enemy1Generator1", 0),
            Spawner<Enemy1GeneratorController>(stageObject, "Enemy1Generator2", -1.2f),
            Spawner<Enemy1GeneratorController>(stageObject, "Enemy1Generator3", 1.2f),
        };
        stageManager.enemy2GeneratorControllerList = new List<Enemy2GeneratorController>
        {
            Spawner<Enemy2GeneratorController>(stageObject, "Enemy2Generator1", 0),
            Spawner<Enemy2GeneratorController>(stageObject, "Enemy2Generator2", 1.5f),
        };
        stageManager.enemy3GeneratorControllerList = new List<Enemy3GeneratorController>
        {
            Spawner<Enemy3GeneratorController>(stageObject, "Enemy3Generator1", 0),
            Spawner<Enemy3GeneratorController>(stageObject, "Enemy3Generator2", 0),
        };
        stageManager.enemy4GeneratorControllerList = new List<Enemy4GeneratorController>
        {
            Spawner<Enemy4GeneratorController>(stageObject, "Enemy4Generator1", 0),
            Spawner<Enemy4GeneratorController>(stageObject, "Enemy4Generator2", 0),
        };
        // Every boss spawner sits at x=0, and its "Boss" name prefix leaves it unrotated.
        stageManager.boss1GeneratorController = Spawner<Boss1GeneratorController>(stageObject, "Boss1Generator", 0);
        stageManager.boss2GeneratorController = Spawner<Boss2GeneratorController>(stageObject, "Boss2Generator", 0);
        stageManager.boss3GeneratorController = Spawner<Boss3GeneratorController>(stageObject, "Boss3Generator", 0);
        stageManager.boss4GeneratorController = Spawner<Boss4GeneratorController>(stageObject, "Boss4Generator", 0);
        stageManager.boss5GeneratorController = Spawner<Boss5GeneratorController>(stageObject, "Boss5Generator", 0);
        stageManager.boss6GeneratorController = Spawner<Boss6GeneratorController>(stageObject, "Boss6Generator", 0);
        stageManager.boss7GeneratorController = Spawner<Boss7GeneratorController>(stageObject, "Boss7Generator", 0);
        stageManager.boss8GeneratorController = Spawner<Boss8GeneratorController>(stageObject, "Boss8Generator", 0);
        stageManager.boss9GeneratorController = Spawner<Boss9GeneratorController>(stageObject, "Boss9Generator", 0);
        stageManager.boss10GeneratorController = Spawner<Boss10GeneratorController>(stageObject, "Boss10Generator", 0);

        // Called last, so the whole map side exists before any UI component is added.
        BuildUI();
    }

    static GameObject BuildPlayer()
    {
        GameObject player = new GameObject("Player");
        player.tag = "Player";
        player.layer = LayerMask.NameToLayer("PlayerPlane");
        player.transform.position = new Vector3(0, 2, -5);
        // The collider is 0.5 by 1 by 0.5 units around the plane's origin at (0, 2, -5).
        player.AddComponent<BoxCollider>().size = new Vector3(0.5f, 1, 0.5f);
        PlayerPlaneController plane = player.AddComponent<PlayerPlaneController>();
        Transform guns = Child(player, "FireGunContainer");
        // The gun container and FirePoint both sit 0.5 units ahead of the plane along its local z.
        guns.localPosition = new Vector3(0, 0, 0.5f);
        // The plane comes with the pink gun (gun type 0) mounted.
        GameObject pinkGun = Object.Instantiate(Resources.Load<GameObject>("Prefabs/PlayerFireGun/PlayerPinkFireGun"), guns);
        plane.playerFireGunController = pinkGun.GetComponent<PlayerFireGunController>();
        // The model child carries both an Animator and a legacy Animation component.
        GameObject model = Child(player, "Plane_6").gameObject;
        model.AddComponent<Animator>();
        model.AddComponent<Animation>();
        Child(player, "FirePoint").localPosition = new Vector3(0, 0, 0.5f);
        Child(player, "SheildContainer");
        return player;
    }

    static void BuildUI()
    {
        GameObject uiCameraObject = new GameObject("UICamera");
        Camera uiCamera = uiCameraObject.AddComponent<Camera>();

        GameObject ui = new GameObject("MapUI");
        ui.AddComponent<RectTransform>();

        // The HUD is added before the touch panel and the popups, so it comes first among MapUI's
        // children.
        GameObject hud = UI(ui, "FightInfoPanel");
        FightInfoPanelController info = hud.AddComponent<FightInfoPanelController>();
        info.CashProgress = BuildCashProgress(hud);
        BuildBossLife(info, hud);
        UI(ui, "TouchPanel").AddComponent<TouchPanelPanelController>();

        MapUIManager uiManager = ui.AddComponent<MapUIManager>();
        uiManager.UICamera = uiCamera;
        uiManager.gameOverPanel = Popup<GameOverPanelController>(ui, "GameOverPanel");
        uiManager.stageCompletePanel = Popup<StageCompletePanelController>(ui, "StageCompletePanel");
        uiManager.readyPanel = Popup<ReadyPanelController>(ui, "ReadyPanel");
        uiManager.warningPanel = Popup<WarningPanelController>(ui, "WarningPanel");
        // The warning popup also gets a CanvasGroup, which no other popup here has.
        uiManager.warningPanel.AddComponent<CanvasGroup>();
        uiManager.successPanel = Popup<SuccessPanelController>(ui, "SuccessPanel");
        uiManager.dialogPanel = Popup<DialogPanelController>(ui, "DialogPanel");
        // The dialog popup's AudioSource holds the Telegram clip, and the popup gets two more
        // children besides Content.
        uiManager.dialogPanel.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("Sound/Telegram");
        UI(uiManager.dialogPanel, "Dialog");
        UI(uiManager.dialogPanel, "NewbieGuideAnimation");
        uiManager.pausePanel = Popup<PausePanelController>(ui, "PausePanel");
        uiManager.girlPanel = Popup<GirlPanelController>(ui, "GirlPanel");
        uiManager.redEnvelopePanel = Popup<RedEnvelopePanelController>(ui, "RedEnvelopePanel");

        GameObject flyIcons = UI(ui, "FlyIconManager");
        flyIcons.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("Sound/Diamond");
        flyIcons.AddComponent<FlyIconManager>().uiCamera = uiCamera;
        UI(flyIcons, "FlyIconContainer");

        GameObject alerts = UI(ui, "AlertManager");
        // The waiting panel starts inactive and is handed to AlertManager, which is added after it
        // exists.
        GameObject waiting = UI(alerts, "WaitingPanel");
        waiting.AddComponent<WaitingPanelController>();
        waiting.SetActive(false);
        alerts.AddComponent<AlertManager>().waitingPanel = waiting;
    }

    // The withdraw-progress bar of the HUD with the children FightInfoPanelController looks up by name.
    static Transform BuildCashProgress(GameObject hud)
    {
        // Each text's parent chain follows the names the HUD controller looks up. For example,
        // TextLeftCash sits under ImageLeftRedEnvelope, which sits under CashProgress.
        GameObject cash = UI(hud, "CashProgress");
        UI(cash, "TextTaskDes").AddComponent<TextMeshProUGUI>();
        UI(UI(cash, "ImageLeftRedEnvelope"), "TextLeftCash").AddComponent<TextMeshProUGUI>();
        UI(UI(cash, "ImageRightRedEnvelope"), "TextRightCash").AddComponent<TextMeshProUGUI>();
        UI(cash, "ImageCashProgressMask");
        return cash.transform;
    }

    // The boss's life bar: its image and name sit inside the container the HUD shows and hides.
    static void BuildBossLife(FightInfoPanelController info, GameObject hud)
    {
        // The HUD keeps the container itself as well as the image and name, so it can show or hide
        // all three together.
        GameObject container = UI(hud, "bossLifeContainer");
        info.bossLifeContainer = container.transform;
        info.imageBossLife = UI(container, "imageBossLife").AddComponent<Image>();
        info.textBossName = UI(container, "textBossName").AddComponent<TextMeshProUGUI>();
    }

    // A popup under the UI root, inactive until MapUIManager shows it, with the "Content" its controller scales in.
    static GameObject Popup<T>(GameObject ui, string name) where T : Component
    {
        // The panel is still active when T is added, so Unity runs the controller's Awake and
        // OnEnable at once. SetActive(false) then runs its OnDisable. Content is created first, so
        // it already exists for those calls.
        GameObject panel = UI(ui, name);
        UI(panel, "Content");
        panel.AddComponent<T>();
        panel.SetActive(false);
        return panel;
    }

    static GameObject UI(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        // The RectTransform is added before parenting, so the object is a UI rect from the start.
        // SetParent(…, false) leaves it at local zero under its parent.
        go.AddComponent<RectTransform>();
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static Transform Child(GameObject parent, string name)
    {
        // No RectTransform is added here, so the result is an ordinary Transform, suited to world
        // objects and containers.
        Transform child = new GameObject(name).transform;
        child.SetParent(parent.transform, false);
        return child;
    }

    // An enemy spawner at the top of the fight area, facing down the screen. A boss spawner faces up it:
    // most bosses fly in with Translate(back) in their own frame (the boss prefabs turn their guns down).
    static T Spawner<T>(GameObject parent, string name, float x) where T : EnemyGeneratorController
    {
        Transform spawner = Child(parent, name);
        // World position at the same height as the player (y=2), 8 units up the field. For
        // example, "Enemy2Generator2" lands at (1.5, 2, 8) facing Down.
        spawner.position = new Vector3(x, 2, 8);
        // The check is on the name, so only names that start with "Boss" stay unrotated.
        spawner.rotation = name.StartsWith("Boss") ? Quaternion.identity : Down;
        return spawner.gameObject.AddComponent<T>();
    }

    // A tank spawn point on the ground of the map, with the marker cube the spawner hides.
    static T TankGenerator<T>(Transform parent, Vector3 position) where T : TankGeneratorController
    {
        // Named after the type, so siblings of the same type share a name. Here two children are
        // called Tank1GeneratorController and two Tank1RandomGeneratorController.
        Transform spawner = Child(parent.gameObject, typeof(T).Name);
        // The position is local to the TankGenerators parent, but the rotation is set in world
        // space.
        spawner.localPosition = position;
        spawner.rotation = Down;
        Child(spawner.gameObject, "Cube");
        T generator = spawner.gameObject.AddComponent<T>();
        // Only the random type gets a list of prefab paths, here four. The plain
        // Tank1GeneratorController is left with whatever its own fields hold.
        if (generator is Tank1RandomGeneratorController random)
        {
            random.tankDirList = new List<string> { "Prefabs/Enemy/Tank/Tank1_1_0", "Prefabs/Enemy/Tank/Tank1_2_0", "Prefabs/Enemy/Tank/Tank1_3_0", "Prefabs/Enemy/Tank/Tank1_4_0" };
        }
        return generator;
    }
}
