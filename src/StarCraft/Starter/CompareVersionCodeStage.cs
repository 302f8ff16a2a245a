/*
 * Checks whether the server holds a newer version-code file and, if so, makes it the local one.
 * Start clears the temp folder, downloads the zipped file into it, unpacks it and compares MD5
 * hashes with the local copy. The codes are then read, the coroutine replaces the local file only
 * when the remote code is higher, and the temp folder is cleared again. OnComplete publishes both
 * codes to VersionCode before the next stage starts, and every failure path still reaches
 * completion.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using StarCraft.Download;
using StarCraft.Version;

namespace StarCraft.Starter
{
    public class CompareVersionCodeStage : BaseStage
    {
        /// <summary>
        /// Field initializers run when GameStarter adds this component, which happens after
        /// SelectPlatformStage has set the platform, so both roots use the selected platform name;
        /// e.g. Win32 gives a server root ending in "/Win32/".
        /// </summary>
        private readonly string HttpHeader = GameSettings.FileServerHttp + "/" + GameSettings.RunPlatformName + "/";
        private readonly string LocalHeader = UnityEngine.Application.persistentDataPath + "/" + GameSettings.RunPlatformName + "/";

        /// <summary>
        /// Relative paths serve both as asset lookup keys and as file paths; the file paths add
        /// ".assetbundle" and, for the packed download, ".zip".
        /// </summary>
        private readonly string Local_VersionCode_Url = "VersionCode/VersionCode.txt";       
        private readonly string Local_Temp_VersionCode_Url = "VersionCode_Temp/VersionCode.txt";  
        
        private readonly string Extension_AssetBundle = ".assetbundle";
        private readonly string Extension_Zip = ".zip";

        private string localVersionCode = string.Empty;
        private string remoteVersionCode = string.Empty;

        private string resultText = string.Empty;

        void Awake()
        {
            Debug.Log("Awake Stage : " + name);
        }

        void Start()
        {
            // Leftovers from an earlier run are removed first, so the download and unpack start
            // from an empty temp folder.
            DeleteTemp();
            DownloadRemoteVersionFile((bool downloadResult)=>
            {
                bool identical = false;
                if (downloadResult)
                {
                    if (DecompressRemoteVersionFile())
                    {
                        if (CompareMd5ToRemoteVersionFile())
                        {
                            identical = true;
                            resultText = "Local VersionCode File == Remote VersionCode File";
                        }
                        else
                        {
                            resultText = "Compare VersionCode Complete";
                        }
                    }
                    else
                    {
                        resultText = "Decompress Remote VersionCode File Fail";
                    }
                }
                else
                {
                    resultText = "Download Remote VersionCode File Fail";
                }
                // Runs on every outcome, so the codes are always read even when the download or
                // unpack failed.
                GetVersionCode(identical);

                // Temp files are removed only after the coroutine has finished moving the new file
                // into place.
                StartCoroutine(OvrriedVersionCode(()=>
                {
                    DeleteTemp();
                    OnComplete();
                }));
                Debug.LogWarning(resultText);
            });
        }

        protected override void OnComplete(object param = null)
        {
            // Set before calling the base, since the base call starts the next stage, which can
            // already read these codes.
            VersionCode.currCode.SetVersionCodeByString(remoteVersionCode);
            VersionCode.lastCode.SetVersionCodeByString(localVersionCode);
            base.OnComplete(param);
        }

        private void DownloadRemoteVersionFile(Action<bool> onFinish)
        {
            // E.g. with platform Win32 the server path is FileServerHttp +
            // "/Win32/VersionCode/VersionCode.txt.assetbundle.zip", saved under the temp folder
            // with the same file name.
            string serverPath = HttpHeader + Local_VersionCode_Url + Extension_AssetBundle + Extension_Zip;
            string localPath = LocalHeader + Local_Temp_VersionCode_Url + Extension_AssetBundle + Extension_Zip;

            DownloadMgr.Instance.AsyncDownload(serverPath, localPath, (DownloadTask task) => 
            {
                // Success also needs the received byte count to match the file length, so a
                // truncated file counts as a failed download.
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

        //解压远程资源配置文件
        private bool DecompressRemoteVersionFile()
        {
            string srcFile = LocalHeader + Local_Temp_VersionCode_Url + Extension_AssetBundle + Extension_Zip;
            string dstFile = LocalHeader + Local_Temp_VersionCode_Url + Extension_AssetBundle;
            // Unpacks the downloaded .zip with LZMA into the same path without ".zip", which is
            // the file the MD5 check and the replacement use.
            return Util7zip.DecompressFileLZMA(srcFile, dstFile);
        }
        private bool CompareMd5ToRemoteVersionFile()
        {
            string localPath = LocalHeader + Local_VersionCode_Url + Extension_AssetBundle;
            string remotePath = LocalHeader + Local_Temp_VersionCode_Url + Extension_AssetBundle;

            string file = MD5Hash.GetFileMD5(localPath);
            string srcFile = MD5Hash.GetFileMD5(remotePath);

            // Equal hash strings mean the downloaded bundle has the same MD5 as the local one, so
            // no update is needed.
            return file == srcFile;
        }
        private void GetVersionCode(bool identical)
        {
            if (identical)
            {
                // When the files match, both codes come from the local asset.
                this.localVersionCode = (AssetManager.GetAsset(Local_VersionCode_Url) as TextAsset).text;
                this.remoteVersionCode = (AssetManager.GetAsset(Local_VersionCode_Url) as TextAsset).text;
            }
            else
            {
                this.localVersionCode = (AssetManager.GetAsset(Local_VersionCode_Url) as TextAsset).text;
                TextAsset remoteAsset = AssetManager.GetAsset(Local_Temp_VersionCode_Url) as TextAsset;
                // If the temp asset cannot be read, the remote code falls back to the local one,
                // so the two compare equal and no file is replaced.
                this.remoteVersionCode = remoteAsset != null ? remoteAsset.text : this.localVersionCode;
            }
        }
        private IEnumerator OvrriedVersionCode(Action onFinish)
        {
            VersionCode.Code localCode = new VersionCode.Code(this.localVersionCode);
            VersionCode.Code remoteCode = new VersionCode.Code(this.remoteVersionCode);
            // Comparison uses the operators of VersionCode.Code; an equal code takes the else
            // branch and changes nothing.
            if (remoteCode > localCode)
            {
                string localPath = LocalHeader + Local_VersionCode_Url + Extension_AssetBundle;
                string tempPath = LocalHeader + Local_Temp_VersionCode_Url + Extension_AssetBundle;

                // The old file is deleted before the move because File.Move throws when the
                // destination already exists; each yield spreads the steps over frames.
                File.Delete(localPath);
                yield return 1;

                File.Move(tempPath, localPath);
                yield return 1;
              
                onFinish();
            }
            else
            {
                // A lower server code is only logged, and the local file is kept.
                if (remoteCode < localCode)
                {
                    Debug.Log("server's game version code is less than local version code");
                }
                yield return 0;
                onFinish();
            }
        }

        private void DeleteTemp()
        {
            string zipPath = LocalHeader + Local_Temp_VersionCode_Url + Extension_AssetBundle + Extension_Zip;
            string dstPath = LocalHeader + Local_Temp_VersionCode_Url + Extension_AssetBundle;
            string directory = Path.GetDirectoryName(dstPath);

            // Nothing happens when the temp folder does not exist; otherwise both temp files, then
            // the folder itself with anything left in it, are removed.
            if (System.IO.Directory.Exists(directory))
            {
                File.Delete(zipPath);
                File.Delete(dstPath);
                System.IO.Directory.Delete(directory,true);
            }
        }
    }
}
