/*
 * Drives the day/night lighting and random weather. Nature.init must run first to fetch the
 * directional light and build the schedule tables. UpdateHour advances Hour through [0,1), sets
 * the light's angle, and interpolates intensity and color between the breakpoints in Times. Active
 * weather then dims the light. UpdateWeather may start Rain or Storm, with a chance that grows
 * through changetime, and eases Intensity toward GoalInt. Once the weather's duration passes, it
 * sets a negative goal so the weather fades out and is removed. Intensity also sets each particle
 * system's emission rate and the loop's volume. A weather object holds the per-type values and, on
 * terrain maps, a particle object on the camera point plus a looping sound.
 */
using System.Collections.Generic;

using UnityEngine;

namespace ZaldaLio
{
    #region WeatherController

    public class weather
    {
        public string Name;

        public float time;
        public float thunderavg;

        public Material clouds;

        public string pName;
        public GameObject pGO;
        public ParticleSystem[] psys;

        public float wind;

        public Sound sound;
        public float basevolume;

        public float lightvar;

        public float fatigue;

        /// <summary>
        /// Field initializers run before the constructor body whatever their place in the class, so
        /// pIntMin and prate already exist here. Any name other than "Rain" or "Storm" leaves pName
        /// null and the numeric values at zero.
        /// </summary>
        public weather(string name)
        {
            Name = name;
            if (name == "Rain")
            {
                pName = "Rain Basic";
                VarSpd = 0.0005f;

                BaseInt = 1f;
                VarInt = 0.7f;

                // Index i pairs with the i-th ParticleSystem that GetComponentsInChildren returns
                // into psys.
                prate[0] = 3500;
                pIntMin[0] = 0f;

                // The duration is measured in Nature.Time, which grows by AppSpeed on each
                // UpdateWeather call.
                time = mt.rnd(2500, 5000);

                lightvar = 0.4f;

                fatigue = 1;
            }
            if (name == "Storm")
            {
                pName = "Storm1";
                VarSpd = 0.001f;

                BaseInt = 1.1f;
                VarInt = 0.6f;

                prate[0] = 6000;
                prate[1] = 0;
                prate[2] = 1200;

                pIntMin[2] = 0.4f;

                pIntMin[0] = 0f;
                pIntMin[1] = 0f;
                pIntMin[2] = 0.5f;

                time = mt.rnd(3000, 6000);

                lightvar = 0.6f;

                fatigue = 2;
            }
            if (GD.map.MP.UseTerrain)
            {
                MakeGO();
                MakeSound();
            }
        }

        /// <summary>
        /// The sound starts almost silent, and UpdateWeather then sets its volume to basevolume
        /// times Intensity. Any other pName leaves sound null.
        /// </summary>
        public void MakeSound()
        {
            if (pName == "Rain Basic")
            {
                sound = snd.Play("RainLoop");
                sound.SetVolume(0.01f);
                basevolume = 0.25f;
            }

            if (pName == "Storm1")
            {
                sound = snd.Play("StormLoop");
                sound.SetVolume(0.01f);
                basevolume = 0.2f;
            }
        }

        /// <summary>
        /// Does nothing off terrain or when the object already exists. Parenting to CamPoint keeps
        /// the effect around the camera.
        /// </summary>
        public void MakeGO()
        {
            if (!GD.map.MP.UseTerrain)
            {
                return;
            }

            if (pGO != null)
            {
                return;
            }

            pGO = (GameObject)GameObject.Instantiate(Resources.Load(pName));
            pGO.transform.parent = GD.gameparams.CamPoint.transform;
            pGO.transform.localPosition = new Vector3();

            psys = pGO.GetComponentsInChildren<ParticleSystem>();

            // Picks the weather's first target intensity.
            Nature.GoalInt = BaseInt + mt.rndf(VarInt);
        }

        public float[] pIntMin = new float[6];

        public float[] prate = new float[6];

        public float BaseInt;
        public float VarInt;

        public float VarSpd;
    }

