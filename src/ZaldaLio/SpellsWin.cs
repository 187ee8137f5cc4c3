/*
 * Builds and runs the party's spell screens: one ability window per character, a spell-teacher
 * shop, a spell chooser used during character creation, a short orders log and a panel that lists
 * a character's active effects. Each static class builds its widgets once in init, copies game
 * state into them in Update, and reads the hovered widget IDs and mouse flags in CheckMouseClick.
 * State shared between screens lives on party. dragspell and dragspellchar carry a learned spell
 * from an ability window to a memorized slot. dragbuyspell carries a shop spell into SpellsWin,
 * where the silver is paid and the spell is learned. init must run before any other member,
 * because every widget field stays null until then.
 */
using System.Collections.Generic;
using UnityEngine;


namespace ZaldaLio
{
    
    public static class SpellsWin
    {

        /// <summary>
        /// Floating icon that follows the cursor while party.dragspell is set. Whenever no drag is
        /// in progress it is parked far off screen at -1000, -1000.
        /// </summary>
        public static GuiButton dragspellicon;

     // COMPONENTS
        public static GuiButton butClose;
        /// <summary>
        /// Eight entries are allocated, but init only creates windows 0 to 4, one for each party
        /// member in party order.
        /// </summary>
        public static GuiWindow[] Win = new GuiWindow[8]; // number of windows created
        /// <summary>
        /// Seven entries are allocated, but init only fills indices 0 to 4, matching the windows.
        /// </summary>
        public static GuiImage[] imgPortrait = new GuiImage[7]; // max spells slots
        public static GuiSprite[] sprSelected = new GuiSprite[7]; // max spells slots
        public static GuiText[] Name = new GuiText[8]; // number of windows created
        public static GuiText[] XPNext = new GuiText[8]; // number of windows created
        public static GuiText[] SilverCost = new GuiText[8]; // number of windows created
        /// <summary>
        /// Each window's first 12 columns hold memorized-slot frames, and Update and
        /// CheckMouseClick index these as slot i, which maps to SlotSpell[i + 1].
        /// </summary>
        public static GuiSprite[,] SpellSlot = new GuiSprite[8, 20]; // number of windows created
        public static GuiButton[,] SpellButton = new GuiButton[8, 20]; // number of windows created
        /// <summary>
        /// Each window's first 24 columns hold the learned-spell grid, and column i shows
        /// pc.Spells[i].
        /// </summary>
        public static GuiSprite[,] SpellLearnedSlot = new GuiSprite[8, 32]; // number of windows created
        public static GuiButton[,] SpellLearnedButton = new GuiButton[8, 32]; // number of windows created


        /// <summary>
        /// Creates the five character windows with their slot and learned grids, then the shared
        /// close button. The windows start hidden.
        /// </summary>
        public static void init()
        {

            // Z is 460, which places the drag icon on its own layer and not inside any window.
            dragspellicon = new GuiButton(null, gui.SpellButtonSmall, new Vector3(-1000, -1000, 460), "casting", false); // to drag the spell icon

            for (int j = 0; j < 5; j++)
            {
                // The windows are stacked 200 px apart, so window 2 starts at y = 10 + 400 = 410.
                Win[j] = new GuiWindow("Window4", new Vector3(800, 10 + (j * 200), 250), new Size(705, 190), false, false);

                Name[j] = new GuiText(Win[j], "Name", new Vector3(20, 8, 5), col.red, 290, 23, 23);
                XPNext[j] = new GuiText(Win[j], "Xp Next Level", new Vector3(102, 152, 5), col.orange, 250, 21, 23);
                SilverCost[j] = new GuiText(Win[j], "Silver Cost", new Vector3(316, 8, 5), col.lightgrey, 330, 23, 23);

                sprSelected[j] = new GuiSprite(Win[j], "ButtonRectBack2", new Vector3(11, 34, 20), 84, 84, false, true);
                imgPortrait[j] = new GuiImage(Win[j], new Vector3(17, 40, 40), new Size(72, 72));
                // SLOTS
                gui.SetCurrentPos(100, 40, 50, 0, 0, true); // start coordinates + lignbreaker, first column is special (for arrow keys +4 spacing)
                // Twelve frames are created for the memorized slots. The per-element row flag is
                // false at i = 2, 5, 8 and 11, which gives a repeating group of three.
                for (int i = 0; i < 12; i++)
                {
                    SpellSlot[j, i] = new GuiSprite(Win[j], "ButtonRectBack3", i % 3 != 2, 65, 35, false, true);
                }
                // The cursor is reset to the same start, so each button lands exactly on the frame
                // created above with the same index. Without the reset the buttons would continue
                // after the frames.
                gui.SetCurrentPos(100, 40, 50, 0, 0, true);  // start coordinates + lignbreaker, first column is special (for arrow keys +4 spacing)
                for (int i = 0; i < 12; i++)
                {
                    SpellButton[j, i] = new GuiButton(Win[j], gui.SpellButton, string.Empty, (i % 3 != 2), true);
                }



                // LEARNED
                gui.SetCurrentPos(300, 40, 50, 0, 0, false); // start coordinates + lignbreaker, first column is special (for arrow keys +4 spacing)
                // The learned grid has 24 frames, and the row flag is true at every sixth element
                // (i = 5, 11, 17, 23).
                for (int i = 0; i < 24; i++)
                {
                    SpellLearnedSlot[j, i] = new GuiSprite(Win[j], "ButtonRectBack3", i % 6 == 5, 65, 35, false,true);
                }
                // The same reset as for the slots is done here, so that learned buttons overlay
                // learned frames one to one.
                gui.SetCurrentPos(300, 40, 50, 0, 0, false);  // start coordinates + lignbreaker, first column is special (for arrow keys +4 spacing)
                for (int i = 0; i < 24; i++)
                {
                    SpellLearnedButton[j, i] = new GuiButton(Win[j], gui.SpellButton, string.Empty, i % 6 == 5, true);
                }
            }
            // Only the first window gets a close button, and it closes everything.
            butClose = new GuiButton(Win[0], gui.CloseButton, new Vector2(673, 4), string.Empty, true);


            // DEACTIVATE
            MakeVisible(false);
        }


