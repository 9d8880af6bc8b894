using System;
using System.IO;
using System.Linq;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuJobs
{
	StringWriter output;

	// Starts the game afresh and types the lines; returns what was printed.
	string Play(params string[] lines)
	{
		output = new StringWriter();
		Console.SetOut(output);
		Game.Start();
		foreach (var line in lines)
			Game.Run(line);
		return output.ToString();
	}

	// The line that `show NAME` prints now.
	string Show(string name)
	{
		int from = output.ToString().Length;
		Game.Run("show " + name);
		return output.ToString().Substring(from).Trim();
	}

	[Fact]
	public void MenuOpens()
	{
		var printed = Play("set TotalScore 1000", "wait 0.1");
		Assert.Contains("ads initialised", printed);
		Assert.Contains("Text \"1000\"", Show("ScoreLabel"));
		Assert.StartsWith("ExitWindow: inactive", Show("ExitWindow"));
		Assert.StartsWith("VolumeButton: active", Show("VolumeButton"));
		Assert.StartsWith("RateButton: inactive", Show("RateButton"));
		Game.Run("wait 0.5");
		Assert.StartsWith("RateButton: active", Show("RateButton"));
		Assert.StartsWith("MoreButton: inactive", Show("MoreButton"));
		Game.Run("wait 0.5");
		Assert.StartsWith("MoreButton: active", Show("MoreButton"));
		Assert.Contains("time scale 1,", Show(""));
	}

	[Fact]
	public void SoundButtonMutesThenRestores()
	{
		Assert.Contains("sound Touch", Play("wait 0.1", "click GameStart.Volume_Button"));
		Assert.Contains("volume 0", Show(""));
		Assert.Contains("sprite VolumeOff", Show("VolumeButton"));
		Game.Run("click GameStart.Volume_Button");
		Assert.Contains("volume 1", Show(""));
		Assert.Contains("sprite VolumeOnB", Show("VolumeButton"));
	}

	[Fact]
	public void PlayShowsAnAdAndLoadsTheStore()
	{
		var printed = Play("wait 0.1", "click GameStart.PlayLevel");
		Assert.Contains("interstitial 0 shown\nscene InAppPurchase loaded", printed.Replace("\r", ""));
	}

	[Fact]
	public void RateMoreAndRateNowOpenStorePages()
	{
		var printed = Play("wait 0.1", "click GameStart.Rate", "click GameStart.More", "click GameStart.RateNow");
		Assert.Equal(2, printed.Split("open https://play.google.com/store/apps/details?id=").Length - 1);
		Assert.Contains("open https://play.google.com/store/apps/developer?id=", printed);
	}

	[Fact]
	public void BackKeyLeadsThroughRateAndExitWindows()
	{
		Play("wait 0.1", "key Escape");
		Assert.StartsWith("RateWindow: active", Show("RateWindow"));
		Game.Run("click GameStart.RateLater");
		Assert.StartsWith("RateWindow: inactive", Show("RateWindow"));
		Assert.StartsWith("ExitWindow: active", Show("ExitWindow"));
		Game.Run("click GameStart.ExitLater");
		Assert.StartsWith("ExitWindow: inactive", Show("ExitWindow"));
		Game.Run("key Escape");
		Game.Run("click GameStart.RateLater");
		Game.Run("click GameStart.ExitNow");
		Assert.EndsWith("quit", output.ToString().Trim());
	}

	[Fact]
	public void MenuCameraFliesForwardForTwentySeconds()
	{
		Play("wait 1");
		var camera = Show("MainCamera");
		Assert.Contains("at (0, 0, 20)", camera);
		var fov = float.Parse(camera.Split("fov ")[1].Split(';')[0], System.Globalization.CultureInfo.InvariantCulture);
		Assert.InRange(fov, 70, 79.9f);
		Game.Run("wait 25");
		Assert.Contains("at (0, 0, 400.", Show("MainCamera"));
		Assert.Contains("fov 80", Show("MainCamera"));
	}

	[Fact]
	public void LoadingLoadsMainScene()
	{
		Assert.EndsWith("scene Loading loaded\nscene MainScene loaded", Play("set LevelNumber 1", "load Loading", "wait 0.02").Replace("\r", "").Trim());
	}

	[Fact]
	public void StoreCameraOrbitsTheBus()
	{
		Play("load InAppPurchase", "wait 9");
		// A quarter turn around the up axis from (0, 3, -10), still facing the bus at the origin.
		Assert.Contains("at (-10, 3, 0)", Show("StoreCamera"));
		Assert.Contains("facing (0.958, -0.287, ", Show("StoreCamera"));
	}
}
