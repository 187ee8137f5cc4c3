/*
 * Drives the bestiary. A list window shows the creature groups and the known creatures of the
 * chosen group. A detail window shows one creature's traits, stats, resistances and skills beside
 * a 3D copy of its model. The selection is the pair GroupNum and CreNum, which index
 * GD.campaign.CreaturesLists and that list's CreaturesID. Clicks, Find and the step methods change
 * the pair and then call Update, which rebuilds both windows from it. init must run before any
 * other member touches the widgets, and Initialize picks a first known creature once before
 * navigation starts.
 */
using System.Linq;
using UnityEngine;
using System;
using UnityEngine.UI;

namespace ZaldaLio
{
    public static class BestiaryWin
    {
        public static GuiWindow WinLists;
        public static GuiWindow Win;

        public static GuiText Name;
        public static GuiText Power;

        public  static GuiRenderImage RenImg;
        
        /// <summary>
        /// Thirty slots each for group buttons (left column) and creature buttons (right column) of
        /// the list window; Update fills the leading slots and hides the rest.
        /// </summary>
        public static GuiButton[] butGroups = new GuiButton[30];
        public static GuiButton[] butCreatures = new GuiButton[30];

        public static GuiButton butPrev;
        public static GuiButton butNext;
        public static GuiButton butClose;

        /// <summary>
        /// These row arrays are used from index 1 only: init never creates slot 0, so the filled
        /// rows are 1..6 for traits, 1..11 for stats and resistances, and 1..12 for skills.
        /// </summary>
        public static GuiText[] Trait = new GuiText[7];
        public static GuiText[] TraitNum = new GuiText[7];
        public static GuiText[] TraitStr = new GuiText[7];

        public static GuiText[] Stat = new GuiText[12];
        public static GuiText[] StatNum = new GuiText[12];
        public static GuiText[] StatStr = new GuiText[12];

        public static GuiText[] Res = new GuiText[12];
        public static GuiText[] ResNum = new GuiText[12];

        public static GuiText[] Skill = new GuiText[13];
        public static GuiText[] SkillNum = new GuiText[13];

        /// <summary>
        /// Creature shown in the detail window, reloaded and recalculated by every visible Update.
        /// </summary>
        public static Creature cre;

        /// <summary>
        /// Copy of the shown model under BestiaryPos; each PlaceGO destroys it before making a new
        /// one, so at most one copy exists.
        /// </summary>
        public static GameObject GOactor;

        /// <summary>
        /// crelists[k] holds the campaign list index behind group button k, and knownformlist[k]
        /// the index in the current group's CreaturesID behind creature button k. The two differ
        /// from k because skipped lists and unknown creatures get no button.
        /// </summary>
        public static int[] crelists = new int[30];
        public static int[] knownformlist = new int[30];

        public static bool initiated = false;
        /// <summary>
        /// CreNum may briefly be -1, meaning "before the first entry"; the next NextCreature turns
        /// it into 0.
        /// </summary>
        public static int GroupNum, CreNum;
        public static string PointedCreature = null;


