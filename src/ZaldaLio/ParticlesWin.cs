/*
 * Runs a full-screen particle editor. It shows a list of Particles definitions, the PUnit entries
 * of the selected one, type and texture pickers filtered by style, parent names, color and shape
 * sliders, and a camera-driven 3D preview. init builds every widget once and must run before the
 * other methods. CheckMouseClick runs while the window is visible: it builds the preview actor on
 * first use and turns input into changes on CurParticle and CurUnit. It then calls MakeParticles
 * to rebuild the preview objects and Update to refresh the widgets. Update and CheckMouseClick
 * walk GetTypList and GetTexList in the same order, so button indices match list positions.
 */
using System.Collections.Generic;

using UnityEngine;

namespace ZaldaLio
{
	public static class ParticlesWin
	{
		static public GuiWindow Win;
		
		static public GuiButton butclose;
        static public GuiButton butNew;
		static public GuiButton butSaveAll;
		/// <summary>
		/// Only slots 0 to 79 are created, in two columns of 38 and 42; particles past 80 get no
		/// button.
		/// </summary>
		static public GuiButton[] butParticles = new GuiButton[130];

		/// <summary>
		/// Only slots 0 to 12 are created, matching the limit of 13 in Update and CheckMouseClick.
		/// butParent is built the same way.
		/// </summary>
		static public GuiButton[] butUnit = new GuiButton[35];
		static public GuiButton butDuplicate;
		static public GuiButton butAddColor1;
		static public GuiButton butAddColor2;
		static public GuiButton butSwitchColors;
		static public GuiButton butRandomColor;
		static public GuiButton butCopyFirstColor;
		static public GuiButton butAlphaBlend;
		static public GuiButton butAdditive;

		static public GuiButton[] butParent = new GuiButton[35];

		static public GuiButton[] butStylesTyp = new GuiButton[20];
		/// <summary>
		/// init creates indices 0 to 69 in two columns of 35. Update and the click loop address
		/// them by position in GetTypList.
		/// </summary>
		static public GuiButton[] butTypes = new GuiButton[165];
		
		static public GuiButton butChangeName;

		static public GuiButton[] butStylesTex = new GuiButton[20];
		static public GuiButton[] butColors = new GuiButton[300];
		/// <summary>
		/// init creates indices 0 to 219. Update hides the unused ones up to 220, and the click
		/// loop checks qty &lt; 220.
		/// </summary>
		static public GuiImage[] imgTexture = new GuiImage[250];
		static public GuiSprite selTexture;

		static public GuiSlidebar sldColR;
		static public GuiSlidebar sldColG;
		static public GuiSlidebar sldColB;
		static public GuiSlidebar sldColA;

		static public GuiSlidebar slidScale;
		static public GuiSlidebar slidHeight;
		static public GuiSlidebar slidSize;
		static public GuiSlidebar slidQty;
		static public GuiSlidebar slidRotation;

		static public GuiText txtScale;
		static public GuiText txtHeight;
		static public GuiText txtSize;
		static public GuiText txtQty;
		static public GuiText txtRotation;
		
		static public GuiRenderImage rendImage;

		static public GuiInput inpName;

		static public Actor model;

		/// <summary>
		/// Pitch and yaw, in degrees, for the preview camera rotators. RotateCamera adds mouse
		/// movement to them.
		/// </summary>
		static public float rx = 30, ry = -10;
		static public float camsize = 0.88f;

		/// <summary>
		/// CurParticle and CurUnit form the shared selection. CurUnit is set from CurParticle.units
		/// when a particle or unit is picked, or to a PUnit just added to that list.
		/// </summary>
		static public Particles CurParticle = null;
		static public PUnit CurUnit = null;
		/// <summary>
		/// GameObjects from the last MakeParticles call. DestroyParticles destroys them before each
		/// rebuild.
		/// </summary>
		static public List<GameObject> GOlist = new List<GameObject>();

		/// <summary>
		/// These strings choose which ED lists GetTexList and GetTypList return. The defaults are
		/// Small and Aura.
		/// </summary>
		static public string CurStyleTex = "Small";
		static public string CurStyleTyp = "Aura";
		static public List<string> stylesTex = new List<string>(){"Small", "Ring", "Shield", "Cloud", "Trail", "Particles", "Special"};
		static public List<string> stylesTyp = new List<string>(){"Projectile", "Explosion", "Aura", "Ground", "Burst", "Object", "Zone", "Special"};
		static public List<string> parents = new List<string>(){"Head", "Front", "Center", "Base", "Weapon", "Projectile"};

