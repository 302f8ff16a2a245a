/*
 * Holds one bag item's id and count, fetching its config dictionary from BagConfig on first need
 * and reading typed values from it by key; reading IsNew also clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using Sword;

public class PropsInfo
{
	private Dictionary<object, object> _config;

	public string id;
	public int num;
	public bool  isNew = false;

	/// <summary>
	/// A read returns the flag and resets it to false, so only the first read after setting sees
	/// true.
	/// </summary>
	public bool IsNew{
		get{
			bool ret = isNew;
			isNew = false;
			return ret;
		}
		set{
			isNew = value;
		}
	}
	
	/// <summary>
	/// Fetched by id on first access; a null result is fetched again next time.
	/// </summary>
	private Dictionary<object, object> Config
	{
		get {
			if (_config == null) {
				_config = SingletonConfig<BagConfig>.Instance.GetPropConfig(id);
			}

			return _config;
		}
	}

	public PropsInfo(string id)
	{
		this.id = id;
	}

	//属性类型
	public int BuffType {
		get{
			return Util.ToInt(Config["type"]);
		}
	}

	public string Name {
		get{
			return Config["name"].ToString();
		}
	}
	
	public string Icon {
		get{
			return Config["iconName"].ToString();
		}
	}

	public string Desc {
		get {
			return Config["desc"].ToString();
		}
	}

	public int Price {
		get {
			return Util.ToInt(Config["price"]);
		}
	}

	public int FixedValue {
		get {
			return Util.ToInt(Config["addFixedValue"]);
		}
	}
	
	public float SubFixedValue {
		get {
			return Util.ToFloat(Config["subFixedValue"]);
		}
	}
	
	public float EffectTime {
		get {
			return Util.ToFloat(Config["effectTime"]);
		}
	}

	/// <summary>
	/// Only a stored value of exactly 1 counts as true.
	/// </summary>
	public bool CanUse {
		get {
			return Util.ToInt(Config["canUse"]) == 1;
		}
	}
	
	public bool CanAdd {
		get {
			return Util.ToInt(Config["overLap"]) == 1;
		}
	}

	public int Quality {
		get {
			return Util.ToInt(Config["quality"]);
		}
	}

}
