/*
 * Manages the landing areas where troops may be placed. It builds them from server rectangles and
 * tests whether a point falls in one. On a hit it hides the other areas and records the chosen
 * area's landing type in FightModel. Areas it builds are kept in landingAreaPrefab, which
 * HideLandingArea and CLear destroy and empty; AddLandingArea returns an object outside that list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sword
{
	class FightLoginManager
	{
		public static List<LoginItem> landingAreaPrefab = new List<LoginItem>();
		/// <summary>
		/// 判断点是否在降落区域内
		/// </summary>
		/// <returns></returns>
		public static bool IsInLandingArea(Vector3 pos)
		{
			LoginItem loginItem = null;
			
			bool isin = false;
			// Treats the scale as the area's full width and depth around its world position, with
			// y ignored. An area scaled (40, 1, 20) holds an offset of (10, 0, -5). When areas
			// overlap, the last active match wins.
			foreach (var item in landingAreaPrefab)
			{
				if(!item.gameObject.activeSelf)
				{
					continue;
				}
				Vector3 v1 = item.transform.parent.TransformPoint(item.transform.localPosition);
				Vector3 v = pos - item.transform.position;
				
				Vector3 v2 = item.transform.localScale;
				if (v.x > -v2.x / 2 && v.x < v2.x / 2 && v.z > -v2.z / 2 && v.z < v2.z / 2)
				{
					loginItem = item;
					isin = true;
				}
			}
			// Once a point hits, every other active area is switched off, so later calls test only
			// the chosen one.
			if(loginItem!=null)
			{
				foreach (var item in landingAreaPrefab)
				{ 
					if(!item.gameObject.activeSelf)
					{
						continue;
					}
					if(item!=loginItem)
					{
						item.gameObject.SetActive(false);	
					}
					else
					{
						FightModel.Instance.CurrentType = item.type;
					}
				}
			}
			return isin;
		}


		/// <summary>
		/// Each entry is a dictionary with x, z, w and h, where z becomes the grid y. A null list
		/// returns without clearing the old areas, while any other list replaces them.
		/// </summary>
		public static void InitLandingArea(List<object> pos)
		{
			if (pos == null)
			{
				return;
			}
			HideLandingArea();			

			for (int i = 0; i < pos.Count; i++)
			{
				var item = pos[i] as Dictionary<string, object>;

				int x = Util.ToInt(item["x"]);
				int y = Util.ToInt(item["z"]);
				int w = Util.ToInt(item["w"]);
				int h = Util.ToInt(item["h"]);
				
				// An area wider than it is deep uses the X prefab; otherwise it uses the Z one.
				LoginItem go = CreateLandingAreaPrefab(w>h);

				landingAreaPrefab.Add(go);
				// Without a type key the area keeps LoginItem's default, LoginAll.
				if(item.ContainsKey("type"))
				{
					go.type = (LoginType)UtilDictionary.ToInt(item,"type");
				}
				go.transform.parent = GameObject.Find("Scene").transform;
				Vector3 pos1;
				// Only a PvP fight under the new rally rules places the area at raw coordinates,
				// 0.2 above the ground; every other case converts the grid cell through
				// OuterCityCtrl.
				if (FunctionConfig.IsNewRally)
				{
					if (FightCtrl.fightType == FightCtrl.FightType.PvpFight)
					{
						pos1 = new Vector3(x, 0.2f, y);
					}
					else
					{
						pos1 = OuterCityCtrl.GetPosition(new Int2(x, y), w, h);
					}
				}
				else
				{
					pos1 = OuterCityCtrl.GetPosition(new Int2(x, y), w, h);
				}


				go.transform.localPosition = pos1;
				go.transform.localScale = new Vector3(w, 1, h);
				go.gameObject.SetActive(true);

			}
		}

		public static void HideLandingArea()
		{
			foreach (LoginItem go in landingAreaPrefab)
			{
				// DestroyImmediate removes the objects within this call, before the list is
				// cleared.
				GameObject.DestroyImmediate(go.gameObject);
			}
			landingAreaPrefab.Clear();
		}

		public static void ShowLandingAreaEffect(bool visibel = true)
		{
			foreach (LoginItem go in landingAreaPrefab)
			{
				GameObjectUtil.GetChild(go.gameObject, "effect").SetActive(visibel);
			}
		}

		/// <summary>
		/// The area is not added to landingAreaPrefab, so the hit test, hiding and clearing here
		/// all ignore it and the caller owns it.
		/// </summary>
		public static GameObject AddLandingArea(Vector3 pos, Transform tran, int w = 40, int h = 40)
		{
			GameObject go = (CreateLandingAreaPrefab(w > h)).gameObject;

			go.transform.parent = tran;
			go.transform.localPosition = pos;
			go.transform.localScale = new Vector3(w, h, h);

			return go;
		}
		

		public static LoginItem CreateLandingAreaPrefab(bool isW = true)
		{
			GameObject asset = (GameObject)AssetManager.GetAsset(string.Format("Static/LandingArea_{0}.prefab", isW ? "X" : "Z"));
			GameObject obj = AssetManager.Clone(asset);

			obj.name = "LandingArea";
			LoginItem loginItem = NGUITools.AddMissingComponent<LoginItem>(obj);
			return loginItem;
		}

		public static void MoveCameraToLandingArea(object obj = null)
		{
			// Focuses only the first active area, 0.2 seconds later.
			foreach (LoginItem go in landingAreaPrefab)
			{
				if (go.gameObject.activeSelf)
				{
					Vector3 v = go.transform.position;
					TimeManager.RunAfterTime(0.2f, MoveCameraToLandingArea1, v);
					break;
				}
			}
		}

		static void MoveCameraToLandingArea1(object obj)
		{
			MainCamera.Instance.FocusAtSmoothMove((Vector3)obj, 0, new Vector2(0.5f,0.5f), 0.8f);
		}

		/// <summary>
		/// Differs from HideLandingArea only in destroying through GameObjectUtil.DestroySelf.
		/// </summary>
		public static void CLear()
		{
			foreach (LoginItem go in landingAreaPrefab)
			{
				GameObjectUtil.DestroySelf(go.gameObject);
			}
			landingAreaPrefab.Clear();
		}
	}
}
