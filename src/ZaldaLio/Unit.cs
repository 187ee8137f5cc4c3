/*
 * Describes a placed map object by position, rotation, seed and model name, serialises it to and
 * from one space-separated line, and creates or refreshes its scene object. Draw is the only
 * method here that creates GO. In game mode 1 it also drops units listed in party.DisabledList,
 * stamps the unit ID on Activator or Trap components, and activates those listed in
 * party.TunredOnList. Removal takes two steps: Remove destroys the object and queues the unit, and
 * RemoveUnitsFromList later deletes the queued units from GD.map.Units.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace ZaldaLio
{
    public class Unit
    {
        public string ID;
        public string ModelName;
        public int seed;
        public int level;
        public string type;
        public Vector2 pos;
        public float r;
        public float size;
        public bool mapgen;
        public GameObject GO = null;
        public Activator act = null;
        public Trap tr = null;
        public bool roaderase = true;
        public static List<Unit> RemoveUnitsList = new List<Unit>();

        public Unit(Vector2 p, float rot, string typ, int sd, bool mapgn = false)
        {
            ID = GD.GenerateID("UNIT");
            pos = p;
            r = rot;
            type = typ;
            seed = sd;
            mapgen = mapgn;
        }

        public Unit(Vector2 p, float rot, string modelname, bool mapgn = false)
        {
            ID = GD.GenerateID("UNIT");
            pos = p;
            r = rot;
            seed = -1;
            ModelName = modelname;
            mapgen = mapgn;
        }

        /// <summary>
        /// Format 0 reads eight fields in the same order Write emits them; any other Format leaves
        /// every field at its default. type and level are not part of the line.
        /// </summary>
        public Unit(string line, int Format = 0)
        {
            List<string> ws = sr.WordsFromLine(line);
            if (Format == 0)
            {
                ID = ws[0];
                ModelName = ws[1];
                pos = new Vector2(mt.GetNum(ws[2]), mt.GetNum(ws[3]));
                r = mt.GetNum(ws[4]);
                seed = int.Parse(ws[5]);
                size = mt.GetNum(ws[6]);
                mapgen = mt.GetBool(ws[7]);
            }
        }

        public string Write()
        {
            // Only these eight fields survive a write and read round trip. type, level and the
            // component references are rebuilt or left unset.
            return ID + " " + ModelName + " " + mt.GetString(pos.x) + " " + mt.GetString(pos.y) + " " + mt.GetString(r) + " " + seed + " " + mt.GetString(size) + " " + mt.GetBoolString(mapgen);
        }

        public void Draw()
        {
            if (GD.GameMode == 1 && party.DisabledList.Contains(ID))
            {
                if (GO != null) UnityEngine.Object.Destroy(GO);
                return;
            }
            if (GO == null && ModelName != null)
            {
                GameObject go = null;
                go = GD.Gunitslist.GetGameObject(ModelName);
                if (go != null)
                {
                    GO = (GameObject)UnityEngine.Object.Instantiate(go);
                }
            }
            bool NoShadow = false;
            if (GO != null)
            {
                if (NoShadow) GO.transform.position = mt.V2toV3(pos, mt.HeightTer(pos));
                else GO.transform.position = mt.V2toV3(pos, mt.HeightObj(pos) + mt.rndf(-0.02f, 0.02f));
                // Yaw is the stored rotation plus 180 degrees. The current X tilt is kept and Z is
                // zeroed.
                GO.transform.eulerAngles = new Vector3(GO.transform.eulerAngles.x, 180f + r, 0f);
                GO.transform.parent = GD.UnitsGO.transform;
            }
            if (GD.GameMode == 1 && GO != null)
            {
                act = GO.GetComponent<Activator>();
                if (act != null) act.UnitID = ID;
                tr = GO.GetComponent<Trap>();
                if (tr != null) tr.UnitID = ID;
                if (party.TunredOnList.Contains(ID))
                {
                    if (act != null) act.Activate();
                    if (tr != null) tr.Activate();
                }
            }
        }

        public bool InsideSelection()
        {
            // The bounds are strict, so a unit lying exactly on a selection edge is excluded, and
            // map-generated units never count as selected.
            if (!mapgen && pos.x > EA.Selection.LowX() && pos.y > EA.Selection.LowZ() && pos.x < EA.Selection.HighX() && pos.y < EA.Selection.HighZ()) return true;
            return false;
        }

        public void Remove(List<Unit> list = null)
        {
            if (GO != null) UnityEngine.Object.Destroy(GO);
            if (list != null) list.Remove(this);
            // GD.map.Units is not touched here; the unit stays in it until RemoveUnitsFromList
            // runs.
            RemoveUnitsList.Add(this);
        }

        public static void RemoveUnitsFromList()
        {
            foreach (Unit u in RemoveUnitsList) GD.map.Units.Remove(u);
        }

    }
}
