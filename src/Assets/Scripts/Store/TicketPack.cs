/*
 * A ticket that carries an array of item ids and quantities, passed as params.
 */
namespace Market
{
	public class TicketPack : Ticket
	{
		public class Item
		{
			public string item;
			public float quantity;
		}

		public TicketPack(string id, bool iap, params Item[] items) : base(id, iap)
		{
			Items = items;
		}

		public Item[] Items { get; private set; }
	}
}
