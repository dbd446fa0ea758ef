/// <summary>
/// Three upgrade kinds as int values, numbered 0 to 2 in declared order.
/// </summary>
public enum eUpgradeType : int
{
	Engine,
	Handling,
	Brake
}
