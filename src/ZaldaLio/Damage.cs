/*
 * Resolves one hit or area hit against actors and applies its effects. A Damage either names one
 * Target or describes an area by pos, Dist and Enemy alignment, and Execute walks CD.ActorsList to
 * hit each match. Direct damage is applied as given. Physical damage is reduced by the target's
 * defences and passed through GetFinalDamage. Magical damage goes through mt.IntSpellVS. Each hit
 * then subtracts HP, adds injuries from GetInjuries and plays sound, particles and floating text;
 * the summed physical damage can heal the attacker through DrainHits.
 */
using System.Text;
using UnityEngine;

namespace ZaldaLio {
    public class Damage {
        public Vector2 pos;
        public bool         Enemy   = false;
        public Actor    Target  = null;
        public Actor    Attacker;
        public int     Type1;
        public int     Type2;
        public float dmgb = 0;
        /// <summary>
        /// With the default -1, only Target is hit, as long as distances are non-negative.
        /// </summary>
        public float  Dist = -1;
        public int injuriesAdded = 0;
        public bool Direct = false;
        public bool Magical = false;
        public float mul = 0;
        public float Time = 0;
        public float Power = 0;
        public float draining = 0;
        public Damage() { }
        public Damage(Actor trg, float db, int tp1, int tp2, Actor atker, int inj = 0) { Target = trg; Type1 = tp1; Type2 = tp2; dmgb = db; Attacker = atker; injuriesAdded = inj; }
        public Damage(bool enemy, float db, Vector2 ps, float dst, int tp1, int tp2, Actor atker, int inj = 0 ) { this.Enemy = enemy; this.dmgb = db; this.pos = ps; Dist = dst; Type1 = tp1;  Type2 = tp2; this.Attacker = atker; this.injuriesAdded = inj; }
        /// <summary>
        /// Single-target raw damage: Execute skips all resistances and injuries for it.
        /// </summary>
        public Damage(Actor trg, float db) { Target = trg; Direct = true; dmgb = db; }

        public static Damage Magic(Actor trg, float avgdmg, float pow, int res1, int res2, Actor atker) { return new Damage(trg, avgdmg, res1, res2, atker) { Power = pow, Magical = true }; }
        public static Damage Magic(bool align, float db, Vector2 ps, float dst, int res1, int res2, Actor atker, float pow) { return new Damage(align, db, ps, dst, res1, res2, atker) { Power = pow, Magical = true }; }

