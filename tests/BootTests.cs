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
			string[] order = { "level: Streaming", "level: ACheckingSystem", "level: ASplashScreen", "level: Movie", "movie: Movie/developer.mp4", "level: Loading", "level: MainMenu", "music: BGM1 (volume 1.00)" };
			int last = -1;
			foreach (string line in order)
			{
				int at = run.IndexOf(line);
				Assert.True(at > last, line + " out of order in:\n" + string.Join("\n", run.Lines));
				last = at;
			}
		}
	
		[Fact]
		public void PhoneBootChecksTheExpansionFileAndStartsTheDemoAds()
		{
			GameRun none = new GameRun().Play("platform android", "wait 3");
			Assert.False(none.Has("level: ACheckingSystem"));

			GameRun missing = new GameRun();
			Directory.CreateDirectory(Path.Combine(missing.SaveFolder, "obb"));
			missing.Play("platform android", "wait 3");
			Assert.False(missing.Has("level: ACheckingSystem"));

			GameRun found = new GameRun();
			Directory.CreateDirectory(Path.Combine(found.SaveFolder, "obb"));
			File.WriteAllText(Path.Combine(found.SaveFolder, "obb", "main.1.com.game.obb"), "");
			found.Play("platform android", "wait 3");
			Assert.True(found.IndexOf("level: ACheckingSystem") < found.IndexOf("ad: interstitial loaded"));
			Assert.True(found.Has("level: ASplashScreen"));
		}

		[Fact]
		public void AClickDuringTheLogosHoldSkipsTheRestOfIt()
		{
			Assert.False(new GameRun().Play("wait 2", "wait 1.6").Has("level: Movie"));
			Assert.True(new GameRun().Play("wait 2", "mouse 0 10 10", "wait 1.6").Has("level: Movie"));
		}
	}
}
