/*
 * Band groups creature IDs under one leader. It shows the leader as a marker in the editor, spawns
 * Actors for the band during play, and steps through a small state machine stored in Action. The
 * constructors and AddBand gather creIDs and then call FindLeader, which moves the chosen leader
 * out of creIDs into LeaderID. ShowInEditor then builds the marker and BandsWin.Update refreshes
 * the list. DecideAction runs the band in play, and MakeActors turns the IDs into actors. Save and
 * the StreamReader constructor share a format of "*Key" lines, each followed by its value lines
 * and ending at "*EndBand".
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.IO;

namespace ZaldaLio {
	public class Band {
		public Vector2 pos;
		public List<Actor> actors = new List<Actor>();
		public bool UseScripts;
		public bool Respawn;
		public bool Camp;
		public bool Encounter;
		public bool Placed;
		public Script StartScript;
		public Script EndScript;
		public string CombatText = string.Empty;
		/// <summary>
		/// Formation widens the spawn radius in MakeActors to 8 + Formation * 3, so Formation 2
		/// spreads actors within 14.
		/// </summary>
		public int Formation;
		/// <summary>
		/// Action is the state read by DecideAction. This class sets -1 (band finished, all
		/// processing stops), 0 (waiting for the party), 1 (triggered) and 4 (actors returning
		/// home).
		/// </summary>
		public int Action;
		/// <summary>
		/// ReturnTimer is set to 240 on entering state 4 and drops by time.AppSpeed on each
		/// DecideAction call.
		/// </summary>
		public float ReturnTimer;

		public GameObject go;
		public string ID;
		/// <summary>
		/// After FindLeader or SetLeader, the leader's ID is kept out of creIDs, so code that wants
		/// every member must add LeaderID back.
		/// </summary>
		public string LeaderID;
		/// <summary>
		/// LeaderGOName holds the name of the creature whose model was last copied into go.
		/// ShowInEditor rebuilds the marker when the leader's name differs from it.
		/// </summary>
		public string LeaderGOName;
		/// <summary>
		/// creIDs may hold the same ID more than once, and MakeActors makes one actor per entry.
		/// </summary>
		public List<string> creIDs = new List<string>();

		public Band() {
			ID = GD.GenerateID("BAND");
		}

		/// <summary>
		/// Only Chars whose creID resolves to a creature are added.
		/// </summary>
		public Band(List<Char> lst) {
			ID = GD.GenerateID("BAND");
			AddChars(lst);
			FindLeader();
			ShowInEditor();
			BandsWin.Update();
		}

		/// <summary>
		/// IDs are added unchecked. FindLeader and GetPower skip any that resolve to no creature.
		/// </summary>
		public Band(List<string> lst) {
			ID = GD.GenerateID("BAND");
			creIDs.AddRange(lst);
			FindLeader();
			ShowInEditor();
			BandsWin.Update();
		}

		/// <summary>
		/// A line starting with '*' selects the key, and every following plain line is a value for
		/// it until the next key. The reader is left just after "*EndBand", so the caller can go on
		/// reading the next object from the same stream.
		/// </summary>
		public Band(StreamReader file) {
			actors = new List<Actor>();
			CombatText = string.Empty;
			creIDs = new List<string>();
			string s;
			string read = string.Empty;
			bool stop = false;
			while (!stop) {
				s = file.ReadLine();
				if (s == null) {
					stop = true;
					break;
				}
				if (s.Count() > 0 && s[0] == '*') {
					read = s.Replace("*", string.Empty);
				} else {
					if (read == "ID") {
						ID = s;
					}
					if (read == "pos") {
						pos = mt.GetVector2(s);
					}
					if (read == "Formation") {
						Formation = mt.GetInt(s);
					}
					if (read == "Respawn") {
						Respawn = mt.GetBool(s);
					}
					if (read == "Camp") {
						Camp = mt.GetBool(s);
					}
					if (read == "UseScripts") {
						UseScripts = mt.GetBool(s);
					}
					if (read == "LeaderID") {
						LeaderID = s;
					}
					// Member IDs whose creature cannot be found are dropped while loading.
					if (read == "creIDs") {
						Creature c = GD.GetCreature(s);
						if (c != null) {
							creIDs.Add(s);
						}
					}
					// Save writes an empty line after "*StartScript". That line lands here and
					// triggers the branch, and then the Script reads its own lines from the same
					// reader.
					if (read == "StartScript") {
						StartScript = new Script(file);
					}
					if (read == "EndScript") {
						EndScript = new Script(file);
					}
					if (read == "CombatText") {
						CombatText = sr.GetTextFromFile(file);
						// Clearing the key stops lines left over after the text reader returns
						// from being read as more CombatText.
						read = string.Empty;
					}
				}
				// This is checked after each line, the key line included, so "*EndBand" ends the
				// loop at once. An empty ID read from the file is replaced by a fresh one.
				if (read == "EndBand") {
					stop = true;
					if (ID == string.Empty) {
						ID = GD.GenerateID("BAND");
					}
				}
			}
		}

		public void DecideAction() {
			if (Action == -1) {
				return;
			}
			// Once every actor is dead, the band is queued for XP and reward and set to -1. Later
			// calls return at the top, so it is queued only once.
			if (AllDead()) {
				CD.KilledBandsForXP.Add(this);
				CD.KilledBandsForReward.Add(this);
				Action = -1;
			}

			if(Placed && Action == 1) {
				foreach(Actor a in actors) {
					// While triggered, each dead actor may come back near the band's position on a
					// random roll scaled by time.AppSpeed.
					if(a.Dead && mt.rndf(10) < 20 * time.AppSpeed) {
						a.Resurrect(mt.FindAccessibleV2(pos, 5, 0f));
						CD.ActivateActors();
					}
				}
			}

			// Any party character within 90 of the band's position triggers it.
			if(Action == 0) {
				foreach(Actor c in party.chars) {
					if(mt.Distance(pos, c.pos) < 90f) {
						Action = 1;
					}
				}
			}

			// On the first trigger no actors exist yet. A map encounter with the party's average
			// position within 40 is retired instead of being spawned.
			if (!Placed && Action > 0) {
				if (GD.map.Encounters.Contains(this) && mt.Distance(pos, party.AveragePartyPosition()) < 40) {
					Action = -1;
				} else {
					MakeActors();
				}
				return;
			}
			if(Placed && Action == 2) {
				int away = 0;
				foreach (Actor c in party.alive) {
					if (mt.Distance(pos, c.pos) > 50) {
						away++;
					}
				}
				// Living party members farther than 50 are counted against the living count. On a
				// match the actors head back and a 240 timer starts.
				if (away == party.alive.Count) {
					foreach (Actor a in actors) {
						a.ReturnToBandPos();
					}
					Action = 4;
					ReturnTimer = 240;
				}
			}
			// When the countdown runs out, every actor is sent back to its start position and
			// revived if dead, and the band waits again in state 0.
			if (Placed && Action == 4) {
				ReturnTimer -= time.AppSpeed;
				if (ReturnTimer < 0) {
					Action = 0;
					foreach (Actor a in actors) {
						a.pos = a.startpos;
						a.Action = 0;
						if (a.Dead) {
							a.Resurrect(mt.FindAccessibleV2(pos, 5, 0f));
							CD.ActivateActors();
						}
					}
				}
				// Whatever the timer says, the band is back to 0 once every actor is within 10 of
				// its position. With no actors this count is 0 == 0, which also resets it.
				int atbase = 0;
				foreach (Actor a in actors) {
					if(mt.Distance(a.pos, pos) < 10) {
						atbase++;
					}
				}
				if(atbase == actors.Count) {
					Action = 0;
				}
			}
		}

		/// <summary>
		/// Only the leader is checked; members in creIDs are not.
		/// </summary>
		public bool HadUniqueCreature() {
			Creature c = GD.GetCreature(LeaderID);
			if(c != null) {
				return c.Unique;
			}
			return false;
		}

		/// <summary>
		/// An empty actor list counts as not dead, so a band that has not spawned is never reported
		/// killed.
		/// </summary>
		public bool AllDead() {
			if (actors.Count == 0) {
				return false;
			}
			foreach (Actor a in actors) {
				if (!a.Dead) {
					return false;
				}
			}
			return true;
		}

		public void Act() {
			if (Action == -1) {
				return;
			}
		}

		/// <summary>
		/// Counts bands on the current map that are neither retired nor wiped out.
		/// </summary>
		public static int AliveCount() {
			int r = 0;
			foreach (Band b in GD.map.Bands) {
				if (b.Action != -1 && !b.AllDead()) {
					r++;
				}
			}
			return r;
		}

		/// <summary>
		/// The other band's leader joins as a plain member, and FindLeader then picks again among
		/// everyone, this band's leader included. The other band's CombatText replaces this one
		/// only if it is not blank or a single space. That check sits inside the loop, so it only
		/// happens when that band has at least one creID.
		/// </summary>
		public void AddBand(Band b) {
			if (b.LeaderID != null) {
				creIDs.Add(b.LeaderID);
			}
			foreach(string i in b.creIDs) {
				creIDs.Add(i);
				if(b.CombatText != null && b.CombatText != string.Empty && b.CombatText != " ") {
					CombatText = b.CombatText;
				}
			}
			FindLeader();
			ShowInEditor();
			BandsWin.Update();
		}

		/// <summary>
		/// Adds the leader's power to the power of every member, skipping IDs with no creature.
		/// </summary>
		public int GetPower() {
			int retval = 0;
			Creature c = GD.GetCreature(LeaderID);
			if (c != null) retval += c.GetPower();
			foreach (string i in creIDs) {
				c = GD.GetCreature(i);
				if (c != null) retval += c.GetPower();
			}
			return retval;
		}

		public int GetLevel() {
			return mt.GetBandLevel(GetPower());
		}

		/// <summary>
		/// If several Chars carry combat text, the last non-blank one wins.
		/// </summary>
		public void AddChars(List<Char> lst) {
			foreach (Char c in lst) {
				if (GD.GetCreature(c.creID) != null) {
					creIDs.Add(c.creID);
					if(c.CombatText != null && c.CombatText != string.Empty && c.CombatText != " ") {
						CombatText = c.CombatText;
					}
				}
			}
		}

		/// <summary>
		/// The old leader goes back into creIDs and one copy of the new ID is taken out, which
		/// keeps the leader and the member list apart.
		/// </summary>
		public void SetLeader(string id) {
			creIDs.Add(LeaderID);
			creIDs.Remove(id);
			LeaderID=id;
			ShowInEditor();
		}

		/// <summary>
		/// Any unique creature beats every non-unique one. Within that, the highest level wins and
		/// ties are broken at random. IDs with no creature are skipped, so when none has one the band
		/// is left with no leader. An empty creIDs leaves the leader unchanged.
		/// </summary>
		public void FindLeader() {
			if(creIDs.Count == 0) {
				return;
			}
			bool unique=false;
			int maxlvl = -10;
			List<Creature> possibleCreatures = new List<Creature>();
			// The current leader is put back into the pool so it competes and may be chosen again.
			if (LeaderID != null) {
				creIDs.Add(LeaderID);
				LeaderID = null;
			}
			foreach (string i in creIDs) {
				Creature c = GD.GetCreature(i);
				if (c != null) {
					int l = c.GetLevel();
					// The first unique creature wipes the candidates and sets the level floor to
					// its own. For members at non-unique level 5, unique level 2 and unique level
					// 3, the list goes [u2] then [u3], and the level-5 creature is skipped.
					if (c.Unique && !unique) {
						possibleCreatures.Clear();
						possibleCreatures.Add(c);
						maxlvl = l;
						unique = true;
					}else{
						if(!c.Unique && unique) {
							continue;
						}
						if (l > maxlvl) {
							possibleCreatures.Clear();
							possibleCreatures.Add(c);
							maxlvl = l;
						} else if (l == maxlvl) {
							possibleCreatures.Add(c);
						}
					}
				}
			}
			if (possibleCreatures.Count == 0) {
				return;
			}
			LeaderID = possibleCreatures[mt.rnd(possibleCreatures.Count-1)].ID;
			// This removes one copy of the winner from creIDs, so a duplicated ID stays a member
			// as well.
			creIDs.Remove(LeaderID);
		}

		/// <summary>
		/// If no leader can be found, the band is removed from the map as well as from view.
		/// Otherwise the leader's model is copied into go, set at the band's position with a random
		/// yaw of 180 ± 90, flattened to 0.9 in height, and parented under GD.BandsGO.
		/// </summary>
		public void ShowInEditor(bool useless=true) {
			if(LeaderID==null || LeaderID == string.Empty) {
				FindLeader();
			}
			if (LeaderID == null || LeaderID == string.Empty) {
				RemoveInEditor();
				return;
			}
			Creature c = GD.GetCreature(LeaderID);
			mt.d("leader "+GD.GetCreatureName(LeaderID));
			if(c != null) {
				// The marker is rebuilt when the leader creature has no model or when the leader
				// has changed since the last build.
				if(c.GO == null || c.Name!=LeaderGOName) {
					UnityEngine.Object.Destroy(go);
					go = null;
					c.MakeGO();
					LeaderGOName = c.Name;
				}
				if (c.GO != null) {
					if (go == null) {
						go = UnityEngine.Object.Instantiate(c.GO);
					}
					go.SetActive(true);
					go.transform.position = mt.V2toV3(pos);
					go.transform.eulerAngles = new Vector3(0f, 180 + mt.srnd(-90, 90), 0f);
					go.transform.localScale = new Vector3(c.Scale, c.Scale * 0.9f, c.Scale);
					go.transform.parent = GD.BandsGO.transform;
				}else {
					RemoveInEditor();
					return;
				}
			}
		}

		/// <summary>
		/// A position the pathfinder cannot reach retires the band. Otherwise each leader or member
		/// ID with a loadable model becomes an enemy Actor at a random reachable point near the
		/// band. The actor's startpos is kept for the resets in state 4, and it is registered in
		/// CD.ActorsList.
		/// </summary>
		public void MakeActors() {
			if (!pf.PointAccessible(pos)) {
				Action = -1;
				return;
			}
			actors.Clear();
			List<string> possiblecreatureids = new List<string>();
			possiblecreatureids.Add(LeaderID);
			possiblecreatureids.AddRange(creIDs);
			foreach (string s in possiblecreatureids) {
				Creature c = GD.GetCreature(s);
				if(c == null) {
					continue;
				}
				if (c.GO==null) {
					c.MakeGO();
				}
				if(c.GO == null) {
					continue;
				}
				Actor a = new Actor();
				a.SetCreature(c);
				a.ActType = 3;
				a.band = this;
				a.pos = mt.FindAccessibleV2(pos, 8 + Formation * 3, 0f);
				a.startpos = a.pos;
				a.EnemyBase = true;
				CD.ActorsList.Add(a);
				actors.Add(a);
				// Only the leader speaks the combat text, and only until the party's
				// EndedCombatTalks records this band's ID.
				if (CombatText != null && CombatText != string.Empty && CombatText != " " && c.ID==LeaderID && !party.EndedCombatTalks.Contains(ID)) {
					a.TalksInCombat = true;
					a.CombatTalk = CombatText;
				}
			}

			// Placed is set even when no actor could be made.
			Placed = true;
		}

		public void RemoveInEditor() {
			if (go != null) {
				UnityEngine.Object.Destroy(go);
			}
			if (GD.map.Bands.Contains(this)) {
				GD.map.Bands.Remove(this);
			}
		}

		/// <summary>
		/// Only creIDs count, not the leader. Each creature's share is truncated separately, so
		/// power 45 at XPrate 1.5 gives 67.
		/// </summary>
		public int GetXP() {
			int r = 0;
			foreach(string s in creIDs) {
				Creature c = GD.GetCreature(s);
				if(c != null) {
					r += (int)(c.GetPower() * GD.campaign.XPrate);
				}
			}
			return r;
		}

		/// <summary>
		/// Each creID gets its own "*creIDs" key. A script block is written only when the script
		/// exists, with an empty line before it that the loader uses to start reading it.
		/// </summary>
		public void Save(StreamWriter file) {
			file.WriteLine("*ID");
			file.WriteLine(ID);
			file.WriteLine("*pos");
			file.WriteLine(mt.GetString(pos));
			file.WriteLine("*Formation");
			file.WriteLine(mt.GetString(Formation));
			file.WriteLine("*Respawn");
			file.WriteLine(mt.GetBoolString(Respawn));
			file.WriteLine("*Camp");
			file.WriteLine(mt.GetBoolString(Camp));
			file.WriteLine("*UseScripts");
			file.WriteLine(mt.GetBoolString(UseScripts));
			file.WriteLine("*LeaderID");
			file.WriteLine(LeaderID);
			foreach(string s in creIDs) {
				file.WriteLine("*creIDs");
				file.WriteLine(s);
			}
			file.WriteLine("*CombatText");
			sr.WriteTextToFile(file, CombatText);

			if (StartScript!=null) {
				file.WriteLine("*StartScript");
				file.WriteLine();
				StartScript.Save(file);
			}
			if (EndScript != null) {
				file.WriteLine("*EndScript");
				file.WriteLine();
				EndScript.Save(file);
			}
			file.WriteLine("*EndBand");
		}

		/// <summary>
		/// Splits the leader and members at random into halves of sizes n - n/2 and n/2. Five IDs
		/// give 3 to b1 and 2 to b2. The level difference b1 minus b2 must not exceed trydif, which
		/// rises by 1 after each run of 101 failed tries. This band then takes over b1's members,
		/// and b2 is returned placed near it.
		/// </summary>
		public Band Divide() {
			Band b1 = new Band();
			Band b2 = new Band();
			List<string> lst = new List<string>();
			List<string> l1 = new List<string>();
			List<string> l2 = new List<string>();
			lst.Add(LeaderID);
			lst.AddRange(creIDs);
			bool lvldif = false;
			int trydif = 0;
			int c = lst.Count / 2;
			int tries = 0;
			do {
				tries++;
				// The bands of a failed try are dropped, and their markers with them.
				b1.RemoveInEditor();
				b2.RemoveInEditor();
				l2.Clear();
				l1.Clear();
				foreach (string s in lst) {
					l2.Add(s);
				}
				for(int i = 0; i < c; i++) {
					string s = l2[mt.rnd(l2.Count - 1)];
					l1.Add(s);
					l2.Remove(s);
				}
				b1 = new Band(l2);
				b2 = new Band(l1);
				if (b1.GetLevel() - b2.GetLevel() <= trydif) {
					lvldif = true;
				}
				if (tries > 100) {
					tries = 0;
					trydif++;
				}
			} while (!lvldif);
			// The combat text follows whichever half received the old leader.
			if(CombatText != string.Empty) {
				if (b1.LeaderID == LeaderID || b1.creIDs.Contains(LeaderID)) {
					b1.CombatText = CombatText;
				}
			}
			if(CombatText != string.Empty) {
				if (b2.LeaderID == LeaderID || b2.creIDs.Contains(LeaderID)) {
					b2.CombatText = CombatText;
				}
			}
			// Emptying this band lets AddBand rebuild it from b1 alone. b1's own marker is then
			// dropped.
			LeaderID = null;
			CombatText = string.Empty;
			creIDs.Clear();
			AddBand(b1);
			b1.RemoveInEditor();
			b2.pos = mt.rndV2(pos, 5, 0f);
			b2.Camp = Camp;
			return b2;
		}
	}
}
