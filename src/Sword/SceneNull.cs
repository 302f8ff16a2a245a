using UnityEngine;
using Sword;
using STCProtoSC456;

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
