/*
 * Lets the player queue one soldier type for training in the current building, by tapping or by
 * holding the button down, and sends those additions to the server in batches. Each add first
 * checks the unit level, queue length, population room, gold and resources. It then updates the
 * shared TrainInfo in ArmyModel right away and dispatches TRAINING_LIST so the queue view redraws
 * before the server answers. Sends are debounced: each add restarts a one-second timer, so a burst
 * of adds leaves as one ReqBeginTrian with a count. After a send, a refresh request runs 1.5 s
 * later unless ARMY_DATA_BACK arrives first and cancels it.
 */
using UnityEngine;

namespace Sword {
    public class ArmyTrainItmC : MonoBehaviour {
        private ArmyInfo armyInfo;
        private UILabel levelLabel;
        private GameObject mineralGo;
        private GameObject gasGo;
        private GameObject darkGo;
        private UIGrid grid;
        private UISprite sprite;
        /// <summary>
        /// Units added locally but not yet sent; send passes this count to ReqBeginTrian and then
        /// sets it back to 0.
        /// </summary>
        private int toTrainNum;
        /// <summary>
        /// The three schedule ids use -1 for "nothing scheduled"; removeSchedule and
        /// removeSendSchedule treat any id of 0 or less as empty.
        /// </summary>
        private int scheduleId = -1;
        private int sendScheduleId = -1;
        private int updateScheduleId = -1;

        public ArmyInfo ArmyInfo {
            get {
                return this.armyInfo;
            }
            // A null value is ignored, so the item keeps its previous unit and view.
            set {
                if (value != null) {
                    this.armyInfo = value;
                   this.UpdateView();
                }
            }
        }

        void Awake() {
            levelLabel = GameObjectUtil.GetChild<UILabel>(gameObject, "Label_dengji");
            sprite = GameObjectUtil.GetChild<UISprite>(gameObject, "SoldierIcon");
            grid = GameObjectUtil.GetChild<UIGrid>(gameObject, "Res");
            mineralGo = GameObjectUtil.GetChild(gameObject, "Res/Mineral");
            gasGo = GameObjectUtil.GetChild(gameObject, "Res/Gas");
            darkGo = GameObjectUtil.GetChild(gameObject, "Res/Dark");
            UIButton infoBtn = GameObjectUtil.GetChild<UIButton>(gameObject, "InfoBtn");
            EventDelegate.Add(infoBtn.onClick, showArmyInfo);
        }

        void showArmyInfo() {
            Singleton<ViewMgr>.Instance.Close<ArmyTrainPanel>();
            Singleton<ViewMgr>.Instance.Open<ArmyInfoPanel>(new object[] { armyInfo, "ArmyTrainPanel" });
        }

        /// <summary>
        /// Every press or release first cancels any repeat timer. Holding (outside the running
        /// newbie guide) schedules add from 0.3 s after the press, repeating at 0.3 s, so a long
        /// press keeps adding units. Releasing adds one more unit, so a quick tap adds exactly one.
        /// </summary>
        void OnPress(bool isDown) {
            this.removeSchedule();
            if (isDown) {
                if (Singleton<GuideModel>.Instance.StateGuide != GuideModel.NewbieState.Running) {
                    this.scheduleId = TimeManager.ScheduleTime(Time.realtimeSinceStartup + 0.3f, 0.3f, -1, this.add, null, true);
                }
            } else {
              this.add();
            }
        }

        /// <summary>
        /// Cancels the pending send first, so the one-second send timer restarts on every
        /// successful add. When a check fails, the repeat timer stops and whatever was already
        /// batched is sent at once.
        /// </summary>
        void add(object obj = null) {
            this.removeSendSchedule();
            if (!this.check()) {
                this.removeSchedule();
                this.send();
                return;
            }
            // checkGold and checkRes both price toTrainNum + 1 units, meaning the units already
            // batched plus this one.
            if (!this.checkGold()) {
                this.removeSchedule();
                TinyTip.ShowTips("资源和军费不足");
                this.send();
                return;
            }
            // When resources alone are short but gold could cover them, the player is offered the
            // most units gold can pay for; the panel reports its choice through onConfirResToGold.
            if (!this.checkRes()) {
                this.removeSchedule();
                TimeManager.RemoveSchedule(this.sendScheduleId);
                this.send();
                int maxNum = this.canTrainMaxNum();
                if (maxNum > 0) {
                    Singleton<ViewMgr>.Instance.Open<ArmyResToGoldConfirmPanel>(new object[] { armyInfo, new ArmyResToGoldConfirmPanel.CallBack(onConfirResToGold), maxNum });
                } else {
                    TinyTip.ShowTips("资源和军费不足");
                }
                return;
            }
            string uid = Singleton<ArmyModel>.Instance.CurBuildingUid;
            TrainInfo info = Singleton<ArmyModel>.Instance.GetTrainInfo(uid);
            // The first unit for a building creates and registers its TrainInfo, so later lookups
            // by the same uid find it.
            if (info == null) {
                info = new TrainInfo();
                Singleton<ArmyModel>.Instance.AddTrainInfo(uid, info);
            }
            // Only an empty queue gets a new start time, set 4 seconds after the current server
            // time; adding to a busy queue leaves the running start time as it is.
            if (info.TrainItemList.Count == 0) {
                info.StartTime = TimeManager.GetServerTime() +4;
            }
            info.AddNum(armyInfo.Type, 1);
            GlobalDispatcher.Instance.Dispatch(ArmyConst.TRAINING_LIST, info);
            this.toTrainNum++;
            // Example: three taps 0.4 s apart give toTrainNum 3, and one request for 3 units goes
            // out 1 s after the third tap.
            this.sendScheduleId = TimeManager.RunAfterTime(1f, new ScheduleCallback(this.send), null);
        }

