/*
 * Drives a five-slot weapon shop panel. On open it hides itself behind a loading indicator,
 * requests shop data, and starts two timers: a one-second cooldown countdown and a ten-second
 * refresher for an open clear-cooldown dialog. Refresh codes raised elsewhere route to money,
 * item-list and cooldown updates. Slots are redrawn immediately on the first load and, on later
 * loads, halfway through a flip tween. Each slot reads its weapon from the shared shop data using
 * the number in its name, and the cooldown area swaps between a paid clear button and a
 * refresh-goods button around a 30-minute threshold.
 */
#region

using System;
using System.Collections.Generic;
using Sword;
using UnityEngine;

#endregion

public class WeaponShop : WeaponSubSystem
{
    /// <summary>
    /// Cooldown threshold in seconds: 30 * 60 = 1800. A remaining shop cooldown above half an hour
    /// turns the label red and offers clearing instead of refreshing.
    /// </summary>
    private const int CD_INTETVAL = 30 * 60;

    /// <summary>
    /// True until the first RefreshItemList pass completes. It decides whether slots flip with a
    /// tween and which starting angle the front face gets.
    /// </summary>
    private bool bFirstRefreshItems = true;
    private Transform detailTf;
    private Transform qualityTipsTf;
    private Transform askTipsTf;
    /// <summary>
    /// The five slot transforms Item0 to Item4 under GoodsGrid, filled by GetWidget. List position
    /// matches the number parsed from each slot's name.
    /// </summary>
    private List<Transform> itemList;
    /// <summary>
    /// Counts slots finished in the current redraw. When it reaches itemList.Count (5), the
    /// cooldown display is refreshed once and the count returns to 0.
    /// </summary>
    private int refreshItemFinishCount;
    private int cdTimerId;
    private int clearCdTimerId;
    /// <summary>
    /// Incremented after every RefreshItemList call, whether data or status. Its parity picks which
    /// face, Forhead or Back, a rotating redraw writes into.
    /// </summary>
    private int refreshShopCount;

    #region SubSystem Override Methods

    public override string GetPrefabPath()
    {
        return "UI/Weapon/WeaponShop";
    }

    public override string GetName()
    {
        return "WeaponShop";
    }

    public override void Open()
    {
        base.Open();
        GetWidget();
        RegisterEvents();
        // Close passes these two ids to TimeManager.RemoveSchedule to stop both timers.
        cdTimerId = TimeManager.RunTimeEvery(1.0f, CDTimer);
        clearCdTimerId = TimeManager.RunTimeEvery(10.0f, ClearCDTimer);
        WeaponRpc.C2SRequestShopData();

        // 把panel隐藏等到数据过来再显示 
        SetActive(false);
    }

    public override void Close()
    {
        UtilLog.LogNormal("Close WeaponShop");
        TimeManager.RemoveSchedule(cdTimerId);
        TimeManager.RemoveSchedule(clearCdTimerId);
        base.Close();
    }

    /// <summary>
    /// A full data load rotates the cards and reveals the hidden panel. A status change redraws the
    /// visible faces in place, refreshes the cooldown and announces the acquired weapon.
    /// </summary>
    public override void Refresh(SubSystemRefreshCode code, object args = null)
    {
        if (code == SubSystemRefreshCode.WeaponSystem_RefreshMoney)
        {
            RefreshMoney();
        }
        if (code == SubSystemRefreshCode.Shop_RefreshWeaponData)
        {
            RefreshItemList(code, true);

            // 数据请求到以后再显示界面 
            if (!panelTr.gameObject.activeSelf)
            {
                SetActive(true);
            }
        }
        if (code == SubSystemRefreshCode.Shop_RefreshWeaponStatus)
        {
            RefreshItemList(code, false);
            RefreshCDTime();
            // args carries the weapon whose status changed; when ShopWeapon.IsNull reports it
            // empty, no tip is shown.
            var shopWeapon = (WeaponDataStructure.ShopWeapon)args;
            if (!WeaponDataStructure.ShopWeapon.IsNull(shopWeapon))
            {
                TinyTip.ShowTips("获得" + WeaponConfig.GetWeaponName(shopWeapon.id));
            }
        }
        if (code == SubSystemRefreshCode.Shop_RefreshCDTime)
        {
            RefreshCDTime();
        }
    }

