/*
 * Reads a text asset's contents through AssetManager, and creates the folder a file path needs
 * before the file is written.
 */
using System.IO;
using UnityEngine;

namespace Sword
{
    public static class FileHelper
    {
        /// <summary>
        /// Text of a TextAsset under Resources, e.g. "Config/ViewConfig.txt"; throws when it is missing.
        /// </summary>
        public static string GetText(string path)
        {
            TextAsset asset = AssetManager.GetAsset(path, true, typeof(TextAsset)) as TextAsset;
            if (asset == null)
            {
                throw new FileNotFoundException("no text asset " + path);
            }
            return asset.text;
        }

        public static void CheckDirExistsForFile(string filePath)
        {
            // A bare file name such as "save.dat" gives an empty directory, so nothing is created.
            // CreateDirectory also makes any missing parent folders.
            string dir = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
        }
    }
}