		static public bool rotating = false;
		/// <summary>
		/// aaa and Preview are one-shot flags: the first visible CheckMouseClick runs Update and
		/// PreviewActor once each. Nothing in this class resets them, including MakeVisible(false).
		/// </summary>
		static public bool aaa = false;
		static public bool Preview = false;

		/// <summary>
		/// The name the selected particle had when picked or last renamed. The rename handler
		/// builds the path of the file to delete from it.
		/// </summary>
		static public string oldname;

		public static void init()
		{
			Win = new GuiWindow ("Window4", new Vector3(10,10,500), new Size(1900, 1070), false, false);

			butclose = new GuiButton (Win, gui.CloseButton, new Vector3(1866,5,5), string.Empty, true);

			gui.SetCurrentPos(20, 20, 5, 1, 1);

			butNew = new GuiButton(Win, gui.BasicButton, "New", true, true);
			new GuiText(Win, "   Particles List", col.orange, true, 150, 23);
			
			// The first column holds 38 particle buttons. The second, started at x 170, holds 42.
			for (int i = 0; i < 38; i++)
				butParticles[i] = new GuiButton(Win, gui.LongSmallButton, string.Empty, true, true);

			gui.SetCurrentPos(170, 75, 5, 1, 1);
			
			for (int i = 38; i < 80; i++)
				butParticles[i] = new GuiButton(Win, gui.LongSmallButton, string.Empty, true, true);

			//Unit List!
			gui.SetCurrentPos(335, 20, 5, 3, 3);
			butSaveAll = new GuiButton(Win, gui.BasicButton, "Save All", true, true);
			
			new GuiText(Win, "   Units", col.orange, true, 150, 23);

			for (int i = 0; i < 13; i++)
				butUnit[i] = new GuiButton(Win, gui.BasicButton, string.Empty, true, true);
			
			new GuiText(Win, "   Unit's Parent", col.orange, true, 150, 23);
			for (int i = 0; i < 13; i++)
				butParent[i] = new GuiButton(Win, gui.BasicButton, string.Empty, true, true);

			//Unit's typ list!
			int qty = 0;
			gui.SetCurrentPos(500, 10, 5, 1, 1);
			new GuiText(Win, "   Types", col.orange, true, 150, 23);
			foreach (string sty in stylesTyp)
			{
				// The fourth argument is true at qty 2 and 5, that is, every third style button.
				butStylesTyp[qty] = new GuiButton(Win, gui.SmallButton, sty, qty%3==2, true);
				qty++;
			}

			gui.SetCurrentPos(500, 150, 5, 1, 1);
			for (int i = 0; i < 35; i++)
				butTypes[i] = new GuiButton(Win, gui.LongSmallButton, string.Empty, true, true);

			gui.SetCurrentPos(650, 150, 5, 1, 1);
			for (int i = 35; i < 70; i++)
				butTypes[i] = new GuiButton(Win, gui.LongSmallButton, string.Empty, true, true);

			//Unit's texture style buttons
			qty = 0;
			gui.SetCurrentPos(820, 10, 5, 1, 1);
			new GuiText(Win, "   Textures", col.orange, true, 150, 23);
			foreach (string sty in stylesTex)
			{
				butStylesTex[qty] = new GuiButton(Win, gui.SmallButton, sty, qty%3==2, true);
				qty++;
			}

			gui.ToStart();

			//Unit's textures list
			gui.Space(50);
			// The last argument is true at i 7, 15, 23 and so on, every eighth image.
			for (int i = 0; i < 220; i++)
				imgTexture[i] = new GuiImage(Win, new Size(50, 50), i%8==7);

			selTexture = new GuiSprite(Win, "ButtonRectBack3", true, 50, 50, false, true);
			// The sprite is 56 square against 50 for an image. Update's offset of 3, which is (56
			// - 50) / 2, centers it on the image.
			selTexture.size = new Size(56, 56);

			//Preview
			gui.SetCurrentPos(1320,25,5,3,3);
			new GuiText(Win, "Name :", col.red, false, 80, 23);
			inpName = new GuiInput(Win, col.lightblue, 210, 23, false, false);

			butChangeName = new GuiButton(Win, gui.ButtonSmallSquare, "X", true, true);

			rendImage = new GuiRenderImage(Win, new Vector3(1300,65,30), new Size(580,580), "ParticlesImage");

			gui.SetCurrentPos(1300, 670, 5, 3, 3);
			new GuiText(Win, "Scale :", col.yellow, false, 120, 23);
			txtScale = new GuiText(Win, "1.000", col.lightgrey, true, 60, 23);
			slidScale = new GuiSlidebar(Win, new Size(180, 20), 0.7f, 0, 3, false, true);

			new GuiText(Win, "Height :", col.yellow, false, 120, 23);
			txtHeight = new GuiText(Win, "1.000", col.lightgrey, true, 60, 23);
			slidHeight = new GuiSlidebar(Win, new Size(180, 20), 0.7f, 0, 3, false, true);

			gui.SetCurrentPos(1490, 670, 5, 3, 3);
			new GuiText(Win, "Rotation :", col.yellow, false, 120, 23);
			txtRotation = new GuiText(Win, "1.000", col.lightgrey, true, 60, 23);
			slidRotation = new GuiSlidebar(Win, new Size(180, 20), 0.7f, 0, 3, false, true);

			new GuiText(Win, "Quantity :", col.yellow, false, 120, 23);
			txtQty = new GuiText(Win, "1.000", col.lightgrey, true, 60, 23);
			slidQty = new GuiSlidebar(Win, new Size(180, 20), 0.7f, 0, 3, false, true);

			gui.SetCurrentPos(1700, 670, 5, 3, 3);
			new GuiText(Win, "Size :", col.yellow, false, 120, 23);
			txtSize = new GuiText(Win, "1.000", col.lightgrey, true, 60, 23);
			slidSize = new GuiSlidebar(Win, new Size(180, 20), 0.7f, 0, 3, false, true);

			gui.SetCurrentPos(1330, 780, 5, 3, 3);
			
			new GuiText(Win, "Color :", col.yellow, true, 160, 23);
			
			sldColR = new GuiSlidebar(Win, new Size(220, 20), 0.7f, 0, 1, false, true);
			sldColG = new GuiSlidebar(Win, new Size(220, 20), 0.7f, 0, 1, false, true);
			sldColB = new GuiSlidebar(Win, new Size(220, 20), 0.7f, 0, 1, false, true);
			sldColA = new GuiSlidebar(Win, new Size(220, 20), 0.7f, 0, 1, false, true);

			gui.Space(5);

			butAddColor1 = new GuiButton(Win, gui.BasicButtonSmall, "Add", false, true);
			butRandomColor = new GuiButton(Win, gui.BasicButtonSmall, "Random", true, true);
			butAlphaBlend = new GuiButton(Win, gui.BasicButtonSmall, "AlphaBlend", false, true);
			butAdditive = new GuiButton(Win, gui.BasicButtonSmall, "Additive", true, true);
			butCopyFirstColor = new GuiButton(Win, gui.BasicButtonSmall, "Copy 1st", false, true);
		}


