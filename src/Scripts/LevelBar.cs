/*
 * Sets two bars' x scale to fractions of a maximum; level 2 and next 3 out of 4 give 0.5 and 0.75.
 */
using UnityEngine;

public class LevelBar : MonoBehaviour
{
	[SerializeField]
	Transform _level;

	[SerializeField]
	Transform _next;

	// nivel, max nivel, siguiente nivel
	public void setLevel(float pLevel, float pMax, float pNext)
	{
		setBar(_level, pLevel / pMax);
		setBar(_next, pNext / pMax);
	}

	void setBar(Transform bar, float x)
	{
		bar.localScale = new Vector3(x, bar.localScale.y, bar.localScale.z);
	}
}
