using System.Collections.Generic;
using UnityEngine;

namespace ZaldaLio
{
	/// <summary>
	/// Moving, sight, the model and what is shown of an actor.
	/// Sight reaches 20 + Per / 2 units (+10% for Alertness, +5% a level of Scout sight), less the
	/// target's Sneaking percent, and needs a free line on the sight map (pf.sightline). Melee reach
	/// is Range (1.6) plus both actors' radius (0.4 times their scale); a shot needs the target
	/// within Range and in sight.
	/// The models are built as Creature.MakeGO does (parts, materials, armour pieces); a missing
	/// prefab gives a plain object. Portraits and the character window image are renders of the
	/// picture cameras into textures (blank with the stand-in renderer).
	/// </summary>
	public partial class Actor
	{
		public Vector2 facing = new Vector2(0, -1);
		bool moving;
		float animLock;
		string curAnim;
		Animation anim;
		Animator animator;
		Transform boneWeaponR, boneWeaponL;
		GameObject baseGO;
		GameObject arrowGO;

		const string WeaponRPath = "Armature/Mover_Controller/UpperBody_Controller/Hips/Pelvis/Spline/Ribs/Shoulder_R/Arm_Upper_R/Arm_Lower_R/Hand_R/Weapon_R";
		const string WeaponLPath = "Armature/Mover_Controller/UpperBody_Controller/Hips/Pelvis/Spline/Ribs/Shoulder_L/Arm_Upper_L/Arm_Lower_L/Hand_L/Weapon_L";

		static float Dist(Vector2 a, Vector2 b)
		{
			return (a - b).magnitude;
		}

		float Scale()
		{
			if (pc != null) return pc.size;
			if (cre != null) return cre.Scale;
			return 1f;
		}

		float Radius()
		{
			return 0.4f * Scale();
		}

		#region moving

		/// <summary>
		/// A move order to dest along the path map: Action 1 while there is a path (0 when dest
		/// cannot be reached); the attack target is dropped.
		/// </summary>
		public void FindPath(Vector2 dest)
		{
			Target = null;
			forcedTarget = false;
			holdGround = false;
			Move = dest;
			path = ComputePath(dest);
			Action = path.Count > 0 ? 1 : 0;
		}

		List<Vector2> ComputePath(Vector2 dest)
		{
			List<Vector2> direct = new List<Vector2> { dest };
			if (GD.map == null || GD.map.pathmap == null) return direct;
			return pf.FindPath(pos, dest);
		}

		void FollowPath()
		{
			if (Immobile && !InParty())
			{
				path.Clear();
				return;
			}
			float speed = MoveSpeed;
			if (AdaptSpeed != null && !AdaptSpeed.Dead && AdaptSpeed != this && AdaptSpeed.MoveSpeed < speed) speed = AdaptSpeed.MoveSpeed;
			float step = speed * Dt;
			while (step > 0 && path.Count > 0)
			{
				Vector2 next = path[0];
				float d = Dist(pos, next);
				Face(next);
				if (d <= step)
				{
					pos = next;
					path.RemoveAt(0);
					step -= d;
				}
				else
				{
					pos += (next - pos) / d * step;
					step = 0;
				}
				moving = true;
			}
		}

		void Chase()
		{
			repathTimer -= Dt;
			if (path.Count == 0 || repathTimer <= 0 || Dist(chaseDest, Target.pos) > 1.5f)
			{
				repathTimer = 0.5f;
				chaseDest = Target.pos;
				path = ComputePath(Target.pos);
			}
			FollowPath();
		}

		void Face(Vector2 p)
		{
			Vector2 d = p - pos;
			float m = d.magnitude;
			if (m > 0.01f) facing = d / m;
		}

		bool InReach(Actor t, float slack = 1f)
		{
			if (t == null) return false;
			float d = Dist(pos, t.pos);
			if (Ranged) return d <= Range * slack && CanSee(t);
			return d <= (Range + Radius() + t.Radius()) * slack;
		}

