/*
 * EA is a static class that holds the map editor's shared state and handles the editor's mouse and
 * keyboard input each frame. That state is the current mode m, brush settings, the objects being
 * edited (the Cur* fields), the selection lists and a preview object. MakeEditorActions_FromInput
 * is the entry point. It moves the camera, tidies the preview and interior base, then, only in
 * GameMode 2, sends control to the handler whose x* index equals m. Handlers read the input flags
 * and change GD.map or GD.adventure, and a drag keeps its target in a Cur* field until the button
 * is released. The Q, E and R keys route to making, moving or rotating a selection. init must run
 * first, because it creates Selection and selgo.
 */
using UnityEngine;
using System.Collections.Generic;
using ZaldaLio;

namespace ZaldaLio
{
	public static class EA
	{
		/// <summary>
		/// MakeEditorActions_FromInput compares m against the x* indexes below to pick the handler.
		/// </summary>
		public static int m = 0; //Editor mode
		public static int t = 0; //Editor type
		public static bool UnitGrid = false;
		public static bool UnitRot90 = false;
		public static bool UnitRndRot = false;
		public static int SelNumber = 0;
		public static int SelPower = 0;
		public static int SelMinPow = 0;
		public static int SelMaxPow = 0;
		
		/// <summary>
		/// MakeSelection clears and refills these lists from the map and the adventure;
		/// MoveSelection shifts every entry and DeleteSelection removes the units and GPs.
		/// </summary>
		public static List<Unit> SelUnits = new List<Unit>();
		public static List<Operation> SelOper = new List<Operation>();
		public static List<GP> SelBlkPnts = new List<GP>();
		
		public static List<Location> SelLocations = new List<Location>();
		public static List<Char> SelChars = new List<Char>();
		public static List<TravelPoint> SelTravPts = new List<TravelPoint>();
		public static List<Treasure> SelTrea = new List<Treasure>();
		public static List<Rock> SelRock = new List<Rock>();
		public static List<Tree> SelTree = new List<Tree>();
	 
		public static bool TreeAlpha = false;
		public static float RockSize = 1.5f; //1.0,1.5,2.0
		public static string RockStyle = "BasicRock";
		public static float TreeSize = 8.0f;
		public static string TreeStyle = "Tree1";
	
		public static float UnitGridNum = 1.0f;
		
		public static bool CharEnemy = true;
		public static bool CharFights = true;

		/// <summary>
		/// Scatter settings for PlacePaintable_FromInput: PaintableDist is the cluster spread
		/// radius, PaintableQty the clusters per painting frame, PaintableSpot the tries per
		/// cluster, and pdelay counts frames against PaintableDelay.
		/// </summary>
		public static float PaintableDist = 3;
		public static float PaintableDelay = 0;
		public static float PaintableQty = 1;
		public static float PaintableSpot = 1;
		public static float pdelay = 0;
		
		/// <summary>
		/// Zero means no seed has been drawn. Unit, rock and tree placement draws a fresh value
		/// from mt.rnd(1000000) when it is zero, and resets it to zero after placing, so each
		/// placed object gets a new seed.
		/// </summary>
		public static int NextSeed = 0;
		public static string UnitTypeToPlace = null; //UnitModel name
		public static string BandToPlace = null; //BandModel name
		public static string GameObjectToPlace = null; //GameObject name
		
		public static string CharToPlace = null; //CharacterModel name
		
		public static string newgamename = string.Empty;

        // INDEXES of EditorActions
        public static int xGENPTS;
        /// <summary>
        /// Each handler in MakeEditorActions_FromInput runs when m equals its index here.
        /// </summary>
        public static int xUNIT;
        public static int xGEN;
        public static int xTER;
        public static int xINTER;
        public static int xBAND;
        public static int xMODBAND;
        public static int xENCOUNTERGRP;
        public static int xENCOUNTERS;
        public static int xCHAR;
        public static int xQUEST;
        public static int xLOC;
        public static int xTREA;
        public static int xTRAV;
        public static int xVEG;
        public static int xSCRIPT;
        public static int xROCK;
        public static int xTREE;
        public static int xTSTYL;
        public static int xCREA;
        public static int xCRELIST;
        public static int xWATER;
        public static int xSCENE;
        public static int xPAINTABLE;
        public static int xACHIEV;
        public static int xPOWERS;
        public static int xPARTICLES;

		public static int LimitsMode = 0;

		/// <summary>
		/// Selects the brush in ModifyTerrain_FromInput: 1 to 7 and 10 are handled, and any other
		/// value does nothing.
		/// </summary>
		public static int TerrainMode = 0;
		public static int InteriorMode = 0;
		/// <summary>
		/// Brush radius for terrain edits; init sets it to 8.
		/// </summary>
		public static int PaintDist = 0;
		public static int RaiseDist = 0;
		public static int VegType = 0;

		public static string BlockName;
		public static string BlockToPlace;
		
		/// <summary>
		/// 0 means no pick is pending. 1 writes the picked ID into CurScript, and 2 writes it into
		/// the ScriptsWin.inpID text field; see PickObjectForScript.
		/// </summary>
		public static int ScriptPick = 0;
		public static int QuestPick = 0;
		public static int AchievementPick = 0;

		/// <summary>
		/// init sets this to 50. Raising scales it by 0.01 (0.5 per frame) and vegetation by 0.1 (5
		/// per frame).
		/// </summary>
		public static float PaintStr = 0;
		public static float RaiseStr = 0;
		/// <summary>
		/// Target height for terrain mode 3, sampled under the cursor with the right button.
		/// </summary>
		public static float EqualizeHeight = 0;
		public static string PaintLayer = null;
	
		/// <summary>
		/// The unit created by the current left drag. Later frames of the same drag only rotate it,
		/// and release clears it.
		/// </summary>
		public static Unit PlacingUnit = null;
		public static Location CurLoc = null;
		public static EncounterZone CurEncZone = null;
		public static Quest CurQuest = null;
		public static TravelPoint CurTrav = null;
		public static Treasure CurTreasure = null;
		public static Band CurBand = null;
		public static BandModel CurBandModel = null;
		public static EncounterGroup CurEncounterGroup = null;
		public static Script CurScript = null;
		public static Script CurQuestScript = null;
		public static Achievement CurAchievement = null;
		public static GPList CurGPlist = null;
		public static GPType CurGPtype = null;
		public static UnitNamesList CurUnitsList = null;
		public static CreaturesList CurCreaturesList = null;
		public static Paintable CurPaintable = null;
		
		/// <summary>
		/// Preview object that follows the cursor in unit, rock and tree modes. It is destroyed and
		/// set to null when the mode changes or the seed is redrawn.
		/// </summary>
		public static GameObject SampleUnitGO = null;
		
		/// <summary>
		/// Endpoints for linking or unlinking GPs with shift in PlaceGP_FromInput.
		/// </summary>
		public static GP SelPnt1 = null;
		public static GP SelPnt2 = null;
		
		/// <summary>
		/// An x of -1000 marks that no previous drag point exists for MoveSelection_FromInput.
		/// </summary>
		public static Vector2 SelectionBasePoint;
		public static Zone Selection;
		/// <summary>
		/// Temporary parent used by RotateSelection_FromInput to turn the selected units around the
		/// selection center.
		/// </summary>
		public static GameObject selgo;

