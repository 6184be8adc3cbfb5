/*
 * Holds spreadsheet-style data as a ScriptableObject: a list of named sheets, each a list of Param
 * rows. A row carries an id, asset path, level, price, skill, name, a special string and several
 * boolean flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChickData : ScriptableObject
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
        public int id;
        public string path;
        public int level;
        public int price;
        public string skill;
        public string name;
        public bool dropRare1;
        public bool dropRare2;
        public bool dropRare3;
        public bool summon;
        public bool egg;
        public bool shoot;
        public bool shootRare1;
        public bool shootRare2;
        public string spceial;
    }
	
	/// <summary>
	/// Starts empty rather than null, so code that reads it can loop without a null check.
	/// </summary>
	public List<Sheet> sheets = new List<Sheet>();
}
