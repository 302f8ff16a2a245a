/*
 * Keeps an on-screen compass pointing from the current view back to the world origin, and lets the
 * player move the camera to typed coordinates. Awake caches the screen centre and the UI pieces
 * and wires the buttons. OnEnable runs UpdatePos once, then again on every camera-move event until
 * OnDisable. UpdatePos hides the compass while the origin is on screen. Otherwise it shows the
 * coordinates of the point under the screen centre and its distance to the origin, turns the arrow
 * toward the origin and slides it along a fixed outline. WorldPos2TextPos and TextPos2WorldPos are
 * exact inverses linking world X/Z to the displayed coordinates.
 */
using Sword;
using UnityEngine;
using System;

namespace Sword
{
    public class GalaxyCompassC : MonoBehaviour
    {
        Vector2 mainStarSreenPos;
        Transform trans;
        /// <summary>
        /// World origin, used as the home point, the distance reference and the compass target.
        /// </summary>
        Vector3 v0 = Vector3.zero;
        /// <summary>
        /// Screen centre in pixels, set once in Awake; for example, a 1920x1080 screen gives (960,
        /// 540).
        /// </summary>
        Vector2 screenPos;
        UILabel posLabel;
        UILabel distanceLabel;
        UIInput posx;
        UIInput posy;
        GameObject SettingGo;
        GameObject PosGo;
        /// <summary>
        /// Offset and scale of the displayed coordinate system, used by the two conversion methods
        /// at the end.
        /// </summary>
        private static Vector2 Pos0 = new Vector2(-1250, -1300);
        private static float PosScale = 0.1f;
        public static float DistanceScale = 1;

        /// <summary>
        /// Closed outline, with the first vertex repeated last, in the local space of the arrow
        /// button's parent; each consecutive pair of vertices forms one edge the button can sit on.
        /// </summary>
        Vector2[] points = new Vector2[]
        {
            new Vector2 (533, 260),
            new Vector2 (-73, 260),
            new Vector2 (-271, 89),
            new Vector2 (-548, 89),
            new Vector2 (-548, -223),
            new Vector2 (130, -223),
            new Vector2 (130, -310),
            new Vector2 (381, -310),
            new Vector2 (381, -106),
            new Vector2 (537, -106),
            new Vector2 (533, 260),
        };

        /// <summary>
        /// Inclusive bounds that goToPos accepts for typed coordinates.
        /// </summary>
        public static int MaxX = 232;
        public static int MinX = 2;

        public static int MaxY = 247;
        public static int MinY = 7;

