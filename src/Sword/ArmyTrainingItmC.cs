/*
 * Shows one entry of the training queue, its unit icon and count, and cancels one unit of it on
 * click. Clicking first tries to remove a unit that exists only locally and has not been sent.
 * Only when there is none does it ask the server to cancel one. It then dispatches ARMY_LIST. The
 * count label also refreshes whenever CHANGE_TRAIN_NUM is dispatched.
 */
using UnityEngine;

namespace Sword {
    public class ArmyTrainingItmC : MonoBehaviour {
        TrainItem trainItem;
        UILabel numLabel;
        UISprite sprite;

        public TrainItem TrainItem {
            get {
                return this.trainItem;
            }
            // A null item is ignored, so the entry keeps showing its previous data.
            set {
                if (value != null) {
                    this.trainItem = value;
                    this.UpdateView();
                }
            }
        }

        void Awake() {
            this.numLabel = GameObjectUtil.GetChild<UILabel>(gameObject, "Num");
            this.sprite = GameObjectUtil.GetChild<UISprite>(gameObject, "SoldierIcon");
            UIButton component = base.gameObject.GetComponent<UIButton>();
            EventDelegate.Add(component.onClick, new EventDelegate.Callback(this.cancel));
        }

        void cancel() {
            // The TrainInfo of the current building must already exist here, since the entry comes
            // from its queue.
            bool isDeleted = Singleton<ArmyModel>.Instance.GetTrainInfo(Singleton<ArmyModel>.Instance.CurBuildingUid).DelLocalData(trainItem.ArmyType);
            if (!isDeleted) {
                ArmyController.ReqCancelTrain(Singleton<ArmyModel>.Instance.CurBuildingUid, this.trainItem.ArmyType, 1);
            }
            // Dispatched on both paths, so listeners redraw whether the cancel was local or sent
            // to the server.
            GlobalDispatcher.Instance.Dispatch(ArmyConst.ARMY_LIST, null);
        }

        public void UpdateView() {
            if (trainItem != null) {
                this.showIcon();
                this.showNum();
            }
        }

        void showNum() {
            this.numLabel.text = this.trainItem.Num.ToString();
        }

        void showIcon() {
            ViewTool.SetSprite(sprite, trainItem.ArmyInfo.Icon);
        }

        void OnEnable() {
            GlobalDispatcher.Instance.AddListener(ArmyConst.CHANGE_TRAIN_NUM, new NotifyHandler(changeNum), NotifyEntry.EntryPriority.NORMAL);
        }

        void OnDisable() {
            GlobalDispatcher.Instance.RemoveListener(ArmyConst.CHANGE_TRAIN_NUM, new NotifyHandler(changeNum));
       }


        /// <summary>
        /// The event argument is not read; the label just re-reads trainItem.Num, which is current
        /// only when the model changed this same object.
        /// </summary>
        private void changeNum(int n, object arg) {
            this.showNum();
        }

    }

}
