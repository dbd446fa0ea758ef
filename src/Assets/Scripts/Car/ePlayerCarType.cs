/*
 * Player car kinds as int values; MaxCars, valued 5, counts the five entries before it.
 */
using UnityEngine;	

public enum ePlayerCarType : int
{
	CarPontiac,
	CarShelby,
	CarMercedes,
	CarMcLaren,
	CarBugatti,
	MaxCars
}
