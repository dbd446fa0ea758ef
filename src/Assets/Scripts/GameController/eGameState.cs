/*
 * Game states as int values, numbered from 0 for play up to 4 for revive in declared order.
 */
using UnityEngine;

public enum eGameState : int
{
	play,
	end,
	pause,
	begin,
	revive
}