		/// <summary>
		/// Carries out the current Action for one tick: walks the path (1), goes for the target
		/// (2) until in reach, or strikes it (3) each time the attack time is reached. Stunned
		/// actors do nothing.
		/// </summary>
		public void Act()
		{
			moving = false;
			if (Dead) return;
			if (HP <= 0)
			{
				Die();
				return;
			}
			animLock -= Dt;
			if (CheckEffect("Stunned") != null) return;
			if (Action != 1) Separate();
			switch (Action)
			{
				case 1:
					FollowPath();
					if (path.Count == 0)
					{
						Action = 0;
						AdaptSpeed = null;
					}
					break;
				case 2:
					if (!ValidFoe(Target))
					{
						SetTarget(null);
						break;
					}
					if (InReach(Target))
					{
						Action = 3;
						path.Clear();
						if (attackProgress < TimeAtt * 0.4f) attackProgress = TimeAtt * 0.4f;
						break;
					}
					if (holdGround)
					{
						SetTarget(null);
						break;
					}
					if (!Immobile || InParty()) Chase();
					break;
				case 3:
					if (!ValidFoe(Target))
					{
						SetTarget(null);
						break;
					}
					if (!InReach(Target, 1.2f))
					{
						Action = 2;
						break;
					}
					Face(Target.pos);
					float speed = Mathf.Max(5f, Spd - Target.Mov + CD.BaseNumber);
					attackProgress += speed * CD.CombatSpeed * time.AppSpeed;
					if (TimeAtt > 0 && attackProgress >= TimeAtt)
					{
						attackProgress = 0;
						AttackTarget(Target);
					}
					break;
			}
		}

		// Actors do not stand in one another: one closer than both radii steps aside (2 units a
		// second), where the path map allows.
		void Separate()
		{
			if (Immobile && !InParty()) return;
			foreach (Actor o in CD.ActiveList)
			{
				if (o == null || o == this || o.Dead || o.Buried) continue;
				float min = Radius() + o.Radius();
				Vector2 d = pos - o.pos;
				float m = d.magnitude;
				if (m >= min) continue;
				Vector2 dir = m > 0.001f ? d / m : new Vector2(-facing.y, facing.x);
				Vector2 np = pos + dir * Mathf.Min(min - m, 2f * Dt);
				if (GD.map == null || pf.PointAccessible(np)) pos = np;
			}
		}

		public void ReturnToBandPos()
		{
			SetTarget(null);
			Control = false;
			FindPath(startpos);
		}

		#endregion

		#region sight

		float SightRange()
		{
			float r = 20f + Per * 0.5f;
			if (BonusBool("Alertness")) r *= 1.1f;
			r *= 1f + 0.05f * GetSkillLevel("Scout sight");
			return Mathf.Max(3f, r);
		}

		public bool CanSee(Actor target)
		{
			if (target == null) return false;
			if (target == this) return true;
			if (Dead) return false;
			float hide = Mathf.Clamp(target.Sneaking, 0f, 100f);
			float range = SightRange() * (1f - hide / 100f);
			if (Dist(pos, target.pos) > range) return false;
			return LineOfSight(target.pos);
		}

		public bool CanSee(Vector2 point, float extra = 0)
		{
			if (Dead) return false;
			if (Dist(pos, point) > SightRange() + extra) return false;
			return LineOfSight(point);
		}

		static bool LineOfSight(Vector2 from, Vector2 to)
		{
			if (GD.gameparams == null) return true;
			return pf.sightline(from, to);
		}

		bool LineOfSight(Vector2 to)
		{
			return LineOfSight(pos, to);
		}

		#endregion

		#region display

		public void Show()
		{
			visible = true;
			if (mainGO != null && !mainGO.activeSelf) mainGO.SetActive(true);
		}

		public void Hide()
		{
			visible = false;
			if (mainGO != null && mainGO.activeSelf) mainGO.SetActive(false);
			if (arrowGO != null) arrowGO.SetActive(false);
		}