        /// <summary>
        /// Builds a direct hit and applies it at once; the caller never sees the Damage object.
        /// </summary>
        public static void DoDirect(Actor trg, float db) {
            Damage d = new Damage();
            d.Direct = true;
            d.Target = trg;
            d.dmgb = db;
            d.Execute();
        }
        /// <summary>
        /// Returns the total damage over all actors hit; an actor that is both Target and in the
        /// area is still hit once.
        /// </summary>
        public int Execute() {
            int inj = 0;
            int dmg = 0;
            int indmg = 0;

            float d1 = dmgb;

            foreach (Actor a in CD.ActorsList) {
                if (a == Target || (!a.Dead && a.Fights && a.Enemy == Enemy && mt.Distance(a.pos, pos) < Dist)) {
                        // Direct damage is truncated to an integer, and inj stays 0 because it is
                        // only set on the non-direct path.
                        if (Direct) dmg = (int)dmgb;
                        if (!Direct) {

                            if (!Magical) {
                                float dmg1 = d1 - a.Res - a.GetArmorProtection(Attacker) - a.GetResistElement(Type1, Type2);
                                dmg = GetFinalDamage(dmg1);
                            }

                            if (Magical) {
                                // Magic resistance is the average of Res and Mfoc plus the element
                                // resistance.
                                dmg = (int)mt.IntSpellVS(d1, Power, (a.Res + a.Mfoc) * 0.5f + a.GetResistElement(Type1, Type2));
                                // Clearing Attacker gives GetInjuries no attacker accuracy.
                                Attacker = null;
                            }

                            inj = GetInjuries(dmg, a, Attacker, injuriesAdded);

                        }
                        a.HP -= dmg;
                        a.Injuries += inj;
                        a.RecountStats(false);

                        HurtSound(a, dmg);
                        DamageParticles(a, dmg);
                        FloatingText(a, dmg, inj);

                        indmg += dmg;
                }
            }

            // Drain heals only after physical hits, by indmg scaled with mt.Perc of DrainHits.
            if (Attacker != null && Attacker.DrainHits > 0 && !Magical && !Direct) {
                Attacker.HP += indmg * mt.Perc(Attacker.DrainHits);
            }
            return indmg;
        }
        public static int GetInjuries(int dmg, Actor hit, Actor att, int bonus) {
            int Injuries = 0;

            // Damage is reduced by 2 before the bonus, so low hits add no injuries; a negative
            // result gives none.
            dmg -= 2;
            dmg += bonus;
            float Accuracy = 0;
            if (att != null)
            {
                if (!att.Ranged) Accuracy = att.GetSkillLevel("Injuring hits") * 0.05f;
                if (att.Ranged && !att.EquipedW[1].model.wpn.Magical) Accuracy = att.GetSkillLevel("Injuring shots") * 0.05f;
            }
            // Inj is a percentage chance factor, clamped to at least 20; e.g. HPMax 55 with no
            // skills gives 50 - 10 = 40.
            float Inj = 50f + (35f - hit.HPMax) * 0.5f - hit.GetSkillLevel("Toughness") * 0.05f -  hit.BonusInt("ArmInjuryProtection")*0.1f+ Accuracy;
            if (Inj < 20) Inj = 20;
            // With 10 damage and bonus 0, dmg is 8, so Inj 40 gives dmi 3.2: 3 injuries, plus a
            // fourth with a chance of about 0.2.
            float dmi = (float)dmg * Inj * 0.01f;
            Injuries = (int)dmi;
            if (mt.rndf(0, 1f) < dmi - Injuries) { Injuries += 1; mt.d("Inj + 1"); }
            if (Injuries < 0) Injuries = 0;

            return Injuries;
        }
        public static int GetFinalDamage(float dmg1) {
            // Scales by 0.2 and truncates; e.g. 25 becomes 5 and 10 becomes 2, which the floors
            // below raise to 3.
            dmg1 = (int)(dmg1 * 0.2f);
            int dmg = (int)dmg1;
            if (dmg1 < 4) dmg = 4;
            if (dmg1 < 3) dmg = 3;
            if (dmg1 < 1) dmg = 2;
            // Very low values such as -20 (giving -4) end at 1, so a hit never deals less than 1.
            if (dmg1 < -2) dmg = 1;
            
                return dmg;
        }
        public static int GetInjuries2(int dmg, int mininjury) {
            // Example: mininjury 5 and dmg 12 give (12 - 4) / 5 = 1, with one more when mt.rnd(0,
            // 4) is at most 12 % 5 = 2.
            int Injuries = (dmg - (mininjury - 1)) / mininjury;
            if (dmg >= mininjury && mt.rnd(0, mininjury - 1) <= dmg % mininjury) Injuries++;
            return Injuries;
        }
        public static void DamageParticles(Actor a, int dmg) {
            // Only player characters and creatures without NoBlood bleed; 5 damage gives emission
            // rate 60 and start speed 1.25.
            if (a.pc != null || (a.cre != null && !a.cre.NoBlood)) {
                ParticleElement p = new ParticleElement("HitBlood", a.BoneFront.transform, null);
                var emission = p.GO.GetComponent<ParticleSystem>().emission;

                emission.rate = dmg*12;
                p.GO.GetComponent<ParticleSystem>().startSpeed = (float)dmg*0.25f;
                p.Execute();
            }
        }
        public static void HurtSound(Actor a, int dmg) {
            // Volume is 2 to 3 percent of the damage, so 10 damage plays at 0.2 to 0.3; the 0.8
            // cap applies from about 27 damage.
            float vol = mt.rndf(dmg * 0.02f, dmg * 0.03f);
            if (vol > 0.8f) vol = 0.8f;
            if (a.cre != null && !a.cre.NoSound) snd.Play(a.cre.Sounds + "Hurt", vol);
            if (a.pc != null) {
                if (a.pc.Female == false) snd.Play("Hurt", vol);
                if (a.pc.Female == true) snd.Play("FemaleHurt", vol+0.005f);
            }
        }
        public static void FloatingText(Actor a, int dmg, int inj) {
            Color Col2= new Color();
            if (!a.Enemy) Col2 = col.lightgrey;
            if (a.Enemy)  Col2 = col.orange;
            string txt = mt.GetString((float)dmg)+" ";
            // One "x" per injury, so 7 damage with 2 injuries shows "7 xx".
            for (int i = 1; i <= inj; i++) txt+="x";
            if (a.visible) new GuiFloatingText(txt, a, 120, Col2, mt.rnd(-10, 10), mt.rnd(-10, 10), null, new Size(100,40), 0.25f);
        }
    }
}
