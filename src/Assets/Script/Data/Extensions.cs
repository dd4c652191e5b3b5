/*
 * Copies an ArrayList into a List<T>, casting each item; a wrongly typed item throws.
 */
using System.Collections;
using System.Collections.Generic;

public static class Extensions
{
	public static List<T> ArrayToList<T>(ArrayList list)
	{
		List<T> result = new List<T>();
		foreach (object item in list)
		{
			result.Add((T)item);
		}
		return result;
	}
}
