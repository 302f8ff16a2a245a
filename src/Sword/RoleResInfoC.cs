/*
 * Links a header and a resource bar. Awake attaches RoleInfoC to the UserInfo child and RoleResC
 * to the UserRes child. UpdateView then pushes one RoleInfo into both, and each setter redraws its
 * own view.
 */
using UnityEngine;

namespace Sword
{
    public class RoleResInfoC : MonoBehaviour
    {
        private RoleInfoC RoleInfoC;
        private RoleResC RoleResC;

        private RoleInfo _roleInfo;

        void Awake()
        {
            RoleInfoC = NGUITools.AddMissingComponent<RoleInfoC>(GameObjectUtil.GetChild(gameObject, "UserInfo"));
            RoleResC = NGUITools.AddMissingComponent<RoleResC>(GameObjectUtil.GetChild(gameObject, "UserRes"));
        }

        public RoleInfo RoleInfo
        {
            get
            {
                if (_roleInfo == null)
                {
                    _roleInfo = Singleton<RoleModel>.Instance.RoleInfo;
                }
                return _roleInfo;
            }
            set
            {
                _roleInfo = value;
                UpdateView();
            }
        }

        public void UpdateView()
        {
            // Setting the same RoleInfo on both keeps the two halves showing the same player; it
            // defaults to RoleModel's shared info.
            RoleInfoC.RoleInfo = RoleInfo;
            RoleResC.RoleInfo = RoleInfo;
        }
    }
}
