/*
 * On Awake, collects the children from GameObjectUtil.GetChilds whose names start with "xingxi".
 * On every camera move notification it toggles them by screen position, so objects far off screen
 * stay inactive.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sword 
{
		public class XingxiC : MonoBehaviour
		{
				List<GameObject> Stars = new List<GameObject>();
				void Awake()
				{
						System.DateTime s = System.DateTime.Now;

						var gos = GameObjectUtil.GetChilds(gameObject);
						foreach (GameObject go in gos)
						{
								if (go.name.StartsWith("xingxi"))
								{
										Stars.Add(go);
								}
						}

						checkShow(0, null);
						GlobalDispatcher.Instance.AddListener(OcclusionManager.CameraMove, checkShow, NotifyEntry.EntryPriority.NORMAL);
				}


				void checkShow(int n, object o)
				{
						foreach (var item in Stars)
						{
								Vector2 p = MainCamera.Instance.GetScreenPos(item.transform.position);
								// The margin is 15% of screen width on each side; at 1280 pixels
								// wide, an object stays active between -192 and 1472 on x.
								int d = (int)(Screen.width * 0.15f);
								item.SetActive(p.x > (-d) && p.x < (Screen.width + d) &&
								               p.y > (-d) && p.y < (Screen.height + d)
								               );
						}
				}
				
				void OnEnable()
				{
						GlobalDispatcher.Instance.AddListener(OcclusionManager.CameraMove, checkShow, NotifyEntry.EntryPriority.NORMAL);
				}
				
				void OnDisable()
				{
						GlobalDispatcher.Instance.RemoveListener(OcclusionManager.CameraMove, checkShow);
				}
		}
}
