/*
 * Shows the world map in a window. A camera draws map quads, explored-area masks and markers, all
 * placed far below the scene, into a GUI render image, and CheckMouseClick handles panning,
 * zooming and clicks each time it is called while the window is visible. With curmap null the
 * camera looks at every global map laid out on a grid offset by -1000 in x; with curmap set it
 * looks at that single map centred at x = -2000. In game mode 1 clicks on travel icons move the
 * party, and in mode 2 the same window edits encounter points, opens or deletes maps and sets
 * their level ranges.
 */
using UnityEngine;
using System.Collections.Generic;
namespace ZaldaLio 
{
public static class MapWin 
{public static GuiWindow Win;
 /// <summary>
 /// Image holding the explored-area texture; CheckMouseClick calls its Update after rebuilding the
 /// explored image.
 /// </summary>
 public static GuiImage Mapimage;
 public static GuiImage mapmask;
 public static GuiButton butReturnToGlobalMap;
 public static GuiRenderImage GlobalImage;
 /// <summary>
 /// Party dot sprites; init fills slots 1 to 5.
 /// </summary>
 public static GuiSprite[] charicon = new GuiSprite[6];
 /// <summary>
 /// Object of the camera that renders the map into GlobalImage; the code moves it between the
 /// global layout near x = -1000 and the single-map layout at x = -2000.
 /// </summary>
 public static GameObject GlobalCamGO;
 public static Camera  GlobalCam;
 /// <summary>
 /// True while the multi-map layout is shown; CheckMouseClick recomputes it from curmap on each
 /// call.
 /// </summary>
 public static bool GlobalMode = false;
 /// <summary>
 /// Pan offset of the global camera, in world units on the x/z plane.
 /// </summary>
 public static Vector2 pcam;
 /// <summary>
 /// Orthographic size of the global camera, changed by the scroll wheel; a smaller value zooms in.
 /// </summary>
 public static float szcam = 10;
 public static GameObject ParentGO;
 /// <summary>
 /// Single-map quad, created once by PlaceSingleMapQuad and then reused for whichever map is shown.
 /// </summary>
 public static GameObject quad;
 /// <summary>
 /// First child of the single-map quad, which carries the explored mask drawn over the map.
 /// </summary>
 public static GameObject child;
 public static Material material;
 public static Texture2D texture;
 /// <summary>
 /// Party marker objects, one per party member, indexed in party.chars order.
 /// </summary>
 public static GameObject[] partyPos = new GameObject[7];
 public static Material[] partymat = new Material[7];
 /// <summary>
 /// The slot arrays below are indexed by a map's position in GD.adventure.maps, because
 /// PlaceMapQuads advances its index for every map, even one it skips. That gives room for 150
 /// maps.
 /// </summary>
 public static GameObject[] quads = new GameObject[150];
 public static GameObject[] FTquads = new GameObject[150];
 /// <summary>
 /// Mask child of each global quad, holding that map's explored texture.
 /// </summary>
 public static GameObject[] ch = new GameObject[150];
 public static Material[] mat = new Material[150];
 public static Texture2D[] tex = new Texture2D[150];
 /// <summary>
 /// Travel icons of the single-map view; PlaceSingleMapQuad destroys and rebuilds them on each
 /// call.
 /// </summary>
 public static List<GameObject> TPquads = new List<GameObject>();
 /// <summary>
 /// Map shown on its own; null means the global layout.
 /// </summary>
 public static Map curmap;

#region map quads

public static void init ()
 {
 // The 930-pixel render image fills the 950-pixel window with a 10-pixel border, and the mask
 // image sits in the same rectangle.
 Win = new GuiWindow("Window4", new Vector3 (500,10,100), new Size(950,950), false, false);
 GlobalImage = new GuiRenderImage(Win, new Vector3(10,10,250), new Size(930,930), "GlobalMap", false);
 mapmask = new GuiImage(Win, new Vector3(10,10,200), new Size(930,930));
 butReturnToGlobalMap = new GuiButton (MapWin.Win, gui.LongButton, new Vector3(440, 892, 250), "Return to Global Map", true);
 butReturnToGlobalMap.SetColor (col.darkred);
 butReturnToGlobalMap.TextColor = col.lightgrey;
 for (int i=1; i<=5; i++)
   {charicon[i] = new GuiSprite (MapWin.Win, "RedDot",  new Vector3 (0,0,0), 4,4,true, false);}
 // The camera must exist before any of the methods below run, because they all position it or
 // raycast through it.
 GlobalCamGO = GD.gameparams.GlobalMapCamGO;
 GlobalCam = GlobalCamGO.GetComponent<Camera>();
 }

public static void CheckMouseClick ()
 {if (Win.visible == false) return;
  party.MakeExploredImage ();
  mapmask.Update();
  string ButOver = gui.ButtonOver;
  // The return button clears curmap and rebuilds the global quads, so the GlobalMode test below
  // switches back to the multi-map view on this same call.
  if (input.mc1)
   if (ButOver == butReturnToGlobalMap.ID) 
    {curmap = null;
     PlaceMapQuads();
    }
 if (curmap == null) GlobalMode = true; else GlobalMode = false;
 if (GlobalMode)
   {butReturnToGlobalMap.ForceInvisible = true;
   #region move cam
    if (input.mb1)
     {
     // X of the mouse delta is negated. The step is scaled by szcam so a drag moves the view by a
     // similar share of the screen at any zoom, e.g. 100 pixels at szcam 10 pans 2 units.
     Vector2 mch = new Vector2 (-input.mmx, input.mmy);
     pcam += mch*0.002f*szcam;
     }
    // Camera height -500 sits above the quads at y -510 and the markers at y -508; pcam shifts it
    // across the global grid offset by -1000 in x.
    GlobalCamGO.transform.position = new Vector3(pcam.x, -500 , pcam.y) - new Vector3 (1000, 0, 0);
    // Scrolling up lowers the orthographic size, which zooms in. A step that would take the size to zero or below is ignored.
    float nszcam = szcam - Input.GetAxis("Mouse ScrollWheel") * 10f;
    if (nszcam > 0) szcam = nszcam;
    GlobalCam.orthographicSize = szcam;
   // Party markers follow each member's position on the party's current map, using the same index
   // order PlacePartyMarkers used to create them.
   if (GD.GameMode == 1)
    {int i=0;
     foreach (Actor ch in party.chars)
      {partyPos[i].transform.position = MarkerPositionGlobal (ch.pos, GD.map);
      i++;
      }
    }
  #endregion
  }
  if (!GlobalMode)
   {
   #region move cam local
   butReturnToGlobalMap.ForceInvisible = false;
   // The local quad is built on demand if curmap was set without PlaceSingleMapQuad having run.
   if (quad == null) PlaceSingleMapQuad ();
   GlobalCamGO.transform.position = new Vector3(0, -500 , 0) - new Vector3 (2000, 0, 0);
   // Size 2.8 shows 5.6 units vertically, a little more than the 4.6-unit map quad.
   GlobalCam.orthographicSize = 2.8f;
   if (GD.GameMode == 1)
    if (GD.map == curmap)
   {int i=0;
     foreach (Actor ch in party.chars)
      {partyPos[i].transform.position = MarkerPositionLocal (ch.pos);
      i++;
      }
     }
   #endregion
   }
   if (GD.GameMode == 1)
   ChangeMapQuad();

   if (GD.GameMode == 1) 
    if (input.mc2) 
      {
      if (!party.InCombat ())
      {
      Camera cam = GD.gameparams.GlobalMapCamGO.GetComponent<Camera> ();
      // Converts the mouse into pixels inside GlobalImage, then scales those pixels to a
      // 1024-by-1024 camera screen with y flipped. A click in the centre of the 930-pixel image
      // gives fr (465,465) and to (512,512).
      Vector3 fr = new Vector3 (input.mx*gui.mul-GlobalImage.ScreenPos.x, (input.my+gui.addy)*gui.mul - GlobalImage.ScreenPos.y);
      Vector3 to = new Vector3 (fr.x/GlobalImage.size.x*1024, 1024 - fr.y/GlobalImage.size.y*1024,0);
      Ray ray = cam.ScreenPointToRay (to); RaycastHit hit;
      // Icons are named by travel point ID, so the hit object's name is looked up directly as a
      // travel point.
      if (Physics.Raycast(ray, out hit, 1000, (int)GD.gameparams.sightmask))
      {
      string name = hit.transform.gameObject.name;
      TravelPoint tp = GD.GetTravelPoint (name);
      if (name != null && tp != null)
       {
       // A fast-travel point moves the party there and closes the window.
       if (tp.FastTravel)
        {party.TravelTo (tp.pos, tp.GetMap ());
         MakeVisible (false);}
       // A point whose destination is an interior entrance also moves the party to this point's
       // own position and map.
       if (GD.GetTravelPoint (tp.DestID) != null)
       if (GD.GetTravelPoint (tp.DestID).ToInterior)
        {party.TravelTo (tp.pos, tp.GetMap ());
         MakeVisible (false);}
       // An interior entrance does not move the party. It switches the view to the map of its
       // destination point, where PlaceSingleMapQuad shows that interior's discovered points.
       if (tp.ToInterior)
        {curmap = GD.GetMap( (GD.GetTravelPoint (tp.DestID)).mapID);
         PlaceSingleMapQuad ();}
       }
       }
      }
     }
   // Game mode 2 runs the ray on every call, not only on a click, so hovering a band shows its
   // help text.
   if (GD.GameMode == 2)
   {
      Camera cam = GD.gameparams.GlobalMapCamGO.GetComponent<Camera> ();
      Vector3 fr = new Vector3 (input.mx*gui.mul-GlobalImage.ScreenPos.x, (input.my+gui.addy)*gui.mul - GlobalImage.ScreenPos.y);
      Vector3 to = new Vector3 (fr.x/GlobalImage.size.x*1024, 1024 - fr.y/GlobalImage.size.y*1024,0);
      Ray ray = cam.ScreenPointToRay (to); RaycastHit hit;
      if (Physics.Raycast(ray, out hit, 1000, (int)GD.gameparams.sightmask))
      {
      string name = hit.transform.gameObject.name;
      // With Z held, right-clicking an encounter marker removes it. Marker names are encounter
      // IDs, so every map is scanned for a point with that ID and the last match is removed from
      // its map.
      if (Input.GetKey(KeyCode.Z))
       {
       if (string.IsNullOrEmpty (name) == false && name.StartsWith ("ENCPT"))
        {
        EncounterPoint  ep= null;
        EncounterPoint ep1 = GD.GetEncounterPoint (name);
        if (input.mc2)
        {
        Map m = null;
        foreach (Map b in GD.adventure.maps)
        foreach (EncounterPoint enpt in b.EncounterPoints)
        if (enpt.ID == name)
          {ep = enpt;
           m = b;
          }          if (ep != null)
             {
             m.EncounterPoints.Remove(ep);
             mt.d ("removed "+ep.ID);
             }
        // Markers are rebuilt so the removed point disappears at once.
        PlaceMapEncounterMarkers ();        }
       }
       }
       if (string.IsNullOrEmpty (name) == false && name.StartsWith ("BAND"))
        {
        // Hovering a band marker shows the leader's creature name and the band level; a left click
        // passes the band's CombatText to mt.d.
        Band bb = GD.GetBand (name);
        int lv = bb.GetLevel ();
        gui.Help ( GD.GetCreature ( bb.LeaderID).Name +" : " +lv,20,false);
        if (input.mc1)
        mt.d (bb.CombatText);
        }

      }
       // A second ray against the walk-on layer hits map quads, whose names end with the map ID
       // passed through sr.LastWord.
       if (Physics.Raycast(ray, out hit, 1000, (int)GD.gameparams.walkonmask))
      {if (Input.GetKey(KeyCode.Z))
       {
       string n =hit.transform.gameObject.name;
       Map mp = GD.GetMap (sr.LastWord (n));
       if (input.mc1)
       if (n != null && mp != null)
        {
        // Inverts the marker formula. The hit offset from the quad centre, within ±2.3 units, is
        // mapped back to 0–256 map units: the centre gives (128,128) and a hit 2.3 units right
        // gives x 256.
        Vector3 fn = new Vector3 (hit.point.x-hit.transform.position.x, hit.point.z-hit.transform.position.z);
        Vector2 v = new Vector2 ((2.3f+fn.x)/4.6f*256, (2.3f+fn.y)/4.6f*256);
        EncounterPoint enc = new EncounterPoint (v, null);
        mp.EncounterPoints.Add (enc);
        PlaceMapEncounterMarkers ();        }
        }
      else
       {string name1 =hit.transform.gameObject.name;
       Map m = GD.GetMap (sr.LastWord (name1));
       if (name1 != null && m != null)
       if (input.mc2)
       {
       GD.MapToLoad = m;
       MakeVisible(false);}
	   if (m != null && Input.GetKeyDown(KeyCode.R) && input.shift)
	   {
	   Map.DeleteMap(m);
	   PlaceMapQuadsEditor ();
       }
	   // With Alt held, left clicks shift the map's level range. The branches are not exclusive:
	   // with Shift and Ctrl both held three of them run, so 5-8 becomes 4-7, then 4-8, then 4-7.
	   if (m != null && input.alt)
	   {
	   if (input.mc1 && input.shift == false && input.ctrl == false)
	   {
		m.MinLevel++;
		m.MaxLevel++;
	   }
	   if (input.mc1 && input.ctrl == true)
	   {
		m.MinLevel--;
		m.MaxLevel--;
	   }
	   if (input.mc1 && input.shift == true)
	   {
	   m.MaxLevel++;
	   }
	   	   if (input.mc1 && input.shift == true &&input.ctrl == true)
	   {
	   m.MaxLevel--;
	   }
	   
	   // Keeps MinLevel at least one below MaxLevel; for example 6-6 becomes 5-6.
	   if(m.MinLevel > m.MaxLevel-1)
	   m.MinLevel = m.MaxLevel-1;
	   // Average level over bands of three or more creatures; smaller bands are left out of the
	   // average and of the range below.
	   float av = 0;
	   int k1 = 0;
       foreach (Band b1 in m.Bands)
        if (b1.creIDs.Count >=3)
        {av += b1.GetLevel ();
        k1++;
        }
       av /= k1;
	   int minl = 1000;
	   int maxl = -100;
	   k1 = 0;
       foreach (Band b1 in m.Bands)
        if (b1.creIDs.Count >=3)
        {int lv = b1.GetLevel (); 
		if (lv < minl) minl = lv;
		if (lv > maxl) maxl = lv;} 
		// The start values 1000 and -100 mean no band qualified, and they are shown as 0 and 1
		// instead.
		if (minl == 1000) minl = 0;
		if (maxl == -100) maxl = 1;
		     // The help line shows the default encounter group's name, or NULL GROUP, then the
		     // average and range of the bands, then the map's set range.
		     if (m.DefaultEncounterGrp != null && GD.GetEncounterGroup (m.DefaultEncounterGrp) != null)
		     gui.Help (GD.GetEncounterGroup (m.DefaultEncounterGrp).Name +"  LV "+av.ToString ("0.0") + "  (" +minl + " - " + maxl + ") -> ("+ m.MinLevel + "-" + m.MaxLevel+")", 20, false);
		     else	 gui.Help ("NULL GROUP" +"   LV "+av.ToString ("0.0") + "  (" +minl + " - " + maxl + ")-> ("+ m.MinLevel + "-" + m.MaxLevel+")", 20, false);

		}
        }
       }
    }
   }
 