		public static Char CurChar;
		public static bool CharImmobile = false;
		public static bool CharIgnoreNoise = false;

		public static Vector2 RoomStart;
		public static Vector2 RoomEnd;
		public static GameObject RoomMarker;
		public static bool RoomStarted = false;
		public static bool TScavern = false;


		public static TerrainStyle curTS;
		public static TerrainLayer TerLayerMod;
		public static VegLayer VegLayerMod;
		public static VegLayer VegSpotMod;

		/// <summary>
		/// Must run before any selection handler, because Selection and selgo start out null.
		/// </summary>
		public static void init()
		{
			PaintDist = 8;
			PaintStr = 50;
			Selection = new Zone();
			selgo = new GameObject("sel");

			RoomMarker = GameObject.FindGameObjectWithTag("RoomMarker");
		}
		
		//*******************************************
		
		public static void MakeEditorActions_FromInput()
		{
			// The camera moves every frame, even when a window or mode below returns early.
			input.MoveCam();
			
			// The preview belongs only to unit, rock and tree modes, so leaving them destroys it.
			if(m != xUNIT && m != xROCK && m != xTREE && SampleUnitGO != null)
			{
				DestroySampleGO();
			}

            // Without terrain, the interior base is shown centered at (128, 128) and 0.01 below
            // the map's base height; otherwise it is hidden.
            if (GD.map != null && GD.map.MP.UseTerrain == false)
            {
                GD.gameparams.InteriorBase.SetActive(true);
                GD.gameparams.InteriorBase.transform.position = new Vector3(128, GD.map.baseYstr - 0.01f, 128);
            }
            else
            {
                GD.gameparams.InteriorBase.SetActive(false);
            }
			
			// Editing input is processed only in GameMode 2.
			if(GD.GameMode == 2)
			{
				if(gui.WindowOver != null)
				{
					return;
				}
				
				// In script mode, no map editing happens unless an object pick is pending.
				if(m == xSCRIPT && ScriptPick == 0)
				{
					return;
				}	
				else
				{
					if(m == xSCRIPT && ScriptPick > 0)
					{
						PickObjectForScript();
					}
				}
				
				if(m == xACHIEV && AchievementPick > 0)
				{
					PickObjectForAchievement();
				}
				
				// Q, E and R take priority and return, so the mode handler below does not also act
				// on the same clicks.
				if(Input.GetKey(KeyCode.Q))
				{
					MakeSelection_FromInput();
					return;
				}
				
				if(Input.GetKey(KeyCode.E))
				{
					MoveSelection_FromInput();
					return;
				}
				
				if(Input.GetKey(KeyCode.R))
				{
					RotateSelection_FromInput();
					return;
				}
				
				// The mode handlers run only after the keys above.
				if(m == xGENPTS)
				{
					PlaceGP_FromInput();
				}
				
				if(m == xUNIT)
				{
					PlaceUnit_FromInput();
				}

				if(m == xTER)
				{
					ModifyTerrain_FromInput();
				}

				if(m == xINTER)
				{
					str.PlaceInterior_FromInput();
				}
				
				if(m == xBAND)
				{
					PlaceBand_FromInput();
				}
				
				if(m == xMODBAND)
				{
					PlaceBandModel_FromInput();
				}
				
				if(m == xCHAR)
				{
					PlaceChar_FromInput();
				}
				
				if(m == xLOC)
				{
					PlaceLocation_FromInput();
				}
				
				if(m == xQUEST)
				{
					GetQuestObjective_FromInput();
				}

				if(m == xTREA)
				{
					PlaceTreasure_FromInput();
				}

				if(m == xTRAV)
				{
					PlaceTravelPoint_FromInput();
				}

				if(m == xROCK)
				{
					PlaceRocks_FromInput();
				}

				if(m == xTREE)
				{
					PlaceTrees_FromInput();
				}

				if(m == xWATER)
				{
					PlaceWater_FromInput();
				}
				
				if(m == xPAINTABLE)
				{
					PlacePaintable_FromInput();
				}
				
				if(m == xSCENE)
				{
					scn.SceneEditor();
				}
				
				if(m == xENCOUNTERS)
				{
					PlaceEncounterZones_FromInput();
				}
			}
		}
		
		//*******************************************
		
		public static void PlaceInterior_FromInput ()
		{
		}
		
		//*******************************************
		
		public static void PlacePaintable_FromInput()
		{
			// pdelay counts the frames the button is held. With PaintableDelay 2 it goes 0, 1,
			// 2(paint, reset), 1, 2(paint), so a paint happens every second frame. With 0, a paint
			// happens every frame. The counter is not reset on release.
			if (input.mb1)
			{
                if (pdelay >= PaintableDelay)
                {
                    pdelay = 0;

                    for (int i = 0; i < PaintableQty; i++)
                    {
                        // Each cluster center lies within PaintableDist of the cursor, and each
                        // spot lies within 1 of its center.
                        Vector2 _c = mt.rndV2(input.v2, PaintableDist);

                        for (int j = 0; j < PaintableSpot; j++)
                        {
                            Vector2 _p = mt.rndV2(_c, 1);

                            bool good = true;

                            foreach (PaintInst pi in GD.map.PaintInstances)
                            {
                                // A spot is rejected if it overlaps any existing instance, using
                                // the sum of the two sizes. Instances added earlier in the same
                                // frame are already in the list, so spots in one stroke also avoid
                                // each other.
                                if (mt.Distance(pi.pos, _p) < pi.size + CurPaintable.size)
                                {
                                    good = false;
                                }
                            }

                            if (good == true)
                            {
                                PaintInst pin = new PaintInst(CurPaintable.ID, _p, false);
                                pin.Draw();
                                GD.map.PaintInstances.Add(pin);
                            }
                        }
                    }
                }
                pdelay++;
			}
			
			if(input.mb2)
			{
				// The right button erases every paintable within PaintableDist of the cursor.
				GD.map.RemovePaintablesCircle(input.v2, PaintableDist);
			}
		}
		
		//*******************************************
	
		public static void PlaceBlock_FromInput ()
		{
			// With no block name nothing can be placed.
			if(BlockToPlace == string.Empty || BlockToPlace == null)
			{
				return;
			}
			
			if(input.mc1)
			{
				Block block = new Block(BlockToPlace);
				block.PlaceBlock(GD.map, input.v2);
			}
		}
		
		//*******************************************
		
		//*******************************************
		
