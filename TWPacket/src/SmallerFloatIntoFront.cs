/*
 * Orders floats ascending: x sorts before y whenever x is at most y.
 */
using System.Collections.Generic;

public class SmallerFloatIntoFront : IComparer<float>
{
	public int Compare(float x, float y)
	{
		if (x <= y)
		{
			return -1;
		}
		return 1;
	}
}