		/// <summary>
		/// Puts the model where the actor is, turned the way it looks, with the animation of what
		/// it does (Idle, Run, the weapon's combat stance, Death).
		/// </summary>
		public void Animate()
		{
			if (mainGO == null) return;
			mainGO.transform.position = mt.V2toV3(pos);
			mainGO.transform.eulerAngles = new Vector3(0, Mathf.Atan2(facing.x, facing.y) * Mathf.Rad2Deg, 0);
			if (animator != null)
			{
				animator.SetBool("Moving", moving);
				animator.SetBool("Dead", Dead);
				animator.SetInteger("Action", Action);
				animator.SetFloat("Speed", MoveSpeed);
			}
			if (Dead)
			{
				PlayAnim("Death", false);
				return;
			}
			if (animLock > 0) return;
			if (moving) PlayAnim("Run", true);
			else if (Action == 3) PlayAnim(CombatAnim(), true);
			else PlayAnim("Idle", true);
		}

		string CombatAnim()
		{
			equip w = EquipedW[(int)slot.Weapon];
			if (w != null && w.model.wpn != null && !string.IsNullOrEmpty(w.model.wpn.AnimCombat)) return w.model.wpn.AnimCombat;
			return "Combat1";
		}

		void PlayAnim(string name, bool loop)
		{
			if (string.IsNullOrEmpty(name) || name == curAnim) return;
			curAnim = name;
			if (anim != null)
			{
				anim[name].wrapMode = loop ? WrapMode.Loop : WrapMode.Once;
				anim.Play(name);
			}
			if (animator != null) animator.Play(name, 0, 0f);
		}

		void PlayAttackAnim()
		{
			equip w = EquipedW[(int)slot.Weapon];
			string a = Ranged ? "BowAttack1" : "Attack1";
			if (w != null && w.model.wpn != null && w.model.wpn.AnimAttacks.Count > 0) a = w.model.wpn.GetRandomAnimationName();
			curAnim = null;
			PlayAnim(a, false);
			if (animator != null) animator.SetTrigger("Attack");
			animLock = 0.5f;
		}

		public void StopAllAnimations()
		{
			attackProgress = 0;
			animLock = 0;
			moving = false;
			curAnim = null;
			PlayAnim(Dead ? "Death" : "Idle", !Dead);
		}

		public void SetTrailActive(bool on)
		{
			if (TrailGO != null) TrailGO.SetActive(on);
		}

		public void CameraFollow()
		{
			if (GD.cam == null) return;
			GD.cam.lookvec = mt.V2toV3C(pos) + new Vector3(0, 1.9f, 0);
		}

		/// <summary>
		/// A marker over the target of a selected party member while it attacks.
		/// </summary>
		public void PlaceTargetArrow()
		{
			bool show = InParty() && selected && !Dead && (Action == 2 || Action == 3) && Target != null && Target.mainGO != null && Target.visible;
			if (!show)
			{
				if (arrowGO != null && arrowGO.activeSelf) arrowGO.SetActive(false);
				return;
			}
			if (arrowGO == null)
			{
				GameObject proto = Resources.Load("TargetArrow") as GameObject;
				arrowGO = proto != null ? GameObject.Instantiate(proto) : new GameObject("TargetArrow");
			}
			if (!arrowGO.activeSelf) arrowGO.SetActive(true);
			arrowGO.transform.position = Target.mainGO.transform.position + new Vector3(0, 2.4f * Target.Scale(), 0);
		}

		/// <summary>
		/// The actor's own HP panel, if it has one, shows while TargetTimer (seconds, set when the
		/// mouse is over it) runs.
		/// </summary>
		public void UpdateHPpanel()
		{
			if (TargetTimer > 0) TargetTimer -= time.AppSpeed2 / 60f;
			if (HPpanel != null) HPpanel.visible = TargetTimer > 0 && visible && !Dead;
		}

