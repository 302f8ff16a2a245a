/*
 * Extension helpers for NGUI views: building panels, swapping a widget for a prefab instance, and
 * filling a UIGrid, UITable or plain parent with one child per data item. They also point a sprite
 * at its atlas and grey out buttons. Clones go through AssetManager.Clone, and existing children
 * are reused before any new one is cloned. The fill helpers keep surplus children as inactive
 * objects rather than destroying them, so a later call with more data reactivates them.
 */
namespace Sword
{
    using System;
    using System.Reflection;
    using UnityEngine;

    /**
     * 此类集成所有底层调用
     * 类人：view的助理
     * patern:Decorator.继承view类后用于装饰的方法
     * */
    public static class ViewTool{
        /// <summary>
        /// Called once per data item with the child to fill and that item.
        /// </summary>
        public delegate void BindData(GameObject go, object data);
        /// <summary>
        /// Receives a child and its index in the data.
        /// </summary>
        public delegate void GridAction(GameObject go, int index);

        private const string ICON_URL_PREFIX = "UI/Icon/";
        /// <summary>
        /// Appended to atlas paths in UpdateAtlas. AssetManager.GetAsset cuts the path at its first
        /// dot, so the suffix never reaches Resources.Load.
        /// </summary>
        private const string ICON_URL_SURFIX = ".prefab";

        /// <summary>
        /// 屏幕中间有盒子碰撞器的Panel
        /// </summary>
        public static GameObject CreatePanel(int depth = 0, bool isWithBoxCollider = true)
        {
            // The panel is created at the scene root with no parent.
            GameObject curObj = new GameObject();
            var panel = curObj.AddComponent<UIPanel>();
            panel.depth = depth;
            if (isWithBoxCollider)
            {
                AddBoxCollider4UIPanel(curObj);
            }
            return curObj;
        }

        /// <summary>
        /// 替代控件
        /// </summary>
        /// <param name="source"> 源控件</param>
        /// <param name="target">目标控件</param>
        public static GameObject ReplaceWidget(GameObject source, GameObject target, bool isDestroySource = true)
        {
            // source must have a parent, or this throws. target goes under that parent and takes
            // source's local scale and position, but not its rotation.
            GameObjectUtil.AddChildToParent(source.transform.parent.gameObject, target.gameObject);
            target.transform.localScale = source.transform.localScale;
            target.transform.localPosition = source.transform.localPosition;

            if (isDestroySource)
            {
                // DestroyImmediate removes source at once, so references to it are dead right
                // after this call.
                UnityEngine.Object.DestroyImmediate(source);
            }

            return target;
        }

        /// <summary> 替代控件通过Prefab</summary>
        /// <param name="source">源控件</param>
        /// <param name="target">目标控件</param>
        public static GameObject ReplaceWidgetWithPrefab(GameObject source, GameObject targetPrefab, bool isDestroySource = true)
        {
            // The clone comes from AssetManager.Clone, so it may carry the ComRef that the manager
            // adds.
            return ReplaceWidget(source, AssetManager.Clone(targetPrefab), isDestroySource);
        }

        /// <summary>
        /// Keeps source by default, unlike the non-generic overload, which destroys it.
        /// AddComponent adds a new T even when the clone already has one.
        /// </summary>
        public static T ReplaceWidgetWithPrefab<T>(GameObject source, GameObject targetPrefab, bool isDestroySource = false) where  T : Component
        {
            return ReplaceWidgetWithPrefab(source, targetPrefab, isDestroySource).AddComponent<T>();
        }

        /// <summary>
        /// 添加一个U
        /// </summary>
        /// <param name="goPanel"></param>
        public static void AddBoxCollider4UIPanel(GameObject goPanel)
        {
            BoxCollider boxCollider = goPanel.AddComponent<BoxCollider>();
            // Sizes the collider to the screen size and centres it on the panel.
            boxCollider.size = (Vector3)Util.ScreenSize;
            boxCollider.center = Vector2.zero;
        }

