/*
 * Static string and byte helpers. They split slash-separated object paths, build and parse unit
 * IDs of the form type_NN, and convert UTF-8 text and little-endian ints to bytes. They also check
 * password characters and nickname display width, wrap text in color tags, and parse hh:mm:ss. The
 * methods share no state besides two constants.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using System;

public class UtilString : UnityEngine.Object
{
    // Building types of the mechanical (tank) and aircraft factories.
    public const string TANKFACTORY_1_BUILD = "b1013";
    public const string WARFACTORY_1_BUILD = "b1012";

    /// <summary>
    /// Removes every "/ALL_UI", skips one leading slash, then drops the first segment:
    /// "/ALL_UI/Main/Panel/Btn" becomes "/Main/Panel/Btn" and then "Panel/Btn". A path with no
    /// further slash gives empty.
    /// </summary>
    public static string GetChildPath(string path)
    {
        if (path == null)
        {
            return string.Empty;
        }

        // ignore first /ALL_UI 
        path = path.Replace("/ALL_UI", string.Empty);

        int idx = 0;
        if (path.Length > 0 && path[0] == '/')
        {
            idx = 1;
        }

        idx = path.IndexOf("/", idx);
        if (idx < 0)
        {
            return string.Empty;
        }
        return path.Substring(idx + 1);
    }

    /// <summary>
    /// Returns the last segment: "A/B/C" gives "C". A path with no slash is returned whole.
    /// </summary>
    public static string GetChildName(string path)
    {
        if (path == null)
        {
            return string.Empty;
        }
        int idx = path.LastIndexOf("/");
        if (idx < 0)
        {
            return path;
        }

        return path.Substring(idx + 1);
    }

    /// <summary>
    /// Returns everything before the last slash: "A/B/C" gives "A/B". A path with no slash gives
    /// empty.
    /// </summary>
    public static string GetParentPath(string path)
    {
        if (path == null)
        {
            return string.Empty;
        }
        int idx = path.LastIndexOf("/");
        if (idx < 0)
        {
            return string.Empty;
        }

        return path.Substring(0, idx);
    }

    /// <summary>
    /// Returns the first segment: "A/B/C" gives "A". A leading slash gives empty because the slash
    /// sits at index 0.
    /// </summary>
    public static string GetParentName(string path)
    {
        if (path == null)
        {
            return string.Empty;
        }
        int idx = path.IndexOf("/");
        if (idx < 0)
        {
            return string.Empty;
        }

        return path.Substring(0, idx);
    }

    // unit
    public static string GetIdFromTypeLevel(string type, int level)
    {
        // Pads the level to two digits, so ("tank", 3) gives "tank_03". GetTypeFromId and
        // GetLevelFromId assume the suffix is exactly an underscore plus two digits.
        return string.Format("{0:s}_{1:d02}", type, level);
    }

    // unit
    public static string GetTypeFromId(string id)
    {
        // Drops the three-character suffix: "tank_03" gives "tank".
        return id.Substring(0, id.Length - 3);
    }

    // unit
    public static int GetLevelFromId(string id)
    {
        // Parses the last two characters: "tank_03" gives 3. Non-digits throw FormatException.
        return int.Parse(id.Substring(id.Length - 2, 2));
    }


    // 功能类
    public static string BytesToString(byte[] bytes)
    {
        return Encoding.UTF8.GetString(bytes);
    }

    public static byte[] StringToBytes(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return new byte[0];
        }
        else
        {
            return Encoding.UTF8.GetBytes(str);
        }
    }

    //convert an integer to a 4byte Array
    public static byte[] IntToBytes(int i)
    {
        byte[] bytes = System.BitConverter.GetBytes(i);

        // BitConverter uses machine byte order. Reversing on big-endian hosts makes the result
        // always little-endian, so 1 gives {1,0,0,0}.
        if (!System.BitConverter.IsLittleEndian)
        {
            System.Collections.ArrayList bytesAL = new System.Collections.ArrayList(bytes);
            bytesAL.Reverse();
            bytesAL.CopyTo(bytes);
        }
        return bytes;
    }

    //convert a 4byte Array to an integer
    public static int BytesToInt(byte[] data)
    {
        // Reverses the caller's array in place on big-endian hosts, then reads its first four
        // bytes. The array needs at least four bytes.
        if (!System.BitConverter.IsLittleEndian)
        {
            System.Collections.ArrayList dataAL = new System.Collections.ArrayList(data);
            dataAL.Reverse();
            dataAL.CopyTo(data);
        }
        return System.BitConverter.ToInt32(data, 0);
    }

    //功能函数：拼接任意多的字节数组, ConcatByteArray(b1, b2, b3);
    public static byte[] ConcatByteArray(params byte[][] byteArrList)
    {
        // Sums the lengths first so the result is allocated once, then copies each array in
        // argument order. A null element throws.
        int totalLen = 0;
        foreach (byte[] byteArr in byteArrList)
        {
            totalLen += byteArr.Length;
        }

        byte[] retByteArr = new byte[totalLen];
        int currentPos = 0;
        foreach (byte[] byteArr in byteArrList)
        {
            byteArr.CopyTo(retByteArr, currentPos);
            currentPos += byteArr.Length;
        }

        return retByteArr;
    }

    /// <summary>
    /// 判断输入的密码是否为手动输入的字符串
    /// 只含字母和数字
    /// </summary>
    /// <param name="pwd">待检测的密码串</param>
    /// <returns>true:输入的为字符串， false:输入的非字符串</returns>
    public static bool isManualPwd(string pwd)
    {
        // Matches one or more ASCII letters or digits. An empty string fails, and null makes
        // Regex.IsMatch throw.
        string patten = @"^[A-Za-z0-9]+$";
        return Regex.IsMatch(pwd, patten);
    }

    /// <summary>
    /// 按照显示来计算长度，一个字母占1位，一个汉字占2位
    /// </summary>
    /// <param name="str">待计算的字符串</param>
    /// <returns>字符串的长度</returns>
    public static int GetTextLength(string str)
    {
        int len = 0;
        foreach (char c in str)
        {
            // Any char with code 255 or above counts as two, so "ab中" gives 1+1+2 = 4.
            len += (c >= 255 ? 2 : 1);
        }
        return len;
    }

    /// <summary>
    /// 检查角色昵称
    /// </summary>
    /// <returns>0:符合规则，-1:太短，1:太长</returns>
    public static int CheckNickNameLen(string name)
    {
        int len = GetTextLength(name);
        // The accepted width is 4 to 10 inclusive, measured by GetTextLength.
        if (len < 4)
        {
            return -1;
        }
        else if (len > 10)
        {
            return 1;
        }
        else
        {
            return 0;
        }

    }

    public static bool CompareStrs(string[] a, string[] b)
    {
        // Two nulls are equal. One null or differing lengths are unequal. Otherwise the elements
        // are compared pairwise in order.
        if (a == null && b == null)
        {
            return true;
        }
        else if (a != null
            && b != null
            && a.Length == b.Length)
        {
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// 转换颜色
    /// </summary>
    public static string FormatColor(string s, string colorFormat)
    {
        // Wraps the text in a color tag and a closing "[-]": FormatRed("hp") gives
        // "[FF0000]hp[-]".
        return string.Format("[{0:s}]{1:s}[-]", colorFormat, s);
    }


    public static string FormatRed(string s)
    {
        return FormatColor(s, "FF0000");
    }

    public static string FormatGreen(string s)
    {
        return FormatColor(s, "00FF00");
    }

    public static string FormatBlue(string s)
    {
        return FormatColor(s, "0000FF");
    }

    public static string FormatWhite(string s)
    {
        return FormatColor(s, "FFFFFF");
    }

    /// <summary>
    /// convert time(00:02:30) to seconds(150)
    /// </summary>
    public static int TimeToSeconds(string s)
    {
        // Needs at least three colon-separated parts: "00:02:30" gives 0+120+30 = 150. Extra parts
        // are ignored, and fewer throw IndexOutOfRangeException.
        string[] countDownStrArray = s.Split(':');
        string strHour = countDownStrArray[0];
        string strMinute = countDownStrArray[1];
        string strSecond = countDownStrArray[2];
        int result = Convert.ToInt32(strHour) * 3600 + Convert.ToInt32(strMinute) * 60 + Convert.ToInt32(strSecond);
        return result;
    }

    public static string GetLevelString(int level)
    {
        string str = string.Empty;
        // Adds one star per level, so zero or a negative level gives an empty string.
        for(int i = 0; i < level; ++i)
        {
            str += "★";
        }

        return str;
    }
}