        public static void init()
        {
            WinLists = new GuiWindow("Window4", new Vector3(345, 30, 200), new Size(450, 900), false, false);
            Win = new GuiWindow("Window4", new Vector3(800, 30, 200), new Size(670, 900), false, false);

            // gui.SetCurrentPos sets a layout cursor, so each widget created after it is placed
            // after the previous one; order of creation is order on screen.
            gui.SetCurrentPos(20, 20, 10, 5, 5);
            for (int i = 0; i < 30; i++) butGroups[i] = new GuiButton(WinLists, gui.BasicButton, string.Empty, true, true);
            gui.SetCurrentPos(220, 20, 10, 5, 5);
            for (int i = 0; i < 30; i++) butCreatures[i] = new GuiButton(WinLists, gui.BasicButton, string.Empty, true, true);

            butPrev = new GuiButton(Win, gui.ButtonSquare, new Vector2(240, 10), "<", true);
            butNext = new GuiButton(Win, gui.ButtonSquare, new Vector2(285, 10), ">", true);
            butClose = new GuiButton(Win, gui.CloseButton, new Vector2(635, 5), string.Empty, true);
            Name = new GuiText(Win, string.Empty, new Vector2(30, 20), col.orange, 270);

            RenImg = new GuiRenderImage(Win, new Vector3(30, 60, 150), new Size(250, 250), "BestiaryImage");
            
            // Power, then six trait rows and eleven stat rows, stack below the render image; each
            // row is name, number and strength text, and only the last cell passes true in the
            // flag argument.
            gui.SetCurrentPos(30, 320, 30, 5, 3);
            Power = new GuiText(Win, "Power", col.lightblue, true, 150);
            gui.Space(10);
            for (int i = 1; i <= 6; i++)
            {
                Trait[i] = new GuiText(Win, stat.TraitName[i], col.lightgrey, false, 150);
                TraitNum[i] = new GuiText(Win, string.Empty, col.red, false, 40);
                TraitStr[i] = new GuiText(Win, string.Empty, col.lightgrey, true, 100);
            }
            gui.Space(15);
            
            for (int i = 1; i <= 11; i++)
            {
                Stat[i] = new GuiText(Win, stat.StatName[i], col.lightgrey, false, 150);
                StatNum[i] = new GuiText(Win, string.Empty, col.red, false, 40);
                StatStr[i] = new GuiText(Win, string.Empty, col.lightgrey, true, 100);
            }

            gui.SetCurrentPos(410, 320, 30, 5, 5);
            new GuiText(Win, "Resistances : ", col.lightgrey, true, 150);
            for (int i = 1; i <= 11; i++)
            {
                Res[i] = new GuiText(Win, stat.DamageName[i], col.lightgrey, false, 150);
                ResNum[i] = new GuiText(Win, string.Empty, col.red, true, 40);
            }

            gui.SetCurrentPos(300, 70, 30, 5, 5);
            new GuiText(Win, "Skills :", col.lightgrey, true, 150);
            for (int i = 1; i <= 12; i++)
            {
                Skill[i] = new GuiText(Win, string.Empty, col.lightgrey, false, 250);
                SkillNum[i] = new GuiText(Win, string.Empty, col.red, true, 40);
            }

            // Fills the windows at once if a game is already running, since Update reads campaign
            // and party data.
            if (GD.gamestarted) Update();
        }

