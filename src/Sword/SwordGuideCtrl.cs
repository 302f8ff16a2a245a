/*
 * Runs the newbie-guide overlay, made of a highlight widget, a pointing-finger prefab, an effect
 * and border objects. SetPathList loads a queue of steps into GuideModel and enables the
 * component; each Update then tracks the current Target, tracks a world coordinate, picks the next
 * step through AssignTarget, or schedules a shutdown once the queue is empty. Taps come in through
 * the UICamera.onClick hook added in Awake, and a matching tap, or a step notification for
 * LandingArea and Coor nodes, calls ToNext, which pops the queue and dispatches
 * GUIDE_TOUCH_SCREEN. In swallow mode wrong taps are ignored; otherwise a wrong tap or a 10-second
 * timeout clears the guide.
 */
namespace Sword
{
    using DG.Tweening;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Mono: singleton
    /// </summary>
    public class SwordGuideCtrl : SingletonMonoBehaviour<SwordGuideCtrl> {
        #region field
        //所有的边框
        public UIWidget WidgetGuide;
        //layer
        public UIPanel panel;
        /// <summary>
        /// Border objects are switched active and inactive by IsSwallow, and a tap landing on one
        /// of them counts as a wrong tap.
        /// </summary>
        public List<GameObject> Borders;
        /// <summary>
        /// The object the widget follows every frame; while it is null, Update falls back to a
        /// coordinate node or to picking a new target.
        /// </summary>
        public GameObject Target;
        public GameObject GOEffect;
        public GameObject GOMask;
        /// <summary>
        /// Recorded before the enabled check, so it changes even while the guide is inactive.
        /// </summary>
        public GameObject LastTouchGO;

        private UISprite sprtFinger;
        /// <summary>
        /// Looks up the "FingerNew" sprite lazily; the lookup goes through GOGuide, so it also
        /// creates the finger object on first use.
        /// </summary>
        public UISprite TextureFinger
        {
            get
            {
                if (sprtFinger == null)
                {
                    sprtFinger = GameObjectUtil.GetChild<UISprite>(GOGuide, "FingerNew");
                }
                return sprtFinger;
            }
            set { sprtFinger = value; }
        }

        private GameObject _goGuide;
        /// <summary>
        /// Unity's overloaded bool test also treats a destroyed clone as missing, so a fresh
        /// inactive finger is cloned in that case.
        /// </summary>
        public GameObject GOGuide
        {
            get
            {
                if (!_goGuide)
                {
                    _goGuide = AssetManager.Clone(AssetManager.GetAsset("UI/Common/FingerNew.prefab")) as GameObject;
                    _goGuide.SetActive(false);
                }
                return _goGuide;
            }
            set { _goGuide = value; }
        }
        /// <summary>
        /// Looked up again on every access and reads the backing field directly, so it never
        /// creates the finger object itself.
        /// </summary>
        public TweenPosition tweenPosFinger
        {
            get
            {
                return GameObjectUtil.GetChild<TweenPosition>(_goGuide, "FingerNew");
            }
        }

        /// <summary>
        /// Camera of the guide layer; positions from other cameras are converted into its world
        /// space through screen coordinates.
        /// </summary>
        public Camera GuideCamera;

        private Camera buildingMenuCamera;
        public Camera BuildingMenuCamera
        {
            get
            {
                // Found once by its scene path and then cached until destroyed.
                if (!buildingMenuCamera) { buildingMenuCamera = GameObject.Find("MainCamera/BuildMenuCamera").GetComponent<Camera>(); }
                return buildingMenuCamera;
            }
            set { buildingMenuCamera = value; }
        }

        public UISprite SprtTip;
        public UILabel LblTip;
        public string Text
        {
            // Besides setting the label, hides the tip sprite when the text is null or empty.
            set
            {
                LblTip.text = value;
                SprtTip.gameObject.SetActive(!Util.IsNullOrEmpty(value));
            }
        }

