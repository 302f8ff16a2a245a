/*
 * Holds three-part numeric version numbers (main.sub.tiny) and compares them. The static currCode
 * and lastCode start at 0.0.0 and are shared process-wide. Code parses a dotted string into its
 * three ints and formats them back into the same dotted form. It also defines value equality, and
 * an ordering that compares main first, then sub, then tiny.
 */
using System;

namespace StarCraft.Version
{
    public class VersionCode
    {
        public static Code currCode = new Code();
        public static Code lastCode = new Code();

        public class Code
        {
            int _main = 0;
            int _sub = 0;
            int _tiny = 0;

            public int Main
            {
                get { return _main; }
            }

            public int Sub
            {
                get { return _sub; }
            }

            public int Tiny
            {
                get { return _tiny; }
            }

            public Code()
            {
            }

            public Code(string version)
            {
                SetVersionCodeByString(version);
            }

            /// <summary>
            /// 设置版本号.
            /// </summary>
            /// <param name="version">Version.</param>
            public void SetVersionCodeByString(string version)
            {
                string[] metaInfo = version.Split('.');
                if (metaInfo.Length == 3)
                {
                    _main = int.Parse(metaInfo[0]);
                    _sub = int.Parse(metaInfo[1]);
                    _tiny = int.Parse(metaInfo[2]);
                }
            }

            public string GetVersionCodeToString()
            {
                return this.ToString();
            }

            public bool Equals(Code code)
            {
                if (ReferenceEquals(code, null))
                {
                    return false;
                }
                // Equality is by the three numbers, so "1.02.3" and "1.2.3" parse to equal codes.
                // A null argument is never equal.
                return _main == code._main && _sub == code._sub && _tiny == code._tiny;
            }

            public override bool Equals(System.Object obj)
            {
                return Equals(obj as Code);
            }

            public override int GetHashCode()
            {
                // The hash comes from the same dotted text that ToString builds, so codes that
                // compare equal produce equal hashes.
                return string.Format("{0}.{1}.{2}", _main, _sub, _tiny).GetHashCode();
            }

            public override string ToString()
            {
                return _main + "." + _sub + "." + _tiny;
            }

            public static bool operator ==(Code lhs, Code rhs)
            {
                // The reference check comes first, so null == null is true before either side is
                // dereferenced.
                if (ReferenceEquals(lhs, rhs))
                {
                    return true;
                }
                if (ReferenceEquals(lhs, null) || ReferenceEquals(rhs, null))
                {
                    return false;
                }
                return lhs._main == rhs._main && lhs._sub == rhs._sub && lhs._tiny == rhs._tiny;
            }

            public static bool operator >(Code lhs, Code rhs)
            {
                // Returns true at the first part that is strictly greater, checking main, then
                // sub, then tiny: 2.0.0 > 1.9.9 and 1.3.0 > 1.2.9.
                if (lhs._main > rhs._main)
                {
                    return true;
                }
                else if (lhs._main == rhs._main)
                {
                    if (lhs._sub > rhs._sub)
                    {
                        return true;
                    }
                    else if (lhs._sub == rhs._sub)
                    {
                        if (lhs._tiny > rhs._tiny)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }

            public static bool operator <(Code lhs, Code rhs)
            {
                // Less-than means neither greater nor equal, so 1.2.3 < 1.2.4 is true and 1.2.3 <
                // 1.2.3 is false.
                return !(lhs > rhs || lhs == rhs);
            }

            public static bool operator !=(Code lhs, Code rhs)
            {
                return !(lhs == rhs);
            }
        }
    }
}
