/*
 * Places a click-area marker on the ground at areaPos, scaled by radius, and listens for taps
 * while enabled. A tap within radius of the area sends all attacking soldiers toward it through
 * NewbieGuideCtrl and removes the marker. The marker is also destroyed together with this
 * component.
 */
using UnityEngine;
using System.Collections.Generic;


namespace NewbieGuide
{
    public class NGClickArea : NGBase
    {
        public Vector3 areaPos = Vector3.zero;
        public float radius = 1.0f;

        Transform guideAreaTr;

        void Awake()
        {
            if (guideAreaTr == null)
            {
                GameObject go = AssetManager.GetAsset("Widget/ClickArea.prefab", true) as GameObject;
                GameObject clone = AssetManager.Clone(go);
                clone.name = "NewbieGuideArea";
                guideAreaTr = clone.transform;
            }

            // Forces the marker's height to 0.2; areaPos keeps this y, so the tap distance check
            // below also measures to that height.
            areaPos.y = 0.2f;
            guideAreaTr.localPosition = areaPos;
            // Multiplies the prefab's own scale; for example, radius 2 doubles it.
            guideAreaTr.localScale *= radius;
            guideAreaTr.localRotation = Quaternion.Euler(90, 0, 0);
        }

        bool OnTap(object param)
        {
            // 当点击位置离引导区域较远时，不处理
            var paramList = (List<object>)param;
            // The tap payload is a list whose item at index 1 is the screen position; it is turned
            // into a world point on the view before the distance check.
            int count = (int)paramList[0];
            Vector2 tapPos = (Vector2)paramList[1];
            Vector3 pos = MainCamera.Instance.GetEyesightPos(tapPos);
            if (Vector3.Distance(pos, areaPos) > radius)
            {
                return (true);
            }

            // 让所有士兵向tapPos移动
            if (NewbieGuideCtrl.Instance != null)
            {
                NewbieGuideCtrl.Instance.SendMessage("OnCmdMoveAllAttSoldiers", pos);
            }

            // 尝试删除ClickArea
            if (guideAreaTr != null)
            {
                Object.Destroy(guideAreaTr.gameObject);
                guideAreaTr = null;
            }

            return (true);
        }

        void OnEnable()
        {
            // OnDisable passes the same priority, 900, to unregister this tap handler.
            FingerManager.RegisterEvent(FingerManager.GestureType.Tap, 900, OnTap);
        }

        void OnDisable()
        {
            FingerManager.UnregisterEvent(FingerManager.GestureType.Tap, 900);
        }

        void OnDestroy()
        {
            if (guideAreaTr != null)
            {
                Object.Destroy(guideAreaTr.gameObject);
            }
        }
    }



}
