/*
 * Shows one reward amount of the displayed task, chosen by Type, and hides itself when that amount
 * is 0.
 */
using UnityEngine;

namespace Sword
{
    public class TaskRewardItem : MonoBehaviour
    {
        public TaskRewardType Type;

        public void UpdateData()
        {
            // DarkMatter and unknown types keep "0" and so stay hidden. Config amounts must be
            // integer text, or int.Parse throws.
            var num = "0";
            switch (Type)
            {
                case TaskRewardType.Gas:
                    num = Singleton<TaskModel>.Instance.TaskDisplay.Gas;
                    break;
                case TaskRewardType.Mineral:
                    num = Singleton<TaskModel>.Instance.TaskDisplay.Mineral;
                    break;
                case TaskRewardType.DarkMatter:
                    break;
                case TaskRewardType.Gold:
                    num = Singleton<TaskModel>.Instance.TaskDisplay.Gold;
                    break;
                default:
                    break;
            }
            gameObject.SetActive(int.Parse(num) != 0);
            gameObject.GetChild<UILabel>("Label").text =  num;
        }

        
    }
}