		//CheckMouseClick
		public static void CheckMouseClick()
		{
			if (!Visible()) return;

			string BOver = gui.ButtonOver;
			string TOver = gui.TextOver;
			string SOver = gui.SlidebarOver;
			string IOver = gui.ImageOver;

			// PreviewActor must run before any MakeParticles call, because MakeGOs is given the
			// model it creates.
			if (!Preview)
			{
				PreviewActor();
				Preview = true;
			}
			
			//Close and others
			if (input.mc1 && BOver == butclose.ID)
			{
				EA.m = -1;
			}

			//Particles List
			if (input.mc1 && BOver == butNew.ID)
			{
				// The new particle gets its name from GD.GenerateID("Particles"). CurUnit is
				// cleared because the new particle has no units yet.
				CurParticle = new Particles();
				Particles.list.Add(CurParticle);
				CurParticle.Name = GD.GenerateID("Particles");
				
				CurUnit = null;
				Update();
			}
						
			if (input.mc1 && BOver == butSaveAll.ID)
			{
				GD.SaveData();
				Update();
			}

			//Make sure we get all stuff!
			if (!aaa)
			{
				Update();
				aaa = true;
			}

			//Camera rotation!
			
			//check if we can rotate the camera
			if ((rotating && input.mb1) || input.mb2 || input.mb3)
				rotating = true;
			
			// Together with the line above: input.mb2 or input.mb3 starts rotation, input.mb1 only
			// keeps an existing rotation going, and releasing all three stops it. Example:
			// pressing mb1 alone on a slider leaves rotating false, so dragging a slider never
			// turns the camera.
			if (!input.mb1 && !input.mb2 && !input.mb3)
				rotating = false;
			
			//rotate!
			if (rotating)
				RotateCamera();

			//Zoom!
			GD.gameparams.ParticlesEditCam.GetComponent<Camera>().orthographicSize -= Input.GetAxis("Mouse ScrollWheel")*1.5f;
			// Scrolling with an axis value of 0.1 lowers orthographicSize by 0.15 and raises the
			// camera's local y by 0.085. Scrolling the other way reverses both.
			GD.gameparams.ParticlesEditCam.transform.localPosition += new Vector3(0, Input.GetAxis("Mouse ScrollWheel")*0.85f, 0);

			//Styles
			int qty = 0;
			// qty indexes butStylesTex, which init created in this same stylesTex order.
			foreach (string sty in stylesTex)
			{
				if (input.mc1 && BOver == butStylesTex[qty].ID)
				{
					CurStyleTex = sty;
					Update();
				}
				qty++;
			}
			qty = 0;
			foreach (string sty in stylesTyp)
			{
				if (input.mc1 && BOver == butStylesTyp[qty].ID)
				{
					CurStyleTyp = sty;
					Update();
				}
				qty++;
			}

			//Select a particle
			qty = 0;
			foreach (Particles part in Particles.list)
			{
				if (qty >= 80) break;
				if (input.mc1 && BOver == butParticles[qty].ID)
				{
					// The old preview objects are destroyed before CurParticle changes. The new
					// particle's first unit, if any, becomes current.
					DestroyParticles();
					CurParticle = part;
					// CurUnit is cleared when the selected particle has no units.
					if (part.units.Count > 0) CurUnit = part.units[0];
					else CurUnit = null;
					MakeParticles();
					oldname = part.Name;
					Update();					
				}
				qty++;
			}

			if (CurParticle != null)
			{
				if (input.mc1 && BOver == butChangeName.ID)
				{
					// Renaming deletes the file built from oldname, takes the new name from
					// inpName, saves, and stores the new name in oldname. Example: renaming Fire
					// to Flame removes Fire.particles from Dir.PARTICLES if it exists.
					if (System.IO.File.Exists(Dir.PARTICLES + oldname + ".particles"))
						System.IO.File.Delete(Dir.PARTICLES + oldname + ".particles");

					CurParticle.Name = inpName.GetText();
					CurParticle.Save();
					oldname = CurParticle.Name;
					Update();
				}

				//Unit List
				qty = 0;
				foreach (PUnit unit in CurParticle.units)
				{
					if (qty >= 13) break;
					if (input.mc1 && BOver == butUnit[qty].ID)
					{
						CurUnit = unit;
						Update();
					}
					// Shift with input.mc2 removes the unit. The break is required because
					// changing CurParticle.units during foreach makes the enumerator throw on its
					// next step.
					if (input.shift && input.mc2 && BOver == butUnit[qty].ID)
					{
						CurParticle.units.Remove(unit);
						MakeParticles();
						Update();
						break;
					}

					qty++;
				}

				//Types of Units
				qty = 0;			
				foreach (string GOName in GetTypList())
				{
					// A unit is added only with shift held or when the particle has no units. The
					// first unit gets Random(true); later ones take their color from units[0]
					// through Copy. GOName comes from the button text, which Update set to this
					// list entry.
					if ((input.shift || CurParticle.units.Count == 0) && input.mc1 && BOver == butTypes[qty].ID)
					{
						wColor col;
						col = new wColor();
						if (CurParticle.units.Count == 0) col.Random(true);
						else
							col.Copy(CurParticle.units[0].color);

						CurUnit = new PUnit(col);

						CurParticle.units.Add(CurUnit);

						CurUnit.GOName = butTypes[qty].text;
						MakeParticles();
						Update();
					}

					// Without shift on a non-empty particle, this only changes CurUnit's type.
					// After the block above adds a unit, CurUnit is that unit, so this block also
					// runs, writing the same name and rebuilding again.
					if (CurUnit != null && input.mc1 && BOver == butTypes[qty].ID)
					{
						CurUnit.GOName = butTypes[qty].text;
						MakeParticles();
						Update();
					}
					
					qty++;			
				}

				//Textures of units!
				qty = 0;
					foreach (string s1 in GetTexList())
				{
					// A texture click needs a selected unit. The qty < 220 guard keeps longer
					// lists within the created images.
					if (qty < 220 && input.mc1 && IOver == imgTexture[qty].ID && CurUnit != null)
					{
						CurUnit.TexName = s1;
						MakeParticles();
						Update();
					}
					qty++;
				}
				
				//Parents
				if (CurUnit != null)
				{
					qty = 0;
					foreach (string s1 in parents)
					{
						if (input.mc1 && BOver == butParent[qty].ID)
						{
							CurUnit.Parent = butParent[qty].text;
							Update();
							MakeParticles();
						}
						qty++;
					}


					// These buttons and the color sliders pass input.shift to AssignColor, so
					// holding shift spreads the RGB to every unit.
					if (input.mc1 && BOver == butRandomColor.ID) 
					{
						CurUnit.color.Random(false);
						AssignColor(input.shift);
						Update();
					}
					if (input.mc1 && BOver == butCopyFirstColor.ID) 
					{
						CurUnit.color = CurParticle.units[0].color;
						AssignColor(input.shift);
						Update();
					}

					//Additive or Alphablended?
					if (input.mc1 && BOver == butAdditive.ID) 
					{
						CurUnit.alphablended = false;
						AssignShader(CurUnit);
						Update();
					}
					if (input.mc1 && BOver == butAlphaBlend.ID) 
					{
						CurUnit.alphablended = true;
						AssignShader(CurUnit);
						Update();
					}

					// Color sliders only retint materials through AssignColor. Scale, size,
					// quantity, rotation and height call MakeParticles to rebuild the preview
					// objects.
					if (input.mb1)
					{
						if (SOver == sldColR.ID) 
						{
							CurUnit.color.r = sldColR.GetValueFromClick();
							AssignColor(input.shift);
							Update();
						}
						if (SOver == sldColG.ID) 
						{
							CurUnit.color.g = sldColG.GetValueFromClick();
							AssignColor(input.shift);
							Update();
						}
						if (SOver == sldColB.ID) 
						{
							CurUnit.color.b = sldColB.GetValueFromClick();
							AssignColor(input.shift);
							Update();
						}
						if (SOver == sldColA.ID) 
						{
							CurUnit.color.a = sldColA.GetValueFromClick();
							AssignColor(input.shift);
							Update();
						}

						if (SOver == slidScale.ID) 
						{
							CurUnit.Scale = slidScale.GetValueFromClick();
							MakeParticles();
							Update();
						}
						if (SOver == slidSize.ID) 
						{
							CurUnit.Size = slidSize.GetValueFromClick();
							MakeParticles();
							Update();
						}
						if (SOver == slidQty.ID) 
						{
							CurUnit.Quantity = slidQty.GetValueFromClick();
							MakeParticles();
							Update();
						}
						if (SOver == slidRotation.ID) 
						{
							CurUnit.Rotation = slidRotation.GetValueFromClick();
							MakeParticles();
							Update();
						}
						if (SOver == slidHeight.ID) 
						{
							CurUnit.Height = slidHeight.GetValueFromClick();
							MakeParticles();
							Update();
						}
					}
				}
			}
		}



