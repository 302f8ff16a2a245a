/*
 * Copies packed resources from StreamingAssets into persistent storage once per build version.
 * Start compares the version stored in PlayerPrefs with the one in the VersionCode resource; on a
 * mismatch it deletes the platform folder and loads CompressFiles.xml, whose path attributes form
 * the file list. Update then loads one file at a time through a coroutine, unpacks it with LZMA
 * and advances the index; once the list is done it records the version, unless any load failed,
 * and completes. OnGUI shows progress while files remain.
 */
using System;
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using System.Security;
using Sword;

namespace StarCraft.Starter
{
    public class DecompressionResourcesStage : BaseStage
    {
        /// <summary>
        /// PlayerPrefs key holding the version whose resources were last fully extracted.
        /// </summary>
        public static readonly string DecompressFlag = "DecompressFlag";
        public static readonly string Record_Xml_Name = "CompressFiles.xml";

        public static readonly string Extension_Zip = ".zip";
        /// <summary>
        /// Target root, e.g. persistentDataPath + "/Win32/".
        /// </summary>
        private string ToRootPath
        {
            get
            {
                return Application.persistentDataPath + "/" + GameSettings.RunPlatformName + "/";
            }
        }
        private string FromRootPath
        {
            get
            {
                if (Application.isEditor)
                {
                    return "file://" + Application.streamingAssetsPath + "/" + GameSettings.RunPlatformName + "/";
                }
                else
                {
                    return Application.streamingAssetsPath + "/" + GameSettings.RunPlatformName + "/";
                }
            }
        }

        /// <summary>
        /// Update does nothing until inited (extraction needed) and isReadXml (file list loaded)
        /// are both set; isLoading keeps only one file load in flight.
        /// </summary>
        private bool inited = false;
        private bool isReadXml = false;
        private bool isLoading = false;
        private bool isFailed = false;

        private int index = 0;
        private List<string> files = null;
        private string version;

        void Awake()
        {
            Debug.Log("Awake Stage : " + name);
        }

        void Start()
        {
            inited = false;
            isReadXml = false;
            isLoading = false;
            version = getLocalVersionCode();

            if (inited == false)
            {
                if (isNeedDecompress())
                {
                    //先删除旧数据
                    clearToRootPath();
                    //获得要解压的文件列表
                    getCompressFiles();

                    inited = true;
                }
                else
                {
                    //不需要初始化，直接结束
                    OnComplete();
                }
            }
        }
        void Update()
        {
            if (inited && isReadXml)
            {
                if (index < files.Count)
                {
                    // The load callback advances index and clears isLoading, so the next Update
                    // starts the next file.
                    if (isLoading == false)
                    {
                        isLoading = true;
                        StartCoroutine(loadFile(files[index], (string file, byte[] bytes) =>
                        {
                            if (bytes != null)
                            {
                                decompressFile(file, bytes);
                            }
                            else
                            {
                                // A failed file is skipped, not retried; the loop goes on to the
                                // next one.
                                isFailed = true;
                            }

                            index++;
                            isLoading = false;
                        }));
                    }
                }
                else
                {
                    // A file that failed to load leaves the flag unset, so the next start extracts again.
                    if (!isFailed)
                    {
                        createDecompressFlag();
                    }
                    // OnComplete disables this component, so Update stops here instead of
                    // completing again.
                    OnComplete();
                }
            }
        }

        void OnGUI()
        {
            if (files != null && files.Count != 0 && index < files.Count)
            {
                // E.g. 3 of 12 files done gives 0.25 on the slider; the bar hides once index
                // reaches the count.
                float progress = ((float)index) / ((float)files.Count);
                GUI.Label(new Rect(Screen.width * 0.25f, Screen.height * 0.5f - 40, Screen.width * 0.5f, 30), "Extracting resources, please wait. . .[" + index + "/" + files.Count + "]");
                GUI.HorizontalSlider(new Rect(Screen.width * 0.25f, Screen.height * 0.5f, Screen.width * 0.5f, 30), progress, 0, 1);
            }
        }

