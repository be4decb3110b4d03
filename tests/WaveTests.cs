/*
 * Plays the resource mini-games and the enemy waves on a timeline set by wait commands. Clicks use
 * world coordinates, so resource nodes sit at multiples of 7 such as (-14, 7). Wave tests first
 * place a Bank at cell (1, 0), world (7, 0), which is where the enemies end up, and expect the
 * first wave shortly after 180 seconds.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class WaveTests : GameTest
{
    private static string Score => Shown("Score").GetComponent<TextMeshProUGUI>().text;

    [Fact]
    public void ATreeMiniGamePaysAtMaxScoreAndTheTreeGrowsBackToBePlayedAgain()
    {
        Do("click -14 7", "move 3 2");
        Assert.NotNull(Shown("CanvasForTree"));
        Assert.Null(Shown("CanvasForLife"));
        Assert.False(Player.enabled);
        // The axe follows the mouse, offset by (800, 450) in its anchored position.
        Assert.Equal((Vector2)Input.mousePosition - new Vector2(800, 450), ((RectTransform)Shown("Axe").transform).anchoredPosition);
        GameObject circle = Shown("Circle(Clone)");
        // A circle appears within ±200 by ±100 of the canvas centre and is replaced by a new one
        // after 2 seconds.
        Assert.InRange(circle.transform.localPosition.x, -200, 200);
        Assert.InRange(circle.transform.localPosition.y, -100, 100);
        Do("wait 2");
        Assert.True(circle == null);
        Assert.NotNull(Shown("Circle(Clone)"));

        // Each CircleClicked adds one point; the tenth reaches the maximum, pays wood, closes the
        // mini-game and leaves one Tree.
        for (int i = 0; i < 9; i++) Do("press Circle(Clone) CircleClicked");
        Assert.Equal("9/10", Score);
        Do("press Circle(Clone) CircleClicked");
        Assert.Equal(2, Player.treeNow);
        Assert.NotNull(Shown("CanvasForLife"));
        Assert.True(Player.enabled);
        Assert.Single(All<Tree>());

        // The felled tree grows back within 45 seconds; leaving its second game with ExitGame pays
        // nothing and leaves the tree standing.
        Do("wait 45");
        Assert.Equal(2, All<Tree>().Length);
        Do("click -14 7");
        Assert.NotNull(Shown("CanvasForTree"));
        Do("press MiniGameManager ExitGame");
        Assert.Equal((2, 2), (Player.treeNow, All<Tree>().Length));
        Assert.Null(Shown("CanvasForTree"));
    }

    [Fact]
    public void StoneAndIronMiniGamesPayTheirOwnResource()
    {
        Do("click -14 -7");
        for (int i = 0; i < 10; i++) Do("press Circle(Clone) CircleClicked");
        Do("click -21 -7");
        Assert.NotNull(Shown("PickaxeForIron"));
        for (int i = 0; i < 10; i++) Do("press Circle(Clone) CircleClicked");
        // Ten clicks on each node pay 2 stone and 2 iron and no wood, and both nodes return within
        // 75 seconds.
        Assert.Equal((2, 2, 0), (Player.stoneNow, Player.ironNow, Player.treeNow));
        Assert.Empty(All<Stone>().Concat<Component>(All<Iron>()));
        Do("wait 75");
        Assert.Single(All<Stone>());
        Assert.Single(All<Iron>());
    }

    [Fact]
    public void AWaveComesAfterItsWarningWalksToABuildingAndIsFoughtWithTheSword()
    {
        Building bank = Place("Bank", 1, 0);
        // The Soon warning is absent at 174 s, shown by 175.5 s and gone by 180.1 s, when the
        // Sword and five enemies appear.
        Do("wait 174");
        Assert.Null(Shown("Soon"));
        Do("wait 1.5");
        Assert.NotNull(Shown("Soon"));
        Do("wait 4.6");
        Assert.Null(Shown("Soon"));
        Assert.NotNull(Shown("Sword"));
        EnemyController[] enemies = All<EnemyController>();
        Assert.Equal(5, enemies.Length);
        // Enemies left of x = 7 keep yaw 0 and the others are turned by 180 degrees.
        Assert.All(enemies, e => Assert.Equal(e.transform.position.x < 7 ? 0 : 180, e.transform.eulerAngles.y));

        // After 15 seconds every enemy stands on the bank and has hurt it, though not below 1 hp,
        // and the sword follows the player to (7, 0).
        Do("move 7 0", "wait 15");
        Assert.All(enemies, e => Assert.Equal(new Vector3(7, 0, 0), e.transform.position));
        Assert.InRange(bank.hpNow, 1, 13);
        Assert.Equal(new Vector3(7, 0, 0), Shown("Sword").transform.position);

        // One click kills all five within 0.6 s and removes the sword; three seconds later the
        // enemies are gone.
        Do("click 7 0", "wait 0.6");
        Assert.All(enemies, e => Assert.True(e.hpNow <= 0 && e.Get<Animator>("animator").GetBool("Dead")));
        Assert.Null(Shown("Sword"));
        Do("wait 3");
        Assert.Empty(All<EnemyController>());

        // The next warning comes within 56 more seconds, and the second wave has seven enemies
        // with 110 max hp.
        Do("wait 56");
        Assert.NotNull(Shown("Soon"));
        Do("wait 5");
        Assert.Equal(7, All<EnemyController>().Length);
        Assert.All(All<EnemyController>(), e => Assert.Equal(110, e.hpMax));
    }

    [Fact]
    public void TheSwordHurtsOnlyEnemiesUnderItAfterTheSwingAndPlaysTheirHit()
    {
        Place("Bank", 1, 0);
        Do("wait 180.1", "move -30 -30");
        // With damage fixed at 10, the hit lands only after the swing, between 0.1 s and 0.5 s
        // after the click, and takes the enemy from 100 hp to 80.
        Player.Set("damageNow", 10);
        EnemyController enemy = All<EnemyController>()[0];
        Do("wait 0.1", $"click {enemy.transform.position.x} {enemy.transform.position.y}", "wait 0.1");
        Assert.Equal(100, enemy.hpNow);
        Do("wait 0.4");
        Assert.Equal(80, enemy.hpNow);
        Assert.True(enemy.Get<Animator>("animator").GetBool("Hit"));
        // Enemies more than 3 units away (squared distance above 9) keep full hp.
        Assert.All(All<EnemyController>().Where(e => e != enemy && (e.transform.position - enemy.transform.position).sqrMagnitude > 9), e => Assert.Equal(100, e.hpNow));
    }

    [Fact]
    public void DuringAWaveTheHudFollowsTheMoneyAndTheGameCanBePausedAndZoomed()
    {
        // Attack mode is started directly, without waiting for a wave.
        Player.StartAttackMode();
        Player.moneyNow = 77;
        Do("wheel 0.2");
        Assert.Equal("77", Shown("Money").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal(7, Camera.main.orthographicSize);
        Do("key Escape");
        Assert.NotNull(Shown("CanvasForPause"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void LosingTheLastBuildingEndsTheGameAndRestartPlaysANewOne()
    {
        Building bank = Place("Bank", 1, 0);
        SaveManager save = SaveManager.Instance;
        Do("wait 181");
        // Dropping the only building to 0 hp ends the game within 0.1 s and stops time.
        bank.hpNow = 0;
        Do("wait 0.1");
        Assert.NotNull(Shown("CanvasForDied"));
        Assert.Null(Shown("CanvasForLife"));
        Assert.Equal(0, Time.timeScale);

        // Restart sets money back to 150 and keeps the single SaveManager, and the wave timer
        // starts over, so another first wave of five comes after 181 s.
        Do("press Player Restart", "wait 0.1");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Shown("CanvasForDied"));
        Assert.Equal(150, Player.moneyNow);
        Assert.Same(save, SaveManager.Instance);
        Assert.Single(All<SaveManager>());
        Place("Bank", 1, 0);
        Do("wait 181");
        Assert.Equal(5, All<EnemyController>().Length);
    }
}
