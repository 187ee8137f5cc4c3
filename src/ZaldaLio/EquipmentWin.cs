/*
 * Builds and drives the per-character equipment panels: one window per party member, each with a
 * portrait, a name, three weapon slots, one armor slot and two ring slots. init creates every
 * widget once for indices 1 to 5 and then hides the panels. Update copies each member's portrait,
 * name and gear into the widgets. CheckMouseClick turns left clicks into pick-up, drop and swap
 * moves between a slot and the item held in party.dragequip, and turns hovering into item help.
 * All arrays are indexed from 1, so element 0 stays empty, and every gear change is refused while
 * party.InCombat() is true.
 */
using UnityEngine;

namespace ZaldaLio
{
    public static class EquipmentWin
    {
        /// <summary>
        /// Indexed by party position, 1 to 5. Win[1] also serves as the visibility flag for the
        /// whole set; see Visible.
        /// </summary>
        public static GuiWindow[] Win = new GuiWindow[8];
        public static GuiText[] Name = new GuiText[8];
        public static GuiImage[] imgPortrait = new GuiImage[7];
        public static GuiSprite[] sprSelected = new GuiSprite[7];
        /// <summary>
        /// Indexed [character, slot], with slots 1 to 3. Each slot sprite shares its x and y with
        /// the icon sprite of the same indices but sits at a different depth (z 2 against 1).
        /// Clicks and hovers are matched against the slot's ID.
        /// </summary>
        public static GuiSprite[,] WeaponSlot = new GuiSprite[8, 5];
        public static GuiSprite[,] WeaponIcon = new GuiSprite[8, 5];
        public static GuiText[,] WeaponLevelTxt = new GuiText[8,5];

        /// <summary>
        /// Rings use slots 1 and 2 of the second dimension. They are laid out like the first two
        /// weapon slots, 60 pixels lower (y 92 against 32).
        /// </summary>
        public static GuiSprite[,] RingSlot = new GuiSprite[8, 3];
        public static GuiSprite[,] RingIcon = new GuiSprite[8, 3];
        public static GuiText[,] RingLevelTxt = new GuiText[8, 5];

        /// <summary>
        /// One armor slot per character; clicks are matched against ArmorSlot IDs.
        /// </summary>
        public static GuiSprite[] ArmorSlot = new GuiSprite[8];
        public static GuiSprite[] ArmorIcon = new GuiSprite[8];
        public static GuiText[] ArmorLevelTxt = new GuiText[8];

        public static void init()
        {
            // Panels are stacked 170 pixels apart and are 160 high each: panel j starts at y = 40
            // + 170 * (j - 1), so panel 1 is at 40 and panel 5 at 720.
            for (int j = 1; j <= 5; j++)
            {
                Win[j] = new GuiWindow("Window4", new Vector2(350, 40 + 170 * (j - 1)), new Size(270, 160), false, false);
                Name[j] = new GuiText(Win[j], "", new Vector3(110, 8),col.red,240,23,23);
                sprSelected[j] = new GuiSprite(Win[j], "ButtonRectBack2", new Vector3(8, 8, 20),84,84);
                imgPortrait[j] = new GuiImage(Win[j], new Vector3(14, 14, 40), new Size(72, 72));

                for (int i = 1; i <= 3; i++)
                {
                    // Weapon slot i sits at x = 95 + 50 * (i - 1), giving 95, 145 and 195 for the
                    // three 50-pixel slots. The level text starts at Vector3.zero and is only tied
                    // to a slot when Update calls IconText.
                    WeaponIcon[j, i] = new GuiSprite(Win[j], "Empty", new Vector3(95 + (50) * (i - 1), 32, 1), 50, 50);
                    WeaponSlot[j, i] = new GuiSprite(Win[j], "ButtonRectBack2", new Vector3(95 + (50) * (i - 1), 32, 2), 50, 50);
                    WeaponLevelTxt[j, i] = new GuiText(Win[j], "", Vector3.zero, col.yellow, 30, 16, 16);
                }
                // The armor slot sits at (25, 98), under the portrait, which spans y 14 to 86.
                ArmorIcon[j] = new GuiSprite(Win[j], "Empty",      new Vector3(25 , 98, 1), 50, 50);
                ArmorSlot[j] = new GuiSprite(Win[j], "ButtonRectBack2", new Vector3(25, 98, 2), 50, 50);
                ArmorLevelTxt[j] = new GuiText(Win[j], "", Vector3.zero, col.yellow, 30, 16, 16);

                for (int i = 1; i <= 2; i++)
                {
                    RingIcon[j, i] = new GuiSprite(Win[j], "Empty", new Vector3(95 + (50) * (i - 1), 92, 1), 50, 50);
                    RingSlot[j, i] = new GuiSprite(Win[j], "ButtonRectBack2", new Vector3(95 + (50) * (i - 1), 92, 2), 50, 50);
                    RingLevelTxt[j, i] = new GuiText(Win[j], "", Vector3.zero, col.yellow, 30, 16, 16);
                }
            }



            // Hiding goes through MakeVisible. It returns at once if Win[1] is already hidden;
            // otherwise it hides panels 1 to 5 and refreshes them.
            MakeVisible(false);
        }

