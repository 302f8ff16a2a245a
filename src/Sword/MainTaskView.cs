/*
 * Shows the current task from the task model: its name, description, icon and reward cells, plus a
 * claim button that only works once the task is finished. Init wires the button and tags each
 * reward cell with a reward type. Refresh redraws everything from TaskModel's TaskDisplay and must
 * run after Init, which sets GridReward. Pressing the button only sends the claim request; the
 * view changes the next time Refresh is called.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Sword
{
    public class MainTaskView : ComUIView
    {
        private UIGrid GridReward; //奖励列表的父节点

        protected override void Disable() { }
        protected override void Enable() { }

        protected override void Init()
        {
            loader.RegisterButtonEvent(Node.btn_get, TouchGet);
            loader.GetGameObject(Node.lbl_get).AddComponent<ToggleColor>();
            loader.GetGameObject(Node.btn_get).AddComponent<ToggleColor>().color = Color.black;
            GridReward = GameObjectUtil.GetChild<UIGrid>(gameObject, "ogrid_");
            List<Transform> children = GridReward.GetChildList();
            for (int i = 0, max = children.Count; i < max; i++)
            {
                // The reward type comes from child order: the first child gets type 0, the second
                // type 1, and so on.
                children[i].gameObject.AddComponent<TaskRewardItem>().Type = (TaskRewardType)i;
            }
            GridReward.hideInactive = true;
        }

        protected override void LoadNames()
        {
            loader.AddNames<Node>();
        }

        protected override void Refresh(object param)
        {
            loader.SetLabelText(Node.lbl_name, Singleton<TaskModel>.Instance.TaskDisplay.Name);
            loader.SetLabelText(Node.lbl_desc, Singleton<TaskModel>.Instance.TaskDisplay.Desc);

            bool canGet = Singleton<TaskModel>.Instance.TaskDisplay.Status == TaskModel.TaskStatus.Finish;

            loader.GetComp<ToggleColor>(Node.lbl_get).Toggle(!canGet);
            loader.GetComp<ToggleColor>(Node.btn_get).Toggle(!canGet);
            loader.GetComp<UILabel>(Node.lbl_get).applyGradient = canGet;
            loader.GetComp<UIButton>(Node.btn_get).enabled = canGet;

            // Passing true includes inactive cells, so hidden rewards are updated too. Reposition
            // runs after all updates, and because hideInactive is set, the grid lays out only the
            // cells still active.
            TaskRewardItem[] array = GridReward.gameObject.GetComponentsInChildren<TaskRewardItem>(true);
            foreach (TaskRewardItem cell in array)
            {
                cell.UpdateData();
            }
            GridReward.Reposition();

            ViewTool.SetSprite(loader.GetComp<UISprite>(Node.spr_icon), SingletonConfig<TaskConfig>.Instance.GetSpriteName(Singleton<TaskModel>.Instance.TaskDisplay.ID));
        }

        private void TouchGet()
        {
            TaskController.ReqGetReward();
        }

        private enum Node
        {
            spr_icon,
            lbl_name,
            lbl_desc,
            lbl_get,
            btn_get,
        }
    }
}
