/*
 * Each test starts an App, signs in, drives it with "tap" and "key" commands through App.Do, and
 * then checks on-screen texts, read with App.Label or with Labels below. The tests cover three
 * things on the account screen: the queue of achievement popups, the achievement and question
 * lists that each show only on their own tab, and paging through the user's own questions.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
	public class AccountTests
	{
		/// <summary>
		/// Screen lines are taken to be "path: text". The helper keeps the lines whose part before
		/// the first ": " ends with pathSuffix and returns the text after that mark, in screen
		/// order. Lines without ": " are skipped. For example, a line ending
		/// ".../QuestionItemSet(Clone)/textTitle: Siapa MVP musim ini?" with suffix
		/// "QuestionItemSet(Clone)/textTitle" gives "Siapa MVP musim ini?".
		/// </summary>
		internal static string[] Labels(App app, string pathSuffix)
		{
			return app.screen.Split('\n').Where(l => l.Contains(": ") && l.Substring(0, l.IndexOf(": ")).EndsWith(pathSuffix))
				.Select(l => l.Substring(l.IndexOf(": ") + 2)).ToArray();
		}

		[Fact]
		public void TheAccountShowsOwnQuestionsAchievementProgressAndItsQueuedPopupsOnePerOk()
		{
			using (App app = new App())
			{
				app.SignIn();
				NewQuestionTests.Ask(app, "Siapa MVP musim ini?");
				// Closes the popup from asking, then answers the first home question and submits
				// it before leaving. Both "Penanya" and "Penjawab Pertama" are then complete
				// before the account is first opened.
				app.Do("tap PopUpManager.SelectOk", "tap MenuQuestionItem#0.ClickQuestion", "tap QuestionDetailsReplyItem#0.SelectAnswer",
					"tap QuestionAnswerItem.ClickSubmit", "tap PopUpManager.SelectOk", "key Escape");

				// Both achievements were completed since the last account visit: the newest popup comes first.
				app.Do("tap TopBarManager.SelectAccount");
				Assert.Equal("Penjawab Pertama", app.Label("PopUpManager/textTitle"));
				app.Do("tap PopUpManager.SelectOk");
				Assert.Equal("Penanya", app.Label("PopUpManager/textTitle"));
				Assert.Equal("Selamat! Anda menyelesaikan \"Kirim 1 pertanyaan\" dan mendapatkan 30 koin.", app.Label("PopUpManager/textBody"));
				app.Do("tap PopUpManager.SelectOk");
				Assert.Null(app.Label("PopUpManager/textTitle"));

				// Each list shows only on its own tab; the account tab shows neither.
				Assert.Empty(Labels(app, "AchievementItemSet(Clone)/textTop"));
				Assert.Empty(Labels(app, "QuestionItemSet(Clone)/textTitle"));
				app.Do("tap AccountMenuManager.SelectToggleAchievements");
				Assert.Equal(new[] { "Penjawab Pertama", "Rajin Menjawab", "Penanya", "Jago Kuis", "Ajak Teman" }, Labels(app, "AchievementItemSet(Clone)/textTop"));
				Assert.Equal(new[] { "1 / 1", "1 / 5", "1 / 1", "0 / 3", "0 / 1" }, Labels(app, "AchievementItemSet(Clone)/textProgress"));
				Assert.Empty(Labels(app, "QuestionItemSet(Clone)/textTitle"));
				app.Do("tap AccountMenuManager.SelectToggleQuestions");
				Assert.Equal(new[] { "Siapa MVP musim ini?" }, Labels(app, "QuestionItemSet(Clone)/textTitle"));
				Assert.Empty(Labels(app, "AchievementItemSet(Clone)/textTop"));

				// A second visit has nothing queued.
				app.Do("key Escape", "tap TopBarManager.SelectAccount");
				Assert.Null(app.Label("PopUpManager/textTitle"));
			}
		}

		[Fact]
		public void AnOwnQuestionOnTheAccountCountsItsOwnAnswersAndPaysWhenAnsweredWhileHomeShowsAnotherPage()
		{
			using (App app = new App())
			{
				app.SignIn();
				NewQuestionTests.Ask(app, "Siapa MVP musim ini?");
				// Moves home to its second page before opening the account, closes the one queued
				// popup, and opens the questions tab. Home's rows and the account's rows then
				// differ in place.
				app.Do("tap PopUpManager.SelectOk", "tap MenuQuestionPage.ClickNext", "tap TopBarManager.SelectAccount", "tap PopUpManager.SelectOk",
					"tap AccountMenuManager.SelectToggleQuestions");
				// The row counts its own question's answers, not those of home's row in the same place.
				Assert.Equal("0 Jawaban", app.Label("QuestionItemSet(Clone)/textReply"));
				// The five rows of home's second page come first.
				app.Do("tap MenuQuestionItem#5.ClickQuestion", "tap QuestionDetailsReplyItem#0.SelectAnswer", "tap QuestionAnswerItem.ClickSubmit");
				Assert.Equal("100%", app.Label("QuestionMenuReplyBars(Clone)/textPercentage"));
				// 100 at sign-in, 30 for "Penanya", 5 for the answer and 20 for "Penjawab Pertama".
				Assert.Equal("155", app.Label("TopBarManager/textCoin"));
			}
		}

		[Fact]
		public void OwnQuestionsArePagedByFive()
		{
			using (App app = new App())
			{
				app.SignIn();
				// Six questions are one more than a page of five, so the list has two pages. The
				// newest comes first, so page 1 starts with question 6 and page 2 holds only
				// question 1.
				for (int i = 1; i <= 6; i++)
				{
					NewQuestionTests.Ask(app, "Pertanyaan nomor " + i + "?");
					app.Do("tap PopUpManager.SelectOk");
				}
				app.Do("tap TopBarManager.SelectAccount", "tap PopUpManager.SelectOk", "tap AccountMenuManager.SelectToggleQuestions");
				Assert.Equal("Halaman 1 / 2", app.Label("accountQuestionManager/textPage"));
				Assert.Equal(5, Labels(app, "QuestionItemSet(Clone)/textTitle").Length);
				Assert.Equal("Pertanyaan nomor 6?", app.Label("QuestionItemSet(Clone)/textTitle"));

				app.Do("tap MenuQuestionPage.ClickNext");
				Assert.Equal("Halaman 2 / 2", app.Label("accountQuestionManager/textPage"));
				Assert.Equal(new[] { "Pertanyaan nomor 1?" }, Labels(app, "QuestionItemSet(Clone)/textTitle"));
				// Next on the last page leaves the page at 2 of 2, and Previous goes back to page
				// 1 with the newest question on top.
				app.Do("tap MenuQuestionPage.ClickNext");
				Assert.Equal("Halaman 2 / 2", app.Label("accountQuestionManager/textPage"));
				app.Do("tap MenuQuestionPage.ClickPrevious");
				Assert.Equal("Halaman 1 / 2", app.Label("accountQuestionManager/textPage"));
				Assert.Equal("Pertanyaan nomor 6?", app.Label("QuestionItemSet(Clone)/textTitle"));
			}
		}
	}
}