		//PreviewActor
		public static void PreviewActor()
		{
			// Builds a Berzerker preview character, computes its stats and makes the character.
			// Its mainGO is then reparented to ParticlesPos at the local origin, and FindBones
			// runs last, after the object is in place.
			model = party.PreviewArchetype("Berzerker");
			
			model.pc.CalculateBaseStats();
			model.RecountStats(false);
			model.MakeCharacterAndPortrait();
			
			model.mainGO.transform.parent = GD.gameparams.ParticlesPos.transform;
			model.mainGO.transform.localPosition = new Vector3(0,0,0);
			
			model.FindBones();
		}



		/// <summary>
		/// Sets CurUnit's _TintColor and shader. When all is true, every unit, CurUnit included, is
		/// given CurUnit.color with its own saved alpha restored. Example: CurUnit (1, 0, 0, 0.5)
		/// and another unit with alpha 0.2 leave that unit at (1, 0, 0, 0.2). Callers in this class
		/// pass input.shift.
		/// </summary>
		public static void AssignColor(bool all = true)
		{
			CurUnit.mat.SetColor("_TintColor", CurUnit.color.GetColor());
			AssignShader(CurUnit);

			if (all)
			{
				foreach (PUnit u in CurParticle.units)
				{
					float a = u.color.a;
					u.color = CurUnit.color;
					u.color.a = a;
					u.mat.SetColor("_TintColor", u.color.GetColor());
					AssignShader(u);					
				}				
			}
		}

