// The boot: expansion check, boot check, logos, intro movie and the loading scene, up to the menu.
using System.IO;
using Xunit;

namespace Game.Tests
{
	public class BootTests
	{
		[Fact]
		public void DesktopBootGoesThroughLogoAndMovieToTheMainMenu()
		{
			GameRun run = new GameRun().Play("wait 12");
			string[] order = { "level: Streaming", "level: ACheckingSystem", "level: ASplashScreen", "level: Movie", "movie: Movie/developer.mp4", "level: Loading", "level: MainMenu" };
			int last = -1;
			foreach (string line in order)
			{
				int at = run.IndexOf(line);
				Assert.True(at > last, line + " out of order in:\n" + string.Join("\n", run.Lines));
				last = at;
			}
		}
	}
}
