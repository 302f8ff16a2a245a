/*
 * Config wrapper over the "VipEffect" table: looks up an entry by id, returns its icon or
 * description as text, and checks whether an id exists.
 */
using Sword;

namespace Sword
{
    public class VipEffectConfig : SingletonConfig<VipEffectConfig>
    {
        public VipEffectConfig():base("VipEffect") { }

        public string GetIcon(string id)
        {
            return GetCfg(id)["icon"].ToString();
        }
        public string GetDesc(string id)
        {
            return GetCfg(id)["desc"].ToString();
        }
        public bool ContainsKey(string id)
        {
            return GetAllCfg().ContainsKey(id);
        }
    }
}
