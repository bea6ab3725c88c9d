// Test plumbing: a fresh start of the whole program as the host starts it (the host's scenes, the
// server stand-in with a fresh player, an empty device), and helpers that play it to a scene.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using QFramework;
using UnityEngine;

public static class GameFixture
{
    private static bool registered;
    private static string dataDir;

    /// <summary>
    /// Engine.Reset, a new empty data folder, the game's singletons and the message bus's receivers
    /// cleared, a fresh player on the server, then the start scene loaded (it starts on the next
    /// Engine.Step).
    /// </summary>
    public static void StartFresh()
    {
        Engine.Reset();
        if (dataDir != null && Directory.Exists(dataDir))
        {
            Directory.Delete(dataDir, true);
        }
        dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataDir);
        Engine.DataDir = dataDir;
        ClearStatics();
        ServerFixture.ResetPlayer();
        if (!registered)
        {
            StartScene.Register();
            MainScene.Register();
            FightScene.Register();
            OldBattleScene.Register();
            registered = true;
        }
        Engine.LoadScene("StartScene");
    }

    /// <summary>The program started again on the same device (its data folder kept), the server as it is.</summary>
    public static void StartAgain()
    {
        Engine.Reset();
        Engine.DataDir = dataDir;
        ClearStatics();
        Engine.LoadScene("StartScene");
    }

    /// <summary>Stage 1-1's FightScene loaded straight after a fresh start, and its first frames run.</summary>
    public static void EnterFight()
    {
        StartFresh();
        DataManager.Instance.Init();
        FightPlayerInfoManager.Instance.bigStageIndex = 1;
        FightPlayerInfoManager.Instance.littleStageIndex = 1;
        Engine.LoadScene("FightScene");
        Engine.Run(0.1f);
    }

    /// <summary>The text shown at a path (the test fails if nothing is shown there).</summary>
    public static string Text(string path)
    {
        GameObject go = Engine.Find(path);
        if (go == null)
        {
            throw new Exception("nothing shown at " + path + "\n" + Engine.ScreenText());
        }
        return go.GetComponent<TMPro.TMP_Text>().text;
    }

    /// <summary>A tap on the button at a path, and the frame it is handled in.</summary>
    public static void Click(string path)
    {
        if (!Engine.Click(path))
        {
            throw new Exception("no button at " + path + "\n" + Engine.ScreenText());
        }
        Engine.Step();
    }

    /// <summary>
    /// A player who has cleared the given number of stages (already registered on the server, the
    /// consent already given on this device) starts the game and plays until the main menu shows.
    /// </summary>
    public static void EnterMainMenu(int clearedStages)
    {
        StartFresh();
        ServerFixture.Post("user/register");
        ServerFixture.Post("battle/gain/" + clearedStages);
        PlayerPrefs.SetInt("lookedServiceAndPolicyFlag", 1);
        if (!Engine.RunUntil(() => MainPanelController.Instance != null && MainPanelController.Instance.gameObject.activeInHierarchy, 20f))
        {
            throw new Exception("the main menu did not show:\n" + Engine.ScreenText());
        }
    }

    /// <summary>
    /// What a new process would start with: static references to scene objects and lazily made
    /// singletons (a static field whose class also has a static property of its type) set to null,
    /// and the message bus's handlers (from receivers of destroyed scenes) dropped.
    /// </summary>
    private static void ClearStatics()
    {
        const BindingFlags Static = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        Assembly game = typeof(DataManager).Assembly;
        foreach (Type type in game.GetTypes())
        {
            foreach (FieldInfo field in type.GetFields(Static))
            {
                if (field.IsLiteral || field.IsInitOnly)
                {
                    continue;
                }
                object value = field.GetValue(null);
                bool sceneObject = value is UnityEngine.Object;
                bool lazySingleton = field.FieldType.Assembly == game && type.GetProperties(Static).Length > 0
                    && Array.Exists(type.GetProperties(Static), p => p.PropertyType == field.FieldType);
                if (value != null && (sceneObject || lazySingleton))
                {
                    field.SetValue(null, null);
                }
            }
        }
        FieldInfo handlers = typeof(QMsgDispatcher).GetField("handlers", Static);
        ((IDictionary)handlers.GetValue(null)).Clear();
    }
}
