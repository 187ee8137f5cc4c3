/*
 * Places one tree: its size picks a prefab family, and Draw instantiates that prefab scaled to the
 * size. MakeObstacle turns it into a collision obstacle, so Draw must come first. Write and the
 * one-line constructor share a seven-field text format.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
namespace ZaldaLio
{
public class Tree
{

	public Vector2 pos;
	public float rot;
	public float size;
	public int seed;
	public int level;
	public string style;
	public bool mapgen;
	public GameObject GO;

	public static int Bush = 1;
	public static int Shrub = 4;
	public static int Small = 4;
	public static int Average = 6;
	public static int Big = 4;
	
	public Tree(string styl,Vector2 p,float sz,float szvar,int sd)
	{
		pos=p;
		rot=mt.rndf(360f);
		seed=sd;
		// Seeding here makes the size variation and model choice repeat for the same seed.
		mt.SetSeed(seed);
		size=sz*mt.srndf(1-szvar,1+szvar);
		style=GetModel();
	}
	public Tree(string line,int Format = 0)
	{
		List<string> words = sr.WordsFromLine(line);
		if(Format == 0)
		{
			style  = words[0];
			pos    = new Vector2(mt.GetNum(words[1]),mt.GetNum(words[2]));
			rot    = mt.GetNum(words[3]);
			seed   = int.Parse(words[4]);
			size   = mt.GetNum(words[5]);
			mapgen = mt.GetBool(words[6]);
		}
	}
	public string Write()
	{
		return style+" "+mt.GetString(pos.x)+" "+mt.GetString(pos.y)+" "+mt.GetString(rot)+" "+seed.ToString()+" "+mt.GetString(size)+" "+mt.GetBoolString(mapgen);
	}
	public void Draw()
	{
		if(GO==null)
		{
			GameObject tree = (GameObject)Resources.Load(style);
			if(tree!=null){
			GO = GameObject.Instantiate(tree) ;
			GO.transform.localScale = GetScale();
			// Yaw comes from the seeded generator, not from rot.
			GO.transform.localEulerAngles=new Vector3(0,mt.srndf(360),0);
			GO.transform.parent=GD.TreesGO.transform;
			}
		}
		if(GO!=null)
		{
			GO.transform.position = mt.V2toV3(pos,0);
		}

	}

	public Obstacle MakeObstacle()
	{
		// The half-width is the collider's x extent plus 0.1, times the current scale.
		float sz = GO.GetComponent<CapsuleCollider>().bounds.extents.x+.1f;
		Obstacle o=new Obstacle(pos,new Vector2(sz,sz)  *GetScaleFloat(),0,false);
		o.pmGO.name="Tree";
		return o;
	}
	public string GetModel()
	{
		// Thresholds pick the family, then a numbered variant up to its count; for example, size 7
		// gives a SmallTree variant.
		if(size<=2){return "Bush"+mt.srnd(1,Tree.Bush);}
		if(size<=5){return "Spruce"+mt.srnd(1,Tree.Shrub);}
		if(size<=10){return "SmallTree"+mt.srnd(1,Tree.Small);}
		if(size<=14){return "AverageTree"+mt.srnd(1,Tree.Average);}
		return "BigTree"+mt.srnd(1,Tree.Big);
	}
	
	public float GetScaleFloat()
	{
		return GetScale().x ;
	}
	public Vector3 GetScale()
	{
		Vector3 size=GO.GetComponent<Renderer>().bounds.size;

		// Scale is the target size over the mean bounds edge: bounds of 2, 4 and 3 average 3, so
		// size 9 gives scale 3.
		float ss=(size.x+size.y+size.z)/3;
		float sc=(this.size/ss);
		return new Vector3(sc,sc,sc);	
	}
	public bool InsideSelection()
	{
		if(pos.x > EA.Selection.LowX()&& pos.y>EA.Selection.LowZ()&&pos.x<EA.Selection.HighX()&&pos.y<EA.Selection.HighZ())
		{
			return true;
		}else{return false;}
	}
}
}
