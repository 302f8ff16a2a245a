/*
 * Drives a scripted cutscene inside a scripted fight. On start it subscribes to four global
 * notifications. After one frame it unpauses every fight building, attaches a top-level UI panel,
 * spawns the enemy prefab and puts CGCamera into its Begin state. Later notifications spawn more
 * prefabs, or queue a dialog line whose callback switches the camera and spawns warplanes. The
 * fight-end notification destroys every tracked object and sets the camera's End state. Spawned
 * objects are kept by key in one dictionary so that the end handler can remove them together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

namespace Sword
{
	public class CGPlayer : MonoBehaviour 
    {
        /// <summary>
        /// Notification ids are hash codes of fixed strings computed at runtime, so senders and
        /// listeners must both read these fields rather than a stored number.
        /// </summary>
        public struct Notify
        {
            public static readonly int CG_FIGHT_END = "CG_FIGHT_END".GetHashCode();
            public static readonly int CG_LOAD_SPACE_SHIP = "LOAD_SPACE_SHIP".GetHashCode();
            public static readonly int CG_SHOW_DIALOG = "CG_SHOW_DIALOG".GetHashCode();
            public static readonly int CG_LOAD_DRAGON = "CG_LOAD_DRAGON".GetHashCode();
        }

        const string SOLDIER_KEY   = "SOLDIER";
        const string CHARIOT_KEY   = "CHARIOT";
        const string DRAGON_KEY    = "DRAGON";
        const string WARPLANES_KEY = "WARPLANES";
        const string CAMERA_KEY    = "CAMERA";
        const string ENEMY_KEY     = "ENEMY";

        /// <summary>
        /// Spawned objects by key. Spawning a key again overwrites its entry, and NotifyEndFight
        /// then destroys only the newer object.
        /// </summary>
        Dictionary<string, GameObject> dicPrefab = new Dictionary<string, GameObject>();

        /// <summary>
        /// Clones the prefab at "CG/NFCG_" plus the key; for example, ENEMY_KEY loads
        /// "CG/NFCG_ENEMY".
        /// </summary>
        public void LoadNFCGPrefabs(string key)
        {
            var prefab = GameObjectUtil.Clone(AssetManager.GetPrefab("CG/NFCG_" + key));
            dicPrefab[key] = prefab;
        }

        public IEnumerator Start()
        {
            InitNotify();

            // Listeners are already registered during this one-frame wait; buildings are unpaused
            // and the sequence begins only after it.
            yield return null;

            foreach (FightBuilding fb in FBManager.Instance().fightBuildingMap.Values)
            {
                fb.IsPause = false;
            }

            AddBox();
            Begin();
            
            CGCamera.Instance.SetState(CGCamera.State.Begin);
        }

        void InitNotify()
        {
            GlobalDispatcher.Instance.AddListener(Notify.CG_FIGHT_END, NotifyEndFight);
            GlobalDispatcher.Instance.AddListener(Notify.CG_LOAD_SPACE_SHIP, LoadSpaceShip);
            GlobalDispatcher.Instance.AddListener(Notify.CG_SHOW_DIALOG, ShowDialog);
            GlobalDispatcher.Instance.AddListener(Notify.CG_LOAD_DRAGON, LoadDragon);
        }

        void AddBox()
        {
            var box = ViewTool.CreatePanel();

            ViewMgr.Instance.AddTo(PANEL_ROOT_TAG.ROOT_TOP, box.gameObject);

            // Parenting the panel under this object means it is destroyed along with the cutscene
            // object.
            box.transform.parent = transform;
        }

        void Begin()
        {
            LoadNFCGPrefabs(ENEMY_KEY);
        }

        void LoadSpaceShip(int key, object obj)
        {
            var prefab = GameObjectUtil.Clone(AssetManager.GetPrefab("Role/n004_kongzhongyunshucang.prefab"));
            // The payload must be a boxed Vector3, or the unboxing cast throws
            // InvalidCastException.
            prefab.transform.position = (Vector3)obj;
            dicPrefab["SpaceShip"] = prefab;
        }

        void ShowDialog(int key, object obj)
        {
            // The line cannot be tapped and advances on its own; ShowAirplane is passed as its
            // callback.
            DialogMgr.Instance.AddText(new DialogEntity() { Text = "哈哈", Callback = ShowAirplane });
            DialogMgr.Instance.Comp.SetTouchable(false);
            DialogMgr.Instance.Comp.SetAutoNext(true);
        }

        void LoadDragon(int key, object obj)
        {
            LoadNFCGPrefabs(DRAGON_KEY);
        }

        void ShowAirplane()
        {
            CGCamera.Instance.SetState(CGCamera.State.Airplane);
            LoadNFCGPrefabs(WARPLANES_KEY);
        }

        /// <summary>
        /// Destroys every tracked object, including the enemy and any warplanes or dragon, before
        /// switching the camera to its End state.
        /// </summary>
        void NotifyEndFight(int nameHash, object param)
        {
            foreach (var item in dicPrefab.Values)
            {
                GameObjectUtil.DestroySelf(item);
            }

            CGCamera.Instance.SetState(CGCamera.State.End);
        }
	}
}
