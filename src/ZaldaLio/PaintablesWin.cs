/*
 * Picks the current paintable and sets four painting parameters stored on EA. init creates the
 * window, four sliders and 30 paintable buttons, and must run first. CheckMouseClick turns a
 * button click into a paintable looked up by the button's label, or a slider click into EA's
 * matching value. It then calls Update, which relabels the buttons from GD.Paintables and puts
 * EA's values back onto the sliders.
 */
using System.Security.Cryptography;
using UnityEngine;

namespace ZaldaLio
{
    public static class PaintablesWin
    {
        public static GuiWindow Win;
        public static GuiSlidebar slidDist;
        public static GuiSlidebar slidDelay;
        public static GuiSlidebar slidQty;
        public static GuiSlidebar slidSpot;


        /// <summary>
        /// Forty slots are allocated, but init creates 30, and every loop stops at 30.
        /// </summary>
        public static GuiButton[] butPaintable = new GuiButton[40];


        public static void init()
        {
            Win = new GuiWindow("Window4", new Vector3(370, 280, 50), new Size(360, 740), true, false);
            gui.SetCurrentPos(20, 20, 10, 5, 5);
            new GuiText(Win, "Paintables", col.red, true, 150, 23, 23);

            new GuiText(Win, "Paint Distance", col.orange, false, 120, 23, 23);
            slidDist = new GuiSlidebar(Win, new Size(160, 15), 5, 1, 15, false, true);
            gui.Space(10);
            
            new GuiText(Win, "Paint Delay", col.orange, false, 120, 23, 23);
            slidDelay = new GuiSlidebar(Win, new Size(160, 15), 1, 0, 30, true, true);
            gui.Space(10);
            
            new GuiText(Win, "Paint Quantity", col.orange, false, 120, 23, 23);
            slidQty = new GuiSlidebar(Win, new Size(160, 15), 1, 1, 12, true, true);
            gui.Space(10);
            
            new GuiText(Win, "Spot Quantity", col.orange, false, 120, 23, 23);
            slidSpot = new GuiSlidebar(Win, new Size(160, 15), 1, 1, 7, true, true);
            gui.Space(10);

            for (int i = 0; i < 30; i++)
            {
                // The flag passed is true for odd i (1, 3, 5 … 29), so it is set on every second
                // button.
                butPaintable[i] = new GuiButton(Win, gui.BasicButton, string.Empty, i % 2 == 1, true);
            }
        }

        public static void CheckMouseClick()
        {
            if (Visible() == false)
                return;

            string ov = gui.ButtonOver;
            string ovslider = gui.SlidebarOver;

            for (int i = 0; i < 30; i++)
            {
                if (input.mc1 && ov == butPaintable[i].ID)
                {
                    // Selection goes by the button's label, not its position, so it depends on the
                    // names Update last wrote.
                    EA.CurPaintable = GD.GetPaintable(butPaintable[i].text);
                    Update();
                }
            }

            

            // These values are stored as GetValueFromClick returns them, with no int cast, unlike
            // the other editor windows.
            if (input.mb1)
            {
                if (ovslider == slidDist.ID)
                {
                    EA.PaintableDist = slidDist.GetValueFromClick();
                    Update();
                }
                if (ovslider == slidDelay.ID)
                {
                    EA.PaintableDelay = slidDelay.GetValueFromClick();
                    Update();
                }
                if (ovslider == slidQty.ID)
                {
                    EA.PaintableQty = slidQty.GetValueFromClick();
                    Update();
                }
                if (ovslider == slidSpot.ID)
                {
                    EA.PaintableSpot = slidSpot.GetValueFromClick();
                    Update();
                }  

            }
        }

        public static void Update()
        {
            // Labels up to thirty paintables but never clears ForceInvisible, so a slot hidden once
            // stays hidden.
            int i = 0;
            foreach (Paintable paint in GD.Paintables)
            {
                if (i >= 30)
                    break;
                butPaintable[i].text = paint.Name;
                i++;
            }
            for (int j = i; j < 30; j++)
                butPaintable[j].ForceInvisible = true;

            // Sliders are set from EA last, so a value just stored by a click is what the slider
            // then shows.
            slidDist.value = EA.PaintableDist;
            slidDelay.value = EA.PaintableDelay;
            slidQty.value = EA.PaintableQty;
            slidSpot.value = EA.PaintableSpot;

        }

        public static bool Visible()
        {
            return Win.visible; 
        }

        public static void MakeVisible(bool vis)
        {
            Win.visible = vis;

        }

    }


}