		/// <summary>
		/// Colours the base under a party member: its chosen base colour, darker when not selected.
		/// </summary>
		public void MakeBasesColor()
		{
			if (mainGO == null) return;
			if (baseGO == null)
			{
				Transform t = FindChild(mainGO.transform, "Base");
				if (t != null) baseGO = t.gameObject;
				else
				{
					baseGO = new GameObject("Base");
					baseGO.transform.SetParent(mainGO.transform, false);
					baseGO.transform.localPosition = new Vector3(0, 0.05f, 0);
					baseGO.AddComponent<MeshRenderer>();
				}
			}
			Renderer r = baseGO.GetComponent<Renderer>();
			if (r == null) return;
			Color c;
			if (pc != null)
			{
				c = pc.BaseColor;
				if (!selected) c = new Color(c.r * 0.5f, c.g * 0.5f, c.b * 0.5f, 1f);
				c.a = 1f;
			}
			else c = Enemy ? col.red : col.green;
			r.material.color = c;
		}

		#endregion

		#region model

		/// <summary>
		/// Builds the model (and, for a party member, the portrait). PortraitDone is set, so the
		/// frames that wait for portraits go on; a character not yet in the party keeps it clear,
		/// so its portrait slot is filled once it joins.
		/// </summary>
		public void MakeCharacterAndPortrait()
		{
			BuildModel();
			if (pc != null) MakePortrait();
			PortraitDone = pc == null || InParty();
		}

		/// <summary>
		/// The model of a party member: its parts (head, hair, eyes... or the creature it was made
		/// from), its armour pieces and weapons.
		/// </summary>
		public void PartyCharModel()
		{
			BuildModel();
		}

		/// <summary>
		/// Renders the character for the character window, and clears CharCustomWin.RemakeImage.
		/// </summary>
		public void MakeCharWinImage()
		{
			GameObject cam = GD.gameparams != null ? GD.gameparams.CharTexCam : null;
			Texture2D tex = Render(cam, 340, 340);
			if (CharCustomWin.CharImage != null)
			{
				CharCustomWin.CharImage.texture = tex;
				CharCustomWin.CharImage.Update();
			}
			CharCustomWin.RemakeImage = false;
		}

		void MakePortrait()
		{
			GameObject cam = GD.gameparams != null ? GD.gameparams.CharPictureCam : null;
			Texture2D tex = Render(cam, 128, 128);
			pc.portrait = tex;
			int i = party.chars.IndexOf(this) + 1;
			if (i >= 1 && i < Portraits.imgPortrait.Length && Portraits.imgPortrait[i] != null)
			{
				Portraits.imgPortrait[i].texture = tex;
				Portraits.imgPortrait[i].Update();
			}
		}

		// A copy of the model at the portrait place, seen by camGO's camera, read into a texture.
		Texture2D Render(GameObject camGO, int w, int h)
		{
			Texture2D tex = new Texture2D(w, h, TextureFormat.RGB24, false);
			Camera cam = camGO != null ? camGO.GetComponent<Camera>() : null;
			if (cam != null)
			{
				GameObject copy = null;
				if (mainGO != null && GD.portraitGO != null)
				{
					copy = GameObject.Instantiate(mainGO);
					copy.transform.SetParent(GD.portraitGO.transform, false);
					copy.transform.localPosition = Vector3.zero;
					copy.SetActive(true);
				}
				cam.Render();
				tex.ReadPixels(new Rect(0, 0, w, h), 0, 0);
				if (copy != null) GameObject.DestroyImmediate(copy);
			}
			tex.Apply();
			return tex;
		}

