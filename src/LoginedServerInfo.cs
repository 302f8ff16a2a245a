/// <summary>
/// 当前已登陆账号的游戏服务器信息
/// </summary>
public class LoginedServerInfo {
    
    /// <summary>
    /// Static and shared by all callers; stays 0 until code assigns it.
    /// </summary>
    public static int serverId;
    public static string serverName = "星际3:禁区";
    public static string replayURL = "http://webapi.replay.example:8080";
}
