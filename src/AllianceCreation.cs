/*
 * Drives the alliance form for creating an alliance and, when the prefab has an UpdateBtn instead
 * of a CreateBtn, for editing one. Awake caches the input widgets, wires the arrow buttons and the
 * action button, builds a default AllianceDetail and calls Reset, which copies that default into
 * the widgets. UpdateDefaultValue swaps in another detail and resets again. The arrow handlers
 * edit the limitation index and jungong value, which are kept in fields. The create and update
 * handlers check the inputs in a fixed order, send an RPC and switch panels, while OnEnable tints
 * the create button's price by the player's minerals.
 */
using System;
using System.Collections.Generic;
using Sword;
using UnityEngine;

public class AllianceCreation : MonoBehaviour
{
    /// <summary>
    /// Reset writes these values into the form; OnCreateBtnClick also compares the name input
    /// against its Name.
    /// </summary>
    private AllianceDetail defaultValue;
    /// <summary>
    /// Index into AllianceConsts.LimitationList. In the RPC arguments, 2 turns joining off and 1
    /// turns approval on.
    /// </summary>
    private int limitation;
    private UIInput inputName;
    private UIInput inputAnnouncement;
    private UILabel labelLimitation;
    private UIInput inputJungongLimit;
    private UIInput inputQQ;
    private Transform createBtn;
    private UILabel labelPrice;
    private GameObject priceBg_Ava;
    private GameObject priceBg_DisAva;
    private string allianceName = String.Empty;
    private string announcement = String.Empty;
    private int jungongLimit = 1000;
    private Transform allianceInfoPanel;

    private void Awake()
    {
        // The inputs must be found before Reset, at the end of Awake, writes into them.
        RefreshInputObjects();
        var limitationTr = transform.Find("Inputs/Limitation");
        var limitationLeft = limitationTr.Find("Left");
        var limitationRight = limitationTr.Find("Right");
        UIEventManager.RegisterClickEvent(
            UtilUnity.GetFullPath(limitationLeft),
            OnLimitationLeft);
        UIEventManager.RegisterClickEvent(
            UtilUnity.GetFullPath(limitationRight),
            OnLimitationRight);

        var jungongLimitTr = transform.Find("Inputs/JungongLimit");
        var jungongLimitLeft = jungongLimitTr.Find("Left");
        var jungongLimitRight = jungongLimitTr.Find("Right");
        UIEventManager.RegisterClickEvent(
            UtilUnity.GetFullPath(jungongLimitLeft),
            OnJungongLimitLeft);
        UIEventManager.RegisterClickEvent(
            UtilUnity.GetFullPath(jungongLimitRight),
            OnJungongLimitRight);

        createBtn = transform.Find("CreateBtn");
        if (createBtn != null)
        {
            UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(createBtn), OnCreateBtnClick);
            labelPrice = createBtn.Find("Price").GetComponent<UILabel>();
            priceBg_Ava = createBtn.Find("Bg_Ava").gameObject;
            priceBg_DisAva = createBtn.Find("Bg_DisAva").gameObject;
        }

