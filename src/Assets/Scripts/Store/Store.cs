/*
 * Keeps the player's items and coin balance in memory and mirrors all of them into one JSON string
 * in PlayerPrefs. The singleton is built lazily: it creates a fixed catalogue, overlays any saved
 * quantities by id, and subscribes to the billing plugin's restore event. Coin purchases go
 * through Take and then Give, and each of these saves at once. In-app purchases wrap tickets in
 * transactions whose Success callbacks grant the goods. Car and upgrade ids are built from enum
 * names, so those names are also the save keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using OnePF;

namespace Market
{
	public class Store
	{
		const string PrefsKey = "Market.Store";
		/// <summary>
		/// Coin price per car, indexed by the car enum's integer value; Load reads one entry for
		/// each car below MaxCars, so this array needs at least that many entries.
		/// </summary>
		static readonly float[] CarPrices = { 0f, 20000f, 60000f, 150000f, 300000f };

		static Store s_instance;
		public static Store Instance
		{
			get
			{
				if(s_instance == null)
				{
					s_instance = new Store();
					s_instance.Load();
					// Subscribed only when the instance is first made, so a later Load call, as in
					// resetGame, adds no second handler.
					OpenIABEventManager.restoreSucceededEvent += s_instance.RestoreSucceded;
				}
				return s_instance;
			}
		}

		public event Action restoreTransactionSucceded;

		private List<Ticket> m_tickets;
		private List<Currency> m_currencies;

		// Catalogue, then what was saved
		public void Load()
		{
			m_currencies = new List<Currency> { new Currency("coins") };
			m_tickets = new List<Ticket> { new Ticket("removeads", true), new Ticket("unlockall", true) };
			for(int i = 1; i <= 4; ++i) m_tickets.Add(new Ticket("coins" + i, true));
			for(ePlayerCarType car = 0; car < ePlayerCarType.MaxCars; ++car)
			{
				// Each car gets a purchase ticket and one upgrade ticket per upgrade type, with
				// ids such as CarPontiac and CarPontiac_ followed by the type name.
				m_tickets.Add(new TicketCar(car, CarPrices[(int)car]));
				foreach(eUpgradeType type in Enum.GetValues(typeof(eUpgradeType)))
					m_tickets.Add(new TicketCarUpgrade(car, type));
			}
			// The Pontiac starts owned; a saved value for its id replaces this below.
			FindCarTicket(ePlayerCarType.CarPontiac).Quantity = 1;

			string saved = PlayerPrefs.GetString(PrefsKey, "");
			// With no save, for example right after PlayerPrefs.DeleteAll, the fresh catalogue
			// stays with zero quantities and zero coins.
			if(saved == "") return;
			SimpleJSON.JSONNode root = SimpleJSON.JSONNode.Parse(saved);
			// Only ids found in the save are read; all others keep the defaults set above.
			foreach(Ticket t in m_tickets) if(root[t.Id] != null) t.Parse(root[t.Id]);
			foreach(Currency c in m_currencies) if(root[c.Id] != null) c.Parse(root[c.Id]);
		}

		public void Save()
		{
			SimpleJSON.JSONClass root = new SimpleJSON.JSONClass();
			foreach(Ticket t in m_tickets) root[t.Id] = t.Node();
			foreach(Currency c in m_currencies) root[c.Id] = c.Node();
			// The whole store is rewritten on every call, so each Give or Take serialises
			// everything.
			PlayerPrefs.SetString(PrefsKey, root.ToString());
		}

		public Ticket FindTicket(string id) { return m_tickets.Find(t => t.Id == id); }
		public Currency FindCurrency(string id) { return m_currencies.Find(c => c.Id == id); }
		public Currency FindCoin() { return FindCurrency("coins"); }
		/// <summary>
		/// A missing id gives null, and an id that belongs to another kind of ticket makes the cast
		/// throw.
		/// </summary>
		public TicketCar FindCarTicket(ePlayerCarType car) { return (TicketCar)FindTicket(car.ToString()); }
		public TicketCarUpgrade FindUpgradeTicket(ePlayerCarType car, eUpgradeType type) { return (TicketCarUpgrade)FindTicket(car + "_" + type); }

		public int getUpgradesQuantity()
		{
			int n = 0;
			// Sums levels over all cars and types; for example, two upgrades at level 3 and one at
			// level 1 give 7.
			foreach(Ticket t in m_tickets) if(t is TicketCarUpgrade) n += ((TicketCarUpgrade)t).upgradeLevel;
			return n;
		}

		/// <summary>
		/// Adds the quantity with no upper bound, so callers enforce limits such as MaxLevel.
		/// </summary>
		public bool Give(Ticket ticket, float quantity)
		{
			ticket.Quantity += quantity;
			Save();
			return true;
		}

		public bool Give(Currency currency, float quantity)
		{
			currency.Stock += quantity;
			Save();
			return true;
		}

		public bool Enough(Currency currency, float quantity) { return currency.Stock >= quantity; }

		public bool Take(Currency currency, float quantity)
		{
			// A short balance changes nothing: 15000 coins against a price of 20000 returns false
			// and saves nothing.
			if(!Enough(currency, quantity)) return false;
			currency.Stock -= quantity;
			Save();
			return true;
		}

		// Paid in coins
		public void buyCar(TicketCar ticket)
		{
			// An owned car is never charged again, and a failed Take leaves both the coins and the
			// ticket untouched.
			if(!ticket.IsBought() && Take(FindCoin(), ticket.getPrice)) Give(ticket, 1);
		}

		public void buyCarUpgrade(TicketCarUpgrade ticket)
		{
			// At level 3 nothing is taken; otherwise the price is read before the level rises, so
			// level 0 on car index 1 costs 10000.
			if(ticket.upgradeLevel < TicketCarUpgrade.MaxLevel && Take(FindCoin(), ticket.actualPrice)) Give(ticket, 1);
		}

		// In-app purchases; buying coins also removes the ads (GuiStore hides its button then)
		public void BuyCoins(string sku, float coins, TransactionHandler handler)
		{
			ITransaction trans = new TransactionIAP(FindTicket(sku), coins, false);
			// Coins come from the transaction's Quantity when Success fires, and removeads is
			// granted together with them.
			trans.Success += t => { Give(FindCoin(), t.Quantity); GiveOnce("removeads"); };
			Excecute(trans, handler);
		}

		public void buyRemoveAds(TransactionHandler handler)
		{
			// When ads are already removed nothing runs, so the handler is not called.
			if(!FindTicket("removeads").IsBought()) Excecute(new TransactionIAP(FindTicket("removeads"), 1, true), handler);
		}

		// Every car and no ads
		public void BuyUnlockAll(TransactionHandler handler)
		{
			if(FindTicket("unlockall").IsBought()) return;
			List<TicketPack.Item> items = new List<TicketPack.Item>();
			// Lists, one each, the cars and removeads not owned at call time; anything gained
			// afterwards is not reflected in the pack.
			foreach(Ticket t in m_tickets)
				if((t is TicketCar || t.Id == "removeads") && !t.IsBought()) items.Add(new TicketPack.Item { item = t.Id, quantity = 1 });
			TicketPack pack = new TicketPack("unlockall_items", false, items.ToArray());
			Excecute(new TransactionIAPPack(FindTicket("unlockall"), new ITransaction[] { new TransactionVirtualPack(0, 1, pack, FindCoin(), false) }, true), handler);
		}

		public void restoreTransactions()
		{
			OpenIAB.restoreTransactions();
		}

		private void RestoreSucceded()
		{
			if(restoreTransactionSucceded != null) restoreTransactionSucceded();
		}

		private void GiveOnce(string id)
		{
			// Gives 1 only when none is owned, so repeated coin purchases leave removeads at 1.
			if(!FindTicket(id).IsBought()) Give(FindTicket(id), 1);
		}

		private void Excecute(ITransaction trans, TransactionHandler handler)
		{
			// A null handler is allowed; the transaction then runs with only the Success handlers
			// already attached.
			if(handler != null) trans.Success += handler;
			trans.Excecute();
		}
	}
}
