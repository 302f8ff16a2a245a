/*
 * Declares internal callbacks for a destroyed GameObject and for a visibility toggle, plus an
 * interface that sets occlusion visibility.
 */
namespace Sword
{
    using UnityEngine;

    internal delegate void DelegateDestory(GameObject obj);

    internal delegate void DelegateVisible(bool isShow);

    internal interface IOcclusion
    {
        void SetOcclusionVisible(bool visible);
    }
}
