/*
 * Relative asset paths and file extensions kept as constants. They cover four dependency-data XML
 * files, one each for Character, Effect, Scene and UI, and directory prefixes for audio, icons and
 * UI modules. Extensions are split by kind, such as .mp3 for background audio and .wav for
 * effects.
 */
namespace Sword
{
	public class UrlConfig
	{
	    public UrlConfig()
		{
		}

	    public static string[] URL_DEPENDENCY_DATA =
	           {
	                "Character/DependencyData_Character.xml",
	                "Effect/DependencyData_Effect.xml",
	                "Scene/DependencyData_Scene.xml",
	                "UI/DependencyData_UI.xml"
		       };

	    public const string PATH_AUDIO = "Audio/";
	    public const string PATH_ICON = "AssetBundles/Icon/";
	    public const string PATH_UI = "UI/Modules/";

	    public const string EXT_AUDIO_BG = ".mp3";
	    public const string EXT_AUDIO_EFFECT = ".wav";
	    public const string EXT_CHARACTER_OTHER = ".FBX";
	    public const string EXT_CHARACTER_BODY = ".prefab";
	    public const string EXT_UI = ".assetbundle";
	    public const string shopAtlas = "AtlasNew/ShopIcon.prefab";

	}
}