        public static void Update()
        {
            // Nothing is refreshed while hidden; MakeVisible calls Update again when the window is
            // shown.
            if (Visible())
            {
                // With no known creatures the detail texts are blanked and GroupNum and CreNum are
                // left untouched.
                if (party.KnownCreatures.size == 0) { NoKnownCreatures(); return; }

                // The current pair must point at an existing entry; CalculateBaseStats runs before
                // any stat, resistance or power below is read.
                cre = GD.GetCreature(GD.campaign.CreaturesLists[GroupNum].CreaturesID[CreNum]);
                cre.CalculateBaseStats();

                int k = 0;
                int l = 0;
                // l counts every list, null ones included, so crelists keeps real campaign indexes
                // while k counts only shown buttons. For lists [A not in bestiary, null, B known],
                // B gets button 0 with crelists[0] = 2.
                foreach (CreaturesList list in GD.campaign.CreaturesLists)
                {
                    if (list != null && list.Bestiary && party.KnownGroup(list))
                    {
                        butGroups[k].text = list.Name;
                        butGroups[k].TextColor = col.yellow;
                        if (GroupNum == l) butGroups[k].TextColor = col.red;
                        butGroups[k].ForceInvisible = false;
                        crelists[k] = l;
                        k++;
                    }
                    l++;
                }
                for (int i = k; i < 30; i++)
                {
                    butGroups[i].text = string.Empty;
                    butGroups[i].ForceInvisible = true;
                }

                k = 0;
                l = 0;
                // Same scheme for creatures: only known IDs get a button, and the one at index
                // CreNum is drawn red.
                foreach (string id in GD.campaign.CreaturesLists[GroupNum].CreaturesID)
                {
                    if (party.KnownCreatures.Contains(id))
                    {
                        butCreatures[k].text = GD.GetCreature(id).Name;
                        butCreatures[k].TextColor = col.yellow;
                        if (CreNum == l)
                        {
                            butCreatures[k].TextColor = col.red;
                        }
                        butCreatures[k].ForceInvisible = false;
                        knownformlist[k] = l;
                        k ++;
                    }
                    l ++;
                }
                for (int i = k; i < 30; i++)
                {
                    butCreatures[i].text = string.Empty;
                    butCreatures[i].ForceInvisible = true;
                }

                PlaceGO(cre);

                Name.text = cre.Name;
                Power.text = "Power  " + cre.GetPower();
                // skills advances only for skills with Level above 0, so a level-0 skill's name is
                // written into the current slot and later overwritten by the next skill or blanked
                // by the loop below.
                int skills = 1;
                for (int i = 1; i <= 6; i++)
                {
                    TraitNum[i].text = cre.Trait[i].ToString();
                    TraitStr[i].text = GD.GetTraitStrength(cre.Trait[i]);
                }
                for (int i = 1; i <= 11; i++)
                {
                    StatNum[i].text = cre.Stat[i].ToString();
                    StatStr[i].text = GD.GetStatStrength(cre.Stat[i]);
                    ResNum[i].text = cre.Resist[i].ToString();
                }
                foreach (String skillid in cre.Skills)
                {
                    Skill[skills].text = GD.GetSkill(skillid).Name;

                    if (GD.GetSkill(skillid).Level > 0)
                    {
                        SkillNum[skills].text = GD.GetSkill(skillid).Level.ToString();
                        skills ++;
                    }
                }
                for (int i = skills; i <= 12; i++)
                {
                    Skill[i].text = string.Empty;
                    SkillNum[i].text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Selects the first entry whose ID equals the given one and refreshes; gr also counts null
        /// lists so it matches the list index. An ID that is not found changes nothing.
        /// </summary>
        public static void Find(String ID)
        {
            int gr = 0;
            int cr = 0;
            if (ID == null) return;
            foreach (CreaturesList list in GD.campaign.CreaturesLists)
            {
                if (list != null)
                foreach (String id in list.CreaturesID)
                {
                    if (id == ID)
                    {
                        GroupNum = gr;
                        CreNum = cr;
                        Update();
                        return;
                    }
                    cr++;
                }
                gr++;
                cr = 0;
            }
        }

        /// <summary>
        /// The creature's model is built on demand; if it is still null, the old copy is already
        /// gone and nothing is shown.
        /// </summary>
        public static void PlaceGO(Creature cre)
        {
            if (GOactor != null) { GameObject.Destroy(GOactor); GOactor = null; }

            if (cre.GO == null) cre.MakeGO();

            if (cre.GO != null)
            {
                // The copy is parented to BestiaryPos with its local position at the origin and
                // its scale at 1, so it appears where the bestiary camera looks.
                GOactor = GameObject.Instantiate(cre.GO);
                GOactor.transform.SetParent(GD.gameparams.BestiaryPos.transform);
                GOactor.transform.localPosition = new Vector3();
                GOactor.transform.localRotation = new Quaternion();
                GOactor.transform.localScale = new Vector3(1, 1, 1);
            }
        }

        /// <summary>
        /// Actor variant: copies the actor's mainGO and switches off the object of every particle
        /// system in the copy; unlike the creature variant it leaves the scale as copied.
        /// </summary>
        public static void PlaceGO(Actor a)
        {
            if (GOactor != null) { GameObject.Destroy(GOactor); GOactor = null; }
           
                GOactor = GameObject.Instantiate(a.mainGO);

                ParticleSystem[] particles = GOactor.GetComponentsInChildren<ParticleSystem>();
                foreach (ParticleSystem part in particles)
                {
                    part.gameObject.SetActive(false);
                }

                GOactor.transform.SetParent(GD.gameparams.BestiaryPos.transform);
                GOactor.transform.localPosition = new Vector3();
                GOactor.transform.localRotation = new Quaternion();
        }

        /// <summary>
        /// Runs once; returns early with no lists. CreNum -1 makes the first NextCreature land on
        /// entry 0 of group 0, and the loop then steps until it reaches a known creature in a
        /// bestiary group. A caller must first check that such a creature exists, as
        /// CheckMouseClick does.
        /// </summary>
        public static void Initialize()
        {
            if (initiated) return;
            if (GD.campaign.CreaturesLists.Count == 0) return;
            GroupNum = 0;
            CreNum = -1;
            initiated = true;
            do { NextCreature(); } while (GD.campaign.CreaturesLists[GroupNum].Bestiary == false || party.KnownCreature(GroupNum, CreNum) == false);
            Update();
        }

        public static void CheckMouseClick()
        {
            // Only the detail window's visibility is checked; both windows are shown and hidden
            // together by MakeVisible.
            if (Win.visible == false) return;

            string IDover = gui.ButtonOver;

            // Closing all windows does not return, so the rest of the method still runs for the
            // same click.
            if (IDover == butClose.ID)
            {
                if (input.mc1)
                {
                    gui.CloseAllWindows();
                }
            }

            // Navigation is blocked until a creature of a bestiary group is known, because the step
            // loops below would never find a target.
            if (!GD.campaign.CreaturesLists.Any(l => l != null && l.Bestiary && party.KnownGroup(l))) return;

            if (initiated == false) Initialize();

            if (input.mc1)
            {
                int i = 0;
                
                // A group click selects that group with CreNum -1 and rewrites IDover as the Next
                // button, so the Next loop below steps to the group's first known creature (or
                // further on if the group has none).
                for (int j = 0; j < 30; j++)
                {
                    if (IDover == butGroups[j].ID)
                    {
                        GroupNum = crelists[j];
                        CreNum = -1;
                        IDover = butNext.ID;
                    }
                }

                // A creature click sets CreNum directly; as IDover is then neither Prev nor Next,
                // no step loop runs.
                for (int j = 0; j < 30; j++)
                {
                    if (IDover == butCreatures[j].ID)
                    {
                        CreNum = knownformlist[j];
                    }
                }

                if (IDover == butPrev.ID)
                {
                    // Each step loop repeats until it lands on a known creature in a bestiary
                    // group, passing over non-bestiary groups and unknown entries.
                    do { PrevCreature(); i ++; } while (GD.campaign.CreaturesLists[GroupNum].Bestiary == false || party.KnownCreature(GroupNum, CreNum) == false);
                }

                if (IDover == butNext.ID)
                {
                    do { NextCreature(); i ++; } while (GD.campaign.CreaturesLists[GroupNum].Bestiary == false || (party.KnownCreature(GroupNum, CreNum) == false));
                }

                Update();

            }
        }

        /// <summary>
        /// Steps to the next entry and wraps from the last creature of the last group back to group
        /// 0. A non-bestiary group moves on to the next group's first entry, wrapping after the
        /// last, so the caller's loop must keep stepping.
        /// </summary>
        public static void NextCreature()
        {
            if (party.KnownCreatures.size == 0) { Update(); return; }

            if (GD.campaign.CreaturesLists[GroupNum].Bestiary == false)
            {
                GroupNum = (GroupNum + 1) % GD.campaign.CreaturesLists.Count;
                CreNum = 0;
                return;
            }

            // With 3 groups, GroupNum 2 and CreNum at its group's last index, the selection wraps
            // to group 0, entry 0; in group 1 it would move to group 2, entry 0.
            if (GD.campaign.CreaturesLists[GroupNum].CreaturesID.Count - 1 == CreNum && GD.campaign.CreaturesLists.Count - 1 == GroupNum)
            {
                CreNum = 0;
                GroupNum = 0;
                return;
            }
            if (GD.campaign.CreaturesLists[GroupNum].CreaturesID.Count - 1 == CreNum || GD.campaign.CreaturesLists[GroupNum].Bestiary == false)
            {
                CreNum = 0;
                GroupNum++;
                return;
            }
            CreNum++;
        }

        /// <summary>
        /// Mirror of NextCreature: steps back one entry, moving to the previous group's last entry
        /// and wrapping from group 0, entry 0 to the last group's last entry.
        /// </summary>
        public static void PrevCreature()
        {
            if (party.KnownCreatures.size == 0) { Update(); return; }

            if (GD.campaign.CreaturesLists[GroupNum].Bestiary == false)
            {
                // Adding Count keeps the modulo non-negative: with 3 groups, group 0 gives (0 - 1
                // + 3) % 3 = 2.
                GroupNum = (GroupNum - 1 + GD.campaign.CreaturesLists.Count) % GD.campaign.CreaturesLists.Count;
                CreNum = GD.campaign.CreaturesLists[GroupNum].CreaturesID.Count - 1;
                return;
            }

            if (CreNum == 0 && GroupNum == 0)
            {
                GroupNum = GD.campaign.CreaturesLists.Count - 1;
                CreNum = GD.campaign.CreaturesLists[GroupNum].CreaturesID.Count - 1;
                return;
            }
            if (CreNum == 0)
            {
                GroupNum -- ;
                CreNum = GD.campaign.CreaturesLists[GroupNum].CreaturesID.Count - 1;
                return;
            }
            CreNum--;
        }

        /// <summary>
        /// Blanks the name, traits, stats and skills; Power, resistances and the list buttons keep
        /// their previous texts.
        /// </summary>
        public static void NoKnownCreatures()
        {
            Name.text = "No known creatures";
            for (int i = 1; i <= 6; i++)
            {
                TraitNum[i].text = string.Empty;
                TraitStr[i].text = string.Empty;
            }
            for (int i = 1; i <= 11; i++)
            {
                StatNum[i].text = string.Empty;
                StatStr[i].text = string.Empty;
            }
            for (int i = 1; i <= 12; i++)
            {
                Skill[i].text = string.Empty;
                SkillNum[i].text = string.Empty;
            }
        }

        public static bool Visible()
        {
            return Win.visible;
        }

        /// <summary>
        /// The bestiary camera is switched together with both windows, and Update refreshes the
        /// contents after they are shown.
        /// </summary>
        public static void MakeVisible(bool vis)
        {
            if (Visible() == vis) return;

            GD.gameparams.BestiaryCam.SetActive(vis);
            Win.visible = vis;
            WinLists.visible = vis;
            Update();
        }

    }
}
