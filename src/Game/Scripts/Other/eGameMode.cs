/*
 * Game modes as int values: OneWay 0, TwoWay 1, Race 2.
 */
using UnityEngine;

public enum eGameMode : int
{
	OneWay,
	TwoWay,
	Race
}
