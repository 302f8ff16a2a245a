/*
 * Base class for views. Init marks the view as loaded and then calls BuildUI, helper methods bind
 * child components by index or by name, and each view keeps its name and the root tag it is
 * parented under. ViewCfgItem holds one view's settings: dependencies to load, release delay,
 * old-style flag, lua value and root tag name.
 */
using UnityEngine;

namespace Sword
{
	/// <summary>
	/// 界面逻辑脚本的基类
	/// </summary>
	public abstract class ViewBase : MonoBehaviour
	{

		/// <summary>
		/// Only Init sets this. ViewContainer.Open checks it to decide whether dependency loading
		/// and BuildUI still have to run.
		/// </summary>
		protected bool isLoaded = false;
		public string eView;

		PANEL_ROOT_TAG rootTag;

		public abstract void BuildUI();
		public abstract void OnOpen(params object[] openParam);
		public abstract void OnClose();

		public abstract void ReleaseView();


		public void Init()
		{
			isLoaded = true;
			BuildUI();
		}
		protected void AssignComponent<T>(ref T comp, GameObject root, int index) where T : Component
		{
			comp = GameObjectUtil.GetChild<T>(root, index);
		}
		//根据名字来寻找节点
		protected void AssignComponentByParent<T>(ref T comp, string name, string parentName = null) where T : Component
		{
			// Searches the whole view when no parent name is given, and otherwise only under the
			// named child; inactive objects are included. It returns the first component whose
			// GameObject name matches, or logs an error and sets comp to null.
			var target = (parentName == null) ? gameObject : GameObjectUtil.GetChildByName(gameObject, parentName);
			var comonents = target.GetComponentsInChildren<T>(true);
			if (comonents != null)
			{
				for (int i = 0, length = comonents.Length; i < length; i++)
				{
					var item = comonents[i];
					comp = item;
					if (item.name == name)
					{
						comp = item;
						return;
					}
				}
			}
			Debug.LogError("search is null " + name);
			comp = null;
		}

		
		public PANEL_ROOT_TAG GetParentTag()
		{
			return rootTag;
		}

		public void  SetPanelTag(PANEL_ROOT_TAG temp)
		{
			rootTag = temp;
		}

		public bool IsLoaded()
		{
			return isLoaded;
		}
	}

	public class ViewCfgItem
	{
		private string hierarchy;
		/// <summary>
		/// Seconds after a close before the auto-release timer releases the view.
		/// </summary>
		public float closeTime = 2f;
		public bool IsOldView;
		public string lua;

		public System.Collections.Generic.List<string> dependRes = new System.Collections.Generic.List<string>();
		/// <summary>
		/// Duplicate names are ignored, so each dependency appears in the list only once.
		/// </summary>
		public void AddDepend(string temp)
		{
			if (!dependRes.Contains(temp))
			{
				dependRes.Add(temp);
			}
		}

		public void SetLua(string temp)
		{
			lua = temp;
		}
		public void SetHierarchy(string key)
		{
			hierarchy = key;
		}
		public PANEL_ROOT_TAG GetHierarchy()
		{
			// A null or empty name means ROOT_HUD. Any other name must match an enum member
			// exactly, for example ROOT_POPUP, or Enum.Parse throws.
			if (string.IsNullOrEmpty(hierarchy))
			{
				return PANEL_ROOT_TAG.ROOT_HUD;
			}
			return (PANEL_ROOT_TAG)System.Enum.Parse(typeof(PANEL_ROOT_TAG), hierarchy);
		}
	}
}
