/*
 * Shows a grid of texture thumbnails for one named request and passes the clicked texture name to
 * TerrainStylesWin. Request must run first: it chooses the terrain or vegetation list, loads the
 * images, and stores the request that CheckMouseClick dispatches on. Choosing a texture or closing
 * hides the window.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZaldaLio
{
public static class TextureSelectWin
{
	public static GuiWindow Win;
	
	public static GuiButton butclose;
	
	
	public static GuiImage[] imgTexture = new GuiImage[120];
	
	
	/// <summary>
	/// Set by Request. CheckMouseClick compares it with the six known names to choose the
	/// TerrainStylesWin method and the list to index.
	/// </summary>
	public static string CurrentRequest = null;
	
	
	public static void init()
	{
		Win = new GuiWindow("Window4", new Vector3(50, 30, 600), new Size(1770, 1010), false, false);
		butclose = new GuiButton(Win, gui.CloseButton, new Vector3(1736, 5, 5), string.Empty, true);

		gui.SetCurrentPos(30, 40, 5, 5, 5, false);
		
		for(int a = 0; a < 108; a++)
		{
			// The flag is true at a = 15, 31 and so on, so the 108 images form six groups of 16
			// followed by 12.
			imgTexture[a] = new GuiImage(Win, new Size(100, 100), ((a % 16) == 15) );
		}
	}
	

	public static void CheckMouseClick()
	{
		if (!Visible ())
			return;
		
		// Button and Image mouse over
		string mo = gui.ButtonOver;
		string io = gui.ImageOver;
		
		
		// Close Button
		if (input.mc1 && mo == butclose.ID)
		{
			// Unlike the other editor windows, closing hides this window directly instead of
			// changing the editor mode.
			MakeVisible(false);
			return;
		}
		
		for(int a = 0; a < 108; a++)
		{
			if (input.mc1 && io == imgTexture[a].ID)
			{
				if (CurrentRequest == "NewTerrainTexture")
				{
					// Image a shows entry a of the list that Request loaded for the same request,
					// so the index selects the name that was shown.
					TerrainStylesWin.NewTerrainTexture(ED.TerTexList[a]);
					MakeVisible(false);
					return;
				}
				if (CurrentRequest == "ChangeTerrainTexture")
				{
					TerrainStylesWin.ChangeTerrainTexture(ED.TerTexList[a]);
					MakeVisible(false);
					return;
				}

				
				if (CurrentRequest == "NewVegetationTexture")
				{
					TerrainStylesWin.NewVegetationTexture(ED.VegTexList[a]);
					MakeVisible(false);
					return;
				}
				if (CurrentRequest == "ChangeVegetationTexture")
				{
					TerrainStylesWin.ChangeVegetationTexture(ED.VegTexList[a]);
					MakeVisible(false);
					return;
				}


				if (CurrentRequest == "NewVegetationTexture2")
				{
					TerrainStylesWin.NewVegetationTexture2(ED.VegTexList[a]);
					MakeVisible(false);
					return;
				}
				if (CurrentRequest == "ChangeVegetationTexture2")
				{
					TerrainStylesWin.ChangeVegetationTexture2(ED.VegTexList[a]);
					MakeVisible(false);
					return;
				}

			}
		}
	}
	
	
	/// <summary>
	/// Shows the window before checking the request; an unknown request hides it again.
	/// </summary>
	public static void Request(string request)
	{
		MakeVisible(true);
		
		CurrentRequest = request;
		
		List<string> TexList = null;
		int b = 0;

		if (CurrentRequest == "NewTerrainTexture")
		{
			TexList = ED.TerTexList;
		}
		if (CurrentRequest == "ChangeTerrainTexture")
		{
			TexList = ED.TerTexList;
		}


		if (CurrentRequest == "NewVegetationTexture")
		{
			TexList = ED.VegTexList;
		}
		if (CurrentRequest == "ChangeVegetationTexture")
		{
			TexList = ED.VegTexList;
		}


		if (CurrentRequest == "NewVegetationTexture2")
		{
			TexList = ED.VegTexList;
		}
		if (CurrentRequest == "ChangeVegetationTexture2")
		{
			TexList = ED.VegTexList;
		}

		// No list matched, so the window is hidden and the request cleared.
		if(TexList == null)
		{
			MakeVisible(false);
			CurrentRequest = null;
			return;
		}
		
		foreach (string TextureName in TexList)
		{
			// Loads each name from Unity's Resources folders; each result is cast to Texture2D
			// before it is shown.
			Texture2D tex = (Texture2D)Resources.Load(TextureName);
			imgTexture[b].texture = tex;
			imgTexture[b].ForceInvisible = false;
			b++;
		}
		for(int a = b; a < 108; a++)
		{
			imgTexture[a].ForceInvisible = true;
		}
	}
	
	
	/// <summary>
	/// Left empty: the grid is filled only by Request.
	/// </summary>
	public static void Update()
	{
		
	}
	
	
	public static bool Visible()
	{
		return Win.visible;
	}
	
	public static void MakeVisible(bool vis)
	{
		Win.visible = vis;
	}
	
}
}
