/*
 * One ticket per car and upgrade type, whose truncated quantity is its level; the next level's
 * price grows with both the level and the car index.
 */
namespace Market
{
	public class TicketCarUpgrade : Ticket
	{
		public const int MaxLevel = 3;

		public TicketCarUpgrade(ePlayerCarType car, eUpgradeType type) : base(car + "_" + type, false)
		{
			Car = car;
			Type = type;
		}

		public ePlayerCarType Car { get; private set; }
		public eUpgradeType Type { get; private set; }
		public int upgradeLevel { get { return (int)Quantity; } }
		// next level: 5,000 x level x (car + 1)
		public float actualPrice { get { return 5000f * (upgradeLevel + 1) * ((int)Car + 1); } }
	}
}
