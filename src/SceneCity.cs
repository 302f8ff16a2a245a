/*
 * Main city scene hooks. Init puts the camera in city mode and starts city setup on Main. CLear
 * clears Main's scene state and saves the camera transform, then clears audio and user data.
 */
using UnityEngine;

public class SceneCity : Sword.Singleton<SceneCity>,IScene
{
    public SceneCity() { }

    #region IScene
    public void Init()
    {
        UtilLog.LogNormal("Init City");
        MainCamera.Instance.SetCityCamera();
        // 开始游戏启动
        Sword.SingletonComUpdate<Main>.Instance.InitCity();
    }
    public void CLear()
    {
        Main.SceneClear();
        Sword.SingletonComUpdate<Main>.Instance.ClearCity();
        MainCamera.Instance.SaveTransform();
        Main.ClearSceneMain(true);
        AudioManager.Clear();
        Sword.Singleton<UserData>.Instance.Clear();
    }
    #endregion
}
