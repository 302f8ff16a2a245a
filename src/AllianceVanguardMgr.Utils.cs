/*
 * Holds helpers for the guide: a coroutine that waits a given time, and a routine that hides many
 * other game screens and reopens the main info view before a guide step runs.
 */
using UnityEngine;
using System.Collections;

partial class AllianceVanguardMgr : MonoBehaviour
{
    /// <summary>
    /// The coroutine waits for the given number of seconds.
    /// </summary>
    IEnumerator WaitSeconds(float sec)
    {
        yield return new WaitForSeconds(sec);
    }

    /// <summary>
    /// Closes each listed panel whether or not it is open, and checks Chat for null first. It ends
    /// by opening MainInfo, so callers that need MainInfo closed must close it after calling this.
    /// </summary>
    private void HideOtherModule()
    {
        //嘎一个太麻烦了，直接全嘎吧。
        AllianceCtrl.HideCreationAndList();
        AllianceCtrl.HideMainPanel();
        BuildingShop.Hide();
        TrainArmyCtrl.Hide();
        Sword.Singleton<Sword.ViewMgr>.Instance.Close<Sword.TaskPanel>();
        CashShop.Hide();
        SoldierInfoCtrl.Hide();
        Ranking.Hide();
        TroopReview.Hide();
        Settings.Hide();
        Strategy.Hide();
        StrengthGuide.Hide();
        FightChoose.Clear();
        FightCommonUI.Hide();
        Rank.Hide();
        ArenaCtrl.Clear();
        CompletedImmediately.Hide();
        if (Chat.Instance() != null) {
            Chat.Instance().Active(false);
        }
        PvpFightChoose.Hide();
        AccountInformation.Clear();
        Email.Hide();
        EvpCtrl.Clear();

        Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.VipCtrl);
        Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.StrengthGuide);
        Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.BuildingMenu);

        Sword.Singleton<Sword.ViewMgr>.Instance.Open(typeof(MainInfo).Name);
    }
}
