/*
 * Runs a dialog that shows one weapon's current and next-level values with the strengthen exp
 * needed and held, and sends a strengthen request when the exp suffices. Show keeps one dialog in
 * the static instance, storing the weapon's server id, a callback and its args before Open draws
 * the content. The weapon is looked up by server id on every draw, so a Strengthen_RefreshExecute
 * refresh after a request shows its new state. Close fires the callback once, which is how the
 * caller learns the dialog has ended.
 */
using UnityEngine;
using System;

public sealed class WeaponStrengthenExecute : WeaponSubSystem
{
    /// <summary>
    /// The dialog set by Show; WeaponStrengthen reaches it through Instance to forward refreshes.
    /// </summary>
    static WeaponStrengthenExecute instance;

    public static WeaponStrengthenExecute Instance
    {
        get
        {
            return instance;
        }
    }

    object executeArgs;
    string executeServerId;
    Action<string, object> executeCallback;

    public static void Show(string serverId, Action<string, object> callback, object args)
    {
        // An open dialog is closed first, which also fires its callback, before the new one
        // replaces it.
        if (instance != null)
        {
            instance.Close();
            instance = null;
        }
        instance = new WeaponStrengthenExecute();
        // Fields are set before Open because Open draws from executeServerId right away.
        instance.executeArgs = args;
        instance.executeServerId = serverId;
        instance.executeCallback = callback;
        instance.Open();
    }

    public override string GetPrefabPath()
    {
        return "UI/Weapon/WeaponStrengthenExecute";
    }

    public override string GetName()
    {
        return "WeaponStrengthenExecute";
    }

    public override void Open()
    {
        base.Open();

        GetChildWidget();
        RegisterEvents();

        RefreshWeaponInfo();
    }

    public override void Close()
    {
        base.Close();

        UtilLog.LogNormal("Close WeaponChoose");

        // Cleared after the call so a second Close does not fire it again.
        if (this.executeCallback != null)
        {
            this.executeCallback(this.executeServerId, this.executeArgs);
            this.executeCallback = null;
        }
    }

    public override void Refresh(SubSystemRefreshCode code, object args = null)
    {
        if (code == SubSystemRefreshCode.Strengthen_RefreshExecute)
        {
            RefreshWeaponInfo();
        }
    }

    public void GetChildWidget()
    {
    }

    public void RegisterEvents()
    {
        const string PATH_ROOT = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/WeaponSystem/WeaponStrengthenExecute";

        UIEventManager.RegisterClickEvent(PATH_ROOT + "/Top/BtnClose",          OnClickClose);
        UIEventManager.RegisterClickEvent(PATH_ROOT + "/Bottom/BtnConfirm",     OnClickConfirm);
    }

    void OnClickClose(object param)
    {
        Close();
    }

    /// <summary>
    /// needExp is the cumulative exp of the next-level id minus that of the current id: 300 and 120
    /// give 180. The request is sent only when the held exp covers it; otherwise a tip is shown.
    /// </summary>
    void OnClickConfirm(object param)
    {
        int needExp = 0;
        int nowExp = 0;

        WeaponDataStructure.Weapon weapon = WeaponSystem.GetWeaponUserData().FindWeaponByServerId(this.executeServerId);

        needExp = WeaponConfig.GetWeaponNeedExp(GetNextLevelWeaponId()) - WeaponConfig.GetWeaponNeedExp(weapon.id);

        // 只用武器开发值,  子弹已经没有需求
        if (WeaponConfig.GetWeaponUseType(weapon.id) == WeaponDataStructure.UseType.Building)
        {
            // Building weapons use the build exp pool and every other type the arms pool, the same
            // split RefreshWeaponInfo shows.
            nowExp = WeaponSystem.GetWeaponUserData().GetBuildStrengthExp();
        }
        else
        {
            nowExp = WeaponSystem.GetWeaponUserData().GetArmsStrengthExp();
        }

        if (nowExp >= needExp)
        {
            WeaponRpc.C2SRequestStrengthWeapon(this.executeServerId);
        }
        else
        {
            TinyTip.ShowTips("资源不足，强化失败");
        }
    }

