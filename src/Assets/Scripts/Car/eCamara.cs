/*
 * Camera choices as int values; MaxCamaras, valued 3, equals the count of entries before it.
 */
using UnityEngine;

public enum eCamara : int
{
	Camara1,
	Camara2,
	Camara3,
	MaxCamaras		
}
