/*
 * Event keys for fight start and end, hashed from fixed strings; FightController listens for
 * FIGHT_START.
 */
using UnityEngine;

namespace Sword
{
	class FightConfig
	{
		//战斗开始
		public static int FIGHT_START = "FIGHT_START".GetHashCode();

		public static int FIGHT_END = "FIGHT_END".GetHashCode();
	
	}
}