        /// <summary>
        /// Refreshes window j from party.chars[j] for each character, then hides the windows of
        /// unused seats and syncs the drag icon with party.dragspell.
        /// </summary>
        public static void Update()
        {
            for (int j = 0; j < party.chars.Count; j++)
            {
                
                Actor a = party.chars[j];
                pchar p = a.pc;

                // Portrait indices are offset by one, so character 0 uses
                // Portraits.imgPortrait[1].
                imgPortrait[j].texture = Portraits.imgPortrait[j + 1].texture;
                imgPortrait[j].Update();


                Name[j].text = party.chars[j].pc.Name + "'s Abilities Ready";
                XPNext[j].text = "Next Slot in " + p.GetNextSpellSlot() + " Levels";
                SilverCost[j].text = "Known Abilities - Learn new : " + p.NextSpellCost() + " Silver";

                for (int i = 0; i < 12; i++)
                {
                    // Slots at or beyond MaxSpellSlots get the "Empty" sprite. For example, with
                    // MaxSpellSlots = 4, slots 0 to 3 show the frame and slots 4 to 11 show
                    // "Empty". The button for each slot is still filled from SlotSpell below.
                    if (a.MaxSpellSlots < i + 1)
                    {
                        SpellSlot[j, i].ChangeSprite("Empty");
                    }
                    else
                    {
                        SpellSlot[j, i].ChangeSprite("ButtonRectBack3");
                    }

                    

                    // Slot indices are 1-based: window slot i maps to SlotSpell[i + 1] (and
                    // AutoSpell[i + 1]).
                    if (p.SlotSpell[i + 1] != null) // check if there is a spell or not
                    {
                        SpellButton[j, i].SpellButton(p.SlotSpell[i + 1],true);
                    }
                    else SpellButton[j, i].EmptySpell();
                }

                for (int i = 0; i < 24; i++)
                {
                    // A learned list shorter than 24 empties the remaining buttons. The continue
                    // keeps p.Spells[i] from being read past the end of the list.
                    if (p.Spells.Count <= i)
                    {
                        SpellLearnedButton[j, i].EmptySpell();
                        continue;
                    }

                    if (p.Spells[i] != null)
                    {
                        SpellLearnedButton[j, i].SpellButton(p.Spells[i], true);
                        // The shop is refreshed once for each non-null learned spell, so
                        // SpellTeacherWin must already have been initialized.
                        SpellTeacherWin.Update();
                    }

                    else SpellLearnedButton[j, i].EmptySpell();
                }
            }
            // Windows for seats with no character are forced hidden, even if they were open before
            // the party shrank.
            for (int j = 0; j < 5; j++)
                if (j >= party.chars.Count) Win[j].visible = false;


            // The drag icon shows the dragged spell, or is emptied when nothing is carried.
            if (party.dragspell != null) dragspellicon.SpellButton(party.dragspell,false);
            else dragspellicon.EmptySpell();
        }



        // WINDOW FUNCTIONS

        public static bool Visible()
        {
            // Visibility is read from the first window only. The shown code gives every open
            // window the same flag, and Win[0] is open whenever the party has a character.
            return Win[0].visible;
        }
        /// <summary>
        /// Shows or hides the windows of existing characters as a group. The early return means
        /// repeated calls neither redisplay help nor clear a drag a second time.
        /// </summary>
        public static void MakeVisible(bool vis)
        {
            if (Visible() == vis) return;
            if (vis == true) Help();

            // ForceInvisible keeps the drag icon hidden while the ability windows are closed.
            dragspellicon.ForceInvisible = !vis;


            // Closing drops any learned-spell drag in progress and moves the icon back off screen,
            // so a reopened window starts with nothing carried.
            if (vis == false)
            {
                party.dragspell = null;
                dragspellicon.pos = new Vector3(-1000, -1000, 660);
            }

            // Only windows for seats that hold a character follow vis. For example, with 3
            // characters, windows 3 and 4 stay hidden even when vis is true.
            for (int i = 0; i < 5; i++)
            {
                if (party.chars.Count >= i + 1) Win[i].visible = vis;
                else Win[i].visible = false;
            }
            Update();
        }



