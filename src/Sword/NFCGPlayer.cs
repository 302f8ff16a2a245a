/*
 * Runs the newbie-fight cutscene as a chain of coroutines and dialog callbacks. Each step eases
 * the camera to a focus point, may queue dialog, and spawns the next group of prefabs; a dialog
 * callback or a timed wait then starts the following step. Focus points are children of the camera
 * prefab, so CAMERA_KEY must be loaded before any focus lookup. The end notification destroys all
 * tracked prefabs and plays a closing dialog whose last callback opens the name-change panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;


namespace Sword
{
    public class NFCGPlayer : SingletonMonoBehaviour<NFCGPlayer>
    {
        /// <summary>
        /// Computed at runtime from a string hash, so the sender must read this field rather than a
        /// fixed number.
        /// </summary>
        public static readonly int NOTIFY_NFCG_END = "NOTIFY_NFCG_END".GetHashCode();

        const string SOLDIER_KEY   = "SOLDIER";
        const string CHARIOT_KEY   = "CHARIOT";
        const string DRAGON_KEY    = "DRAGON";
        const string WARPLANES_KEY = "WARPLANES";
        const string CAMERA_KEY    = "CAMERA";
        const string ENEMY_KEY     = "ENEMY";
        /// <summary>
        /// The featured shot tweens for 2 seconds, and the camera stays away from its previous pose
        /// for 7 seconds in total.
        /// </summary>
        const float CAMERA_FEATURE_TIME      = 2f;
        const float CAMERA_FEATURE_STAY_TIME = 7f;

                      Dictionary<Side, List<Soldier>> DicUnit        = new Dictionary<Side, List<Soldier>>
                      {
                          {Side.attackSide, new List<Soldier>()},
                          {Side.defenseSide, new List<Soldier>()},
                      };
                      /// <summary>
                      /// Spawned prefabs by key. Loading a key again replaces the entry without
                      /// destroying the earlier object.
                      /// </summary>
                      Dictionary<string, GameObject> dicPrefab       = new Dictionary<string, GameObject>();
                      NFCGCameraFocus FocusTarget;

                      /// <summary>
                      /// Duration of every eased camera move; steps that wait for a move to finish
                      /// also wait this long.
                      /// </summary>
                      float CAMERA_MOVE_TIME        = 2f;
                      float UNIT_FIGHT_TIME         = 10f;
                      float CHARIOT_FIGHT_TIME      = 11f;
        /// <summary>
        /// Fixed world position for the opening shot, plus the position and Euler angles of the
        /// featured warplane shot.
        /// </summary>
        readonly      Vector3 CAMERA_DEFAULT_POS    = new Vector3(-18.2f, 111.1f, -39.6f);
        readonly      Vector3 CAMERA_FEATURE_POS    = new Vector3(37.7f, 22.1f, 1.5f);
        readonly      Vector3 CAMERA_FEATURE_ROT    = new Vector3(20.7f,-50.7f,-2.207031f);

        
        public IEnumerator Start()
        {
            // Waits one frame before unpausing the fight buildings and starting the sequence.
            yield return null;

            foreach (FightBuilding fb in FBManager.Instance().fightBuildingMap.Values)
            {
                fb.IsPause = false;
            }

            AddBox();
            Begin();
            
            GlobalDispatcher.Instance.AddListener(NOTIFY_NFCG_END, NotifyEndFight);
        }

        void AddBox()
        {
            var box = ViewTool.CreatePanel();

            ViewMgr.Instance.AddTo(PANEL_ROOT_TAG.ROOT_TOP, box.gameObject);

            box.transform.parent = transform;
        }

        void Begin()
        {
            // The camera prefab must be loaded first, because every GetFocusComp call looks up its
            // focus children in that prefab.
            LoadNFCGPrefabs(CAMERA_KEY);
            LoadNFCGPrefabs(ENEMY_KEY);

            StartCoroutine(EventFocusSoldier());
        }

        /// <summary>
        /// Opening shot: turns off MainCamera's own control and jumps to the default position.
        /// After 1 second it tweens over 1.5 seconds to the point GetHeightPos(400) returns. The
        /// 3-second wait outlasts the tween, so SetDirectPosition then sets that same point before
        /// control is handed back.
        /// </summary>
        IEnumerator EventFocusSoldier()
        {
            MainCamera.Instance.enabled = false;
            MainCamera.Instance.SetDirectPosition(CAMERA_DEFAULT_POS);
            yield return new WaitForSeconds(1f);

            var toPos = MainCamera.Instance.GetHeightPos(400f);
            MainCamera.Instance.transform.DOMove(toPos, 1.5f);

            yield return new WaitForSeconds(3f);

            MainCamera.Instance.SetDirectPosition(toPos);
            MainCamera.Instance.enabled = true;

            // EaseMoveCamera also disables this component, which stops LateUpdate from running
            // during the move.
            EaseMoveCamera(GetFocusPos(SOLDIER_KEY));

            // Dialog is queued after the 2-second move. The first line's DialogCB restarts the
            // 5-second timer, and the second line carries EventSpawnSoldier as its callback, which
            // continues the chain.
            float duration = CAMERA_MOVE_TIME;
            List<DialogEntity> entitys = new List<DialogEntity>();
            entitys.Add(new DialogEntity("呼叫陆战队！呼叫陆战队！虫族巢穴已锁定，坐标传送中……", "诺娃", DialogSide.Left, "bg_role13", DialogCB));
            entitys.Add(new DialogEntity("（吐掉雪茄）是时候让这里变得更刺激一点了！", "雷诺", DialogSide.Left, "bg_role10", EventSpawnSoldier));

            StartCoroutine(EventDialog(duration, entitys));
        }

        /// <summary>
        /// From here on, the chain is driven by timed waits until the warplane dialog.
        /// </summary>
        void EventSpawnSoldier()
        {
            LoadNFCGPrefabs(SOLDIER_KEY);
            StartCoroutine(EventFocusChariot());
        }

        IEnumerator EventFocusChariot()
        {
            // Lets the soldiers fight for UNIT_FIGHT_TIME (10 s) before the camera moves to the
            // chariot focus.
            yield return new WaitForSeconds(UNIT_FIGHT_TIME);
            EaseMoveCamera(GetFocusPos(CHARIOT_KEY));

            float duration = CAMERA_MOVE_TIME;
            List<DialogEntity> entitys = new List<DialogEntity>();
            entitys.Add(new DialogEntity("啦啦啦啦啦啦，进攻！进攻！", "芬利", DialogSide.Right, "bg_role12", EventSpawnChariot));

            StartCoroutine(EventDialog(duration, entitys));
        }

        void EventSpawnChariot()
        {
            LoadNFCGPrefabs(CHARIOT_KEY);

            StartCoroutine(EventSpawnDragon());
        }

        /// <summary>
        /// After the chariots fight for 11 s, the camera eases to the dragon focus, and the dragon
        /// is spawned only once the 2-second move has had time to finish.
        /// </summary>
        IEnumerator EventSpawnDragon()
        {
            yield return new WaitForSeconds(CHARIOT_FIGHT_TIME);
            EaseMoveCamera(GetFocusPos(DRAGON_KEY));
     
            yield return new WaitForSeconds(CAMERA_MOVE_TIME);
            LoadNFCGPrefabs(DRAGON_KEY);
            
            StartCoroutine(EventAllAttack());
        }

        IEnumerator EventAllAttack()
        {

            // Waits UNIT_FIGHT_TIME + 5 = 15 seconds before the warplane step.
            yield return new WaitForSeconds(UNIT_FIGHT_TIME + 5f);

            StartCoroutine(EventFocusWarplanes());
        }

        IEnumerator EventFocusWarplanes()
        {
            EaseMoveCamera(GetFocusPos(WARPLANES_KEY));

            yield return new WaitForSeconds(CAMERA_MOVE_TIME);

            // A zero delay, because the camera move has already been waited for above.
            float duration = 0f;
            List<DialogEntity> entitys = new List<DialogEntity>();
            entitys.Add(new DialogEntity("看看天上，这该死的飞龙。", "芬利", DialogSide.Right, "bg_role12", DialogCB));
            entitys.Add(new DialogEntity("我知道你在想什么……星际舰队准备完毕，展开攻击！", "诺娃", DialogSide.Right, "bg_role13", EvnetSpawnWarplanes));

            StartCoroutine(EventDialog(duration, entitys));
        }

        void EvnetSpawnWarplanes()
        {
            LoadNFCGPrefabs(WARPLANES_KEY);
            StartCoroutine(EventFinalCamera());
        }

        /// <summary>
        /// Featured warplane shot: disables MainCamera and this component, records the camera pose,
        /// and tweens to CAMERA_FEATURE_POS and CAMERA_FEATURE_ROT over 2 s. After 7 s it restores
        /// the recorded pose and re-enables both. The next wait covers the remaining warplane tween
        /// counted from this coroutine's start; for example, a duration of 10 and a delay of 1
        /// gives 10 + 1 - 7 = 4 seconds, after which this component is disabled and the camera
        /// height eases by -200.
        /// </summary>
        IEnumerator EventFinalCamera()
        {
            MainCamera.Instance.enabled = false;
            enabled = false;

            var originPt = MainCamera.Instance.transform.position;
            var originRot = MainCamera.Instance.transform.rotation;
            MainCamera.Instance.transform.DOMove(CAMERA_FEATURE_POS, CAMERA_FEATURE_TIME);
            MainCamera.Instance.transform.DORotate(CAMERA_FEATURE_ROT, CAMERA_FEATURE_TIME);

            yield return new WaitForSeconds(CAMERA_FEATURE_STAY_TIME);

            MainCamera.Instance.transform.position = originPt;
            MainCamera.Instance.transform.rotation = originRot;

            MainCamera.Instance.enabled = true;
            enabled = true;

            var tp = GetFocusComp(WARPLANES_KEY).GetComponent<TweenPosition>();
            yield return new WaitForSeconds(tp.duration + tp.delay - CAMERA_FEATURE_STAY_TIME);

            enabled = false;
            MainCamera.Instance.SetEaseHeight(-200f);

        }

        void EvnetEnd()
        {

            // Callback of the last closing-dialog line.
            ViewMgr.Instance.Open<ChangeNamePanel>();
        }

        /// <summary>
        /// Disables this component so that LateUpdate's FocusCenter does not run alongside the
        /// ease, then asks MainCamera to ease toward pos over CAMERA_MOVE_TIME with the arguments 0
        /// and (0.5, 0.5).
        /// </summary>
        void EaseMoveCamera(Vector3 pos)
        {
            enabled = false;
            MainCamera.Instance.EaseFocusAt(pos, 0f, Vector2.one * 0.5f, CAMERA_MOVE_TIME);

        }

        /// <summary>
        /// Clones "CG/NFCG_" plus the key; for example, WARPLANES_KEY loads "CG/NFCG_WARPLANES".
        /// </summary>
        public void LoadNFCGPrefabs(string key)
        {
            var prefab = GameObjectUtil.Clone(AssetManager.GetPrefab("CG/NFCG_" + key));
            dicPrefab[key] = prefab;
        }

        Vector3 GetFocusPos(string key)
        {
            return GetFocusComp(key).transform.position;
        }

        /// <summary>
        /// Finds the child named key inside the camera prefab; the dictionary indexer throws
        /// KeyNotFoundException if CAMERA_KEY has not been loaded.
        /// </summary>
        NFCGCameraFocus GetFocusComp(string key)
        {
            return GameObjectUtil.GetChild(dicPrefab[CAMERA_KEY], key).GetComponent<NFCGCameraFocus>();
        }

        /// <summary>
        /// Runs each frame only while this component is enabled; the sequence turns it off during
        /// camera moves and the featured shot.
        /// </summary>
        public void LateUpdate()
        {
            FocusCenter();
        }

        void FocusCenter()
        {
            // Recenters only while a focus target exists and MainCamera's own control is on.
            if (FocusTarget && MainCamera.Instance.enabled)
            {
                MainCamera.Instance.FocusAtCenter(FocusTarget.transform.position);
            }
        }

        /// <summary>
        /// Destroys every tracked prefab, including the camera prefab that holds the focus points,
        /// so no focus lookup can follow. It then queues the closing dialog with no delay.
        /// </summary>
        void NotifyEndFight(int nameHash, object param)
        {
            foreach (var item in dicPrefab.Values)
            {
                GameObjectUtil.DestroySelf(item);
            }

            float duration = 0f;
            List<DialogEntity> entitys = new List<DialogEntity>();
            entitys.Add(new DialogEntity("正如我想，也算是开了个好头。", "雷诺", DialogSide.Left, "bg_role10", DialogCB));
            entitys.Add(new DialogEntity("安全核查确认，危险系数0.1，行星基地占领！那么……", "诺娃", DialogSide.Left, "bg_role13", EvnetEnd));

            StartCoroutine(EventDialog(duration, entitys));
        }

        /// <summary>
        /// Cancelling before restarting keeps a single pending InvokeShowNextDialog, so each line
        /// gets a full 5 seconds.
        /// </summary>
        void DialogCB()
        {
            CancelInvokeDialog();
            StartInvokeDialog();
        }

        void StartInvokeDialog()
        {
            // Invoke works by method name, so renaming InvokeShowNextDialog without updating these
            // strings stops the timer.
            Invoke("InvokeShowNextDialog", 5f);
        }

        void CancelInvokeDialog()
        {
            CancelInvoke("InvokeShowNextDialog");
        }

        void InvokeShowNextDialog()
        {
            DialogMgr.Instance.Show();
        }

        /// <summary>
        /// Waits duration seconds, queues every entry in list order, then starts the 5-second timer
        /// that calls DialogMgr.Show.
        /// </summary>
        IEnumerator EventDialog(float duration, List<DialogEntity> entitys)
        {   
            yield return new WaitForSeconds(duration);

            foreach (var item in entitys)
            {
                DialogMgr.Instance.AddText(item);
            }

            StartInvokeDialog();
        }
    }
}
