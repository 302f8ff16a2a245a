/*
 * Typed getters for maps produced by a JSON parser. Each reads one key. When the key is missing,
 * or the value has the wrong type or format, it logs an error and returns a default instead of
 * throwing: an empty string, 0, false or null.
 */
using System.Collections.Generic;
/// <summary>
/// only for json parsed Dictionary<string,object>
/// </summary>
static class UtilDictionary
{
	public static string ToJsonString(this Dictionary<string,object> s, string key)
	{
		if (s.ContainsKey(key))
		{
			return s[key].ToString();
		}
		else
		{
			UnityEngine.Debug.LogError("parse error key " + key);
			return string.Empty;
		}
	}

	public static int ToInt(this Dictionary<string, object> s, string key)
	{
		int outint = 0;
		if (s.ContainsKey(key))
		{
			// Values are parsed from their text, so both the number 12 and the string "12" give
			// 12. "12.5" fails and returns 0, because TryParse resets the out value on failure.
			if (!int.TryParse(s[key].ToString(), out outint))
			{
				UnityEngine.Debug.LogError("parse error key " + key + s[key]);
			}
		}
		else
		{
			UnityEngine.Debug.LogError("parse error key " + key);
		}

		return outint;
	}


	public static float ToFloat(this Dictionary<string, object> s, string key)
	{
		float outint = 0;
		if (s.ContainsKey(key))
		{
			if (!float.TryParse(s[key].ToString(), out outint))
			{
				UnityEngine.Debug.LogError("parse error key " + key + s[key]);
			}
		}
		else
		{
			UnityEngine.Debug.LogError("parse error key " + key);
		}
		return outint;
	}

	public static bool ToJsonBool(this Dictionary<string, object> s, string key)
	{
		bool outint = false;
		if (s.ContainsKey(key))
		{
			// bool.TryParse accepts "true" or "false" in any letter case. Other text, such as "1",
			// logs an error and returns false.
			if (!bool.TryParse(s[key].ToString(), out outint))
			{
				UnityEngine.Debug.LogError("parse error key " + key + s[key]);
			}
		}
		else
		{
			UnityEngine.Debug.LogError("parse error key " + key);
		}
		return outint;

	}

	public static Dictionary<string, object> ToJsonDic(this Dictionary<string, object> s, string key)
	{
		// A value of another type, such as a list under this key, is treated like a missing key
		// and gives null.
		if (s.ContainsKey(key) && s[key] is Dictionary<string,object>)
		{
			return s[key] as Dictionary<string, object>;
		}
		else
		{
			UnityEngine.Debug.LogError("parse error key " + key);
			return null;
		}
	}
    public static Dictionary<object, object> ToJsonDic(this Dictionary<object, object> s, object key) {
        if (s.ContainsKey(key) && s[key] is Dictionary<object, object>) {
            return s[key] as Dictionary<object, object>;
        } else {
            UnityEngine.Debug.LogError("parse error key " + key);
            return null;
        }
    }

    public static List<object> ToJsonList(this Dictionary<string, object> s, string key)
	{
		if (s.ContainsKey(key)&& s[key] is List<object>)
		{
			return s[key] as List<object>;
		}
		else
		{
			UnityEngine.Debug.LogError("parse error key " + key);
			return null;
		}
	}

    /// <summary>
    /// Only a value already stored as object[] is returned; a List&lt;object&gt; under the same key
    /// gives null.
    /// </summary>
    public static object[] ToArray(this Dictionary<object, object> s, string key) {
        if (s.ContainsKey(key) && s[key] is object[] ) {
            return s[key] as object[];
        }
        else {
            UnityEngine.Debug.LogError("parse error key " + key);
            return null;
        }
    }

}
