/*
 * Holds named integer variables and manages the party's two lists of them, campaign and adventure.
 * Vars are read and written as two-word lines. The static helpers copy defaults from GD.adventure
 * and GD.campaign into the party, then find, read and change values by exact name.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using JsonFx.Json;
using Vectrosity;

namespace ZaldaLio
{
    public class Var // XML save
    {
        public string name;
        public int value;

        public Var() { }
        /// <summary>
        /// gamenam is not stored.
        /// </summary>
        public Var(string gamenam,string nam, int val)
        {
            name = nam;
            value = val;
        }

        /// <summary>
        /// Format 0 turns underscores in the first word back into spaces, so Write's output
        /// round-trips.
        /// </summary>
        public Var(string line, int Format = 0)  // from files
        {
            List<string> val = sr.WordsFromLine(line);
            if (Format == 0)
            {
                name = val[0].Replace("_", " ");
                value = mt.GetInt(val[1]);
            }
        }

        public string PartyWrite()
        {
            return name + " " + mt.GetString(value);
        }
        /// <summary>
        /// The value word is cast to int, dropping any fraction: 3.7 becomes 3.
        /// </summary>
        public void PartyRead(string s)
        {
            name = sr.FirstWord(s);
            value = (int)mt.GetNum(sr.Word(s, 2));
        }

        public string Write()
        {
            return name.Replace(" ", "_") + " " + mt.GetString(value);
        }
        public override string ToString()
        {
            return name + " " + value;
        }

        // party : adventure and campaign

        /// <summary>
        /// Adds the adventure's vars the party does not hold yet; those loaded from its save keep
        /// their values (party.ResetLists empties the list for a new party).
        /// </summary>
        public static void CopyAdventureList()
        {
            foreach (Var v in GD.adventure.VarList)
            {
                if (GetPartyAdventureVar(v.name)==null) party.AdventureVars.Add(new Var(null, v.name, v.value));
            }
        }
        /// <summary>
        /// Clears CampaignVars before refilling, and each entry is a new Var, so later changes
        /// never touch GD.campaign.VarList.
        /// </summary>
        public static void CopyCampaignList()
        {
            party.CampaignVars.Clear();
            foreach (Var v in GD.campaign.VarList)
            {
                if (GetPartyAdventureVar(v.name) == null) party.CampaignVars.Add(new Var(null, v.name, v.value));
            }
        }

        public static Var GetPartyAdventureVar(string n)
        {
            foreach (Var xv in party.AdventureVars)
            { if (n == xv.name) return xv; }
            return null;
        }
        public static Var GetPartyCampaignVar(string n)
        {
            foreach (Var xv in party.CampaignVars)
            { if (n == xv.name) return xv; }
            return null;
        }
        /// <summary>
        /// Campaign vars are searched first, so a name held in both lists resolves to the campaign
        /// one; the match is exact and case-sensitive.
        /// </summary>
        public static Var GetPartyVar(string n)
        {
            foreach (Var xv in party.CampaignVars)
            { if (n == xv.name) return xv; }
            foreach (Var xv in party.AdventureVars)
            { if (n == xv.name) return xv; }
            return null;
        }

        /// <summary>
        /// There is no null check, so an unknown name throws NullReferenceException here and in
        /// Set, Plus and Minus.
        /// </summary>
        public static int GetValue(string n)
        {
            Var v = Var.GetPartyVar(n);
            return v.value;
        }
        public static void Set(string n, int v)
        { Var.GetPartyVar(n).value = v; }
        public static void Plus(string n, int v)
        { Var.GetPartyVar(n).value += v; }
        public static void Minus(string n, int v)
        { Var.GetPartyVar(n).value -= v; }

    }
}
