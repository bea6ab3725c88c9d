// Test plumbing: a fresh start of the whole program as the host starts it (the host's scenes, the
// server stand-in with a fresh player, an empty device), and helpers that play it to a scene.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using QFramework;
using UnityEngine;

/// <summary>
/// Every test class's base: after each test, an exception that the game's code threw on the test's way (the
/// engine logs it and carries on, as Unity does) fails the test.
/// </summary>
public abstract class GameTest : IDisposable
{
    public void Dispose()
    {
        GameFixture.AssertNothingThrown();
    }
}

public static class GameFixture
{
    private static bool registered;
    private static string dataDir;

    /// <summary>
    /// A new empty data folder, a fresh player on the server, then the program started on it as
    /// StartAgain starts it.
    /// </summary>
    public static void StartFresh()
    {
        if (dataDir != null && Directory.Exists(dataDir))
        {
            Directory.Delete(dataDir, true);
        }
        dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataDir);
        ServerFixture.ResetPlayer();
        if (!registered)
        {
            StartScene.Register();
            MainScene.Register();
            FightScene.Register();
            OldBattleScene.Register();
            registered = true;
        }
        StartAgain();
    }

    /// <summary>Fails with every exception that the game threw since the last fresh start.</summary>
    public static void AssertNothingThrown()
    {
        string thrown = "";
        foreach (Exception e in Engine.Errors)
        {
            thrown += e + "\n";
        }
        Engine.Errors.Clear();
        if (thrown != "")
        {
            throw new Exception("the game threw:\n" + thrown);
        }
    }

    /// <summary>
    /// The program started again on the same device (its data folder kept), the server as it is:
    /// Engine.Reset, the game's singletons and the message bus's receivers cleared, then the start
    /// scene loaded (it starts on the next Engine.Step).
    /// </summary>
    public static void StartAgain()
    {
        Engine.Reset();
        Engine.DataDir = dataDir;
        ClearStatics();
        Engine.LoadScene("StartScene");
    }

    /// <summary>A new player agrees to the terms, logs in and is flown to stage 1's briefing, as the program does.</summary>
    public static void EnterFight()
    {
        StartFresh();
        Engine.Step();
        Click("LoadingPanel/ServiceAndPolicyPanel/ButtonAgree");
        RunUntilShown("MapUI/DialogPanel", 30f);
    }

    /// <summary>Runs until the object shows, and a frame more (its buttons take taps from then on).</summary>
    public static void RunUntilShown(string path, float seconds = 10f)
    {
        if (!Engine.RunUntil(() => Engine.Find(path) != null, seconds))
        {
            throw new Exception(path + " did not show\n" + Engine.ScreenText());
        }
        Engine.Step();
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
    /// What else the player did before this start is done by beforeStart.
    /// </summary>
    public static void EnterMainMenu(int clearedStages, Action beforeStart = null)
    {
        StartFresh();
        ServerFixture.Post("user/register");
        ServerFixture.Post("battle/gain/" + clearedStages);
        PlayerPrefs.SetInt("lookedServiceAndPolicyFlag", 1);
        if (beforeStart != null)
        {
            beforeStart();
        }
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
