/// <summary>
/// Pairs one eInputMode for acceleration with one for steering; neither field limits which
/// eInputMode value it holds.
/// </summary>
public struct sInputMode
{
	public eInputMode accelerateMode;
	public eInputMode turnMode;
}
