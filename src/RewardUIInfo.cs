/// <summary>
/// One reward as the panels draw it: sprite iconName in atlas Atlas/altasName, the amount and the
/// display name (assetName).
/// </summary>
public class RewardUIInfo
{
    public string iconName;
    public string altasName;
    public int amount;
    public string assetName;

    public RewardUIInfo(string iconName, int amount, string assetName)
    {
        this.iconName = iconName;
        this.altasName = RewardInfo.ATLAS_NAME;
        this.amount = amount;
        this.assetName = assetName;
    }
}
