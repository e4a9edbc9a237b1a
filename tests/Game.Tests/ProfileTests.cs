/*
 * Covers the pulsa wheel, coins for watching a video, trading points for pulsa and checks on the
 * phone number. Spin makes one spin through App.Do. Because the wheel keeps turning across frames,
 * Spin then waits until SpinWheel.instance reports it has stopped, before the popup is read. The
 * angle test instead calls SpinWheel directly and advances Engine one frame at a time to measure
 * the wheel between frames. Tests that set UNITY_ADS_NO_FILL clear it in finally, so later Apps
 * still get videos.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ProfileTests
	{
		/// <summary>
		/// Taps spin, lets the wheel turn a second, taps its stop button and runs frames until the wheel rests; returns the
		/// screen right after the spin tap.
		/// </summary>
		static string Spin(App app)
		{
			// The text returned by the spin tap is kept, because that is where a rewarded-video
			// line shows.
			string tapped = app.Do("tap ExchangePulsaManager.ClickSpin");
			app.Do("wait 1", "tap SpinWheel.StopTheWheel");
			// At most 60 waits of 5 bound the loop if the wheel never settles.
			for (int i = 0; i < 60 && SpinWheel.instance.wheelIsSpinning; i++) app.Do("wait 5");
			return tapped;
		}

		[Fact]
		public void SpinsPayTheCostAndAddTheServersPrizeAndTheThirdIsFreeAfterAVideo()
		{
			using (App app = new App())
			{
				app.SignIn();
				app.Do("tap TopBarManager.SelectMoreCoins", "tap ProfileMenuManager.SelectToggleExchangePulsa");
				Spin(app);
				// The first spin pays 250 from the server and costs 10 coins, so the seeded 100
				// drops to 90.
				Assert.Equal("250 PULSA!", app.Label("PopUpManager/textTitle"));
				Assert.Equal("250", app.Label("exchangePulsaManager/textPulsaAmount"));
				Assert.Equal("90", app.Label("TopBarManager/textCoin"));

				app.Do("tap PopUpManager.SelectOk");
				Spin(app);
				// The second spin pays 2,500 and costs another 10, leaving 80 coins.
				Assert.Equal("2,500 PULSA!", app.Label("PopUpManager/textTitle"));
				Assert.Equal("80", app.Label("TopBarManager/textCoin"));

				app.Do("tap PopUpManager.SelectOk");
				// The third spin comes after a rewarded video and costs nothing. Coins stay at 80,
				// the pulsa sums to 250 + 2,500 + 50 = 2,800, and the spin count without a video
				// goes back to 0.
				Assert.Contains("ad video rewardedVideo", Spin(app));
				Assert.Equal("50 PULSA!", app.Label("PopUpManager/textTitle"));
				Assert.Equal("2,800", app.Label("exchangePulsaManager/textPulsaAmount"));
				Assert.Equal("80", app.Label("TopBarManager/textCoin"));
				Assert.Equal(0, UserManager.instance.numSpinWithoutVideo);
			}
		}

		[Fact]
		public void AStoppedWheelSlowsDownFromWhereItIsAndComesToRestFromAnyAngle()
		{
			using (App app = new App())
			{
				app.Do("tap ProfileMenuManager.SelectToggleExchangePulsa");
				Transform wheel = SpinWheel.instance.transform;
				// 24 degrees a frame, the first turned at once: 14 more frames bring the fresh wheel round to 0, and 10 take
				// the next spin from its resting slot 264 degrees on.
				foreach (int frames in new[] { 14, 10 })
				{
					SpinWheel.instance.SpinTheWheel(2);
					for (int i = 0; i < frames; i++) Engine.Step();
					// The angle is read on the last frame before the stop. One frame later the
					// wheel may have moved forward at most one 24-degree step, taken modulo 360,
					// so a stop neither jumps ahead nor turns back.
					float stoppedAt = wheel.eulerAngles.z;
					SpinWheel.instance.StopTheWheel();
					Engine.Step();
					Assert.InRange((wheel.eulerAngles.z - stoppedAt + 360f) % 360f, 0f, 24.01f);
					// Up to 3000 frames bound the slow-down. The assert below shows the wheel came
					// to rest from both starting angles.
					for (int i = 0; i < 3000 && SpinWheel.instance.wheelIsSpinning; i++) Engine.Step();
					Assert.False(SpinWheel.instance.wheelIsSpinning);
				}
			}
		}

		[Fact]
		public void WithNoVideoToShowTheThirdSpinIsPaidAndTurnsToTheServersSlotAtOnce()
		{
			// The variable is set before the App is built and cleared in finally, so only this
			// test runs without video fill.
			System.Environment.SetEnvironmentVariable("UNITY_ADS_NO_FILL", "1");
			try
			{
				using (App app = new App())
				{
					app.SignIn();
					app.Do("tap TopBarManager.SelectMoreCoins", "tap ProfileMenuManager.SelectToggleExchangePulsa");
					Spin(app);
					app.Do("tap PopUpManager.SelectOk");
					Spin(app);
					app.Do("tap PopUpManager.SelectOk");
					// With no video the third spin is charged like the others: 90, 80, then 70
					// coins. The pulsa still reaches 2,800.
					Assert.DoesNotContain("ad video", Spin(app));
					Assert.Equal("50 PULSA!", app.Label("PopUpManager/textTitle"));
					Assert.Equal("2,800", app.Label("exchangePulsaManager/textPulsaAmount"));
					Assert.Equal("70", app.Label("TopBarManager/textCoin"));
					Assert.Equal(-1, SpinWheel.instance.targetNumber);
				}
			}
			finally
			{
				System.Environment.SetEnvironmentVariable("UNITY_ADS_NO_FILL", null);
			}
		}

		[Fact]
		public void WithFewerCoinsThanTheSpinCostASpinOnlyShowsThePopup()
		{
			using (App app = new App())
			{
				app.SignIn();
				app.Do("tap TopBarManager.SelectMoreCoins", "tap ProfileMenuManager.SelectToggleExchangePulsa");
				// Spins until fewer than 10 coins are left. Spins made after a video cost nothing,
				// so this takes more than ten spins to reach 0.
				while (UserManager.instance.coins >= 10)
				{
					Spin(app);
					app.Do("tap PopUpManager.SelectOk");
				}
				Assert.Equal("0", app.Label("TopBarManager/textCoin"));
				// The count is saved to show that a refused spin does not move the video cycle.
				int spins = UserManager.instance.numSpinWithoutVideo;
				app.Do("tap ExchangePulsaManager.ClickSpin");
				Assert.Equal("KOIN TIDAK CUKUP", app.Label("PopUpManager/textTitle"));
				Assert.False(SpinWheel.instance.wheelIsSpinning);
				Assert.Equal(spins, UserManager.instance.numSpinWithoutVideo);
			}
		}

		[Fact]
		public void AVideoWatchedOnTheCoinsTabPaysTheWatchAdFreebie()
		{
			using (App app = new App())
			{
				app.SignIn();
				app.Do("tap TopBarManager.SelectMoreCoins");
				// The tap's returned text holds the rewarded-video line, and the watch-ad freebie
				// adds 10 coins: 100 + 10 = 110.
				Assert.Contains("ad video rewardedVideo", app.Do("tap ExtraCoinsManager.SelectWatchVideo"));
				Assert.Equal("Anda mendapatkan 10 koin dari Tonton Video!", app.Label("PopUpManager/textBody"));
				Assert.Equal("110", app.Label("TopBarManager/textCoin"));
			}
		}

		[Fact]
		public void WithNoVideoToShowEachWatchAdTapShowsAFreshAdmobInterstitial()
		{
			System.Environment.SetEnvironmentVariable("UNITY_ADS_NO_FILL", "1");
			try
			{
				using (App app = new App())
				{
					app.SignIn();
					app.Do("tap TopBarManager.SelectMoreCoins");
					// A shown interstitial is used up; each tap shows a new one.
					for (int i = 0; i < 3; i++)
					{
						// The trailing newline makes the match end with this ad line.
						Assert.Contains("ad interstitial ca-app-pub-0000000000000000/2222222222\n", app.Do("tap ExtraCoinsManager.SelectWatchVideo"));
						app.Do("tap PopUpManager.SelectOk");
					}
				}
			}
			finally
			{
				System.Environment.SetEnvironmentVariable("UNITY_ADS_NO_FILL", null);
			}
		}

		[Fact]
		public void PointsTradeForTheLargestTierAfterConfirmingAndLeaveAHistoryRow()
		{
			using (App app = new App())
			{
				// SignIn(asBudi: true) uses an account holding 15,000 points: trading 10,000
				// leaves the 5,000 asserted below.
				app.SignIn(asBudi: true);
				app.Do("tap TopBarManager.SelectMoreCoins", "tap ProfileMenuManager.SelectToggleExchangePulsa", "tap ExchangePulsaManager.ClickExchange");
				Assert.Equal("MASUKKAN PULSA", app.Label("PopUpManager/textTitle"));
				// The largest tier the points cover, 10,000, is offered for the account's stored
				// phone number.
				Assert.Contains("memasukkan 10,000 pulsa ke nomor ponsel 081234567890?", app.Label("PopUpManager/textBody"));
				app.Do("tap PopUpManager.SelectYes");
				Assert.Equal("Pulsa 10,000 akan segera dikirim ke nomor 081234567890.", app.Label("PopUpManager/textBody"));
				Assert.Equal("5,000", app.Label("exchangePulsaManager/textPulsaAmount"));

				// The tab still offers the tier it computed when it opened; the server refuses it now.
				app.Do("tap PopUpManager.SelectOk", "tap ExchangePulsaManager.ClickExchange", "tap PopUpManager.SelectYes");
				// The second try is refused by the server, and the points stay at 5,000.
				Assert.StartsWith("Anda tidak memiliki pulsa yang cukup untuk ditukar", app.Label("PopUpManager/textBody"));
				Assert.Equal("5,000", app.Label("exchangePulsaManager/textPulsaAmount"));

				app.Do("tap PopUpManager.SelectOk", "tap ProfileMenuManager.SelectToggleScore");
				Assert.Equal("Pulsa 10,000", app.Label("itemHelper0/textBody"));
				Assert.Equal("10,000", app.Label("itemHelper0/textTitle"));
				// The history row hides the last four digits of the phone number.
				Assert.Equal("08123456****", app.Label("itemHelper0/textAction"));
				// There is only one history row, because the refused trade added none.
				Assert.Null(app.Label("itemHelper1/textBody"));

				// Opened again, the tab sees 5,000 points: below the lowest tier.
				app.Do("key Escape", "tap TopBarManager.SelectMoreCoins", "tap ProfileMenuManager.SelectToggleExchangePulsa", "tap ExchangePulsaManager.ClickExchange");
				Assert.Equal("PULSA TIDAK CUKUP", app.Label("PopUpManager/textTitle"));
			}
		}

		[Fact]
		public void APhoneNumberMustStartWith08AndHaveMoreThanSixDigitsToBeShownAndStored()
		{
			using (App app = new App())
			{
				app.SignIn();
				app.Do("tap TopBarManager.SelectMoreCoins");
				// "081234" has only six digits and "12345678" does not start with 08. Each gets
				// NOMOR SALAH, and no phone number is shown.
				foreach (string wrong in new[] { "081234", "12345678" })
				{
					app.Do("type ProfileMenuManager.inputPhoneNumber " + wrong, "tap ProfileMenuManager.ClickOnChangePhoneNumber");
					Assert.Equal("NOMOR SALAH", app.Label("PopUpManager/textTitle"));
					Assert.Null(app.Label("ProfileMenu(Clone)/textPhoneNumber"));
					app.Do("tap PopUpManager.SelectOk");
				}
				// Submitting with no accepted number shows the 08 message, and UserManager.phone
				// stays empty.
				app.Do("tap ProfileMenuManager.ClickOnSubmitPhoneNumber");
				Assert.Equal("Pastikan nomor ponsel anda menggunakan nomor ponsel yang berlaku di Indonesia (diawali 08).", app.Label("PopUpManager/textBody"));
				Assert.Equal("", UserManager.instance.phone);

				// "0812345" starts with 08 and has seven digits, so it is shown, stored and
				// confirmed in the popup.
				app.Do("tap PopUpManager.SelectOk", "type ProfileMenuManager.inputPhoneNumber 0812345", "tap ProfileMenuManager.ClickOnChangePhoneNumber",
					"tap ProfileMenuManager.ClickOnSubmitPhoneNumber");
				Assert.Equal("0812345", app.Label("ProfileMenu(Clone)/textPhoneNumber"));
				Assert.Equal("Nomor ponsel anda sudah disimpan: 0812345.", app.Label("PopUpManager/textBody"));
				Assert.Equal("0812345", UserManager.instance.phone);
			}
		}
	}
}
