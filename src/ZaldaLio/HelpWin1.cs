/*
 * Builds and drives four popup panels: a pointer-following general hint, a menu help panel, a
 * small log panel and an item-stats panel with a label column and a right-aligned value column.
 * init must run first, because every other method reads the static windows and texts it creates.
 * Both Display overloads show their content only once the shared Timer reaches the requested
 * delay, and the Timer only advances while the same ID keeps being passed. Text uses '|' as a
 * line-break marker, which is converted to CRLF before display. MakeVisible and CloseAll switch
 * visibility by panel number 1 to 4.
 */
using System;
using UnityEngine;

namespace ZaldaLio
{
    public static class HelpWin1
    { //  Help window

        public static GuiWindow Win1;
        public static GuiWindow Win2;
        public static GuiWindow Win3;
        public static GuiWindow Win4;
        public static GuiWindow StatsWin;
        public static GuiText Text1;
        public static GuiText Text2;
        public static GuiText Text3;
        public static GuiText Text4;
        public static GuiText StatsName;
        public static GuiText StatsNum;

        /// <summary>
        /// Both Display overloads share Timer and TimerID, so a text hint and an item hint passed
        /// the same ID continue one common count.
        /// </summary>
        public static float Timer;
        public static string TimerID = "";

        /// <summary>
        /// Creates every panel with its text boxes parented to it. Display, MakeVisible and Visible
        /// dereference these fields without null checks, so they must not be called before this.
        /// </summary>
        public static void init()
        {
            // ---  Win1 - general info, attached to mouse
            HelpWin1.Win1 = new GuiWindow("Window4", new Vector3(700, 380, 700), new Size(320, 370), true, true);
            HelpWin1.Text1 = new GuiText(HelpWin1.Win1, "", new Vector3(20, 15, 10),
            col.lightgrey, 280, 330, 21);
            // ---  Win2 - help from Menu
            HelpWin1.Win2 = new GuiWindow("Window4", new Vector3(860, 680, 700), new Size(400, 340), false, false);
            HelpWin1.Text2 = new GuiText(HelpWin1.Win2, "", new Vector3(12, 12, 500),
            col.lightgrey, 350, 320, 21);
            // ---  Win3 - minilogmenu
            HelpWin1.Win3 = new GuiWindow("Window4", new Vector3(1400, 600, 700), new Size(500, 220), false, false);
            HelpWin1.Text3 = new GuiText(HelpWin1.Win3, "", new Vector3(20, 15, 10),
            col.lightgrey, 280, 330, 21);
            // ---  StatsWin - item stats
            HelpWin1.StatsWin = new GuiWindow("Window4", new Vector3(655, 627, 1200), new Size(320, 300), false, false);
            HelpWin1.StatsName = new GuiText(HelpWin1.StatsWin, "", (Vector3)new Vector2(10, 5), col.lightgrey, 300, 304, 21);
            HelpWin1.StatsNum = new GuiText(HelpWin1.StatsWin, "", (Vector3)new Vector2(190, 5), col.orange, 120, 304, 21);
            // StatsNum starts at x 190 and is 120 wide, so right alignment puts its values against
            // the window edge, one per line, beside the matching labels in StatsName.
            HelpWin1.StatsNum.AlignRight();
        }

