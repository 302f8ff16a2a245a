// Does the device's part: a typed tap, drag, key or text reaches the game as NGUI's camera and FingerGestures would pass it.
using System.Text;
using UnityEngine;

namespace Host
{
    public static class Device
    {
        /// <summary>
        /// A tap on the object at PATH: NGUI's camera hovers it, sends OnPress (down, up), raises its onClick and sends OnClick. An
        /// object outside ALL_UI that is a city building or has no OnClick of its own is in the 3D scene: the tap falls through the
        /// UI (NGUI hovers the main camera and raises its onClick with it) and FingerGestures reports it at the object's screen point.
        /// A UI object whose collider is switched off can't be hit: the tap reaches nothing.
        /// </summary>
        public static bool Click(string path)
        {
            GameObject go = GameObject.Find(path);
            if (go == null || !go.activeInHierarchy)
                return false;
            if (!path.TrimStart('/').StartsWith("ALL_UI/") && (go.GetComponent<BuildingBase>() != null || !HasOnClick(go)))
                return Tap(go);
            Collider collider = go.GetComponent<Collider>();
            if (collider != null && !collider.enabled)
                return false;
            UICamera.hoveredObject = go;
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            if (UICamera.onClick != null)
                UICamera.onClick(go);
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            return true;
        }

        static bool HasOnClick(GameObject go)
        {
            foreach (MonoBehaviour c in go.GetComponents<MonoBehaviour>())
            {
                if (c.GetType().GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) != null)
                    return true;
            }
            return false;
        }

        static bool Tap(GameObject go)
        {
            Camera camera = Camera.main;
            FingerManager fingers = (FingerManager)Object.FindObjectOfType(typeof(FingerManager));
            if (camera == null || fingers == null)
                return false;
            Vector2 point = camera.WorldToScreenPoint(go.transform.position);
            TapGesture tap = new TapGesture { Position = point };
            tap.Fingers.Add(new FingerGestures.Finger { Index = 0, Position = point });
            UICamera.hoveredObject = camera.gameObject;
            fingers.SendMessage("OnTap", tap, SendMessageOptions.DontRequireReceiver);
            if (UICamera.onClick != null)
                UICamera.onClick(camera.gameObject);
            return true;
        }

        /// <summary>
        /// A one-finger drag from the 3D object at PATH by (dx, dz) world units: the touch falls through the UI
        /// (NGUI hovers the main camera) and FingerGestures reports the drag's start, move and end.
        /// </summary>
        public static bool Drag(string path, float dx, float dz)
        {
            GameObject go = GameObject.Find(path);
            Camera camera = Camera.main;
            FingerManager fingers = (FingerManager)Object.FindObjectOfType(typeof(FingerManager));
            if (go == null || !go.activeInHierarchy || camera == null || fingers == null)
                return false;
            Vector2 from = camera.WorldToScreenPoint(go.transform.position);
            Vector2 to = camera.WorldToScreenPoint(go.transform.position + new Vector3(dx, 0f, dz));
            UICamera.hoveredObject = camera.gameObject;
            foreach (ContinuousGesturePhase phase in new[] { ContinuousGesturePhase.Started, ContinuousGesturePhase.Updated, ContinuousGesturePhase.Ended })
            {
                Vector2 point = phase == ContinuousGesturePhase.Started ? from : to;
                DragGesture drag = new DragGesture { Phase = phase, Position = point, DeltaMove = point - from };
                drag.Fingers.Add(new FingerGestures.Finger { Index = 0, Position = point });
                fingers.SendMessage("OnDrag", drag, SendMessageOptions.DontRequireReceiver);
            }
            return true;
        }

        /// <summary>A press of the key named as Unity's KeyCode names it (e.g. Escape, the back key), read in the next frame.</summary>
        public static bool Key(string name)
        {
            KeyCode key;
            if (!System.Enum.TryParse(name, out key))
                return false;
            Input.SetKey(key, true);
            return true;
        }

        public static bool Type(string path, string text)
        {
            GameObject go = GameObject.Find(path);
            UIInput input = go == null ? null : go.GetComponent<UIInput>();
            if (input == null)
                return false;
            input.value = text;
            return true;
        }

        /// <summary>The active objects under ALL_UI, one a line, indented by depth, with each UILabel's text.</summary>
        public static string Screen()
        {
            StringBuilder text = new StringBuilder();
            GameObject allUI = GameObject.Find("ALL_UI");
            if (allUI != null)
                Append(text, allUI.transform, 0);
            return text.ToString();
        }

        static void Append(StringBuilder text, Transform tr, int depth)
        {
            if (!tr.gameObject.activeSelf)
                return;
            text.Append(' ', depth * 2).Append(tr.name);
            UILabel label = tr.GetComponent<UILabel>();
            if (label != null)
                text.Append(" \"").Append(label.text).Append('"');
            text.Append('\n');
            foreach (Transform child in tr)
                Append(text, child, depth + 1);
        }
    }
}