		void BuildModel()
		{
			bool active = InParty() || (mainGO != null ? mainGO.activeSelf : visible);
			if (lightGO != null) lightGO.transform.SetParent(null, true);
			foreach (Effect e in effects) e.DestroyParticleGOs();
			DestroyWeaponGOs();
			if (arrowGO != null) GameObject.Destroy(arrowGO);
			arrowGO = null;
			if (mainGO != null) GameObject.Destroy(mainGO);
			baseGO = null;

			mainGO = pc != null ? BuildPartyGO() : BuildCreatureGO();
			mainGO.name = Name != string.Empty ? Name : "Actor";
			if (!InParty() && GD.CreaturesGO != null) mainGO.transform.SetParent(GD.CreaturesGO.transform, true);
			mainGO.transform.position = new Vector3(pos.x, mainGO.transform.position.y, pos.y);

			FindBones();
			MakeWeaponGOs();
			if (lightGO != null)
			{
				lightGO.transform.SetParent(mainGO.transform, false);
				lightGO.transform.localPosition = Vector3.zero;
			}
			if (pc != null) MakeBasesColor();
			curAnim = null;
			mainGO.SetActive(active);
		}

		GameObject BuildCreatureGO()
		{
			if (cre == null) return new GameObject("Actor");
			if (cre.GO == null) cre.MakeGO();
			GameObject go = cre.GO != null ? GameObject.Instantiate(cre.GO) : new GameObject(cre.Name);
			ModelSpecials ms = go.GetComponent<ModelSpecials>();
			float s = cre.Scale;
			go.transform.localScale = new Vector3(s, (ms != null && ms.Humanoid) ? s * 0.9f : s, s);
			return go;
		}

		GameObject BuildPartyGO()
		{
			List<string> lines = pc.GetPartLines();
			partsmodel pm = partsmodel.GetPartsModelCre(pc.PartsModel);
			GameObject proto = null;
			if (pm != null && !string.IsNullOrEmpty(pm.gameobject)) proto = Resources.Load(pm.gameobject) as GameObject;
			if (proto == null) proto = Resources.Load("PartyChar") as GameObject;
			GameObject go = proto != null ? GameObject.Instantiate(proto) : new GameObject("PartyChar");
			if (EquipedArmor != null && EquipedArmor.model.arm != null)
			{
				ArmorModel am = EquipedArmor.model.arm;
				lines.AddRange(am.BaseParts);
				int shape = (pc.BodyShape >= 1 && pc.BodyShape < am.Parts.Length && am.Parts[pc.BodyShape] != null) ? pc.BodyShape : 1;
				if (am.Parts[shape] != null) lines.AddRange(am.Parts[shape]);
			}
			if (pm != null) ApplyParts(go, pm, lines);
			float s = pc.size;
			go.transform.localScale = new Vector3(s, s, s);
			return go;
		}

		/// <summary>
		/// As Creature.MakeGO: only the rig, the fixed nodes (Front, Head, Anim) and the objects
		/// named by the part lines stay active, each with its material and colours.
		/// </summary>
		static void ApplyParts(GameObject go, partsmodel pm, List<string> lines)
		{
			List<part> parts = new List<part>();
			foreach (string l in lines)
			{
				if (string.IsNullOrEmpty(l) || sr.WordsFromLine(l).Count < 4) continue;
				part p = new part(pm.name, l);
				if (p.GOname != null) parts.Add(p);
			}
			Transform[] all = go.GetComponentsInChildren<Transform>(true);
			Dictionary<string, bool> on = new Dictionary<string, bool>();
			foreach (Transform t in all) on[t.gameObject.name] = false;
			foreach (Transform t in all)
			{
				if (t == go.transform) continue;
				string n = t.gameObject.name;
				if (n == "Armature")
				{
					foreach (Transform t2 in t.gameObject.GetComponentsInChildren<Transform>(true)) on[t2.gameObject.name] = true;
				}
				if (n == "Armature" || n == "Front" || n == "Head" || n == "Anim") on[n] = true;
				foreach (part p in parts)
				{
					if (n != p.GOname) continue;
					on[n] = true;
					if (string.IsNullOrEmpty(p.material)) continue;
					Material m = Resources.Load(p.material) as Material;
					Renderer r = t.gameObject.GetComponent<Renderer>();
					if (m == null || r == null) continue;
					r.material = GameObject.Instantiate(m);
					if (p.material.Contains("_col"))
					{
						r.material.SetColor("_NewColor", p.color.GetColor());
						r.material.SetColor("_NewColor2", p.color2.GetColor());
					}
					else r.material.color = p.color.GetColor();
				}
			}
			foreach (Transform t in all)
			{
				if (t != go.transform) t.gameObject.SetActive(on[t.gameObject.name]);
			}
			go.SetActive(true);
		}