		public static void PlaceLocation_FromInput ()
		{
			// Alt drag moves the first location within 8 of the cursor on this map, and returns so
			// that no new location is made.
			if(input.alt && input.mb1)
			{
				foreach(Location _loc in GD.adventure.Locations)
				{
					if (mt.Distance(_loc.pos, input.v2) < 8 && _loc.mapID == GD.map.ID)
					{
						_loc.pos = input.v2;
						_loc.Draw();
						return;
					}
				}
			}
			
			// Ctrl click makes a nearby location current without moving it.
			if(input.ctrl && input.mb1)
			{
				foreach(Location _loc in GD.adventure.Locations)
				{
					if (mt.Distance(_loc.pos, input.v2) < 8 && _loc.mapID == GD.map.ID)
					{
						CurLoc = _loc;
						return;
					}
				}
			}
		
			if(!input.alt)
			{
				// A plain click with no current location creates one of size 1 (the constructor adds
				// it to the adventure); holding the button then sets its radius to the cursor distance.
				if(CurLoc == null && input.mc1)
				{
					CurLoc = new Location(input.v2, GD.map);
					CurLoc.size = 1;
				}
				
				if(CurLoc != null && input.mb1)
				{
					// The radius follows the cursor distance with a floor of 1. For a center at
					// (10,10) and the cursor at (13,14) the size is 5, and at (10.5,10) it is
					// clamped to 1.
					CurLoc.size = mt.Distance(input.v2, CurLoc.pos);
					if (CurLoc.size < 1)
					{
						CurLoc.size = 1;
					}
					CurLoc.Draw();
				}
				
				// Releasing the button ends the resize, so the next click creates a new location.
				if(CurLoc != null && !input.mb1)
				{
					CurLoc = null;
				}
			}
			
			if(input.mb2)
			{
				// Matches are gathered first and removed afterwards, because removing from a list
				// during its foreach would throw.
				List<Location> plocs = new List<Location>();
			
				foreach(Location _loc in GD.adventure.Locations)
				{
					// Removal here tests every location's own radius, on the current map only.
					if (mt.Distance(_loc.pos, input.v2) < _loc.size && _loc.mapID == GD.map.ID)
					{
						plocs.Add(_loc);
					}
				}
				
				foreach(Location _loc in plocs)
				{
					GD.adventure.Locations.Remove(_loc);
					_loc.Remove();
				}
			}
		}
		
		//*********************************************************
		
		public static void ModifyTerrain_FromInput()
		{
			// Both a map and a current terrain are required.
			if(GD.map == null)
			{
				return;
			}
			
			if(ter.CurTer == null)
			{
				return;
			}
			
			ter _ter = ter.CurTer;
			
			if(TerrainMode == 1)
			{
				// Left raises and right lowers by PaintStr*0.01 per frame inside PaintDist.
				if (input.mb1)
				{
                    _ter.RaiseCircle(input.vh2, PaintDist, PaintStr * 0.01f, true);
				}
				
				if (input.mb2)
				{
                    _ter.RaiseCircle(input.vh2, PaintDist, -PaintStr * 0.01f, true);
				}
			}
			
			if(TerrainMode == 2)
			{
				// Both buttons soften in the same way.
				if(input.mb1)
				{
                    _ter.SoftenCircle(input.vh2, PaintDist, PaintStr, true);
				}
				
				if(input.mb2)
				{
                    _ter.SoftenCircle(input.vh2, PaintDist, PaintStr, true);
				}
			}
			
			if(TerrainMode == 3)
			{
				// Left flattens toward EqualizeHeight, and right samples that height under the
				// cursor first.
				if (input.mb1)
				{
                    _ter.EqualizeCircle(input.vh2, PaintDist, PaintStr, EqualizeHeight, true);
				}
				
				if (input.mb2)
				{
                    EqualizeHeight = _ter.GetHeight(input.v2);
				}
			}
			
			if(TerrainMode == 4)
			{
				if (input.mb1)
				{
                    // Left paints PaintLayer with +PaintStr and right with -PaintStr.
                    _ter.PaintCircleBasic(PaintLayer, input.v2, PaintDist, PaintStr * 1, true);
				}
				
				if (input.mb2)
				{
                    _ter.PaintCircleBasic(PaintLayer, input.v2, PaintDist, PaintStr * -1, true);
				}
			}
			
			if(TerrainMode == 5)
			{
				if (input.mb1)
				{
                    // Slope painting uses input.v2, while the erase calls use input.vp2.
                    _ter.PaintCircleSlope(PaintLayer, input.v2, PaintDist, 0.3f, 0.5f, true);
				}
				
				if (input.mb2)
				{
                    _ter.EraseCircle(PaintLayer, input.vp2, PaintDist, true);
				}
			}

			if (TerrainMode == 6)
			{
				if (input.mb1)
				{
                    // Same as mode 5, but with a doubled radius and different slope arguments.
                    _ter.PaintCircleSlope(PaintLayer, input.v2, PaintDist * 2, 0.5f, 200, true);
				}

				if (input.mb2)
				{
                    _ter.EraseCircle(PaintLayer, input.vp2, PaintDist, true);
				}
			}
			
			if(TerrainMode == 7)
			{
				if (input.mb1)
				{
                    // Left erases at twice the radius and right at the normal radius.
                    _ter.EraseCircle(PaintLayer, input.vp2, PaintDist * 2, true);
				}
				
				if (input.mb2)
				{
                    _ter.EraseCircle(PaintLayer, input.vp2, PaintDist, true);
				}
			}
			
			if(TerrainMode == 10)
			{
				if (input.mb1)
				{
                    // Vegetation uses PaintStr*0.1, which adds on left and removes on right.
                    _ter.VegCircle(PaintLayer, input.v2, PaintDist, PaintStr * 0.1f, true, false);
				}
				
				if (input.mb2)
				{
                    _ter.VegCircle(PaintLayer, input.v2, PaintDist, PaintStr * -0.1f, true, false);
				}
			}
		}
		
		//*******************************************
		
		public static void PlaceWater_FromInput()
		{
			// Alt disables water editing entirely.
			if(input.alt)
			{
				return;
			}
			
			// Pressing over an existing plane grabs it, and GD.GetWaterPoint tells which end (1 or
			// 2) is nearest.
			if(input.mb1 && ED.CurWater == null)
			{
				ED.CurWater = GD.GetWaterPlane(input.v2);
				ED.CurWaterPoint = GD.GetWaterPoint(input.v2);
			}
			
			// A click runs after the grab above. A new plane is made only when nothing was
			// grabbed, or when shift forces one. Its two ends start at the cursor, and end 2 is
			// selected so that dragging stretches it.
			if(input.mc1)
			{
				if(ED.CurWater == null || input.shift == true)
				{
					ED.CurWater = new Water(input.v2, input.v2);
					GD.map.Waters.Add(ED.CurWater);
					ED.CurWaterPoint = 2;
					ED.CurWater.Draw();
					return;
				}
			}
			
			// A plain drag moves the grabbed end to the cursor.
			if(!input.ctrl && input.mb1 && ED.CurWater != null)
			{
				if(ED.CurWaterPoint == 1)
				{
					ED.CurWater.pos1 = input.v2;
					ED.CurWater.Draw();
				}
				
				if(ED.CurWaterPoint == 2)
				{
					ED.CurWater.pos2 = input.v2;
					ED.CurWater.Draw();
				}
			}
			
			if(input.ctrl && input.mb1 && ED.CurWater != null)
			{
				if(ED.CurWaterPoint == 1 || ED.CurWaterPoint == 2)
				{
					// Ctrl drag changes the level by the vertical mouse movement times 0.05; for
					// example exmy 100 and my 90 raise it by 0.5.
					ED.CurWater.waterlevel = ED.CurWater.waterlevel + (input.exmy - input.my) * 0.05f;
					ED.CurWater.Draw();
				}
			}
			
			// The right button deletes the plane under the cursor: its list entry, its GameObject
			// and its points.
			if(input.mb2)
			{
				ED.CurWater = GD.GetWaterPlane(input.v2);
				
				if(ED.CurWater != null)
				{
					GD.map.Waters.Remove(ED.CurWater);
					Object.Destroy(ED.CurWater.GO);
					ED.CurWater.ErasePoints();
					ED.CurWater = null;
				}
			}
			
			// Release drops the grab, so the next press picks again.
			if(input.mb1 == false && ED.CurWater != null)
			{
				ED.CurWater = null;
			}
		}
		
