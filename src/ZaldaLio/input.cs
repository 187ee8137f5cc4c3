/*
 * Reads Unity keyboard and mouse state into static fields that other code polls, and dispatches
 * hotkeys directly. GetKeyboard clears the modifier and one-shot key flags, then, unless a UI text
 * field holds the selection, handles party selection, travel, rest, camera and window toggles in
 * game mode 1 and editor tools in mode 2. GetMouseInput, meant for late update, moves the current
 * pointer and button state into the ex* fields before reading new values, so deltas and release
 * edges compare consecutive calls. It also steers the in-game camera and runs drag-rectangle
 * (lasso) party selection. MoveCam pans the editor camera, and MouseRay projects the pointer onto
 * walkable ground for the editor cursor ball.
 */
using UnityEngine;
namespace ZaldaLio
{
    public static class input
    { // mouse and keyboard input here
        public static bool BackSpace = false;
        public static bool EnterKey = false;
        public static bool EscapeKey = false;
        public static bool shift = false;
        public static bool SpaceKey = false;
        public static bool ctrl = false;
        public static bool alt = false;

        public static string InputText = "";

        public static float MouseMulti;

        /// <summary>
        /// mx and my are pixel coordinates with y growing downward, because GetMouseInput subtracts
        /// Unity's bottom-up mouse y from Screen.height.
        /// </summary>
        public static int mx = 0; public static int my = 0;
        /// <summary>
        /// The ex* fields hold the values from the previous GetMouseInput call, and mmx, mmy and
        /// mmz are the difference between the two calls.
        /// </summary>
        public static int exmx = 0; public static int exmy = 0;
        public static int mmx = 0; public static int mmy = 0;//raw mouse move
        public static float fx = 0; public static float fy = 0;

        public static Vector3 v3;
        public static Vector2 v2;

        public static float mz = 0;
        public static float exmz = 0;
        public static float mmz = 0;

        public static bool exmb1; public static bool mb1;//мышь нажата
        public static bool exmb2; public static bool mb2;
        public static bool exmb3; public static bool mb3;

        /// <summary>
        /// mc1 to mc3 start as press events. In the lasso section mc1 is rewritten so that a short
        /// left click fires on release instead of on press.
        /// </summary>
        public static bool mc1; public static bool mc2; public static bool mc3;//мышь нажата событие для активации уи

        /// <summary>
        /// mclong1 is true while the left-button drag counts as a lasso. exmclong1 keeps the
        /// previous call's value so the call where the drag ends can be detected.
        /// </summary>
        public static bool mclong1; public static bool exmclong1;
        /// <summary>
        /// Pointer position, in mx/my coordinates, where the left button was last pressed.
        /// </summary>
        public static Vector2 clickstart;

        public static Vector3 exv3;
        public static Vector2 exv2;//previous v2
        public static Vector2 vh2;//terrain half coords(2segments per square)

        public static Vector2 vp2;//Polygon(2x2 polygons per square)

        public static bool deactivateKeys;
        //---------black magic--for lasso selections of characters---
        public static int bx1, bx2, by1, by2;

        //Other variables

        static public string k;

        public static void GetKeyboard()
        {
            // Modifiers and one-shot keys are cleared first, so a flag set during the last call
            // does not carry over.
            ctrl = false; shift = false; alt = false; EnterKey = false; EscapeKey = false; SpaceKey = false;

            k = Input.inputString;

            if (Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) { ctrl = true; }//ctrl
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) { shift = true; }//shift
            if (Input.GetKey(KeyCode.RightAlt) || Input.GetKey(KeyCode.LeftAlt)) { alt = true; }//alt
            if (Input.GetKey(KeyCode.RightControl) || Input.GetKey(KeyCode.LeftControl)) { ctrl = true; }//ctrl

