/*
 * Checks what the app shows after it starts: the seeded questions, the page count, the coins and
 * the quit popup that a second Escape opens from the main menu. The token test calls
 * app.StartServer once the menu is up. The next page request then shows an invalid-token error,
 * and a retry loads page 2. With withServer: false every request fails, so only the connection
 * error popup appears and no page label is shown.
 */
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartShowsTheSeededQuestionsWithTheirPageAndTheCoins()
		{
			using (App app = new App())
			{
				app.Do("key Escape");
				Assert.Contains("tableMainMenu/MainMenuQuestion(Clone)/textTitle: Siapa juara Liga Inggris musim ini?", app.screen);
				Assert.Contains("tableMainMenu/MainMenuQuestion(Clone)/textTitle: Berapa gol Indonesia di laga berikutnya?", app.screen);
				Assert.Equal("Halaman 1 / 3", app.Label("goMainMenu/textPage"));
				Assert.Equal("0", app.Label("TopBarManager/textCoin"));

				app.Do("key Escape");
				Assert.Equal("KELUAR", app.Label("PopUpManager/textTitle"));
				app.Do("tap PopUpManager.SelectNo");
				// The screen text is split into lines, so only a whole line reading quit counts
				// and the word inside other text does not.
				Assert.DoesNotContain("quit", app.screen.Split('\n'));
				Assert.Null(app.Label("PopUpManager/textTitle"));
				Assert.Equal("Halaman 1 / 3", app.Label("goMainMenu/textPage"));
			}
		}

		[Fact]
		public void BackKeyThenYesQuitsTheApp()
		{
			using (App app = new App())
			{
				app.Do("key Escape", "key Escape", "tap PopUpManager.SelectYes");
				Assert.Contains("quit", app.screen.Split('\n'));
			}
		}

		[Fact]
		public void AnAnswerRefusingTheTokenIsShownAndTheNextRequestFetchesANewToken()
		{
			using (App app = new App())
			{
				app.Do("key Escape");
				app.StartServer();
				app.Do("tap MenuQuestionPage.ClickNext");
				Assert.Equal("ERROR: Invalid token key", app.Label("PopUpManager/textBody"));
				Assert.Equal("Halaman 1 / 3", app.Label("goMainMenu/textPage"));
				app.Do("tap PopUpManager.SelectOk", "tap MenuQuestionPage.ClickNext");
				Assert.Equal("Halaman 2 / 3", app.Label("goMainMenu/textPage"));
			}
		}

		[Fact]
		public void AnUnreachableServerShowsTheConnectionError()
		{
			using (App app = new App(withServer: false))
			{
				Assert.Equal("ERROR: Cannot Connect to Server", app.Label("PopUpManager/textBody"));
				Assert.Null(app.Label("textPage"));
			}
		}
	}
}