        /// <summary>
        /// Clears both timers so no repeat or second send follows. When nothing is batched, it does
        /// nothing else.
        /// </summary>
        void send(object o = null) {
            this.removeSchedule();
            this.removeSendSchedule();
            if (toTrainNum > 0) {
                TrainInfo trainInfo = GetTrainInfo();
                if(trainInfo!=null) {
                    // Pushes the locally edited queue into its network form before the request
                    // goes out.
                    trainInfo.SetNetData();
                }
                ArmyController.ReqBeginTrian(Singleton<ArmyModel>.Instance.CurBuildingUid, this.armyInfo.Type, this.toTrainNum);
                this.toTrainNum = 0;
                // reset asks the server for the training data again; dataBack cancels this when
                // the data arrives first.
                this.updateScheduleId = TimeManager.RunAfterTime(1.5f, new ScheduleCallback(this.reset), null);
            }
        }

        /// <summary>
        /// Checks run in a fixed order (level, queue, population), so only the first failing check
        /// shows its tip and sound.
        /// </summary>
        public bool check() {
            if (!this.checkLevel()) {
                return false;
            }
            if (!this.checkListCout()) {
                AudioManager.PlayWarningAudio();
                TinyTip.ShowTips("生产队列已满");
                return false;
            }
            if (!this.checkPupolation()) {
                AudioManager.PlayLessPopulationAudio();
                TinyTip.ShowTips("生产人口已达上限");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Room is the building's Colony capacity minus the population in training there and the
        /// population already present for this building type. One more unit fits when the room is
        /// at least its Population.
        /// </summary>
        bool checkPupolation() {
            string uid = Singleton<ArmyModel>.Instance.CurBuildingUid;
            int total = Singleton<BuildingModel>.Instance.GetBuildingByUid(uid).GetCapacity(CapacityType.Colony);
            int pupolation = Singleton<ArmyModel>.Instance.GetCurTrainPopulationByBuildingKey(uid) + Singleton<ArmyModel>.Instance.GetCurPopulationByBuildType(armyInfo.BuildingType);
            return (total - pupolation) >= this.armyInfo.Population;
        }

        /// <summary>
        /// Gets the population room as a whole number of units, then raises the count while the
        /// gold for (count + 1) units stays within the player's gold. Example: capacity 20 and used
        /// 14 with Population 2 give a cap of 3; if gold covers 2 units but not 3, the result is 2.
        /// A cap of 0 gives 0.
        /// </summary>
        int canTrainMaxNum() {
            string uid = Singleton<ArmyModel>.Instance.CurBuildingUid;
            int total = Singleton<BuildingModel>.Instance.GetBuildingByUid(uid).GetCapacity(CapacityType.Colony);
            int pupolation = Singleton<ArmyModel>.Instance.GetCurTrainPopulationByBuildingKey(uid) + Singleton<ArmyModel>.Instance.GetCurPopulationByBuildType(armyInfo.BuildingType);
            int maxNum = (total - pupolation) / armyInfo.Population;
            int[] res = armyInfo.NeedTrainCost;
            int[] tmpRes = new int[res.Length];
            int i = 0;
            // tmpRes is rebuilt from the unchanged base cost each pass, so it always holds the
            // cost of exactly i + 1 units.
            while (i < maxNum) {
                for (int j = 0; j < tmpRes.Length; j++) {
                    tmpRes[j] = res[j] * (i + 1);
                }
                int tmpGold = UtilMath.GetGoldByRes(tmpRes);
                if (tmpGold <= Singleton<RoleModel>.Instance.RoleInfo.Gold) {
                    i++;
                } else {
                    break;
                }
            }
            return i;
        }

        /// <summary>
        /// Passes when the gold equivalent of the batch plus one unit is within the player's gold.
        /// </summary>
        bool checkGold() {
            int costGold = getCostGold(toTrainNum + 1);
            return costGold <= Singleton<RoleModel>.Instance.RoleInfo.Gold;
        }

        /// <summary>
        /// Passes only when GetGoldByRes reports zero or less for the batch plus one, meaning no
        /// gold has to make up for the resources.
        /// </summary>
        bool checkRes() {
            int costGold = getCostGold(toTrainNum + 1);
            return costGold <= 0;
        }

        bool checkLevel() {
            if (armyInfo.Level < 1) {
                TinyTip.ShowTips("请到研究所解锁兵种");
                return false;
            }
            return true;
        }

        /// <summary>
        /// A queue with 5 or more entries is full. A building with no TrainInfo yet counts as
        /// empty.
        /// </summary>
        bool checkListCout() {
            string uid = Singleton<ArmyModel>.Instance.CurBuildingUid;
            TrainInfo info = Singleton<ArmyModel>.Instance.GetTrainInfo(uid);
            if (info != null && info.TrainItemList.Count >= 5) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Multiplies each entry of the array from NeedTrainCost by num and converts the result to
        /// gold with GetGoldByRes.
        /// </summary>
        public int getCostGold(int num) {
            int[] needRes = ArmyInfo.NeedTrainCost;
            for (int i = 0; i < needRes.Length; i++) {
                needRes[i] = needRes[i] * num;
            }
            return UtilMath.GetGoldByRes(needRes);
        }

        public void UpdateView() {
            if (armyInfo != null) {
                this.showIcon();
                this.showRes();
                this.showLevel();
            }
        }

        void showLevel() {
            this.levelLabel.text = "[0ffffd]Lv[-] " + armyInfo.Level.ToString();
        }

        /// <summary>
        /// Reads mineral from cost index 0, gas from index 1 and dark from index 3. Each entry is
        /// shown only when it is positive, and its label is written only then.
        /// </summary>
        void showRes() {
            int[] res = this.armyInfo.NeedTrainCost;
            int mineral = res[0];
            int gas = res[1];
            int dark = res[3];
            this.mineralGo.SetActive((mineral > 0));
            this.gasGo.SetActive((gas > 0));
            this.darkGo.SetActive((dark > 0));
            if (mineral > 0) {
                this.mineralGo.GetComponentInChildren<UILabel>().text = mineral.ToString();
            }
            if (gas > 0) {
                this.gasGo.GetComponentInChildren<UILabel>().text = gas.ToString();
            }
            if (dark > 0) {
                this.darkGo.GetComponentInChildren<UILabel>().text = dark.ToString();
            }
        }

        void showIcon() {
            ViewTool.SetSprite(this.sprite, this.armyInfo.Icon);
            // A unit still at level 0 is tinted black; checkLevel refuses to train it.
            this.sprite.color = (this.armyInfo.Level > 0) ? Color.white : Color.black;
        }

        /// <summary>
        /// Confirming adds one more unit to the batch before sending. Declining still sends what is
        /// already batched.
        /// </summary>
        private void OnPay(bool isSure, object args) {
            if (isSure) {
                this.toTrainNum++;
                this.send();
            } else {
              this.send();
            }
        }
        private void OnGotoGoldenCompass(bool isSure, object args) {
            if(isSure) {
                Singleton<ViewMgr>.Instance.Close<ArmyTrainPanel>();
                GoldenCompass.Open();
            }
        }

        /// <summary>
        /// Server data has arrived, so the 1.5 s fallback refresh set by send is cancelled.
        /// </summary>
        private void dataBack(int n, object o) {
            TimeManager.RemoveSchedule(updateScheduleId);
            updateScheduleId = -1;
        }


        void OnEnable() {
            GlobalDispatcher.Instance.AddListener(ArmyConst.ARMY_DATA_BACK, new NotifyHandler(dataBack), NotifyEntry.EntryPriority.NORMAL);
        }
        /// <summary>
        /// Stops the hold-to-repeat timer and the data listener while the item is hidden.
        /// </summary>
        void OnDisable() {
            this.removeSchedule();
            GlobalDispatcher.Instance.RemoveListener(ArmyConst.ARMY_DATA_BACK, new NotifyHandler(dataBack));
        }

        private void reset(object o) {
            ArmyController.ReqRefleshTrian(null);
        }

        void removeSchedule() {
            if (this.scheduleId > 0) {
                TimeManager.RemoveSchedule(this.scheduleId);
            }
            this.scheduleId = -1;
        }

        void removeSendSchedule() {
            if (this.sendScheduleId > 0) {
                TimeManager.RemoveSchedule(this.sendScheduleId);
            }
            this.sendScheduleId = -1;
        }

        private TrainInfo GetTrainInfo() {
            string uid = Singleton<ArmyModel>.Instance.CurBuildingUid;
           TrainInfo info = Singleton<ArmyModel>.Instance.GetTrainInfo(uid);
           return info;
        }

        /// <summary>
        /// Adds the count chosen in the resource-to-gold panel to the batch and sends it
        /// immediately.
        /// </summary>
        private void onConfirResToGold(int num) {
            toTrainNum += num;
            this.send();
        }

    }
}
