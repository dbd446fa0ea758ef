/*
 * A ticket for one car, with the car enum's name as its id and a fixed coin price.
 */
namespace Market
{
	public class TicketCar : Ticket
	{
		public TicketCar(ePlayerCarType car, float price) : base(car.ToString(), false)
		{
			Car = car;
			getPrice = price;
		}

		public ePlayerCarType Car { get; private set; }
		public float getPrice { get; private set; }
	}
}