        /// <summary>
        /// Refreshes panels for party members 1 to party.chars.Count only; panels past the party
        /// size keep whatever they last showed. Each slot shows its item's icon from
        /// model.GetIconName(), or a placeholder sprite when empty (WeaponIcon, RingSlotIcon or
        /// ArmorIcon). IconText links the level text to a sprite and the item, which may be null.
        /// Weapons are always read from column 1 of wpn. The method ends by refreshing the
        /// dragged-item icon through InventoryWin.
        /// </summary>
        public static void Update()
        {
            for (int i = 1; i <= party.chars.Count; i++)
            {
                Actor npc = party.GetActor(i);
                // The portrait texture is taken from the Portraits panel at the same index, so
                // Portraits.imgPortrait must hold an entry for every party member.
                imgPortrait[i].texture = Portraits.imgPortrait[i].texture;
                imgPortrait[i].Update();
                Name[i].text = npc.pc.Name;
                Name[i].Update();
                for (int j = 1; j <= 3; j++)
                {
                    WeaponLevelTxt[i, j].IconText(WeaponSlot[i, j], npc.wpn[j, 1]);
                    if (npc.wpn[j, 1] != null) WeaponIcon[i, j].ChangeSprite(npc.wpn[j, 1].model.GetIconName());
                    else WeaponIcon[i, j].ChangeSprite("WeaponIcon");
                }
                for (int j = 1; j <= 2; j++)
                {
                    RingLevelTxt[i, j].IconText(RingSlot[i, j], npc.ring[j]);
                    if (npc.ring[j] != null) RingIcon[i, j].ChangeSprite(npc.ring[j].model.GetIconName());
                    else RingIcon[i, j].ChangeSprite("RingSlotIcon");
                }
                // The armor level text is tied to the icon sprite rather than the slot; the two
                // share the same position.
                ArmorLevelTxt[i].IconText(ArmorIcon[i], npc.EquipedArmor);
                if (npc.EquipedArmor != null) ArmorIcon[i].ChangeSprite(npc.EquipedArmor.model.GetIconName());
                else ArmorIcon[i].ChangeSprite("ArmorIcon");

            }
            InventoryWin.DragEquipIconUpdate();
        }

        /// <summary>
        /// MakeVisible sets Win[1] on every call that gets past its early return. It sets it to vis
        /// when the party has a member and to false when the party is empty, so this one flag
        /// stands for the whole set.
        /// </summary>
        public static bool Visible()
        {
            return Win[1].visible;
        }

        public static void MakeVisible(bool vis)
        {
            // Only Win[1] is compared, so calling with the current state does nothing, including
            // no refresh of the panels.
            if (Visible() == vis) return;
            for (int i = 1; i <= party.chars.Count; i++)
                Win[i].visible = vis;
            // Panels above the party size are hidden even when vis is true; with three members,
            // panels 4 and 5 stay hidden.
            for (int i = party.chars.Count + 1; i <= 5; i++)
                Win[i].visible = false;


            Update();
        }


