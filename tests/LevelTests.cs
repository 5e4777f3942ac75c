using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The stand-ins keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's level scene through the engine stand-in's frames.
public class LevelTests
{
    /// <summary>
    /// Bound by Bind from the current scene; a scene load removes these objects, so a test must
    /// rebind after one.
    /// </summary>
    GameAssets assets;
    GamePlay gamePlay;
    LevelUI levelUI;

    // A fresh level from these PlayerPrefs (KEY=VALUE), played that long.
    void Start(string prefs, float seconds = 3, GameAssets.VehicleType type = GameAssets.VehicleType.TwoWheeler)
    {
        // Prefs are static and outlive a test, so a key left by an earlier test would change this
        // level's setup.
        PlayerPrefs.DeleteAll();
        // A pause in an earlier test leaves timeScale at 0, which would freeze every frame of this
        // level.
        Time.timeScale = 1;
        foreach (string pref in prefs.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            PlayerPrefs.SetInt(pref.Split('=')[0], int.Parse(pref.Split('=')[1]));
        // Prefs are written before the scene opens, as the main menu would, so the level reads
        // them when it loads.
        LevelScene.Open();
        // Opening builds new objects, so the components are looked up only after it.
        Bind();
        // The vehicle type is chosen after binding and before any of these frames play.
        assets.currentVehicleType = type;
        LevelScene.Play(seconds);
    }

    void Bind()
    {
        assets = Find<GameAssets>();
        gamePlay = Find<GamePlay>();
        levelUI = Find<LevelUI>();
    }

    /// <summary>
    /// Returns the first component of that type, or null when the scene has none.
    /// </summary>
    static T Find<T>() where T : Component { return (T)Object.FindObjectOfType(typeof(T)); }
    /// <summary>
    /// Looks a label up by its object name; a missing label gives null, and the assertion on its
    /// text then throws.
    /// </summary>
    static UnityEngine.UI.Text Label(string name) { return LevelScene.texts.Find(t => t.gameObject.name == name); }
    GameObject Player { get { return assets.getPlayer(); } }

    [Fact]
    public void LoadingALevelPlacesItsAssetsAndShowsItsHeader()
    {
        // CurrentLevel=2 is shown as "LEVEL : 3" and loads LevelAssets3, and car=1 picks Vehicle1.
        Start("car=1 CurrentLevel=2 LevelUnlocked=2 GameMode=1 currentController=2 LevelBestTime2=40", 0.1f);
        Assert.Equal("Vehicle1(Clone)", Player.name);
        Assert.Equal(new Vector3(20, 0, 0), Player.transform.position);
        Assert.Equal("LevelAssets3(Clone)", assets.getLevelAsset().name);
        Assert.Equal(new Vector3(20, 0, 50), assets.getParkingAsset().transform.position);
        Assert.False(assets.getParkingAsset().activeSelf);
        Assert.Equal(63.435f, LevelScene.gameCamera.rotation.eulerAngles.y, 0.001f);
        Assert.Equal("LEVEL : 3", Label("LevelNumberField").text);
        Assert.Equal("BEST TIME : 40", Label("LevelBestTime").text);
        Assert.Equal("MODE : EASY", Label("LevelDifficltyMode").text);
        Assert.Equal(2, Player.GetComponent<BikeControl>().steeringMode);
        Assert.Equal(new[] { false, false, true }, Array.ConvertAll(LevelScene.controls, c => c.activeSelf));
        Assert.Equal(3, Find<PlayerFlow>().levelTarget);
        // After 0.2 s more the parking spot, hidden at 0.1 s, is shown and the engine sound is on.
        LevelScene.Play(0.2f);
        Assert.True(assets.getParkingAsset().activeSelf);
        Assert.True(Player.GetComponent<EVP.VehicleAudio>().enabled);
        Assert.Null(LevelScene.crowd[0].played);
        // The crowd has not played at 0.3 s; after 4 s more every fan has played Cheer or Ideal.
        LevelScene.Play(4);
        Assert.All(LevelScene.crowd, fan => Assert.Contains(fan.played, new[] { "Cheer", "Ideal" }));
    }

    [Fact]
    public void TheClockRunsDownAndEndsTheLevelAtZero()
    {
        // After the default 3 s the clock reads 58 or 59, depending on where the frame boundary
        // falls.
        Start("CurrentLevel=2 GameMode=3");
        Assert.Contains(Label("Clock").text, new[] { "TIME : 58", "TIME : 59" });
        // 59.5 s more runs the clock past zero, which shows TIME OVER and stops the game.
        LevelScene.Play(59.5f);
        Assert.Equal("TIME OVER", Label("Title").text);
        Assert.False(gamePlay.GameStart);
    }

    [Theory]
    [InlineData(0, "TIME : 0", LevelUI.TimeType.timeIncrease)]
    [InlineData(1, "TIME : 159", LevelUI.TimeType.timeDecrease)]
    [InlineData(2, "TIME : 109", LevelUI.TimeType.timeDecrease)]
    [InlineData(3, "TIME : 59", LevelUI.TimeType.timeDecrease)]
    public void TheLevelTimeDependsOnTheMode(int mode, string clock, LevelUI.TimeType type)
    {
        // After 2.5 s mode 0 counts up from zero, while modes 1 to 3 count down and read 159, 109
        // and 59, each 50 s apart.
        Start("CurrentLevel=2 GameMode=" + mode, 2.5f);
        Assert.Equal(clock, Label("Clock").text);
        Assert.Equal(type, levelUI.timeType);
    }

    [Theory]
    [InlineData("CurrentLevel=2 LevelUnlocked=2 Coin=10", "SUCCESS", 3, 510, 3)]
    [InlineData("CurrentLevel=2 LevelUnlocked=5 LevelBestTime2=2", "SUCCESS", 5, 100, 2)]
    [InlineData("CurrentLevel=19 LevelUnlocked=19", "GAME COMPLETED", 19, 5000, 3)]
    public void CompletingALevelPaysUnlocksAndKeepsTheBestTime(string prefs, string title, int unlocked, int coins, int best)
    {
        // With 5.5 s played and no earlier best, the best time is 3, as the first and third rows
        // expect.
        Start(prefs, 5.5f);
        gamePlay.LevelComplete();
        Assert.Equal(title, Label("Title").text);
        Assert.Equal(unlocked, PlayerPrefs.GetInt("LevelUnlocked"));
        Assert.Equal(coins, PlayerPrefs.GetInt("Coin"));
        Assert.Equal(best, PlayerPrefs.GetInt("LevelBestTime" + PlayerPrefs.GetInt("CurrentLevel")));
        // The BestTime label is shown and filled only when this run set a new best; in the second
        // row the stored best of 2 is kept and the label stays hidden.
        Assert.Equal(best == 3, Label("BestTime").gameObject.activeSelf);
        Assert.Equal(best == 3 ? "BEST TIME : 3" : null, Label("BestTime").text);
    }

    [Fact]
    public void ACrashShowsYouCrashedAndClosingShowsGameOver()
    {
        Start("");
        gamePlay.ShowTheEnd();
        Assert.Equal("YOU CRASHED", Label("Title").text);
        Assert.Equal("TheEnd", LevelScene.panel.last);
        levelUI._Close();
        Assert.Equal("GAME OVER", Label("Title").text);
        Assert.Equal("Game_Over=True", LevelScene.panel.last);
    }

    [Fact]
    public void AnEndingWhileNoGameRunsIsIgnored()
    {
        Start("CurrentLevel=2 LevelUnlocked=2");
        // Failing ends the game, so the later completion and time-out must change neither the
        // title, the unlocked level nor the coins.
        gamePlay.LevelFailed();
        Assert.Equal("GAME OVER", Label("Title").text);
        gamePlay.LevelComplete();
        gamePlay.TimeOver();
        Assert.Equal("GAME OVER", Label("Title").text);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelUnlocked"));
        Assert.Equal(0, PlayerPrefs.GetInt("Coin"));
    }

    [Theory]
    [InlineData(false, 20, 0, 20)]
    [InlineData(true, 5, 100, 45)]
    public void ContinuingAfterAnAdStopsTheVehicleAtTheStartOrCheckpoint(bool checkPoint, float x, float z, float angle)
    {
        Start("CurrentLevel=2");
        levelUI.checkPointClear = checkPoint;
        // The vehicle is moved, pushed and flagged first, so the asserts show that continuing
        // overwrites each of these.
        Player.transform.position = new Vector3(1, 2, 3);
        Player.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 9);
        Player.GetComponent<CarGameplay>().showCrashPanel = true;
        // Without a checkpoint the vehicle returns to (20,0,0) facing 20 degrees; with one it goes
        // to (5,0,100) facing 45.
        gamePlay.ShowTheEnd();
        gamePlay.ContinueAfterAd();
        Assert.Equal(new Vector3(x, 0, z), Player.transform.position);
        Assert.Equal(Quaternion.Euler(0, angle, 0), Player.transform.rotation);
        Assert.Equal(Vector3.zero, Player.GetComponent<Rigidbody>().velocity);
        Assert.False(Player.GetComponent<CarGameplay>().showCrashPanel);
        Assert.True(gamePlay.GameStart);
    }

