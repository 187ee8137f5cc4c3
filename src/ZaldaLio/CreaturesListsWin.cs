/*
 * Builds and runs two editor windows for campaign creature lists. Win1 shows campaign creatures
 * filtered by the Uniques flag and a body type taken from partsmodel.listcre. Win2 shows the
 * campaign's lists and the contents of ED.CurCreaturesList. init must run once before anything
 * else, because it creates every control. On each call, CheckMouseClick matches the hovered
 * control IDs against the button arrays, changes the filters, the current list or the campaign
 * lists, and then calls Update. Update rebuilds ListCreatures through MakeList and refills button
 * texts and visibility, so a button's index only means something until the next Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ZaldaLio
{
	public static class CreaturesListsWin
	{
        /// <summary>
        /// One button per entry of partsmodel.listcre, created in enumeration order;
        /// CheckMouseClick walks listcre in the same order to map a click back to its entry, and
        /// init would index past the array if listcre held more than 200 entries.
        /// </summary>
        public static GuiButton[] butPartsModels = new GuiButton[200];
        /// <summary>
        /// Fixed pool of creature slots: Update writes the first ListCreatures entries into them
        /// and hides the rest, so at most 200 filtered creatures can be shown.
        /// </summary>
        public static GuiButton[] butCreature = new GuiButton[200];
        /// <summary>
        /// Only the first 45 slots are created, filled and checked for clicks.
        /// </summary>
        public static GuiButton[] butList = new GuiButton[80];
        public static GuiButton[] butCurrentList = new GuiButton[60];

        public static GuiWindow Win1;
        public static GuiWindow Win2;
        public static GuiButton butNewList;
        public static GuiButton butAllPartsModels;
        public static GuiButton butclose;
        public static GuiInput inpListName;
        public static GuiButton chkBestiary;
        public static GuiButton chkUniques;
        public static GuiText txtBestiary;
        public static GuiText txtUniques;

        /// <summary>
        /// MakeList keeps a creature only when its Unique equals this flag, so false shows only
        /// non-unique creatures, not all of them.
        /// </summary>
        public static bool Uniques = false;
        /// <summary>
        /// null means no body-type filter; otherwise it is compared with each Creature.PartsModel.
        /// </summary>
        public static string BodyType = null;
        /// <summary>
        /// butCreature[i] refers to ListCreatures[i], so this list has to be rebuilt (through
        /// Update) whenever the filters or the current list change.
        /// </summary>
        public static List<Creature> ListCreatures = new List<Creature>();


        public static void init()
        {
            Win1 = new GuiWindow("Window4", new Vector3(10, 20, 300), new Size(1160, 1020), false, false);                       
            butclose = new GuiButton(Win1, gui.CloseButton, new Vector3(1126, 5, 5), string.Empty, true);            
            gui.SetCurrentPos(20, 20, 5, 2, 2, true);
            chkUniques = new GuiButton(Win1, gui.LittleSquareButton, string.Empty, false, true);
            txtUniques = new GuiText(Win1, "Uniques", col.lightgrey, true, 100, 23, 23);
            butAllPartsModels = new GuiButton(Win1, gui.BasicButtonSmall, "ALL", true, true);
            int i = 0;
            foreach (partsmodel pm in partsmodel.listcre)
            {
                // The fourth argument is false only at i = 49, 99, 149 and so on, once every 50
                // buttons.
                butPartsModels[i] = new GuiButton(Win1, gui.BasicButtonSmall, pm.name, i % 50 != 49, true);
                i++;
            }
            gui.SetCurrentPos(200, 20, 5, 2, 2, true);
            for (int i1 = 0; i1 < 200; i1++)
            {
                // Here the fourth argument is false at i1 = 34, 69, 104 and so on, once every 35
                // buttons.
                butCreature[i1] = new GuiButton(Win1, gui.LongSmallButton, string.Empty, i1 % 35 != 34, true);
            }

            Win2 = new GuiWindow("Window4", new Vector3(1180, 20, 300), new Size(560, 1020), false, false);
            gui.SetCurrentPos(20, 22, 5, 2, 2, false);
            new GuiText(Win2, "Lists :", col.yellow, true, 150, 23, 23);
            butNewList = new GuiButton(Win2, gui.BasicButtonSmall, "New List", true, true);
            for (int i1 = 0; i1 < 45; i1++)
            {
                butList[i1] = new GuiButton(Win2, gui.BasicButtonSmall, string.Empty, i1 % 35 != 34, true);
            }

            gui.SetCurrentPos(250, 22, 5, 2, 2, false);
            new GuiText(Win2, "List Name :", col.yellow, true, 120, 23, 23);
            inpListName = new GuiInput(Win2, col.lightgrey, 250, 23, true, false, 26);
            chkBestiary = new GuiButton(Win2, gui.LittleSquareButton, string.Empty, false, true);
            txtBestiary = new GuiText(Win2, "Bestiary", col.lightgrey, true, 150, 23, 23);
            gui.SetCurrentPos(250, 150, 5, 2, 2, true);
            for (int i1 = 0; i1 < 60; i1++)
            {
                butCurrentList[i1] = new GuiButton(Win2, gui.LongSmallButton, string.Empty, i1 % 35 != 34, true);
            }

        }





        public static void CheckMouseClick()
        {
            // Visibility is read from Win1 only; MakeVisible always sets both windows together.
            if (!Visible())
                return;

            string newOver = gui.ButtonOver;
            string newTxtOver = gui.TextOver;

            if (input.mc1 && newOver == butclose.ID)
            {
                EA.m = -1;
            }
            if (input.mc1 && newOver == butNewList.ID)
            {
                // The new list becomes current at once, and the input is cleared before the name
                // sync at the end of this method copies the input text into its Name.
                ED.CurCreaturesList = new CreaturesList();
                inpListName.SetText(string.Empty);
                GD.campaign.CreaturesLists.Add(ED.CurCreaturesList);
                Update();
            }
            if (input.mc1 && (newOver == chkUniques.ID || newTxtOver == txtUniques.ID))
            {
                Uniques = !Uniques;
                Update();
            }


            // count advances in step with partsmodel.listcre, the same order init used, so
            // butPartsModels[count] is the button of pm.
            int count = 0;
            if (input.mc1 && newOver == butAllPartsModels.ID)
            {
                BodyType = null;
                Update();
            }             
                
            foreach (partsmodel pm in partsmodel.listcre)
            {
                if (input.mc1 && newOver == butPartsModels[count].ID)
                {
                    if (pm != null)
                    {
                        BodyType = pm.name;
                        Update();
                    }
                }
                count++;
            }
            if (ED.CurCreaturesList != null)
            {
                // The creature is added by ID; because MakeList skips creatures already in the
                // current list, Update drops it from the left column. For example, clicking slot 3
                // adds ListCreatures[3].ID, and the creature in slot 4 moves to slot 3.
                for (int i = 0; i < 200; i++)
                    if (input.mc1 && newOver == butCreature[i].ID)
                    {
                        ED.CurCreaturesList.CreaturesID.Add(ListCreatures[i].ID);
                        Update();
                    }




                for (int i = 0; i < 60; i++)
                    if (input.mc1 && newOver == butCurrentList[i].ID)
                    {
                        // Update skips null or unknown IDs when it fills the buttons, so button i
                        // shows the i-th resolvable ID in the list.
                        ED.CurCreaturesList.CreaturesID.Remove(ED.CurCreaturesList.CreaturesID.Where(s => s != null && GD.GetCreature(s) != null).ElementAt(i));
                        Update();
                    }
            }

            if (ED.CurCreaturesList != null)
            {
                if (input.mc1)
                {
                    if (newOver == chkBestiary.ID || newTxtOver == txtBestiary.ID)
                    {
                        ED.CurCreaturesList.Bestiary = !ED.CurCreaturesList.Bestiary;
                        Update();
                    }
                }
            }
            // Update fills butList from GD.campaign.CreaturesLists in order with no skips, so slot
            // i is list i.
            for (int i = 0; i < 45; i++)
                if (input.mc1 && newOver == butList[i].ID)
                    {
                    ED.CurCreaturesList = GD.campaign.CreaturesLists[i];
                    inpListName.SetText(ED.CurCreaturesList.Name);
                    Update();
                }


            if (ED.CurCreaturesList != null)
            {
                // The input text is copied into Name on every call, but Update only runs when the
                // text differs from the old name.
                string oldlistname = ED.CurCreaturesList.Name;
                ED.CurCreaturesList.Name = inpListName.GetText();

                if (oldlistname != ED.CurCreaturesList.Name)
                    Update();
            }


        }



        public static void MakeList()
        {
            // MakeList rebuilds ListCreatures from all campaign creatures, keeping campaign order.
            // For example, with Uniques false and BodyType "X", a non-unique creature of
            // PartsModel "X" is kept, unless a current list exists and already holds its ID, while
            // a unique creature is always dropped.
            ListCreatures.Clear();
            foreach (Creature cr in GD.campaign.Creatures)
                if (Uniques == cr.Unique)
                    if (ED.CurCreaturesList != null)
                {
                        if (BodyType == null || BodyType == cr.PartsModel)
                            if (!ED.CurCreaturesList.CreaturesID.Contains(cr.ID))
                                ListCreatures.Add(cr);
                    }
                    else
                    if (BodyType == null || BodyType == cr.PartsModel)
                        ListCreatures.Add(cr);

        }

        public static void Update()
        {
            // MakeList must run first, because the creature buttons are filled from the rebuilt
            // ListCreatures.
            MakeList();
            int i = 0;
            foreach (Creature cr in ListCreatures)
            {
                if (i >= 200) break;
                butCreature[i].text = cr.Name;
                butCreature[i].ForceInvisible = false;
                i++;
            }
            for (int j = i; j < 200; j++)
                butCreature[j].ForceInvisible = true;
            i = 0;
            foreach (CreaturesList cl in GD.campaign.CreaturesLists)
            {
                if (i >= 45) break;
                butList[i].text = cl.Name;
                butList[i].ForceInvisible = false;
                i++;
            }
            for (int j = i; j < 45; j++)
                butList[j].ForceInvisible = true;

            if (ED.CurCreaturesList != null)
            {
                // Writing Name back into the input agrees with the input, because CheckMouseClick
                // copies the input into Name on each call.
                inpListName.SetText(ED.CurCreaturesList.Name);


                i = 0;
                foreach (string s in ED.CurCreaturesList.CreaturesID)
                {
                    // For example, IDs [a, null, b] fill slots 0 and 1 with a and b and hide slots
                    // 2 to 59.
                    if (s != null && GD.GetCreature(s) != null)
                    {
                        if (i >= 60) break;
                        butCurrentList[i].text = GD.GetCreatureName(s);
                        butCurrentList[i].ForceInvisible = false;
                        i++;
                    }                    
                }
                for (int j = i; j < 60; j++)
                    butCurrentList[j].ForceInvisible = true;
            }
            else
            {
                for (int j = 0; j < 60; j++)
                    butCurrentList[j].ForceInvisible = true;
            }


            chkUniques.CheckBox(Uniques);


            // With no current list, chkBestiary is left showing its last state.
            if (ED.CurCreaturesList != null)
                chkBestiary.CheckBox(ED.CurCreaturesList.Bestiary);
        }



        public static bool Visible()
		{
			return Win1.visible;
		}

		public static void MakeVisible(bool vis)
		{
			Win1.visible = vis;
            Win2.visible = vis;
		}
	}
}
