/*
 * Buys one in-app product through OpenIAB and, once the purchase succeeds, hands the ticket's
 * quantity to the Store. The constructor subscribes to the IAPListener singleton's success,
 * failure and billing-not-supported events. Whichever of these fires first raises Success or Fail
 * and unsubscribes all three handlers. Excecute only starts the purchase; the outcome arrives
 * later through those events.
 */
using UnityEngine;
using OnePF;

namespace Market
{
	public class TransactionIAP : ITransaction
	{
		public TransactionIAP(Ticket ticket, float quantity, bool buyOnce)
		{
			m_ticket = ticket;
			m_buyOnce = buyOnce;
			m_quantity = quantity;

			// Handlers listen from construction onward, and none of them checks which product a
			// reported result belongs to.
			IAPListener.Instance.PurchaseSucceded += PurchaseSucceded;
			IAPListener.Instance.PurchaseFailed += PurchaseFailed;
			IAPListener.Instance.BillingNotSupported += BillingNotSupported;
		}
		
		// Interface
		public event TransactionHandler Success;
		public event TransactionHandler Fail;
		
		/// <summary>
		/// Price always reads 0 and Exchange always reads null; their setters discard the value.
		/// </summary>
		public float Price { get { return 0; } set {} }
		public float Quantity { 
			get { return m_quantity; } 
			set { m_quantity = value; }
		}
		public Ticket Ticket { 
			get { return m_ticket; } 
			set { m_ticket = value; }
		}
		public Currency Exchange { get { return null; } set {} }
		public bool BuyOnce { get { return m_buyOnce; } set { m_buyOnce = value; } }

		public virtual bool Excecute ()
		{
			// A one-time ticket that is already owned fails at once, raising Fail synchronously
			// and returning false without contacting the store.
			if(BuyOnce && Ticket.IsBought())
			{
				if(Fail != null) Fail(this);
				return false;
			}
			if(Ticket.IsIAP()) 
			{ 
				// The purchase completes asynchronously, so true means only that it was requested,
				// not that it succeeded.
				OpenIAB.purchaseProduct(Ticket.IdIAP, "");
				return true;	
			}

			// Tickets not marked as IAP return false without raising either event.
			return false;
		}

		// Private
		protected float m_quantity;
		protected Ticket m_ticket;
		private bool m_buyOnce;

		virtual protected void PurchaseSucceded(Purchase obj)
		{
			// Success is raised only when the Store accepts the grant; if Give returns false
			// neither event fires, yet all handlers still unsubscribe.
			if(Store.Instance.Give(Ticket,Quantity) && Success != null) Success(this);
			
			IAPListener.Instance.PurchaseSucceded -= PurchaseSucceded;
			IAPListener.Instance.PurchaseFailed -= PurchaseFailed;
			IAPListener.Instance.BillingNotSupported -= BillingNotSupported;
		}

		virtual protected void PurchaseFailed(string obj)
		{
			if(Fail != null) Fail(this);

			IAPListener.Instance.PurchaseSucceded -= PurchaseSucceded;
			IAPListener.Instance.PurchaseFailed -= PurchaseFailed;
			IAPListener.Instance.BillingNotSupported -= BillingNotSupported;
		}

		virtual protected void BillingNotSupported(string obj)
		{
			if(Fail != null) Fail(this);

			IAPListener.Instance.PurchaseSucceded -= PurchaseSucceded;
			IAPListener.Instance.PurchaseFailed -= PurchaseFailed;
			IAPListener.Instance.BillingNotSupported -= BillingNotSupported;
		}
	}
}
