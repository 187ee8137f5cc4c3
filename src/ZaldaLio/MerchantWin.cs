/*
 * Runs the merchant's store window while GD.CurrentMerchant is set. It shows a grid of 90 item
 * slots mirroring the merchant's Equip array, plus three buttons that sell party items of one kind
 * up to a given level. init builds the widgets once. Update copies the merchant's stock into the
 * grid and relabels or hides the sell-all buttons. CheckMouseClick turns clicks into buy and sell
 * calls on the merchant and into help text. Grid index i is the same index i in Equip, so the two
 * stay aligned.
 */
using UnityEngine;

namespace ZaldaLio
{
    // shows the merchant's inventory
    public static class MerchantWin
    {
        public static GuiWindow Win;

        public static GuiButton butClose;
        public static GuiButton butSellAllWpn;
        public static GuiButton butSellAllArm;
        public static GuiButton butSellAllRings;

        public static GuiSprite[] EquipSlot = new GuiSprite[201];
        public static GuiSprite[] EquipIcon = new GuiSprite[201];
        public static GuiText[] EquipLevelTxt = new GuiText[101];

        /// <summary>
        /// Levels shown on the sell-all buttons. Update caches them so that a button click sells
        /// using the level its label showed.
        /// </summary>
        public static int wpnlvl = 0;
        public static int armlvl = 0;
        public static int ringlvl = 0;

        /// <summary>
        /// Number of slots in use; the sprite arrays have room for more, and every loop stops at
        /// size.
        /// </summary>
        public static int size = 90;

        public static void init()
        {
            Win = new GuiWindow("Window4", new Vector2(1030, 60), new Size(480, 685), false, false);
            new GuiText(Win, "Merchant's Inventory", new Vector3(18, 13, 10), col.red, 300, 23, 23);
            butClose = new GuiButton(Win, gui.CloseButton, new Vector3(445, 5, 25), "", true);

            // Icons and slots are laid out in two passes from the same start point, at depths 30
            // and 50, so icon i lands on slot i. The flag passed is true at i = 8, 17, 26 and so
            // on, once in every nine sprites.
            gui.SetCurrentPos(17, 47, 30);
            for (int i = 0; i < size; i++)
            {
                EquipIcon[i] = new GuiSprite(Win, "Empty", i % 9 == 8);
            }

            gui.SetCurrentPos(17, 47, 50);
            for (int i = 0; i < size; i++)
            {
                EquipSlot[i] = new GuiSprite(Win, "ButtonRectBack3", i % 9 == 8);
            }

            for (int i = 0; i < size; i++)
            {
                EquipLevelTxt[i] = new GuiText(Win, mt.rnd(0,20) + "", Vector3.zero, col.yellow, 30, 16, 16);
            }

            gui.SetCurrentPos(25, 560, 30);
            // The sell-all buttons start with no label; Update sets their text.
            butSellAllWpn = new GuiButton(Win, gui.LongButton, "", true, true);
            butSellAllArm = new GuiButton(Win, gui.LongButton, "", true, true);
            butSellAllRings = new GuiButton(Win, gui.LongButton, "", true, true);
        }

