/*
 * Edits the campaign's encounter groups, each with a name, a colour and a weighted set of band
 * models keyed by band model ID. init builds the widgets once. CheckMouseClick matches hovered
 * widget IDs and mouse flags, changes EA.CurEncounterGroup or the group list, and calls Update.
 * Update redraws the group list, the current group's colour and weights, and the band models that
 * can be added. oldname is kept in step with the selected group, here and in EncountersWin, so
 * that a rename deletes the file saved under the previous name.
 */
namespace ZaldaLio
{
	using System.Collections.Generic;
	using System.Linq;
	using System.IO;
	using UnityEngine;
	
	public static class EncounterGroupsWin
	{
		public static GuiWindow Win;
		
		public static GuiButton butNewEncounterGroup;
		public static GuiButton butChangeName;
		public static GuiButton butRandomColor;
		public static GuiButton butColor;
		
		public static GuiInput inpName;
		
		public static GuiSlidebar sldColR;
		public static GuiSlidebar sldColG;
		public static GuiSlidebar sldColB;
		
		public static GuiButton[] butEncounterGroup = new GuiButton[40];
		public static GuiButton[] butBandModelInGroup = new GuiButton[40];
		public static GuiButton[] butChances = new GuiButton[40];
		public static GuiButton[] butBandModelChoices = new GuiButton[40];
		
		/// <summary>
		/// The group's name when it was selected, created or last renamed. The rename handler
		/// deletes the ".encountergroup" file under this name before saving.
		/// </summary>
		public static string oldname=string.Empty;
		
		public static void init()
		{
			Win = new GuiWindow("Window4",new Vector3(530,60,50),new Size(920,960),false,false);
			gui.SetCurrentPos(20,15,10,5,5,false);
			
			new GuiText(Win,"Encounter Groups",col.yellow,true,150,23,23);
			gui.SpaceX(20);
			new GuiText(Win,"Encounter Groups",col.orange,true,150,23,23);
			butNewEncounterGroup = new GuiButton(Win,gui.BasicButton,"New",true,true);
			gui.Space(10);
			// 25 group slots, matching the caps in CheckMouseClick and Update.
			for(int j=0;j<25;j++)
				butEncounterGroup[j]= new GuiButton(Win,gui.LongButton,string.Empty,true,true);
			
			gui.SetCurrentPos(250,25,10,5,5,false);
			new GuiText(Win,"Encoun. Grp. Name :",col.lightblue,false,150,23,23);
			inpName = new GuiInput(Win,col.red,340,23,false,false,26);
			gui.SpaceX(10);
			butChangeName = new GuiButton(Win,gui.ButtonSmallSquare,"X",true,true);
			
			
			
			gui.ToStart();
			new GuiText(Win,"Band Models in group",col.orange,true,250,23,23);
			for(int j=0;j<20;j++)
			{
				butBandModelInGroup[j]= new GuiButton(Win,gui.BasicButton,string.Empty,false,true);
				butChances[j]= new GuiButton(Win,gui.SpellButtonVerySmall,string.Empty,true,true);
			}
			gui.SetCurrentPos(550,55,10,5,5,false);
			
			butRandomColor = new GuiButton(Win,gui.SmallButton,"Random Col.",false,true);
			butColor = new GuiButton(Win,gui.ButtonSmallSquareColor,string.Empty,true,true);
			
			sldColR = new GuiSlidebar(Win,new Size(160,20),0.7f,0,1,false,true);
			sldColG = new GuiSlidebar(Win,new Size(160,20),0.7f,0,1,false,true);
			sldColB = new GuiSlidebar(Win,new Size(160,20),0.7f,0,1,false,true);
			
			
			new GuiText(Win,"Band Models",col.orange,true,150,23,23);
			
			// All 40 choice buttons are created, one per band model, up to 40 models.
			for(int j=0;j<40;j++)
			{
				butBandModelChoices[j]= new GuiButton(Win,gui.BasicButton,string.Empty,(j%2==1),true);
			}
			
		}
		
