/*
 * Builds and runs a character appearance editor window for the first selected party member. init
 * lays out the widgets once through the gui layout cursor: numbered option rows, colour swatch
 * rows taken from GD.gameparams, a Male/Female pair and combat rank buttons, and then hides the
 * window. While the window is visible, CheckMouseClick matches the hovered button ID against each
 * array and writes the chosen value into the actor's pc data. For appearance changes it then calls
 * MakePCImage, which rebuilds the model and portrait and ends in Update, which re-highlights the
 * current choices. MakeVisible records the save name when the window opens; on close, if the name
 * has changed, it saves and copies explored data from the old name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Linq;
using UnityEngine.SceneManagement;

namespace ZaldaLio
{
    public static class CharCustomWin
    {
        /// <summary>
        /// CheckMouseClick returns at once unless this window is visible, and Visible simply
        /// reports the same flag.
        /// </summary>
        public static GuiWindow Win;

        public static GuiRenderImage CharRenderImage;
        public static GuiImage CharImage;

        /// <summary>
        /// Each array is indexed by option number. Most rows fill from index 1, so slot 0 stays
        /// null; butFrontHair starts at 0. With 20 slots, each matching party count must stay at 19
        /// or less.
        /// </summary>
        public static GuiButton[] butHeadColor = new GuiButton[20];
        public static GuiButton[] butFrontHair = new GuiButton[20];
        public static GuiButton[] butHeadModel = new GuiButton[20];

        public static GuiButton[] butEyes = new GuiButton[20];
        public static GuiButton[] butEyebrows = new GuiButton[20];
        public static GuiButton[] butMouth = new GuiButton[20];

        /// <summary>
        /// Hair colour swatches are numbered from 1, so this 30-slot array holds at most 29 hair
        /// colours.
        /// </summary>
        public static GuiButton[] butHairColor = new GuiButton[30];
        public static GuiButton[] butHairModel = new GuiButton[20];
        public static GuiButton[] butBaseColor = new GuiButton[20];
        public static GuiButton[] butEyesColor = new GuiButton[20];
        public static GuiButton[] butBodyType = new GuiButton[20];
        public static GuiButton[] butSize = new GuiButton[20];
        public static GuiButton butFront;
        public static GuiButton butMiddle;
        public static GuiButton butRear;

        public static GuiButton butChangeName;
        public static GuiButton chkMale;
        public static GuiButton chkFemale;
        public static GuiText txtMale;
        public static GuiText txtFemale;
        public static GuiText FaceModel;
        public static GuiText HairColor;
        public static GuiText HairModel;
        public static GuiText BaseColor;
        public static GuiInput inpPartyName;

        /// <summary>
        /// These hold the GD.gameparams lists assigned in init. CheckMouseClick walks them in the
        /// same order as init, so the n-th colour maps to button n.
        /// </summary>
        public static List<Color> FaceColorsList;
        public static List<Color> BaseColorsList;
        public static List<Color> FacePartsList;
        public static List<Color> HairColorsList;
        public static List<Color> EyesColorsList;

        /// <summary>
        /// MakePCImage sets this to mark that the character image must be rebuilt; nothing in this
        /// class clears it.
        /// </summary>
        public static bool RemakeImage = false;


        public static void init()
        {
            Win = new GuiWindow("Window4", new Vector3(725, 50, 200), new Size(780, 840), false, false);
            CharImage = new GuiImage(Win, new Vector3(-600, -2020, 1), new Size(340, 340));

            // The frame sprite below uses the same position and size as this render image.
            CharRenderImage = new GuiRenderImage(Win, new Vector3(415, 20, 1), new Size(340, 340), "BestiaryImage", false);
            new GuiSprite(Win, "ButtonRectBack2", new Vector3(415, 20, 50), 340, 340, false, true);

            new GuiText(Win, "Savegame Name : ", (Vector3)new Vector2(430, 370), col.red, 180, 23, 23);
            inpPartyName = new GuiInput(Win, new Vector3(430, 400, 40), col.white, 150, 22, false, 26);

            int xPos = 0;
            // Widgets created without a position are placed at the gui cursor. Their boolean
            // argument ends the row when true, as txtFemale does for the Male/Female row.
            gui.SetCurrentPos(20, 10, 10, 1, 10, false);
            new GuiText(Win, "Character Appearance", col.red, true, 250, 30, 30);
            gui.Space(10);

            chkMale = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false, true);
            txtMale = new GuiText(Win, "Male", col.lightgrey, false, 110, 23, 23);
            chkFemale = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false, true);
            txtFemale = new GuiText(Win, "Female", col.lightgrey, true, 110, 23, 23);

            gui.Space(10);
            new GuiText(Win, "Body Type", col.red, false, 110, 23, 23);
            // Body type buttons are numbered from 1 to BodyTypesNum, leaving index 0 unused.
            for (int i = 1; i <= party.BodyTypesNum; i++)
            {
                butBodyType[i] = new GuiButton(Win, gui.ButtonSmallSquareColor, i.ToString(), false, true);
            }

            // ToStart returns the cursor to the row start and Space(40) moves it down, so each
            // option group gets its own line.
            gui.ToStart();
            gui.Space(40);


            new GuiText(Win, "Size", col.red, false, 110, 23, 23);
            for (int i = 1; i <= party.SizeNum; i++)
            {
                butSize[i] = new GuiButton(Win, gui.ButtonSmallSquareColor, i.ToString(), false, true);
            }
            gui.ToStart();
            gui.Space(40);

            new GuiText(Win, "Hair", col.red, false, 110, 23, 23);
            for (int i = 1; i <= party.HairNum; i++)
            {
                butHairModel[i] = new GuiButton(Win, gui.ButtonSmallSquareColor, i.ToString(), false, true);
            }
            gui.ToStart();
            gui.Space(40);

            new GuiText(Win, "Front Hair", col.red, false, 110, 23, 23);
            // Front hair starts at 0, giving a button labelled "0" that CheckMouseClick stores as
            // FrontHair = 0.
            for (int i = 0; i <= party.FrontHairNum; i++)
            {
                butFrontHair[i] = new GuiButton(Win, gui.ButtonSmallSquareColor, i.ToString(), false, true);
            }
            gui.ToStart();
            gui.Space(40);

            new GuiText(Win, "Head", col.red, false, 110, 23, 23);
            for (int i = 1; i <= party.HeadNum; i++)
            {
                butHeadModel[i] = new GuiButton(Win, gui.ButtonSmallSquareColor, i.ToString(), false, true);
            }
            gui.ToStart();
            gui.Space(40);

            new GuiText(Win, "Eyes", col.red, false, 110, 22, 22);
            for (int i = 1; i <= party.EyesNum; i++)
            {
                butEyes[i] = new GuiButton(Win, gui.ButtonSmallSquareColor, i.ToString(), false, true);
            }
            gui.ToStart();
            gui.Space(40);

            new GuiText(Win, "Eyebrows", col.red, false, 110, 22, 22);
            for (int i = 1; i <= party.EyebrowsNum; i++)
            {
                butEyebrows[i] = new GuiButton(Win, gui.ButtonSmallSquareColor, i.ToString(), false, true);
            }
            gui.ToStart();
            gui.Space(40);

            new GuiText(Win, "Mouth", col.red, false, 110, 23, 23);
            for (int i = 1; i <= party.MouthNum; i++)
            {
                butMouth[i] = new GuiButton(Win, gui.ButtonSmallSquareColor, i.ToString(), false, true);
            }

            gui.Space(40);
            gui.ToStart();
            gui.Space(40);

            //Colors
            new GuiText(Win, "Hair Color", col.red, false, 110, 23, 23);
            HairColorsList = GD.gameparams.HairColors;
            // xPos is incremented before use, so swatches occupy indices 1 to Count, the same
            // numbering CheckMouseClick rebuilds.
            xPos = 0;

            foreach (Color cp in HairColorsList)
            {
                xPos++;
                // The row breaks when xPos % 23 == 22. That is after swatch 22, and again after 45
                // if the list were that long.
                butHairColor[xPos] = new GuiButton(Win, gui.ButtonSmallSquareColor, string.Empty,
                                                        xPos % 23 == 22, true);
                butHairColor[xPos].SetColor(cp);
            }
            gui.ToStart();
            gui.Space(40);


            //Eyes Color
            new GuiText(Win, "Eyes Color", col.red, false, 110, 22, 22);
            EyesColorsList = GD.gameparams.EyesColors;
            xPos = 0;
            foreach (Color cp in EyesColorsList)
            {
                xPos++;
                // The eye colour row never passes true, so every eye swatch stays on one line.
                butEyesColor[xPos] = new GuiButton(Win, gui.ButtonSmallSquareColor, string.Empty, false, true);
                butEyesColor[xPos].SetColor(cp);
            }
            gui.ToStart();
            gui.Space(40);


            new GuiText(Win, "Skin Color", col.red, false, 110, 23, 23);
            FaceColorsList = GD.gameparams.SkinColors;
            xPos = 0;
            foreach (Color cp in FaceColorsList)
            {
                xPos++;
                // Skin swatches wrap after swatch 14, because 14 % 15 == 14, and again after 29.
                butHeadColor[xPos] = new GuiButton(Win, gui.ButtonSmallSquareColor, string.Empty, xPos % 15 == 14, true);
                butHeadColor[xPos].SetColor(cp);
            }
            gui.ToStart();
            gui.Space(40);

            new GuiText(Win, "Base Color", col.red, false, 110, 23, 23);
            BaseColorsList = GD.gameparams.BaseColors;
            xPos = 0;
            foreach (Color cp in BaseColorsList)
            {
                xPos++;
                butBaseColor[xPos] = new GuiButton(Win, gui.ButtonSmallSquareColor, string.Empty,
                                                        xPos % 15 == 14, true);
                butBaseColor[xPos].SetColor(cp);
            }

            // The larger gap separates the colour rows from the Combat Position section.
            gui.Space(60);
            gui.ToStart();

            new GuiText(Win, "Combat Position", col.red, true, 250, 30, 30);
            gui.Space(10);
            // Each combat button passes true, so the three stack vertically.
            butFront = new GuiButton(Win, gui.BasicButton, "Front", true, true);
            butMiddle = new GuiButton(Win, gui.BasicButton, "Middle", true, true);
            butRear = new GuiButton(Win, gui.BasicButton, "Rear", true, true);

            // MakeVisible returns early if the window is already hidden, so this call only hides a
            // window that starts visible.
            MakeVisible(false);
        }

        /// <summary>
        /// Handles one frame of input. On a click (input.mc1) with a selected member, each option
        /// loop is checked against gui.ButtonOver. Every match writes the option into a.pc and
        /// rebuilds the image. The loops do not break, so a matching ID in several arrays would
        /// apply each match.
        /// </summary>
        public static void CheckMouseClick()
        {
            if (!Win.visible)
                return;
            // Clicks are ignored while no member is selected.
            Actor a = party.FirstSelected();
            // a can be null when nothing is selected; the save-name check below still runs in that
            // case.
            if (input.mc1 && a != null)
            {
                string s = gui.ButtonOver;
                string t = gui.TextOver;
                int xPos = 0;
                for (int i = 1; i <= party.SizeNum; i++)
                {
                    if (s == butSize[i].ID)
                    {
                        // Button 3 is the neutral scale and each step changes size by 3.5%. Button
                        // 1 gives 1 + (-2) × 0.035 = 0.93, and button 5 gives 1.07.
                        a.pc.size = 1f + (i - 3) * 0.035f;
                        MakePCImage(a);
                    }
                }
                for (int i = 1; i <= party.HairNum; i++)
                {
                    if (s == butHairModel[i].ID)
                    {
                        a.pc.Hair = i;
                        MakePCImage(a);
                    }
                }
                for (int i = 1; i <= party.HeadNum; i++)
                {
                    if (s == butHeadModel[i].ID)
                    {
                        a.pc.Head = i;
                        MakePCImage(a);
                    }
                }
                // This loop starts at 0 to match the front hair buttons created from index 0.
                for (int i = 0; i <= party.FrontHairNum; i++)
                {
                    if (s == butFrontHair[i].ID)
                    {
                        a.pc.FrontHair = i;
                        MakePCImage(a);
                    }
                }

                for (int i = 1; i <= party.EyesNum; i++)
                {
                    if (s == butEyes[i].ID)
                    {
                        a.pc.Eyes = i;
                        MakePCImage(a);
                        Update();
                    }
                }

                for (int i = 1; i <= party.EyebrowsNum; i++)
                {
                    if (s == butEyebrows[i].ID)
                    {
                        a.pc.Eyebrows = i;
                        MakePCImage(a);
                    }
                }

                for (int i = 1; i <= party.MouthNum; i++)
                {
                    if (s == butMouth[i].ID)
                    {
                        a.pc.Mouth = i;
                        MakePCImage(a);
                    }
                }


                xPos = 0;
                // The counter is rebuilt exactly as in init, so the colour lists must not change
                // order or length after init, or the indices would drift. This loop reads
                // GD.gameparams.EyesColors directly, which init stored as EyesColorsList.
                foreach (Color cp in GD.gameparams.EyesColors)
                {
                    xPos++;
                    if (s == butEyesColor[xPos].ID)
                    {
                        a.pc.EyesColor = cp;
                        MakePCImage(a);
                    }
                }
                xPos = 0;
                foreach (Color cp in HairColorsList)
                {
                    xPos++;
                    if (s == butHairColor[xPos].ID)
                    {
                        a.pc.HairColor = cp;
                        MakePCImage(a);
                    }
                }
                xPos = 0;
                foreach (Color cp in FaceColorsList)
                {
                    xPos++;
                    if (s == butHeadColor[xPos].ID)
                    {
                        a.pc.SkinColor = cp;
                        MakePCImage(a);
                    }
                }
                xPos = 0;
                foreach (Color cp in BaseColorsList)
                {
                    xPos++;
                    if (s == butBaseColor[xPos].ID)
                    {
                        a.pc.BaseColor = cp;
                        MakePCImage(a);
                    }
                }

                // Gender can be picked through either the square button or its label text, which
                // is matched through gui.TextOver.
                if (input.mc1 && (s == chkMale.ID || t == txtMale.ID))
                {
                    a.pc.Female = false;
                    MakePCImage(a);
                }

                if (input.mc1 && (s == chkFemale.ID || t == txtFemale.ID))
                {
                    a.pc.Female = true;
                    MakePCImage(a);
                }

                // Combat rank is 0 for Front, 1 for Middle and 2 for Rear. It is not part of the
                // appearance, so no image rebuild follows. The Update below recolours the buttons.
                if (input.mc1 && s == butFront.ID)
                    a.pc.CombatRank = 0;
                if (input.mc1 && s == butMiddle.ID)
                    a.pc.CombatRank = 1;
                if (input.mc1 && s == butRear.ID)
                    a.pc.CombatRank = 2;

                // Update runs on every click, even one that matched nothing.
                Update();
            }

            string old = party.SaveName;
            // Runs on every visible frame. A name made only of spaces, or empty, leaves
            // party.SaveName unchanged.
            if (inpPartyName.GetText().Replace(" ", string.Empty) != string.Empty)
            {
                party.SaveName = inpPartyName.GetText();
            }

        }

        /// <summary>
        /// BestiaryWin.PlaceGO positions the actor for the render image before
        /// MakeCharacterAndPortrait rebuilds the model. PortraitDone is cleared so the portrait is
        /// regenerated. The closing Update refreshes the highlights.
        /// </summary>
        public static void MakePCImage(Actor a)
        {
            BestiaryWin.PlaceGO(a);
            a.MakeCharacterAndPortrait();
            RemakeImage = true;
            a.PortraitDone = false;
            Update();
        }

        /// <summary>
        /// Puts party.SaveName into the input field and refreshes portraits only while the window
        /// is shown. It marks the actor's current choices: an "X" on the gender box, light blue for
        /// the selected numbered option and yellow for the rest, and red for the combat rank. Body
        /// type, size and colour swatches get no highlight.
        /// </summary>
        public static void Update()
        {
            inpPartyName.SetText(party.SaveName);
            Actor a = party.FirstSelected();
            if (Visible())
            {
                Portraits.Update();
            }
            // With no selected member, only the input text and portraits are refreshed.
            if (a != null)
            {
                if (!a.pc.Female)
                    chkMale.text = "X";
                else
                    chkMale.text = string.Empty;
                if (a.pc.Female)
                    chkFemale.text = "X";
                else
                    chkFemale.text = string.Empty;
                // Option loops use the same index ranges as init: 1 to N, and 0 to N for front
                // hair.
                for (int i = 1; i <= party.HeadNum; i++)
                {
                    if (a.pc.Head == i)
                        butHeadModel[i].TextColor = col.lightblue;
                    else
                        butHeadModel[i].TextColor = col.yellow;
                }
                for (int i = 0; i <= party.FrontHairNum; i++)
                {
                    if (a.pc.FrontHair == i)
                        butFrontHair[i].TextColor = col.lightblue;
                    else
                        butFrontHair[i].TextColor = col.yellow;
                }
                for (int i = 1; i <= party.HairNum; i++)
                {
                    if (a.pc.Hair == i)
                        butHairModel[i].TextColor = col.lightblue;
                    else
                        butHairModel[i].TextColor = col.yellow;
                }
                for (int i = 1; i <= party.EyesNum; i++)
                {
                    if (a.pc.Eyes == i)
                        butEyes[i].TextColor = col.lightblue;
                    else
                        butEyes[i].TextColor = col.yellow;
                }
                for (int i = 1; i <= party.EyebrowsNum; i++)
                {
                    if (a.pc.Eyebrows == i)
                        butEyebrows[i].TextColor = col.lightblue;
                    else
                        butEyebrows[i].TextColor = col.yellow;
                }
                for (int i = 1; i <= party.MouthNum; i++)
                {
                    if (a.pc.Mouth == i)
                        butMouth[i].TextColor = col.lightblue;
                    else
                        butMouth[i].TextColor = col.yellow;
                }
                // All three buttons are reset to yellow before the current rank is painted red. A
                // rank outside 0–2 leaves all three yellow.
                butFront.TextColor = col.yellow;
                butMiddle.TextColor = col.yellow;
                butRear.TextColor = col.yellow;
                if (a.pc.CombatRank == 0)
                    butFront.TextColor = col.red;
                if (a.pc.CombatRank == 1)
                    butMiddle.TextColor = col.red;
                if (a.pc.CombatRank == 2)
                    butRear.TextColor = col.red;
            }
        }
        

        public static bool Visible()
        { return Win.visible; }

        /// <summary>
        /// Holds the save name captured when the window opens, for comparison when it closes.
        /// </summary>
        public static string OldSaveName = null;

        /// <summary>
        /// The early return means the open and close side effects run only on an actual change of
        /// visibility.
        /// </summary>
        public static void MakeVisible(bool vis)
        {
            if (Visible() == vis)
                return;
            bool old = Win.visible;
            if (!old && vis)
            {
                OldSaveName = party.SaveName;
                // On open, the first selected non-dead member is placed for the render image.
                BestiaryWin.PlaceGO(party.FirstSelectedNotDead(true));
            }
            // On close with a renamed save, the party is saved first and then CopyExplored is
            // called with the previous name. This runs before the window is hidden.
            if (old && !vis && OldSaveName != party.SaveName)
            {
                party.Save(string.Empty);
                party.CopyExplored(OldSaveName);
            }
            Win.visible = vis;
        }


    }
}