        // CHECKS

        public static void CheckMouseClick()
        {
            if (Visible() == false) return; // do not check when the window is not visible
            
            Actor a = null;

            string win = gui.WindowOver;
            string but = gui.ButtonOver;
            string sprite = gui.SpriteOver;

            // a is reassigned per window, so every branch below acts on the character that owns
            // window j.
            for (int j=0;j<party.chars.Count;j++)
            {
                a = party.chars[j];

                // Left click inside window j. The loop stops at MaxSpellSlots, so drops on locked
                // slots are ignored.
                if (Win[j].visible && input.mc1 && win == Win[j].ID)
                {

                    for (int i = 0; i < a.MaxSpellSlots; i++)
                    {
                        if (sprite == SpellSlot[j, i].ID)
                        {
                            // A learned spell is only placed if it was picked up from this same
                            // character's list. dragspellchar records the source window.
                            if (party.dragspell != null && party.dragspellchar == j)
                            {

                                // For one specific Powerplayer value, a shift-click places the
                                // spell without the combat check that follows.
                                if (GD.user.Powerplayer == "Welvavel" && input.shift)
                                {
                                    a.pc.SlotSpell[i + 1] = party.dragspell;
                                    // Replacing a slot's spell also resets its AutoSpell entry to
                                    // 0.
                                    a.pc.AutoSpell[i + 1] = 0;

                                    // Auto-spells are rebuilt first, then the drag is cleared, and
                                    // then every dependent window is redrawn from the new slot
                                    // contents.
                                    Portraits.UpdateAutoSpells();
                                    party.dragspell = null;
                                    party.dragspellchar = 0;
                                    SpellsWin.Update();
                                    Portraits.Update();
                                    SpellTeacherWin.Update();
                                    ItemsBarWin.Update();
                                    return;
                                }

                                // Outside that shift path, slot changes are refused during combat,
                                // and the drag is kept.
                                if (party.InCombat()) { gui.Help("CANNOT change in combat", col.orange, 20, false); return; }

                                a.pc.SlotSpell[i + 1] = party.dragspell;
                                a.pc.AutoSpell[i + 1] = 0;

                                Portraits.UpdateAutoSpells();
                                party.dragspell = null;
                                party.dragspellchar = 0;
                                SpellsWin.Update();
                                Portraits.Update();
                                SpellTeacherWin.Update();
                                ItemsBarWin.Update();
                            }

                            if (GD.user.Powerplayer == "Welvavel" && input.shift && sprite == SpellLearnedSlot[j, i].ID)
                            {
                                a.pc.Spells.Add(party.dragbuyspell);
                                party.dragbuyspell = null;
                                
                                a.pc.SlotSpell[i+1] = party.dragbuyspell;
                                a.pc.AutoSpell[i + 1] = 0;

                                SpellTeacherWin.Update();
                                ItemsBarWin.Update();
                                Update();
                                return; // return from that shit else you miss click next item in bag
                            }

                            // Dropping a shop spell straight onto a memorized slot buys it, learns
                            // it and slots it in one step. This needs the spell to be unknown,
                            // enough silver and EPMax of at least the spell's EPcost. The cost is
                            // charged before Spells.Add. For example, with a cost of 300 and 500
                            // silver, the party keeps 200, and the new count only affects the next
                            // price.
                            if (party.dragbuyspell != null && a.pc.Spells.Contains(party.dragbuyspell) == false && party.Silver >= a.pc.NextSpellCost() && a.EPMax>= party.dragbuyspell.EPcost)
                            {
                                party.Silver -= a.pc.NextSpellCost();
                                a.pc.Spells.Add(party.dragbuyspell);
                                ItemsBarWin.Update();
                                a.pc.SlotSpell[i+1] = party.dragbuyspell;
                                a.pc.AutoSpell[i + 1] = 0;
                                
                                Portraits.UpdateAutoSpells();
                                party.dragbuyspell = null;
                                party.dragspellchar = 0;
                                ItemsBarWin.Update();
                                SpellsWin.Update();
                                Portraits.Update();
                            }

                        }
                    }
                }

                // Right-clicking an unlocked memorized slot clears it. AutoSpell is left unchanged
                // here.
                if (Win[j].visible && input.mc2 && win == Win[j].ID)
                {
                    for (int i = 0; i < a.MaxSpellSlots; i++)
                    {
                        if (sprite == SpellSlot[j,i].ID)
                        {
                            a.pc.SlotSpell[i + 1] = null;
                            SpellsWin.Update();
                            Portraits.Update();
                            SpellTeacherWin.Update();
                            ItemsBarWin.Update();
                        }
                    }
                }

                
                // Picking up a learned spell only happens while no shop spell is carried, so one
                // left click cannot both start and end a drag.
                if (Win[j].visible && input.mc1 && win == Win[j].ID && party.dragbuyspell==null)
                {
                    for (int i = 0; i < a.pc.Spells.Count; i++)
                    {
                        // The list can hold more than 24 spells, but only the first 24 have
                        // buttons, so later entries cannot be picked.
                        if (i >= 24) continue;
                        if (sprite == SpellLearnedSlot[j,i].ID)
                        {
                            party.dragspell = a.pc.Spells[i];
                            party.dragspellchar = j;
                            SpellsWin.Update();
                            SpellTeacherWin.Update();
                            ItemsBarWin.Update();
                        }

                    }
                }

                // A shop spell dropped on the learned grid is learned without being slotted. It
                // uses the same price and EP checks as the slot drop.
                if (Win[j].visible && input.mc1 && win == Win[j].ID && party.dragbuyspell != null)
                {
                    for (int i = 0; i < 24; i++)
                    {
                        // The same Powerplayer shift path adds the spell with no silver charged,
                        // and returns at once so that no other click handler sees this click.
                        if (GD.user.Powerplayer == "Welvavel" && input.shift && sprite == SpellLearnedSlot[j, i].ID)
                        {
                            a.pc.Spells.Add(party.dragbuyspell);
                            party.dragbuyspell = null;
                            SpellTeacherWin.Update();
                            ItemsBarWin.Update();
                            Update();
                            return; // return from that shit else you miss click next item in bag
                        }

                        if (sprite == SpellLearnedSlot[j, i].ID && a.pc.Spells.Contains(party.dragbuyspell) == false && party.Silver >= a.pc.NextSpellCost() && a.EPMax >= party.dragbuyspell.EPcost)
                        {
                            party.Silver -= a.pc.NextSpellCost();
                            a.pc.Spells.Add(party.dragbuyspell);
                            
                            party.dragbuyspell = null;
                            SpellTeacherWin.Update();
                            ItemsBarWin.Update();
                            Update();
                        }
                    }
                }


                // Tooltips are shown only while the left button is not held. The inner loop checks
                // every character's window against the hovered sprite.
                if (input.mc1 == false)
                {

                    for (int k = 0; k < party.chars.Count; k++)
                    {
                        a = party.chars[k];

                        for (int i = 0; i < a.MaxSpellSlots; i++)
                        {
                            // A hovered memorized slot shows a tooltip only when it holds a spell.
                            if (sprite == SpellSlot[k,i].ID && a.pc.SlotSpell[i + 1] != null)
                            {
                                Spell s = a.pc.SlotSpell[i + 1];
                                HelpWin1.Display(s.GetDescription(false), 1, SpellSlot[k, i].ID, 15);
                            }
                        }
                        for (int i = 0; i < a.pc.Spells.Count; i++)
                        {
                            if (i>= 24) continue;
                            if (sprite == SpellLearnedSlot[k,i].ID)
                            {
                                Spell s = a.pc.Spells[i];
                                HelpWin1.Display(s.GetDescription(false), 1, SpellLearnedSlot[k,i].ID, 15);
                            }

                        }
                    }
              }
            }

            // The close button closes every window. mc1 is then cleared so that later checks in
            // the same frame do not treat the click as a click on something else.
            if (input.mc1 && but == butClose.ID)
            {
                    if (SpellTeacherWin.Visible()) gui.CloseAllWindows();
                    else gui.CloseAllWindows();
                

                input.mc1 = false;
            }

            // A right click anywhere cancels a learned-spell drag.
            if (input.mc2)
            {
                party.dragspell = null;
                SpellsWin.Update();
            }




            // While dragging, the icon is drawn 34 px left of and 24 px above the cursor on screen
            // layer 420.
            if (party.dragspell != null)
            {
                dragspellicon.pos = gui.ToScreenPos(input.mx - 34, input.my - 24, 420);
                dragspellicon.Update();
            }




        }



