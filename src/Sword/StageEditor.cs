/*
 * Runs an in-game level editor. It lists every soldier and building definition from the data
 * tables as palette cells, places the chosen unit in the scene at the level typed in TxtLevel, and
 * tracks everything placed in three lists. Export serializes those lists to JSON and writes it as
 * a Python assignment to test_<stage>.py under PATH_FILE. Import clears the scene, strips that
 * prefix and rebuilds soldiers, city buildings and login areas from the file. StartXX must run
 * first, since it builds the palette data and registers the touch listeners, and PATH_FILE is kept
 * across sessions through PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using MiniJSON;
using System.Text;
using Debug = UnityEngine.Debug;

namespace Sword
{
    /// <summary>
    /// 存储关卡数据，方便以后读取。
    /// </summary>
    public class StageEditor : SingletonMonoBehaviour<StageEditor>
    {
        /// <summary>
        /// PlayerPrefs key under which the export folder is remembered; it is read in Awake and
        /// written in OnDestroy.
        /// </summary>
        private const string SAVE_KEY_PATH = "pre_path";
        private const string KEY_SOLDIER = "soldier";
        private const string KEY_BUILDING = "building";
        private const string KEY_LOGIN = "login";
        /// <summary>
        /// File names are FILE_PREFIX + stage number + FILE_SURFIX inside PATH_FILE, so stage 3
        /// maps to test_3.py.
        /// </summary>
        private const string FILE_PREFIX = "test_";
        private const string FILE_SURFIX = ".py";
        /// <summary>
        /// Prepended to the JSON on export so the file reads as a Python assignment, and removed
        /// again before parsing on import.
        /// </summary>
        private const string JSON_PREFIX = "data = ";
        public Text TxtExportStage;
        public Text TxtImportStage;
        public Text TxtLevel;
        public ScrollRect ScvBuilding;
        public ScrollRect ScvSoldier;

        public GridLayoutGroup GridBuilding;
        public GridLayoutGroup GridSoldier;
        public GameObject BuildingCellTemplate;
        public GameObject SoldierCellTemplate;

        public Text TxtLoginSizeX;
        public Text TxtLoginSizeY;
        /// <summary>
        /// Soldiers, city buildings and login areas placed in this editor. These lists, not the
        /// scene, are what Export writes and what Delete, ClearAll and Import remove.
        /// </summary>
        public List<Soldier> _listSoldier = null;
        public List<BuildingBase> _listBuilding = null;
        public List<OuterBuilding> _LoginBuildings = new List<OuterBuilding>();
        
        List<SoldierEditInfo> _listSoldierData;
        List<BuildingEditInfo> _listBuildingInfo;

        public string PATH_FILE;
        /// <summary>
        /// Counter for building UIDs. Each created or imported building takes the current value as
        /// a string and increments it, and ClearBuildings resets it to 0.
        /// </summary>
        int buildBaseUid;

        protected override void Awake()
        {
            base.Awake();
            if (Util.IsNullOrEmpty(PATH_FILE))
            {
                // Falls back to the project's data folder when no path was saved yet.
                PATH_FILE = PlayerPrefs.GetString(SAVE_KEY_PATH, Application.dataPath);
            }
        }

        public void StartXX()
        {
            Singleton<GameStarterSetting>.Instance.IsTouch = true;
            Singleton<GameStarterSetting>.Instance.IsStarter = true;
            Main.InitSceneMain();
            // InitData must run before InitUI, because the grids are filled from the lists
            // InitData builds.
            InitData();
            InitNotify();
            InitUI();

 
        }

        private void Update()
        {
            // On releasing Delete, removes the selected soldiers, the selected city building and
            // the selected login area, dropping each from its tracking list so it is no longer
            // exported.
            if (Input.GetKeyUp(KeyCode.Delete))
            {
                foreach (Soldier soldier in SelectArmy.GetSelectedSoldiers())
                {
                    _listSoldier.Remove(soldier);
                    SoldierUtil.DestroySoldier(soldier);
                }
                if (CityBuildingCtrl.GetSelectedBuilding())
                {
                    if (_listBuilding.Contains(CityBuildingCtrl.GetSelectedBuilding()))
                    {
                        _listBuilding.Remove(CityBuildingCtrl.GetSelectedBuilding());
                    }
                    // The building is deleted even when it is not in _listBuilding.
                    CityBuildingCtrl.GetSelectedBuilding().Delete();
                }
                if (OuterCityCtrl.Instance.CurSelectBuilding != null)
                {
                    if (_LoginBuildings.Contains(OuterCityCtrl.Instance.CurSelectBuilding))
                    {
                        _LoginBuildings.Remove(OuterCityCtrl.Instance.CurSelectBuilding);
                    }
                    // The object is destroyed at once, then the controller's selection is cleared.
                    GameObject.DestroyImmediate(OuterCityCtrl.Instance.CurSelectBuilding.gameObject);
                    OuterCityCtrl.Instance.CurSelectBuilding = null;
                }
            }   
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            PlayerPrefs.SetString(SAVE_KEY_PATH, PATH_FILE);
            PlayerPrefs.Save();
        }

        void InitData()
        {
            _listSoldierData = new List<SoldierEditInfo>();
            foreach(var key in ArmyNatureData.GetData().Keys)
            {
                _listSoldierData.Add(new SoldierEditInfo() { ID=key as string });
            }

            // Duplicates are removed with SoldierEditInfoComparer and the rest sorted by the
            // soldier type derived from each ID, so levels of one type sit together in the
            // palette.
            _listSoldierData = _listSoldierData.Distinct(new SoldierEditInfoComparer())
                                               .OrderBy(s => SoldierUtil.GetSoldierTypeFromId(s.ID))
                                               .ToList();
            
            _listBuildingInfo = new List<BuildingEditInfo>();
            TableBuilding table_building = DataManager.GetTable<TableBuilding>();
            var data_dict = table_building.AllData;

            foreach(KeyValuePair<object, object> data in data_dict)
            {
                string key = data.Key.ToString();
                string id = key;
                string res_id = table_building.GetCell<string>(id, "ResourceId");
                int size = table_building.GetCell<int>(id, "Size");

                // The level is the last two characters of the ID, so an ID ending in 07 gives
                // level 7. An ID shorter than two characters, or with a non-digit ending, makes
                // Substring or int.Parse throw.
                int level = int.Parse(id.Substring(id.Length - 2, 2));

                // Buildings are treated as square: the single Size cell fills both SizeX and
                // SizeY.
                _listBuildingInfo.Add(new BuildingEditInfo() 
                                      { 
                                            ID = id, 
                                            ResID = res_id,
                                            Level = level,
                                            SizeX = size,
                                            SizeY = size,
                                      });
            }
            // Sorting is by the ID string, so IDs compare character by character rather than
            // numerically.
            _listBuildingInfo = _listBuildingInfo.Distinct(new BuildingEditInfoComparer())
                                                 .OrderBy(i => i.ID)
                                                 .ToList();

            
        }

        void InitNotify()
        {
            // The handlers cast the notification parameter to BuildingEditInfo or SoldierEditInfo,
            // so these events must carry those types.
            GlobalDispatcher.Instance.AddListener(StageEditorConst.NOTIFY_TOUCH_BUILDING, NotifyCreateBuild);
            GlobalDispatcher.Instance.AddListener(StageEditorConst.NOTIFY_TOUCH_SOLDIER, NotifyCreateSoldier);

            
        }

   
    
        void InitUI()
        {
            // The first child of each grid becomes the cell template: it is cloned, hidden, and
            // the original destroyed. Every cell is then made from an inactive copy and shown only
            // after Init.
            BuildingCellTemplate = GameObjectUtil.Clone(GameObjectUtil.GetChild(GridBuilding.gameObject, 0));
            SoldierCellTemplate = GameObjectUtil.Clone(GameObjectUtil.GetChild(GridSoldier.gameObject, 0));
            BuildingCellTemplate.SetActive(false);
            SoldierCellTemplate.SetActive(false);
            
            Destroy(GameObjectUtil.GetChild(GridBuilding.gameObject, 0));
            Destroy(GameObjectUtil.GetChild(GridSoldier.gameObject, 0));

           



            InitBuildingGrid();
            InitSoldierGrid();
        }

        public void InitBuildingGrid()
        {
            // Rebuilds the palette from scratch, one cell per entry in _listBuildingInfo, then
            // hides the scroll view until TouchBuilding opens it.
            GameObjectUtil.RemoveAllChildren(GridBuilding.gameObject);
            

            foreach (BuildingEditInfo info in _listBuildingInfo)
            {
                GameObject go = GameObjectUtil.AddChildToParent(GridBuilding.gameObject, Instantiate(BuildingCellTemplate) as GameObject);
                BuildingEditItem item = go.GetComponent<BuildingEditItem>();
                item.Init(info);
                go.SetActive(true);
            }
  
            ScvBuilding.gameObject.SetActive(false);
        }

        public void InitSoldierGrid()
        {
            GameObjectUtil.RemoveAllChildren(GridSoldier.gameObject);


            foreach (SoldierEditInfo info in _listSoldierData)
            {
                GameObject go = GameObjectUtil.AddChildToParent(GridSoldier.gameObject, Instantiate(SoldierCellTemplate) as GameObject);
                SoldierEditItem item = go.GetComponent<SoldierEditItem>();
                item.Init(info);
                go.SetActive(true);
            }

            ScvSoldier.gameObject.SetActive(false);
        }

        void CreateSoldier(SoldierEditInfo info)
        {
            // Palette soldiers appear at (250, 0, 250) in editor units, which the overload below
            // divides by 10 into world position (25, 0, 25).
            CreateSoldier(info.ID, new Vector3(250, 0, 250),true);

        }

        void CreateSoldier(string key, Vector3 pos,bool isOffsetPos)
        {
            // Positions arrive in tenths of a world unit, the same scale ParseSolider writes, so x
            // and z are divided by 10 here.
            Soldier soldier = SoldierUtil.NewSoldier(key, new Vector3(pos.x/10, 0, pos.z/10),isOffsetPos, SceneType.Fight);
            soldier.ServerId = key;
            soldier.side = Side.attackSide;
            soldier.IsPause = false;
            // Each soldier is placed on the attacking side and registered in attackSoldierMap
            // under its Id.
            SoldierUtil.attackSoldierMap[soldier.Id] = soldier;
            _listSoldier.Add(soldier);
        }


        public void CreateBuild(BuildingEditInfo info)
        {
            BuildingBase mBuilding = BuildingUtil.NewBuilding(CityBuildingCtrl.Instance.transform, info);

            // Post-increment: the first building after a reset gets UID "0", the next "1", and so
            // on.
            mBuilding.UID = buildBaseUid++.ToString();
            CityBuildingCtrl.Instance.InitSingleBuilding(mBuilding);
            _listBuilding.Add(mBuilding);
        }

        public void CreateLogin(BuildingEditInfo info)
        {
            _LoginBuildings.Add(OuterCityCtrl.Instance.CreateLoginBuilding(info.x, info.y, info.SizeX, info.SizeY));
        }

        public void NotifyCreateBuild(int nameHash, object param)
        {
            BuildingEditInfo info = (BuildingEditInfo)param;

            // An empty level field means level 1; any other non-numeric text makes int.Parse
            // throw.
            int level = string.IsNullOrEmpty(TxtLevel.text) ? 1 : int.Parse(TxtLevel.text);
            info.Level = level;
            
            CreateBuild(info);
        }

        public void NotifyCreateSoldier(int nameHash, object param)
        {
            SoldierEditInfo info = (SoldierEditInfo)param;
            string type = SoldierUtil.GetSoldierTypeFromId(info.ID);
            int level = string.IsNullOrEmpty(TxtLevel.text) ? 1 : int.Parse(TxtLevel.text);
            // The ID is rebuilt from the cell's type and the typed level, so the level in the
            // cell's own ID is ignored.
            info.ID = UtilString.GetIdFromTypeLevel(type, level);
            CreateSoldier(info);
        }

        public void ClearAll()
        {
            ClearBuildings();
            ClearSoldiers();
        }

        public void ClearBuildings()
        {
            foreach(BuildingBase building in _listBuilding)
            {
                building.Delete();
            }
            foreach (OuterBuilding building in _LoginBuildings)
            {
                OuterCityCtrl.Instance.RemoveBuilding(building);
                
            }
            _listBuilding.Clear();
            _LoginBuildings.Clear();
            // Resetting the counter makes imported buildings renumber from "0".
            buildBaseUid = 0;
        }

        public void ClearSoldiers()
        {
            foreach (Soldier soldier in _listSoldier)
            {
                SoldierUtil.DestroySoldier(soldier);
            }
            _listSoldier.Clear();
        }

        void Export(int stage)
        {
            Dictionary<string, object> root = new Dictionary<string, object>();
            // The root object holds three lists under soldier, building and login, the same keys
            // Import reads back.
            root[KEY_SOLDIER] = ParseSolider();
            root[KEY_BUILDING] = ParseBuild();
            root[KEY_LOGIN] = ParseLogin();
            
            string fileData = Json.Serialize(root);
            string fileName = PATH_FILE + "/" + FILE_PREFIX + stage + FILE_SURFIX;
            // Any existing file for the stage is deleted first, so an export fully replaces it.
            if (File.Exists(fileName))
                File.Delete(fileName);
            FileStream fs = new FileStream(fileName,  FileMode.OpenOrCreate);
            StreamWriter sw = new StreamWriter(fs);
            //开始写入
            Debug.Log(Json.Deserialize(fileData));
            sw.Write(JSON_PREFIX + fileData);
            //清空缓冲区
            sw.Flush();
            //关闭流
            sw.Close();
            fs.Close();
        }

        void Import(int stage)
        {
            // The scene is cleared before the file is checked, so asking for a stage that does not
            // exist still leaves the editor empty.
            ClearAll();
            string fileName = PATH_FILE + "/" + FILE_PREFIX + stage + FILE_SURFIX;
            if (!File.Exists(fileName))
            {
                TinyTip.ShowTips("不存在此关卡");
                return;
            }
            StreamReader sr = new StreamReader(fileName);
            string content = sr.ReadToEnd();
            sr.Close();
            content = content.Replace(JSON_PREFIX, string.Empty);
            var data = Json.Deserialize(content) as Dictionary<string, object>;
            // A file lacking any of the three keys makes the dictionary indexer throw. ImportLogin
            // does not clear itself and relies on the ClearAll above.
            ImportSoldiers(data[KEY_SOLDIER] as List<object>);
            ImportBuilding(data[KEY_BUILDING] as List<object>);
            ImportLogin(data[KEY_LOGIN] as List<object>);

        }

        //根据里城市布局编辑器的数据恢复场景
        public void ImportBuilding(List<object> data)
        {
            // Resets the UID counter, so saved UIDs are not reused and DB2B assigns fresh ones
            // starting at "0".
            ClearBuildings();
            foreach (List<object> building in data)
            {
                CityBuildingCtrl.S2CUpdateBuilding(DB2B(building));
                // DB2B has just consumed buildBaseUid, so buildBaseUid - 1 is the UID of the
                // building created from this entry.
                _listBuilding.Add(CityBuildingCtrl.GetBuildingLogicByUid((buildBaseUid - 1).ToString()));
            }
        }
        // 根据登录城市布局数据恢复场景
        public void ImportLogin(List<object> data)
        {
            foreach (object obj in data)
            {
                Dictionary<string, object> building = (Dictionary<string, object>)obj;
                var info = new BuildingEditInfo();
                // Values pass through ToString before Convert.ToInt32, which accepts MiniJSON's
                // long integers. The saved z becomes the info's y.
                info.x = Convert.ToInt32(building["x"].ToString());
                info.y = Convert.ToInt32(building["z"].ToString());
                info.SizeX = Convert.ToInt32(building["w"].ToString());
                info.SizeY = Convert.ToInt32(building["h"].ToString());
                CreateLogin(info);
            }

        }

        /// <summary>
        /// Converts one saved entry [uid, {type, coordinate, level}] into the [uid, {bldtype,
        /// bldcoor, bldlvl}] list passed to S2CUpdateBuilding. It ignores the saved uid at index 0
        /// and takes a new one from buildBaseUid.
        /// </summary>
        public List<object> DB2B(List<object> building)
        {
            List<object> msg = new List<object>();
            Dictionary<string, object> ds = building[1] as Dictionary<string, object>;
            msg.Add((buildBaseUid++).ToString());
            var dd = new Dictionary<string, object>();
            dd["bldtype"] = ds["type"];
            dd["bldcoor"] = ds["coordinate"];
            dd["bldlvl"] = ds["level"];
            msg.Add(dd);
            return msg;
        }

        public void ImportSoldiers(List<object> data)
        {
            ClearSoldiers();
            foreach (Dictionary<string, object> info in data)
            { 
                // MiniJSON yields whole numbers as long, hence the (int)(long) casts. A value
                // stored with a decimal point would come back as double and the cast would throw.
                List<object> ls = info["pos"] as List<object>;
                string type = info["type"] as string;
                int level = (int)(long)info["level"];
                Vector3 position = new Vector3((int)(long)ls[0], 0, (int)(long)ls[1]);
                UtilString.GetIdFromTypeLevel(type, level);
                // Passes false for isOffsetPos, whereas palette placement passes true.
                CreateSoldier(UtilString.GetIdFromTypeLevel(type, level), position,false);

            }
        }
        /// <summary>
        /// 获取所有士兵的信息，已列表存储，与Python资源数据相同
        /// </summary>
        public List<object> ParseSolider()
        {
            List<object> ret = new List<object>();
            foreach (var soldier in _listSoldier)
            {
                Dictionary<string, object> data = new Dictionary<string, object>();
                // World x and z are scaled by 10 and truncated, so x = 25.37 is stored as 253 and
                // re-imported as 25.3.
                data["pos"] = new List<object>() { (int)(soldier.gameObject.transform.position.x * 10), (int)(soldier.gameObject.transform.position.z*10) };
                data["type"] = soldier.Type;
                data["level"] = soldier.Level;
                ret.Add(data);
            }
            return ret;
        }
        /// <summary>
        /// 获取所有建筑的信息，与Python资源数据相同
        /// </summary>
        public List<object> ParseBuild()
        {
            List<object> ret = new List<object>();
            foreach (var building in _listBuilding)
            {
                List<object> data = new List<object>();
                // Entries are [UID, {coordinate, type, level}], the shape DB2B reads back from
                // index 1.
                data.Add(building.UID);
                Dictionary<string, object> info = new Dictionary<string, object>();
                info.Add("coordinate", new List<object>() { building.Coordinate.x, building.Coordinate.y });
                info.Add("type", building.Type);
                info.Add("level", building.Level);
                data.Add(info);
                ret.Add(data);
            }
            return ret;
        }
        
        /// <summary>
        /// 获取所有登录建筑的信息，与Python资源数据相同
        /// </summary>
        public List<object> ParseLogin()
        {
            List<object> ret = new List<object>();
            foreach (var building in _LoginBuildings)
            {
                Dictionary<string, object> info = new Dictionary<string, object>();
                // Coordinate.y is stored under z and SizeZ under h; ImportLogin maps them back to
                // y and SizeY.
                info.Add("x", building.Coordinate.x);
                info.Add("z", building.Coordinate.y);
                info.Add("w", building.SizeX);
                info.Add("h", building.SizeZ);
                ret.Add(info);
            }
            return ret;
        }

        public void TouchExport()
        {
            if (string.IsNullOrEmpty(TxtExportStage.text))
            {
                TinyTip.ShowTips("请输入关卡");
                // Flags the empty field through the parent Animator's Warning bool. The method
                // named in Invoke clears it one second later, so renaming InvokeWarningExport
                // breaks the reset.
                TxtExportStage.GetComponentInParent<Animator>().SetBool("Warning", true);
                Invoke("InvokeWarningExport", 1f);
                return;
            }
            // Export runs only when the dialog is confirmed, and the stage text is parsed inside
            // the callback.
            AlertDialog.ShowDialog(delegate (bool isSure, object param)
            {
                if (isSure)
                {
                    Export(int.Parse(TxtExportStage.text));
                }
            }, null, "防止手贱", "确定导出吗吗吗？", new string[] { "确定", "取消" }, AlertDialog.Style.Welcome);
        }

        public void InvokeWarningExport()
        {
            TxtExportStage.GetComponentInParent<Animator>().SetBool("Warning", false);
        }


        public void TouchImport()
        {
            ScvSoldier.gameObject.SetActive(false);
            ScvBuilding.gameObject.SetActive(false);
            if (string.IsNullOrEmpty(TxtImportStage.text))
            {
                TinyTip.ShowTips("请输入关卡");
                TxtImportStage.GetComponentInParent<Animator>().SetBool("Warning", true);
                Invoke("InvokeWarningImport", 1f);
                return;
            }
            AlertDialog.ShowDialog(delegate (bool isSure, object param)
            {
                if (isSure)
                {
                    Import(int.Parse(TxtImportStage.text));
                }
            }, null, "防止手贱", "确定导入吗吗吗？", new string[] { "确定", "取消" }, AlertDialog.Style.Welcome);
        }

        public void InvokeWarningImport()
        {
            TxtImportStage.GetComponentInParent<Animator>().SetBool("Warning", false);
        }



        public void TouchSoldier()
        {
            // Toggles the soldier palette and always closes the building one, so at most one list
            // is open.
            ScvSoldier.gameObject.SetActive(!ScvSoldier.gameObject.activeSelf);
            ScvBuilding.gameObject.SetActive(false);
        }

        public void TouchBuilding()
        {
            ScvBuilding.gameObject.SetActive(!ScvBuilding.gameObject.activeSelf);

            ScvSoldier.gameObject.SetActive(false);
        }

        public void TouchPath()
        {
            string pre_path = PATH_FILE;

            if (string.IsNullOrEmpty(PATH_FILE))
            {
                PATH_FILE = pre_path;
            }
        }

        public void TouchOpenPath()
        {
            // Process.Start on a folder path opens it with the operating system's default handler.
            System.Diagnostics.Process.Start(PATH_FILE);
        }

        public void TouchCreateLogin()
        {
            // Both size fields must be filled, and non-numeric text makes int.Parse throw.
            if (string.IsNullOrEmpty(TxtLoginSizeX.text) || string.IsNullOrEmpty(TxtLoginSizeY.text))
            {
                TinyTip.ShowTips("登陆区的大小");
                return;
            }

            var info = new BuildingEditInfo();
            // The login area is created at the x and y a new BuildingEditInfo holds by default,
            // with ResID set to the login key.
            info.ResID = KEY_LOGIN;
            info.Level = 1;
            info.SizeX = int.Parse(TxtLoginSizeX.text);
            info.SizeY = int.Parse(TxtLoginSizeY.text);
            CreateLogin(info);
        }
    }




}