        /// <summary>
        /// 刷新Grid的IGameObject
        /// </summary>
        /// <param name="grid">网格</param>
        /// <param name="prefab">克隆源</param>
        /// <param name="length">克隆数量</param>
        /// <param name="fillAction">填充数据</param>
        /// <param name="initAction">初始化时的操作</param>
        /// <param name="indexOffset"></param>
        /// <param name="startIndex"></param>
        //自定义方法必须以self为第一参数
        public static void ReloadChild(this UIGrid grid, GameObject prefab, int length, GridAction fillAction, GridAction initAction = null, int indexOffset = 0, int startIndex = 0)
        {
            // Turned off first so that GetChildList also returns children an earlier call hid,
            // which lets them be reused.
            grid.hideInactive = false;
            var itemList = grid.GetChildList();
            // With 5 children, length 3 fills children 0 to 2 and hides 3 and 4. Length 7 fills
            // all 5 and clones two more, named "5" and "6" plus indexOffset. Children below
            // startIndex are neither filled nor hidden.
            for (int i = startIndex; i < length; i++)
            {
                Transform tran;
                if (i < itemList.Count)
                {
                    tran = itemList[i];
                }
                else
                {
                    //没有则复制 
                    tran = AssetManager.Clone(prefab).transform;
                    GameObjectUtil.AddChildToParent(grid.gameObject, tran.gameObject, string.Empty + (i + indexOffset));
                    if (initAction != null)
                    {
                        // initAction runs only for newly cloned children, before fillAction;
                        // reused children get only fillAction.
                        initAction(tran.gameObject, i);
                    }
                }
                tran.gameObject.SetActive(true);
                if (fillAction != null)
                {
                    fillAction(tran.gameObject, i);
                }
            }
            //剩余部分置为不显示
            for (int i = itemList.Count, j = length; j < i; j++)
            {
                itemList[j].gameObject.SetActive(false);
            }
            // Turned back on so that Reposition lays out only the active children.
            grid.hideInactive = true;
            grid.Reposition();
        }

        /// <summary>
        /// Same steps as the UIGrid overload, applied to a UITable, with fillAction optional here
        /// as well.
        /// </summary>
        public static void ReloadChild(this UITable table, GameObject prefab, int length, GridAction fillAction = null, GridAction initAction = null, int indexOffset = 0, int startIndex = 0)
        {
            table.hideInactive = false;
            var itemList = table.GetChildList();
            for (int i = startIndex; i < length; i++)
            {
                Transform tran;
                if (i < itemList.Count)
                {
                    tran = itemList[i];
                }
                else
                {
                    //没有则复制 
                    tran = AssetManager.Clone(prefab).transform;
                    GameObjectUtil.AddChildToParent(table.gameObject, tran.gameObject, string.Empty + (i + indexOffset));
                    if (initAction != null)
                    {
                        initAction(tran.gameObject, i);
                    }
                }
                tran.gameObject.SetActive(true);
                if (fillAction != null)
                {
                    fillAction(tran.gameObject, i);
                }
            }
            //剩余部分置为不显示
            for (int i = itemList.Count, j = length; j < i; j++)
            {
                itemList[j].gameObject.SetActive(false);
            }
            table.hideInactive = true;
            table.Reposition();
        }

        /// <summary>
        /// 绑定数据到child身上,用于解决uigrid.reloadchild的繁琐操作
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="prefab">克隆源,如果所有的childs小于数据大小,则采用克隆源
        /// 如果为null则采用childs[0]作为克隆源..如果childs长度也为0,抛异常
        /// </param>
        /// <param name="data">数据</param>
        /// <param name="callBack">绑定函数</param>
        public static void BindData2Childs(this GameObject parent,GameObject prefab,object[] data,BindData callBack)
        {
            // parent must itself have a parent, because the scroll view is looked up on
            // parent.transform.parent. With no prefab, the first child is the clone source.
            GameObject[] childs = parent.GetChilds();
            if (prefab == null && childs.Length > 0)
            {
                prefab = childs[0];
            }
            //获取滚动视口
            UIScrollView view = parent.transform.parent.GetComponent<UIScrollView>();
            int i=0;
            for (; i < data.Length;i++)
            {
                // Children are reused by position. Two children and four items reuse both and
                // clone two more named "2" and "3", with no offset.
                GameObject curGo = i < childs.Length ? childs[i] : AssetManager.Clone(prefab);
                //创建新的对象
                if (i >= childs.Length)
                {
                    curGo.name = i.ToString();
                    GameObjectUtil.AddChildToParent(parent, curGo);
                }
                curGo.SetActive(true);
                //filldata
                if (callBack != null)
                {
                    callBack(curGo, data[i]);
                }
            }
            //不足的set为false
            for (; i < childs.Length; i++)
            {
                // Leftover children are hidden, not destroyed.
                childs[i].SetActive(false);
            }

            //重新定位
            UITable table = parent.GetComponent<UITable>();
            // Repositions whichever of UITable and UIGrid is on parent, then resets the scroll
            // view's position.
            if (table != null)
            {
                table.Reposition();
            }
            UIGrid grid = parent.GetComponent<UIGrid>();
            if (grid != null)
            {
                grid.Reposition();
            }
            if (view != null)
            {
                view.ResetPosition();
            }
        }

