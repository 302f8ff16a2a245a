/*
 * Loads the login config from Config/Login/Login.txt through the base JSON loader, unchanged.
 */
using MiniJSON;

namespace Sword
{
    public class ConfigLogin : IGameConfig
    {
        public ConfigLogin()
            : base()
        {
            ConfigName = "Login/Login";
        }
        public override void Load()
        {
            base.Load();
        }
    }
}
