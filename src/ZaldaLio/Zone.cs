/*
 * Stores a named area as two corner points on the x/z plane, with line conversion, bounds,
 * movement, containment and outline drawing. The corners may be given in any order; LowX, LowZ,
 * HighX and HighZ sort them per axis, and IsInside uses those bounds.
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
    public class Zone
    {
        public string Name;
        public float x1;
        public float z1;
        public float x2;
        public float z2;
        /// <summary>
        /// Static, so each DrawZone call on any zone replaces the line and destroys the holder
        /// object made by the previous call.
        /// </summary>
        public static VectorLine vecline;  // line
        public static GameObject linesGO;  // line


        public Zone() { }
        public Zone(string name, Map map, float xx1, float zz1, float xx2, float zz2)
        {
            Name = name;
            x1 = xx1;
            x2 = xx2;
            z1 = zz1;
            z2 = zz2;

        }
        /// <summary>
        /// A line starting with a space yields a zone with null Name and all corners 0; the line
        /// must not be empty, since line[0] is read first.
        /// </summary>
        public Zone(string line, int Format = 0)  // from files
        {
            if (Format == 0)
            {
                if (line[0] == ' ') return;

                List<string> val = sr.WordsFromLine(line);
                Name = val[0];
                x1 = mt.GetNum(val[1]);
                z1 = mt.GetNum(val[2]);
                x2 = mt.GetNum(val[3]);
                z2 = mt.GetNum(val[4]);

            }
        }
        public string WriteZone()
        {
            string s = Name;
            s += " " + mt.GetString(x1);
            s += " " + mt.GetString(z1);
            s += " " + mt.GetString(x2);
            s += " " + mt.GetString(z2);
            return s;
        }


        public float LowX()
        {
            if (x1 < x2) return x1;
            return x2;
        }
        public float LowZ()
        {
            if (z1 < z2) return z1;
            return z2;
        }
        public float HighX()
        {
            if (x1 > x2) return x1;
            return x2;
        }
        public float HighZ()
        {
            if (z1 > z2) return z1;
            return z2;
        }

        /// <summary>
        /// Shifts both corners by v, with v.y applied to z.
        /// </summary>
        public void Move(Vector2 v)
        {
            x1 += v.x;
            x2 += v.x;
            z1 += v.y;
            z2 += v.y;
        }

        /// <summary>
        /// Bounds are strict, so a point on the edge is outside.
        /// </summary>
        public bool IsInside(Vector2 pos)
        {
            if (pos.x > LowX() && pos.y > LowZ() && pos.x < HighX() && pos.y < HighZ()) return true;
            return false;
        }

        public Vector2 GetCenter()
        {
            return new Vector2((x1 + x2) / 2, (z1 + z2) / 2);
        }
        public void DrawZone(Color col)
        {
            // Nothing is drawn when either corner is exactly (0, 0).
            if (x1 == 0 && z1 == 0 || x2 == 0 && z2 == 0) return;

            Vector2 v2 = new Vector2(x1, z1);
            Vector2 v3 = new Vector2(x2, z2);

            // Eight points form four pairs, one per edge, each 2 above the terrain height sampled
            // at the stored corner whose x it shares.
            List<Vector3> ee = new List<Vector3>();
            ee.Add(new Vector3(v2.x, mt.HeightTer(v2) + 2, v2.y));
            ee.Add(new Vector3(v2.x, mt.HeightTer(v2) + 2, v3.y));

            ee.Add(new Vector3(v2.x, mt.HeightTer(v2) + 2, v3.y));
            ee.Add(new Vector3(v3.x, mt.HeightTer(v3) + 2, v3.y));

            ee.Add(new Vector3(v3.x, mt.HeightTer(v3) + 2, v3.y));
            ee.Add(new Vector3(v3.x, mt.HeightTer(v3) + 2, v2.y));

            ee.Add(new Vector3(v3.x, mt.HeightTer(v3) + 2, v2.y));
            ee.Add(new Vector3(v2.x, mt.HeightTer(v2) + 2, v2.y));
            vecline = new VectorLine("ZoneLines", ee, null, 2);
            vecline.Draw3DAuto();

            UnityEngine.Object.Destroy(linesGO);
            linesGO = new GameObject();
            VectorManager.ObjectSetup(linesGO, vecline, Visibility.Dynamic, Brightness.None);

        }






    }

}