        /// <summary>
        /// Building picked for the current Building node; GetAnimRot also checks it to decide
        /// whether the finger points at its free button.
        /// </summary>
        public BuildingBase CurBuilding;
        public Transform TipText;
        public GuideNodeEntity CurNode;
        /// <summary>
        /// Z rotations for the finger by direction; for example Right turns it by 270 degrees.
        /// </summary>
        public static readonly Dictionary<NodeDirection, float> DirectionToAngle = new Dictionary<NodeDirection, float>() {
            { NodeDirection.Up, 0 },
            { NodeDirection.Right, 270 },
            { NodeDirection.Down, 180 },
            { NodeDirection.Left, 90 },
        };
        /// <summary>
        /// Added to the node offset to give the local move target for a reparented finger on UI
        /// nodes.
        /// </summary>
        private static readonly Vector3 UI_OFFSET_POS = new Vector3(0f, 0f, -300);
        /// <summary>
        /// Fixed highlight sizes used outside swallow mode; other node types take their size from
        /// the target.
        /// </summary>
        private static readonly Dictionary<NodeType, Int2> dicType2XY = new Dictionary<NodeType, Int2>() {
            {NodeType.Galaxy,new Int2(180, 180) },
            {NodeType.LandingArea, new Int2(250, 150) },
            {NodeType.None, new Int2(150, 150) },
        };

        /// <summary>
        /// Camera used to place the current target; InitAnimOriginPos also uses it to find where a
        /// reparented finger starts.
        /// </summary>
        public Camera CurrentCamera;
        private bool _isSwallow;
        #endregion field

        /// <summary>
        /// Duration in seconds of the finger's move and rotate tweens.
        /// </summary>
        const float FINGER_ANIM_TIME = 1.0f;
        /// <summary>
        /// Base vertical distance of the finger's bobbing tween from the highlight centre.
        /// </summary>
        const int FINGER_TWEEN_OFFSET = 75;

        #region method public
        public bool IsSwallow { 
            get 
            { 
                return _isSwallow; 
            }
            set
            {
                // Switches every border on or off together with the mode, so borders only exist to
                // catch taps in swallow mode.
                _isSwallow = value;
                foreach (var item in Borders)
                {
                    item.SetActive(_isSwallow);
                }
            }
        }

        /// <summary>
        /// Init the guide gameobject.
        /// </summary>
        public static void Init()
        {
            // Creates the guide UI root under the shared UI root, then subscribes the singleton to
            // the two step notifications.
            GameObject goRoot = GameObjectUtil.Clone(AssetManager.GetPrefab("UI/UIRoot/GuideUIRoot.prefab"));
            goRoot.transform.parent = Singleton<ViewMgr>.Instance.AllUIRoot.transform;

            GlobalDispatcher.Instance.AddListener(GuideModel.Const.Notify.TO_NEXT_STEP, SingletonMonoBehaviour<SwordGuideCtrl>.Instance.OnToNextStep);
            GlobalDispatcher.Instance.AddListener(GuideModel.Const.Notify.FIGHT_MOVE_TO_NEXT_STEP, SingletonMonoBehaviour<SwordGuideCtrl>.Instance.OnFightMoveToNextStep);
        }

        public void OnToNextStep(int key, object obj)
        {
            // Only LandingArea nodes move on through this notification, because TouchScreen
            // ignores taps on them.
            if (CurNode == null) { return; }
            switch (CurNode.Type)
            {
                case NodeType.LandingArea:
                    ToNext();
                    break;
                default:
                    break;
            }
        }

