/*
 * Reads guide step rows from the "Guide" config by step id: where the highlight sits and how it
 * looks, the tip text, the ids of linked steps, and the condition and event id arrays that
 * NGCondition and NGEvent consume. Position-like columns are two-element arrays whose entries are
 * converted with Util.ToInt into Vector2 or Int2.
 */
using UnityEngine;

namespace Sword
{
	public class NewbieConfig:SingletonConfig<NewbieConfig>
	{
		public NewbieConfig() : base("Guide")
		{
		}

		public string GetNodePath(string id)
		{
			return GetCfg(id)["node"] as string;
		}
		
		public NodeDirection GetNodeDirection(string id)
		{
			return (NodeDirection)Util.ToInt(GetCfg(id)["uiDirection"]);
		}

		public Vector2 GetNodeOffset(string id)
		{
			// Unlike GetCoor and GetTipTextPos, there is no empty-array check here, so the column
			// needs two entries.
			object[] pos = GetCfg(id)["uiOffsetPos"] as object[];
			var vec = Vector2.zero;
			vec.x = Util.ToInt(pos[0]);
			vec.y = Util.ToInt(pos[1]);
			return vec;
		}

		public Vector2 GetCoor(string id)
		{
			object[] pos = GetCfg(id)["coor"] as object[];
			// An empty coor array means no coordinate and yields (0,0).
			if(pos.Length == 0)
			{
				return Vector2.zero;
			}
			var vec = Vector2.zero;
			vec.x = Util.ToInt(pos[0]);
			vec.y = Util.ToInt(pos[1]);
			return vec;
		}
		
		public NodeType GetNodeType(string id)
		{
			return (NodeType)Util.ToInt(GetCfg(id)["nodeType"]);
		}

		public Int2 GetSize(string id)
		{
			Int2 size = new Int2(0,0);
			object[] sizeObj = GetCfg(id)["size"] as object[];
			size.x = Util.ToInt(sizeObj[0]);
			size.y = Util.ToInt(sizeObj[1]);
			return size;
		}

		/// <summary>
		/// The as casts in the id getters give null instead of throwing when the column is not a
		/// string.
		/// </summary>
		public string GetNextID(string id)
		{
			return GetCfg(id)["nextID"] as string;
		}

		public object[] GetStartCondition(string id)
		{
			return GetCfg(id)["startCondID"] as object[];
		}

		public object[] GetEndCondition(string id)
		{
			return GetCfg(id)["endCondID"] as object[];
		}

		public object[] GetStartEventList(string id)
		{
			return GetCfg(id)["eventStart"] as object[];
		}
		
		public object[] GetEndEventList(string id)
		{
			return GetCfg(id)["eventEnd"] as object[];
		}

		public string GetEndID(string id)
		{
			return GetCfg(id)["endID"] as string;
		}

		public string GetRollbackID(string id)
		{
			return GetCfg(id)["rollbackID"] as string;
		}

		public string GetStoryTextID(string id)
		{
			return GetCfg(id)["text"] as string;
		}

		public string GetTipText(string id)
		{
			// ToString, unlike the as casts, also turns a numeric tip into text.
			return GetCfg(id)["tipText"].ToString();
		}
		
		public Vector2 GetTipTextPos(string id)
		{
			object[] pos = GetCfg(id)["tipTextPos"] as object[];
			if(pos.Length == 0)
			{
				return Vector2.zero;
			}
			var vec = Vector2.zero;
			vec.x = Util.ToInt(pos[0]);
			vec.y = Util.ToInt(pos[1]);
			return vec;
		}
	}
}
