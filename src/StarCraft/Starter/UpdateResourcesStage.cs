/*
 * Brings the locally cached resources in line with the file server before handing off to the next
 * stage. Start downloads the remote version manifest into a temp folder and unpacks it. It then
 * compares the manifest's MD5 with the local copy. If they differ, FileVersionChecker splits the
 * entries into deleted, modified and new files, which are removed or downloaded. Each entry
 * advances fileIndex exactly once, either immediately or from the download callback. Update waits
 * until fileIndex reaches fileCount, then a coroutine moves the old manifest into History and the
 * temp manifest into its place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using StarCraft.Download;
using StarCraft.Version;
using UnityEngine;

namespace StarCraft.Starter
{
    public class UpdateResourcesStage : BaseStage
    {
        /// <summary>
        /// Remote root for this platform; relative manifest keys are appended to it, so it must
        /// keep its trailing slash.
        /// </summary>
        private readonly string HttpHeader = GameSettings.FileServerHttp + "/" + GameSettings.RunPlatformName + "/";
        /// <summary>
        /// Local mirror of the server layout, for example persistentDataPath + "/Android/" when the
        /// platform name is Android; IsUnderLocalHeader treats it as the root no write may leave.
        /// </summary>
        private readonly string LocalHeader = Application.persistentDataPath + "/" + GameSettings.RunPlatformName + "/";

        private readonly string Local_VersionMD5_Url = "VersionMD5/VersionMD5.xml";
        private readonly string Local_History_VersionMD5_Url = "VersionMD5/History/VersionMD5.xml";
        private readonly string Local_Temp_VersionMD5_Url = "VersionMD5_Temp/VersionMD5.xml";
        private readonly string Extension_AssetBundle = ".assetbundle";
        private readonly string Extension_Zip = ".zip";

        /// <summary>
        /// fileIndex counts processed manifest entries and fileCount is the total; OnGUI draws
        /// their ratio and Update treats fileIndex &gt;= fileCount as done.
        /// </summary>
        private int fileIndex = 0;
        private int fileCount = 0;
        private string resultText = string.Empty;

        private Dictionary<string, string> newFiles = null;
        private Dictionary<string, string> modifyFiles = null;
        private Dictionary<string, string> deleteFiles = null;

        /// <summary>
        /// Set inside the download callback, so Update does not act before the manifest step has
        /// finished, whether it succeeded or not.
        /// </summary>
        private bool bDownloadMd5File = false;
        /// <summary>
        /// Latches so the override coroutine is started only once, even though Update keeps seeing
        /// fileIndex &gt;= fileCount on later frames.
        /// </summary>
        private bool bOvrriedMd5File = false;

        private void Awake()
        {
            Debug.Log("Awake Stage : " + this.name);
        }

        void Start()
        {
            this.fileIndex = 0;
            this.fileCount = 0;
            this.resultText = string.Empty;
            this.bDownloadMd5File = false;

            // Clears any temp manifest left by an earlier run, so a stale file cannot be compared
            // or moved in.
            this.DeleteMd5Temp();
            this.DownloadRemoteMd5File(delegate(bool downloadResult) {
                this.bDownloadMd5File = true;
                bool bCompareFiles = false;
                if (downloadResult)
                {
                    if (this.DecompressRemoteMd5File())
                    {
                        bool bMd5Same = this.CompareMd5ToRemoteMd5File();
                        if (!bMd5Same)
                        {
                            bCompareFiles = true;
                            resultText = "Compare VersionMd5 Complete";
                        }
                        else
                        {
                            resultText = "Local VersionMd5 File == Remote VersionMd5 File";
                        }
                    }
                    else
                    {
                        resultText = "Decompress Remote VersionMd5 File Fail";
                    }
                }
                else
                {
                    resultText = "Download Remote VersionMd5 File Fail";
                }

                // When no compare happens, fileCount stays 0, so Update proceeds to the override
                // step on its next frame.
                if (bCompareFiles)
                {
                    FileVersionChecker.Compare(Local_VersionMD5_Url, Local_Temp_VersionMD5_Url, ref newFiles, ref modifyFiles, ref deleteFiles);
                    // Deletions run first and increment fileIndex synchronously; modified and new
                    // files mostly finish later in onFinish.
                    this.DeleteFiles(this.deleteFiles);
                    this.ModifyFiles(this.modifyFiles);
                    this.NewFiles(this.newFiles);
                    // Example: 3 deleted, 2 modified and 5 new give fileCount 10.
                    fileCount = newFiles.Count + modifyFiles.Count + deleteFiles.Count;
                }

                Debug.LogWarning(resultText); });
        }

        void Update()
        {
            if (this.bDownloadMd5File)
            {
                if (fileIndex >= fileCount && !this.bOvrriedMd5File)
                {
                    bOvrriedMd5File = true;
                    base.StartCoroutine(OverrideLocalMd5File(delegate()
                    {
                        this.DeleteMd5Temp();
                        VersionMD5.DeleteFileCacheVersion();

                        OnComplete(null);
                    }));
                }
            }
        }

        void OnGUI()
        {
            if (fileCount > 0)
            {
                // Example: 4 of 10 entries processed gives 0.4 on the slider.
                float process = (float)fileIndex / (float)fileCount;
                GUI.Label(new Rect(Screen.width * 0.25f, Screen.height * 0.5f - 40, Screen.width * 0.5f, 30f), "Update resources, please wait. . .[" + fileIndex + "/" + fileCount + "]");
                GUI.HorizontalSlider(new Rect(Screen.width * 0.25f, Screen.height * 0.5f, Screen.width * 0.5f, 30f), process, 0.0f, 1.0f);
            }
        }

        private void DownloadRemoteMd5File(Action<bool> onFinish)
        {
            // Resolves to HttpHeader + "VersionMD5/VersionMD5.xml.assetbundle.zip"; the save path
            // mirrors it under the VersionMD5_Temp folder.
            string downloadUrl = this.HttpHeader + this.Local_VersionMD5_Url + this.Extension_AssetBundle + this.Extension_Zip;
            string saveUrl = this.LocalHeader + this.Local_Temp_VersionMD5_Url + this.Extension_AssetBundle + this.Extension_Zip;

            DownloadMgr.Instance.AsyncDownload(downloadUrl, saveUrl, delegate(DownloadTask task)
            {
                // A Complete status alone is not enough; the received byte count must also equal
                // the reported length.
                if (task.status == DownloadStatus.Complete && task.fileLength == task.receivedLength)
                {
                    onFinish(true);
                }
                else
                {
                    onFinish(false);
                }
            });
        }

        private bool DecompressRemoteMd5File()
        {
            string zipFilePath = this.LocalHeader + this.Local_Temp_VersionMD5_Url + this.Extension_AssetBundle + this.Extension_Zip;
            string saveFilePath = this.LocalHeader + this.Local_Temp_VersionMD5_Url + this.Extension_AssetBundle;

            // Unpacks the LZMA archive next to itself, dropping only the ".zip" suffix.
            return Util7zip.DecompressFileLZMA(zipFilePath, saveFilePath);
        }

        private bool CompareMd5ToRemoteMd5File()
        {
            string localMd5Path = this.LocalHeader + this.Local_VersionMD5_Url + this.Extension_AssetBundle;
            string remoteMd5Path = this.LocalHeader + this.Local_Temp_VersionMD5_Url + this.Extension_AssetBundle;
            string localMd5 = MD5Hash.GetFileMD5(localMd5Path);
            string remoteMd5 = MD5Hash.GetFileMD5(remoteMd5Path);
            // Compares whole-file hashes, so any byte difference in the manifest triggers the
            // per-file comparison.
            return localMd5 == remoteMd5;
        }

        private IEnumerator OverrideLocalMd5File(Action onFinish)
        {
            string localPath = this.LocalHeader + this.Local_VersionMD5_Url + this.Extension_AssetBundle;
            string historyPath = this.LocalHeader + this.Local_History_VersionMD5_Url + this.Extension_AssetBundle;

            // The old manifest is archived only when a replacement exists, so a failed download
            // leaves the current local manifest in place.
            if (File.Exists(localPath) && File.Exists(this.LocalHeader + this.Local_Temp_VersionMD5_Url + this.Extension_AssetBundle))
            {
                string historyDir = Path.GetDirectoryName(historyPath);
                if (Directory.Exists(historyDir))
                {
                    // History keeps just one previous manifest; the folder is wiped before the
                    // move.
                    Directory.Delete(historyDir, true);
                }
                // Each yield spreads the file operations over separate frames.
                yield return 1;
                Directory.CreateDirectory(historyDir);
                yield return 1;
                File.Move(localPath, historyPath);
            }

            yield return 1;

            string tempPath = this.LocalHeader + this.Local_Temp_VersionMD5_Url + this.Extension_AssetBundle;
            if (File.Exists(tempPath))
            {
                File.Move(tempPath, localPath);
            }

            // Also runs when neither file existed, so the stage always completes.
            onFinish();
        }

        private void DeleteMd5Temp()
        {
            string deleteZipPath = this.LocalHeader + this.Local_Temp_VersionMD5_Url + this.Extension_AssetBundle + this.Extension_Zip;
            string deleteFilePath = this.LocalHeader + this.Local_Temp_VersionMD5_Url + this.Extension_AssetBundle;
            string deleteDir = Path.GetDirectoryName(deleteFilePath);
            // File.Delete does not throw on a missing file, so only the folder's existence is
            // checked.
            if (Directory.Exists(deleteDir))
            {
                File.Delete(deleteZipPath);
                File.Delete(deleteFilePath);
                Directory.Delete(deleteDir, true);
            }
        }

        private void DeleteFiles(Dictionary<string, string> deleteFiles)
        {
            foreach (KeyValuePair<string, string> fileMd5 in deleteFiles)
            {
                // The cache records key/MD5 pairs already handled, so a rerun skips them; it is
                // cleared after the manifest is replaced.
                bool bExitCache = VersionMD5.CheckFileCacheVersion(fileMd5.Key, fileMd5.Value);
                if (!bExitCache)
                {
                    // Keys name the zipped server file, so ".zip" is removed to reach the unpacked
                    // local file, for example "ui/main.assetbundle.zip" becomes
                    // "ui/main.assetbundle".
                    string deletePath = this.LocalHeader + fileMd5.Key.Replace(this.Extension_Zip, string.Empty);
                    // Keys come from the downloaded manifest, so a key such as "../x" could
                    // resolve outside the data folder; such entries are logged and skipped.
                    if (this.IsUnderLocalHeader(deletePath))
                    {
                        File.Delete(deletePath);
                        VersionMD5.AddFileCacheVersion(fileMd5.Key, fileMd5.Value);
                    }
                    else
                    {
                        Debug.LogError("Invalid file path [" + fileMd5.Key + "]");
                    }
                }

                // Counted for every entry, whether it was deleted, cached or rejected.
                fileIndex++;
            }
        }

        private void ModifyFiles(Dictionary<string, string> modifyFiles)
        {
            foreach (KeyValuePair<string, string> fileMd5 in modifyFiles)
            {
                bool bExitCache = VersionMD5.CheckFileCacheVersion(fileMd5.Key, fileMd5.Value);
                if (!bExitCache)
                {
                    string downloadUrl = this.HttpHeader + fileMd5.Key;
                    string saveUrl = this.LocalHeader + fileMd5.Key;
                    if (!this.IsUnderLocalHeader(saveUrl))
                    {
                        Debug.LogError("Invalid file path [" + fileMd5.Key + "]");
                        // A rejected entry must still count, or Update would never see fileIndex
                        // reach fileCount.
                        fileIndex++;
                        continue;
                    }

                    // The archive is saved under its key path, and onFinish unpacks it and
                    // increments fileIndex.
                    DownloadMgr.Instance.AsyncDownload(downloadUrl, saveUrl, fileMd5.Value, this.onFinish);
                }
                else
                {
                    fileIndex++;
                }
            }
        }

        private void NewFiles(Dictionary<string, string> newFiles)
        {
            foreach (KeyValuePair<string, string> fileMd5 in newFiles)
            {
                bool bExitCache = VersionMD5.CheckFileCacheVersion(fileMd5.Key, fileMd5.Value);
                if (!bExitCache)
                {
                    string downloadUrl = this.HttpHeader + fileMd5.Key;
                    string saveUrl = this.LocalHeader + fileMd5.Key;
                    if (!this.IsUnderLocalHeader(saveUrl))
                    {
                        Debug.LogError("Invalid file path [" + fileMd5.Key + "]");
                        fileIndex++;
                        continue;
                    }
                    // Same flow as ModifyFiles; new and changed files are both fetched and
                    // unpacked the same way.
                    DownloadMgr.Instance.AsyncDownload(downloadUrl, saveUrl, fileMd5.Value, this.onFinish);
                }
                else
                {
                    fileIndex++;
                }
            }
        }

        private bool IsUnderLocalHeader(string path)
        {
            // GetFullPath collapses ".." segments before the prefix test. Because the root keeps
            // its trailing separator, a sibling folder whose name only starts with the same text
            // does not pass.
            string root = Path.GetFullPath(this.LocalHeader);
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.Ordinal);
        }

        private void onFinish(DownloadTask task)
        {
            if (task.status == DownloadStatus.Complete && File.Exists(task.localPath))
            {
                // The target is the archive path without ".zip". Any existing copy is deleted
                // first so the unpacked file replaces it.
                string saveFilePath = task.localPath.Replace(this.Extension_Zip, string.Empty);
                File.Delete(saveFilePath);
                bool bDecompress = Util7zip.DecompressFileLZMA(task.localPath, saveFilePath);
                // The archive is deleted whether or not unpacking succeeded.
                File.Delete(task.localPath);
                if (!bDecompress)
                {
                    Debug.LogError("Decompress file [" + task.localPath + "] fail");
                    fileIndex++;
                    return;
                }
                // Removing LocalHeader turns the path back into the manifest key, so the cache
                // entry matches what CheckFileCacheVersion looks up.
                string file = task.localPath.Replace(this.LocalHeader, string.Empty);
                VersionMD5.AddFileCacheVersion(file, task.md5);
                fileIndex++;
            }
            else
            {
                Debug.LogError("Download file [" + task.url + "] fail error code " + task.errorCode);
                // Failed downloads are logged and counted as processed; no retry happens in this
                // stage.
                fileIndex++;
            }
        }
    }
}