        /// <summary>
        /// Help text for the ability windows, shown when they are opened.
        /// </summary>
        public static void Help()
        {

            HelpWin.DisplayWin(false, "These windows show the character's magical abilities." +
                                      "||The left part of the 5 windows are the currently memorised abilities. Each character has a maximum number of memorized abilities that is determined by his level."+
                                      " The number of levels that is needed to gain one more slot is indicated on the bottom of each window." +
                                      "||The right side of the windows are the learned abilities." +
                                      " Each character can learn as many abilities as he wishes, but obviously he must pay to learn them."+
                                      " The more abilities he has, the more expensive it becomes to learn other ones (price is indicated on the top of the window)." +
                                       "||Click on a Learned abilities then click on a memorized slot to ready it for combat." +
                                      "||Press S or Spacebar to close.");
        }




    }










// SPELL TEACHER WINDOW *******************************************

    public static class SpellTeacherWin   // THE SHOP WINDOW
    {
        /// <summary>
        /// The shop window, which lists each class's spells up to the current Tier. Left-clicking
        /// one puts it in party.dragbuyspell for SpellsWin to place.
        /// </summary>
        public static GuiWindow Win;
        public static GuiButton butClose;

        /// <summary>
        /// Cursor icon for the shop spell being carried, parked off screen when idle.
        /// </summary>
        public static GuiButton dragbuyspellicon;


