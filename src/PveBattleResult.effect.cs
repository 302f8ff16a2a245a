/*
 * Holds the staged reveal steps of the result panel, each a static method of the ScheduleCallback
 * shape that SetBalueBean schedules with a delay. Each step first checks the cached
 * battleResultTr, so a step firing after Clear does nothing. It then finds one child section by
 * path, fills it from the shared _bean and activates it. The resource step also builds a drop cell
 * from the current dungeon's reward and recentres the prop row. No step reads its args parameter.
 */
using UnityEngine;
using System.Collections.Generic;
using Sword;

/// <summary>
/// 封装PVE的4个战斗结果面板, 切换的方式只有如果配置了 title标签 也有总体的成功失败
/// 有4个按钮分别对应4个PVE关卡类型不同的动作
/// </summary>
public partial class PveBattleResult : MonoBehaviour {
	//效果1 摧毁百分比
	public static void BattleResultEffect0(object args) 
    {
        if (battleResultTr)
        {
            Transform tr = battleResultTr.Find("Detail/Destroy");
            // The section is activated with its panel alpha at 0, so it starts invisible; the
            // resource, soldier and button steps do the same.
            tr.gameObject.GetComponent<UIPanel>().alpha = 0f;
            tr.gameObject.SetActive(true);
            UILabel labelEnemyGold = tr.FindChild("Destroy").GetComponent<UILabel>();
            // Shows the raw DestryPercent integer.
            labelEnemyGold.text = _bean.DestryPercent.ToString();
        }
    }   

