/*
 * Opens the info popup for the first star in the user's owned list under the space panel, or shows
 * a tip when the user owns none.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpaceOccupy
{
	
	public static void Open()
	{
        List<SpaceDataManager.Star> myStarList = SpaceDataManager.GetInstance().GetMyStars();
        if (null == myStarList || myStarList.Count <= 0)
        {
            TinyTip.ShowTips("你还没有占领星球");
            return;
        }
        SpaceDataManager.Star star = myStarList[0];
        SpaceStarInfo.ShowStarInfo(star, SpaceConsts.PATH_SPACE_PANEL);
	}
	
	public static void Close()
	{
	}
}
