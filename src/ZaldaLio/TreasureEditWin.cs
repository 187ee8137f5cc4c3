/*
 * Edits the treasure held in EA.CurTreasure: its level and size sliders, its script field and two
 * flags. A Next button cycles through the current map's treasures and moves the camera to each.
 * CheckMouseClick writes every change into the treasure and then calls Update. Update copies the
 * treasure's values back into the controls, and hides the level, size and script controls when no
 * treasure is current. init must run first, since it creates every control the other methods use.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;


namespace ZaldaLio
{
    public static class TreasureEditWin
    {
        public static GuiWindow Win;

        public static GuiText txtLevel;
        public static GuiText txtSize;
        public static GuiText txtMagObj;
        public static GuiText txtPartyMagObj;
        public static GuiText txtScript;
        public static GuiText txtOnlyScript;
        public static GuiText txtPickLock;
        public static GuiButton chkOnlyScript;
        public static GuiButton chkPickLock;
        public static GuiButton butEraseScript;
        public static GuiButton butNextTreasure;
        


        public static GuiSlidebar sldLevel;
        public static GuiSlidebar sldSize;
        public static GuiInput inpScript;




        public static void init()
        {
            Win = new GuiWindow("Window4", new Vector3(430, 300, 50), new Size(420, 750), true, false);
            gui.SetCurrentPos(20, 15, 10, 5, 5);
            new GuiText(Win, "Treasures", col.yellow, true, 150, 23, 23);
            gui.SetCurrentPos(25, 45, 10, 5, 5);
            new GuiText(Win, "Current Treasure : ", col.yellow, true, 150, 23, 23);
            txtLevel = new GuiText(Win, "Level : ", col.yellow, true, 150, 23, 23);
            // The level slider spans the window width; size uses a slider of the same width,
            // created just after.
            sldLevel = new GuiSlidebar(Win, new Size(360, 20), 1, 0, 30, true, true);
            txtSize = new GuiText(Win, "Size : ", col.yellow, true, 150, 23, 23);
            sldSize = new GuiSlidebar(Win, new Size(360, 20), 1, 0, 4, false, true);


            gui.Space(15);
            butEraseScript = new GuiButton(Win, gui.BasicButton, "Erase Script", true, true);

            txtScript = new GuiText(Win, "Script :", col.lightgrey, true, 150, 23, 23);
            inpScript = new GuiInput(Win, col.lightgrey, 400, 23, true, true, 220);

            gui.Space(10);
            chkOnlyScript = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false, true);
            txtOnlyScript = new GuiText(Win, "Only Script", col.lightgrey, false, 150, 23, 23);
            chkPickLock = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false, true);
            txtPickLock = new GuiText(Win, "PickLock", col.lightgrey, true, 150, 23, 23);
            butNextTreasure = new GuiButton(Win, gui.BasicButton, "Next", true, true);

        }

        public static void CheckMouseClick()
        {
            if (Visible() == false)
                return;

            string ov = gui.ButtonOver;
            string ovslider = gui.SlidebarOver;
            string ovtext = gui.TextOver;

            // These two slider handlers run before the block below and check for a current
            // treasure themselves.
            if (input.mb1 && ovslider == sldLevel.ID && EA.CurTreasure != null)
            {
                // Level is cast to int, which drops any fraction; size below is stored as
                // GetValueFromClick returns it.
                EA.CurTreasure.level = (int)sldLevel.GetValueFromClick();
                Update();
            }

            if (input.mb1 && ovslider == sldSize.ID && EA.CurTreasure != null)
            {
                EA.CurTreasure.size = sldSize.GetValueFromClick();
                Update();
            }

            if (EA.CurTreasure != null)
            {
                if (inpScript.GetText() == null)
                    EA.CurTreasure.script = string.Empty;

                // The script is copied from the input every frame, and Update runs only when it
                // changed, since Update writes the script back into the input.
                string before = EA.CurTreasure.script;
                EA.CurTreasure.script = inpScript.GetText();
                if (before != EA.CurTreasure.script)
                    Update();


                if (input.mc1 && (ov == chkOnlyScript.ID || ovtext == txtOnlyScript.ID))
                {
                    EA.CurTreasure.OnlyScript = !EA.CurTreasure.OnlyScript;
                    Update();
                }
                if (input.mc1 && (ov == chkPickLock.ID || ovtext == txtPickLock.ID))
                {
                    EA.CurTreasure.Picklock = !EA.CurTreasure.Picklock;
                    Update();
                }

                // Update must follow the erase. It writes the empty text into the input, otherwise
                // the next frame would copy the old input text back into the script.
                if (input.mc1 && ov == butEraseScript.ID)
                {
                    EA.CurTreasure.script = string.Empty;
                    Update();
                }

                // Steps to the next treasure in GD.map.Treasures, wrapping after the last, and
                // moves the camera there. With 3 treasures, index 2 wraps to 0. If the current
                // treasure is not in the list, IndexOf gives -1 and the first treasure is picked.
                if (input.mc1 && ov == butNextTreasure.ID)
                {
                    int i = GD.map.Treasures.IndexOf(EA.CurTreasure);
                    i++;
                    if (i > GD.map.Treasures.Count - 1)
                        i = 0;

                    EA.CurTreasure = GD.map.Treasures[i];
                    GD.cam.lookvec = mt.V2toV3(EA.CurTreasure.pos);
                    Update();
                }
            }
        }

        /// <summary>
        /// Controls are repainted only from EA.CurTreasure. With no treasure, level, size and
        /// script controls are hidden, while the flag boxes keep their last state.
        /// </summary>
        public static void Update()
        {
            if (EA.CurTreasure != null)
            {
                txtLevel.text = "Level : " + EA.CurTreasure.level;
                sldLevel.value = EA.CurTreasure.level;
                txtSize.text = "Size : " + EA.CurTreasure.size;
                sldSize.value = EA.CurTreasure.size;

                inpScript.SetText(EA.CurTreasure.script);
                chkOnlyScript.CheckBox(EA.CurTreasure.OnlyScript);
                chkPickLock.CheckBox(EA.CurTreasure.Picklock);
                txtLevel.ForceInvisible = false;
                sldLevel.ForceInvisible = false;
                txtSize.ForceInvisible = false;
                sldSize.ForceInvisible = false;
                sldSize.ForceInvisible = false;
                sldSize.ForceInvisible = false;

                // The script label and input are shown only when OnlyScript is set on the
                // treasure.
                txtScript.ForceInvisible = !EA.CurTreasure.OnlyScript;
                inpScript.ForceInvisible = !EA.CurTreasure.OnlyScript;
            }
            else
            {
                txtLevel.ForceInvisible = true;
                sldLevel.ForceInvisible = true;
                txtSize.ForceInvisible = true;
                sldSize.ForceInvisible = true;
                txtScript.ForceInvisible = true;
                inpScript.ForceInvisible = true;
            }


        }

        public static bool Visible()
        {
            return Win.visible; 
        }

        /// <summary>
        /// Only Win exists here, so this shows or hides the whole panel.
        /// </summary>
        public static void MakeVisible(bool vis)
        {
            Win.visible = vis;
        }


    }


}
