/*
 * Checks the new-question form. A title or description that is too short, or a field left empty,
 * gets its own popup. An accepted question heads page 1 of the home list under the asker's name.
 * Ask runs the whole form in one App.Do script so other test classes can reuse it.
 */
using System;
using System.IO;
using Xunit;

namespace Game.Tests
{
	public class NewQuestionTests
	{
		/// <summary>
		/// This default description is well over the 25-character minimum, so tests that pass only
		/// a title vary the title alone.
		/// </summary>
		const string Desc = "Pilih satu jawaban yang paling tepat menurut anda.";

		/// <summary>Opens the ask screen from home, types a title and a description and submits.</summary>
		internal static string Ask(App app, string title, string desc = Desc)
		{
			// The script opens the form from home, so the caller must be on the home screen with
			// no popup open.
			return app.Do("tap HomeManager.ClickNewQuestion", "type NewQuestionManager.uiInputTitle " + title,
				"type NewQuestionManager.uiInputDesc " + desc, "tap NewQuestionManager.ClickSubmit");
		}

		[Fact]
		public void ATooShortQuestionShowsTheErrorAndAValidOneIsStoredAndListedAfterOk()
		{
			using (App app = new App())
			{
				app.SignIn();
				// "Siapa MVP?" has 10 characters, one short of the 11 a title needs.
				Ask(app, "Siapa MVP?");
				Assert.Equal("Judul atau pesan terlalu pendek!", app.Label("PopUpManager/textBody"));
				app.Do("tap PopUpManager.SelectOk");
				Assert.Null(app.Label("PopUpManager/textBody"));

				// Only the title is retyped. The description that Ask typed stays in the open
				// form.
				app.Do("type NewQuestionManager.uiInputTitle Siapa MVP musim ini?", "tap NewQuestionManager.ClickSubmit");
				Assert.Equal("Pertanyaan anda sudah dikirim dan bisa dijawab oleh semua pemain.", app.Label("PopUpManager/textBody"));
				app.Do("tap PopUpManager.SelectOk");
				Assert.Null(app.Label("PopUpManager/textBody"));
				Assert.Null(app.Label("NewQuestion(Clone)/uiInputTitle/label"));
				Assert.Equal("Siapa MVP musim ini?", app.Label("MainMenuQuestion(Clone)/textTitle"));
				Assert.Equal("Tester Facebook", app.Label("MainMenuQuestion(Clone)/textName"));
				// The new question heads page 1, and the list still spans three pages.
				Assert.Equal("Halaman 1 / 3", app.Label("goMainMenu/textPage"));
			}
		}

		[Fact]
		public void TitleNeedsElevenAndDescriptionTwentyFiveCharactersAndEmptyFieldsHaveTheirOwnMessage()
		{
			using (App app = new App())
			{
				app.SignIn();
				// The title has 12 characters and passes, but the empty description gets the
				// must-fill message, not the too-short one.
				app.Do("tap HomeManager.ClickNewQuestion", "type NewQuestionManager.uiInputTitle Siapa juara?", "tap NewQuestionManager.ClickSubmit");
				Assert.Equal("Judul dan pesan harus diisi!", app.Label("PopUpManager/textBody"));
				app.Do("tap PopUpManager.SelectOk");
				// A 10-character title with a 25-character description fails on the title alone.
				Ask(app, "0123456789", "0123456789012345678901234");
				Assert.Equal("Judul atau pesan terlalu pendek!", app.Label("PopUpManager/textBody"));
				app.Do("tap PopUpManager.SelectOk");
				// An 11-character title with a 24-character description fails on the description
				// alone. The next call, 11 and 25, is the smallest pair accepted.
				Ask(app, "01234567890", "012345678901234567890123");
				Assert.Equal("Judul atau pesan terlalu pendek!", app.Label("PopUpManager/textBody"));
				app.Do("tap PopUpManager.SelectOk");
				Ask(app, "01234567890", "0123456789012345678901234");
				Assert.Equal("INFO", app.Label("PopUpManager/textTitle"));
			}
		}
	}
}
