using System;
using UnityEngine;

/// <summary>
/// The start: registers every scene, loads the one named on the command line (the start scene by
/// default), then plays typed commands from standard input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        StartScene.Register();
        MainScene.Register();
        FightScene.Register();
        OldBattleScene.Register();

        Engine.LoadScene(args.Length > 0 ? args[0] : "StartScene");
        Engine.RunCommands(Console.In, Console.Out);
    }
}