    #endregion

    #region Interface Methods

    /// <summary>
    /// For a data refresh after the first load, each slot's TweenRotation restarts and
    /// RefreshItemInfo is scheduled at half the tween duration, so content changes while the card
    /// is edge-on. Every other case redraws immediately.
    /// </summary>
    private void RefreshItemList(SubSystemRefreshCode code, bool isRotate)
    {
        for (var i = 0; i < itemList.Count; i++)
        {
            var itemTf = itemList[i];

            if (code == SubSystemRefreshCode.Shop_RefreshWeaponData && !bFirstRefreshItems)
            {
                var tweenRotationCpt = itemTf.GetComponent<TweenRotation>();
                tweenRotationCpt.ResetToBeginning();
                tweenRotationCpt.PlayForward();
                object[] arg = new object[2] { itemTf, isRotate };
                // These delayed calls run after this method has cleared bFirstRefreshItems and
                // incremented refreshShopCount, so they read the updated values.
                TimeManager.RunAfterTime((tweenRotationCpt.duration / 2.0f), RefreshItemInfo, arg);
            }
            else
            {
                object[] arg = new object[2] { itemTf, isRotate };
                RefreshItemInfo(arg);
            }
        }
        if (bFirstRefreshItems)
        {
            bFirstRefreshItems = false;
        }
        // Example: the first load draws with refreshShopCount 0 (front face), then the count
        // becomes 1. A later status refresh makes it 2 without switching faces.
        refreshShopCount++;
    }