        public static GuiText txtSilver;

        /// <summary>
        /// Highest spell tier the shop offers. It is set by Open before the first Update.
        /// </summary>
        public static int Tier;

        /// <summary>
        /// Ten class rows are allocated, but init, Update and CheckMouseClick use only classes 0 to
        /// 5.
        /// </summary>
        public static GuiText[] ClassName = new GuiText[10];
        public static GuiButton[,] butSpell = new GuiButton[10,30];
        /// <summary>
        /// Maps each shop button back to its spell, because buttons are packed with no gaps while
        /// the class lists can contain nulls.
        /// </summary>
        public static Spell[,] SpellForBut = new Spell[10,30];


        /// <summary>
        /// Creates one header and one button per non-null spell for each of the first six classes,
        /// whatever their tier. Update later empties buttons for spells above Tier.
        /// </summary>
        public static void init()
        {
            dragbuyspellicon = new GuiButton(null, gui.SpellButtonSmall, new Vector3(-1000, -1000, 460), "casting", false); // to drag the spell icon

            Win = new GuiWindow("Window4", new Vector3(270, 10, 250), new Size(530, 1080), false, false);
            butClose = new GuiButton(Win, gui.CloseButton, new Vector2(495, 5), string.Empty, true);

            gui.SetCurrentPos(20, 20, 30, 3, 2, false);

            // TITLES
            new GuiText(Win, "Magic Teacher", col.orange, true, 250, 30, 30);
            gui.Space(10);
            txtSilver = new GuiText(Win, "Silver : ", col.lightgrey, true, 250, 30, 30);
            gui.Space(20);

            // BUYING INTERFACE
            for (int i=0;i<6;i++)
            {
                // currentSpell only counts non-null spells. For example, spells [A, null, B]
                // produce buttons 0 and 1.
                int currentSpell = 0;
                gui.SpaceX(15);
                ClassName[i] = new GuiText(Win, "Class", col.red, true, 350, 23, 23);

                gui.Space(10);

                foreach (var spell in GD.charclass[i].spells)
                {
                    if (spell != null)  
                    {
                        // The row flag is true at every seventh button (index 6, 13, ...).
                        butSpell[i,currentSpell] = new GuiButton(Win, gui.SpellButton, "", currentSpell % 7 == 6, true);
                        currentSpell++;
                    }
                }

                gui.ToStart();
                gui.Space(50);
            }
        }

        


        /// <summary>
        /// Refreshes the silver display and fills each class's buttons with spells whose tier is at
        /// most Tier, packed from index 0.
        /// </summary>
        public static void Update()
        {
            txtSilver.text = "Silver : " + party.Silver;

            for (int i = 0; i < 6; i++)
            {
                int currentSpell = 0;
                ClassName[i].text = GD.charclass[i].Name + " Abilities";

                foreach (var spell in GD.charclass[i].spells)
                {
                    if(spell != null)
                        if (spell.Tier<=Tier)
                        {
                            butSpell[i, currentSpell].SpellButton(spell, true);
                            // SpellForBut is filled in the same packed order, so CheckMouseClick
                            // can find the spell from the button index.
                            SpellForBut[i, currentSpell] = spell;
                            currentSpell++;
                        }
                }

                // Buttons past the last shown spell are emptied, up to spells.size.
                for (int j=currentSpell;j<GD.charclass[i].spells.size;j++) butSpell[i, j].EmptySpell();
            }

            if (party.dragbuyspell != null) dragbuyspellicon.SpellButton(party.dragbuyspell, false);
            else dragbuyspellicon.EmptySpell();
        }
     

