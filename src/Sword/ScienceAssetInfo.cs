/*
 * Describes one upgrade-cost resource and the widget that shows it. ScienceAssetInfo stores the
 * player's amount of that resource when Type is set. It then derives an icon name, a count label
 * and a background colour by comparing the cost Value with that amount. ScienceAssetComp finds its
 * child sprites and label in Awake and copies those three values into them when Set is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sword
{
    public class ScienceAssetInfo
    {
        /// <summary>
        /// Only these three resource types have an icon entry, so IconName works only for them.
        /// </summary>
        public static readonly Dictionary<ScienceInfo.AssetType, String> _dicIconNames = new Dictionary<ScienceInfo.AssetType, string>
        {
            { ScienceInfo.AssetType.Mineral, "icon_shuijing" },
            { ScienceInfo.AssetType.Gas, "icon_tianranqi" },
            { ScienceInfo.AssetType.DarkMatter, "icon_anwuzhi" },
        };

        private ScienceInfo.AssetType type;

        public int Value;
        private int All;

        public ScienceInfo.AssetType Type
        {
            get { return type; }
            // The player's amount is read only here. Later resource changes are not reflected
            // until Type is set again. Science matches no case and leaves All at zero.
            set
            {
                type = value;
                switch (Type)
                {
                    case ScienceInfo.AssetType.Mineral:
                        All = Singleton<UserData>.Instance.GetMineral();
                        break;
                    case ScienceInfo.AssetType.Gas:
                        All = Singleton<UserData>.Instance.GetGas();
                        break;
                    case ScienceInfo.AssetType.DarkMatter:
                        All = Singleton<UserData>.Instance.GetDarkMatter();
                        break;
                }
            }
        }

        public string ScienceDesc;

        public String Desc
        {
            get
            {
                // Science returns its own text. Other types give value/owned, with the value in
                // red markup when short. For example, Value 120 and All 100 give
                // [ff0000]120[-]/100.
                return Type == ScienceInfo.AssetType.Science ? ScienceDesc : String.Format("{0}/{1}", Value <= All ? Value.ToString() : "[ff0000]" + Value + "[-]", All);
            }
        }

        public String IconName
        {
            get { return _dicIconNames[Type]; }
        }

        bool IsEnough { get { return Value <= All; } }

        public UnityEngine.Color BGColor
        {
            get { return IsEnough ? new Color32(99, 171, 255, 255) : new Color32(255, 94, 94, 255); }
        }
    }

    public class ScienceAssetComp : MonoBehaviour
    {
        private ScienceAssetInfo info;

        public UISprite SprtBG;
        public UISprite SprtIcon;
        public UILabel LblDesc;

        /// <summary>
        /// Setting Info writes the icon, colour and text at once, so Awake must already have looked
        /// up the widgets.
        /// </summary>
        ScienceAssetInfo Info
        {
            get { return info; }
            set
            {
                info = value;
                ViewTool.SetSprite(SprtIcon, info.IconName);
                SprtBG.color = info.BGColor;
                LblDesc.text = info.Desc;
            }
        }

        public void Set(ScienceAssetInfo info)
        {
            Info = info;
        }

        public void Awake()
        {
            SprtBG = GameObjectUtil.GetChild<UISprite>(gameObject, "spr_bg");
            SprtIcon = GameObjectUtil.GetChild<UISprite>(gameObject, "spr_icon");
            LblDesc = GameObjectUtil.GetChild<UILabel>(gameObject, "lbl_desc");
        }
    }
}