		public static void CheckMouseClick()
		{
			if(!Visible())
				return;
			string butover = gui.ButtonOver;
			string slideover = gui.SlidebarOver;
			string txtover = gui.TextOver;
			
			// Deletes the file saved under oldname, saves the group under the new text and then
			// records that name, so the next rename deletes the right file.
			if(input.mc1 && butover==butChangeName.ID)
			{
				if(File.Exists(Dir.CAMPAIGN+oldname+".encountergroup"))
					File.Delete(Dir.CAMPAIGN+oldname+".encountergroup");
				EA.CurEncounterGroup.Name = inpName.GetText();
				EA.CurEncounterGroup.Save ();
				oldname = EA.CurEncounterGroup.Name;
				Update();
			}



			if(input.mc1 && butover==butNewEncounterGroup.ID)
			{
				var eg = new EncounterGroup();
				GD.campaign.EncounterGroups.Add(eg);
				EA.CurEncounterGroup = eg;
				// Keeps oldname pointing at this group's name, so a later rename deletes this
				// group's file.
				oldname = eg.Name;
				Update ();
			}
			
			int i = 0;
			foreach(EncounterGroup eg in GD.campaign.EncounterGroups)
			{
				if(i<25 && input.mc1 && butover==butEncounterGroup[i].ID)
				{
					EA.CurEncounterGroup = eg;
					oldname = eg.Name;
					Update ();
				}
				i++;
			}
			
			
			if(EA.CurEncounterGroup!=null)
			{
				i = 0;
				// Iterates a copy because Update can remove an entry from BandModels while this
				// loop runs. A left click on the name adds 5 and a right click sets 0, so Update
				// drops the entry; the chance button steps by 1.
				foreach(KeyValuePair<string,int> bmodel in EA.CurEncounterGroup.BandModels.ToList())
				{
					if(i>=20)
						break;
					if(butover==butBandModelInGroup[i].ID)
					{
						if(input.mc1)
						{
							EA.CurEncounterGroup.BandModels[bmodel.Key]+=5;
							Update ();
						}
						if(input.mc2)
						{
							EA.CurEncounterGroup.BandModels[bmodel.Key]=0;
							Update ();
						}
						
					}
					if(butover==butChances[i].ID)
					{
						if(input.mc1)
						{
							EA.CurEncounterGroup.BandModels[bmodel.Key]++;
							Update ();
						}
						if(input.mc2)
						{
							EA.CurEncounterGroup.BandModels[bmodel.Key]--;
							Update ();
						}
						
					}
					i++;
				}
				
				
				// Choice i is the i-th campaign band model, the order Update labels them in. A
				// click adds 5 to its weight, or inserts the key with 5 if the group lacks it, so
				// two clicks on a new model give 10.
				i = 0;
				foreach(BandModel bandmodel in GD.campaign.BandModels)
				{
					if(i>=40)
						break;
					if(input.mc1 && butover==butBandModelChoices[i].ID)
					{
						if(EA.CurEncounterGroup.BandModels.ContainsKey(GD.campaign.BandModels[i].ID))
						{
							EA.CurEncounterGroup.BandModels[GD.campaign.BandModels[i].ID]+=5;
							Update ();
						}
						else
						{
							EA.CurEncounterGroup.BandModels.Add(GD.campaign.BandModels[i].ID,5);
							Update ();
						}
					}
					i++;
				}
				
				// Randomize replaces the whole colour. The sliders below change one channel at a
				// time while mb1 is set.
				if(input.mc1 && butover==butRandomColor.ID)
				{
					EA.CurEncounterGroup.color=col.Randomize();
					Update();
				}
				
				if(input.mb1)
				{
					
					if(slideover==sldColR.ID)
					{
						EA.CurEncounterGroup.color.r = sldColR.GetValueFromClick();
						Update ();
					}
					if(slideover==sldColG.ID)
					{
						EA.CurEncounterGroup.color.g = sldColG.GetValueFromClick();
						Update ();
					}
					if(slideover==sldColB.ID)
					{
						EA.CurEncounterGroup.color.b = sldColB.GetValueFromClick();
						Update ();
					}
				}
				
				
				
			}
			
			
		}
		
		public static void Update()
		{
			
			int i = 0;

			foreach(EncounterGroup eg in GD.campaign.EncounterGroups)
			{
				if(i>=25)
					continue;
				butEncounterGroup[i].text = eg.Name;
				butEncounterGroup[i].ForceInvisible = false;

				i++;
			}
			
			for(int j=i;j<25;j++)
			{
				butEncounterGroup[j].ForceInvisible = true;
			}
			
			
			if(EA.CurEncounterGroup!=null)
			{
				
				
				inpName.SetText(EA.CurEncounterGroup.Name);
				
				
				sldColR.value=EA.CurEncounterGroup.color.r;
				sldColG.value=EA.CurEncounterGroup.color.g;
				sldColB.value=EA.CurEncounterGroup.color.b;
				
				butColor.SetColor ( EA.CurEncounterGroup.color );
				
				i=0;
				// One non-positive entry is removed per pass and Update recurses until none is
				// left. Only entries whose band model GD finds take a slot and advance i.
				string keytoremove = null;
				foreach(KeyValuePair<string,int> bmodel in EA.CurEncounterGroup.BandModels)
				{
					if(i>=20)
						continue;
					if(bmodel.Value<=0)
						keytoremove=bmodel.Key;
					BandModel bm = GD.GetBandModel(bmodel.Key);
					if(bm!=null)
					{
						butBandModelInGroup[i].text = bm.Name;
						butBandModelInGroup[i].ForceInvisible = false;
						butChances[i].text = bmodel.Value.ToString();
						butChances[i].ForceInvisible = false;
						
						i++;
					}
				}
				for(int j=i;j<20;j++)
				{
					butBandModelInGroup[j].ForceInvisible = true;
					butChances[j].ForceInvisible = true;
				}
				if(keytoremove!=null)
				{
					EA.CurEncounterGroup.BandModels.Remove(keytoremove);
					Update();
				}
				
				// Every band model, up to 40, is offered, whether or not it is already in the
				// group.
				i = 0;
				foreach(BandModel bm in GD.campaign.BandModels)
				{
					if(i>=40)
						break;
					butBandModelChoices[i].text = bm.Name;
					butBandModelChoices[i].ForceInvisible = false;
					
					i++;
				}
				for(int j=i;j<40;j++)
				{
					butBandModelChoices[j].ForceInvisible = true;
				}
				
				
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
