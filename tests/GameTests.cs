/*
 * Drives the game through Program's commands and checks the status lines they return by substring
 * or regex. Each test gets a fresh scene and a saved best of 15 from the constructor, then waits
 * in frames of a sixtieth of a second, bracketing each timed event with a wait just before and
 * just after it.
 */
using UnityEngine;
using Xunit;

// One class: the tests share the engine's one scene.
public class GameTests {

	/// <summary>
	/// The comma ending up keeps killed from following the apple's standing position.
	/// </summary>
	const string down = "apple (23, 0, -19) killed", up = "apple (23, 5, -19),";
	/// <summary>
	/// ad accepts either the banner shown again with no interstitial or the banner hidden with one
	/// interstitial.
	/// </summary>
	const string noad = "banner hidden, interstitials 0", ad = "(banner shown, interstitials 0|banner hidden, interstitials 1)";
	GameMgr game;
	
	public GameTests()
	{
		PlayerPrefs.SetInt("Best", 15);
		game = Program.load();
	}
	
	string run(string line)
	{
		return Program.command(game, line);
	}
	
	[Fact]
	public void launchShowsStageOneAndHidesHudAndBanner()
	{
		Assert.Matches("STAGE 1, TARGET: 20, score , best 15, arrows 10, HUD hidden, player hidden.*banner shown", run("wait 0.4"));
		Assert.Contains("banner hidden", run("wait 0.2"));
	}
	
	[Fact]
	public void startShowsHudAndPlayer()
	{
		Assert.Contains("HUD shown, player shown", run("start"));
	}
	
	[Fact]
	public void shotScoresWithPopupOnlyWhenItHits()
	{
		Assert.Matches("score , .*popup none", run("shoot 5 5 5"));
		Assert.Matches("score 10, .*arrows 8, .*popup 10", run("shoot 0 1.65 0"));
		GameObject popup = GameObject.all.FindLast(found => found.name == "comboText(Clone)");
		Assert.Equal(1.65f, popup.transform.position.y);
		Assert.True(popup.rigidbody.force.y > 0);
	}
	
	[Fact]
	public void ringEdgesScoreUpperPointFirst()
	{
		// x, y of the hit, then its points
		float[] shots = { 0.11f, 1.5f, 20, 0.2f, 1.5f, 10, 0.27f, 1.5f, 2, 0, 1.25f, 2,
			0.225f, 1, 10, 0.3725f, 1, 5, 0.55f, 1, 1, 0.56f, 1, 0 };
		for(int i = 0; i < shots.Length; i += 3)
		{
			game.hitSomething(new Vector3(shots[i], shots[i + 1], 0));
			Assert.Equal(shots[i + 2], game.scoreofshot);
		}
	}
	
	[Fact]
	public void bestIsSavedOnceBeaten()
	{
		Assert.Contains("best 15", run("shoot 0 1.65 0"));
		Assert.Contains("best 20", run("shoot 0 1.65 0"));
		// A second load reads the best back from its prefs file, so 20 was saved.
		Assert.Contains("best 20", Program.status(Program.load()));
	}
	
	[Fact]
	public void reachingTargetLevelsUpWithoutGameOver()
	{
		run("start");
		run("wait 0.6");
		// The test expects a shot at the upper point to reach stage 1's target of 20 on the last
		// arrow, bringing the level-up panel rather than game over.
		game.bowobject.GetComponent<Bow>().arrowCount = 1;
		run("shoot 0 1.5 0");
		Assert.Contains("in: levelupPanel, " + noad, run("wait 1.2"));
		Assert.Matches("in: levelupPanel, " + ad, run("wait 0.2"));
		Assert.Contains("in: levelupPanel nextbuttonPanel,", run("wait 0.5"));
		Assert.Contains("in: levelupPanel nextbuttonPanel,", run("wait 3"));
	}
	
	[Fact]
	public void nextStageResetsArrowsAndWalksManFromStageFive()
	{
		run("shoot 0 1.5 0");
		run("wait 2");
		Assert.Matches(@"STAGE 2, TARGET: 60, .*arrows 9, .*\(3, 0, 0\), man \(0, 0, 0\).*in:,", run("next"));
		run("next");
		run("next");
		Assert.Contains("man (0, 0, 0)", run("wait 1"));
		Assert.Contains("STAGE 5, TARGET: 120", run("next"));
		run("wait 1");
		// The man walks at one unit per second from z 0 and turns at z 2, so after a second he is
		// past 1, and two more seconds bring him back below 1.
		Assert.InRange(game.targetMan.transform.position.z, 1.1f, 1.2f);
		Assert.Matches("STAGE 5, TARGET: 140, .*arrows 6", run("next"));
		run("wait 2");
		Assert.InRange(game.targetMan.transform.position.z, 0.1f, 0.9f);
	}
	
	[Fact]
	public void appleHitGivesFiveArrowsAndComesBack()
	{
		// 10 arrows, one spent on the hit, five added: 14.
		Assert.Contains("arrows 14, ", run("apple"));
		Assert.Contains(down, run("wait 2.4"));
		Assert.Contains(up, run("wait 0.2"));
	}
	
	[Fact]
	public void manHitPutsAppleBackWhileALifeRemains()
	{
		run("man");
		Assert.Contains(down, run("wait 5.9"));
		Assert.Contains(up, run("wait 0.2"));
		Assert.Equal(0, game.apple.transform.rotation.x);
		run("man");
		// The second man hit still brings the apple back; after the third it stays down.
		Assert.Contains(up, run("wait 6.1"));
		run("man");
		Assert.Contains(down, run("wait 6.1"));
	}
	
	[Fact]
	public void gameOverOnlyInARunningGameWithNoArrowsLeft()
	{
		for(int i = 0; i < 10; i++)
		{
			run("shoot 5 5 5");
		}
		// All ten arrows are gone, but without start no panel comes in.
		Assert.Matches("arrows 0, .*in:,", run("wait 3"));
		run("start");
		Assert.Contains("in:,", run("wait 1.9"));
		Assert.Contains("in: gameoverpanel, " + noad, run("wait 0.2"));
		Assert.Contains("in: gameoverpanel, " + noad, run("wait 1.2"));
		Assert.Matches("in: gameoverpanel, " + ad, run("wait 0.2"));
		Assert.Contains("in: menuboard gameoverpanel,", run("wait 0.5"));
	}
}
