/*
 * xUnit tests that open scenes by index with Program.Open and drive them with text commands such
 * as tap, click, touch, hold, wait and at, each passed to Program.Run. They then check active
 * scene objects, saved preferences, the leaderboard's reported list and the text printed to the
 * console. The constructor resets the shared static state, and the helpers below look objects up
 * by name. Parallel runs are turned off because every test shares that static state: preferences,
 * Time.timeScale, the advert result and Console output.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using AppAdvisory.social;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the scenes that example/ builds, through the commands that its start reads.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Collects console output for one test instance; xUnit makes a new instance per test, so Count
    /// only sees this test's output.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// Runs before every test. Wiping preferences stops coins, unlocks and scores leaking between
    /// tests. Resetting timeScale undoes the windmill's slow-down. Setting Finished makes videos
    /// succeed unless a test says otherwise.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1f;
        Advertisement.result = ShowResult.Finished;
        LeaderboardManager.reported.Clear();
        Console.SetOut(log);
    }

    /// <summary>
    /// ToArray makes every command run in order. Last on a Select over an array can apply the
    /// selector to the final element only, so without it earlier commands could be skipped. The
    /// result is whatever the last command returns, which some tests search for weapon state. An
    /// empty call throws from Last.
    /// </summary>
    static string Run(params string[] lines)
    {
        return lines.Select(Program.Run).ToArray().Last();
    }

    /// <summary>
    /// Escaping makes dots, slashes and colons match literally. The count covers everything printed
    /// since the constructor redirected Console.
    /// </summary>
    int Count(string printed)
    {
        return Regex.Matches(log.ToString(), Regex.Escape(printed)).Count;
    }

    /// <summary>
    /// GameObject.Find only returns active objects, so this is false both for hidden objects and
    /// for absent ones.
    /// </summary>
    static bool Shown(string name)
    {
        return GameObject.Find(name) is not null;
    }

    static string Label(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    static Image ImageOf(string name)
    {
        return GameObject.Find(name).GetComponent<Image>();
    }

    /// <summary>
    /// Returns the names of active objects ending in " tick" whose Image is enabled. The character
    /// tests use it to prove that exactly one tick is lit.
    /// </summary>
    static string[] Ticks()
    {
        return Engine.Active().Where(g => g.name.EndsWith(" tick") && g.GetComponent<Image>().enabled).Select(g => g.name).ToArray();
    }

    /// <summary>
    /// Only spawned instances carry the "(Clone)" suffix, so the scene's own object of that name is
    /// not counted.
    /// </summary>
    static int Copies(string prefab)
    {
        return Engine.Active().Count(g => g.name == prefab + "(Clone)");
    }

    static player_controller Player => GameObject.Find("player").GetComponent<player_controller>();

    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Each hop is a tap at (300, 400), followed by 0.3 seconds before the next tap.
    /// </summary>
    static void Hops(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Run("tap 300 400", "wait 0.3");
        }
    }

    [Fact]
    public void MenuShowsCoinsMutesAndOpensScenes()
    {
        PlayerPrefs.SetInt("totalCoins", 7);
        Program.Open(0);
        Assert.Equal("7", Label("coins"));
        Assert.True(Shown("on") && !Shown("off") && !AudioListener.pause);
        Run("click AudioOn");
        Assert.True(Shown("off") && !Shown("on") && AudioListener.pause);
        Run("click AudioOff", "click Rate", "click Share");
        Assert.True(Shown("on") && !AudioListener.pause);
        // Rate and Share were both clicked, but the store address is printed once.
        Assert.Equal(1, Count("open https://play.google.com/store/apps/details"));
        Run("click SelectCharacters");
        Assert.Equal("characters", Scene);
        Program.Open(0);
        Run("click OnPlay");
        Assert.Equal("level_one", Scene);
        Assert.Equal(5, Count("menu plays click"));
    }

    [Fact]
    public void CharacterSelectIgnoresLockedEntriesAndKeepsOneTick()
    {
        // Teddy is left out, so it stays the one locked entry checked next.
        string[] unlocked = { "squirrel", "elephant", "dog", "cat" };
        foreach (string entry in unlocked)
        {
            PlayerPrefs.SetInt(entry + "unlocked", 1);
        }
        Program.Open(1);
        Assert.True(ImageOf("teddy locked").enabled && Shown("teddybutton"));
        foreach (string entry in unlocked)
        {
            Assert.False(ImageOf(entry + " locked").enabled || Shown(entry + "button"));
            Assert.Equal("UNLOCKED", Label(entry + " text"));
        }
        // Clicking a locked entry lights no tick and leaves its active flag at 0.
        Run("click SelectTeddy");
        Assert.Empty(Ticks());
        Assert.Equal(0, PlayerPrefs.GetInt("activeteddy"));
        string[] entries = { "Elephant", "Dog", "Cat", "Squirrel", "Free", "Teddy" };
        // SkipLast drops Teddy, which is still locked. Before each click every tick is forced on,
        // so the assertion shows that the click turns the others off. The sum over all six active
        // keys being 1 shows that only the chosen one is saved.
        foreach (string entry in entries.SkipLast(1))
        {
            entries.ToList().ForEach(e => ImageOf(e.ToLower() + " tick").enabled = true);
            Run("click Select" + entry);
            Assert.Equal(new[] { entry.ToLower() + " tick" }, Ticks());
            Assert.Equal(1, entries.Sum(e => PlayerPrefs.GetInt("active" + e.ToLower())));
        }
    }

    [Fact]
    public void SelectTigerNeedsItsUnlockThenGoesBackToTheMenu()
    {
        Program.Open(1);
        Run("click SelectTiger");
        Assert.Equal("characters", Scene);
        Assert.False(ImageOf("tiger tick").enabled);
        // The tiger needs its unlock key. Reopening the scene afterwards shows that the choice was
        // saved.
        PlayerPrefs.SetInt("tigerunlocked", 1);
        PlayerPrefs.SetInt("activewolf", 1);
        Run("click SelectTiger");
        Assert.Equal("menu", Scene);
        Program.Open(1);
        Assert.True(ImageOf("tiger tick").enabled);
    }

    [Fact]
    public void PlayScreenShowsTheCoinsAndOpensTheLevel()
    {
        PlayerPrefs.SetInt("totalCoins", 5);
        Program.Open(1);
        Assert.Equal("5", Label("play coins"));
        Run("click OnPlay");
        Assert.Equal("level_one", Scene);
    }

    [Fact]
    public void HopsScoreOnlyWhenTheyStartFurtherRight()
    {
        Program.Open(2);
        // A tap at height 112 leaves x at 0.
        Run("tap 300 112", "wait 0.3");
        Assert.Equal(0f, Player.transform.position.x);
        Hops(3);
        // Three hops from x = 0 give score 2, so the first hop of a run does not score.
        Assert.Equal("score: 2", Player.scoreText.text);
        Assert.True(Player.transform.position.x > 3);
        // Moving the player to x = -5 puts later hop starts left of earlier ones, so two more hops
        // leave the score at 2.
        Run("at -5 0");
        Hops(2);
        Assert.Equal("score: 2", Player.scoreText.text);
        Assert.Equal(" 0", Player.coinsText.text);
    }

    [Fact]
    public void ACoinCountsAtOnceAndGoesAfterATenthOfASecond()
    {
        Program.Open(2);
        // The count rises at once, but the coin stays shown until 0.1 seconds pass.
        Run("touch coin");
        Assert.Equal(" 1", Player.coinsText.text);
        Assert.True(Shown("coin"));
        Run("wait 0.1");
        Assert.False(Shown("coin"));
    }

    [Fact]
    public void PickupsAndSetHandlersChooseOneWeapon()
    {
        Program.Open(2);
        foreach (string weapon in new[] { "arrow", "knife", "sword", "spear", "axe", "shurikens", "rocket", "hammer" })
        {
            // Each pickup becomes the chosen weapon, reported as "weapon=<name>b " in the returned
            // text, and enables its button.
            Assert.Contains("weapon=" + weapon + "b ", Run("touch " + weapon));
            Assert.True(GameObject.Find(weapon + " button").GetComponent<Button>().interactable);
        }
        foreach (string weapon in new[] { "Axe", "sword", "spear", "arrow", "shuriken", "rocket" })
        {
            // The optional s lets Set_shuriken match the "shurikens" weapon name.
            Assert.Matches("weapon=" + weapon.ToLower() + "s?b ", Run("click Set_" + weapon));
        }
        PlayerPrefs.SetString("lastCheck", "bow");
        // With lastCheck set to "bow", a 0.1 second tick still reports rocket, the last Set_
        // choice.
        Assert.Contains("weapon=rocketb ", Run("wait 0.1"));
    }

    [Fact]
    public void AxeAndSwordShowWhenEnabledAndChosenAndSwing()
    {
        Program.Open(2);
        Run("click Set_Axe");
        // Choosing the axe before picking it up does not show it.
        Assert.False(Shown("axe"));
        Run("touch axe", "tap 300 400", "tap 300 400");
        Assert.Equal(1, Count("axe plays axe"));
        Run("touch enemy axe");
        Assert.True(player_controller.collided);
        Run("click Set_sword");
        Assert.False(Shown("axe") || Shown("sword"));
        Run("touch sword", "tap 300 400", "tap 300 400");
        Assert.Equal(2, Count("sword plays sword"));
        Run("click Set_Axe");
        Assert.True(Shown("axe") && !Shown("sword"));
    }

    [Fact]
    public void TheSpearFliesDuringAHopAndIsRemoved()
    {
        Program.Open(2);
        // The spear is picked up and chosen again after an arrow hop; a 0.1 second hold at height
        // 100 spawns no spear.
        Run("touch spear", "click Set_arrow", "tap 300 400", "click Set_spear", "hold 300 100 0.1");
        Assert.Equal(0, Copies("spear"));
        Run("wait 0.3");
        Run("hold 300 400 0.2");
        Assert.Equal(1, Copies("spear"));
        Run("wait 1");
        Assert.Equal(0, Copies("spear"));
        // An enemy touching the thrown spear removes it and sets the static collided flag.
        Run("hold 300 400 0.05", "touch enemy spear(Clone)");
        Assert.Equal(0, Copies("spear"));
        Assert.True(player_controller.collided);
    }

    [Fact]
    public void ShurikensArrowsAndRocketsFireOnlyWhenChosenDuringAHop()
    {
        Program.Open(2);
        // Shurikens were picked up last, so a hop fires one shuriken and no arrow until Set_arrow
        // chooses arrows.
        Run("touch arrow", "touch shurikens", "hold 300 50 0.3", "hold 300 400 0.2", "wait 0.3");
        Assert.Equal(1, Copies("shuriken"));
        Assert.Equal(0, Copies("arrow"));
        Run("click Set_arrow", "hold 300 400 0.2", "wait 0.3");
        Assert.Equal(1, Copies("arrow"));
        // The tap and the hold each fire a rocket, giving two copies.
        Run("touch rocket", "tap 300 400", "hold 300 400 0.2");
        Assert.Equal(2, Copies("rocket"));
        Run("touch enemy rocket(Clone)");
        Assert.True(player_controller.collided);
    }

    [Fact]
    public void AnEnemyEndsTheRunAndSavesItOnce()
    {
        PlayerPrefs.SetInt("totalCoins", 3);
        Program.Open(2);
        Run("touch coin");
        Hops(2);
        // 3 saved coins plus the 1 collected makes 4. Two hops score 1, which is reported once,
        // and the death and the interstitial each happen once.
        Run("touch enemy", "wait 0.5");
        Assert.True(Player.gameOver && Shown("panel 0") && !Shown("revive") && !Shown("enemy"));
        Assert.Equal(4, PlayerPrefs.GetInt("totalCoins"));
        Assert.Equal(new[] { 1 }, LeaderboardManager.reported);
        Assert.Equal(1, Count("player plays death"));
        Assert.Equal(1, Count("interstitial shown"));
    }

    [Fact]
    public void AHighScoreNotBeatenIsKeptAndNotReported()
    {
        PlayerPrefs.SetInt("hiscore", 5);
        Program.Open(2);
        Hops(2);
        // Two hops score 1, below the saved 5, so the high score stays and nothing is reported.
        Run("touch enemy");
        Assert.Equal(5, PlayerPrefs.GetInt("hiscore"));
        Assert.Empty(LeaderboardManager.reported);
    }

    [Fact]
    public void AFallEndsTheRunPastOneAndAHalfSecondsAndTheWindmillSlowsTime()
    {
        Program.Open(2);
        // After the wall touch and a further second the run is still on; 0.6 seconds later it is
        // over.
        Run("at 0 -3", "wait 1", "touch wall", "wait 1");
        Assert.False(Player.gameOver);
        Run("wait 0.6");
        Assert.True(Player.gameOver);
        Program.Open(2);
        // The windmill ends the run and drops timeScale below 0.1. It is still slowed after 1.5
        // seconds and back to 1, with a fixed step of 0.02, after 2.
        Run("touch windMill");
        Assert.True(Player.gameOver && Time.timeScale < 0.1f);
        Run("wait 1.5");
        Assert.True(Time.timeScale < 1f);
        Run("wait 0.5");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0.02f, Time.fixedDeltaTime);
    }

    [Fact]
    public void AFinishedVideoRevivesARunOverFiftyOnce()
    {
        Program.Open(2);
        Run("touch coin");
        // 52 hops score 51, above fifty, so the revive offer replaces the interstitial.
        Hops(52);
        Run("touch enemy");
        Assert.True(Shown("revive"));
        Assert.Equal(0, Count("interstitial shown"));
        // The finished video restores the run and keeps the score of 51 and the collected coin.
        Run("click RewardAd", "wait 0.1");
        Assert.False(Player.gameOver);
        Assert.Equal("score: 51", Player.scoreText.text);
        Assert.Equal(" 1", Player.coinsText.text);
        Run("touch enemy");
        // A second death offers no revive, so the revive can only be used once.
        Assert.False(Shown("revive") || Shown("noThanx"));
        Assert.True(Shown("panel 1") && Shown("panel 2"));
        Assert.Equal(1, PlayerPrefs.GetInt("totalCoins"));
    }

    [Fact]
    public void AFinishedVideoInCharacterSelectPaysTenCoins()
    {
        PlayerPrefs.SetInt("totalCoins", 5);
        Program.Open(1);
        Run("click RewardAd");
        // 5 saved coins plus the 10 coin reward gives 15.
        Assert.Equal(15, PlayerPrefs.GetInt("totalCoins"));
        Run("click UnityAds");
        Assert.Equal(1, Count("ad shown: video"));
    }

    [Fact]
    public void ASkippedOrFailedVideoPaysNothing()
    {
        // Preferences are not reset between the two passes, so the coin total must stay 0 through
        // both.
        foreach (ShowResult result in new[] { ShowResult.Skipped, ShowResult.Failed })
        {
            Advertisement.result = result;
            Program.Open(1);
            Run("click RewardAd");
            Assert.Equal(0, PlayerPrefs.GetInt("totalCoins"));
            Program.Open(2);
            Run("touch enemy", "click RewardAd", "wait 0.1");
            Assert.True(Player.gameOver);
        }
    }

    [Fact]
    public void TheBannerHidesWhenTheLevelStartsAndTheInterstitialIsLoadedAgain()
    {
        Program.Open(2);
        // Opening the level loads the banner and then hides it.
        Assert.Matches("banner loaded.*\\s+banner hidden", log.ToString());
        AdsManager.instance.ShowBanner();
        Assert.Equal(1, Count("banner shown"));
        Assert.Equal(1, Count("interstitial loaded"));
        Run("touch enemy", "wait 0.5");
        Assert.Equal(1, Count("interstitial shown"));
        // Showing the interstitial at death loads the next one, so two loads are counted.
        Assert.Equal(2, Count("interstitial loaded"));
    }
}
