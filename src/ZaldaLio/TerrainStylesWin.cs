/*
 * Edits the terrain styles of the current map in one window: picking a style, its terrain layers,
 * vegetation auto layers and vegetation paint layers, and setting their values with sliders. init
 * creates every control once. On each call, CheckMouseClick reads the hovered button, image,
 * slidebar and text IDs, changes EA.curTS and the selected-layer fields, and calls Update to
 * redraw the controls and the preview objects. Texture choices go through
 * TextureSelectWin.Request; six of its request strings match the names of the six texture methods,
 * which add a layer to EA.curTS or retexture the selected one. The selected index fields and
 * EA.TerLayerMod, EA.VegLayerMod and EA.VegSpotMod must point at the same layer, and the selection
 * code keeps at most one of the auto and paint vegetation layers selected.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


namespace ZaldaLio
{
	public static class TerrainStylesWin
    {
        /// <summary>
        /// 20 of the 30 slots are created, filled and checked for clicks; styles after the
        /// twentieth get no button.
        /// </summary>
        public static GuiButton[] butTerrainStyles = new GuiButton[30];
        /// <summary>
        /// Only 8 of the 12 slots per image array are created; the add buttons stop at a Count of
        /// 8, which keeps each layer list within the created images.
        /// </summary>
        public static GuiImage[] imgTerLayers = new GuiImage[12];
        public static GuiImage[] imgVegLayers = new GuiImage[12];
        public static GuiImage[] imgVegSpots = new GuiImage[12];

        public static GuiWindow Win;
        public static GuiButton butSave;
        public static GuiButton butNewTerrainStyle;
        public static GuiButton butApply;
        public static GuiButton butNewTerLayers;
        public static GuiButton butChangeTerTexture;
        public static GuiButton butNewVegLayers;
        public static GuiButton butNewVegSpots;
        public static GuiButton butChangeVegTexture;
        public static GuiButton butSaveAll;
        public static GuiButton butclose;
        public static GuiButton chkCavern;

        public static GuiInput inpName;

        public static GuiText txtTerLayer;
        public static GuiText txtVegLayer;
        public static GuiText txtTextureScale;
        public static GuiText txtTSVegDensity;
        public static GuiText txtVegDensity;
        public static GuiText txtColR1;
        public static GuiText txtColG1;
        public static GuiText txtColB1;
        public static GuiText txtVegColor;
        public static GuiText txtVegScale;
        public static GuiText txtVegStrength;
        public static GuiText txtVegMinPaint;
        public static GuiText txtCavern;

        public static GuiSlidebar slidTextureScale;
        public static GuiSlidebar slidTSVegDensity;
        public static GuiSlidebar slidVegDensity;
        public static GuiSlidebar sldColR1;
        public static GuiSlidebar sldColG1;
        public static GuiSlidebar sldColB1;
        public static GuiSlidebar slidVegScale;
        public static GuiSlidebar slidVegStrength;
        public static GuiSlidebar slidVegMinPaint;



        /// <summary>
        /// -1 means no terrain layer is selected. Otherwise this is the index in EA.curTS.TerLayers
        /// of EA.TerLayerMod, and ChangeTerrainTexture indexes the list with it.
        /// </summary>
        public static int TerLayerToChange = -1;
        /// <summary>
        /// Index of EA.VegLayerMod in EA.curTS.VegLayers, or -1; selecting a paint layer resets it
        /// to -1.
        /// </summary>
        public static int VegLayerToChange = -1;
        /// <summary>
        /// Index of EA.VegSpotMod in EA.curTS.VegSpots, or -1; selecting an auto layer resets it to
        /// -1.
        /// </summary>
        public static int VegSpotToChange = -1;
        public static bool VegSpot = false;
        
        public static void init()
        {         
            Win = new GuiWindow("Window4", new Vector3(10, 5, 400), new Size(860, 1150), false, false);                       
                         
            butclose = new GuiButton(Win, gui.CloseButton, new Vector3(826, 5, 5), string.Empty, true);
            new GuiText(Win, "Terrain Styles", new Vector3(20, 20, 30), col.yellow, 300, 30, 30);
            gui.SetCurrentPos(40, 60, 5, 5, 5, false);            
            new GuiText(Win, "Ter. Style Name :", col.yellow, true, 150, 23, 23);
            inpName = new GuiInput(Win, col.lightgrey, 180, 23, true, false, 26);
            gui.Space(10);
            chkCavern = new GuiButton(Win, gui.LittleSquareButton, string.Empty, false, true);
            txtCavern = new GuiText(Win, "Cavern", col.lightgrey, true, 150, 23, 23);
            gui.Space(10);
            gui.Space(10);           
            butSave = new GuiButton(Win, gui.BasicButton, "Save Ter. Style", true, true);
            butSaveAll = new GuiButton(Win, gui.BasicButton, "Save all Ter. Styles", true, true);
            gui.Space(10);
            butNewTerrainStyle = new GuiButton(Win, gui.BasicButton, "New Ter. Style", true, true);
            for (int i = 0; i < 20; i++)
                butTerrainStyles[i] = new GuiButton(Win, gui.BasicButton, string.Empty, true, true);            
            
            gui.SetCurrentPos(240, 60, 5, 5, 5, false);
            butApply = new GuiButton(Win, gui.BasicButton, "Apply to Terrain", true, true);
            butNewTerLayers = new GuiButton(Win, gui.LongButton, "Add New Terrain Layer", true, true);
            txtTSVegDensity = new GuiText(Win, string.Empty, col.lightblue, true, 150, 23, 23);
            // Its value is overwritten by Update from EA.curTS.VegDensity whenever a style is
            // current.
            slidTSVegDensity = new GuiSlidebar(Win, new Size(200, 15), 1f, 0, 4, false, true);
            int imgcount = 0;            
            // imgcount runs 1, 2, 3, 4 and then resets, so the third constructor argument is true
            // only for i = 3 and i = 7, the fourth and eighth image. The two loops below repeat
            // the same pattern.
            for (int i = 0; i < 8; i++)
            {
                imgcount++;
                if (imgcount == 4)
                {
                    imgTerLayers[i] = new GuiImage(Win, new Size(80, 80), true);
                    imgcount = 0;
                }
                else imgTerLayers[i] = new GuiImage(Win, new Size(80, 80), false);
            }
            gui.Space(10);
            butNewVegLayers = new GuiButton(Win, gui.LongButton, "Add Veg. Auto. Layer", true, true);
            imgcount = 0;

            for (int i = 0; i < 8; i++)
            {
                imgcount++;
                if (imgcount == 4)
                {
                    imgVegLayers[i] = new GuiImage(Win, new Size(80, 80), true);
                    imgcount = 0;
                }
                else imgVegLayers[i] = new GuiImage(Win, new Size(80, 80), false);
            }
            gui.Space(10);
            butNewVegSpots = new GuiButton(Win, gui.LongButton, "Add Veg. Paint Layer", true, true);
            imgcount = 0;

            for (int i = 0; i < 8; i++)
            {
                imgcount++;
                if (imgcount == 4)
                {
                    imgVegSpots[i] = new GuiImage(Win, new Size(80, 80), true);
                    imgcount = 0;
                }
                else imgVegSpots[i] = new GuiImage(Win, new Size(80, 80), false);
            }



            gui.SetCurrentPos(620, 60, 5, 5, 5, false);
            txtTerLayer = new GuiText(Win, "Layer to modify :", col.yellow, true, 190, 23, 23);

            butChangeTerTexture = new GuiButton(Win, gui.BasicButton, "Change texture", true, true);
            txtTextureScale = new GuiText(Win, string.Empty, col.lightblue, true, 150, 23, 23);
            slidTextureScale = new GuiSlidebar(Win, new Size(400, 15), 10f, 1, 200, false, true);
            txtVegDensity = new GuiText(Win, string.Empty, col.lightblue, true, 150, 23, 23);
            slidVegDensity = new GuiSlidebar(Win, new Size(200, 15), 1f, 0, 4, false, true);

            gui.SetCurrentPos(620, 320, 5, 5, 5, false);
            gui.Space(10);
            txtVegLayer = new GuiText(Win, "Layer to modify :", col.yellow, true, 190, 23, 23);
            butChangeVegTexture = new GuiButton(Win, gui.BasicButton, "Change texture", true, true);
            txtVegColor = new GuiText(Win, "Color (R/G/B)", col.lightblue, true, 150, 23, 23);
            sldColR1 = new GuiSlidebar(Win, new Size(220, 20), 0.7f, 0, 1, false, true);
            sldColG1 = new GuiSlidebar(Win, new Size(220, 20), 0.7f, 0, 1, false, true);
            sldColB1 = new GuiSlidebar(Win, new Size(220, 20), 0.7f, 0, 1, false, true);
            txtVegScale = new GuiText(Win, "Veg. Scale", col.lightblue, true, 150, 23, 23);
            slidVegScale = new GuiSlidebar(Win, new Size(220, 20), 0.8f, 0, 2, false, true);
            txtVegStrength = new GuiText(Win, "Intensity", col.lightblue, true, 150, 23, 23);
            // CheckMouseClick truncates the values of this slider and the Min. Paint slider to int
            // before storing them.
            slidVegStrength = new GuiSlidebar(Win, new Size(220, 20), 200, 0, 350, false, true);
            txtVegMinPaint = new GuiText(Win, "Min. Paint", col.lightblue, true, 150, 23, 23);
            slidVegMinPaint = new GuiSlidebar(Win, new Size(220, 20), 0, 0, 255, false, true);
            
            
        }

        public static void CheckMouseClick()
        {
            if (!Visible())
                return;

            string newOver = gui.ButtonOver;
            string newImgOver = gui.ImageOver;
            string newSlidOver = gui.SlidebarOver;
            string newTxtOver = gui.TextOver;

            if (input.mc1 && newOver == butclose.ID)
            {
                EA.m = -1;
            }


            if (input.mc1 && newOver == butNewTerrainStyle.ID)
            {
                // A new style becomes current, and every layer index and layer reference is
                // cleared so that no layer of the previous style stays selected for editing.
                TerrainStyle nts = new TerrainStyle(false);
                GD.map.MP.TerStyles.Add(nts);
                EA.curTS = nts;
                TerLayerToChange = -1;
                VegLayerToChange = -1;
                VegSpotToChange = -1;
                EA.TerLayerMod = null;
                EA.VegLayerMod = null;
                EA.VegSpotMod = null;
                Update();
            }
            if (input.mc1 && newOver == butSave.ID)
            {
                // Both save buttons make the same GD.EditorSaveAll call.
                GD.EditorSaveAll();
            }
            if (input.mc1 && newOver == butSaveAll.ID)
            {
                GD.EditorSaveAll();
            }
            if (input.mc1 && newOver == butApply.ID)
            {
                // The whole style list of the map is passed, not only EA.curTS.
                ter.ApplyToTerrain(GD.map.MP.TerStyles, false);
            }
            // Update fills these buttons in list order while skipping null styles, so with no null
            // entries button i shows TerStyles[i], which this handler selects.
            for (int i = 0; i < 20; i++)
                if (input.mc1 && newOver == butTerrainStyles[i].ID)
                {
                    EA.curTS = GD.map.MP.TerStyles[i];
                    TerLayerToChange = -1;
                    VegLayerToChange = -1;
                    VegSpotToChange = -1;
                    EA.TerLayerMod = null;
                    EA.VegLayerMod = null;
                    EA.VegSpotMod = null;
                    Update();
                }
            // The Count check keeps new layers within the 8 image slots; EA.TScavern chooses
            // between the terrain and cavern request strings.
            if (input.mc1 && newOver == butNewTerLayers.ID && EA.curTS.TerLayers.Count < 8)
            {
                if (!EA.TScavern)
                {                                    
                    TextureSelectWin.Request("NewTerrainTexture");
                }
                else
                {               
                    TextureSelectWin.Request("NewCavernTexture");
                }
            }

            for (int i = 0; i < 8; i++)
            {

                // Selecting a terrain layer leaves any vegetation selection as it is; only the two
                // vegetation kinds clear each other.
                if (input.mc1 && newImgOver == imgTerLayers[i].ID)
                {
                    EA.TerLayerMod = EA.curTS.TerLayers[i];
                    TerLayerToChange = i;
                    Update();
                }
                if (input.mc2 && newImgOver == imgTerLayers[i].ID)
                {
                    // A right click removes the layer. TerLayerToChange is cleared if it pointed
                    // at that layer, and shifted down if it pointed past it.
                    EA.curTS.TerLayers.RemoveAt(i);
                    // For example, with TerLayerToChange 3, removing layer 1 makes it 2, so it
                    // still points at the same layer.
                    if (i == TerLayerToChange)
                    {
                        TerLayerToChange = -1;
                        EA.TerLayerMod = null;
                    }
                    else if (i < TerLayerToChange)
                        TerLayerToChange--;
                    Update();
                }
            }

            if (input.mc1 && newOver == butChangeTerTexture.ID)
            {
                if (!EA.TScavern)
                {
                    TextureSelectWin.Request("ChangeTerrainTexture");
                }
                else
                {                    
                    TextureSelectWin.Request("ChangeCavernTexture");
                }
            }

            if (EA.curTS != null)
            {
                // The input text is copied into the style name on every call, but Update only runs
                // when the name changed.
                string oldname = EA.curTS.Name;
                EA.curTS.Name = inpName.GetText();

                if (oldname != EA.curTS.Name)
                    Update();
            }

            for (int i = 0; i < 8; i++)
            {
                // Selecting an auto layer clears the paint-layer selection, so only one of
                // EA.VegLayerMod and EA.VegSpotMod is set; the slider block and Update pick
                // whichever one is set.
                if (input.mc1 && newImgOver == imgVegLayers[i].ID)
                {
                    EA.VegLayerMod = EA.curTS.VegLayers[i];
                    VegLayerToChange = i;
                    VegSpotToChange = -1;
                    EA.VegSpotMod = null;
                    Update();
                }
                if (input.mc2 && newImgOver == imgVegLayers[i].ID)
                {
                    EA.curTS.VegLayers.RemoveAt(i);
                    // Same index rule as for terrain layers: cleared if the removed layer was
                    // selected, shifted down if the removed one came before it.
                    if (i == VegLayerToChange)
                    {
                        VegLayerToChange = -1;
                        EA.VegLayerMod = null;
                    }
                    else if (i < VegLayerToChange)
                        VegLayerToChange--;
                    Update();
                }
            }

            for (int i = 0; i < 8; i++)
            {
                if (input.mc1 && newImgOver == imgVegSpots[i].ID)
                {
                    EA.VegSpotMod = EA.curTS.VegSpots[i];
                    VegSpotToChange = i;
                    VegLayerToChange = -1;
                    EA.VegLayerMod = null;
                    Update();
                }
                if (input.mc2 && newImgOver == imgVegSpots[i].ID)
                {
                    EA.curTS.VegSpots.RemoveAt(i);
                    if (i == VegSpotToChange)
                    {
                        VegSpotToChange = -1;
                        EA.VegSpotMod = null;
                    }
                    else if (i < VegSpotToChange)
                        VegSpotToChange--;
                    Update();
                }
            }
            if (input.mc1 && newOver == butNewVegLayers.ID && EA.curTS.VegLayers.Count < 8)
            {                
                TextureSelectWin.Request("NewVegetationTexture");

            }
            // butChangeVegTexture is shared by both vegetation kinds; which of the two requests
            // below is sent depends on whether EA.VegLayerMod or EA.VegSpotMod is set, and the
            // selection code keeps them from both being set.
            if (EA.VegLayerMod != null && input.mc1 && newOver == butChangeVegTexture.ID)
            {
                TextureSelectWin.Request("ChangeVegetationTexture");
            }
            if (input.mc1 && newOver == butNewVegSpots.ID && EA.curTS.VegSpots.Count < 8)
            {
                TextureSelectWin.Request("NewVegetationTexture2");
            }
            if (EA.VegSpotMod != null && input.mc1 && newOver == butChangeVegTexture.ID)
            {
                TextureSelectWin.Request("ChangeVegetationTexture2");
            }

            // The checkbox and its label both toggle the flag. It is copied into the current style
            // and also decides which request strings the terrain texture buttons send.
            if (input.mc1 && (newOver == chkCavern.ID || newTxtOver == txtCavern.ID))
            {
                EA.TScavern = !EA.TScavern;
                if (EA.curTS != null)
                    EA.curTS.Cavern = EA.TScavern;
                Update();
            }



            // The sliders respond to input.mb1, while the click handlers above use input.mc1.
            if (input.mb1)
            {
                // Update shows slidTextureScale and slidVegDensity only while EA.TerLayerMod is
                // set and TerLayerToChange is 0 or more.
                if (newSlidOver == slidTextureScale.ID)
                {
                    EA.TerLayerMod.scale = slidTextureScale.GetValueFromClick();
                    Update();
                }
                if (newSlidOver == slidVegDensity.ID)
                {
                    EA.TerLayerMod.vegdensity = slidVegDensity.GetValueFromClick();
                    Update();
                }
                if (newSlidOver == slidTSVegDensity.ID)
                {
                    EA.curTS.VegDensity = slidTSVegDensity.GetValueFromClick();
                    Update();
                }

                // The auto layer wins when it is set, otherwise the paint layer is used; this is
                // the same choice Update makes for the vegetation preview and sliders.
                VegLayer vegmod;
                if (EA.VegLayerMod != null)
                    vegmod = EA.VegLayerMod;
                else vegmod = EA.VegSpotMod;
                if (newSlidOver == sldColR1.ID)
                {
                    vegmod.color.r = sldColR1.GetValueFromClick();
                    Update();
                }

                if (newSlidOver == sldColG1.ID)
                {
                    vegmod.color.g = sldColG1.GetValueFromClick();
                    Update();
                }

                if (newSlidOver == sldColB1.ID)
                {
                    vegmod.color.b = sldColB1.GetValueFromClick();
                    Update();
                }
                if (newSlidOver == slidVegScale.ID)
                {
                    vegmod.ScaleMax = slidVegScale.GetValueFromClick();
                    Update();
                }
                if (newSlidOver == slidVegStrength.ID)
                {
                    // Truncation to int, for example 123.8 from the 0 to 350 slider is stored as
                    // 123.
                    vegmod.Strength = (int)slidVegStrength.GetValueFromClick();
                    Update();
                }
                if (newSlidOver == slidVegMinPaint.ID)
                {
                    vegmod.MinimumPaint = (int)slidVegMinPaint.GetValueFromClick();
                    Update();
                }
            }
        }



        public static void NewTerrainTexture(string tex)
        {
            // Appends to EA.curTS, so a style must be current; the add button is only shown by
            // Update when EA.curTS is set.
            EA.curTS.TerLayers.Add(new TerrainLayer(tex));
            Update();
        }

        public static void ChangeTerrainTexture(string tex)
        {
            // Needs TerLayerToChange to be a valid index; Update only shows butChangeTerTexture
            // when a terrain layer is selected.
            EA.curTS.TerLayers[TerLayerToChange].SetTexture(tex);
            Update();
        }

        public static void NewVegetationTexture(string tex)
        {
            EA.curTS.VegLayers.Add(new VegLayer(tex));
            Update();
        }

        public static void ChangeVegetationTexture(string tex)
        {
            // Needs VegLayerToChange to be a valid index into VegLayers, as set by selecting an
            // auto-layer image.
            EA.curTS.VegLayers[VegLayerToChange].SetTexture(tex);
            Update();
        }

        public static void NewVegetationTexture2(string tex)
        {
            EA.curTS.VegSpots.Add(new VegLayer(tex));
            Update();
        }

        public static void ChangeVegetationTexture2(string tex)
        {
            // Needs VegSpotToChange to be a valid index into VegSpots, as set by selecting a
            // paint-layer image.
            EA.curTS.VegSpots[VegSpotToChange].SetTexture(tex);
            Update();
        }

        public static void Update()
        {
            int i = 0;
            // With no map loaded, no control is touched, not even the style buttons.
            if (GD.map == null) return;
            foreach (TerrainStyle ts in GD.map.MP.TerStyles)
            {
                // Null styles take no slot, and the counter stops filling at 20, so later styles
                // stay without a button.
                if (ts != null && i < 20)
                {
                    butTerrainStyles[i].text = ts.Name;
                    butTerrainStyles[i].ForceInvisible = false;
                    i++;
                }
            }
            for (int j = i; j < 20; j++)
                butTerrainStyles[j].ForceInvisible = true;

            if (EA.curTS != null)
            {
                inpName.SetText(EA.curTS.Name);
                txtTSVegDensity.text = "Veg. Density :" + EA.curTS.VegDensity.ToString("0.00");
                slidTSVegDensity.value = EA.curTS.VegDensity;
                slidTSVegDensity.ForceInvisible = false;
                i = 0;
                // No bound check on i here; this relies on TerLayers holding at most 8 layers, the
                // limit kept by the add button.
                foreach (TerrainLayer tl in EA.curTS.TerLayers)
                {
                    // Each image loads its texture with Resources.Load by the layer's TexName,
                    // cast to Texture2D.
                    imgTerLayers[i].texture = (Texture2D)Resources.Load(tl.TexName);
                    imgTerLayers[i].ForceInvisible = false;
                    imgTerLayers[i].Update();
                    i++;
                }
                for (int j = i; j < 8; j++)
                    imgTerLayers[j].ForceInvisible = true;
                butNewVegLayers.ForceInvisible = false;
                butNewTerLayers.ForceInvisible = false;
                butNewVegSpots.ForceInvisible = false;



                i = 0;
                foreach (VegLayer vl in EA.curTS.VegLayers)
                {
                    imgVegLayers[i].texture = (Texture2D)Resources.Load(vl.TexName);
                    // Vegetation images are tinted with the layer color, so colour slider changes
                    // show on the image after Update.
                    imgVegLayers[i].color = vl.color;
                    imgVegLayers[i].ForceInvisible = false;
                    imgVegLayers[i].Update();
                    i++;
                }
                for (int j = i; j < 8; j++)
                    imgVegLayers[j].ForceInvisible = true;
                i = 0;

                foreach (VegLayer vl in EA.curTS.VegSpots)
                {
                    imgVegSpots[i].texture = (Texture2D)Resources.Load(vl.TexName);
                    imgVegSpots[i].color = vl.color;
                    imgVegSpots[i].ForceInvisible = false;
                    imgVegSpots[i].Update();
                    i++;
                }
                for (int j = i; j < 8; j++)
                    imgVegSpots[j].ForceInvisible = true;
            }
            else
            {
                for (int j = 0; j < 8; j++)
                {
                    imgTerLayers[j].ForceInvisible = true;
                    imgVegLayers[j].ForceInvisible = true;
                    imgVegSpots[j].ForceInvisible = true;
                }
                butNewVegLayers.ForceInvisible = true;
                butNewTerLayers.ForceInvisible = true;
                butNewVegSpots.ForceInvisible = true;
                slidTSVegDensity.ForceInvisible = true;
            }



            // The terrain preview tiles the texture 12 / scale times on each axis. For example,
            // scale 10 gives 1.2 and scale 24 gives 0.5, so a larger scale shows fewer, bigger
            // repeats.
            if (EA.TerLayerMod != null && TerLayerToChange >= 0)
            {
                GD.gameparams.TerrainDemo.SetActive(true);
                Material mat = GD.gameparams.TerrainDemo.GetComponent<Renderer>().material;
                mat.mainTexture = (Texture)(Texture2D)Resources.Load(EA.TerLayerMod.TexName);
                mat.mainTextureScale = new Vector2(12f / EA.TerLayerMod.scale, 12f / EA.TerLayerMod.scale);

                // The label is 1-based: TerLayerToChange 0 shows "Layer to modify : 1".
                txtTerLayer.text = "Layer to modify : " + (TerLayerToChange + 1);
                txtTerLayer.ForceInvisible = false;
                butChangeTerTexture.ForceInvisible = false;
                // "0.00" formats with two decimals, for example 1.5 shows as "1.50".
                txtTextureScale.text = "Texture Scale :" + EA.TerLayerMod.scale.ToString("0.00");
                txtTextureScale.ForceInvisible = false;
                slidTextureScale.value = EA.TerLayerMod.scale;
                slidTextureScale.ForceInvisible = false;
                txtVegDensity.text = "Veg. Density :" + EA.TerLayerMod.vegdensity.ToString("0.00");
                txtVegDensity.ForceInvisible = false;
                slidVegDensity.value = EA.TerLayerMod.vegdensity;
                slidVegDensity.ForceInvisible = false;
            }
            else
            {
                txtTerLayer.text = string.Empty;
                butChangeTerTexture.ForceInvisible = true;
                txtTerLayer.ForceInvisible = true;
                txtTextureScale.ForceInvisible = true;
                slidTextureScale.ForceInvisible = true;
                txtVegDensity.ForceInvisible = true;
                slidVegDensity.ForceInvisible = true;
            }

            if ((EA.VegLayerMod != null && VegLayerToChange >= 0) || (EA.VegSpotMod != null && VegSpotToChange >= 0))
            {
                GD.gameparams.VegDemo.SetActive(true);
                // The texture and colour go to the material of VegDemo2, while VegDemo is
                // activated and scaled.
                Material mat = GD.gameparams.VegDemo2.GetComponent<Renderer>().material;
                VegLayer vl;
                if (EA.VegLayerMod != null)
                    vl = EA.VegLayerMod;
                else vl = EA.VegSpotMod;
                mat.mainTexture = (Texture)(Texture2D)Resources.Load(vl.TexName);
                mat.color = vl.color;
                // ScaleMax is applied uniformly on all three axes.
                GD.gameparams.VegDemo.transform.localScale = new Vector3(vl.ScaleMax, vl.ScaleMax, vl.ScaleMax);



                txtVegLayer.ForceInvisible = false;
                butChangeVegTexture.ForceInvisible = false;
                sldColR1.ForceInvisible = false;
                sldColG1.ForceInvisible = false;
                sldColB1.ForceInvisible = false;
                slidVegScale.ForceInvisible = false;
                slidVegStrength.ForceInvisible = false;
                slidVegMinPaint.ForceInvisible = false;
                txtVegScale.ForceInvisible = false;
                txtVegStrength.ForceInvisible = false;
                txtVegMinPaint.ForceInvisible = false;
                txtVegColor.ForceInvisible = false;
                


                // The sliders are reloaded from the chosen layer, so switching layers shows that
                // layer's stored values.
                sldColR1.value = vl.color.r;
                sldColG1.value = vl.color.g;
                sldColB1.value = vl.color.b;
                slidVegScale.value = vl.ScaleMax;
                slidVegStrength.value = vl.Strength;
                slidVegMinPaint.value = vl.MinimumPaint;

            }
            else
            {
                txtVegLayer.ForceInvisible = true;
                butChangeVegTexture.ForceInvisible = true;
                sldColR1.ForceInvisible = true;
                sldColG1.ForceInvisible = true;
                sldColB1.ForceInvisible = true;
                slidVegScale.ForceInvisible = true;
                slidVegStrength.ForceInvisible = true;
                slidVegMinPaint.ForceInvisible = true;
                txtVegScale.ForceInvisible = true;
                txtVegStrength.ForceInvisible = true;
                txtVegMinPaint.ForceInvisible = true;
                txtVegColor.ForceInvisible = true;
            }

            // The cavern box shows its state through an "X" text, driven by the EA.TScavern flag,
            // not by the current style's Cavern field.
            if (EA.TScavern)
                chkCavern.text = "X";
            else chkCavern.text = string.Empty;
        }




        public static bool Visible()
		{
			// Visibility of this editor is that of its single window, which MakeVisible sets.
			return Win.visible;
		}

		public static void MakeVisible(bool vis)
		{
			Win.visible = vis;		
		}
	}
}
