/*
 * Shows the action menu for the selected pile and a base marker under it. Setting SelectedSundries
 * moves the lazily cloned base to the pile and shows it, or hides it on null. Show reads the
 * selected pile's type for the name label, so a pile must be selected first; it then opens the
 * panel with its show animation after closing other city menus. RefreshBtnState switches the
 * remove button between a start and a cancel look by the pile's state. Close plays the hide
 * animation, hides the base and clears the selection.
 */
using System;
using UnityEngine;

public class SundriesUI : MonoBehaviour
{
    private const string basePrefab = "Building/BuildingBase.prefab";
    private static Sundries selectedSundries;
    private static GameObject sundriesBase;
    public static Transform root = null;

    public static Sundries SelectedSundries {
        get { return selectedSundries; } 
        // The Guangquan child is hidden on every assignment, null included.
        set { 
            selectedSundries = value;

            if (value != null)
                SundriesBase.transform.position = selectedSundries.transform.position;
            SundriesBase.SetActive(value != null);
            UtilUnity.FindChild(SundriesBase.transform, "Guangquan").gameObject.SetActive(false);
        }
    }

    public static GameObject SundriesBase {
        get {
            if (sundriesBase == null) {
                // Cloned once, scaled up sixfold, and reused across selections.
                sundriesBase = AssetManager.Clone(AssetManager.GetAsset(basePrefab, true));
              
                sundriesBase.transform.localScale = new Vector3(6f, 6f, 6f);
            }
            return sundriesBase; 
        }
    }

    public static void Init() {
        root = UIManager.GetOrCreateUIForAnyParent("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel",
            "SundriesMenu",
            "UI/Panels/SundriesMenu");
    }

    public static void Show() {
        // Outside the city the menu does nothing.
        if (!Main.IsInCity()) {
            return;
        }

        ArmyMenu.Close();
        Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.BuildingMenu);
        MainInfo.HideMainCtrl();

        if (root == null) {
            Init();
        }

        root.gameObject.SetActive(true);
        RefreshBtnState();
        // Both clips run at double speed; Stop before Play restarts the show clip even if the hide
        // clip was still running.
        root.gameObject.animation["uipanelhidein05"].speed = 2f;
        root.gameObject.animation["uipanelshowin05"].speed = 2f;
        root.gameObject.animation.Stop();
        root.gameObject.animation.Play("uipanelshowin05");

        root.Find("Btn_Remove").gameObject.GetComponent<ArmyButton>().PlayEffect(0.1f, 4f);
        // 设置名字
        root.Find("Name").GetComponent<UILabel>()
            .text = SundriesData.GetValueByKey(selectedSundries.MyInfo.type, "name").ToString();
    }

    /// <summary>
    /// 刷新按钮状态，废料移除中 “移除” -> “取消移除”
    /// </summary>
    public static void RefreshBtnState() {
        if (root == null || selectedSundries == null) return;
        GameObject Btn_Remove = root.Find("Btn_Remove").gameObject;
        Transform Btn_3_Remove = Btn_Remove.transform.Find("Btn_3_Remove");
        UISprite UI_Btn_REMOVE = Btn_3_Remove.GetComponent<UISprite>();
        UIAtlas UI_Atlas;
        GameObject Atlas;

        // A state above zero means removal is running, so the button takes the cancel sprite from
        // the ShopIcon atlas with its icon hidden; otherwise it gets the plain remove look.
        if (selectedSundries.MyInfo.state > 0) {
            Atlas = AssetManager.GetAsset("AtlasNew/ShopIcon.prefab", true) as GameObject;
            UI_Atlas = Atlas.GetComponent<UIAtlas>();
            UI_Btn_REMOVE.atlas = UI_Atlas;
            UI_Btn_REMOVE.spriteName = "quxiaocaozuo";
            UtilUnity.FindChild(Btn_3_Remove, "icon").gameObject.SetActive(false);
            Btn_3_Remove.Find("Label").GetComponent<UILabel>().text = "取消移除";
        }
        else {
            Atlas = AssetManager.GetAsset("Atlas/_BgAtlas04.prefab", true) as GameObject;
            UI_Atlas = Atlas.GetComponent<UIAtlas>();
            UI_Btn_REMOVE.atlas = UI_Atlas;
            UI_Btn_REMOVE.spriteName = "button_info00";
            UtilUnity.FindChild(Btn_3_Remove, "icon").gameObject.SetActive(true);
            Btn_3_Remove.Find("Label").GetComponent<UILabel>().text = "移除";
        }
    }

    /// <summary>
    /// The fields are not set to null, but destroyed objects compare equal to null in Unity, so
    /// Show calls Init again and SundriesBase clones a new base.
    /// </summary>
    public static void Clear() {
        if (root != null) {
            Destroy(root.gameObject);
        }

        if (sundriesBase != null) {
            Destroy(sundriesBase);
        }
    }


    // ui按钮回调
    public static void Close() {
        // Returns early when nothing is selected, so a second Close has no effect.
        if (root == null) {
            return;
        }

        if(SelectedSundries == null) {
            return;
        }

        root.gameObject.animation.Stop();
        root.gameObject.animation.Play("uipanelhidein05");
        root.Find("Btn_Remove").gameObject.GetComponent<ArmyButton>().DePlayEffect();

        SundriesBase.SetActive(false);
        SelectedSundries = null;
    }

    public static void OnUIButtonClicked(UIEventSender evtSender) {
        // Only clicks from under the InfoPanel path close this menu.
        if (evtSender.GetEventFullName().StartsWith(
            "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel"))
            Close();
    }
    public static void OnRemoveBtnClick(object args) {
        // 开始移除
        if(selectedSundries.MyInfo.state == 0) {
            selectedSundries.SendRemove();
        }

        // 中断移除
        if(selectedSundries.MyInfo.state > 0) {
            AlertDialog.ShowDialog(OnRemoveStop, null, "提示",
                "停止移除战争废料？", new String[] { "确定", "取消" }, AlertDialog.Style.Error);
        }
    }

    private static void OnRemoveStop(bool isSure, object args) {
        // The cancel request is sent only when the player confirms the dialog.
        if(isSure) {
            selectedSundries.SendCancelRemove();
        }
    }

    public static void OnCancelBtnClick(object args) {
        Close();
    }
}
