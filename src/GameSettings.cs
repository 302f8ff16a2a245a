/// <summary>
/// Static holder for startup settings: the file server address comes from Config, and the run
/// platform defaults to Win32 until set, with its name always derived from the enum value.
/// </summary>
public class GameSettings
{
    //文件服务器地址
    public static string FileServerHttp
    {
        get
        {
            return Config.fileServerURL;
        }
    }

    private static GamePlatform _runPlatform = GamePlatform.Win32;

    public static GamePlatform RunPlatform
    {
        get { return _runPlatform; }
        set { _runPlatform = value; }
    }

    private static string _runPlatformName = string.Empty;

    public static string RunPlatformName
    {
        get
        {
            return _runPlatform.ToString();
        }
    }
}
