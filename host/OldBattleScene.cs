// The older battle template's scene ("GameMain"): the scene objects its classes expect (GameMainData
// with its attack-box corners, the camera, the sound player, the player plane, the wave, boss, raider
// and gold-plane spawners, a language label), and the touch panel with the template's touch script.
using UnityEngine;
using UnityEngine.UI;

public static class OldBattleScene
{
    public const string Name = "GameMain";

    public static void Register()
    {
        Engine.RegisterScene(Name, Build);
    }

    static void Build()
    {
        GameObject main = new GameObject("GameMain");
        GameMainData data = main.AddComponent<GameMainData>();
        main.AddComponent<SystemGameData>();
        data.WorldSize = new Vector3(8, 5, 10);
        // The goal the plane starts at (it flies PlaneOffset ahead of the goal).
        data.PlanGoPos = new Vector3(0, 0, -4);
        data.myAttackOBJ = new[] { Corner(main, "AttackMin", -3.5f, -5), Corner(main, "AttackMax", 3.5f, 6) };
        data.EnemyAttackOBJ = new[] { Corner(main, "EnemyAttackMin", -3, -4.5f), Corner(main, "EnemyAttackMax", 3, 3) };
        // In play and firing from the start.
        data.MyPlanFire_Key = true;
        data.Touch_Key = true;

        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 10, 0);
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);

        GameObject sound = new GameObject("Sound");
        AudioSource music = sound.AddComponent<AudioSource>();
        music.clip = Resources.Load<AudioClip>("Sound/Music");
        music.loop = true;
        sound.AddComponent<Muise_Sound>();

        GameObject player = new GameObject("Player");
        player.transform.position = new Vector3(0, 0, -3);
        player.AddComponent<PlayerPlanMain>();
        player.AddComponent<PlayerPlanMove>();
        player.AddComponent<Flash>();
        player.AddComponent<BoxCollider>().size = new Vector3(0.8f, 1, 0.8f);

        new GameObject("Level").AddComponent<SU_Level>().NextTime = 3;
        new GameObject("BossSell").AddComponent<Enemy_Boss_Sell>().BossID = 1;
        new GameObject("MarauderSell").AddComponent<Enemy_Marauder_Shell>().CratePos = new Vector3(0, 0, 7);
        new GameObject("GoldPlaneSell").AddComponent<Enemy_GlodPlane_Sell>().GoldPlaneOBJ = Resources.Load<GameObject>("Enemy/GoldPlane");
        new GameObject("TouchPanel").AddComponent<OldBattleTouch>();

        GameObject label = new GameObject("LevelLabel");
        label.transform.parent = new GameObject("Canvas").transform;
        label.AddComponent<Text>();
        label.AddComponent<SetTxtLanguage>().ID = 19;
    }

    static Transform Corner(GameObject parent, string name, float x, float z)
    {
        Transform corner = new GameObject(name).transform;
        corner.parent = parent.transform;
        corner.position = new Vector3(x, 0, z);
        return corner;
    }
}
