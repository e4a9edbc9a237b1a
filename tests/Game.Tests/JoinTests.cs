/*
 * Drives the app through App.Do scripts of taps, typed text, key presses and resumes, then checks
 * label text, the screen text or singleton state. Each test builds and disposes its own App in a
 * using block. Tests that change process-wide settings restore them in finally blocks, even when
 * an assertion fails: Console.Error, an environment variable and a temp file. The tests cover
 * sending a typed answer, rewards claimed on resume, header banner rotation and clicks, the score
 * post logged at sign-in, cropping a picked picture and the side bar profile.
 */
using System;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class JoinTests
	{
		[Fact]
		public void ATypedAnswerIsSentForTheQuestionAndItsOkReturnsToTheQuestion()
		{
			using (App app = new App())
			{
				app.SignIn();
				// The five-character answer is refused before anything is sent, and the popup
				// stays up until SelectOk. The next script taps Ok before it retypes the answer.
				app.Do("tap MenuQuestionItem#0.ClickQuestion", "tap QuestionItemDetailsManager.ClickNewAnswer", "type NewAnswerManager.uiInput pendek", "tap NewAnswerManager.ClickSubmit");
				Assert.Equal("Jawaban terlalu pendek!", app.Label("PopUpManager/textBody"));

				// Typing into uiInput again replaces the short answer, and the accepted submit
				// shows an INFO popup instead of the error.
				app.Do("tap PopUpManager.SelectOk", "type NewAnswerManager.uiInput Manchester City lagi", "tap NewAnswerManager.ClickSubmit");
				Assert.Equal("INFO", app.Label("PopUpManager/textTitle"));
				Assert.Equal("Jawaban anda sudah dikirim. Terima kasih!", app.Label("PopUpManager/textBody"));

				app.Do("tap PopUpManager.SelectOk");
				// After Ok both the popup and the NewAnswer clone are gone, and the question
				// details screen shows the seeded question's title again.
				Assert.Null(app.Label("PopUpManager/textTitle"));
				Assert.Null(app.Label("NewAnswer(Clone)/textQuestionTitle"));
				Assert.Equal("Siapa juara Liga Inggris musim ini?", app.Label("QuestionMenuDetails(Clone)/textTitle"));
			}
		}

		[Fact]
		public void ComingBackToTheAppClaimsTheFreebieOrTheShareRewardOnce()
		{
			using (App app = new App())
			{
				app.SignIn();
				// The resume after the freebie's button is what pays the reward: the seeded 100
				// coins plus 50 gives 150.
				app.Do("tap TopBarManager.SelectMoreCoins", "tap FreebiesManager#0.ClickButtonLeft", "resume");
				Assert.Equal("Anda mendapatkan 50 koin dari Beri Rating!", app.Label("PopUpManager/textBody"));
				Assert.Equal("150", app.Label("TopBarManager/textCoin"));
				// A second resume shows no popup, so a reward is claimed only once per action.
				app.Do("tap PopUpManager.SelectOk", "resume");
				Assert.Null(app.Label("PopUpManager/textBody"));

				// Escape leaves the coins screen. The share reward then adds 5, so 150 + 5 = 155.
				app.Do("key Escape", "tap MenuQuestionItem#0.ClickQuestion", "tap QuestionItemDetailsManager.ClickShare", "resume");
				Assert.Equal("Terima kasih sudah membagikan! Anda mendapatkan 5 koin.", app.Label("PopUpManager/textBody"));
				app.Do("tap PopUpManager.SelectOk", "resume");
				Assert.Null(app.Label("PopUpManager/textBody"));
				Assert.Equal("155", app.Label("TopBarManager/textCoin"));
			}
		}

		[Fact]
		public void TheNativeAdInTheHeaderBannerIsClickedThroughTheAdNetwork()
		{
			using (App app = new App())
			{
				app.Do("key Escape");
				// The loop steps the rotation at most five times until the native ad's body shows,
				// so the test does not depend on the banner the rotation starts on.
				for (int i = 0; i < 5 && app.Label("bannerContentObject/textBody") != "Sponsored by Audience Network"; i++)
					app.Do("tap HeaderBannerManager.GoToNextBanner");
				app.Do("tap HeaderBannerItem.ButtonPressed");
				// The click is checked through the ad line in the screen text, not through any
				// change in the UI.
				Assert.Contains("ad native-click", app.screen);
			}
		}

		[Fact]
		public void EveryBannerShowsOnceInTheRotationALogolessOneWithItsOwnTextAndLink()
		{
			// This banner is added to the seeded banners through editSeed before the App is built.
			// It has an empty image, its own body and its own url.
			JsonObject noLogo = new JsonObject { ["index"] = 3, ["title"] = "Kuis Baru", ["body"] = "Ada kuis baru setiap minggu.", ["image"] = "",
				["url"] = "http://www.videoapp.example/promo/3" };
			using (App app = new App(editSeed: seed => seed["banners"].AsArray().Add(noLogo)))
			{
				app.Do("key Escape");
				// The loop first rotates to a known banner so the four bodies that follow are read
				// from a fixed point.
				for (int i = 0; i < 5 && app.Label("bannerContentObject/textTitle") != "Tebak Skor Mingguan"; i++)
					app.Do("tap HeaderBannerManager.GoToNextBanner");
				string[] next = new string[4];
				for (int i = 0; i < 4; i++)
				{
					app.Do("tap HeaderBannerManager.GoToNextBanner");
					next[i] = app.Label("bannerContentObject/textBody");
				}
				// The added banner shows second after the known one, and all four bodies differ,
				// so no banner repeats within the pass.
				Assert.Equal(new[] { "Bagikan kode referral anda dan dapatkan 50 koin!", "Ada kuis baru setiap minggu.", "Sponsored by Audience Network",
					"Jawab pertanyaan dan kumpulkan pulsa gratis!" }, next);

				// Stepping back twice from the fourth body lands on the added banner. Pressing it
				// opens that banner's own url.
				app.Do("tap HeaderBannerManager.GoToPrevBanner", "tap HeaderBannerManager.GoToPrevBanner", "tap HeaderBannerItem.ButtonPressed");
				Assert.Equal("Kuis Baru", app.Label("bannerContentObject/textTitle"));
				Assert.Contains("open-url http://www.videoapp.example/promo/3", app.screen);
			}
		}

		[Fact]
		public void ProfileAnswersPostTheScoreToFacebook()
		{
			TextWriter stderr = Console.Error;
			StringWriter log = new StringWriter();
			using (App app = new App())
			{
				// Debug mode is turned on before SignIn because the asserted line is written while
				// signing in.
				GlobalManager.instance.isDebugMode = true;
				try
				{
					// Synchronized serialises writes to the StringWriter. The finally puts the
					// real error stream back even if SignIn throws.
					Console.SetError(TextWriter.Synchronized(log));
					app.SignIn();
				}
				finally
				{
					Console.SetError(stderr);
				}
				Assert.Contains("===== ScoresPostedToFacebook : {\"success\":true}", log.ToString());
			}
		}

		[Theory]
		[InlineData(800, 600)]
		[InlineData(400, 300)]
		public void APickedPictureShowsCroppedOnTheOpenProfileScreen(int width, int height)
		{
			// A fresh Guid gives each theory case its own file.
			string file = Path.Combine(Path.GetTempPath(), "picked-" + Guid.NewGuid().ToString("N") + ".png");
			File.WriteAllBytes(file, new Texture2D(width, height).EncodeToPNG());
			try
			{
				// UNIMGPICKER_FILE points the picker at the written PNG. The finally clears the
				// variable and deletes the file.
				Environment.SetEnvironmentVariable("UNIMGPICKER_FILE", file);
				using (App app = new App())
				{
					app.Do("tap ImageManager.SelectImage");
					Texture picture = ProfileMenuManager.instance.textureProfilePic.mainTexture;
					Assert.NotNull(picture);
					// Both 800x600 and 400x300 come out as 640x640, so the picture is made square
					// at that size whether the source is larger or smaller.
					Assert.Equal(640, picture.width);
					Assert.Equal(640, picture.height);
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable("UNIMGPICKER_FILE", null);
				File.Delete(file);
			}
		}

		[Fact]
		public void TheSideBarShowsTheSignedInNameAndPicture()
		{
			using (App app = new App())
			{
				app.SignIn();
				app.Do("tap TopBarManager.DisplaySideBar");
				Assert.Equal("Tester Facebook", app.Label("SideBarManager/textProfileName"));
				Assert.NotNull(SideBarManager.instance.textureProfile.mainTexture);
			}
		}
	}
}