            if (Input.GetKeyDown(KeyCode.Backspace)) { BackSpace = true; }
            if (Input.GetKeyDown(KeyCode.Return)) { EnterKey = true; }
            if (Input.GetKeyDown(KeyCode.Escape) && !DialogWin.Visible()) { EscapeKey = true; }//escape doesn't work if dialog win is open 
            if (Input.GetKeyDown(KeyCode.Space)) { SpaceKey = true; }

            // In game mode 1, Enter ends text-field editing and is consumed, so it does not also
            // count as an Enter press.
            if (UIInput.selection != null && GD.GameMode == 1 && EnterKey) { UIInput.selection = null; EnterKey = false; }
            if (UIInput.selection != null && !CharCustomWin.Visible() &&//deselect when no window with inputs is open
                    !PartyCreateInterface.Visible() && !StatsWin.Visible() && !FeedbackWin.Visible() &&
                    !CreatureAppearanceWin.Visible() && !CreatureStatsWin.Visible() &&
                    !MapsWin.Visible() && !AdventureParamsWin.Visible() && !TerrainStylesWin.Visible() &&
                    !BandModelWin.Visible() && !CreaturesListsWin.Visible() && !ScriptsWin.Visible() &&
                    !GenPtsWin.Visible() && !ScenesWin.Visible() && !AchievementsWin.Visible())
            { UIInput.selection = null; }

            // While a text field has focus, every hotkey below is skipped, so typed letters do not
            // trigger game or editor actions.
            if (UIInput.selection != null) { return; }

            // Digits 1 to 6 call party.SelectOnly with that number, or party.XSelect when shift is
            // held.
            if (GD.GameMode != 2)
            { //In game keys for quick party selecting
                if (Input.GetKeyDown(KeyCode.Alpha1)) { if (shift) { party.XSelect(1); } else { party.SelectOnly(1); } }
                if (Input.GetKeyDown(KeyCode.Alpha2)) { if (shift) { party.XSelect(2); } else { party.SelectOnly(2); } }
                if (Input.GetKeyDown(KeyCode.Alpha3)) { if (shift) { party.XSelect(3); } else { party.SelectOnly(3); } }
                if (Input.GetKeyDown(KeyCode.Alpha4)) { if (shift) { party.XSelect(4); } else { party.SelectOnly(4); } }
                if (Input.GetKeyDown(KeyCode.Alpha5)) { if (shift) { party.XSelect(5); } else { party.SelectOnly(5); } }
                if (Input.GetKeyDown(KeyCode.Alpha6)) { if (shift) { party.XSelect(6); } else { party.SelectOnly(6); } }
            }
            // Works only outside combat. It finds a travel point on the current map from the
            // party's average position and travels there on the same map.
            if (shift && Input.GetKeyDown(KeyCode.T) && !party.InCombat()) //Quick travel to nearest map
            { party.TravelTo((GD.map.FindNearestTravelPoint(party.AveragePartyPosition(), 500)).pos, GD.map); }
            // Alt+shift+R looks up the travel point nearest (120, 40) on the current map and
            // travels to its position on the map returned by GD.GetMap(0, -1).
            if (alt && shift && Input.GetKeyDown(KeyCode.R) && !party.InCombat()) //Quick travel to outworld
            { party.TravelTo((GD.map.FindNearestTravelPoint(new Vector2(120f, 40f), 500)).pos, GD.GetMap(0, -1)); }  //Exit dungeon

            // Works only for one specific user profile while the main window is open. It loads a
            // fixed adventure, refreshes the map window and switches to editor mode 2.
            if (GD.user.Powerplayer == "Welvavel" && MainWin.Visible() && Input.GetKey(KeyCode.Space))  //Space
            { GD.LoadAdventure("ADV767786"); MapsWin.Update(); GD.GameMode = 2; guied.UpdateAll(); }
            if (GD.user.Powerplayer == "Welvavel" && MainWin.Visible() && Input.GetKey(KeyCode.T))  //t
            { GD.LoadAdventure("ADV725314"); MapsWin.Update(); GD.GameMode = 2; guied.UpdateAll(); }