    void RefreshWeaponInfo()
    {
        WeaponDataStructure.Weapon weapon = WeaponSystem.GetWeaponUserData().FindWeaponByServerId(this.executeServerId);

        UILabel labelName = panelTr.FindChild("Content/LabelName").GetComponent<UILabel>();
        UISprite spriteIcon = panelTr.FindChild("Content/SpriteIcon").GetComponent<UISprite>();
        UISprite itemFrame = panelTr.FindChild("Content/SpriteIcon/Sprite").GetComponent<UISprite>();

        labelName.text = WeaponConfig.FormatByQuality(WeaponConfig.GetWeaponQuality(weapon.id), WeaponConfig.GetWeaponName(weapon.id));
        spriteIcon.spriteName = WeaponConfig.GetWeaponIconName(weapon.id);
        itemFrame.spriteName = WeaponConfig.GetQualityFrameSptiteName(WeaponConfig.GetWeaponQuality(weapon.id));

        // 显示属性变化

        UILabel curLevel = panelTr.FindChild("Content/LabelValueLevelLeft").GetComponent<UILabel>();
        UILabel curAttr = panelTr.FindChild("Content/LabelValueAttributesLeft").GetComponent<UILabel>();
        UILabel nextLevel = panelTr.FindChild("Content/LabelValueLevelRight").GetComponent<UILabel>();
        UILabel nextAttr = panelTr.FindChild("Content/LabelValueAttributesRight").GetComponent<UILabel>();

        curLevel.text = WeaponConfig.GetWeaponLevel(weapon.id).ToString();
        // Formula 1 shows a percent with one decimal, as 12.5%; formula 2 a fixed value with three
        // decimals, as 0.125; any other value leaves the label's text as it was.
        int formula = WeaponConfig.GetWeaponBuffFormula(weapon.id);
        if (formula == 1)
        {
            curAttr.text = string.Format("{0:F1}%", WeaponConfig.GetWeaponPercentValue(weapon.id));
        }
        if (formula == 2)
        {
            curAttr.text = string.Format("{0:F3}", WeaponConfig.GetWeaponFixedValue(weapon.id));
        }

        // Without a next-level id in WeaponConfig, both next-level labels read --.
        if (HasNextLevel())
        {
            nextLevel.text = WeaponConfig.GetWeaponLevel(GetNextLevelWeaponId()).ToString();

            if (formula == 1)
            {
                nextAttr.text = string.Format("{0:F1}%", WeaponConfig.GetWeaponPercentValue(GetNextLevelWeaponId()));
            }
            if (formula == 2)
            {
                nextAttr.text = string.Format("{0:F3}", WeaponConfig.GetWeaponFixedValue(GetNextLevelWeaponId()));
            }
        }
        else
        {
            nextLevel.text = "--";
            nextAttr.text = "--";
        }

        int needExp = 0;
        int nowExp = 0;

        UILabel needExpLabel = panelTr.FindChild("Content/LabelNeedExp").GetComponent<UILabel>();
        UILabel nowExpLabel = panelTr.FindChild("Content/LabelHaveExp").GetComponent<UILabel>();

        if (HasNextLevel())
        {
            // needExp stays 0 when there is no next level, so neither the red colour nor the exp
            // test on the button can trigger and only the level cap decides.
            needExp = WeaponConfig.GetWeaponNeedExp(GetNextLevelWeaponId()) - WeaponConfig.GetWeaponNeedExp(weapon.id);
            needExpLabel.text = needExp.ToString();
        }
        else
        {
            needExpLabel.text = "--";
        }

        // 只用武器开发值,  子弹已经没有需求
        if (WeaponConfig.GetWeaponUseType(weapon.id) == WeaponDataStructure.UseType.Building)
        {
            nowExp = WeaponSystem.GetWeaponUserData().GetBuildStrengthExp();
            nowExpLabel.text = nowExp.ToString();
        }
        else
        {
            nowExp = WeaponSystem.GetWeaponUserData().GetArmsStrengthExp();
            nowExpLabel.text = nowExp.ToString();
        }
        if (nowExp < needExp)
        {
            nowExpLabel.color = Color.red;
        }



        UIButton confirmBtn = panelTr.FindChild("Bottom/BtnConfirm").GetComponent<UIButton>();

        // Enabled only below the GetJunxiekuLevel cap and with enough exp; OnClickConfirm repeats
        // the exp test.
        if (weapon.level >= WeaponSystem.GetJunxiekuLevel() || nowExp < needExp)
        {
            confirmBtn.isEnabled = false;
        }
        else
        {
            confirmBtn.isEnabled = true;
        }
    }

    /// <summary>
    /// Built from the part of weapon.id before the first underscore and the configured level plus
    /// one; the id may not exist in WeaponConfig, which HasNextLevel checks.
    /// </summary>
    string GetNextLevelWeaponId()
    {
        WeaponDataStructure.Weapon weapon = WeaponSystem.GetWeaponUserData().FindWeaponByServerId(this.executeServerId);

        int level = WeaponConfig.GetWeaponLevel(weapon.id) + 1;
        string nextId = UtilString.GetIdFromTypeLevel(weapon.id.Split('_')[0], level);

        return nextId;
    }

    bool HasNextLevel()
    {
        string nextId = GetNextLevelWeaponId();
        return WeaponConfig.HasWeapon(nextId);
    }

}