		//*******************************************
		
		public static void PlaceUnit_FromInput ()
		{
			// A zero seed means the last one was used, so a new seed is drawn and the old preview
			// is discarded.
			if(NextSeed == 0)
			{
				NextSeed = mt.rnd(1000000);
				DestroySampleGO();
			}
				
			// Alt and ctrl edit existing units, so the preview is hidden while either is held.
			if(input.alt || input.ctrl)
			{
				if(SampleUnitGO != null)
				{
					DestroySampleGO();
				}
			}

			// Alt drag moves the nearest unit within 10 and records it in UnitsWin.
			if(input.alt && input.mb1)
			{
				Unit _u = GD.map.FindNearestUnit(input.v2, 10);
				
				if(_u != null)
				{
					_u.pos = input.v2;
					_u.Draw();
					UnitsWin.LastUnitID = _u.ID;
					UnitsWin.LastUnitName = _u.ModelName;
					return;
				}
			}
			
			if(input.ctrl && input.mb1)
			{
				Unit _u = GD.map.FindNearestUnit(input.v2, 10);
				
				if(_u != null)
				{
					// Ctrl drag turns the nearest unit to face the cursor, using the negated
					// angle.
					_u.r = -mt.GetAngle(_u.pos, input.v2);
					_u.Draw();
					UnitsWin.LastUnitID = _u.ID;
					UnitsWin.LastUnitName = _u.ModelName;
					return;
				}
			}
			
			// Shift plus right removes units within 15. The plain right-button check at the end
			// also runs, with radius 2.
			if(input.shift && input.mb2)
			{
				GD.map.RemoveUnitsCircle(input.v2, 15);
			}
			
			// Placement runs only without modifiers and only when a GameObject name is chosen.
			if(!input.alt && !input.ctrl && GameObjectToPlace != null)
			{	
				if(!input.alt && SampleUnitGO == null && PlacingUnit == null)
				{
					SampleUnitGO = (GameObject)Object.Instantiate(GD.Gunitslist.GetGameObject(GameObjectToPlace));
				}
				
				if(SampleUnitGO != null)
				{
					// Every child of the preview is put on layer 2, Unity's built-in Ignore
					// Raycast layer, on every frame.
					foreach(Transform t in SampleUnitGO.GetComponentsInChildren<Transform>())
					{
						t.gameObject.layer = 2;
					}
				}
				
				if(SampleUnitGO != null)
				{
					if(UnitGrid)
					{
						// With the grid on, the preview snaps through mt.GetGridPos using half of
						// UnitGridNum.
						SampleUnitGO.transform.position = mt.V2toV3(mt.GetGridPos(input.v2, UnitGridNum*0.5f));
					}
					else
					{
						SampleUnitGO.transform.position = mt.V2toV3(input.v2);
					}
				}
				
				// On the first frame of a grid drag a unit is placed with rotation 0. On later
				// frames it turns toward the cursor, in 90-degree steps when UnitRot90 is set.
				if(input.mb1 && UnitGrid)
				{
					if(PlacingUnit == null)
					{
						if(GameObjectToPlace != null)
						{
							PlacingUnit = GD.map.PlaceUnit(GameObjectToPlace, mt.GetGridPos(input.v2, UnitGridNum*0.5f), 0, false);
							PlacingUnit.roaderase = false;
						}
						else
						{
							PlacingUnit = GD.map.PlaceUnit(UnitTypeToPlace, NextSeed, mt.GetGridPos(input.v2, UnitGridNum*0.5f), 0, false);
							PlacingUnit.roaderase = false;
							NextSeed = 0;
						}
					}
					else
					{
						if(UnitRot90)
						{
							PlacingUnit.r = -mt.GetAngle90(PlacingUnit.pos, input.v2);
							PlacingUnit.Draw();
						}
						else
						{
							PlacingUnit.r = -mt.GetAngle(PlacingUnit.pos, input.v2);
							PlacingUnit.Draw();
						}
					}
				}
				
				// Random rotation places one unit per click at an angle from mt.rnd(0, 365), with
				// no drag rotation.
				if(input.mc1 && UnitRndRot && !UnitGrid)
				{
					GD.map.PlaceUnit(GameObjectToPlace, input.v2, (float)mt.rnd(0, 365), false);
					NextSeed = 0;
				}
				
				// Without grid or random rotation, the drag places and then rotates just as in the
				// grid case, but at the raw cursor position.
				if(input.mb1 && !UnitGrid && !UnitRndRot)
				{
					if(PlacingUnit == null)
					{
						if(GameObjectToPlace != null)
						{
							PlacingUnit = GD.map.PlaceUnit(GameObjectToPlace, input.v2, 0, false);
							PlacingUnit.roaderase = false;
						}
						else
						{
							PlacingUnit = GD.map.PlaceUnit(UnitTypeToPlace, NextSeed, input.v2, 0, false);
							PlacingUnit.roaderase = false;
							NextSeed = 0;
						}
					}
					else
					{
						if(UnitRot90)
						{
							PlacingUnit.r = -mt.GetAngle90(PlacingUnit.pos, input.v2);
							PlacingUnit.Draw();
						}
						else
						{
							PlacingUnit.r = -mt.GetAngle(PlacingUnit.pos, input.v2);
							PlacingUnit.Draw();
						}
					}
				}
			}
			
			// Release ends the drag, so the next press places a new unit.
			if(input.mb1 == false && PlacingUnit != null)
			{
				PlacingUnit = null;
			}
			
			if(input.mb2)
			{
				GD.map.RemoveUnitsCircle(input.v2, 2);
			}
		}
		
		//*******************************************
		
		public static void PlaceRocks_FromInput ()
		{
			// The space key also forces a new seed, which rebuilds the preview with a new look.
			if(NextSeed == 0 || input.k == " ")
			{
				NextSeed = mt.rnd(1000000);
				mt.SetSeed(NextSeed);
				DestroySampleGO();
			}

			// The preview is a full rock built with the current seed, but it is not added to
			// GD.map.Rocks.
			if (SampleUnitGO == null)
			{
				Rock _rk = new Rock(RockStyle, input.v2, RockSize, 0.2f, NextSeed);
				_rk.Draw();
				SampleUnitGO = _rk.GO;
			}

			if (SampleUnitGO != null)
			{
				SampleUnitGO.transform.position = input.v3;
			}

			if (input.mc1)
			{
				// The placed rock uses the same style, size and seed as the preview. Zeroing
				// NextSeed makes the next frame draw a new seed and a new preview.
				Rock _rk = new Rock(RockStyle, input.v2, RockSize, 0.2f, NextSeed);
				GD.map.Rocks.Add(_rk);
				_rk.Draw();
				NextSeed = 0;
			}

			if (input.mb2)
			{
                // The right button removes only the nearest rock within 4.
                Rock _rk = GD.map.FindNearestRock(input.v2, 4);
                
                if (_rk != null)
				{
					GD.map.Rocks.Remove(_rk);
					Object.Destroy(_rk.GO);
				}
			}
		}
		