 /// <summary>
 /// Replaces the current map's mask texture on its global quad with party.exploretex after
 /// rebuilding it. The method returns when that map's slot has no material or mask, as for a
 /// non-global map or one without a texture.
 /// </summary>
 public static void ChangeMapQuad ()
  {int k = GD.GetMapNum (GD.map.ID);

      if (mat[k]==null || ch[k]==null) return;
      ch[k].GetComponent<Renderer>().material.shader = Shader.Find ("Unlit/Transparent Cutout");
      party.MakeExploredImage();
      ch[k].GetComponent<Renderer>().material.mainTexture = party.exploretex;
 }
 
 public static void PlaceMapQuadsEditor ()
 {
 // Removes the previous travel icons by destroying their parent. Editor map quads are not parented
 // under MapParent, so each is destroyed through its map's MapQuad reference instead.
 if (GameObject.Find ("MapParent") != null) 
 Component.Destroy (GameObject.Find ("MapParent"));
 ParentGO = new GameObject ("MapParent");
 int k = 0;
 party.SaveExplored();
 foreach (Map b in GD.adventure.maps)
 {
 b.LoadTexture (false);
 // Each global map with a texture becomes a quad at Coord times 5 units, e.g. Coord (2,3) lands at
 // (-990, -510, 15). Maps are shown in full, with no explored mask.
 if (b.GlobalMap && b.MapTexture != null)
  {if (b.MapQuad != null) Component.Destroy (b.MapQuad);
  quads[k] = (GameObject)Object.Instantiate (Resources.Load ("MapQuadEditor")); 
  b.MapQuad = quads [k];
  quads[k].name = b.Name+" "+b.ID;	
  quads[k].GetComponent<Renderer>().material = new Material (Shader.Find ("Unlit/Texture"));
  quads[k].GetComponent<Renderer>().material.mainTexture = b.MapTexture;
  quads[k].transform.position = new Vector3 (b.Coord.x*5, -510, b.Coord.y*5) - new Vector3 (1000, 0, 0); //size to 5
  }
  k++;
 }
  // The editor shows every travel point on a global map, discovered or not. Scale marks the kind:
  // fast travel 0.35, interior 0.3, linked 0.1, unlinked 0.15.
  foreach (TravelPoint b in GD.adventure.TravelPoints)
 {
    if (b.MapQuad  != null) Component.Destroy (b.MapQuad);
    Map m = GD.GetMap (b.mapID);
    if (m != null && m.GlobalMap)
     {
      if (b.FastTravel) 
       {b.MapQuad = (GameObject)Object.Instantiate (Resources.Load ("FastTravelIcon")); 
       b.MapQuad.transform.parent = ParentGO.transform;
       b.MapQuad.name = b.ID;
       b.MapQuad.transform.position = new Vector3 (m.Coord.x*5-2.3f + b.pos.x/256*4.6f, -508, m.Coord.y*5-2.3f + b.pos.y/256*4.6f) - new Vector3 (1000, 0, 0); //size to 5
       b.MapQuad.transform.localScale = new Vector3 (0.35f, 0.35f, 0.35f);
       }
      if (b.ToInterior) 
       {b.MapQuad = (GameObject)Object.Instantiate (Resources.Load ("ToInteriorIcon")); 
       b.MapQuad.transform.parent = ParentGO.transform;
       b.MapQuad.name = b.ID;
       b.MapQuad.transform.position = new Vector3 (m.Coord.x*5-2.3f + b.pos.x/256*4.6f, -508, m.Coord.y*5-2.3f + b.pos.y/256*4.6f) - new Vector3 (1000, 0, 0); //size to 5
       b.MapQuad.transform.localScale = new Vector3 (0.3f, 0.3f, 0.3f);
       }
      if (b.ToInterior == false && b.FastTravel == false)
      {if (b.DestID != string.Empty && b.DestID != "x") 
       {b.MapQuad = (GameObject)Object.Instantiate (Resources.Load ("ToInteriorIcon")); 
       b.MapQuad.transform.parent = ParentGO.transform;
       b.MapQuad.name = b.ID;
       b.MapQuad.transform.position = new Vector3 (m.Coord.x*5-2.3f + b.pos.x/256*4.6f, -508, m.Coord.y*5-2.3f + b.pos.y/256*4.6f) - new Vector3 (1000, 0, 0); //size to 5
       b.MapQuad.transform.localScale = new Vector3 (0.1f, 0.1f, 0.1f);
       }
      else
       {b.MapQuad = (GameObject)Object.Instantiate (Resources.Load ("EmptyLinkIcon")); 
       b.MapQuad.transform.parent = ParentGO.transform;
       b.MapQuad.name = b.ID;
       b.MapQuad.transform.position = new Vector3 (m.Coord.x*5-2.3f + b.pos.x/256*4.6f, -508, m.Coord.y*5-2.3f + b.pos.y/256*4.6f) - new Vector3 (1000, 0, 0); //size to 5
       b.MapQuad.transform.localScale = new Vector3 (0.15f, 0.15f, 0.15f);
       }
      }
     }
  }
}

/// <summary>
/// Maps a 0–256 position on a global map to world space: pos/256*4.6 − 2.3 spans the 4.6-unit quad
/// around Coord*5. For Coord (2,3) and pos (128,0) the result is (-990, -508, 12.7), two units
/// above the quad.
/// </summary>
public static Vector3 MarkerPositionGlobal (Vector2 pos, Map mp)
 {return new Vector3 (mp.Coord.x*5-2.3f + pos.x/256*4.6f, -508, mp.Coord.y*5-2.3f + pos.y/256*4.6f) - new Vector3 (1000, 0, 0); //size to 5
 }
/// <summary>
/// Same scale for the single-map view, centred on the quad at x -2000; pos (0,256) gives (-2002.3,
/// -508, 2.3).
/// </summary>
public static Vector3 MarkerPositionLocal (Vector2 pos)
 {return new Vector3 (pos.x/256*4.6f-2.3f, -508, pos.y/256*4.6f-2.3f) - new Vector3 (2000, 0, 0); //size to 5
 }
 
