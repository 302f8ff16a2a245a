/*
 * Checks the client version at startup and drives either a resource update or a full client
 * upgrade. ComStart runs GetVersionData, which fetches version JSON for the channel and may load
 * and start code from an asset bundle. It then stops on a maintenance notice, dispatches the
 * resource-version task when the local code is current, or offers an upgrade whose callback
 * OnChooseUpgrade starts DownloadAndPatch. That coroutine rebuilds the new package from a diff
 * against the stored current package, or downloads it whole, then passes the file path to
 * AndroidPlugin for installation. The download loop writes mProgress, and ComUpdate reads it each
 * frame to drive the Loading bar.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using UnityEngine;
using Sword;

/// <summary>
/// The ComMonoUpdate hooks at the bottom are the entry points; nothing runs until ComStart.
/// </summary>
public class CheckVersion : ComMonoUpdate
{
    /// <summary>
    /// Download fraction in 0 to 1, written by DownloadAndPatch every frame and read by ComUpdate;
    /// while it stays at 0 the loading bar is left alone.
    /// </summary>
    private float mProgress;

    public void TestProxyCall(string msg)
    {
        UtilLog.LogDebug("TestProxyCall was called");
        TinyTip.ShowTips("TEST PROXY CALL");
    }

    private string GetVersionDataURL()
    {
        // Config.versionURLFormat must contain a {0} slot, which receives the channel id.
        return string.Format(Config.versionURLFormat, Config.chanelId);
    }

    /// <summary>
    /// Builds the local file name from the version code, for example 12 on Android gives
    /// persistentDataPath/sc_12.apk. Platforms other than iPhone also get .apk.
    /// </summary>
    private string GetPackagePath(int versionCode)
    {
        string name = "";
        if (Application.platform == RuntimePlatform.Android)
        {
            name = string.Format("sc_{0}.apk", versionCode);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            name = string.Format("sc_{0}.ipa", versionCode);
        }
        else
        {
            name = string.Format("sc_{0}.apk", versionCode);
        }

        return Application.persistentDataPath + Path.DirectorySeparatorChar + name;
    }

    private string GetPatchPath()
    {
        string name = "patch.zip";
        return Application.persistentDataPath + Path.DirectorySeparatorChar + name;
    }

    private string GetDecompressPath()
    {
        string name = "patch_decompress.pat";
        return Application.persistentDataPath + Path.DirectorySeparatorChar + name;
    }

    private bool CanInstallBySELDENOR()
    {
        return true;
    }

    private void GotoUpgradeResource()
    {
        GlobalDispatcher.Instance.Dispatch(TaskVersion.TASK_VERSION, null);
    }

    private void GiveVersionAlert()
    {
        AlertDialog.ShowDialog(null, null,
        "版本更新", "请更新客户端", new string[] { "确定" },
        AlertDialog.Style.Welcome);
    }

    private void GiveError(string msg)
    {
        AlertDialog.ShowDialog(new AlertDialog.Control(OnQuit), 
        null, "版本更新", msg, new string[] { "确定" },
        AlertDialog.Style.Error);   
    }

    private void Install(string path)
    {
        InstallAndroid(path);
    }

    /// <summary>
    /// Reads a patch entry as a list of [url, size]. A missing key returns false quietly; a wrong
    /// shape or an unparsable size is logged and also returns false, with url empty and size 0.
    /// </summary>
    private bool GetPatchURLAndSize(Dictionary<int, object> patchTable, int versionCode, 
        out string url, out int size)
    {
        url = string.Empty;
        size = 0;
        if (!patchTable.ContainsKey(versionCode))
            return false;
        try
        {
            List<object> pi = (List<object>)patchTable[versionCode];
            url = (string)pi[0];
            size = Convert.ToInt32(pi[1]);
        }
        catch (Exception e)
        {
            UtilLog.LogError("patch info error:" + versionCode + "," + e);
            return false;
        }
        return true;
    }
    /// <summary>
    /// Takes the patch route only when the package file for the current version is stored locally
    /// and its byte length equals the size in the patch entry. For example, an entry for version 12
    /// with size 1048576 needs sc_12.apk to be exactly 1048576 bytes; otherwise it falls back to a
    /// full download.
    /// </summary>
    private IEnumerator DownloadAndPatch(string packageURL, int packageVersionCode, 
        Dictionary<int, object> patchTable)
    {
        string curPackagePath = GetPackagePath(Config.versionCode);
        string latestPackagePath = GetPackagePath(packageVersionCode);
        FileInfo fi = new FileInfo(curPackagePath);
        int curPackageSize = 0;
        string patchURL;
        // The patch table is keyed by the current local version, not by the target version.
        bool havePatch = GetPatchURLAndSize(patchTable, Config.versionCode, 
            out patchURL, out curPackageSize);
        if (fi.Exists && havePatch && fi.Length == curPackageSize)
        {
            // patch upgrade
            UtilLog.LogDebug("patch upgrade");
            Loading.BeginShow(Loading.LoadingType.NormalProgress);

            FileDownloader fd = this.gameObject.AddComponent<FileDownloader>();
            string patchPath = GetPatchPath();
            string decompressPath = GetDecompressPath();
            FileStream fs = File.Open(patchPath, FileMode.Create);
            fd.BeginDownload(patchURL, fs);
            // Polls once per frame. The error check comes before the finish check, so an error
            // reported in the same frame as completion still aborts.
            while (true)
            {
                if (fd.GetError() != null)
                {
                    GiveError("下载更新包出错:" + fd.GetError());
                    fs.Close();
                    UnityEngine.Object.Destroy(fd);
                    yield break;
                }
                mProgress = fd.GetProgress();

                if (fd.HaveFinished())
                    break;
                // Any value that is not a yield instruction makes the coroutine resume on the next
                // frame.
                yield return 1;
            }
            // Closing the stream before decompressing makes sure the whole patch is written to
            // disk before it is read back.
            fs.Close();
            UnityEngine.Object.Destroy(fd);
            UtilCompress.ZipDecompressFile(patchPath, decompressPath);
            using (Stream istream = File.OpenRead(curPackagePath))
            using (Stream ostream = File.OpenWrite(latestPackagePath))
            {
                // Apply reads the old package from istream and writes the new one to ostream. It
                // gets a factory rather than a stream, so it opens the decompressed diff itself,
                // read-only and with read sharing.
                SELDENORDiffPatch.Apply(istream, () =>
                {
                    return File.Open(decompressPath, FileMode.Open, FileAccess.Read, FileShare.Read);
                }, ostream);
            }
            Loading.EndShow();
            // Both routes end by installing the file at the target version's package path.
            Install(latestPackagePath);

        }
        else
        {
            UtilLog.LogDebug("full upgrade");
            Loading.BeginShow(Loading.LoadingType.NormalProgress);
            string downloadURL = packageURL;
            FileDownloader fd = this.gameObject.AddComponent<FileDownloader>();
            FileStream fs = File.Open(latestPackagePath, FileMode.Create);
            fd.BeginDownload(downloadURL, fs);
            while (true)
            {
                if (fd.GetError() != null)
                {
                    GiveError("下载新客户端出错:" + fd.GetError());
                    fs.Close();
                    UnityEngine.Object.Destroy(fd);
                    yield break;
                }
                mProgress = fd.GetProgress();
                if (fd.HaveFinished())
                    break;
                yield return 1;
            }
            fs.Close();
            UnityEngine.Object.Destroy(fd);
            Loading.EndShow();
            Install(latestPackagePath);
        }
    }

    /// <summary>
    /// Dialog callback; declining the upgrade quits the game.
    /// </summary>
    private void OnChooseUpgrade(bool upgrade, object param)
    {
        if (!upgrade)
        {
            Main.DoQuit();
            return;
        }
        // param is the array built in GetVersionData as {packageURL, versionCode, patchTable}; the
        // casts depend on that order.
        object[] ary = (object[])param;
        string packageURL = (string)ary[0];
        int packageVersionCode = (int)ary[1];
        Dictionary<int, object> patchTable = (Dictionary<int, object>)ary[2];
        // An empty package URL is accepted only if the patch table has entries.
        if (string.IsNullOrEmpty(packageURL))
        {
            if (patchTable == null || patchTable.Count <= 0)
            {
                UtilLog.LogError("package url is null while patch table is empty");
                GiveError("没有更新内容");
                return;
            }
        }
        StartCoroutine(DownloadAndPatch(packageURL, packageVersionCode, patchTable));
    }

    /// <summary>
    /// Shared by the error and maintenance dialogs, so confirming either one ends the game.
    /// </summary>
    private void OnQuit(bool ok, object args)
    {
        if (!ok)
            return;
        Main.DoQuit();
    }

    private IEnumerator GetVersionData()
    {
        string url = GetVersionDataURL();

        UtilLog.LogError("version data url " + url);
        var www = new WWW(url);
        yield return www;
        // Any network failure shows an error whose confirmation quits, and the check stops there.
        if (www.error != null)
        {
            GiveError("网络不佳，请检查网络连接!");
            yield break;
        }
        string packageURL = string.Empty;
        string patchURL = string.Empty;
        Dictionary<int, object> patchTable = new Dictionary<int, object>();
        string dynamicCodeURL = string.Empty;
        string maintain = string.Empty;
        int versionCode;
        string title;
        string msg;
        try
        {
            // version_code, title, msg and download are required; a missing key or a wrong type
            // lands in the catch, which shows an error and stops. dynamic_code and maintenance are
            // optional.
            Dictionary<string, object> versionData = (Dictionary<string, object>)HttpRpc.GetJsonResult(www);
            versionCode = Convert.ToInt32(versionData["version_code"]);
            title = (string)versionData["title"];
            msg = (string)versionData["msg"];
            packageURL = (string)versionData["download"];
            if (versionData.ContainsKey("dynamic_code"))
                dynamicCodeURL = (string)versionData["dynamic_code"];
            Debug.LogError("versionData " + versionData + " versionCode " + versionCode + " title " + title + " msg " + msg + " packageUrl " + packageURL);
            if (versionData.ContainsKey("maintenance"))
                maintain = (string)versionData["maintenance"];
        }
        catch (Exception e)
        {
            GiveError("获取版本信息出错，请联系客服QQ10000000");
            UtilLog.LogError("parse version error:" + e);
            yield break;
        }

        // The code download and load step is skipped entirely for the AppleOfficial channel.
        if(Config.chanelId != ConfigDef.ChanelId.AppleOfficial)
        {
            if (!string.IsNullOrEmpty(dynamicCodeURL))
            {
                var codeWWW = new WWW(dynamicCodeURL);
                yield return codeWWW;
                if (codeWWW.error == null)
                {
                    AssetBundle ab = codeWWW.assetBundle;
                    if (ab != null)
                    {
                        try
                        {
                            TextAsset txt = (TextAsset)ab.mainAsset;
                            // Loads an assembly from the bytes of the bundle's main text asset and
                            // looks for a type named SCDynamicCode. That type is added as a
                            // component to Main's game object.
                            Assembly assembly = Assembly.Load(txt.bytes);
                            Type tp = assembly.GetType("SCDynamicCode");
                            if (tp != null)
                            {
                                Main.Instance.gameObject.AddComponent(tp);
                                MethodInfo mi = tp.GetMethod("Init");
                                Assembly callerAssembly = Assembly.GetExecutingAssembly();
                                if (mi != null)
                                {
                                    // Invoke with a null target only works if Init is static. It
                                    // receives this running assembly, and any failure is only
                                    // logged, so the version check carries on.
                                    mi.Invoke(null, new object[] { callerAssembly });
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            UtilLog.LogError("run dynamic code failed:" + e);
                        }
                    }
                }
            }
        }

        // A non-empty maintenance message shows a dialog that cannot be closed, and stops before
        // any version comparison.
        if (!string.IsNullOrEmpty(maintain))
        {
            AlertDialog.ShowDialogNoClose(new AlertDialog.Control(OnQuit),
            null, "系统维护", maintain, new string[] { "退出" },
            AlertDialog.Style.Welcome);
            yield break;
        }

        // A local code equal to or above the server's goes on to the resource update. For example,
        // local 12 against server 13 shows the upgrade dialog instead.
        if (Config.versionCode >= versionCode)
        {
            GotoUpgradeResource();
        }
        else
        {
            if (!CanInstallBySELDENOR())
            {
                GiveVersionAlert();
                yield break;
            }
            if (string.IsNullOrEmpty(title))
                title = "版本更新";
            if (string.IsNullOrEmpty(msg))
                msg = "请下载更新";
            // The order here must match the casts in OnChooseUpgrade.
            object[] args = new object[] { packageURL, versionCode, patchTable };
            AlertDialog.ShowDialog(new AlertDialog.Control(OnChooseUpgrade),
            args, title, msg, new string[] { "确定" }, AlertDialog.Style.Welcome);
        }
    }
           
    private void InstallAndroid(string path)
    {
        AndroidPlugin.CallInstallApp(path);
    }

    private void InstallIOS(string path)
    {
    }

    #region ComMonoUpdate
    public override void ComStart()
    {
        base.ComStart();

        StartCoroutine(GetVersionData());
    }

    public override void ComUpdate()
    {
        // Nothing is shown until a download has reported some progress.
        if (mProgress <= 0.0f)
            return;
        string msg;
        // At 1.0 or more the download is complete, so the text switches to the processing message.
        if (mProgress >= 1.0f)
            msg = "正在处理更新包";
        else
            msg = "下载中";
        // Updates the bar only when progress has grown by at least 0.01. For example, with the bar
        // at 0.40, 0.405 is skipped and 0.41 is shown; a drop in progress is never shown.
        if (mProgress - Loading.progress < 0.01f)
            return;
        Loading.SetInfo(msg);
        Loading.progress = mProgress;
    }

    public override void ComEnable()
    {

    }

    public override void ComDisable()
    {

    }
    #endregion
}
