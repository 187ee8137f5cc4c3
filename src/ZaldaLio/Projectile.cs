/*
 * Moves a projectile toward either a fixed point or a moving Actor, one step on each call of
 * Update, and applies its damages when it arrives. Each constructor builds the visual object from
 * a Particles entry with the given name, or else by instantiating that resource, and then
 * registers the projectile in CD.ProjectilesList. On arrival, or on Remove, the projectile queues
 * itself in CD.ProjRemoveList instead of being taken out of the list in place.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ZaldaLio
{
    public class Projectile
    {
        public Vector3 Pos;
        public Vector3 PEnd;
        public Vector3 Pstart;

        public Actor Target;
        public Actor Shooter;
        public float Speed;

        public List<Damage> damages = new List<Damage>();
        public List<Effect> effects = new List<Effect>();

        public GameObject GOproj;
        public GameObject GOimpact;

        public string sound;
        public string impactGOname;

        /// <summary>
        /// Set after the first move so the visual is turned to face the target only once.
        /// </summary>
        public bool pointattarget = false;
        public Particles part;

        public Projectile(string GOname, Vector3 start, Vector3 pEnd, float spd, string endsound = null)
        {
            if (Particles.GetParticles(GOname) != null)
            {
                part = Particles.GetParticles(GOname);
                part.MakeGOs(this);
            }
            else
            {
                GOproj = (GameObject) GameObject.Instantiate(Resources.Load(GOname));
            }
            GOproj.name = "Proj";
            Pos = new Vector3();
            Pos.x = start.x;
            Pos.y = start.y;
            Pos.z = start.z;

            PEnd = new Vector3();
            PEnd.x = pEnd.x;
            PEnd.y = pEnd.y;
            PEnd.z = pEnd.z;
            Speed = spd;
            sound = endsound;

            CD.ProjectilesList.Add(this);
        }

        /// <summary>
        /// Homing version: PEnd stays at zero and Target is tracked instead.
        /// </summary>
        public Projectile(string GOname, Vector3 start, Actor target, float spd, string endsound = null)
        {
            if (Particles.GetParticles(GOname) != null)
            {
                part = Particles.GetParticles(GOname);
                part.MakeGOs(this);
            }
            else
            {
                GOproj = (GameObject) GameObject.Instantiate(Resources.Load(GOname));
            }
            GOproj.name = "Proj";
            Pos = new Vector3();
            Pos.x = start.x;
            Pos.y = start.y;
            Pos.z = start.z;

            PEnd = new Vector3();
            Target = target;

            Speed = spd;
            sound = endsound;

            CD.ProjectilesList.Add(this);
        }

        /// <summary>
        /// The aim point is worked out again on each call, so a moving target is followed. The
        /// target's BoneFront comes first; without it the aim is 1.1 above the ground height at
        /// Target.pos, whose y maps to world z; with no target the aim is PEnd.
        /// </summary>
        public void Update()
        {
            var v = new Vector3();

            float length = 0f;
            if (Target != null && Target.BoneFront != null)
            {
                Vector3 p = Target.BoneFront.transform.position;
                length = Vector3.Distance(Pos, Target.BoneFront.transform.position);
                v = new Vector3(p.x - Pos.x, p.y - Pos.y, p.z - Pos.z);
            }
            if (Target != null && Target.BoneFront == null)
            {
                length = Vector3.Distance(Pos, mt.V2toV3(Target.pos, mt.HeightObj(Target.pos)+1.1f));
                v = new Vector3(Target.pos.x - Pos.x, mt.HeightObj(Target.pos) + 1.1f - Pos.y, Target.pos.y - Pos.z);
            }
            if (Target == null)
            {
                length = Vector3.Distance(Pos, PEnd);
                v = new Vector3(PEnd.x - Pos.x, PEnd.y - Pos.y, PEnd.z - Pos.z);
            }
            // Arrives when the remaining distance is less than one step or under 0.02. Example:
            // Speed 0.5 at AppSpeed 1 with 0.4 left hits on this call. The else branch divides by
            // length only when it is at least 0.02.
            if (length < Speed * time.AppSpeed || length < 0.02f)
            {
                if (sound != null) snd.Play(sound, 0.7f);

                // Targets with ArmResistProjectiles take 4 off each damage's dmgb before the
                // damage is executed.
                if (Target != null && Target.BonusBool("ArmResistProjectiles"))
                {
                    foreach (var d in damages)
                    {
                        d.dmgb -= 4;

                    }
                }

                // amt ends up holding the value returned by the last damage's Execute, and that
                // value is what RangedSpecials receives.
                int amt = 0;
                foreach (Damage d in damages)
                {
                    amt = d.Execute();
                }

                if (Target != null && Shooter != null)
                    Shooter.RangedSpecials(Target, amt);

                if (impactGOname != null)
                {
                    if (Particles.GetParticles(impactGOname) != null)
                    {
                        Particles.GetParticles(impactGOname).MakeGOs(this);
                    }
                    else
                    {
                        GOimpact = (GameObject)GameObject.Instantiate(Resources.Load(impactGOname));
                    }

                    // The impact appears where the projectile visual last stood, and it is handed
                    // to GD.DestroyList.
                    GOimpact.transform.position = GOproj.transform.position;
                    GD.DestroyList.Add(GOimpact);
                }

                GameObject.Destroy(GOproj);
                CD.ProjRemoveList.Add(this);
            }
            else
            {
                float scalefact = Speed * time.AppSpeed;

                // Unit direction scaled to one step: with 3 left, Speed 0.5 and AppSpeed 1, Pos
                // moves 0.5 closer.
                var dirv = new Vector3( (v.x / length) * scalefact, (v.y / length) * scalefact, (v.z / length) * scalefact);
                Pos += dirv;
                GOproj.transform.position = Pos;
                if (!pointattarget)
                {
                    if (Target != null) GOproj.transform.LookAt(Target.BoneFront);
                    else GOproj.transform.LookAt(PEnd);
                    pointattarget = true;
                }
            }
        }

        /// <summary>
        /// Destroys whatever visuals exist and queues the projectile for removal, even if it never
        /// arrived.
        /// </summary>
        public void Remove()
        {
            if (GOproj != null) GameObject.Destroy(GOproj);
            if (GOimpact != null) GameObject.Destroy(GOimpact);
            CD.ProjRemoveList.Add(this);
        }
    }
}
