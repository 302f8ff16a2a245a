/*
 * Scene with empty Init and CLear, mapped to SceneType.None.
 */
using UnityEngine;
using Sword;

namespace Sword
{
class SceneNull : Singleton<SceneNull>,IScene {

    #region IScene
    public void Init()
    {
    }
    public void CLear()
    {
    }
    #endregion
}
}
