/*
 * Holds global timing state. Update derives FPS and speed factors relative to 60 FPS on each call.
 * Pause and Unpause set Time.timeScale to 0 or 1, and gamepaused keeps a repeated call from
 * posting the notice twice.
 */
using UnityEngine;

namespace ZaldaLio
{
    public static class time
    {

        public static float FPSms;
        public static float FPSexms;
        public static float FPS30 = 900f;
        public static float FPS5 = 150f;

        public static float FPS;
        
        public static float AppSpeed = 1f;
        public static float AppSpeed2 = 1f;

        public static float AppSpeed1000 = 16.666f; //FPS = 1000/AppSpeed1000

        public static void init()
        {

        }

        public static bool gamepaused = false;
        
        public static void Pause()
        {
            if ( !gamepaused )
            {
                OrdersWin.AddOrder( "Game Paused", col.golden );

                gui.txtPaused.ForceInvisible = false;

                gamepaused = true;
                Time.timeScale = 0;
            }

        }

        public static void Unpause()
        {
            if ( gamepaused )
            {
                gui.txtPaused.ForceInvisible = true;

                gamepaused = false;
                Time.timeScale = 1;

                OrdersWin.AddOrder("Game Unpaused", col.golden);
            }

        }


        public static void Update()
        {

				FPS = 1f / (Time.deltaTime);

				// At 30 FPS, AppSpeed is 2 and AppSpeed1000 about 33.3. While paused, deltaTime is
				// 0, so FPS becomes infinity and AppSpeed 0; AppSpeed2 uses unscaled time and
				// stays finite.
				AppSpeed = 60f/FPS;
				AppSpeed2 = 60f/(1f/Time.unscaledDeltaTime);
				AppSpeed1000 = AppSpeed*16.666f;

        }


		

    }
}
