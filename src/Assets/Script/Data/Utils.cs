using System.Collections;
using UnityEngine;

public static class Utils
{
	// A table from alternating keys and values, as the item events pass their arguments.
	public static Hashtable Hash(params object[] keyValues)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < keyValues.Length; i += 2)
		{
			table[keyValues[i]] = keyValues[i + 1];
		}
		return table;
	}

	// A fresh seed before each drop roll, drawn from the generator itself so that a run seeded by the host repeats.
	public static void SeedRandomizer()
	{
		Random.seed = (int)(Random.value * int.MaxValue);
	}
}
