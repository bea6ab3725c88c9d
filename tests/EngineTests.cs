// The engine stand-in's jobs as the game's own classes use them: timed Destroy (DeleteOBJ), Invoke on a pooled
// effect (ReturnEffectOBJ), PoolManager's copies of a loaded prefab, and trigger contacts in the fight scene.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EngineTests : GameTest
{
    [Fact]
    public void DeleteObjRemovesItsObjectAfterDelTime()
    {
        GameFixture.StartFresh();
        // The parachute prefab's DeleteOBJ has DelTime 2.
        GameObject jump = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Plane/RenJump"));
        // Running to 1.9 seconds and then past 2 checks both sides of the delay; the null test
        // after it relies on a destroyed object comparing equal to null.
        Engine.Run(1.9f);
        Assert.True(jump != null);
        Engine.Run(0.2f);
        Assert.True(jump == null);
    }

    [Fact]
    public void PooledEffectReturnsItselfAfterThreeSeconds()
    {
        GameFixture.StartFresh();
        GameObject effect = PoolManager.Instance.GetObject("Prefabs/Effect/SmallEnemyExplosion");
        Assert.True(effect.activeSelf);
        // The same boundary check around three seconds; the effect is expected to end up inactive
        // rather than destroyed, since the pool keeps it for reuse.
        Engine.Run(2.9f);
        Assert.True(effect.activeSelf);
        Engine.Run(0.2f);
        Assert.False(effect.activeSelf);
    }

    [Fact]
    public void PoolHandsOutAReturnedCopyAgainAndMakesAnotherWhileAllAreOut()
    {
        GameFixture.StartFresh();
        string dir = "Prefabs/EnemyBullet/EnemyBullet";
        GameObject first = PoolManager.Instance.GetObject(dir);
        GameObject second = PoolManager.Instance.GetObject(dir);
        Assert.NotSame(first, second);
        Assert.NotNull(second.GetComponent<EnemyNomalBulletController>());

        // With first back in the pool, the next request must hand out that same instance, active
        // again, rather than a new copy.
        PoolManager.Instance.ReturnObject(first);
        GameObject again = PoolManager.Instance.GetObject(dir);
        Assert.Same(first, again);
        Assert.True(again.activeSelf);
    }

    [Fact]
    public void EnemyBulletReachingThePlayersPlaneDamagesItAndGoesBackToThePool()
    {
        GameFixture.EnterFight();
        int life = FightPlayerInfoManager.Instance.life;

        GameObject player = GameObject.FindGameObjectWithTag("Player");
        GameObject bullet = PoolManager.Instance.GetObject("Prefabs/EnemyBullet/EnemyBullet");
        // Speed 0 keeps the bullet where it is placed, so a single step with it on the player's
        // position is enough for the trigger contact.
        bullet.GetComponent<EnemyNomalBulletController>().SetBulletSpeedAndDemage(0, 20);
        bullet.transform.position = player.transform.position;
        Engine.Step();

        Assert.False(bullet.activeSelf);
        // Damage 20 is scaled by demageRate as a percentage with integer division, so a rate of
        // 150 would take 30 life.
        Assert.Equal(life - 20 * StageManager.Instance.demageRate / 100, FightPlayerInfoManager.Instance.life);
        // Guards against a rate under 5, where 20 * rate / 100 is 0 and the equality above would
        // pass with no damage dealt.
        Assert.True(life > FightPlayerInfoManager.Instance.life);
    }
}
