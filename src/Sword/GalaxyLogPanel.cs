/*
 * Shows a fight log entry as a card that grows out of the star where the fight happened and
 * shrinks back into it on close. Enable takes a FightLogInfo and fills one of two containers
 * through show. It then starts the scale tween and a world-space position tween that starts at the
 * star's screen position mapped through the UI camera. The three defense log types fill the home
 * defense container: title, buttons, level row, lost resources, soldier list and, last, background
 * sizes measured from what was shown. Every other type shows the science container with fixed
 * text, and any galaxy scene click closes the card.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sword 
{
		public class GalaxyLogPanel : GamePanel
		{
				Vector3 v2;
				TweenScale tweenScale;
				TweenPosition tweenPosition;
				FightLogInfo info;
				GameObject ui;

				GameObject HomeDefenseGo;
				GameObject ScienceGo;
				GameObject levelGo;
				GameObject resGo;
				GameObject solderGrid;
				GameObject resGrid;
				GameObject SoldierListGo;
				GameObject lookFightGo;
				GameObject revengeGo;
				UILabel titleLabel;
				UILabel subTitleLabel;
				UILabel levelLabel;
				UILabel nameLabel;
				UILabel scienceTitleLabel;
				UILabel scienceContentLabel;
				UISprite bg;
				UISprite slodierBg;
				UITable table;

				protected override void OnStart()
				{
						Object prefab = AssetManager.GetAsset("UI/Panels/Galaxy/GalaxyLogPanel");
						ui = AssetManager.Clone(prefab);
						GameObjectUtil.AddChildToParent(gameObject, ui, eView);
						tweenScale = ui.GetComponent<TweenScale>();
						tweenPosition = ui.GetComponent<TweenPosition>();

						// Home defence
						HomeDefenseGo = GameObjectUtil.GetChild(ui, "Container_1");
						ScienceGo = GameObjectUtil.GetChild(ui, "Container_2");
						levelGo = GameObjectUtil.GetChild(HomeDefenseGo, "Container/Level");
						resGo = GameObjectUtil.GetChild(HomeDefenseGo, "Container/LoseRes");
						solderGrid = GameObjectUtil.GetChild(HomeDefenseGo, "Container/SoldierList/Grid");
						resGrid = GameObjectUtil.GetChild(HomeDefenseGo, "Container/LoseRes/Res");
						SoldierListGo = GameObjectUtil.GetChild(HomeDefenseGo, "Container/SoldierList");
						lookFightGo = GameObjectUtil.GetChild(HomeDefenseGo, "LookBtn");
						revengeGo = GameObjectUtil.GetChild(HomeDefenseGo, "RevengeBtn");
						EventDelegate.Add(lookFightGo.GetComponent<UIButton>().onClick, lookFight);
						EventDelegate.Add(revengeGo.GetComponent<UIButton>().onClick, revenge);
						titleLabel = GameObjectUtil.GetChild<UILabel>(HomeDefenseGo, "Title/Label");
						subTitleLabel = GameObjectUtil.GetChild<UILabel>(HomeDefenseGo, "Container/SoldierList/Label");
						levelLabel = GameObjectUtil.GetChild<UILabel>(levelGo, "Label_level");
						nameLabel = GameObjectUtil.GetChild<UILabel>(levelGo, "Label_name");
						scienceTitleLabel = GameObjectUtil.GetChild<UILabel>(ScienceGo, "Title/Label");
						scienceContentLabel = GameObjectUtil.GetChild<UILabel>(ScienceGo, "content/Label");
						bg = GameObjectUtil.GetChild<UISprite>(HomeDefenseGo, "Bg");
						slodierBg = GameObjectUtil.GetChild<UISprite>(HomeDefenseGo, "Container/SoldierList/bg");
						table = GameObjectUtil.GetChild<UITable>(HomeDefenseGo, "Container");

						AddNotify(new NotifyEntry() { Name = GalaxyConst.GALAXY_SCENE_CLICK, Handler = sceneClick });
				}

				public void Close()
				{
						tweenScale.PlayReverse();
						// Both tweens run backward together, so the card shrinks while returning
						// to the star, and close removes the view after the 0.3 second delay.
						tweenPosition.PlayReverse();
						Invoke("close", 0.3f);
				}

				protected override void Enable(params object[] openParam)
				{
						// openParam[0] must be a FightLogInfo; show and getStarPosition read info
						// without a null check.
						info = openParam[0] as FightLogInfo;
						// Content is filled before the tweens start, so the card already has its
						// final size when it appears.
						show();

						tweenScale.PlayForward();
						Vector2 p = getStarPosition();
						// from is written as a world point, so the tween has to work in world
						// space rather than local coordinates.
						tweenPosition.worldSpace = true;
						Camera uiCamera = gameObject.GetComponentInParent<Camera>();
						Vector3 uiPos = uiCamera.ScreenToWorldPoint(p);
						tweenPosition.from = uiPos;
						tweenPosition.PlayForward();
				}

				protected override void Disable()
				{
						
				}

				void close()
				{
						Singleton<ViewMgr>.Instance.Close(eView);
				}

				void show()
				{
						// Home_defense_fail, Home_defense_succed and Sience_defense_succed use the
						// home defense layout; every other type falls through to the science
						// layout.
						switch (info.Type)
						{
						case FightLogInfo.LogType.Home_defense_fail:
						case FightLogInfo.LogType.Home_defense_succed:
						case FightLogInfo.LogType.Sience_defense_succed:
								HomeDefenseGo.SetActive(true);
								ScienceGo.SetActive(false);
								showHomeDefence();
								break;
						default:
								HomeDefenseGo.SetActive(false);
								ScienceGo.SetActive(true);
								showScienceLose();
								break;
						}
				}

				void showScienceLose()
				{
						scienceTitleLabel.text = "[84d8f7]星际海盗偷袭了该星球";
						scienceContentLabel.text = "[84d8f7]基地暂时失去了星球科技的支持，快速夺回吧!";
				}

				void showHomeDefence()
				{
						// Order matters: the first five steps set text and toggle rows, and the
						// two background steps measure that result, so they must stay last.
						showTitle();
						showBtn();
						showLevel();
						showRes();
						showSlodier();
						showSolderBg();
						showBg();
				}

				void showTitle()
				{
						switch (info.Type)
						{
						case FightLogInfo.LogType.Home_defense_fail:
								titleLabel.text = "主基地被此敌人攻陷";
								subTitleLabel.text = "敌方派遣和被摧毁的兵力";
								break;
						case FightLogInfo.LogType.Home_defense_succed:
								titleLabel.text = "主基地防御成功免遭此敌人占领";
								subTitleLabel.text = "敌方派遣和被摧毁的兵力";
								break;
						default:
								titleLabel.text = "驻兵成功击退了星际海盗";
								subTitleLabel.text = "驻兵损失情况";
								break;
						}
				}

				void showLevel()
				{
						// Outpost logs hide the level row; other types set it active again here.
						if (info.Type == FightLogInfo.LogType.Sience_defense_succed)
						{
								levelGo.SetActive(false);
								return;
						}
						levelGo.SetActive(true);
						// NGUI color markup draws the level in green; for example, level 12 gives
						// "LV12" in green followed by the reset tag.
						levelLabel.text = string.Format("[00ff00]LV{0} [-]", info.DefenserLevel);
						nameLabel.text = info.DefenserName;
				}

				void showRes()
				{
						// Lost resources are shown only for a failed home defense; the other types
						// hide the row, which also shrinks the background measured later.
						if (info.Type != FightLogInfo.LogType.Home_defense_fail)
						{
								resGo.SetActive(false);
								return;
						}
						resGo.SetActive(true);

						// Each entry of MyLostResource goes to bindResDataHandler, which writes
						// its ToString text into the first label under the bound child.
						ViewTool.BindData2Childs(resGrid, null, info.MyLostResource.ToArray(), bindResDataHandler);

				}

				void showSlodier()
				{
						// EnemyLost entries are lists, unpacked by bindSoldierDataHandler.
						ViewTool.BindData2Childs(solderGrid, null, info.EnemyLost.ToArray(), bindSoldierDataHandler);
				}

				void showBtn()
				{
						// Replay is offered for both home defense results, revenge only after a
						// failed defense.
						lookFightGo.SetActive(info.Type == FightLogInfo.LogType.Home_defense_fail || info.Type == FightLogInfo.LogType.Home_defense_succed);
						revengeGo.SetActive(info.Type == FightLogInfo.LogType.Home_defense_fail);
				}

				void bindResDataHandler(GameObject prefab, object data)
				{
						prefab.GetComponentInChildren<UILabel>().text = data.ToString();
				}
	

				void bindSoldierDataHandler(GameObject prefab, object data)
				{
						// Each soldier entry is a List<object>: index 0 is the soldier type, and
						// indexes 1 and 2 are counts. Outpost logs read only the first two
						// entries; every other type needs all three.
						var arr = data as List<object>;
						// The type is turned into an id at level 1, so the icon lookup gets one
						// icon per type.
						string variable = UtilString.GetIdFromTypeLevel(arr[0].ToString(), 1);
						
						prefab.GetChild<UISprite>("SoldierIcon").spriteName = ArmyNatureInfo.GetIcon(variable);

						int total = Util.ToInt(arr[1]);
						
						// Outpost logs show a single number; other types join arr[1] and arr[2]
						// with a slash, for example 30 and 50 give "30/50".
						if (info.Type == FightLogInfo.LogType.Sience_defense_succed)
						{
								prefab.GetChild<UILabel>("Num").text = arr[1].ToString();
								return;
						}
						prefab.GetChild<UILabel>("Num").text = string.Format("{0}/{1}", arr[1], arr[2]);
				}

				void showSolderBg()
				{
						// The background is squeezed to 2 first because it lies inside the
						// measured hierarchy; left at its old height, it would keep the bounds
						// from shrinking.
						slodierBg.height = 2;
						var bounds = NGUIMath.CalculateRelativeWidgetBounds(SoldierListGo.transform, true);
						// Five units of padding: a soldier list 120 high gives a background 125
						// high.
						slodierBg.height = (int)bounds.size.y + 5;
				}

				void showBg()
				{
						bg.height = 2;
						// Repositioning the table first closes the gaps left by hidden rows, so
						// the bounds reflect only the active ones.
						table.Reposition();
						var bounds = NGUIMath.CalculateRelativeWidgetBounds(HomeDefenseGo.transform, true);
						// Fifteen units of padding: bounds 300 high give 315. The box collider
						// then becomes 490 by that height, so the whole card catches clicks.
						bg.height = (int)bounds.size.y + 15;

						HomeDefenseGo.GetComponent<BoxCollider>().size = new Vector2(490, bg.height);
				}

				void lookFight()
				{
						// Replays are looked up by the log's own Id, while revenge targets
						// DefenserId.
						ReplayManager.StartReplay(info.Id);
				}

				void revenge()
				{
						TcpRpc.Revenge(info.DefenserId);
				}
		
				private Vector2 getStarPosition()
				{
						// The card is anchored to StarId, the star where the fight happened, not
						// to the log Id.
						return MainCamera.Instance.GetScreenPos(GalaxyConfig.GetStarPosition(Util.ToInt(info.StarId)));
				}

				private void sceneClick(int n, object data)
				{
						Close();
				}
		}
}
