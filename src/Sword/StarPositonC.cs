/*
 * One row of the star search list: assigning StarId fills a coordinate label and a name label, and
 * clicking the row moves the galaxy view to that star. show relies on the labels found in Awake,
 * so StarId must not be set before Awake has run.
 */
using UnityEngine;

namespace Sword 
{
		public class StarPositonC : MonoBehaviour
		{
				private string _starId;
				public string StarId
				{
						get {return _starId; }

						set {
								_starId = value;
								show();
						}
				}

				private UILabel nameLabel;
				private UILabel positionLabel;

				void Awake()
				{
						nameLabel = GameObjectUtil.GetChild<UILabel>(gameObject, "NameLabel");
						positionLabel = GameObjectUtil.GetChild<UILabel>(gameObject, "PosLabel");
						EventDelegate.Add(gameObject.GetComponent<UIButton>().onClick, click);
				}

				void show()
				{
						// The star's config position is converted to compass text coordinates and
						// truncated to whole numbers.
						var pos = GalaxyCompassC.WorldPos2TextPos(GalaxyConfig.GetStarPosition(Util.ToInt(StarId)));
						positionLabel.text = string.Format("坐标: X{0} Y{1}", (int)pos.x, (int)pos.y);

						// A PVP defender name takes priority and a chapter name is the fallback;
						// if neither exists, the name label keeps its previous text.
						PvpInfo info = Singleton<GalaxyModel>.Instance.GetPvpInfo(StarId);
						if (info != null)
						{
								nameLabel.text = info.DefenseName;
								return;
						}

						var chapter = Singleton<DungeonModel>.Instance.GetChapterById(Util.ToInt(StarId));
						if (chapter != null)
						{
								nameLabel.text = chapter.Name;
								return;
						}
				}

				void click()
				{
						Singleton<SceneGalaxy>.Instance.MoveToStar(StarId, 1);
				}
		}
}
