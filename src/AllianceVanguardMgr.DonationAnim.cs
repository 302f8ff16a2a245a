/*
 * Plays a scripted arrival sequence for one player id. It hides other screens and the guide panel,
 * eases the main camera to a fixed point, and spawns a model that is destroyed after five seconds.
 * It then shows the guide dialog with its Next button.
 */
using UnityEngine;
using System;
using System.Collections;

partial class AllianceVanguardMgr : MonoBehaviour
{
    public IEnumerator PlayDonationAnim(string playerId)
    {
        robotId = playerId;
        HideOtherModule();
        // While this flag is set, OnNext sends the trial request with robotId instead of advancing
        // Step.
        IsPlayingDonationAnim = true;
        Sword.Singleton<Sword.ViewMgr>.Instance.Close(typeof(MainInfo).Name);
        GuideUi.Hide(false);
        GuideUi.HideNext(false);
        GuideUi.HideBg(false);
        MainCamera.Instance.StartEaseOutMove(new Vector3(-28.0408f, 71.01758f, -40.67311f), 1f, 0f);
        yield return new WaitForSeconds(1f);
        UnityEngine.Object prefab = AssetManager.GetAsset(string.Format("Role/{0}.prefab", "n004_kongzhongyunshucang"));
        GameObject soldierGo = AssetManager.Clone(prefab, Vector3.zero, Quaternion.identity);
        
        UnityEngine.Object.Destroy(soldierGo, 5f);
        yield return new WaitForSeconds(5f);
        GuideUi.Hide(true);
        GuideUi.HideBg(true);
        GuideUi.SetText("听着，年轻人。联邦先遣军总部给你调集了一队战斗精英，来协助你的任务目标。当然，你得想方设法保证他们活着！不是吗？战士的生命比任务目标更重要！");
        GuideUi.HideNext(true);
    }
}
