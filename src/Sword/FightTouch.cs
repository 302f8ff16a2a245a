/*
 * Decides whether a touch position may be used for the given landing type. Inner and outer
 * landings are limited to fixed rectangles on the x and z axes, while a full landing or any other
 * type is accepted.
 */
using UnityEngine;

namespace Sword
{
	class FightTouch : Singleton<FightTouch>
	{

		//红方半场
		int minYTouchInner = 5;
		int maxYTouchInner = 65;
		int minXTouchInner = -33;
		int maxXTouchInner = 70;


		//蓝方半场
		int minXTouchOutter = -33;
		int maxXTouchOutter = 70;
		int minYTouchOutter = -50;
		int maxYTouchOutter = -15;

		public bool IsCanTouch(Vector3 pos, LoginType type)
		{
			// The cast truncates toward zero, so x = -33.9 becomes -33 and still passes the
			// inclusive bounds.
			int vx = (int)pos.x;
			int vy = (int)pos.z;

			UtilLog.LogNormal(string.Concat("pos ", pos, " ",type));

			if (type == LoginType.LoginAll)
			{
				return true;
			}
			else
			{
				if (type == LoginType.LoginInner)
				{
					if ((vx >= minXTouchInner && vx <= maxXTouchInner) && (vy >= minYTouchInner && vy <= maxYTouchInner))
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				else if (type == LoginType.LoginOuter)
				{
					if ((vx >= minXTouchOutter && vx <= maxXTouchOutter) && (vy >= minYTouchOutter && vy <= maxYTouchOutter))
					{
						return true;
					}
					else
					{
						return false;
					}
				}
			}
			return true;
		}
	}
}
