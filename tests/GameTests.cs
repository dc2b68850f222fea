/*
 * Plays scripted sessions through Host.Run and checks the console text it prints. Play swaps the
 * console writer for a StringWriter and returns everything written. Lines picks out output lines
 * by their opening words, such as scene switches. Most tests start a level with Continue and then
 * drive it with axis, key, wait and click commands.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Every test is a fresh launch of the host, fed commands as standard input would be, with PlayerPrefs
// emptied. The tests share one class, so they run one at a time over the static engine stand-in.
public class GameTests
{
	/// <summary>
	/// With empty prefs this loads level scene "1"; 2 s of frames is long enough for the load to
	/// finish.
	/// </summary>
	const string Continue = "click Play\nwait 2\n";

	public GameTests()
	{
		// xUnit builds a new instance for each test, so the prefs are emptied before every test.
		PlayerPrefs.DeleteAll();
	}

	static string Play(string commands)
	{
		StringWriter output = new StringWriter();
		// Host writes through Console, so redirecting it here captures all output; it is not
		// restored afterwards.
		Console.SetOut(output);
		Host.Run(new StringReader(commands));
		return output.ToString();
	}

	static string[] Lines(string output, string start)
	{
		return output.Split('\n').Where(line => line.StartsWith(start)).ToArray();
	}

	[Fact]
	public void FirstStartStoresLevelOneHidesTheLoadScreenAndStartsAds()
	{
		string output = Play("status\nshow LoadScreen");
		Assert.Contains("level 1, currentLevel 1", output);
		Assert.Contains("LoadScreen is not shown", output);
		Assert.Contains("ads started", output);
	}

	[Theory]
	[InlineData(23, "3")]
	[InlineData(10, "5")]
	public void ContinueLoadsTheSceneOfTheHighestLevelBehindTheLoadingBar(int level, string scene)
	{
		PlayerPrefs.SetInt("level", level);
		// The slider is read right after the click, before any frame has passed, so it still shows
		// 0.
		string output = Play("click Play\nshow Slider\nwait 2\nstatus");
		Assert.Contains("Slider at (0, 0, 0) value 0", output);
		Assert.Contains("active scene " + scene + ", time scale 1, level " + level + ", currentLevel " + level + ",", output);
	}

	[Fact]
	public void LevelSelectUnlocksUpToTheLevelAndLoadsAClickedOne()
	{
		PlayerPrefs.SetInt("level", 3);
		string output = Play("click Levels\nwait 2\nshow CurrentLevel\nshow 3/Lock\nshow 4/Lock\nclick 4\nclick 3\nwait 2\nstatus");
		// Lock 3 is hidden and lock 4 shown, so button 4 refuses the click and button 3 loads its
		// scene.
		Assert.Contains("text \"Level 3\"\n3/Lock is not shown\nLock at (0, 0, 0)\n4 cannot be clicked\n", output);
		Assert.Contains("active scene 3, time scale 1, level 3, currentLevel 3,", output);
	}

	[Fact]
	public void LevelSelectPagesFromTheLastPlayedLevel()
	{
		PlayerPrefs.SetInt("level", 25);
		PlayerPrefs.SetInt("currentLevel", 5);
		string output = Play("click Levels\nwait 2\nshow 1\nshow Prev\nclick Prev\nclick Next\nshow 11\nshow 1\nclick Prev\nshow 1");
		// The first page holds button 1 with Prev disabled. After Next, button 11 is shown and 1
		// hidden; Prev brings 1 back.
		Assert.Contains("1 at (0, 0, 0) clickable\nPrev at (0, 0, 0) not clickable\nPrev cannot be clicked\n11 at (0, 0, 0) clickable\n1 is not shown\n1 at (0, 0, 0) clickable\n", output);
	}

	[Fact]
	public void LevelSelectClampsToTheLastPageAndContinueAndBackLoadTheirScenes()
	{
		PlayerPrefs.SetInt("level", 101);
		PlayerPrefs.SetInt("currentLevel", 95);
		// Level 101 lies past the last button, so the page ends at 100 with Next disabled.
		// Continue then loads scene "1" and stores 101 as the current level.
		string output = Play("click Levels\nwait 2\nshow 100\nshow Next\nclick Back\nwait 2\nclick Levels\nwait 2\nclick Continue\nwait 2\nstatus");
		Assert.Contains("100 at (0, 0, 0) clickable\nNext at (0, 0, 0) not clickable\n", output);
		Assert.Equal(new[] { "scene main", "scene LevelSelect", "scene main", "scene LevelSelect", "scene 1" }, Lines(output, "scene "));
		Assert.Contains("level 101, currentLevel 101,", output);
	}

	[Fact]
	public void MoreAppsAndRateOpenTheirStorePages()
	{
		string output = Play("click MoreApps\nclick Rate");
		Assert.Contains("open https://play.google.com/store/apps/developer?id=ExampleStudio\nopen http://play.google.com/store/apps/details?id=com.example.program\n", output);
	}

	[Fact]
	public void PlayerTurnsMovesAndJumps()
	{
		// 0.9 s of Horizontal turns the player. The five frames of Vertical that follow must then
		// carry it one unit along x.
		string output = Play(Continue + "axis Horizontal 1\nwait 0.9\naxis Horizontal 0\naxis Vertical 1\nwait 0.1\naxis Vertical 0\nbutton Jump\nwait 0.02\nshow Player");
		Assert.Contains("Player at (1, 0, 0)", output);
		Assert.Contains("isJumping=True", output);
	}

	[Theory]
	[InlineData("E", 1, "Attack_1")]
	[InlineData("R", 2, "Idle")]
	[InlineData("T", 3, "Idle")]
	[InlineData("Y", 4, "Idle")]
	public void AttackPlaysItsEffectAndSoundAndHitsOnlyDuringItsStateThenCoolsDown(string key, int n, string again)
	{
		// The two frames of Vertical move the player 0.2 forward. After a further second, the
		// attack state and hit collider have ended. Pressing the same key again replays attack 1,
		// but attacks 2 to 4 stay Idle.
		string output = Play(Continue + "axis Vertical 1\nkey " + key + "\nwait 0.04\nshow Player\nshow Effect_" + n + "\nshow Hit_" + n + "\nwait 1\nshow Hit_" + n + "\nkey " + key + "\nwait 0.04\nshow Player");
		string[] player = Lines(output, "Player at");
		Assert.StartsWith("Player at (0, 0, 0.2) collider on state Attack_" + n, player[0]);
		Assert.EndsWith("plays", player[0]);
		Assert.Contains("Effect_" + n + " at (0, 0, 0) plays\nHit_" + n + " at (0, 0, 0) collider on\nHit_" + n + " at (0, 0, 0) collider off\n", output);
		Assert.Contains("state " + again + " ", player[1]);
	}

	[Fact]
	public void FootstepsPlayTheStepSound()
	{
		string[] player = Lines(Play(Continue + "show Player\nsend Player Footsteps\nshow Player"), "Player at");
		Assert.DoesNotContain("plays", player[0]);
		Assert.EndsWith("plays", player[1]);
	}

	[Fact]
	public void PowerUpAddsHealthSpawnsAnotherAndIsGoneASecondLater()
	{
		string output = Play(Continue + "axis Vertical 1\nwait 0.3\naxis Vertical 0\nstatus\nshow PowerUp\nshow PowerUp/Visual\nshow PowerUp(Clone)\nwait 1\nshow PowerUp");
		// Walking 0.3 s toward the pickup at z = 3 brings it within contact range, raising health
		// from 100 to 105.
		Assert.Contains("health 105\nPowerUp at (0, 0, 3) collider off plays\nPowerUp/Visual is not shown\nPowerUp(Clone) at (0, 0, 1) collider on\nPowerUp is not shown\n", output);
	}

	[Fact]
	public void CameraClosesInToFiveUnits()
	{
		// The camera is built at (0, 0, -10), so it has moved in toward the player.
		Assert.Contains("Camera at (0, 0.51, -4.91)", Play(Continue + "show Camera"));
	}

	[Fact]
	public void FallEndsInDeathAndGameOver()
	{
		string output = Play(Continue + "show GameOver\nplace Player 0 -6 0\nwait 0.1\nshow GameOver\nshow Player");
		Assert.Contains("GameOver is not shown\nGameOver at (0, 0, 0)\n", output);
		Assert.Contains("isDead=True", output);
	}

	[Fact]
	public void WinUnlocksTheNextLevelShowsTheBannerAndFreezesTwoSecondsLater()
	{
		// With 60 s of level time, 58 s after Continue is not enough, while 1.5 s more ends the
		// level with a win.
		string output = Play(Continue + "wait 58\nshow Win\nwait 1.5\nshow Win\nstatus\nwait 2\nstatus");
		Assert.Contains("Win is not shown\nbanner BOTTOM\nWin at (0, 0, 0)\nactive scene 1, time scale 1, level 2,", output);
		Assert.Contains("active scene 1, time scale 0, level 2,", output);
	}

	[Fact]
	public void PauseFreezesThePlayerUntilResume()
	{
		string output = Play(Continue + "click PauseButton\nshow Pause\naxis Vertical 1\nwait 0.1\nshow Player\nclick Resume\nwait 0.1\nshow Player");
		Assert.Contains("banner BOTTOM\nPause at (0, 0, 0)\nPlayer at (0, 0, 0)", output);
		Assert.Contains("banner removed\nPlayer at (0, 0, 1)", output);
	}

	[Fact]
	public void RestartAndLevelMenuFromThePausePopupLoadTheirScenes()
	{
		string output = Play(Continue + "click PauseButton\nclick Restart\nwait 2\nclick PauseButton\nclick LevelMenu\nwait 2");
		Assert.Equal(new[] { "scene main", "scene 1", "scene 1", "scene LevelSelect" }, Lines(output, "scene "));
	}

	[Theory]
	[InlineData(1, "2")]
	[InlineData(5, "1")]
	public void NextLevelAfterAWinLoadsTheNextScene(int level, string next)
	{
		PlayerPrefs.SetInt("level", level);
		string output = Play(Continue + "wait 60\nclick Next\nwait 0.1\nstatus");
		Assert.Contains("active scene " + next + ", time scale 1, level " + (level + 1) + ", currentLevel " + (level + 1) + ",", output);
	}

	[Fact]
	public void WinningAnEarlierLevelAgainUnlocksNothing()
	{
		PlayerPrefs.SetInt("level", 3);
		// Replaying level 1 sets the current level to 1 but leaves the stored level at 3; Next
		// then goes to level 2.
		string output = Play("click Levels\nwait 2\nclick 1\nwait 2\nwait 60\nstatus\nclick Next\nwait 0.1\nstatus");
		Assert.Contains("active scene 1, time scale 1, level 3, currentLevel 1,", output);
		Assert.Contains("active scene 2, time scale 1, level 3, currentLevel 2,", output);
	}

	[Fact]
	public void BackKeyQuitsSinceNoAdTakesIt()
	{
		// No status line means Run stopped reading before "status", through Application.quitting
		// setting Host's quit flag.
		Assert.DoesNotContain("active scene", Play("key Escape\nwait 0.1\nstatus"));
	}
}