        public static void CheckMouseClick()
        {
            if (Visible() == false) return; // do not check when the window is not visible

            string but = gui.ButtonOver;

            // A right click drops the shop spell being carried.
            if (input.mc2)  // RIGHT CLICK
            {
                party.dragbuyspell = null;
                Update();
            }

            if (input.mc1 && but == butClose.ID)
            {
                if (Visible()) gui.CloseAllWindows();
                else gui.CloseAllWindows();

           
                input.mc1 = false;
            }

            // currentClass always equals i. Each class's spells are walked with the same null and
            // tier filter as Update, so currentSpell points at the same button.
            int currentClass = 0;
            for (int i = 0; i < 6; i++)
            {
                int currentSpell = 0;

                foreach (var spell in GD.charclass[i].spells)
                {
                    if (spell != null)
                        if (spell.Tier <= Tier)
                        {
                            if (but == butSpell[currentClass,currentSpell].ID)
                            {
                                if (input.mc1)
                                {
                                    // Taking a shop spell cancels any learned-spell drag, so at
                                    // most one kind of drag is active. SpellsWin is redrawn so it
                                    // can accept the drop.
                                    party.dragspell = null;
                                    party.dragbuyspell = SpellForBut[currentClass, currentSpell];
                                    Update();
                                    SpellsWin.Update();
                                }
                                // Hovering without a click shows the spell's description next to
                                // its button.
                                if (input.mc1 == false)  HelpWin1.Display(SpellForBut[currentClass, currentSpell].GetDescription(false), 1, butSpell[currentClass, currentSpell].ID, 20);
                            }
                            currentSpell++;
                        }


                    


                }
                currentClass++;
            }


          






            // Space closes the shop and is consumed, so other handlers do not see the same press.
            if (input.SpaceKey)
            {
                input.SpaceKey = false;
                Close();
            }

                 if (party.dragbuyspell != null)
            {
                // The shop icon uses a smaller offset (26, 16) and a higher layer (550) than the
                // SpellsWin drag icon.
                dragbuyspellicon.pos = gui.ToScreenPos(input.mx - 26, input.my - 16, 550);
                dragbuyspellicon.Update();
            }


        }

        public static bool Visible()
        {
            return Win.visible;
        }

        /// <summary>
        /// Update runs on both opening and closing. Closing also discards the carried shop spell
        /// and moves its icon off screen.
        /// </summary>
        public static void MakeVisible(bool vis)
        {
            if (Visible() == vis) return;

            Win.visible = vis;
            Update();

            if (vis == false)
            {

                party.dragbuyspell = null;
                dragbuyspellicon.EmptySpell();
                dragbuyspellicon.pos = new Vector3(-1000, -1000, 460); 
            }
        }

        /// <summary>
        /// Tier is set first, so the following refreshes filter by the new tier. The order is:
        /// close every other window, show the shop beside the ability windows, display help, and
        /// stop party movement.
        /// </summary>
        public static void Open(int tier)
        {
            Tier = tier;
            gui.CloseAllWindows();
            MakeVisible(true);
            SpellsWin.MakeVisible(true);
            Update();
            Help();
            SpellsWin.Update();
            party.StopMoves();
        }

        /// <summary>
        /// Hides the shop, the ability windows and the help window, then saves the party so that
        /// purchases made in the shop are kept.
        /// </summary>
        public static void Close()
        {
            MakeVisible(false);
            SpellsWin.MakeVisible(false);
            HelpWin.MakeVisible2(false);
            // Closing lets the script that opened the shop (#spellteacher) carry on, as a merchant's does.
            if (Script.Paused)
                Script.NextLine = true;
            // party.Save is called with an empty string as its argument.
            party.Save(string.Empty);
            Update();
        }

        /// <summary>
        /// Help text for the shop, shown on each Open.
        /// </summary>
        public static void Help()
        {

            HelpWin.DisplayWin(false, "This is the place to get new abilities for your characters." +
                                  "||By paying the price for the next ability (indicated on the top of each character's abilities list), you can click on any ability you wish to learn in the left windows and place it on any of the character's empty ability slots (right windows) or learn and memorize it all at once if you place it in a memory slot (center windows)." +
                                  "||You can memorise the learned ability by placing it on any slot (center windows), it will replace the old one (if any)." +
                                  "||You can see the description, effects and EP cost by passing the mouse cursor over it." +
                                  "||For further help on using the Abilities windows, enter Abilities window with S key." +
                                  "||Press Spacebar to exit.");
        }



    }


    /// <summary>
    /// Chooser used during party creation. It lists only tier-1 spells of the first six classes and
    /// writes the chosen one into the slot of the character being created, at
    /// PartyCreateInterface.SpellNumber.
    /// </summary>
    public static class SpellChooseWin
    {
        public static GuiWindow Win;
        public static GuiButton butClose;


        public static GuiText[] ClassName = new GuiText[10];
        public static GuiButton[,] butSpell = new GuiButton[10, 31];
        /// <summary>
        /// Holds the tier-1 spell behind each packed button, filled by Update.
        /// </summary>
        public static Spell[,] SpellBut = new Spell[10, 31];


