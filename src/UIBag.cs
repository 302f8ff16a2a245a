/// <summary>
/// Constant resource paths for the bag UI prefabs, plus names and absolute scene paths used to find
/// the bag panel and its close button.
/// </summary>
public class UIBag
{

    public const string PREFAB_BAG = "UI/Bag/BagMain";

	public const string PREFAB_BAG_TABLE = "UI/Bag/BagTable";
	public const string PREFAB_BAG_TABLE_ITEM = "UI/Bag/BagTableItem";
	public const string PREFAB_BAG_TABLE_EXTRA = "UI/Bag/BagTableExtra";
    public const string PREFAB_BAG_TABLE_ASK_DIALOG = "UI/Bag/AskDialog";



	public const string NAME_BAG = "Bag";
	public const string PATH_BAG = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Bag";

	public const string NAME_BAG_CLOSE = "Background/BtnClose";
	/// <summary>
	/// Equals PATH_BAG followed by "/" and NAME_BAG_CLOSE.
	/// </summary>
	public const string PATH_BAG_CLOSE = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Bag/Background/BtnClose";
}