        /// <summary>
        /// Handles one frame of mouse input for every party panel. A left click over panel i
        /// depends on whether an item is being dragged. With one held, it can be dropped into a
        /// matching empty slot or swapped with the slot's item. With none held, clicking a filled
        /// slot picks its item up into party.dragequip. Each successful move refreshes the panels
        /// and returns at once, so one click makes at most one move. Without a left click, hovering
        /// a filled slot shows its item help.
        /// </summary>
        public static void CheckMouseClick()
        {
            if (Visible() == false) return;
            Actor a = null;
            string WindowOver = gui.WindowOver;
            string ButtonOver = gui.ButtonOver;
            string SpriteOver = gui.SpriteOver;
            for (int i = 1; i <= party.Number; i++)
            {
                a = party.GetActor(i);
                // Checking the window ID first keeps a slot match tied to this character's panel.
                if (Win[i].visible && input.mc1 && WindowOver == Win[i].ID)
                {
                    if (party.dragequip != null)
                    {
                        // model.type picks the slot kind: type 1 goes to weapon slots, 3 to the
                        // armor slot and 8 to ring slots. A held item of any other type, or a
                        // click outside a matching slot, changes nothing.
                        if (party.dragequip.model.type == 1)
                        {
                            for (int j = 1; j <= 3; j++)
                            {
                                if (SpriteOver == WeaponSlot[i, j].ID && a.wpn[j, 1] == null)
                                {
                                    // The combat check runs only once a target slot is found and
                                    // before any state changes. A refused move therefore leaves
                                    // both the slot and the held item as they were.
                                    if (party.InCombat())
                                    {
                                        gui.Help("CANNOT change in combat", col.orange, 20);
                                        return;
                                    }
                                    // If the empty slot is the active weapon slot, it is
                                    // unequipped before the new weapon goes in.
                                    if (a.UsedWeapon == j)
                                    {
                                        a.UnequipWeapon();
                                    }
                                    a.wpn[j, 1] = party.dragequip;
                                    party.dragequip = null;


                                    // UsedWeapon 0 means no active weapon, as after the active one
                                    // is picked up (see the pick-up branch); the dropped weapon
                                    // then becomes active. For example, dropping a weapon into
                                    // slot 2 of a character with UsedWeapon 0 sets UsedWeapon to 2
                                    // and equips slot 2.
                                    if (a.UsedWeapon == 0)
                                    {
                                        a.UsedWeapon = j; // allow chars that lost their weapon to have one back.
                                        a.EquipWeapon(j);
                                    }
                                    Update();
                                    Portraits.Update();
                                    return;
                                }
                                if (SpriteOver == WeaponSlot[i, j].ID && a.wpn[j, 1] != null)
                                {
                                    if (party.InCombat())
                                    {
                                        gui.Help("CANNOT change in combat", col.orange, 20);
                                        return;
                                    }
                                    // Swap order: unequip the active weapon, put the held weapon
                                    // in its slot, re-equip if the slot is still the active one,
                                    // then hand the old weapon to the cursor. With an axe in
                                    // active slot 1 and a sword held, the sword ends up equipped
                                    // in slot 1 and the axe is held.
                                    if (a.UsedWeapon == j)
                                    {
                                        a.UnequipWeapon();
                                    }
                                    equip tmp = a.wpn[j, 1];
                                    a.wpn[j, 1] = party.dragequip;
                                    if (a.UsedWeapon == j)
                                        a.EquipWeapon(j);
                                    party.dragequip = tmp;
                                    Update();
                                    Portraits.Update();
                                    return;
                                }
                            }
                        }
                        if (party.dragequip.model.type == 3)
                        {
                            if (a.EquipedArmor == null && SpriteOver == ArmorSlot[i].ID)
                            {
                                if (party.InCombat())
                                {
                                    gui.Help("CANNOT change in combat", col.orange, 20);
                                    return;
                                }
                                a.EquipedArmor = party.dragequip;
                                party.dragequip = null;
                                // Armor changes call a.MakeCharacterAndPortrait, which weapon and
                                // ring changes do not call.
                                a.MakeCharacterAndPortrait();
                                Update();
                                return;
                            }
                            if (a.EquipedArmor != null && SpriteOver == ArmorSlot[i].ID)
                            {
                                if (party.InCombat())
                                {
                                    gui.Help("CANNOT change in combat", col.orange, 20);
                                    return;
                                }
                                equip tmp = a.EquipedArmor;
                                a.EquipedArmor = party.dragequip;
                                party.dragequip = tmp;
                                a.MakeCharacterAndPortrait();
                                Update();
                                return;
                            }
                        }
                        if (party.dragequip.model.type == 8)
                        {
                            for (int j = 1; j <= 2; j++)
                            {
                                if (SpriteOver == RingSlot[i, j].ID && a.ring[j] == null)
                                {
                                    if (party.InCombat())
                                    {
                                        gui.Help("CANNOT change in combat", col.orange, 20);
                                        return;
                                    }
                                    // Rings take no equip or unequip call; filling the ring array
                                    // is the whole change.
                                    a.ring[j] = party.dragequip;
                                    party.dragequip = null;
                                    Update();
                                    return;
                                }
                                if (SpriteOver == RingSlot[i, j].ID && a.ring[j] != null)
                                {
                                    if (party.InCombat())
                                    {
                                        gui.Help("CANNOT change in combat", col.orange, 20);
                                        return;
                                    }
                                    equip tmp = a.ring[j];
                                    a.ring[j] = party.dragequip;
                                    party.dragequip = tmp;
                                    Update();
                                    return;
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int j = 1; j <= 3; j++)
                        {
                            if (SpriteOver == WeaponSlot[i, j].ID && a.wpn[j, 1] != null)
                            {
                                if (party.InCombat())
                                {
                                    gui.Help("CANNOT change in combat", col.orange, 20);
                                    return;
                                }

                                // Picking up the active weapon unequips it and resets UsedWeapon
                                // to 0. The next weapon dropped on this character then becomes
                                // active at once.
                                if (a.UsedWeapon == j)
                                {
                                    a.UnequipWeapon();
                                    a.UsedWeapon = 0;
                                }
                                party.dragequip = a.wpn[j, 1];
                                a.wpn[j, 1] = null;
                                Update();
                                Portraits.Update();
                                return;
                            }
                        }
                        // Armor is checked only if no weapon slot matched, and rings only after
                        // that; a match in any of them returns.
                        if (SpriteOver == ArmorSlot[i].ID && a.EquipedArmor != null)
                        {
                            if (party.InCombat())
                            {
                                gui.Help("CANNOT change in combat", col.orange, 20);
                                return;
                            }
                            party.dragequip = a.EquipedArmor;
                            a.EquipedArmor = null;
                            a.MakeCharacterAndPortrait();
                            Portraits.Update();
                            Update();
                            return;
                        }
                        for (int j = 1; j <= 2; j++)
                        {
                            if (SpriteOver == RingSlot[i, j].ID && a.ring[j] != null)
                            {
                                if (party.InCombat())
                                {
                                    gui.Help("CANNOT change in combat", col.orange, 20);
                                    return;
                                }
                                party.dragequip = a.ring[j];
                                a.ring[j] = null;
                                Update();
                                Portraits.Update();
                                return;
                            }
                        }
                    }
                }

                // Hover help: each filled slot under the cursor opens HelpWin1 for its item and
                // writes its EquipString to the help line. In combat, the help line shows the
                // combat notice instead and the method returns.
                if (Win[i].visible && input.mc1 == false && WindowOver == Win[i].ID)
                {
                    for (int j = 1; j <= 3; j++)
                        if (SpriteOver == WeaponSlot[i, j].ID && a.wpn[j, 1] != null)
                        {
                            HelpWin1.Display(a.wpn[j, 1], WeaponSlot[i, j].ID, 15);
                            if (party.InCombat())
                            {
                                gui.Help("CANNOT change in combat", col.orange, 20);
                                return;
                            }
                            gui.Help(a.wpn[j, 1].EquipString());
                        }
                    for (int j = 1; j <= 2; j++)
                        if (SpriteOver == RingSlot[i, j].ID && a.ring[j] != null)
                        {
                            HelpWin1.Display(a.ring[j], RingSlot[i, j].ID, 15);
                            if (party.InCombat())
                            {
                                gui.Help("CANNOT change in combat", col.orange, 20);
                                return;
                            }
                            gui.Help(a.ring[j].EquipString());
                        }
                    if (SpriteOver == ArmorSlot[i].ID && a.EquipedArmor != null)
                    {
                        HelpWin1.Display(a.EquipedArmor, ArmorSlot[i].ID, 15);
                        if (party.InCombat())
                        {
                            gui.Help("CANNOT change in combat", col.orange, 20);
                            return;
                        }
                        gui.Help(a.EquipedArmor.EquipString());

                    }

                }
            }
        }

    }
}
