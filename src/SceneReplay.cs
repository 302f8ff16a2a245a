/*
 * Replay scene hooks. Init applies the fight camera and then the PvP default camera. CLear only
 * clears Main's scene state.
 */
using UnityEngine;
using Sword;

public class SceneReplay : Singleton<SceneReplay>, IScene
{
    public SceneReplay() { }

    #region IScene

    public void Init()
    {
        MainCamera.Instance.SetFightCamera();

        MainCamera.Instance.SetPvpDefaultCamera();
    }

    public void CLear()
    {
        Main.SceneClear();
    }

    #endregion
}