		//*******************************************
		
		public static void PlaceTrees_FromInput ()
		{
			// Same seed and preview logic as PlaceRocks_FromInput, applied to trees.
			if(NextSeed == 0 || input.k == " ")
			{
				NextSeed = mt.rnd(1000000);
				mt.SetSeed(NextSeed);
				DestroySampleGO();
			}
			
			if(SampleUnitGO == null)
			{
				Tree _rk = new Tree(TreeStyle, input.v2, TreeSize, 0.2f, NextSeed);
				_rk.Draw();
				SampleUnitGO = _rk.GO;
			}
			
			if(SampleUnitGO != null)
			{
				SampleUnitGO.transform.position = input.v3;
			}

			if(input.mc1)
			{
				// The placed tree repeats the preview's style, size and seed.
				Tree _rk = new Tree(TreeStyle, input.v2, TreeSize, 0.2f, NextSeed);
				GD.map.Trees.Add(_rk);
				_rk.Draw();
				NextSeed = 0;
			}
			
			if(input.mb2)
			{
				// The right button removes the nearest tree within 4.
				Tree _rk = GD.map.FindNearestTree(input.v2, 4);

				if (_rk != null)
				{
					GD.map.Trees.Remove(_rk);
					Object.Destroy(_rk.GO);
				}
			}
		}
		
		//*******************************************
		
		public static void PlaceBand_FromInput ()
		{
			// A left press within 5 of a band selects it and returns, so nothing below runs that
			// frame.
			if (input.mb1 && input.alt == false)
			{
				Band _band = GD.map.FindNearestBand(input.v2, 5);
				
				if(_band != null)
				{
					CurBand = _band;
					BandsWin.Update();
					return;
				}
			}
			
			// Alt drag moves the nearest band and redraws it.
			if(input.mb1 && input.alt == true )
			{
				Band _band = GD.map.FindNearestBand(input.v2, 5);
				
				if(_band != null)
				{
					CurBand = _band;
					CurBand.pos = input.v2;
					CurBand.ShowInEditor();
					BandsWin.Update();
					return;
				}
			}
			
			// A plain click generates a band from CurBandModel at BandsWin.PlaceLevel.
			if(input.mc1 && input.ctrl == false && input.shift == false && CurBandModel != null)
			{
				Band band = CurBandModel.GenerateBand(BandsWin.PlaceLevel);
				GD.map.Bands.Add(band);
				band.pos = input.v2;
				CurBand = band;
				band.ShowInEditor();
			}
			
			// Shift click uses a level from mt.rnd(MinLevel+1, MaxLevel+1) instead.
			if(input.mc1 && input.ctrl == false && input.shift == true && CurBandModel != null)
			{
				Band band = CurBandModel.GenerateBand(mt.rnd(GD.map.MinLevel+1, GD.map.MaxLevel+1));
				GD.map.Bands.Add(band);
				band.pos = input.v2;
				CurBand = band;
				band.ShowInEditor();
			}
			
			if(input.mb2 && input.ctrl == false)
			{
				GD.map.RemoveBandsCircle(input.v2, 10);
			}
			
			// Ctrl click splits CurBand. The new band returned by Divide goes to the cursor and
			// becomes current, and both bands are redrawn.
			if(input.mc1 && input.ctrl == true && CurBand != null)
			{
				Band addband = CurBand.Divide();
				CurBand.ShowInEditor();
				GD.map.Bands.Add(addband);
				CurBand = addband;
				addband.pos = input.v2;
				addband.ShowInEditor();
				BandsWin.Update();
			}
		}
		
		//*******************************************
		
		public static void PlaceBandModel_FromInput ()
		{
			// Here the creation checks come before the selection checks, so a click always
			// generates a band even next to an existing one.
			if(input.shift && input.mc1 && CurBandModel != null) //PlaceBand with level
			{
				Band b = CurBandModel.GenerateBand(BandModelWin.levelexample);
				b.pos = input.v2;
				GD.map.Bands.Add(b);
				b.ShowInEditor();
				CurBand = b;
			}

			if(input.shift == false && input.mc1 && CurBandModel != null) //PlaceBand with level
			{
				Band b = CurBandModel.GenerateBand(mt.rnd(GD.map.MinLevel+1, GD.map.MaxLevel+1));
				b.pos = input.v2;
				GD.map.Bands.Add(b);
				b.ShowInEditor();
				CurBand = b;
			}
			
			if(input.mb1 && input.alt == false)
			{
				Band _band = GD.map.FindNearestBand(input.v2, 5);
				
				if(_band != null)
				{
					CurBand = _band;
					BandsWin.Update();
					return;
				}
			}
			
			if(input.mb1 && input.alt == true )
			{
				Band _band = GD.map.FindNearestBand(input.v2, 5);
				if(_band != null)
				{
					CurBand = _band;
					CurBand.pos = input.v2;
					CurBand.ShowInEditor();
					BandsWin.Update();
					return;
				}
			}
			
			if(input.mb2 && input.ctrl == false)
			{
				GD.map.RemoveBandsCircle(input.v2, 10);
			}
			
			// Ctrl plus right removes characters within 10, not bands.
			if(input.mb2 && input.ctrl == true)
			{
				GD.map.RemoveCharsCircle(input.v2, 10);
			}
		}
		
		//*******************************************
		
		public static void PlaceEncounterZones_FromInput()
		{
			// Alt drag moves whichever endpoint of a zone is within 4, checking pos1 before pos2
			// for each zone.
			if(input.alt == true && input.mb1)
			{
				foreach(EncounterZone ez in GD.map.EncounterZones)
				{
					if (mt.Distance(ez.pos1, input.v2) < 4)
					{
						ez.pos1 = input.v2;
						ez.Draw();
						return;
					}

					if (mt.Distance(ez.pos2, input.v2) < 4)
					{
						ez.pos2 = input.v2;
						ez.Draw();
						return;
					}
				}
			}
			
			// Ctrl click makes a zone current when either endpoint is within 6.
			if(input.ctrl == true && input.mb1)
			{
				foreach(EncounterZone ez in GD.map.EncounterZones)
				{
					if (mt.Distance(ez.pos1, input.v2) < 6 || mt.Distance(ez.pos2, input.v2) < 6)
					{
						CurEncZone = ez;
						return;
					}
				}
			}
			
			if(input.alt == false)
			{
				// A click starts a new zone for the chosen encounter group with pos1 at the
				// cursor. The drag then sets pos2, and release clears the current zone.
				if(CurEncZone == null && input.mc1 && CurEncounterGroup != null)
				{
					CurEncZone = new EncounterZone(CurEncounterGroup.ID);
					CurEncZone.pos1 = input.v2;
					GD.map.EncounterZones.Add(CurEncZone);
				}
				
				if(CurEncZone != null && input.mb1)
				{
					CurEncZone.pos2 = input.v2;
					CurEncZone.Draw();
				}
				
				if(CurEncZone != null && input.mb1 == false)
				{
					CurEncZone = null;
				}
			}
			
			// Zones with either endpoint within 4 are collected, then removed from the map and
			// erased.
			if(input.mb2)
			{
				List<EncounterZone> plocs = new List<EncounterZone>();
			
				foreach(EncounterZone ez in GD.map.EncounterZones)
				{
					if (mt.Distance(ez.pos1, input.v2) < 4 || mt.Distance(ez.pos2, input.v2) < 4)
					{
						plocs.Add(ez);
					}
				}
				
				foreach(EncounterZone ez in plocs)
				{
					GD.map.EncounterZones.Remove(ez);
					ez.Remove();
				}
			}
		}
		
