/*
 * Shows the loot in GD.CurrentReward: its silver and up to 28 items in a grid that mirrors the
 * reward's Equip array by index. Clicks move items between the grid, the party inventory and the
 * item held in party.dragequip. Space or the Take All button moves everything into the party and
 * closes the reward. init builds the widgets and hides the window, Update copies the reward into
 * them, and CheckMouseClick does nothing unless the window is shown and a reward is set.
 */
using UnityEngine;

namespace ZaldaLio
{
    // Chest window
    public static class TreasureWin
    {
        public static GuiWindow Win;
        public static GuiText Silver;
        public static GuiButton butClose;
        public static GuiButton butTakeAll;
        public static GuiSprite[] EquipSlot = new GuiSprite[101];
        public static GuiText[] EquipLevelTxt = new GuiText[101];
        public static GuiSprite[] EquipIcon = new GuiSprite[101];
        /// <summary>
        /// Slots in use out of the 101 each array can hold; every loop stops here.
        /// </summary>
        public static int size = 28;

        public static void init()
        {
            Win = new GuiWindow("Window4", new Vector2(1060, 200), new Size(385, 305), false, false);
            new GuiText(Win, "Treasure", new Vector3(18, 13, 10), col.red, 300, 23, 23);
            Silver = new GuiText(Win, "", new Vector3(190, 13, 10), col.lightgrey, 300, 23, 23);
            butTakeAll = new GuiButton(Win, gui.LongButton, new Vector2(75, 255), "Take All (Spacebar)", true);
            butClose = new GuiButton(Win, gui.CloseButton, new Vector2(350, 5), "", true);

            // As in the store grid, icons and slots are placed in two passes at depths 30 and 50.
            // Here the flag is true every seventh sprite (i = 6, 13, 20, 27).
            gui.SetCurrentPos(17, 47, 30);
            for (int i = 0; i < size; i++)
            {
                EquipIcon[i] = new GuiSprite(Win, "Empty", i % 7 == 6);
            }

            gui.SetCurrentPos(17, 47, 50);
            for (int i = 0; i < size; i++)
            {
                EquipSlot[i] = new GuiSprite(Win, "ButtonRectBack3", i % 7 == 6);
            }

            for (int i = 0; i < size; i++)
            {
                EquipLevelTxt[i] = new GuiText(Win, mt.rnd(0, 20) + "", Vector3.zero, col.yellow, 30, 16, 16);
            }
            MakeVisible(false);
        }

        /// <summary>
        /// Does nothing when no reward is set, leaving the last shown contents in place.
        /// </summary>
        public static void Update()
        {
            if (GD.CurrentReward != null)
            {
                Silver.text = "Silver : " + GD.CurrentReward.Silver;
                for (int i = 0; i < size; i++)
                {
                    if (GD.CurrentReward.Equip[i] != null)
                    {
                        EquipIcon[i].ChangeSprite(GD.CurrentReward.Equip[i].model.GetIconName());
                        EquipIcon[i].Update();
                    }
                    else
                    {
                        EquipIcon[i].ChangeSprite("Empty");
                    }
                    
                    EquipLevelTxt[i].IconText(EquipIcon[i], GD.CurrentReward.Equip[i]);
                }
            }
        }

        public static bool Visible()
        {
            return Win.visible;
        }

        public static void MakeVisible(bool vis)
        {
            if (Visible() == vis) return;
            if (vis)
            {
                Help();
            }

            Win.visible = vis;
            Update();
        }

        public static void CheckMouseClick()
        {
            if (Visible() == false) return;
            if (GD.CurrentReward != null)
            {
                Reward R = GD.CurrentReward;
                string ButtonOver = gui.ButtonOver;
                string SpriteOver = gui.SpriteOver;

                if (input.mc1 && gui.WindowOver == Win.ID)
                {
                    if (party.dragequip != null)
                    {
                        for (int i = 0; i < size; i++)
                            if (SpriteOver == EquipSlot[i].ID)
                            {
                                // A held item with a positive GetValue is dropped into the loot at
                                // slot i. A held item without value instead goes to the party
                                // inventory, and the slot's item is picked up in its place. If
                                // that slot is also empty, nothing happens.
                                if (party.dragequip != null && party.dragequip.GetValue() > 0)
                                {
                                    R.AddEquipment(party.dragequip, i);
                                    party.dragequip = null;
                                }
                                else if (R.Equip[i] != null)
                                {
                                    party.AddToInventory(party.dragequip, -1);
                                    party.dragequip = R.Equip[i];
                                    R.Equip[i] = null;
                                }
                            }
                    }
                    else
                    {
                        for (int i = 0; i < size; i++)
                            if (SpriteOver == EquipSlot[i].ID && R.Equip[i] != null)
                            {
                                party.dragequip = R.Equip[i];
                                R.Equip[i] = null;
                            }
                    }
                    // The grid and the party inventory are both refreshed after any left click in
                    // the window, even one that moved nothing.
                    Update();
                    InventoryWin.Update();
                    Update();
                }

                if (input.mc2 && (gui.WindowOver == Win.ID))
                {
                    for (int i = 0; i < size; i++)
                        if (SpriteOver == EquipSlot[i].ID)
                        {
                            // Right-click hands slot i to R.TakeEquip whether or not the slot
                            // holds an item.
                            R.TakeEquip(i);
                            Update();
                        }
                }

                // Take All clears both inputs so no later check sees them, and moves the held item
                // to the inventory first. It then takes the loot and closes both the reward and
                // all windows.
                if (input.SpaceKey || (input.mc1 && ButtonOver == butTakeAll.ID))
                {
                    input.SpaceKey = false;
                    input.mc1 = false;
                    party.AddToInventory(party.dragequip, -1);
                    party.dragequip = null;
                    GD.CurrentReward.TakeAll();
                    R.CloseReward();
                    gui.CloseAllWindows();
                }

                if (input.mc1 == false && (SpriteOver != null))
                {
                    for (int i = 0; i < size; i++)
                        if (SpriteOver == EquipSlot[i].ID && R.Equip[i] != null)
                        {
                            gui.Help(R.Equip[i].EquipString());
                            HelpWin1.Display(R.Equip[i], EquipSlot[i].ID, 15);
                        }
                }

                if (input.mc1 && ButtonOver == butClose.ID)
                {
                    // The close button only ends the reward; unlike Take All, it does not call
                    // gui.CloseAllWindows or touch the held item.
                    R.CloseReward();
                    input.mc1 = false;
                }
            }
        }

        public static void Help()
        {
            HelpWin.DisplayWin(false, "The window on the right is the Loot you just found, and the window in the middle is the party's inventory.||To take everything, simply press Spacebar or the Take All button.|| To take something, left-click on it and send it into your inventory, or in a character's equipment directly.||You can put something in the Loot inventory to drop it if you need inventory space.");
        }
    }
}
