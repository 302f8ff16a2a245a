using System.Collections;
using UnityEngine;

namespace Sword
{
    /// <summary>
    /// View refreshed by its own notification (GetRefreshKey) instead of the shared view refresh:
    /// opening it dispatches that key with Params, and any dispatch of the key refreshes it.
    /// </summary>
    public abstract class ViewWithUniqueRefresh : ComUIView
    {
        protected abstract int GetRefreshKey();

        protected ViewWithUniqueRefresh()
        {
            AddNotify(GetRefreshKey(), (nameHash, param) => Refresh(param));
        }

        protected override IEnumerator CoroutineRefresh()
        {
            yield return new WaitForEndOfFrame();
            GlobalDispatcher.Instance.Dispatch(GetRefreshKey(), Params);
        }
    }
}
