using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace ZaldaLio
{
    /// <summary>
    /// One unit of a particle effect (.particles file): a Resources prefab (GOName) tinted by its
    /// own material, placed on a part of an actor or on a projectile. Written after a "**units"
    /// header as "*Type" / value lines up to "*EndPUnit".
    /// </summary>
    [Serializable]
    public class PUnit
    {
        public string GOName = string.Empty;    // Resources prefab of the emitter
        public string TexName = string.Empty;   // Resources texture of the material
        public string Parent = "Center";        // Head, Front, Center, Base, Weapon or Projectile
        public wColor color = new wColor(1, 1, 1, 1);
        public bool alphablended;               // false: additive shader
        public float Scale = 1;                 // scale of the whole unit
        public float Size = 1;                  // size of the emitters
        public float Quantity = 1;              // emission rate multiplier
        public float Rotation = 0;              // turn around the vertical axis, 1 = 120 degrees
        public float Height = 0;                // vertical offset from the parent

        // Shared by every object made from this unit, so tinting it recolours them all.
        [NonSerialized]
        public Material mat;

        /// <summary>
        /// New unit of the particles editor, with the given colour.
        /// </summary>
        public PUnit(wColor col)
        {
            color = col;
            MakeMaterial();
        }

        /// <summary>
        /// Reads from the shared reader up to "*EndPUnit"; missing headers keep the defaults.
        /// </summary>
        public PUnit(StreamReader file)
        {
            string line;
            string type = string.Empty;
            bool end = false;

            while (!end)
            {
                line = file.ReadLine();
                if (line == null) { end = true; break; }

                if (line.Count() > 0 && line[0] == '*')
                {
                    type = line.Replace("*", string.Empty);
                }
                else
                {
                    if (type == "GOName") GOName = line;
                    if (type == "TexName") TexName = line;
                    if (type == "Parent") Parent = line;
                    if (type == "color") color = mt.GetwColor(line);
                    if (type == "alphablended") alphablended = mt.GetBool(line);
                    if (type == "Scale") Scale = mt.GetNum(line);
                    if (type == "Size") Size = mt.GetNum(line);
                    if (type == "Quantity") Quantity = mt.GetNum(line);
                    if (type == "Rotation") Rotation = mt.GetNum(line);
                    if (type == "Height") Height = mt.GetNum(line);
                }

                if (type == "EndPUnit") end = true;
            }

            MakeMaterial();
        }

        /// <summary>
        /// Starts with a blank line, which the particles reader takes as the start of the unit.
        /// </summary>
        public void Write(StreamWriter file)
        {
            file.WriteLine();
            file.WriteLine("*GOName");
            file.WriteLine(GOName);
            file.WriteLine("*TexName");
            file.WriteLine(TexName);
            file.WriteLine("*Parent");
            file.WriteLine(Parent);
            file.WriteLine("*color");
            file.WriteLine(mt.GetString(color));
            file.WriteLine("*alphablended");
            file.WriteLine(mt.GetBoolString(alphablended));
            file.WriteLine("*Scale");
            file.WriteLine(mt.GetString(Scale));
            file.WriteLine("*Size");
            file.WriteLine(mt.GetString(Size));
            file.WriteLine("*Quantity");
            file.WriteLine(mt.GetString(Quantity));
            file.WriteLine("*Rotation");
            file.WriteLine(mt.GetString(Rotation));
            file.WriteLine("*Height");
            file.WriteLine(mt.GetString(Height));
            file.WriteLine("*EndPUnit");
        }

        // A deep copy (Particles.Duplicate) does not carry the material.
        [System.Runtime.Serialization.OnDeserialized]
        void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            MakeMaterial();
        }

        /// <summary>
        /// Creates the material once, then sets its shader, texture and tint from the unit.
        /// </summary>
        void MakeMaterial()
        {
            Shader sh = Shader.Find(alphablended ? "Particles/Alpha Blended" : "Particles/Additive");
            if (mat == null) mat = new Material(sh);
            else mat.shader = sh;
            mat.mainTexture = (TexName != null && TexName != string.Empty) ? Resources.Load(TexName) as Texture : null;
            mat.SetColor("_TintColor", color.GetColor());
        }

        /// <summary>
        /// Instantiates the prefab with the unit's material, scale, size, quantity and rotation.
        /// A missing prefab gives an empty emitter named after it.
        /// </summary>
        GameObject MakeUnitGO()
        {
            GameObject go;
            UnityEngine.Object prefab = (GOName != null && GOName != string.Empty) ? Resources.Load(GOName) : null;
            if (prefab != null)
            {
                go = (GameObject)GameObject.Instantiate(prefab);
            }
            else
            {
                go = new GameObject(GOName);
                go.AddComponent<ParticleSystem>();
            }

            MakeMaterial();
            foreach (Renderer r in go.GetComponentsInChildren<Renderer>(true))
            {
                r.sharedMaterial = mat;
            }

            // Scale sizes the whole unit; Size each emitter (the root too when it is one).
            go.transform.localScale = go.transform.localScale * Scale;
            foreach (ParticleSystem ps in go.GetComponentsInChildren<ParticleSystem>(true))
            {
                ParticleSystem.EmissionModule em = ps.emission;
                em.rate = em.rate.constant * Quantity;
                ps.transform.localScale = ps.transform.localScale * Size;
            }
            return go;
        }

        /// <summary>
        /// Puts go under parent at the unit's height and rotation.
        /// </summary>
        void Place(GameObject go, Transform parent, float extraHeight = 0)
        {
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(0, Height + extraHeight, 0);
            go.transform.localEulerAngles = new Vector3(0, Rotation * 120f, 0);
        }

        static Transform FindChild(GameObject root, string name)
        {
            if (root == null) return null;
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
            {
                if (t.gameObject.name == name) return t;
            }
            return null;
        }

        /// <summary>
        /// Makes the unit on the actor, under the part named by Parent: Head and Front are the
        /// model's children of that name (Front is the actor's BoneFront), Weapon its main weapon,
        /// Base its feet, Center one unit above them. Missing parts fall back to the actor itself.
        /// </summary>
        public GameObject MakeGO(Actor a)
        {
            GameObject go = MakeUnitGO();
            if (a == null || a.mainGO == null) { Place(go, null); return go; }

            Transform front = a.BoneFront != null ? a.BoneFront : FindChild(a.mainGO, "Front");
            Transform parent = null;
            float extra = 0;

            if (Parent == "Head")
            {
                parent = FindChild(a.mainGO, "Head");
                if (parent == null) parent = front;
            }
            else if (Parent == "Front" || Parent == "Projectile")
            {
                parent = front;
            }
            else if (Parent == "Weapon")
            {
                if (a.WeaponGO != null)
                {
                    if (a.WeaponGO.Length > 1 && a.WeaponGO[1] != null) parent = a.WeaponGO[1].transform;
                    else if (a.WeaponGO.Length > 0 && a.WeaponGO[0] != null) parent = a.WeaponGO[0].transform;
                }
                if (parent == null) parent = front;
            }
            else if (Parent == "Center")
            {
                parent = FindChild(a.mainGO, "Center");
                if (parent == null) { parent = a.mainGO.transform; extra = 1f; }
            }

            if (parent == null) { parent = a.mainGO.transform; }
            Place(go, parent, extra);
            return go;
        }

        /// <summary>
        /// Makes the unit on a projectile. While the projectile is being built (not yet in
        /// CD.ProjectilesList) the units go under its flying object GOproj, made here as an empty
        /// holder; on arrival they go under its impact object GOimpact, made the same way.
        /// </summary>
        public GameObject MakeGO(Projectile p)
        {
            GameObject go = MakeUnitGO();
            if (p == null) { Place(go, null); return go; }

            bool flying = !CD.ProjectilesList.Contains(p);
            GameObject holder;
            if (flying)
            {
                if (p.GOproj == null) { p.GOproj = new GameObject("Proj"); }
                holder = p.GOproj;
            }
            else
            {
                if (p.GOimpact == null)
                {
                    p.GOimpact = new GameObject("Impact");
                    if (p.GOproj != null) p.GOimpact.transform.position = p.GOproj.transform.position;
                }
                holder = p.GOimpact;
            }

            Place(go, holder.transform);
            return go;
        }
    }
}
