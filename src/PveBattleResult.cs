/*
 * Holds one PVE battle outcome as a mutable data object that the result panel reads. It carries
 * the win flag, star count, destroy percentage, three resource amounts, current and next level,
 * and a list of used-soldier entries. A caller fills it through the full constructor, or through
 * the parameterless one plus setters, and then passes it to ShowResult. Every property is a plain
 * get/set over its backing field with no checks, so values such as negative stars pass through
 * unchanged.
 */
using UnityEngine;
using System.Collections;
using Sword;

/// <summary>
/// 封装PVE的4个战斗结果面板, 切换的方式只有如果配置了 title标签 也有总体的成功失败
/// 有4个按钮分别对应4个PVE关卡类型不同的动作
/// </summary>
public partial class PveBattleResult : MonoBehaviour {
    /// <summary>
    /// 奖励列表, 统一格式
    /// </summary>
    /// <param name="isWin">是否胜利</param>
    /// <param name="star">xx星</param>
    /// <param name="destroyPercent">摧毁百分比</param>
    /// <param name="crystal">晶体数量</param>
    /// <param name="darkmatter">暗物质数量</param>
    /// <param name="gas">气体数量</param>
    /// <param name="has_soldier">还有兵没</param>
    /// <param name="usedsoldier">tab {'icon':icon, 'level':level, 'count':count}</param>
    public class BattleResultBean {
        /// <summary>
        /// Decides which of the Win or Lost button and detail groups are shown, and whether the
        /// star step is scheduled at all.
        /// </summary>
        private bool isWin;
        private int star;
        /// <summary>
        /// Written as a plain integer into the destroy label, with no clamping or percent sign
        /// added.
        /// </summary>
        private int destryPercent;
        private int crystal;
        private int darkMatter;
        private int gas;
        /// <summary>
        /// OnWinNext treats Curlevel equal to Nextlevel as the last level; otherwise retry replays
        /// Curlevel and next requests Curlevel + 1.
        /// </summary>
        private int curlevel;
        private int nextlevel;
        private int hassoldier;
        /// <summary>
        /// Each entry is read as a Hashtable with an "icon" string and boxed int "count" and
        /// "level" values. Unboxing with (int) throws for any other boxed type. The panel reads
        /// Count directly, so pass an empty list when no soldiers were used.
        /// </summary>
        private ArrayList usedSoldiers = new ArrayList();
        private string teachStr = string.Empty;

        /// <summary>
        /// 奖励列表, 统一格式
        /// </summary>
        /// <param name="isWin">是否胜利</param>
        /// <param name="star">xx星</param>
        /// <param name="destroyPercent">摧毁百分比</param>
        /// <param name="crystal">晶体数量</param>
        /// <param name="darkmatter">暗物质数量</param>
        /// <param name="gas">气体数量</param>
        /// <param name="has_soldier">还有兵没</param>
        /// <param name="usedsoldier">tab {'icon':icon, 'level':level, 'count':count}</param>
        public BattleResultBean(
            bool isWin,
            int star,
            int destroyPercent,
            int crystal,
            int darkMatter,
            int gas,
            int curlevel,
            int nextlevel,
            int has_soldier,
            ArrayList usedSoldiers,
            string teachStr
            ) {
            this.isWin = isWin;
            this.star = star;
            this.destryPercent = destroyPercent;
            this.crystal = crystal;
            this.darkMatter = darkMatter;
            this.gas = gas;
            this.Curlevel = curlevel;
            this.Nextlevel = nextlevel;
            this.HasSoldier = has_soldier;
            // The list is stored by reference, so later changes by the caller show up in the
            // panel.
            this.usedSoldiers = usedSoldiers;
            this.teachStr = teachStr;
        }

        /// <summary>
        /// Leaves the defaults: not a win, all numbers 0, an empty soldier list and an empty teach
        /// string; getInstanceBean returns this form.
        /// </summary>
        public BattleResultBean() { }

        public bool IsWin {
            set {
                isWin = value;
            }
            get {
                return isWin;
            }
        }

        public int Star {
            set {
                star = value;
            }
            get {
                return star;
            }
        }

        public int DestryPercent {
            set {
                destryPercent = value;
            }
            get {
                return destryPercent;
            }
        }

        public int Crystal {
            set {
                crystal = value;
            }
            get {
                return crystal;
            }
        }

        public int DarkMatter {
            set {
                darkMatter = value;
            }
            get {
                return darkMatter;
            }
        }

        public int Gas {
            set {
                gas = value;
            }
            get {
                return gas;
            }
        }

        public int Curlevel {
            set {
                curlevel = value;
            }
            get {
                return curlevel;
            }
        }

        public int Nextlevel {
            set {
                nextlevel = value;
            }
            get {
                return nextlevel;
            }
        }

        public int HasSoldier {
            set {
                hassoldier = value;
            }
            get {
                return hassoldier;
            }
        }

        /// <summary>
        /// Has no backing field or setter and returns 0 for every instance.
        /// </summary>
        public float Randadd {
            get {
                return 0;
            }
        }

        public ArrayList UsedSoldiers {
            set {
                usedSoldiers = value;
            }
            get {
                return usedSoldiers;
            }
        }
        public string TeachStr
        {
            set
            {
                teachStr = value;
            }
            get
            {
                return teachStr;
            }
        }
    }
}