		//*******************************************
		
		public static void PlaceChar_FromInput ()
		{
			// Alt drag moves the nearest character within 3 and shows it in CharsWin.
			if(input.alt == true && input.mb1)
			{
				Char _ch = GD.map.FindNearestChar(input.v2, 3);

                if (_ch != null)
				{
					_ch.pos = input.v2;
					_ch.Show();
					CurChar = _ch;
					CharsWin.Update();
					return;
				}
			}
			
			if(input.ctrl == true && input.mb1)
			{
				// Ctrl click applies the current flag settings (fights, enemy, immobile, ignore
				// noise) to a nearby character.
				Char _ch = GD.map.FindNearestChar(input.v2, 4);
				
				if(_ch != null)
				{
					_ch.Fights = CharFights;
					_ch.Enemy = CharEnemy;
					_ch.Immobile = CharImmobile;
					_ch.IgnoreNoise = CharIgnoreNoise;
					_ch.Show();
					CurChar = _ch;
					CharsWin.Update();
					return;
				}
			}
			
			// A click places the chosen model with those same flags.
			if(input.mc1 && CharToPlace != null && CharToPlace != string.Empty)
			{
				Char _c = GD.map.PlaceChar(CharToPlace, input.v2);
				_c.Fights = CharFights;
				_c.Enemy = CharEnemy;
				_c.Immobile = CharImmobile;
				_c.IgnoreNoise = CharIgnoreNoise;
				_c.Show();
				CurChar = _c;
				CharsWin.Update();
			}
			
			// The right button removes characters within 2 and clears the selection.
			if(input.mb2)
			{
				GD.map.RemoveCharsCircle(input.v2, 2);
				CurChar = null;
				CharsWin.Update();
			}
		}
		
		//*******************************************
		
		public static void GetQuestObjective_FromInput ()
		{
			// Both pick kinds use the same nearest-object search within 6. A hit stores the ID and
			// this map's ID in CurQuestScript and ends the pick.
			if(QuestPick > 0)
			{
				if (input.mc1 && QuestPick == 2) //pick piece of terrain
				{		
					string _t = GD.map.FindNearest(input.v2, 6);
					
					if(_t != null)
					{
						CurQuestScript.ObjectID = _t;
						CurQuestScript.MapID = GD.map.ID;
						QuestPick = 0;
						QuestsWin.Update();
					}
				}
				
				if (input.mc1 && QuestPick == 1) //pick unit
				{
					string _t = GD.map.FindNearest(input.v2, 6);
					
					if(_t != null)
					{
						CurQuestScript.ObjectID = _t;
						CurQuestScript.MapID = GD.map.ID;
						QuestPick = 0;
						QuestsWin.Update();
					}
				}
				
				// The second-button click cancels the pick and clears the stored ID.
				if(input.mc2 && QuestPick != 0)
				{
					CurQuestScript.ObjectID = string.Empty;
					QuestPick = 0;
				}
			}
		}

		/// <summary>
		/// Called every frame while m is xSCRIPT and ScriptPick is above 0. The modifier chooses
		/// the search: none for any nearest object, shift for units, alt for characters, and ctrl
		/// (mode 2 only) for bands. A hit sets ScriptPick to 0, so the mode-2 block does not run on
		/// the same click.
		/// </summary>
		public static void PickObjectForScript()
		{
			if(input.mc1)
			{
				if(ScriptPick == 1)
				{
					if(!input.alt && !input.ctrl && !input.shift)
					{
						string t = GD.map.FindNearest(input.v2, 6);
						
						if(t != null)
						{
							CurScript.ObjectID = t;
							CurScript.MapID = GD.map.ID;
							ScriptPick = 0;
							ScriptsWin.Update();
						}
					}
					
					if(input.shift)
					{
						Unit u = GD.map.FindNearestUnit(input.v2, 6);
						
						if(u != null)
						{
							CurScript.ObjectID = u.ID;
							CurScript.MapID = GD.map.ID;
							ScriptPick = 0;
							ScriptsWin.Update();
						}
					}
					
					if(input.alt)
					{
						Char u = GD.map.FindNearestChar(input.v2, 6);
						
						if(u != null)
						{
							CurScript.ObjectID = u.ID;
							CurScript.MapID = GD.map.ID;
							ScriptPick = 0;
							ScriptsWin.Update();
						}
					}
				}
				
				// Mode 2 writes the ID into the ScriptsWin input field rather than into CurScript.
				if(ScriptPick == 2) //Gened ID
				{
					if(!input.alt && !input.ctrl && !input.shift)
					{
						string t = GD.map.FindNearest(input.v2, 6);
						
						if(t != null)
						{
							ScriptsWin.inpID.SetText(t);
							ScriptPick = 0;
							ScriptsWin.Update();
						}
					}
					
					if(input.shift)
					{
						Unit u = GD.map.FindNearestUnit(input.v2, 6);
						
						if(u != null)
						{
							ScriptsWin.inpID.SetText(u.ID);
							ScriptPick = 0;
							ScriptsWin.Update();
						}
					}
					
					if(input.alt)
					{
						Char u = GD.map.FindNearestChar(input.v2, 6);
						
						if(u != null)
						{
							ScriptsWin.inpID.SetText(u.ID);
							ScriptPick = 0;
							ScriptsWin.Update();
						}
					}
					
					if(input.ctrl)
					{
						Band u = GD.map.FindNearestBand(input.v2, 6);
						
						if(u != null)
						{
							ScriptsWin.inpID.SetText(u.ID);
							ScriptPick = 0;
							ScriptsWin.Update();
						}
					}
				}
			}
			
			// Cancelling clears CurScript's ID only for mode 1.
			if(input.mc2)
			{
				if(ScriptPick == 1)
				{
					CurScript.ObjectID = string.Empty;
				}
				
				ScriptPick = 0;
			}
		}
		
		/// <summary>
		/// AchievementPick is not reset here, so each click adds another ID to CurAchievement.IDs,
		/// and repeated clicks can add the same ID twice.
		/// </summary>
		public static void PickObjectForAchievement()
		{
			if(input.mc1)
			{
				if(AchievementPick == 1) //Location
				{
					Location loc = GD.map.FindNearestLocation(input.v2, 10);
						
					if(loc != null)
					{
						CurAchievement.IDs.Add(loc.ID);
						AchievementsWin.Update();
					}
				}
				
				if(AchievementPick == 2) //Gened ID Char
				{
					Char t = GD.map.FindNearestChar(input.v2, 6);
					
					if(t != null)
					{
						CurAchievement.IDs.Add(t.ID);
						AchievementsWin.Update();
					}
				}
				
				// Mode 3 stores the character's creID, where mode 2 stores its ID.
				if(AchievementPick == 3) //Char Model
				{
					Char t = GD.map.FindNearestChar(input.v2, 6);
					
					if(t != null)
					{
						CurAchievement.IDs.Add(t.creID);
						AchievementsWin.Update();
					}
				}
				
				if(AchievementPick == 4) //Gened ID
				{
					string t = GD.map.FindNearest(input.v2, 6);
					
					if(t != null)
					{
						CurAchievement.IDs.Add(t);
						AchievementsWin.Update();
					}
				}
				
				if(AchievementPick == 5) //Band
				{
					Band t = GD.map.FindNearestBand(input.v2, 6);
					
					if(t != null)
					{
						CurAchievement.IDs.Add(t.ID);
						AchievementsWin.Update();
					}
				}
			}
			
			if(input.mc2)
			{
				if(ScriptPick == 1)
				{
					CurScript.ObjectID = string.Empty;
				}
				
				ScriptPick = 0;
			}
		}
		
