using System;
using System.IO;
using System.Linq;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the example does and types lines as a player would.
public class Session
{
	protected StringWriter output;

	// Starts the game afresh and types the lines; returns what was printed.
	protected string Play(params string[] lines)
	{
		output = new StringWriter();
		Console.SetOut(output);
		Game.Start();
		foreach (var line in lines)
			Game.Run(line);
		return output.ToString();
	}

	// The line that `show NAME` prints now.
	protected string Show(string name)
	{
		return Step("show " + name);
	}

	// What one line printed.
	protected string Step(string line)
	{
		int from = output.ToString().Length;
		Game.Run(line);
		return output.ToString().Substring(from).Replace("\r", "").Trim();
	}

	// Asserts that `show NAME` tells each of the parts.
	protected void Sees(string name, params string[] parts)
	{
		var shown = Show(name);
		foreach (var part in parts)
			Assert.Contains(part, shown);
	}
}

public class MenuJobs : Session
{

	[Fact]
	public void MenuOpens()
	{
		var printed = Play("set TotalScore 1000", "wait 0.1");
		Assert.Contains("ads initialised", printed);
		Sees("ScoreLabel", "Text \"1000\"");
		Sees("ExitWindow", "ExitWindow: inactive");
		Sees("VolumeButton", "VolumeButton: active");
		Sees("RateButton", "RateButton: inactive");
		Game.Run("wait 0.5");
		Sees("RateButton", "RateButton: active");
		Sees("MoreButton", "MoreButton: inactive");
		Game.Run("wait 0.5");
		Sees("MoreButton", "MoreButton: active");
		Sees("", "time scale 1,");
	}

	[Fact]
	public void SoundButtonMutesThenRestores()
	{
		Assert.Contains("sound Touch", Play("wait 0.1", "click GameStart.Volume_Button"));
		Sees("", "volume 0");
		Sees("VolumeButton", "sprite VolumeOff");
		Game.Run("click GameStart.Volume_Button");
		Sees("", "volume 1");
		Sees("VolumeButton", "sprite VolumeOnB");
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
		Sees("RateWindow", "RateWindow: active");
		Game.Run("click GameStart.RateLater");
		Sees("RateWindow", "RateWindow: inactive");
		Sees("ExitWindow", "ExitWindow: active");
		Game.Run("click GameStart.ExitLater");
		Sees("ExitWindow", "ExitWindow: inactive");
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
		Sees("MainCamera", "at (0, 0, 400.", "fov 80", "camraMoveForword (off)");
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
		Sees("StoreCamera", "at (-10, 3, 0)", "facing (0.958, -0.287, ");
	}
}
