/*
 * Holds one named currency's balance as a float, saved and loaded as a single JSON number.
 */
namespace Market
{
	public class Currency : IItemStorageable
	{
		public Currency(string id)
		{
			Id = id;
		}

		public string Id { get; private set; }
		public float Stock { get; set; }

		public SimpleJSON.JSONNode Node() { return new SimpleJSON.JSONData(Stock); }
		public void Parse(SimpleJSON.JSONNode node) { Stock = node.AsFloat; }
	}
}