		/// <summary>
		/// Looks up one of Unity's built-in particle shaders by name with Shader.Find on every
		/// call.
		/// </summary>
		public static void AssignShader(PUnit unit)
		{
			if (unit.alphablended)
				unit.mat.shader = Shader.Find("Particles/Alpha Blended");
			else
				unit.mat.shader = Shader.Find("Particles/Additive");
		}

		/// <summary>
		/// Leaves GOlist itself in place; MakeParticles replaces it with the new list.
		/// </summary>
		public static void DestroyParticles()
		{
			foreach (GameObject go in GOlist)
				GameObject.Destroy(go);
		}

		/// <summary>
		/// Needs CurParticle and model set; model comes from PreviewActor.
		/// </summary>
		public static void MakeParticles()
		{
			DestroyParticles();
			GOlist = CurParticle.MakeGOs(model);
		}

		/// <summary>
		/// The difference between input.my and input.exmy is added to rx, and that between input.mx
		/// and input.exmx to ry. rx then passes through mt.Clamp with 10 and 60. Example: ry at -10
		/// with a horizontal change of 4 becomes -6, giving the Y rotator (0, -6, 0).
		/// </summary>
		public static void RotateCamera()
		{
			rx += (input.my - input.exmy);
			ry += (input.mx - input.exmx);
			rx = mt.Clamp(rx, 10, 60);
			
			GD.gameparams.ParticlesCamRotatorY.transform.localEulerAngles = new Vector3(0, ry, 0);
			GD.gameparams.ParticlesCamRotatorX.transform.localEulerAngles = new Vector3(-rx, 0, 0);
		}

