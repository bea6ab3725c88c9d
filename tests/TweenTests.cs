// The fight's timed popups and movers as the game drives them through tweens: the warning and success
// popups hiding themselves, and an enemy flying its DOTweenPath back to the pool.
using UnityEngine;
using Xunit;
using static GameFixture;

public class TweenTests : GameTest
{
    [Fact]
    public void WarningShowsThenHidesItsPopup()
    {
        EnterFight();
        MapUIManager.Instance.ShowPopupPanel(MapPopUpType.Warning);
        GameObject warning = MapUIManager.Instance.warningPanel;

        Engine.Run(3.4f);
        Assert.True(warning.activeSelf);
        Assert.True(Engine.RunUntil(() => !warning.activeSelf, 1.5f));
    }

    [Fact]
    public void SuccessBannerHidesItselfAndEndsTheFight()
    {
        EnterFight();
        MapUIManager.Instance.ShowPopupPanel(MapPopUpType.Success);
        SuccessPanelController success = MapUIManager.Instance.successPanel.GetComponent<SuccessPanelController>();

        Assert.True(Engine.RunUntil(() => !success.gameObject.activeSelf, 3.5f));
        Assert.Equal(PlayerState.Exit, PlayerPlaneController.Instance.playerState);
    }

    [Fact]
    public void Enemy1_1FliesItsPathFromWhereItIsPlacedAndGoesBackToThePoolAtTheEnd()
    {
        EnterFight();
        // As Enemy1GeneratorController's Generate2_0 places one, on the right, away from the player's shots.
        GameObject enemy = PoolManager.Instance.GetObject("Prefabs/Enemy/Enemy1/Enemy1_1_0");
        enemy.transform.SetParent(MapManager.Instance.enemyContainer);
        enemy.transform.position = new Vector3(3f, 2f, 2.5f);

        Engine.Run(1f);
        Assert.True(enemy.activeSelf);
        Assert.False(enemy.transform.position == new Vector3(3f, 2f, 2.5f));
        Assert.True(Engine.RunUntil(() => !enemy.activeSelf, 4f));
        Assert.Same(MapManager.Instance.deadEnemyContainer, enemy.transform.parent);
    }
}
