using Xunit;

// The start, through the host's scenes and commands: Loader loads Demo and the preloader hands over to the main menu.
public class StartTests
{
	[Fact]
	public void TheGameOpensOnItsMainMenu()
	{
		using (TestGame game = new TestGame(tutorialDone: true))
		{
			// The wait gives Loader, Demo and the preloader time to hand over to the main menu
			// before the screen is read.
			string screen = game.Run("wait 7", "show");

			Assert.StartsWith("menus: Main Menu", screen);
			Assert.Contains("btn_Options", screen);
		}
	}
}
