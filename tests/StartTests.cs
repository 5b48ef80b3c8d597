using System;
using System.IO;
using UnityEngine;
using Xunit;

// The start, through the host's scenes and commands: Loader loads Demo and the preloader hands over to the main menu.
public class StartTests
{
	[Fact]
	public void TheGameOpensOnItsMainMenu()
	{
		string prefs = Path.Combine(Path.GetTempPath(), "angrygranrun-start-" + Guid.NewGuid().ToString("N") + ".prefs");
		Environment.SetEnvironmentVariable("ANGRYGRANRUN_PREFS", prefs);
		Player.Reset();
		StringWriter output = new StringWriter();
		Host host = new Host(output);

		// the preloader hands over after its five seconds; on a first start the menu goes on into the tutorial run 0.4 s later
		host.Start("Loader");
		host.Run("wait 5.2");
		host.Run("show");

		string screen = output.ToString();
		Assert.StartsWith("menus: Main Menu" + Environment.NewLine, screen);
		Assert.Contains("btn_Options", screen);
		File.Delete(prefs);
	}
}
