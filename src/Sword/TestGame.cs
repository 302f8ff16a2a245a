/*
 * IMGUI debug panel with buttons that open or close the Login view, free unused assets and then
 * force a garbage collection, switch to SceneType.None, and queue three dialog lines. OnGUI runs
 * several times per frame, but GUI.Button returns true only while handling the click event, so
 * each action fires once per click.
 */
using System;
using UnityEngine;

namespace Sword
{
    class TestGame : MonoBehaviour {

        public GameObject Temp;

        public void OnGUI() {
            if(GUI.Button(new Rect(10, 50, 100, 100), "Role")){
                Singleton<ViewMgr>.Instance.Open(Sword.ViewMgr.New.Login);
            }

            if(GUI.Button(new Rect(100, 50, 100, 100), "Del")){
                Singleton<ViewMgr>.Instance.Close(Sword.ViewMgr.New.Login);
            }

            if(GUI.Button(new Rect(300, 50, 100, 100), "Clear")){
                // Unused assets are released first, then GC.Collect runs.
                AssetManager.ClearUnuseResouce();
                GC.Collect();
            }

            if(GUI.Button(new Rect(300, 200, 100, 100), "Go to Null")){
                Singleton<SceneManager>.Instance.GoToScene(SceneType.None);
            }

            // Two buttons share the label "Go to Null"; this one, at y 300, queues three left-side
            // dialog entries in order, each with an empty callback.
            if (GUI.Button(new Rect(300, 300, 100, 100), "Go to Null"))
            {
                Sword.Singleton<Sword.DialogMgr>.Instance.AddText(new DialogEntity(
                        "bbbbbbbbbbbbbbbbbbbbbbb", "aa", DialogSide.Left, "aa", () => { return; }
                    ));
                Sword.Singleton<Sword.DialogMgr>.Instance.AddText(new DialogEntity(
                        "cccccccccccccccccccccc", "aa", DialogSide.Left, "aa", () => { return; }
                    ));
                Sword.Singleton<Sword.DialogMgr>.Instance.AddText(new DialogEntity(
                        "ddddddddddddddddddddddd", "aa", DialogSide.Left, "aa", () => { return; }
                    ));
            }
        }

        void Update()
        {
        }
    }
}
