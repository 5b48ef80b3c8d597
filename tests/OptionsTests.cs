/*
 * Each test builds its own TestGame with the tutorial done and drives it with text commands:
 * waits, taps and slides on named controls, back, and answers to message boxes. It then checks the
 * screen text that "show" returns, along with engine and player state. Most tests first run "wait
 * 7" and "back" to reach a bare main menu, while the web test starts from the WebLoader scene.
 * Links the game opens are checked through Printed, which captures standard output while the
 * commands run.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Options, the back key and quitting, the web build, and the two screens only the game's code reaches.
public class OptionsTests
{
	[Fact]
	public void TheSlidersAreKeptAfterARestart()
	{
		using (TestGame game = new TestGame(tutorialDone: true))
		{
			// the first start of the day opens the daily event: back closes it
			game.Run("wait 7", "back", "tap btn_Options", "wait 1", "slide MusicSlider 0.3", "slide SoundSlider 0.4", "slide SensitivitySlider 0.7");
			// xUnit's precision argument of 3 compares both values rounded to three decimals, so
			// 0.3f, about 0.30000001 as a double, matches 0.3; the music slider has already set
			// the main camera's volume before any restart.
			Assert.Equal(0.3f, CameraManager.Instance.MainCamera.audio.volume, 3);

			// Leaves Options before the restart, so the slider texts checked afterward are what
			// the restarted game reads back, shown with two decimals.
			game.Run("back", "wait 1");
			game.Restart();
			string screen = game.Run("wait 7", "tap btn_Options", "wait 1", "show");

			Assert.StartsWith("menus: Options < Main Menu", screen);
			Assert.Contains("slider MusicSlider: 0.30", screen);
			Assert.Contains("slider SoundSlider: 0.40", screen);
			Assert.Contains("slider SensitivitySlider: 0.70", screen);
			Assert.Contains("label versionText: Build: 6274 Version: 1.49.6274.19368", screen);
		}
	}

	[Fact]
	public void BackLeavesAScreenAndOnTheMainMenuAsksToQuit()
	{
		using (TestGame game = new TestGame(tutorialDone: true))
		{
			// The first back leaves Options for the main menu; the next back, taken on the main
			// menu itself, raises the quit question.
			game.Run("wait 7", "back", "tap btn_Options", "wait 1", "back", "wait 1");
			string asked = game.Run("back", "show");
			Assert.StartsWith("menus: Main Menu", asked);
			Assert.Contains("Are you sure you want to quit?", asked);

			string stayed = game.Run("answer no", "wait 1", "show");
			Assert.StartsWith("menus: Main Menu", stayed);
			Assert.DoesNotContain("message box", stayed);
			Assert.False(Player.HasQuit);

			// With the prefs file deleted, finding it again after a confirmed quit shows that
			// quitting writes the prefs out.
			File.Delete(game.PrefsFile);
			game.Run("back", "answer yes", "wait 1");
			Assert.True(Player.HasQuit);
			Assert.Empty(NMenuManager.Manager.MenuStack);
			Assert.True(File.Exists(game.PrefsFile));
		}
	}

	[Fact]
	public void TheWebBuildLoadsWithItsBrandingAndLinks()
	{
		using (TestGame game = new TestGame(tutorialDone: true, firstScene: "WebLoader"))
		{
			// Pins the web loader's bar at exactly half after four waits, so a change to its
			// loading steps or pace changes this expected value.
			Assert.Contains("bar loadingBar: 0.50", game.Run("wait 4", "show"));

			string screen = game.Run("wait 12", "back", "show");
			Assert.StartsWith("menus: Main Menu", screen);
			Assert.Contains("buttons: IPhoneAdButton, AndroidAdButton, PlayBox10Button", screen);

			string opened = Printed(delegate() { game.Run("tap PlayBox10Button", "tap AndroidAdButton", "tap IPhoneAdButton"); });
			// Each link is matched only up to its "?", so the query the game appends is not
			// pinned; Contains also leaves the order of the three taps unchecked.
			Assert.Contains("OpenURL: http://www.games-portal.example/action-adventure-games.html?", opened);
			Assert.Contains("OpenURL: http://www.games-portal.example/iphone/angrygranrun-free-android.html?", opened);
			Assert.Contains("OpenURL: http://www.games-portal.example/iphone/angrygranrun-free-iphone.html?", opened);
		}
	}

	[Fact]
	public void TheDebugMenuListsTheProductsAndAsksBillingUnpaid()
	{
		using (TestGame game = new TestGame(tutorialDone: true))
		{
			game.Run("wait 7", "back");
			NMenuManager.Manager.DisplayDebugMenu();
			string screen = game.Run("wait 1", "show");
			Assert.StartsWith("menus: Debug < Main Menu", screen);
			foreach (AVInAppID product in AVInAppUnity.PurchaseList)
			{
				// The ID must be followed by a line end, so one ID cannot pass by being the start
				// of a longer one listed elsewhere.
				Assert.Contains(": " + product.AndroidID + Environment.NewLine, screen);
			}

			AVInAppID failed = null;
			AVInAppUnity.Instance.PurchaseFailedHandle += delegate(AVInAppID id) { failed = id; };
			int coins = PlayerData.Coins;
			game.Run("tap btn_IAPs[0]");
			// Same checks identity: the failure handler receives the very object at
			// PurchaseList[0], and the unchanged coin count shows the tap granted nothing.
			Assert.Same(AVInAppUnity.PurchaseList[0], failed);
			Assert.Equal(coins, PlayerData.Coins);

			Assert.StartsWith("menus: Main Menu", game.Run("back", "wait 1", "show"));
		}
	}

	[Fact]
	public void AHouseAdShowsAndItsPressOpensItsLink()
	{
		using (TestGame game = new TestGame(tutorialDone: true))
		{
			game.Run("wait 7", "back");
			AVHouseAd ad = new AVHouseAd();
			ad.slotId = "DeathScreenPopup";
			ad.adURL = "market://details?id=com.example.game";
			Assert.True(NMenuManager.Manager.ShowAdvert(ad));
			Assert.StartsWith("menus: Dynamic Advert < Main Menu", game.Run("wait 1", "show"));

			string opened = Printed(delegate() { game.Run("tap Advert Texture: DeathScreenPopup"); });
			// Equal rather than Contains: the press must print exactly this one line and nothing
			// more.
			Assert.Equal("OpenURL: market://details?id=com.example.game" + Environment.NewLine, opened);
			Assert.StartsWith("menus: Main Menu", game.Run("wait 1", "show"));
		}
	}

	// What the engine printed to standard output (OpenURL) while the commands ran.
	private static string Printed(Action commands)
	{
		// Console.Out is saved first and restored in finally, so a command that throws leaves no
		// later output going into this StringWriter; everything written in between is returned,
		// not only OpenURL lines.
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try
		{
			commands();
		}
		finally
		{
			Console.SetOut(console);
		}
		return printed.ToString();
	}
}
