/*
 * Holds one treasure chest's position and loot settings, which Reward.AddToReward reads for level,
 * size, eqlist, script and OnlyScript. It is built fresh at a map point, from a single
 * space-separated line, or from a labelled block in a stream; Save writes that block in the same
 * label format. Draw and Remove manage its chest GameObject.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
namespace ZaldaLio
{
public class Treasure
{
	public string ID;//ID To save and load
	public Vector2 pos;
	public string eqlist="Equipments";
	public string script=string.Empty;
	public string Skill=string.Empty;
	public bool OnlyScript;
	public bool Picklock;
	public int level;
	public int NumMagObj;
	public int NumPartyMagObj;
	public float size;
	public GameObject GO;
	
	public Treasure(Vector2 p)
	{
	ID=GD.GenerateID("TREA");
	pos = p;
	level=GD.adventure.ForLevelMin;
	size=1;
	}
	/// <summary>
	/// Builds a treasure for loot rolls only, with no ID or position set.
	/// </summary>
	public Treasure(int lv,float sz)
	{
		level=lv;size=sz;
	}

	public Treasure(string line,int Format = 0 )
	{
		// Format 0 expects ID, position, level, size and equipment list in that order; other
		// formats leave the defaults.
		List<string> words = sr.WordsFromLine(line);
		if(Format == 0)
		{
			ID = words[0];
			pos = mt.GetVector2(words[1]);
			level = int.Parse(words[2]);
			size = mt.GetNum(words[3]);
			eqlist = words[4];
		}
	}
	public Treasure(StreamReader file)
	{
		string line;
		string l="";
		bool end=false;
		eqlist="Equipments";
		script=string.Empty;
		Skill = string.Empty;
		while(!end)
		{
		line = file.ReadLine();
			if(line==null){end=true;break;}
			// A line starting with * names the label that applies to the value lines after it;
			// every * in it is stripped.
			if(line.Length>0&&line[0]=='*')//label
			{ l=line.Replace("*",string.Empty);}
			else{
			if(l=="ID"){ID=line;}
			if(l=="pos"){pos=mt.GetVector2(line);}
			if(l=="level"){level=mt.GetInt(line);}
			if(l=="NumMagObj"){NumMagObj=mt.GetInt(line);}
			if(l=="NumPartyMagObj"){NumPartyMagObj=mt.GetInt(line);}
			if(l=="size"){size=mt.GetNum(line);}
			if(l=="eqlist"){eqlist=line;}
			if(l=="OnlyScript"){OnlyScript=mt.GetBool(line);}
			if(l=="skill"||l=="Skill"){Skill=line;}
			if(l=="Picklock"){Picklock=mt.GetBool(line);}
			if(l=="script")
			{
				script=sr.GetTextFromFile(file);
				if(OnlyScript){mt.d("                                   Tresure script : "+script);}
				// The script reader consumes its block, so the label is cleared to keep later
				// lines from matching any field.
				l=string.Empty;
			}
			}
		// Reading stops at the *EndTreasure label or at the end of the stream.
		if(l=="EndTreasure"){end=true;}
		}
	}
	public void Draw()
	{
		if(GO==null)
		{
			GO = (GameObject)GameObject.Instantiate(Resources.Load("TreasureChest"));
		}
		GO.transform.position = mt.V2toV3(pos,true)+new Vector3(0,.2f,0);
		GO.transform.parent=GD.LocationsGO.transform;

	}

	public void Save(StreamWriter file)
	{

		file.WriteLine("*ID");
		file.WriteLine(ID);
		file.WriteLine("*pos");
		file.WriteLine(mt.GetString(pos));
		file.WriteLine("*level");
		file.WriteLine(mt.GetString(level));
		file.WriteLine("*NumMagObj");
		file.WriteLine(mt.GetString(NumMagObj));
		file.WriteLine("*NumPartyMagObj");
		file.WriteLine(mt.GetString(NumPartyMagObj));
		file.WriteLine("*size");
		file.WriteLine(mt.GetString(size));
		file.WriteLine("*eqlist");
		file.WriteLine(eqlist);
		file.WriteLine("*OnlyScript");
		file.WriteLine(mt.GetBoolString(OnlyScript));
		file.WriteLine("*Skill");
		file.WriteLine(Skill);
		file.WriteLine("*Picklock");
		file.WriteLine(mt.GetBoolString(Picklock));
		file.WriteLine("*script");sr.WriteTextToFile(file,script);
		file.WriteLine("*EndTreasure");

	}
	public bool InsideSelection()//For editor
	{
		if(pos.x > EA.Selection.LowX()&& pos.y>EA.Selection.LowZ()&&pos.x<EA.Selection.HighX()&&pos.y<EA.Selection.HighZ())
		{
			return true;
		}else{return false;}
	}
	public void Remove()
	{
		// The treasure leaves GD.map.Treasures only when it has a chest object.
		if(GO!=null)
		{
			UnityEngine.Object.DestroyImmediate(GO);
			GD.map.Treasures.Remove(this);
		}
		

	}
	public void RemoveGO()
	{
		if(GO!=null)
		{
			UnityEngine.Object.DestroyImmediate(GO);		
		}
	}
}
}
