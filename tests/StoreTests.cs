using Market;
using OnePF;
using Xunit;

namespace RaceTheTraffic.Tests
{
	public class StoreTests
	{
		static Store S { get { return Store.Instance; } }

		static float Coins { get { return S.FindCoin().Stock; } }

		// the garage (its unlock-all offer refused unpaid), then the store screen with purchases approved
		static Play Shop()
		{
			Play p = Play.Menu().Run("tap btn_play");
			// Approval is set only after the garage, so the unlock-all offer refused there stays
			// unpaid.
			OpenIAB.TestApproves = true;
			return p.Run("tap btn_store");
		}

		[Fact]
		public void CoinsBuyACarAndItsUpgradesUpToLevel3()
		{
			new Play();
			TicketCar car = S.FindCarTicket(ePlayerCarType.CarShelby);
			TicketCarUpgrade up = S.FindUpgradeTicket(ePlayerCarType.CarShelby, eUpgradeType.Engine);
			S.buyCar(car);
			S.buyCarUpgrade(up);
			// Without coins, neither purchase changes anything.
			Assert.False(car.IsBought());
			Assert.Equal(0, up.upgradeLevel);
			// coins as races would win them: the car's price exactly, then enough for four levels (10,000, 20,000, 30,000, 40,000)
			S.Give(S.FindCoin(), 20000);
			S.buyCar(car);
			Assert.True(car.IsBought());
			Assert.Equal(0, Coins);
			S.Give(S.FindCoin(), 100000);
			for (int i = 0; i < 4; i++)
				S.buyCarUpgrade(up);
			S.buyCar(car);
			// The fourth try is refused at level 3, so 10,000 + 20,000 + 30,000 is taken and
			// 40,000 is left. The car's second purchase charges nothing.
			Assert.Equal(3, up.upgradeLevel);
			Assert.Equal(1, car.Quantity);
			Assert.Equal(40000, Coins);
			Assert.Equal(3, S.getUpgradesQuantity());
			Play.NoErrors();
		}

		[Fact]
		public void AnApprovedCoinPackCreditsItsCoinsOnly()
		{
			// the garage's unlock-all offer was refused on the way: its pending purchase must not come back with this one
			Play p = Shop().Run("tap btn_buy3");
			Assert.Equal(150000, Coins);
			// The screen shows the balance with a thousands separator.
			Assert.Contains("text coins: 150,000", p.Look());
			// coins take the ads away too (the screen hides that button)
			Assert.True(S.FindTicket("removeads").IsBought());
			Assert.False(S.FindTicket("unlockall").IsBought() || S.FindCarTicket(ePlayerCarType.CarShelby).IsBought());
			Play.NoErrors();
		}

		[Fact]
		public void UnlockAllGivesEveryCarAndNoAdsAndBuyOnceTicketsSellOnce()
		{
			string look = Shop().Run("tap btn_unlock_all").Look();
			Assert.DoesNotContain("btn_remove_ads", look);
			Assert.DoesNotContain("btn_unlock_all", look);
			Assert.True(S.FindTicket("removeads").IsBought());
			S.BuyUnlockAll(null);
			S.buyRemoveAds(null);
			// Buying again, even with a null argument, leaves each quantity at 1.
			Assert.Equal(1, S.FindTicket("unlockall").Quantity);
			Assert.Equal(1, S.FindTicket("removeads").Quantity);
			// Every car type below MaxCars is owned exactly once.
			for (ePlayerCarType c = 0; c < ePlayerCarType.MaxCars; c++)
				Assert.Equal(1, S.FindCarTicket(c).Quantity);
			Play.NoErrors();
		}
	}
}
