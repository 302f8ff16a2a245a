using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sword
{
    /// <summary>
    /// Small helpers: value conversion of JSON values, requests through TcpRpc, logging.
    /// </summary>
    public static class Util
    {
        public static class COLOR
        {
            public static readonly Color ORANGE = new Color(1f, 0.5f, 0f, 1f);

            public static Color WhiltOrBlack(bool isWhite)
            {
                return isWhite ? Color.white : Color.black;
            }
        }

        /// <summary>
        /// Screen size in pixels.
        /// </summary>
        public static Vector2 ScreenSize
        {
            get { return new Vector2(Screen.width, Screen.height); }
        }

        /// <summary>
        /// A JSON number (long or double), a numeric string or any convertible value as int;
        /// fractions are cut off, null gives 0.
        /// </summary>
        public static int ToInt(this object value)
        {
            if (value is double || value is float)
            {
                return (int)Convert.ToDouble(value);
            }
            if (value is string)
            {
                return (int)double.Parse((string)value, System.Globalization.CultureInfo.InvariantCulture);
            }
            return Convert.ToInt32(value);
        }

        public static float ToFloat(this object value)
        {
            return Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static bool IsNullOrEmpty(string str)
        {
            return string.IsNullOrEmpty(str);
        }

        /// <summary>
        /// Sends [rpcId, [args...]].
        /// </summary>
        public static void Req(int rpcId, params object[] args)
        {
            TcpRpc.Call(rpcId, new List<object>(args));
        }

        /// <summary>
        /// Hands a reply payload to callback as the list it is.
        /// </summary>
        public static void Res(Action<List<object>> callback, object json)
        {
            callback(json as List<object>);
        }

        public static void Add<T>(Queue<T> queue, T item)
        {
            queue.Enqueue(item);
        }

        public static float GetSign(float value)
        {
            return value < 0f ? -1f : 1f;
        }

        /// <summary>
        /// The hierarchy path of tr, e.g. "/Root/Panel/Button".
        /// </summary>
        public static string GetGOPath(Transform tr)
        {
            string path = "/" + tr.name;
            for (Transform p = tr.parent; p != null; p = p.parent)
            {
                path = "/" + p.name + path;
            }
            return path;
        }

        public static void SetRenderQueue(Transform tr, int renderQueue)
        {
            foreach (Renderer renderer in tr.GetComponentsInChildren<Renderer>(true))
            {
                foreach (Material material in renderer.materials)
                {
                    material.renderQueue = renderQueue;
                }
            }
        }

        public static string GetLog(params object[] values)
        {
            return string.Join(", ", Array.ConvertAll(values, v => v == null ? "null" : v.ToString()));
        }

        public static void print(params object[] values)
        {
            Debug.Log(GetLog(values));
        }

        public static void LogColor(string msg, Color color)
        {
            Debug.Log(string.Format("<color=#{0:X2}{1:X2}{2:X2}>{3}</color>",
                (int)(color.r * 255), (int)(color.g * 255), (int)(color.b * 255), msg));
        }
    }
}
