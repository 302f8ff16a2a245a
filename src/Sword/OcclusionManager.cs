/*
 * Hides or shows registered objects depending on whether they fall in the main camera's view.
 * AddItem registers an object by giving it an OcclusionItem and a ComAutoRelease whose destory
 * field points at Destory, which removes the item. The constructor subscribes UpdateOcclusion to
 * the global CameraMove event, so visibility is recomputed only when that event is dispatched, not
 * every frame. Each item's delegateVisible receives the result.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sword
{
    /// <summary>
    /// 遮蔽管理类
    /// </summary>
    /// 配置到需要 遮蔽的 GameObject 上 ， 并通过 setVisiblHandler 设置改变可见性时如何更改具体表现
    class OcclusionManager : Singleton<OcclusionManager>
    {
        private List<OcclusionItem> list = new List<OcclusionItem>();
        private int timer = -1;

        public OcclusionManager()
        {
            GlobalDispatcher.Instance.AddListener(CameraMove, UpdateOcclusion);
        }

        /// <summary>
        /// This is a static initializer, so the key is set before the constructor subscribes with
        /// it.
        /// </summary>
        public static readonly int CameraMove = "CameraMove".GetHashCode();

        //############

        /// <summary>
        /// 检查一个遮蔽项是否可见
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private bool CheckOcclusion(OcclusionItem item)
        {
            bool ret = true;
            Transform tran = item.transform;
            Camera cam = MainCamera.Instance.camera;
            Vector3 positon = tran.position;
            // Viewport x and y run from 0 to 1 across the screen, and z is the distance in front
            // of the camera, negative behind it.
            Vector3 viewport_center = cam.WorldToViewportPoint(positon);

            // Each of the seven points is a copy of the centre, so the nested tests below come
            // down to testing the centre alone.
            Vector3 viewport_item01 = viewport_center;
            Vector3 viewport_item02 = viewport_center;
            Vector3 viewport_item03 = viewport_center;
            Vector3 viewport_item04 = viewport_center;
            Vector3 viewport_item05 = viewport_center;
            Vector3 viewport_item06 = viewport_center;
            Vector3 viewport_item07 = viewport_center;

            if (viewport_center.x > 1 || viewport_center.x < 0 || viewport_center.y > 1 || viewport_center.y < 0)
            {
                if (viewport_item01.x > 1 || viewport_item01.x < 0 || viewport_item01.y > 1 || viewport_item01.y < 0)
                {
                    if (viewport_item02.x > 1 || viewport_item02.x < 0 || viewport_item02.y > 1 || viewport_item02.y < 0)
                    {
                        if (viewport_item03.x > 1 || viewport_item03.x < 0 || viewport_item03.y > 1 || viewport_item03.y < 0)
                        {
                            if (viewport_item04.x > 1 || viewport_item04.x < 0 || viewport_item04.y > 1 || viewport_item04.y < 0)
                            {
                                if (viewport_item05.x > 1 || viewport_item05.x < 0 || viewport_item05.y > 1 || viewport_item05.y < 0)
                                {
                                    if (viewport_item06.x > 1 || viewport_item06.x < 0 || viewport_item06.y > 1 || viewport_item06.y < 0)
                                    {
                                        if (viewport_item07.x > 1 || viewport_item07.x < 0 || viewport_item07.y > 1 || viewport_item07.y < 0)
                                        {
                                            // For example, a centre at (1.2, 0.5, 10) is off
                                            // screen to the right and returns false here.
                                            ret = false;
                                            return ret;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // A point inside the square but behind the camera, such as (0.5, 0.5, -3), is also
            // hidden, while (0.5, 0.5, 10) is visible.
            if (viewport_center.z < 0 && viewport_item01.z < 0 && viewport_item02.z < 0 && viewport_item03.z < 0 && viewport_item04.z < 0 && viewport_item05.z < 0 && viewport_item06.z < 0 && viewport_item07.z < 0)
            {
                ret = false;
            }
            else
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// AddMissingComponent reuses an existing OcclusionItem, but each call adds another list
        /// entry, so an object registered twice is checked twice. A given v replaces the item's
        /// callback.
        /// </summary>
        public void AddItem(GameObject obj, DelegateVisible v = null)
        {
            OcclusionItem item = obj.AddMissingComponent<OcclusionItem>();
            if (v != null)
            {
                item.delegateVisible = v;
            }

            ComAutoRelease com=obj.AddMissingComponent<ComAutoRelease>();
            com.destory = Destory;
            this.list.Add(item);
        }

        /// <summary>
        /// 从管理器中删除
        /// </summary>
        /// <param name="item"></param>
        public void RemoveItem(OcclusionItem item)
        {
            // List.Remove drops only the first occurrence. When the list empties, the schedule in
            // timer is removed and timer goes back to -1.
            this.list.Remove(item);
            if (list.Count == 0)
            {
                TimeManager.RemoveSchedule(timer);
                timer = -1;
            }
        }

        /// <summary>
        /// 刷新遮蔽状态
        /// </summary>
        private void UpdateOcclusion(int key,object obj)
        {
            int count = this.list.Count;
            for (int i = 0; i < count; i++)
            {
                OcclusionItem item = this.list[i];
                bool visible = CheckOcclusion(item);
                if (item.delegateVisible != null)
                {
                    item.delegateVisible(visible);
                }
            }
        }
        private void Destory(GameObject obj)
        {
            // Removes the first entry for the object's OcclusionItem; unlike RemoveItem, this
            // leaves timer untouched.
            OcclusionItem item = obj.GetComponent<OcclusionItem>();
            list.Remove(item);
        }
    }
}
