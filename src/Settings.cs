/*
 * Runs the settings panel through static calls around one UI instance that is built on first use.
 * Open builds the panel from its prefab, or reactivates it, and then refreshes the audio check
 * marks and the user id label. Init stores the sliders, toggle buttons and label in static fields
 * and on the added Settings component, and it picks which account buttons show for the current
 * channel. Hide only deactivates the panel, while Close deactivates it and Clear then destroys it,
 * so the next Open rebuilds it. Click handlers toggle the volumes, log out or open the user
 * centre, depending on the channel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Settings : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Root of the instantiated panel. Open, Hide, Clear and the button helpers treat a non-null
	/// value as the sign that the panel exists.
	/// </summary>
	private static Transform                rootTr;
	private        UISlider                 bgSlider;
	private        UISlider                 effectSlider;
	/// <summary>
	/// Component added to the panel root in Init. It holds the two sliders so the instance volume
	/// callbacks can read them.
	/// </summary>
	private static Settings                 _instance = null;
	private static UILabel                  uidLabel  = null;
	private static GameObject               effectvolumecheck = null;
	private static GameObject               bgvolumecheck     = null;
	/// <summary>
	/// Channels for which Init hides the log-out button. initBtnList can add to this list at run
	/// time.
	/// </summary>
	private static List<ConfigDef.ChanelId> hideLogoutBtnList = new List<ConfigDef.ChanelId>() { ConfigDef.ChanelId.PP, ConfigDef.ChanelId.QiHoo, ConfigDef.ChanelId.JinLi, ConfigDef.ChanelId.YingYongHui,ConfigDef.ChanelId.NineOneIOS, ConfigDef.ChanelId.Lenovo, ConfigDef.ChanelId.KooHoo, ConfigDef.ChanelId.KuaiYong };
	/// <summary>
	/// Channels for which Init hides the user-centre button.
	/// </summary>
	private static List<ConfigDef.ChanelId> hideUserCenterBtnList = new List<ConfigDef.ChanelId>() {ConfigDef.ChanelId.SolsaVo, ConfigDef.ChanelId.WanDouJia, ConfigDef.ChanelId.QiHoo,ConfigDef.ChanelId.Muzhiwan, ConfigDef.ChanelId.AiBei, ConfigDef.ChanelId.YouYi,ConfigDef.ChanelId.Mt17173, ConfigDef.ChanelId.JinLi, ConfigDef.ChanelId.JiYouWang,ConfigDef.ChanelId.YouKu, ConfigDef.ChanelId.MoJiChina, ConfigDef.ChanelId.NDuo,ConfigDef.ChanelId.KooHoo,ConfigDef.ChanelId.Vivo, ConfigDef.ChanelId.Haima, ConfigDef.ChanelId.HuaWei, ConfigDef.ChanelId.GuoMei, ConfigDef.ChanelId.YouLeYuan, ConfigDef.ChanelId.CoolPad, ConfigDef.ChanelId.XiaoMi };

	/// <summary>
	/// Adds UC to one of the hide lists, depending on the configured channel. It runs on every
	/// Open, before Init reads the lists.
	/// </summary>
	private static void initBtnList()
	{
		if (Config.chanelId == ConfigDef.ChanelId.SolsaVo)
		{
			hideUserCenterBtnList.Add(ConfigDef.ChanelId.UC);
		}
		if(Config.chanelId == ConfigDef.ChanelId.UC)
		{
			hideLogoutBtnList.Add(ConfigDef.ChanelId.UC);
		}
	}

	public static void Open()
	{
		initBtnList();

		if (!rootTr)
		{
			Init();
		}
		else
		{
			rootTr.gameObject.SetActive( true );
		}

		// Runs on both paths, so a reopened panel shows volumes and the user id as they are now.
		// It depends on the fields that Init filled.
		UpdateUI();
	}

	public static void Close()
	{
		if ( rootTr )
		{
			rootTr.gameObject.SetActive( false );
		}
		
		// Clear destroys the panel, so after Close the next Open goes through Init again. After
		// Hide it does not.
		Clear();
	}

	public static void Hide()
	{
		if ( rootTr == null )
		{
			return;
		}
		
		rootTr.gameObject.SetActive( false );
	}

	public static void Clear()
	{
		if ( _instance != null)
		{
			_instance.bgSlider = null;		
			_instance.effectSlider = null;
		}

		uidLabel = null;
			
		if ( rootTr )
		{
			// _instance is cleared only when a panel exists, just before the panel it sits on is
			// destroyed.
			_instance = null;
			UIManager.DestoryUI(rootTr);
			rootTr = null;
		}
	}

	private static void Init()
	{
		string root_path = UISettings.NAME_SETTINGS_PANEL;
		string prefab_path = "UI/Settings/SettingsPanel";
		
		rootTr = UIManager.InstantiateToParent ( prefab_path, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", root_path );
        _instance = rootTr.gameObject.AddComponent<Settings>();
		
		_instance.bgSlider = UIManager.GetUITransform( UISettings.PATH_SETTINGS_BG_VOLUME_SLIDER ).gameObject.GetComponent< UISlider >( ) ;
		_instance.effectSlider = UIManager.GetUITransform( UISettings.PATH_SETTINGS_EFFECT_VOLUME_SLIDER ).gameObject.GetComponent< UISlider >( ) ;
		effectvolumecheck = UIManager.GetUITransform( UISettings.PATH_SETTINGS_EFFECT_VOLUME_SLIDER_BTN ).gameObject;
		bgvolumecheck = UIManager.GetUITransform( UISettings.PATH_SETTINGS_BG_VOLUME_SLIDER_BTN ).gameObject;
		uidLabel = rootTr.Find("Account/Name").gameObject.GetComponent<UILabel>();
		// Button visibility depends only on the channel. Each of the two calls below may move the
		// other button; when both show, log-out keeps its prefab position.
		ShowLogOutBtn(!hideLogoutBtnList.Contains(Config.chanelId));
		ShowUserCenterBtn(!hideUserCenterBtnList.Contains(Config.chanelId));
	}

	/// <summary>
	/// Sets the same visibility and user-centre placement as ShowLogOutBtn, and also writes nameBt
	/// into the first UILabel under the log-out button. It does nothing unless both buttons are
	/// found.
	/// </summary>
	private static void SetShowLogOutBtnName(bool show = true, string nameBt="退出登录")
	{
		if (!rootTr)
			return;
		
		Transform changeAccountBtn = UIManager.GetUITransform( UISettings.PATH_SETTINGS_CHANGE_BTN );
		Transform userCenterBtn = UIManager.GetUITransform( UISettings.PATH_SETTINGS_USER_CENTER_BTN );
		if (changeAccountBtn && userCenterBtn)
		{
			changeAccountBtn.gameObject.SetActive(show);
			changeAccountBtn.GetComponentInChildren<UILabel>().text = nameBt;
			// Example: with show true the user-centre button goes to x -90, and with show false it
			// moves to x 10 to fill the gap. y stays at -175 in both cases.
			userCenterBtn.localPosition = show ?  new Vector3(-90, -175, 0) : new Vector3(10, -175, 0);
		}
	}

	private static void ShowLogOutBtn(bool show = true)
	{
		if (!rootTr)
			return;
		
		Transform changeAccountBtn = UIManager.GetUITransform( UISettings.PATH_SETTINGS_CHANGE_BTN );
		Transform userCenterBtn = UIManager.GetUITransform( UISettings.PATH_SETTINGS_USER_CENTER_BTN );
		if (changeAccountBtn && userCenterBtn)
		{
			changeAccountBtn.gameObject.SetActive(show);
			userCenterBtn.localPosition = show ?  new Vector3(-90, -175, 0) : new Vector3(10, -175, 0);
		}

	}

	private static void ShowUserCenterBtn(bool show = true)
	{
		if (!rootTr)
			return;

		Transform changeAccountBtn = UIManager.GetUITransform( UISettings.PATH_SETTINGS_CHANGE_BTN );
		Transform userCenterBtn = UIManager.GetUITransform( UISettings.PATH_SETTINGS_USER_CENTER_BTN );
		if (changeAccountBtn && userCenterBtn)
		{
			userCenterBtn.gameObject.SetActive(show);
			// Only hiding moves the log-out button, to x 10. Showing leaves its position alone, so
			// when both buttons show it keeps its prefab place.
			if (!show)
				changeAccountBtn.localPosition = new Vector3(10, -175, 0);
		}
	}

	private static void UpdateUI()
	{
		// Each check mark is a "check" node under the toggle button's parent. It shows whenever
		// the volume is nonzero: an effect volume of 0.4 shows it, and 0 hides it.
		if(AudioManager.effectVolume == 0f)
		{
			effectvolumecheck.transform.parent.Find("check").gameObject.SetActive(false);
		}
		else
		{
			effectvolumecheck.transform.parent.Find("check").gameObject.SetActive(true);
		}

		if(AudioManager.bgVolume == 0f)
		{
			bgvolumecheck.transform.parent.Find("check").gameObject.SetActive(false);
		}
		else
		{
			bgvolumecheck.transform.parent.Find("check").gameObject.SetActive(true);
		}
		// Shows the stored user id in the Account/Name label that Init found.
		uidLabel.text = ClientStore.GetUserId();
	}

	/// <summary>
	/// Copies the slider value straight into AudioManager. It uses the slider held on this
	/// component, which Clear sets to null.
	/// </summary>
	public void OnBgVolumeChanged()
	{
		AudioManager.SetBgAudioVolume(bgSlider.value);
	}

	private void OnEffectVolumeChanged()
	{
		AudioManager.SetEffectAudioVolume(effectSlider.value);
	}

	public static void OnChangeAccountBtnClicked(UIEventSender evtSender)
	{
		AudioManager.PlaySecondLevelBtnAudio();

		// The notice open count is cleared before any log-out branch runs.
		Notice.ClearOpenCount();

		// Log-in through Solsavo only returns to the log-in panel, with no SDK log-out.
		if (Sword.LoginConfig.IsSolsavoLogin())
		{
			Sword.Login.BackToLoginPanel();
		}
		else
		{
            // Each channel in this chain up to the grouped test first returns to the log-in panel
            // and then calls the SDK log-out. The later branches only call the SDK log-out, and
            // one branch does nothing.
            if (Config.chanelId == ConfigDef.ChanelId.DuoKu)
			{
				Sword.Login.BackToLoginPanel();
				ThirdPlatformLogin.UnityCallSDKLogout();
			}
            else if (Config.chanelId == ConfigDef.ChanelId.HaoDong)
            {
                Sword.Login.BackToLoginPanel();
                ThirdPlatformLogin.UnityCallSDKLogout();
            }
			else if(Config.chanelId == ConfigDef.ChanelId.QiHoo)
			{
				Sword.Login.BackToLoginPanel();
				ThirdPlatformLogin.UnityCallSDKLogout();
			}	
			else if(Config.chanelId ==ConfigDef.ChanelId.WanDouJia)
			{
				Sword.Login.BackToLoginPanel();
				ThirdPlatformLogin.UnityCallSDKLogout();
			}
			else if(Config.chanelId ==ConfigDef.ChanelId.XiaoMi)
			{
				Sword.Login.BackToLoginPanel();
				ThirdPlatformLogin.UnityCallSDKLogout();
			}
			else if(Config.chanelId ==ConfigDef.ChanelId.Muzhiwan)
			{
				Sword.Login.BackToLoginPanel();
				ThirdPlatformLogin.UnityCallSDKLogout();
			}
            else if (Config.chanelId == ConfigDef.ChanelId.AiBei
                || Config.chanelId == ConfigDef.ChanelId.JiYouWang
                || Config.chanelId == ConfigDef.ChanelId.YouKu
                || Config.chanelId == ConfigDef.ChanelId.MoJiChina
                || Config.chanelId == ConfigDef.ChanelId.NDuo
                || Config.chanelId == ConfigDef.ChanelId.Mt17173
				|| Config.chanelId == ConfigDef.ChanelId.YouYi
				|| Config.chanelId == ConfigDef.ChanelId.GuoMei
				|| Config.chanelId == ConfigDef.ChanelId.YouLeYuan
				|| Config.chanelId == ConfigDef.ChanelId.CoolPad)
            {
				Sword.Login.BackToLoginPanel();
				ThirdPlatformLogin.UnityCallSDKLogout();
            }
            else if(Config.chanelId == ConfigDef.ChanelId.AnZhi || Config.chanelId == ConfigDef.ChanelId.DangLe) // anzhi
            {
                ThirdPlatformLogin.UnityCallSDKLogout();
            }
            else if (Config.chanelId == ConfigDef.ChanelId.NineOneAndroid)
            {
                ThirdPlatformLogin.UnityCallSDKLogout();
            }
			else if (Config.chanelId == ConfigDef.ChanelId.KooHoo)
			{
				// do nothing
			}
			else
			{
				// Any channel not tested above falls through to the SDK log-out alone.
				ThirdPlatformLogin.UnityCallSDKLogout();
			}
		}
	}

    public static void OnCloseBtnClicked(UIEventSender evtSender)
    {
		AudioManager.PlaySecondLevelBtnAudio();
        // Closes the panel through the view manager and then persists the volumes. This is the
        // only call in this class that saves them.
        Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.Settings);
        AudioManager.SaveAudioVolume();
    }

	public static void OnUserCenterBtnClicked(UIEventSender evtSender)
	{
		AudioManager.PlaySecondLevelBtnAudio();
		if (Sword.LoginConfig.IsSolsavoLogin())
		{
			// With Solsavo log-in, user centre only shows a "not yet open" tip.
			TinyTip.Instance().SetTip("该功能暂时未开放，敬请期待！");
		}
		else
		{
			ThirdPlatformLogin.UnityCallSDKUserCenter();
		}
	}

	public static void OnEffectVolumeClicked(UIEventSender evtSender)
	{
		AudioManager.PlaySecondLevelBtnAudio();
		// The visibility of the check mark is the toggle state. If it is visible, a click hides it
		// and sets the volume to 0. If it is hidden, a click shows it and sets the volume to 1,
		// replacing any earlier slider level.
		if(effectvolumecheck.transform.parent.Find("check").gameObject.activeSelf)
		{
			effectvolumecheck.transform.parent.Find("check").gameObject.SetActive(false);
			AudioManager.SetEffectAudioVolume(0);
		}
		else
		{
			effectvolumecheck.transform.parent.Find("check").gameObject.SetActive(true);
			AudioManager.SetEffectAudioVolume(1);
		}
	}

	public static void OnBgVolumeClicked(UIEventSender evtSender)
	{
		AudioManager.PlaySecondLevelBtnAudio();
		// Works the same way as the effect toggle, for the background volume.
		if(bgvolumecheck.transform.parent.Find("check").gameObject.activeSelf)
		{
			bgvolumecheck.transform.parent.Find("check").gameObject.SetActive(false);
			AudioManager.SetBgAudioVolume(0);
		}
		else
		{
			bgvolumecheck.transform.parent.Find("check").gameObject.SetActive(true);
			AudioManager.SetBgAudioVolume(1);
		}
	}
}
