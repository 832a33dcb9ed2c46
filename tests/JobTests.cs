/*
 * Plays the game end to end through the host, one scenario per test. Each test inherits GameTest's
 * constructor, which wipes PlayerPrefs, seeds the random generator with 1, captures console output
 * and starts the host at the splash scene. Tests then advance time and act through host commands
 * (wait, call, tap, key, hold) or run frames with Until. They check scene names, UI values,
 * PlayerPrefs, printed lines and the entries in PlayGamesPlatform.Instance.reported.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of shared/JOBS.md, in its order.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void SplashLoadsTheMainMenuAfterOneSecond()
    {
        // 0.95 s and 1.05 s bracket the one-second splash, leaving margin for frame steps on
        // either side of the switch.
        Do("wait 0.95");
        Assert.Equal("splash", Application.loadedLevelName);
        Do("wait 0.1");
        Assert.Equal("mainmenu", Application.loadedLevelName);
    }

    [Fact]
    public void MainMenuOpensWithCharacterTokensMusicAndSignIn()
    {
        Menu();
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentCharacter"));
        // GetInt gives 0 for a missing key too, so HasKey shows that the menu actually stored the
        // first character.
        Assert.True(PlayerPrefs.HasKey("CurrentCharacter"));
        Assert.Equal("parrot", Text("character_name"));
        Assert.Equal("parrot", Get<Image>("character_image").sprite.name);
        Assert.Equal("1000", Text("number_coins"));
        Assert.Equal(1000, PlayerPrefs.GetInt("ffl_tokens"));
        Assert.Equal(1, PlayerPrefs.GetInt("SoundOn"));
        Assert.True(Printed("[music] fflChiptune"));
        Assert.True(SocialManager.instance.isLogedIn);
        Assert.True(PlayGamesPlatform.Instance.configuration.savedGames);
        // The host restarts without the constructor's DeleteAll, so a stored 0 must survive a
        // fresh main menu instead of being reset to 1.
        PlayerPrefs.SetInt("SoundOn", 0);
        Host.Start();
        Menu();
        Assert.Equal(0, PlayerPrefs.GetInt("SoundOn"));
    }

    [Fact]
    public void ChangeCharacterCyclesThroughAllAndTheLevelSpawnsTheChoice()
    {
        Menu();
        string[] shown = new string[4];
        for (int i = 0; i < 4; i++)
        {
            // Starting from parrot, the presses show bat, bee, unicorn and back to parrot; the
            // label and the sprite must match at every step.
            Do("call MMenuManager OnChangeCharacter");
            shown[i] = Text("character_name");
            Assert.Equal(shown[i], Get<Image>("character_image").sprite.name);
        }
        Assert.Equal(new[] { "bat", "bee", "unicorn", "parrot" }, shown);
        // A fifth press lands on bat, stored as index 1, and the level spawns that prefab's clone
        // as the player.
        Do("call MMenuManager OnChangeCharacter", "call MMenuManager PlayGame", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentCharacter"));
        Assert.Equal("bat(Clone)", Player.name);
    }

    [Fact]
    public void ShopSlidesInAndOutAndTheBackdropBlocksTapsWhileOpen()
    {
        Menu();
        // Two seconds lets each slide finish: open means panel x 0 and a 0.6-alpha backdrop
        // catching taps, closed means x -1500, alpha 0 and raycastTarget off.
        Do("call MMenuManager ShowShop", "wait 2");
        Assert.Equal(0f, Get<RectTransform>("shop_panel").anchoredPosition.x, 2);
        Assert.Equal(0.6f, Get<Image>("black_back").color.a, 2);
        Assert.True(Get<Image>("black_back").raycastTarget);
        Do("call MMenuManager HideShop", "wait 2");
        Assert.Equal(-1500f, Get<RectTransform>("shop_panel").anchoredPosition.x, 2);
        Assert.Equal(0f, Get<Image>("black_back").color.a, 2);
        Assert.False(Get<Image>("black_back").raycastTarget);
    }

    [Fact]
    public void PrizeWheelSpinsFreeThenForTokensAndPaysTheSlot()
    {
        Menu();
        SpinWheelManager wheel = Get<SpinWheelManager>("SpinWheelManager");
        // The first spin uses up the free spin and disables the button until the wheel stops,
        // about seven seconds later.
        Do("tap spin_button");
        Assert.Equal(0, wheel.freeSpins);
        Assert.False(Get<Button>("spin_button").interactable);
        Do("wait 7.1");
        Assert.True(GameObject.Find("spin_wheel").transform.rotation.eulerAngles.z >= 1070f);
        int afterFree = PlayerPrefs.GetInt("ffl_tokens");
        // The payout is whichever of 50, 150 or 450 the wheel lands on, added to the starting
        // 1000.
        Assert.Contains(afterFree - 1000, new[] { 50, 150, 450 });
        Assert.Equal("SPIN (150)", wheel.spinButtonText.text);
        Assert.True(Get<Button>("spin_button").interactable);
        Do("tap spin_button");
        Assert.Equal(afterFree - 150, PlayerPrefs.GetInt("ffl_tokens"));
        Do("wait 7.1");
        // Adding back the 150 the paid spin cost isolates the payout: with afterFree 1050 and a
        // 150 payout, tokens go 1050, 900, 1050, and 1050 - 1050 + 150 gives 150.
        Assert.Contains(PlayerPrefs.GetInt("ffl_tokens") - afterFree + 150, new[] { 50, 150, 450 });
        Assert.Equal(PlayerPrefs.GetInt("ffl_tokens").ToString(), Text("number_coins"));
    }

    [Fact]
    public void RewardedAdAddsItsTokensAndSavesThem()
    {
        Menu();
        // An ad worth 100 tokens takes the count from 1000 to 1100; the restart then shows the
        // total was saved.
        Do("call MMenuManager ShowADS 100");
        Assert.True(Printed("[ad]"));
        Assert.Equal("1100", Text("number_coins"));
        Host.Start();
        Menu();
        Assert.Equal("1100", Text("number_coins"));
    }

    [Fact]
    public void LeaderboardAchievementsAndLinksOpenForASignedInPlayer()
    {
        Menu();
        Do("call MMenuManager OnOpenLeaderboard", "call MMenuManager OnOpenAchievements", "call MMenuManager OnOpenMoreGames",
            "call SocialManager AddScore 7", "call SocialManager LeaderBoard");
        Assert.True(Printed("[game service leaderboard]"));
        Assert.True(Printed("[game service achievements]"));
        Assert.True(Printed("[link opened] https://"));
        Assert.Contains(DashFleetID.leaderboard_dash_fleet + " score 7", PlayGamesPlatform.Instance.reported);
        // Forcing the flag off and clearing the captured output means any '[game service' line
        // after this would come from the three calls, which must all be skipped when signed out.
        SocialManager.instance.isLogedIn = false;
        output.GetStringBuilder().Clear();
        Do("call SocialManager LeaderBoard", "call SocialManager Achievements", "call SocialManager AddScore 9");
        Assert.False(Printed("[game service"));
    }

    [Fact]
    public void PlayLoadsTheLevelAndTheFirstTapHidesTheTutorialAndStartsTheGame()
    {
        Level();
        // Before any tap the tutorial sits at x 0 and the game idles; the first tap starts play
        // and slides the tutorial to -1400.
        Do("wait 0.3");
        Assert.Equal("level", Application.loadedLevelName);
        Assert.Equal(0f, Get<RectTransform>("tutorial").anchoredPosition.x, 2);
        Assert.Equal(GameManager.GameState.Idle, Game.gameState);
        Do("tap LeftTouch", "wait 1");
        Assert.Equal(GameManager.GameState.Game, Game.gameState);
        Assert.Equal(-1400f, Get<RectTransform>("tutorial").anchoredPosition.x, 2);
    }

    [Fact]
    public void TouchAreasPushTheCharacterWithinBoundsAndABoostSparkles()
    {
        Level();
        float start = Player.transform.position.x;
        Do("tap RightTouch", "wait 0.3");
        Assert.True(Player.transform.position.x > start);
        Assert.True(Printed("[sound] parrotFlap"));
        float right = Player.transform.position.x;
        Do("tap LeftTouch", "wait 0.3");
        Assert.True(Player.transform.position.x < right);
        for (int i = 0; i < 8; i++) Do("tap RightTouch");
        Do("wait 0.5");
        // Eight more right taps push against the bound, and the character stops at exactly 1.8.
        Assert.Equal(1.8f, Player.transform.position.x, 3);
        // Calls Flap on the player object, found by its clone name, with 400; the test expects
        // that value to set off the boost particles and sound.
        Do("call " + Player.name + " Flap 400");
        Assert.True(Printed("[particles] boost"));
        Assert.True(Printed("[sound] parrotBoost"));
    }

    [Fact]
    public void ObstaclesSpawnMoveLeftOpenAndVanish()
    {
        Level();
        // Until runs at most seconds × 60 frames, so 4.1 s allows about 246 frames for the first
        // obstacle to appear.
        Until(() => GameObject.FindGameObjectsWithTag("Totem").Length > 0, 4.1f);
        GameObject first = GameObject.FindGameObjectsWithTag("Totem")[0];
        Do("wait 1");
        Assert.True(first.transform.position.x < 2.5f - 0.9f);
        // Destroyed objects compare equal to null, so this waits up to 7 s for the obstacle to be
        // destroyed.
        Until(() => first == null, 7f);
        Assert.True(first == null);
        // A totem placed at x 1 picks an open time from 0.3 to 0.7 s, and within 0.2 s each
        // TotemBehaviour child has moved off local y 0.
        GameObject totem = Spawn(0, 1f);
        Do("wait 0.2");
        Assert.InRange(totem.GetComponent<TotemManager>().hitRandomTime, 0.3f, 0.7f);
        Assert.All(UnityEngine.Object.FindObjectsOfType<TotemBehaviour>().Where(b => b.transform.parent == totem.transform),
            half => Assert.NotEqual(0f, half.transform.localPosition.y));
        Spawn(5, 1f);
        Assert.Equal(3, Assert.Single(UnityEngine.Object.FindObjectsOfType<TileSprite>()).transform.childCount);
    }

    [Fact]
    public void PassingATotemScoresSpeedsUpSavesTheBestAndReportsAnAchievement()
    {
        Level();
        // Points start at 4 so that passing one obstacle reaches 5, which the test expects to
        // raise speed to 1.025, save the best score and report the five-point achievement.
        Game.points = 4;
        Spawn(3, -0.7f);
        Do("wait 0.4");
        Assert.Equal(5, Game.points);
        Assert.True(Printed("[sound] pointsUp"));
        Assert.Equal("5", Text("points_text"));
        Assert.Equal(1.025f, Time.timeScale, 3);
        Assert.Equal(5, PlayerPrefs.GetInt("BestScore"));
        Assert.Contains("ACHIEVEMENT_5_POINTS_ID 100%", PlayGamesPlatform.Instance.reported);
    }

    [Fact]
    public void ACoinPaysItsValueVanishesAndFliesToTheCounter()
    {
        Level();
        // Obstacle 1 is a coin: collecting it takes tokens from 1000 to 1010 and removes it.
        GameObject coin = Spawn(1, -0.7f);
        Do("wait 0.3");
        Assert.Equal("1010", Text("number_coins"));
        Assert.True(Printed("[sound] coin"));
        Assert.True(coin == null);
        Do("wait 0.7");
        // Comparing ToString's two-decimal text tolerates small float error in where the flying
        // coin stops.
        Assert.Equal("(1.65, 0.85, 0.00)", GameObject.Find("coin_fly(Clone)").transform.position.ToString());
    }

    [Fact]
    public void DeathShowsTheDialogWithScorePriceAndReportsTheBest()
    {
        Level();
        // The best is 12 before a 3-point death, so the dialog shows 3 while the leaderboard gets
        // 12; the 5 tokens added first make the saved total 1005.
        PlayerPrefs.SetInt("BestScore", 12);
        Game.points = 3;
        Get<TokenManager>("TokenManager").AddTokens(5);
        Dies();
        Do("wait 1");
        Assert.True(Printed("[particles] feathers(Clone)"));
        Assert.True(Printed("[sound] parrotHit"));
        Assert.False(Player.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(GameManager.GameState.Retry, Game.gameState);
        Assert.Equal(30f, Get<RectTransform>("dialog_revive").anchoredPosition.y, 2);
        Assert.Equal("3", Text("score_text"));
        Assert.Equal("50", Text("retry_price"));
        Assert.Equal(210f / 255f, Get<Image>("revive_button").color.g, 3);
        Assert.Null(GameObject.Find("trophy"));
        Assert.Equal(1005, PlayerPrefs.GetInt("ffl_tokens"));
        Assert.Contains(DashFleetID.leaderboard_dash_fleet + " score 12", PlayGamesPlatform.Instance.reported);
    }

    [Fact]
    public void RevivePaysClearsTheTotemsAndBringsTheCharacterBack()
    {
        Level();
        Dies();
        Do("call dialog_revive OnRevive");
        // Reviving costs the 50 shown as the retry price: 1000 - 50 = 950.
        Assert.Equal(950, PlayerPrefs.GetInt("ffl_tokens"));
        Do("wait 1.1");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Totem"));
        Assert.True(Printed("[particles] revive_particle(Clone)"));
        Assert.True(Printed("[sound] reviveSound"));
        // After a second the totems are gone and the character is back at x 0 with its collider
        // off; two more seconds restore full alpha, the collider and play.
        Assert.Equal(0f, Player.transform.position.x, 2);
        Assert.False(Player.GetComponent<BoxCollider>().enabled);
        Do("wait 2");
        Assert.Equal(1f, Player.GetComponent<SpriteRenderer>().color.a, 2);
        Assert.True(Player.GetComponent<BoxCollider>().enabled);
        Assert.Equal(GameManager.GameState.Game, Game.gameState);
    }

    [Fact]
    public void RetryRestartsTheLevelAndMenuLoadsAtNormalSpeed()
    {
        Level();
        GameManager first = Game;
        Game.points = 100;
        Dies();
        // Hiding the dialog restarts the level: after 1.2 s a new GameManager exists with points
        // back at 0.
        Do("call dialog_revive OnHideDialog", "wait 1.2");
        Assert.Equal("level", Application.loadedLevelName);
        Assert.NotSame(first, Game);
        Assert.Equal(0, Game.points);
        // Speed is set above 1 first so that the check shows loading the menu resets timeScale to
        // 1.
        Time.timeScale = 1.5f;
        Do("call dialog_revive OnLoadMMenu", "wait 0.1");
        Assert.Equal("mainmenu", Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PauseStopsTimeAfterTheSlideAndResumes()
    {
        Level();
        // The tap starts play, as a first tap does, so the pause begins from the Game state; after
        // the 0.6 s slide, time stands at scale 0.
        Do("tap RightTouch", "call pause_panel OnShowDialog", "wait 0.6");
        Assert.Equal(GameManager.GameState.Pause, Game.gameState);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, Get<RectTransform>("pause_panel").anchoredPosition.y, 2);
        Do("call pause_panel OnHideDialog", "wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(GameManager.GameState.Game, Game.gameState);
        Assert.Equal(1000f, Get<RectTransform>("pause_panel").anchoredPosition.y, 2);
        // Hiding 0.1 s in, before the slide ends, must still leave time running at 1.
        Do("call pause_panel OnShowDialog", "wait 0.1", "call pause_panel OnHideDialog", "wait 1");
        Assert.Equal(1f, Time.timeScale);
        Do("call pause_panel OnShowDialog", "wait 0.6", "call pause_panel OnLoadMMenu", "wait 0.1");
        Assert.Equal("mainmenu", Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void MeteorShowerShakesTurnsRedStopsObstaclesAndRewardsSurvival()
    {
        Level();
        // The shower can take a while to come, so up to 50 s of frames run until its spawner
        // exists.
        Until(() => GameObject.Find("meteor_spawner") != null, 50f);
        Vector3 camera = GameObject.Find("Level Camera").transform.position;
        Do("wait 0.5");
        Assert.NotEqual(camera, GameObject.Find("Level Camera").transform.position);
        Assert.True(Printed("[music] meteorMusic"));
        Assert.True(Printed("[particles] meteor_particle"));
        Assert.Equal(0.8f, Get<SpriteRenderer>("red_overlay").color.a, 2);
        UnityEngine.Object.Destroy(GameObject.Find("red_overlay"));
        // No obstacles may appear during the shower: the count after 9.6 s is at most the count at
        // its start.
        int spawned = UnityEngine.Object.FindObjectsOfType<TotemManager>().Length;
        Do("wait 9.6");
        Assert.True(UnityEngine.Object.FindObjectsOfType<TotemManager>().Length <= spawned);
        Assert.False(Get<Kreator>("Kreator").meteorsFalling);
        Assert.Equal("fflChiptune", Get<AudioSource>("Music").clip.name);
        // A death before this shower forfeits it; the character stays dead through the next one.
        Until(() => PlayGamesPlatform.Instance.reported.Contains(DashFleetID.achievement_meteor_dodger + " 100%"), 60f);
        Assert.Contains(DashFleetID.achievement_meteor_dodger + " 100%", PlayGamesPlatform.Instance.reported);
    }

    [Fact]
    public void ChargeSliderFillsStopsAndFlashes()
    {
        Level();
        // The slider fills to 1 in a second; stopping it halfway drops it to 0; flashing a full
        // slider leaves the white overlay mid-fade after 0.1 s and empties the slider within
        // another second.
        Do("call GameManager OnChargeSliderStart", "wait 1");
        Assert.Equal(1f, Game.chargeSliderPercentValue, 3);
        Do("call GameManager OnChargeSliderStart", "wait 0.5", "call GameManager OnChargeStopSlider", "wait 1");
        Assert.Equal(0f, Game.chargeSliderPercentValue);
        Do("call GameManager OnChargeSliderStart", "wait 1", "call GameManager OnFlashSlider", "wait 0.1");
        Assert.InRange(Get<Image>("charge_slider_white").color.a, 0.1f, 0.9f);
        Do("wait 1");
        Assert.Equal(0f, Game.chargeSliderPercentValue);
    }

    [Fact]
    public void LevelKeysSwitchTheCharacterAndTheRightArrowAddsPoints()
    {
        Level();
        // Key 2 picks the second character: one player remains, now a bat clone, and index 1 is
        // stored.
        Do("key Alpha2", "wait 0.1");
        Assert.Equal("bat(Clone)", Assert.Single(GameObject.FindGameObjectsWithTag("Player")).name);
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentCharacter"));
        Do("hold RightArrow 0.5");
        Assert.Equal(30, Game.points);
    }

    [Fact]
    public void OneSoundPlayerFollowsTheSoundSetting()
    {
        Level();
        SFX sfx = Assert.Single(UnityEngine.Object.FindObjectsOfType<SFX>());
        Assert.Equal(1f, sfx.GetComponent<AudioSource>().volume);
        // The single sound player follows SoundOn while running: setting it to 0 mutes it within
        // 0.1 s without a restart.
        PlayerPrefs.SetInt("SoundOn", 0);
        Do("wait 0.1");
        Assert.Equal(0f, sfx.GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void AndroidBackButtonQuitsFromTheMainMenu()
    {
        // Set before the menu so that the back-button check applies; the GameTest constructor
        // restores the machine's platform for the next test.
        Application.platform = RuntimePlatform.Android;
        Menu();
        Do("key Escape");
        Assert.True(Engine.quit);
    }
}
