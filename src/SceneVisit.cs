/*
 * Visit scene hooks. Init sets the city camera, then calls CLear to drop any earlier VisitCtrl
 * module before registering a new one and showing the loading indicator.
 */
using UnityEngine;
using Sword;

public class SceneVisit : Singleton<SceneVisit>,IScene
{
    private VisitCtrl ctrl;
    public SceneVisit() { }

    #region IScene
    public void Init()
    {
        MainCamera.Instance.SetCityCamera();
        CLear();
        ctrl = (VisitCtrl)ModuleManager.AddModule(typeof(VisitCtrl), "VisitCtrl");
		VisitCtrl.Instance = ctrl;
        StaticShowLoading.Visibel(true);
    }

    public void CLear()
    {
        Main.SceneClear();
        if (ctrl != null)
        {
            ModuleManager.DelModule(ctrl);
            ctrl = null;
        }

        AudioManager.Clear();
    }
    #endregion
}
