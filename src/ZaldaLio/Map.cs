/*
 * Holds one adventure map: its header values, its placed content (units, rocks, trees, water,
 * characters, bands, treasures, graph points and their links, encounter zones and points) and the
 * runtime objects built when it is shown. A map is read from and written to a line-based .map file
 * under Dir.SCENARIO. In that file a line starting with '*' names the section the following lines
 * belong to, and Save writes the sections the file constructor recognises, ending with *EndMap.
 * Change makes a map current in GD.map and rebuilds terrain, lighting, links and drawing, either
 * for the editor (GameMode 2) or for adventure play (GameMode 1). The remaining members serve
 * editing and play: nearest-object picking, removal of objects in a circle or out of bounds,
 * random encounter placement, and grouping of enemy characters into bands.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Linq;
using FullSerializer;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Vectrosity;

namespace ZaldaLio {
    /// <summary>
    /// Several members read the shared static state in GD (GD.map, GD.adventure, GD.GameMode)
    /// rather than only this instance, so their results depend on which map Change last made
    /// current.
    /// </summary>
    public class Map
    {
        public int Size = 1;//1:256, 2:512, 3:1024
        /// <summary>
        /// Base height used by Change in adventure mode to place the black interior base plane 0.01
        /// below it.
        /// </summary>
        public float baseYstr = 62;
        public string Name;
        public string ID;
        public string RockTexture;
        /// <summary>
        /// Position of the map on the adventure's grid of maps; FindAdjacentMaps compares its x and
        /// y with mt.IsAdjacent. Saved and loaded under *Coord.
        /// </summary>
        public Vector3 Coord = new Vector3();//Map coord
        /// <summary>
        /// ID of the encounter group that GetGroupAt falls back to when no zone with a group covers
        /// the point.
        /// </summary>
        public string DefaultEncounterGrp = "";
        /// <summary>
        /// Parameter set looked up by ID through GD.GetMapParameters; its UseTerrain, Cavern,
        /// LightLevel, AmbientSound and TerStyles drive IsInterior and Change. Only its ID is
        /// saved.
        /// </summary>
        public MapParameters MP;
        /// <summary>
        /// Level range for PlaceEncounters, which puts the two in order itself; BandsFromMapChars
        /// recomputes both from band levels.
        /// </summary>
        public int MinLevel, MaxLevel;
        /// <summary>
        /// Graph points; their links are saved as separate *GPLinks lines and rebuilt by
        /// RemakeLinks.
        /// </summary>
        public List<GP> GPList = new List<GP>();
        public List<Water> Waters = new List<Water>();
        public List<Unit> Units = new List<Unit>();
        public List<Rock> Rocks = new List<Rock>();
        public List<Tree> Trees = new List<Tree>();
        /// <summary>
        /// Bands placed in the editor and saved with the map, as opposed to Encounters.
        /// </summary>
        public List<Band> Bands = new List<Band>();
        /// <summary>
        /// Randomly generated bands from PlaceEncounters; Save never writes them, so they last only
        /// until the next PlaceEncounters or RemoveEditorEncounters.
        /// </summary>
        public List<Band> Encounters = new List<Band>();
        /// <summary>
        /// Fixed spots that PlaceEncounters fills before it tries any zone spot.
        /// </summary>
        public List<EncounterPoint> EncounterPoints = new List<EncounterPoint>();
        /// <summary>
        /// Upper bound on how many bands PlaceEncounters makes; zero or less makes none.
        /// </summary>
        public int NumEncounters;
        public List<obj> Interior = new List<obj>();
        public List<Char> Chars = new List<Char>();
        public List<Treasure> Treasures = new List<Treasure>();
        public List<PaintInst> PaintInstances=new List<PaintInst>();
        public List<EncounterZone> EncounterZones = new List<EncounterZone>();
        /// <summary>
        /// Raw link lines read from the *GPLinks 0 section: the first word is the source GP's ID
        /// and the rest are target IDs. RemakeLinks turns them into GP links.
        /// </summary>
        public List<string> Links = new List<string>();
        //runtime
        public Texture2D MapTexture;
        public GameObject MapQuad;
        public GameObject ExploreQuad;
        public PathMap pathmap;
        /// <summary>
        /// Created empty by Change the first time a terrain map is shown, together with MemoryTer.
        /// </summary>
        public ter terrain;
        public ter MemoryTer;
        /// <summary>
        /// Adventure locations whose mapID matches this map, appended by Change in adventure mode;
        /// not saved.
        /// </summary>
        public BetterList<Location> Locations = new BetterList<Location>();
        /// <summary>
        /// True by default; the generator constructor clears it for its three types, and Change
        /// uses it to decide whether MapWin shows this map.
        /// </summary>
        public bool GlobalMap=true;

        #region Init
        /// <summary>
        /// generator map constructor
        /// </summary>
        /// <param name="typ">the map type, might change</param>
        public Map(int typ)
        {
            // A fresh ID is always drawn; typ values other than 0, 1 and 2 leave MP null and
            // GlobalMap true, and Change later substitutes the default parameters for a null MP.
            ID = GD.GenerateID("MAP");
            if (typ == 0) { MP = GD.GetMapParameters("MP347112"); GlobalMap = false; }//jungle
            if (typ == 1) { MP = GD.GetMapParameters("MP846712"); GlobalMap = false; }//desert
            if (typ == 2) { MP = GD.GetMapParameters("MP523312"); GlobalMap = false; }//tundra


        }
        /// <summary>
        /// Reads a map file from Dir.SCENARIO as a header-driven stream: each line starting with
        /// '*' sets the current header, and every other line is handled according to that header.
        /// Simple sections take one value per line, while the Char, EncounterZone, Band,
        /// EncounterPoint and Treasure sections hand the reader itself to the item's constructor,
        /// which consumes further lines.
        /// </summary>
        public Map(string filename)
        {
            System.IO.StreamReader sr = new System.IO.StreamReader(Dir.SCENARIO + filename);
            // Used when the file names no parameter set, and until one is read.
            MP = GD.GetMapParameters("MP347112");//default
            string line;
            string header = "";
            bool bl = false;
            Links = new List<string>();//this is actually not saved and used in all maps scenario (scenario links) Actually deprecated.
            while (bl == false)
            {
                line = sr.ReadLine();
                // End of file without *EndMap also ends the loop.
                if (line == null) { bl = true; break; }
                // An empty line is never a header, so it falls to the branch below under the
                // current header.
                if ((line).Count() > 0 && line[0] == '*')
                {
                    // All asterisks are stripped, so the '**Char' style lines that Save writes
                    // become the header 'Char'.
                    header = line.Replace("*", "");
                }
                else
                {
                    
                    // Header names are distinct, so at most one test matches a line; lines under a
                    // header not listed here are ignored.
                    if (header == "Name") { Name = line; mt.d("Loading Map - " + Name); }
                    if (header == "ID") { ID = line; }
                    // Both header spellings are accepted; Save writes MapParams.ID.
                    if (header == "MapParams.ID" || header=="ParamsID") { MP = GD.GetMapParameters(line); }
                    if (header == "Coord") { Coord = mt.GetVector3(line); }
                    if (header == "DefaultEncounterGrp") { DefaultEncounterGrp = line; }
                    if (header == "MinLevel") { MinLevel = mt.GetInt(line); }
                    if (header == "MaxLevel") { MaxLevel = mt.GetInt(line); }
                    if (header == "NumEncounters") { NumEncounters = mt.GetInt(line); }
                    if (header == "GlobalMap") { GlobalMap = mt.GetBool(line); }
                    // List sections take one item per line until the next header; each line under
                    // 'Units 0' becomes one Unit built with a 0 argument, and likewise below.
                    if (header == "Units 0") { Units.Add(new Unit(line, 0)); }
                    if (header == "PaintInst 0") { PaintInstances.Add(new PaintInst(line, 0)); }
                    if (header == "Waters 0") { Waters.Add(new Water(line, 0)); }
                    if (header == "Rocks 0") { Rocks.Add(new Rock(line, 0)); }
                    if (header == "Trees 0") { Trees.Add(new Tree(line, 0)); }
                    // Save writes a blank line after '**Char'; that first non-header line is what
                    // reaches this branch and starts a Char, which reads the rest of its data from
                    // sr. The other reader-based sections below work the same way.
                    if (header == "Char") { Chars.Add(new Char(sr)); }
                    if (header == "EncounterZone") { EncounterZones.Add(new EncounterZone(sr)); }              
                    if (header == "Interior 0") { Interior.Add(new obj(line, 0)); }
                    // Interior 0 and Interior 1 fill the same list, each passing its own number;
                    // Save writes Interior 1.
                    if (header == "Interior 1") { Interior.Add(new obj(line, 1)); }
                    if (header == "GPList 0") { GPList.Add(new GP(line, 0)); }
                    if (header == "GPLinks 0") { Links.Add(line); }//read them only. Never read anything after that
                    if (header == "Band") { Bands.Add(new Band(sr)); }
                    if (header == "EncounterPoint") { EncounterPoints.Add(new EncounterPoint(sr)); }                  
                    if (header == "Treasure") { Treasures.Add(new Treasure(sr)); }                  
                }
                // Tested after the branch above, so the loop stops on the EndMap header line
                // itself and nothing after it is read.
                if (header == "EndMap") { bl = true; }
            }
        sr.Close();
        }


        /// <summary>
        /// Runs the GP bounds check on the current map held in GD.map.
        /// </summary>
        public static void VerifyMap()
        {
            GD.map.VerifyGPInsideMap();
        }

        /// <summary>
        /// Makes m the current map and rebuilds the scene for it. Order matters: the party is saved
        /// and non-party actors are destroyed before the parent objects are torn down and GD.map is
        /// replaced, terrain is rebuilt before links and drawing, and in adventure mode actors,
        /// drawings, minimap, pathfinding maps, band states and achievement lists are redone for
        /// the new map.
        /// </summary>
        public static void Change(Map m,int lvl=0)
        {
            // Maps built with an unknown generator type arrive with a null MP; the default set is
            // put in before anything reads MP.
            if (m.MP == null) { m.MP = GD.GetMapParameters("MP347112"); }

            //save party in any case
            if (GD.GameMode == 1) { if (party.SaveName != null) { if (!GD.LoadingGame) { party.Save(); } } }

            if (GD.GameMode == 1)
            {
                //Change Current Map and Units
                snd.StopAll();

                party.StopMoves();

                if (GD.map != null)
                {
                    // Party actors survive the change; every other actor's main object is
                    // destroyed.
                    foreach (Actor act in CD.ActorsList)//clear moving actors
                    {
                        if (!act.InParty()) { GameObject.Destroy(act.mainGO); }//destroy the actor
                        CD.SummonnedList.Clear();
                    }
                }
            }

            Debug.Log("Changing Map for " + m.Name);
            GD.DestroyParentGOs();
            GD.MakeParentGOs();//destroy old system and recreate parents

            // From here on GD.map is m, so the GD.map references below read the new map.
            GD.map = m;
            GD.MapToLoad = null;
            // The terrain object is enabled only for maps that use terrain; maps without it run
            // with the terrain object off.
            GD.gameparams.MapTerrain.SetActive(m.MP.UseTerrain);

            Debug.Log("MapChange Step 1");
            Nature.StopWeather(false);

            Debug.Log("MapChange Step 2");


            if (m.MP.UseTerrain==true)//deal with terrain maps
            {
                // The first time a terrain map is shown it gets empty terrain objects, and the
                // steps below fill them.
                if (GD.map.terrain == null)//null terrain
                {
                    GD.map.terrain = new ter();
                    GD.map.MemoryTer = new ter();
                }
                ter.ChangeCurrentTerrain();//even if null, change the terrain to the current map

                ter.PrepareArrays();//prepare the data for all terrains
                ter.LoadHeightMapFromImage();//read the alpha

                ter.ApplyToTerrain(GD.map.MP.TerStyles);//apply the textures and tree prototypes to the current terrain only
            }
  
            GD.AmbianceLoop = snd.Play(m.MP.AmbientSound);

  
            
            Debug.Log("MapChange Step 3");
            GD.map.RemakeLinks();//always load links even if not used


            // Editor mode: lighting follows IsInterior, the lit interior base plane is shown for
            // maps without terrain, and the editor panels are refreshed.
            if (GD.GameMode == 2)//Editor Render
            {
                ED.EditorDrawAll();//redraw paintable instances, renders quad and prototypes              
                if (m.IsInterior())//turn lights off, but let some light in
                {
                    RenderSettings.ambientLight = col.cavelight;
                }
                else
                { RenderSettings.ambientLight = col.outsidelight; }
                (GD.gameparams.DirectionalLightGO.GetComponent<Light>() as Light).enabled = !m.IsInterior();
                GD.gameparams.InteriorBaseBlack.SetActive(false);
                GD.gameparams.InteriorBase.SetActive(!m.MP.UseTerrain);
                RenderSettings.ambientLight = new Color(1.4f, 1.4f, 1.4f, 1);
                guied.UpdateAll();
                (GD.gameparams.InteriorLightGO.GetComponent<Light>() as Light).enabled = m.IsInterior();
            }

            // Adventure mode rebuilds the actor list from the party, then draws the map and
            // reloads the per-map data that depends on the party's state.
            if (GD.GameMode == 1)//Adventure mode draws
            {
                party.StopMoves();//stop moving party
                if (m.IsInterior())//turn lights off, but let some light in
                {
                    RenderSettings.ambientLight = col.cavelight;
                }


                (GD.gameparams.DirectionalLightGO.GetComponent<Light>() as Light).enabled = !m.IsInterior();//light base during gameplay
                (GD.gameparams.InteriorLightGO.GetComponent<Light>() as Light).enabled = m.IsInterior();
                // Without terrain, the black base plane is shown and moved just below baseYstr,
                // and the editor's lit base is hidden.
                GD.gameparams.InteriorBaseBlack.SetActive(!m.MP.UseTerrain);
                GD.gameparams.InteriorBaseBlack.transform.position = new Vector3(128, GD.map.baseYstr - 0.01f, 128);
                GD.gameparams.InteriorBase.SetActive(false);

                // The actor list is emptied here and refilled with party members only.
                CD.ActorsList.Clear();
                foreach (Actor ch in party.chars)
                {
                    //deal with party light
                    if (ch.lightGO == null)
                    {
                        // Each party member gets a torch light once, parented at its own origin,
                        // and keeps it across later map changes.
                        ch.lightGO = GameObject.Instantiate(Resources.Load("Torchlight")) as GameObject;
                        ch.lightGO.transform.parent = ch.mainGO.transform;
                        ch.lightGO.transform.localPosition = new Vector3(0, 0, 0);
                    }

                    bool showlight=GD.map.IsInterior();
                    // Example: an interior map with LightLevel 5 or more shows no torches, one
                    // with LightLevel 4 does, and an outdoor terrain map never does.
                    if(showlight && m.MP.LightLevel>=5){showlight=false;}//display no torch when Light level is high enough
                    ch.lightGO.SetActive(showlight);
                    CD.ActorsList.Add(ch);
                } 

                party.AdventureMapID = m.ID;

                GD.DrawAllGame();//draw trees, rocks, units for game mode


                GD.MakeKillsListForLocations();

                // Loads the map's rendered PNG, written by SaveMapRender, by busy-waiting on WWW,
                // which blocks until the file is read.
                using (WWW imageLoader = new WWW("file://" + Dir.SCENARIO + GD.map.ID + ".png"))
                {
                    while (!imageLoader.isDone) { }
                    MinimapWin.ChangeMapImage(imageLoader.texture);
                }

                // A new blank 128×128 texture replaces the explored mask before ReadExploredImage
                // fills it for this map.
                MapWin.mapmask.texture = new Texture2D(128, 128, TextureFormat.ARGB32, false);//clear the explore mask and drawings
                MapWin.mapmask.Update();
                party.ReadExploredImage();//get explored data and apply it to map quad and minimap


                Script.MakeMapScripts();//might deprecate
                MapWin.ChangeMapQuad();//when new map loads

                pf.MakeMaps();
                pf.ActivateAllPFObstacleParents();//activate all once

                //Change Band limitations
                foreach (Band band in GD.map.Bands)
                {
                    // Every band starts unplaced, and bands whose ID is in the party's kill list
                    // get Action -1.
                    band.Placed = false;
                    if (party.KillsList.Contains(band.ID)) { band.Action = -1; }
                }

                //Fill Achievement Lists for their accomplishments
                foreach (Achievement a in GD.adventure.Achievements)
                {
                    // Each achievement's check list is rebuilt for this map, keeping only IDs the
                    // party has not done yet and that ContainsID finds in the map.
                    a.IDstoCheckInMap.Clear();
                    foreach (string idt in a.IDs)
                    {
                        if (!party.AchievementIDsDone.Contains(idt) && GD.map.ContainsID(idt)) { a.IDstoCheckInMap.Add(idt); }
                        // An achievement counts as done when its own name is in the party's done
                        // list; this is tested once per ID, so an achievement with no IDs is never
                        // marked here.
                        if (party.AchievementIDsDone.Contains(a.Name)) { a.AllDone = true; }
                    }
                }


                foreach (Location loc in GD.adventure.Locations)
                {
                    // Matching locations are appended to m.Locations; the list is not cleared
                    // here.
                    if (loc.mapID == m.ID) { m.Locations.Add(loc); }
                }
                CD.ActiveList.Clear();

                Debug.Log("MapChange Step 4");
            }

            // Camera distance is reset for every map; in the editor the camera is also moved to
            // (0, 0).
            GD.cam.dist = 20;
            Resources.UnloadUnusedAssets();//sometimes causes a crash when not performed in the scene

            if (GD.GameMode == 2) { GD.cam.Move(new Vector2(0, 0)); MapParamsWin.Update(); }//initianl camera position

            // These two flags start a fade in from black.
            GD.Fading = true;
            GD.FadeToBlack = false;
            Debug.Log("MapChange Step 6");


            //change map win
            if (m.GlobalMap == false) { MapWin.curmap = m; }
            else { MapWin.curmap = null; }


        }

        /// <summary>
        /// Deletes m from the adventure and cleans up what refers to it. Travel points and
        /// locations on the map are removed, scripts and quests tied to it are disabled rather than
        /// removed, files in the scenario folder whose names contain the map ID are deleted, and
        /// IDs of the map's characters and locations are taken out of achievements.
        /// </summary>
        public static void DeleteMap(Map m)
        {
            GD.adventure.maps.Remove(m);
            GD.adventure.MapsID.Remove(m.ID);

            //remove ids and referencing entities
            List<string> ids = new List<string>();
            // Character and location IDs are gathered so that achievements can be cleaned at the
            // end.
            foreach (Char c in m.Chars) { ids.Add(c.ID); }//remove the map chars related ids
            
            //remove travel points onto the map
            List<TravelPoint> TravelPoints = new List<TravelPoint>();
            foreach (TravelPoint tp in GD.adventure.TravelPoints) 
            { 
                if (tp.mapID == m.ID) { TravelPoints.Add(tp); }
            }
            foreach (TravelPoint tp in TravelPoints) 
            {
                  GD.adventure.TravelPoints.Remove(tp);
            }           


            //remove locations onto the map
            List<Location> locations = new List<Location>();
            foreach (Location L in GD.adventure.Locations)
            {
                if (L.mapID == m.ID) { locations.Add(L); ids.Add(L.ID); }
            }
            foreach (Location L in locations)
            {
                GD.adventure.Locations.Remove(L);
            }

            //disable scripts onto the map
            foreach (Script scr in GD.adventure.Scripts)
            {
                if (scr.MapID == m.ID) { scr.Disabled = true; mt.d("Disabled Script" + scr.Name); }
            }

            //disable quests referencing the map
            foreach (Quest q in GD.adventure.Quests)
            {
                if (q.GiverScript.MapID == m.ID || q.SuccessScript.MapID==m.ID) { q.Disabled = true; mt.d("Disabled Quest" + q.Name); }
            }
            

            //delete related map json file
            DirectoryInfo d = new DirectoryInfo(Dir.SCENARIO);

            FileInfo[] Files = d.GetFiles();
            foreach (FileInfo file in Files)
            {             
                // A substring test: it catches ID.map and ID.png, and any other file whose name
                // contains the ID.
                if (file.Name.Contains(m.ID))
                {
                    file.Delete();
                    mt.d("Deleted " + file.Name);                    
                }
            }

            //Remove Travel Points
            foreach (TravelPoint tp in TravelPoints)
            {
                GD.adventure.TravelPoints.Remove(tp);
            }

            //Clean Ids in Achievemenst
            foreach (string id in ids)
            {
                foreach (Achievement ach in GD.adventure.Achievements)
                {
                    if (ach.IDs.Contains(id)) { ach.IDs.Remove(id); mt.d("Achievement " + ach.Name + " removed " + id); }
                }
            }
            
        }

        #endregion

        #region Interface
        /// <summary>
        /// Returns true if the map is cavernous or need a fog of war mask.
        /// </summary>
        /// <returns></returns>
        public bool IsInterior()
        {
            // Example: a terrain map with Cavern false gives false, while any map without terrain,
            // or a terrain map marked Cavern, gives true.
            if (MP.UseTerrain == false || MP.Cavern == true)
            {
                return true;
            }
            return false;
        }


      
        #endregion

        #region Save
        /// <summary>
        /// Writes all informations in the .map file.
        /// </summary>

        public void Save()
        {
            // Terrain data is saved first, but only when this is the map on screen.
            if (GD.map == this) { ter.SaveMaps(); }//save current maps before saving

            // One header is followed by one line per item, so an empty list leaves a header with
            // no lines after it.
            StreamWriter sw = new StreamWriter(Dir.SCENARIO + ID + ".map");
            sw.WriteLine("*Name");
            sw.WriteLine(Name);
            sw.WriteLine("*ID");
            sw.WriteLine(ID);
            sw.WriteLine("*GlobalMap");
            sw.WriteLine(mt.GetBoolString(GlobalMap));
            sw.WriteLine("*MapParams.ID");
            sw.WriteLine(MP.ID);
            sw.WriteLine("*Coord");
            sw.WriteLine(mt.GetString(Coord));
            sw.WriteLine("*DefaultEncounterGrp");
            sw.WriteLine(DefaultEncounterGrp);
            sw.WriteLine("*MinLevel");
            sw.WriteLine(mt.GetString(MinLevel));
            sw.WriteLine("*MaxLevel");
            sw.WriteLine(mt.GetString(MaxLevel));
            sw.WriteLine("*NumEncounters");
            sw.WriteLine(mt.GetString(NumEncounters));          
 
            sw.WriteLine("*Units 0");
            foreach (Unit u in Units) { sw.WriteLine(u.Write()); }

            sw.WriteLine("*PaintInst 0");
            foreach (PaintInst p in PaintInstances) { sw.WriteLine(p.Write()); }

            sw.WriteLine("*Waters 0");
            foreach (Water w in Waters) { sw.WriteLine(w.Write()); }

            sw.WriteLine("*Rocks 0");
            foreach (Rock r in Rocks) { sw.WriteLine(r.Write()); }

            sw.WriteLine("*Trees 0");
            foreach (Tree t in Trees) { sw.WriteLine(t.Write()); }

            // Each Char gets its own '**Char' header and a blank line; the reader needs that blank
            // line to reach Char's reader constructor.
            foreach (Char c in Chars)
            {
                sw.WriteLine("**Char");
                sw.WriteLine();
                c.Save(sw);
            }
            foreach (EncounterZone ez in EncounterZones)
            {
                sw.WriteLine("**EncounterZone");
                sw.WriteLine();
                ez.Save(sw);
            }
            

            sw.WriteLine("*Interior 1");
            foreach (obj o in Interior) { sw.WriteLine(o.Write()); }

            sw.WriteLine("*GPList 0");
            foreach (GP gp in GPList) { sw.WriteLine(gp.Write()); }

            // Written after all GPs, and only for GPs that have links; the loader keeps these
            // lines as text in Links, and RemakeLinks resolves them once every GP exists.
            sw.WriteLine("*GPLinks 0");
            foreach (GP gp in GPList)
            {
                if (gp.links.Count > 0) { sw.WriteLine(gp.WriteLinks()); }//preferable to load it first
            }

            foreach (Band b in Bands)
            {
                sw.WriteLine("**Band");
                sw.WriteLine();
                b.Save(sw);
            }

            foreach (EncounterPoint ep in EncounterPoints)
            {
                sw.WriteLine("**EncounterPoint");
                sw.WriteLine();
                ep.Save(sw);
            }

            foreach (Treasure t in Treasures)
            {
                sw.WriteLine("**Treasure");
                sw.WriteLine();
                t.Save(sw);
            }

          

            // The loader stops reading at this header.
            sw.WriteLine("*EndMap");
            sw.Close();
        }

        /// <summary>
        /// Please ensure render setting is the same as in game.
        /// </summary>
        public void SaveMapRender()
        {
            GD.gameparams.InteriorBase.SetActive(false);
            // The map camera renders ID.png into the scenario folder, and LoadTexture(true) then
            // rereads that file into MapTexture. The interior base is hidden for the render and
            // shown again afterwards for maps without terrain.
            GD.gameparams.MapCam.GetComponent<CameraRenderToPng>().RenderImageForFile(Dir.SCENARIO + ID + ".png");
            LoadTexture(true);
            GD.gameparams.InteriorBase.SetActive(!MP.UseTerrain);



        }

        /// <summary>
        /// Turns each stored link line into links on GPs: the first word names the source GP and
        /// every later word a target; targets that GD.GetGP cannot find are skipped.
        /// </summary>
        public void RemakeLinks()
        {
            foreach (string s in Links)
            {
                GP gp = GD.GetGP(this, sr.FirstWord(s));//where is it coming from
                List<string> words = sr.WordsFromLine(s);
                words.RemoveAt(0);//ID is the first word
                foreach (string id in words)
                {
                    GP gp2 = GD.GetGP(this, id);//where is it going 
                    if (gp2 != null) { gp.AddLink(gp2); }
                }
            }
        }

        public void RedrawLinks()
        {
            // The previous line object is destroyed at once, so a redraw does not leave two sets
            // of lines.
            GameObject.DestroyImmediate(GameObject.Find("LinksLines"));

            List<Vector3> LinkOrigins = new List<Vector3>();
            // Each link whose target GP is set adds two points, its start and end, each raised 2
            // units above the ground; a GP with three such links adds six points.
            foreach (GP gp in GPList)
            {
                foreach (Link l in gp.links)
                {
                    if (l.gp != null)
                    {
                        LinkOrigins.Add(mt.V2toV3(gp.pos) + new Vector3(0, 2, 0));
                        LinkOrigins.Add(mt.V2toV3(l.gp.pos) + new Vector3(0, 2, 0));
                    }
                }
            }
            GD.vecline = new VectorLine("LinksLine", LinkOrigins, null, 2.0f);
            GD.vecline.Draw3DAuto();
            GD.linesGO = new GameObject("LinksLines");
            // Setup is skipped when there are no link points.
            if (LinkOrigins.Count > 0) { VectorManager.ObjectSetup(GD.linesGO, GD.vecline); }

        }


        /// <summary>
        /// Loads the map image in the texture2D variable, if it has not been loaded yet.
        /// </summary>
        public void LoadTexture(bool force = false)
        {

            // Without force, a texture that is already loaded is kept; with force, ID.png is read
            // again, as SaveMapRender needs after a new render.
            if (!force)
            {
                if (MapTexture != null)//skip if already loaded
                {

                    return;
                }

            }

            string pathToFile = "file://" + Dir.SCENARIO + ID + ".png";
            using (WWW www = new WWW(pathToFile))
            {
                // Busy-waits on WWW, so the call blocks until the file is read.
                while (!www.isDone) { }
                if (www != null)
                {
                    MapTexture = www.texture;
                    mt.d("Loaded " + Name + "    " + ID);
                }
            }
        }
        #endregion
        
        #region Encounters
        /// <summary>
        /// gets xp gained for all bands that has been defeated.
        /// </summary>
        /// <returns></returns>
        public int GetXP()
        {
            // Example: two bands worth 40 and 60, plus one enemy Char whose creature power is 37
            // at an XPrate of 1.5, give 40 + 60 + 55 = 155; each Char's share is truncated to int.
            int xp = 0;
            foreach (Band B in Bands)
            {
                xp = xp + B.GetXP();
            }
            foreach (Char C in Chars)
            {
                // A Char's creature model is looked up when missing; Chars that still have none,
                // or are not enemies, add nothing.
                if (C.creature == null) { C.FindCreatureModel(); }
                if (C != null && C.creature != null && C.Enemy==true) { xp = xp + (int)(C.creature.GetPower()*GD.campaign.XPrate); }
            }
            return xp;
        }

        /// <summary>
        /// Only applies to Units, Rocks and Trees
        /// </summary>
        public void VerifyInsideMap()
        {
            // Valid positions run from 0 to ter.hmax / ter.HeightMulti on both axes, bounds
            // included; items outside are collected first and removed afterwards.
            List<Unit> changes = new List<Unit>();
            foreach (Unit U in Units)
            {
                if (U.pos.x < 0 || U.pos.y < 0 || U.pos.x > ter.hmax / ter.HeightMulti || U.pos.y > ter.hmax / ter.HeightMulti) { changes.Add(U); }
            }
            RemoveUnits(changes);
            List<Rock> changesr = new List<Rock>();
            foreach (Rock R in Rocks)
            {
                if (R.pos.x < 0 || R.pos.y < 0 || R.pos.x > ter.hmax / ter.HeightMulti || R.pos.y > ter.hmax / ter.HeightMulti) { changesr.Add(R); }
            }
            RemoveRocks(changesr);
            List<Tree> changest = new List<Tree>();
            foreach (Tree T in Trees)
            {
                if (T.pos.x < 0 || T.pos.y < 0 || T.pos.x > ter.hmax / ter.HeightMulti || T.pos.y > ter.hmax / ter.HeightMulti) { changest.Add(T); }
            }
            RemoveTrees(changest);
        }

        public static List<Map> FindAdjacentMaps(Map m)
        {
            List<Map> MapsAround = new List<Map>();
            foreach (Map map in GD.adventure.maps)
            { if (mt.IsAdjacent(map.Coord.x, m.Coord.x) && mt.IsAdjacent(map.Coord.y, m.Coord.y)) { MapsAround.Add(map); } }
            return MapsAround;
        }

        public static List<Map> FindInteriorMaps(Map m)
        {
            List<Map> MapsAround = new List<Map>();
            // Collects every map in the adventure for which IsInterior is true.
            foreach (Map map in GD.adventure.maps)
            {
                if (map.IsInterior()) { MapsAround.Add(map); }
            }
            return MapsAround;
        }

        /// <summary>
        /// Removes GPs on positions out of the map.
        /// </summary>
        public void VerifyGPInsideMap()
        {
            List<GP> changes = new List<GP>();
            foreach (GP gp in GPList)
            {
                if (gp.pos.x < 0 || gp.pos.y < 0 || gp.pos.x > ter.hmax / ter.HeightMulti || gp.pos.y > ter.hmax / ter.HeightMulti) { changes.Add(gp); }
            }
            // Removal goes through GP.Remove with this map, after the scan, so GPList is not
            // changed while it is walked.
            foreach (GP gp in changes) { gp.Remove(this); }
        }

        /// <summary>
        /// Returns the Unit closest to position.
        /// </summary>
        /// <param name="v"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public Unit FindNearestUnit(Vector2 v, float max)
        {
            // max shrinks to each closer distance, so the result is the nearest unit strictly
            // within the given max, the first one on a tie, or null. Example: max 5 with units at
            // 4 and then 2 returns the one at 2.
            Unit u = null;
            foreach (Unit unit in Units)
            {
                float dist = mt.Distance(v, unit.pos);
                if (dist < max) { max = mt.Distance(v, unit.pos); u = unit; }
            }
            return u;
        }

        /// <summary>
        /// Returns the Location closest to position.
        /// </summary>
        /// <param name="v"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public Location FindNearestLocation(Vector2 v, float max)
        {
            // Walks all adventure locations but keeps only those whose mapID is this map's ID.
            Location L = null;
            foreach (Location l in GD.adventure.Locations)
            {
                float dist = mt.Distance(v, l.pos);
                if (dist < max && l.mapID == ID) { max = mt.Distance(v, l.pos); L = l; }
            }
            return L;
        }

        /// <summary>
        /// Returns the GP closest to position.
        /// </summary>
        /// <param name="v"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public GP FindNearestGP(Vector2 v, float max)
        {
            GP u = null;
            foreach (GP gp in GPList)
            {
                float dist = mt.Distance(v, gp.pos);
                if (dist < max) { max = mt.Distance(v, gp.pos); u = gp; }
            }
            return u;
        }

        /// <summary>
        /// Returns the Character closest to position.
        /// </summary>
        /// <param name="v"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public Char FindNearestChar(Vector2 v, float max)
        {
            Char b = null;
            foreach (Char C in Chars)
            {
                float dist = mt.Distance(v, C.pos);
                if (dist < max) { max = mt.Distance(v, C.pos); b = C; }
            }
            return b;
        }

        public Band FindNearestBand(Vector2 v, float max)
        {
            // Bands and Encounters share one shrinking max, so an encounter is returned only when
            // it is strictly closer than the best placed band.
            Band b = null;
            foreach (Band band in Bands)
            {
                float dist = mt.Distance(v, band.pos);
                if (dist < max) { max = mt.Distance(v, band.pos); b = band; }
            }
            foreach (Band band in Encounters)//trying to select encounters too
            {
                float dist = mt.Distance(v, band.pos);
                if (dist < max) { max = mt.Distance(v, band.pos); b = band; }
            }
            return b;
        }


        /// <summary>
        /// Kind, not distance, decides between results: any location within max wins over a nearer
        /// character, and a character wins over a nearer unit. Returns the ID of what was found, or
        /// null.
        /// </summary>
        public string FindNearest(Vector2 v, float max)
        {
            Location L = FindNearestLocation(v, max);
            if (L != null) { return L.ID; }
            Char C = FindNearestChar(v, max);
            if (C != null) { return C.ID; }
            Unit U = FindNearestUnit(v, max);
            if (U != null) { return U.ID; }
            return null;
        }

        public Rock FindNearestRock(Vector2 v, float max)
        {
            Rock u = null;
            foreach (Rock obj in Rocks)
            {
                float dist = mt.Distance(v, obj.pos);
                if (dist < max) { max = mt.Distance(v, obj.pos); u = obj; }
            }
            return u;
        }

        public Tree FindNearestTree(Vector2 v, float max)
        {
            Tree u = null;
            foreach (Tree obj in Trees)
            {
                float dist = mt.Distance(v, obj.pos);
                if (dist < max) { max = mt.Distance(v, obj.pos); u = obj; }
            }
            return u;
        }

        public Treasure FindNearestTreasure(Vector2 v, float max)
        {
            Treasure u = null;
            foreach (Treasure obj in Treasures)
            {
                float dist = mt.Distance(v, obj.pos);
                if (dist < max) { max = mt.Distance(v, obj.pos); u = obj; }
            }
            return u;
        }

        public TravelPoint FindNearestTravelPoint(Vector2 v, float max)
        {
            TravelPoint u = null;
            foreach (TravelPoint tp in GD.adventure.TravelPoints)
            {
                float dist = mt.Distance(v, tp.pos);
                // Filters by the ID of GD.map, the current map, not by this instance's ID.
                if (tp.mapID == GD.map.ID && dist < max) { max = mt.Distance(v, tp.pos); u = tp; }
            }
            return u;
        }


        /// <summary>
        /// True when id is the map's own ID or belongs to one of its chars (ID or creature ID),
        /// bands (ID, creature IDs or leader), units, treasures, or an adventure location or travel
        /// point on this map. Rocks, trees, GPs and Encounters are not checked.
        /// </summary>
        public bool ContainsID(string id)
        {
            if (ID == id) { return true; }
            foreach (Char c in Chars)
            {
                if (c.ID == id || c.creID == id) { return true; }
            }            
            foreach (Band b in Bands)
            {
                if (b.ID == id || b.creIDs.Contains(id) || b.LeaderID==id) { return true; }
            }
            foreach (Unit u in Units)
            {
                if (u.ID == id) { return true; }
            }
            foreach (Treasure t in Treasures)
            {
                if (t.ID == id) { return true; }
            }
            foreach (Location l in GD.adventure.Locations)
            {
                if (l.ID == id && l.mapID == this.ID) { return true; }
            }
            foreach (TravelPoint tp in GD.adventure.TravelPoints)
            {
                if (tp.ID == id && tp.mapID == this.ID) { return true; }
            }

            return false;
        }


        public Unit PlaceUnit(string Type, int Seed, Vector2 pos, float rot, bool mapgen = false)
        {
            // Any sample unit shown in the editor is destroyed before the real unit is made.
            GameObject.Destroy(EA.SampleUnitGO);
            EA.SampleUnitGO = null;
            Unit NU = new Unit(pos, rot, Type, Seed, mapgen);        
            NU.Draw();
            Units.Add(NU);
            return NU;
        }

        public Unit PlaceUnit(string modelName, Vector2 pos, float rot, bool mapgen = false)
        {
            GameObject.Destroy(EA.SampleUnitGO);
            EA.SampleUnitGO = null;
            Unit NU = new Unit(pos, rot, modelName, mapgen);
            // This overload takes no seed, so one is drawn with mt.rnd(100000).
            NU.seed = mt.rnd(100000);
            NU.Draw();
            Units.Add(NU);
            return NU;
        }

        public Band PlaceBand(string Type, int lv, Vector2 p)
        {
            return null;

        }

        public Char PlaceChar(string Type, Vector2 p)
        {
            // A null or empty type places nothing and returns null.
            if (Type != null && Type != "")
            {
                Char C = new Char(Type, p);
                Chars.Add(C);
                return C; 
            }
            return null;
        }

        public void RemoveUnits(List<Unit> remlist)
        {
            // Each unit takes itself out of Units through Unit.Remove.
            foreach (Unit U in remlist) { U.Remove(Units); }
        }

        public void RemoveUnitsRoad(Vector2 pos, float dist)
        {
            List<Unit> toRemove = new List<Unit>();
            foreach (Unit u in Units)
            {
                // Only map-generated units marked roaderase are cleared, and each unit's size
                // widens the radius: a unit of size 2 at distance 6 is removed for dist 5, since 6
                // < 7.
                if (mt.Distance(pos,u.pos) < dist + u.size && u.mapgen && u.roaderase)
                {
                    GameObject.Destroy(u.GO);                    
                    toRemove.Add(u);
                }
            }           
            RemoveUnits(toRemove);
        }

        public void RemoveUnitsCircle(Vector2 pos, float dist)
        {
            List<Unit> toRemove = new List<Unit>();
            foreach (Unit U in Units)
            {
                // Same size-widened test as RemoveUnitsRoad, but applied to every unit, generated
                // or placed.
                if (mt.Distance(pos, U.pos) < dist + U.size) 
                {
                    GameObject.Destroy(U.GO);                     
                    toRemove.Add(U);
                }
            }
            RemoveUnits(toRemove);
        }

        public void RemoveTrees(List<Tree> remlist)
        {
            // Unlike the circle variants, trees in the given list are removed whatever their
            // mapgen flag.
            foreach (Tree o in remlist) { Trees.Remove(o); GameObject.Destroy(o.GO); }
        }

        public void RemoveTreesCircle(Vector2 pos, float dist)
        {
            List<Tree> toRemove = new List<Tree>();
            foreach (Tree T in Trees)
            {
                // Only map-generated trees are removed, with no size margin; list removal waits
                // until after the scan.
                if (mt.Distance(pos, T.pos) < dist && T.mapgen) 
                {
                    GameObject.Destroy(T.GO);
                    toRemove.Add(T);
                }
            }
            foreach (Tree T in toRemove) { Trees.Remove(T); }
        }


        public void RemoveRocks(List<Rock> remlist)
        {
            foreach (Rock o in remlist) { Rocks.Remove(o); GameObject.Destroy(o.GO); }
        }

        public void RemoveRocksCircle(Vector2 pos, float dist)
        {
            List<Rock> toRemove = new List<Rock>();
            foreach (Rock R in Rocks)
            {
                // Same rule as for trees: only map-generated rocks, with no size margin.
                if (mt.Distance(pos, R.pos) < dist && R.mapgen)
                {
                    GameObject.Destroy(R.GO);
                    toRemove.Add(R);
                }
            }
            foreach (Rock R in toRemove) { Rocks.Remove(R); }
        }

        public void RemoveRoomCircle(Vector2 pos, float dist)
        {
            List<Unit> toRemove = new List<Unit>();
            foreach (Unit U in Units)
            {
                // Same test as RemoveUnitsCircle, but GO is not destroyed here; only Unit.Remove
                // is called.
                if (mt.Distance(pos, U.pos) < dist + U.size) 
                {                    
                    toRemove.Add(U);
                }
            }
            RemoveUnits(toRemove);
        }

        public void RemoveBandsCircle(Vector2 pos, float dist = 7)
        {
            List<Band> result = new List<Band>();
            foreach (Band b in Bands)
            {
                // Strict distance test against the band position; the default radius is 7.
                if (mt.Distance(pos, b.pos) < dist) { result.Add(b); }
            }
            RemoveBands(result);
        }

        public void RemoveBands(List<Band> remlist)
        {
            // Each band is removed through its own RemoveInEditor.
            foreach (Band b in remlist) { b.RemoveInEditor(); }
        }



        public void RemoveCharsCircle(Vector2 pos, float dist = 7)
        {
            List<Char> result = new List<Char>();
            foreach (Char c in Chars)
            {
                if (mt.Distance(pos, c.pos) < dist) { result.Add(c); }
            }
            RemoveChars(result);
        }

        public void RemoveChars(List<Char> remlist)
        {
            foreach (Char c in remlist) { c.RemoveInEditor(); }
        }

        public void RemovePaintablesCircle(Vector2 pos, float dist = 7)
        {
            List<PaintInst> result = new List<PaintInst>();
            foreach (PaintInst pi in PaintInstances)
            {
                // Paintables have no size margin; their objects are destroyed during the scan, and
                // they leave the list after it.
                if (mt.Distance(pos, pi.pos) < dist) 
                {
                    result.Add(pi);
                    GameObject.Destroy(pi.GO);                     
                }
            }
            foreach (PaintInst pi in result) { PaintInstances.Remove(pi); }
        }



        public EncounterGroup GetGroupAt(Vector2 p)
        {
            // Default group, returned when no zone with a group covers p.
            EncounterGroup eg = GD.GetEncounterGroup(DefaultEncounterGrp);
            List<EncounterGroup> lst = new List<EncounterGroup>();
            foreach (EncounterZone ez in EncounterZones)
            {
                // Zones with an empty EncGrID are skipped even when p lies inside them.
                if (ez.IsInside(p)) { if (ez.EncGrID != "") { lst.Add(ez.group); } }
            }
            // Where such zones overlap, one of them is picked at random with mt.rnd(0, lst.Count -
            // 1).
            if (lst.Count > 0) { return lst[mt.rnd(0, lst.Count - 1)]; } else { return eg; }
        }

        /// <summary>
        /// Editor Only
        /// </summary>
        public void RemoveEditorEncounters()
        {
            // Each band is removed through RemoveInEditor first, then the list is emptied.
            foreach (Band b in Encounters) { b.RemoveInEditor(); }
            Encounters.Clear();
        }

        /// <summary>
        /// Counterpart of RemoveEditorEncounters: replaces Encounters with up to NumEncounters
        /// random bands at levels MinLevel..MaxLevel. Encounter points are used first, in random
        /// order, each with its own group or else the group at that spot; then random spots inside
        /// the encounter zones, with the zone's group. Spots without a group get no band. In the
        /// editor the bands are shown; in play they spawn when the party comes near.
        /// </summary>
        public void PlaceEncounters()
        {
            // Bands of an earlier visit lost their actors when the map changed.
            foreach (Band b in Encounters) { if (b.go != null) { GameObject.Destroy(b.go); } }
            Encounters.Clear();
            if (NumEncounters <= 0) { return; }

            // Level bounds are put in order and clamped to at least 1. Example: MinLevel 5 and
            // MaxLevel 3 give 3..5, and MinLevel 0 with MaxLevel 0 gives 1..1.
            int lmin = Math.Max(1, Math.Min(MinLevel, MaxLevel));
            int lmax = Math.Max(lmin, Math.Max(MinLevel, MaxLevel));

            // A copy, so EncounterPoints itself is left as it is; each point is used at most once,
            // and a point whose group gives no band still counts as used.
            List<EncounterPoint> points = new List<EncounterPoint>(EncounterPoints);
            while (Encounters.Count < NumEncounters && points.Count > 0)
            {
                EncounterPoint ep = points[mt.rnd(0, points.Count - 1)];
                points.Remove(ep);
                // A point's own group comes first; otherwise GetGroupAt gives the zone group at
                // its position, or DefaultEncounterGrp.
                EncounterGroup g = ep.group != null ? ep.group : GetGroupAt(ep.pos);
                PlaceEncounter(g, ep.pos, mt.rnd(lmin, lmax));
            }

            // Zone spots are kept 15 apart from other encounters; in play they must be reachable
            // and farther than 40 from the party, or Band.DecideAction would drop them.
            List<EncounterZone> zones = new List<EncounterZone>();
            // Only zones whose group resolved are candidates.
            foreach (EncounterZone ez in EncounterZones) { if (ez.group != null) { zones.Add(ez); } }
            int tries = 0;
            // Attempts are capped at 30 per wanted encounter (150 when NumEncounters is 5), since
            // spots can keep being rejected, for example in a crowded zone.
            while (Encounters.Count < NumEncounters && zones.Count > 0 && tries < NumEncounters * 30)
            {
                tries++;
                EncounterZone ez = zones[mt.rnd(0, zones.Count - 1)];
                // A random point between the zone's low and high X and its low and high Y.
                Vector2 p = new Vector2(mt.rndf(ez.LowX(), ez.HighX()), mt.rndf(ez.LowY(), ez.HighY()));
                bool free = true;
                foreach (Band b in Encounters) { if (mt.Distance(p, b.pos) < 15) { free = false; } }
                if (!free) { continue; }
                if (GD.GameMode == 1)
                {
                    if (!pf.PointAccessible(p)) { continue; }
                    if (party.chars.Count > 0 && mt.Distance(p, party.AveragePartyPosition()) < 40) { continue; }
                }
                PlaceEncounter(ez.group, p, mt.rnd(lmin, lmax));
            }
        }

        /// <summary>
        /// One random band of the group at p, or null when the group cannot make one.
        /// </summary>
        Band PlaceEncounter(EncounterGroup g, Vector2 p, int lv)
        {
            if (g == null || g.BandModels.Count == 0) { return null; }
            // The group picks a model ID for level lv, and the model is fetched by that ID.
            BandModel bm = GD.GetBandModel(g.SelectRandomBandModel(lv));
            // A model with no creature kinds makes no band.
            if (bm == null || bm.Creatures.Count == 0) { return null; }
            Band b = bm.GenerateBand(lv);
            // A generated band with neither a leader nor creatures is dropped.
            if (b.LeaderID == null && b.creIDs.Count == 0) { return null; }
            b.pos = p;
            // Marked as a generated encounter; it goes to Encounters, not Bands, so Save does not
            // write it.
            b.Encounter = true;
            Encounters.Add(b);
            // Only the editor shows the band at once.
            if (GD.GameMode == 2) { b.ShowInEditor(); }
            return b;
        }

        //Band Generation from Map
        public void RemoveNullChars()
        {
            List<Char> toRemove = new List<Char>();
            foreach (Char c in Chars)
            {
                // Chars whose creature cannot be resolved are dropped before grouping.
                if (c.GetCreature() == null) { toRemove.Add(c); }
            }
            foreach (Char c in toRemove) { Chars.Remove(c); }
                    
        }

        /// <summary>
        /// Turns fighting enemy characters into bands. Characters are clustered by chains of
        /// neighbours closer than grdist, each cluster becomes a band at the mean position and its
        /// characters are removed, small bands are merged into nearby ones, and the level range and
        /// encounter count are then reset from the result.
        /// </summary>
        public void BandsFromMapChars()
        {
            float grdist = 10;
            float bdist = 30;
            RemoveNullChars();
            List<Char> toGroup = new List<Char>();
            List<Char> toDelete = new List<Char>();
            List<Char> toScan = new List<Char>();
            List<Char> removedInScan = new List<Char>();
            foreach (Char c in Chars)
            {
                // Only characters that both fight and are enemies are grouped; all others stay as
                // characters.
                if (c.Fights && c.Enemy) { toScan.Add(c); }
            }
            int minlv = 1000;
            int maxlv = -100;
            while (toScan.Count > 0)
            {
                // Each new cluster starts from the first character still waiting to be scanned.
                toGroup.Add(toScan[0]);
                toScan.RemoveAt(0);
                bool moremates = false;
                while (!moremates)
                {
                    foreach (Char c2 in toScan)
                    {
                        foreach (Char c1 in toGroup)
                        {
                            // Joining is tested against every member, not just the seed. Example:
                            // with A at 0, B at 8 and C at 16 on a line, B joins in the first pass
                            // and C in the second (8 from B), although C is 16 from A.
                            if (mt.Distance(c2.pos, c1.pos) < grdist)
                            {
                                if (!toDelete.Contains(c2))
                                {
                                    toDelete.Add(c2);
                                    removedInScan.Add(c2);                                   
                                }
                            }
                        }
                    }
                    // The inner loop ends after a pass that finds no new member.
                    if (removedInScan.Count == 0) { moremates = true; }//ignore the rest if nothing new there.
                    foreach (Char rem in removedInScan) { toScan.Remove(rem); }//do this here since you cant modify the scanned list.
                    foreach (Char a in toDelete) { toGroup.Add(a); }//add the ones scanned to the to group.
                    removedInScan.Clear();
                    toDelete.Clear();
                }


                Band b = new Band(toGroup);
                float x = 0;
                float y = 0;
                foreach (Char c in toGroup) { x += c.pos.x; y += c.pos.y; }
                int num = toGroup.Count;
                // The band sits at the plain mean of member positions; num is at least 1 because
                // the seed is always in the group.
                b.pos = new Vector2(x / num, y / num);
                Bands.Add(b);
                // Grouped characters are removed, and toGroup is cleared for the next cluster.
                RemoveChars(toGroup);
                toGroup.Clear();
                int lv = b.GetLevel();
                if (lv < minlv) { minlv = lv; }
                if (lv > maxlv) { maxlv = lv; }
            }

            List<Band> TooSmall = new List<Band>();
            List<Band> removedInScanz = new List<Band>();
            List<Band> changed = new List<Band>();
            foreach (Band band in Bands)
            {
                // Size is the count of creIDs; bands with two or fewer are merge candidates.
                if (band.creIDs.Count <= 2) { TooSmall.Add(band); }
            }

            foreach (Band band1 in TooSmall)
            {
                foreach (Band band2 in Bands)
                {
                    // A small band merges into the first other band within bdist (30) that has not
                    // itself been merged away; after that it is skipped for the rest of the scan,
                    // so each small band merges at most once.
                    if (!changed.Contains(band2) && !changed.Contains(band1) && band2 != band1 && mt.Distance(band2.pos, band1.pos) < bdist)
                    {
                        band2.AddBand(band1);
                        changed.Add(band1);

                    }
                }
            }

            // Merged bands are removed only after the scans, so Bands is not changed while it is
            // walked.
            foreach (Band b in changed) { RemoveBands(changed); }

            //Set Subsequent level ranges.
            float lv1 = 0;
            // The new range is built from the average band level. Example: levels 3, 4 and 6
            // average 4.33, giving MinLevel 3 and MaxLevel 4.
            foreach (Band b in Bands) { lv1 += b.GetLevel(); }
            // With no bands, the division is skipped and the level range falls back to the reset
            // values below.
            if (Bands.Count > 0) { lv1 /= Bands.Count; }
            
            foreach (Band b in Bands)
            {
                int lv = b.GetLevel();
                if (lv < minlv) { minlv = lv; }
                if (lv > maxlv) { maxlv = lv; }
            }
            // These reset the 1000 and -100 sentinels when no band was seen; the values are used
            // for MinLevel and MaxLevel only when there are no bands.
            if (minlv == 1000) { minlv = 0; }
            if (maxlv == -100) { maxlv = 1; }
            MinLevel = Bands.Count > 0 ? (int)lv1 - 1 : minlv;
            MaxLevel = Bands.Count > 0 ? (int)lv1 : maxlv;
            // The encounter count is set to 5 after every grouping.
            NumEncounters = 5;
            guied.UpdateAll();






        }
        #endregion

    }//EOC

}//EON
