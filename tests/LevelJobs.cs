/*
 * Plays the main scene through typed commands and checks what show prints. Level sets the saved
 * score, level and bus, loads MainScene and runs 0.1 s before each test goes on. Each test then
 * waits, clicks and touches objects and reads the state back through Sees. Positions and facings
 * are those that MainScene in the example builds. The arrow stands at the origin, so its facing is
 * the unit vector toward its target. Play restarts the engine, so a test may call Level again to
 * start over.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelJobs : Session
{
	string Level(int level, int bus, params string[] lines)
	{
		// The saved values are in place before the scene is built; "wait 0.1" is five frames of
		// 0.02 s.
		return Play(new[] { "set TotalScore 1000", "set LevelNumber " + level, "set PlayerIndex " + bus, "load MainScene", "wait 0.1" }.Concat(lines).ToArray());
	}

	[Fact]
	public void LevelManagerSetsTheCurrentLevel()
	{
		Level(1, 0);
		Sees("LevelManager", "LavelManager IndexLevel=1");
		Sees("", "CurrentLevel=1");
	}

	[Fact]
	public void LevelStartsWithTheChosenBusAndTheLevelsObjects()
	{
		Level(2, 1);
		Sees("Bus1", "Bus1: inactive");
		// Bus index 1 picks Bus2, placed at Start2 (100, 0, -20), which is turned a quarter turn
		// to face +x.
		Sees("Bus2", "Bus2: active at (100, 0, -20) facing (1, 0, 0)", "counter=2");
		Sees("CarCamera", "Camera fov", "playerCar=Bus2");
		Sees("Students2", "active");
		Sees("Students1", "inactive");
		Sees("Celebrating2", "active");
		Sees("Pickup2", "Pickup2: active");
		Sees("Pickup3", "inactive");
		// Pickup2 at (100, 0, 50) has length 111.8 from the origin, giving (0.894, 0, 0.447).
		Sees("Arrow", "facing (0.894, 0, 0.447)");
		// Level 2's 90 seconds, less the first 0.1 s, read as 01:29.
		Sees("Timer", "\"01:29\"");
		Sees("Score", "\"1000\"");
		Sees("HealthBar", "fill 1");
		Sees("ParkingBar", "inactive", "fill 0");
		Assert.DoesNotContain("school.", Show("Hint3"));
		Game.Run("wait 3");
		Sees("Hint3", "Text \"Level 2: pick up the students and take them to school.\"");
		Sees("HintWindow", "HintWindow: active");
		Game.Run("wait 4");
		Sees("HintWindow", "inactive");
	}

	[Fact]
	public void TimeHintShowsOnOddLevelsOnly()
	{
		// The hint is still hidden 29.9 s into level 1 and shown at 30.1 s; on level 2 it stays
		// hidden past 31 s.
		Level(1, 0, "wait 29.8");
		Sees("TimeHint", "inactive");
		Game.Run("wait 0.2");
		Sees("TimeHint", "TimeHint: active");
		Game.Run("wait 3");
		Sees("TimeHint", "inactive");
		Level(2, 0, "wait 31");
		Sees("TimeHint", "inactive");
	}

	[Fact]
	public void TimerShowsMinutesAndSeconds()
	{
		var game = new GameObject("GameController").AddComponent<GameController>();
		// Part seconds are dropped, as 9.5 gives 00:09, and 3725 (1 h 2 min 5 s) gains an hours
		// part.
		Assert.Equal("02:05", game.convertToHHMMSS(125));
		Assert.Equal("00:09", game.convertToHHMMSS(9.5f));
		Assert.Equal("01:00", game.convertToHHMMSS(60));
		Assert.Equal("01:02:05", game.convertToHHMMSS(3725));
	}

	[Fact]
	public void LevelFailsASecondAfterTimeRunsOut()
	{
		// Level 1 allows 60 s; the fail screen is still hidden at 60.9 s and shown by 61.3 s.
		Level(1, 0, "wait 60.8");
		Sees("LevelFailScreen", "inactive");
		Game.Run("wait 0.4");
		Sees("LevelFailScreen", "LevelFailScreen: active");
		Sees("LevelFailScore", "\"1000\"");
	}

	[Fact]
	public void LevelOnePlayedThroughEndsOnTheLevelUpScreen()
	{
		Assert.Contains("sound Hydraulic", Level(1, 0, "enter Bus1 Pickup1"));
		Sees("ParkingBar", "ParkingBar: active");
		Sees("Bus1", "Rigidbody FreezeAll");
		Sees("Pickup1", "inactive");
		Sees("FrontCamera", "Camera fov");
		Sees("CarCamera", "Camera (off)");
		Sees("Ramp", "Ramp: active");
		Sees("Student1a", "timeToSit=True", "Animator Walk", "NavMeshAgent to (0, 0, 2)");
		Game.Run("wait 1.1");
		Sees("ParkingBar", "inactive", "fill 1");
		Sees("Door", "Animator Open");
		Game.Run("enter Student1a DoorTrigger");
		Sees("Student1a", "inactive");
		Sees("Door", "closeDoor=False", "Animator Open");
		Game.Run("enter Student1b DoorTrigger");
		Sees("ParkingBar", "fill 0");
		// Once the last student is in, the arrow turns to Drop1 at (100, 0, 300): 100 and 300 over
		// 316.2 give (0.316, 0, 0.949).
		Sees("Arrow", "facing (0.316, 0, 0.949)");
		Sees("DropZone1", "active");
		// The bus is still frozen 1.9 s after the last student boards and free 0.2 s later.
		Game.Run("wait 1.9");
		Sees("Bus1", "Rigidbody FreezeAll");
		Game.Run("wait 0.2");
		Sees("Door", "Animator Close");
		Sees("CarCamera", "Camera fov");
		Sees("Bus1", "Rigidbody None");
		Sees("Ramp", "inactive");

		Game.Run("enter Bus1 Drop1");
		Sees("Drop1", "inactive");
		Sees("Bus1", "Rigidbody FreezeAll");
		Sees("FrontCamera", "Camera fov");
		Sees("Ramp", "Ramp: active");
		Game.Run("wait 2.1");
		Sees("Door", "Animator Open");
		Sees("DropKid3", "DropKid3: active", "Animator Walk", "to (100, 0, 320)");
		Sees("DropKid4", "inactive");
		Game.Run("wait 5.3");
		Sees("LevelUpScreen", "inactive");
		Game.Run("wait 0.2");
		Sees("LevelUpScore", "LevelUpScore: active", "\"1780\"");
		Sees("", "TotalScore=2010", "time scale 1,");
		Game.Run("wait 0.6");
		// The time scale drops to 0.0001 only some frames after the level-up screen appears.
		Sees("", "time scale 0.0001,");
		Assert.DoesNotContain("scale", Show("DropCivillianTarget"));
	}

	[Fact]
	public void SecondStopShowsTheNextGroupAndThenTheDropSpot()
	{
		Level(2, 1, "enter Bus2 Pickup2", "wait 2", "enter Student2b DoorTrigger", "wait 2.1");
		Sees("Pickup3", "Pickup3: active");
		Sees("Students3", "inactive");
		Sees("DropZone2", "inactive");
		// Pickup3 at (150, 0, 50) over its length 158.1 gives (0.949, 0, 0.316).
		Sees("Arrow", "facing (0.949, 0, 0.316)");
		Game.Run("enter Bus2 Pickup3");
		Sees("Pickup3", "inactive");
		Sees("Students3", "Students3: active");
		Sees("DropZone2", "DropZone2: active");
		// Drop2 at (200, 0, 300) over its length 360.6 gives (0.555, 0, 0.832).
		Sees("Arrow", "facing (0.555, 0, 0.832)");
		Game.Run("wait 2");
		Game.Run("enter Student2d DoorTrigger");
		Game.Run("wait 2.1");
		Game.Run("enter Bus2 Drop2");
		Game.Run("wait 3.1");
		Sees("DropKid5", "DropKid5: active", "Animator Walk");
		Sees("DropCivillianTarget", "scale (4, 1, 4)");
	}

	[Fact]
	public void FiveWallHitsFailTheLevelAndFourDoNot()
	{
		Level(1, 0, "hit Bus1 Tree");
		// The untagged tree costs nothing; each wall hit costs 50 points and 0.2 of the health
		// bar.
		Sees("GameController", "totalScore=1000");
		Game.Run("hit Bus1 Wall");
		Sees("GameController", "totalScore=950");
		Sees("HealthBar", "fill 0.8");
		Sees("CrashLabel", "CrashLabel: active");
		Game.Run("wait 1");
		Sees("CrashLabel", "inactive");
		Game.Run("hit Bus1 Wall");
		Game.Run("hit Bus1 Wall");
		Game.Run("hit Bus1 Wall");
		Game.Run("wait 1.1");
		Sees("LevelFailScreen", "inactive");
		Sees("Bus1", "Rigidbody None");
		// Four hits leave the level running; the fifth fails it at once, and time slows 1.1 s
		// later.
		Game.Run("hit Bus1 Wall");
		Sees("LevelFailScreen", "LevelFailScreen: active");
		Sees("Bus1", "Rigidbody FreezeAll");
		Sees("", "time scale 1,");
		Game.Run("wait 1.1");
		Sees("", "time scale 0.0001,");
	}

	[Fact]
	public void PauseStopsTheBusAndTimeAndResumeUndoesIt()
	{
		Assert.Contains("sound Click", Level(1, 0, "click GuiControl.Pause"));
		Sees("PauseWindow", "PauseWindow: active");
		Sees("Bus1", "RCC_CarControllerV3 (off)");
		// The pause button sets 1E-05, which show prints unrounded; GameController.Pause further
		// down sets 0.0001.
		Sees("", "time scale 1E-05,");
		Game.Run("click GuiControl.Resume");
		Sees("PauseWindow", "inactive");
		Assert.EndsWith("RCC_CarControllerV3", Show("Bus1"));
		Sees("", "time scale 1,");
	}

	[Fact]
	public void LevelButtons()
	{
		Level(1, 0, "click GuiControl.HintWindow_remove", "wait 30.1");
		Sees("HintWindow", "inactive");
		Sees("TimeHint", "TimeHint: active");
		Game.Run("click GuiControl.TimeHintWindow_remove");
		Sees("TimeHint", "inactive");
		Assert.EndsWith("open https://play.google.com/store/apps/details?id=com.example.kids.school", Step("click GuiControl.Rate"));
		Game.Run("click GameController.Pause");
		Sees("", "time scale 0.0001,");
		// Restart shows interstitial 2, plays the click sound and reloads MainScene with time back
		// at scale 1.
		Assert.EndsWith("interstitial 2 shown\nsound Click\nscene MainScene loaded", Step("click GuiControl.Restart"));
		Sees("", "time scale 1,");
		Assert.EndsWith("scene MainMenu loaded\nads initialised", Step("click GuiControl.MainMenu"));
		Level(1, 0);
		Assert.Contains("scene MainMenu loaded", Step("click GuiControl.HomeButton"));
	}

	[Fact]
	public void LevelSelectionRecordsTheLevelAndReportsIt()
	{
		var printed = Level(3, 0, "click GuiControl.lavelSlection");
		Assert.Contains("interstitial 1 shown\nanalytics level_up level=3\nscene LevelSelection loaded", printed.Replace("\r", ""));
		// Choosing level selection on level 3 saves LevelCompleted3 as 3.
		Sees("", "LevelCompleted3=3");
	}
}
