// Does Unity's part for the boot scene: the scene is not a file, so this builds the objects the game
// finds by name in it, with the components it reads from them.
using UnityEngine;

namespace Host
{
    public static class BootScene
    {
        /// <summary>
        /// Each name becomes a child of ALL_UI with its own Camera child, and under that camera a
        /// Stretch/StretchPanel chain whose last object carries a UIPanel.
        /// </summary>
        static readonly string[] UIRoots = { "UIRoot", "TopUIRoot", "NoticeUIRoot", "ErrorUIRoot" };
        /// <summary>
        /// These become children of MainCamera, and each gets only a Camera component.
        /// </summary>
        static readonly string[] SceneCameras = { "BackCamera", "FrontCamera", "BuildMenuCamera" };

        /// <summary>
        /// Each call creates a new set of objects without looking for existing ones, so calling it
        /// twice leaves two objects under each name.
        /// </summary>
        public static void Build()
        {
            GameObject allUI = new GameObject("ALL_UI");
            foreach (string name in UIRoots)
            {
                GameObject root = Child(allUI, name);
                GameObject camera = Child(root, "Camera");
                camera.AddComponent<Camera>();
                camera.AddComponent<UICamera>();
                Child(Child(camera, "Stretch"), "StretchPanel").AddComponent<UIPanel>();
            }
            // 3dUiPanel is made twice, once directly under ALL_UI and once under 3dUiRoot, and
            // neither gets a component.
            Child(allUI, "3dUiPanel");
            Child(Child(allUI, "3dUiRoot"), "3dUiPanel");

            GameObject mainCamera = new GameObject("MainCamera");
            mainCamera.tag = "MainCamera";
            mainCamera.AddComponent<Camera>();
            mainCamera.AddComponent<MainCamera>();
            // The Animator is added to the same object and handed straight to CGCamera, so the
            // animator field of CGCamera points at MainCamera's own Animator.
            mainCamera.AddComponent<Sword.CGCamera>().animator = mainCamera.AddComponent<Animator>();
            foreach (string name in SceneCameras)
            {
                Child(mainCamera, name).AddComponent<Camera>();
            }

            Child(new GameObject("StaticShow"), "MainScene");
            new GameObject("Scene");
            new GameObject("SoldierParent");
            new GameObject("ScriptContainer").AddComponent<Sword.TaskManager>();
        }

        static GameObject Child(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            // Parenting through the transform builds the name hierarchy, such as
            // ALL_UI/UIRoot/Camera, that the objects are found under.
            child.transform.parent = parent.transform;
            return child;
        }
    }
}
