/*
 * Runs the game's scenes under xUnit by starting a scene, feeding it text commands one line at a
 * time, and then checking the console text those commands print, the saved PlayerPrefs values and
 * engine state. Every test class derives from Run. Run's constructor wipes the saved prefs, time
 * scale, input axes and quit flag, and sends console output into a private writer. Play starts a
 * scene and then calls Then, which clears that writer first, so each returned string holds only
 * the output of one batch of commands. Parallel test runs are turned off because all tests share
 * this static engine, input, prefs and console state.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the game through the start's scenes and input, one clean run a test.</summary>
public abstract class Run
{
    // In level n the player faces the middle of three targets 2 apart; the crate of world 0 stands 3 above
    // level 1's middle target. Gun 0 shoots every 0.3 s and reloads for 1.5 s after 3 shots.
    protected const string Left = "axis -1 0\nwait 0.07\naxis 0 0", Right = "axis 1 0\nwait 0.14\naxis 0 0";
    protected const string Up = "axis 0 1\nwait 0.1\naxis 0 0", Down = "axis 0 -1\nwait 0.1\naxis 0 0";
    /// <summary>
    /// Fires at the middle target, turns Left and fires, then turns Right and fires, hitting all
    /// three targets of level 1 with three bullets. The 0.3 s wait keeps the second key outside gun
    /// 0's gap between shots.
    /// </summary>
    protected const string Win = "key F\nwait 0.3\n" + Left + "\nkey F\nwait 1.6\n" + Right + "\nkey F\nwait 1.3";
    /// <summary>
    /// The constructor routes the console here, so the game's prints and the vibration messages all
    /// collect in this writer.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit creates a new instance for each test, so this reset runs before every test and a save,
    /// held axis or quit request from one test cannot reach the next.
    /// </summary>
    protected Run()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Input.axes.Clear();
        Engine.quit = false;
        // SetOut is process-wide, which is one reason the assembly turns off parallel runs:
        // concurrent tests would mix their output.
        Console.SetOut(output);
    }

    /// <summary>
    /// With no commands this only starts the scene. SceneEffectsRun relies on that to restart scene
    /// 2 thirty times. Whatever the start itself prints is dropped, because Then clears the writer.
    /// </summary>
    protected string Play(int scene, string commands = "")
    {
        Program.Start(scene);
        return Then(commands);
    }

    /// <summary>
    /// Continues the scene that is already running, so a test can check a result and then go on. An
    /// empty string splits into one empty line, which is still passed to Program.Command.
    /// </summary>
    protected string Then(string commands)
    {
        output.GetStringBuilder().Clear();
        foreach (var line in commands.Split('\n'))
            Program.Command(line);
        return output.ToString();
    }

    protected static void Save(string key, int value) => PlayerPrefs.SetInt(key, value);
    /// <summary>
    /// Returns -1 for a key that is not stored, so an assertion can tell a missing key from a
    /// stored 0.
    /// </summary>
    protected static int Saved(string key) => PlayerPrefs.GetInt(key, -1);
    /// <summary>
    /// First throws when no object has that name, and with duplicate names it returns the earliest
    /// one.
    /// </summary>
    protected static GameObject Find(string name) => Engine.objects.First(o => o.name == name);
}

public class Jobs : Run
{
    [Fact]
    public void HomeScreenShowsBalancePricesSoundAndSavedGun()
    {
        Save("CoinBank", 4000);
        Save("purchasedgun_1", 313);
        Save("Gun", 2);
        Save("isSoundon", 1);
        var screen = Play(0, "show");
        Assert.Contains("shown: GameplayCanvas, Buy1, Buy3, Buy4, Select2, Model2\n", screen);
        Assert.Contains("CoinBank: 4000 (white)", screen);
        Assert.Contains("Price1: 3000 (white)", screen);
        Assert.Contains("Price2: PURCHASED (white)", screen);
        Assert.Contains("Price4: 10000 (white)", screen);
        Assert.Contains("images: SoundButton sound on", screen);
    }

    [Fact]
    public void BuyingAGunTakesItsPriceOnlyWithEnoughCoins()
    {
        var screen = Play(0, "click Homescreenmanager.settingpref 6000\nclick Homescreenmanager.purchaseGun 1\nclick Homescreenmanager.purchaseGun 2\nshow");
        Assert.Contains("shown: GameplayCanvas, Buy1, Buy3, Buy4, Select2, Model0\n", screen);
        Assert.Contains("CoinBank: 1000 (white)", screen);
        Assert.Contains("Price2: PURCHASED (white)", screen);
        Assert.Contains("Price3: YOU DON'T HAVE ENOUGH CREDIT (red)", screen);
        // Restarting scene 0 shows the purchase was saved, not just displayed.
        Assert.Contains("Price2: PURCHASED (white)", Play(0, "show"));
    }

    [Fact]
    public void ChosenGunIsSavedMarkedAndPlayed()
    {
        Assert.Contains("Price3: SELECTED (gray)", Play(0, "click Homescreenmanager.Gunselection 3\nshow"));
        Assert.Equal(3, Saved("Gun"));
        // The gun selected on the home screen is the model shown when scene 2 starts.
        Assert.Contains("shown: ObjectiveCanvas, World0, World1, World2, World3, World4, Gun3\n", Play(2, "show"));
    }

    [Fact]
    public void HomeSoundButtonStartsFromTheSavedSettingAndSwitchesIt()
    {
        // With the prefs wiped, the sound button starts off, so a missing isSoundon reads as off.
        Assert.Contains("images: SoundButton sound off", Play(0, "show"));
        Save("isSoundon", 0);
        Assert.Contains("images: SoundButton sound on", Play(0, "click Homescreenmanager.Sound\nshow"));
        Assert.Equal(1, Saved("isSoundon"));
        Assert.Contains("images: SoundButton sound off", Then("click Homescreenmanager.Sound\nshow"));
        Assert.Equal(0, Saved("isSoundon"));
    }

    [Fact]
    public void CoinsPlayAndQuit()
    {
        Assert.Contains("CoinBank: 250 (white)", Play(0, "click Homescreenmanager.settingpref 250\nshow"));
        // Escape quits only while GameplayCanvas is active; with it hidden, Engine.quit stays
        // false.
        Find("GameplayCanvas").SetActive(false);
        Then("key escape");
        Assert.False(Engine.quit);
        Find("GameplayCanvas").SetActive(true);
        Assert.Contains("Application quits", Then("key escape"));
        Assert.True(Engine.quit);
        Then("click Homescreenmanager.PlayButton");
        Assert.Equal(1, Engine.scene);
    }

    [Fact]
    public void ChoiceOfWorldLevelAndGunIsSavedAndOpensPlay()
    {
        Play(1, "click GameManager.world 3\nclick GameManager.level 4\nclick GameManager.gun 2");
        Assert.Equal((3, 4, 2, 2), (Saved("World"), Saved("Levelno"), Saved("Gun"), Engine.scene));
    }

    [Fact]
    public void LevelStartShowsTheObjectiveThenSetsUpTheLevel()
    {
        // Levelno is zero-based: a saved 1 shows as level 02. Its camera sits at x = 1 × 100 =
        // 100, with the outer targets at 100 ± 2.
        Save("World", 4);
        Save("Levelno", 1);
        Save("isSoundon", 1);
        var screen = Play(2, "show");
        Assert.Contains("ObjectiveTargets: 04 (white)\n  ObjectiveBullets: 05 (white)\n  ObjectiveTime: 30 S (white)\n  ObjectiveLevel: 02", screen);
        Assert.Contains("LevelNumber: Level : 02", screen);
        Assert.Contains("images: Ammo1, Ammo2, Ammo3, Ammo4, Ammo5, TimerCircle\n", screen);
        Assert.Contains("skybox: Sky4; fog: off; playing: \n", screen);
        screen = Play(2, "click GameManager.gameStart\nwait 1\nshow");
        Assert.Contains("shown: ObjectiveCanvas, World4, Gun0, Level2\n", screen);
        Assert.Contains("playing: Wind\n", screen);
        Assert.Contains("camera at (100, 0, 0)\n", screen);
        Assert.Contains("target Pineapple at (98, 0, 10)", screen);
        Assert.Contains("target Pineapple at (102, 0, 10)", screen);
        Assert.Contains("Targets: 04 (white)\n  Bullets: 05 (white)", screen);
        Assert.Contains("Timer: 00:28 (green)", screen);
    }

    [Fact]
    public void ShotBreaksTheTargetItHitsAndPushesALooseObject()
    {
        Save("isSoundon", 1);
        // The first shot hits level 1's middle target, and a loose Triangle object picks up
        // velocity from it.
        var shot = Play(2, "click GameManager.gameStart\nkey F\nwait 0.1");
        Assert.Contains("effect: Muzzle0\nanimation: Gun0 Shoot\nsound: Player\nvibrate: 15 ms\nsound: Blast", shot);
        Assert.Contains(Engine.objects, o => o.name.StartsWith("Triangle ") && o.GetComponent<Rigidbody>().velocity.magnitude > 0);
        var screen = Then("wait 2\nshow");
        // After the hit, 3 − 1 = 2 targets and 5 − 1 = 4 bullets remain, and one ammo image is
        // gone. The in-game counts are not zero-padded, unlike the objective screen.
        Assert.Contains("Targets: 2 (white)\n  Bullets: 4 (white)", screen);
        Assert.Contains("images: Ammo1, Ammo2, Ammo3, Ammo4, TimerCircle", screen);
        Assert.DoesNotContain("target Pineapple at (0, 0, 10)", screen);
        Assert.Equal(2, Engine.objects.Count(o => o.name == "Pineapple"));
        // Up turns to the crate 3 above, so the shot reports a non-target impact and pushes the
        // crate past z 10.
        Assert.Contains("Impact on Non Targate Object", Then(Up + "\nkey F\nwait 0.1"));
        Assert.True(Find("Crate").transform.position.z > 10);
    }

    [Fact]
    public void TimerCountsDownInColoursAndPauses()
    {
        var start = Play(2, "click GameManager.gameStart\nwait 1\nclick GameManager.PauseGameornot 0\nwait 2\nshow");
        Assert.Contains("Timer: 00:28 (green)", start);
        Assert.Contains("TimerCircle fill 0.96", start);
        // The clock stood still during the 2 s pause, so 8 more seconds take it from 28 to 20, now
        // in yellow. Another 15 s give 05 in red.
        Assert.Contains("Timer: 00:20 (yellow)", Then("click GameManager.PauseGameornot 1\nwait 8\nshow"));
        Assert.Contains("Timer: 00:05 (red)", Then("wait 15\nshow"));
    }

    [Fact]
    public void WinningShowsStarsAndCoinsAndSavesThem()
    {
        var screen = Play(2, "click GameManager.gameStart\n" + Win + "\nshow");
        // Win spends 3 of the 5 bullets, leaving Ammo1 and Ammo2, and earns 630 coins and three
        // stars for level 0.
        Assert.Contains("shown: ObjectiveCanvas, WinCanvas, World0, Gun0, Level1\n", screen);
        Assert.Contains("Coin: YOU GOT 630 COIN", screen);
        Assert.Contains("images: Ammo1, Ammo2, Star1, Star2, Star3,", screen);
        Assert.Equal((630, 3, 1), (Saved("CoinBank"), Saved("StarsForlevel_0"), Saved("UnlockedLevel")));
        Assert.Contains("LevelNumber: Level : 02", Then("click GameManager.nextLevel\nshow"));
    }

    [Fact]
    public void LosingShowsGameOverThenRetryOrAnotherScene()
    {
        // Up aims at the crate, and five shots 1.6 s apart (longer than the 1.5 s reload) spend
        // every bullet without hitting a target, which ends in game over.
        var screen = Play(2, "click GameManager.gameStart\n" + Up + "\nwait 0.2\n" + string.Join("\nwait 1.6\n", Enumerable.Repeat("key F", 5)) + "\nwait 0.4\nshow");
        Assert.Contains("shown: ObjectiveCanvas, World0, Gun0, GameOverCanvas, Level1\n", screen);
        Assert.DoesNotContain("GameOverCanvas", Then("click GameManager.retry\nshow"));
        // After a retry, letting the 30 s timer run out also ends in game over.
        Assert.Contains("GameOverCanvas", Then("click GameManager.gameStart\nwait 31\nshow"));
        Then("click GameManager.LoadScean 0");
        Assert.Equal(0, Engine.scene);
    }

    [Fact]
    public void InGameSoundButtonSwitchesListenerAndSetting()
    {
        Save("isSoundon", 1);
        Play(2, "click GameManager.gameStart\nclick GameManager.soundSetting");
        var listener = Find("GameManager").GetComponent<AudioListener>();
        Assert.Equal((0, false), (Saved("isSoundon"), listener.enabled));
        Then("click GameManager.soundSetting");
        Assert.Equal((1, true), (Saved("isSoundon"), listener.enabled));
        // deletePrefab clears every saved pref.
        Then("click GameManager.deletePrefab");
        Assert.Empty(PlayerPrefs.saved);
    }

    [Fact]
    public void SceneEffectsRun()
    {
        Save("World", 1);
        Save("Levelno", 1);
        var screen = Play(2, "click GameManager.gameStart\nshow");
        // In world 1 the illusion target stands 3 up, 4 to one side of the middle target, then
        // hides after 2.5 s and comes back after 2 more.
        Assert.Matches(@"target IllusionTarget at \((96|104), 3, 10\)", screen);
        Assert.Matches(@"target Pineapple at \(98, 0, 10\) Pineapple[ABC]", screen);
        var bulb = Find("Bulb").GetComponent<LightChanger>().currentColor;
        Assert.DoesNotContain("IllusionTarget", Then("wait 2.5\nshow"));
        Assert.Matches(@"target IllusionTarget at \((96|104), 3, 10\)", Then("wait 2\nshow"));
        Assert.NotEqual(bulb, Find("Bulb").GetComponent<LightChanger>().currentColor);
        // Select is lazy, so the thirty restarts run only when Distinct enumerates inside
        // Assert.Equal. All of 0, 1 and 2 must turn up across them.
        var states = Enumerable.Range(0, 30).Select(i => { Play(2); return Find("Dancer").GetComponent<Animator>().integers["animState"]; });
        Assert.Equal(new[] { 0, 1, 2 }, states.Distinct().OrderBy(s => s));
    }

    [Fact]
    public void GameLogicUpdatedSetsUpTheSavedLevel()
    {
        Save("Levelno", 3);
        // Scene 3 sets up the saved level without an objective screen: Levelno 3 gives Level4,
        // camera x 300, first target at 298, and three targets.
        var screen = Play(3, "show");
        Assert.Contains("shown: Level4\n", screen);
        Assert.Contains("camera at (300, 0, 0)\ntarget Pineapple at (298, 0, 10)", screen);
        Assert.Equal(3, Engine.objects.Count(o => o.name == "Pineapple"));
    }
}

public class Rules : Run
{
    [Fact]
    public void FewerStarsGiveFewerCoinsAndNeverLowerTheSavedStars()
    {
        Save("StarsForlevel_0", 3);
        // One wasted shot at the crate before Win gives two stars and 320 coins, while the saved 3
        // stars are kept rather than lowered. After a 26 s delay, the win gives one star and 110
        // coins, and with the prefs wiped that 1 is saved.
        var twoStars = Play(2, "click GameManager.gameStart\n" + Up + "\nkey F\n" + Down + "\nwait 0.3\n" + Win + "\nshow");
        Assert.Contains("Coin: YOU GOT 320 COIN", twoStars);
        Assert.Contains("Star1, Star2, TimerCircle", twoStars);
        Assert.Equal(3, Saved("StarsForlevel_0"));
        PlayerPrefs.DeleteAll();
        var oneStar = Play(2, "click GameManager.gameStart\n" + Up + "\nkey F\n" + Down + "\nwait 26\n" + Win + "\nshow");
        Assert.Contains("Coin: YOU GOT 110 COIN", oneStar);
        Assert.Equal(1, Saved("StarsForlevel_0"));
    }

    [Fact]
    public void LastLevelOfAWorldOpensTheNextAndTheLastLevelGoesHome()
    {
        // Winning level 9 shows Congrats instead of Win, unlocks world 1 and moves to scene 1
        // after a second. Winning level 49 goes to scene 0.
        Save("Levelno", 9);
        var screen = Play(2, "click GameManager.gameStart\n" + Win + "\nshow");
        Assert.Contains("CongratsCanvas", screen);
        Assert.DoesNotContain("WinCanvas", screen);
        Assert.Equal(1, Saved("unlockedworld"));
        Then("wait 1");
        Assert.Equal(1, Engine.scene);
        Save("Levelno", 49);
        Play(2, "click GameManager.gameStart\n" + Win);
        Assert.Equal(0, Engine.scene);
    }

    [Fact]
    public void GunKeepsItsGapBetweenShotsAndReloads()
    {
        Save("isSoundon", 1);
        // The second F comes 0.2 s after the first, inside the 0.3 s gap, so only one bullet is
        // spent (5 → 4). The shots at 0.3 s and 0.7 s bring it to 2 and start the reload. The F at
        // 1.2 s is blocked, the one at 1.6 s fires (→ 1), and the one 0.1 s later falls inside the
        // gap again.
        Play(2, "click GameManager.gameStart\nkey F\nwait 0.2\nkey F");
        Assert.Equal("4", Find("Bullets").GetComponent<Text>().text);
        var reload = Then("wait 0.1\nkey F\nwait 0.4\nkey F");
        Assert.Contains("sound: ReloadSound\nanimation: Gun0 Reload", reload);
        Then("wait 1.2\nkey F");
        Assert.Equal("2", Find("Bullets").GetComponent<Text>().text);
        Then("wait 0.4\nkey F");
        Assert.Equal("1", Find("Bullets").GetComponent<Text>().text);
        Then("wait 0.1\nkey F");
        Assert.Equal("1", Find("Bullets").GetComponent<Text>().text);
    }

    [Fact]
    public void SavedLevelPastTheLastWipesTheSavesAndGoesHome()
    {
        // A saved level past the last one sends the game home and wipes every save, including the
        // coins.
        Save("Levelno", 50);
        Save("CoinBank", 100);
        Play(2, "click GameManager.gameStart");
        Assert.Equal(0, Engine.scene);
        Assert.Empty(PlayerPrefs.saved);
    }
}