    public static class Nature
    {
        public static bool Night;
        public static bool Interior;

        public static GameObject dirlight;
        public static Color AmbientLight;

        /// <summary>
        /// Fraction of the day in [0,1). The value 0.35 is the default, and the hour is held there
        /// while the day/night cycle is off.
        /// </summary>
        public static float Hour = 0.35f;

        public static float[] DirLightValues = new float[10];
        public static float[] AmbLightValues = new float[10];

        public static float[] Times = new float[10];

        public static Color[] colors = new Color[10];

        public static weather curw;

        public static float Intensity;

        public static float changetime = 0;

        public static float Time;

        public static float GoalInt;

        public static List<weather> WeatherList = new List<weather>();

        public static void init()
        {
            dirlight = GD.gameparams.DirectionalLightGO;
            MakeValues();
        }

        public static void UpdateHour()
        {
            if (!time.gamepaused)
            {
                // At 0.000003 per AppSpeed unit, a full day takes about 333,333 units. Subtracting
                // 1 wraps the hour back into [0,1).
                Hour += 0.000003f * time.AppSpeed;
                if (Hour >= 1)
                {
                    Hour -= 1;
                }
                OrientLightWithHour();

                if (party.WeatherActive == true)
                {
                    UpdateWeather();
                }
            }
        }

        public static void OrientLightWithHour()
        {
            if (party.DayNightCycleActive == false)
            {
                Hour = 0.35f;
            }

            if (GD.map == null)
            {
                return;
            }

            // Inside, the fixed cave ambient light is used, any weather is removed and the
            // directional light is left unchanged.
            if (GD.map.IsInterior())
            {
                RenderSettings.ambientLight = col.cavelight;
                StopWeather(true);
                return;
            }

            // The angle is Hour × 360 − 90: Hour 0.25 gives 0°, 0.5 gives 90° and the default 0.35
            // gives 36°.
            dirlight.transform.localRotation = Quaternion.Euler(Hour * 360f - 90, 270, 0);
            dirlight.GetComponent<Light>().intensity = FindIntensity(DirLightValues);
            if (curw != null)
            {
                // A Storm at Intensity 1.2 removes 0.6 × 1.2 = 0.72 from the light.
                dirlight.GetComponent<Light>().intensity -= curw.lightvar * Intensity;
            }

            RenderSettings.ambientIntensity = FindIntensity(AmbLightValues) + 0.4f;

            if (party.WeatherActive == false && curw != null)
            {
                StopWeather(true);
            }

            if (curw != null)
            {
                RenderSettings.ambientIntensity -= curw.lightvar * Intensity;
                // The 0.3 floor is only applied while weather is active.
                if (RenderSettings.ambientIntensity < 0.3f)
                {
                    RenderSettings.ambientIntensity = 0.3f;
                }
            }

            dirlight.GetComponent<Light>().color = FindColor(colors) * 1;
            RenderSettings.ambientLight = FindColor(colors) * 1.45f;
        }

        /// <summary>
        /// Destroys the weather's particles and stops its sound. Passing true also clears curw, so
        /// UpdateWeather can roll a new weather.
        /// </summary>
        public static void StopWeather(bool remove = false)
        {
            if (curw != null)
            {
                if (curw.pGO != null)
                {
                    GameObject.Destroy(curw.pGO);
                    curw.pGO = null;
                }
                if (curw.sound != null)
                {
                    curw.sound.Stop();
                }
            }
            if (remove == true)
            {
                curw = null;
            }
        }

        public static void MakeValues()
        {
            DirLightValues = new float[3] { 0f, 0.4f, 0.5f };
            AmbLightValues = new float[3] { 1, 1, 1 };

            // There are 8 breakpoints: night up to 0.05 and from 0.95, rising 0.05–0.16, full day
            // 0.16–0.84, falling 0.84–0.95. The rise and the fall are each split in two at 0.11
            // and 0.89.
            Times = new float[8] { 0.00f, 0.05f, 0.11f, 0.16f, 0.84f, 0.89f, 0.95f, 1.00f };

            // The night color is bluish, the intermediate color warm and the day color white.
            // colors[3] reuses the intermediate color, so the evening blends back through it.
            colors[0] = new Color(0.5f, 0.6f, 0.9f);
            colors[1] = new Color(0.85f, 0.75f, 0.7f);
            colors[2] = new Color(1f, 1f, 1f);
            colors[3] = colors[1];
        }