 /// <summary>
 /// Treasure, band and character markers all share the parent named MapChars, so calling any of
 /// these three methods removes the markers the others placed.
 /// </summary>
 public static void PlaceMapTreasureMarkers ()
 {
 int k = 0;
 if (GameObject.Find ("MapChars") != null) 
 Component.Destroy (GameObject.Find ("MapChars"));
 GameObject ParentGO = new GameObject ();
 ParentGO.name = "MapChars";
 foreach (Map m in GD.adventure.maps)
 {if (curmap != null) if (m != curmap) continue;
  foreach (Treasure t in m.Treasures)
  {
   GameObject c = null;
   // Treasures flagged OnlyScript get a larger marker from a different prefab.
   if (t.OnlyScript)
    {c = (GameObject)Object.Instantiate (Resources.Load ("BaseCircle3")); 
    c.transform.localScale = new Vector3 (0.45f, 0.45f, 0.45f);}
    else {c = (GameObject)Object.Instantiate (Resources.Load ("BaseCircle4"));  c.transform.localScale = new Vector3 (0.25f, 0.25f, 0.25f);}

   if (c != null) 
    {
        if (m.GlobalMap) c.transform.position = MarkerPositionGlobal (t.pos, m); else c.transform.position = MarkerPositionLocal (t.pos);
       c.transform.SetParent (ParentGO.transform); 
       }
   }
   }
   mt.d ("TOTAL Treasures count : "+k);
 }

/// <summary>
/// Encounter markers are named by encounter ID, which the editor's Z + right-click removal relies
/// on.
/// </summary>
public static void PlaceMapEncounterMarkers ()
 {
 if (GameObject.Find ("MapEncounters") != null) 
 Component.Destroy (GameObject.Find ("MapEncounters"));
 GameObject ParentGO = new GameObject ();
 ParentGO.name = "MapEncounters";
 foreach (Map m in GD.adventure.maps)
 {if (curmap != null) if (m != curmap) continue;
  foreach (EncounterPoint enc in m.EncounterPoints)
  {
   GameObject c = null;
   {c = (GameObject)Object.Instantiate (Resources.Load ("BaseCircle4")); 
   c.transform.localScale = new Vector3 (0.3f, 0.3f, 0.3f);
   c.name = enc.ID; }

   if (c != null) 
    {
        if (m.GlobalMap) c.transform.position = MarkerPositionGlobal (enc.pos, m); else c.transform.position = MarkerPositionLocal (enc.pos);
       c.transform.SetParent (ParentGO.transform); 
       }
   }
   }
 }


