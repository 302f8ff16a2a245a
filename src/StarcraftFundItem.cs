/*
 * Drives one reward row. Awake finds the level and fund labels and the claim button and registers
 * its click. ApplyData stores the row's item data and updates the texts and the button's look. A
 * click sends a pick request only when the fund is bought and the item is neither picked nor
 * locked by base level.
 */
using UnityEngine;

/// <summary>
/// StarcraftFundItem.cs
/// 星际基金奖励项
/// </summary>
public class StarcraftFundItem : MonoBehaviour {
    public UILabel Level;
    public UILabel Fund;
    public Transform GetBtn;

    private StarcraftFundItemData starcraftFundItemData;

    void Awake() {
        Level = transform.Find("Level").GetComponent<UILabel>();
        Fund = transform.Find("Fund").GetComponent<UILabel>();
        GetBtn = transform.Find("GetBtn");

        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(GetBtn), GetFund);
    }

    /// <summary>
    /// Checks run in order: fund not bought, item already picked, base level too low; each one
    /// shows a tip and stops.
    /// </summary>
    void GetFund(object args) {
        if (StarcraftFundDataStore.Data.State != StarcraftFundState.Buyed) {
            TinyTip.ShowTips("需先购买星际基金");
            return;
        }

        if (starcraftFundItemData.State == StarcraftFundItemState.Picked) {
            TinyTip.ShowTips("您已经领取过啦");
            return;
        }

        if (starcraftFundItemData.State == StarcraftFundItemState.CannotPick) {
            TinyTip.ShowTips(string.Format("主基地需达到{0}级", starcraftFundItemData.Level));
            return;
        }

        StarcraftFundDataStore.PickFund(starcraftFundItemData.Id);
    }

    public void ApplyData(StarcraftFundItemData data) {
        // GetFund checks this stored reference, so a click acts on the data applied most recently.
        starcraftFundItemData = data;

        Level.text = starcraftFundItemData.Level.ToString();
        Fund.text = starcraftFundItemData.Fund.ToString();

        // 按钮状态, 已领取 / 领取.
        GetBtn.Find("Bg").GetComponent<UISprite>().spriteName = starcraftFundItemData.State == StarcraftFundItemState.Finished ? "button_01" : "button_04";
        // The label depends on Picked while the sprite above depends on Finished, so only Finished
        // rows get button_01 and only Picked rows read 已领取.
        GetBtn.Find("Label").GetComponent<UILabel>().text = starcraftFundItemData.State == StarcraftFundItemState.Picked ? "已领取" : "领取";
    }
}