        /// <summary>
        /// w selects the panel: 1 general, 2 menu help, 3 log. With an empty ID the Timer is left
        /// untouched, so the default timer of 0 shows the text at once.
        /// </summary>
        public static void Display(string s, int w = 1, string ID = "", float timer = 0)
        {
            if (ID != "")
            {  //таймер отсчитывает время хелпа, новое обнуляет
                // A new ID restarts the count at 0, and each repeat of the same ID adds
                // time.AppSpeed2. For example, with timer 1 and a step of 0.25, the hint appears
                // on the fifth consecutive call (0, 0.25, 0.5, 0.75, 1.0).
                if (TimerID != ID) { TimerID = ID; Timer = 0; }
                else Timer += time.AppSpeed2;
            }
            if (Timer >= timer)
            {
                MakeVisible(true, w);
                Text1.color = col.lightgrey;

                // Each '|' becomes a line break followed by a space, so continuation lines are
                // indented by one character.
                s = s.Replace("|", "\r\n ");

                Vector3 v3 = gui.ToScreenPos(input.mx, input.my, 700f) + new Vector3(50, 50, 0);
                if (w == 1)
                { //for_any_window
                    Text1.text = s;
                    // Keeps the panel inside a 1900 by 1060 area. For example, x 1700 with width
                    // 320 gives 2020, which exceeds 1900, so x becomes 1580; y is handled the same
                    // way against 1060.
                    if (v3.x + Win1.size.x > 1900) v3 = new Vector3(1900 - Win1.size.x, v3.y, v3.z);
                    if (v3.y + Win1.size.y > 1060) v3 = new Vector3(v3.x, 1060 - Win1.size.y, v3.z);
                    Win1.SetPos(v3);
                }
                if (w == 2)
                {
                    Text2.text = s;
                    // Panel 2 follows the pointer at depth 400 and, unlike panel 1, is not held
                    // inside the screen bounds.
                    Win2.SetPos(gui.ToScreenPos(input.mx, input.my, 400f) + new Vector3(50, 50, 0));
                }
                // Panel 3 keeps its current position; only its text changes.
                if (w == 3) Text3.text = s;
            }
        }

        /// <summary>
        /// Shows the text at each panel's fixed home position at depth 400, with no delay and no
        /// change to Timer or TimerID.
        /// </summary>
        public static void DisplayInPlace(string s, int w = 1)
        {
            MakeVisible(true, w);
            s = s.Replace("|", "\r\n ");
            if (w == 1)
            { //for_any_window
                Text1.text = s;
                Win1.SetPos(new Vector3(700, 380, 400));
            }
            if (w == 2)
            {
                Text2.text = s;
                Win2.SetPos(new Vector3(860, 680, 400));
            }
            if (w == 3)
            {
                Text3.text = s;
                Win3.SetPos(new Vector3(1400, 600, 400));
            }
        }

