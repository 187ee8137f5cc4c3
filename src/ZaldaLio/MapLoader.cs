/*
 * While GD.MapToLoad is set, hides the main window and starts LoadMap once; it fades to black,
 * blocks the camera, removes the PathMap and SightMap objects and switches maps, and in game mode
 * 1 it also places the party and encounters.
 */
using UnityEngine;
using System.Collections;
using mt=ZaldaLio.mt;
using col = ZaldaLio.col;

namespace ZaldaLio
{
public class MapLoader : MonoBehaviour {
	private bool launched;

	void Update()
	{
	if (GD.MapToLoad!=null)
	{
	GD.SendCameraFar(true);
	MainWin.MakeVisible(false);
	}
	if (GD.MapToLoad!=null)
	if (!launched)
	StartCoroutine("LoadMap");
	}

	IEnumerator LoadMap()
	{
		time.Unpause();
		launched=true;
		GD.SendCameraFar(true);
		MainWin.MakeVisible(false);
        GD.FadeToBlack = true;
		GD.Fading = true;
        GD.cam.blocked=true;
		yield return new WaitForSeconds(1);
		Destroy(GameObject.Find("PathMap"));
		Destroy(GameObject.Find("SightMap"));
		// Destroy takes effect at the end of the frame, so this pause lets the old maps go before
		// Map.Change runs.
		yield return new WaitForSeconds(0.1f);
        Map.Change(GD.MapToLoad);
        GD.LoadingMap = false;
        if (GD.GameMode == 1)
        {
            // A zero travelpos means no destination. Otherwise each character goes to an
            // accessible spot within 2 of it, and the destination is used up.
            if (GD.travelpos != new Vector2())
            {
				foreach (Actor a in party.chars)
				a.pos=mt.FindAccessibleV2(GD.travelpos,2.0f);
                party.StopMoves();
                GD.travelpos = new Vector2();
            }
            GD.map.PlaceEncounters();
            time.Unpause();
        }
		// launched clears only after loading finishes, so Update cannot start a second load in the
		// meantime.
		launched=false;
        GD.cam.blocked=false;

        if (GD.GameMode==2)
        MapsWin.Update();
    }
}
}
