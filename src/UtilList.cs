/*
 * Index getters for parsed JSON lists. A null list or an index past the end gives null, 0 or an
 * empty string.
 */
using System;
using System.Collections.Generic;
static class UtilList
{
	public static List<object> ToList(this List<object> s, int key)
	{
		if ((s != null) && (s.Count > key))
		{
			List<object> outlst = s[key] as List<object>;
			return outlst;
		}
		return null;
	}

	public static int ToInt(this List<object> s, int key)
	{
		if ((s != null) && (s.Count > key))
		{
			// Convert.ToInt32 rounds a double, so 2.6 gives 3.
			return Convert.ToInt32(s[key]);
		}

		return 0;
	}

	public static string ToString(this List<object> s, int key)
	{
		if ((s != null) && (s.Count > key))
		{
			return s[key].ToString();
		}
		return string.Empty;
	}



}
