/*
 * Two static editor windows for creatures work over shared editor state in ED and campaign data in
 * GD. CreaturesWin browses creature lists, selects a creature, and saves, renames or duplicates
 * it. CreatureAppearanceWin edits the selected creature's parts model, parts, materials, two
 * colors per part, scale and a shared color palette. init must run before CheckMouseClick or
 * Update, because it creates every button those methods index. Each click handler changes ED or GD
 * and then calls an Update, which rewrites button labels and visibility from that state and, in
 * the appearance window, rebuilds and repositions the creature's GameObject.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

namespace ZaldaLio 
{
    public static class CreaturesWin 
    {
        public static GuiWindow Win;
        public static GuiButton butNoList;
        public static GuiButton butNewCreature;
        public static GuiButton butSaveCreature;
        public static GuiButton butSaveAll;
        public static GuiButton butDuplicate;
        public static GuiButton butAppearance;
        public static GuiButton butStats;
        public static GuiButton butChangeName;
        public static GuiButton butclose;
	
	    public static GuiInput inpName;
	
	    public static GuiText txtOldName;
	
	    /// <summary>
	    /// init creates only the first 25 entries, and the rest stay null, so every loop over list
	    /// buttons stops at 25.
	    /// </summary>
	    public static GuiButton[] butCreaturesLists = new GuiButton[40];
	    /// <summary>
	    /// init fills only indices 0..39 of the 70 slots, so creature-button loops run to 40.
	    /// </summary>
	    public static GuiButton[] butCreatures = new GuiButton[70];
	
	
	    /// <summary>
	    /// Holds the name the creature had when it was selected or last renamed. The rename branch
	    /// uses it to find and delete the old .creature file.
	    /// </summary>
	    public static string oldname = string.Empty;
	    /// <summary>
	    /// Picks which sub-window Update refreshes: the stats window when true, the appearance
	    /// window otherwise. The Appear. and Stats buttons set it.
	    /// </summary>
	    public static bool stats = false;
	  
	
        public static void init() 
        {
            Win = new GuiWindow("Window4",new Vector3(5,10,550),new Size(500,1070),false,false);
            
            new GuiText(Win, "Creatures", new Vector3(20,20,30), col.yellow, 300, 30, 30);
            butclose = new GuiButton(Win,gui.CloseButton,new Vector3(466,5,5),string.Empty,true);
		
		    // Buttons below are created without explicit positions and are laid out from this
		    // cursor. A second SetCurrentPos further down starts a new column.
		    gui.SetCurrentPos(20,60,5,3,3);
		
		    new GuiText(Win,"Creatures Lists", col.yellow,true,150,23,23);		
		
		    butNoList = new GuiButton(Win,gui.BasicButton,"No List",true,true);
		    for (int i=0;i<25;i++)
		    {
			    butCreaturesLists[i] = new GuiButton(Win,gui.BasicButton,string.Empty,true,true);
		    }
		
		    gui.SetCurrentPos(180,20,5,3,3);
		
		    butAppearance = new GuiButton(Win,gui.BasicButtonSmall,"Appear.",false,true);
		    butStats = new GuiButton(Win,gui.BasicButtonSmall,"Stats",true,true);
		
		    gui.Space(30);
		
		    butNewCreature = new GuiButton(Win,gui.BasicButtonSmall,"New",false,true);
		    butSaveCreature = new GuiButton(Win,gui.BasicButtonSmall,"Save",true,true);
		    butSaveAll = new GuiButton(Win,gui.BasicButtonSmall,"SaveAll",false,true);
		    butDuplicate = new GuiButton(Win,gui.BasicButtonSmall,"Duplicate",true,true);
		
		    gui.Space(20);
		    new GuiText(Win,"Creature name :", col.yellow,true,150,23,23);	
		    inpName = new GuiInput(Win,col.lightblue,210,23,false,false,26);			
		    butChangeName = new GuiButton(Win,gui.ButtonSmallSquare,"X",true,true);	
		
		    gui.Space(5);
		    txtOldName = new GuiText(Win,"Old Name :", col.yellow,true,150,23,23);	
		
		    gui.Space(20);
		    new GuiText(Win,"Creatures :", col.yellow,true,150,23,23);
		    for (int i=0;i<40;i++)
		    {
			    // The fourth argument is true for odd i (1, 3, 5...), so creature buttons
			    // alternate between the two values.
			    butCreatures[i] = new GuiButton(Win,gui.LongSmallButton,string.Empty,i%2==1,true);
		    }
		
        }
	

	    public static void CheckMouseClick() 
        {
            if (!CreaturesWin.Visible())
                return;
		
		    // Read once per call. Every branch below compares a button ID against this same
		    // string.
		    string ButOver = gui.ButtonOver;
		
		    if (input.mc1 && ButOver == butAppearance.ID)
		    {
			    stats = false;
			    CreatureAppearanceWin.Update();
		    }
		    if (input.mc1 && ButOver == butStats.ID)
		    {
			    stats = true;
			    CreatureStatsWin.Update();
		    }
		
		
		    if (input.mc1 && ButOver == butclose.ID)
		    {
			    // Closing only sets EA.m to -1 and leaves Win.visible untouched.
			    EA.m = -1;
		    }
		
		    // Saving the single creature is skipped when nothing is selected.
		    if (input.mc1 && ButOver == butSaveCreature.ID && ED.CurCreature != null)
		    {	
			    ED.CurCreature.Save();		
		    }		
		
		    if (input.mc1 && ButOver == butDuplicate.ID)
		    {	
			    Creature.Duplicate(ED.CurCreature);	
                // Refreshes the list buttons so they reflect whatever Duplicate changed in the
                // current list.
                Update();
		    }		
		
		    if (input.mc1 && ButOver == butSaveAll.ID)
		    {	
			    // Saves the adventure first and then the rest of GD's data.
			    GD.adventure.Save();
			    GD.SaveData();
		    }		
		
		    if (input.mc1 && ButOver == butChangeName.ID)
		    {	
			    // The file under the old name is deleted before the creature is saved under its
			    // new name. oldname is then set to the new name, so a later rename deletes the
			    // right file. Example: oldname "Wolf" and input "Grey Wolf" delete
			    // Dir.CAMPAIGN+"Wolf.creature" and then call Save.
			    if (File.Exists(Dir.CAMPAIGN + oldname + ".creature"))
			    {
			        File.Delete(Dir.CAMPAIGN + oldname + ".creature");
			    }			
			
			    ED.CurCreature.Name = inpName.GetText();
			    ED.CurCreature.Save();
			    oldname = ED.CurCreature.Name;
                CreaturesWin.Update();
		    }		
		
		    // Button i maps straight to GD.campaign.CreaturesLists[i], because Update labels
		    // buttons in that same list order.
		    for (int i=0;i<25;i++)
		    {
			    if (input.mc1 && ButOver == butCreaturesLists[i].ID)
			    {
				    ED.CurCreaturesList = GD.campaign.CreaturesLists[i];
				    CreaturesWin.Update();
			    }
		    }
		
		    for (int i=0;i<40;i++)
		    {
			    if (input.mc1 && ButOver == butCreatures[i].ID)
			    {
				    // Destroys the previous creature's GameObject so it does not stay in the scene
				    // after the switch.
				    if (ED.CurCreature != null)
					    UnityEngine.Object.Destroy(ED.CurCreature.GO);
		
				    // Clears the part-editing selection so the appearance window does not act on
				    // parts of the previous creature.
				    ED.CurCrePart = null;
				    ED.CurPart = null;
				    ED.CurPartsModel = null;
				    ED.CurPartType = null;
		
				    if (ED.CurCreaturesList != null)
				    {
					    // Update skips IDs for which GD.GetCreature returns null, so button i
					    // maps to the i-th resolvable ID in the list.
					    Creature sel = null;
					    int k = 0;
					    foreach (string s in ED.CurCreaturesList.CreaturesID)
					    {
						    Creature cr = GD.GetCreature(s);
						    // k only increments for resolvable IDs, since the && skips the k++
						    // when cr is null. Example: IDs [a, b(missing), c] with i=1: a gives
						    // 0==1 false and k=1, b is skipped, c gives 1==1, so c is selected.
						    if (cr != null && k++ == i)
						    {
							    sel = cr;
							    break;
						    }
					    }
					    // If no resolvable ID matches i, the selection becomes null and nothing is
					    // built.
					    ED.CurCreature = sel;

				        if (ED.CurCreature != null)
				        {
                            oldname = ED.CurCreature.Name;
                            // The parts model is looked up from the creature's stored model name.
                            // MakeGO builds the object before PlaceGOatCreatureSpot positions it.
                            ED.CurPartsModel = partsmodel.GetPartsModelCre(ED.CurCreature.PartsModel);                            
					        ED.CurCreature.MakeGO();
                            ED.PlaceGOatCreatureSpot();
                        }
                        CreaturesWin.Update();
				    }
			    }
		    }
	    }	
	
	
	    /// <summary>
	    /// Refreshes whichever sub-window stats selects before redrawing this window's own buttons.
	    /// </summary>
	    public static void Update() 
        {
            if (stats)
                CreatureStatsWin.Update();
            else
			    CreatureAppearanceWin.Update();
		
		    int counter = 0;
		    // Only 25 list buttons exist, and 40 creature buttons in use although the array holds
		    // 70; lists past 25 and creatures past 40 are not shown.
		    foreach(CreaturesList cl in GD.campaign.CreaturesLists)
		    {
			    if (counter >= 25) break;
			    butCreaturesLists[counter].text = cl.Name;				
			    butCreaturesLists[counter].ForceInvisible = false;
			    counter++;			
		    }
		    // Hides list buttons past the last list, so stale labels from an earlier refresh do
		    // not show.
		    for (int i=counter;i<25;i++)
		    {
			    butCreaturesLists[i].ForceInvisible = true;
		    }
		
		    if (ED.CurCreaturesList != null)
		    {
			    counter = 0;
			    foreach(string s in ED.CurCreaturesList.CreaturesID)
			    {
				    Creature cr = GD.GetCreature(s);
				    // Counts only creatures GD.GetCreature resolves, which is the same rule
				    // CheckMouseClick uses to map button i back to an ID.
				    if (cr!=null && counter < 40)
				    {
					    butCreatures[counter].text = cr.Name;	
					    butCreatures[counter].ForceInvisible = false;
					    counter++;
				    }			
			    }
			    for (int i=counter;i<40;i++)
			    {
				    butCreatures[i].ForceInvisible = true;
			    }
		    }
		    else
		    {
			    // With no list selected, all 40 creature buttons are hidden.
			    counter = 0;
			    for (int i=counter;i<40;i++)
			    {
				    butCreatures[i].ForceInvisible = true;
			    }
		    }
		
		    // Replaces the initial "Old Name :" label text.
		    txtOldName.text = "Old: "+oldname;
		    // The input box is overwritten with the current name on every Update, so text typed
		    // but not yet applied with X is replaced.
		    if (ED.CurCreature != null)
			    inpName.SetText(ED.CurCreature.Name);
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
	
	
    public static class CreatureAppearanceWin
    {
        public static GuiWindow Win;
        public static GuiButton butclose;
	
	    /// <summary>
	    /// init creates 12 entries here and in butRemParts; loops use 12.
	    /// </summary>
	    public static GuiButton[] butParts = new GuiButton[15];
	    public static GuiButton[] butRemParts = new GuiButton[15];
	    /// <summary>
	    /// Only 18 of 22 entries are created.
	    /// </summary>
	    public static GuiButton[] butModel = new GuiButton[22];
	
	    /// <summary>
	    /// Only 7 entries are created, so at most 7 parts of one type can be shown or picked.
	    /// </summary>
	    public static GuiButton[] butTypeofPart  = new GuiButton[20];
	
	    /// <summary>
	    /// init creates 12 add buttons and 22 material buttons; loops use those counts.
	    /// </summary>
	    public static GuiButton[] butPartsToAdd  = new GuiButton[40];
	    public static GuiButton[] butMaterialforPart  = new GuiButton[40];
	    /// <summary>
	    /// Row 0 sets a part's first color and row 1 its second color. Both rows show the same
	    /// palette entry at each index, and 125 per row are created.
	    /// </summary>
	    public static GuiButton[,] butColor  = new GuiButton[2,150];
	
	    public static GuiButton butAddColor1;
	    public static GuiButton butAddColor2;
	    public static GuiButton butSwitchColors;
	    public static GuiButton butRemoveColor;
	
	    public static GuiText txtColR1;
	    public static GuiText txtColG1;
	    public static GuiText txtColB1;
	
	    public static GuiText txtColR2;
	    public static GuiText txtColG2;
	    public static GuiText txtColB2;
	
	    public static GuiText txtScale;
	
	    public static GuiText txtOldName;
	
	    public static GuiSlidebar sldColR1;
	    public static GuiSlidebar sldColG1;
	    public static GuiSlidebar sldColB1;
	
	    public static GuiSlidebar sldColR2;
	    public static GuiSlidebar sldColG2;
	    public static GuiSlidebar sldColB2;
	
	    public static GuiSlidebar slidScale;
	
	    /// <summary>
	    /// Placed at x 700, to the right of the control columns. The palette rows are laid out
	    /// beneath it, starting at y 740.
	    /// </summary>
	    public static GuiRenderImage rendCreatureImage;
		

        public static void init() 
        {
            Win = new GuiWindow("Window4",new Vector3(505,10,500),new Size(1440,1070),false,false);
            butclose = new GuiButton(Win,gui.CloseButton,new Vector3(1876,5,5),string.Empty,true);
		
		    gui.SetCurrentPos(20,20,5,2,2);
		
		    new GuiText(Win,"Model :", col.yellow,true,150,23,23);
		    for (int i=0;i<18;i++)
		    {
			    butModel[i] = new GuiButton(Win,gui.SmallButton,string.Empty,i%3==2,true);
		    }		
		
		    new GuiText(Win,"Current parts :", col.yellow,true,150,23,23);
		    for (int i=0;i<12;i++)
		    {
			    butParts[i] = new GuiButton(Win,gui.LongButton,string.Empty,false,true);
			    butRemParts[i] = new GuiButton(Win,gui.ButtonSmallSquare,"X",true,true);
		    }
		
		    new GuiText(Win,"Add/change :", col.yellow,true,150,23,23);
		    for (int i=0;i<12;i++)
		    {
			    butPartsToAdd[i] = new GuiButton(Win,gui.BasicButton,string.Empty,i%2==1,true);
		    }
		
		    gui.SetCurrentPos(330,20,5,2,2);
		
		    new GuiText(Win,"Type of part :", col.yellow,true,150,23,23);
		    for (int i=0;i<7;i++)
		    {
			    butTypeofPart[i] = new GuiButton(Win,gui.BasicButton,string.Empty,true,true);
		    }
		
		    new GuiText(Win,"Material :", col.yellow,true,150,23,23);
		    for (int i=0;i<22;i++)
		    {
			    butMaterialforPart[i] = new GuiButton(Win,gui.BasicButton,string.Empty,i%2==1,true);
		    }
		
		    gui.Space(20);
		    new GuiText(Win,"Scale :", col.yellow,true,150,23,23);
		    slidScale = new GuiSlidebar(Win,new Size(230,20),0.7f,0,4,false,true);
		    // The initial text is replaced by mt.GetString of the creature's scale once Update
		    // runs with a parts model set.
		    txtScale = new GuiText(Win,"0.92341412",col.lightgrey,true,200,23,23);
		
		    gui.Space(20);
		    new GuiText(Win,"Colors :", col.yellow,true,160,23,23);
		
		    gui.Space(10);
		    sldColR1 = new GuiSlidebar(Win,new Size(160,20),0.7f,0,1,false,true);
		    sldColG1 = new GuiSlidebar(Win,new Size(160,20),0.7f,0,1,false,true);
		    sldColB1 = new GuiSlidebar(Win,new Size(160,20),0.7f,0,1,false,true);
		
		    sldColR2 = new GuiSlidebar(Win,new Size(160,20),0.7f,0,1,false,true);
		    sldColG2 = new GuiSlidebar(Win,new Size(160,20),0.7f,0,1,false,true);
		    sldColB2 = new GuiSlidebar(Win,new Size(160,20),0.7f,0,1,false,true);
		
		    gui.Space(10);
		    butAddColor1 = new GuiButton(Win,gui.BasicButton,"Add Col. 1",false,true);
		    butAddColor2 = new GuiButton(Win,gui.BasicButton,"Add Col. 2",true,true);
		    butRemoveColor = new GuiButton(Win,gui.BasicButton,"Remove Col.",false,true);
		    butSwitchColors = new GuiButton(Win,gui.BasicButton,"Switch Col.",true,true);
		
		    rendCreatureImage = new GuiRenderImage(Win,new Vector3(700,60,30),new Size(660,660),"BestiaryImage",false);
		
		    gui.SetCurrentPos(700,740,5,2,2);		
		
		    int counter = 0;
		    for (int j=0;j<2;j++)
		    {
			    for (int i=0;i<125;i++)
			    {
					
				    counter++;
				    // i%25==24 is true at i = 24, 49, 74, 99 and 124, once per 25 buttons.
				    butColor[j,i] = new GuiButton(Win,gui.LittleSquareButton,string.Empty,i%25==24,true);
			    }
			    gui.Space(20);
			    counter = 0;
		    }				
        }
	
	
	    public static void CheckMouseClick() 
        {
            if (!CreatureAppearanceWin.Visible())
                return;
		
		    string ButOver = gui.ButtonOver;
		    string SlidOver = gui.SlidebarOver;
		
		    for (int i=0;i<18;i++)
		    {
			    if (input.mc1 && ButOver == butModel[i].ID)
			    {
				    // Model button i maps to partsmodel.listcre[i], the order Update labels them
				    // in. Both the model name and its gameobject are stored on the creature, and
				    // the rebuild happens in Update.
				    partsmodel pm = partsmodel.listcre[i];
				    ED.CurPartsModel = pm;
				    ED.CurCreature.PartsModel = pm.name;
				    ED.CurCreature.GOModel = pm.gameobject;
                    CreatureAppearanceWin.Update();			
			    }
		    }	
		
		    for (int i=0;i<12;i++)
		    {
			    if (input.mc1 && ButOver == butParts[i].ID)
			    {
				    // Part button i maps to parts[i], the order Update lists them in. The part's
				    // colors are kept in prevColor and prevColor2 so a later part swap or material
				    // change can carry them over.
				    part pa = ED.CurCreature.parts[i];
				    ED.CurCrePart = pa;
				    ED.CurPartType = pa.type;
				
				    ED.CurPart = ED.GetPart(ED.CurPartsModel.name,pa.type,pa.name);
				    ED.prevColor = ED.CurCrePart.color;
				    ED.prevColor2 = ED.CurCrePart.color2;
                    CreatureAppearanceWin.Update();					
			    }
			
			    if (input.mc1 && ButOver == butRemParts[i].ID)
			    {
				    // Removes by index, then rebuilds and repositions the model before the buttons
				    // refresh.
				    ED.CurCreature.parts.Remove(ED.CurCreature.parts[i]);
				    ED.CurCreature.MakeGO();
				    ED.PlaceGOatCreatureSpot();
                    CreatureAppearanceWin.Update();				
			    }		
		    }			
		
		    for (int i=0;i<12;i++)
		    {
			    if (input.mc1 && ButOver == butPartsToAdd[i].ID)
			    {
				    // Add button i maps to the model's types[i]. The selected part and template
				    // are cleared so material and color controls don't act on the old part until a
				    // new one is picked.
				    ED.CurPartType = ED.CurPartsModel.types[i];
				    ED.CurPart = null;
				    ED.CurCrePart = null;
                    CreatureAppearanceWin.Update();										
			    }
		    }
		    for (int i=0;i<7;i++)
		    {
			    if (input.mc1 && ButOver == butTypeofPart[i].ID)
			    {
			   		// The list is re-fetched with the same call Update uses, so index i matches
			   		// the button's label.
			   		List<part> listcpa = ED.CurPartsModel.GetParts(ED.CurPartType);
				    part pa = listcpa[i];
				
				    if (ED.CurCrePart == null)
				    {
					    ED.CurCrePart = ED.CurCreature.GetPart(pa.type);
				    }    
				    // PrevCrePart holds the part of this type the creature had, or the part
				    // already selected.
				    ED.PrevCrePart = ED.CurCrePart;
				    ED.CurPart = pa;
				    // The creature's part of this type is removed before a new part built from
				    // template pa is added and selected.
				    ED.CurCreature.RemovePart(pa.type);
				
				    part pacre = new part(pa);
				    ED.CurCreature.parts.Add(pacre);
				
				    ED.CurCrePart = pacre;			
				
				    // A template with exactly one material gets it assigned automatically. Both
				    // colors come from prevColor unless it equals wColor(0,0,0,0), in which case
				    // brown is used. With several materials, no material or color is set here.
				    if (ED.CurPart.mat.Count == 1)
				    {
					    ED.CurCrePart.material = ED.CurPart.mat[0];
					    if (ED.prevColor != new wColor(0,0,0,0))
					    {
						    ED.CurCrePart.color = ED.prevColor;
						    ED.CurCrePart.color2 = ED.prevColor;
					    }
					    else
					    {
						    ED.CurCrePart.color = new wColor(col.brown);
						    ED.CurCrePart.color2 = new wColor(col.brown);
					    }
				    }
				
				    ED.CurCreature.MakeGO();				
				    ED.PlaceGOatCreatureSpot();	
                    CreatureAppearanceWin.Update();					
			    }
		    }		
		
		    for (int i=0;i<22;i++)
		    {
			    // Needs a selected creature part. Material i is taken from the template's mat
			    // list, the same list Update uses for these labels.
			    if (input.mc1 && ButOver == butMaterialforPart[i].ID && ED.CurCrePart != null)
			    {
				    ED.PrevMaterial = ED.CurCrePart.material;
				    ED.prevColor = ED.CurCrePart.color;
				    ED.prevColor2 = ED.CurCrePart.color2;
				    ED.CurCrePart.material = ED.CurPart.mat[i];	
				    ED.CurCreature.MakeGO();
				    // Colors saved before the material change are written back afterwards. Brown
				    // is used when prevColor is wColor(0,0,0,0).
				    if (ED.prevColor != new wColor(0,0,0,0))
				    {
					    ED.CurCrePart.color = ED.prevColor;
					    ED.CurCrePart.color2 = ED.prevColor2;					
				    }
				    else
				    {
					    ED.CurCrePart.color = new wColor(col.brown);
					    ED.CurCrePart.color2 = new wColor(col.brown);
				    }	

				    ED.CurCreature.MakeGO();				
				    ED.PlaceGOatCreatureSpot();	
                    CreatureAppearanceWin.Update();				

			    }
		    }
		
		    // The sliders react to input.mb1 rather than mc1, and only while a creature part is
		    // selected, including the scale slider even though it writes to the creature.
		    if (input.mb1 && ED.CurCrePart!=null)
		    {
			    if (SlidOver == sldColR1.ID)
			    {
				    // Each slider writes one channel of color or color2. The Update that follows
				    // rebuilds the model with the new value.
				    ED.CurCrePart.color.r = sldColR1.GetValueFromClick();				
                    CreatureAppearanceWin.Update();
			    }
			    if (SlidOver == sldColG1.ID)
			    {
				    ED.CurCrePart.color.g = sldColG1.GetValueFromClick();
                    CreatureAppearanceWin.Update();
			    }
			    if (SlidOver == sldColB1.ID)
			    {
				    ED.CurCrePart.color.b = sldColB1.GetValueFromClick();
                    CreatureAppearanceWin.Update();
			    }
			
			    if (SlidOver == sldColR2.ID)
			    {
				    ED.CurCrePart.color2.r = sldColR2.GetValueFromClick();
                    CreatureAppearanceWin.Update();
			    }
			    if (SlidOver == sldColG2.ID)
			    {
				    ED.CurCrePart.color2.g = sldColG2.GetValueFromClick();
                    CreatureAppearanceWin.Update();
			    }
			    if (SlidOver == sldColB2.ID)
			    {
				    ED.CurCrePart.color2.b = sldColB2.GetValueFromClick();
                    CreatureAppearanceWin.Update();
			    }
			
			    if (SlidOver == slidScale.ID)
			    {
				    ED.CurCreature.Scale = slidScale.GetValueFromClick();
                    CreatureAppearanceWin.Update();
			    }
		    }
		
		    // A color is added to the palette only if GD.colorsCre doesn't already hold it, so the
		    // palette keeps no duplicates.
		    if (input.mc1 && ButOver == butAddColor1.ID && ED.CurCrePart != null && !GD.colorsCre.Contains(ED.CurCrePart.color.GetColor()))
		    {
			    GD.colorsCre.Add(ED.CurCrePart.color.GetColor());
                CreatureAppearanceWin.Update();
		    }		
		    if (input.mc1 && ButOver == butAddColor2.ID && ED.CurCrePart != null && !GD.colorsCre.Contains(ED.CurCrePart.color2.GetColor()))
		    {
			    GD.colorsCre.Add(ED.CurCrePart.color2.GetColor());
                CreatureAppearanceWin.Update();
		    }		
		    if (input.mc1 && ButOver == butSwitchColors.ID && ED.CurCrePart != null)
		    {
			    // Both values are read before either is assigned, so the swap does not lose one
			    // color.
			    wColor color = ED.CurCrePart.color;
			    wColor color2 = ED.CurCrePart.color2;
			
			    ED.CurCrePart.color2 = color;
			    ED.CurCrePart.color = color2;
                CreatureAppearanceWin.Update();
		    }		
		    if (input.mc1 && ButOver == butRemoveColor.ID)
		    {
			    // Arms remove mode: the !ED.remcolor checks below stop the next palette click from
			    // applying a color, and that click picks a color for removal instead.
			    ED.remcolor = true;
		    }		
		
		    // The color chosen for removal is recorded here, and GD.colorsCre is changed only
		    // after the loop, by value rather than by index.
		    UnityEngine.Color remcolor = new UnityEngine.Color(0,0,0,0);
		    for (int i=0;i<125;i++)
		    {
			    if (input.mc1 && ButOver == butColor[0,i].ID && ED.CurCrePart != null && !ED.remcolor)
			    {
				
				    ED.PrevMaterial = ED.CurCrePart.material;
				    ED.prevColor = ED.CurCrePart.color;
				    ED.prevColor2 = ED.CurCrePart.color2;
				    // Clicking row 0 entry i copies palette color i into the part's first color.
				    // Earlier values go to the prev fields first.
				    ED.CurCrePart.color = new wColor(GD.colorsCre[i]);
                    CreatureAppearanceWin.Update();
			    }
			    if (input.mc1 && ButOver == butColor[1,i].ID && ED.CurCrePart != null && !ED.remcolor)
			    {
				
				    ED.PrevMaterial = ED.CurCrePart.material;
				    ED.prevColor = ED.CurCrePart.color;
				    ED.prevColor2 = ED.CurCrePart.color2;				
				    ED.CurCrePart.color2 = new wColor(GD.colorsCre[i]);
                    CreatureAppearanceWin.Update();
			    }
			    // input.mc2 alone, or mc1 while remove mode is armed, selects entry i from either
			    // row for removal and disarms the mode.
			    if (input.mc2 || (ED.remcolor && input.mc1))
			    {
				    if (ButOver == butColor[0,i].ID || ButOver == butColor[1,i].ID) 
				    {					
					    remcolor = GD.colorsCre[i];
					    ED.remcolor = false;
                        CreatureAppearanceWin.Update();
				    }
			    }		
		    }
		
		    // Removes the chosen color by value once scanning is finished.
		    if (GD.colorsCre.Contains(remcolor))
		    {
			    GD.colorsCre.Remove(remcolor);
		    }
	    }	
	
	
	    public static void Update() 
        {
            int counter = 0;		
		
		    if (ED.CurCreature != null)
		    {
			    counter = 0;
                // Parts are listed in list order, matching how CheckMouseClick indexes parts[i].
                // Each part has a label button and a remove button at the same index.
                foreach (part p in ED.CurCreature.parts)
                {
				    butParts[counter].text = p.type+" -> "+p.name;
				    butParts[counter].ForceInvisible = false;
				    butRemParts[counter].ForceInvisible = false;
				    counter++;
			    }
			    for (int i=counter;i<12;i++)
			    {
				    butParts[i].ForceInvisible = true;
				    butRemParts[i].ForceInvisible = true;
			    }
			    counter = 0;		
			
			    // Model buttons are only labelled while a creature is selected; otherwise the else
			    // branch hides them all.
			    foreach(partsmodel pm in partsmodel.listcre)
			    {
				    butModel[counter].text = pm.name;
				    butModel[counter].ForceInvisible = false;
				    counter++;
			    }
			    for (int i=counter;i<18;i++)
			    {
				    butModel[i].ForceInvisible = true;
			    }
			    // Part types, parts and materials cascade: each level is shown only when the level
			    // above is chosen.
			    if (ED.CurPartsModel != null)
			    {
				    counter = 0;
				    foreach(string s in ED.CurPartsModel.types)
				    {
					    butPartsToAdd[counter].text = s;		
					    butPartsToAdd[counter].ForceInvisible = false;
					    counter++;
				    }
				    for (int i=counter;i<12;i++)
				    {
					    butPartsToAdd[i].ForceInvisible = true;
				    }				
				    if (ED.CurPartType != null)
				    {
					    counter = 0;
					    // The same GetParts call is used when a button is clicked, keeping labels
					    // and indices aligned.
					    List<part> listpa = ED.CurPartsModel.GetParts(ED.CurPartType);
					    foreach(part p in listpa)
					    {
						    butTypeofPart[counter].text = p.name;							
						    butTypeofPart[counter].ForceInvisible = false;
						    counter++;						
					    }
					    for (int i=counter;i<7;i++)
					    {
						    butTypeofPart[i].ForceInvisible = true;
					    }				
				    }		
				
				    if (ED.CurPart != null)
				    {
					    counter = 0;
					    // Material labels come from the selected template part, the list whose
					    // index the material buttons use.
					    foreach(string s  in ED.CurPart.mat)
					    {
						    butMaterialforPart[counter].text = s;
						    butMaterialforPart[counter].ForceInvisible = false; 
						    counter++;							
					    }
					    for (int i=counter;i<22;i++)
					    {
						    butMaterialforPart[i].ForceInvisible = true;					
					    }				
				    }					
					
				    if (ED.CurCrePart!=null)
				    {
					    // Color sliders are synced only when the selected part has a material.
					    // Otherwise they keep their previous positions.
					    if (ED.CurCrePart.material!=null)
					    {
						    sldColR1.value = ED.CurCrePart.color.r;
						    sldColG1.value = ED.CurCrePart.color.g;
						    sldColB1.value = ED.CurCrePart.color.b;
						    sldColR2.value = ED.CurCrePart.color2.r;
						    sldColG2.value = ED.CurCrePart.color2.g;
						    sldColB2.value = ED.CurCrePart.color2.b;					
					    }
				    }					
				
					
				    // Scale is synced only inside the parts-model branch.
				    slidScale.value = ED.CurCreature.Scale;
				    txtScale.text = mt.GetString(ED.CurCreature.Scale);						
			    }


		    }
		    else
		    {
			    // With no creature selected, every part, model, type and material button is
			    // hidden.
			    counter = 0;
			    for (int i=counter;i<12;i++)
			    {
				    butParts[i].ForceInvisible = true;
				    butRemParts[i].ForceInvisible = true;
			    }
			    counter = 0;		
			
			
			    for (int i=counter;i<18;i++)
			    {
				    butModel[i].ForceInvisible = true;
			    }
			    counter = 0;		
			
			    for (int i=counter;i<12;i++)
			    {
				    butPartsToAdd[i].ForceInvisible = true;
			    }	

			    counter = 0;		
			
			    for (int i=counter;i<7;i++)
			    {
				    butTypeofPart[i].ForceInvisible = true;
			    }
			    counter = 0;				
			
			    for (int i=counter;i<22;i++)
			    {
				    butMaterialforPart[i].ForceInvisible = true;					
			    }	
		
		    }
		
			
		    counter = 0;
		    // The palette is drawn whether or not a creature is selected. Entries past the last
		    // color are hidden in both rows.
		    foreach(UnityEngine.Color c in GD.colorsCre)
		    {
			    butColor[0,counter].color = c;
			    butColor[1,counter].color = c;
			    butColor[0,counter].ForceInvisible = false;
			    butColor[1,counter].ForceInvisible = false;
			    counter++;			
		    }
		    for (int i=counter;i<125;i++)
		    {
			    butColor[0,i].ForceInvisible = true;
			    butColor[1,i].ForceInvisible = true;
		    }	
		
		    // Every refresh ends by rebuilding the creature's GameObject and placing it, so click
		    // handlers only need to change data and call Update.
		    if (ED.CurCreature != null)
		    {
			    ED.CurCreature.MakeGO();
			    ED.PlaceGOatCreatureSpot();
                
		    }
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
