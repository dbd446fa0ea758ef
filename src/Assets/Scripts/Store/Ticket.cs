/*
 * Counts owned units of an item as a float saved as a JSON number; any positive quantity means
 * bought, and only iap tickets get an IAP id.
 */
namespace Market
{
	public class Ticket : IItemStorageable
	{
		public Ticket(string id, bool iap)
		{
			Id = id;
			if(iap) IdIAP = id;
		}

		public string Id { get; private set; }
		public string IdIAP { get; private set; }
		public float Quantity { get; set; }

		public bool IsBought() { return Quantity > 0; }
		public bool IsIAP() { return IdIAP != null; }

		public SimpleJSON.JSONNode Node() { return new SimpleJSON.JSONData(Quantity); }
		public void Parse(SimpleJSON.JSONNode node) { Quantity = node.AsFloat; }
	}
}
