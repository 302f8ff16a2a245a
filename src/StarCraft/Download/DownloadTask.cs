namespace StarCraft.Download
{
    /// <summary>
    /// One file download: from url to localPath; md5 is the caller's expected value, kept for it.
    /// </summary>
    public class DownloadTask
    {
        public string url;
        public string localPath;
        public string md5;
        public DownloadStatus status = DownloadStatus.Fail;
        public DownloadError errorCode = DownloadError.None;
        public long fileLength;
        public long receivedLength;
        public System.Action<DownloadTask> onFinish;
    }
}
