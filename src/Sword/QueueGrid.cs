/*
 * Building queue slots show an add marker while the slot is unusable. On click they ask the queue
 * view to list props for that slot. Each subclass supplies the usable test and the PropsType it
 * sends, and Refresh rechecks at once and then every second.
 */
using UnityEngine;

namespace Sword
{
    public class ItemQueueGrid : QueueGrid
    {
        protected override bool IsCanUse()
        {
            // Usable while GetCDSeconds of TimeSecondQueue is not negative.
            return UtilTime.GetCDSeconds(BuildingQueueModel.Instance.TimeSecondQueue) >= 0;
        }

        public override void TouchAdd()
        {
            Util.print (this, this, "touch add");

            // BuildingQueueView.Refresh reads this PropsType and lists the matching props.
            GlobalDispatcher.Instance.Dispatch(BuildingQueueModel.Const.Notify.RefreshBuildingQueueView, PropsType.BuildingQueue);
        }
    }

    public class VIP3QueueGrid : QueueGrid
    {
        public override void TouchAdd()
        {
            Util.print (this, this, "TouchAdd");

            GlobalDispatcher.Instance.Dispatch(BuildingQueueModel.Const.Notify.RefreshBuildingQueueView, PropsType.VIPTime);
        } 

        protected override bool IsCanUse()
        {
            return BuildingQueueModel.Instance.IsVIP3QueueEnable;
        }
    }

    public class VIP8QueueGrid : QueueGrid
    {
        public override void TouchAdd()
        {
            Util.print (this, this, "TouchAdd");

            GlobalDispatcher.Instance.Dispatch(BuildingQueueModel.Const.Notify.RefreshBuildingQueueView, PropsType.VIPTime);
        } 

        protected override bool IsCanUse()
        {
            return BuildingQueueModel.Instance.IsVIP8QueueEnable;
        }
    }

/// <summary>
/// BtnTouch and GOAdd must be assigned before Awake, which binds the click to TouchAdd.
/// </summary>
public abstract class QueueGrid : MonoBehaviour
    {
        public GameObject GOAdd;
        public UIButton BtnTouch;



        public abstract void TouchAdd();
        protected abstract bool IsCanUse();

        public void Awake()
        {
            EventDelegate.Add(BtnTouch.onClick, TouchAdd);
        }

        public virtual void Refresh()
        {
            // Cancelling first keeps repeated Refresh calls from stacking several timers.
            CancelInvoke("InvokeAdd");

            InvokeAdd();


            InvokeRepeating("InvokeAdd", 0, 1);
        }

        protected void InvokeAdd()
        {
            // The marker shows only while the slot cannot be used.
            GOAdd.SetActive(!IsCanUse());
        }

    }
}
