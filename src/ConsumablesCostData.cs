/*
 * Declares an empty class with a parameterless constructor that does nothing.
 */
using UnityEngine;

public class ConsumablesCostData
{
	public ConsumablesCostData ()
	{
		
	}
}
