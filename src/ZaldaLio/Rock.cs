/*
 * Describes one procedurally shaped rock by style, position, rotation, size, seed and
 * map-generation flag, and saves it as one text line. Draw builds the game object on first use
 * from the resource named by style, seeding ProcRock and mt's random source with the rock's seed
 * so that its shape and jitter repeat. MakeObstacle turns mid-sized rocks into blocking obstacles,
 * and InsideSelection tests the rock against the editor selection box.
 */
using System.Text;
using UnityEngine;
using ZaldaLio;
using Procedural;

namespace ZaldaLio
{
    public class Rock
    {
        public Vector2 pos;
        public float rot;
        public float size;
        public int seed;
        public string style;
        public bool mapgen;

        public GameObject GO; 
        public ProcRock procrock;

        /// <summary>
        /// rot is drawn before mt.SetSeed, so only size follows from sd; size is sz times a factor
        /// from mt.srndf between 1 - szvar and 1 + szvar.
        /// </summary>
        public Rock(string styl, Vector2 p, float sz, float szvar, int sd)
        { 
            style = styl;
            pos = p; rot = mt.rndf(360);
            seed = sd; mt.SetSeed(seed);
            size = sz * mt.srndf(1 - szvar, 1 + szvar);
        }

        public Rock(string line, int Format = 0)
        {
            var words = sr.WordsFromLine(line);

             // read first ver 
            if (Format == 0)
            {
                style = words[0];
                pos = new Vector2(mt.GetNum(words[1]), mt.GetNum(words[2]));
                rot = mt.GetNum(words[3]);
                // The seed is parsed with int.Parse, unlike the other numbers, which go through
                // mt.GetNum.
                seed = int.Parse(words[4]);
                size = mt.GetNum(words[5]);
                mapgen = mt.GetBool(words[6]);
            }
        }

        public string Write()
        {
            return style + " " + mt.GetString(pos.x) + " " + mt.GetString(pos.y) + " " + mt.GetString(rot) + " " + seed.ToString() + " " + mt.GetString(size) + " " + mt.GetBoolString(mapgen);
        }

        public void Draw()
        {           
            // The object is built only once; later calls just reposition it.
            if (GO == null)
            {
                var prefab = (GameObject)Resources.Load(style);
                if (prefab != null)
                {             
                    GO = (GameObject)GameObject.Instantiate(prefab);
                    procrock = GO.GetComponent<ProcRock>();

                    procrock.noiseSeed0 = seed;
                    procrock.noiseSeed1 = seed;
                    procrock.noiseSeed2 = seed;
                    // Smaller rocks get wider UV spacing within 0.2 to 0.8: size 2 gives 0.5,
                    // while size 10 gives 0.1, which is clamped to 0.2.
                    procrock.uvSpacing = mt.Clamp(1 / size, 0.2f, 0.8f);  
                    // Mesh detail grows with size, clamped from 3 to 20: size 7.8 gives 7, size 1
                    // gives 3 and size 30 gives 20.
                    int segs  = (int)mt.Clamp((int)(size * 1f), 3, 20);
                    procrock.widthSegments = segs;
                    procrock.lengthSegments = segs;
                    procrock.heightSegments = segs;
                    // Reseeding first makes the scale and rotation jitter below the same each time
                    // the same seed is drawn.
                    mt.SetSeed(seed);

                    GO.transform.localScale = new Vector3(size * mt.srndf(0.9f, 1.1f), size * mt.srndf(0.9f, 1.1f), size * mt.srndf(0.9f, 1.1f));
                    GO.transform.localEulerAngles = new Vector3(mt.srndf(40f), mt.srndf(360f), mt.srndf(40f));
                    // Rocks of size 15 and up are grouped under BigRocksGO.
                    if (size < 15) GO.transform.parent = GD.RocksGO.transform; else GO.transform.parent = GD.BigRocksGO.transform;

                    GO.GetComponent<Renderer>().material = (Material)Resources.Load(GD.map.MP.RockMatName);
                }
            }

            if (GO != null) GO.transform.position = mt.V2toV3(pos, 0);
        }

        public Obstacle MakeObstacle()
        {
            Obstacle ob; 
            // Size sets the obstacle: under 0.6 none, under 3 one with the last flag false, under
            // 12 one with the flag true and named "Rock", and 12 or more none.
            if (size < 0.6f) return null;
             if (size < 3f) 
             {
                return new Obstacle(pos, new Vector2(size, size), 0,false);
            }
            
            if (size < 12f) 
            {
                ob = new Obstacle(pos, new Vector2(size, size), 0,true);
                ob.pmGO.name = "Rock";
                return ob;
            }
            else return null;
        }

        /// <summary>
        /// Strict bounds, so a rock exactly on the edge counts as outside; pos.y is tested against
        /// the Z bounds because map y is world z.
        /// </summary>
        public bool InsideSelection()
        {
            if (pos.x > EA.Selection.LowX() && pos.y > EA.Selection.LowZ() && pos.x < EA.Selection.HighX() && pos.y < EA.Selection.HighZ())
            {
                return true;
            }
            else return false;
        }
    }
}
