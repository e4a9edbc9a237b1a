/*
 * Tests the home question list. It covers paging, answering with vote bars, coin rewards and a
 * like that sticks, and the rules for a guest and for the number of picks. Row and Percentages
 * read state back for the assertions. Row finds the nth active MenuQuestionItem through Engine.
 * Percentages takes every vote-bar percentage from the screen text in display order.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class QuestionTests
	{
		static MenuQuestionItem Row(int n)
		{
			// Only rows active in the hierarchy count, so hidden rows are skipped. ElementAt
			// throws if fewer than n + 1 rows are shown.
			return Engine.FindAll<MenuQuestionItem>().Where(x => x.gameObject.activeInHierarchy).ElementAt(n);
		}

		static string[] Percentages(App app)
		{
			// Takes the text after the first ": " on each line that names a ReplyBars clone's
			// percentage.
			return app.screen.Split('\n').Where(l => l.Contains("ReplyBars(Clone)/textPercentage: ")).Select(l => l.Substring(l.IndexOf(": ") + 2)).ToArray();
		}

		[Fact]
		public void PagingGoesNextPreviousFirstAndLastAndStopsAtTheEnds()
		{
			using (App app = new App())
			{
				// Escape first leaves the coins tab that the app opens on start.
				app.Do("key Escape", "tap MenuQuestionPage.ClickNext");
				Assert.Equal("Halaman 2 / 3", app.Label("goMainMenu/textPage"));
				Assert.Equal("Siapa pelatih terbaik dunia saat ini?", app.Label("MainMenuQuestion(Clone)/textTitle"));
				app.Do("tap MenuQuestionPage.ClickNext", "tap MenuQuestionPage.ClickNext");
				Assert.Equal("Halaman 3 / 3", app.Label("goMainMenu/textPage"));
				Assert.Equal("Timnas Indonesia lolos Piala Dunia 2026?", app.Label("MainMenuQuestion(Clone)/textTitle"));
				app.Do("tap MenuQuestionPage.ClickPrevious");
				Assert.Equal("Halaman 2 / 3", app.Label("goMainMenu/textPage"));
				// Previous on page 1 stays on page 1.
				app.Do("tap MenuQuestionPage.ClickFirst", "tap MenuQuestionPage.ClickPrevious");
				Assert.Equal("Halaman 1 / 3", app.Label("goMainMenu/textPage"));
				Assert.Equal("Siapa juara Liga Inggris musim ini?", app.Label("MainMenuQuestion(Clone)/textTitle"));
				app.Do("tap MenuQuestionPage.ClickLast");
				Assert.Equal("Halaman 3 / 3", app.Label("goMainMenu/textPage"));
				// The last page shows only two active question rows.
				Assert.Equal(2, Engine.FindAll<MenuQuestionItem>().Count(x => x.gameObject.activeInHierarchy));
			}
		}

		[Fact]
		public void AnsweringShowsTheVoteBarsMarksTheRowRepliedPaysTheCoinsAndALikeSticks()
		{
			using (App app = new App())
			{
				// Signs in with the Facebook button, confirms the keyboard and skips the referral,
				// then leaves the coins tab and opens the first question.
				app.Do("tap ProfileMenuManager.SelectFacebook", "tap LoginManager.SelectKeyboardConfirm", "tap LoginManager.ClickSubmitReferral",
					"key Escape", "tap MenuQuestionItem#0.ClickQuestion");
				Assert.Equal("Pilih 1 Jawaban!", app.Label("QuestionMenuDetails(Clone)/textPickAnswer"));
				app.Do("tap QuestionDetailsReplyItem#1.SelectAnswer", "tap QuestionAnswerItem.ClickSubmit");

				// Votes 12, 9, 7, 3 plus this one for Arsenal: 12/32, 10/32, 7/32, 3/32.
				Assert.Equal(new[] { "38%", "31%", "22%", "9%" }, Percentages(app));
				Assert.Null(app.Label("textPickAnswer"));
				// 100 to start, 10 for the answer, 20 for the "Penjawab Pertama" achievement.
				Assert.Equal("130", app.Label("TopBarManager/textCoin"));

				app.Do("tap QuestionItemDetailsManager.ClickLike");
				// The like is checked again after leaving and reopening the question, to show it
				// was kept.
				Assert.True(QuestionItemDetailsManager.instance.spriteLikeSelected.gameObject.activeSelf);

				app.Do("key Escape");
				// Row 0, now answered, shows its check mark and hides its coin amount. Unanswered
				// row 1 still shows its amount.
				Assert.True(Row(0).spriteCheck.gameObject.activeSelf);
				Assert.False(Row(0).textAmount.gameObject.activeSelf);
				Assert.True(Row(1).textAmount.gameObject.activeSelf);

				app.Do("tap MenuQuestionItem#0.ClickQuestion");
				Assert.Equal("38%", app.Label("QuestionMenuReplyBars(Clone)/textPercentage"));
				Assert.True(QuestionItemDetailsManager.instance.spriteLikeSelected.gameObject.activeSelf);
				Assert.False(QuestionItemDetailsManager.instance.spriteLikeUnselected.gameObject.activeSelf);
			}
		}

		[Fact]
		public void AGuestIsAskedToSignInFewerThanTheMinimumIsRefusedAndAnExtraPickDropsTheFirst()
		{
			using (App app = new App())
			{
				// Question #3 needs two picks. A guest who submits is sent to LoginManager
				// instead.
				app.Do("key Escape", "tap MenuQuestionItem#3.ClickQuestion");
				Assert.Equal("Pilih 2 Jawaban!", app.Label("QuestionMenuDetails(Clone)/textPickAnswer"));
				app.Do("tap QuestionDetailsReplyItem#0.SelectAnswer", "tap QuestionAnswerItem.ClickSubmit");
				Assert.NotNull(LoginManager.instance);

				// The keyboard confirm and the referral skip sign the guest in. The single pick is
				// then refused, and the coins stay at 100.
				app.Do("tap LoginManager.SelectKeyboardConfirm", "tap LoginManager.ClickSubmitReferral", "tap QuestionAnswerItem.ClickSubmit");
				Assert.Equal("ERROR", app.Label("PopUpManager/textTitle"));
				Assert.Equal("Anda harus memilih 2 jawaban!", app.Label("PopUpManager/textBody"));
				Assert.Equal("100", app.Label("TopBarManager/textCoin"));

				// Kiper, then Bek and Gelandang: at most 2 picks, so Kiper is dropped. Votes 3, 8+1, 10+1, 11 of 34.
				app.Do("tap PopUpManager.SelectOk", "tap QuestionDetailsReplyItem#1.SelectAnswer", "tap QuestionDetailsReplyItem#2.SelectAnswer",
					"tap QuestionAnswerItem.ClickSubmit");
				Assert.Equal(new[] { "9%", "26%", "32%", "32%" }, Percentages(app));
				// Stars mark the two kept picks, Bek and Gelandang. Kiper lost its star when it
				// was dropped.
				Assert.Equal(new[] { false, true, true, false }, Engine.FindAll<QuestionAnswerItemBar>().Where(x => x.gameObject.activeInHierarchy)
					.Select(x => x.spriteStar.gameObject.activeSelf).ToArray());
				// 100 to start, 15 for the answer, 20 for the "Penjawab Pertama" achievement.
				Assert.Equal("135", app.Label("TopBarManager/textCoin"));
			}
		}
	}
}
