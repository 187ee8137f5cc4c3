/*
 * Builds a semi-transparent minimap window holding a map image, a mask image and a player icon,
 * and while the window is visible CheckMouseClick moves and turns the icon to follow the camera on
 * every call. ChangeMapImage swaps the map texture, and Visible and MakeVisible read and set the
 * window's visibility. init must run before any other member, since each of them uses the fields
 * it creates.
 */
using UnityEngine;

namespace ZaldaLio
{
	/// <summary>
	/// GUI window showing the minimap and the player's position on it
	/// </summary>
	public static class MinimapWin
	{
		public static GuiWindow Win;
		public static GuiImage Mapimage;
		public static GuiImage mapmask;
		public static GuiSprite actoricon;

        public static void init()
        {
            int mapWinSize = 300;
            int mapIconSize = 14;

            // With mapWinSize 300 the window is 300 by 300, and both images are 280 by 280 at
            // offset 10, leaving a 10 margin on every side.
            Win = new GuiWindow("Window4", new Vector3(mapWinSize + 10, 505, 10), new Size(mapWinSize, mapWinSize), true, true);
            Win.SetAlpha(0.7f);
            Mapimage = new GuiImage(Win, new Vector3(10, 10, 20), new Size(mapWinSize - 20, mapWinSize - 20));
			mapmask = new GuiImage(Win, new Vector3(10,10,30), new Size(mapWinSize - 20, mapWinSize - 20));
            actoricon = new GuiSprite(Win, "char", new Vector3(), mapIconSize, mapIconSize, true, false);
        }

		public static void initBig()
		{
		}
		
		/// <summary>
		/// Check mouse events
		/// </summary>
		public static void CheckMouseClick()
		{
			if (!Win.visible) {return;}
			// The camera's look position is reduced to 2D and mapped onto the map image's width
			// and position. The icon's Z rotation is the negated camera angleY, so it turns with
			// the camera.
			actoricon.pos = mt.WorldToTexture(mt.V3toV2(GD.cam.lookvec), Mapimage.size.x, Mapimage.pos);
			actoricon.GO.transform.eulerAngles = new Vector3(0,0,-GD.cam.angleY);
			
			if (input.mc1 || input.mc2)
			{
				// Clicks are tested against the mask's ID, not the map image's.
				if (gui.ImageOver == mapmask.ID)
				{
					Vector2 TexPos = gui.ToScreenPos ((float)input.mx * gui.mul,(float)input.my*gui.mul);
					Vector2 W = mt.TextureToWorld(TexPos - new Vector2(Mapimage.ScreenPos.x, Mapimage.ScreenPos.y), Mapimage.size.x, new Vector2(input.mx, input.my));
				}
			}
		}

        /// <summary>
        /// Display a new map image.
        /// It's applied immediately, so no need for Update() call
        /// </summary>
        public static void ChangeMapImage(Texture2D tex)
        {
            Mapimage.texture = tex;
            Mapimage.Update();
        }
		
		public static void Update()
		{
			if (!Visible()) return;	
		}

		public static bool Visible()
		{
			return Win.visible;
		}
		
		public static void MakeVisible(bool vis)
		{
			if (Visible() == vis) { return; }
			Win.visible = vis;
		}
    }
}
