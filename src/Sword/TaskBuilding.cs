/*
 * Creates the city buildings as a startup task. StartTask adds the CityBuildingCtrl module if it
 * is missing and initialises it. In editor mode the task completes at once. Otherwise it waits for
 * network message 1067, then a coroutine creates each building from BuildingModel and marks the
 * task complete after the last one.
 */
using System.Collections;

namespace Sword
{
    class TaskBuilding : IGameTask
    {
        public override void StartTask()
        {
            if (!CityBuildingCtrl.Instance)
            {
                ModuleManager.AddModule(typeof(CityBuildingCtrl), "CityBuildingCtrl");
            }

            if (!TaskManager.IsEditorMode)
            {
                CityBuildingCtrl.Instance.Init();
                NetDispatcher.Instance.AddListener(
                    1067,
                    OnLoaded);
            }
            else
            {
                CityBuildingCtrl.Instance.Init();
                IsComplete = true;
            }
        }
        private void OnLoaded(int key, object obj)
        {
            // The listener is removed first, so a repeated 1067 message does not start a second
            // creation pass.
            NetDispatcher.Instance.RemoveListener(
                1067,
                OnLoaded);

            StartCoroutine(createBuilding());
        }
        private IEnumerator createBuilding()
        {
            yield return null;
            var buildings = Singleton<BuildingModel>.Instance.GetAllbuilding();
            foreach (IBuildingData building in buildings)
            {
                CityBuildingCtrl.CreateNewbuilding(building);
                yield return 1;
            }
            IsComplete = true;

        }
    }
}
