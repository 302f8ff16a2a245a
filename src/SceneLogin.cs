/*
 * Login scene hooks. Init clears dialogs and opens the login view. CLear closes that view and the
 * server list.
 */
using UnityEngine;
using Sword;
/// <summary>
/// 登录场景
/// </summary>
public class SceneLogin : Singleton<SceneLogin>,IScene {

    #region IScene
    public void Init()
    {
        DialogMgr.Instance.CLear();
        ViewMgr.Instance.Open(ViewMgr.New.Login);
    }

    public void CLear()
    {
        Main.SceneClear();
        ViewMgr.Instance.Close(ViewMgr.New.Login);
        ServerList.Close();
    }
    #endregion
}
