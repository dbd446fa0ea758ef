/*
 * Contract for items that write themselves to a SimpleJSON node and read themselves back from one.
 */
namespace Market {
	public interface IItemStorageable 
	{
		SimpleJSON.JSONNode Node();
		void Parse(SimpleJSON.JSONNode node);
	}

}
