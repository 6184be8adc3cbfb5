/*
 * Loads the chick and experience tables from Resources once and sorts chick ids into static lookup
 * lists by their flags, so other code can read them without a reference to this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExternalData : MonoSingleton<ExternalData>
{
	public static List<int> unlockChickLevelList = new List<int>();
	public static List<int> dropRare1ChickList = new List<int>();
	public static List<int> dropRare2ChickList = new List<int>();
	public static List<int> dropRare3ChickList = new List<int>();
	public static List<int> summonMagicChickList = new List<int>();
	public static List<int> eggsChickList = new List<int>();
	public static List<int> shootChickList = new List<int>();
	public static List<int> shootRare1ChickList = new List<int>();
	public static List<int> shootRare2ChickList = new List<int>();

	public static ChickData chickData;
	public static ExpData expData;

	void Awake()
	{
		// Because of the static null check, only the first Awake fills the lists, and later
		// instances do not append duplicates.
		if( chickData == null )
		{
			chickData = Resources.Load("Data/ChickData") as ChickData;

			foreach( ChickData.Param param in chickData.sheets[0].list )
			{
				// A level is added for every row in sheet order, so index i holds row i's unlock
				// level. The other lists hold ids only for rows whose flag is set.
				unlockChickLevelList.Add(param.level);

				if( param.dropRare1 ) dropRare1ChickList.Add(param.id);
				if( param.dropRare2 ) dropRare2ChickList.Add(param.id);
				if( param.dropRare3 ) dropRare3ChickList.Add(param.id);
				if( param.egg ) eggsChickList.Add(param.id);
				if( param.summon ) summonMagicChickList.Add(param.id);
				if( param.shoot ) shootChickList.Add(param.id);
				if( param.shootRare1 ) shootRare1ChickList.Add(param.id);
				if( param.shootRare2 ) shootRare2ChickList.Add(param.id);

			}
		}

		if( expData == null ) 
		{
			expData = Resources.Load("Data/ExpData") as ExpData;
		}
	}
}