        void Awake()
        {
            Vector2 size = new Vector2(Screen.width, Screen.height);
            screenPos = Vector2.Scale(size, new Vector2(0.5f, 0.5f));
            mainStarSreenPos = MainCamera.Instance.GetScreenPos(v0);
            trans = GameObjectUtil.GetChild(gameObject, "GalaxyCompassBtn").transform;
            distanceLabel = GameObjectUtil.GetChild<UILabel>(gameObject, "GalaxyCompassBtn/Label");
            posLabel = GameObjectUtil.GetChild<UILabel>(gameObject, "Pos/Poslabel");

            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(gameObject, "GalaxyCompassBtn").onClick, goToHome);
            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(gameObject, "Pos").onClick, openSetting);
            SettingGo = GameObjectUtil.GetChild(gameObject, "Setting");
            PosGo = GameObjectUtil.GetChild(gameObject, "Pos");
            posx = GameObjectUtil.GetChild<UIInput>(SettingGo, "Pox");
            posy = GameObjectUtil.GetChild<UIInput>(SettingGo, "Poy");
            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(SettingGo, "Btn").onClick, goToPos);
            EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(SettingGo, "bg").onClick, closeSetting);
            SettingGo.SetActive(false);
        }

        void UpdatePos()
        {
            Vector2 screemPos = MainCamera.Instance.GetScreenPos(v0);
            // The bounds are strict, so an origin exactly on a screen edge counts as off screen
            // and the compass stays visible.
            if (screemPos.x > 0 && screemPos.x < Screen.width && screemPos.y > 0 && screemPos.y < Screen.height)
            {
                trans.gameObject.SetActive(false);
                PosGo.SetActive(false);
                return;
            }
            trans.gameObject.SetActive(true);
            PosGo.SetActive(true);
            // The point under the screen centre; its coordinates and its distance to the origin
            // are what the labels show.
            Vector3 eyesightPos = MainCamera.Instance.GetEyesightPos(screenPos);
            Vector2 txtPos = WorldPos2TextPos(eyesightPos);
            posLabel.text = string.Format("X:{0},Y:{1}", Mathf.RoundToInt(txtPos.x), Mathf.RoundToInt(txtPos.y));

            int distance = Mathf.RoundToInt(Vector3.Distance(eyesightPos, v0) * DistanceScale);
            // Integer division drops the remainder: 2500 shows as 2 with the thousand-light-year
            // suffix, while 999 shows as 999 light-years.
            distanceLabel.text = distance < 1000 ? distance + "光年" : (distance / 1000) + "千光年";

            mainStarSreenPos = MainCamera.Instance.GetScreenPos(v0 / 1000);
            Vector2 temp = (MainCamera.Instance.GetScreenPos(eyesightPos / 1000));
            // Screen-space vector from the centre point toward the origin; it drives both the
            // rotation and the edge placement.
            temp = mainStarSreenPos - temp;

            float angle = Mathf.Atan2(temp.y, temp.x) * 180 / 3.1415926f;
            trans.eulerAngles = new Vector3(0, 0, angle);
            // When the arrow points into the left half, the label is scaled by -1 on every axis.
            // That turns it a further 180 degrees, so its text stays upright.
            if (angle >= -90 && angle <= 90)
            {
                distanceLabel.transform.localScale = Vector3.one;
            }
            else
            {
                distanceLabel.transform.localScale = -Vector3.one;
            }
            // Scales the vector so its larger component has magnitude 1; for example, (-40, 10)
            // becomes (-1, 0.25). Only its direction matters below.
            temp = temp / Math.Max(Math.Abs(temp.x), Math.Abs(temp.y));

            // Finds the edge whose end vertices enclose the direction: the angles vertex→direction
            // and direction→next vertex must add up to the edge's own angle, within 1 degree. The
            // button goes where the ray y = k2·x meets the edge line y = k1·x + b. For direction
            // (1, 0) and edge (537, -106)→(533, 260): k1 = -91.5, b = 49029.5, k2 = 0, so x ≈
            // 535.8 and y = 0. If no edge passes, the button keeps its previous position.
            for (int i = 0; i < points.Length - 1; i++)
            {
                if (Mathf.Abs((Vector2.Angle(points[i], temp) + Vector2.Angle(temp, points[i + 1])) - Vector2.Angle(points[i], points[i + 1])) < 1)
                {
                    // A vertical edge has no finite slope, so x is fixed to the edge and y follows
                    // the ray's slope.
                    if (points[i].x == points[i + 1].x)
                    {
                        float k = temp.y / temp.x;
                        trans.localPosition = new Vector2(points[i].x, points[i].x * k);
                        return;
                    }
                    float k1 = (points[i + 1].y - points[i].y) / (points[i + 1].x - points[i].x);
                    float b = points[i + 1].y - k1 * points[i + 1].x;
                    // A vertical ray meets the edge line at x = 0, where y equals the intercept.
                    if (temp.x == 0)
                    {
                        trans.localPosition = new Vector2(0, b);
                        return;
                    }
                    float k2 = temp.y / temp.x;
                    float x = b / (k2 - k1);
                    float y = k2 * x;
                    trans.localPosition = new Vector2(x, y);
                    break;
                }
            }
        }

        void goToHome()
        {
            MainCamera.Instance.EaseFocusAt(v0, 1f, new Vector2(0.5f, 0.5f), 1f);
        }

        void openSetting()
        {
            SettingGo.SetActive(true);
        }
        void closeSetting()
        {
            SettingGo.SetActive(false);
        }
        void goToPos()
        {
            SettingGo.SetActive(false);
            // Rejects empty fields and fields longer than 8 characters before parsing; the
            // settings panel is already closed in every case.
            if (string.IsNullOrEmpty(posx.value) || string.IsNullOrEmpty(posy.value) || posx.value.Length > 8 || posy.value.Length > 8)
            {
                TinyTip.ShowTips("输入错误");
            }
            else
            {
                int x = Util.ToInt(posx.value);
                int y = Util.ToInt(posy.value);
                // Example: (125, 130) passes the check and converts to world (0, 0, 0), the
                // origin.
                if (x < MinX || x > MaxX || y < MinY || y > MaxY)
                {
                    TinyTip.ShowTips("您输入的坐标太过遥远，我们目前还探测不到！");
                }
                else
                {
                    Vector3 pos = TextPos2WorldPos(new Vector2(x, y));
                    MainCamera.Instance.EaseFocusAt(pos, 1, new Vector2(0.5f, 0.5f), 1f);
                }
            }
        }

        void OnEnable()
        {
            UpdatePos();
            // Paired with the removal in OnDisable, so the listener only runs while the compass is
            // active.
            GlobalDispatcher.Instance.AddListener(OcclusionManager.CameraMove, onMameraMove, NotifyEntry.EntryPriority.NORMAL);
        }

        void OnDisable()
        {
            GlobalDispatcher.Instance.RemoveListener(OcclusionManager.CameraMove, onMameraMove);
        }

        void onMameraMove(int n, object data)
        {
            UpdatePos();
        }

        public static Vector2 WorldPos2TextPos(Vector3 pos)
        {
            // Uses world X and Z and drops the height: world (0, y, 0) maps to ((0 + 1250)·0.1, (0
            // + 1300)·0.1) = (125, 130).
            return (new Vector2(pos.x, pos.z) - Pos0) * PosScale;
        }

        public static Vector3 TextPos2WorldPos(Vector2 pos)
        {
            // Reverses WorldPos2TextPos and places the result at height 0.
            Vector2 temp = pos / PosScale + Pos0;
            return new Vector3(temp.x, 0, temp.y);
        }
    }
}
