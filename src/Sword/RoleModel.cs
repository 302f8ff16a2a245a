namespace Sword
{
    /// <summary>
    /// 玩家模型，意在提供通用的接口供外界访问玩家
    /// </summary>
    public class RoleModel:Singleton<RoleModel>
    {
        private RoleInfo _roleInfo;

        /// <summary>
        /// Created on first access, so callers never get null, and all readers share this single
        /// instance.
        /// </summary>
        public RoleInfo RoleInfo
        {
            get
            {
                if (_roleInfo == null)
                {
                    _roleInfo = new RoleInfo();
                }
                return _roleInfo;
            }
        }

        /// <summary>
        /// 是否角色等级≤10级
        /// </summary>
        /// <value><c>true</c> if this instance is role level less10; otherwise, <c>false</c>.</value>
        public bool IsRoleLevelLess10
        {
            // Counts level 10 itself as true, since Level comes from Exp.
            get { return RoleInfo.Level <= 10; }
        }
        
    }
}
