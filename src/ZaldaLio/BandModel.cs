/*
 * BandModel is a template for random bands. It holds a list of leaders, a weighted creature table
 * and a power window given as fractions of the budget. It is loaded from and saved to the campaign
 * folder in "*Key"/value form. GenerateBand sets a power budget and spends it on a leader first
 * and then on weighted members in the window. It repeats until the mix passes a composition test
 * or 1000 tries have passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;

namespace ZaldaLio {
	public class BandModel {
		public string Name;
		public string ID;
		/// <summary>
		/// pmin and pmax are fractions of the power budget. A budget of 400 gives a window of 44 to
		/// 100.
		/// </summary>
		public float pmin = 0.11f;
		public float pmax = 0.25f;
		public int lvlmin;
		public int lvlmax = 15;
		public int Formation;
		public List<string> Leaders = new List<string>();
		/// <summary>
		/// Maps each creature ID to its selection weight.
		/// </summary>
		public Dictionary<string, int> Creatures = new Dictionary<string, int>();
		public Color color;

		public BandModel() {
			Name = GD.GenerateID("Band");
			ID = GD.GenerateID("BNDMDL");
			color = col.Randomize();
		}

		public BandModel(string filename) {
			pmin = 0.11f;
			pmax = 0.25f;
			lvlmax = 15;
			Leaders = new List<string>();
			Creatures = new Dictionary<string, int>();
			// Leaders whose creature cannot be found are skipped. Creatures entries are added
			// unchecked, and Dictionary.Add throws on a repeated key.
			StreamReader file = new StreamReader(Dir.CAMPAIGN + filename);
			string s;
			string read = string.Empty;
			int n = 0;
			bool stop = false;
			while (!stop) {
				s = file.ReadLine();
				if (s == null) {
					stop = true;
					break;
				} else if (s.Count() > 0 && s[0] == '*') {
					read = s.Replace("*", string.Empty);
					n = 0;
				} else {
					if (read == "Name") {
						Name = s;
					}
					if (read == "ID") {
						ID = s;
					}
					if (read == "pmin") {
						pmin = mt.GetNum(s);
					}
					if (read == "pmax") {
						pmax = mt.GetNum(s);
					}
					if (read == "lvlmin") {
						lvlmin = mt.GetInt(s);
					}
					if (read == "lvlmax") {
						lvlmax = mt.GetInt(s);
					}
					if (read == "Leaders") {
						Creature c = GD.GetCreature(s);
						if (c != null) {
							Leaders.Add(s);
						}
					}
					if (read == "Creatures") {
						KeyValuePair<string, int> KV = mt.GetKeyStingInt(s);
						Creatures.Add(KV.Key, KV.Value);
					}
				}
				if (read == "EndBandModel") {
					stop = true;
				}
			}
			file.Close();
		}

		/// <summary>
		/// The budget is the base power for the level plus a random 25 to 100. The member window is
		/// taken from what remains after the leader's power.
		/// </summary>
		public Band GenerateBand(int level, int seed = -1) {
			mt.d("Generating Band " + Name + "   L" + level);
			bool stop = false;
			Band retval = null;
			int trycount = 0;
			if (seed >= 0) {
				mt.SetSeed(seed);
			} else {
				mt.SetSeed(mt.rnd(10000));
			}
			while (!stop) {
				int ranged = 0;
				retval = new Band();
				float pow = mt.GetBandBasePower(level) + mt.rnd(25, 100);
				List<string> lst = new List<string>();
				retval.LeaderID = SelectLeaderID(pow);
				if(retval.LeaderID != null) {
					pow -= GD.GetCreature(retval.LeaderID).GetPower();
				}
				string tmpc = null;
				float minp = pow * pmin;
				float maxp = pow * pmax;
				while (pow > 0 && Creatures.Count > 0) {
					tmpc = SelectCreatureID(minp, maxp);
					// A pick that drives the budget to zero or below is not added, but it still
					// ends the loop.
					pow -= GD.GetCreature(tmpc).GetPower();
					if (pow > 0) {
						retval.creIDs.Add(tmpc);
						// The counter named ranged counts members whose Ranged flag is false.
						if (!GD.GetCreature(tmpc).Ranged) {
							ranged++;
						}
					}
				}
				retval.Formation = Formation;
				int cnt = retval.creIDs.Count;
				// A try passes with at least 3 such members when there are 5 or more, at least 2
				// when there are 3 or 4, and at least 1 when there are fewer than 3. For example,
				// 4 members with 2 pass.
				if ((cnt >= 5 && ranged >= 3) || (cnt < 5 && ranged >= 2) || (cnt < 3 && ranged >= 1)) {
					stop = true;
				}
				trycount++;
				// After 1000 failed tries, the last band made is kept.
				if (trycount > 1000) {
					mt.d("1000 tries for band");
					stop = true;
				}
				mt.SetSeed(mt.rnd(10000));
			}
			retval.FindLeader();
			return retval;
		}

		/// <summary>
		/// A leader is eligible when its power lies strictly inside the window. With no eligible
		/// leader, the first listed one is used.
		/// </summary>
		public string SelectLeaderID(float pow) {
			if (Leaders.Count == 0) {
				return null;
			}
			List<string> l = new List<string>();
			foreach (string s in Leaders) {
				int p = GD.GetCreature(s).GetPower();
				if (p > pmin * pow && p < pmax * pow) {
					l.Add(s);
				}
			}
			if (l.Count > 0) {
				return l[mt.srnd(0, l.Count - 1)];
			}
			return Leaders[0];
		}

		/// <summary>
		/// If the window fits too few creatures, it grows by 10 on each side. A weighted pick
		/// follows: with weights 3 and 1 and a roll of 2, 2 - 3 = -1 selects the first creature. An
		/// empty table returns null.
		/// </summary>
		public string SelectCreatureID(float minp, float maxp) {
			Dictionary<string, int> l = new Dictionary<string, int>();
			bool foundSomething = false;
			while (!foundSomething) {
				l.Clear();
				foreach (KeyValuePair<string, int> kv in Creatures) {
					int p = GD.GetCreature(kv.Key).GetPower();
					if (p > minp && p < maxp) {
						l.Add(kv.Key, kv.Value);
					}
				}
				// The window widens by 10 on each side until more than one creature fits, or
				// until every entry of Creatures fits when it has fewer than two.
				if (l.Count > 1 || l.Count == Creatures.Count) {
					foundSomething = true;
				}else {
					minp -= 10;
					maxp += 10;
				}
			}
			int tmpi = 0;
			foreach (KeyValuePair<string, int> kv in l) {
				tmpi += kv.Value;
			}
			int r = mt.srnd(tmpi);
			string prevt = null;
			foreach (KeyValuePair<string, int> kv in l) {
				r -= kv.Value;
				prevt = kv.Key;
				if (r <= 0) {
					return kv.Key;
				}
			}
			return prevt;
		}

		public void Save() {
			// The file name comes from Name, so renaming a model saves it to a new file.
			StreamWriter file = new StreamWriter(Dir.CAMPAIGN + Name + ".bandmodel");
			file.WriteLine("*Name");
			file.WriteLine(Name);
			file.WriteLine("*ID");
			file.WriteLine(ID);
			file.WriteLine("*pmin");
			file.WriteLine(mt.GetString(pmin));
			file.WriteLine("*pmax");
			file.WriteLine(mt.GetString(pmax));
			file.WriteLine("*lvlmin");
			file.WriteLine(mt.GetString(lvlmin));
			file.WriteLine("*lvlmax");
			file.WriteLine(mt.GetString(lvlmax));
			foreach (string s in Leaders) {
				file.WriteLine("*Leaders");
				file.WriteLine(s);
			}
			foreach (KeyValuePair<string, int> kv in Creatures) {
				file.WriteLine("*Creatures");
				file.WriteLine(mt.GetLineFromKeystringInt(kv));
			}
			file.WriteLine("*EndBandModel");
			file.Close();
		}
	}
}
