/*
 * Holds small collection helpers: a dictionary lookup that returns the type's default for a null
 * dictionary or a missing key, a random list pick, and an array-to-list copy.
 */
using UnityEngine;
using System.Collections.Generic;


public static class UtilCollections
{
	public static TValue GetValueOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key)
	{
		if (dict == null)
		{
			return default(TValue);
		}
		
		TValue v;
		bool hasKey = dict.TryGetValue(key, out v);
		if (!hasKey)
		{
			v = default(TValue);
		}
		return v;
	}

	public static T RandomChoice<T>(List<T> lst)
	{
		if (lst == null)
		{
			return default(T);
		}

		if (lst.Count == 0)
		{
			return default(T);
		}

		int count = lst.Count;
		// Unity's integer Random.Range excludes the maximum, so the index runs from 0 to count -
		// 1.
		int rndIdx = Random.Range(0, count);
		return lst[rndIdx];
	}

	public static List<T> ArrayToList<T>(T[] t)
	{
		List<T> list = new List<T>();

		list.AddRange(t);

		return list;
	}
}