    [Fact]
    public void PPausesTheLevelAndResumeLetsItRun()
    {
        Start("GameMode=1");
        LevelScene.Press(KeyCode.P);
        // The clock is read right after the pause, so an unchanged text 2 s later shows that time
        // stood still.
        string clock = Label("Clock").text;
        LevelScene.Play(2);
        Assert.Equal("PAUSE", Label("Title").text);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(clock, Label("Clock").text);
        levelUI._resume();
        LevelScene.Play(2);
        Assert.Equal(1, Time.timeScale);
        Assert.NotEqual(clock, Label("Clock").text);
    }

    [Fact]
    public void USwitchesToTheNextControllerAndSavesIt()
    {
        Start("currentController=2");
        // Three controls and a saved controller of 2, so U wraps to 0 and the first control
        // becomes the active one.
        LevelScene.Press(KeyCode.U);
        Assert.Equal(0, PlayerPrefs.GetInt("currentController"));
        Assert.Equal(0, Player.GetComponent<BikeControl>().steeringMode);
        Assert.Equal(new[] { true, false, false }, Array.ConvertAll(LevelScene.controls, c => c.activeSelf));
    }

    [Fact]
    public void TheCarSteersAndPausesThroughItsPhysicsAsset()
    {
        Start("", 3, GameAssets.VehicleType.FourWheeler);
        LevelScene.Press(KeyCode.P);
        Assert.Equal(0, Time.timeScale);
        levelUI._resume();
        // No controller pref is set, so U moves the car's steering from 0 to 1.
        LevelScene.Press(KeyCode.U);
        Assert.Equal(1, Player.GetComponent<EVP.VehicleStandardInput>().steeringMode);
        gamePlay.LevelFailed();
        Assert.True(Player.GetComponent<EVP.RigidbodyPause>().pause);
        // Resuming after a failure lifts the rigidbody pause the failure set.
        levelUI._resume();
        Assert.False(Player.GetComponent<EVP.RigidbodyPause>().pause);
    }

