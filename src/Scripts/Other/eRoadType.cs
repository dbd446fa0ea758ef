/*
 * Road segment kinds as int values, numbered 0 to 6 in declared order.
 */
using UnityEngine;

public enum eRoadType : int
{
	RoadField,
	RoadFieldEnd,
	RoadConstruction,
	RoadBridge,
	RoadBridgeEnd,
	RoadCity,
	RoadPort,
}