		static Transform FindChild(Transform root, string name)
		{
			foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
			{
				if (t != root && t.gameObject.name == name) return t;
			}
			return null;
		}

		/// <summary>
		/// Finds the bones effects and weapons hang on: Front (BoneFront, the model itself when it
		/// has none) and the weapon hands; and the model's animation.
		/// </summary>
		public void FindBones()
		{
			if (mainGO == null) return;
			Transform root = mainGO.transform;
			BoneFront = FindChild(root, "Front");
			if (BoneFront == null) BoneFront = root;
			boneWeaponR = root.Find(WeaponRPath);
			if (boneWeaponR == null) boneWeaponR = FindChild(root, "Weapon_R");
			if (boneWeaponR == null) boneWeaponR = FindChild(root, "Hand_R");
			if (boneWeaponR == null) boneWeaponR = root;
			boneWeaponL = root.Find(WeaponLPath);
			if (boneWeaponL == null) boneWeaponL = FindChild(root, "Weapon_L");
			if (boneWeaponL == null) boneWeaponL = FindChild(root, "Hand_L");
			if (boneWeaponL == null) boneWeaponL = root;

			anim = mainGO.GetComponent<Animation>();
			if (anim == null)
			{
				Transform a = root.Find("Anim");
				if (a != null) anim = a.gameObject.GetComponent<Animation>();
			}
			if (anim == null) anim = mainGO.GetComponentInChildren<Animation>();
			if (anim != null)
			{
				foreach (AnimationState s in anim) s.speed = 1.3f;
			}
			animator = mainGO.GetComponentInChildren<Animator>();
		}

		void MakeWeaponGOs()
		{
			DestroyWeaponGOs();
			if (mainGO == null) return;
			for (int h = 1; h <= 2; h++)
			{
				equip e = EquipedW[h];
				if (e == null || e.model == null || e.model.wpn == null || e.model.wpn.Natural) continue;
				GameObject proto = Resources.Load(e.model.Name) as GameObject;
				GameObject g = proto != null ? GameObject.Instantiate(proto) : new GameObject(e.model.Name);
				Transform bone = h == 2 || e.model.wpn.holdhand == 2 ? boneWeaponL : boneWeaponR;
				if (bone == null) bone = mainGO.transform;
				g.transform.SetParent(bone, false);
				g.transform.localPosition = Vector3.zero;
				g.transform.localEulerAngles = Vector3.zero;
				float ws = cre != null ? cre.WpnScale : 1f;
				g.transform.localScale = new Vector3(ws, ws, ws);
				WeaponGO[h] = g;
			}
			if (WeaponGO[1] != null && EquipedW[1] != null && !EquipedW[1].model.wpn.Ranged)
			{
				GameObject proto = Resources.Load("WeaponTrail") as GameObject;
				TrailGO = proto != null ? GameObject.Instantiate(proto) : new GameObject("WeaponTrail");
				TrailGO.transform.SetParent(WeaponGO[1].transform, false);
				TrailGO.transform.localPosition = Vector3.zero;
				TrailGO.SetActive(false);
			}
		}

		void DestroyWeaponGOs()
		{
			for (int h = 1; h < WeaponGO.Length; h++)
			{
				if (WeaponGO[h] != null) GameObject.Destroy(WeaponGO[h]);
				WeaponGO[h] = null;
			}
			if (TrailGO != null) GameObject.Destroy(TrailGO);
			TrailGO = null;
		}

		#endregion
	}
}
