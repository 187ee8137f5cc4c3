/*
 * Turns an object's materials into darkened, semi-transparent versions while Transparent is set,
 * and restores them when it is cleared. Start saves each material's shader and registers the
 * component in GD.TBSlist, where other code can toggle Transparent. Update compares Transparent
 * with madeTransparent and calls MakeTransparent or MakeOpaque only on a change.
 */
using UnityEngine;

namespace ZaldaLio
{
    public class TransparentBlockSight : MonoBehaviour
    {
        Shader[] shaders;
        public Vector2 pos;
        public bool Transparent;
        public Color oldcolor;
        bool madeTransparent;
        Color[] oldcolors;
        public float Darken = 0.3f;
        public float Alpha;
        public int Distance;

        void Start ()
        {
            // Objects without a Renderer are never registered in GD.TBSlist.
            if (gameObject.GetComponent<Renderer>() != null)
            {
                shaders = new Shader[gameObject.GetComponent<Renderer>().materials.Length];
                for (int i = 0; i < gameObject.GetComponent<Renderer>().materials.Length; i ++)
                {
                    shaders[i] = gameObject.GetComponent<Renderer>().materials[i].shader;
                }
                pos = mt.V3toV2(transform.position);
                GD.TBSlist.Add(this);
            }
        }

        void Update ()
        {
            pos = mt.V3toV2(transform.position);

            if (Transparent == true && madeTransparent == false)
            {
                MakeTransparent();
            }
            if (Transparent == false && madeTransparent == true)
            {
                MakeOpaque();
            }
        }

        void MakeTransparent ()
        {
            // The original colors are saved here so MakeOpaque can restore each material,
            // including its alpha.
            oldcolors = new Color[gameObject.GetComponent<Renderer>().materials.Length];
            for (int i = 0; i < gameObject.GetComponent<Renderer>().materials.Length; i++)
            {
                // oldcolor is overwritten for each material; each material's color is kept in
                // oldcolors for restoring.
                oldcolor = gameObject.GetComponent<Renderer>().materials[i].GetColor("_Color");
                oldcolors[i] = oldcolor;
                gameObject.GetComponent<Renderer>().materials[i].shader = Shader.Find("Transparent/Diffuse");
                // Each channel is darkened but kept between 0.1 and 1, and alpha is replaced by
                // Alpha. With Darken 0.3, (0.5, 0.3, 0.2) becomes (0.2, 0.1, 0.1).
                Color newcolor = new Color(mt.Clamp(oldcolor.r - Darken, 0.1f, 1f), mt.Clamp(oldcolor.g - Darken, 0.1f, 1f), mt.Clamp(oldcolor.b - Darken, 0.1f, 1f), Alpha);
                gameObject.GetComponent<Renderer>().materials[i].SetColor("_Color", newcolor);
            }
            madeTransparent = true;
        }


        void MakeOpaque ()
        {
            for (int i = 0; i < gameObject.GetComponent<Renderer>().materials.Length; i++)
            {
                // Restores the shaders saved in Start, by material index.
                gameObject.GetComponent<Renderer>().materials[i].shader = shaders [i];
                gameObject.GetComponent<Renderer>().materials[i].SetColor("_Color", new Color(oldcolors[i].r, oldcolors[i].g, oldcolors[i].b, oldcolors[i].a));
            }
            madeTransparent = false;
        }
    }
}
