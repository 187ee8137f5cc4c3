/*
 * Represents an area of water spanned by two points, with save-line conversion and scene drawing.
 * Draw places this water's plane at the midpoint, turned and scaled from the two points. In
 * GameMode 2 it also adds endpoint marker cubes, which ErasePoints removes. IsInsideWater and
 * InsideSelection test positions against the area.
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
    public class Water
    {
        public float flow = 150; //  150
        public Vector2 pos1;
        public Vector2 pos2;
        public Vector2 pos;
        public float roty;
        public float rotx;
        public float waterlevel;
        public int level;
        public GameObject GO;

        public GameObject pt1;
        public GameObject pt2;
        public GameObject ptc;

        /// <summary>
        /// The level starts 1.5 above what mt.HeightTer gives for pos1.
        /// </summary>
        public Water(Vector2 p1, Vector2 p2)
        {
            pos1 = p1;
            pos2 = p2;
            waterlevel = mt.HeightTer(pos1)+1.5f;
        }

        public Water(string line, int Format = 0)  // from files
        {
            List<string> val = sr.WordsFromLine(line);
            if (Format == 0)
            {
                pos1 = new Vector2(mt.GetNum(val[0]), mt.GetNum(val[1]));
                pos2 = new Vector2(mt.GetNum(val[2]), mt.GetNum(val[3]));
                rotx = mt.GetNum(val[4]);
                waterlevel = mt.GetNum(val[5]);
                flow = mt.GetNum(val[6]);
            }
        }
        public string Write()
        {
            string s = mt.GetString(pos1.x);
            s += " " + mt.GetString(pos1.y);
            s += " " + mt.GetString(pos2.x);
            s += " " + mt.GetString(pos2.y);
            s += " " + mt.GetString(rotx);
            s += " " + waterlevel.ToString();
            s += " " + mt.GetString(flow);
            return s;
        }
        // waters


        public void Draw()
        {

            pos = mt.MidPoint(pos1, pos2);
            // The prefab is instantiated only while GO is null, so repeated Draw calls move and
            // restyle the same object.
            if (GO==null) GO = UnityEngine.Object.Instantiate(Resources.Load("WaterPlane")) as GameObject;
            if (GO != null)
            {
                GO.transform.position = mt.V2toV3(pos, waterlevel);
                roty = -mt.GetAngle(pos1, pos2);
                GO.transform.localEulerAngles = new Vector3(rotx, roty, 0);
                // Scale grows 50 per unit of point distance plus 2: points 10 apart give 502 on
                // every axis.
                float siz = mt.Distance(pos1, pos2) * 50+2;
                GO.transform.localScale = new Vector3(siz, siz, siz);
                // Flow is negated for the wave speed and also scaled by 0.7 for foam: flow 150
                // gives -150 and -105.
                GO.GetComponent<Renderer>().material.SetFloat("_WaveSpeed", -flow);
                GO.GetComponent<Renderer>().material.SetFloat("_FoamSpeed", -flow * 0.7f);
                GO.transform.parent = GD.WatersGO.transform;
            }

            if (GD.GameMode != 2) return;

            // points

            if (pt1 == null)
            {
                // Both cubes are made together on the first call in this mode, red at pos1 and
                // orange at pos2.
                pt1 = UnityEngine.Object.Instantiate(Resources.Load("GPcube")) as GameObject;
                Material tt = pt1.GetComponent<MeshRenderer>().material;
                tt.color = col.red;
                pt2 = UnityEngine.Object.Instantiate(Resources.Load("GPcube")) as GameObject;
                tt = pt2.GetComponent<MeshRenderer>().material;
                tt.color = col.orange;
            }
            pt1.transform.position = mt.V2toV3(pos1, false) + new Vector3(0, 2, 0);
            pt2.transform.position = mt.V2toV3(pos2, false) + new Vector3(0, 2, 0);
            pt1.transform.parent = GD.WatersGO.transform;
            pt2.transform.parent = GD.WatersGO.transform;
        }
        public void ErasePoints()
        {
            UnityEngine.Object.Destroy(pt1);
            UnityEngine.Object.Destroy(pt2);
        }


        /// <summary>
        /// Treats the water as a circle whose diameter runs from pos1 to pos2, edge included: with
        /// pos1 (0,0) and pos2 (10,0), the center is (5,0) and the radius 5, so (5,4) is inside.
        /// </summary>
        public bool IsInsideWater(Vector2 p)
        {
            pos = mt.MidPoint(pos1, pos2);
            float di = mt.Distance(pos, p);
            float siz = mt.Distance(pos1, pos2) * 0.5f;
            if (di <= siz) return true;
            return false;
        }


        /// <summary>
        /// Only the midpoint is tested, with strict bounds, so a midpoint on a selection edge
        /// counts as outside.
        /// </summary>
        public bool InsideSelection()
        {
            Vector2 p = mt.MidPoint(pos1, pos2);
            if (p.x > EA.Selection.LowX() && p.y > EA.Selection.LowZ() && p.x < EA.Selection.HighX() && p.y < EA.Selection.HighZ()) return true;
            return false;
        }
    }
}