        /// <summary>
        /// For Hour in [0,1) exactly one interval matches. At Hour 0.08, halfway through [0.05,
        /// 0.11), the result is the midpoint of col[0] and col[1].
        /// </summary>
        public static Color FindColor(Color[] col)
        {
            Color c = new Color();
            if (Hour >= Times[0] && Hour < Times[1])
            {
                c = col[0];
            }

            if (Hour >= Times[1] && Hour < Times[2])
            {
                c = CalculateColor(Times[1], Times[2], col[0], col[1]);
            }

            if (Hour >= Times[2] && Hour < Times[3])
            {
                c = CalculateColor(Times[2], Times[3], col[1], col[2]);
            }

            if (Hour >= Times[3] && Hour < Times[4])
            {
                c = col[2];
            }

            if (Hour >= Times[4] && Hour < Times[5])
            {
                c = CalculateColor(Times[4], Times[5], col[2], col[3]);
            }

            if (Hour >= Times[5] && Hour < Times[6])
            {
                c = CalculateColor(Times[5], Times[6], col[3], col[0]);
            }

            if (Hour >= Times[6] && Hour < Times[7])
            {
                c = col[0];
            }

            return c;
        }

        public static float FindIntensity(float[] values)
        {
            float litint = 0f;
            if (Hour >= Times[0] && Hour < Times[1])
            {
                litint = values[0];
            }

            if (Hour >= Times[1] && Hour < Times[2])
            {
                litint = Calculate(Times[1], Times[2], values[0], values[1]);
            }

            if (Hour >= Times[2] && Hour < Times[3])
            {
                litint = Calculate(Times[2], Times[3], values[1], values[2]);
            }

            if (Hour >= Times[3] && Hour < Times[4])
            {
                litint = values[2];
            }

            if (Hour >= Times[4] && Hour < Times[5])
            {
                litint = Calculate(Times[4], Times[5], values[2], values[1]);
            }

            if (Hour >= Times[5] && Hour < Times[6])
            {
                litint = Calculate(Times[5], Times[6], values[1], values[0]);
            }

            if (Hour >= Times[6] && Hour < Times[7])
            {
                litint = values[0];
            }

            // The 1.5 factor makes full day 0.5 × 1.5 = 0.75. Because AmbLightValues are all 1,
            // ambient intensity comes to 1.5 + 0.4 = 1.9 before weather.
            return litint * 1.5f;
        }

        public static Color CalculateColor(float min, float max, Color c1, Color c2)
        {
            Color c = new Color();

            c.r = Calculate(min, max, c1.r, c2.r);
            c.g = Calculate(min, max, c1.g, c2.g);
            c.b = Calculate(min, max, c1.b, c2.b);

            return c;
        }

        /// <summary>
        /// Interpolates linearly from vmin at Hour = min to vmax at Hour = max. The two branches
        /// give the same straight line for rising and falling values. Rising: 0 to 0.4 over [0.05,
        /// 0.11) at Hour 0.08 gives 0.2. Falling: 0.5 to 0.4 at a quarter of the way gives 0.75 ×
        /// 0.1 + 0.4 = 0.475.
        /// </summary>
        public static float Calculate(float min, float max, float vmin, float vmax)
        {
            float iH = Hour;
            float den = max - min;
            float tempH = iH - min;
            float perc = 0;
            float dif = 0;
            float indif = 0;

            perc = tempH / den;
            dif = mt.Abs(vmax - vmin);

            if (vmin < vmax)
            {
                indif = (perc * dif) + vmin;
            }
            if (vmin >= vmax)
            {
                indif = ((1 - perc) * dif) + vmax;
            }

            return indif;
        }

