/// <summary>
/// Control options as int values: three for steering followed by three for acceleration.
/// </summary>
public enum eInputMode : int
{
	turnTouchButton,
	turnAccelerometer,
	turnTouchArea,
	accelerateTouchButton,
	accelerateAutomatic,
	accelerateTouchArea,
}
