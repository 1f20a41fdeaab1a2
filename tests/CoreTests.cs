// The small rules the jobs rest on: the list helpers, the text table and the saved settings.
using Xunit;

namespace Game.Tests
{
	public class CoreTests
	{
		[Fact]
		public void ListHelpersCountFromOneAndStopAtTheEnd()
		{
			Assert.Equal("b", Module.GetItemPos("a,b,c", 2));
			Assert.Null(Module.GetItemPos("a,b,c", 4));
			Assert.Equal("d60", Module.GetItemPos("d60+n30", 1, "+"));
			Assert.Equal(3, Module.GetItemCount("a,b,c"));
			Assert.Equal(0, Module.GetItemCount(""));
			Assert.Equal(2, Module.CheckItem("b", "a,b,c"));
			Assert.Equal(-1, Module.CheckItem("x", "a,b,c"));
			Assert.Equal("some, text", Module.CutText("KEY,some, text", 1));
			Assert.Null(Module.CutText("KEY", 1));
		}

		[Fact]
		public void AMissingTextShowsItsKeyAndAMissingLanguageSaysSo()
		{
			UnityEngine.EngineHost.Output = null;
			Assert.True(TextManager.LoadLanguage("English"));
			Assert.Equal("Play", TextManager.GetText("MAIN_MENU_PLAY", false));
			Assert.Equal("NO_SUCH_KEY", TextManager.GetText("NO_SUCH_KEY", false));
			Assert.False(TextManager.LoadLanguage("Klingon"));
			Assert.Equal("MAIN_MENU_PLAY", TextManager.GetText("MAIN_MENU_PLAY", false));
			TextManager.LoadLanguage("English");
		}

		[Fact]
		public void SettingsSavedByOptionsComeBackAfterARestart()
		{
			GameRun run = new GameRun().Play("wait 12", "click Options_Button_MainMenu", "wait 1", "slide Slider_Music_Volume 0.3", "click ButtonOKOptions", "wait 1");
			run.Play("wait 12");
			Assert.True(run.Has("music: BGM1 (volume 0.30)"), string.Join("\n", run.Lines));
		}
	}
}