        public static void init()
        {
            Win = new GuiWindow("Window4", new Vector3(710, 120, 200), new Size(460, 890), false, false);
            butClose = new GuiButton(Win, gui.CloseButton, new Vector2(425, 5), string.Empty, true);

            int c = 0;

            gui.SetCurrentPos(50, 10, 20, 5, 5, false);
            foreach (Class cl in GD.charclass)
            {
                // Classes beyond the sixth are skipped with continue, so c stops at 6 and no
                // header or button is made for them.
                if (c >= 6) continue;

                gui.Space(10);
                ClassName[c] = new GuiText(Win, "   " + cl.Name, col.red, true, 350, 23, 23);

                gui.Space(10);

                int currentSpell = 0;
                foreach (var spell in GD.charclass[c].spells)
                {
                    if (spell!=null)
                        if (spell.Tier==1)
                    {
                            // Buttons are placed in groups of five, with the row flag true at
                            // indices 4, 9, 14 and so on.
                            butSpell[c, currentSpell] = new GuiButton(Win, gui.SpellButton, "", currentSpell % 5 == 4, true);
                        currentSpell++;
                    }
                }

                c++;
                gui.ToStart();
                gui.Space(40);
            }
        }

        /// <summary>
        /// Fills the buttons in the same packed tier-1 order as init, so button indices match
        /// between the two.
        /// </summary>
        public static void Update()
        {

            int c = 0;
            
            foreach (Class cl in GD.charclass)
            {
                if (c >= 6) continue;

                int currentSpell = 0;
                foreach (var spell in GD.charclass[c].spells)
                {
                    if (spell!=null) if (spell.Tier == 1)
                        {
                        butSpell[c, currentSpell].SpellButton(spell, true);
                        SpellBut[c, currentSpell] = spell;
                        currentSpell++;
                    }
                }

                c++;
            }

        }


        public static void CheckMouseClick()
        {
            if (Win.visible == false) return; // do not check when the window is not visible

            string but = gui.ButtonOver;

            if (input.mc1 && but == butClose.ID)
            {
                MakeVisible(false);
              
            }


            int c = 0;
            // BUTTONS
            foreach (Class cl in GD.charclass)
            {
                if (c >= 6) continue;
                int currentSpell = 0;


                foreach (var spell in GD.charclass[c].spells)
                {
                    if (spell!=null)
                        if (spell.Tier == 1)
                        {
                            if (but == butSpell[c,currentSpell].ID)
                            {
                                // The tooltip is shown on hover whether or not the button is
                                // clicked.
                                HelpWin1.Display(SpellBut[c, currentSpell].GetDescription(false), 1, butSpell[c,currentSpell].ID, 10);
                                if (input.mc1)
                                {
                                    // A left click stores the spell in the created character's
                                    // SlotSpell at index SpellNumber, refreshes the creation
                                    // screen and closes the chooser.
                                    party.Created().pc.SlotSpell[PartyCreateInterface.SpellNumber] = SpellBut[c, currentSpell];
                                    PartyCreateInterface.Update();
                                    MakeVisible(false);
                                }
                            }
                            currentSpell++;
                        }
                }

                c++;
            }




        }

        public static bool Visible()
        {
            return Win.visible;
        }

        /// <summary>
        /// Update only runs when the chooser opens, because its contents depend only on the class
        /// lists.
        /// </summary>
        public static void MakeVisible(bool vis)
        {
            if (Visible() == vis) return;

            Win.visible = vis;

            if (vis)
            {
                Update();
            }
        }



    }





    // ORDERS WINDOW

    public static class OrdersWin
    {
        /// <summary>
        /// Semi-transparent log of the latest orders, newest first, with a collapsed state that
        /// leaves only the Open button.
        /// </summary>
        public static GuiWindow Win;
        public static GuiButton butClose;
        public static GuiButton butOpen;

        public static GuiText[] Text = new GuiText[10];

        /// <summary>
        /// Whether the log is expanded. It starts expanded, and SetActive toggles it through the
        /// Open and close buttons.
        /// </summary>
        public static bool Open = true;

        public static List<Worder> orders = new List<Worder>() ;

        /// <summary>
        /// Whether the log is shown at all. This is separate from Open: with visible false, both
        /// the window and the Open button stay hidden.
        /// </summary>
        public static bool visible;

        public static void init()
        {
            Win = new GuiWindow("Window4", new Vector3(550, 200, 40), new Size(540, 190), true, true);

            Win.SetAlpha(0.7f);
            butClose = new GuiButton(Win, gui.CloseButton, new Vector2(505, 5), string.Empty, true);

            // COMPONENTS
            gui.SetCurrentPos(17, 10, 20, 4, 3, false);
            // Seven text lines, matching the seven-entry cap in AddOrder.
            for (int i=0;i<7;i++)
            {
                Text[i] = new GuiText(Win, "", col.lightgrey, true, 520, 21, 21);
            }

            butOpen = new GuiButton(Win, gui.BasicButtonSmall, new Vector3(410, 7, 20), "Open", true);
        }

        public static void MakeVisible(bool vis)
        {
            visible = vis;
            Update();
        }

        public static void CheckMouseClick()
        {
            if (Visible()==false) return;

            string but = gui.ButtonOver;

            if(input.mc1 && but == butOpen.ID)
            {
                SetActive(true);
            }
            if (input.mc1 && but == butClose.ID)
            {
                SetActive(false);
            }

        }

