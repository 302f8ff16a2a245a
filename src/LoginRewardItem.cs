/*
 * Renders one lottery slot. When isAuto is set, Awake takes the slot index from the GameObject
 * name. setUiInfo builds the shared reward list on first use through
 * LoginReward.GetRewardIconValue and draws that slot's entry into the sprite, amount label, level
 * label and CD icon. The rewardId it sets is what LoginRewardCtr compares with the server's reward
 * id.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginRewardItem : MonoBehaviour
{
    /// <summary>
    /// Shared by all slots and built only once. It is never rebuilt here, so it keeps the weekday
    /// of its first build.
    /// </summary>
    public static List<List<object>> loginRwData;
    public int rewardId;    //本地化达成的Id
    public int index;
    public bool isAuto = true;
    private void Awake()
    {
        if (isAuto)
        {
            InitData();
        }
    }

    public void InitData()
    {
        // The GameObject name must be an integer, because ToInt32 throws otherwise.
        index = System.Convert.ToInt32(transform.name);
        setUiInfo();
    }

    public void setUiInfo()
    {
        if (loginRwData == null)
        {
            //设置列表信息
            loginRwData = LoginReward.GetRewardIconValue();
        }
      // index must be within loginRwData, and that entry must be non-null.
      setIconName(loginRwData[index],index);
    }

    public void setIconName(List<object> value, int index)
    {
        // The passed list is replaced with loginRwData[index], so only the index decides what is
        // drawn.
        value = loginRwData[index];
        UISprite icon = transform.GetComponent<UISprite>();
        GameObject cdIcon = transform.FindChild("CDTime").gameObject;
        cdIcon.SetActive(false);
        UILabel infoLabel = transform.FindChild("Info").GetComponent<UILabel>();

        UILabel levelInfo = transform.FindChild("Level").GetComponent<UILabel>();
        levelInfo.gameObject.SetActive(false);
        
        //显示的类型
        LoginReward.RewardType showType = (LoginReward.RewardType)(int)value[0];
        
        // Element 1 is the reward id; element 2 is the sprite name.
        rewardId = System.Convert.ToInt32(value[1]);
        
        string atlasName = (string)value[2];                    //资源图名称
        string strAmount = string.Empty;                        //加载资源量或者士兵的数值

        if (showType == LoginReward.RewardType.Resource || showType == LoginReward.RewardType.Percent)
        {
            double fvalue = System.Convert.ToDouble(value[3]);  //资源数值示例
            icon.enabled = true;
            cdIcon.SetActive(false);
            // For example, 0.1 becomes "10%" and 2000 becomes "2000".
            strAmount = LoginReward.getRewardResourceValue(fvalue);
        }
        else if (showType == LoginReward.RewardType.Soldier)
        {
            
            // Soldier lists carry the level at element 3 and the amount at element 4.
            int soliderLevel = System.Convert.ToInt32(value[3]);
            int amount = System.Convert.ToInt32(value[4]);

            strAmount = "x" + amount;
            //设置等级文件
            levelInfo.gameObject.SetActive(true);
            levelInfo.text = UtilString.GetLevelString(soliderLevel);
            
        }
        else if (showType == LoginReward.RewardType.Weanpon)
        {
            // Swaps to the atlas that holds the current sprite name; spriteName is set first so
            // the lookup uses the new name.
            icon.spriteName = atlasName;
            ChangeAtlas("AtlasNew/ShopIcon.prefab", icon);
            int amount = System.Convert.ToInt32(value[3]);
            strAmount = "x" + amount;
        }
        else if (showType == LoginReward.RewardType.Picture)
        {
            icon.spriteName = atlasName;
            ChangeAtlas("AtlasNew/ShopIcon.prefab", icon);
            int amount = System.Convert.ToInt32(value[3]);
            strAmount = "x" + amount;
        }
        else if (showType == LoginReward.RewardType.CdTime)
        {
            double seconds = System.Convert.ToDouble(value[3]);
            icon.enabled = false;
            cdIcon.SetActive(true);
            // The value is seconds, truncated to int before formatting.
            strAmount = UtilMath.FormatCdTime((int)seconds);
        }
        else if (showType == LoginReward.RewardType.ArenaTimes)
        {
            int times = System.Convert.ToInt32(value[3]);
            strAmount = "x" + times;
        }
        else if (showType == LoginReward.RewardType.YuanBingTimes)
        {
            int times = System.Convert.ToInt32(value[3]);
            strAmount = "x" + times;
        }
        else if (showType == LoginReward.RewardType.BuilderAmount)
        {
            int times = System.Convert.ToInt32(value[3]);
            strAmount = "x" + times;
        }
        // Applied for every type, after the Weapon and Picture branches have already switched the
        // atlas for this name.
        icon.spriteName = atlasName;
        infoLabel.text = strAmount;
    }




    public static void ChangeAtlas(string path, UISprite sprite)
    {

        //记录名称
        string spName = sprite.spriteName;
        // The atlas is chosen from the config entry for the current sprite name, so the sprite
        // name must be set before this call.
        if (sprite != null && !string.IsNullOrEmpty(spName))
        {            
            //替换图集
             string atlasName = Sword.Singleton<Sword.ConfigManager>.Instance.GetAtlasConfig().GetAtlasNameByIcon(spName);
             GameObject atlas = AssetManager.GetAsset("AtlasNew/" + atlasName, true, null) as GameObject;
             UIAtlas newAtlas = atlas.GetComponent<UIAtlas>();
             sprite.atlas = newAtlas;
        }
    }
}