 /// <summary>
 /// Each band marker is named by band ID so the editor's hover code can look the band up from the
 /// raycast hit.
 /// </summary>
 public static void PlaceMapBandMarkers (bool uniques)
 {
 int k = 0;
 if (GameObject.Find ("MapChars") != null) 
 Component.Destroy (GameObject.Find ("MapChars"));
 GameObject ParentGO = new GameObject ();
 ParentGO.name = "MapChars";
 foreach (Map m in GD.adventure.maps)
 {int k1 = 0;
 if (curmap != null) if (m != curmap) continue;
  foreach (Band b in m.Bands)
  {
   k++;
   k1++;
   // Bands with a unique creature get larger markers, and a separate prefab when they carry
   // CombatText; other bands get a small default circle.
   if (b.HadUniqueCreature ())
   {
   GameObject c = null;
   if (b.CombatText != string.Empty)
    {c = (GameObject)Object.Instantiate (Resources.Load ("BaseCircle2")); 
    c.transform.localScale = new Vector3 (0.45f, 0.45f, 0.45f);
    c.name = b.ID;}
    else {c = (GameObject)Object.Instantiate (Resources.Load ("BaseCircle4"));  c.transform.localScale = new Vector3 (0.8f, 0.8f, 0.8f);
    c.name = b.ID;}

   if (c != null) 
    {
        if (m.GlobalMap) c.transform.position = MarkerPositionGlobal (b.pos, m); else c.transform.position = MarkerPositionLocal (b.pos);
       c.transform.SetParent (ParentGO.transform); 
       }
    }
   else
   {GameObject c = (GameObject)Object.Instantiate (Resources.Load ("BaseCircle4")); 
   c.name = b.ID;
   c.transform.localScale = new Vector3 (0.3f, 0.3f, 0.3f);

        if (m.GlobalMap) c.transform.position = MarkerPositionGlobal (b.pos, m); else c.transform.position = MarkerPositionLocal (b.pos);
       c.transform.SetParent (ParentGO.transform); 
       }
   }
   mt.d ("Bands in map "+m.Name+" : "+k1);
   }
   mt.d ("TOTAL Bands count : "+k);
 }
 
