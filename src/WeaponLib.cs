/*
 * Shows the player's library weapons six to a page and lets them pick weapons to break down. Open
 * looks up the child widgets, registers click handlers, loads and sorts the weapons, draws the
 * current page, then shows the warehouse panel. Both panels share the same page of item slots, and
 * the breakdown panel adds one checkbox per slot. The selection is kept in breakdownWeaponList
 * across page changes, and ShowPage sets each checkbox from it. Confirming sends the selected
 * server IDs in one request, and Refresh with Lib_Refresh clears the selection, reloads the list
 * and redraws.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class WeaponLib : WeaponSubSystem
{
	/// <summary>
	/// Must equal the number of Item and CbChoose children, because slots 0 to 5 are looked up by
	/// index and RegisterEvents binds CbChoose0 to CbChoose5 by name.
	/// </summary>
	public const int PAGE_SIZE=6;

	/// <summary>
	/// One-based. OnClickChangePage and GetWeaponList both clamp it to the range 1 to maxPage.
	/// </summary>
	int curPage=1; //当前页码

	int maxPage=1; //最大页码

	List<WeaponDataStructure.Weapon> weaponList=new List<WeaponDataStructure.Weapon>();
		 
	/// <summary>
	/// Selected weapons. ShowPage and the breakdown panel's exp totals both read this list, so it
	/// must stay free of duplicates.
	/// </summary>
	List<WeaponDataStructure.Weapon> breakdownWeaponList=new List<WeaponDataStructure.Weapon>();

	Transform warehousePanelTf=null; //仓库面板

	Transform breakdownPanelTf=null; //分解面板

	List<Transform> itemList=null; //列表中的Item数组
	
	List<Transform> itemCbChooseList=null; //列表中的Item上的cb数组

	public override string GetPrefabPath ()
	{
		return "UI/Weapon/WeaponLib";
	}

	public override string GetName ()
	{
		return "WeaponLib";
	}
	
	public override void Open()
	{
		base.Open();

		// Must run before ShowPage, which indexes itemList and itemCbChooseList.
		GetChildWidget();

		RegisterEvents();
		
		GetWeaponList();

		ShowPage();

		ShowWarehousePanel();
	}
	
	public override void Close ()
	{
		base.Close();

		UtilLog.LogNormal("Close WeaponLib");
	}
	
	/// <summary>
	/// On Lib_Refresh the selection and filter are cleared before reloading, so no weapon that no
	/// longer exists stays selected. Only the panel that is already active is redrawn.
	/// </summary>
	public override void Refresh (SubSystemRefreshCode code, object args=null)
	{
		if(code==SubSystemRefreshCode.Lib_Refresh)
		{
			TinyTip.ShowTips("分解成功");

			ClearBreakDownWeapon();
			ClearFilterStatus();

			GetWeaponList();

			ShowPage();

			if(warehousePanelTf.gameObject.activeSelf)
			{
				ShowWarehousePanel();
			}

			if(breakdownPanelTf.gameObject.activeSelf)
			{
				ShowBreakdownPanel();
			}
		}
	}

	#region 初始化
	//初始化部件
	public void GetChildWidget()
	{
		//面板
		warehousePanelTf=panelTr.FindChild("WarehousePanel");
		breakdownPanelTf=panelTr.FindChild("BreakDownPanel");

		//Item和cbChoose的obj列表
		itemList=new List<Transform>();
		itemCbChooseList=new List<Transform>();
		for(int i=0;i<PAGE_SIZE;i++)
		{
			itemList.Add(panelTr.FindChild("Weapons/Item"+i));
		}
		for(int i=0;i<PAGE_SIZE;i++)
		{
			// The checkboxes are found under the breakdown panel, while the items are found under
			// Weapons on the root panel.
			itemCbChooseList.Add(breakdownPanelTf.FindChild("CbChoose"+i));
		}
	}

	//注册事件
	public void RegisterEvents()
	{
		// An absolute scene path that must match the hierarchy. The -1 and 1 arguments become the
		// change read by OnClickChangePage.
		string parentStr="/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/WeaponSystem/WeaponLib";

		UIEventManager.RegisterClickEvent(parentStr+"/BtnPrev",OnClickChangePage,-1);
		UIEventManager.RegisterClickEvent(parentStr+"/BtnNext",OnClickChangePage,1);

		UIEventManager.RegisterClickEvent(parentStr+"/WarehousePanel/BtnBreakDown",OnChooseBreakDown);
		UIEventManager.RegisterClickEvent(parentStr+"/BreakDownPanel/BtnConfirm",OnClickBreakDown);
		UIEventManager.RegisterClickEvent(parentStr+"/BreakDownPanel/BtnBack",OnChooseWarehouse);
		
		UIEventListener.Get(panelTr.FindChild("BreakDownPanel/CbFilter").gameObject).onClick=OnClickCbFilter;
		UIEventListener.Get(panelTr.FindChild("BreakDownPanel/CbChoose0").gameObject).onClick=OnChooseWeapon;
		UIEventListener.Get(panelTr.FindChild("BreakDownPanel/CbChoose1").gameObject).onClick=OnChooseWeapon;
		UIEventListener.Get(panelTr.FindChild("BreakDownPanel/CbChoose2").gameObject).onClick=OnChooseWeapon;
		UIEventListener.Get(panelTr.FindChild("BreakDownPanel/CbChoose3").gameObject).onClick=OnChooseWeapon;
		UIEventListener.Get(panelTr.FindChild("BreakDownPanel/CbChoose4").gameObject).onClick=OnChooseWeapon;
		UIEventListener.Get(panelTr.FindChild("BreakDownPanel/CbChoose5").gameObject).onClick=OnChooseWeapon;

	}
	#endregion

	#region 点击事件的调用方法
	/// <summary>
	/// Any positive value moves one page forward, and anything else moves one page back. For
	/// example, on page 3 of 3, Next gives 4, which is clamped back to 3.
	/// </summary>
	void OnClickChangePage(object param)
	{
		int change=(int)param;

		if(change>0)
		{
			curPage=curPage+1;
		}
		else
		{
			curPage=curPage-1;
		}

		if(curPage>maxPage)
		{
			curPage=maxPage;
		}

		if(curPage<1)
		{
			curPage=1;
		}

		ShowPage();
	}

	void OnChooseBreakDown(object param)
	{
		ShowBreakdownPanel();	
	}
	
	/// <summary>
	/// Selected weapons are sent in a single request. The list is not cleared here; it is cleared
	/// when Refresh receives Lib_Refresh.
	/// </summary>
	void OnClickBreakDown(object param)
	{
		if(breakdownWeaponList==null)
		{
			breakdownWeaponList=new List<WeaponDataStructure.Weapon>();
		}

		if(breakdownWeaponList.Count>0)
		{
			List<string> serverIDList=new List<string>();
			foreach(WeaponDataStructure.Weapon tmpWeapon in breakdownWeaponList)
			{
				serverIDList.Add(tmpWeapon.serverID);
			}

			WeaponRpc.C2SRequestBreakDownWeapon(serverIDList.ToArray());
		}
		else
		{
			TinyTip.ShowTips("请选择要分解的配件");
		}
	}

	void OnChooseWarehouse(object param)
	{
		ClearBreakDownWeapon();
		ClearFilterStatus();
		ClearAllCbChoose();

		ShowWarehousePanel();
	}

	/// <summary>
	/// Adds or removes every weapon of Blue quality or lower, across all pages, according to the
	/// toggle, and leaves other selections as they are. ShowPage then resyncs the visible
	/// checkboxes.
	/// </summary>
	void OnClickCbFilter(GameObject cb)
	{
		UIToggle toggle=cb.GetComponent<UIToggle>();

		foreach(WeaponDataStructure.Weapon tmpWeapon in weaponList)
		{
			WeaponDataStructure.Quality weaponQuality=WeaponConfig.GetWeaponQuality(tmpWeapon.id);
            if(weaponQuality<= WeaponDataStructure.Quality.Blue)
			{
				if(toggle.value)
				{
					if(!breakdownWeaponList.Contains(tmpWeapon))
					{
						breakdownWeaponList.Add(tmpWeapon);
					}
				}
				else
				{
					breakdownWeaponList.Remove(tmpWeapon);
				}
			}
		}

		ShowPage();
		ShowBreakdownPanel();
	}

	void OnChooseWeapon(GameObject cb)
	{
		// Maps the slot number at the end of the checkbox name to a list index. For example,
		// CbChoose3 on page 2 gives (2-1)*6+3 = 9.
		int index=(curPage-1)*PAGE_SIZE+int.Parse(cb.name.Replace("CbChoose",string.Empty));

		WeaponDataStructure.Weapon tmpWeapon=weaponList[index];
		
		UIToggle toggle=cb.GetComponent<UIToggle>();
		
		if(toggle.value)
		{
			if(!breakdownWeaponList.Contains(tmpWeapon))
			{
				breakdownWeaponList.Add(tmpWeapon);
			}
		}
		else
		{
			breakdownWeaponList.Remove(tmpWeapon);

            // Unchecking a Blue-or-lower weapon means not every such weapon is still selected, so
            // the filter toggle is turned off. ClearFilterStatus only sets the toggle and leaves
            // the list alone.
            WeaponDataStructure.Quality weaponQuality = WeaponConfig.GetWeaponQuality(tmpWeapon.id);
            if (weaponQuality <= WeaponDataStructure.Quality.Blue)
			{
				ClearFilterStatus();
			}
		}

		ShowBreakdownPanel();
	}
	#endregion

	#region 数据显示
	/// <summary>
	/// Sums the need exp of the selected weapons. Building weapons add to the build total, and
	/// every other use type adds to the army total. For example, building weapons worth 10 and 20
	/// plus one other worth 5 give build 30 and army 5.
	/// </summary>
	void ShowBreakdownPanel()
	{
		warehousePanelTf.gameObject.SetActive(false);
		breakdownPanelTf.gameObject.SetActive(true);

		int armyExp=0;
		int buildExp=0;
		
		foreach(WeaponDataStructure.Weapon tmpWeapon in breakdownWeaponList)
		{
			WeaponDataStructure.UseType useType=WeaponConfig.GetWeaponUseType(tmpWeapon.id);
			
			if(useType==WeaponDataStructure.UseType.Building)
			{
				buildExp=buildExp+WeaponConfig.GetWeaponNeedExp(tmpWeapon.id);
			}
			else
			{
				armyExp=armyExp+WeaponConfig.GetWeaponNeedExp(tmpWeapon.id);
			}
		}
		
		UILabel armyExpValueLabel=breakdownPanelTf.FindChild("Exp/LabelValueArmy").GetComponent<UILabel>();
		UILabel buildExpValueLabel=breakdownPanelTf.FindChild("Exp/LabelValueBuild").GetComponent<UILabel>();
		
		armyExpValueLabel.text=armyExp.ToString();
		buildExpValueLabel.text=buildExp.ToString();
	}

	/// <summary>
	/// Shows the stored weapon count against the library capacity, along with the strength exp held
	/// in the user data rather than the selection's totals.
	/// </summary>
	void ShowWarehousePanel()
	{
		breakdownPanelTf.gameObject.SetActive(false);
		warehousePanelTf.gameObject.SetActive(true);

		int weaponCount=weaponList.Count;
		int weaponMaxCount=WeaponSystem.GetWeaponUserData().GetMaxLibSize();
		
		UILabel CapacityLabel=warehousePanelTf.Find("Capacity").gameObject.GetComponent<UILabel>();
		
		CapacityLabel.text=string.Format("{0} / {1}",weaponCount,weaponMaxCount);
		
		UILabel armyExpValueLabel=warehousePanelTf.FindChild("Exp/LabelValueArmy").GetComponent<UILabel>();
		UILabel buildExpValueLabel=warehousePanelTf.FindChild("Exp/LabelValueBuild").GetComponent<UILabel>();
		
		armyExpValueLabel.text=WeaponSystem.GetWeaponUserData().GetArmsStrengthExp().ToString();
		buildExpValueLabel.text=WeaponSystem.GetWeaponUserData().GetBuildStrengthExp().ToString();
	}

	void ShowPage()
	{
		for(int i=0;i<PAGE_SIZE;i++)
		{
			Transform itemTf=itemList[i];
			Transform itemCbTf=itemCbChooseList[i];

			// Slots past the end of the list hide both the item and its checkbox. For example,
			// with 8 weapons, page 2 shows only slots 0 and 1.
			int weaponIndex=(curPage-1)*PAGE_SIZE+i;

			if(weaponIndex<weaponList.Count)
			{
				itemTf.gameObject.SetActive(true);
				itemCbTf.gameObject.SetActive(true);

				WeaponDataStructure.Weapon tmpWeapon=weaponList[weaponIndex];

				UILabel nameLabel=itemTf.FindChild("LabelValueName").GetComponent<UILabel>();
				UILabel lvLabel=itemTf.FindChild("LabelValueLevel").GetComponent<UILabel>();
				UILabel attributeLabel=itemTf.FindChild("LabelValueAttributes").GetComponent<UILabel>();
				UISprite iconSprite=itemTf.FindChild("SpriteIcon").GetComponent<UISprite>();
				UISprite qualitySprite=itemTf.FindChild("SpriteIcon/Sprite").GetComponent<UISprite>();
							
				nameLabel.text=WeaponConfig.FormatByQuality(WeaponConfig.GetWeaponQuality(tmpWeapon.id),WeaponConfig.GetWeaponName(tmpWeapon.id));
				lvLabel.text=WeaponConfig.GetWeaponLevel(tmpWeapon.id).ToString();
				attributeLabel.text=WeaponConfig.GetWeaponDesc(tmpWeapon.id,false).ToString();
				iconSprite.spriteName=WeaponConfig.GetWeaponIconName(tmpWeapon.id);
				qualitySprite.spriteName=WeaponConfig.GetQualityFrameSptiteName(WeaponConfig.GetWeaponQuality(tmpWeapon.id));
					
				itemCbTf.GetComponent<UIToggle>().value=CheckIsBreakdownWeapon(weaponIndex);
			}
			else
			{
				itemTf.gameObject.SetActive(false);
				itemCbTf.gameObject.SetActive(false);
			}
		}

		panelTr.Find("Page").gameObject.GetComponent<UILabel>().text=string.Format("{0} / {1}",curPage,maxPage);

		// On the first and last page the matching button is hidden. With a single page, both are
		// hidden.
		if(curPage==maxPage)
		{
			panelTr.Find("BtnNext").gameObject.SetActive(false);
		}
		else
		{
			panelTr.Find("BtnNext").gameObject.SetActive(true);
		}

		if(curPage==1)
		{
			panelTr.Find("BtnPrev").gameObject.SetActive(false);
		}
		else
		{
			panelTr.Find("BtnPrev").gameObject.SetActive(true);
		}
	}

	void GetWeaponList()
	{
		// The list is rebuilt as a new list each time and then sorted, so the selection only
		// matches entries that compare equal to the new ones.
		weaponList=new List<WeaponDataStructure.Weapon>();
		
		foreach(WeaponDataStructure.Weapon tmpWeapon in WeaponSystem.GetWeaponUserData().GetLibWeaponTable().Values)
		{
			weaponList.Add(tmpWeapon);
		}

		WeaponSystem.SortWeapon(weaponList,false);
			
		// Rounds up: 13 weapons give 2, plus 1 for the remainder, so 3 pages. An empty library
		// gives 0, which is raised to 1. curPage is then clamped, for example when a breakdown
		// shrinks the list.
		maxPage=weaponList.Count/PAGE_SIZE;
		
		if(weaponList.Count%PAGE_SIZE!=0)
		{
			maxPage=maxPage+1;
		}

		if(maxPage<1)
		{
			maxPage=1;
		}
		
		if(curPage>maxPage)
		{
			curPage=maxPage;
		}

		if(curPage<1)
		{
			curPage=1;
		}
	}
	#endregion

	#region 清理方法
	/// <summary>
	/// Creates the list if it is null, so callers can always use it afterwards.
	/// </summary>
	void ClearBreakDownWeapon()
	{
		if(breakdownWeaponList!=null)
		{
			breakdownWeaponList.Clear();
		}
		else
		{
			breakdownWeaponList=new List<WeaponDataStructure.Weapon>();
		}
	}

	void ClearFilterStatus()
	{
		if(panelTr)
		{
			UIToggle toggle=panelTr.FindChild("BreakDownPanel/CbFilter").GetComponent<UIToggle>();
			toggle.value=false;
		}
	}

	/// <summary>
	/// Unchecks all six slot checkboxes, whichever page is showing.
	/// </summary>
	void ClearAllCbChoose()
	{
		if((itemCbChooseList!=null)&&(itemCbChooseList.Count>0))
		{
			foreach(Transform tmpObj in itemCbChooseList)
			{
				UIToggle cbChoose=tmpObj.GetComponent<UIToggle>();
				cbChoose.value=false;
			}
		}
	}
	#endregion

	#region 工具方法
	/// <summary>
	/// Returns false for an out-of-range index instead of throwing. ShowPage only calls it with
	/// indices it has already checked.
	/// </summary>
	bool CheckIsBreakdownWeapon(int index)
	{
		if(index<0||index>=weaponList.Count)
		{
			return false;
		}
		
		WeaponDataStructure.Weapon tmpWeapon=weaponList[index];
		
		if(breakdownWeaponList.Contains(tmpWeapon))
		{
			return true;
		}
		
		return false;
	}
	#endregion
}