        public static void UpdateWeather()
        {
            if (GD.map == null)
            {
                return;
            }

            if (GD.map.IsInterior())
            {
                return;
            }

            // Grows on every call until weather starts or ends, steadily raising the start chance.
            changetime += 0.0000002f * time.AppSpeed * 1;

            if (curw == null)
            {
                // The chance of starting grows with AppSpeed × res. Rain is tested against
                // mt.rndf(5000) and Storm against mt.rndf(3000). Holding ctrl adds 350 to res.
                float res = 0.01f + changetime;
                if (input.ctrl)
                {
                    res += 350;
                }
                if (mt.rndf(5000) < time.AppSpeed * 1 * res)
                {
                    curw = new weather("Rain");
                    changetime = 0;
                }

                // Storm is tested after Rain. If both pass in the same call, the Rain just created
                // is stopped and replaced.
                if (mt.rndf(3000) < time.AppSpeed * 1 * res)
                {
                    StopWeather(true);
                    curw = new weather("Storm");
                    changetime = 0;
                }

                // Runs even on the call that created the weather, so new weather always starts
                // from 0.
                Intensity = 0;
            }

            // Intensity drops below zero only after the duration sets GoalInt to -0.1. At that
            // point the weather is torn down and the start chance resets.
            if (Intensity < 0)
            {
                curw.sound.Stop();
                GameObject.Destroy(curw.pGO);
                Intensity = 0;
                Time = 0;
                curw = null;

                changetime = 0;
            }

            // Without terrain the weather's effects are removed and it returns before Time or
            // Intensity advance.
            if (!GD.map.MP.UseTerrain && curw != null)
            {
                if (curw.pGO != null)
                {
                    GameObject.Destroy(curw.pGO);
                    curw.pGO = null;
                }
                if (curw.sound != null)
                {
                    curw.sound.Stop();
                    curw.sound = null;
                }
                return;
            }

            if (curw != null)
            {
                Time += time.AppSpeed * 1;

                // Now and then picks a new target from BaseInt plus mt.rndf(VarInt), with a chance
                // per call that grows with AppSpeed.
                if (mt.rndf(1000) < time.AppSpeed * 1)
                {
                    GoalInt = curw.BaseInt + mt.rndf(curw.VarInt);
                }

                // Steps by VarSpd on each call, however large AppSpeed is. Rain at 0.0005 needs
                // 2000 calls to climb from 0 to 1.
                if (Intensity < GoalInt)
                {
                    Intensity += curw.VarSpd;
                }
                if (Intensity > GoalInt)
                {
                    Intensity -= curw.VarSpd;
                }
                if (Time > curw.time)
                {
					// A target below zero makes Intensity fall step by step until the removal
					// branch above catches it.
					GoalInt = -0.1f;
                }

                int i = 0;
                if (GD.map.MP.UseTerrain)
                {
                    if (curw.pGO == null)
                    {
                        curw.MakeGO();
                    }

                    if (curw.sound == null)
                    {
                        curw.MakeSound();
                    }

                    foreach (ParticleSystem p in curw.psys)
                    {
                        ParticleSystem.EmissionModule mod = p.emission;

                        if (Intensity > curw.pIntMin[i])
                        {
                            // Particle systems emit only above their threshold, in proportion to
                            // the excess. For Storm slot 2 (prate 1200, pIntMin 0.5), Intensity
                            // 1.0 gives 600. Slot 0 gives 6000 at the same intensity.
                            float rate = (curw.prate[i] * (Intensity - curw.pIntMin[i]));
                            mod.rate = new ParticleSystem.MinMaxCurve(rate);
                        }
                        else
                        {
                            mod.rate = new ParticleSystem.MinMaxCurve(0);
                        }
                        i++;
                    }
                    // Rain at Intensity 1.2 plays at 0.25 × 1.2 = 0.3.
                    curw.sound.SetVolume(curw.basevolume * Intensity);
                }
            }
        }
    }
    #endregion
}