 public static void PlaceMapCharMarkers (bool uniques)
 {
 int k = 0;
 if (GameObject.Find ("MapChars") != null) 
 Component.Destroy (GameObject.Find ("MapChars"));
 GameObject ParentGO = new GameObject ();
 ParentGO.name = "MapChars";
 foreach (Map m in GD.adventure.maps)
 {int k1 = 0;
 if (curmap != null) if (m != curmap) continue;
  // Only characters flagged Enemy are counted, but a marker is placed for every character whose
  // creature resolves.
  foreach (Char ch in m.Chars)
  {if (ch.Enemy) 
    {k++;
    k1++;
    }
   if (ch.IsUnique ())
    if (ch.GetCreature () != null)
   {
   GameObject c = null;
   // Marker size follows importance: 1.0 for multiple uniques, 0.25 or 0.6 for a single unique
   // with or without CombatText, and 0.08 for other characters.
   if (ch.MultipleUniques ())
    {c = (GameObject)Object.Instantiate (Resources.Load ("BaseCircle3")); 
    c.transform.localScale = new Vector3 (1, 1, 1);
    c.name = "DOUBLE UNIQUE Char "+ch.GetCreature ().Name;}
    else if (ch.CombatText != string.Empty)
    {c = (GameObject)Object.Instantiate (Resources.Load ("BaseCircle2")); 
    c.transform.localScale = new Vector3 (0.25f, 0.25f, 0.25f);
    c.name = "Char "+ch.GetCreature ().Name;}
    else {c = (GameObject)Object.Instantiate (Resources.Load ("BaseCircle4"));  c.transform.localScale = new Vector3 (0.6f, 0.6f, 0.6f);
    c.name = "Char "+ch.GetCreature ().Name;}

   if (c != null) 
    {
        if (m.GlobalMap) c.transform.position = MarkerPositionGlobal (ch.pos, m); else c.transform.position = MarkerPositionLocal (ch.pos);
       c.transform.SetParent (ParentGO.transform); 
       }
   }
   else 
   if (ch.GetCreature () != null)
   {
   
    GameObject c=  (GameObject)Object.Instantiate (Resources.Load ("BaseCircle4"));  
    c.name = "Char "+ch.GetCreature ().Name;
    c.transform.localScale = new Vector3 (0.08f, 0.08f, 0.08f);

   
        if (m.GlobalMap) c.transform.position = MarkerPositionGlobal (ch.pos, m); else c.transform.position = MarkerPositionLocal (ch.pos);
       c.transform.SetParent (ParentGO.transform); 
       }
   }
   mt.d ("Enemies in map "+m.Name+" : "+k1);
   }
   mt.d ("TOTAL Enemies count : "+k);
 }

