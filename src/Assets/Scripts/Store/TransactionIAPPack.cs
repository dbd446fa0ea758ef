/*
 * Buys a pack as a single in-app product and, after the store confirms it, grants the pack ticket
 * and runs each bundled transaction. The constructor copies the items into an array and subscribes
 * to the IAPListener events. Excecute only requests the purchase, and the handlers later raise
 * Success or Fail. These handlers never unsubscribe, so they keep reacting to later listener
 * events.
 */
using UnityEngine;
using System.Collections;
using OnePF;

namespace Market
{
	public class TransactionIAPPack : ITransaction
	{
		public TransactionIAPPack(Ticket ticket, System.Collections.Generic.IEnumerable<ITransaction> items, bool buyOnce)
		{
			m_ticket = ticket;
			m_buyOnce = buyOnce;

			// Two passes over items, first counting and then copying, so the sequence must yield
			// the same elements twice; three items give an array of length 3.
			int cnt= 0;
			foreach (var item in items)
			{
				cnt++;
			}
			m_items = new ITransaction[cnt];
			cnt = 0;
			foreach (var item in items)
			{
				m_items[cnt++] = item;
			}

			IAPListener.Instance.PurchaseSucceded += PurchaseSucceded;
			IAPListener.Instance.PurchaseFailed += PurchaseFailed;
			IAPListener.Instance.BillingNotSupported += BillingNotSupported;
		}
		
		// Interface
		public event TransactionHandler Success;
		public event TransactionHandler Fail;
		
		public float Price { get { return 0; } set {} }
		/// <summary>
		/// Quantity is fixed at 1, so a successful purchase grants exactly one pack ticket.
		/// </summary>
		public float Quantity { get { return 1; } set {} }
		public Ticket Ticket { get { return m_ticket; } set { m_ticket = value; } }
		public ITransaction[] Items { get { return m_items; } }
		public Currency Exchange { get { return null; } set {} }
		public bool BuyOnce { get { return m_buyOnce; } set { m_buyOnce = value; } }
		
		public virtual bool Excecute ()
		{
			if(BuyOnce && Ticket.IsBought())
			{
				if(Fail != null) Fail(this);
				return false;
			}
			if(Ticket.IsIAP()) 
			{ 
				OpenIAB.purchaseProduct(Ticket.IdIAP, "");
				return true;	
			}
			
			return false;
		}
		
		// Private
		protected Ticket m_ticket;
		protected ITransaction[] m_items;
		private bool m_buyOnce;

		virtual protected void PurchaseSucceded(Purchase obj)
		{
			if(Store.Instance.Give(Ticket, Quantity))
			{
				// Bundled items run only after the pack ticket is granted; their return values and
				// events are ignored here.
				foreach (var item in m_items) {
					item.Excecute();
				}
				// Success fires even if some bundled items failed.
				if(Success != null) Success(this);
			}
		}
		
		virtual protected void PurchaseFailed(string obj)
		{
			if(Fail != null) Fail(this);
		}

		virtual protected void BillingNotSupported(string obj)
		{
			if(Fail != null) Fail(this);
		}
	}
}
