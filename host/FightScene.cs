using UnityEngine;

public static class FightScene
{
    public static void Register()
    {
    }
}