 /// <summary>
 /// Builds the single-map view for curmap, which must not be null because its texture is read at
 /// once.
 /// </summary>
 public static void PlaceSingleMapQuad ()
 {Map m = curmap;
 if (GameObject.Find ("MapParent") != null) 
 Component.Destroy (GameObject.Find ("MapParent"));
 ParentGO = new GameObject ("MapParent");
  if (m.MapTexture != null)
  {if (m.MapQuad != null) Component.Destroy (m.MapQuad);
  if (quad == null)
  quad = (GameObject)Object.Instantiate (Resources.Load ("MapQuad"));
  quad.transform.parent = ParentGO.transform;
  quad.name = m.Name+" "+m.ID;	
  quad.GetComponent<Renderer>().material = new Material (Shader.Find ("Unlit/Texture"));
  quad.GetComponent<Renderer>().material.mainTexture = m.MapTexture;
  quad.transform.position = new Vector3 (0, -510, 0)  - new Vector3 (2000, 0, 0); //size to 5
  child = quad.transform.GetChild (0).gameObject;
  // The explored mask is read from a per-save, per-map .exp file under Dir.SAVES. LoadImage
  // replaces the placeholder 128x128 size with the image's own size.
  string path = Dir.SAVES + party.SaveName + "_"+ m.ID+ ".exp";
  if (GD.GameMode != 2)
   {
   
  if (System.IO.File.Exists(path))
  {
  Debug.Log (m.Name +" "+ m.ID +  "  path exists ");
  WWW www = new WWW("File://" + path);
  
  material = new Material (Shader.Find ("Unlit/Transparent Cutout"));
  child.GetComponent<Renderer>().material = material;
  texture = new Texture2D (128,128);
  texture.LoadImage (System.IO.File.ReadAllBytes(path));
  child.GetComponent<Renderer>().material.mainTexture = texture;
  
  }
  else
  {Debug.Log (m.Name +" "+ m.ID +  "  path not found ");
  // With no file the mask is solid black.
  material = new Material (Shader.Find ("Unlit/Color"));
  child.GetComponent<Renderer>().material = material;
  child.GetComponent<Renderer>().material.color = Color.black;
  texture = new Texture2D (128,128);
  }
  }
  else
   {child.GetComponent<Renderer>().enabled = false;}
  }
  foreach (GameObject g in TPquads)
   {Component.Destroy (g);}
  TPquads.Clear ();
  // Only travel points on curmap that the party has discovered get icons here.
  foreach (TravelPoint b in GD.adventure.TravelPoints)
 {
   if (b.mapID == curmap.ID)
     {
     if (b.FastTravel && party.DiscoveredFastTravelPts.Contains (b.ID)) 
       {GameObject fast = (GameObject)Object.Instantiate (Resources.Load ("FastTravelIcon")); 
       fast.name = b.ID;
       fast.transform.position = new Vector3 (b.pos.x/256*4.6f-2.3f, -508, b.pos.y/256*4.6f-2.3f) - new Vector3 (2000, 0, 0); //size to 5
       fast.transform.localScale = new Vector3 (0.3f, 0.3f, 0.3f);
       fast.transform.parent = ParentGO.transform; 
       TPquads.Add (fast);
       }
      if (b.ToInterior && party.DiscoveredFastTravelPts.Contains (b.ID)) 
       {GameObject int1 = (GameObject)Object.Instantiate (Resources.Load ("ToInteriorIcon")); 
       int1.name = b.ID;
       int1.transform.position = new Vector3 (b.pos.x/256*4.6f-2.3f, -508,  b.pos.y/256*4.6f-2.3f) - new Vector3 (2000, 0, 0); //size to 5
       int1.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
       int1.transform.parent = ParentGO.transform;
       TPquads.Add (int1);
       }
      // A point whose destination is a discovered interior entrance also gets a fast-travel icon.
      // The destination lookup runs only after the Contains test succeeds.
      if (party.DiscoveredFastTravelPts.Contains (b.DestID) && GD.GetTravelPoint (b.DestID).ToInterior) 
       {GameObject fast1 = (GameObject)Object.Instantiate (Resources.Load ("FastTravelIcon")); 
       fast1.name = b.ID;
       fast1.transform.position = new Vector3 (b.pos.x/256*4.6f-2.3f, -508, b.pos.y/256*4.6f-2.3f) - new Vector3 (2000, 0, 0); //size to 5
       fast1.transform.localScale = new Vector3 (0.3f, 0.3f, 0.3f);
       fast1.transform.parent = ParentGO.transform;
       TPquads.Add (fast1);
       }           
     }
 }
 }
 
