/*
 * Debug component that starts the DownloadMgr service in Start and stops it in OnDestroy. Its
 * synchronous button fetches the version-code archive with HttpWebRequest on the main thread. It
 * reads ContentLength bytes and writes them to persistentDataPath, replacing any existing file.
 * The async button only creates a parameter dictionary.
 */
using UnityEngine;
using System.Net;
using System.IO;
using StarCraft.Download;
using System.Security.Cryptography;
using System.Collections.Generic;


public class TestDownload : MonoBehaviour {

    // 加载VersionCode.txt使用
    string url = @"http://updates.example/VersionCode/VersionCode.txt.assetbundle.zip";

    /// <summary>
    /// 新的MD5文档路径
    /// </summary>
    private static readonly string New_VersionMD5_Path = Application.persistentDataPath
             + @"/Android/VersionMD5/VersionMD5.xml";

    void Start(){
        DownloadMgr.Instance.StartService();
    }

    void OnGUI()
    {
        if(GUILayout.Button("Download VersionCode Asyn", GUILayout.Width(200), GUILayout.Height(50))){
            var param = new Dictionary<string, string>();

        }

        if(GUILayout.Button("Download VersionCode Syn", GUILayout.Width(200), GUILayout.Height(50))){
            var downloadURI = new System.Uri(url);

            var www = (HttpWebRequest)WebRequest.Create(downloadURI);
            // GetResponse blocks the frame until the response arrives and throws WebException on
            // HTTP errors.
            var response = (HttpWebResponse)www.GetResponse();
            var totalLength = response.ContentLength;
            Debug.Log("totalLength : " + totalLength);
            // An unknown length (-1) or 0 skips the write entirely.
            if(totalLength > 0){
                var bytes = new byte[totalLength];
                var stream = response.GetResponseStream();
                var read = 0;
                // Read can return fewer bytes than asked, so the loop continues until the buffer
                // is full or the stream ends; on an early end, the zeroed remainder of the buffer
                // is still written.
                while(read < totalLength){
                    var count = stream.Read(bytes, read, (int)totalLength - read);
                    if(count <= 0) break;
                    read += count;
                }
                var filePath = Application.persistentDataPath + "/VersionCode.txt.assetbundle.zip";
                var fs = System.IO.File.Open(filePath, FileMode.Create);
                fs.Write(bytes, 0, bytes.Length);
                fs.Close();
            }
            

        }
    }

    void OnDestroy(){
        DownloadMgr.Instance.StopService();
    }

    void OnFinish(DownloadTask task){
    }

}
