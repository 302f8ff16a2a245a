/*
 * Loads Config/Login/LoginAP.txt through the base JSON loader; Load adds no extra parsing.
 */
using MiniJSON;

namespace Sword
{
    public class ConfigLoginAP : IGameConfig
    {
        public ConfigLoginAP()
            : base()
        {
            ConfigName = "Login/LoginAP";
        }
        public override void Load()
        {
            base.Load();
        }
    }
}
