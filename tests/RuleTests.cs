/*
 * Each test sets PlayerPrefs or component fields, drives the game through the inherited helpers
 * and Do command strings such as wait, tap, call and mouse, and then checks scene objects, stored
 * tokens, time scale or game state. Tests that need a running level call Level first, and Dies is
 * used before the revive dialog's price and buttons are checked. Several tests read back the
 * ffl_tokens preference to confirm that a refused action spent nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules, branches and error paths the jobs rest on.
/// </summary>
public class RuleTests : GameTest
{
    [Fact]
    public void ASplashWithFadeWaitsTimeToFadeMore()
    {
        SplashManager splash = Get<SplashManager>("SplashManager");
        splash.showSplash = true;
        splash.timeToFade = 1f;
        // With timeToFade at 1, the scene must still be splash at 1.9 seconds and mainmenu by 2.1
        // seconds, so the switch falls inside that window.
        Do("wait 1.9");
        Assert.Equal("splash", Application.loadedLevelName);
        Do("wait 0.2");
        Assert.Equal("mainmenu", Application.loadedLevelName);
    }

    [Fact]
    public void TokensAreSeededOnceAndNeverReset()
    {
        // Presetting zero and still reading 0 on the menu shows that seeding leaves an existing
        // value alone, even a zero one.
        PlayerPrefs.SetInt("ffl_tokens", 0);
        Menu();
        Assert.Equal("0", Text("number_coins"));
    }

    [Fact]
    public void APaidSpinIsRefusedBelow150Tokens()
    {
        PlayerPrefs.SetInt("ffl_tokens", 149);
        Menu();
        // Free spins are cleared after Menu, so only the 149 tokens, one short of 150, decide the
        // refusal.
        Get<SpinWheelManager>("SpinWheelManager").freeSpins = 0;
        // Waiting 7.1 seconds leaves time for any spin to run, so a zero z rotation and unchanged
        // tokens show that none started.
        Do("call SpinWheelManager CheckSpinButton", "tap spin_button", "wait 7.1");
        Assert.False(Get<Button>("spin_button").interactable);
        Assert.Equal(149, PlayerPrefs.GetInt("ffl_tokens"));
        Assert.Equal(0f, GameObject.Find("spin_wheel").transform.rotation.eulerAngles.z);
    }

    [Fact]
    public void NonPermanentListenersAreDroppedOnALevelLoad()
    {
        Menu();
        bool heard = false;
        Messenger.AddListener("probe", () => heard = true);
        Do("call MMenuManager PlayGame", "wait 0.1");
        // The broadcast comes after the level load, and the listener was added without being
        // marked permanent, so it must not fire.
        Messenger.Broadcast("probe");
        Assert.False(heard);
    }

    [Fact]
    public void InTheWindowsEditorTheMouseStartsTheGameAndSteers()
    {
        // The platform is set before Level loads; mouse 0 must move the state from Idle to Game,
        // and holding mouse 1 must raise x.
        Application.platform = RuntimePlatform.WindowsEditor;
        Level();
        Do("mouse 0");
        Assert.Equal(GameManager.GameState.Game, Game.gameState);
        float x = Player.transform.position.x;
        Do("mouse 1", "wait 0.2");
        Assert.True(Player.transform.position.x > x);
    }

    [Fact]
    public void TouchAreasTakeNoTapsOutsideTheGame()
    {
        Level();
        Dies();
        // After a death, LeftTouch stops being a raycast target, and a tap on RightTouch must
        // leave x unchanged.
        Assert.False(Get<Image>("LeftTouch").raycastTarget);
        float x = Player.transform.position.x;
        Do("tap RightTouch", "wait 0.2");
        Assert.Equal(x, Player.transform.position.x);
    }

    [Fact]
    public void TheObstacleRollWidensWithTheScore()
    {
        Level();
        Kreator kreator = Get<Kreator>("Kreator");
        int highest = 0;
        // At zero points, 1200 frames of rolls never go above 1.
        for (int i = 0; i < 1200; i++, Engine.Frame()) highest = Math.Max(highest, kreator.randomTotem);
        Assert.Equal(1, highest);
        Game.points = 50;
        for (int i = 0; i < 1200; i++, Engine.Frame()) highest = Math.Max(highest, kreator.randomTotem);
        Assert.InRange(highest, 5, 6);
        Game.points = 35;
        // Forcing the roll to 6 at 35 points must bring it back into 0 to 4 within 600 frames.
        kreator.randomTotem = 6;
        for (int i = 0; i < 600; i++) Engine.Frame();
        Assert.InRange(kreator.randomTotem, 0, 4);
    }

    [Fact]
    public void AMeteorKills()
    {
        Level();
        Spawn(7, -2f);
        Do("wait 0.1");
        // The Retry state and deathHappened together confirm that the hit ended the run.
        Assert.Equal(GameManager.GameState.Retry, Game.gameState);
        Assert.True(Get<Kreator>("Kreator").deathHappened);
    }

    [Theory]
    [InlineData(9, null)]
    [InlineData(10, "bronze_totem")]
    [InlineData(59, "gold_totem")]
    [InlineData(100, "carbone_totem")]
    public void TheTrophyMatchesTheScore(int points, string trophy)
    {
        Level();
        Game.points = points;
        Dies();
        Do("wait 1");
        GameObject shown = GameObject.Find("trophy");
        Assert.Equal(trophy, shown == null ? null : shown.GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void TheRevivePriceRisesFiftyADeathAndTheButtonTurnsRedBelowIt()
    {
        PlayerPrefs.SetInt("ffl_tokens", 120);
        Level();
        Dies();
        Assert.Equal("50", Text("retry_price"));
        // With 120 tokens covering the first price of 50, green is 210/255; after that revive 70
        // tokens remain, which is below 100, so green drops to 0.25.
        Assert.Equal(210f / 255f, Get<Image>("revive_button").color.g, 3);
        Do("call dialog_revive OnRevive", "wait 3.2");
        Dies();
        Assert.Equal("100", Text("retry_price"));
        Assert.Equal(0.25f, Get<Image>("revive_button").color.g, 3);
    }

    [Fact]
    public void ReviveWithoutEnoughTokensOpensTheShopAndTakesNothing()
    {
        PlayerPrefs.SetInt("ffl_tokens", 20);
        Level();
        Dies();
        Do("call dialog_revive OnRevive", "wait 1");
        // The shop slides in to x 0, and after HideShop it slides back to -1500 with the backdrop
        // released.
        Assert.Equal(0f, Get<RectTransform>("shop_panel").anchoredPosition.x, 2);
        Assert.True(Get<Image>("black_back").raycastTarget);
        Assert.Equal(20, PlayerPrefs.GetInt("ffl_tokens"));
        Assert.Equal(GameManager.GameState.Shop, Game.gameState);
        Do("call dialog_revive HideShop", "wait 1");
        Assert.Equal(-1500f, Get<RectTransform>("shop_panel").anchoredPosition.x, 2);
        Assert.False(Get<Image>("black_back").raycastTarget);
    }

    [Fact]
    public void PauseIsIgnoredOutsideTheGame()
    {
        Level();
        // Pausing before play starts must keep the Idle state and a time scale of 1.
        Do("call pause_panel OnShowDialog", "wait 0.6");
        Assert.Equal(GameManager.GameState.Idle, Game.gameState);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheSpeedUpStopsAt150Percent()
    {
        Level();
        // Starting at 149 points, the time scale must sit at the 1.5 cap rather than past it.
        Game.points = 149;
        Spawn(3, -0.7f);
        Do("wait 0.4");
        Assert.Equal(1.5f, Time.timeScale);
    }
}
