/*
 * Represents one application of an EffectType to an actor, with its own power, timer and particle
 * objects; each method that needs type data looks it up again by Name. The scaling helpers turn a
 * base number into a value proportional to power, and the VS variants first reduce power by the
 * affected actor's Mfoc and MagicProtection. The aura methods scan actors within the type's
 * AuraDist around the bearer, always leaving the bearer out. AuraGive hands the received effect to
 * actors that lack it, AuraReceivedCheck drops that effect once no giver is near, and AuraAction
 * deals drain or radiant damage.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZaldaLio
{
	public class Effect
	{
		public string Name;

		public float power;

		public float timer;

		public float auratime;

		public float testtime;

		public int type;

		public List<GameObject> GOlist;

		public Actor target;

		public Actor affected;

		public Vector2 pos;

		public float area;

		public bool AffectEnemies;

		/// <summary>
		/// timer is set only for a positive tim and otherwise stays 0. target, pos and area are
		/// left at their defaults.
		/// </summary>
		public Effect(Actor a, string nam, float tim, float pow, int typ = 0)
		{
			affected = a;
			Name = nam;
			if (tim > 0f)
			{
				timer = tim;
			}
			power = pow;
			type = typ;
		}

		public float Num(float num)
		{
			float num2 = power;
			// Result is num × power / (BaseSpellNumber + 10). If BaseSpellNumber is 10 and power
			// is 20, num 6.7 gives 6.7.
			num = num / (CD.BaseSpellNumber + 10f) * num2;
			return num;
		}

		public int Int(float num)
		{
			float num2 = power;
			int num3 = mt.RoundNearest(num / (CD.BaseSpellNumber + 10f) * num2, 1);
			// The floor of 1 makes even a weak effect show and apply at least +1.
			if (num3 < 1)
			{
				num3 = 1;
			}
			return num3;
		}

		public float NumVS(float num)
		{
			// Effective power is power + (BaseSpellNumber + 15) − Mfoc − MagicProtection. With
			// BaseSpellNumber 10, power 25, Mfoc 20 and protection 5, that is 25, so num comes
			// back unchanged.
			float num2 = power + (CD.BaseSpellNumber + 15f) - (float)affected.Mfoc - affected.MagicProtection;
			num = num / (CD.BaseSpellNumber + 15f) * num2;
			return num;
		}

		public int IntVS(float num)
		{
			float num2 = power + (CD.BaseSpellNumber + 15f) - (float)affected.Mfoc - affected.MagicProtection;
			// Unlike Int, there is no floor, so a well-protected target can get 0 or a negative
			// value.
			int num3 = mt.RoundNearest(num / (CD.BaseSpellNumber + 15f) * num2, 1);
			return num3;
		}

		public float NumTime(float num)
		{
			float num2 = power;
			return num / (CD.BaseSpellNumber + 10f) * num2 * time.AppSpeed;
		}

		public float NumSec(float num)
		{
			float num2 = power;
			// Same as Num, scaled by one sixtieth of time.AppSpeed; NumTime above uses the full
			// AppSpeed.
			return num / (CD.BaseSpellNumber + 10f) * num2 * (time.AppSpeed / 60f);
		}

		public float NumSecVS(float num)
		{
			float num2 = power + (CD.BaseSpellNumber + 15f) - (float)affected.Mfoc - affected.MagicProtection;
			return num / (CD.BaseSpellNumber + 15f) * num2 * (time.AppSpeed / 60f);
		}

		public string GetLine()
		{
			EffectType effectType = GetEffectType();
			// Power is truncated to a whole number inside the brackets. FastHeal replaces the
			// whole line, and the stat and trait types append a signed amount from Int.
			string text = "(" + (int)power + ")    " + effectType.ShownName(this);
			if (effectType.Name == "FastHeal")
			{
				text = " Healing ";
			}
			if (effectType.Name == "IncreaseTrait")
			{
				text = text + " +" + Int(2.1f);
			}
			if (effectType.Name == "IncreaseStat")
			{
				text = text + " +" + Int(6.7f);
			}
			if (effectType.Name == "ImproveWeapon")
			{
				text = text + " +" + Int(6.7f);
			}
			if (effectType.Name == "DecreaseTrait")
			{
				text = text + " -" + Int(2.1f);
			}
			if (effectType.Name == "DecreaseStat")
			{
				text = text + " -" + Int(6.7f);
			}
			return text;
		}

		public void AuraAction()
		{
			EffectType effectType = GetEffectType();
			bool aEnemy = false;
			if (effectType.Name == "Draining_Aura")
			{
				aEnemy = true;
			}
			// Draining_Aura flips the side flag passed to ActorsInArea compared with other auras.
			// The bearer is then removed from the list.
			List<Actor> list = Actor.ActorsInArea(affected.pos, effectType.AuraDist, affected.Enemy != aEnemy);
			list.Remove(affected);
			int num = 0;
			foreach (Actor item in list)
			{
				// Each actor in range that fails MagicResistTest takes 1 direct damage, and the
				// bearer gains 1 HP per hit, so three failures give +3 HP.
				if (effectType.Name == "Draining_Aura" && !item.MagicResistTest(this))
				{
					Damage.DoDirect(item, 1f);
					num++;
				}
			}
			if (effectType.Name == "Draining_Aura" && num > 0)
			{
				affected.HP += num;
			}
			if (effectType.Name == "Radiant_Aura")
			{
				affected.MagicDmgArea(1.6f, 2.6f, power, affected.pos, effectType.AuraDist, 10).Execute();
			}
		}

		public void AuraGive()
		{
			EffectType effectType = GetEffectType();
			EffectType effectType2 = EffectType.GetEffectType(effectType.AuraReceiveName);
			// Which side receives the effect depends on whether the received type is Negative.
			List<Actor> list = Actor.ActorsInArea(affected.pos, effectType.AuraDist, affected.Enemy != effectType2.Negative);
			list.Remove(affected);
			foreach (Actor item in list)
			{
				// Actors that already carry the effect are skipped, so the existing effect keeps
				// running rather than being stacked or reset.
				if (item.CheckEffect(effectType.AuraReceiveName) == null)
				{
					// The given effect runs for 40 with power + AuraPower, and its auratime is
					// AuraTime multiplied by 1000.
					Effect effect = item.AddEffect(effectType.AuraReceiveName, 40f, power + effectType.AuraPower);
					effect.auratime = effectType.AuraTime * 1000f;
				}
			}
		}

		public void AuraReceivedCheck()
		{
			EffectType effectType = GetEffectType();
			EffectType effectType2 = EffectType.GetEffectType(effectType.AuraGiverName);
			List<Actor> list = Actor.ActorsInArea(affected.pos, effectType.AuraDist, affected.Enemy != effectType2.Negative);
			list.Remove(affected);
			bool flag = false;
			foreach (Actor item in list)
			{
				if (item.CheckEffect(effectType.AuraGiverName) != null)
				{
					flag = true;
				}
			}
			// With no giver in range the bearer removes this effect by Name; otherwise auratime is
			// refilled, so the effect lasts as long as a giver stays near.
			if (!flag)
			{
				affected.RemoveEffect(Name, true);
			}
			else
			{
				auratime = effectType.AuraTime * 1000f;
			}
		}

		public void MakeWeaponParticles(Actor a)
		{
			if (Name == "ImproveWeapon")
			{
				// Needs an item in slot 1 of the used weapon. type indexes stat.DamageName to
				// choose the particles.
				if (a.wpn[a.UsedWeapon, 1] == null)
				{
					return;
				}
				int size = a.wpn[a.UsedWeapon, 1].model.wpn.Size;
				if (a.WeaponGO[1] != null)
				{
					WeaponParticles component = a.WeaponGO[1].GetComponent<WeaponParticles>();
					if (component != null)
					{
						component.ApplyParticles(stat.DamageName[type]);
					}
				}
			}
		}

		public void DestroyParticleGOs()
		{
			if (GOlist != null)
			{
				foreach (GameObject GO in GOlist)
				{
					// Each object is queued on GD.DestroyList and its emission rate is set to 0.
					// GOlist is then cleared, so a second call does nothing.
					GD.DestroyList.Add(GO);
					ParticleSystem component = GO.GetComponent<ParticleSystem>();
					if (component != null)
					{
						ParticleSystem.EmissionModule emission = component.emission;
						emission.rate = 0f;
					}
				}
			}
			GOlist = null;
		}

		public EffectType GetEffectType()
		{
			return EffectType.GetEffectType(Name);
		}
	}
}