    /// <summary>
    /// itemArg is an object[] of { slot Transform, bool isRotate }, so the same method can be
    /// passed to TimeManager.RunAfterTime. It fills one slot face with name, icon and quality
    /// frame, then with either a price and buy button or the bought marker.
    /// </summary>
    private void RefreshItemInfo(object itemArg)
    {
        var args = (object[])itemArg;
        var itemTf = args[0] as Transform;
        var foreheadItemTf = itemTf.FindChild("Forhead");
        var backItemTf = itemTf.FindChild("Back");
        var isRotate = (bool)args[1];
        // On the first load the front face starts at zero rotation. On later rotating loads it is
        // set to 180 degrees around Y before being written.
        if (isRotate)
        {
            if (bFirstRefreshItems)
            {
                foreheadItemTf.localEulerAngles = Vector3.zero;
            }
            else
            {
                foreheadItemTf.localEulerAngles = new Vector3(0, 180f, 0);
            }
        }

        Transform targetItemTf = null;
        // Rotating redraws pick the face by refreshShopCount parity: even shows Forhead, odd shows
        // Back, and the other face is hidden. Non-rotating redraws write into whichever face is
        // currently active.
        if (isRotate)
        {
            if (refreshShopCount % 2 == 0)
            {
                targetItemTf = foreheadItemTf;
                foreheadItemTf.gameObject.SetActive(true);
                backItemTf.gameObject.SetActive(false);
            }
            else
            {
                targetItemTf = backItemTf;
                backItemTf.gameObject.SetActive(true);
                foreheadItemTf.gameObject.SetActive(false);
            }
        }
        else
        {
            targetItemTf = foreheadItemTf.gameObject.activeSelf ? foreheadItemTf : backItemTf;
        }
        // A slot named "Item3" yields key 3 into the shop's WeaponData.
        var index = int.Parse(itemTf.name.Replace("Item", string.Empty));
        var shopData = WeaponSystem.GetWeaponShopData();
        var shopWeapon = WeaponDataStructure.ShopWeapon.Null;
        shopData.WeaponData.TryGetValue(index, out shopWeapon);
        // When no weapon is found, the slot is left untouched and is not counted toward
        // refreshItemFinishCount.
        if (WeaponDataStructure.ShopWeapon.IsNull(shopWeapon))
        {
            UtilLog.LogSpecial("WeaponShop Error : can't find weapon.");
            return;
        }
        var lbName = targetItemTf.FindChild("LabelName").GetComponent<UILabel>();
        var spriteIcon = targetItemTf.FindChild("SpriteIcon").GetComponent<UISprite>();
        var spriteQuality = targetItemTf.FindChild("SpriteIcon/Sprite").GetComponent<UISprite>();
        var goNotBuy = targetItemTf.FindChild("NotBuy");
        var goHaveBuy = targetItemTf.FindChild("HaveBuy");
        lbName.text = WeaponConfig.FormatByQuality(WeaponConfig.GetWeaponQuality(shopWeapon.id),
                                                   WeaponConfig.GetWeaponName(shopWeapon.id));
        spriteIcon.spriteName = WeaponConfig.GetWeaponIconName(shopWeapon.id);
        spriteQuality.spriteName = WeaponConfig.GetQualityFrameSptiteName(WeaponConfig.GetWeaponQuality(shopWeapon.id));
        // Status 0 means not yet bought, the same test HasAdvancedWeapon uses.
        if (shopWeapon.status == 0)
        {
            goNotBuy.gameObject.SetActive(true);
            goHaveBuy.gameObject.SetActive(false);
            var lbPrice = targetItemTf.FindChild("NotBuy/LabelPrice").GetComponent<UILabel>();
            var btnBuy = targetItemTf.FindChild("NotBuy/BtnBuy").GetComponent<UIButton>();
            lbPrice.text = shopWeapon.price.ToString();
            // Assigning with = replaces the previous handler on each redraw, so repeated refreshes
            // never stack buy handlers. The lambda captures this redraw's shopWeapon.
            UIEventListener.Get(btnBuy.gameObject).onClick = (btn) =>
                {
                    var weaponId = shopWeapon.id;
                    // The cost is recomputed at click time from the current money, so balance
                    // changes since the redraw count.
                    var needCnt = CalculateBuyWeaponNeedJunFei(weaponId);
                    if (needCnt <= 0)
                    {
                        WeaponRpc.C2SRequestBuyWeapon(weaponId);
                    }
                    else
                    {
                        // Example: price 120 with 100 money gives huobi 20 and needCnt 200, since
                        // CalculateBuyWeaponNeedJunFei charges 10 per missing unit.
                        var huobi = shopWeapon.price - WeaponSystem.GetWeaponUserData().GetMoney();
                        AlertDialog.ShowDialog((isSure, dialogArgs) =>
                            {
                                if (isSure)
                                {
                                    WeaponRpc.C2SRequestBuyWeapon(weaponId);
                                }
                            }, null, "提示", ("使用[00ff00]"+needCnt+"[-]军费兑换资源（[00ff00]星系币："+huobi+"[-])"),
                            new String[] { "确定", "取消" }, AlertDialog.Style.Pay);
                    }                    
                };
        }
        else
        {
            goNotBuy.gameObject.SetActive(false);
            goHaveBuy.gameObject.SetActive(true);
        }
        // Only slots that reach this point count. The cooldown refresh below therefore fires once
        // all five are drawn in a pass, including delayed flip callbacks.
        refreshItemFinishCount++;
        if (refreshItemFinishCount == itemList.Count)
        {
            RefreshCDTime();
            refreshItemFinishCount = 0;
        }
    }

    private void RefreshMoney()
    {
        var roleInfo = WeaponSystem.GetWeaponUserData();
        var lbMoney = panelTr.FindChild("Bottom/Money/LabelMoney").GetComponent<UILabel>();
        lbMoney.text = roleInfo.GetMoney().ToString();
    }

