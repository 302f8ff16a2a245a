/*
 * Covers the galaxy with a grid of fog tiles and removes the tiles around each star the model
 * reports as open; once at least 70 ids are open, the whole object is destroyed. createShade lays
 * out the tiles in staggered rows and stores each under the key "h_r" in shades. hideShade(center,
 * r) finds candidate keys from a position and tests each tile by distance. Clearing runs on every
 * enable.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sword 
{
		public class ShadeCtrC : MonoBehaviour
		{
				public const string path = "Effect/A_New/xin_zhezhao.prefab";
				int MaxPve = 6;
				int MaxStar = 70;
				private Dictionary<string, GameObject> shades = new Dictionary<string, GameObject>();

				private static Vector2 shadeBgSize = new Vector2(450, 450);
				private static float scale = 6;
				/// <summary>
				/// With scale 6, a tile is about 16.168 by 11.886 units, which makes BoxR about
				/// 10.584.
				/// </summary>
				private static Vector2 shadeSize = new Vector2(2.588f, 1.941f) * scale + new Vector2(0.64f, 0.24f);
				/// <summary>
				/// Grid origin is -145 on x and -225 on z: the 450 square is centered, then moved
				/// 80 along x.
				/// </summary>
				private static Vector3 v0 = new Vector3(-shadeBgSize.x / 2, 0, -shadeBgSize.y / 2) + new Vector3(80,0,0);
				private static float BoxR = (shadeSize.x + 5) / 2;
				private static float GalaxyR = 40;

				void show()
				{
						hideShade();
				}

				void hideShade()
				{
						if (isAllOpen())
						{
								hideAllShade();
						}
						else
						{
								var openIds = Singleton<GalaxyModel>.Instance.GetOpenIds();
								foreach (int id in openIds)
								{
										hideStarShade(id);
								}
						}
				}

				private bool isAllOpen()
				{
						return Singleton<GalaxyModel>.Instance.GetOpenIds().Count >= MaxStar;
				}

				private void createShade()
				{
						var prefab = getShadePrefab();

						// 450/16.168 rounds up to 28 columns and 450/11.886 to 38 rows, giving
						// 1064 tiles in all.
						int hCount = Mathf.CeilToInt(shadeBgSize.x / shadeSize.x);
						int rCount = Mathf.CeilToInt(shadeBgSize.y / shadeSize.y);

						GameObject go = null;
						var scaleVector = new Vector3(scale, scale, scale);
						for (int h = 0; h < hCount; h++)
						{
								for (int r = 0; r < rCount; r++)
								{
										go = AssetManager.Clone(prefab);
										go.transform.parent = transform;
										Vector3 pos = new Vector3(shadeSize.x * h, 0, r * shadeSize.y);
										// Odd rows shift half a tile along x so the rows
										// interlock.
										if (r % 2 == 1)
										{
												pos.x += shadeSize.x / 2;
										}
										go.transform.localPosition = pos + v0;
										go.transform.localScale = scaleVector;

										string key = h + "_" + r;
										go.name = key;
										shades[key] = go;
								}
						}
				}

				private GameObject getShadePrefab()
				{
						return (GameObject)AssetManager.GetAsset(path);
				}

				private void hideStarShade(int id)
				{
						hideShade(GalaxyConfig.GetStarPosition(id), BoxR);
				}

				private void hideShade(Vector3 center, float r)
				{
						// Converts the circle's extent into row and column indices relative to v0.
						// For a center 100 units in from v0 on both axes with r 10.584, this gives
						// rows 7 to 10 and columns 5 to 7.
						int leftR = Mathf.FloorToInt((center.z - v0.z - r) / shadeSize.y);
						int rightR = Mathf.CeilToInt((center.z - v0.z + r) / shadeSize.y);

						int leftH = Mathf.FloorToInt((center.x - v0.x - r) / shadeSize.x);
						int rigthH = Mathf.CeilToInt((center.x - v0.x + r) / shadeSize.x);

						// One extra index on every side covers the half-tile shift of odd rows;
						// keys outside the grid are skipped by ContainsKey.
						int uiR = 1;
						for (int h = leftH - uiR; h < rigthH + uiR; h++)
						{
								for (int t = leftR - uiR; t < rightR + uiR; t++)
								{
										string key = h + "_" + t;
										if (shades.ContainsKey(key))
										{
												GameObject go = shades[key];
												// Only tiles whose world position lies within r of
												// the center are removed, so the cleared area is
												// round rather than the whole index box.
												float rr = Vector3.Distance(go.transform.position, center);
												if (rr <= r)
												{
														// The key is dropped too, so later passes skip the
														// destroyed tile.
														shades.Remove(key);
														Destroy(go);
												}
										}
								}
						}
				}

				private void hideAllShade()
				{
						DestroyImmediate(gameObject);
				}
				
				void Awake()
				{
				
				}

				void OnEnable()
				{
						show();
				}
		}
}
