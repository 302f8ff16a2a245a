/*
 * Writes an object's public fields and properties to the log using reflection. LogProperties reads
 * each value. Collections other than strings go to LogIEnumerable, which prints them in braces and
 * recurses into nested collections. LogValue prints a single value in a green tag followed by its
 * type, and LogPrefix indents six spaces per nesting level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
namespace Sword
{
    public static class UtilObject
    {
        public static void LogProperties(this object obj)
        {
            StringBuilder sb = new StringBuilder();

            var memberInfos = obj.GetType().GetMembers();
            foreach (var member in memberInfos)
            {
                object value = null;
                // Members that are neither fields nor properties, such as methods, leave value
                // null and are skipped below.
                switch (member.MemberType)
                {
                    case System.Reflection.MemberTypes.Field:
                        var fieldInfo = member as System.Reflection.FieldInfo;
                        value = fieldInfo.GetValue(obj);
                        break;
                    case System.Reflection.MemberTypes.Property:
                        var propInfo = member as System.Reflection.PropertyInfo;
                        value = propInfo.GetValue(obj, null);
                        break;
                    default:
                        break;
                }

                // Strings are excluded because a string is itself enumerable and would otherwise
                // print character by character.
                if (value is System.Collections.IEnumerable && (!(value is string)))
                {
                    sb.Append(member.Name + ":");
                    sb.Append('\n');
                    LogIEnumerable(value as System.Collections.IEnumerable, sb, 0);
                }
                else
                {
                    if (value != null)
                    {
                        sb.Append(member.Name + ":");
                        // A single value goes at indent zero on the same line as its name: an int
                        // field Count of 3 appears as "Count:" followed by 3 in a green tag and
                        // "(System.Int32), ".
                        LogValue(sb, value, 0);
                    }
                }
            }
            Util.LogColor(sb.ToString(), Util.COLOR.ORANGE);
        }


        public static void LogIEnumerable(System.Collections.IEnumerable e, StringBuilder sb, int indient)
        {
            LogPrefix(sb, indient);
            sb.Append("{");
            sb.Append('\n');
            foreach (var item in e)
            {
                if (item is System.Collections.IEnumerable && (!(item is string)))
                {
                    LogIEnumerable(item as System.Collections.IEnumerable, sb, indient + 1);
                }
                else
                {
                    LogValue(sb, item, indient + 1);
                }
            }

            LogPrefix(sb, indient);
            sb.Append("}");
            sb.Append('\n');
        }

        public static void LogValue(StringBuilder sb, object obj, int indient)
        {
            LogPrefix(sb, indient);
            sb.Append(string.Format("<color=#00ff00>{0}</color>({1}), ",obj,obj.GetType()));
            sb.Append('\n');
        }

        public static void LogPrefix(StringBuilder sb, int indient)
        {
            sb.Append(' ', indient * 6);
        }
    } 
}
