/*
 * Creates particle effect GameObjects, either as single prefabs or as sets of units defined in
 * '.particles' files. ParticleElement instantiates one prefab, either parented to a transform or
 * following another object's position when Execute runs, and registers it in GD.DestroyList.
 * Particles reads and writes a definition made of '**'-headed sections and hands each units
 * section to PUnit, which reads from the same stream. The static MakeGOs methods first look for a
 * loaded definition by Name and otherwise load a prefab of that name. Duplicate deep-copies a
 * definition through binary serialization and registers the copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace ZaldaLio
{
    public class ParticleElement
    {
        public GameObject GO;
        public GameObject FollowGO;

        /// <summary>
        /// Position and then localPosition are zeroed, so the object sits at the parent's origin.
        /// It stays inactive until Execute unless active is passed.
        /// </summary>
        public ParticleElement(string name, Transform parent, string partApp, bool active = false)
        {
            GO = (GameObject)GameObject.Instantiate(Resources.Load(name));
            GO.transform.parent = parent;
            GO.transform.position = new Vector3();
            GO.transform.localPosition = Vector3.zero;
            GO.transform.localEulerAngles = Vector3.zero;
            GO.SetActive(active);
            if (partApp != null)
                ApplyAppearance(partApp);

            GD.DestroyList.Add(GO);
        }

        /// <summary>
        /// Not parented. The followed object's position is copied only when Execute runs.
        /// </summary>
        public ParticleElement(string name, GameObject go, string partApp, bool active = false)
        {
            GO = (GameObject)GameObject.Instantiate(Resources.Load(name));
            FollowGO = go;
            GO.SetActive(active);
            // Like the other constructor, a null partApp keeps the prefab's own material.
            if (partApp != null)
                ApplyAppearance(partApp);

            GD.DestroyList.Add(GO);
        }

        public void Rotate (float x, float y, float z)
        {
            GO.transform.localEulerAngles = new Vector3(x, y, z);
        }

        public void Execute()
        {
            if (FollowGO != null)
            {
                // A one-time snapshot; the effect does not track FollowGO afterwards.
                GO.transform.position = FollowGO.transform.position;
            }

            GO.SetActive(true);
        }

        public void Remove()
        {
            GameObject.Destroy(GO);
        }

        /// <summary>
        /// GO must have a ParticleSystem and a Renderer. The loaded material is instantiated, so
        /// the renderer gets its own copy rather than the resource asset.
        /// </summary>
        public void ApplyAppearance (string PartApp)
        {
            ParticleSystem part = GO.GetComponent<ParticleSystem>();
            part.GetComponent<Renderer>().material = (Material)GameObject.Instantiate(Resources.Load(PartApp));
        }
    }

    /// <summary>
    /// BinaryFormatter in Deepcopy needs this attribute, and any non-null Actor, Projectile or
    /// PUnit it reaches must be serializable too, or Serialize throws.
    /// </summary>
    [System.Serializable]
    public class Particles
    {
        public string Name = String.Empty;
        public string ID;
        public string sound;
        public List<PUnit> units = new List<PUnit>();
        public Actor AttachActor;
        public Projectile AttachProj;

        public Particles()
        {
        }

        /// <summary>
        /// Reading stops at the end of the file or at a "**EndParticles" header. Unlike Paintable,
        /// empty lines are not skipped, so an empty line under Name sets Name to an empty string.
        /// </summary>
        public Particles(string filename)
        {
            Name = String.Empty;
            units = new List<PUnit>();
            System.IO.StreamReader file = new System.IO.StreamReader(Dir.PARTICLES + filename);
            string line;

            string chunk = string.Empty;

            bool eof = false;
            while (!eof)
            {
                line = file.ReadLine();
                if (line == null)
                {
                    eof = true;
                    break;
                }

                // Only a double asterisk starts a section here; a single '*' line is treated as
                // data.
                if (line.Count() > 0)
                    if (line.StartsWith("**"))
                    {
                        chunk = line.Replace("**", string.Empty);
                        if (chunk == "EndParticles")
                        {
                            eof = true;
                            break;
                        }
                        continue;
                    }

                if (chunk == "Name")
                {
                    Name = line;
                }

                if (chunk == "sound")
                {
                    sound = line;
                }

                if (chunk == "ID")
                {
                    ID = line;
                }

                if (chunk == "units")
                {
                    // The line that triggered this call is not passed to PUnit. PUnit reads on
                    // from the same stream, and wherever it stops is where this loop resumes.
                    units.Add(new PUnit(file));
                }
            }
            file.Close();
        }

        public static List<Particles> list = new List<Particles>();

        /// <summary>
        /// A loaded definition whose Name matches wins. Otherwise a prefab of that name is placed
        /// at the centre of the actor's mainGO. The result is null when neither exists.
        /// </summary>
        public static List<GameObject> MakeGOs(string name, Actor a, string color = null)
        {
            List<GameObject> vg = null;
            if (GetParticles(name) != null)
            {
                vg = GetParticles(name).MakeGOs(a);
            }
            else
            {
                GameObject o = (GameObject)Resources.Load(name);
                if (o != null)
                {
                    vg = new List<GameObject>();
                    GameObject go = GameObject.Instantiate<GameObject>(o);
                    vg.Add(go);
                    // Set after parenting, so the offset is relative to the actor and the object is
                    // centered on it.
                    go.transform.parent = a.mainGO.transform;
                    go.transform.localPosition = new Vector3();
                }
            }

            return vg;
        }

        public static List<GameObject> MakeGOs(string name, Projectile p, string color = null)
        {
            List<GameObject> vg = null;
            if (GetParticles(name) != null)
            {
                vg = GetParticles(name).MakeGOs(p);
            }
            else
            {
                GameObject o = (GameObject)Resources.Load(name);
                if (o != null)
                {
                    vg = new List<GameObject>();
                    GameObject go = GameObject.Instantiate<GameObject>(o);
                    vg.Add(go);
                    go.transform.parent = p.GOproj.transform;
                    go.transform.localPosition = new Vector3();
                }
            }

            return vg;
        }

        /// <summary>
        /// Returns one GameObject per unit, in units order.
        /// </summary>
        public List<GameObject> MakeGOs(Actor a)
        {
            List<GameObject> g = new List<GameObject>();
            foreach (PUnit u in units)
            { 
                g.Add(u.MakeGO(a));
            }
            return g;
        }

        public List<GameObject> MakeGOs(Projectile p)
        {
            List<GameObject> g = new List<GameObject>();
            foreach (PUnit u in units)
            {
                g.Add(u.MakeGO(p));
            }
            return g;
        }

        public void Colorize(Color c)
        {
            foreach (PUnit u in units)
            {
                u.mat.SetColor("_TintColor", c);
            }
        }

        /// <summary>
        /// Does nothing without a Name. Otherwise it writes or overwrites Name + ".particles", so
        /// renaming a definition saves it under a new file. The sections are written in the order
        /// the constructor reads them, and a null sound or ID becomes an empty line.
        /// </summary>
        public void Save()
        {
            if (Name == null || Name == string.Empty)
            {
                return;
            }

            System.IO.StreamWriter file = new System.IO.StreamWriter(Dir.PARTICLES + Name + ".particles");
            file.WriteLine("**Name");
            file.WriteLine(Name);
            file.WriteLine("**sound");
            file.WriteLine(sound);
            file.WriteLine("**ID");
            file.WriteLine(ID);
            foreach (PUnit u in units)
            {
                file.WriteLine("**units");
                u.Write(file);
            }

            file.WriteLine("**EndParticles");
            file.Close();
        }

        public static Particles GetParticles(string name)
        {
            foreach (Particles p in list)
            {
                if (p.Name == name)
                {
                    return p;
                }
            }
            return null;
        }

        /// <summary>
        /// The copy is registered but not written to disk until Save. Because GetParticles matches
        /// by Name, duplicating "Fire" twice gives two "Fire copy" entries, and lookups return the
        /// first one.
        /// </summary>
        public static Particles Duplicate(Particles par)
        {
            Particles p = Deepcopy(par);
            p.Name += " copy";
            p.ID = GD.GenerateID("PAR");
            list.Add(p);
            return p;
        }

        public static T Deepcopy<T>(T other)
        {
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                formatter.Serialize(ms, other);
                // The stream is rewound so Deserialize reads from the start of what was just
                // written.
                ms.Position = 0;
                return (T)formatter.Deserialize(ms);
            }
        }
        
    }
}
