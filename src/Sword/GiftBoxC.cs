/*
 * Runs the opening sequence of one gift box. A click swaps the closed model for the open one.
 * After 1 second, two resource effects fly from the box toward the matching resource icon in the
 * UI, and after 2 seconds the box id is sent to the server. The effects live under the UI camera,
 * so the box's world position is first projected to the screen and then into UI space. When an
 * effect finishes its flight it is destroyed and the box resets and hides itself; isplaying blocks
 * repeat clicks until then.
 */
using Sword;
using UnityEngine;
using System.Collections.Generic;


namespace Sword
{
    public class GiftBoxC : MonoBehaviour
    {
        private string boxId;
        GameObject nomal;
        GameObject open;
        /// <summary>
        /// Set by Click and cleared when a flying effect finishes; while set, clicks are ignored.
        /// </summary>
        bool isplaying;

        public string BoxId
        {
            get { return boxId; }
            set { boxId = value; }
        }

        public void Click()
        {
            if (isplaying)
                return;
            isplaying = true;
            nomal.SetActive(false);
            open.SetActive(true);
            Invoke("play", 1.0f);

            // Fires before the effects land, since their flight ends 1 + 0.7 + 1 = 2.7 seconds
            // after the click.
            Invoke("reqGift", 2f);
        }

        void play()
        {
            var temp = MainCamera.Instance.GetScreenPos(transform.position);
            var cameragui = GameObject.Find("ALL_UI/UIRoot/Camera").GetComponent<Camera>();
            var world = cameragui.ScreenToWorldPoint(temp);

            // Two effects start at the same point and fan out to the left and to the right.
            playTween(getEffectPrefab(), world, new Vector2(-60, 40));
            playTween(getEffectPrefab(), world, new Vector2(10, 40));

        }
        void playTween(GameObject go, Vector2 v0, Vector3 to, float duration = 0.7f)
        {
            if (go == null)
                return;
            // The destination is read once, before either tween stage runs.
            Vector3 end = toPositon();
            go.transform.localScale = Vector3.one;
            go.transform.position = v0;
            // The first stage moves the effect by the offset in 0.7 seconds. When it finishes, a
            // 1-second move to the icon starts while the effect shrinks to 0.4 scale.
            TweenPosition.Begin(go, 0.7f, go.transform.localPosition + to).onFinished = new List<EventDelegate>() {
                new EventDelegate(()=>{
                    TweenPosition tp1= TweenPosition.Begin(go, 1f,end);
                    tp1.onFinished=new List<EventDelegate>() {new EventDelegate(()=> { Destroy (UITweener.current.gameObject); finished(); isplaying = false; }) };
                    TweenScale.Begin(go, 1f, new Vector3( 0.4f,0.4f,0.4f));
                })
            };
        }
        void tweenfinish()
        {
            Destroy(UITweener.current.gameObject);
            finished();
        }
        GameObject getEffectPrefab()
        {
            var parent = effecParent();
            if (parent == null)
                return null;
            string[] paths = { "jingti_effect", "qikuang_effect", "anwuzhi_effect", "junfei_effect", "jingyan_effect" };
            // resourceId picks the effect: values 1 to 5 index paths, so 3 picks the third entry;
            // 0 or any larger value falls back to the generic effect.
            var id = Util.ToInt(ConfigMgr.GetValue("galaxy_gift_box", boxId, "resourceId"));
            var asset = AssetManager.GetAsset("Effect/UI/" + (id >= 1 && id <= paths.Length ? paths[id - 1] : "daoju_effect"), true);
            GameObject local_prefab = AssetManager.Clone(asset);
            local_prefab.transform.parent = parent.transform;
            local_prefab.transform.localScale = Vector3.one;
            return local_prefab;
        }
        GameObject effecParent()
        {
            var go = GameObject.Find("ALL_UI/UIRoot/Camera");
            return go;
        }
        Vector3 toPositon()
        {
            //1-5 矿物 氘 暗物质 银币 经验
            var id = Util.ToInt(ConfigMgr.GetValue("galaxy_gift_box", boxId, "resourceId"));
            var cameragui = GameObject.Find("ALL_UI/UIRoot/Camera").GetComponent<Camera>();
            var world = cameragui.transform.InverseTransformPoint(Vector3.one);
            var comp1 = cameragui.GetComponentInChildren<RoleResC>();
            // With no resource bar present, the effects head to a fixed UI position.
            if (comp1 == null)
                return new Vector2(-438, 243);
            switch (id)
            {
                case 1:
                    return cameragui.transform.InverseTransformPoint(comp1.transform.Find("Mineral/Icon").position);
                case 2:
                    return cameragui.transform.InverseTransformPoint(comp1.transform.Find("Gas/Icon").position);
                case 3:
                    return cameragui.transform.InverseTransformPoint(comp1.transform.Find("Dark/Icon").position);
                // Any id other than 1 to 3 flies to the gold icon on the role info bar.
                default:
                    var comp2 = cameragui.GetComponentInChildren<RoleInfoC>();
                    return cameragui.transform.InverseTransformPoint(comp2.transform.Find("Gold/Icon").position);
            }
        }

        void Awake()
        {
            nomal = GameObjectUtil.GetChild(gameObject, "wp001a");
            open = GameObjectUtil.GetChild(gameObject, "wp001b");
            nomal.SetActive(true);
            open.SetActive(false);
        }

        void finished()
        {
            // OnDestroy clears nomal, so tween callbacks that finish after the box is destroyed
            // skip the reset.
            if (nomal != null)
            {
                nomal.SetActive(true);
                open.SetActive(false);
                gameObject.SetActive(false);
            }
        }

        void OnDestroy()
        {
            nomal = null;
        }

        void reqGift()
        {
            GalaxyController.ReqGiftBox(boxId);
        }
    }
}