            //-------------  Local mode (in-game) -------
            if (GD.GameMode == 1)
            {
                // Keys gated on the same profile that unpause, open the spell teacher, advance the
                // hour, toggle ultra-fast mode, add XP, silver or potions, or resurrect the party.
                if (GD.user.Powerplayer == "Welvavel")
                {
                    if (shift && Input.GetKey(KeyCode.H)) { time.Unpause(); }
                    if (shift && Input.GetKey(KeyCode.A)) { SpellTeacherWin.Open(3); }
                    if (shift && Input.GetKey(KeyCode.W)) { Nature.Hour += 0.003f; }
                    if (shift && Input.GetKeyDown(KeyCode.Tab)) { GD.UltraFastMode = !GD.UltraFastMode; Debug.Log("ULTRAFASTMODE"); }
                    if (!shift && Input.GetKeyDown(KeyCode.K)) { party.AddXP(1000); }
                    if (shift && Input.GetKeyDown(KeyCode.K)) { party.AddXP(10000); }
                    // L alone adds 50000 XP. Ctrl+alt+L fails the !ctrl test here and adds the
                    // potion stack below instead.
                    if (!ctrl && Input.GetKeyDown(KeyCode.L)) { party.AddXP(50000); }
                    if (Input.GetKeyDown(KeyCode.P)) { party.Silver += 1000; ItemsBarWin.Update(); }
                    if (Input.GetKeyDown(KeyCode.R) && ctrl && alt)
                    {
                        // Each party member is resurrected at an accessible spot found near the
                        // first selected living character, and the whole party is restored.
                        foreach (Actor act in party.chars)
                        { act.Resurrect(mt.FindAccessibleV2(party.FirstSelectedNotDead(true).pos, 3, 1)); party.RestoreAll(true); }
                    }
                    if (Input.GetKeyDown(KeyCode.L) && ctrl && alt)
                    {
                        party.AddToInventory(new equip("HealthPotion", 5));
                        party.AddToInventory(new equip("EnergyPotion", 5));
                        party.AddToInventory(new equip("LifeOrb", 5));
                    }
                }

                // Rest starts only when Nature.Hour is above 0.71 or below 0.27. For example, 0.8
                // or 0.1 set RestStep to 1 and stop movement, while 0.5 does nothing.
                if (Input.GetKeyDown(KeyCode.R) && !party.InCombat()) //Rest
                { if (Nature.Hour > 0.71f || Nature.Hour < 0.27f) { GD.RestStep = 1; party.StopMoves(); } }

                // Turning is scaled by time.AppSpeed2, so holding Q or E rotates at a rate tied to
                // the game's time step.
                if (Input.GetKey(KeyCode.Q)) { GD.cam.turn(-2.4f * time.AppSpeed2, 0); } //Q
                if (Input.GetKey(KeyCode.E)) { GD.cam.turn(2.4f * time.AppSpeed2, 0); }  //E

                //---------------------------------- in-game windows links
                if (Input.GetKeyDown(KeyCode.J))//J
                { if (!JournalWin.Visible()) { gui.CloseAllWindows(); JournalWin.MakeVisible(true); } else gui.CloseAllWindows(); }

                // Each toggle below follows one pattern: if its window is closed, close all
                // windows and open it; if it is already open, close all windows.
                if (GD.ActiveWindows)
                {//no open other win while win is open
                    if (Input.GetKeyDown(KeyCode.B)) //B Bestiary
                    {
                        if (!BestiaryWin.Visible())
                        {
                            gui.CloseAllWindows();
                            BestiaryWin.MakeVisible(true);
                            BestiaryWin.Find(BestiaryWin.PointedCreature);
                            // Opening the bestiary also pauses time and jumps to the creature held
                            // in BestiaryWin.PointedCreature.
                            time.Pause();
                        }
                        else gui.CloseAllWindows();
                    }
                    // C is ignored while the treasure window is open. Opening stats rebuilds the
                    // first living selected character's image and portrait and shows the
                    // customisation window alongside.
                    if (Input.GetKeyDown(KeyCode.C) && !TreasureWin.Visible()) //C Stats
                    {
                        if (!StatsWin.Visible())
                        {
                            gui.CloseAllWindows();
                            party.FirstSelectedNotDead(true).MakeCharacterAndPortrait();
                            CharCustomWin.RemakeImage = true;
                            StatsWin.MakeVisible(true);
                            CharCustomWin.MakeVisible(true);
                        }
                        else gui.CloseAllWindows();
                    }
                    if (Input.GetKeyDown(KeyCode.I) && party.dragequip == null) //I  //Inventory
                    { if (!InventoryWin.Win.visible) { gui.CloseAllWindows(); InventoryWin.MakeVisible(true); EquipmentWin.MakeVisible(true); } else { gui.CloseAllWindows(); } }
                    if (Input.GetKeyDown(KeyCode.M))//M //Map
                    { if (!MapWin.Visible()) { gui.CloseAllWindows(); MapWin.MakeVisible(true); } else gui.CloseAllWindows(); }
                    if (Input.GetKeyDown(KeyCode.S))//S //Spells
                    { if (!SpellsWin.Visible()) { gui.CloseAllWindows(); SpellsWin.MakeVisible(true); } else gui.CloseAllWindows(); }
                    if (Input.GetKeyDown(KeyCode.H))//H  //Help
                    { if (!HelpWin.Visible()) { gui.CloseAllWindows(); HelpWin.MakeVisible(true); } else gui.CloseAllWindows(); }
                }
                //---------------------------------------------- Camera-------------------------- 
                if (Input.GetKeyDown(KeyCode.X)) //X
                { GD.cam.angleY = 0; } //centeringcamera

                // A and Z snap the camera distance to 30 and 70.
                if (Input.GetKeyDown(KeyCode.A)) { GD.cam.dist = 30; }	//A
                if (Input.GetKeyDown(KeyCode.Z)) { GD.cam.dist = 70; }//Z

                //---------------------------------- In-game optional keys
                if (Input.GetKeyDown(KeyCode.Tab)) { party.SelectAll(true); }	//Tab

                // Combat speed changes in steps of 20 and is clamped to 60..160. For example, 150
                // + 20 = 170 is held at 160, and the result is announced in a title text.
                if (Input.GetKeyDown(KeyCode.Plus) || Input.GetKeyDown(KeyCode.KeypadPlus)) //+
                { party.Spd += 20; party.Spd = (int)mt.Clamp(party.Spd, 60, 160); new GuiTitleText("Combat Speed : " + party.Spd + " %", 300, 100, col.orange, null); }
                if (Input.GetKeyDown(KeyCode.Minus) || Input.GetKeyDown(KeyCode.KeypadMinus)) //-
                { party.Spd -= 20; party.Spd = (int)mt.Clamp(party.Spd, 60, 160); new GuiTitleText("Combat Speed : " + party.Spd + " %", 300, 100, col.orange, null); }

            }//  /InGame GameMode 1

