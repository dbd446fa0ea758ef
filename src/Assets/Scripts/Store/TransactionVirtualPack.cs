/*
 * Buys a pack with in-game currency, once per unit of quantity. For each unit it checks the
 * balance, grants the pack ticket, then grants every item listed in the pack and finally takes the
 * price. Each item is looked up first as a ticket and otherwise as a currency. The whole run
 * raises Success or Fail synchronously before returning.
 */
using UnityEngine;

namespace Market
{
	public class TransactionVirtualPack : ITransaction
	{
		public TransactionVirtualPack(float price, int quantity, TicketPack ticket, Currency currency, bool buyOnce)
		{
			m_price = price;
			m_currency = currency;
			m_quantity = quantity;
			m_ticket = ticket;
			m_buyOnce = buyOnce;
		}

		// Interface
		public event TransactionHandler Success;
		public event TransactionHandler Fail;

		public float Price { get { return m_price; } set { m_price = value; } }
		/// <summary>
		/// Quantity is stored as an int, so setting 2.7 keeps 2.
		/// </summary>
		public float Quantity { get { return m_quantity; } set { m_quantity = (int)value; } }
		/// <summary>
		/// The setter casts, so assigning a Ticket that is not a TicketPack throws
		/// InvalidCastException.
		/// </summary>
		public Ticket Ticket { get { return m_ticket; } set { m_ticket = (TicketPack)value; } }
		public Currency Exchange { get { return m_currency; } set { m_currency = value; } }
		public bool BuyOnce { get { return m_buyOnce; } set { m_buyOnce = value; } }
		
		public bool Excecute ()
		{
			if(BuyOnce && Ticket.IsBought())
			{
				if(Fail != null) Fail(this);
				return false;
			}
			
			bool b = true;
			// Each unit is priced separately: with quantity 3 and price 100 the balance is checked
			// and 100 taken three times. A unit that cannot be afforded marks failure while later
			// units still try. Quantity 0 skips the loop and succeeds.
			for (int i = 0; i < m_quantity; ++i) {
				if(Store.Instance.Enough(Exchange, Price))
				{
					if(Store.Instance.Give(Ticket,1))
					{
						
						foreach (var itemInPack in m_ticket.Items) {
							
							Ticket t = Store.Instance.FindTicket(itemInPack.item);
							// Items that match neither a ticket nor a currency are skipped without
							// any error.
							if(t != null)
							{
								Store.Instance.Give(t, itemInPack.quantity);
							}else{
								Currency c = Store.Instance.FindCurrency(itemInPack.item);
								if(c!=null)
								{
									Store.Instance.Give(c, itemInPack.quantity);
								}
							}
						}
						// Payment is taken after the contents are granted; if Take fails the goods
						// are kept but the result becomes failure.
						if(!Store.Instance.Take(Exchange, Price)) b = false;
					}
					else b = false; 
				}
				else b = false;
			}
			
			// A single failed unit makes the whole call fail, while units already granted stay
			// granted.
			if(b)
			{
				if(Success!=null) Success(this);
				return true;
			}
			else
			{
				if(Fail!=null) Fail(this);
				return false;
			}
		}

		// Private
		private float m_price;
		private int m_quantity;
		private TicketPack m_ticket;
		private Currency m_currency;
		private bool m_buyOnce;
	}
}