        public void OnFightMoveToNextStep(int key, object obj)
        {
            // Coor nodes have no tappable target, so this fight notification is the way they are
            // advanced.
            if (CurNode == null) { return; }
            switch (CurNode.Type)
            {
                case NodeType.Coor:
                    ToNext();
                    break;
                default:
                    break;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // Keeps Update from running until SetPathList enables the component.
            this.enabled = false;
            // The handler is combined ahead of the existing delegate, so TouchScreen runs before
            // the other click handlers.
            UICamera.onClick = new UICamera.VoidDelegate(TouchScreen) + UICamera.onClick;
            SingletonMonoBehaviour<SwordGuideCtrl>.Instance.Text = string.Empty;
            // Coroutines still run while the component is disabled; one frame later this turns the
            // guide off, because IsSwallow is false by then.
            StartCoroutine(CoroutineDisable());
            IsSwallow = false;
            GOEffect.SetActive(false);
            SetMaskActive(false);
        }

        /// <summary>
        /// Sets the indicator tasksSprit and WidgetGuide lable
        /// </summary>
        /// <param name="paths">node path</param>
        /// <param name="isSwallow">
        /// if isSwallow=true the check box thick
        /// if isSwallow=false the check box thin
        /// </param>
        public void SetPathList(List<GuideNodeEntity> paths, bool isSwallow = false)
        {
            // Cancels pending tap checks, shutdowns and the finger timeout left over from the
            // previous path before the new one starts.
            StopAllCoroutines();
            StopHideFinger();
            if (!isSwallow)
            {
                // Only non-swallow mode moves the widget back to the origin; swallow mode keeps
                // its last position.
                WidgetGuide.transform.localPosition = Vector3.zero;
            }
            // Shrinks the highlight to 6x6 until SetSize sizes it for the first node.
            WidgetGuide.width = 6;
            WidgetGuide.height = 6;
            CurrentCamera = null;

            Singleton<GuideModel>.Instance.SetGuidePath(paths);
            // SetActive also clears Target and CurNode and sets IsSwallow to true, so the next
            // line must come after it to apply the requested mode. SetPathList(null) leaves an
            // empty but enabled guide, which Update then shuts down through CoroutineDisable.
            SetActive(true);
            IsSwallow = isSwallow;
            GOGuide.SetActive(false);
            GOEffect.SetActive(false);
        }

        #endregion method public
        #region method private

        #region TouchScreen

        public void TouchScreen(GameObject go)
        {
            LastTouchGO = go;
            // The tap is recorded but not judged while the guide is inactive.
            if (!this.enabled) { return; }
            //Check the touch position on tasknotice.
            if (Borders.Contains(go))
            {
                CancelOrDoNothing();
                return;
            }
            if (CurNode == null || Util.IsNullOrEmpty(CurNode.Path))
            {
                return;
            }
            // Building, fight-building and galaxy taps are checked a frame later by coroutines;
            // LandingArea taps are ignored; every other type compares the tapped object's
            // hierarchy path with the node path.
            switch (CurNode.Type)
            {
                case NodeType.Building:
                    StartCoroutine(CoroutineTouchBuilding());
                    break;
                case NodeType.FightBuilding:
                    StartCoroutine(CoroutineTouchFightBuilding());
                    break;
                case NodeType.LandingArea:
                    break;
                case NodeType.Galaxy:
                    StartCoroutine(CoroutineTouchGalaxy());
                    break;
                default:
                    if (Util.GetGOPath(go.transform) == CurNode.Path)
                    {
                        ToNext();
                    }
                    else
                    {
                        CancelOrDoNothing();
                    }
                    break;
            }
        }

        IEnumerator CoroutineTouchBuilding()
        {
            // Building nodes match on the selected building's Type string rather than on a scene
            // path.
            yield return null;//wait 1 frame for BuidingCtrl to change the SelectedBuilding
            if (!CityBuildingCtrl.Instance) { yield break; }
            BuildingBase building = CityBuildingCtrl.Instance.SelectedBuilding;
            if (building && building.Type == CurNode.Path)
            {
                // Tapping the right building while it is being upgraded still counts as a wrong
                // tap.
                if (building.isClientUpgrading)
                {
                    CancelOrDoNothing();
                }
                else
                {
                    ToNext();
                }
            }
            else
            {
                CancelOrDoNothing();
            }
        }

        IEnumerator CoroutineTouchFightBuilding()
        {
            yield return null;//wait 1 frame for BuidingCtrl to change the SelectedBuilding
            // Without a fight controller the coroutine ends without cancelling the guide.
            if (FightCtrl.instance)
            {
                FightBuilding b = FBManager.Instance().CurSelectedBuilding;
                if (b && b.BldType == CurNode.Path)
                {
                    ToNext();
                }
                else
                {
                    CancelOrDoNothing();
                }
            }
            else
            {
                yield break;
            }
        }

        IEnumerator CoroutineTouchGalaxy()
        {
            yield return null;//wait 1 frame for BuidingCtrl to change the SelectedBuilding
            // A missing galaxy scene, or nothing being touched, counts as a wrong tap.
            if (Singleton<SceneGalaxy>.Instance == null || !Singleton<SceneGalaxy>.Instance.TouchingGO) { CancelOrDoNothing(); yield break; }
            if (Util.GetGOPath(Singleton<SceneGalaxy>.Instance.TouchingGO.transform) == CurNode.Path)
            {
                ToNext();
            }
            else
            {
                CancelOrDoNothing();
            }
        }

        private void CancelOrDoNothing()
        {
            // In swallow mode wrong taps are ignored; otherwise they clear the path, and Update
            // then shuts the guide down.
            if (!IsSwallow)
            {
                SetPathList(null);
            }
        }
        #endregion TouchScreen

        public void Update()
        {
            // Priority: follow the current target, then track a coordinate node, then pick the
            // next node, and once the queue is empty schedule the shutdown.
            if (Target)
            {
                SetWidget();
            }
            else if (CurNode != null && CurNode.Type == NodeType.Coor)
            {
                SetTargetPos(CurNode.Coor);
            }
            else if (Singleton<GuideModel>.Instance.GuidePathCount > 0)
            {
                // Runs every frame while Target is null, so a target that does not exist yet keeps
                // being searched for until it appears.
                AssignTarget();
            }
            else
            {
                StartCoroutine(CoroutineDisable());
            }
        }

        /// <summary>
        /// make gameObject.active = isActive
        /// </summary>
        /// <param name="isActive"></param>
        public void SetActive(bool isActive)
        {
            // Puts the finger back under the widget and clears Target and CurNode, so activation
            // always begins from the head of the queue.
            GOGuide.transform.parent = WidgetGuide.transform;
            WidgetGuide.gameObject.SetActive(isActive);
            Target = null;
            this.enabled = isActive;
            IsSwallow = isActive;

            CurNode = null;

            GOGuide.SetActive(false);
        }

        IEnumerator CoroutineDisable()
        {
            yield return null;
            // In swallow mode the guide stays on while steps remain; otherwise it is switched off
            // and the widget moved back to the origin.
            if (!IsSwallow || Singleton<GuideModel>.Instance.GuidePathCount == 0)
            {
                SetActive(false);
                WidgetGuide.transform.localPosition = Vector3.zero;
                GlobalDispatcher.Instance.Dispatch(Sword.TaskModel.Const.Notify.TASK_NOTICE_ENABLE, 15);
            }
        }

        /// <summary>
        /// get target
        /// </summary>
        private void AssignTarget()
        {
            // Peeks without popping; only ToNext consumes a node, so a later call can still
            // resolve the same node.
            CurNode = Singleton<GuideModel>.Instance.GetFirstGuidePath();
            if (CurNode != null && !string.IsNullOrEmpty(CurNode.Path))
            {
                switch (CurNode.Type)
                {
                    case NodeType.Building:
                        AssignBuildingTarget();
                        break;
                    case NodeType.FightBuilding:
                        AssighFightBuildingTarget();
                        break;
                    // Coor nodes have no Target; the widget is a fixed 150 square placed by
                    // projecting the coordinate.
                    case NodeType.Coor:
                        Target = null;
                        WidgetGuide.width = 150;
                        WidgetGuide.height = 150;
                        SetTargetPos(CurNode.Coor);
                        break;
                    case NodeType.Galaxy:
                        if (CurNode.IsNeedChangeParent)
                        {
                            // A reparented galaxy node points at its name label child rather than
                            // at the star object itself.
                            Target = GameObject.Find(CurNode.Path + "/xinxi_name(Clone)/xinxi_name_a");
                        }
                        else
                        {
                            Target = GameObject.Find(CurNode.Path);
                        }
                        break;
                    default:
                        Target = GameObject.Find(CurNode.Path);
                        break;
                }
                // When nothing was found, Target stays null and the next Update tries again.
                if (Target)
                {
                    SetGOGuide();
                    SetWidget();
                }
                switch (CurNode.Type)
                {
                    case NodeType.Galaxy:
                        // The last path segment becomes the default star id, for example
                        // "Root/Star/42" gives "42"; a path with no slash is used whole, because
                        // LastIndexOf returns -1.
                        Singleton<SceneGalaxy>.Instance.DefaultStarId = CurNode.Path.Substring(CurNode.Path.LastIndexOf("/") + 1);
                        break;
                    default:
                        //no need to do anything
                        break;
                }
            }
            else
            {
                Target = null;
            }
        }

        private void AssignBuildingTarget()
        {
            // Target stays null when no city controller exists or when no building is found, so
            // Update keeps retrying.
            CurBuilding = null;
            Target = null;
            if (!CityBuildingCtrl.Instance) { return; }
            // Swallow mode always takes the highest-level building of the type; otherwise the
            // choice depends on the kind of the current task notice.
            if (IsSwallow)
            {
                CurBuilding = CityBuildingCtrl.Instance.GetTopLevelBuildingByType(CurNode.Path);
            }
            else
            {
                switch (Singleton<TaskModel>.Instance.TaskNotice.Type)
                {
                    case TaskModel.TaskType.GrabMineral:
                    case TaskModel.TaskType.GrabGas:
                    case TaskModel.TaskType.GrabDarkMatter:
                        CurBuilding = CityBuildingCtrl.Instance.GetCanCollectBuilding(CurNode.Path);
                        if (!CurBuilding)
                        {
                            TinyTip.ShowTips("暂无可收集资源。");
                        }
                        break;
                    case TaskModel.TaskType.MinBuilding:
                        // For minimum-level tasks, picks a building near the level required by the
                        // current task's config entry.
                        CurBuilding = CityBuildingCtrl.Instance.GetApproachLevelBuilding(CurNode.Path, SingletonConfig<TaskConfig>.Instance.GetLevel(Singleton<TaskModel>.Instance.TaskNotice.ID));
                        break;
                    case TaskModel.TaskType.ProduceMineral:
                    case TaskModel.TaskType.ProduceGas:
                        CurBuilding = CityBuildingCtrl.Instance.GetMinLevelBuildingByType(CurNode.Path);
                        break;
                    default:
                        CurBuilding = CityBuildingCtrl.Instance.GetTopLevelBuildingByType(CurNode.Path);
                        break;
                }
            }

            // Buildings without a 3D HUD are skipped; otherwise the camera eases onto the building
            // and the finger targets its MianFeiBtn when that button is shown, and the HUD when it
            // is not.
            if (CurBuilding && CurBuilding.Hud3D)
            {
                MainCamera.Instance.EaseFocusAt(CurBuilding.transform.position, 0, Vector2.one * 0.5f, 0.5f);
                if (CurBuilding.MianFeiBtn.gameObject.activeSelf)
                {
                    Target = CurBuilding.MianFeiBtn.gameObject;
                }
                else
                {
                    Target = CurBuilding.Hud3D.gameObject;
                }
            }
        }

        private void AssighFightBuildingTarget()
        {
            // Only the first building of the requested type is used.
            List<FightBuilding> listFightBuilding = FBManager.Instance().GetBuildingListByType(CurNode.Path);
            if (listFightBuilding.Count > 0)
            {
                FightBuilding fightBuild = listFightBuilding[0];
                Target = fightBuild.gameObject;
            }
            MainCamera.Instance.EaseFocusAtCenter(Target.transform, 0.5f);
        }
        #endregion method private

        private void ToNext()
        {
            // The next node is assigned at once, so the new target is set up in the same frame as
            // the tap.
            Singleton<GuideModel>.Instance.PopGuidePath();
            AssignTarget();
            GlobalDispatcher.Instance.Dispatch(GuideModel.Const.Notify.GUIDE_TOUCH_SCREEN);
        }

        //pos is a position on the (Super EVP)map
        private Vector3 lastFingerPos;
        /// <summary>
        /// Sets the coordinates.
        /// </summary>
        /// <param name="pos">Position.</param>
        private void SetTargetPos(Vector3 pos)
        {
            // The old widget position is kept so that SetPos can tell whether the widget actually
            // moved.
            lastFingerPos = WidgetGuide.transform.position;
            // Converts the map position to screen space with the main camera, then into the guide
            // camera's world space with z set to 0.
            Vector3 posScreen = MainCamera.Instance.camera.WorldToScreenPoint(pos);
            Vector3 posWorld = GuideCamera.ScreenToWorldPoint(posScreen);
            posWorld.z = 0;
            WidgetGuide.transform.position = posWorld;
            // Re-focuses the camera and shows the finger again only when the projected position
            // changed, so repeated calls each frame for a still coordinate do not restart
            // anything.
            if (lastFingerPos != WidgetGuide.transform.position)
            {
                MainCamera.Instance.EaseFocusAt(pos, 0, Vector2.one * 0.5f, 0.5f);
                GOGuide.SetActive(true);
                GOEffect.SetActive(true);
                GOGuide.transform.parent = WidgetGuide.transform;
                GOGuide.gameObject.layer = WidgetGuide.gameObject.layer;
                GOGuide.transform.localScale = Vector3.one;
                GOGuide.transform.localPosition = Vector3.zero;
            }
            SetSize();
            SetPos();
        }

        private void SetWidget()
        {
            lastFingerPos = WidgetGuide.transform.position;
            CurrentCamera = null;
            // UI nodes use the camera of a UIDragCamera on the target, if there is one;
            // building-menu nodes use the menu camera; all other types use the main camera.
            switch (CurNode.Type)
            {
                case NodeType.UI:
                    UIDragCamera dragCamera = Target.GetComponent<UIDragCamera>();
                    if (dragCamera)
                    {
                        CurrentCamera = dragCamera.draggableCamera ? dragCamera.draggableCamera.camera : null;
                        if (!CurrentCamera)
                        {
                            // Falls back to a camera found under the target's grandparent when the
                            // draggable camera is missing.
                            CurrentCamera = Target.transform.parent.parent.GetComponentInChildren<Camera>();
                        }
                    }
                    break;
                case NodeType.BuildingMenu:
                    CurrentCamera = BuildingMenuCamera;
                    break;
                default:
                    CurrentCamera = MainCamera.Instance.camera;
                    break;
            }
            if (CurrentCamera)
            {
                Vector3 posScreen = CurrentCamera.WorldToScreenPoint(Target.transform.position);
                Vector3 posWorld = GuideCamera.ScreenToWorldPoint(posScreen);
                posWorld.z = 0;
                WidgetGuide.transform.position = posWorld;
            }
            else
            {
                CurrentCamera = GuideCamera;
                WidgetGuide.transform.position = Target.transform.position;
            }

            // In swallow mode the finger's starting point is always worked out with the guide
            // camera.
            if (IsSwallow)
            {
                CurrentCamera = GuideCamera;
            }

            // The node offset is added in local space after the projection, so it shifts the
            // highlight by UI units.
            WidgetGuide.transform.localPosition += CurNode.OffsetPos;
            SetPos();
        }

        private void SetPos()
        {
            // The finger animates only when the widget moved since lastFingerPos was recorded this
            // frame.
            if (WidgetGuide.transform.position != lastFingerPos)
            {                
                FingerAnim();
            }
        }

        public void SetTipTextPos(Vector3 pos)
        {
            TipText.localPosition = pos;
        }

        private void FingerAnim()
        {
            // Outside swallow mode a node animates once, while IsNeedMove is still true; in
            // swallow mode every move animates.
            if (!CurNode.IsNeedMove && !IsSwallow)
            {
                return;
            }
            // Kills the finger's own tweens, including the alpha fade.
            DG.Tweening.DOTween.Kill(GOGuide.transform);
            DG.Tweening.DOTween.Kill(TextureFinger);
            CurNode .IsNeedMove= false;
            InitAnimOriginPos();
            // A finger under the widget tweens in world space onto the widget; a reparented finger
            // tweens to a local offset under its target.
            if (!CurNode.IsNeedChangeParent)
            {
                GOGuide.transform.DOMove(WidgetGuide.transform.position, FINGER_ANIM_TIME);
            }
            else
            {
                GOGuide.transform.DOLocalMove(GetAnimLocalMovePos(), FINGER_ANIM_TIME);
            }

            GOGuide.transform.DOLocalRotate(GetAnimRot(), FINGER_ANIM_TIME);

            SetAnimAlpha();
        }

        private void InitAnimOriginPos()
        {
            // The finger starts from the widget's previous position; for a reparented finger that
            // position is cast from the guide camera's screen space along a ray of CurrentCamera,
            // at the panel's distance from that camera.
            Vector3 pos;
            if (!CurNode.IsNeedChangeParent)
            {
                pos = lastFingerPos;
            }
            else if (CurrentCamera)
            {
                Vector3 posScreen = GuideCamera.WorldToScreenPoint(lastFingerPos);
                pos = CurrentCamera.ScreenPointToRay(posScreen).GetPoint(Vector3.Distance(GOGuide.GetComponentInParent<UIPanel>().transform.position, CurrentCamera.transform.position));
            }
            else
            {
                pos = Vector3.zero;
            }
            GOGuide.transform.position = pos;
        }

        private Vector3 GetAnimRot()
        {
            Vector3 rot;
            NodeType type = CurNode.Type;
            // A shown free button makes a building node rotate like a UI node.
            if (CurBuilding && CurBuilding.MianFeiBtn.gameObject.activeSelf)
            {
                type = NodeType.UI;
            }
            if (CurNode.IsNeedChangeParent)
            {
                switch (type)
                {
                    case NodeType.UI:
                    case NodeType.UI3D:
                    case NodeType.BuildingMenu:
                        // DirectionToAngle only holds the four directions, so any other direction
                        // value throws KeyNotFoundException here.
                        rot = new Vector3(0, 0, DirectionToAngle[CurNode.Direction]);
                        break;
                    case NodeType.Galaxy:
                        rot = new Vector3(0, 0, 0);
                        break;
                    default://for building
                        rot = new Vector3(51.00001f, 35.90785f, -2.207184f);
                        break;
                }
            }
            else
            {
                rot = new Vector3(0, 0, DirectionToAngle[CurNode.Direction]);
            }
            return rot;
        }

        private Vector3 GetAnimLocalMovePos()
        {
            // For example a UI node with offset (10, 20, 0) moves to (10, 20, -300); galaxy nodes
            // always move to (25, 270, 0).
            Vector3 pos = Vector3.zero;
            switch (CurNode.Type)
            {
                case NodeType.UI:
                    pos = UI_OFFSET_POS + CurNode.OffsetPos;
                    break;
                case NodeType.Galaxy:
                    pos = new Vector3(25, 270, 0);
                    break;
                default:
                    pos = CurNode.OffsetPos;
                    break;
            }
            return pos;
        }

        private void SetAnimAlpha()
        {
            TextureFinger.alpha = 1;
            switch (CurNode.Type)
            {
                case NodeType.UI:
                    TextureFinger.alpha = 0;
                    // UI nodes fade the finger in from 0 to 1 over one second; the tween is tagged
                    // with the sprite, so FingerAnim's Kill on the sprite stops it.
                    DOTween.To(() => { return TextureFinger.alpha; }, (x) => TextureFinger.alpha = x, 1.0f, 1.0f).SetTarget(TextureFinger);
                    break;
                default:
                    //No need
                    break;
            }
        }

        private void SetGOGuide()
        {
            // The 10-second timeout is cancelled here and started again below only in non-swallow
            // mode.
            StopHideFinger();
            GOGuide.SetActive(false);
            GOEffect.SetActive(false);

            SetSize();

            GOGuide.transform.parent = WidgetGuide.transform;
            // The finger takes the target's layer, so the camera that draws the target also draws
            // the finger.
            GOGuide.gameObject.layer = Target.layer;
            GOGuide.transform.localScale = Vector3.one;
            if (CurNode.IsNeedChangeParent)
            {
                // Reparenting makes the finger follow the target; galaxy fingers get twice the
                // unit scale and other non-UI types fifteen times their current local scale.
                GOGuide.transform.parent = Target.transform;
                switch (CurNode.Type)
                {
                    case NodeType.UI:
                        //No need to do anything
                        break;
                    case NodeType.Galaxy:
                        GOGuide.transform.localPosition = CurNode.OffsetPos;
                        GOGuide.transform.localScale = Vector3.one * 2f;
                        break;
                    default:
                        GOGuide.transform.localPosition = CurNode.OffsetPos;
                        GOGuide.transform.localScale *= 15f;
                        break;
                }
            }

            if (!IsSwallow)
            {
                HideFinger();
            }
            // The effect appears only in swallow mode, never for LandingArea nodes, and never
            // while a dialog is showing.
            GOEffect.SetActive(!Singleton<DialogMgr>.Instance.IsShowing && IsSwallow && CurNode.Type != NodeType.LandingArea);

            GOGuide.SetActive(!Singleton<DialogMgr>.Instance.IsShowing);
            
            IsBorderVisible=(CurNode.Type != NodeType.LandingArea && IsSwallow);
        }

        public bool IsBorderVisible {
            set{
                // Only alpha changes here, 170/255 when visible and 1/255 when hidden, so borders
                // made active by IsSwallow still catch taps while they are almost invisible.
                foreach (var item in Borders)
                {
                    UIWidget[] widgets = item.GetComponentsInChildren<UIWidget>(true);
                    foreach (var w in widgets)
                    {
                        w.alpha = value ? 170.0f / 255 : 1.0f / 255;
                    }
                }
            } 
        }

        private void SetSize()
        {
            Int2 size;
            // Swallow mode uses the node's own Size; otherwise the per-type table is used, and
            // failing that the target's UIWidget size, then its BoxCollider size, then 150x150.
            if (IsSwallow)
            {
                size = CurNode.Size;
                if(size == null)
                {
                    Debug.LogError(size);
                }
                WidgetGuide.width = size.x;
                WidgetGuide.height = size.y;
            }
            else
            {
                if (dicType2XY.TryGetValue(CurNode.Type, out size))
                {
                    WidgetGuide.width = size.x;
                    WidgetGuide.height = size.y;
                }
                else
                {
                    size = dicType2XY[NodeType.None];
                    UIWidget widget = Target ? Target.GetComponent<UIWidget>() : null;
                    if (widget)
                    {
                        size.x = widget.width;
                        size.y = widget.height;
                    }
                    else if (Target)
                    {
                        BoxCollider collider = Target.GetComponent<BoxCollider>();
                        if (collider)
                        {
                            size.x = (int)collider.size.x;
                            size.y = (int)collider.size.y;
                        }
                    }
                    WidgetGuide.width = size.x;
                    WidgetGuide.height = size.y;
                }
            } 
            // For UI nodes and in swallow mode the finger bobs just outside the highlight edge it
            // points at; for example Up with a height of 100 gives a tween from y 125 to y 135.
            if(CurNode.Type == NodeType.UI || IsSwallow)
            {
                float offset= 0;
                switch (CurNode.Direction)
                {
                    case NodeDirection.Up:
                    case NodeDirection.Down:
                        offset = size.y * 0.5f;
                        break;
                    case NodeDirection.Right:
                    case NodeDirection.Left:
                        offset = size.x * 0.5f;
                        break;
                }
                tweenPosFinger.from = new Vector3(0, offset + FINGER_TWEEN_OFFSET);
                tweenPosFinger.to = new Vector3(0, offset + FINGER_TWEEN_OFFSET + 10);
            }
            else
            {
                tweenPosFinger.from = new Vector3(0, FINGER_TWEEN_OFFSET);
                tweenPosFinger.to = new Vector3(0, FINGER_TWEEN_OFFSET + 10);
            }
        }

        /// <summary>
        /// Called by name through Invoke, so renaming this method breaks the timeout; it hides the
        /// finger and clears the path.
        /// </summary>
        private void InvokeFingerEnd()
        {
            GOGuide.SetActive(false);
            GOEffect.SetActive(false);
            SetPathList(null);
        }

        private void StopHideFinger()
        {
            CancelInvoke("InvokeFingerEnd");
        }

        private void HideFinger()
        {
            // Hides the finger and clears the guide after 10 seconds unless StopHideFinger cancels
            // it first.
            Invoke("InvokeFingerEnd", 10);
        }

        public void SetMaskActive(bool isActive)
        {
            this.GOMask.SetActive(isActive);
        }
    }
}
