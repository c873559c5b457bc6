/*
 * Drives the gameplay scene end to end. Each test loads a fresh save and scene through Play.Load
 * and advances it with scripted wait, enter, exit, hit, press and finish commands. It then reads
 * scene objects, saved data, Time.timeScale and how many times a line was logged. Outcomes are
 * observed by adding counters to the static _EventManager delegates or by invoking those delegates
 * directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

public class GameplayTests
{
    /// <summary>
    /// Reads the seconds of a mm:ss timer by skipping its first three characters, so "00:28" gives
    /// 28.
    /// </summary>
    static int Seconds(string timer) => int.Parse(timer.Substring(3));

    [Theory]
    [InlineData(2, 0)]
    [InlineData(7, 1)]
    [InlineData(12, 2)]
    public void LevelStartShowsTheChosenLevelItsLightAndTrackAndTheChosenCarAtItsSpawnPoint(int level, int group)
    {
        // Levels 2, 7 and 12 select light and track groups 0, 1 and 2. Only the chosen level,
        // group and car stay active, and car 2 with no stored speed tops out at 139.
        var s = Load(level, car: 2);
        Assert.Equal(new[] { level }, Active(s.Levels));
        Assert.Equal(new[] { group }, Active(s.Lights));
        Assert.Equal(new[] { group }, Active(s.Tracks));
        Assert.Equal(new[] { 2 }, Active(s.Cars));
        Assert.Equal(s.Spawns[level].transform.position, s.Car.transform.position);
        Assert.Equal(139, s.Car.GetComponent<RCC_CarControllerV3>().maxspeed);
    }

    [Fact]
    public void CountdownBeepsThreeTwoOneThenReleasesTheCarAndTheLevelsRival()
    {
        var s = Load();
        // "3" shows by 0.6 s along with the first view switch, and each 3-second wait moves on one
        // digit. After the third wait the text hides, three beeps and one go sound have been
        // logged, and the view has switched a second time.
        s.Run("wait 0.6");
        Assert.Equal(("3", 1), (s.Countdown.text, s.ViewSwitches));
        s.Run("wait 3");
        Assert.Equal("2", s.Countdown.text);
        s.Run("wait 3");
        Assert.Equal("1", s.Countdown.text);
        Assert.False(s.Car.GetComponent<RCC_CarControllerV3>().canControl);
        Assert.False(s.Rivals[0].canControl);
        s.Run("wait 3");
        Assert.False(s.Countdown.gameObject.activeSelf);
        Assert.Equal((3, 1, 2), (Said("plays ToonToon"), Said("plays GoZooom"), s.ViewSwitches));
        Assert.True(s.Car.GetComponent<RCC_CarControllerV3>().canControl);
        Assert.True(s.Rivals[0].canControl);
        Assert.False(s.Rivals[1].canControl); // its level was switched off before the rivals were gathered
        Assert.False(s.TimePanel.activeSelf); // only levels 1 and 3 are timed
    }

    [Fact]
    public void LevelTimerCountsDownTurnsRedAndFailsTheLevelOnceWhenItRunsOut()
    {
        // Level 3 is timed. After 10 s between 27 and 29 seconds remain, and the count drops by
        // one each second. The text is red by 20 s, and by 50 s it reads 00:00 with one failure
        // and the game paused. A later objective press and wait do not fail it again.
        var s = Load(level: 3);
        var fails = 0;
        _EventManager.OnLevelFailed += () => fails++;
        s.Run("wait 10");
        Assert.True(s.TimePanel.activeSelf);
        Assert.Equal(("Gameplay", Color.white), (s.LevelText.text, s.TimerText.color));
        var left = Seconds(s.TimerText.text);
        Assert.InRange(left, 27, 29);
        s.Run("wait 1");
        Assert.Equal(left - 1, Seconds(s.TimerText.text));
        s.Run("wait 9");
        Assert.Equal(Color.red, s.TimerText.color);
        s.Run("wait 30");
        Assert.Equal(("00:00", 1, 0f), (s.TimerText.text, fails, Time.timeScale));
        s.Run("press objective");
        s.Run("wait 3");
        Assert.Equal(1, fails);
    }

    [Fact]
    public void ParkingPaysEachEntryScoresEachExitAndPassesAtTheTarget()
    {
        // Level 0 needs three parks. The first entry pays 100 coins and the first exit scores 1.
        // After three rounds the 800 coins exceed the 300 paid on entry, and reaching the target
        // stops the car, disables the listener and shows the results.
        var s = Load();
        s.Run("wait 10");
        s.Run("enter Close");
        Assert.Equal(100, _DataManager.Instance.Coins);
        s.Run("exit Close");
        Assert.Equal(1, ReverseParkCheck.Score);
        for (var i = 0; i < 2; i++)
        {
            s.Run("enter Close");
            s.Run("exit Close");
        }
        Assert.Equal((3, 800), (ReverseParkCheck.Score, _DataManager.Instance.Coins));
        Assert.False(s.Car.GetComponent<RCC_CarControllerV3>().canControl);
        Assert.False(s.Listener.enabled);
        Assert.True(s.LevelComplete.activeSelf);
    }

    [Fact]
    public void PickupsShowTheNosButtonAndPayCoinsShownForTwoSeconds()
    {
        // The NOS pickup reveals the boost button and leaves the scene. The coin pickup adds 10
        // and shows its text, which is hidden again by 2.1 s.
        var s = Load();
        s.Run("wait 10");
        Assert.False(s.Nos.gameObject.activeSelf);
        s.Run("enter NOS");
        Assert.True(s.Nos.gameObject.activeSelf);
        Assert.Null(GameObject.FindGameObjectWithTag("NOS"));
        s.Run("enter Coins");
        var coinsText = s.Car.GetComponent<ReverseParkCheck>().CoinsText;
        Assert.Equal((10, true), (_DataManager.Instance.Coins, coinsText.activeSelf));
        Assert.Null(GameObject.FindGameObjectWithTag("Coins"));
        s.Run("wait 2.1");
        Assert.False(coinsText.activeSelf);
    }

    [Fact]
    public void CrashFailsAndPausesAndReviveResumesAndMovesTheGameOverPanelAway()
    {
        // A Body hit removes that object, shows the game-over panel and sets timeScale to 0, so
        // the panel stays put through a further second. Revive restores timeScale 1 and the
        // listener; the panel is moving at 0.2 s and away by 0.42 s.
        var s = Load();
        s.Run("wait 10");
        s.Run("hit Body");
        Assert.Null(GameObject.FindGameObjectWithTag("Body"));
        Assert.Equal(("on", 0f, false), (s.GameOverPlace, Time.timeScale, s.Listener.enabled));
        s.Run("wait 1");
        Assert.Equal("on", s.GameOverPlace);
        s.Run("press revive");
        Assert.Equal((1f, true), (Time.timeScale, s.Listener.enabled));
        s.Run("wait 0.2");
        Assert.Equal("moving", s.GameOverPlace);
        s.Run("wait 0.22");
        Assert.Equal("away", s.GameOverPlace);
    }

    [Fact]
    public void CarSoundStartsAfterThreeSecondsAndRotationFreezesAfterSix()
    {
        var s = Load();
        // Sound starts between 2.9 and 3.1 s, and rotation freezes between 5.9 and 6.1 s. The
        // expected rotation has its y component cleared while w stays 0.8.
        s.Car.transform.rotation = new Quaternion(0, 0.6f, 0, 0.8f);
        s.Run("wait 2.9");
        Assert.False(s.Car.GetComponent<audios>().enabled);
        s.Run("wait 0.2");
        Assert.Equal((true, 1), (s.Car.GetComponent<audios>().enabled, Said("Car 3 plays Engine")));
        s.Run("wait 2.8");
        Assert.Equal(RigidbodyConstraints.None, s.Car.GetComponent<Rigidbody>().constraints);
        s.Run("wait 0.2");
        Assert.Equal(RigidbodyConstraints.FreezeRotation, s.Car.GetComponent<Rigidbody>().constraints);
        Assert.Equal(new Quaternion(0, 0, 0, 0.8f), s.Car.transform.rotation);
    }

    [Theory]
    [InlineData(2, 3, 1, 0)]
    [InlineData(3, 4, 0, 1)]
    public void LapRacePassesAtThirdPlaceOrBetterAndFailsBehind(int rivalsAhead, int place, int passes, int fails)
    {
        // Rivals cross before the player, so the player's place is the number of rivals ahead plus
        // one. Two ahead gives third place and a pass; three ahead gives fourth place and a
        // failure.
        var s = Load(mode: 1);
        int passed = 0, failed = 0;
        _EventManager.OnLevelPassed += () => passed++;
        _EventManager.OnLevelFailed += () => failed++;
        for (var i = 0; i < rivalsAhead; i++) s.Run("finish AI");
        s.Run("finish Play");
        Assert.Equal((place, 1, passes, fails), (s.FinishLine.MyPosition, s.FinishLine.CurrentLap, passed, failed));
    }

    [Fact]
    public void ALapThatIsNotTheLastClearsThePlacesAndTheNextLapCounts()
    {
        var s = Load(mode: 1);
        // With two laps, the first player crossing completes lap 1, resets Positions and
        // MyPosition to 0 and raises no outcome.
        s.FinishLine.TotalLaps = 2;
        var outcomes = 0;
        _EventManager.OnLevelPassed += () => outcomes++;
        _EventManager.OnLevelFailed += () => outcomes++;
        s.Run("finish AI");
        s.Run("finish Play");
        Assert.Equal((1, 0, 0, 0), (s.FinishLine.CurrentLap, s.FinishLine.Positions, s.FinishLine.MyPosition, outcomes));
        // The player's next exit counts the last lap.
        s.Run("finish Play");
        Assert.Equal((2, 1, 1), (s.FinishLine.CurrentLap, s.FinishLine.MyPosition, outcomes));
    }

    [Fact]
    public void CheckpointRecordsTheCarsOfCollidersUnderColliders()
    {
        var s = Load(mode: 1);
        // A Wheel collider under a Body object is sent through the finish trigger between the two
        // crossings. The four slots still hold only the rival and the player car, in crossing
        // order, and Counter is 2.
        s.Run("finish AI");
        var wheel = new GameObject("Wheel");
        wheel.transform.SetParent(new GameObject("Body").transform);
        s.FinishLine.gameObject.SendMessage("OnTriggerExit", wheel.AddComponent<Collider>());
        s.Run("finish Play");
        Assert.Equal(new[] { "Rival", "Car 3", null, null }, s.Checkpoint.CarPositions);
        Assert.Equal(2, s.Checkpoint.Counter);
    }

    [Fact]
    public void HudButtonsSteerBoostGasDamageAndResume()
    {
        // Each damage press adds 0.2, so four presses give 0.8 and six stop at 1 rather than 1.2.
        // The objective press restores a zero timeScale and sets loadNo to 1.
        var s = Load();
        s.Run("press tilt");
        Assert.True(RCC_Settings.instance.useAccelerometerForSteering);
        s.Run("press arrows");
        Assert.False(RCC_Settings.instance.useAccelerometerForSteering);
        s.Run("press nos");
        Assert.Equal((true, 1), (s.Blur.enabled, s.NosFired));
        s.Run("press nosoff");
        Assert.False(s.Blur.enabled);
        s.Run("press gas");
        Assert.True(s.Gas.GetComponent<RCC_UIController>().pressing);
        s.Run("press gasoff");
        Assert.False(s.Gas.GetComponent<RCC_UIController>().pressing);
        for (var i = 0; i < 4; i++) s.Run("press damage");
        Assert.Equal(0.8f, s.Damage.fillAmount, 4);
        s.Run("press damage");
        s.Run("press damage");
        Assert.Equal(1f, s.Damage.fillAmount);
        Time.timeScale = 0;
        s.Run("press objective");
        Assert.Equal((1f, 1), (Time.timeScale, _DataManager.Instance.loadNo));
    }

    [Fact]
    public void LevelPassedShowsTheResultsAndUnlocksTheNextLevelAndFailedPauses()
    {
        // Passing level 4 unlocks level 5, but a stored unlock of 9 is left in place. A failure
        // then pauses the game and shows the game-over panel.
        var s = Load(level: 4);
        _EventManager.OnLevelPassed();
        Assert.Equal((true, 5), (s.LevelComplete.activeSelf, _DataManager.Instance.LevelsUnlocked));
        _DataManager.Instance.LevelsUnlocked = 9;
        _EventManager.OnLevelPassed();
        Assert.Equal(9, _DataManager.Instance.LevelsUnlocked);
        _EventManager.OnLevelFailed();
        Assert.Equal(("on", 0f), (s.GameOverPlace, Time.timeScale));
    }

    [Fact]
    public void ResultsCountUpToTheirTargetsAndThePanelFadesIn()
    {
        // The fade is about half done at 0.5 s. By 24 s the results have counted up to 500, 300,
        // 200 and 150, and the last field shows their sum, 1150.
        var s = Load();
        _EventManager.OnLevelPassed();
        s.Run("wait 0.5");
        Assert.InRange(s.CompleteFade.alpha, 0.4f, 0.6f);
        s.Run("wait 23.5");
        Assert.Equal(new[] { "500", "300", "200", "150", "1150" }, System.Array.ConvertAll(s.Results, r => r.text));
        Assert.Equal(1f, s.CompleteFade.alpha);
        Assert.Null(s.LevelComplete.GetComponent<TransitionAlpha>()); // oneTime: gone after its run
    }

    [Fact]
    public void ShowcaseCarTurnsRotationSpeedDegreesASecond()
    {
        var s = Load();
        _EventManager.OnLevelPassed();
        s.Run("wait 1.8");
        Assert.Equal(90f, s.ShowcaseAngle, 1);
    }

    [Theory]
    [InlineData(0, 0, 120, 120)]
    [InlineData(1, 0, 131, 120)]
    [InlineData(2, 0, 139, 120)]
    [InlineData(3, 140, 153, 140)]
    [InlineData(3, 170, 170, 170)]
    [InlineData(4, 0, 164, 120)]
    [InlineData(5, 0, 177, 120)]
    [InlineData(6, 0, 180, 120)]
    [InlineData(7, 0, 189, 120)]
    public void EachCarHasAMinimumTopSpeedAndTheStoredSpeedIsRaisedTo120(int car, int stored, float topSpeed, int storedAfter)
    {
        // Top speed is the larger of the car's own minimum and the stored speed, and a stored
        // speed below 120 is raised to 120. Car 3 with 140 stored runs at its 153 and keeps 140;
        // with 170 stored it runs at 170.
        var s = Load(car: car, storedSpeed: stored);
        Assert.Equal((topSpeed, storedAfter), (s.Car.GetComponent<RCC_CarControllerV3>().maxspeed, _DataManager.Instance.Total_Speed));
    }

    [Theory]
    [InlineData(0, 3)]
    [InlineData(1, 5)]
    [InlineData(2, 7)]
    [InlineData(3, 9)]
    [InlineData(4, 11)]
    [InlineData(5, 13)]
    [InlineData(6, 15)]
    [InlineData(7, 17)]
    [InlineData(8, 19)]
    [InlineData(9, 25)]
    [InlineData(10, 0)]
    public void EachParkingLevelHasItsTarget(int level, int target)
    {
        // Levels 0 to 8 have a target of 2 × level + 3 (level 4 gives 11), level 9 needs 25 and
        // level 10 has a target of 0.
        Load(level);
        Assert.Equal(target, ReverseParkCheck.TargetScore);
    }
}
