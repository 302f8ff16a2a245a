/*
 * Startup stage that adds a DownloadMgr component to its own object, starts its service and
 * completes at once; the manager lives as long as that object, and OnDestroy stops the service.
 */
using UnityEngine;
using StarCraft.Download;

namespace StarCraft.Starter
{
    public class AddDownloadMgrStage : BaseStage
    {
        private DownloadMgr mgr = null;

        void Awake()
        {
            Debug.Log("Awake Stage : " + name);
        }

        void Start()
        {
            mgr = gameObject.AddComponent<DownloadMgr>();
            mgr.StartService();
            OnComplete();
        }
        void OnDestroy()
        {
            mgr.StopService();
            mgr = null;
        }
    }
}
