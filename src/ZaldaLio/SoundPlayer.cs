/*
 * Plays the named sound while the camera's look point is within 30 units of this object, fading
 * linearly: at distance 12 the volume is 0.6 times multivol. It stops the sound when the look
 * point moves away or the component is disabled.
 */
using UnityEngine;

namespace ZaldaLio
{
    public class SoundPlayer : MonoBehaviour 
    {
        public string SoundName;
        Vector2 pos;
        bool playing;
        Sound sn;
        public float multivol = 1f;

        void Start () 
        {
            // The position is captured once, so moving the object later does not move the sound
            // source.
            pos = mt.V3toV2(transform.position);
        }

        void Update ()
        {
            float distance = 30f;
            float dist = mt.Distance(mt.V3toV2(GD.cam.lookvec), pos);

            if (dist < distance)
            {
                if (sn == null)
                {
                    sn = snd.Play(SoundName, 1f);
                }
                sn.SetVolume(multivol * ((distance - dist) / distance));
            }
            else
            {
                if (sn != null)
                {
                    sn.Stop();
                    sn = null;
                }
            }
        }

        void OnDisable()
        {
            if (sn != null)
            {
                sn.Stop();
                sn = null;
            }
        }
    }
}
