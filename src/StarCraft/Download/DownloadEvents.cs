namespace StarCraft.Download
{
    /// <summary>
    /// 下载错误类型
    /// </summary>
    public enum DownloadError
    {
        /// <summary>
        /// 下载正常
        /// </summary>
        None=0,
        /// <summary>
        /// 网络中断
        /// </summary>
        NetworkDisconnect = 1,
        /// <summary>
        /// 服务器维护
        /// </summary>
        ServerMaintenance = 2,
        /// <summary>
        /// 磁盘已助空
        /// </summary>
        DiskFull = 3,
        /// <summary>
        /// Numbers are explicit; add new errors after Unknown rather than renumbering.
        /// </summary>
        Timeout = 4,
        /// <summary>
        /// 程序内部异常
        /// </summary>
        Unknown = 5,
    }

    /// <summary>
    /// Fail is zero, so a default status reads as failure, not success.
    /// </summary>
    public enum DownloadStatus
    {
        /// <summary>
        /// 下载失败
        /// </summary>
        Fail=0,
        /// <summary>
        /// 下载成功
        /// </summary>
        Complete = 1,
    }
}
