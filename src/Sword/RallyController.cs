/*
 * Applies rally-point replies from the server to RallyModel and sends rally requests back to it.
 * Each handler unpacks its reply through Util.Res, updates the model, then dispatches refresh
 * notifications so panels and the rally mark redraw. The c2s methods send over TcpRpc and add
 * StarId when the player is outside the main city. StarId is set only by Init, which also prepares
 * RallyConfig and the scene mark. ShowCanGrid and ExchangeGrid act on the city's rally buildings
 * and swap coordinates locally before telling the server.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Sword
{
    class RallyController : Singleton<RallyController>
    {
        public static bool IsMainCity
        {
            get
            {
                return Singleton<SceneManager>.Instance.CurrentType == SceneType.MainCity;
            }
        }
        /// <summary>
        /// Captured once in Init from the galaxy model, so a later change of star is not seen until
        /// Init runs again.
        /// </summary>
        public static string StarId;

        public static void Init()
        {
            StarId = Singleton<GalaxyModel>.Instance.curSratId;
            RallyConfig.init();
            RallyMark.Init();
        }

        /// <summary>
        /// An empty "change" payload leaves the model untouched and dispatches nothing. Any other
        /// mark goes to RallyModel.SetData, which wipes existing grids for every mark except
        /// "change".
        /// </summary>
        public void SetRallyData(Dictionary<string, object> json, string mark)
        {
            if (json.Count == 0 && mark == "change")
            {
                return;
            }
            Singleton<RallyModel>.Instance.SetData(json,mark);
            GlobalDispatcher.Instance.Dispatch(RallyConfig.RefreshRally);
            GlobalDispatcher.Instance.Dispatch(RallyConfig.RefreshRallyMark);
        }
        /// <summary>
        /// The first reply element is the whole rally dictionary. It is loaded with mark "all", so
        /// it replaces the local data rather than merging into it.
        /// </summary>
        public void SetRallyDataStar(object json)
        {
            Util.Res(delegate(List<object> data)
            {
                Dictionary<string, object> rallyJson = (Dictionary<string, object>)data[0];
                SetRallyData(rallyJson, "all");
                GlobalDispatcher.Instance.Dispatch(GlobalNotifyName.VIEW_NOTIFY_REFRESH);
            }, json);
        }
        public void UpdateGridData(object json)
        {
            Util.Res(delegate(List<object> data)
            {
                // A non-zero result code in data[0] means the swap was refused, so the model is
                // left as it is.
                if (Util.ToInt(data[0]) != 0)
                {
                    return;
                }
                Singleton<RallyModel>.Instance.UpdateGridData(Util.ToInt(data[1]), Util.ToInt(data[2]));
                // Views receive both swapped grid indexes so that only those two grids need
                // redrawing.
                GlobalDispatcher.Instance.Dispatch(RallyConfig.RefreshRally, new List<int>() { Util.ToInt(data[1]), Util.ToInt(data[2]) });
            }, json);
        }
        public void UpdateSoldierData(object json)
        {
            Util.Res(delegate(List<object> data)
            {
                // Result code 0 carries the move: data[1] is the soldier id, data[2] the source
                // grid, data[3] the target grid, data[4] the rally point and data[5] the
                // coordinates. Codes 2 and 3 only show a tip, and any other code is ignored.
                int id = Util.ToInt(data[0]);
                if (id == 0)
                {
                    Singleton<RallyModel>.Instance.UpdateSoldierData(data);
                    GlobalDispatcher.Instance.Dispatch(GlobalNotifyName.VIEW_NOTIFY_REFRESH);
                    int i1 = Util.ToInt(data[2]);
                    int i2 = Util.ToInt(data[3]);
                    GlobalDispatcher.Instance.Dispatch(RallyConfig.RefreshRally, new List<int>() { i1, i2 });
                }
                else if (id == 2)
                {
                    TinyTip.Instance().SetTip("超过人口上限！");
                }
                else if (id == 3)
                {
                    TinyTip.Instance().SetTip("本格空间不足！");
                }


            }, json);
        }

        public void ClearGridData(object json)
        {
            Util.Res(delegate(List<object> data)
            {
                if (Util.ToInt(data[0]) != 0)
                {
                    return;
                }
                // The model moves everything in grid x back to grid 0, the pool of unplaced
                // soldiers.
                int x = Util.ToInt(data[1]);
                Singleton<RallyModel>.Instance.ClearGridData(x);
                GlobalDispatcher.Instance.Dispatch(GlobalNotifyName.VIEW_NOTIFY_REFRESH);
                GlobalDispatcher.Instance.Dispatch(RallyConfig.RefreshRally, new List<int>() { x });
            }, json);
        }

        /// <summary>
        /// The star id goes at the end of the parameter list and is added only outside the main
        /// city.
        /// </summary>
        void starAddId(List<object> data)
        {
            if (!IsMainCity)
            {
                data.Add(StarId);
            }
        }

        #region 网络交互
        public void ShowCanGrid(RallyBuilding build)
        {
            foreach (RallyBuilding r in CityBuildingCtrl.Instance.GetRallyBuildings())
            {
                if (build.name == r.name)
                {
                    continue;
                }
                // A building counts as near when it is within 3 cells of build on both axes, a 7x7
                // square. For example, with build at (10,10), a building at (13,7) gets a green
                // base, while one at (14,10) is hidden.
                if (Math.Abs(build.Coordinate.x - r.Coordinate.x) <= 3 && Math.Abs(build.Coordinate.y - r.Coordinate.y) <= 3)
                {
                    r.StaticBase.gameObject.SetActive(true);
                    r.StaticBase.renderer.material.color = Color.green;
                    CityBuildingCtrl.Instance.UpdateBaseColor(true);
                }
                else
                {
                    r.StaticBase.gameObject.SetActive(false);
                }
            }
        }

        public bool ExchangeGrid(RallyBuilding build)
        {
            foreach (RallyBuilding r in CityBuildingCtrl.Instance.GetRallyBuildings())
            {
                // Swaps with the first nearby building in list order: r takes build's original
                // coordinate, build takes r's current one, and then the server is told. When no
                // building is in range it returns false and sends nothing.
                if (build.name != r.name && (Math.Abs(build.Coordinate.x - r.Coordinate.x) <= 3 && Math.Abs(build.Coordinate.y - r.Coordinate.y) <= 3))
                {
                    Int2 tmp = r.Coordinate;
                    r.UpdateCoor(build.OriginCoor);
                    build.UpdateCoor(tmp);
                    c2sExchange(build.GetIndex(), r.GetIndex());
                    return true;
                }
            }
            return false;
        }

        public void c2sExchange(int a, int b)
        {
            List<object> param = new List<object> { (long)a, (long)b };
            starAddId(param);
            TcpRpc.Call(RallyConfig.RPC_EXCHANGE, param);
        }
        public void c2sChange(string Sid, int a, int b)
        {
            List<object> param = new List<object> {Sid,(long)a,(long)b};
            starAddId(param);
            TcpRpc.Call(RallyConfig.RPC_CHANGE, param);
        }
        public void c2sClear(int a)
        {
            // No request is sent for a grid that already holds no soldiers.
            if (Singleton<RallyModel>.Instance.GetSoldiersByIndex(a).Count == 0)
            {
                return;
            }
            List<object> param = new List<object> {(long)a};
            starAddId(param);
            TcpRpc.Call(RallyConfig.RPC_CLEAR, param);
        }

        public void c2sGetStarRally(string starId)
        {
            List<object> param = new List<object> { starId };
            TcpRpc.Call(RpcDispatch.RPC_SERVER_GET_RALLY_POINT_STAR, param);
        }

        #endregion

    }
}
