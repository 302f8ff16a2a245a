/*
 * Holds seven public static lists of string IDs, one for each speed-up category named by its
 * field. The class has no methods, so callers read the lists directly. Because the lists are
 * mutable and shared, a change made by any caller is seen by every other reader.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildingSpeedUpConfig 
{
	
	public static List<string> BuildingSpeedUpIDs = new List<string>()
	{
		"10601001","10602001","10603001"
	};

	public static List<string> TraninArmySpeedUpIDs = new List<string>()
	{
		"10801001","10802001","10803001"
	};

	public static List<string> ResearchArmySpeedUpIDs = new List<string>()
	{
		"10701001","10702001","10703001"
	};

	public static List<string> ScienceSpeedUpIDs = new List<string>()
	{
		"10901001","10902001","10903001",
	};

	/// <summary>
	/// Unlike the first four lists, which hold three IDs each, this list and the next two each hold
	/// twelve.
	/// </summary>
	public static List<string> MineralSpeedUpIDs = new List<string>()
	{
		"11301001","11302001","11303001","11304001",
		"11301100","11302100","11303100","11304100",
		"11301200","11302200","11303200","11304200"
	};

	public static List<string> GasSpeedUpIDs = new List<string>()
	{
		"11401001","11402001","11403001","11404001",
		"11401100","11402100","11403100","11404100",
		"11401200","11402200","11403200","11404200"

	};
	
	public static List<string> DarkMatterSpeedUpIDs = new List<string>()
	{
		"11501001","11502001","11503001","11504001",
		"11501100","11502100","11503100","11504100",
		"11501200","11502200","11503200","11504200"
	};
}
