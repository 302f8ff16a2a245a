/*
 * Keeps a local XML record of which cached files were stored with which md5, in a per-platform
 * folder under the app's persistent data path. AddFileCacheVersion reads the whole record, appends
 * one file element to the root and writes the tree back. CheckFileCacheVersion reads the record
 * and looks for an exact path-and-md5 pair. DeleteFileCacheVersion removes the record file
 * entirely.
 */
using System;
using UnityEngine;
using System.IO;
using Mono.Xml;
using System.Security;

namespace StarCraft.Version
{
    public class VersionMD5
    {
        /// <summary>
        /// The path is built once, when the class is first used, from
        /// Application.persistentDataPath and the platform name.
        /// </summary>
        private static readonly string XmlPath = Application.persistentDataPath + "/" + GameSettings.RunPlatformName + "/VersionMD5/VersionMD5_Cache.xml";

        /// <summary>
        /// 追加一筆Cache檔案的Md5紀錄.
        /// </summary>
        /// <param name="file">File path.</param>
        /// <param name="md5">Md5.</param>
        public static void AddFileCacheVersion(string file, string md5)
        {
            SecurityElement rootSE = null;
            // Because of OpenOrCreate, the first call finds a zero-length file and so starts a
            // fresh root element.
            using (FileStream stream = File.Open(XmlPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                byte[] bytes = new byte[stream.Length];
                int readCount = stream.Read(bytes, 0, bytes.Length);
                // Parsing happens only when the single Read returned the full file length.
                if (readCount == stream.Length)
                {
                    if (readCount > 0)
                    {
                        string xmlString = UtilString.BytesToString(bytes);
                        SecurityParser parser = new SecurityParser();
                        parser.LoadXml(xmlString);
                        rootSE = parser.ToXml();
                    }
                    else
                    {
                        rootSE = new SecurityElement("root", string.Empty);
                    }

                    SecurityElement se = new SecurityElement("file", string.Empty);
                    se.AddAttribute("path", file);
                    se.AddAttribute("md5", md5);
                    // Entries are appended without checking for an existing path, so adding the
                    // same file twice leaves two elements.
                    rootSE.AddChild(se);
                }
                else
                {
                    UtilLog.LogError("Read Cache VersionMd5 Fail");
                }

                stream.Close();
            }

            // The file is opened a second time so the whole serialized tree can be written from
            // offset zero.
            using (FileStream stream = File.Open(XmlPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                byte[] bytes = UtilString.StringToBytes(rootSE.ToString());
                stream.Write(bytes, 0, bytes.Length);
                stream.Flush();
                stream.Close();
            }

            rootSE = null;
        }

        /// <summary>
        /// 確認SD卡暫存的檔案Md5是否與欲比較的Md5相同.
        /// </summary>
        /// <returns><c>true</c>, if file cache version was checked, <c>false</c> otherwise.</returns>
        /// <param name="file">File.</param>
        /// <param name="md5">Md5.</param>
        public static bool CheckFileCacheVersion(string file, string md5)
        {
            using (FileStream stream = File.Open(XmlPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                byte[] bytes = new byte[stream.Length];
                int readCount = stream.Read(bytes, 0, bytes.Length);
                if (readCount == stream.Length)
                {
                    if (readCount > 0)
                    {
                        string xmlString = UtilString.BytesToString(bytes);
                        SecurityParser parser = new SecurityParser();
                        parser.LoadXml(xmlString);
                        SecurityElement rootSE = parser.ToXml();
                        // Checks each child of the root, and the first one whose path and md5 both
                        // equal the arguments gives true. A path recorded only under a different
                        // md5 gives false, and so does an empty or newly created file.
                        foreach (SecurityElement se in rootSE.Children)
                        {
                            if (se.Attribute("path").Equals(file) &&
                                se.Attribute("md5").Equals(md5))
                            {
                                return true;
                            }
                        }
                    }
                }
                else
                {
                    UtilLog.LogError("Read Cache VersionMd5 Fail");
                }

                stream.Close();
            }

            return false;
        }

        /// <summary>
        /// 刪除SD卡暫存的Md5值.
        /// </summary>
        public static void DeleteFileCacheVersion()
        {
            // Removes every record at once, so the next AddFileCacheVersion starts again from an
            // empty root.
            File.Delete(XmlPath);
        }
    }

}
