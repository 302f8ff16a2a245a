/*
 * Dispatches UI events to static handlers by looking up the sender's full name in per-panel path
 * tables. handlerTable maps an event type to an ordered list of those tables. OnStaticEvent first
 * asks BaseMissionGuide whether the click may respond, then searches the list in order and calls
 * only the first handler it finds.
 */
using UnityEngine;
using System.Collections;

/**
 * Listen ting UI event(click, checkbox change etc.) and call method by name path 
 * 
 **/
public class UIStaticEvent : MonoBehaviour
{
    /// <summary>
    /// Only the click list holds tables, so input change, submit and check events are looked up but
    /// call nothing. List order sets priority when two tables share a key.
    /// </summary>
    static Hashtable handlerTable = new Hashtable {
        { UIEventManager.EVENT_CLICK, new ArrayList { 
			UILogin.clickEventTable,
			UIBuildingShop.clickEventTable,
            UIAlertDialog.clickEventTable,
            UIMainInfo.clickEventTable,
            UIBuilding.clickEventTable,
            UITrainArmyCtrl.clickEventTable,
            UIEmail.clickEventTable,
            UIArmyResearch.clickEventTable,
            UIChat.clickEventTable,
            UISoldierInfo.clickEventTable,
            UITaskPanel.clickEventTable,
			UIPvpFightChoose.clickEventTable,
			UICashShop.clickEventTable,
            UIArmyMenu.clickEventTable,
			UIEvpArmyMenu.clickEventTable,
			UIAlliance.clickEventTable,
            UIRanking.clickEventTable,
            UIStarSystem.clickEventTable,
			UITroopReview.clickEventTable,
			UISettings.clickEventTable,
			UILoginReward.clickEventTable,
			UINotice.clickEventTable,
			UIStrategy.clickEventTable,
			UIVip.clickEventTable,
			UIFirstCharge.clickEventTable,
			UIStrengthGuide.clickEventTable,
			UIMonthCard.clickEventTable,
			UIChargeRewards.clickEventTable,
            UIBattleReportInfo.clickEventTable,
            UIWeapon.clickEventTable,
			UIGoldenCompass.clickEventTable,
            SundriesUIConst.clickEventTable,
			UIFightChoose.clickEventTable,
			UIPveBattleResult.clickEventTable,
            UIPvpBattleResult.clickEventTable,
            UIPvrBattleResult.clickEventTable,
            UIDiscountSale.clickEventTable,
			UIArena.clickEventTable,
			SpaceSystem.clickEventTable,
        } },
        { UIEventManager.EVENT_INPUT_CHANGE, new ArrayList {} },
        { UIEventManager.EVENT_SUBMIT, new ArrayList {} },
        { UIEventManager.EVENT_CHECK, new ArrayList {} }
    };

    public delegate void EventHandler(UIEventSender evtSender);

    public static void OnStaticEvent(string fullName, int evtType, UIEventSender evtSender) {
        if (!BaseMissionGuide.ShouldClickResponse(evtSender.transform) ) {
            return;
        }
        // An event type missing from handlerTable yields null here, and the event is dropped.
        ArrayList handlerList = handlerTable[ evtType ] as ArrayList;
        if (handlerList == null) {
            return;
        }

        // Every list element must be a Hashtable, or the cast in this foreach throws.
        foreach (Hashtable tab in handlerList) {
            EventHandler handler = tab[fullName] as EventHandler;
            if (handler != null ) {
                handler(evtSender);
                // Logging and the hook run after the handler, so both are skipped if it throws.
                UtilLog.LogNormal("callback " + handler.Method.Name + " fullName " + fullName );
                EventHook.OnUIButtonClicked( evtSender );
                // Stops at the first match, so a later table with the same key is never reached.
                break;
            }
        }
    }
}
