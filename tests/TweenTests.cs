// Tweens, timers and the message bus as the game uses them in the fight scene: the tips, the warning
// and success popups, an enemy flying its DOTweenPath, pausing it through GamePause.
using UnityEngine;
using Xunit;
using static GameFixture;

public class TweenTests
{
    // As Enemy1GeneratorController's Generate2_0 places one, on the right, away from the player's shots.
    static GameObject SpawnEnemy1_1()
    {
        GameObject enemy = PoolManager.Instance.GetObject("Prefabs/Enemy/Enemy1/Enemy1_1_0");
        enemy.transform.SetParent(MapManager.Instance.enemyContainer);
        enemy.transform.position = new Vector3(3f, 2f, 2.5f);
        return enemy;
    }

    [Fact]
    public void TipsScaleInHoldThenDriftUpFadeAndGoBackToThePool()
    {
        EnterFight();
        AlertManager.Instance.ShowTips("tip");
        Transform alerts = AlertManager.Instance.transform;
        GameObject tips = alerts.GetChild(alerts.childCount - 1).gameObject;
        CanvasGroup canvasGroup = tips.GetComponent<CanvasGroup>();

        Engine.Run(1.2f);
        Assert.True(tips.transform.GetChildByName("Content").localScale == Vector3.one);
        Assert.Equal(1f, canvasGroup.alpha);
        Engine.Run(0.5f);
        Assert.True(tips.GetComponent<RectTransform>().anchoredPosition.y > 0);
        Assert.InRange(canvasGroup.alpha, 0.01f, 0.99f);
        Assert.True(Engine.RunUntil(() => !tips.activeSelf, 1f));
    }

    [Fact]
    public void WarningFadesInHoldsFadesOutAndHidesItsPopup()
    {
        EnterFight();
        MapUIManager.Instance.ShowPopupPanel(MapPopUpType.Warning);
        GameObject warning = MapUIManager.Instance.warningPanel;
        CanvasGroup canvasGroup = warning.GetComponent<CanvasGroup>();

        Engine.Run(1.2f);
        Assert.Equal(1f, canvasGroup.alpha);
        Engine.Run(2.2f);
        Assert.True(warning.activeSelf);
        Assert.InRange(canvasGroup.alpha, 0.01f, 0.99f);
        Assert.True(Engine.RunUntil(() => !warning.activeSelf, 1.5f));
    }

    [Fact]
    public void SuccessBannerSequenceSlidesTheTextsInAndOutThenEndsTheFight()
    {
        EnterFight();
        MapUIManager.Instance.ShowPopupPanel(MapPopUpType.Success);
        SuccessPanelController success = MapUIManager.Instance.successPanel.GetComponent<SuccessPanelController>();

        Engine.Run(1f);
        Assert.True(success.textReady.transform.localPosition == new Vector3(-50, 100, 0));
        Assert.True(success.textFight.transform.localPosition == new Vector3(50, 0, 0));
        Assert.True(Engine.RunUntil(() => !success.gameObject.activeSelf, 2.5f));
        Assert.True(success.textFight.transform.localPosition == new Vector3(1000, 0, 0));
        Assert.Equal(PlayerState.Exit, PlayerPlaneController.Instance.playerState);
    }

    [Fact]
    public void Enemy1_1FliesItsPathFromWhereItIsPlacedAndGoesBackToThePoolAtTheEnd()
    {
        EnterFight();
        GameObject enemy = SpawnEnemy1_1();

        Engine.Run(1f);
        Assert.True(enemy.activeSelf);
        Assert.False(enemy.transform.position == new Vector3(3f, 2f, 2.5f));
        Assert.True(Engine.RunUntil(() => !enemy.activeSelf, 4f));
        Assert.Same(MapManager.Instance.deadEnemyContainer, enemy.transform.parent);
        // The prefab's last waypoint, (6, 0, -8) from the spawn point.
        Assert.True(enemy.transform.position == new Vector3(9f, 2f, -5.5f));
    }

    [Fact]
    public void StageManagerPauseStopsAFlyingEnemyAndResumeMovesItAgain()
    {
        EnterFight();
        GameObject enemy = SpawnEnemy1_1();
        Engine.Run(0.5f);

        StageManager.Instance.Pause();
        Vector3 paused = enemy.transform.position;
        Engine.Run(1f);
        Assert.True(enemy.transform.position == paused);

        StageManager.Instance.Resume();
        Engine.Run(0.2f);
        Assert.False(enemy.transform.position == paused);
    }
}
