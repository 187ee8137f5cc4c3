/*
 * Hidden trap that reveals GOtoActivate when a party member comes within Distance or detects it.
 * Update runs only in GameMode 1. On its first pass it restores traps already listed in
 * party.TunredOnList and records the trap's position. After that it calls Check each time the
 * accumulated AppSpeed reaches 30. Activate enables the object and records UnitID so the trap
 * stays revealed.
 */
using UnityEngine;
using System;

namespace ZaldaLio
{
    public class Trap : MonoBehaviour
    {
        public GameObject GOtoActivate;
        public bool Magical;
        public bool Reactivable;
        public bool Finished;
        public bool StayActive;
        public bool Active;
        public bool ActiveChecked;
        public int Difficulty;
        public int Distance;
        float Timer;
        public string UnitID;
        public Vector2 pos;

        void Start()
        {
        }

        void Update()
        {
            if (GD.GameMode == 1)
            {
                // Runs once per trap, and captures the position that CheckDetection uses.
                if (Active == false && ActiveChecked == false)
                {
                    if (party.TunredOnList.Contains(UnitID))
                    {
                        Activate();
                    }
                    ActiveChecked = true;
                    pos = mt.V3toV2(transform.position);
                }

                Timer += time.AppSpeed;
                if (Timer >= 30)
                {
                    Check();
                    Timer = 0;
                }
            }
        }

        public void Check()
        {
            // Active traps skip both the proximity and detection tests.
            if (Active == true)
                return;

            foreach (Actor a in party.chars)
            {
                if (mt.Distance(a.pos, mt.V3toV2(transform.position)) < Distance)
                {
                    Activate();
                }
            }

            foreach (Actor a in party.chars)
            {
                if (CheckDetection(a))
                {
                    Activate();
                    new GuiFloatingText("Trap Detected!", a, 200, col.orange, 0, 4, null, new Size(150, 30));
                }
            }
        }


        /// <summary>
        /// The actor must be able to see the trap, and Per + mt.rnd(30) - 2 × distance must exceed
        /// Difficulty. With Per 50, distance 10 and Difficulty 40, the random term has to be above
        /// 10.
        /// </summary>
        public bool CheckDetection(Actor a)
        {
            int b = party.GetPartySkillLevel("Traps") * 10;
            if (a.Per + mt.rnd(30) - mt.Distance(a.pos, pos) * 2 > Difficulty && a.CanSee(pos))
            {
                return true;
            }
            return false;
        }

        public void Activate()
        {
            GOtoActivate.SetActive(true);
            party.TunredOnList.Add(UnitID);
            Active = true;
        }
    }
}