        var editTr = transform.Find("UpdateBtn");
        if (editTr != null)
        {
            UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(editTr), OnUpdateBtnClick);
        }

        // The name field takes clicks only in the create variant, so an existing alliance's name
        // cannot be edited here.
        inputName.GetComponent<BoxCollider>().enabled = editTr == null;

        defaultValue = new AllianceDetail();
        defaultValue.Id = 1;
        // Random.Range with ints excludes the upper bound, so Rank is 1 to 98 and Level is 1 to
        // 49. With Level 3, Exp is 2997 and NextExp is 3996.
        defaultValue.Rank = UnityEngine.Random.Range(1, 99);
        defaultValue.Name = String.Empty;
        defaultValue.Level = UnityEngine.Random.Range(1, 50);
        defaultValue.Exp = defaultValue.Level * 999;
        defaultValue.NextExp = defaultValue.Exp + 999;
        defaultValue.MaxMember = 50;
        defaultValue.Announcement = String.Empty;
        defaultValue.Limitation = 0;
        defaultValue.JungongLimit = 1000;

        Reset();
    }

    /// <summary>
    /// Each lookup runs only while its field is null, so the repeated calls from Awake and
    /// UpdateDefaultValue find each widget once.
    /// </summary>
    private void RefreshInputObjects()
    {
        if (inputName == null)
            inputName = transform.Find("Inputs/Name").GetComponent<UIInput>();

        if (inputAnnouncement == null)
            inputAnnouncement = transform.Find("Inputs/Announcement").GetComponent<UIInput>();

        if (inputQQ == null)
            inputQQ = transform.Find("Inputs/QQ").GetComponent<UIInput>();

        var limitationTr = transform.Find("Inputs/Limitation");
        if (labelLimitation == null)
            labelLimitation = limitationTr.Find("Value").GetComponent<UILabel>();

        var jungongLimitTr = transform.Find("Inputs/JungongLimit");
        // The jungong UIInput sits on the JungongLimit node itself, whose Left and Right children
        // are the arrow buttons.
        if (inputJungongLimit == null)
            inputJungongLimit = jungongLimitTr.GetComponent<UIInput>();
    }

    /// <summary>
    /// The back button and the LastBG backdrop, where present, both get the same exit callback.
    /// </summary>
    public void RegistBackExition(UIEventManager.UIEventCallback exit)
    {
        var backbtnTr = transform.Find("BackBtn");
        if (backbtnTr != null)
            UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(backbtnTr), exit);
        var lastBGTr = transform.Find("LastBG");
        if (lastBGTr != null)
            UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(lastBGTr), exit);
    }

    private void OnBackBtnClick(object args)
    {
        AllianceMainPanel.allianceCreationTr.gameObject.SetActive(false);
        AllianceMainPanel.allianceInfoTr.gameObject.SetActive(false);
        AllianceMainPanel.allianceListTr.gameObject.SetActive(true);
    }

    private void OnUpdateBtnClick(object args)
    {
        // The update checks run in this order: announcement length at most 60, then group number
        // length 5 to 13. The first failure shows a red tip and stops.
        if (UtilString.GetTextLength(inputAnnouncement.value) > 60)
        {
            TinyTip.Instance().SetTip("[FF0000]公告过长[-]");
            return;
        }

        if (UtilString.GetTextLength(inputQQ.value) < 5)
        {
            TinyTip.Instance().SetTip("[FF0000]联盟群号过短[-]");
            return;
        }

        if (UtilString.GetTextLength(inputQQ.value) > 13)
        {
            TinyTip.Instance().SetTip("[FF0000]联盟群号过长[-]");
            return;
        }

        // A negative jungong is sent as 0. The field must hold integer text for Convert.ToInt32.
        jungongLimit = Convert.ToInt32(inputJungongLimit.value) < 0 ? 0 : Convert.ToInt32(inputJungongLimit.value);
        int functionId = 2022;
        // Limitation maps to two flags: 0 gives join on and approval off, 1 gives join on and
        // approval on, 2 gives join off and approval off.
        var args2 = new List<object>()
        {
            limitation != 2, // Join EnableJoin
            limitation == 1, // Approve NeedApprove
            jungongLimit,
            inputAnnouncement.value,
            inputQQ.value
        };
        // The request is sent without waiting for a reply, and the form closes and the info panel
        // shows right away.
        TcpRpc.Call(functionId, args2);

        gameObject.SetActive(false);
        AllianceMainPanel.ActivateInfo(null);
    }

    /// <summary>
    /// The given detail replaces the default, so the next Reset and the name check in
    /// OnCreateBtnClick use its values.
    /// </summary>
    public void UpdateDefaultValue(AllianceDetail detail, Transform infoPanel)
    {
        defaultValue = detail;
        allianceInfoPanel = infoPanel;
        RefreshInputObjects();
        Reset();
    }

    private void OnCreateBtnClick(object args)
    {
        // This check fails when the name still equals the default name.
        if (inputName.value == defaultValue.Name)
        {
            TinyTip.Instance().SetTip("[FF0000]名字不能为空[-]");
            return;
        }

        if (UtilString.GetTextLength(inputName.value) < 3)
        {
            TinyTip.Instance().SetTip("[FF0000]名称过短[-]");
            return;
        }

        if (UtilString.GetTextLength(inputName.value) > 14)
        {
            TinyTip.Instance().SetTip("[FF0000]名称过长[-]");
            return;
        }

        if (UtilString.GetTextLength(inputQQ.value) < 5)
        {
            TinyTip.Instance().SetTip("[FF0000]联盟群号过短[-]");
            return;
        }

        if (UtilString.GetTextLength(inputQQ.value) > 13)
        {
            TinyTip.Instance().SetTip("[FF0000]联盟群号过长[-]");
            return;
        }

        if (UtilString.GetTextLength(inputAnnouncement.value) > 60)
        {
            TinyTip.Instance().SetTip("[FF0000]公告过长[-]");
            return;
        }

        // Creation needs at least 80000 minerals, the same threshold OnEnable uses to colour the
        // price. Below it, a dialog offers a trip to the shop.
        if (Singleton<UserData>.Instance.GetMineral() < 80000)
        {
            AlertDialog.ShowDialog(OnGotoShop,
                    null,
                    "提示",
                    "[FF0000]您的资源不足![-]",
                    new string[] { "去商城", "取消" },
                    AlertDialog.Style.Error);
            return;
        }

        int functionId = 2011;
        // Uses the same flag mapping as the update request, but sends 1 or 0 instead of bools and
        // puts an extra empty string before the group number.
        var args2 = new List<object>()
        {
            inputName.value,
            limitation == 2 ? 0 : 1, // Join EnableJoin
            limitation == 1 ? 1 : 0, // Approve NeedApprove
            Convert.ToInt32(inputJungongLimit.value) < 0 ? 0 : Convert.ToInt32(inputJungongLimit.value),
            inputAnnouncement.value == defaultValue.Announcement ? defaultValue.Announcement : inputAnnouncement.value,
            String.Empty,
            inputQQ.value
        };
        TcpRpc.Call(functionId, args2);
        // Switches to the list panel at once. TimeManager resets the form fields 0.4 seconds
        // later.
        OnBackBtnClick(null);
        TimeManager.RunAfterTime(0.4f, OnResetBtnClick);
    }

    void OnGotoShop(bool isSure, object args)
    {
        // Only the confirming choice does anything; cancelling leaves the panels as they are.
        if (isSure)
        {
            AllianceCtrl.HideMainPanel();
            Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.CashShop_OpenResShop);
        }
    }

    private void OnResetBtnClick(object args)
    {
        Reset();
    }

    private void OnJungongLimitRight(object args)
    {
        // A negative value is raised to 0 before the increment, so -5 becomes 1 and 4 becomes 5.
        jungongLimit = Convert.ToInt32(inputJungongLimit.value);
        if (jungongLimit < 0)
            jungongLimit = 0;

        jungongLimit++;
        inputJungongLimit.value = jungongLimit.ToString();
    }

    private void OnJungongLimitLeft(object args)
    {
        // Decrements before clamping, so 0 stays 0 and 7 becomes 6.
        jungongLimit = Convert.ToInt32(inputJungongLimit.value);

        jungongLimit--;
        if (jungongLimit < 0)
            jungongLimit = 0;
        inputJungongLimit.value = jungongLimit.ToString();
    }

    private void OnLimitationRight(object args)
    {
        // Wraps past the end: with three entries, index 2 steps to 0.
        limitation++;
        if (limitation >= AllianceConsts.LimitationList.Count)
        {
            limitation = 0;
        }

        labelLimitation.text = AllianceConsts.LimitationList[limitation];
    }

    private void OnLimitationLeft(object args)
    {
        // Wraps below zero: with three entries, index 0 steps to 2.
        limitation--;
        if (limitation < 0)
        {
            limitation = AllianceConsts.LimitationList.Count - 1;
        }

        labelLimitation.text = AllianceConsts.LimitationList[limitation];
    }

    private void Reset()
    {
        allianceName = String.Empty;
        inputName.value = defaultValue.Name;
        announcement = String.Empty;
        inputAnnouncement.value = defaultValue.Announcement;
        // defaultValue.Limitation must be a valid index into LimitationList.
        limitation = defaultValue.Limitation;
        labelLimitation.text = AllianceConsts.LimitationList[limitation];
        jungongLimit = defaultValue.JungongLimit;
        inputJungongLimit.value = jungongLimit.ToString();
        inputQQ.value = defaultValue.QQ;
    }

    /// <summary>
    /// Copies this form's current limitation, jungong and announcement into the stored alliance and
    /// refreshes its display, so the result matches whatever the form holds at call time.
    /// </summary>
    public void OnModifyAllianceSuccess()
    {
        AllianceDataStore.Alliance.Limitation = limitation;
        AllianceDataStore.Alliance.JungongLimit = jungongLimit;
        AllianceDataStore.Alliance.Announcement = inputAnnouncement.value;
        AllianceCtrl.UpdateAllianceInfo(AllianceDataStore.Alliance);
    }


    private void OnEnable()
    {
        // createBtn is null in the edit variant, so only the create form shows the price tint.
        if (createBtn != null)
        {
            if (Singleton<UserData>.Instance.GetMineral() >= 80000)
            {
                labelPrice.color = Color.green;
                priceBg_Ava.SetActive(true);
                priceBg_DisAva.SetActive(false);
            }
            else
            {
                labelPrice.color = Color.red;
                priceBg_Ava.SetActive(false);
                priceBg_DisAva.SetActive(true);
            }
        }
    }
}
