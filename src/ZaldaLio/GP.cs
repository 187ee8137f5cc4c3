/*
 * Keeps the map's generation points (GP) and their point types, and turns each point's type
 * scripts into terrain edits and placed objects. A GP is created at a position, registers itself
 * in GD.map.GPList and gets a scene cube, or is rebuilt from one text line by the string
 * constructor; its links to other points are saved and restored as a separate line of IDs.
 * ExecuteOperations1 and ExecuteOperations2 reseed the shared random generator with the point's
 * seed and run the type's two scripts, the second tracing roads along links through
 * midpoint-displaced polylines. GPType and GPList read and write a "*Key" sectioned text format,
 * and GPList.GetGPType resolves a type across every list in GD.GPLists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace ZaldaLio
{
	/// <summary>
	/// A directed reference to another point, kept both as its ID and as an object; the string
	/// constructor leaves gp null until something resolves it.
	/// </summary>
	public class Link
	{
		public string ID;
		public GP gp;

		public Link(GP gpnt){
			gp = gpnt;
			ID = gp.ID;

		}

		public Link(string id){
			ID = id;
		}
	}

	public class GP
	{
		public GameObject GO;
		
		public string ID;
		public string modelID; //GPType 
		public Vector2 pos;
		public int seed;
		public Color color;
		public List<Link> links = new List<Link>();

		/// <summary>
		/// Adds the new point to GD.map.GPList. With makeid false the ID stays unset for the caller
		/// to fill, and sd of 0 means a random seed in 0..100000 is drawn instead.
		/// </summary>
		public GP(Vector2 p, string tp, bool draw = true, int sd = 0, bool makeid = true, bool save = true) 
		{
			if(makeid){ ID = GD.GenerateID("GP");} 
			pos = p;
			modelID = tp;
			color = GPList.GetGPType(modelID).color;
			if(sd == 0){ seed = mt.rnd(0, 100000);} else {seed = sd; }
			GD.map.GPList.Add(this);
			if(draw){Draw();}
		}
		
		/// <summary>
		/// Parses the format Write produces (ID, modelID, x, y, seed). Unlike the other constructor
		/// it neither registers the point in the map nor sets color or draws it.
		/// </summary>
		public GP(string line, int Format = 0)
		{
			List<string> w = sr.WordsFromLine(line);
			if(Format == 0){
				ID = w[0];
				modelID = w[1];
				pos = new Vector2(mt.GetNum(w[2]), mt.GetNum(w[3]));
				seed = int.Parse(w[4]);
			}
		}
		
		public GPType Type()
		{
			return GPList.GetGPType(modelID);
		}

		
		public string Write()
		{
			return ID + " " + modelID + " " + mt.GetString(pos.x) + " "+ mt.GetString(pos.y) + " "+ seed.ToString();
		}

		/// <summary>
		/// Gives this point's ID followed by each linked point's ID, the line ReadLinks expects.
		/// </summary>
		public string WriteLinks()
		{
			string a = ID;
			foreach(Link l in links){ a = a + " " + l.gp.ID; }
			return a;
		}

		/// <summary>
		/// Resolves each ID through GD.GetG P on the current map, so every point must already be
		/// loaded before links are read.
		/// </summary>
		public void ReadLinks(string line)
		{
			List<string> w = sr.WordsFromLine(line);
			foreach(string b in w.Skip(1)){
				// The first word, which WriteLinks writes as this point's own ID, is skipped.
				links.Add(new Link(GD.GetGP(GD.map, b)));
			}
		}
		/// <summary>
		/// The cube is created and colored only once; later calls just move it 16 units above the
		/// terrain position from mt.V2toV3 and reparent it under GD.GPGO.
		/// </summary>
		public void Draw()
		{
			if(GO == null){
				GO = (GameObject)GameObject.Instantiate(Resources.Load("GPcube"));
				Recolor();
			}
			
			GO.transform.position = mt.V2toV3(pos, true) + new Vector3(0, 16, 0);
			GO.transform.parent = GD.GPGO.transform;
		}

		/// <summary>
		/// Takes the type's current color if the type is still found, and applies it to the root
		/// renderer and to the second MeshRenderer that GetComponentsInChildren returns.
		/// </summary>
		public void Recolor()
		{
			if(GO != null){
				GPType tp = GPList.GetGPType(modelID);
				if(tp != null){
					color = tp.color;				
				}
				Material material = GO.GetComponent<MeshRenderer>().material;
				material.color = color;
				GO.GetComponentsInChildren<MeshRenderer>()[1].material.color = color;
			}

		}
		
		
		/// <summary>
		/// Drops links whose ID no longer resolves on the map. They are collected first because
		/// removing from links while enumerating it would throw.
		/// </summary>
		public void CheckLinks()
		{
			List<Link> toremove = new List<Link>();
			foreach(Link link in links){
				if(GD.GetGP(GD.map, link.ID) == null){
					toremove.Add(link);
				}
			}
			foreach(Link l in toremove){
				links.Remove(l);
			}
		}
		

		/// <summary>
		/// Unhooks this point from the map list and from other points' links, then destroys its
		/// cube. Each other point loses at most one link to it, which AddLink's duplicate check
		/// keeps sufficient.
		/// </summary>
		public void Remove(Map map)
		{
			map.GPList.Remove(this);
			foreach(GP d in map.GPList){
				Link ll = null;
				foreach(Link l in d.links){
					if(l.gp == this){ ll = l;}
				}
				if(ll != null){ d.links.Remove(ll);}
			}
			if(GO != null){ GameObject.Destroy(GO); }
		}
		
		public void ExecuteOperations1()
		{
			// Reseeding makes the script's placements repeat for the same seed. Words that consume
			// draws (unit seed and rotation, tree and rock seeds) therefore shift every later
			// result.
			mt.SetSeed(seed);
			GPType tp = GPList.GetGPType(modelID);
			foreach(string s in sr.GetLines(tp.script1)){
				List<string> x = sr.WordsFromLine (s);
				// Modifiers reset on each script line and only affect action words after them on
				// that line; for example "x3 %50 #tree" makes three tries, each placing a tree
				// with 50% odds.
				float r1 = 0; //Radious
				float r2 = 10;
				float rima = 5; //more alpha
				float rioma = 10; //less alpha
				float rims = 1; //more scale
				float rioms = 1; //less scale
				int chance = 100;
				int xsp = 1;
				foreach(string word in x){
					if(word[0]=='x'){
						xsp = mt.GetInt(word.Replace("x", string.Empty));
					}
					if(word[0]=='%'){
						chance = mt.GetInt(word.Replace("%", string.Empty));
					}
					if(word[0]=='p'){
						string pp =  word.Replace("p", string.Empty);
						r1 = sr.GetNumFromWord(pp,1);
						r2 = sr.GetNumFromWord(pp,2);
					}
					if(word[0]=='a'){ //alpha
						string aa =  word.Replace("a", string.Empty);
						rima = sr.GetNumFromWord(aa,1);
						rioma = sr.GetNumFromWord(aa,2);
					}
					if(word[0]=='s'){ //scale
						string ss = word.Replace("s", string.Empty);
						rims = sr.GetNumFromWord(ss,1);
						rioms = sr.GetNumFromWord(ss,2);
					}
					if(word[0]=='#'){ //un for each spot
						for(int y = 0; y < xsp; y++){
							if(mt.srnd(100) < chance){ //chance
								// The position, alpha and scale draws happen on every successful
								// try, whichever action word follows.
								Vector2 sp = mt.srndV2(pos, r2, r1);
								float dsa = mt.srndf(rima, rioma);
								float dsc = mt.srndf(rims, rioms);
								if(word.Contains("#unit") && !word.Contains("#unitflat")){
									string unitid = word.Replace("#unit_", string.Empty);
									Unit newunit = GD.map.PlaceUnit(unitid, mt.srnd(0, 100000), sp, mt.srnd(0, 359));
								}
								// The "#unit" test above excludes "#unitflat" words, so those
								// words are placed only here.
								if(word.Contains("#unitflat")){
									string unitid = word.Replace("#unitflat_", string.Empty);
									if(ter.CurTer.GetSlope(sp, 1, 1) < 0.4f){
										Unit newunit = GD.map.PlaceUnit(unitid, mt.srnd(0, 100000), sp, mt.srnd(0, 359));
									}
								}
								if(word.Contains("#paint")){
									string paintid = word.Replace("#paint_", string.Empty);
									ter.CurTer.PaintCircle(1, paintid, sp, (int)dsa, dsc, 0f, 0f, 0f, false, true, false);
								}
								if(word.Contains("#tree")){
									Tree tree = new Tree(EA.TreeStyle, sp, dsc, 1, mt.srnd(100000));
									tree.mapgen = true;
									GD.map.Trees.Add(tree);
									tree.Draw();
								}
								if(word.Contains("#rock")){
									Rock rock = new Rock(EA.RockStyle, sp, dsc, 1, mt.srnd(100000));
									rock.mapgen = true;
									GD.map.Rocks.Add(rock);
									rock.Draw();
								}
								// The loop runs while n is below the float scale, so a scale of
								// 2.3 places three paint instances within dsa of the spot.
								if(word.Contains("#pispot")){
									string pispot = word.Replace("#pispot_", string.Empty);
									for(int n = 0; n < dsc; n ++){
										PaintInst paintinst = new PaintInst(pispot, mt.srndV2(sp, dsa, 0), true);
										GD.map.PaintInstances.Add(paintinst);
										paintinst.Draw();
									}
								}
							}
						}
					}
					
				}
			}
		}
		
		/// <summary>
		/// Reads the same word syntax as ExecuteOperations1, but only "#road_" words act, tracing a
		/// road from this point to every resolved linked point.
		/// </summary>
		public void ExecuteOperations2()
		{
			mt.SetSeed(seed);
			GPType tp = GPList.GetGPType(modelID);
			foreach(string s in sr.GetLines(tp.script2)){
				List<string> x = sr.WordsFromLine (s);
				float r1 = 0; //Radious
				float r2 = 10;
				float rima = 5; //more alpha
				float rioma = 10; //less alpha
				float rims = 1; //more scale
				float rioms = 1; //less scale
				int chance = 100;
				int xsp = 1;
				foreach(string word in x){
					if(word[0]=='x'){
						xsp = mt.GetInt(word.Replace("x", string.Empty));
					}
					if(word[0]=='%'){
						chance = mt.GetInt(word.Replace("%", string.Empty));
					}
					if(word[0]=='p'){
						string pp =  word.Replace("p", string.Empty);
						r1 = sr.GetNumFromWord(pp,1);
						r2 = sr.GetNumFromWord(pp,2);
					}
					if(word[0]=='a'){ //alpha
						string aa =  word.Replace("a", string.Empty);
						rima = sr.GetNumFromWord(aa,1);
						rioma = sr.GetNumFromWord(aa,2);
					}
					if(word[0]=='s'){ //scale
						string ss = word.Replace("s", string.Empty);
						rims = sr.GetNumFromWord(ss,1);
						rioms = sr.GetNumFromWord(ss,2);
					}
					if(word[0]=='#'){ //un for each spot
						for(int y = 0; y < xsp; y++){
							if(mt.srnd(100) < chance){ //chance
								Vector2 sp1 = mt.srndV2(pos, r2, r1);
								float dsa = mt.srndf(rima, rioma);
								float dsc = mt.srndf(rims, rioms);
								if(word.Contains("#road")){
									string layer = word.Replace("#road_", string.Empty);
									
									foreach(Link link in links){
										GP gp = link.gp;
										if(gp != null){
                                            float dist = mt.Distance(gp.pos, pos);
                                            // Subdivision depth is dist*0.02 clamped to 1..3 and
                                            // truncated: 30 gives 1, 100 gives 2, 500 gives 3.
                                            // Midpoints may stray by dist*0.05, action points
                                            // jitter by 2, width is the alpha draw and paint
                                            // strength the scale draw.
                                            TraceRoad(layer, pos, gp.pos, (int)mt.Clamp(dist*0.02f, 1f, 3f), (dist)*0.05f, 2f, (int)dsa, dsc);
										}
									}
								}
							}
						}
					}
					
				}
			}
		}
		


		/// <summary>
		/// Links are one-way; the other point does not get a link back.
		/// </summary>
		public void AddLink(GP gp){
			if(HasLink(gp) == false){ links.Add(new Link(gp)); }
		}
		
		/// <summary>
		/// Compares object references, so a Link built from a bare ID (gp null) never matches.
		/// </summary>
		public bool HasLink(GP gp){
			foreach(Link link in links){
				if(link.gp == gp){return true; }
			}
			return false;
		}
		
		/// <summary>
		/// Removes every link to gp, not only the first.
		/// </summary>
		public void RemoveLink(GP gp){
			List<Link> ll = new List<Link>();
			foreach(Link link in links){
				if(link.gp == gp){ ll.Add(link); }
			}
			foreach(Link l in ll){ links.Remove(l); }
		}

		/// <summary>
		/// The point's y is its world Z, and the bounds are exclusive, so a point on the edge
		/// counts as outside.
		/// </summary>
		public bool InsideSelection(){
			if(pos.x > EA.Selection.LowX() && pos.y > EA.Selection.LowZ() && pos.x < EA.Selection.HighX() && pos.y < EA.Selection.HighZ()){ return true; }
			return false;
		}
		
		/// <summary>
		/// Lowers the terrain by 0.1 in a circle at each action point, spaced 0.5 apart and
		/// jittered by d2, and clears units and trees within size+2.
		/// </summary>
		public void TraceRiver(string layer, Vector2 start, Vector2 end, int size, int div, float d, float d2)
		{
			BetterList<Vector2> list = MakeLinePoints(start, end, div, d);
			BetterList<Vector2> list2 = MakeActionPointsList(list, 0.5f);
			int i = 0;
			foreach(Vector2 p in list2){
				Vector2 pp = mt.srndV2(p, d2);
				i++;
                ter.CurTer.RaiseCircle(pp, size, -0.1f, false);
                GD.map.RemoveUnitsRoad(pp, (size+2));
                GD.map.RemoveTreesCircle(pp, (size+2));
			}
		}

		/// <summary>
		/// Action points are spaced 0.08*sz apart (0.4 for sz 5). Each is softened eight times,
		/// painted, and cleared of units, trees, rocks and paintables within sz/2+2, which is 5 for
		/// sz 6.
		/// </summary>
		public void TraceRoad(string layer, Vector2 start, Vector2 end, int div, float d, float d2, int sz, float str)
		{
			BetterList<Vector2> list = MakeLinePoints(start, end, div, d);
			BetterList<Vector2> list2 = MakeActionPointsList(list, 0.08f*sz);
			foreach(Vector2 p in list2){
				Vector2 pp = mt.srndV2(p, d2);
                for (int rep = 1; rep <= 8; rep++)
                {
                    ter.CurTer.SoftenCircle(pp, sz, 100f, false);
                }
				GD.map.terrain.PaintCircleBasic(layer, pp, sz, str, false);
				GD.map.RemoveUnitsRoad(pp, ((float)sz*0.5f)+2);
				GD.map.RemoveTreesCircle(pp, ((float)sz*0.5f)+2);
				GD.map.RemoveRocksCircle(pp, ((float)sz*0.5f)+2);
				GD.map.RemovePaintablesCircle(pp, ((float)sz*0.5f)+2);
			}
		}

		/// <summary>
		/// Equalizes the terrain in a circle of the given size at each jittered action point spaced
		/// 0.5 apart.
		/// </summary>
		public void TraceCavern(string layer, Vector2 start, Vector2 end, int size, int div, float d, float d2)
		{
			BetterList<Vector2> list = MakeLinePoints(start, end, div, d);
			BetterList<Vector2> list2 = MakeActionPointsList(list, 0.5f);
			
			int i = 0;
			foreach(Vector2 p in list2){
				Vector2 pp = mt.srndV2(p, d2);
				i++;
				ter.CurTer.EqualizeCircle(pp, size, 6, 0, false);
			}
		}

		/// <summary>
		/// Walks the polyline in steps of adv, adding each step but not list[0] itself. The outer
		/// loop ends only through the break once every vertex is reached, so a one-point list gives
		/// an empty result.
		/// </summary>
		public BetterList<Vector2> MakeActionPointsList(BetterList<Vector2> list, float adv){
			BetterList<Vector2> ret = new BetterList<Vector2>();
			Vector2 pos = list[0];
			int i = 0;
			bool done = false;
			do{
				i++;
				if(i == list.size){
					break;
				}
				// Steps from pos toward list[i] by adv each pass, adding every step, until pos
				// equals list[i] exactly. This assumes mt.MovePoint lands exactly on the target;
				// if adv is zero (sz of 0 in TraceRoad), pos moves straight to list[i].
				do{
					pos = adv > 0 ? mt.MovePoint(pos, list[i], adv) : list[i];
					ret.Add(pos);
				}while(pos != list[i]);
			}while(done == false);
			return ret;
		}

		/// <summary>
		/// Each pass inserts a displaced midpoint into every segment, so the point count runs 2, 3,
		/// 5, 9, giving 2^div+1. The displacement d stays the same at every depth.
		/// </summary>
		public BetterList<Vector2> MakeLinePoints(Vector2 start, Vector2 end, int div, float d){
			BetterList<Vector2> list = new BetterList<Vector2>();
			list.Add(start);list.Add(end);
			for(int i = 0; i < div; i ++){
				list = ExpandLine(list, d);
			}
			return list;
		}
		
		/// <summary>
		/// The last point is added once, after its final segment; a list of fewer than two points
		/// yields an empty list.
		/// </summary>
		public BetterList<Vector2> ExpandLine(BetterList<Vector2> list, float d){
			BetterList<Vector2> ret = new BetterList<Vector2>();
			for(int i = 0; i <= list.size-2; i ++){
				ret.Add(list[i]);
				ret.Add(FindMiddlePoint(list[i], list[i+1], d));
				if(i == list.size-2){ret.Add(list[i+1]);}
			}
			return ret;
		}
		
		/// <summary>
		/// Reseeds the shared generator with this point's seed on every call, so a given pair of
		/// endpoints and d always give the same midpoint. Any seeded draw made after it continues
		/// from that reset state.
		/// </summary>
		public Vector2 FindMiddlePoint(Vector2 p1, Vector2 p2, float d){
			Vector2 ret = (p1 + p2) *0.5f;
			mt.SetSeed(seed);
			ret = mt.srndV2(ret, d);
			return ret;
		}

		/// <summary>
		/// Puts each selection ball on its selected point's cube, or parks it far below the map at
		/// y -3000 when nothing is selected. Only the first ball is checked before both are used.
		/// </summary>
		public static void DrawselGP(){
			
			if(ED.GPSelectionBall1 != null){
				if(EA.SelPnt1 != null && EA.SelPnt1.GO != null){
					ED.GPSelectionBall1.transform.position = EA.SelPnt1.GO.transform.position;	
				}
				else {ED.GPSelectionBall1.transform.position = new Vector3(0, -3000, 0);}
				if(EA.SelPnt2 != null && EA.SelPnt2.GO != null){
					ED.GPSelectionBall2.transform.position = EA.SelPnt2.GO.transform.position;	
				}
				else {ED.GPSelectionBall2.transform.position = new Vector3(0, -3000, 0);}			
			}
		}

		public static void RecolorAll()
		{
			foreach(GP g in GD.map.GPList){
				g.Recolor();
			}
		}
		
	}

	public class GPType
	{
		public Color color;
		public bool Links;
		public string Name;
		public string ID;
		public string script1;
		public string script2;
		
		/// <summary>
		/// A new type gets a fresh "GPT" ID, empty name and scripts, and a random color.
		/// </summary>
		public GPType()
		{
			ID = GD.GenerateID("GPT");
			Name = string.Empty;
			script1 = string.Empty;
			script2 = string.Empty;
			color = new Color(mt.rndf(0, 1), mt.rndf(0, 1), mt.rndf(0, 1));
		}

		/// <summary>
		/// A "*Key" line sets the mode and later lines fill that field. The script sections are
		/// read whole by sr.GetTextFromFile before the mode clears, and reading stops at
		/// "*EndGPType" or end of file.
		/// </summary>
		public GPType(StreamReader file)
		{
			string line;
			string curmode = string.Empty;
			int curlevel = 0;
			bool done = false;
			while(!done){
				line = file.ReadLine();
				if(line == null){done = true; break;}
				if(line.Count() > 0 && line[0] == '*'){ curmode = line.Replace("*", string.Empty); curlevel = 0;}
				else{
					if(curmode == "Name"){ Name = line;}
					if(curmode == "ID"){ ID = line;}
					if(curmode == "color"){ color = mt.GetColor(line);}
					if(curmode == "script1"){ script1 = sr.GetTextFromFile(file); curmode = string.Empty; }
					if(curmode == "script2"){ script2 = sr.GetTextFromFile(file); curmode = string.Empty; }
				}
				if(curmode == "EndGPType"){done = true;}
			}
		}

		public void Write(StreamWriter file){
			// The leading blank line is what makes GPList's reader, still in "GPTypes" mode, start
			// a new GPType for each entry.
			file.WriteLine();
			file.WriteLine("*Name"); file.WriteLine(Name);
			file.WriteLine("*ID"); file.WriteLine(ID);
			file.WriteLine("*color"); file.WriteLine(mt.GetString(color));
			file.WriteLine("*script1"); sr.WriteTextToFile(file, script1);
			file.WriteLine("*script2"); sr.WriteTextToFile(file, script2);
			file.WriteLine("*EndGPType");
		}
	}
	
	public class GPList
	{
		public string Name = string.Empty;
		public List<GPType> GPTypes = new List<GPType>();
		
		public GPList()
		{
		}
		
		
		/// <summary>
		/// Every non-star line seen in "GPTypes" mode hands the reader to a new GPType. That
		/// constructor consumes through its "*EndGPType", and the "*EndGPList" line ends the loop.
		/// </summary>
		public GPList(StreamReader file)
		{
			Name = string.Empty;
			GPTypes = new List<GPType>();
			string line;
			string curmode = string.Empty;
			int curlevel = 0;
			bool done = false;
			while(!done){
				line = file.ReadLine();
				if(line == null){done = true; break;}
				if(line.Count() > 0 && line[0] == '*'){ curmode = line.Replace("*", string.Empty); curlevel = 0;}
				else{
					if(curmode == "Name"){ Name = line;}
					if(curmode == "GPTypes"){GPTypes.Add(new GPType(file));}
				}
				if(curmode == "EndGPList"){done = true;}
			}
		}
		
		public void Write(StreamWriter file)
		{
			file.WriteLine(); file.WriteLine("*Name");
			file.WriteLine(Name); file.WriteLine("*GPTypes");
			foreach(GPType bp in GPTypes){ bp.Write(file);}
			file.WriteLine("*EndGPList");
		}

		public static GPList GetBPList(string s)
		{
			foreach(GPList bpl in GD.GPLists){
				if(bpl.Name == s){return bpl;}
			}
			return null;
		}
		/// <summary>
		/// Matches on Name or ID and returns the first hit across lists in GD.GPLists order, or
		/// null when none matches.
		/// </summary>
		public static GPType GetGPType(string s)
		{
			foreach(GPList bpl in GD.GPLists){
				foreach(GPType bp in bpl.GPTypes){
					if(bp.Name == s || bp.ID == s){return bp;}
				}
			}
			return null;
		}
	}
	
	public struct Size 
	{
		public int x;
		public int y;

		public Size(int xx, int yy){
			x = xx;
			y = yy;
		}
	}
}
