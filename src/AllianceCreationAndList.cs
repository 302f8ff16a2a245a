/*
 * Hosts the alliance list and creation screens and animates their opening and closing. Init asks
 * the data store for random alliances, instantiates the prefab and adds this component. The
 * component's Awake resolves the shared panel transforms, attaches AllianceCreation and
 * AllianceList to their panels and opens the list. Open closes the main info view and Close's
 * callback reopens it. Of the list, creation and info panels, only one is active at a time.
 */
using System.Collections.Generic;
using UnityEngine;

public class AllianceCreationAndList : MonoBehaviour
{
    /// <summary>
    /// These are static, so each new instance's Awake overwrites them and other classes read the
    /// latest values.
    /// </summary>
    public static Transform midPartTr;
    public static Transform allianceListTr;
    public static Transform allianceCreationTr;
    public static Transform allianceInfoTr;

    private FightChooseEffect[] effects;
    private AllianceList allianceList;
    private AllianceCreation allianceCreation;
    private GameObject createBtn;
    private UILabel labelPrice;
    private GameObject priceBg_Ava;
    private GameObject priceBg_DisAva;

    public static AllianceCreationAndList Init()
    {
        AllianceDataStore.GetRandomNAlliance();
        var goTr = UIManager.InstantiateToParent(
          "UI/Alliance/AllianceList", "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel",
          "AllianceCreationAndList");
        // If the instantiated object is active, Awake runs here on the new component, and that
        // also opens the list.
        return goTr.gameObject.AddComponent<AllianceCreationAndList>();
    }

    public void Open(AllianceConsts.CreationAndListPanel panel)
    {
        // The main info view and the building menu stay closed while this screen shows;
        // CloseCallBack reopens the main info view.
        Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.MainInfo_JustClose);
        Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.BuildingMenu);

        gameObject.SetActive(true);
        switch (panel)
        {
            case AllianceConsts.CreationAndListPanel.Creation:
                ActivateCreation(null);
                break;

            case AllianceConsts.CreationAndListPanel.List:
                ActivateList(null);
                break;
        }

        StartOpenEffect();
    }

    public void Close()
    {
        StartCloseEffect();
    }

    /// <summary>
    /// Unlike Close, this deactivates at once, plays no effects and does not reopen the main info
    /// view.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void Awake()
    {
        midPartTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceCreationAndList/MidPart");
        allianceListTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/MidPart/Alliance List");
        allianceCreationTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/MidPart/Create Alliance");
        allianceInfoTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/MidPart/Alliance List Info");
        createBtn = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/MidPart/Alliance List/CreationBtn").gameObject;
        UIEventManager.RegisterClickEvent(
            "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/AllianceMainPanel/MidPart/Alliance List/CreationBtn", ActivateCreation);
        if (createBtn != null)
        {
            labelPrice = createBtn.transform.Find("Price").GetComponent<UILabel>();
            priceBg_Ava = createBtn.transform.Find("Bg_Ava").gameObject;
            priceBg_DisAva = createBtn.transform.Find("Bg_DisAva").gameObject;
        }

        // AddComponent runs the form's Awake, so its back buttons exist when they are registered
        // on the next line.
        allianceCreation = allianceCreationTr.gameObject.AddComponent<AllianceCreation>();
        allianceCreation.RegistBackExition(ActivateList);
        allianceList = allianceListTr.gameObject.AddComponent<AllianceList>();
        effects = transform.GetComponentsInChildren<FightChooseEffect>();
        // The list panel is the first view shown.
        Open(AllianceConsts.CreationAndListPanel.List);
    }

    private void StartOpenEffect()
    {
        foreach (var effect in effects)
        {
            effect.DelayShow(true);
        }

        AudioManager.PlayRollInAudio();
        // Alpha is set to 0 first, so the 0.5-second tween always fades in from fully transparent.
        midPartTr.gameObject.GetComponent<UIPanel>().alpha = 0f;
        TweenAlpha ta = TweenAlpha.Begin(midPartTr.gameObject, 0.5f, 1f);
        ta.method = UITweener.Method.EaseInOut;
        TimeManager.RunAfterTime(
          0.5f,
          PlayRollInEndAudio);
    }

    private void DelayHideMiddle(object args)
    {
        TweenAlpha ta = TweenAlpha.Begin(midPartTr.gameObject, 0.25f, 0f);
        ta.method = UITweener.Method.EaseInOut;
    }

    private void PlayRollInEndAudio(object param)
    {
        AudioManager.PlayRollInEndAudio();
    }

    private void StartCloseEffect()
    {
        foreach (var effect in effects)
        {
            effect.DelayShow(false);
        }

        // Timeline: the effects hide at once, the middle part fades out from 0.25 to 0.5 seconds,
        // and at 0.5 seconds the end sound plays and CloseCallBack deactivates the screen.
        TimeManager.RunAfterTime(
          0.5f,
          PlayRollInEndAudio);
        TimeManager.RunAfterTime(
          0.5f,
          CloseCallBack);
        TimeManager.RunAfterTime(
          0.25f,
          DelayHideMiddle);
        AudioManager.PlayRollOutAudio();
    }

    private void CloseCallBack(object args)
    {
        gameObject.SetActive(false);
        Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.MainInfo_JustOpen);
    }

    private void ActivateCreation(object args)
    {
        allianceListTr.gameObject.SetActive(false);
        allianceInfoTr.gameObject.SetActive(false);
        allianceCreationTr.gameObject.SetActive(true);
    }

    private void ActivateList(object args)
    {
        allianceInfoTr.gameObject.SetActive(false);
        allianceCreationTr.gameObject.SetActive(false);
        allianceListTr.gameObject.SetActive(true);
    }

    public void OnGetRandomAllianceReturn(List<AllianceBrief> alliances)
    {
        allianceList.OnGetRandomAllianceReturn(alliances);
    }

    public void Clear()
    {
        // When the screen is active, the main info view is restored at once, skipping the close
        // animation, before the object is destroyed.
        if (gameObject.activeInHierarchy)
            CloseCallBack(null);
        Destroy(gameObject);
    }
}
