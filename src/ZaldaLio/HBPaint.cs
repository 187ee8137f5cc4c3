/*
 * Loads placeable scenery definitions from text files and places seeded instances of them on the
 * map. A Paintable reads a file of sections, each opened by a line starting with '*', and keeps
 * the prefab names, scale range, blocking flag and footprint size. GetPaintable looks a definition
 * up in the static Paintables list by ID or Name. A PaintInst stores one placement as an ID, a 2D
 * position and a seed, and converts to and from one space-separated line. Draw builds its
 * GameObject on first use from the matching Paintable, and MakeObstacle turns blocking placements
 * into scaled Obstacles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using UnityEngine;

namespace ZaldaLio
{
    public class Paintable
    {
        public string Name;
        public string ID;
        public List<string> Objects = new List<string>();
        public float ScaleMin = 0.8f;
        public float ScaleMax = 1.2f;
        public bool Block;
        public float size;
        /// <summary>
        /// GetPaintable searches this list, but the constructor does not add itself to it.
        /// </summary>
        public static List<Paintable> Paintables = new List<Paintable>();
        /// <summary>
        /// Reads the file line by line. A header such as "*ScaleMin" selects a section and resets
        /// linen, and each later non-empty line is handled by that section. Name, ID and the
        /// numeric fields keep the last value seen, while Objects gathers the words of every line.
        /// Lines before the first header fall through with an empty chunk and are ignored.
        /// </summary>
        public Paintable(string filename)
        {
            System.IO.StreamReader file = new System.IO.StreamReader(Dir.GAMEDATA + filename);
            string line;

            string chunk = string.Empty;

            int linen = 0;
            bool eof = false;

            while (!eof)
            {
                line = file.ReadLine();
                if (line == null)
                {
                    eof = true;
                    break;
                }

                // Empty lines carry no value and are skipped.
                if (line.Count() == 0)
                    continue;
                if (line.Count() > 0)
                    if (line[0] == '*')
                    {
                        // Every '*' in the line is removed, not only the leading one.
                        chunk = line.Replace("*", string.Empty);
                        linen = 0;
                        continue;
                    }

                if (chunk == "Name")
                {
                    Name = line;
                }
                if (chunk == "ID")
                {
                    ID = line;
                }
                if (chunk == "Objects")
                {
                    List<string> words = sr.WordsFromLine(line);
                    foreach (string item in words)
                    {
                        Objects.Add(item);
                    }
                }
                if (chunk == "ScaleMin")
                {
                    ScaleMin = mt.GetNum(line);
                }
                if (chunk == "ScaleMax")
                {
                    ScaleMax = mt.GetNum(line);
                }
                if (chunk == "Block")
                {
                    Block = mt.GetBool(line);
                }
                if (chunk == "size")
                {
                    size = mt.GetNum(line);
                }
            }
            file.Close();
        }

        public GameObject MakeGO(int seed)
        {
            // The seed chooses the prefab by modulo: seed 12 with three Objects picks Objects[0].
            // An empty Objects list makes the modulo divide by zero.
            GameObject GO = (GameObject)GameObject.Instantiate(Resources.Load(Objects[seed % Objects.Count]));
            float scale = GetScale(seed);
            // A zero scale leaves the prefab's own localScale as it is.
            if (scale != 0f)
                GO.transform.localScale = new Vector3(scale, scale, scale);

            // The seed is set again here because GetScale set it and then drew from it. The
            // rotation is only around the Y axis.
            mt.SetSeed(seed);
            GO.transform.localEulerAngles = new Vector3(0f, mt.srndf(360f), 0f);
            return GO;
        }

        /// <summary>
        /// Sets the seed before drawing, so MakeGO and MakeObstacle both call it with the
        /// instance's seed.
        /// </summary>
        public float GetScale(int seed)
        {
            mt.SetSeed(seed);
            return mt.srndf(ScaleMin, ScaleMax);
        }

        public static Paintable GetPaintable(string txt)
        {
            foreach (Paintable p in Paintables)
            {
                // Matches either field, and the first match in list order wins.
                if (p.ID == txt || p.Name == txt)
                {
                    return p;
                }
            }
            return null;
        }
    }

    public class PaintInst
    {
        public string ID;
        public Vector2 pos;
        /// <summary>
        /// Instances with gen set are never counted as inside the editor selection.
        /// </summary>
        public bool gen;

        public int seed;
        public float size;

        public GameObject GO;

        public PaintInst(string id, Vector2 p, bool g = false)
        {
            ID = id;
            pos = p;
            gen = g;
            seed = mt.rnd(10000000);
        }

        /// <summary>
        /// Format 0 expects five words in the order Write produces them: ID, x, y, seed, gen. Any
        /// other Format value leaves every field at its default.
        /// </summary>
        public PaintInst(string line, int Format = 0)
        {
            List<string> s = sr.WordsFromLine(line);

            if (Format == 0)
            {
                ID = s[0];
                pos = new Vector2(mt.GetNum(s[1]), mt.GetNum(s[2]));
                seed = int.Parse(s[3]);
                gen = mt.GetBool(s[4]);
            }
        }

        public string Write()
        {
            return ID + " " + mt.GetString(pos.x) + " " + mt.GetString(pos.y) + " " + mt.GetString(seed) + " " + mt.GetBoolString(gen);
        }

        /// <summary>
        /// Creates the GameObject only when none exists, and copies size from the definition at
        /// that point. An unknown ID returns with GO still null. In that case size stays 0, so
        /// MakeObstacle pads only by 0.1.
        /// </summary>
        public void Draw()
        {
            if (GO == null)
            {
                Paintable p = GD.GetPaintable(ID);
                if (p == null)
                {
                    return;
                }
                size = p.size;
                GO = p.MakeGO(seed);
            }
            GO.transform.position = mt.V2toV3(pos);
            GO.transform.parent = GD.PaintablesGO.transform;
        }

        /// <summary>
        /// Destroys and rebuilds the object so changes to its Paintable take effect.
        /// </summary>
        public void Redraw()
        {
            GameObject.Destroy(GO);
            GO = null;
            Draw();
        }

        public bool InsideSelection()
        {
            // The comparisons are strict, so a point lying exactly on the selection edge is
            // outside. pos.y is compared against the Z bounds.
            if (!gen && pos.x > EA.Selection.LowX() && pos.y > EA.Selection.LowZ() && pos.x < EA.Selection.HighX() && pos.y < EA.Selection.HighZ())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null for unknown or non-blocking definitions. Otherwise it pads size by 0.1 and
        /// multiplies by the seeded scale: size 1 and scale 1.2 give a 1.32 by 1.32 obstacle.
        /// </summary>
        public Obstacle MakeObstacle()
        {
            Paintable p = GD.GetPaintable(ID);
            if (p != null && p.Block)
            {
                float s = p.GetScale(seed);
                return new Obstacle(pos, new Vector2(size + 0.1f, size + 0.1f) * s);
            }
            return null;
        }
    }
}
