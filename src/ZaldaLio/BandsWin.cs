/*
 * Runs the editor's band panel and a second panel of campaign band models, both driven by
 * EA.CurBand, EA.CurBandModel and PlaceLevel. init must run once before the other methods, because
 * it creates every control they read. CheckMouseClick runs per frame. It compares the hovered
 * control IDs from gui with the input flags, writes any change into that shared state and then
 * calls Update. Update repaints the labels, checkboxes and sliders from the same state. Creature
 * and model buttons are tied to data only by walking the same lists in the same order in both
 * methods.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;

namespace ZaldaLio
{
    public static class BandsWin
    {
        /// <summary>
        /// Win holds the band controls and WinModels holds the placing slider and model buttons.
        /// MakeVisible shows or hides both, but Visible reports only Win.
        /// </summary>
        public static GuiWindow Win;
        public static GuiWindow WinModels;

        public static GuiText txtUseScript;
        public static GuiText txtCamp;
        public static GuiText txtLevel;
        public static GuiText txtPlaceLvl;
        public static GuiText txtFormation;
        public static GuiButton chkUseScripts;
        public static GuiButton chkCamp;
        public static GuiButton butSelToBand;
        public static GuiButton butFindLeader;
        public static GuiButton butLeader;
        public static GuiButton butStartScript;
        public static GuiButton butEndScript;
        public static GuiButton butTalk;
        public static GuiInput inpScript;
        public static GuiSlidebar sldPlaceLvl;
        public static GuiSlidebar sldFormation;

        /// <summary>
        /// Twenty slots are allocated, but init creates only the first 13, and every loop over them
        /// stops at 13.
        /// </summary>
        public static GuiButton[] butCreature = new GuiButton[20];
        /// <summary>
        /// Forty slots are allocated, but init creates only 25, and both model loops stop at 25.
        /// </summary>
        public static GuiButton[] butBandModel = new GuiButton[40];
        /// <summary>
        /// Update pushes this value into sldPlaceLvl, so the slider follows this field rather than
        /// the other way round.
        /// </summary>
        public static int PlaceLevel = 3;


        public static void init()
        {
            // Controls below are created in layout order. The gui.SetCurrentPos, Space and SpaceX
            // calls between them move the placement point, so reordering these lines changes the
            // layout.
            Win = new GuiWindow("Window4", new Vector3(530, 760, 50), new Size(520, 750), true, true);
            gui.SetCurrentPos(20, 15, 10, 5, 5);
            new GuiText(Win, "Bands", col.yellow, true, 150, 23, 23);
            
            butSelToBand = new GuiButton(Win, gui.BasicButton, "Select. to Band", true, true);
            butFindLeader = new GuiButton(Win, gui.BasicButton, "FindLeader", true, true);
            gui.Space(10); 

            txtLevel = new GuiText(Win, "Band Level : ", col.yellow, true, 150, 23, 23);
            gui.SpaceX(20); 
            new GuiText(Win, "Leader", col.orange, true, 150, 23, 23);
            butLeader = new GuiButton(Win, gui.BasicButton, string.Empty, true, true);
            gui.Space(10);

            gui.SpaceX(20);
            new GuiText(Win, "Creatures", col.orange, true, 150, 23, 23);
            // Exactly 13 creature buttons exist; Update, SlotToIndex and CheckMouseClick all
            // assume that count.
            for (int i = 0; i < 13; i++)
                butCreature[i] = new GuiButton(Win, gui.BasicButton, string.Empty, true, true);


            // Placement restarts at x 190 for the script and flag controls, independent of where
            // the creature list ended.
            gui.SetCurrentPos(190, 35, 10, 5, 5);
            gui.SpaceX(20);
            chkUseScripts = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false, true);
            txtUseScript = new GuiText(Win, "Use Scripts", col.lightgrey, true, 150, 23, 23);
            gui.SpaceX(20);
            chkCamp = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false, true);
            txtCamp = new GuiText(Win, "Camp", col.lightgrey, true, 150, 23, 23);
            gui.Space(20);

            butStartScript = new GuiButton(Win, gui.SmallButton, "Start Scr.", false, true);
            butEndScript = new GuiButton(Win, gui.SmallButton, "End Scr.", false, true);
            butTalk = new GuiButton(Win, gui.SmallButton, "Talk", true, true);
            gui.Space(20);
            inpScript = new GuiInput(Win, col.lightgrey, 310,23, true, true, 420);
            gui.Space(15);
            txtFormation = new GuiText(Win, "Formation : ", col.yellow, true, 260, 23, 23);
            sldFormation = new GuiSlidebar(Win, new Size(160, 20), 0, 0, 6, true, true);

            
            // Built after Win's controls, so the SetCurrentPos call just below restarts placement
            // for this window.
            WinModels = new GuiWindow("Window4", new Vector3(440, 240, 50), new Size(920, 230), false, true);
            gui.SetCurrentPos(20, 15, 10, 5, 5);
            sldPlaceLvl = new GuiSlidebar(WinModels, new Size(260, 20), 2, 0, 20, true, false);
            txtPlaceLvl = new GuiText(WinModels, "Placing Level : ", col.yellow, true, 260, 23, 23);

            gui.SetCurrentPos(15, 45, 10, 2, 2);
            // The flag passed is true for i = 3, 7, 11, 15, 19 and 23, so it is set on every
            // fourth button.
            for (int i = 0; i < 25; i++)
                butBandModel[i] = new GuiButton(WinModels, gui.LongButton, string.Empty, i % 4 == 3, true);
        }

        public static void CheckMouseClick()
        {
            // Only Win's visibility is checked, so WinModels' controls respond only while Win is
            // shown.
            if (Visible() == false)
                return;

            string ov = gui.ButtonOver;
            string ovslider = gui.SlidebarOver;
            string ovtext = gui.TextOver;

            #region Band
            // Builds a band from the selected characters, places it at the camera's look point
            // reduced to 2D, adds it to the map and makes it current. Update runs before those
            // characters are removed from the map.
            if (input.mc1 && ov == butSelToBand.ID)
            {
                EA.CurBand = new Band(EA.SelChars);
                EA.CurBand.pos = mt.V3toV2(GD.cam.lookvec);
                GD.map.Bands.Add(EA.CurBand);
                EA.CurBand.ShowInEditor();
                Update();
                foreach (Char ch in EA.SelChars)
                    GD.map.RemoveChars(EA.SelChars);
            }

            // Every handler in this block edits EA.CurBand, so all are skipped until a band has
            // been created or picked.
            if (EA.CurBand != null)
            {
                if (input.mc1 && ov == butFindLeader.ID)
                {
                    EA.CurBand.FindLeader();
                    EA.CurBand.ShowInEditor();
                    Update();
                }


                if (input.mc1 && (ov == chkUseScripts.ID || ovtext == txtUseScript.ID))
                {
                    EA.CurBand.UseScripts = !EA.CurBand.UseScripts;
                    Update();
                }
                if (input.mc1 && (ov == chkCamp.ID || ovtext == txtCamp.ID))
                {
                    EA.CurBand.Camp = !EA.CurBand.Camp;
                    Update();
                }

                // Slot i is mapped to the creIDs index of the i-th id that has a creature, the
                // same skip Update uses, so the button label and the id acted on stay in step.
                for (int i = 0; i < 13; i++)
                {
                    if (ov == butCreature[i].ID)
                    {
                        // SlotToIndex returns -1 when no creature-backed id sits behind slot i, so
                        // clicks on such a slot change nothing.
                        int idx = SlotToIndex(i);
                        // A left click makes that creature the leader. A right click (mc2) removes
                        // its id from the band. The following Update relabels the slots, so the
                        // later creatures each move up one slot.
                        if (idx >= 0 && input.mc1)
                        {
                            EA.CurBand.SetLeader(EA.CurBand.creIDs[idx]);
                            Update();
                        }
                        if (idx >= 0 && input.mc2)
                        {
                            EA.CurBand.creIDs.RemoveAt(idx);
                            Update();
                        }     
                    }
                }

                // The input's text is copied into CombatText every frame. Update runs only when
                // the text changed, because Update writes CombatText back into the input and would
                // otherwise run every frame.
                string before = EA.CurBand.CombatText;
                EA.CurBand.CombatText = inpScript.GetText();
                if (before != EA.CurBand.CombatText)
                    Update();
            }

            // Z and X both step forward to the next band, wrapping to index 0 after the last. When
            // CurBand is null, IndexOf gives -1, so the first band is picked. With no bands, or
            // while an input field has the focus, the keys do nothing.
            if (Input.GetKeyDown(KeyCode.Z) && GD.map.Bands.Count > 0 && UIInput.selection == null)
            {
                int i = GD.map.Bands.IndexOf(EA.CurBand);
                i++;
                if (i > GD.map.Bands.Count - 1)
                    i = 0;

                EA.CurBand = GD.map.Bands[i];
                GD.cam.lookvec = mt.V2toV3(EA.CurBand.pos);
                Update();
            }
            if (Input.GetKeyDown(KeyCode.X) && GD.map.Bands.Count > 0 && UIInput.selection == null)
            {
                int i = GD.map.Bands.IndexOf(EA.CurBand);
                i++;
                if (i > GD.map.Bands.Count - 1)
                    i = 0;

                EA.CurBand = GD.map.Bands[i];
                GD.cam.lookvec = mt.V2toV3(EA.CurBand.pos);
                Update();
            }
            #endregion 
            #region Band Models
            // j walks the campaign's models in the same order Update used to label the buttons, so
            // button j maps to model j; models past the first 25 have no button.
            int j = 0;
            foreach (BandModel bandmod in GD.campaign.BandModels)
            {
                if (j >= 25)
                    break;
                if (input.mc1 && ov == butBandModel[j].ID)
                {
                    EA.CurBandModel = bandmod;
                    Update(); 
                }
                 j++;
            }



            // Slider handlers test input.mb1 rather than mc1. The clicked value is cast to int,
            // which drops any fraction, so 4.7 would store 4.
            if (input.mb1 && ovslider == sldPlaceLvl.ID)
            {
                PlaceLevel = (int)sldPlaceLvl.GetValueFromClick();
                Update();
            }

            // PlaceLevel is kept even with no band, but the formation slider needs a current band
            // to write to.
            if (input.mb1 && ovslider == sldFormation.ID && EA.CurBand != null)
            {
                EA.CurBand.Formation = (int)sldFormation.GetValueFromClick();
                Update();
            }
            #endregion
        }

        /// <summary>
        /// Labels up to 25 models in campaign order and hides the remaining buttons; for example, 7
        /// models show buttons 0–6 and hide 7–24. The band part runs only when a band is current,
        /// so with none the band controls keep whatever they last showed.
        /// </summary>
        public static void Update()
        {
            int i = 0;
            foreach (BandModel bandmod in GD.campaign.BandModels)
            {
                if (i >= 25)
                    break;
                butBandModel[i].text = bandmod.Name;
                butBandModel[i].ForceInvisible = false;
                i++;
            }
            for (int j = i; j < 25; j++)
                butBandModel[j].ForceInvisible = true;


            sldPlaceLvl.value = PlaceLevel;
            txtPlaceLvl.text = "Placing Level : " + PlaceLevel;

            if (EA.CurBand != null)
            {
                txtLevel.text = "Band Level : " + EA.CurBand.GetLevel();
                // The leader id must resolve to a creature, since Name is read from the result
                // with no null check.
                butLeader.text = GD.GetCreature(EA.CurBand.LeaderID).Name;
                chkCamp.CheckBox(EA.CurBand.Camp);
                chkUseScripts.CheckBox(EA.CurBand.UseScripts);

                i = 0;
                // Ids whose creature cannot be found are skipped without using a slot, so a slot
                // number can differ from the creIDs index. For example, with ids [a, missing, c],
                // c shows in slot 1 but sits at index 2, which SlotToIndex maps back.
                foreach (string id in EA.CurBand.creIDs)
                {
                    if (i >= 13)
                        break;
                    if (GD.GetCreature(id) != null)
                    {
                        butCreature[i].text = GD.GetCreature(id).Name;
                        butCreature[i].ForceInvisible = false;
                        i++;
                    }
                }
                for (int j = i; j < 13; j++)
                    butCreature[j].ForceInvisible = true;

                // Writing CombatText back here means the next frame's read in CheckMouseClick
                // finds no change, so Update does not repeat.
                inpScript.SetText(EA.CurBand.CombatText);

                txtFormation.text = "Formation : " + EA.CurBand.Formation;
                sldFormation.value = EA.CurBand.Formation; 
            }
        }

        public static bool Visible()
        {
            return Win.visible; 
        }

        /// <summary>
        /// Reverses Update's creature labelling. It walks creIDs, counts only the ids that resolve
        /// to a creature, and returns the index of the slot-th one, or -1 if there are fewer. With
        /// [a, missing, c], slot 1 gives 2 and slot 2 gives -1. EA.CurBand is read without a check,
        /// so callers need a current band.
        /// </summary>
        private static int SlotToIndex(int slot)
        {
            int k = 0;
            for (int n = 0; n < EA.CurBand.creIDs.Count; n++)
            {
                if (GD.GetCreature(EA.CurBand.creIDs[n]) != null)
                {
                    if (k == slot)
                        return n;
                    k++;
                }
            }
            return -1;
        }

        /// <summary>
        /// Both windows are set together, so the model list opens and closes with the band panel.
        /// </summary>
        public static void MakeVisible(bool vis)
        {
            Win.visible = vis;
            WinModels.visible = vis;

        }

    }


}