        private string getLocalVersionCode()
        {
            string url = "VersionCode";
            // The resource text has the form platform:version, e.g. "Win32:1.0", and the part
            // after the colon is the version; SelectPlatformStage reads the part before it.
            string[] strs = ((TextAsset)Resources.Load(url)).text.Split(':');
            string versionCode = strs[1];
            return versionCode;
        }

        /// <summary>
        /// 是否需要解压资源
        /// </summary>
        private bool isNeedDecompress()
        {
            string thisVersion = PlayerPrefs.GetString(DecompressFlag);
            // Any difference, including no stored value on a first run, means extraction is
            // needed.
            if (string.IsNullOrEmpty(thisVersion) || thisVersion != version)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 解压完成标志
        /// </summary>
        private void createDecompressFlag()
        {
            PlayerPrefs.SetString(DecompressFlag, version);
        }

        /// <summary>
        /// 清除目录下的所有文件，删除根目录
        /// </summary>
        private void clearToRootPath()
        {
            // GetDirectoryName on a root ending with a slash returns that folder itself, e.g.
            // ".../Win32/" gives ".../Win32", so the whole platform folder is deleted.
            string directory = Path.GetDirectoryName(ToRootPath);
            DirectoryInfo info = new DirectoryInfo(directory);
            if (info.Exists)
            {
                System.IO.Directory.Delete(directory, true);
            }
        }

        /// <summary>
        /// 获得所有要解压的文件列表
        /// </summary>
        private void getCompressFiles()
        {
            index = 0;
            files = new List<string>();

            readCompressFilesXml(FromRootPath, files);
        }

        /// <summary>
        /// 从压缩记录XMl中获取要解压的文件
        /// </summary>
        private void readCompressFilesXml(string dir, List<string> files)
        {
            string xmlPath = dir + Record_Xml_Name;
            StartCoroutine(loadFile(xmlPath, (string path, string xmlContent) =>
            {
                Mono.Xml.SecurityParser parser = new Mono.Xml.SecurityParser();
                parser.LoadXml(xmlContent);
                SecurityElement ele = parser.ToXml();
                foreach (SecurityElement item in ele.Children)
                {
                    // Each entry is the source root plus the element's path attribute, so
                    // decompressFile can later cut the root off to get the relative path.
                    files.Add(dir + item.Attribute("path"));
                }

                // Set only after the list is complete, which lets Update start the extraction
                // loop.
                isReadXml = true;
            }));
        }

        #region Loader
        /// <summary>
        /// Binary loader: on error the callback still runs, with null bytes, so the caller can mark
        /// the failure and move on.
        /// </summary>
        private IEnumerator loadFile(string file, Action<string, byte[]> callback)
        {
            WWW www = new WWW(file);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                callback(file, www.bytes);
            }
            else
            {
                Debug.LogError(www.error);
                callback(file, null);
            }
        }
        /// <summary>
        /// Text loader: on error the callback is not called; the stage completes directly, without
        /// a file list and without writing the flag.
        /// </summary>
        private IEnumerator loadFile(string file, Action<string, string> callback)
        {
            WWW www = new WWW(file);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                callback(file, www.text);
            }
            else
            {
                Debug.LogError(www.error);
                OnComplete();
            }
        }
        #endregion

        /// <summary>
        /// 解压文件
        /// </summary>
        private void decompressFile(string srcFileName, byte[] srcFile)
        {
            string file = srcFileName;
            // E.g. source FromRootPath + "ui/a.assetbundle.zip" becomes ToRootPath +
            // "ui/a.assetbundle"; Replace removes every ".zip" in the path.
            string dest = ToRootPath + file.Replace(FromRootPath, string.Empty);
            dest = dest.Replace(Extension_Zip, string.Empty);

            FileHelper.CheckDirExistsForFile(dest);

            Util7zip.DecompressFileLZMA(srcFile, dest);
        }

        protected override void OnComplete(object param = null)
        {
            base.OnComplete();
        }
    }
}