            //-------------------------------------------- Editor Mode ------------------------------
            if (GD.GameMode == 2)
            {
                // In the editor, Q and E resize the current rock by 0.5 or tree by 1, depending on
                // the active tool, and reset NextSeed to 0.
                if (Input.GetKeyDown(KeyCode.Q)) { if (EA.m == EA.xROCK) { EA.RockSize -= 0.5f; EA.NextSeed = 0; } if (EA.m == EA.xTREE) { EA.TreeSize--; EA.NextSeed = 0; } }// Q
                if (!shift && Input.GetKeyDown(KeyCode.E)) { if (EA.m == EA.xROCK) { EA.RockSize += 0.5f; EA.NextSeed = 0; } if (EA.m == EA.xTREE) { EA.TreeSize++; EA.NextSeed = 0; } } //E

                if (Input.GetKeyDown(KeyCode.M)) //M //Map
                { if (!MapWin.Visible()) { guied.CloseAllWindows(); MapWin.MakeVisible(true); } else guied.CloseAllWindows(); }

                // R without shift removes the editor encounters and places them again.
                if (!shift && Input.GetKeyDown(KeyCode.R))//R
                { GD.map.RemoveEditorEncounters(); GD.map.PlaceEncounters(); }

                // Y without shift rebuilds bands from the map's characters and redraws the editor.
                if (!shift && Input.GetKeyDown(KeyCode.Y))//Y
                { GD.map.BandsFromMapChars(); ED.EditorDrawAll(); }
            }//InEditor
        }


