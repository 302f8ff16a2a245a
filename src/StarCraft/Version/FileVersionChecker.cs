/*
 * Works out which files an update must add, replace or remove by comparing two XML version
 * manifests. Compare loads each manifest through ReadVersionFileToDict, which parses the asset
 * text with SecurityParser and passes the root element to ReadDirElement. ReadDirElement walks
 * nested dir elements and flattens every file element into a map from slash-joined relative path
 * to md5 string. Compare then checks the two flat maps against each other key by key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security;
using Mono.Xml;

namespace StarCraft.Version
{
    /// <summary>
    /// 文件版本对比工具类.
    /// </summary>
    public class FileVersionChecker
    {
        /// <summary>
        /// The ref dictionaries are replaced with new ones on entry, so anything the caller passed
        /// in is discarded. newFiles and modifyFiles carry the md5 from the new manifest, and
        /// deleteFiles carries the md5 from the old one.
        /// </summary>
        public static void Compare(string oldPath, string newPath, ref Dictionary<string, string> newFiles, ref Dictionary<string, string> modifyFiles, ref Dictionary<string, string> deleteFiles)
        {
            newFiles = new Dictionary<string, string>();
            modifyFiles = new Dictionary<string, string>();
            deleteFiles = new Dictionary<string, string>();

            //打开旧版本文件信息.
            Dictionary<string, string> oldFileDict;
            ReadVersionFileToDict(oldPath, out oldFileDict);
            Dictionary<string, string> newFileDict;
            ReadVersionFileToDict(newPath, out newFileDict);

            foreach (string fileName in newFileDict.Keys)
            { //对比.
                if (!oldFileDict.ContainsKey(fileName))
                {
                    newFiles.Add(fileName, newFileDict[fileName]);
                }
                else
                {
                    string newMD5 = newFileDict[fileName];
                    string oldMD5 = oldFileDict[fileName];
                    // A path counts as modified only when its md5 strings differ under ordinal,
                    // case-sensitive comparison, so "AB" against "ab" is a change.
                    if (oldMD5 != newMD5)
                    {
                        modifyFiles.Add(fileName, newFileDict[fileName]);
                    }
                }
            }
            // This second pass finds paths that appear only in the old manifest.
            foreach (string fileName in oldFileDict.Keys)
            {
                if (!newFileDict.ContainsKey(fileName))
                {
                    deleteFiles.Add(fileName, oldFileDict[fileName]);
                }
            }
        }

        /// <summary>
        /// 从版本文件中读取内容到字典.
        /// </summary>
        /// <param name="verPath">版本文件路径.</param>
        /// <param name="dict">文件版本字典.</param>
        public static Dictionary<string, string> ReadVersionFileToDict(string verPath, out Dictionary<string, string> dict)
        {
            // The same dictionary is both the out value and the return value. An asset with empty
            // text yields an empty map, so Compare treats every file on the other side as new or
            // deleted.
            dict = new Dictionary<string, string>();

            TextAsset old = AssetManager.GetAsset(verPath) as TextAsset;
            if (string.IsNullOrEmpty(old.text))
            {
                return dict;
            }

            SecurityParser oldSP = new SecurityParser();
            oldSP.LoadXml(old.text);
            SecurityElement root = oldSP.ToXml();

            // Starting with an empty prefix keys a file directly under the root by its bare path
            // attribute.
            ReadDirElement(string.Empty, root, dict);

            return dict;
        }

        /// <summary>
        /// 从文件目录项中获取文件.将信息存储到字典.
        /// </summary>
        /// <param name="dirPath">Dir path.</param>
        /// <param name="dirElem">Dir element.</param>
        /// <param name="dict">Dict.</param>
        private static void ReadDirElement(string dirPath, SecurityElement dirElem, Dictionary<string, string> dict)
        {
            // Children is null for an element with no child nodes, so an empty directory adds
            // nothing.
            if (dirElem.Children == null)
            {
                return;
            }

            foreach (var item in dirElem.Children)
            {
                if (!(item is SecurityElement))
                {
                    continue;
                }

                SecurityElement se = (SecurityElement)item;
                string relativePath = se.Attribute("path");
                if (se.Tag == "file")
                { //文件信息项.
                    string md5 = se.Attribute("md5");
                    string fullPath = dirPath + relativePath;
                    // Keys join the enclosing dir paths with '/': file "a.png" in dir "ui" in dir
                    // "res" becomes "res/ui/a.png". Indexer assignment lets a later duplicate path
                    // overwrite the earlier md5 instead of throwing.
                    dict[fullPath] = md5;
                }
                else if (se.Tag == "dir" && se.Children != null)
                {
                    ReadDirElement(dirPath + relativePath + "/", se, dict);
                }
            }
        }
    }
}