		//*******************************************
		
		public static void PlaceTreasure_FromInput ()
		{
			// A click picks the nearest treasure within 2.4 or creates one there. The window
			// refreshes only when the current treasure changes.
			if(input.alt == false && input.mc1)
			{
				Treasure prev = CurTreasure;
				Treasure t = null;
				t = GD.map.FindNearestTreasure(input.v2, 2.4f);
				
				if(t == null)
				{
					t = new Treasure(input.v2);
					GD.map.Treasures.Add(t);
				}
				
				CurTreasure = t;
				t.Draw();
				
				if(prev != t)
				{
					TreasureEditWin.Update();
				}
			}
				
			// Alt drag sets CurTreasure even when nothing is within 3, which leaves it null.
			if(input.alt == true && input.mb1)
			{
				Treasure t = GD.map.FindNearestTreasure(input.v2, 3);
				CurTreasure = t;
				
				if(t != null)
				{
					t.pos = input.v2;
					t.Draw();
					TreasureEditWin.Update();
					return;
				}
			}
			
			if(input.mb2)
			{
				Treasure t = GD.map.FindNearestTreasure(input.v2, 5);
				
				if(t != null)
				{
					// The right button calls Remove on the nearest treasure within 5.
					t.Remove();
				}
			}
		}
		
		//*******************************************
		
		public static void PlaceTravelPoint_FromInput ()
		{
			// A point is created only when no location is current and none exists within 10. The
			// name comes from the map edge, and later tests overwrite earlier ones: (220, 20)
			// first becomes South, then East.
			if(CurLoc == null && input.mc1 && input.alt == false)
			{
				if(GD.map.FindNearestTravelPoint(input.v2, 10) == null)
				{
					string name = "TP";
					if(input.v2.x < 40){name = "West";}
					if(input.v2.y < 40){name = "South";}
					if(input.v2.x > 215){name = "East";}
					if(input.v2.y > 215){name = "North";}
					CurTrav = new TravelPoint(name, input.v2, GD.map);
					GD.adventure.TravelPoints.Add(CurTrav);
					
					CurTrav.Draw();
					TravelPointsWin.Update();
					return;
				}
			}
			
			if(input.mb2)
			{
				// Only points on this map within 10 are removed, collected first so the list is
				// not changed during its foreach.
				List<TravelPoint> ptrs = new List<TravelPoint>();
				
				foreach(TravelPoint tr in GD.adventure.TravelPoints)
				{
					if(tr.mapID == GD.map.ID)
					{
						if (mt.Distance(tr.pos, input.v2) < 10)
						{
							ptrs.Add(tr);
						}
					}
				}
				
				foreach(TravelPoint tr in ptrs)
				{
					GD.adventure.TravelPoints.Remove(tr);
					tr.Remove();
				}
				
				TravelPointsWin.Update();
			}
			
			// A click also makes the nearest point current, or null when none is within 10.
			if(input.mc1)
			{
				CurTrav = GD.map.FindNearestTravelPoint(input.v2, 10);
				TravelPointsWin.Update();
			}
			
			if(input.alt && input.mb1)
			{
				TravelPoint tr = GD.map.FindNearestTravelPoint(input.v2, 10);
				
				if(tr != null)
				{
					tr.pos = input.v2;
					tr.Draw();
				}
			}
		}
		
		//*******************************************
		
		public static void PlaceGP_FromInput()
		{
			// Clicks over a window must not create or delete points.
			if(gui.WindowOver != null)
			{
				return;
			}
			
			// Alt drag moves the nearest point within 8, and CurGPtype follows that point's type.
			if(input.alt && input.mb1)
			{
				SelPnt1 = GD.map.FindNearestGP(input.v2, 8);
				
				if(SelPnt1 != null)
				{
					SelPnt1.pos = input.v2;
					CurGPtype = SelPnt1.Type();
					GenPtsWin.Update();
					ED.EditorDrawAll();
				}
			}
			
			// The space key gives the nearest point a new seed from mt.rnd(5000).
			if(input.k == " ")
			{
				GP g = GD.map.FindNearestGP(input.v2, 8);
				
				if(g != null)
				{
					g.seed = mt.rnd(5000);
				}
			}
			
			// Alt and space are edit-only gestures, so nothing is created or deleted on those
			// frames.
			if(input.alt || input.k == " ")
			{
				return;
			}

			if(input.shift == false && input.mc1 && CurGPtype != null)
			{
				GP gp = new GP(input.v2, CurGPtype.ID, true);
				SelPnt1 = gp;
				ED.EditorDrawAll();
			}
			
			if(input.shift == false && input.mc2)
			{
				GP gp = GD.map.FindNearestGP(input.v2, 8);
				
				if(gp != null)
				{
					gp.Remove(GD.map);
					ED.EditorDrawAll();
				}
			}
			
			//Gunits links
			{
				// Shift links points. The first shift click fills SelPnt1, and the next fills
				// SelPnt2 and links the two. SelPnt2 then becomes SelPnt1, so clicks on A, B and C
				// give A-B and B-C.
				if(input.shift == true)
				{
					if(input.mc1 || input.mc2)
					{
						GP gp = GD.map.FindNearestGP(input.v2, 6);
						
						if(gp == null && input.mc1 && CurGPtype != null)
						{
							// Like the plain click above, a point is only created when a type is
							// chosen.
							gp = new GP(input.v2, CurGPtype.ID, true);
						}
						
						if(SelPnt1 == null)
						{
							SelPnt1 = gp;
						}
						else
						{
							SelPnt2 = gp;
						}
						
						ED.EditorDrawAll();
					}
						
					// Picking the same point twice cancels the pair.
					if(SelPnt2 == SelPnt1)
					{
						SelPnt1 = null;
						SelPnt2 = null;
					}
					
					// A shift right-click with no point already held clears both. So unlinking
					// takes a shift-left on the first point, then a shift-right on the second.
					if(input.mc2 && SelPnt1 == null || input.mc2 && SelPnt2 == null)
					{
						SelPnt1 = null;
						SelPnt2 = null;
						ED.EditorDrawAll();
					}
					
					if(input.mc1 && SelPnt1 != null && SelPnt2 != null)
					{
						SelPnt1.AddLink(SelPnt2);
						ED.EditorDrawAll();
						SelPnt1 = SelPnt2;
						SelPnt2 = null;
						ED.EditorDrawAll();
					}
					
					if(input.mc2 && SelPnt1 != null && SelPnt2 != null)
					{
						// Unlinking calls RemoveLink in both directions.
						SelPnt1.RemoveLink(SelPnt2);
						SelPnt2.RemoveLink(SelPnt1);
						ED.EditorDrawAll();
						SelPnt1 = null;
						SelPnt2 = null;
						ED.EditorDrawAll();
					}
				}
			}
		}
		