        /// <summary>
        /// visible and Open together choose the state: both true shows the window and hides the
        /// Open button; visible with Open false hides the window and forces the button visible;
        /// visible false hides both.
        /// </summary>
        public static void Update()
        {
            if(visible)
            {
                if (Open)
                {
                    Win.visible = true;
                    butOpen.ForceVisible = false;
                    butOpen.ForceInvisible = true;
                }
                else
                {
                    Win.visible = false;
                    butOpen.ForceVisible = true;
                    butOpen.ForceInvisible = false;
                }
            }
            else
            {
                Win.visible = false;
                butOpen.ForceVisible = false;
                butOpen.ForceInvisible = true;
            }
        }

        /// <summary>
        /// Copies non-null orders into the text lines in list order and clears the rest up to the
        /// seventh line.
        /// </summary>
        public static void ShowOrders()
        {
            int i = 0;
            foreach (var order in orders)
            {
                if (order != null)
                {
                    Text[i].text = order.Text;
                    Text[i].color = order.color;
                    i++;
                }
            }

            for(int ii = i; ii < 7; ii++)
            {
                Text[ii].text = string.Empty;
            }
        }

        /// <summary>
        /// Inserts the new order at the front and removes the eighth one. For example, with seven
        /// orders, adding one makes eight, and the oldest, now at index 7, is dropped.
        /// </summary>
        public static void AddOrder(string t, Color c)
        {
            Worder order = new Worder(t, c);
            orders.Insert(0, order);
            if(orders.Count>7)
            orders.RemoveAt(7);
     
            ShowOrders();
        }

        public static void SetActive(bool act)
        {
            Open = act;
            Update();
        }

        public static bool Visible()
        {
            return visible;
        }


    }

    /// <summary>
    /// One log line and its color, as stored in OrdersWin.orders.
    /// </summary>
    public class Worder
    {
        public string Text;
        public Color color;

        public Worder(string txt, Color c)
        {
            Text = txt;
            color = c;
        }

    }



    // EFFECTS WINDOW

    public static class EffectsWin
    {
      

        /// <summary>
        /// Semi-transparent panel that lists up to seven effects of one actor with their remaining
        /// time.
        /// </summary>
        public static GuiWindow Win;
        public static GuiText Title;
        public static GuiButton butClose;
        public static GuiButton butOpen;

        public static GuiText[] Text = new GuiText[10];
        public static GuiText[] Time = new GuiText[10];



        public static void init()
        {
            // WINDOWS
            Win = new GuiWindow("Window4", new Vector3(10, 240, 40), new Size(400, 230), false, true);
            Win.SetAlpha(0.7f);

            // COMPONENTS
            gui.SetCurrentPos(17, 10, 20, 4, 3, false);
            Title = new GuiText(Win, "", col.red, true, 300, 21, 21);

            gui.SetCurrentPos(17, 35, 20, 4, 3, false);
            // Effect names on the left and right-aligned times starting at x 285 share the same
            // rows.
            for (int i = 0; i < 7; i++)
            {
                Text[i] = new GuiText(Win, "", col.lightgrey, true, 300, 21, 21);
            }
            gui.SetCurrentPos(285, 35, 20, 4, 3, false);
            for (int i = 0; i < 7; i++)
            {
                Time[i] = new GuiText(Win, "", col.lightgrey, true, 100, 21, 21);
                Time[i].AlignRight();
            }
        }

        public static void MakeVisible(bool vis)
        {
            Win.visible = vis;
            Update();
        }

        public static void CheckMouseClick()
        {
            if (Visible() == false) return;

            string but = gui.TextOver;




        }

        public static void Update()
        {
            if (Visible() == false)
            {
           
                return;
            }
        }

        /// <summary>
        /// Fills the panel for actor a. It only shows the panel when a has effects and never hides
        /// it itself, so an actor with no effects leaves the panel as it was, with its lines
        /// cleared.
        /// </summary>
        public static void DisplayEffects(Actor a)
        {
            if (a == null) return;

            if (a.effects.Count > 0)
                MakeVisible(true);


            int i = 0;
            Title.text = a.Name + " - Effects :";
            foreach (var effect in a.effects)
            {
                if (i < 7)
                {
                    Text[i].text = effect.GetLine();
                    // The timer is divided by 1000 and cast to int, so 12500 shows as "12 sec.".
                    Time[i].text = mt.GetString((int)(effect.timer / 1000)) + " sec.";
                }
                // i keeps counting past seven, so with more than seven effects the clearing loop
                // below does not run and all seven lines stay filled.
                i++;
            }

            for (int ii = i; ii < 7; ii++)
            {
                Text[ii].text = string.Empty;
                Time[ii].text = string.Empty;
            }
        }

        public static bool Visible()
        {
            return Win.visible;
        }

    }


}