    [Fact]
    public void TheCyclePausesThroughControlHubAndResetsItsMobileControls()
    {
        Start("", 3, GameAssets.VehicleType.cycle);
        Find<controlHub>().levelFailed = true;
        LevelScene.Press(KeyCode.P);
        Assert.False(Find<controlHub>().levelFailed);
        Assert.Equal(0, Time.timeScale);
        // Standard output is captured so that the reset's log line can be checked.
        TextWriter output = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            gamePlay.ContinueAfterAd();
        }
        finally
        {
            // Restored in finally, so later tests write to the real console even if the call
            // throws.
            Console.SetOut(output);
        }
        Assert.Contains("mobileControls", log.ToString());
    }

    [Fact]
    public void NextLoadsTheFollowingLevelAndMenuTheMainMenu()
    {
        Start("CurrentLevel=2");
        levelUI._next();
        Assert.Equal(3, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal("Fade", LevelScene.panel.last);
        // At 0.4 s the old scene still shows level 3; 0.2 s later the next level has loaded and
        // shows 4.
        LevelScene.Play(0.4f);
        Assert.Equal("LEVEL : 3", Label("LevelNumberField").text);
        LevelScene.Play(0.2f);
        // The load removed the old objects, so _menu must be called on the new LevelUI.
        Bind();
        Assert.Equal("LEVEL : 4", Label("LevelNumberField").text);
        levelUI._menu();
        LevelScene.Play(0.6f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheBikeHudShowsSpeedGearTachometerAndPowerShift()
    {
        Start("");
        BikeControl bike = Player.GetComponent<BikeControl>();
        bike.bikeSetting.automaticGear = true;
        bike.currentGear = 3;
        // 42.7 is shown as "42"; 3000 RPM turns the needle to 25 degrees and a power shift of 50
        // scales the bar to 0.5.
        bike.speed = 42.7f;
        bike.motorRPM = 3000;
        bike.powerShift = 50;
        // One frame is enough for the HUD to read the values set above.
        LevelScene.Play(LevelScene.FrameLength);
        Assert.Equal("42", Label("Speed").text);
        Assert.Equal("3", Label("Gear").text);
        Assert.Equal(Color.green, Label("Gear").color);
        Assert.Equal(Quaternion.Euler(0, 0, 25), levelUI.BikeUI.tachometerNeedle.rectTransform.rotation);
        Assert.Equal(0.5f, levelUI.BikeUI.barShiftGUI.rectTransform.localScale.x);
    }

    [Theory]
    [InlineData(true, false, 0, 42, "R", "red")]
    [InlineData(true, false, 3, 0.5f, "N", "white")]
    [InlineData(false, true, 3, 42, "N", "white")]
    [InlineData(false, false, 0, 42, "R", "red")]
    [InlineData(false, false, 2, 42, "2", "green")]
    public void TheGearShownFollowsTheGearbox(bool automatic, bool neutral, int gear, float speed, string shown, string color)
    {
        Start("");
        BikeControl bike = Player.GetComponent<BikeControl>();
        bike.bikeSetting.automaticGear = automatic;
        bike.NeutralGear = neutral;
        bike.currentGear = gear;
        bike.speed = speed;
        LevelScene.Play(LevelScene.FrameLength);
        Assert.Equal(shown, Label("Gear").text);
        // The expected colour is found by its name among Color's static properties, such as
        // Color.red.
        Assert.Equal(typeof(Color).GetProperty(color).GetValue(null), Label("Gear").color);
    }
}
