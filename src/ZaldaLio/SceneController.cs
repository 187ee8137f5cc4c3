/*
 * Drives cutscenes built from an ordered list of steps, where each step holds character
 * placements, an optional camera position and a list of talk lines. All state lives in static
 * fields, so only one scene is open at a time. OpenScene loads a scene and builds its character
 * objects, StartScene begins a fade, and InitScene resets to step 0 and sets Playing. From then on
 * each SceneEditor call hands control to PlayScene, which advances a phase counter until the last
 * step ends in FinishScene. When no scene is playing, SceneEditor lets mouse and keys place, turn
 * and select characters or move the camera.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

namespace ZaldaLio
{
/// <summary>
/// Holds the open scene, its current step and the playback counters as shared static state. Almost
/// every method dereferences CurScene, so OpenScene must run before any step or character method.
/// </summary>
public static class scn
    {
        //////////////////////////////////////////////////
        // Scene Control variables
        public static Scene CurScene;
        /// <summary>
        /// Kept in step with CurStepNum by OpenStep, InitScene and PlayScene; PlaceSceneStep sets
        /// only the number.
        /// </summary>
        public static SceneStep CurStep;
        public static Character SelChar;
        /// <summary>
        /// Index into CurScene.Steps; GetCurrentPlacement and GetPrevCam look only at steps up to
        /// this index.
        /// </summary>
        public static int CurStepNum;
        /// <summary>
        /// Phase counter for PlayScene: 1 places the camera, 2 only advances, 3 sends characters, 4
        /// waits for them, 5 runs the talks and then jumps to 7, and 7 moves to the next step.
        /// </summary>
        public static int CurActions;
        /// <summary>
        /// Index of the talk shown from CurStep.talks; -1 means none is shown yet, which PlayScene
        /// treats as a request for the first talk.
        /// </summary>
        public static int CurTalk = -1;
        public static int CurScript = -1;
        public static CreaturesList CharCreaturesList;
        /// <summary>
        /// True while a placing drag is under way, so a held button turns the character instead of
        /// moving it again.
        /// </summary>
        public static bool PlacingChar;
        // # Flags
        public static bool Playing;     // Playing Scene
        public static bool SceneStartFade;      // Fading at the beginning of the scene
        /// <summary>
        /// PlayScene clears this after showing a talk and moves on only once it is true again;
        /// within this class, only the CurTalk == -1 case sets it.
        /// </summary>
        public static bool NextTalk;        // Next talk in Scene
        // # Character Placing variables
        public static Placement LastPlacement;


        // ##############################################
        // # SCENE EDITOR CONTROLS ######################
        // ##############################################

        public static int mode = 0;		// Edit Character Mode = 0, Edit Camera = 1;

        /// <summary>
        /// While a scene plays this only calls PlayScene. Otherwise, when gui.WindowOver is null
        /// and a scene is open, it reads modifier keys and mouse state from input to edit either
        /// characters (mode 0) or the camera (mode 1).
        /// </summary>
        public static void SceneEditor()
        {
            if (Playing)    PlayScene();
            else if (gui.WindowOver == null)
            {
                if (CurScene != null)
                {
                    if (mode == 0)  // CHARACTER EDITOR MODE
                    {
                        // Re-places the character at the pointer with rotation 0 on every call
                        // while Alt and the button stay held.
                        if (input.alt && input.mb1 && SelChar != null)         // Place new position for selected character
                        {
                            PlaceCharacter(SelChar, input.v2, 0);
                            PlacingChar = true;
                        }
                        // Turns the selected character towards the pointer without moving it.
                        if (input.ctrl && input.mb1 && SelChar != null)        // Point Character
                        {
                            PlacingChar = true;
                            PointCharacter(SelChar, input.v2);
                        }
                        // Picks the character whose placement is within 10 units of the pointer
                        // and nearest; if none is that close, SelChar becomes null.
                        if (input.shift && input.mb1)       // Select New Character
                        {
                            SelChar = GetNearestCharacter(input.v2);
                        }
                        if (SelChar != null && !input.ctrl && !input.shift && !input.alt)
                        {
                            // When input.mc1 is set and no drag is running, the character is
                            // placed and a drag starts. While input.mb1 stays true it turns to
                            // face the pointer, and once input.mb1 is false the drag ends.
                            if (input.mc1 && !PlacingChar) { PlaceCharacter(SelChar, input.v2, 0); PlacingChar = true; }

                            if (input.mb1 && PlacingChar) { PointCharacter(SelChar, input.v2); }
                            if (!input.mb1 && PlacingChar) { PlacingChar = false; }
                        }

                        // Only a placement held in CurStep's own list is removed; one inherited
                        // from an earlier step stays. The step is then placed again. A click with no
                        // character near does nothing.
                        if (input.mc2 && GetNearestCharacter(input.v2) != null) { CurStep.placements.Remove(GetCurrentPlacement(GetNearestCharacter(input.v2))); PlaceSceneStep(CurStepNum); }
                    }

                    if (mode == 1)  // CAMERA CONTROL MODE
                    {
                        // Moves the camera to the current step's own saved position, if the step
                        // has one.
                        if (input.shift && input.mc1 && CurStep.campos != null)     // Move Camera to set Position
                        {
                            Debug.Log("Moving Camera to set position");
                            CurStep.campos.Place();
                            CurStep.campos.ShowPos();
                            GD.cam.ShowPos();
                        }

                        // Uses the camera position in effect for this step: the step's own, or the
                        // latest from an earlier step.
                        if (input.alt && input.mc1 && GetPrevCam() != null)                  // Save set camera position
                        {
                            GetPrevCam().Place(); GetPrevCam().ShowPos(); GD.cam.ShowPos();
                        }

                        // The move amount is 20 × Time.deltaTime per call, or ten times that with
                        // Ctrl held; at 60 frames a second that is about 0.33 units per call.
                        float spd = 20 * Time.deltaTime;
                        if (input.ctrl) { spd *= 10; }

                        if (Input.GetKey(KeyCode.W)) { GD.cam.Move(new Vector2(0, spd)); }
                        if (Input.GetKey(KeyCode.S)) { GD.cam.Move(new Vector2(0, -spd)); }
                        if (Input.GetKey(KeyCode.A)) { GD.cam.Move(new Vector2(-spd, 0)); }
                        if (Input.GetKey(KeyCode.D)) { GD.cam.Move(new Vector2(spd, 0)); }

                        // Each scroll-axis unit changes dist by 5. Holding the middle button turns
                        // the camera by ten times the mouse motion, with Y inverted.
                        GD.cam.dist -= Input.GetAxis("Mouse ScrollWheel") * 5;
                        if (Input.GetMouseButton(2)) { GD.cam.turn(Input.GetAxis("Mouse X") * 10, -Input.GetAxis("Mouse Y") * 10); }
                    }
                }
            }
        }



        // ##############################################
        // # PLAY SCENES CONTROLS #######################
        // ##############################################

        public static void PlayScene()
        {
            // Move to step pos
            if (CurActions == 1) { GetPrevCam().Place(); CurActions++; }

            // Phases 1 and 2 run even while GD.Fading is true, and later phases wait for it to be
            // false. So with no fade running, one call can go from phase 1 through phase 4.
            if (CurActions == 2)
            {
                CurActions++;
            }

            // Check if the camera is moving
            if (GD.Fading) return;

            // Send everyone
            if (CurActions == 3)
            {
                // A character with no placement before this step appears at its spot at once. One
                // already placed in an earlier step runs there at speed 0.06. Placements whose
                // charID matched no character have a null ch and are skipped.
                foreach (Placement pl in CurStep.placements)
                {
                    if (pl.ch != null)
                    {
                        if (GetCurrentPlacement(pl.ch, 1) == null)
                        {
                            MoveCharacter(pl);
                        }
                        else
                        {
                            SendCharacter(pl.ch, pl, 0.06f, "Run");
                        }
                    }
                }
                CurActions++;
            }

            // Wait for Characters
            if (CurActions == 4)
            {
                int moving = 0;
                // A character that arrives during this call is still counted, so phase 5 begins on
                // the call after the last arrival.
                foreach (Character c in CurScene.Characters) { if (c.moving) { AdvanceCharacter(c); moving++; } }
                if (moving == 0) { CurActions++; }
            }

            // Next Talk
            if (CurActions == 5)
            {
                if (CurTalk == -1)
                {
                    NextTalk = true;
                }
                if (NextTalk)
                {
                    // For a step with 2 talks, CurTalk goes from -1 to 0 and then 1, showing each.
                    // It then reaches 2, which ends the talks, jumps to phase 7 and resets CurTalk
                    // to -1.
                    CurTalk++;
                    if (CurTalk < CurStep.talks.Count)
                    {
                        Talk t = CurStep.talks[CurTalk];
                        // A talk with no character is shown with an empty name and no object.
                        if (t.chr != null) { DialogWin.Talk(t.chr.mainGO, t.chr.Name, t.text, false); NextTalk = false; }
                        else { DialogWin.Talk(null, string.Empty, t.text, false); NextTalk = false; }
                    }
                    else
                    {
                        CurActions = 7;
                        CurTalk = -1;
                    }
                }
            }

            // Next Step
            if (CurActions == 7)
            {
                CurStepNum++;
                if (CurStepNum < CurScene.Steps.Count)
                {
                    CurStep = CurScene.Steps[CurStepNum];
                    CurActions = 1;
                }
                else
                {
                    // Outside GameMode 2, scene mode is also left at once, which hides and deletes
                    // the scene's character objects.
                    FinishScene();
                    if (GD.GameMode != 2) { ExitSceneMode(); }
                }
            }
        }



        // ##############################################
        // # SCENE LOADING AND STARTING CONTROLS ########
        // ##############################################


        public static void StartScene(string name)
        {
            // Opens the scene at once but only begins a fade; playback starts when InitScene sets
            // Playing.
            OpenScene(name);
            StartScene();               // Fade-In To Scene
        }

        public static void StartScene()
        {
            SceneStartFade = true;                                  // Scene didn't Start Yet
            GD.FadeToBlack = true; GD.Fading = true;    // Start FadeIn
        }

        /// <summary>
        /// Needs CurScene set, with a first step whose campos is not null. Relinks placements and
        /// talks, renames party characters, hides all actors, starts the fade out and sets camera
        /// and characters for step 0.
        /// </summary>
        public static void InitScene()
        {
            CD.HideTargetBase();

            InitPlacements();
            InitTalks();
            AdjustCharNames();


            HideAllActors();
            GD.FadeToBlack = false; GD.Fading = true;               // Start FadeOut
            CurStepNum = 0;
            CurStep = CurScene.Steps[0];
            CurStep.campos.Place(); CurStep.campos.ShowPos();       // Move Camera

            PlaceSceneStep(0);

            // Step 0's characters are already placed by PlaceSceneStep, so playback skips the move
            // phases and starts with its talks.
            CurActions = 5;

            Playing = true;         // Scene is Playing

            CurTalk = -1;
        }

        /// <summary>
        /// Starts a fade, hides the dialog, gives each actor back its own visibility and stops
        /// playback.
        /// </summary>
        public static void FinishScene()
        {

            GD.FadeToBlack = true; GD.Fading = true;    // Start FadeIn
            DialogWin.MakeVisible(false);
            SceneStartFade = false;             // Scene Started

            ShowAllActive();

            Playing = false;
            // The script that started the scene (#scene) goes on once the fade is over.
            Script.NextLine = true;
        }


        // ##############################################
        // # HIDE & SHOW ALL ACTORS #####################
        // ##############################################


        public static void HideAllActors() { foreach (Actor ac in CD.ActorsList) { ac.mainGO.SetActive(false); } }
        /// <summary>
        /// Unlike HideAllActors, sets each actor to its own visible flag rather than showing all of
        /// them.
        /// </summary>
        public static void ShowAllActive() { foreach (Actor ac in CD.ActorsList) { ac.mainGO.SetActive(ac.visible); } }


        // ##############################################
        // # CHARACTER NAME IN SCENE ####################
        // ##############################################

        public static void AdjustCharNames()
        {
            // Characters with partypos above 0 take the name of that party member's scene rank, or
            // "Party n" in GameMode 2; others keep their names.
            if (GD.GameMode != 2)
            { foreach (Character pl in CurScene.Characters) { if (pl.partypos > 0) { pl.Name = party.GetSceneRank(pl.partypos).Name; } } }
            else
            { foreach (Character pl in CurScene.Characters) { if (pl.partypos > 0) { pl.Name = "Party " + pl.partypos; } } }
        }

        // ##############################################
        // # SCENE ACTIVATE AND DEACTIVATE FUNCTIONS ####
        // ##############################################

        public static void OpenScene(string name) { OpenScene(Scene.GetScene(name)); }

        /// <summary>
        /// The old scene's objects are deleted before CurScene is replaced, since
        /// DeleteSceneCharacters reads CurScene. Each character's creature is then looked up by
        /// creID if unset, its object is built and it is shown or hidden, and finally every talk is
        /// linked to its character.
        /// </summary>
        public static void OpenScene(Scene s)
        {
            DeleteSceneCharacters();
            SelChar = null;

            ActivateSceneMode();
            CurScene = s;
            CurStep = CurScene.Steps[0];
            InitPlacements();

            foreach (Character ch in CurScene.Characters)
            {
                if (ch.cre == null && ch.creID != null) { ch.cre = GD.GetCreature(ch.creID); }
                CreateCharGO(ch);
                if (GetCurrentPlacement(ch) == null) { HideCharacter(ch); } else { ShowCharacter(ch); }
            }
            // Sets CurStepNum to 0 and shows or hides each character again from step 0, whatever
            // CurStepNum held before.
            PlaceSceneStep(0);
            AdjustCharNames();
            foreach (SceneStep st in CurScene.Steps)
            {
                foreach (Talk tk in st.talks) { tk.chr = GetCharacter(tk.charID); }
            }
        }

        public static void InitPlacements()
        {
            // A placement whose charID matches no scene character gets a null ch.
            foreach (SceneStep s in CurScene.Steps) { foreach (Placement p in s.placements) { p.ch = GetCharacter(p.charID); } }
        }

        public static void InitTalks()
        {
            // A talk whose charID matches no character gets a null chr and is shown without a
            // speaker.
            foreach (SceneStep s in CurScene.Steps) { foreach (Talk t in s.talks) { t.chr = GetCharacter(t.charID); } }
        }

        /// <summary>
        /// Outside GameMode 2 it closes windows and hides the portraits, item bar, map and every
        /// actor; in GameMode 2 it hides the map's Chars instead.
        /// </summary>
        public static void ActivateSceneMode() // When Activated Scene Mode
        {
            if (GD.GameMode != 2)           // In Combat/Exploration
            {
                gui.CloseAllWindows();
                Portraits.MakeVisible(false);
                ItemsBarWin.MakeVisible(false);
                MapWin.MakeVisible(false);
                foreach (Actor ac in CD.ActorsList) { ac.Hide(); }
            }
            else                            // In Adventure Mode
            {
                foreach (Char c in GD.map.Chars) { c.Hide(); }
            }
        }

        /// <summary>
        /// Must run before CurScene is cleared, since hiding and deleting characters both iterate
        /// CurScene.Characters.
        /// </summary>
        public static void ExitSceneMode()          // When Deactivated Scene Mode
        {
            if (GD.GameMode != 2)           // In Combat/Exploration
            {
                Portraits.MakeVisible(true);
                ItemsBarWin.MakeVisible(true);
                MinimapWin.MakeVisible(true);
            }
            // Delete all Scene Characters and Mapobjects
            if (CurScene != null) { foreach (Character c in CurScene.Characters) { HideCharacter(c); } }
            DeleteSceneCharacters();

            CurScene = null;
            CurStep = null;
            SelChar = null;

            GD.SceneMode = false;
        }

        // ##############################################
        // # DELETE AND CREATE CHARACTERS ###############
        // ##############################################

        public static void DeleteSceneCharacters()
        {
            if (CurScene != null) { foreach (Character c in CurScene.Characters) { DeleteCharacter(c); } }
        }



        // ##############################################
        // # SCENE STEP CONTROL #########################
        // ##############################################

        public static void OpenStep(int stp)
        {
            // Unlike PlaceSceneStep, this also sets CurStep; stp must be a valid index into
            // CurScene.Steps.
            CurStep = CurScene.Steps[stp];
            CurTalk = -1;
            
            Debug.Log("Placing Step " + stp);
            PlaceSceneStep(stp);
        }

        /// <summary>
        /// Each character with a placement at or before step n snaps to the latest one, which
        /// IsPresent stores in c.place through GetCurrentPlacement; every other character is
        /// hidden.
        /// </summary>
        public static void PlaceSceneStep(int n)
        {
            CurStepNum = n;
            foreach (Character c in CurScene.Characters)
            {
                if (IsPresent(c)) { MoveCharacter(c.place); }
                else { HideCharacter(c); }
            }
        }


        // ##############################################
        // # PLACE/MOVE CHARACTER FUNCTIONS #############
        // ##############################################


        public static void PlaceCharacter(Character c, Vector2 p, float r)
        {
            // Replaces any placement for this character in the current step only, appends the new
            // one and moves the character there at once. Placements in earlier steps stay.
            Placement t = new Placement(c, p, r); Placement u = null;
            foreach (Placement pl in CurStep.placements) { if (pl.charID == t.charID) { u = pl; } }
            if (u != null) { CurStep.placements.Remove(u); }
            CurStep.placements.Add(t);
            MoveCharacter(t);
        }

        /// <summary>
        /// Uses the character's own pos and rot; the Y angle is 180 minus rot, so rot 0 faces 180
        /// degrees and rot 90 faces 90.
        /// </summary>
        public static void MoveCharacter(Character ch)
        {
            if (ch.mainGO == null) { CreateCharGO(ch); }
            ch.mainGO.transform.position = mt.V2toV3(ch.pos);
            ch.mainGO.transform.eulerAngles = new Vector3(0, 180 - ch.rot, 0);
            ShowCharacter(ch);
        }

        /// <summary>
        /// Also copies the placement's position, but not its rotation, into ch.pos, which
        /// AdvanceCharacter moves from.
        /// </summary>
        public static void MoveCharacter(Placement p)
        {
            if (p == null) { Debug.Log("Placement = null"); return; }
            if (p.ch.mainGO == null) { CreateCharGO(p.ch); }
            p.ch.mainGO.transform.position = mt.V2toV3(p.pos);
            p.ch.mainGO.transform.eulerAngles = new Vector3(0, 180 - p.rot, 0);
            p.ch.pos = p.pos;
            ShowCharacter(p.ch);
        }

        /// <summary>
        /// Starts a walk that later AdvanceCharacter calls carry out. The clip is set to loop so it
        /// plays until arrival, when Idle is played.
        /// </summary>
        public static void SendCharacter(Character c, Placement p, float spd, string anim = "Run")
        {
            c.objective = p;
            c.spd = spd;
            c.moving = true;
            c.AnimGO.GetComponent<Animation>()[anim].wrapMode = WrapMode.Loop;
            c.AnimGO.GetComponent<Animation>().Play(anim);
        }

        /// <summary>
        /// The step per call is c.spd scaled by time.AppSpeed. The character stops once the
        /// remaining distance is below the unscaled c.spd; it is then snapped onto the placement
        /// and takes the placement's rotation.
        /// </summary>
        public static void AdvanceCharacter(Character c)
        {
            float spd = c.spd * time.AppSpeed;
            c.pos = mt.MovePoint(c.pos, c.objective.pos, spd);
            c.rot = mt.GetAngle(c.pos, c.objective.pos);
            float dist = mt.Distance(c.pos, c.objective.pos);
            c.mainGO.transform.position = mt.V2toV3(c.pos);
            c.mainGO.transform.eulerAngles = new Vector3(0, 180 - c.rot, 0);
            ShowCharacter(c);

            if (dist < c.spd) { c.moving = false; MoveCharacter(c.objective); c.AnimGO.GetComponent<Animation>().Play("Idle"); }
        }

        /// <summary>
        /// Changes the rotation of the placement in effect for the character, which may belong to
        /// an earlier step, to face input.v2, then re-places the character. With no placement,
        /// nothing happens.
        /// </summary>
        public static void PointCharacter(Character c, Vector2 v)
        {
            Placement inplace = GetCurrentPlacement(c);
            if (inplace != null) { inplace.rot = mt.GetAngle(inplace.pos, input.v2); MoveCharacter(inplace); }
        }
        public static void DeleteCharacter(Character c) { UnityEngine.Object.Destroy(c.mainGO); }

        /// <summary>
        /// Both create the object first if it is missing, so a character can be hidden before it
        /// was ever shown.
        /// </summary>
        public static void ShowCharacter(Character c) { if (c.mainGO == null) { CreateCharGO(c); } c.mainGO.SetActive(true); c.visible = true; }
        public static void HideCharacter(Character c) { if (c.mainGO == null) { CreateCharGO(c); } c.mainGO.SetActive(false); c.visible = false; }

        /// <summary>
        /// The new character has no placement or object until it is placed, so it is not shown yet.
        /// </summary>
        public static void CreateCharacter(string cre)
        {
            Character t = new Character(GD.GetCreature(cre));
            CurScene.Characters.Add(t);
            SelChar = t;
        }

        /// <summary>
        /// Nothing is added if a character named "Party p" exists, or, for p 1, one named "Leader".
        /// </summary>
        public static void CreateCharacter(int p)
        {

            foreach (Character c in CurScene.Characters)
            {
                if (c.Name == "Party " + p || (p == 1 && c.Name == "Leader")) { return; }
                
            }
            Character t = new Character(p);
            CurScene.Characters.Add(t);
            SelChar = t;
        }

        public static void DuplicateCharacter(Character ch)
        {
            // Party characters are not copied; a copy shares only the creature, not its
            // placements.
            if (ch.partypos > 0) { return; }
            Character t = new Character(ch.cre);
            CurScene.Characters.Add(t);
            SelChar = t;
        }

        public static void MakeGlobalCharacter(Character c)
        {
            // The character also stays in the scene's own list.
            GD.adventure.Characters.Add(c);
        }

        public static void UseGlobalCharacter(Character c)
        {
            CurScene.Characters.Add(c);
        }


        public static void CreateCharGO(Character ch)        // Create GameObject for Character
        {
            // Existing objects are kept, so repeated show, hide and move calls never build a
            // second copy.
            if (ch.mainGO != null) { return; }

            if (ch.cre != null)
            {
                if (ch.cre.GO == null) { ch.cre.MakeGO(); }
                ch.mainGO = UnityEngine.Object.Instantiate(ch.cre.GO);
                // Humanoid models get 0.9 of the creature's Scale in height and full Scale in the
                // other two axes.
                if (ch.cre.GO.GetComponent<ModelSpecials>().Humanoid)
                { ch.mainGO.transform.localScale = new Vector3(ch.cre.Scale, ch.cre.Scale * 0.9f, ch.cre.Scale); }
                else
                { ch.mainGO.transform.localScale = new Vector3(ch.cre.Scale, ch.cre.Scale, ch.cre.Scale); }
            }
            else
            {
                // Party characters clone a "PartyChar" resource in GameMode 2, or else that party
                // member's own object.
                if (GD.GameMode == 2) { ch.mainGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("PartyChar")); }
                else { ch.mainGO = UnityEngine.Object.Instantiate(party.GetSceneRank(ch.partypos).mainGO); }
            }

            // Animations run on the root if it has an Animation, else on its "Anim" child, and
            // every clip is set to speed 1.3.
            if (ch.mainGO.GetComponent<Animation>() == null) { ch.AnimGO = ch.mainGO.transform.Find("Anim").gameObject; }
            else { ch.AnimGO = ch.mainGO; }
            foreach (AnimationState anim in ch.AnimGO.GetComponent<Animation>()) { anim.speed = 1.3f; }

            // Weapon bones are found by their full path in the armature; Find gives null when the
            // model lacks that path.
            ch.BoneWeaponR = ch.mainGO.transform.Find("Armature/Mover_Controller/UpperBody_Controller/Hips/Pelvis/Spline/Ribs/Shoulder_R/Arm_Upper_R/Arm_Lower_R/Hand_R/Weapon_R");
            ch.BoneWeaponL = ch.mainGO.transform.Find("Armature/Mover_Controller/UpperBody_Controller/Hips/Pelvis/Spline/Ribs/Shoulder_L/Arm_Upper_L/Arm_Lower_L/Hand_L/Weapon_L");
        }


        // ##############################################
        // # LIST AND FIND CHARACTERS ###################
        // ##############################################


        public static Character GetCharacter(string s) { foreach (Character c in CurScene.Characters) { if (c.ID == s) { return c; } } return null; }

        public static Character GetNearestCharacter(Vector2 p)
        {
            // Starts from a 10 unit limit, so only characters closer than that can be chosen; on a
            // tie, the first found is kept.
            float dist = 10; Character cc = null;
            foreach (Character c in CurScene.Characters)
            {
                // Called to refresh c.place, which the distance test below reads.
                GetCurrentPlacement(c);
                if (c.place != null && mt.Distance(c.place.pos, p) < dist) { cc = c; dist = mt.Distance(c.place.pos, p); }
            }
            return cc;
        }

        public static bool IsPresent(Character c) { if (GetCurrentPlacement(c) != null) { return true; } return false; }

        /// <summary>
        /// Walks steps 0 to CurStepNum − prec and returns the last placement for c, so a step
        /// without one inherits an earlier one; each match is also stored in c.place. Example:
        /// CurStepNum 2 with prec 1 looks at steps 0 and 1 only.
        /// </summary>
        public static Placement GetCurrentPlacement(Character c, int prec = 0)
        {
            Placement p = null; int n = 0;
            foreach (SceneStep cs in CurScene.Steps)
            {
                if (n > CurStepNum - prec ) { return p; }
                foreach (Placement pl in cs.placements) { if (pl.charID == c.ID) { p = pl; c.place = p; } }
                n++;
            }
            return p;
        }


        /// <summary>
        /// Matches by Name or ID, and the first match wins; gives null if nothing matches.
        /// </summary>
        public static Scene GetScene(string name)
        {
            foreach (Scene sc in GD.adventure.Scenes) { if (sc.Name == name || sc.ID == name) { return sc; } } return null;
        }

        /// <summary>
        /// Returns the campos of the latest step up to CurStepNum that has one, or null.
        /// </summary>
        public static CamMove GetPrevCam()
        {
            CamMove b = null; int n = 0;
            foreach (SceneStep cs in CurScene.Steps)
            {
                if (n > CurStepNum ) { return b; }
                if (cs.campos != null) { b = cs.campos; }
                n++;
            }
            return b;
        }
    }
}
