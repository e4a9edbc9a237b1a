/*
 * Drives the app through Facebook sign-in with a referral code and checks the new user on screen,
 * both right away and after app.Start restarts the app on the same saved data. Each test builds
 * its own App, which is disposed at the end of the using block, and sends taps and key presses to
 * it as strings through app.Do. app.Label reads a label's text and returns null when that label is
 * not shown. One test points FACEBOOK_TEST_USER_FILE at a missing file so that sign-in fails. The
 * last test deletes the saved data folder to act as a fresh install.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SignInTests
	{
		[Fact]
		public void FacebookAndATypedReferralCodeCreateTheUserAndARestartRestoresIt()
		{
			using (App app = new App())
			{
				app.Do("tap ProfileMenuManager.SelectFacebook", "tap LoginManager.SelectKeyboardConfirm", "tap LoginManager.SelectX",
					"tap LoginManager.SelectKeyboardDelete");
				// After the delete tap, each letter is typed by its own LoginManager Select
				// method, so the label shows the six letters in order.
				foreach (char key in "BUDIKU") app.Do("tap LoginManager.Select" + key);
				Assert.Equal("BUDIKU", app.Label("Login(Clone)/textReferralInput/label"));
				app.Do("tap LoginManager.ClickSubmitReferral");
				// Once submitted, the referral input leaves the screen, and the coins of 100 and
				// level 1 show that the user was created.
				Assert.Null(app.Label("Login(Clone)/textReferralInput/label"));
				Assert.Equal("100", app.Label("TopBarManager/textCoin"));
				Assert.Equal("Level 1 [Pemula]", app.Label("ProfileMenu(Clone)/textLevel"));
				string code = app.Label("ProfileMenu(Clone)/textReferralCode");
				Assert.Matches(new Regex(@"^\[b\]Kode Referral: [A-Z]{6}\[/b\]$"), code);
				Assert.Equal("Halaman 1 / 3", app.Label("goMainMenu/textPage"));

				// Restarts on the same saved data, so the coins and the account menu still show
				// the stored user and the same referral code.
				app.Start();
				Assert.Null(app.Label("ProfileMenu(Clone)/textLevel"));
				Assert.Equal("100", app.Label("TopBarManager/textCoin"));
				app.Do("tap TopBarManager.SelectAccount");
				Assert.Equal("Tester Facebook", app.Label("AccountMenu(Clone)/textProfileName"));
				Assert.Equal(code, app.Label("AccountMenu(Clone)/textReferralCode"));
				Assert.Equal("Level 1 [Pemula]", app.Label("AccountMenu(Clone)/textLevel"));
			}
		}

		[Fact]
		public void AFailedFacebookSignInLeavesAGuestWhoCanSignInAfterwards()
		{
			using (App app = new App())
			{
				Environment.SetEnvironmentVariable("FACEBOOK_TEST_USER_FILE", Path.Combine(Application.persistentDataPath, "missing.json"));
				try
				{
					app.Do("tap ProfileMenuManager.SelectFacebook", "tap LoginManager.SelectKeyboardConfirm");
				}
				finally
				{
					// Cleared in finally so that a failing tap cannot leave the missing file set
					// for later tests.
					Environment.SetEnvironmentVariable("FACEBOOK_TEST_USER_FILE", null);
				}
				Assert.DoesNotContain("error", app.screen);
				Assert.True(string.IsNullOrEmpty(UserManager.instance.fbId));
				Assert.False(FacebookManager.instance.isLogginIn);

				app.Do("tap LoginManager.SelectKeyboardConfirm", "tap LoginManager.ClickSubmitReferral");
				Assert.Equal("100", app.Label("TopBarManager/textCoin"));
			}
		}

		[Fact]
		public void ATypedReferralCodeCreditsItsOwner()
		{
			using (App app = new App())
			{
				// A tab pasted into the code is dropped before it is sent.
				app.SignIn("BUDI\tKU", closeProfile: false);
				Assert.Equal("100", app.Label("TopBarManager/textCoin"));

				// Budi signs in on a fresh install.
				Directory.Delete(Application.persistentDataPath, true);
				app.Start();
				app.SignIn(asBudi: true, closeProfile: false);
				// 300 seeded + 50 for the one referral + 20 for the "Ajak Teman" achievement it completes.
				Assert.Equal("370", app.Label("TopBarManager/textCoin"));
				Assert.Equal("[b]Kode Referral: BUDIKU[/b]", app.Label("ProfileMenu(Clone)/textReferralCode"));
			}
		}
	}
}
