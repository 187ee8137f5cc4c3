/*
 * Describes an accessory's suffix and the stat bonuses it grants. Type comes from ChooseRandom or
 * is assigned directly. MakeAccessory then maps it to three stat indices in Stat[1..3] and spreads
 * points over Sadd[1..3]. Index 0 of both arrays is never used, and ApplyMods and GetStatsString
 * read these arrays only meaningfully after MakeAccessory.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

namespace ZaldaLio
{
	public class AccessoryStats
	{
	public string Type;

		public int Level;

		public int[] Stat = new int[4];
		public int[] Sadd = new int[4];

	public AccessoryStats ()
		{
	}

		public string GetName (string n)
		{
			return n+" of "+Type;
		}
		public void ChooseRandom ()
		{
			List<string> tys = new List<string>();

			tys.Add("Speed");
			tys.Add("Constitution");
			tys.Add("Willpower");
			tys.Add("Magic");
			tys.Add("Protection");
			tys.Add("the Archer");
			tys.Add("the Warrior");
			tys.Add("the Fighter");
			tys.Add("the Rogue");
			tys.Add("the Erudite");
			tys.Add("the Scout");

			// Picks an index into the eleven suffixes; GetName later builds names such as n + " of
			// the Scout".
			int t = mt.rnd(0, tys.Count-1);
			Type = tys[t];

		}

		public void MakeAccessory (int lvl)
		{
		Level = lvl;

			if (Type == "Speed")
			{
				Stat[1] = 7;
				Stat[2] = 8;
				Stat[3] = 4;
			}

			if (Type == "Constitution")
			{
				Stat[1] = 6;
				Stat[2] = 1;
				Stat[3] = 2;
			}

			if (Type == "Willpower")
			{
					Stat[1] = 11;
					Stat[2] = 2;
					Stat[3] = 9;
			}

			if (Type == "Magic")
			{
				Stat[1] = 10;
				Stat[2] = 2;
				Stat[3] = 11;
			}

			// The spelling Protected gets the same indices as Protection.
			if (Type == "Protection" || Type == "Protected")
			{
				Stat[1] = 4;
				Stat[2] = 6;
				Stat[3] = 8;
			}

			if (Type == "the Archer")
			{
				Stat[1] = 3;
				Stat[2] = 9;
				Stat[3] = 7;
			}
			if (Type == "the Warrior")
			{
				Stat[1] = 5;
				Stat[2] = 6;
				Stat[3] = 1;
			}
			if (Type == "the Fighter")
			{
				Stat[1] = 3;
				Stat[2] = 4;
				Stat[3] = 5;
			}
			if (Type == "the Rogue")
			{
				Stat[1] = 7;
				Stat[2] = 3;
				Stat[3] = 5;
			}
			if (Type == "the Erudite")
			{
				Stat[1] = 11;
				Stat[2] = 2;
				Stat[3] = 10;
			}

			if (Type == "the Scout")
			{
				Stat[1] = 9;
				Stat[2] = 8;
				Stat[3] = 4;
			}


		// Hands out Level+1 points round-robin to Sadd[1], Sadd[2] and Sadd[3]: Level 4 gives 5
		// points, split 2, 2 and 1. Sadd is not cleared first, so a second call adds to the
		// earlier totals.
		int count = 0;
		int g=0;
		 do
		{
			count++;
			g++;
			if (g==4)
			g=1;
			
				Sadd[g]++;
		}
		while(count<=Level);

	}

		public void ApplyMods (Actor a)
		{
			// Each Stat entry is used as an index into the actor's stat array, and the matching
			// Sadd value is added there.
			a.Stat[Stat[1]] = a.Stat[Stat[1]] + Sadd[1];
			a.Stat[Stat[2]] = a.Stat[Stat[2]] + Sadd[2];
			a.Stat[Stat[3]] = a.Stat[Stat[3]] + Sadd[3];
		}

	public string GetStatsString ()

		{
			return stat.StatsAbrev[Stat[1]]+" +"+Sadd[1]+", "+stat.StatsAbrev[Stat[2]]+" +"+Sadd[2]+", "+stat.StatsAbrev[Stat[3]]+" +" + Sadd[3];
		}
	}
}