		//*******************************************
		
		public static void MakeSelection_FromInput ()
		{
			// While Q is held, a click sets the first corner and dragging sets the second.
			// Coordinates are truncated toward zero, so 12.7 becomes 12.
			Zone zn = Selection;
			
			if(input.shift == false && input.mc1)
			{
				zn.x1 = (int)input.v2.x;
				zn.z1 = (int)input.v2.y;
			}
			
			if(input.shift == false && input.mb1)
			{
				zn.x2 = (int)input.v2.x;
				zn.z2 = (int)input.v2.y;
			}
			
			// The release frame (button down last frame and up now) builds the selection lists.
			if(input.shift == false && input.mb1 == false && input.exmb1 == true)
			{
				MakeSelection();
			}
		}

		public static void MoveSelection_FromInput ()
		{
			if(input.mb1)
			{
				// The first frame of a drag only records the base point. Later frames move by the
				// change since the last frame: from base (10,10) to cursor (12,9) moves by (2,-1).
				if(SelectionBasePoint.x != -1000)
				{
					MoveSelection(input.v2 - SelectionBasePoint);
				}
				
				SelectionBasePoint = input.v2;
			}
			else
			{
				SelectionBasePoint = new Vector2(-1000, -1000);
			}
		}
		
		public static void RotateSelection_FromInput ()
		{
			if(input.mb1)
			{
				// Units are parented to selgo at the selection center, and selgo turns by the
				// horizontal mouse movement. Only SelUnits are rotated.
				selgo.transform.position = mt.V2toV3(Selection.GetCenter(), false);
				
				foreach(Unit unt in SelUnits)
				{
					unt.GO.transform.parent = selgo.transform;
				}
				
				selgo.transform.Rotate(new Vector3(0, input.mmx, 0));
				
				// Setting transform.parent keeps the world pose, so each frame applies only that
				// frame's increment of rotation. Units are then returned under MapObjects, and
				// their pos and r are read back from the rotated GameObject with 180 subtracted
				// from the y angle.
				Transform trs = GameObject.Find("MapObjects").transform; //just to get transform
				
				foreach(Unit unt in SelUnits)
				{
					unt.GO.transform.parent = trs;
					unt.pos = mt.V3toV2(unt.GO.transform.position);
					unt.r = unt.GO.transform.eulerAngles.y - 180;
					unt.Draw();
				}
			}
		}
		
		//*******************************************
		
		public static void MakeSelection ()
		{
			// minpow starts at 2000, so with no characters in the selection SelMinPow reports 2000
			// and SelMaxPow reports 0.
			int _p = 0;
			int minpow = 2000;
			int maxpow = 0;
		
			Map m = GD.map;
			SelUnits.Clear();
			SelOper.Clear();
			SelBlkPnts.Clear();
			
			SelLocations.Clear();
			SelChars.Clear();
			SelTravPts.Clear();
			SelTrea.Clear();

			SelRock.Clear();
			SelTree.Clear();
			
			foreach(Unit u in m.Units)
			{
				if(u.InsideSelection())
				{
					SelUnits.Add(u);
				}
			}
			
			foreach(GP g in m.GPList)
			{
				if(g.InsideSelection())
				{
					SelBlkPnts.Add(g);
				}
			}

			foreach(Rock rk in m.Rocks)
			{
				if(rk.InsideSelection())
				{
					SelRock.Add(rk);
				}
			}

			foreach(Tree tr in m.Trees)
			{
				if(tr.InsideSelection())
				{
					SelTree.Add(tr);
				}
			}
			
			foreach(Location l in GD.adventure.Locations)
			{
				if(l.InsideSelection())
				{
					SelLocations.Add(l);
				}
			}
			
			foreach(Char c in GD.map.Chars)
			{
				if(c.InsideSelection())
				{
					SelChars.Add(c);
					
					// Characters without a creature count toward SelNumber but add no power.
					// Powers 5 and 12 give SelPower 17, minimum 5 and maximum 12.
					if(c.creature != null)
					{
						int cpow = c.creature.GetPower();
						_p += cpow;
						
						if(cpow < minpow){minpow = cpow;}
						if(cpow > maxpow){maxpow = cpow;}
					}
				}
			}
			
			foreach(Treasure t in GD.map.Treasures)
			{
				if(t.InsideSelection())
				{
					SelTrea.Add(t);
				}
			}
			
			foreach(TravelPoint t in GD.adventure.TravelPoints)
			{
				if(t.InsideSelection())
				{
					SelTravPts.Add(t);
				}
			}
			
			SelNumber = SelChars.Count;
			SelPower = _p;
			SelMinPow = minpow;
			SelMaxPow = maxpow;
			
			if(SelChars.Count == 0)
			{
				maxpow = 0;
			}
			
			CharsWin.Update();
		}
		
		public static void MoveSelection(Vector2 v)
		{
			foreach(Unit u in SelUnits)
			{
				u.pos = u.pos + v;
				u.Draw();
			}
			
			// Operations, GPs and locations only change position here; the ED.EditorDrawAll call
			// at the end redraws them.
			foreach(Operation o in SelOper)
			{
				o.pos = o.pos + v;
			}
			
			foreach(GP g in SelBlkPnts)
			{
				g.pos = g.pos + v;
			}
			
			foreach(Location l in SelLocations)
			{
				l.pos = l.pos + v;
			}
			
			foreach(Char c in SelChars)
			{
				c.pos = c.pos + v;
				c.Show();
			}
			
			foreach(TravelPoint t in SelTravPts)
			{
				t.pos = t.pos + v;
				t.Draw();
			}
			
			foreach(Treasure t in SelTrea)
			{
				t.pos = t.pos + v;
				t.Draw();
			}
			
			foreach(Rock rk in SelRock)
			{
				rk.pos = rk.pos + v;
				rk.Draw();
			}

			foreach(Tree tr in SelTree)
			{
				tr.pos = tr.pos + v;
				tr.Draw();
			}

			// The zone moves with its contents, so the next selection test still matches them.
			Selection.Move(v);
			ED.EditorDrawAll();
		}

		/// <summary>
		/// Only the selected units and GPs are deleted; the other selection lists are left as they
		/// are.
		/// </summary>
		public static void DeleteSelection ()
		{
			foreach(Unit u in SelUnits)
			{
				u.Remove(null);
			}
			
			Unit.RemoveUnitsFromList();
			SelUnits.Clear();
			
			foreach(GP g in SelBlkPnts)
			{
				g.Remove(GD.map);
			}
			
			SelBlkPnts.Clear();
		}

		public static void ResetSelection ()
		{
			// Replaces the zone with one whose values are all zero.
			Selection = new Zone(string.Empty, null, 0, 0, 0, 0);
		}
		
		public static void DestroySampleGO ()
		{
			Object.Destroy(SampleUnitGO);
			// Clearing the reference makes the placement handlers build a new preview on their
			// next frame.
			SampleUnitGO = null;
		}
	}
}