        /// <summary>
        /// Fills the grid only when a merchant is set and the window is shown. Each sell-all button
        /// is offered for the lowest level found in the party inventory for its item type (1
        /// weapons, 3 armor, 8 rings, as the labels say). A button is hidden when that level is
        /// negative. ItemsBarWin is refreshed in every case.
        /// </summary>
        public static void Update()
        {
            if (GD.CurrentMerchant != null && Visible())
            {
                for (int i = 0; i < size; i++)
                {
                    if (GD.CurrentMerchant.Equip[i] != null)
                    {
                        EquipIcon[i].ChangeSprite(GD.CurrentMerchant.Equip[i].model.GetIconName());
                        EquipIcon[i].Update();
                    }
                    else
                    {
                        EquipIcon[i].ChangeSprite("Empty");
                    }

                    EquipLevelTxt[i].IconText(EquipIcon[i], GD.CurrentMerchant.Equip[i]);
                }
                wpnlvl = party.GetInventoryLowestLevel(1);
                if (wpnlvl >= 0)
                {
                    butSellAllWpn.text = "Sell all weapons of level " + wpnlvl;
                    butSellAllWpn.ForceInvisible = false;
                }
                else
                    butSellAllWpn.ForceInvisible = true;
                armlvl = party.GetInventoryLowestLevel(3);
                if (armlvl >= 0)
                {
                    butSellAllArm.text = "Sell all armors of level " + armlvl;
                    butSellAllArm.ForceInvisible = false;
                }
                else
                    butSellAllArm.ForceInvisible = true;
                ringlvl = party.GetInventoryLowestLevel(8);
                if (ringlvl >= 0)
                {
                    butSellAllRings.text = "Sell all rings of level " + ringlvl;
                    butSellAllRings.ForceInvisible = false;
                }
                else
                    butSellAllRings.ForceInvisible = true;
            }
            ItemsBarWin.Update();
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
            if (GD.CurrentMerchant != null)
            {
                string SpriteOver = gui.SpriteOver;

                string WindowOver = gui.WindowOver;
                string ButtonOver = gui.ButtonOver;

                // A left click on a slot sells the held item into that slot. With nothing held, it
                // buys the slot's item onto the cursor.
                if (input.mc1 && WindowOver == Win.ID)
                {
                    if (party.dragequip != null)
                    {
                        for (int i = 0; i < size; i++)
                            if (SpriteOver == EquipSlot[i].ID)
                            {
                                GD.CurrentMerchant.SellDragEquip(i);
                            }
                    }
                    else
                    {
                        for (int i = 0; i < size; i++)
                            if (SpriteOver == EquipSlot[i].ID && GD.CurrentMerchant.Equip[i] != null)
                            {
                                GD.CurrentMerchant.BuyEquipToDrag(i);
                            }
                    }
                }

                // QUICK BUY - only while nothing is dragged
                if (input.mc2 && WindowOver == Win.ID && party.dragequip == null)
                {
                    // Right-click buys directly: items for which IsItem() is true go one unit at a
                    // time through BuySingleItem, and anything else goes whole through BuyEquip.
                    for (int i = 0; i < size; i++)
                        if (SpriteOver == EquipSlot[i].ID && GD.CurrentMerchant.Equip[i] != null)
                        {
                            if (GD.CurrentMerchant.Equip[i].IsItem())
                            {
                                GD.CurrentMerchant.BuySingleItem(i);
                            }
                            else
                                GD.CurrentMerchant.BuyEquip(i);
                        }
                }

                if (input.mc1 == false && SpriteOver != null)
                {
                    for (int i = 0; i < size; i++)
                        if (SpriteOver == EquipSlot[i].ID && GD.CurrentMerchant.Equip[i] != null)
                        {
                            gui.Help(GD.CurrentMerchant.Equip[i].EquipString());
                            HelpWin1.Display(GD.CurrentMerchant.Equip[i], EquipSlot[i].ID, 10);
                        }
                }

                // Clearing input.mc1 after closing keeps the sell-all checks below from reacting
                // to the same click.
                if (input.mc1 && ButtonOver == butClose.ID)
                {
                    GD.CurrentMerchant.CloseStore();
                    input.mc1 = false;
                    gui.CloseAllWindows();
                }

                // Space closes the store; the key flag is cleared so later readers in this frame
                // see it as released.
                if (input.SpaceKey)
                {
                    input.SpaceKey = false;
                    GD.CurrentMerchant.CloseStore();
                    gui.CloseAllWindows();
                }

                if (input.mc1 && ButtonOver == butSellAllWpn.ID)
                {
                    SellAll(1, wpnlvl);
                    Update();
                }

                if (input.mc1 && ButtonOver == butSellAllArm.ID)
                {
                    SellAll(3, armlvl);
                    Update();
                }

                if (input.mc1 && ButtonOver == butSellAllRings.ID)
                {
                    SellAll(8, ringlvl);
                    Update();
                }



            }
        }

        /// <summary>
        /// Sells, from the first 70 party inventory slots, every item of type typ whose TotalLevel
        /// is at most lvl, and empties each sold slot. It then refreshes the inventory window. With
        /// lvl 3, weapons of level 3 or lower are sold and a level 4 weapon stays.
        /// </summary>
        public static void SellAll(int typ, int lvl)
        {
            for (int i = 0; i < 70; i++)
            {
                if (party.inventory[i] != null && party.inventory[i].model.type == typ && party.inventory[i].TotalLevel <= lvl)
                {
                    GD.CurrentMerchant.SellEquip(party.inventory[i], -1);
                    party.inventory[i] = null;
                }

            }
            InventoryWin.Update();

        }

        public static void Help()
        {
            HelpWin.DisplayWin(false, "The window on the right is the merchant's inventory, and the window in the middle is the party's inventory. To buy something from the merchant, left-click on it (it will pay immediately) and send it into your inventory, or in a character's equipment directly.||Right click on a merchant equipment will buy it and automatically send it in your inventory.||Put something in the merchant's inventory or right-click on it in party's inventory to sell it for 1/4 the value.||Left-click to buy or sell a pack of an item (potions/life orbs) or right-click to buy/sell only one unit at a time. You can stack 20 of an item per pack.||Press Spacebar to close.");
        }
    }
}
