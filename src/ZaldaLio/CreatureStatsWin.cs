/*
 * Provides the editor window for viewing and changing the creature held in ED.CurCreature. init
 * builds every widget once, placing them with the gui cursor that SetCurrentPos, Space and SpaceX
 * move; it must run before any other member, since they all read the widgets it stores. Each call
 * to CheckMouseClick matches gui.ButtonOver or gui.TextOver against widget IDs, changes the
 * creature and calls Update. Update rewrites every label from the creature and fills the choice
 * column that ED.CurCreListName selects. That same name also decides what a click on a choice
 * button writes into the creature, and ResCopy and StatsCopy act as a clipboard shared across
 * creatures.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ZaldaLio
{
    /// <summary>
    /// Static class, so the widgets and clipboard arrays live once for the whole program, not per
    /// creature.
    /// </summary>
    public static class CreatureStatsWin
    {
        /// <summary>
        /// Root window that owns every widget below; Visible and MakeVisible read and write its
        /// visible flag.
        /// </summary>
        public static GuiWindow Win;


        /// <summary>
        /// Preview image placed at the top right of the window.
        /// </summary>
        public static GuiRenderImage rendCreatureImage;

        /// <summary>
        /// Labels whose text Update rewrites from the creature. The txtPartyChar, txtUnique,
        /// txtEnemy, txtFights, txtRanged, txtNoBlood and txtNoSound labels also toggle their flag
        /// when clicked.
        /// </summary>
        public static GuiText txtPower, txtLevel, txtStats, txtResTotal,
    txtArmor, txtBaseResist, txtSound, txtPartyChar, txtClass, txtUnique, txtEnemy,
    txtFights, txtRanged, txtNoBlood, txtNoSound;


        /// <summary>
        /// Only indices 1 to 6 get widgets in init, and the click and refresh loops use the same
        /// range.
        /// </summary>
        public static GuiText[] Trait = new GuiText[7], TraitNum = new GuiText[7];
        public static GuiButton[] butTraitPlus = new GuiButton[7], butTraitMinus = new GuiButton[7];


        /// <summary>
        /// Only indices 1 to 11 get widgets. StatNum shows the computed Stat value and StatNum2
        /// shows the trained bonus as "(+n)".
        /// </summary>
        public static GuiText[] Stat = new GuiText[12],
        StatNum = new GuiText[12], StatNum2 = new GuiText[12];
        public static GuiButton[] butStatPlus = new GuiButton[12], butStatMinus = new GuiButton[12];

        /// <summary>
        /// Only indices 1 to 11 get widgets; ResNum shows the creature's ResistAdjust value at the
        /// same index.
        /// </summary>
        public static GuiText[] Res = new GuiText[12], ResNum = new GuiText[12];
        public static GuiButton[] butResPlus = new GuiButton[12], butResMinus = new GuiButton[12];

        /// <summary>
        /// Only rows 1 to 8 get widgets, and row i shows crea.Skills[i - 1].
        /// </summary>
        public static GuiText[] txtSkill = new GuiText[13];
        public static GuiButton[] butSkillPlus = new GuiButton[13], butSkillMinus = new GuiButton[13];


        /// <summary>
        /// Buttons ending in "Add" or "Change", plus butBaseResists, only set ED.CurCreListName;
        /// the actual change happens when a choice button is clicked afterwards.
        /// </summary>
        public static GuiButton butAddSkill, butChangeClass, butAddAtkSpell, butAddEmpowerSpell,
butAddWeakSpell, butAddHealSpell, butAddWeapon, butChangeArmor, butChangeSound, butBaseResists,
 butCloseChoices;

        /// <summary>
        /// The chk buttons are check boxes that show "X" when their flag is set. The level buttons
        /// are visible only for party characters.
        /// </summary>
        public static GuiButton chkPartyChar, chkUnique, chkEnemy, chkFights, chkRanged,
chkNoBlood, chkNoSound, butLevelPlus, butLevelMinus;

        /// <summary>
        /// Copy fills ResCopy or StatsCopy from the current creature, and Paste writes them back
        /// into whichever creature is current then.
        /// </summary>
        public static GuiButton butCopyStats, butPasteStats, butCopyRes, butPasteRes;


        /// <summary>
        /// Spell and weapon rows are made for indices 1 to 5, or 1 to 6 for weapons, and row i
        /// matches list entry i - 1.
        /// </summary>
        public static GuiText[] AtkSpell = new GuiText[6];
        public static GuiButton[] remAtkSpell = new GuiButton[6];
        public static GuiText[] EmpowerSpell = new GuiText[6];
        public static GuiButton[] remEmpowerSpell = new GuiButton[6];
        public static GuiText[] WeakSpell = new GuiText[6];
        public static GuiButton[] remWeakSpell = new GuiButton[6];
        public static GuiText[] HealSpell = new GuiText[6];
        public static GuiButton[] remHealSpell = new GuiButton[6];
        public static GuiText[] txtWeapon = new GuiText[9];
        public static GuiButton[] remWeapon = new GuiButton[9];

        /// <summary>
        /// Picker buttons filled by DisplayList; init creates indices 1 to 58, split over two
        /// columns.
        /// </summary>
        public static GuiButton[] butChoice = new GuiButton[62];

        public static List<string> ChoicesList = null;

        /// <summary>
        /// Free text field whose content is copied into the creature's Drop on every
        /// CheckMouseClick.
        /// </summary>
        public static GuiInput inpDrop;

        /// <summary>
        /// Clipboard buffers. ResCopy holds a clone of the whole ResistAdjust array, while
        /// StatsCopy holds StatTrain indices 1 to 11 in a fresh 12-slot array.
        /// </summary>
        public static int[] ResCopy, StatsCopy;


        /// <summary>
        /// Builds the whole layout once. Widgets are placed in creation order from the position set
        /// by the last gui.SetCurrentPos call, so reordering statements moves them on screen.
        /// </summary>
        public static void init()
        {
            Win = new GuiWindow("Window4", new Vector3(505, 10, 500), new Size(1410, 1070), false, false);


            // Left column starts here: the drop field first, then flags, class, level and the
            // trait, stat and resist tables.
            gui.SetCurrentPos(20, 20, 5, 5, 5, false);

            new GuiText(Win, "Drop :", col.yellow, false, 150, 23, 23);
            inpDrop = new GuiInput(Win, col.lightblue, 160, 23, true, false, 26);

            rendCreatureImage = new GuiRenderImage(Win, new Vector3(675, 60, 30), new Size(300, 300), "BestiaryImage", false);

            gui.SetCurrentPos(20, 60, 10, 2, 2, false);

            chkPartyChar = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false, true);
            txtPartyChar = new GuiText(Win, "Party Character", col.lightgrey, true, 150, 23, 23);

            gui.Space(10);

            butChangeClass = new GuiButton(Win, gui.BasicButton, "Change Class", false, true);
            gui.SpaceX(15);
            gui.Space(4);
            txtClass = new GuiText(Win, "Class", col.lightgrey, true, 150, 23, 23);


            gui.Space(10);
            txtLevel = new GuiText(Win, "Level 1", col.orange, false, 150, 23, 23);
            butLevelPlus = new GuiButton(Win, gui.PlusButton, string.Empty, false, true);
            butLevelMinus = new GuiButton(Win, gui.MinusButton, string.Empty, true, true);

            gui.Space(10);

            txtPower = new GuiText(Win, string.Empty, col.red, true, 300, 23, 23);

            // Each pass builds one trait row: name, value and plus/minus buttons. Only the last
            // widget passes true, as at other row ends.
            for (int i = 1; i <= 6; i++)
            {
                Trait[i] = new GuiText(Win, stat.TraitName[i], col.lightgrey, false, 180, 23, 23);
                TraitNum[i] = new GuiText(Win, "x", col.red, false, 33, 23, 23);
                butTraitPlus[i] = new GuiButton(Win, gui.PlusButton, string.Empty, false, true);
                butTraitMinus[i] = new GuiButton(Win, gui.MinusButton, string.Empty, true, true);
            }
            gui.Space(20);
            txtStats = new GuiText(Win, string.Empty, col.red, true, 150, 23, 23);
            butCopyStats = new GuiButton(Win, gui.SmallButton, "Copy", false, true);
            butPasteStats = new GuiButton(Win, gui.SmallButton, "Paste", true, true);

            // Stat rows add a gap and a second value label after the buttons, so here the row ends
            // on StatNum2 and not on the minus button.
            for (int i = 1; i <= 11; i++)
            {
                Stat[i] = new GuiText(Win, stat.StatName[i], col.lightgrey, false, 180, 23, 23);
                StatNum[i] = new GuiText(Win, "x", col.red, false, 33, 23, 23);
                butStatPlus[i] = new GuiButton(Win, gui.PlusButton, string.Empty, false, true);
                butStatMinus[i] = new GuiButton(Win, gui.MinusButton, string.Empty, false, true);
                gui.SpaceX(10);
                StatNum2[i] = new GuiText(Win, "x", col.red, true, 60, 23, 23);
            }
            gui.Space(20);
            txtResTotal = new GuiText(Win, string.Empty, col.red, false, 150, 23, 23);
            butCopyRes = new GuiButton(Win, gui.SmallButton, "Copy", false, true);
            butPasteRes = new GuiButton(Win, gui.SmallButton, "Paste", true, true);

            for (int i = 1; i <= 11; i++)
            {
                Res[i] = new GuiText(Win, stat.DamageName[i], col.lightgrey, false, 180, 23, 23);
                ResNum[i] = new GuiText(Win, "x", col.red, false, 33, 23, 23);
                butResPlus[i] = new GuiButton(Win, gui.PlusButton, string.Empty, false, true);
                butResMinus[i] = new GuiButton(Win, gui.MinusButton, string.Empty, true, true);
            }

            /////////////////////////////////////////////////////////////////////////////////////


            gui.SetCurrentPos(370, 40, 10, 2, 2, false);

            // Second column: the skill list (8 rows), then four spell lists of 5 rows each, all
            // hidden or shown later by Update.
            butAddSkill = new GuiButton(Win, gui.LongButton, "Add Skill", true, true);
            for (int i = 1; i <= 8; i++)
            {
                txtSkill[i] = new GuiText(Win, "xxx", col.lightgrey, false, 213, 23, 23);
                butSkillPlus[i] = new GuiButton(Win, gui.PlusButton, string.Empty, false, true);
                butSkillMinus[i] = new GuiButton(Win, gui.MinusButton, string.Empty, true, true);
            }

            butAddAtkSpell = new GuiButton(Win, gui.LongButton, "Add Attack Spell", true, true);
            for (int i = 1; i <= 5; i++)
            {
                AtkSpell[i] = new GuiText(Win, "xxx", col.lightgrey, false, 240, 23, 23);
                remAtkSpell[i] = new GuiButton(Win, gui.MinusButton, string.Empty, true, true);
            }

            butAddEmpowerSpell = new GuiButton(Win, gui.LongButton, "Add Empowering Spell", true, true);
            for (int i = 1; i <= 5; i++)
            {
                EmpowerSpell[i] = new GuiText(Win, "xxx", col.lightgrey, false, 240, 23, 23);
                remEmpowerSpell[i] = new GuiButton(Win, gui.MinusButton, string.Empty, true, true);
            }

            butAddWeakSpell = new GuiButton(Win, gui.LongButton, "Add Weakening Spell", true, true);
            for (int i = 1; i <= 5; i++)
            {
                WeakSpell[i] = new GuiText(Win, "xxx", col.lightgrey, false, 240, 23, 23);
                remWeakSpell[i] = new GuiButton(Win, gui.MinusButton, string.Empty, true, true);
            }

            butAddHealSpell = new GuiButton(Win, gui.LongButton, "Add Healing Spell", true, true);
            for (int i = 1; i <= 5; i++)
            {
                HealSpell[i] = new GuiText(Win, "xxx", col.lightgrey, false, 240, 23, 23);
                remHealSpell[i] = new GuiButton(Win, gui.MinusButton, string.Empty, true, true);
            }

            //////////////////////////////

            gui.SetCurrentPos(680, 400, 10, 2, 2, false);

            // Third block under the preview image: up to 6 weapons, then the base resist, armor
            // and sound pickers, then six check boxes with their labels.
            butAddWeapon = new GuiButton(Win, gui.LongButton, "Add Weapon", true, true);
            for (int i = 1; i <= 6; i++)
            {
                txtWeapon[i] = new GuiText(Win, "xxx", col.lightgrey, false, 240, 23, 23);
                remWeapon[i] = new GuiButton(Win, gui.MinusButton, string.Empty, true, true);
            }

            //////////

            gui.Space(15);
            butBaseResists = new GuiButton(Win, gui.LongButton, "Base Resists", true, true);
            txtBaseResist = new GuiText(Win, string.Empty, col.lightgrey, true, 150, 23, 23);

            gui.Space(15);
            butChangeArmor = new GuiButton(Win, gui.LongButton, "Change Armor", true, true);
            txtArmor = new GuiText(Win, "Armor", col.lightgrey, true, 150, 23, 23);

            gui.Space(15);
            butChangeSound = new GuiButton(Win, gui.LongButton, "Change Sounds", true, true);
            txtSound = new GuiText(Win, "Sound", col.lightgrey, true, 150, 23, 23);

            gui.Space(15);
            chkUnique = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false, true);
            txtUnique = new GuiText(Win, "Unique", col.lightgrey, false, 90, 23, 23);

            gui.Space(15);
            chkEnemy = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false, true);
            txtEnemy = new GuiText(Win, "Enemy", col.lightgrey, true, 90, 23, 23);

            gui.Space(15);
            chkFights = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false, true);
            txtFights = new GuiText(Win, "Fights", col.lightgrey, false, 90, 23, 23);

            gui.Space(15);
            chkRanged = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false, true);
            txtRanged = new GuiText(Win, "Ranged", col.lightgrey, true, 90, 23, 23);

            gui.Space(15);
            chkNoBlood = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false, true);
            txtNoBlood = new GuiText(Win, "NoBlood", col.lightgrey, false, 90, 23, 23);

            gui.Space(15);
            chkNoSound = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false, true);
            txtNoSound = new GuiText(Win, "NoSound", col.lightgrey, true, 90, 23, 23);


            /////////////

            gui.SetCurrentPos(1000, 20, 10, 2, 2, false);

            // Choice column: the Close button, then buttons 1 to 29 here and 30 to 58 in a second
            // column at x 1220. Together they give DisplayList 58 slots.
            butCloseChoices = new GuiButton(Win, gui.LongButton, "*Close*", true, true);

            for (int i = 1; i < 30; i++)
            {
                butChoice[i] = new GuiButton(Win, gui.LongButton, "XXX", true, true);
            }

            gui.SetCurrentPos(1220, 50, 10, 2, 2, false);

            for (int i = 30; i < 59; i++)
            {
                butChoice[i] = new GuiButton(Win, gui.LongButton, "XXX", true, true);
            }
        }

        /// <summary>
        /// Meant to be called repeatedly, presumably once per frame. It acts only on frames where
        /// input.mc1 is set, except for the Drop sync and the X key. Each handler changes the
        /// creature and then calls Update so the labels match at once.
        /// </summary>
        public static void CheckMouseClick()
        {
            // Nothing is read or changed while the window is hidden.
            if (!Visible()) return;

            string button = gui.ButtonOver;
            string txt = gui.TextOver;

            // The Drop field is written into the creature on every call, but Update runs only when
            // the text really changed, so typing alone does not rebuild the view every frame.
            if (ED.CurCreature != null)
            {
                string before = ED.CurCreature.Drop;
                ED.CurCreature.Drop = inpDrop.GetText();
                if (before != ED.CurCreature.Drop)
                    Update();
            }

            Creature crea = ED.CurCreature;

            if (input.mc1)
            {
                // LevelXP has no bound here in either direction.
                if (button == butLevelMinus.ID)
                {
                    crea.LevelXP--;
                    Update();
                }
                if (button == butLevelPlus.ID)
                {
                    crea.LevelXP++;
                    Update();
                }
            }


            // Traits 1 to 6 can go up and down without a limit in this method.
            for (int i = 1; i <= 6; i++)
            {
                if (input.mc1 && button == butTraitPlus[i].ID)
                {
                    crea.Trait[i]++;
                    Update();
                }
                if (input.mc1 && button == butTraitMinus[i].ID)
                {
                    crea.Trait[i]--;
                    Update();
                }
            }

            // Trained stat points can rise freely but stop at 0 on the way down, because of the
            // StatTrain[i] > 0 check.
            for (int i = 1; i <= 11; i++)
            {
                if (input.mc1 && button == butStatPlus[i].ID)
                {
                    crea.StatTrain[i]++;
                    Update();
                }
                if (input.mc1 && button == butStatMinus[i].ID && crea.StatTrain[i] > 0)
                {
                    crea.StatTrain[i]--;
                    Update();
                }
            }
            // Resist adjustments have no bounds and may go negative.
            for (int i = 1; i <= 11; i++)
            {
                if (input.mc1 && button == butResPlus[i].ID)
                {
                    crea.ResistAdjust[i]++;
                    Update();
                }
                if (input.mc1 && button == butResMinus[i].ID)
                {
                    crea.ResistAdjust[i]--;
                    Update();
                }
            }

            if (input.mc1 && button == butCopyRes.ID)
            {
                // Stores a clone rather than the array itself, so later edits to the source
                // creature do not change the copy.
                ResCopy = crea.ResistAdjust != null ? (int[])crea.ResistAdjust.Clone() : null;
                mt.d("Copy");
                Update();
            }
            // Pastes a fresh clone each time, so two creatures pasted from the same buffer do not
            // share one array. Without a prior Copy, only the message and the refresh happen.
            if (input.mc1 && button == butPasteRes.ID) { if (ResCopy != null) crea.ResistAdjust = (int[])ResCopy.Clone(); mt.d("Paste"); Update(); }

            if (input.mc1 && button == butCopyStats.ID)
            {
                // Copies only indices 1 to 11 into a new array, and paste writes back the same
                // range into the existing StatTrain array.
                StatsCopy = new int[12];
                for (int i = 1; i <= 11; i++)
                    StatsCopy[i] = crea.StatTrain[i];
                mt.d("Copy");
                Update();
            }
            if (input.mc1 && button == butPasteStats.ID) { if (StatsCopy != null) for (int i = 1; i <= 11; i++)crea.StatTrain[i] = StatsCopy[i]; mt.d("Paste"); Update(); }

            // Skill row i edits crea.Skills[i - 1] by removing it and, unless its level drops to
            // 0, inserting the renamed entry at the same index, so list order is kept.
            for (int i = 1; i <= 8; i++)
            {
                int remNum = -1;
                string AddSkill = null;

                if (input.mc1 && button == butSkillPlus[i].ID)
                {
                    string sk = crea.Skills[i - 1];
                    int LV = crea.GetSkillLevel(sk);
                    remNum = i - 1;
                    LV++;
                    // Level is changed by rewriting the " LV" suffix in the text. If GetSkillLevel
                    // returns 2 for "Parry LV2", plus gives "Parry LV3".
                    AddSkill = sk.Replace(" LV" + (LV - 1), " LV" + LV);
                }

                if (input.mc1 && button == butSkillMinus[i].ID)
                {
                    string sk = crea.Skills[i - 1];
                    int LV = crea.GetSkillLevel(sk);
                    remNum = i - 1;
                    LV--;
                    // From LV1, minus gives 0, so AddSkill stays null and the skill is only
                    // removed.
                    if (LV > 0)
                        AddSkill = sk.Replace(" LV" + (LV + 1), " LV" + LV);
                }

                if (remNum >= 0)
                {
                    crea.Skills.RemoveAt(remNum);
                    if (AddSkill != null)
                        crea.Skills.Insert(remNum, AddSkill);
                    Update();
                }
            }


            // A remove button maps to list index i - 1. Update hides buttons past the list's
            // length, so only rows with an entry are clickable.
            for (int i = 1; i <= 6; i++)
                if (input.mc1 && button == remWeapon[i].ID)
                {
                    crea.Weapons.RemoveAt(i - 1);
                    Update();
                }


            for (int i = 1; i <= 5; i++)
                if (input.mc1 && button == remAtkSpell[i].ID)
                {
                    crea.SpellsAttack.RemoveAt(i - 1);
                    Update();
                }
            for (int i = 1; i <= 5; i++)
                if (input.mc1 && button == remEmpowerSpell[i].ID)
                {
                    crea.SpellsBuff.RemoveAt(i - 1);
                    Update();
                }
            for (int i = 1; i <= 5; i++)
                if (input.mc1 && button == remWeakSpell[i].ID)
                {
                    crea.SpellsDebuff.RemoveAt(i - 1);
                    Update();
                }
            for (int i = 1; i <= 5; i++)
                if (input.mc1 && button == remHealSpell[i].ID)
                {
                    crea.SpellsHeal.RemoveAt(i - 1);
                    Update();
                }


            if (input.mc1)
            {
                // Clicking either the check box or its label toggles the flag; the same pattern
                // repeats for the flags below.
                if (button == chkPartyChar.ID || txt == txtPartyChar.ID)
                {
                    crea.PartyChar = !crea.PartyChar;
                    Update();
                }
            }

            if (input.mc1)
            {
                if (button == chkUnique.ID || txt == txtUnique.ID)
                {
                    crea.Unique = !crea.Unique;
                    Update();
                }
            }
            if (input.mc1)
            {
                if (button == chkEnemy.ID || txt == txtEnemy.ID)
                {
                    crea.Enemy = !crea.Enemy;
                    Update();
                }
            }
            if (input.mc1)
            {
                if (button == chkFights.ID || txt == txtFights.ID)
                {
                    crea.Fights = !crea.Fights;
                    Update();
                }
            }
            if (input.mc1)
            {
                if (button == chkRanged.ID || txt == txtRanged.ID)
                {
                    crea.Ranged = !crea.Ranged;
                    Update();
                }
            }
            if (input.mc1)
            {
                if (button == chkNoBlood.ID || txt == txtNoBlood.ID)
                {
                    crea.NoBlood = !crea.NoBlood;
                    Update();
                }
            }
            if (input.mc1)
            {
                if (button == chkNoSound.ID || txt == txtNoSound.ID)
                {
                    crea.NoSound = !crea.NoSound;
                    Update();
                }
            }


            // These buttons only choose which list the choice column shows. Update then fills it,
            // and *Close* sets the name to null, which leaves every choice button hidden.
            if (input.mc1 && button == butChangeClass.ID) { ED.CurCreListName = "Class"; Update(); }
            if (input.mc1 && button == butAddSkill.ID) { ED.CurCreListName = "Skills"; Update(); }
            if (input.mc1 && button == butAddAtkSpell.ID) { ED.CurCreListName = "SpellsAttack"; Update(); }
            if (input.mc1 && button == butAddEmpowerSpell.ID) { ED.CurCreListName = "SpellsBuff"; Update(); }
            if (input.mc1 && button == butAddWeakSpell.ID) { ED.CurCreListName = "SpellsDebuff"; Update(); }
            if (input.mc1 && button == butAddHealSpell.ID) { ED.CurCreListName = "SpellsHeal"; Update(); }
            if (input.mc1 && button == butAddWeapon.ID) { ED.CurCreListName = "Weapons"; Update(); }
            if (input.mc1 && button == butChangeArmor.ID) { ED.CurCreListName = "Armors"; Update(); }
            if (input.mc1 && button == butChangeSound.ID) { ED.CurCreListName = "Sounds"; Update(); }
            if (input.mc1 && button == butBaseResists.ID) { ED.CurCreListName = "Resist"; Update(); }
            if (input.mc1 && button == butCloseChoices.ID) { ED.CurCreListName = null; Update(); }


            // The text on the clicked choice button is what gets stored. Lists such as Skills and
            // spells append it, while Armor, Sounds, Class and Resist replace a single value.
            for (int i = 1; i < 59; i++)
            {
                if (input.mc1 && button == butChoice[i].ID)
                {
                    string text = butChoice[i].text;

                    // New skills always start as "<name> LV1", the form the plus/minus handlers
                    // above rewrite.
                    if (ED.CurCreListName == "Skills") { crea.Skills.Add(text + " LV1"); Update(); }
                    if (ED.CurCreListName == "SpellsAttack") { crea.SpellsAttack.Add(text); Update(); }
                    if (ED.CurCreListName == "SpellsBuff") { crea.SpellsBuff.Add(text); Update(); }
                    if (ED.CurCreListName == "SpellsDebuff") { crea.SpellsDebuff.Add(text); Update(); }
                    if (ED.CurCreListName == "SpellsHeal") { crea.SpellsHeal.Add(text); Update(); }
                    if (ED.CurCreListName == "Weapons") { crea.Weapons.Add(text); Update(); }
                    if (ED.CurCreListName == "Armors") { crea.Armor = text; Update(); }
                    if (ED.CurCreListName == "Sounds") { crea.Sounds = text; Update(); }
                    if (ED.CurCreListName == "Class") { crea.wclass = text; Update(); }
                    // Choosing a base resist set also resets adjustments 0 to 11 to zero, so the
                    // chosen base is shown without old offsets.
                    if (ED.CurCreListName == "Resist")
                    {
                        crea.BaseResist = text;
                        for (int j = 0; j <= 11; j++)
                            crea.ResistAdjust[j] = 0;
                        Update();
                    }
                }
            }
            // Pressing X, while no input field has the focus, clears all resist adjustments,
            // indices 0..11, and refreshes the shown numbers.
            if (Input.GetKeyDown(KeyCode.X) && UIInput.selection == null)
            {
                for (int j = 0; j <= 11; j++)
                    crea.ResistAdjust[j] = 0;
                Update();
            }
        }


        /// <summary>
        /// Refreshes the whole window from ED.CurCreature. It recalculates stats first so the
        /// labels show current values, rebuilds the creature's game object, then hides all choice
        /// buttons and fills them again for the list named by ED.CurCreListName. With no creature,
        /// only the choice column is handled.
        /// </summary>
        public static void Update()
        {
            int V = 0;
            if (ED.CurCreature != null)
            {
                // Writes Drop back into the input field so it shows the current creature's value
                // after a creature switch.
                inpDrop.SetText(ED.CurCreature.Drop);

                Creature crea = ED.CurCreature;
                // Runs before any Stat value is read below, so StatNum shows values that include
                // the latest changes.
                crea.CalculateBaseStats();


                txtClass.text = crea.wclass;

                // Non-party creatures show power, level and a stat target in brackets of
                // GetPower() / 25 + 10, so a power of 100 shows (14). They hide the class and
                // level controls.
                if (!crea.PartyChar)
                {
                    txtPower.text = "Power : " + crea.GetPower() + "           L " + crea.GetLevel();
                    txtStats.text = "Stat pts : " + crea.GetStatsTotal() + " (" + (crea.GetPower() / 25 + 10) + ")";
                    txtResTotal.text = "Res pts : " + crea.GetResTotal();


                    butChangeClass.ForceInvisible = true;
                    txtLevel.ForceInvisible = true;
                    butLevelMinus.ForceInvisible = true;
                    butLevelPlus.ForceInvisible = true;
                }
                else
                {
                    // Party characters show LevelXP and the trait and stat point values instead,
                    // and make the class and level controls visible.
                    txtLevel.text = "Level " + crea.LevelXP;
                    txtPower.text = "Trait pts : " + crea.GetTraitPts();
                    txtStats.text = "Stat pts : " + crea.GetStatPts();
                    txtResTotal.text = "Res pts : " + crea.GetResTotal();

                    butChangeClass.ForceInvisible = false;
                    txtLevel.ForceInvisible = false;
                    butLevelMinus.ForceInvisible = false;
                    butLevelPlus.ForceInvisible = false;
                }
                for (int i = 1; i <= 6; i++)
                {
                    TraitNum[i].text = crea.Trait[i].ToString();
                }
                for (int i = 1; i <= 11; i++)
                {
                    StatNum[i].text = crea.Stat[i].ToString();
                    StatNum2[i].text = "(+" + crea.StatTrain[i] + ")";
                }
                for (int i = 1; i <= 11; i++)
                {
                    ResNum[i].text = crea.ResistAdjust[i].ToString();
                }

                ///////////////////////////////         

                V = 0;
                // Fills skill rows from 1 in list order, then hides rows from the next index up to
                // 8, so an empty list hides all eight.
                foreach (string str in ED.CurCreature.Skills)
                {
                    V++;
                    txtSkill[V].text = str;
                    txtSkill[V].ForceInvisible = false;
                    butSkillPlus[V].ForceInvisible = false;
                    butSkillMinus[V].ForceInvisible = false;
                }
                for (int i = V + 1; i <= 8; i++)
                {
                    txtSkill[i].ForceInvisible = true;
                    butSkillPlus[i].ForceInvisible = true;
                    butSkillMinus[i].ForceInvisible = true;
                }

                ///////////////////////////////


                V = 0;
                // Same fill-then-hide pattern for attack spells, with up to 5 rows.
                foreach (string str in ED.CurCreature.SpellsAttack)
                {
                    V++;
                    AtkSpell[V].text = str;
                    AtkSpell[V].ForceInvisible = false;
                    remAtkSpell[V].ForceInvisible = false;
                }
                for (int i = V + 1; i <= 5; i++)
                {
                    AtkSpell[i].ForceInvisible = true;
                    remAtkSpell[i].ForceInvisible = true;
                }

                ///////////////////////////////

                V = 0;
                foreach (string str in ED.CurCreature.SpellsBuff)
                {
                    V++;
                    EmpowerSpell[V].text = str;
                    EmpowerSpell[V].ForceInvisible = false;
                    remEmpowerSpell[V].ForceInvisible = false;
                }
                for (int i = V + 1; i <= 5; i++)
                {
                    EmpowerSpell[i].ForceInvisible = true;
                    remEmpowerSpell[i].ForceInvisible = true;
                }

                ///////////////////////////////

                V = 0;
                foreach (string str in ED.CurCreature.SpellsDebuff)
                {
                    V++;
                    WeakSpell[V].text = str;
                    WeakSpell[V].ForceInvisible = false;
                    remWeakSpell[V].ForceInvisible = false;
                }
                for (int i = V + 1; i <= 5; i++)
                {
                    WeakSpell[i].ForceInvisible = true;
                    remWeakSpell[i].ForceInvisible = true;
                }

                ///////////////////////////////

                V = 0;
                foreach (string str in ED.CurCreature.SpellsHeal)
                {
                    V++;
                    HealSpell[V].text = str;
                    HealSpell[V].ForceInvisible = false;
                    remHealSpell[V].ForceInvisible = false;
                }
                for (int i = V + 1; i <= 5; i++)
                {
                    HealSpell[i].ForceInvisible = true;
                    remHealSpell[i].ForceInvisible = true;
                }

                ///////////////////////////////

                V = 0;
                // Weapons use the same pattern with up to 6 rows.
                foreach (string str in ED.CurCreature.Weapons)
                {
                    V++;
                    txtWeapon[V].text = str;
                    txtWeapon[V].ForceInvisible = false;
                    remWeapon[V].ForceInvisible = false;
                }
                for (int i = V + 1; i <= 6; i++)
                {
                    txtWeapon[i].ForceInvisible = true;
                    remWeapon[i].ForceInvisible = true;
                }


                ///////////////////////////////

                txtArmor.text = crea.Armor;
                txtSound.text = crea.Sounds;
                txtBaseResist.text = crea.BaseResist;

                // Check boxes show their state by text alone: "X" when set, empty when not.
                if (crea.PartyChar)
                    chkPartyChar.text = "X";
                else chkPartyChar.text = string.Empty;
                if (crea.Unique)
                    chkUnique.text = "X";
                else chkUnique.text = string.Empty;
                if (crea.Enemy)
                    chkEnemy.text = "X";
                else chkEnemy.text = string.Empty;
                if (crea.Fights)
                    chkFights.text = "X";
                else chkFights.text = string.Empty;
                if (crea.Ranged)
                    chkRanged.text = "X";
                else chkRanged.text = string.Empty;
                if (crea.NoBlood)
                    chkNoBlood.text = "X";
                else chkNoBlood.text = string.Empty;
                if (crea.NoSound)
                    chkNoSound.text = "X";
                else chkNoSound.text = string.Empty;
            }

            if (ED.CurCreature != null)
            {
                // Runs after every refresh, so each edit made through this window is passed on
                // through MakeGO and PlaceGOatCreatureSpot.
                ED.CurCreature.MakeGO();
                ED.PlaceGOatCreatureSpot();
            }


            // Hides every choice first, so when ED.CurCreListName is null or matches no branch
            // below, the column stays empty.
            for (int i = 1; i < 59; i++)
            {
                butChoice[i].ForceInvisible = true;
            }

            if (ED.CurCreListName == "Skills")
                DisplayList(Skill.GetSkillNames(true));

            if (ED.CurCreListName == "SpellsAttack")
            {
                List<string> lst = new List<string>();
                // Attack spells offer the Combat category followed by Destruction in one list, in
                // that order.
                lst.AddRange(Spell.GetSpellsWithCategory("Combat"));
                lst.AddRange(Spell.GetSpellsWithCategory("Destruction"));

                DisplayList(lst);
            }
            if (ED.CurCreListName == "SpellsBuff")
            {
                List<string> lst = new List<string>();
                lst.AddRange(Spell.GetSpellsWithCategory("Empowering"));
                DisplayList(lst);
            }
            if (ED.CurCreListName == "SpellsDebuff")
            {
                List<string> lst = new List<string>();
                lst.AddRange(Spell.GetSpellsWithCategory("Weakening"));
                DisplayList(lst);
            }
            if (ED.CurCreListName == "SpellsHeal")
            {
                List<string> lst = new List<string>();
                lst.AddRange(Spell.GetSpellsWithCategory("Healing"));
                DisplayList(lst);
            }

            if (ED.CurCreListName == "Weapons")
            {
                List<string> lst = new List<string>();
                // Weapons and armors come from equipment models filtered by type number.
                lst.AddRange(AllEquipments.GetAllEquipModelsOfType(1));
                DisplayList(lst);
            }
            if (ED.CurCreListName == "Armors")
            {
                List<string> lst = new List<string>();
                lst.AddRange(AllEquipments.GetAllEquipModelsOfType(3));
                DisplayList(lst);
            }

            if (ED.CurCreListName == "Sounds")
            {
                // Sound, class and resist lists start with an empty string, so choosing that first
                // button sets the field to empty.
                List<string> lst = new List<string>()
                {
                    string.Empty, "Goblin", "Bat", "Spider", "Wolf", "Lizardman", "Female"
                };
                DisplayList(lst);
            }

            if (ED.CurCreListName == "Class")
            {
                List<string> lst = new List<string>()
                { string.Empty, "Warrior", "Fighter", "Rogue", "Archer",  "WhiteMage", "BlackMage" };
                DisplayList(lst);
            }
      


            if (ED.CurCreListName == "Resist")
            {
                List<string> lst = new List<string>()
                { string.Empty, "Human", "Goblin", "Ogre", "Ratman", "Lizardman", "Gnoll" 
                , "Cultist", "Skeleton", "Zombie", "Bat", "Wolf", "Spider" , "Bee"
                    ,"Fire Guardian", "Ice Guardian", "Lightning Guardian","Magic Guardian"
                };
                DisplayList(lst);
            }

        }


        /// <summary>
        /// Reads Win.visible, so init must have run first.
        /// </summary>
        public static bool Visible()
        {
            return Win.visible;
        }

        public static void MakeVisible(bool vis)
        {
            Win.visible = vis;
        }

        /// <summary>
        /// Writes list entries into buttons 1 to 58 in order and ignores entries past the 58th. It
        /// then hides the buttons from one past the count up to 58, so a 7-entry list shows buttons
        /// 1 to 7 and hides 8 to 58.
        /// </summary>
        public static void DisplayList(List<string> list)
        {
            int cou = 0;
            foreach (string str in list)
            {
                cou++;
                if (cou < 59)
                {
                    butChoice[cou].text = str;
                    butChoice[cou].ForceInvisible = false;
                }
            }
            for (int i = cou + 1; i < 59; i++)
                butChoice[i].ForceInvisible = true;
        }
    }
}
