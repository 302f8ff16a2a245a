/*
 * Rally scene. Init opens the rally panel and creates a CityBuildingCtrl module when none exists.
 * It then toggles the static scene visuals, places sixteen fixed buildings, requests rally data
 * for the current star and sets the defend camera. CLear closes the panels, resets the static
 * visuals and clears Main's scene objects.
 */
using Sword;
using System.Collections.Generic;
using UnityEngine;

namespace Sword
{
public class SceneRally : Singleton<SceneRally>, IScene
{
    public void Init()
    {
        ViewMgr.Instance.Open<GalaxyRallyPanel>();
        ViewMgr.Instance.Close(ViewMgr.Old.MainInfo);
        StaticShowLoading.Visibel(true);
        // build
        if (!CityBuildingCtrl.Instance)
        {
            ModuleManager.AddModule(typeof(CityBuildingCtrl), "CityBuildingCtrl");
            CityBuildingCtrl.Instance.Init(false);
        }

        StaticShowLoading.ShowStatic(staticType.mainScene, false);
        StaticShowLoading.ShowStatic(staticType.pveScene, true);
        addBuilds();
        
        RallyController.Instance.c2sGetStarRally(RallyController.StarId);
        MainCamera.Instance.SetDefendCamera();
        MainCamera.Instance.SetDefendCameraAnimation();
    }

    public void addBuilds()
    {
        int startX = RallyConfig.StartCoor.x;
        int startY = RallyConfig.StartCoor.y;
        Dictionary<string, object> c = new Dictionary<string, object>();
        c["bldtype"] = "b3004";
        c["bldlvl"] = 1;
        Transform buildTransform = CityBuildingCtrl.Instance.transform;
        // Places 16 level-1 b3004 buildings in a 4x4 grid, 8 tiles apart, starting at
        // RallyConfig.StartCoor. For example, i = 5 gives offsets (8, 8) and i = 15 gives (24,
        // 24). The dictionary c is reused, with only bldcoor replaced on each pass.
        for (int i = 0; i < 16; i++)
        {
            int offsetX = i / 4 * 8;
            int offsetY =  i % 4 * 8;
            c["bldcoor"] = new List<object>(){startX + offsetX, startY + offsetY};
            BuildingBase build = BuildingUtil.NewBuilding(buildTransform, c);
            // UIDs take the form Type-i, for example Type + "-3" for index 3, and are unique
            // within this batch.
            build.UID = build.Type + "-" + i;
            CityBuildingCtrl.Instance.InitSingleBuilding(build);
        }
    }


    public void CLear()
    {
        Main.SceneClear();
        StaticShowLoading.ShowStatic(staticType.pveScene, false);
        StaticShowLoading.ShowStatic(staticType.mainScene, false);
        ViewMgr.Instance.Close<RallyPanel>();
        ViewMgr.Instance.Close<GalaxyRallyPanel>();
        Main.ClearSceneMain(true);
        StaticShowLoading.Visibel(false);
    }


}
}
