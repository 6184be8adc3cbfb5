/*
 * Holds named sheets of rows in a ScriptableObject, where each Param pairs a level with an exp
 * value.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExpData : ScriptableObject
{
	[System.Serializable]
	public class Sheet
	{
		public string name = string.Empty;
		public List<Param> list = new List<Param>();
	}
	
	[System.Serializable]
	public class Param
    {
		public int level;
		public int exp;
	}
	
	public List<Sheet> sheets = new List<Sheet>();
}
