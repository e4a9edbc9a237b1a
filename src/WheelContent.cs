/*
 * Wraps a single integer set once through the constructor.
 */
using UnityEngine;
public class WheelContent
{
	public int number;

	public WheelContent(int theNumber)
	{
		number = theNumber;
	}
}