 /// <summary>
 /// Clears the old markers from the first six slots, then creates one tiny marker per party member
 /// in party.chars order.
 /// </summary>
 public static void PlacePartyMarkers ()
 {
 for (int k=0; k< 6; k++)
 if (partyPos[k] != null)
    {Component.Destroy (partyPos[k]); partyPos[k] = null;}
 int k1 = 0;
 foreach (Actor ch in party.chars)
   {
   GameObject c =  (GameObject)Object.Instantiate (Resources.Load ("BaseCircle"));  
   c.name = "PartyPos "+(k1+1);
   c.transform.localScale = new Vector3 (0.04f, 0.04f, 0.04f);
   partyPos[k1] = c;
   partymat[k1] =  (Material)Object.Instantiate (Resources.Load ("BaseCircleMat"));
   k1++;
   }
 }
 
 /// <summary>
 /// Sets each marker's renderer colour to the member's BaseColor; members without a pc keep their
 /// default colour.
 /// </summary>
 public static void ColorPartyMarkers ()
 {int k = 0;
 foreach (Actor ch in party.chars)
  {
  if (ch.pc != null) if (partymat[k] != null) 
    partyPos[k].GetComponent<MeshRenderer>().material.color = ch.pc.BaseColor;
  k++;
  }
 }

