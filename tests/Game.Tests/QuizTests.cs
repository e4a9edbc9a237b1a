/*
 * Tests the quiz: opening categories, levels and problems from home, scores for multiple-choice
 * and typed answers, hints and choice changes bought with coins, locked levels, offline play and
 * special problems judged by the server. Open builds the three taps that reach a problem. Problem
 * reads the stored ContentDetails, so tests can check attempt counts and whether an answer reached
 * the server. app.Start restarts the app within a test. The tests use it to show points coming
 * back from the server and a saved level playing offline.
 */
using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	public class QuizTests
	{
		// The home category button (#0 "Kuis Bola", #1 the special "Kuis Berhadiah"), its level, then the level's problem row.
		internal static string[] Open(int category, int level, int problem)
		{
			// Open takes zero-based item positions while Problem takes one-based numbers, so
			// Open(0, 0, 0) reaches the problem checked as Problem(1, 1, 1).
			return new[] { "tap MainMenuItemHelper#" + category + ".SelectButton", "tap SubMenuItemHelper#" + level + ".SelectButton", "tap QuestionMenuItemHelper#" + problem + ".SelectButton" };
		}

		static ContentDetails Problem(int type, int level, int problem)
		{
			// Reads the stored problem rather than the screen, so attempts and the sent flag can
			// be asserted.
			return ContentManager.instance.GetContentDetail(type, level, problem);
		}

		[Fact]
		public void AWrongChoiceCountsAnAttemptAndTheRightOneScoresAddsThePointsAndIsSentToTheServer()
		{
			using (App app = new App())
			{
				app.SignIn();
				app.Do("tap MainMenuItemHelper#0.SelectButton");
				// None of the level's 3 problems is solved yet.
				Assert.Equal("0/3", app.Label("SubMenu(Clone)/textTotalQuestions"));
				app.Do("tap SubMenuItemHelper#0.SelectButton", "tap QuestionMenuItemHelper#0.SelectButton");
				Assert.Equal("Negara mana juara Piala Dunia 2022?", app.Label("questionManager/textQuestion"));
				Assert.Equal("PRANCIS", app.Label("itemChoice1/textChoice"));

				// Choice #1 is wrong, so the stored attempt count goes to 1.
				app.Do("tap QuestionChoiceItem#1.SelectButton");
				Assert.Equal("SALAH", app.Label("PopUpManager/textTitle"));
				Assert.Equal(1, Problem(1, 1, 1).answerDetails.totalAttempt);

				// Multiple choice: 2500 - 2500 * 1 attempt / 4 choices.
				app.Do("tap PopUpManager.SelectOk", "tap QuestionChoiceItem#0.SelectButton");
				// 2500 - 2500 * 1 / 4 = 2500 - 625 = 1,875.
				Assert.Equal("SCORE: 1,875", app.Label("answerManager/textScore"));
				Assert.Equal("ARGENTINA", app.Label("answerManager/textAnswer"));
				Assert.True(Problem(1, 1, 1).answerDetails.isSentToServer);
				app.Do("key Escape", "key Escape");
				Assert.Equal("Points: 1,875", app.Label("textYourScore"));

				// After a restart the points come from the server, and the level row counts the solved problem.
				app.Start();
				Assert.Equal("Points: 1,875", app.Label("textYourScore"));
				app.Do("tap MainMenuItemHelper#0.SelectButton");
				Assert.Equal("1/3", app.Label("SubMenu(Clone)/textTotalQuestions"));
				Assert.Equal("Score : 1,875", app.Label("SubMenu(Clone)/textScore"));
			}
		}

		[Fact]
		public void ATypedAnswerLosesThePercentageForEachWrongTryButAnEmptyOneCostsNothing()
		{
			using (App app = new App())
			{
				app.SignIn();
				app.Do(Open(0, 0, 1));
				Assert.Equal("Berapa pemain satu tim di lapangan?", app.Label("questionManager/textQuestion"));
				// There is no third choice label, so this problem takes a typed answer.
				Assert.Null(app.Label("itemChoice2/textChoice"));

				// Confirming with nothing typed shows no popup and costs no attempt, as the 2,000
				// score below bears out.
				app.Do("tap QuestionManager.SelectKeyboardConfirm");
				Assert.Null(app.Label("PopUpManager/textTitle"));
				app.Do("tap QuestionManager.SelectOne", "tap QuestionManager.SelectTwo");
				Assert.Equal("12", app.Label("questionManager/textKeyboardInput"));
				app.Do("tap QuestionManager.SelectKeyboardConfirm");
				Assert.Equal("SALAH", app.Label("PopUpManager/textTitle"));

				// Typed: 2500 - 1 attempt * 20 % of 2500.
				app.Do("tap PopUpManager.SelectOk", "tap QuestionManager.SelectKeyboardDelete", "tap QuestionManager.SelectOne", "tap QuestionManager.SelectOne", "tap QuestionManager.SelectKeyboardConfirm");
				Assert.Equal("SCORE: 2,000", app.Label("answerManager/textScore"));
				Assert.Equal(2000, UserManager.instance.points);
			}
		}

		[Fact]
		public void HintsAndMultipleChoiceAreBoughtWithCoins()
		{
			using (App app = new App())
			{
				app.SignIn();
				app.Do(Open(0, 0, 1));
				app.Do("tap QuestionManager.SelectHintOne");
				Assert.Equal("BUKA TIPS #1", app.Label("PopUpManager/textTitle"));
				app.Do("tap PopUpManager.SelectYes");
				Assert.Equal("Lebih dari 10", app.Label("textHint0"));
				// The first hint costs 10 coins: 100 - 10 = 90.
				Assert.Equal("90", app.Label("TopBarManager/textCoin"));

				// The second hint costs twice the first; a bought hint opens and closes for free.
				app.Do("tap QuestionManager.SelectHintTwo", "tap PopUpManager.SelectYes");
				Assert.Equal("Kurang dari 12", app.Label("textHint1"));
				app.Do("tap QuestionManager.SelectHintTwo");
				Assert.Equal("Berapa pemain satu tim di lapangan?", app.Label("questionManager/textQuestion"));
				// The second hint costs 20, so 90 - 20 = 70. Tapping hint two again only closes
				// it, so the question shows again and nothing more is charged.
				Assert.Equal("70", app.Label("TopBarManager/textCoin"));

				app.Do("tap QuestionManager.SelectMakeMultipleChoice");
				Assert.Equal("UBAH JADI PILIHAN GANDA", app.Label("PopUpManager/textTitle"));
				app.Do("tap PopUpManager.SelectYes");
				Assert.Equal("11", app.Label("itemChoice2/textChoice"));
				// Turning the problem into multiple choice costs 20 (70 - 20 = 50) and shows the
				// right answer, 11, as the third choice.
				Assert.Equal("50", app.Label("TopBarManager/textCoin"));

				// Removing a choice never removes the right one.
				app.Do("tap QuestionManager.SelectMakeMultipleChoice");
				Assert.Equal("KURANGI PILIHAN", app.Label("PopUpManager/textTitle"));
				app.Do("tap PopUpManager.SelectYes");
				// Three choice lines remain, 11 is still the third one, and another 20 coins are
				// spent: 50 - 20 = 30.
				Assert.Equal(3, app.screen.Split('\n').Count(l => l.Contains("/textChoice: ")));
				Assert.Equal("11", app.Label("itemChoice2/textChoice"));
				Assert.Equal("30", app.Label("TopBarManager/textCoin"));
			}
		}

		[Fact]
		public void WithoutCoinsHintsChoicesAndALockedLevelShowTheTooFewCoinsPopups()
		{
			using (App app = new App())
			{
				// A guest has 0 coins, so level #1 stays locked and the popup asks for more
				// tokens.
				app.Do("key Escape", "tap MainMenuItemHelper#0.SelectButton", "tap SubMenuItemHelper#1.SelectButton");
				Assert.Equal("BELUM ADA AKSES", app.Label("PopUpManager/textTitle"));
				Assert.EndsWith("dapatkan lebih banyak token lagi!", app.Label("PopUpManager/textBody"));

				app.Do("tap PopUpManager.SelectOk", "tap SubMenuItemHelper#0.SelectButton", "tap QuestionMenuItemHelper#1.SelectButton", "tap QuestionManager.SelectHintOne");
				Assert.Equal("TOKEN TIDAK CUKUP", app.Label("PopUpManager/textTitle"));
				app.Do("tap PopUpManager.SelectOk", "tap QuestionManager.SelectMakeMultipleChoice");
				Assert.Equal("TOKEN TIDAK CUKUP", app.Label("PopUpManager/textTitle"));
				// Neither refused purchase changed the problem: there is still no third choice and
				// no coins were taken.
				Assert.Null(app.Label("itemChoice2/textChoice"));
				Assert.Equal(0, UserManager.instance.coins);
			}
		}

		[Fact]
		public void ALockedLevelOpensAfterBuyingAccess()
		{
			using (App app = new App())
			{
				app.SignIn();
				app.Do("tap MainMenuItemHelper#0.SelectButton", "tap SubMenuItemHelper#1.SelectButton");
				Assert.Equal("BELUM ADA AKSES", app.Label("PopUpManager/textTitle"));
				// SelectNo closes the offer without charging, and tapping the level again shows
				// the same offer.
				app.Do("tap PopUpManager.SelectNo", "tap SubMenuItemHelper#1.SelectButton");
				Assert.Equal("BELUM ADA AKSES", app.Label("PopUpManager/textTitle"));
				Assert.Equal("100", app.Label("TopBarManager/textCoin"));

				app.Do("tap PopUpManager.SelectYes", "tap SubMenuItemHelper#1.SelectButton", "tap QuestionMenuItemHelper#0.SelectButton");
				Assert.Equal("Di kota mana Stadion Gelora Bung Karno?", app.Label("questionManager/textQuestion"));
				// Buying access costs 50, so 100 - 50 = 50, and the level's first problem opens.
				Assert.Equal("50", app.Label("TopBarManager/textCoin"));
			}
		}

		[Fact]
		public void TheNextLevelOpensOnlyWhenMoreThan70PercentOfTheEarlierProblemsAreSolved()
		{
			using (App app = new App())
			{
				app.SignIn();
				app.Do(Open(0, 0, 0));
				// Problems #0 and #2 of level 0 are solved with choice #0. That is 2 of 3, about
				// 67%, so the next level stays locked.
				app.Do("tap QuestionChoiceItem#0.SelectButton", "key Escape", "tap QuestionMenuItemHelper#2.SelectButton", "tap QuestionChoiceItem#0.SelectButton", "key Escape", "key Escape");
				app.Do("tap MainMenuItemHelper#0.SelectButton", "tap SubMenuItemHelper#1.SelectButton");
				Assert.Equal("BELUM ADA AKSES", app.Label("PopUpManager/textTitle"));

				// Typing 11 solves problem #1 too. That makes 3 of 3, over 70%, so level #1 then
				// opens with no popup.
				app.Do("tap PopUpManager.SelectNo", "tap SubMenuItemHelper#0.SelectButton", "tap QuestionMenuItemHelper#1.SelectButton",
					"tap QuestionManager.SelectOne", "tap QuestionManager.SelectOne", "tap QuestionManager.SelectKeyboardConfirm", "key Escape", "key Escape");
				app.Do("tap MainMenuItemHelper#0.SelectButton", "tap SubMenuItemHelper#1.SelectButton", "tap QuestionMenuItemHelper#0.SelectButton");
				Assert.Null(app.Label("PopUpManager/textTitle"));
				Assert.Equal("Di kota mana Stadion Gelora Bung Karno?", app.Label("questionManager/textQuestion"));
			}
		}

		[Fact]
		public void ASavedLevelPlaysOfflineAndItsScoreIsSentOnTheNextOnlineVisit()
		{
			using (App app = new App())
			{
				app.SignIn();
				// The level is opened online first, so it is saved before the offline restart.
				app.Do(Open(0, 0, 0));
				try
				{
					// NotReachable is set before the restart so the restarted app sees no
					// internet. It is cleared in finally before the online restart.
					Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABILITY", "NotReachable");
					app.Start();
					app.Do(Open(0, 0, 0));
					Assert.Equal("Negara mana juara Piala Dunia 2022?", app.Label("questionManager/textQuestion"));
					app.Do("tap QuestionChoiceItem#0.SelectButton");
					Assert.Equal("SCORE: 2,500", app.Label("answerManager/textScore"));
					// The answer is scored on the device but not sent while offline.
					Assert.False(Problem(1, 1, 1).answerDetails.isSentToServer);
				}
				finally
				{
					Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABILITY", null);
				}

				app.Start();
				// Points read 0 after going back online until the saved problem is opened again.
				// Opening it sends the score, and the home points then show 2,500.
				Assert.Equal("Points: 0", app.Label("textYourScore"));
				app.Do(Open(0, 0, 0));
				Assert.Equal("SCORE: 2,500", app.Label("answerManager/textScore"));
				Assert.True(Problem(1, 1, 1).answerDetails.isSentToServer);
				app.Do("key Escape", "key Escape");
				Assert.Equal("Points: 2,500", app.Label("textYourScore"));
			}
		}

		[Fact]
		public void ASpecialProblemIsJudgedByTheServer()
		{
			using (App app = new App())
			{
				app.SignIn();
				app.Do(Open(1, 0, 0));
				Assert.Equal("Tahun berapa Piala Dunia pertama digelar?", app.Label("questionManager/textQuestion"));
				// The answers-total label shows that nobody has answered yet.
				Assert.StartsWith("Belum dijawab siapa pun!", app.Label("questionManager/textTotalAnswers"));

				// The keyboard input is typed directly instead of tapped key by key. A wrong year
				// gets the try-again popup.
				app.Do("type QuestionManager.textKeyboardInput 1931", "tap QuestionManager.SelectKeyboardConfirm");
				Assert.Equal("Jawaban yang anda input kurang tepat. Silahkan coba lagi!", app.Label("PopUpManager/textBody"));

				app.Do("tap PopUpManager.SelectOk", "type QuestionManager.textKeyboardInput 1930", "tap QuestionManager.SelectKeyboardConfirm");
				// The accepted answer scores 100 and gives 100 diamonds. Reopening the problem
				// shows the same score.
				Assert.Equal("SCORE: 100", app.Label("answerManager/textScore"));
				Assert.Equal("100", app.Label("answerManager/textDiamond"));
				app.Do("key Escape", "tap QuestionMenuItemHelper#0.SelectButton");
				Assert.Equal("SCORE: 100", app.Label("answerManager/textScore"));
			}
		}
	}
}