    //效果2 星星
    public static void BattleResultEffect1(object args) 
    {
        if (battleResultTr)
        {
            Transform tr = battleResultTr.Find("Detail/Star");
            tr.gameObject.SetActive(true);
            // Stars light cumulatively: with Star = 2, Star1 and Star2 turn on and Star3 off; 3 or
            // more lights all three, 0 or less none.
            tr.FindChild("Star3").gameObject.SetActive(_bean.Star > 2 ? true : false);
            tr.FindChild("Star2").gameObject.SetActive(_bean.Star > 1 ? true : false);
            tr.FindChild("Star1").gameObject.SetActive(_bean.Star > 0 ? true : false);
        }
    }

	
	//效果3
	public static void BattleResultEffect2(object args) 
    {
        if (battleResultTr)
        {
            Transform tr = battleResultTr.Find("Detail/Res");
            tr.gameObject.GetComponent<UIPanel>().alpha = 0f;
            tr.gameObject.SetActive(true);
            //fight rank
            tr.FindChild("rankadd").GetComponent<UILabel>().text = string.Empty;
            //props
            Transform propListTr = tr.FindChild("PropsList");
            SCNumScrollIconShaker crystalTr = propListTr.FindChild("_0Crystal/Crystal").GetComponent<SCNumScrollIconShaker>();
            SCNumScrollIconShaker gasTr = propListTr.FindChild("_1Gas/Gas").GetComponent<SCNumScrollIconShaker>();
            SCNumScrollIconShaker darkMatterTr = propListTr.FindChild("_2DarkMatter/DarkMatter").GetComponent<SCNumScrollIconShaker>();
            // Each of the three fixed resource cells gets its amount from the bean.
            crystalTr.Amount = _bean.Crystal;
            gasTr.Amount = _bean.Gas;
            darkMatterTr.Amount = _bean.DarkMatter;
            List<object> drops = new List<object>();
            // A drop is added only when a current dungeon exists, its Star is exactly 3, and its
            // reward type is not Science, so the list holds zero or one entry.
            if (Singleton<DungeonModel>.Instance.CurDungeon != null && Singleton<DungeonModel>.Instance.CurDungeon.Star == 3)
            {
                GalaxyConst.RewardType type = Singleton<DungeonModel>.Instance.CurDungeon.RewardType;
                if (type != GalaxyConst.RewardType.Science)
                {
                    string id = Singleton<DungeonModel>.Instance.CurDungeon.RewardId;
                    int num = Singleton<DungeonModel>.Instance.CurDungeon.RewardNum;
                    // Entries are packed as object[] {type, id, num} and unpacked by position in
                    // the loop below.
                    drops.Add(new object[] { type, id, num });
                }
            }
            GridHelper helperProp = propListTr.GetComponent<GridHelper>();
            for (int i = 0; i < drops.Count; i++)
            {
                // Each drop clones a fresh item prefab and adds it to the grid; a null clone adds
                // no cell.
                Transform childTr = AssetManager.Clone("UI/Panels/BattleResultPanel/BattlePropsItem").transform;
                if (childTr != null)
                {
                    object[] data = (object[])drops[i];
                    UISprite bg0 = childTr.FindChild("BG0").GetComponent<UISprite>();
                    UISprite bg1 = childTr.FindChild("BG1").GetComponent<UISprite>();
                    UISprite weaponIcon = childTr.FindChild("WeaponIcon").GetComponent<UISprite>();
                    UISprite propIcon = childTr.FindChild("PropIcon").GetComponent<UISprite>();

                    GalaxyConst.RewardType type = (GalaxyConst.RewardType)data[0];
                    string id = (string)data[1];
                    // Only Weapon and Prop rewards set an icon and frame; any other type keeps
                    // both icons hidden and the prefab's own backgrounds.
                    weaponIcon.gameObject.SetActive(type == GalaxyConst.RewardType.Weapon);
                    propIcon.gameObject.SetActive(type == GalaxyConst.RewardType.Prop);
                    if (type == GalaxyConst.RewardType.Weapon)
                    {
                        weaponIcon.spriteName = WeaponConfig.GetWeaponIconName(id);
                        WeaponDataStructure.Quality quality = WeaponConfig.GetWeaponQuality(id);
                        // The frame sprite comes from quality: quality 2 gives 5 + 2 = 7,
                        // formatted D4 as "p0007", and the back layer becomes "p0007_1".
                        bg1.spriteName = "p" + (5 + (int)quality).ToString("D4");
                        bg0.spriteName = bg1.spriteName + "_1";
                    }
                    if (type == GalaxyConst.RewardType.Prop)
                    {
                        propIcon.spriteName = ConfigMgr.GetValue("Item", id, "iconName").ToString();
                        // The item quality from ConfigMgr is unboxed with (int), so the config
                        // value must be a boxed int.
                        bg1.spriteName = "p" + (5 + (int)ConfigMgr.GetValue("Item", id, "quality")).ToString("D4");
                        bg0.spriteName = bg1.spriteName + "_1";
                    }
                    UILabel countTr = childTr.FindChild("Count").GetComponent<UILabel>();
                    countTr.text = "x" + (int)data[2];
                    helperProp.AddItem(childTr.gameObject);
                }
            }
            // Shifts the row left by half its width, counting drops plus 3 cells: with one drop
            // and cellWidth 100, x = 100 * 3 * -0.5 = -150.
            propListTr.localPosition = new Vector3(helperProp.cellWidth * (drops.Count + 3 - 1) * -0.5f, 0, 0);
        }
    }

    //兵力消耗
    public static void BattleResultEffect3(object args)
    {
        if (battleResultTr)
        {
            // Only reveals the soldier section; its contents were already built by SetBalueBean.
            Transform tr = battleResultTr.Find("xiaohao");
            tr.gameObject.GetComponent<UIPanel>().alpha = 0f;
            tr.gameObject.SetActive(true);
        }
    }

    //按钮
    public static void BattleResultEffect4(object args)
    {
        if (battleResultTr)
        {
            // Reveals the button group last; the Win or Lost subset inside it was already chosen
            // by SetBalueBean.
            Transform tr = battleResultTr.Find("Button");
            tr.gameObject.GetComponent<UIPanel>().alpha = 0f;
            tr.gameObject.SetActive(true);
        }
    }
}
