/*
 * Holds one buff's id, target, time and value, and reads its name and type from the item config
 * row for its id. That row is cached on first access.
 */
using System.Collections.Generic;
using Sword;

public class BuffInfo
{
    public string id;
    public string targetId;
    public int time;
    public string addValue;

    /// <summary>
    /// Filled on the first Config read and reused after that, so changing id later does not reload
    /// it.
    /// </summary>
    private Dictionary<object, object> _config;
    private Dictionary<object, object> Config
    {
        get
        {
            if (_config == null)
            {
                _config = SingletonConfig<BagConfig>.Instance.GetPropConfig(id);
            }
            return _config;
        }
    }

    public string Name { get { return Config["name"].ToString(); } }
    public int BuffType { get { return Util.ToInt(Config["type"]); } }
}
