/*
 * Three material colours as int values, numbered 0 to 2 in declared order.
 */
using UnityEngine;

public enum eColorMaterial : int
{
	Rojo,
	Azul,
	Verde
}
