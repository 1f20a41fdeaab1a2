// The saved settings, kept across a restart.
using Xunit;

namespace Game.Tests
{
	public class CoreTests
	{
		/// <summary>
		/// The later wait 12 is the span the boot tests need to reach the menu. BGM1 must then
		/// start at the 0.3 set on the slider.
		/// </summary>
		[Fact]
		public void SettingsSavedByOptionsComeBackAfterARestart()
		{
			GameRun run = new GameRun().Play("wait 12", "click Options_Button_MainMenu", "wait 1", "slide Slider_Music_Volume 0.3", "click ButtonOKOptions", "wait 1");
			run.Play("wait 12");
			Assert.True(run.Has("music: BGM1 (volume 0.30)"), string.Join("\n", run.Lines));
		}
	}
}
