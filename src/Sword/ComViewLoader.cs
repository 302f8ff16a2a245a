/*
 * Indexes named NGUI widgets under this GameObject by name prefix, so view code can reach them by
 * an enum member or a string. Callers first register names with AddNames, either one string or
 * every member name of an enum type. Each name is filed under the first eUIWidgetName whose text
 * it starts with, such as "lbl_". LoadWidget then searches all children, inactive ones included,
 * for each prefix's component type and keeps those whose GameObject name was registered; for grid_
 * names the UIGrid is swapped for a MyUIWrapContent. Names added after LoadWidget are not found
 * until it runs again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sword{
    //0.将widget名 加进 ComViewLoader.eUIWidgetName 枚举中
    public class ComViewLoader : MonoBehaviour {
        /// <summary>
        /// For each prefix, maps a GameObject name to the component found for it. A later child
        /// with the same name overwrites the earlier one.
        /// </summary>
        private Dictionary<eUIWidgetName, Dictionary<string, MonoBehaviour>> _dicWidgets = new Dictionary<eUIWidgetName, Dictionary<string, MonoBehaviour>>();

        /// <summary>
        /// Each member's text is the prefix AddNames matches. The first match in declaration order
        /// wins, so a new prefix that starts with an existing one would be shadowed by it.
        /// </summary>
        public enum eUIWidgetName {
            btn_,
            lbl_,
            widget_,
            slider_,
            grid_,   //设置NGUI组件
            spr_,   //NGUI 精灵组件
            tab_,   //tab标签名
            tex_    //tex 贴图
            
        }

        /// <summary>
        /// Names registered per prefix. LoadWidgets and LoadGrid keep only components whose
        /// GameObject name is listed here.
        /// </summary>
        private Dictionary<eUIWidgetName, List<string>> _dicNameList = new Dictionary<eUIWidgetName, List<string>>();

        private Dictionary<string, MonoBehaviour>  _newScrollView = new Dictionary<string, MonoBehaviour>(); 

        public ComViewLoader() {   
            // Fills both dictionaries before any AddNames or lookup can index them.
            Init();
        }
        //1. 将血需要带的脚本加到枚举中
        public void LoadWidget()
        {
            // Each prefix is paired with one component type: btn_ UIButton, lbl_ UILabel, slider_
            // UISlider, spr_ UISprite, widget_ UIWidget, tab_ UIToggle and tex_ UITexture; grid_
            // has its own loader.
            foreach (eUIWidgetName i in Enum.GetValues(typeof(eUIWidgetName))){
                switch (i) {
                    case eUIWidgetName.btn_:
                        LoadWidgets<UIButton>(eUIWidgetName.btn_);
                        break;
                    case eUIWidgetName.grid_:
                        LoadGrid();
                        break;
                    case eUIWidgetName.lbl_:
                        LoadWidgets<UILabel>(eUIWidgetName.lbl_);
                        break;
                    case eUIWidgetName.slider_:
                        LoadWidgets<UISlider>(eUIWidgetName.slider_);
                        break;
                    case eUIWidgetName.spr_:
                        LoadWidgets<UISprite>(eUIWidgetName.spr_);
                        break;
                    case eUIWidgetName.widget_:
                        LoadWidgets<UIWidget>(eUIWidgetName.widget_);
                        break;
                    case eUIWidgetName.tab_:
                        LoadWidgets<UIToggle>(eUIWidgetName.tab_);
                        break;
                    case eUIWidgetName.tex_:
                        LoadWidgets<UITexture>(eUIWidgetName.tex_);
                        break;
                }
                
            }
        }

        /// <summary>
        /// Gives every prefix an empty list and dictionary, so indexing by any enum member never
        /// misses a key.
        /// </summary>
        private void Init() {
            //eUIWidgetName类型
            foreach (eUIWidgetName i in Enum.GetValues(typeof(eUIWidgetName))){
                //名称列表        
                _dicNameList[i] = new List<string>();
                //窗口字典
                _dicWidgets[i] = new Dictionary<string, MonoBehaviour>();
            }
        }

        private Dictionary<string, MonoBehaviour> GetWidgetDictionary(eUIWidgetName eName) {
            return _dicWidgets[eName];
        }

        //对名称列表lbl_开头进行匹配 找出对应的控件 将其加入到_dicWidgets[eUIWidgetName.lbl_]字典中
        private void LoadWidgets<T>(eUIWidgetName eName) where T : MonoBehaviour {
            //绑定的脚本
            T[] childComponents = gameObject.GetComponentsInChildren<T>(true);
            
            //绑定脚本之后放到集合中
            if (childComponents != null)
            {
                Dictionary<string, MonoBehaviour> dicWidgets = GetWidgetDictionary(eName);
                // Each match is checked with a linear List.Contains over the registered names for
                // this prefix.
                for (int i = 0, imax = childComponents.Length; i < imax; i++) {
                    string name = childComponents[i].name;

                    if (_dicNameList[eName].Contains(name)) {
                        dicWidgets[name] = childComponents[i];
                    }
                }
            }
            
        }

        //使用分段加载时加UIGrid,因为默认UIGrid没有MyUIWrapContent特性
        private void LoadGrid()
        {
            eUIWidgetName eName = eUIWidgetName.grid_;
            // Passing true includes inactive children, so hidden grids are found too.
            UIGrid[] widgets = this.gameObject.GetComponentsInChildren<UIGrid>(true);
            if (widgets != null)
            {
                Dictionary<string, MonoBehaviour> dicWidgets = GetWidgetDictionary(eName);
                for (int i = 0, imax = widgets.Length; i < imax; i++)
                {
                    string name = widgets[i].name;

                    if (_dicNameList[eName].Contains(name))
                    {
                        // UIGrid is removed and MyUIWrapContent added on the same object, and the
                        // new component is what gets stored, so GetGrid can cast it.
                        GameObjectUtil.RemoveComponent<UIGrid>(widgets[i].gameObject);
                        MyUIWrapContent myUIWrapContent = NGUITools.AddMissingComponent<MyUIWrapContent>(widgets[i].gameObject);
                        dicWidgets[name] = myUIWrapContent;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null after logging when the name was never registered or loaded. Most callers
        /// below use the result directly, so such a name ends in an exception there.
        /// </summary>
        private MonoBehaviour GetWidget(eUIWidgetName eName, string name)
        {
            if (_dicWidgets[eName].ContainsKey(name))
            {
                return _dicWidgets[eName][name];
            }
            Debug.Log("widget " + eName + " name " + name + " not find !");
            return null;
        }

        public void AddNames(string name) {
            foreach (eUIWidgetName i in Enum.GetValues(typeof(eUIWidgetName))){

                // Example: "lbl_title" starts with "lbl_" and joins that list only. A name
                // matching no prefix is silently dropped, and adding a name twice stores it twice.
                if (name.StartsWith(i.ToString()))
                {
                    _dicNameList[i].Add(name);
                    return;
                }
            }
        }

        public void AddNames(Type type) {
            // Every member name of the enum is registered, so an enum of btn_close and lbl_title
            // files one name under btn_ and the other under lbl_.
            foreach (var i in Enum.GetValues(type))
            {
                AddNames(i.ToString());
            }
        }

        //绑定控件名称
        public void AddNames<T>(){
            AddNames(typeof(T));
        }

        //去字典中遍历查找是否有这个键
        public GameObject GetGameObject(object name) {

            // Searches the prefixes in enum order and returns the first hit. It returns null when
            // no prefix holds the name, which SetGOActive and GetComp then dereference. The name
            // is taken as object so enum members can be passed directly and turned into text with
            // ToString.
            foreach (eUIWidgetName i in Enum.GetValues(typeof(eUIWidgetName))) {
                if (_dicWidgets[i].ContainsKey(name.ToString())) {
                    return _dicWidgets[i][name.ToString()].gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// 通过名称设置物体是否激活
        /// </summary>
        /// <param name="name"> 物体名 </param>
        /// <param name="isActive"> 是否激活 </param>
        public void SetGOActive(object name, bool isActive){

            GameObject go = GetGameObject(name);
            go.SetActive(isActive);
        }

        /// <summary>
        /// 通过名称获取物体指定Component
        /// </summary>
        /// <typeparam name="T">Component类型 </typeparam>
        /// <param name="name"> 物体名 </param>
        /// <returns> </returns>
        public T GetComp<T>(object name) where T : Component {

            GameObject go = GetGameObject(name);
            return go.GetComponent<T>();
        }

        public void SetSilder(object name, float value) {
            MonoBehaviour mo = GetWidget(eUIWidgetName.slider_, name.ToString());
            UISlider slider = (UISlider)mo;
            slider.value = value;
        }

        public void SetLabelText(object name, string content) {
            // Only names under lbl_ are searched; the cast requires the stored component to be a
            // UILabel.
            MonoBehaviour mo = GetWidget(eUIWidgetName.lbl_, name.ToString());
            UILabel uiLabel = (UILabel)mo;
            uiLabel.text = content;
        }

        //给有click的按钮绑定回调事件
        public void RegisterButtonEvent(object name, EventDelegate.Callback callback) {
            MonoBehaviour mo = GetWidget(eUIWidgetName.btn_, name.ToString());
            UIButton button = (UIButton)mo;
            EventDelegate.Add(button.onClick, callback);
        }

        
        //给有onChang的tab绑定回调事件 譬如修改装备栏 ,对应TAB_EQUIP_TYPE枚举 TAB_EQUIP_TYPE.STREN + "_" + i.ToString()
        public void BindToggleEvent(object name, EventDelegate.Callback callback) {
            MonoBehaviour moBo = GetWidget(eUIWidgetName.tab_, name.ToString());
            UIToggle toggle = (UIToggle)moBo;
            EventDelegate.Add(toggle.onChange, callback);
        }

        //绑定toggle事件
        public void BindToggleEvents<T>(EventDelegate.Callback callback) {

            foreach (var item in Enum.GetValues(typeof(T)))
            {
                // Each enum member is looked up under every prefix, and its GameObject must carry
                // a UIToggle.
                EventDelegate.Add(GetGameObject(item).GetComponent<UIToggle>().onChange,callback);
            }

        }

        /// <summary>
        /// 隐藏显示 控件
        /// </summary>
        public void SetVisible(object name, bool enable)
        {
            // AddNames files each name under one prefix only, so this toggles at most one object
            // and does nothing for an unknown name.
            foreach (ComViewLoader.eUIWidgetName i in Enum.GetValues(typeof(ComViewLoader.eUIWidgetName)))
            {
                if (_dicWidgets[i].ContainsKey(name.ToString()))
                {
                    MonoBehaviour mo = GetWidget(i, name.ToString());
                    mo.gameObject.SetActive(enable);
                }
            }
        }

        public void SetSpriteIcon(object name, int iconId)
        {
            MonoBehaviour mo = GetWidget(eUIWidgetName.spr_, name.ToString());
            UISprite sprBg = (UISprite)mo;
            
        }

        public void SetSpriteIcon(object name, string icon)
        {
            MonoBehaviour mo = GetWidget(eUIWidgetName.spr_, name.ToString());
            UISprite sprBg = (UISprite)mo;
            ViewTool.SetSprite(sprBg, icon);
        }

        public void SetButtonIcon(object name, int iconId) {
            GameObject tab = GetWidget(eUIWidgetName.btn_, name.ToString()).gameObject;
            UISprite pBg = tab.GetComponent<UISprite>();

        }

        public void SetButtonIcon(object name, string icon)
        {
            // The UISprite is taken from the button's own GameObject, not from its children.
            GameObject tab = GetWidget(eUIWidgetName.btn_, name.ToString()).gameObject;
            UISprite pBg = tab.GetComponent<UISprite>();
            pBg.spriteName = icon;
        }

        /// <summary>
        /// 设置子属性的Toggle
        /// </summary>
        /// <typeparam name="T">枚举类型</typeparam>
        /// <param name="name">当前属性名</param>
        public void SetToggle<T>(object name)
        {
            // mo is the toggle for name. Every toggle named by T's members is switched on only if
            // it is that same component.
            MonoBehaviour mo = GetWidget(eUIWidgetName.tab_, name.ToString());
            UIToggle toggle = null;
            foreach (string str in System.Enum.GetNames(typeof(T)))
            {
                // Names come from Enum.GetNames, so T's member names must match the registered
                // tab_ names exactly.
                toggle = GetWidget(eUIWidgetName.tab_, str) as UIToggle;
                // optionCanBeNone is raised only while value is set, so a grouped toggle may be
                // turned off, then restored.
                toggle.optionCanBeNone = true; //收缩的时候包含优化toggle.Value = false;和toggled变化
                toggle.value = toggle == mo;
                toggle.optionCanBeNone = false;
            }
        }

        /// <summary>
        /// 给widget添加组件,如果有了就不添加
        /// </summary>
        /// <typeparam name="T">组件类型</typeparam>
        /// <param name="name">UIWidget名</param>
        public T AddMissingComponent<T>(object name) where T : Component
        {
            // Only names registered under widget_ are searched.
            GameObject _go = GetWidget(eUIWidgetName.widget_, name.ToString()).gameObject;
            return NGUITools.AddMissingComponent<T>(_go);
        }

        public MyUIWrapContent GetGrid(object name)
        {
            MonoBehaviour mb = GetWidget(eUIWidgetName.grid_, name.ToString());
            // The cast holds only for grid_ entries, which LoadGrid stores as MyUIWrapContent.
            MyUIWrapContent _myUIWrapContent = (MyUIWrapContent)mb;
            return _myUIWrapContent;
        }

        /// <summary>
        /// 设置网格 UIwarpbase 只能使用UIWrapContent
        /// 需要在widget的根节点上绑定MyUIWrapContent组件，就是NGUI自带的组件添加UIWrapContent替换为MyUIWrapContent
        /// </summary>
        /// <param name="name">表格名称</param>
        /// <param name="prefab">网格单元预制体</param>
        /// <param name="width">网格最大宽度</param>
        /// <param name="height">网格最大高度</param>
        /// <param name="line">一行几个</param>
        /// <param name="fillAct">设置数据</param>
        /// <param name="initAct">初始化</param>
        public void SetGrid(object name, GameObject prefab, int width, int height, int line = 1,  MyUIWrapContent.OnInitItem fillAct = null, MyUIWrapContent.OnCreateItem initAct = null)
        {
             GetGrid(name).Set(prefab, width, height, line, fillAct, initAct);
        }

        //仅设置数量，适用于固定item内容
        public void SetGridCount(object name, int count )
        {
            GetGrid(name).SetCellCount(count,true);
            GetGrid(name).UpdateData();

        }

    }
}