        public static void GetMouseInput()
        {  // use in late update
            // Previous values must be saved before the new ones are read, because the deltas below
            // subtract them.
            exmx = mx; exmy = my; exmz = mz; //
            mx = (int)Input.mousePosition.x;
            my = Screen.height - (int)Input.mousePosition.y;
            mz = Input.mousePosition.z; //

            mc1 = Input.GetMouseButtonDown(0);
            mc2 = Input.GetMouseButtonDown(1);
            mc3 = Input.GetMouseButtonDown(2);

            // The button states are saved before being refreshed, so a release shows up as mb1
            // false with exmb1 true.
            exmb1 = mb1; exmb2 = mb2; exmb3 = mb3;
            mb1 = Input.GetMouseButton(0);//вызывает функции множество раз, для активации використовуй маусап и даун
            mb2 = Input.GetMouseButton(1);
            mb3 = Input.GetMouseButton(2);

            mmx = mx - exmx; mmy = my - exmy; mmz = mz - exmz;

            // Saved before the lasso code can change mclong1, so the end of a drag can be detected
            // further down.
            exmclong1 = mclong1;

            //InGame Camera operations 
            if ((GD.GameMode == 1) && (GD.cam.camera != null) && !scn.Playing)
            {
                // The ray only hits the walk-on mask within 1000 units. On a miss, v3 and v2 keep
                // their earlier values.
                Ray ray = GD.cam.camera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 1000, (int)GD.gameparams.walkonmask)) //if ray hits a bode.mask
                {
                    v3 = hit.point;
                    v2 = mt.V3toV2(v3);
                }
                // Wheel zoom is disabled while the map window is open; each wheel axis unit
                // changes the distance by 80.
                if (!MapWin.Visible()) GD.cam.dist -= (Input.GetAxis("Mouse ScrollWheel")) * 80;//dist +mouse wheel
                if (Input.GetMouseButton(2)) { GD.cam.turn(Input.GetAxis("Mouse X") * 6, -Input.GetAxis("Mouse Y") * 6); }
                // Camera pitch is clamped to 30..80 after any middle-button turn.
                GD.cam.angleX = mt.Clamp(GD.cam.angleX, 30, 80);
                if (GD.map != null)
                {
                    // Terrain maps allow a distance of 12..70, while non-terrain or cavern maps
                    // allow 12..50. A cavern map with terrain passes both clamps and ends at most
                    // 50.
                    if (GD.map.MP.UseTerrain) { GD.cam.dist = mt.Clamp(GD.cam.dist, 12, 70); }
                    if (!GD.map.MP.UseTerrain || GD.map.MP.Cavern) { GD.cam.dist = mt.Clamp(GD.cam.dist, 12, 50); }
                }
            }//InGame Cam mouse operations

            //-------------------------------- Mapping windows -----------------------------
            if (GD.GameMode == 2)
            {
                // While the editor map window is open, E, U, C, B and T place encounter,
                // character, band or treasure markers, and Space sets the window's map to the
                // current map.
                if (MapWin.Visible())
                {
                    if (Input.GetKeyDown(KeyCode.E))//eMAP SETTING
                    { MapWin.PlaceMapEncounterMarkers(); }

                    if (Input.GetKeyDown(KeyCode.U))//u
                    { MapWin.PlaceMapCharMarkers(true); }
                    if (Input.GetKeyDown(KeyCode.C))//c
                    { MapWin.PlaceMapCharMarkers(false); }
                    if (Input.GetKeyDown(KeyCode.B))//b show bands
                    { MapWin.PlaceMapBandMarkers(false); }
                    if (Input.GetKeyDown(KeyCode.T))//t
                    { MapWin.PlaceMapTreasureMarkers(); }
                    if (Input.GetKeyDown(KeyCode.Space))//empty map clamp
                    { MapWin.curmap = GD.map; }
                }//MapWindow
            }//InEditor

            //-------------------------------- Lasso selection of characters -----------------------------
            if (GD.GameMode != 2 && !PartyCreateInterface.Visible() && !MainWin.Visible())
            {
                // A press only records the start point and clears mc1, so a plain click takes
                // effect on release.
                if (mc1) { clickstart = new Vector2(mx, my); mc1 = false; mclong1 = false; }//click fires on release
                // A drag becomes a lasso only when the pointer is more than 50 px from the start
                // and more than 25 px away on each axis. For example, a 60 px purely horizontal
                // drag stays a click because its vertical distance is 0.
                if (mb1 && mt.Distance(clickstart, new Vector2(mx, my)) > 50f && mt.Abs(clickstart.x - mx) > 25f && mt.Abs(clickstart.y - my) > 25f)
                { mclong1 = true; }
                // Releasing a press that never became a lasso turns mc1 true for this one call.
                if (!mb1 && exmb1 && !mclong1) { mc1 = true; }
                if (!mb1 && exmb1 && mclong1) { mclong1 = false; }
                // Global map mode cancels any lasso.
                if (MapWin.Win != null && MapWin.Visible() && MapWin.GlobalMode) { mclong1 = false; }

                if (mclong1)
                {
                    // Orders the corners so that bx1 <= bx2 and by1 <= by2, whichever way the drag
                    // goes.
                    if (mx <= clickstart.x) { bx1 = mx; bx2 = (int)clickstart.x; } else { bx1 = (int)clickstart.x; bx2 = mx; }
                    if (my <= clickstart.y) { by1 = my; by2 = (int)clickstart.y; } else { by1 = (int)clickstart.y; by2 = my; }
                    gui.selRect.Visible = true;
                    gui.selRect.pos = gui.ToScreenPos(bx1, by1, 100f);
                    Vector2 rectSize = gui.ToScreenPos(bx2 - bx1, by2 - by1);
                    // The rectangle height is reduced by gui.addy after converting the pixel size.
                    gui.selRect.size = new Size((int)rectSize.x, (int)rectSize.y - (int)gui.addy);
                    gui.selRect.Update();
                }
                else
                { gui.selRect.Visible = false; gui.selRect.Update(); }

                // The lasso ends when it was active last call but not now, for example after
                // release or after the global map cancelled it.
                if (exmclong1 && !mclong1)
                { //lasso released - select characters inside the rectangle
                    bool[] wasSelected = new bool[party.chars.Count];
                    int index = 0;
                    bool anySelected = false;
                    if (GD.GameMode == 1 && GD.ActiveSelection)
                    {
                        // The y bounds are mirrored against Screen.height, undoing the top-down
                        // flip of my, before comparing with mt.ScreenPos. For example, on a 1080
                        // screen, by1 100 and by2 300 become 780 and 980.
                        int top = by1;
                        int bottom = by2;
                        by2 = Screen.height - top;
                        by1 = Screen.height - bottom;
                        foreach (Actor act in party.chars)
                        {
                            // Every character is deselected and then tested at a point 0.5 above
                            // its ground position, and the old flag is kept for a possible
                            // restore.
                            wasSelected[index] = act.selected;
                            act.selected = false;
                            Vector3 actPos = mt.V2toV3(act.pos, 0) + new Vector3(0, 0.5f, 0);
                            Vector2 scrPos = mt.ScreenPos(actPos);
                            if (scrPos.x >= bx1 && scrPos.x <= bx2 && scrPos.y >= by1 && scrPos.y <= by2)
                            { party.Select(act); anySelected = true; }
                            index++;
                        }
                        // If the rectangle caught no one, the previous selection is put back
                        // instead of leaving nobody selected.
                        if (!anySelected)
                        { //nothing caught - restore previous selection
                            index = 0;
                            foreach (Actor act in party.chars) { act.selected = wasSelected[index]; index++; }
                        }
                        party.UpdateWinsFromSelection();
                    }
                }
            }
        }

        public static void MoveCam()
        {//used in -in editor-
            // Works only in the editor, and not while a text field has focus or while scene mode
            // is in script mode.
            if (GD.GameMode != 2) { return; }
            if (UIInput.selection != null) { return; }
            if (GD.SceneMode && scn.mode == 1) { return; }//script mode

            // Pans at 60 units per second independent of frame rate, slowed to 30% with the scene
            // tool.
            float speed = 60 * Time.deltaTime;
            if (EA.m == EA.xSCENE) { speed *= 0.3f; }
            if (Input.GetKey(KeyCode.W)) { GD.cam.Move(new Vector2(0, speed)); }
            if (Input.GetKey(KeyCode.S)) { GD.cam.Move(new Vector2(0, -speed)); }
            if (Input.GetKey(KeyCode.A)) { GD.cam.Move(new Vector2(-speed, 0)); }
            if (Input.GetKey(KeyCode.D)) { GD.cam.Move(new Vector2(speed, 0)); }
            // Keeps the camera target inside 15..240 on x and z.
            GD.cam.lookvec.x = mt.Clamp(GD.cam.lookvec.x, 15, 240);
            GD.cam.lookvec.z = mt.Clamp(GD.cam.lookvec.z, 15, 240);
            // The wheel zooms in steps of 30 with the scene tool and 150 otherwise, and the
            // distance is then clamped to 10..300.
            if (EA.m == EA.xSCENE) { GD.cam.dist -= (Input.GetAxis("Mouse ScrollWheel")) * 30; }
            else { GD.cam.dist -= (Input.GetAxis("Mouse ScrollWheel")) * 150; }
            GD.cam.dist = mt.Clamp(GD.cam.dist, 10, 300);
            if (Input.GetMouseButton(2)) { GD.cam.turn(Input.GetAxis("Mouse X") * 10, -Input.GetAxis("Mouse Y") * 10); }
        }

        public static void MouseRay()
        {  //cast ray from cam through mouse position
            exv2 = v2;
            Ray ray = GD.cam.camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            bool hits;

            if (Physics.Raycast(ray, out hit, 2000, (int)GD.gameparams.walkonmask))
            {
                v3 = hit.point;
                v2 = mt.V3toV2(v3);
                // vh2 truncates v2 to integers and vp2 halves it first. For example, v2 (7.6, 3.2)
                // gives vh2 (7, 3) and vp2 (3, 1).
                vh2 = new Vector2((int)(v2.x), (int)(v2.y));
                vp2 = new Vector2((int)(v2.x / 2f), (int)(v2.y / 2f));
                hits = true;
            }
            else
            { hits = false; }

            // On a miss the cursor ball is parked far away at x -10000, so it is out of sight.
            if (hits)
            { ED.MouseBall.transform.position = v3; }
            else
            { ED.MouseBall.transform.position = new Vector3(-10000f, 0f, 0f); }

            // Because && binds tighter than ||, snapping applies to the interior tool in interior
            // mode 2 or to the unit tool with its grid on. It uses v2, which still holds the last
            // hit after a miss.
            if (EA.m == EA.xINTER && EA.InteriorMode == 2 || EA.m == EA.xUNIT && EA.UnitGrid)
            { ED.MouseBall.transform.position = mt.V2toV3(mt.GetSquareCenter(v2, 2), 0); }
        }

    }// /INPUT
}
