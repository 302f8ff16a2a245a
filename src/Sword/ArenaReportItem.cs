/*
 * Builds the one-line text of an arena battle report, choosing the wording by whether the local
 * user was the challenger. Colors use NGUI [RRGGBB]...[-] tags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Sword
{
    internal class ArenaReportItem : ComCacheObject
    {
        public void SetData(List<object> dataitem)
        {
            // Index 0 is the challenger id. A match means the local user attacked, so the text
            // names the defender from index 4 (rank) and index 5 (name).
            if ((string)dataitem[0] == ClientStore.GetUserId())
            {
                int winorfail = Convert.ToInt32(dataitem[6]);
                string wintext = string.Empty;
                // Only 1 counts as a win; any other value reads as a failure.
                if (winorfail == 1)
                {
                    wintext = "[51A3FF]挑战成功[-]";
                }
                else
                {
                    wintext = "[51A3FF]挑战失败[-]";
                }

                // A nonzero value at index 8 means the rank changed, and index 1 gives the new
                // rank shown.
                int rankchange = Convert.ToInt32(dataitem[8]);
                string ranktext = string.Empty;
                if (rankchange == 0)
                {
                    ranktext = "[51A3FF] , 排名不变[-]";
                }
                else
                {
                    ranktext = "[51A3FF] , 排名[-] [FDE989]上升[-] [51A3FF]到[-] [FDE989]" + Convert.ToInt32(dataitem[1]).ToString();
                }

                GetObject("label").gameObject.GetComponent<UILabel>().text = "[51A3FF]您挑战了排名为 " + Convert.ToInt32(dataitem[4]).ToString() + " 的[-] [FDE989]" + (string)dataitem[5] + "[-][51A3FF] , [-]" + wintext + ranktext;

            }
            else
            {
                // Here another player, named from index 2, challenged the local user, and a rank
                // change is worded as the user's rank dropping.
                int winorfail = Convert.ToInt32(dataitem[6]);
                string wintext = string.Empty;
                if (winorfail == 1)
                {
                    wintext = "[51A3FF] , 挑战成功[-]";
                }
                else
                {
                    wintext = "[51A3FF] , 挑战失败[-]";
                }

                int rankchange = Convert.ToInt32(dataitem[8]);
                string ranktext = string.Empty;
                if (rankchange == 0)
                {
                    ranktext = "[51A3FF] , 您的排名不变[-]";
                }
                else
                {
                    ranktext = "[51A3FF] , 您的排名 [89CEFD]下降[-] 到[89CEFD]" + Convert.ToInt32(dataitem[1]).ToString();
                }

                GetObject("label").gameObject.GetComponent<UILabel>().text = "[89CEFD]" + (string)dataitem[2] + "[-] [51A3FF]挑战了您[-]" + wintext + ranktext;
            }
        }
    }
}