        public static void Set(this UILabel lbl,string text)
        {
            lbl.text = text;
        }

        //为Sprit更新Atlas
        public static void UpdateAtlas(this UISprite sprt)
        {
            // An empty sprite name leaves the atlas unchanged.
            if(Util.IsNullOrEmpty(sprt.spriteName))
            {
                return;
            }

            string atlasName = Singleton<ConfigManager>.Instance.GetAtlasConfig().GetAtlasNameByIcon(sprt.spriteName);

            //check
            if (sprt.atlas != null && sprt.atlas.name == atlasName)
            {
                // Skips loading when the sprite already uses the right atlas.
                return;
            }

            // An atlas named "Common" gives "AtlasNew/Common.prefab", which GetAsset loads from
            // Resources as "AtlasNew/Common".
            string url = "AtlasNew/" + atlasName + ICON_URL_SURFIX;
            var prefab = AssetManager.GetPrefab(url);
            // If nothing loads, the sprite keeps its old atlas.
            if(prefab)
            {
                prefab.Retain();
                sprt.atlas = prefab.GetComponent<UIAtlas>();
                prefab.Release();
            }

        }

        /// <summary>
        /// 为sprite设置Atlas
        /// </summary>
        /// <param name="sprt"></param>
        /// <param name="sprtName"></param>
        public static void SetSprite(this UISprite sprt, string sprtName)
        {
            // The name must be set first, because UpdateAtlas looks up the atlas from it.
            sprt.spriteName = sprtName;
            sprt.UpdateAtlas();
        }

        /// <summary>
        /// 自动分配所有字段
        ///由于Mono的特殊性，无法构建方法
        /// </summary>

        public static void AutoAssignFields(this MonoBehaviour mono)
        {
            Type t=mono.GetType();
            FieldInfo[] fields=t.GetFields();
            foreach (var item in fields)
            {
                
            }
        }

        public static T AutoAssignComponent<T>(this GameObject obj, string name) where T : Component
        {
            if (obj.name == name)
            {
                return obj.GetComponent<T>();
            }
            var children = obj.GetChilds();
            foreach (var item in children)
            {
            }
            return null;
        }

        public static class Color
        {
            public static UnityEngine.Color COLOR_BLACK_ALPHA
            {
                // Black at 70% opacity, built anew on each read.
                get { return new UnityEngine.Color(0, 0, 0, 0.7f); }
            }
        }

        /// <summary>
        /// 设置按钮状态（灰色和非灰色）
        /// </summary>
        /// <param name="goButton">按钮</param>
        /// <param name="isGray">设置成灰</param>
        public static void SetButtonGray(GameObject goButton, bool isGray)
        {
            // The color comes from Util.COLOR.WhiltOrBlack with the inverse of isGray.
            UnityEngine.Color color = Util.COLOR.WhiltOrBlack(!isGray);
            // Passing true includes inactive children, so hidden parts of the button are
            // recoloured too.
            foreach (UISprite sprite in goButton.GetComponentsInChildren<UISprite>(true))
            {
                sprite.color = color;
            }

            foreach (UIButtonColor button in goButton.GetComponentsInChildren<UIButtonColor>(true))
            {
                // pressed and hover get the same color, so the tint does not change on hover or
                // press.
                button.pressed = color;
                button.hover = color;
            }

            foreach (UIButton button in goButton.GetComponentsInChildren<UIButton>(true))
            {
                button.defaultColor = color;
            }
        }

    }
}
