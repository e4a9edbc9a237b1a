/*
 * Exercises the special menu opened from the second main-menu item. Its three toggles switch
 * between the level view, the winners list and a redeem keypad, and only one of them is shown at a
 * time. The winner rows come from the test server, and tapping one must not reach any ad click.
 * Redeeming needs diamonds, which are earned by answering a quiz question through QuizTests.Open,
 * and a phone number that passes the client check before the server's answer appears in the popup.
 * The last test reads QuestionDetailsManager directly to tell the answer count apart from the
 * user's diamonds.
 */
using Xunit;

namespace Game.Tests
{
	public class SpecialMenuTests
	{
		/// <summary>
		/// Path prefix of the first winner row; each assertion adds a label name to it.
		/// </summary>
		const string Winner = "winnersManager/itemHelper/itemHelper0/";

		[Fact]
		public void TheTabsSwitchBetweenLevelsWinnersAndTheKeypadAndTheWinnersComeFromTheServer()
		{
			using (App app = new App())
			{
				// As StartTests also shows, the first Escape clears what covers the main menu at
				// start.
				app.Do("key Escape", "tap MainMenuItemHelper#1.SelectButton");
				Assert.Equal("Level : 1", app.Label("SubMenu(Clone)/textTitle"));
				Assert.Null(app.Label(Winner + "textTitle"));

				app.Do("tap SpecialMenuManager.SelectToggleWinners");
				Assert.Null(app.Label("SubMenu(Clone)/textTitle"));
				Assert.Equal("Siti Aminah", app.Label(Winner + "textTitle"));
				Assert.Equal("08561234****", app.Label(Winner + "textBody"));
				Assert.Equal("Pulsa 25,000", app.Label(Winner + "textAction"));
				Assert.Equal("1", app.Label(Winner + "textNumber"));

				// A winner row is no ad: its click reaches no ad network.
				app.Do("tap SpecialMenuWinnersItem#0.ClickMe");
				Assert.DoesNotContain("error", app.screen);
				Assert.DoesNotContain("native-click", app.screen);

				// The keypad starts empty here, so one tap on eight leaves the input reading 8.
				app.Do("tap SpecialMenuManager.SelectToggleRedeem", "tap SpecialMenuRedeemManager.SelectEight");
				Assert.Null(app.Label(Winner + "textTitle"));
				Assert.Equal("8", app.Label("redeemManager/textKeyboardInput"));

				app.Do("tap SpecialMenuManager.SelectToggleQuestion");
				Assert.Equal("Level : 1", app.Label("SubMenu(Clone)/textTitle"));
				Assert.Null(app.Label("redeemManager/textKeyboardInput"));
			}
		}

		[Fact]
		public void TheKeypadRedeemsTheDiamondsToAPhoneNumberAndShowsTheServersAnswer()
		{
			using (App app = new App())
			{
				app.SignIn();
				app.Do("tap MainMenuItemHelper#1.SelectButton", "tap SpecialMenuManager.SelectToggleRedeem");
				app.Do("type SpecialMenuRedeemManager.textKeyboardInput 081234567890", "tap SpecialMenuRedeemManager.SelectKeyboardConfirm");
				Assert.Equal("Anda belum memiliki diamond untuk ditukar. Jawab kuis berhadiah dulu!", app.Label("PopUpManager/textBody"));

				app.Do("tap PopUpManager.SelectOk", "key Escape");
				// Answering problem 1 with 1930 earns the 100 diamonds that the later redeem
				// message and the last test report.
				app.Do(QuizTests.Open(1, 0, 0));
				app.Do("type QuestionManager.textKeyboardInput 1930", "tap QuestionManager.SelectKeyboardConfirm", "key Escape", "key Escape");

				// A number must start with 08 and have at least 5 digits, or nothing is sent.
				app.Do("tap MainMenuItemHelper#1.SelectButton", "tap SpecialMenuManager.SelectToggleRedeem");
				// This number fails the 08 prefix rule, so no request is sent and no popup
				// appears.
				app.Do("type SpecialMenuRedeemManager.textKeyboardInput 07123456789", "tap SpecialMenuRedeemManager.SelectKeyboardConfirm");
				Assert.Null(app.Label("PopUpManager/textBody"));
				app.Do("type SpecialMenuRedeemManager.textKeyboardInput 081234567890", "tap SpecialMenuRedeemManager.SelectKeyboardConfirm");
				Assert.Equal("100 diamond anda sedang ditukar dan hadiahnya dikirim ke nomor 081234567890.", app.Label("PopUpManager/textBody"));
			}
		}

		[Fact]
		public void ASpecialProblemShowsHowManyAnsweredItNotTheUsersDiamonds()
		{
			using (App app = new App())
			{
				app.SignIn();
				app.Do(QuizTests.Open(1, 0, 0));
				app.Do("type QuestionManager.textKeyboardInput 1930", "tap QuestionManager.SelectKeyboardConfirm", "key Escape", "tap QuestionMenuItemHelper#1.SelectButton");

				// Problem 2: nobody answered it yet, while the user holds 100 diamonds.
				Assert.Equal("Berapa kali Brasil juara Piala Dunia?", app.Label("questionManager/textQuestion"));
				Assert.StartsWith("Belum dijawab siapa pun!", app.Label("questionManager/textTotalAnswers"));
				// Checking both fields shows that the label uses totalAnswered (0) and not
				// userPoints (100).
				Assert.Equal(0, QuestionDetailsManager.instance.contentDetails.specialDetails.totalAnswered);
				Assert.Equal(100, QuestionDetailsManager.instance.contentDetails.specialDetails.userPoints);
			}
		}
	}
}
