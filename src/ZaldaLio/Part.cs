/*
 * Converts parts to and from space-separated word lines and keeps their colors in a serializable
 * four-float struct. The model-aware constructor ignores any GOname in the line and looks it up
 * through GD.GetPartsModel(model).GetGOname, so it pairs with GetLine's six-word output. wColor
 * converts to and from Unity's Color.
 */
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;


namespace ZaldaLio
{
    [System.Serializable]
    public class part
    {
        public string type;
        public string name;
        public string GOname;
        public string material;
        public wColor color;
        public wColor color2;
        public List<string> mat = new List<string>();


        /// <summary>
        /// Format 0 maps words 0 to 2 to type, name and GOname and every later word to mat; other
        /// formats leave the strings null.
        /// </summary>
        public part(string line, int Format = 0)
        {
            List<string> val = sr.WordsFromLine(line);
            if (Format == 0)
            {
                type = val[0];
                name = val[1];
                GOname = val[2];
                for (int i = 3; i < val.Count; i++)
                {
                    mat.Add(val[i]);
                }
            }
        }
        // model
        public part(string model, string line)
        {
            // Word count picks the layout: six words skip the third, five put material third, and
            // four reuse one color word for both; other counts leave every field at its default.
            List<string> val = sr.WordsFromLine(line);
            if (val.Count == 6)
            {
                type = val[0];
                name = val[1];
                GOname = GD.GetPartsModel(model).GetGOname(type, name);
                material = val[3];
                color = mt.GetwColor(val[4]);
                color2 = mt.GetwColor(val[5]);
            }
            if (val.Count == 5)
            {
                type = val[0];
                name = val[1];
                GOname = GD.GetPartsModel(model).GetGOname(type, name);
                material = val[2];
                color = mt.GetwColor(val[3]);
                color2 = mt.GetwColor(val[4]);
            }
            if (val.Count == 4)
            {
                type = val[0];
                name = val[1];
                GOname = GD.GetPartsModel(model).GetGOname(type, name);
                material = val[2];
                color = mt.GetwColor(val[3]);
                color2 = mt.GetwColor(val[3]);
            }               
        }
        /// <summary>
        /// Copies only type, name and GOname; material and colors keep their defaults and mat
        /// starts empty.
        /// </summary>
        public part(part c)
        {
            type = c.type;
            name = c.name;
            GOname = c.GOname;
        }
        public string GetLine()
        {
            return type + " " + name + " " + GOname + " " + material + " " + mt.GetString(color) + " " + mt.GetString(color2);
        }

    }


    [System.Serializable]
    public struct wColor
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public wColor(float rr, float gg, float bb, float aa = 1.0f) { r = rr; g = gg; b = bb; a = aa; }

        public wColor(Color c)
        {
            r = c.r;
            g = c.g;
            b = c.b;
            a = c.a;
        }

        public Color GetColor()
        {
            return new Color(r, g, b, a);
        }
        /// <summary>
        /// a becomes 1 only when alpha is true; otherwise it keeps its prior value.
        /// </summary>
        public void Random(bool alpha = true)
        {
            r = mt.rndf(0, 1f);
            g = mt.rndf(0, 1f);
            b = mt.rndf(0, 1f);
            if (alpha) a = 1;
        }

        public void Copy(wColor c)
        {
            r = c.r;
            g = c.g;
            b = c.b;
            a = c.a;
        }
        /// <summary>
        /// Equals is not overridden, so ValueType.Equals compares the four floats by value.
        /// </summary>
        public static bool operator ==(wColor x, wColor y)
        {
            return x.Equals(y);
        }
        public static bool operator !=(wColor x, wColor y)
        {
            return !x.Equals(y);
        }
    }
}
