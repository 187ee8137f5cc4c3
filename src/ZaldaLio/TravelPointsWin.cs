/*
 * Edits the travel point in EA.CurTrav: its text fields, its flags and its link to a destination
 * point. Update rebuilds the maps list and labels map buttons from it. Clicking a map sets
 * destmap, and Update then lists that map's points on a second button column. A point click links
 * the current point to it, both ways, or one way with Ctrl held. Auto ALL links every unlinked
 * point it can match. init must run first, and Update before map clicks, since map buttons index
 * into maps.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

namespace ZaldaLio
{
    public static class TravelPointsWin
    {
        public static GuiWindow Win;

        public static GuiText txtDestination;
        public static GuiText txtFastTravel;
        public static GuiText txtResurrect;
        public static GuiText txtSmall;
        public static GuiText txtAutoText;
        public static GuiText txtToInterior;
        public static GuiButton butPlaceAutoTP;
        public static GuiButton butPlaceAutoNewMap;
        public static GuiButton butAutoFind;
        public static GuiButton butAutoFindAll;
        public static GuiButton butRemoveLink;
        public static GuiButton butAdjacent;
        public static GuiButton butInteriors;
        public static GuiButton chkFastTravel;
        public static GuiButton chkResurrect;
        public static GuiButton chkSmall;
        public static GuiButton chkAutoText;
        public static GuiButton chkToInterior;
        public static GuiInput inpName;
        public static GuiInput inpCondition; 
        public static GuiInput inpConditionText;
        public static GuiInput inpText;

        /// <summary>
        /// Sixty slots are allocated, but init creates 50, and the click and hide loops use 50.
        /// </summary>
        public static GuiButton[] butMaps = new GuiButton[60];
        /// <summary>
        /// Thirty slots are allocated, but init creates 15, and every travel point loop stops at
        /// 15.
        /// </summary>
        public static GuiButton[] butTravelPnt = new GuiButton[30];
        /// <summary>
        /// Refilled by each Update. Button i stands for maps[i], so map clicks rely on the list
        /// from the last Update.
        /// </summary>
        public static List<Map> maps = new List<Map>();
        /// <summary>
        /// The map whose points are listed. It stays set across Updates until another map button is
        /// clicked.
        /// </summary>
        public static Map destmap;



        public static void init()
        {
            Win = new GuiWindow("Window4", new Vector3(470, 300, 50), new Size(460, 750), true, false);
            gui.SetCurrentPos(20, 15, 10, 5, 5);
            new GuiText(Win, "Travel Points", col.yellow, true, 150, 23, 23);
            gui.SetCurrentPos(25, 45, 10, 5, 5);
            new GuiText(Win, "Current TP Name :", col.yellow, true, 150, 23, 23);
            inpName = new GuiInput(Win, col.lightgrey, 200, 23, false, false, 26);
            chkFastTravel = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false, true);
            txtFastTravel = new GuiText(Win, "Fast Travel", col.lightgrey, true, 150, 23, 23);
            chkResurrect = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false, true);
            txtResurrect = new GuiText(Win, "Resurrection pt.", col.lightgrey, false, 150, 23, 23);
            chkSmall = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false, true);
            txtSmall = new GuiText(Win, "Small", col.lightgrey, true, 150, 23, 23);
            chkAutoText = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false, true);
            txtAutoText = new GuiText(Win, "AutoText", col.lightgrey, false, 150, 23, 23);
            chkToInterior = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false, true);
            txtToInterior = new GuiText(Win, "To Interior", col.lightgrey, true, 150, 23, 23);
  

            txtDestination = new GuiText(Win, "Destination :", col.yellow, true, 270, 23, 23);

            butAutoFind = new GuiButton(Win, gui.SmallButton, "Auto", false, true);
            butAutoFindAll = new GuiButton(Win, gui.SmallButton, "Auto ALL", false, true);
            butRemoveLink = new GuiButton(Win, gui.SmallButton, "Remove", true, true);
            new GuiText(Win, "Condition :", col.yellow, true, 150, 23, 23);  
            inpCondition = new GuiInput(Win, col.lightgrey, 400, 23, true, false, 26);
            new GuiText(Win, "Condition Text :", col.yellow, true, 150, 23, 23);  
            inpConditionText = new GuiInput(Win, col.lightgrey, 400, 23, true, false, 26);      
            new GuiText(Win, "Text :", col.yellow, true, 150, 23, 23);  
            inpText = new GuiInput(Win, col.lightgrey, 400, 23, true, false, 26);  


            new GuiText(Win, "Maps", col.orange, true, 150, 23, 23);
            // The flag passed is true for i = 2, 5, 8 … 47, so it is set on every third button.
            for (int i = 0; i < 50; i++)
                butMaps[i] = new GuiButton(Win, gui.VerySmallButton, string.Empty, i % 3 == 2, true);

            // The travel point column starts at (255, 400), apart from the map buttons.
            gui.SetCurrentPos(255, 400, 10, 5, 3);
            new GuiText(Win, "Trav. Pts", col.orange, true, 150, 23, 23);
            for (int i = 0; i < 15; i++)
                butTravelPnt[i] = new GuiButton(Win, gui.BasicButton, string.Empty,  true, true);
        }

        public static void CheckMouseClick()
        {
            if (Visible() == false)
                return;

            string ov = gui.ButtonOver;
            string ovtext = gui.TextOver;

            // Setting DestID to null unlinks only this side; the point it pointed at keeps its own
            // DestID. The destination label changes on a later Update.
            if (input.mc1 && ov == butRemoveLink.ID && EA.CurTrav != null)
                EA.CurTrav.DestID = null;

            // A point counts as unlinked when its DestID is null, empty or "x". For each unlinked
            // point that FindCorrespondingTP matches, both sides are linked and the pair is logged
            // through mt.d. If the partner already had a link, its DestID is overwritten.
            if (input.mc1 && ov == butAutoFindAll.ID)
            {
                foreach (TravelPoint tp in GD.adventure.TravelPoints)
                {
                    if (tp.DestID ==  null || tp.DestID == string.Empty || tp.DestID == "x")
                    {
                        TravelPoint destpoint = TravelPoint.FindCorrespondingTP(tp);
                        if (destpoint != null)
                        {
                            tp.DestID = destpoint.ID;
                            destpoint.DestID = tp.ID;
                            mt.d("Linked " + tp.Name + "  " + tp.ID + "   +    " + destpoint.Name + "  " + destpoint.ID);
                        }

                    }
                }

                Update();
            }
            if (EA.CurTrav != null )
            {
                string before;

                // Each text field is copied from its input every frame, and Update runs only on a
                // change. Update writes the fields back into the inputs, so without the check it
                // would run every frame.
                before = EA.CurTrav.Name;
                EA.CurTrav.Name = inpName.GetText();
                if (before != EA.CurTrav.Name)
                    Update();

                before = EA.CurTrav.Condition;
                EA.CurTrav.Condition = inpCondition.GetText();
                if (before != EA.CurTrav.Condition)
                    Update();

                before = EA.CurTrav.ConditionText;
                EA.CurTrav.ConditionText = inpConditionText.GetText();
                if (before != EA.CurTrav.ConditionText)
                    Update();

                before = EA.CurTrav.Text;
                EA.CurTrav.Text = inpText.GetText();
                if (before != EA.CurTrav.Text)
                    Update(); 

                // Fast Travel and Small exclude each other: toggling one sets the other false.
                // Redraw follows these four flag toggles but not AutoText.
                if (input.mc1 && (ov == chkFastTravel.ID || ovtext == txtFastTravel.ID))
                {
                    EA.CurTrav.FastTravel = !EA.CurTrav.FastTravel;
                    EA.CurTrav.Small = false;
                    EA.CurTrav.Redraw();
                    Update();
                }
                if (input.mc1 && (ov == chkResurrect.ID || ovtext == txtResurrect.ID))
                {
                    EA.CurTrav.Resurrect = !EA.CurTrav.Resurrect;
                    EA.CurTrav.Redraw();
                    Update();
                }
                if (input.mc1 && (ov == chkSmall.ID || ovtext == txtSmall.ID))
                {
                    EA.CurTrav.Small = !EA.CurTrav.Small;
                    EA.CurTrav.FastTravel = false;
                    EA.CurTrav.Redraw();
                    Update();
                }
                if (input.mc1 && (ov == chkToInterior.ID || ovtext == txtToInterior.ID))
                {
                    EA.CurTrav.ToInterior = !EA.CurTrav.ToInterior;
                    EA.CurTrav.Redraw();
                    Update();
                }
                // Links both ways only when a match is found; with no match, nothing changes and
                // no Update runs.
                if (input.mc1 && ov == butAutoFind.ID)
                {
                    TravelPoint destpoint = TravelPoint.FindCorrespondingTP(EA.CurTrav);
                    if (destpoint != null)
                    {
                        EA.CurTrav.DestID = destpoint.ID;
                        destpoint.DestID = EA.CurTrav.ID;
                        Update();
                    }
                }

                if (input.mc1 && (ov == chkAutoText.ID || ovtext == txtAutoText.ID))
                {
                    EA.CurTrav.AutoText = !EA.CurTrav.AutoText;
                    Update();
                }
            

                // Button i picks maps[i] from the list built by the last Update.
                for (int i = 0; i < 50; i++)
                {
                    if (input.mc1 && ov == butMaps[i].ID)
                    {
                        destmap = maps[i];   
                        Update();
                    }
                }

                if (destmap != null)
                {
                    int ind = 0;
                    // ind counts only points on destmap, in list order, matching how Update labels
                    // butTravelPnt; points past the 15 buttons have none.
                    foreach (TravelPoint tp in GD.adventure.TravelPoints)
                    {
                        if (tp.mapID == destmap.ID)
                        {
                            if (ind >= 15)
                                break;
                            // A plain click links both points to each other. With Ctrl held, only
                            // the current point gets the destination and tp's own link is left as
                            // it was.
                            if (input.ctrl == false && input.mc1 && ov == butTravelPnt[ind].ID)
                            {
                                EA.CurTrav.DestID = tp.ID;
                                tp.DestID = EA.CurTrav.ID;
                                Update();
                            }
                            if (input.ctrl && input.mc1 && ov == butTravelPnt[ind].ID)
                            {
                                EA.CurTrav.DestID = tp.ID;
                                Update();
                            }
                            ind++;
                        }
                    }
                }
                


            }

        }

        public static void Update()
        {
            // maps is cleared, then replaced by FindAdjacentMaps' list when the current map exists
            // and is not an interior. Interior maps are appended in either case, so for an
            // interior map only FindInteriorMaps' result is listed.
            maps.Clear();
            if (GD.map != null && GD.map.IsInterior() == false)
                maps = Map.FindAdjacentMaps(GD.map);
            maps.AddRange(Map.FindInteriorMaps(GD.map));



            if (EA.CurTrav != null)
            {
                // Spaces are stripped when the name is written back. The next frame reads the
                // stripped text, so "Old Gate" becomes "OldGate" and a second Update follows.
                inpName.SetText(EA.CurTrav.Name.Replace(" ", string.Empty));
                inpCondition.SetText(EA.CurTrav.Condition);
                inpConditionText.SetText(EA.CurTrav.ConditionText);
                inpText.SetText(EA.CurTrav.Text);

                // A DestID of "x", or one that matches no travel point, shows an empty
                // destination.
                if (EA.CurTrav.DestID != "x" && GD.GetTravelPoint(EA.CurTrav.DestID) != null)
                    txtDestination.text = "Destination : " + GD.GetMap(GD.GetTravelPoint(EA.CurTrav.DestID).mapID).Name + " - " + GD.GetTravelPoint(EA.CurTrav.DestID).Name;
                else
                    txtDestination.text = "Destination : ";

                chkFastTravel.CheckBox(EA.CurTrav.FastTravel);
                chkResurrect.CheckBox(EA.CurTrav.Resurrect);
                chkSmall.CheckBox(EA.CurTrav.Small);
                chkToInterior.CheckBox(EA.CurTrav.ToInterior);
                chkAutoText.CheckBox(EA.CurTrav.AutoText);
  
            }


            int i = 0;
            // This foreach variable hides the static destmap inside the loop only; the check after
            // the loop reads the field.
            foreach (Map destmap in maps)
            {
                butMaps[i].text = destmap.Name;
                butMaps[i].ForceInvisible = false;
                i++;
            }
            for (int j = i; j < 50; j++)
                butMaps[j].ForceInvisible = true;
            

            // Lists up to 15 of destmap's points in GD.adventure.TravelPoints order, the same
            // order and cap CheckMouseClick uses for its index. With no destmap, all 15 buttons
            // are hidden.
            if (destmap != null)
            {
                i = 0;
                foreach (TravelPoint tp in GD.adventure.TravelPoints)
                {
                    if (tp.mapID == destmap.ID)
                    {
                        if (i >= 15)
                            break;
                        butTravelPnt[i].text = tp.Name;
                        butTravelPnt[i].ForceInvisible = false; 
                        i++;
                    }                    
                }
                for (int j = i; j < 15; j++)
                    butTravelPnt[j].ForceInvisible = true;
            }
            else
            {
                for (int j = 0; j < 15; j++)
                    butTravelPnt[j].ForceInvisible = true;
            }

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