 public static void PlaceMapQuads ()
 {
 int k = 0;
 // The explored data is saved before the .exp files below are read.
 party.SaveExplored();
 if (GameObject.Find ("MapParent") != null) 
 Component.Destroy (GameObject.Find ("MapParent"));
 ParentGO = new GameObject ("MapParent");
 foreach (Map m in GD.adventure.maps)
 {
 m.LoadTexture (false);
 if (m.GlobalMap && m.MapTexture != null)
  {if (m.MapQuad != null) Component.Destroy (m.MapQuad);
  quads[k] = (GameObject)Object.Instantiate (Resources.Load ("MapQuad")); 
   quads[k].transform.parent = ParentGO.transform;  
  m.MapQuad = quads [k];
  quads[k].name = m.Name+" "+m.ID;	
  quads[k].GetComponent<Renderer>().material = new Material (Shader.Find ("Unlit/Texture"));
  quads[k].GetComponent<Renderer>().material.mainTexture = m.MapTexture;
  quads[k].transform.position = new Vector3 (m.Coord.x*5, -510, m.Coord.y*5) - new Vector3 (1000, 0, 0); //size to 5
  // The quad prefab's first child is the explored mask. It shows the saved .exp image with a
  // cutout shader, or solid black when no file exists.
  ch [k] = quads[k].transform.GetChild (0).gameObject;
  string path = Dir.SAVES + party.SaveName + "_"+ m.ID+ ".exp";
  if (System.IO.File.Exists(path))
  {
  Debug.Log (m.Name +" "+ m.ID +  "  path exists ");
  WWW www = new WWW("File://" + path);
  
  mat[k] =  new Material (Shader.Find ("Unlit/Transparent Cutout"));
  ch[k].GetComponent<Renderer>().material =  mat[k];
  tex[k] = new Texture2D (128,128);
  tex[k].LoadImage (System.IO.File.ReadAllBytes(path));
  ch[k].GetComponent<Renderer>().material.mainTexture = tex[k];

   }
  else
  { 
  Debug.Log (m.Name +" "+ m.ID + "  path not found ");
  mat[k] = new Material (Shader.Find ("Unlit/Color"));
 ch[k].GetComponent<Renderer>().material =  mat[k]; 
 ch[k].GetComponent<Renderer>().material.color =  Color.black; 
 tex[k] = new Texture2D (128,128);
  }
  }
  k++;
 }
 foreach (TravelPoint b in GD.adventure.TravelPoints)
 {
    if (b.MapQuad  != null) Component.Destroy (b.MapQuad);
    Map m = GD.GetMap (b.mapID);
    if (m != null && m.GlobalMap)
     {
      // Unlike the editor layout, only discovered travel points get icons here.
      if (b.FastTravel && party.DiscoveredFastTravelPts.Contains (b.ID)) 
       {
       b.MapQuad = (GameObject)Object.Instantiate (Resources.Load ("FastTravelIcon")); 
       b.MapQuad.name = b.ID;
       b.MapQuad.transform.position = new Vector3 (m.Coord.x*5-2.3f + b.pos.x/256*4.6f, -508, m.Coord.y*5-2.3f + b.pos.y/256*4.6f) - new Vector3 (1000, 0, 0); //size to 5
       b.MapQuad.transform.localScale = new Vector3 (0.6f, 0.6f, 0.6f);
       b.MapQuad.transform.parent = ParentGO.transform;
       }
      if (b.ToInterior && party.DiscoveredFastTravelPts.Contains (b.ID)) 
       {b.MapQuad = (GameObject)Object.Instantiate (Resources.Load ("ToInteriorIcon")); 
       b.MapQuad.name = b.ID;
       b.MapQuad.transform.position = new Vector3 (m.Coord.x*5-2.3f + b.pos.x/256*4.6f, -508, m.Coord.y*5-2.3f + b.pos.y/256*4.6f) - new Vector3 (1000, 0, 0); //size to 5
       b.MapQuad.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
       b.MapQuad.transform.parent = ParentGO.transform;
       }
      if (b.ToInterior == false && b.FastTravel == false && party.DiscoveredFastTravelPts.Contains (b.ID)) 
       {b.MapQuad = (GameObject)Object.Instantiate (Resources.Load ("ToInteriorIcon")); 
       b.MapQuad.name = b.ID;
       b.MapQuad.transform.position = new Vector3 (m.Coord.x*5-2.3f + b.pos.x/256*4.6f, -508, m.Coord.y*5-2.3f + b.pos.y/256*4.6f) - new Vector3 (1000, 0, 0); //size to 5
       b.MapQuad.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
       b.MapQuad.transform.parent = ParentGO.transform;
       }
     }
 }
// The party markers are rebuilt and coloured after the map quads.
PlacePartyMarkers ();
ColorPartyMarkers ();   
 }
 #endregion

 public static bool Visible ()
  {return Win.visible;
  }
 /// <summary>
 /// Does nothing if the state is unchanged. Hiding also hides the help window; showing displays
 /// help and builds the view for the current game mode, either the single map or all global maps.
 /// </summary>
 public static void MakeVisible (bool vis)
  {if (Visible () == vis) return;
  Win.visible = vis;
  if (vis == false) HelpWin.MakeVisible2 (false);
  if (vis) 
   {Help ();
    if (GD.GameMode == 1)
    {if (curmap != null) 
     PlaceSingleMapQuad (); else PlaceMapQuads ();
	}
	if (GD.GameMode == 2)
	{
     PlaceMapQuadsEditor ();
	}
	}
  }

 /// <summary>
 /// Help text shown whenever the window opens; "|" appears to be the help window's line break.
 /// </summary>
 public static void Help ()
  {HelpWin.DisplayWin (false,"This window show the map where you have explored." +
  "|| Left-click and drag to move the map around (doesn't work with inside maps )." +
  "|| Blue circles represent Fast Travel Points that you have discovered." +
  " Right-click on one of them to travel there immediately." +
  "|| Red circles represent interior places you've explored." +
  " Right-click on them to get to a map showing the inside, where you will be able to fast-travel to the entrance or a Fast Travel Point inside that place." +
"||Press M or spacebar to close the Map window."
);
}
}
}