    private void RefreshCDTime()
    {
        // askRefresh0 shows the paid clear-cooldown dialog, whose "刷新" title is what ClearCDTimer
        // matches when updating the cost text. askRefresh1 uses the in-panel ask box instead. Both
        // run the callback only on confirmation.
        Action<Action> askRefresh0 = (callback) =>
            {
                AlertDialog.ShowDialog((isSure, args) =>
                    {
                        if (isSure)
                        {
                            callback();
                        }
                    }, null, "刷新", ("使用[ffff00]"+CalculateClearCDTimeNeedJunFei()+"[-]军费清除刷新时间"),
                    new String[] { "确定", "取消" }, AlertDialog.Style.Pay);
            };
        Action<Action> askRefresh1 = (callback) =>
            {
                ShowAsk((isSure1) =>
                    {
                        if (isSure1)
                        {
                            callback();
                        }
                    });                
            };
        var shopData = WeaponSystem.GetWeaponShopData();
        // Adding CDTime seconds to now and subtracting now turns the seconds into a TimeSpan;
        // CDTime 3725 shows 01:02:05. Only the Hours component is used, so whole days are not
        // added into the hours field.
        var endDateTime = DateTime.Now.AddSeconds(shopData.CDTime);
        var timeSpan = endDateTime - DateTime.Now;
        var btnClearCD = panelTr.FindChild("Bottom/CDTime/BtnClearCD").GetComponent<UIButton>();
        var btnUpgradeGoods = panelTr.FindChild("Bottom/CDTime/BtnUpgradeGoods").GetComponent<UIButton>();
        var lbCDTime = panelTr.FindChild("Bottom/CDTime/LabelCDTime").GetComponent<UILabel>();
        // Values 0 to 9 get a leading zero to keep two digits.
        var hours = timeSpan.Hours > 9 ? timeSpan.Hours.ToString() : "0" + timeSpan.Hours;
        var minutes = timeSpan.Minutes > 9 ? timeSpan.Minutes.ToString() : "0" + timeSpan.Minutes;
        var seconds = timeSpan.Seconds > 9 ? timeSpan.Seconds.ToString() : "0" + timeSpan.Seconds;
        lbCDTime.text = hours + ":" + minutes + ":" + seconds;
        // CDTimer calls this every second, so button states and click handlers are reassigned each
        // tick. Setting isEnabled to true here re-enables a button that a click disabled, at the
        // next tick.
        if (shopData.CDTime > CD_INTETVAL)
        {
            lbCDTime.color = Color.red;
            btnClearCD.isEnabled = true;
            btnClearCD.gameObject.SetActive(true);
            btnUpgradeGoods.gameObject.SetActive(false);

            // 添加清除刷新CD的按钮事件 
            UIEventListener.Get(btnClearCD.gameObject).onClick = (btn) =>
                {
                    // 显示确认框 
                    askRefresh0(() =>
                        {
                            // The cost is recomputed at confirmation because the cooldown kept
                            // counting down while the dialog was open.
                            var cnt = CalculateClearCDTimeNeedJunFei();
                            WeaponRpc.C2SRequestClearShopCDTime(cnt);
                            btnClearCD.isEnabled = false;
                        });
                };
        }
        else
        {
            lbCDTime.color = Color.white;
            btnUpgradeGoods.isEnabled = true;
            btnClearCD.gameObject.SetActive(false);
            btnUpgradeGoods.gameObject.SetActive(true);

            // 添加刷新商品按钮的事件 
            UIEventListener.Get(btnUpgradeGoods.gameObject).onClick = (btn) =>
                {
                    var __button = btn.GetComponent<UIButton>();
                    // The ask box is shown first only when an unbought Iridium-or-better weapon is
                    // offered and the stored tip flag is 1. Otherwise new goods are requested
                    // directly, passing 1, unlike the argument-less request in Open.
                    if (HasAdvancedWeapon() && GetRefreshTipFlag() == 1)
                    {
                        askRefresh1(() =>
                            {
                                WeaponRpc.C2SRequestShopData(1);
                                btnUpgradeGoods.isEnabled = false;
                            });
                    }
                    else
                    {
                        WeaponRpc.C2SRequestShopData(1);
                        btnUpgradeGoods.isEnabled = false;
                    }
                };
        }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Caches the detail, quality-tip and ask panels and exactly five slots named Item0 to Item4.
    /// RegisterEvents and the redraw code index into this list, so it must run first, as Open does.
    /// </summary>
    private void GetWidget()
    {
        detailTf = panelTr.FindChild("WeaponDetail");
        qualityTipsTf = panelTr.FindChild("WeaponTips");
        askTipsTf = panelTr.FindChild("WeaponAsk");
        itemList = new List<Transform>();
        var goodsTf = panelTr.FindChild("GoodsGrid");
        for (var i = 0; i < 5; i++)
        {
            var tf = goodsTf.FindChild("Item" + i);
            itemList.Add(tf);
        }
    }

    private void RegisterEvents()
    {
        // The shared widgets' click events are registered by full hierarchy path, built from this
        // prefix.
        var prefixPath = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/WeaponSystem/WeaponShop";
        UIEventManager.RegisterClickEvent(prefixPath + "/Bottom/Tips/BtnTips", ShowTips);
        UIEventManager.RegisterClickEvent(prefixPath + "/WeaponTips/BtnBg", HideTips);
        UIEventManager.RegisterClickEvent(prefixPath + "/WeaponDetail/BtnBg", CloseDetail);
        //@ item in Shop 
        UIEventListener.Get(itemList[0].FindChild("Forhead/SpriteIcon").gameObject).onClick = SwitchDetail;
        // Both faces of each slot open the detail panel, because either face may be the visible
        // one.
        UIEventListener.Get(itemList[0].FindChild("Back/SpriteIcon").gameObject).onClick = SwitchDetail;
        UIEventListener.Get(itemList[1].FindChild("Forhead/SpriteIcon").gameObject).onClick = SwitchDetail;
        UIEventListener.Get(itemList[1].FindChild("Back/SpriteIcon").gameObject).onClick = SwitchDetail;
        UIEventListener.Get(itemList[2].FindChild("Forhead/SpriteIcon").gameObject).onClick = SwitchDetail;
        UIEventListener.Get(itemList[2].FindChild("Back/SpriteIcon").gameObject).onClick = SwitchDetail;
        UIEventListener.Get(itemList[3].FindChild("Forhead/SpriteIcon").gameObject).onClick = SwitchDetail;
        UIEventListener.Get(itemList[3].FindChild("Back/SpriteIcon").gameObject).onClick = SwitchDetail;
        UIEventListener.Get(itemList[4].FindChild("Forhead/SpriteIcon").gameObject).onClick = SwitchDetail;
        UIEventListener.Get(itemList[4].FindChild("Back/SpriteIcon").gameObject).onClick = SwitchDetail;
    }

    /// <summary>
    /// The clicked icon sits under Forhead or Back, whose parent is the slot, so parent.parent.name
    /// gives "ItemN". The detail panel moves to a fixed offset per slot and is filled from
    /// WeaponData[index]; the dictionary indexer throws if that key is absent.
    /// </summary>
    private void SwitchDetail(GameObject spriteIcon)
    {
        var index = int.Parse(spriteIcon.transform.parent.parent.name.Replace("Item", string.Empty));
        switch (index)
        {
            case 0:
                detailTf.localPosition = new Vector3(-242f, 0f, 0f);
                break;
            case 1:
                detailTf.localPosition = new Vector3(-10f, 0f, 0f);
                break;
            case 2:
                detailTf.localPosition = new Vector3(222f, 0f, 0f);
                break;
            case 3:
                detailTf.localPosition = new Vector3(4f, 0f, 0f);
                break;
            case 4:
                detailTf.localPosition = new Vector3(231f, 0f, 0f);
                break;
        }

        var shopData = WeaponSystem.GetWeaponShopData();
        var shopWeapon = shopData.WeaponData[index];

        var lbName = panelTr.FindChild("WeaponDetail/LabelName").GetComponent<UILabel>();
        var lbLevel = panelTr.FindChild("WeaponDetail/LabelValueLevel").GetComponent<UILabel>();
        var lbNeedExperience = panelTr.FindChild("WeaponDetail/LabelValueExperience").GetComponent<UILabel>();
        var lbAttris = panelTr.FindChild("WeaponDetail/LabelValueAttributes").GetComponent<UILabel>();
        lbName.text = WeaponConfig.FormatByQuality(WeaponConfig.GetWeaponQuality(shopWeapon.id),
                                                   WeaponConfig.GetWeaponName(shopWeapon.id));
        lbLevel.text = WeaponConfig.GetWeaponLevel(shopWeapon.id).ToString();
        lbNeedExperience.text = WeaponConfig.GetWeaponNeedExp(shopWeapon.id).ToString();
        lbAttris.text = WeaponConfig.GetWeaponDesc(shopWeapon.id, false);
    }

    /// <summary>
    /// Panels are hidden by moving them to x = 2000 rather than deactivating them. ShowTips and
    /// ShowAsk bring them back to the origin.
    /// </summary>
    private void CloseDetail(object param)
    {
        detailTf.localPosition = new Vector3(2000, 0, 0);
    }

    private void ShowTips(object param)
    {
        qualityTipsTf.localPosition = Vector3.zero;
    }

    private void HideTips(object param)
    {
        qualityTipsTf.localPosition = new Vector3(2000, 0, 0);
    }

    /// <summary>
    /// Opens the in-panel confirmation and wires its three controls for this request. Confirm or
    /// cancel hides the box and reports true or false to callback.
    /// </summary>
    private void ShowAsk(Action<bool> callback)
    {
        askTipsTf.localPosition = Vector3.zero;

        //Close ask-tips 
        UIEventListener.Get(askTipsTf.FindChild("CbNotAsk").gameObject).onClick = (go) =>
            {
                // 当勾选时value为false 
                var cb = go.GetComponent<UIToggle>();
                // A true toggle value stores 0. The refresh button asks only when the flag is 1,
                // so later refreshes then skip the prompt.
                var flag = cb.value ? 0 : 1; //是否提示刷新 
                SaveRefreshTipFlag(flag);
            };
        //Confirm ask 
        UIEventListener.Get(askTipsTf.FindChild("BtnConfirm").gameObject).onClick = (go) =>
            {
                HideAsk();
                if (callback != null) callback(true);
            };
        //Cancle ask     
        UIEventListener.Get(askTipsTf.FindChild("BtnCancle").gameObject).onClick = (go) =>
            {
                HideAsk();
                if (callback != null) callback(false);
            };
    }

    /// <summary>
    /// Besides moving the box away, replaces the three handlers with empty ones. A later click
    /// therefore cannot invoke an earlier request's callback.
    /// </summary>
    private void HideAsk()
    {
        askTipsTf.localPosition = new Vector3(2000, 0, 0);

        //Close ask-tips 
        UIEventListener.Get(askTipsTf.FindChild("CbNotAsk").gameObject).onClick = (go) =>
            {
            };
        //Confirm ask 
        UIEventListener.Get(askTipsTf.FindChild("BtnConfirm").gameObject).onClick = (go) =>
            {
            };
        //Cancle ask     
        UIEventListener.Get(askTipsTf.FindChild("BtnCancle").gameObject).onClick = (go) =>
            {
            };
    }

    /// <summary>
    /// Stores the flag per role under the role id followed by "_RefreshTipFlag". Only 0 or 1 is
    /// accepted; other values are logged and ignored.
    /// </summary>
    private void SaveRefreshTipFlag(int flag)
    {
        if (flag > 1 || flag < 0)
        {
            UtilLog.LogError("Flag is error");
            return;
        }
        PlayerPrefs.SetInt(RoleModel.Instance.RoleInfo.Id + "_RefreshTipFlag", flag);
        PlayerPrefs.Save();
    }

    private int GetRefreshTipFlag()
    {
        // A role with no saved flag defaults to 1, so the refresh prompt shows until the player
        // opts out.
        if (!PlayerPrefs.HasKey(RoleModel.Instance.RoleInfo.Id + "_RefreshTipFlag"))
        {
            SaveRefreshTipFlag(1);
        }
        int flag = PlayerPrefs.GetInt(RoleModel.Instance.RoleInfo.Id + "_RefreshTipFlag");
        return flag;
    }

    /// <summary>
    /// True when adding cnt weapons keeps the library at or under its maximum; with 3 stored of 50,
    /// cnt may be up to 47.
    /// </summary>
    private Boolean HaveEnoughLibSpace(int cnt)
    {
        var userData = WeaponSystem.GetWeaponUserData();
        var maxLibSize = userData.GetMaxLibSize();
        var weaponCount = userData.GetLibWeaponCount();
        return cnt + weaponCount <= maxLibSize;
    }

    /// <summary>
    /// Charges 7 per started minute of remaining cooldown. CDTime 90 gives 1.5 minutes, rounded up
    /// to 2, costing 14; CDTime 120 gives exactly 2, also 14. A zero cooldown costs 0.
    /// </summary>
    private int CalculateClearCDTimeNeedJunFei()
    {
        var shopData = WeaponSystem.GetWeaponShopData();
        int needCnt = 0;
        var cd = shopData.CDTime / 60.0f; //向上取整 
        // Rounding up is detected by looking for a decimal point in the float's text form.
        if (cd.ToString().Contains("."))
        {
            needCnt = (int)cd + 1;
        }
        else
        {
            needCnt = (int)cd;
        }
        int huobi = needCnt * 7;
        return huobi > 0 ? huobi : 0;
    }

    /// <summary>
    /// Scans WeaponData by position 0 to Count-1 for the matching id. It returns 10 per unit by
    /// which the price exceeds the balance, or 0 when the weapon is affordable or the id is not
    /// found.
    /// </summary>
    private int CalculateBuyWeaponNeedJunFei(string weaponId)
    {
        var shopData = WeaponSystem.GetWeaponShopData();
        var userData = WeaponSystem.GetWeaponUserData();
        int needCnt = 0;
        for (int i = 0; i < shopData.WeaponData.Count; i++)
        {
            var weaponData = shopData.WeaponData[i];
            if (weaponData.id == weaponId)
            {
                if (weaponData.price <= userData.GetMoney())
                {
                    needCnt = 0;
                }
                else
                {
                    needCnt = (weaponData.price - userData.GetMoney()) * 10;
                }
            }
        }
        return needCnt;
    }

    /// <summary>
    /// Returns true as soon as any unbought weapon on offer has quality Iridium or above.
    /// </summary>
    private bool HasAdvancedWeapon()
    {
        var shopData = WeaponSystem.GetWeaponShopData();
        for (int i = 0; i < shopData.WeaponData.Count; i++)
        {
            var weaponData = shopData.WeaponData[i];
            var quality = WeaponConfig.GetWeaponQuality(weaponData.id);
            if (quality >= WeaponDataStructure.Quality.Iridium && weaponData.status == 0)
            {
                return true;
            }
        }
        return false;
    }

    #endregion

    #region schedule

    /// <summary>
    /// Counts the shared shop cooldown down by one, stopping at zero, then redraws the timer. The
    /// panelTr check skips both once the panel object is gone.
    /// </summary>
    private void CDTimer(object obj)
    {
        if (panelTr)
        {
            var shopData = WeaponSystem.GetWeaponShopData();
            if (shopData.CDTime > 0)
                shopData.CDTime -= 1;
            RefreshCDTime();
        }
    }

    /// <summary>
    /// If the open dialog is the clear-cooldown one, rewrites its message with the current cost, so
    /// the shown price falls as the cooldown runs down.
    /// </summary>
    private void ClearCDTimer(object obj)
    {
        if (AlertDialog.isShowing(AlertDialog.showValue))
        {
            var showVal = AlertDialog.showValue;
            if (showVal.title == "刷新")
            {
                AlertDialog.setMsg("使用[ffff00]" + CalculateClearCDTimeNeedJunFei() + "[-]军费清除刷新时间");
            }
        }
    }

    #endregion

    /// <summary>
    /// Showing the panel hides the system loading indicator, and hiding the panel shows it.
    /// </summary>
    private void SetActive(bool active)
    {
        panelTr.gameObject.SetActive(active);
        if (active)
        {
            WeaponSystem.HideLoading();
        }
        else
        {
            WeaponSystem.ShowLoading();
        }
    }
}
