using UnityEngine;

public static class OldBattleScene
{
    public static void Register()
    {
    }
}