        public static void Display(equip eqp, string ID = "", float timer = 0)
        {
            // An item whose model has no description gets no stats panel at all, and the Timer
            // does not advance for it either.
            if (eqp.model.Description == null || eqp.model.Description == string.Empty)
            {
                return;
            }
            if (ID != "")
            {
                if (TimerID != ID)
                {
                    TimerID = ID;
                    Timer = 0;
                }
                else
                {
                    Timer += time.AppSpeed2;
                }
            }
            if (Timer >= timer)
            {
                MakeVisible(true, 4);
                Vector3 v3 = gui.ToScreenPos(input.mx, input.my, 400f) + new Vector3(50f, 50f, 0f);
                if (v3.x + Win1.size.x > 1900f)
                {
                    v3 = new Vector3(1900 - Win1.size.x, v3.y, v3.z);
                }
                if (v3.y + Win1.size.y > 1060f)
                {
                    v3 = new Vector3(v3.x, 1060 - Win1.size.y, v3.z);
                }
                StatsWin.SetPos(v3);
                string text = string.Empty;
                string text2 = string.Empty;
                // model.type picks the layout: 1 weapon, 3 armour, 8 accessory, 5 quest item, 6
                // trade item. Any other type leaves both columns empty apart from the trait lines
                // appended below.
                if (eqp.model.type == 1)
                { // weapon
                    WeaponStats wpn = eqp.wpn;
                    wpn.CalculateStats(eqp);
                    // The labels here and the values in text2 are meant to pair line by line. The
                    // '||' after the name matches the '||' after the Value line, leaving one blank
                    // row so that each label sits beside its number.
                    text = eqp.displayname + "||" + "Att/Def" + "|" + "Damage" + "|" + "Att. Time" + "|" + "Crit." + "||" + eqp.model.Description;
                    StatsName.text = text;
                    // Shown damage is the truncated midpoint of the range dambase to dambase +
                    // damrnd. For example, dambase 4 and damrnd 5 give (int)6.5 = 6, displayed as
                    // "6 (4-9)".
                    int damage = (int)(wpn.dambase + wpn.damrnd * 0.5f);
                    text2 = "Value " + eqp.GetValue() + "||" + wpn.att + "/" + wpn.def + "|" +
                        damage + " (" + wpn.dambase + "-" + (wpn.dambase + wpn.damrnd) + ")|" +
                        (wpn.timeatt / 1000) + "|" + (wpn.crit * 10f);
                }
                if (eqp.model.type == 3)
                { // armor
                    ArmorStats arm = eqp.arm;
                    arm.CalculateStats(eqp);
                    text = eqp.displayname + "||" + "Protection" + "|" + "EP regain" + "||" + eqp.model.Description;
                    text2 = string.Concat(new object[]
                    {
                        "Value ",
                        eqp.GetValue(),
                        "||",
                        arm.ProtectBase,
                        "-",
                        arm.ProtectMax,
                        "|",
                        arm.EPregen,
                        "%"
                    });
                }
                if (eqp.model.type == 8)
                { // accessory
                    // Accessories read stat slots 1 to 3. Slot 1 is always printed, while slots 2
                    // and 3 are added only when their bonus is above 0.
                    text = eqp.displayname + "||" + stat.StatName[(int)eqp.acc.Stat[1]] + " +" + eqp.acc.Sadd[1];
                    if (eqp.acc.Sadd[2] > 0)
                    {
                        text = text + "|" + stat.StatName[(int)eqp.acc.Stat[2]] + " +" + eqp.acc.Sadd[2];
                    }
                    if (eqp.acc.Sadd[3] > 0)
                    {
                        text = text + "|" + stat.StatName[(int)eqp.acc.Stat[3]] + " +" + eqp.acc.Sadd[3];
                    }
                    text2 = "Value " + eqp.GetValue();
                    text = text + "||" + eqp.model.Description;
                    StatsName.text = text;
                }
                if (eqp.model.type == 5)
                { // quest item
                    text = eqp.displayname + "||" + eqp.model.Description;
                    StatsName.text = text;
                    text2 = "Value " + eqp.GetValue();
                }
                if (eqp.model.type == 6)
                { // trade item
                    text = eqp.displayname + "||" + eqp.model.Description;
                    StatsName.text = text;
                    text2 = "Value " + eqp.GetValue();
                }
                // The extra '|' plus one leading '|' per CarList entry leave a blank line after
                // the description, followed by one trait description per line.
                text += "|";
                foreach (CarEquip carEquip in eqp.CarList)
                {
                    text = text + "|" + carEquip.Desc;
                }
                // In this overload '|' becomes a plain CRLF with no extra space, which keeps the
                // label and value columns aligned.
                text = text.Replace("|", "\r\n");
                text2 = text2.Replace("|", "\r\n");
                StatsName.text = text;
                StatsNum.text = text2;
                StatsName.Update();
                StatsNum.Update();
            }
        }

        public static void Update()
        {
        }

        /// <summary>
        /// Reports only panel 1's visibility; panels 2 to 4 do not affect the result.
        /// </summary>
        public static bool Visible()
        {
            return Win1.visible;
        }

        /// <summary>
        /// Panel numbers outside 1 to 4 change no visibility.
        /// </summary>
        public static void MakeVisible(bool vis, int w = 1)
        {
            if (w == 1) { Win1.visible = vis; }
            if (w == 2) { Win2.visible = vis; }
            if (w == 3) { Win3.visible = vis; }
            if (w == 4) { StatsWin.visible = vis; }
            Update();
        }

        public static void CloseAll()
        {
            MakeVisible(false, 1);
            MakeVisible(false, 2);
            MakeVisible(false, 3);
            MakeVisible(false, 4);
        }

    }
}
