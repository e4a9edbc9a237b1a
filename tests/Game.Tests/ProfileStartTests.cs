/*
 * Checks the coins tab that opens on a fresh start without sign-in. It covers the watch-ad offer,
 * the seeded freebies laid out two per row, the empty referral label, the switch between tabs and
 * where each wheel prize lands. The second test removes one seeded freebie through editSeed so the
 * last row is left half full.
 */
using Xunit;

namespace Game.Tests
{
	public class ProfileStartTests
	{
		[Fact]
		public void FirstStartOpensMoreCoinsWithTheSeededFreebiesAndWheelPrizes()
		{
			using (App app = new App())
			{
				// The watch-ad offer has its own labels; the six others fill three rows of two, in seed order.
				Assert.Equal("Tonton Video", app.Label("extraCoinsManager/textWatchAdName"));
				Assert.Equal("+ 10", app.Label("extraCoinsManager/textWatchAdAmount"));
				Assert.Equal("Beri Rating", app.Label("FreebiesItemSet(Clone)/textLeftTop"));
				Assert.Equal("+ 50", app.Label("FreebiesItemSet(Clone)/textLeftAmount"));
				Assert.Equal("Like Facebook", app.Label("FreebiesItemSet(Clone)/textRightTop"));
				// Label gives the first row's right offer, so a later row's right offer is looked
				// for in the screen text instead.
				Assert.Contains("FreebiesItemSet(Clone)/textRightTop: Follow Instagram Timnas", app.screen);
				// Without sign-in nothing follows the bold referral label.
				Assert.Equal("[b]Kode Referral: [/b]", app.Label("ProfileMenu(Clone)/textReferralCode"));

				// The offers belong to the coins tab alone.
				app.Do("tap ProfileMenuManager.SelectToggleScore");
				Assert.DoesNotContain("FreebiesItemSet", app.screen);
				Assert.Null(app.Label("extraCoinsManager/textWatchAdName"));
				app.Do("tap ProfileMenuManager.SelectToggleCoin");
				Assert.Equal("Beri Rating", app.Label("FreebiesItemSet(Clone)/textLeftTop"));

				// Wheel prizes 50, 100, 250, 500, 1000, 100, 50, 2500: entry n lands on slot n + 2, wrapping.
				app.Do("tap ProfileMenuManager.SelectToggleExchangePulsa");
				// Entry 0 (50) lands on slot 2 and entry 4 (1000) on slot 6. Entry 6 (50) wraps to
				// slot 0, and entry 7 (2500) wraps to slot 1.
				Assert.Equal("50", app.Label("textPrize/textPrize2"));
				Assert.Equal("1000", app.Label("textPrize/textPrize6"));
				Assert.Equal("50", app.Label("textPrize/textPrize0"));
				Assert.Equal("2500", app.Label("textPrize/textPrize1"));
				Assert.Equal("10", app.Label("exchangePulsaManager/textSpinCost"));
			}
		}

		[Fact]
		public void WithAnOddNumberOfOffersTheLastRowHasOnlyItsLeftOffer()
		{
			// Removing index 6 leaves the watch-ad offer and five others, so there are three rows
			// and only two right-hand offers.
			using (App app = new App(editSeed: seed => seed["freebies"].AsArray().RemoveAt(6)))
			{
				// The left labels of every row are collected in order, one per FreebiesItemSet.
				Assert.Equal(new[] { "Beri Rating", "Follow Instagram", "Subscribe YouTube" }, AccountTests.Labels(app, "FreebiesItemSet(Clone)/textLeftTop"));
				Assert.Equal(new[] { "Like Facebook", "Follow Twitter" }, AccountTests.Labels(app, "FreebiesItemSet(Clone)/textRightTop"));
			}
		}
	}
}
