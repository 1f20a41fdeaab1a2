// The boot: expansion check, boot check, logos, intro movie and the loading scene, up to the menu.
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	public class BootTests
	{
		/// <summary>
		/// Each expected line must be found at a later index than the line before it, so the boot
		/// is checked as an order and not only as a set; a failure prints the whole log.
		/// </summary>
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
	
		/// <summary>
		/// The three runs differ only in the save folder: no obb folder, an empty one, and one
		/// holding the expansion file with empty contents. Only the third run, which is also
		/// online, must log the checking scene ahead of the first loaded interstitial.
		/// </summary>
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
			found.Play("platform android", "online yes", "wait 3");
			Assert.True(found.IndexOf("level: ACheckingSystem") < found.IndexOf("ad: interstitial loaded"));
			Assert.True(found.Has("level: ASplashScreen"));
		}

		/// <summary>
		/// Without input, 3.6 seconds are not enough to reach the movie. A click after 2 seconds
		/// must cut the logos short, so that the movie scene is up within the same 3.6 seconds.
		/// </summary>
		[Fact]
		public void AClickDuringTheLogosHoldSkipsTheRestOfIt()
		{
			Assert.False(new GameRun().Play("wait 2", "wait 1.6").Has("level: Movie"));
			Assert.True(new GameRun().Play("wait 2", "mouse 0 10 10", "wait 1.6").Has("level: Movie"));
		}
	
		/// <summary>
		/// The same script runs on both platforms. On the phone, the line logged right after an
		/// interstitial closes must be the next one loading. The desktop must reach the editor
		/// without any ad line.
		/// </summary>
		[Fact]
		public void ThePhonesDemoRequestsTheNextInterstitialWhenOneCloses()
		{
			string[] play = { "online yes", "wait 12", "click ButtonNewPlayer", "wait 1", "key Return", "wait 1", "click Play_Button_MainMenu", "wait 2",
				"click ButtonGameLevel1", "wait 6", "click DotLevel1", "click PlayButton", "wait 6" };
			GameRun phone = new GameRun();
			Directory.CreateDirectory(Path.Combine(phone.SaveFolder, "obb"));
			File.WriteAllText(Path.Combine(phone.SaveFolder, "obb", "main.1.com.game.obb"), "");
			phone.Play(new string[] { "platform android" }.Concat(play).ToArray());
			int shown = phone.IndexOf("ad: interstitial shown");
			Assert.True(phone.IndexOf("ad: interstitial loaded") < shown && shown < phone.IndexOf("ad: interstitial closed"));
			Assert.Equal("ad: interstitial loaded", phone.Lines[phone.IndexOf("ad: interstitial closed") + 1]);

			GameRun desktop = new GameRun().Play(play);
			Assert.True(desktop.Has("level: LevelEditor"));
			Assert.DoesNotContain(desktop.Lines, delegate(string l) { return l.StartsWith("ad: "); });
		}
	}
}