		public static void Update()
		{
			// The type highlight loop below walks the current style's list, so its indices match
			// butTypes.
			List<string> gos = GetTypList();
			// Qty is reused as the running button index for each list below.
			int Qty = 0;
			
			foreach (Particles part in Particles.list)
			{
				if (Qty >= 80) break;
				butParticles[Qty].text = part.Name;
				butParticles[Qty].ForceInvisible = false;
				Qty++;
			}
			// Example: 5 particles label butParticles[0] to [4] and hide [5] to [79].
			for (int s = Qty; s < 80; s++) butParticles[s].ForceInvisible = true;
			
			Qty = 0;			
			foreach (string GOName in GetTypList())
			{
				butTypes[Qty].text = GOName;
				butTypes[Qty].ForceInvisible = false;
				Qty++;			
			}
			for (int s = Qty; s < 70; s++) butTypes[s].ForceInvisible = true;

			bool doneSelTex = false;
			List<string> TexList = GetTexList();
			Qty = 0;
			foreach (string GOName in TexList)
			{
				// Each entry name is loaded from Resources and cast to Texture2D on every Update.
				Texture2D tex = (Texture2D)Resources.Load(GOName);
				imgTexture[Qty].texture = tex;
				imgTexture[Qty].ForceInvisible = false;
				if (CurUnit != null && CurUnit.TexName == GOName)
				{
					// Subtracting (3, 3, -5) moves the sprite 3 up and left and 5 forward in z.
					// Example: an image at (100, 200, 10) puts the sprite at (97, 197, 15). If the
					// unit's texture is not in this style's list, doneSelTex stays false and the
					// sprite is hidden.
					selTexture.pos = imgTexture[Qty].pos - new Vector3(3, 3, -5);
					selTexture.ForceInvisible = false;
					doneSelTex = true;
				}
				Qty++;			
			}
			for (int s = Qty; s < 220; s++) imgTexture[s].ForceInvisible = true;
			if (!doneSelTex) selTexture.ForceInvisible = true;

			Qty = 0;
			foreach (string s1 in parents)
			{
				// The six parent names fill butParent[0] to [5], and [6] to [12] are hidden.
				butParent[Qty].text = s1;
				butParent[Qty].ForceInvisible = false;
				Qty++;			
			}
			for (int s = Qty; s < 13; s++) butParent[s].ForceInvisible = true;

			Qty = 0;
			foreach (Particles part in Particles.list)
			{
				if (Qty >= 80) break;
				// The selected item is shown red and the rest yellow. Units, types and the blend
				// buttons below use the same scheme.
				if (CurParticle == part)
					butParticles[Qty].TextColor = col.red;
				else
					butParticles[Qty].TextColor = col.yellow;				
				Qty++;
			}

			if (CurParticle != null)
			{
				Qty = 0;
				foreach (PUnit unit in CurParticle.units)
				{
					if (Qty >= 13) break;
					butUnit[Qty].text = unit.GOName;
					butUnit[Qty].ForceInvisible = false;
					Qty++;
				}
				for (int s = Qty; s < 13; s++) butUnit[s].ForceInvisible = true;

				inpName.SetText(CurParticle.Name);

				if (CurUnit != null)
				{
					Qty = 0;
					foreach (PUnit unit in CurParticle.units)
					{
						if (Qty >= 13) break;
						if (CurUnit == unit)
							butUnit[Qty].TextColor = col.red;
						else
							butUnit[Qty].TextColor = col.yellow;	
						Qty++;
					}

					Qty = 0;			
					foreach (string GOName in gos)
					{
						if (CurUnit.GOName == GOName)
							butTypes[Qty].TextColor = col.red;
						else
							butTypes[Qty].TextColor = col.yellow;	
						Qty++;
					}


					sldColR.value = CurUnit.color.r;
					sldColG.value = CurUnit.color.g;
					sldColB.value = CurUnit.color.b;
					sldColA.value = CurUnit.color.a;
					slidScale.value = CurUnit.Scale;
					slidHeight.value = CurUnit.Height;
					slidQty.value = CurUnit.Quantity;
					slidSize.value = CurUnit.Size;
					slidRotation.value = CurUnit.Rotation;
					// Values are shown with three decimals; for example, Scale 1.5 becomes 1.500.
					txtScale.text = (CurUnit.Scale).ToString("0.000");
					txtHeight.text = (CurUnit.Height).ToString("0.000");
					txtQty.text = (CurUnit.Quantity).ToString("0.000");
					txtRotation.text = (CurUnit.Rotation).ToString("0.000");
					txtSize.text = (CurUnit.Size).ToString("0.000");
					
					if (CurUnit.alphablended)
					{
						butAlphaBlend.TextColor = col.red;
						butAdditive.TextColor = col.yellow;
					}
					else
					{
						butAlphaBlend.TextColor = col.yellow;
						butAdditive.TextColor = col.red;						
					}
				}
			}
			else
			{
				for (int s = Qty; s < 13; s++) butUnit[s].ForceInvisible = true;
			}
		}

