/*
 * Creates, opens, closes and releases views by name. A new-style view is created on first request
 * as the component Sword.<name>, parented under the root its config picks, and cached. Old-style
 * views are opened and closed by calling static methods through reflection. Each close starts a
 * release timer and each open cancels it; Update releases at most one expired view per call and
 * batches a clear of unused assets.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Sword
{
	
	/// <summary>
	/// Stores each closed view with the time at which it becomes due for release. The owner
	/// supplies the release callback.
	/// </summary>
	class AutoReleaseView
	{
		
		public delegate bool ReleaseView(string view);
		public ReleaseView releaseView;
		ResourceUnused _resourceUnsed = new ResourceUnused();

		Dictionary<string, float> timeDictionary =  new Dictionary<string, float>();
		public void AddOpenView(string view)
		{
			// Reopening a view before its time is up cancels its pending release.
			if(timeDictionary.ContainsKey(view))
			{
				timeDictionary.Remove(view);
			}
		}
		public void AddCloseView(string view,float closeTime){
			// Example: a view closed at Time.time 10 with closeTime 2 becomes due at 12. Closing
			// it again before then restarts the timer.
			timeDictionary[view] = Time.time + closeTime;
		}

		public void Update()
		{
			float time = Time.time;
			foreach (var item in timeDictionary)
			{
				if(time > item.Value)
				{
					if (releaseView != null)
					{
						var isOk = releaseView.Invoke(item.Key);
						
						if(isOk)
						{
							timeDictionary.Remove(item.Key);
							_resourceUnsed.AddUnusedAsset();
							// The loop must stop right after Remove, because continuing a foreach
							// over a dictionary that changed during enumeration throws. As a
							// result, later due views wait for following calls.
							break;
						}
					}
				}
			}
			_resourceUnsed.Update();
		}
	}
	/// <summary>
	/// Counts released views and clears unused assets at most once per second, running the clear
	/// half a second after it is triggered.
	/// </summary>
	class ResourceUnused
	{
		float executeTime;
		int count;
		float max = 1f;

		public void AddUnusedAsset()
		{
			count++;
		}
		public void Update()
		{
			// Example: with executeTime 5 and a release counted at 5.4, nothing runs until
			// Time.time passes 6. Then count resets and the clear follows about 0.5 seconds later.
			if((Time.time - executeTime) > max && count>0)
			{
				ExecuteUusedAsset();
			}
		}

		void ExecuteUusedAsset()
		{
			executeTime = Time.time;
			count = 0;
			SingletonComUpdate<Invoker>.Instance.StopCoroutine(Clear());
			// ResourceUnused is a plain class, so the delayed clear runs as a coroutine on the
			// Invoker component.
			SingletonComUpdate<Invoker>.Instance.StartCoroutine(Clear());
		}

		System.Collections.IEnumerator Clear()
		{
			yield return new WaitForSeconds(0.5f);
			AssetManager.ClearUnuseResouce();
		}

	}
	
	public class ViewContainer
	{
		private const int PANEL_DEPTH_LAYERING = 1000;

		private Dictionary<string, ViewBase> _views = new Dictionary<string, ViewBase>();

		private Dictionary<PANEL_ROOT_TAG, GameObject> _viewRoots = new Dictionary<PANEL_ROOT_TAG, GameObject>();

		AutoReleaseView _releaseView = new AutoReleaseView();
		public ViewContainer()
		{
			
		}
		public void Init()
		{
			// GameObject.Find returns null for a missing path, so every root must exist in the
			// scene before Init runs. The HUD and popup tags share one parent, and each _DIRECT
			// tag maps to the camera above that parent.
			_viewRoots[PANEL_ROOT_TAG.ROOT_HUD] = GameObject.Find("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel");
			_viewRoots[PANEL_ROOT_TAG.ROOT_NOTIFY] = GameObject.Find("/ALL_UI/NoticeUIRoot/Camera/Stretch/StretchPanel");
			_viewRoots[PANEL_ROOT_TAG.ROOT_POPUP] = GameObject.Find("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel");
			_viewRoots[PANEL_ROOT_TAG.ROOT_TOP] = GameObject.Find("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel");

			_viewRoots[PANEL_ROOT_TAG.ROOT_HUD_DIRECT] = GameObject.Find("/ALL_UI/UIRoot/Camera");
			_viewRoots[PANEL_ROOT_TAG.ROOT_NOTIFY_DIRECT] = GameObject.Find("/ALL_UI/NoticeUIRoot/Camera");
			_viewRoots[PANEL_ROOT_TAG.ROOT_POPUP_DIRECT] = GameObject.Find("/ALL_UI/UIRoot/Camera");
			_viewRoots[PANEL_ROOT_TAG.ROOT_TOP_DIRECT] = GameObject.Find("/ALL_UI/TopUIRoot/Camera");

			// Until this callback is set, due views are never released.
			_releaseView.releaseView = ReleaseViewBase;
			
		}

		/// <summary>
		/// Calls ReleaseView on a cached view but keeps it in _views. It returns true in both
		/// cases, so the timer entry is dropped even for a name that has no cached view.
		/// </summary>
		bool ReleaseViewBase(string view)
		{
			UtilLog.LogSpecial("ReleaseViewBase " + view);
			if (_views.ContainsKey(view))
			{
				_views[view].ReleaseView();
				return true;
			}
			return true;
			
		}
		public void AddTo(PANEL_ROOT_TAG tag, GameObject child)
		{
			GameObjectUtil.AddChildToParent(_viewRoots[tag], child);
			//AddTo generate local position .
			child.transform.localPosition = Vector3.zero;
			//AddTo generate local scale .
			child.transform.localScale = Vector3.one;
		}

		/// <summary>
		/// 根据panel属性中的depth,确定标签在root中的深度层级（不需要考虑同tag下，不同标签名字的show关系）
		/// </summary>
		/// <param name="tag"></param>
		/// <param name="child"></param>
		public void InitPanelWithRoot(PANEL_ROOT_TAG tag, GameObject child)
		{
			// Example: with the root panel at depth 3000, a child panel at depth 5 becomes 3005
			// and gets a starting render queue offset of 2000. Each call adds the root depth
			// again, so call this once per object.
			UIPanel[] panels = child.GetComponentsInChildren<UIPanel>(true);
			
			for (int i = 0; i < panels.Length; i++)
			{
				var panel = panels[i];
				int relativeDepth = _viewRoots[tag].GetComponent<UIPanel>().depth;
				panel.depth += relativeDepth;
				panel.startingRenderQueueOffset = relativeDepth - PANEL_DEPTH_LAYERING;
			}
			
		}
		
		public bool IsOpen(string viewName)
		{
			// Only cached views count, so an old-style view always reports as closed here.
			if(_views.ContainsKey(viewName) && _views[viewName].gameObject.activeSelf)
			{
				return true;
			}
			return false;
		}
		public void Open(string eView, params object[] openParam)
		{
			// Every name passed here needs an entry in the view config, because its IsOldView flag
			// chooses the path.
			ViewCfgItem item = Singleton<ConfigManager>.Instance.GetViewConfig().GetConfig(eView);

			if (item.IsOldView) { 
				OpenOld(eView, openParam);
			}
			else
			{
				ViewBase viewBase = GetViewBase(eView);

				// On the first open, the configured dependencies load and BuildUI runs before the
				// view is activated and given its parameters. Later opens only activate the view
				// and call OnOpen.
				if (!viewBase.IsLoaded())
				{
					//依赖模块
					if (item.dependRes.Count > 0)
					{
						//依赖加载
						for (int i = 0, length = item.dependRes.Count; i < length; i++)
						{
							AssetManager.GetAsset(item.dependRes[i]);
						}
						viewBase.Init();
						viewBase.gameObject.SetActive(true);
						viewBase.OnOpen(openParam);
					}
					else
					{
						viewBase.Init();
						viewBase.gameObject.SetActive(true);
						viewBase.OnOpen(openParam);
					}
				}
				else
				{
					viewBase.gameObject.SetActive(true);
					viewBase.OnOpen(openParam);
				}
				
			}
			// The pending release is cancelled under the part of the name before any underscore,
			// for example MainInfo for MainInfo_JustOpen.
			_releaseView.AddOpenView(GetViewName(eView));
			
		}
		void OpenOld(string eView,params object[] param) {

			// A name of the form Type_Method calls that static method, so CashShop_OpenResShop
			// calls CashShop.OpenResShop. Other names call the type's static Open. Only the first
			// two underscore parts are used.
			if (eView.Contains("_"))
			{
				var type = eView.Split('_')[0];
				var method = eView.Split('_')[1];
				ReflectionInvoke(type, method, param);

			}
			else
			{

				ReflectionInvoke(eView, "Open", param);

			}
		}
		public void Close(string eView)
		{
			// GetViewBase returns null for old-style views, which sends them to CloseOld. A
			// new-style view that was never opened is created here first and then closed.
			ViewBase viewBase = GetViewBase(eView);
			if (viewBase != null)
			{
				viewBase.OnClose();
				viewBase.gameObject.SetActive(false);
			}
			else
			{
				CloseOld(eView);
			}
			ViewCfgItem item = Singleton<ConfigManager>.Instance.GetViewConfig().GetConfig(eView);
			_releaseView.AddCloseView(eView,item.closeTime);
		}

		public void CloseOld(string eView) {
			
			string type = string.Empty;
			string key = string.Empty;
			// With an underscore, the method named in the string is called with no arguments, for
			// example MainInfo_JustClose calls MainInfo.JustClose. Otherwise the type's static
			// Close is called.
			if (eView.Contains("_"))
			{
				type = eView.Split('_')[0];
				string method = eView.Split('_')[1];
				key = type;
				ReflectionInvoke(key, method, null);
			}
			else
			{
				key = eView;
				ReflectionInvoke(key, "Close", null);
			}
			
			
		}
		void ReflectionInvoke(string type, string method, params object[] param)
		{

			// The type name must resolve through Type.GetType and name a public static method,
			// which is invoked with no target. If either lookup returns null, the next call
			// throws.
			System.Type t = System.Type.GetType(type);
			MethodInfo m = t.GetMethod(method);
			m.Invoke(null, param);
		}
		public void CloseAllPanelsInRoot(PANEL_ROOT_TAG rootTag = PANEL_ROOT_TAG.ROOT_POPUP)
		{
			if (_views != null) return;
			foreach (KeyValuePair<string, ViewBase> item in _views)
			{
				var view = item.Value;
				if (view.GetParentTag() == rootTag && view.gameObject.activeSelf)
				{
					Close(view.eView);

				}

			}
		}
		public void CloseAllPanels()
		{
			foreach (KeyValuePair<string, ViewBase> item in _views)
			{
				var view = item.Value;
				if (view.gameObject.activeSelf)
				{
					Close(view.eView);
				}
			}
		}
		public void ClearView(ViewBase obj)
		{
			foreach (KeyValuePair<string, ViewBase> item in _views)
			{
				if (item.Value == obj)
				{
					// The loop must stop right after Remove, because enumerating the changed
					// dictionary further would throw.
					_views[item.Key] = null;
					_views.Remove(item.Key);
					GameObjectUtil.DestroySelf(obj.gameObject);
					break;
				}
			}
		}
		public void Update()
		{
			// Nothing is released unless the owner calls this every frame.
			_releaseView.Update();
		}

		private string GetViewName(string eView)
		{
			if (eView.Contains("_"))
			{
				var type = eView.Split('_')[0];
				return type;
			}
			return eView;
		}
		
		private ViewBase GetViewBase(string eView)
		{
			// On the first request this creates an inactive GameObject named after the view and
			// adds the component type Sword.<name>. It sets the root tag from config (ROOT_HUD
			// when unset), parents the object, and caches it with eView set. Old-style views get
			// null and are never cached.
			var key = eView.ToString();
			
			if (!_views.ContainsKey(key))
			{
				ViewCfgItem item = Singleton<ConfigManager>.Instance.GetViewConfig().GetConfig(eView);

				if (item.IsOldView) { return null; }
				
				GameObject obj = new GameObject(key);
				obj.SetActive(false);
				//脚本创建，使用工厂
				ViewBase viewBase = null;

				if (!string.IsNullOrEmpty(item.lua))
				{
				}
				else
				{
					var type = System.Type.GetType("Sword." + key);

					UtilLog.LogNormal("type " + type + " name " + key);
					viewBase = obj.AddComponent(type) as ViewBase;

				}
				viewBase.SetPanelTag(item.GetHierarchy());
				AddTo(viewBase.GetParentTag(), obj);
				CloseAllPanelsInRoot(viewBase.GetParentTag());



				if (viewBase != null)
				{
					_views[key] = viewBase;
					viewBase.eView = eView;
					return _views[key];
				}
				else
				{
					UtilLog.LogError("Can't create instansce of " + key + ".");
					return null;
				}
			}
			return _views[key];
		}

		public ViewBase GetViewByPool(string eView)
		{
			// Returns only a view that is already cached; it never creates one.
			if (_views.ContainsKey(eView))
				return _views[eView];
			UtilLog.LogNormal(eView + " is null");
			return null;
		}
	}
}
