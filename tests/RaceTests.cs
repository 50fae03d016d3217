/*
 * Plays races through the Play helper and checks the bike physics, the rival AI and the scoring.
 * Some tests enter from the menu with ToRace. Others load the race scene directly and choose a
 * level, which starts the rivals without the player. Several tests force Rank_Manager's rank and
 * time and then call ShowGameOverScreen directly, which tests the reward, star and save rules
 * without riding a whole race. Tests set input axes on the engine and wait in seconds of game
 * time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class RaceTests
{
    /// <summary>
    /// Returns every scene object that carries AI_Movement, in object-list order, so Rivals()[1]
    /// and Rivals()[2] name fixed rivals.
    /// </summary>
    static AI_Movement[] Rivals()
    {
        return Engine.objects.Select(g => g.GetComponent<AI_Movement>()).Where(a => a != null).ToArray();
    }

    /// <summary>
    /// The player's bike is found through the one object that carries playerPosition.
    /// </summary>
    static BikeControl Player()
    {
        return Play.Get<playerPosition>().GetComponent<BikeControl>();
    }

    [Fact]
    public void SetupRacesTheChosenBikeRiderTrackAndControlsAfterTheCountdown()
    {
        Play.Start();
        // The key is set after the menu has loaded but before the race sets up, so the race reads
        // tilt from it.
        PlayerPrefs.SetInt("Last_CTRL", 1);
        Play.Click("Main_Menu_Manger.Play");
        // One step in the garage selects the second bike, and the two steps on character selection
        // select the third skin, Skin_2.
        Play.Click("Garage_Manager.DisplayNextBike");
        Play.Click("Garage_Manager.GoNextToCharacterSelection");
        Play.Click("Garage_Manager.DisplayNextBike");
        Play.Click("Garage_Manager.DisplayNextBike");
        Play.Click("Garage_Manager.GoNextToCharacterSelection");
        Play.Click("Level_Manager.ApplyLevel", 0);
        // 0.1 seconds into the countdown the text must still read 3.
        Play.Wait(0.1f);

        Assert.Equal("3", Play.Text("countDownText"));
        Assert.StartsWith("Sprint Race", Play.Text("typeOfRaceText"));
        Assert.Equal("Harley", Player().name);
        Assert.False(Play.Shown("Scout") || Play.Shown("Duke"));
        Assert.Equal("Skin_2", Player().transform.Find("Rider").Find("polySurface14").GetComponent<Renderer>().material.name);
        // Only the obstacle group of level 0 is active.
        Assert.True(Play.Shown("Obstacles_0") && !Play.Shown("Obstacles_1"));
        Assert.All(Rivals(), r => Assert.False(r.startRacing));
        Assert.False(Play.Shown("noTiltControls"));
        Assert.True(Play.Get<Starting_Effect>().enabled);
        Assert.False(Player().activeControl);

        // 3.2 seconds in total ends the countdown at GO. Control, tilt and the rivals start
        // together.
        Play.Wait(3.1f);
        Assert.Equal("GO!", Play.Text("countDownText"));
        Assert.True(Player().activeControl && Player().tiltControls);
        Assert.All(Rivals(), r => Assert.True(r.startRacing));
        Assert.Equal(Player().transform, Play.Get<BikeCamera>().target);
        Assert.True(Play.Shown("bikeUI"));
        Play.Wait(0.5f);
        // Half a second after GO, bikeUI is the only active child of Canvas, so the countdown and
        // race-type texts have been hidden.
        Assert.Equal(new[] { "bikeUI" }, Play.Obj("Canvas").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
    }

    [Fact]
    public void ThrottleBrakeAndSteeringRideTheBikeAndAnObstacleIsACrash()
    {
        Play.ToRace(0);
        BikeControl bike = Player();
        Engine.SetAxis("Vertical", 1f);
        // Six seconds at full throttle is enough to reach the forward speed cap and pass z 100,
        // and the camera follows within 8 units.
        Play.Wait(6f);
        Assert.Equal(bike.bikeSetting.LimitForwardSpeed, bike.speed);
        Assert.True(bike.transform.position.z > 100f);
        Assert.True(Vector3.Distance(Play.Get<BikeCamera>().transform.position, bike.transform.position) < 8f);

        Engine.SetAxis("Vertical", -1f);
        Play.Wait(1f);
        // With precision 0, both values are rounded to whole numbers before they are compared.
        Assert.Equal(60f, bike.speed, 0);
        Engine.SetAxis("Vertical", 0f);
        Engine.SetAxis("Horizontal", 1f);
        Play.Wait(1f);
        // Coasting while steering for one second takes the speed from 60 to 52.5 and turns the
        // bike 45 degrees.
        Assert.Equal(52.5f, bike.speed, 0);
        Assert.Equal(45f, bike.transform.eulerAngles.y, 0);
        Assert.False(bike.crashedOnce);

        Engine.SetAxis("Horizontal", 0f);
        // The bike is placed 10 units in front of the barrier and faces +z, so full throttle
        // drives it straight into the barrier.
        bike.transform.position = Play.Obj("Barrier_0").transform.position - new Vector3(0, 0, 10);
        bike.transform.eulerAngles = Vector3.zero;
        Engine.SetAxis("Vertical", 1f);
        Play.Wait(1f);
        Assert.True(bike.crashedOnce);
        // Both bike names are accepted in the crash log.
        Assert.True(Play.Logged("Harley crashed into Barrier_0") || Play.Logged("Scout crashed into Barrier_0"));
        // The bike stays more than 1 unit in front of the barrier instead of passing through it.
        Assert.True(bike.transform.position.z < Play.Obj("Barrier_0").transform.position.z - 1f);
    }

    [Fact]
    public void RivalsRideTheReverseTrackToTheEndAndAreResetPastTheObstacle()
    {
        Play.Start("Main_Game");
        // Level 2 runs the track in reverse, so all three rivals start at z 1500 and head toward
        // low z.
        Play.Click("Menu_Manager.ChooseLevel", 2);
        AI_Movement[] rivals = Rivals();
        Assert.Equal(3, rivals.Length);
        Assert.All(rivals, r => Assert.Equal(1500f, r.transform.position.z));

        // 100 seconds is long enough for the rivals to hit the level 2 barrier, be reset, and
        // still finish the track.
        Play.Wait(100f);

        Assert.True(Play.Logged("Rival_1 crashed into Barrier_2"));
        Assert.True(Play.Logged("We resetted AI coz it was stuck at a point too long!"));
        // The index bump keeps a reset rival from being placed again and again at the same node.
        Assert.True(Play.Logged("Had to increase the current index coz AI was getting spawned again and again at the same point"));
        Assert.All(rivals, r => Assert.True(r.completedRace));
        // Every rival finishes below z 150, at the low end of the reversed track.
        Assert.All(rivals, r => Assert.True(r.transform.position.z < 150f));
        Assert.False(Play.Logged("Error"));
    }

    [Fact]
    public void RivalsBoostAndBrakeOnlyAtTheNodesForTheirDirection()
    {
        foreach (int level in new[] { 0, 2 })
        {
            Play.Start("Main_Game");
            Play.Click("Menu_Manager.ChooseLevel", level);
            foreach (AI_Movement r in Rivals())
                r.enablePositionLogging = true;
            Play.Wait(100f);
            // Boosts happen only in the forward direction, three on level 0 and none on level 2.
            // Both directions brake three times.
            Assert.Equal(level == 0 ? 3 : 0, Engine.log.Count(l => l == "Speed Boosted!"));
            Assert.Equal(3, Engine.log.Count(l => l == "Break applied for 0.5s"));
            // The last node reached differs with direction: Node_9 forward and Node_1 in reverse.
            Assert.True(Play.Logged(level == 0 ? "Reached point Node_9" : "Reached point Node_1"));
        }
    }

    [Fact]
    public void ARivalBrakesForASharpCurveToTheLeft()
    {
        Play.Start("Main_Game");
        Play.Click("Menu_Manager.ChooseLevel", 0);
        Play.Wait(10f);
        BikeControl rival = Rivals()[2].GetComponent<BikeControl>();
        // Moving the rival 150 units along x puts its next node sharply to its left.
        rival.transform.position += new Vector3(150, 0, 0);
        // The rival is set to 80% of its cap, fast enough that the curve makes it brake.
        rival.speed = 0.8f * rival.bikeSetting.LimitForwardSpeed;
        // Two frames let the AI recompute its steering and throttle from the new position.
        Engine.Frame();
        Engine.Frame();
        Assert.True(rival.steer < -0.6f);
        // An accel of -1 means full brake while the rival steers hard left.
        Assert.Equal(-1f, rival.accel);
    }

    [Theory]
    [InlineData(0, 0f)]
    [InlineData(2, 1500f)]
    public void ARivalIsResetWhenFallenOnTheNodeBeforeItsTarget(int level, float startZ)
    {
        Play.Start("Main_Game");
        Play.Click("Menu_Manager.ChooseLevel", level);
        Play.Wait(5f);
        AI_Movement rival = Rivals()[1];
        // Dropping the rival 20 units counts as a fall.
        rival.transform.position += new Vector3(0, -20, 0);
        Engine.Frame();
        Assert.True(Play.Logged("We resetted AI"));
        Assert.False(Play.Logged("Error"));
        Assert.True(rival.gameObject.activeSelf);
        // The rival is put back on the start point of its direction: z 0 forward on level 0, and z
        // 1500 in reverse on level 2.
        Assert.Equal(new Vector3(0, 1, startZ), rival.transform.position);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ASprintWinIsScoredSavedAndPaid(bool fromTheMenu)
    {
        // The win is checked both after entering from the menu and after loading the race scene
        // directly.
        if (fromTheMenu)
        {
            Play.ToRace(0);
        }
        else
        {
            Play.Start("Main_Game");
            Play.Click("Menu_Manager.ChooseLevel", 0);
            Play.Wait(3.2f);
        }
        int money = Play.Pref("PL_Money");
        Engine.SetAxis("Vertical", 1f);
        // 55 seconds at full throttle from GO is enough to finish first.
        Play.Wait(55f);

        Assert.True(Play.Shown("gameOverScreen") && Play.Shown("raceScreen1") && !Play.Shown("cpScreen1"));
        Assert.Equal("1", Play.Text("positionText"));
        Assert.Equal("st", Play.Text("positionExtensionText"));
        Assert.Equal("1. YOU", Play.Text("rank1Txt"));
        Assert.StartsWith("2. ", Play.Text("rank2Txt"));
        Assert.Equal("YOU WON!", Play.Text("victoryText"));
        // First place pays a 500 level reward, and the total adds bonuses on top. The saved money
        // grows by exactly that total.
        Assert.Equal("500", Play.Text("levelRewardText"));
        int total = int.Parse(Play.Text("totalText"));
        Assert.True(total > 500);
        Assert.Equal(money + total, Play.Pref("PL_Money"));
        Assert.Equal(3, Play.Pref("LV0_Stars"));
        // The saved race time is between 40 and 45 seconds.
        Assert.InRange(PlayerPrefs.GetFloat("LV0_BT"), 40f, 45f);
        Assert.Equal(1, Play.Pref("LV1_UL") & Play.Pref("PL_GSG") & Play.Pref("PL_SC"));
        // The game slows to about 0.1 time scale behind the results screen.
        Assert.Equal(0.1f, Time.timeScale, 1);

        Play.Click("Menu_Manager.PlayNextRace");
        Play.Wait(0.1f);
        // The level selection screen appears only when the race scene was loaded directly. A race
        // entered from the menu does not show it.
        Assert.Equal(!fromTheMenu, Play.Shown("levelSelectionScreen"));
    }

    [Theory]
    [InlineData(1, "st", "500", 3, 62.5f, "01 : 02 : 50")]
    [InlineData(2, "nd", "300", 2, 62.5f, "01 : 02 : 50")]
    [InlineData(3, "rd", "150", 2, 62.5f, "01 : 02 : 50")]
    [InlineData(4, "th", "x", 2, 20.5f, "00 : 20 : 50")]
    public void EachRankPaysItsRewardWithACappedBonusAndRaisesStarsOnly(int rank, string extension, string reward, int stars, float time, string shown)
    {
        Play.New();
        PlayerPrefs.SetInt("LV0_Stars", 2);
        // Both keys are preset to 2 before the load.
        PlayerPrefs.SetInt("PL_FIRST", 2);
        PlayerPrefs.SetInt("PL_NO_CRASH", 2);
        Play.Load();
        Play.Click("Level_Manager.ApplyLevel", 0);
        Play.Wait(3.2f);
        Rank_Manager rm = Play.Get<Rank_Manager>();
        // The clock is switched with StartTimer(false) before the rank and time are forced.
        // ShowGameOverScreen then scores these forced values rather than a finished race.
        rm.StartTimer(false);
        rm.lastPlayerRank = rank;
        rm.passedTime = time;
        // A 100-second bonus time is set so that the bonus text shown equals the level reward.
        Player().GetComponent<Player_Bonuses>().totalmsTime = 100f;
        Play.Get<Menu_Manager>().ShowGameOverScreen();

        Assert.Equal(extension, Play.Text("positionExtensionText"));
        Assert.Equal(rank + ". YOU", Play.Text("rank" + rank + "Txt"));
        Assert.Equal(shown, Play.Text("timing" + rank + "Txt"));
        string[] times = Enumerable.Range(1, 4).Select(i => Play.Text("timing" + i + "Txt")).ToArray();
        // Every timing text ends in a 0 digit. Because the format is fixed, ordering the texts as
        // strings orders them by time.
        Assert.All(times, t => Assert.Matches(@"^\d\d : \d\d : \d0$", t));
        Assert.Equal(times.OrderBy(t => t), times);
        Assert.Equal(reward, Play.Text("levelRewardText"));
        Assert.Equal(reward, Play.Text("bonusRewardText"));
        // Only first place gives 3 stars. The saved 2 stars are never lowered, so places 2 to 4
        // keep 2.
        Assert.Equal(stars, Play.Pref("LV0_Stars"));
        Assert.Equal(rank < 4 ? 1 : 0, Play.Pref("LV1_UL"));
        Assert.Equal(rank < 4 ? 1 : 0, Play.Pref("PL_RC"));
        Assert.Equal(rank == 1 ? 1 : 0, Play.Pref("PL_ER"));
        Assert.Equal(rank < 4 ? "YOU WON!" : "YOU LOST!", Play.Text("victoryText"));
        Assert.Equal(rank == 4, Play.Shown("RetryBTN"));
        // The money is 200 starting coins plus the level reward and an equal bonus. For example,
        // second place gives 200 + 2 × 300 = 800, and fourth place pays nothing.
        Assert.Equal(200 + (rank < 4 ? 2 * int.Parse(reward) : 0), Play.Pref("PL_Money"));
    }

    [Theory]
    [InlineData(1, 9, "600")]
    [InlineData(3, 10, "800")]
    public void ACheckpointRaceAtFullThrottleFromGoWinsThreeStars(int level, int checkpoints, string reward)
    {
        Play.ToRace(level);
        Rank_Manager rm = Play.Get<Rank_Manager>();
        // Checkpoint races count down, and at GO about 12 seconds are left.
        Assert.InRange(rm.passedTime, 11.8f, 12f);
        Engine.SetAxis("Vertical", 1f);
        Play.Wait(12f);
        // After 12 seconds of riding the clock is still between 9 and 17, because each of the two
        // checkpoints passed adds time.
        Assert.InRange(rm.passedTime, 9f, 17f);
        Assert.Equal(2, Play.Get<Menu_Manager>().checkPointsPassed);
        Play.Wait(45f);

        Assert.True(Play.Shown("cpScreen1") && !Play.Shown("raceScreen1"));
        // Level 1 has 9 checkpoints and level 3 has 10, and every one must be passed.
        Assert.Equal(checkpoints, Play.Get<Menu_Manager>().checkPointsPassed);
        Assert.Equal("Yes! You rode through all the checkpoints!", Play.Text("cpRemarkText"));
        // The extra-time text is the whole seconds left followed by "sec".
        Assert.Equal(((int)rm.passedTime) + "sec", Play.Text("cpExtraTimeText"));
        Assert.Equal(3, Play.Pref("LV" + level + "_Stars"));
        Assert.Equal(reward, Play.Text("levelRewardText"));
        Assert.Equal(1, Play.Pref("LV" + (level + 1) + "_UL"));
    }

    [Theory]
    [InlineData(5f, 1, "250")]
    [InlineData(16f, 3, "600")]
    public void CheckpointStarsFollowTheStarTimesAndOnlyRaiseTheSavedStarsAndTime(float timeLeft, int stars, string reward)
    {
        Play.ToRace(1);
        // Saved stars and time are seeded after the race setup, so scoring compares against 2
        // stars and 10 seconds.
        PlayerPrefs.SetInt("LV1_Stars", 2);
        PlayerPrefs.SetFloat("LV1_BT", 10f);
        Rank_Manager rm = Play.Get<Rank_Manager>();
        rm.StartTimer(false);
        // With 5 seconds left the race scores 1 star and pays 250. With 16 seconds left it scores
        // 3 stars and pays 600.
        rm.passedTime = timeLeft;
        Play.Get<Menu_Manager>().ShowGameOverScreen();
        Assert.Equal(System.Math.Max(2, stars), Play.Pref("LV1_Stars"));
        // A larger time left is the better result. Saved stars and time are only raised, so 5
        // seconds keeps 2 stars and 10 seconds, while 16 seconds raises both.
        Assert.Equal(System.Math.Max(10f, timeLeft), PlayerPrefs.GetFloat("LV1_BT"));
        Assert.Equal(reward, Play.Text("levelRewardText"));
        Assert.Equal("starComplete", Play.Obj("star" + stars).GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void WhenTheClockRunsOutTheRescueScreenResumesOrEndsTheRace()
    {
        Play.ToRace(1);
        // Without throttle the 12 seconds run out, and the rescue screen stops time and takes away
        // control.
        Play.Wait(12f);
        Assert.True(Play.Shown("RewardedSaveScreen"));
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Player().activeControl);

        Play.Click("Menu_Manager.ResumeGameRewarded");
        Assert.False(Play.Shown("RewardedSaveScreen"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Player().activeControl);
        Assert.Equal(0f, Player().speed);
        // Resuming puts back about 12 seconds and leaves the bike standing, so the race can still
        // be won.
        Assert.InRange(Play.Get<Rank_Manager>().passedTime, 11.9f, 12f);
        Engine.SetAxis("Vertical", 1f);
        Play.Wait(55f);
        Assert.Equal("Yes! You rode through all the checkpoints!", Play.Text("cpRemarkText"));

        Play.ToRace(1);
        PlayerPrefs.SetFloat("LV1_BT", 5f);
        Play.Wait(12f);
        // Ending instead scores a loss. Stars stay at 0 and the saved time of 5 seconds is not
        // lowered.
        Play.Click("Menu_Manager.EndGameRewarded");
        Assert.True(Play.Shown("gameOverScreen"));
        Assert.Equal("You were unable to finish the race in time.", Play.Text("cpRemarkText"));
        Assert.Equal("YOU LOST!", Play.Text("victoryText"));
        Assert.Equal(0, Play.Pref("LV1_Stars"));
        Assert.Equal(5f, PlayerPrefs.GetFloat("LV1_BT"));
    }

    [Fact]
    public void TheSprintClockCountsUpAndALateStartFinishesWhereTheBikesAre()
    {
        Play.ToRace(0);
        Play.Wait(6f);
        Rank_Manager rm = Play.Get<Rank_Manager>();
        // The sprint clock counts up, so after 6 idle seconds it reads about 6, and the idle
        // player is last, at rank 4.
        Assert.InRange(rm.passedTime, 6f, 6.2f);
        Assert.Equal(4, rm.lastPlayerRank);

        Engine.SetAxis("Vertical", 1f);
        Play.Wait(55f);
        // After the late start, one rival is already home when the player finishes, so the player
        // places second.
        Assert.Equal(1, Rivals().Count(r => r.completedRace));
        Assert.Equal("2", Play.Text("positionText"));
    }

    [Fact]
    public void TurningRoundPassesNoNode()
    {
        Play.ToRace(0);
        Engine.SetAxis("Vertical", 1f);
        Play.Wait(2f);
        Engine.SetAxis("Horizontal", 1f);
        // 4.5 seconds of full steering turns the bike round. The following 10 seconds forward must
        // not count any node.
        Play.Wait(4.5f);
        Engine.SetAxis("Horizontal", 0f);
        Play.Wait(10f);
        Assert.False(Play.Shown("gameOverScreen"));
        Assert.Equal(1, Play.Get<playerPosition>().currentIndex);
    }

    [Fact]
    public void PauseSlowsTimeToAStopGreysBlursAndMutes()
    {
        Play.ToRace(0);
        Assert.False(Play.Shown("pauseUI"));
        Play.Click("Menu_Manager.PauseGame", true);
        // During the 5 seconds the time scale sinks to nearly zero.
        Play.Wait(5f);
        Assert.True(Time.timeScale < 0.001f);
        Assert.True(Play.Get<Grayscale>().enabled && Play.Get<BlurOptimized>().enabled);
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(Play.Shown("pauseUI"));
        Assert.False(Play.Shown("bikeUI"));

        Play.Click("Menu_Manager.PauseGame", false);
        Assert.False(Play.Shown("pauseUI"));
        Assert.Equal(1f, Time.timeScale);
        // Unpausing restores full time and volume and turns the blur off.
        Assert.Equal(1f, AudioListener.volume);
        Assert.False(Play.Get<BlurOptimized>().enabled);
        Play.Click("Menu_Manager.HomePause");
        Assert.NotNull(Play.Get<Main_Menu_Manger>());
    }

    [Fact]
    public void AfterTheResultsTheNextRaceReplayHomeAndDoubleRewardWork()
    {
        Play.ToRace(0);
        Engine.SetAxis("Vertical", 1f);
        Play.Wait(55f);
        int money = Play.Pref("PL_Money"), total = int.Parse(Play.Text("totalText"));

        Play.Click("Menu_Manager.NextGameResults");
        Assert.False(Play.Shown("nextButtonFirst"));
        Assert.Equal("Game_Complete_UI", Play.Obj("transitionAnimation").GetComponent<Animator>().currentState);
        Assert.True(Play.Logged("Interstitial ad shown: interstitial_level"));
        Assert.False(Play.Shown("trialBikePurchasePrompt"));

        // Doubling adds the total a second time. The shown total becomes twice as large and the
        // button is disabled, so it cannot be used again.
        Play.Click("Menu_Manager.DoubleFinalResult");
        Assert.Equal(money + total, Play.Pref("PL_Money"));
        Assert.Equal((2 * total).ToString(), Play.Text("totalText"));
        Assert.False(Play.Obj("rewardAdsDoubleBTN").GetComponent<Button>().interactable);

        Play.Click("Menu_Manager.PlayNextRace");
        Play.Wait(0.1f);
        // The next race after level 0 is level 1, a checkpoint race, and Replay stays on that
        // level.
        Assert.StartsWith("Checkpoint Race", Play.Text("typeOfRaceText"));
        Play.Click("Menu_Manager.Replay");
        Play.Wait(0.1f);
        Assert.Equal(1, Play.Get<Menu_Manager>().currentLevelIndex);
        // The log is cleared so that the interstitial found next can only come from the Home
        // click.
        Engine.log.Clear();
        Play.Click("Menu_Manager.Home");
        Assert.True(Play.Logged("Interstitial ad shown: interstitial_play"));
        Assert.NotNull(Play.Get<Main_Menu_Manger>());
        Play.ToRace(3);
        Play.Get<Menu_Manager>().ShowGameOverScreen();
        Play.Click("Menu_Manager.PlayNextRace");
        Play.Wait(0.1f);
        // After level 3, PlayNextRace returns to level 0.
        Assert.Equal(0, Play.Get<Menu_Manager>().currentLevelIndex);
        Assert.StartsWith("Sprint Race", Play.Text("typeOfRaceText"));
    }

    [Fact]
    public void ControlsAndSoundAreSwitchedAndSavedInTheRace()
    {
        Play.ToRace(0);
        Play.Click("Menu_Manager.SetControlsTo", 1);
        Assert.True(Player().tiltControls);
        Assert.Equal(1, Play.Pref("Last_CTRL"));
        Assert.False(Play.Shown("noTiltControls"));
        // With tilt on, the race button moves to x -136.
        Assert.Equal(-136f, ((RectTransform)Play.Obj("raceBTN").transform).anchoredPosition.x);
        Engine.SetAxis("Vertical", 1f);
        Engine.Tilt(-1f);
        Play.Wait(1f);
        // Tilting left at full throttle for a second turns the heading below 360 degrees, to more
        // than 300.
        Assert.True(Player().transform.eulerAngles.y > 300f);

        Play.Click("Menu_Manager.SetControlsTo", 0);
        Assert.False(Player().tiltControls);
        Assert.True(Play.Shown("noTiltControls"));
        Play.Click("Menu_Manager.ToggleSound");
        Assert.Equal("OFF", Play.Text("soundStatusText"));
        Assert.Equal(1, Play.Pref("Last_SND"));
        // Turning sound off does not lower the volume during the pause. Unpausing applies the
        // saved off state and sets the volume to 0.
        Assert.Equal(1f, AudioListener.volume);
        Play.Click("Menu_Manager.PauseGame", false);
        Assert.Equal(0f, AudioListener.volume);
    }

    [Fact]
    public void BonusesCountAirAndTopSpeedTimeUnderControl()
    {
        Play.ToRace(0);
        Player_Bonuses bonuses = Play.Get<Player_Bonuses>();
        Engine.SetAxis("Vertical", 1f);
        Play.Wait(6f);
        // Of 6 seconds at full throttle, only the time after the speed cap is reached counts,
        // between 1 and 2.5 seconds.
        Assert.InRange(bonuses.totalmsTime, 1f, 2.5f);
        Assert.Equal(0f, bonuses.totalAirTime);
        // At (100, 0, 100) the next second counts as air time.
        Player().transform.position = new Vector3(100, 0, 100);
        Play.Wait(1f);
        Assert.InRange(bonuses.totalAirTime, 0.9f, 1.1f);
    }
}