		public static List<string> GetTexList()
		{
			// An unknown style gets a new empty list, so the loops that use it show and match
			// nothing. Otherwise the ED list itself is returned.
			if (CurStyleTex == "Small") return ED.PartTexSmallList;
			if (CurStyleTex == "Shield") return ED.PartTexShieldList;
			if (CurStyleTex == "Cloud") return ED.PartTexCloudList;
			if (CurStyleTex == "Ring") return ED.PartTexRingList;
			if (CurStyleTex == "Particles") return ED.PartTexParticlesList;
			if (CurStyleTex == "Trail") return ED.PartTexTrailList;
			if (CurStyleTex == "Special") return ED.PartTexSpecialList;

			return new List<string>();
		}

		public static List<string> GetTypList()
		{
			// Works like GetTexList, keyed by CurStyleTyp. An unknown style also gets an empty
			// list.
			if (CurStyleTyp == "Projectile") return ED.PartTypProjectileList;
			if (CurStyleTyp == "Explosion") return ED.PartTypExplosionList;
			if (CurStyleTyp == "Aura") return ED.PartTypAuraList;
			if (CurStyleTyp == "Ground") return ED.PartTypGroundList;
			if (CurStyleTyp == "Burst") return ED.PartTypBurstList;
			if (CurStyleTyp == "Object") return ED.PartTypObjectList;
			if (CurStyleTyp == "Zone") return ED.PartTypZoneList;
			if (CurStyleTyp == "Special") return ED.PartTypSpecialList;

			return new List<string>();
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
