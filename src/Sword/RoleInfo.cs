/*
 * Holds one player's account fields and resource totals. Each resource getter adds a stored base
 * amount to its extra amount, and the level is derived from experience.
 */
namespace Sword
{
    /// <summary>
    /// 玩家信息
    /// </summary>
    public class RoleInfo
    {
        // 基本信息
        public int Id;

        public string UserName;
        public string UserPassword;
        public string NickName;

        // 当前资源
        private int _mineral; // 矿
        private int _gas; // 气
        public int Gold; // 金币/钻石
        private int _dark; // 暗物质

        // 额外资源
        public int ExtraMineral;
        public int ExtraGas;
        public int ExtraDark;

        // 等级
        private int _level;

        // 当前经验
        public int Exp;

        // 当前军功
        public int Jungong;

        // 资源数
        public int Mineral
        {
            // Reading adds the extra amount, but writing stores only the base; after setting 100
            // with ExtraMineral 20, Mineral reads 120.
            get { return _mineral + ExtraMineral; }
            set { _mineral = value; }
        }

        public int Gas
        {
            get { return _gas + ExtraGas; }
            set { _gas = value; }
        }

        public int Dark
        {
            get { return _dark + ExtraDark; }
            set { _dark = value; }
        }

        public int Vip
        {
            get { return Singleton<VipModel>.Instance.RealLevel; }
        }

        public int Level
        {
            get
            {
                // Level is computed from Exp through ExpInfo on every read.
                return ExpInfo.GetLevelByExp(Exp);
            }
            set { _level = value; }
        }

        public int[] Res
        {
            // A new array is built on each read, ordered Mineral, Gas, Gold, Dark, and each total
            // includes its extras.
            get { return new[] { Mineral, Gas, Gold, Dark }; }
        }

        public bool IsResCapactiyEnough
        {
            get { return ExtraMineral + ExtraGas + ExtraDark <= 0;}
        }

        //初次被掠夺
        public bool IsFirstLessRes = true;
    }
}
