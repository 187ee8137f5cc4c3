/*
 * Edits the campaign's band models in one window: the left column lists models to pick or create,
 * and the rest edits the picked one, EA.CurBandModel, which every handler reads and writes. init
 * must run once first, because it builds every widget that CheckMouseClick and Update dereference.
 * CheckMouseClick compares the hovered widget IDs from gui with the mouse flags in input, changes
 * the model or the shared example state, and then calls Update. Update copies the model back into
 * the widgets, hides unused slots and drops creature entries whose weight has fallen to zero or
 * below.
 */
namespace ZaldaLio 
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using System.IO;
	using Random = UnityEngine.Random;
	
	public static class BandModelWin
	{
		/// <summary>
		/// Built by init. Visible and MakeVisible read and set its visibility, and CheckMouseClick
		/// returns at once while it is hidden.
		/// </summary>
		public static GuiWindow Win;
		
		public static GuiButton butNewBandModel;
		public static GuiButton butChangeName;
		public static GuiButton butGenExample;
		
		public static GuiInput inpName;
		
		public static GuiSlidebar sldMinPow;
		public static GuiSlidebar sldMaxPow;
		public static GuiSlidebar sldMinLvl;
		public static GuiSlidebar sldMaxLvl;
		public static GuiSlidebar sldFormation;
		public static GuiSlidebar sldExampleLvl;
		
		public static GuiText txtMinPow;
		public static GuiText txtMaxPow;
		public static GuiText txtAvgPow;
		public static GuiText txtMinLvl;
		public static GuiText txtMaxLvl;
		public static GuiText txtFormation;
		public static GuiText txtExampleLvl;
		
		/// <summary>
		/// The arrays are larger than what init fills: only 25 model buttons, 3 leader buttons and
		/// 20 creature and chance buttons are created, and every loop here stops at those counts.
		/// </summary>
		public static GuiButton[] butBandModel = new GuiButton[40];
		public static GuiButton[] butLeader = new GuiButton[4];
		public static GuiButton[] butCreature = new GuiButton[40];
		public static GuiButton[] butChances = new GuiButton[40];
		
		/// <summary>
		/// init creates only 20 of these rows.
		/// </summary>
		public static GuiText[] txtExampleBand = new GuiText[30];
		
		/// <summary>
		/// Holds the model name read just before a rename, because the old file's path is built
		/// from it.
		/// </summary>
		public static string oldname=string.Empty;
		
		/// <summary>
		/// The last band made by Gen. Example, which Update lists. Nothing here clears it when
		/// another model is picked.
		/// </summary>
		public static Band ExampleBand = null;
		/// <summary>
		/// The level passed to GenerateBand, also used by Update to colour creatures by power. The
		/// Example Level slider sets it.
		/// </summary>
		public static int levelexample = 2;
		
		public static void init()
		{
			Win = new GuiWindow("Window4",new Vector3(850,60,450),new Size(840,960),true,false);
			// Widgets are placed by a layout cursor inside gui, so the order of the constructor
			// calls below decides where each widget lands.
			gui.SetCurrentPos(20,15,10,5,5,false);
			
			new GuiText(Win,"Band Models",col.yellow,true,150,23,23);
			gui.SpaceX(20);
			new GuiText(Win,"Band Models",col.orange,true,150,23,23);
			butNewBandModel = new GuiButton(Win,gui.BasicButton,"New",true,true);
			gui.Space(30);
			// Only 25 list slots are created, and Update and CheckMouseClick cap at the same 25.
			for(int j=0;j<25;j++)
				butBandModel[j]= new GuiButton(Win,gui.LongButton,string.Empty,true,true);
			
			gui.SetCurrentPos(250,25,10,5,5,false);
			new GuiText(Win,"Band Model Name :",col.lightblue,false,150,23,23);
			inpName = new GuiInput(Win,col.red,340,23,false,false,26);
			gui.SpaceX(10);
			butChangeName = new GuiButton(Win,gui.ButtonSmallSquare,"X",true,true);
			gui.SpaceX(20);
			
			new GuiText(Win,"Leaders",col.orange,true,150,23,23);
			for(int i=0;i<3;i++)
				butLeader[i]= new GuiButton(Win,gui.BasicButton,string.Empty,false,true);
			
			gui.Space(50); gui.SpaceX(20);
			
			gui.ToStart();
			new GuiText(Win,"Creatures",col.orange,true,150,23,23);
			for(int j=0;j<20;j++)
			{
				butCreature[j]= new GuiButton(Win,gui.BasicButton,string.Empty,false,true);
				butChances[j]= new GuiButton(Win,gui.SpellButtonVerySmall,string.Empty,true,true);
			}
			gui.SetCurrentPos(500,145,10,5,5,false);
			
			txtMinLvl = new GuiText(Win,"Band Level Min : ",col.yellow,true,260,23,23);
			sldMinLvl = new GuiSlidebar(Win,new Size(260,20),0,0,20,false,true);
			gui.Space(20);
			txtMaxLvl = new GuiText(Win,"Band Level Max : ",col.yellow,true,260,23,23);
			sldMaxLvl = new GuiSlidebar(Win,new Size(260,20),15,0,20,false,true);
			gui.Space(50);
			
			txtMinPow = new GuiText(Win,"Power Min : ",col.yellow,true,260,23,23);
			sldMinPow = new GuiSlidebar(Win,new Size(260,20),0.15f,0,0.5f,false,true);
			gui.Space(20);
			txtMaxPow = new GuiText(Win,"Power Max : ",col.yellow,true,260,23,23);
			sldMaxPow = new GuiSlidebar(Win,new Size(260,20),0.25f,0,0.5f,false,true);
			gui.Space(30);
			
			txtAvgPow = new GuiText(Win,"Power Average : ",col.yellow,true,260,23,23);
			gui.Space(50);
			
			txtFormation = new GuiText(Win,"Base Formation : ",col.yellow,true,260,23,23);
			sldFormation = new GuiSlidebar(Win,new Size(260,20),0,0,6,false,true);
			gui.Space(30);
			
			txtExampleLvl = new GuiText(Win,"Example Level : ",col.yellow,true,260,23,23);
			sldExampleLvl = new GuiSlidebar(Win,new Size(260,20),2,0,20,false,true);
			gui.Space(20);
			
			butGenExample = new GuiButton(Win,gui.BasicButton,"Gen. Example",true,true);
			
			// Twenty rows hold the example band's member names, matching the cap Update uses.
			for(int i=0;i<20;i++)
			{
				txtExampleBand[i]=new GuiText(Win,string.Empty,col.yellow,(i%2==1),160,20,23);
			}
			
		}
		
		public static void CheckMouseClick()
		{
			if(!Visible())
				return;
			// Each branch below compares these hovered IDs with a widget's ID. Several branches
			// can fire in one call, and each is followed by Update.
			string butover = gui.ButtonOver;
			string slideover = gui.SlidebarOver;
			string txtover = gui.TextOver;
			
			if(input.mc1 && butover==butNewBandModel.ID)
			{
				// The new model becomes current at once, so the editor shows it straight away.
				BandModel bm = new BandModel();
				GD.campaign.BandModels.Add(bm);
				EA.CurBandModel = bm;
				Update ();
			}
			
			// i counts models in list order, the same order Update uses to label the buttons, so
			// button i belongs to the i-th model.
			int i = 0;
			foreach(BandModel bm in GD.campaign.BandModels)
			{
				if(i<25 && input.mc1 && butover==butBandModel[i].ID)
				{
					EA.CurBandModel = bm;
					Update ();
				}
				i++;
			}
			
			
			if(EA.CurBandModel!=null)
			{
				i = 0;
				
				
				
				
				
				// Clicking leader slot j removes the j-th leader. Slots match the Leaders order
				// because Update fills them from index 0.
				for(int j=0;j<3;j++)
				{
					if(input.mc1 && butover==butLeader[j].ID)
					{
						EA.CurBandModel.Leaders.RemoveAt (j);
						Update ();
					}
				}
				
				i = 0;
				// Iterates a snapshot because Update, called inside the loop, can remove an entry
				// from Creatures, and enumerating the live dictionary would then fail. Creatures
				// that GD cannot find are skipped without advancing i, as Update does, so button i
				// stays matched to the same entry.
				foreach(KeyValuePair<string,int> bmodel in EA.CurBandModel.Creatures.ToList())
				{
					if(i>=20 || GD.GetCreature(bmodel.Key)==null)
						continue;
					if(butover==butCreature[i].ID)
					{
						if(input.mc1)
						{
							// A left click on the name adds 5 to the weight. A right click sets it
							// to 0, and Update then removes the entry. On the chance button the
							// weight moves by 1 instead, so a right click at weight 1 reaches 0
							// and removes the entry.
							EA.CurBandModel.Creatures[bmodel.Key]+=5;
							Update ();
						}
						if(input.mc2)
						{
							EA.CurBandModel.Creatures[bmodel.Key]=0;
							Update ();
						}
						
					}
					if(butover==butChances[i].ID)
					{
						if(input.mc1)
						{
							EA.CurBandModel.Creatures[bmodel.Key]++;
							Update ();
						}
						if(input.mc2)
						{
							EA.CurBandModel.Creatures[bmodel.Key]--;
							Update ();
						}
						
					}
					i++;
				}
				if(input.mc1 && butover==butGenExample.ID)
				{
					// The example uses the Example Level value, not the model's level range.
					ExampleBand = EA.CurBandModel.GenerateBand(levelexample,-1);
					Update();
				}
				
				// Sliders are read while mb1 is set, unlike the buttons above, which use mc1.
				// Integer fields keep the truncated value, so a reading of 14.8 stores 14.
				if(input.mb1)
				{
					if(slideover==sldMinPow.ID)
					{
						EA.CurBandModel.pmin = sldMinPow.GetValueFromClick();
						Update ();
					}
					if(slideover==sldMaxPow.ID)
					{
						EA.CurBandModel.pmax = sldMaxPow.GetValueFromClick();
						Update();
					}
					if(slideover==sldMinLvl.ID)
					{
						EA.CurBandModel.lvlmin = (int)sldMinLvl.GetValueFromClick();
						Update();
					}
					if(slideover==sldMaxLvl.ID)
					{
						EA.CurBandModel.lvlmax = (int)sldMaxLvl.GetValueFromClick();
						Update();
					}
					if(slideover==sldExampleLvl.ID)
					{
						levelexample = (int)sldExampleLvl.GetValueFromClick();
						Update();
					}
					if(slideover==sldFormation.ID)
					{
						EA.CurBandModel.Formation = (int)sldFormation.GetValueFromClick();
						Update();
					}
					
					// Deletes the file saved under the current name in Dir.CAMPAIGN, then saves
					// the model under the text in the name box. Name is read before it is
					// overwritten, because that read is the only way to build the old path.
					if(butover==butChangeName.ID)
					{
						oldname = EA.CurBandModel.Name;
						if(File.Exists(Dir.CAMPAIGN+oldname+".bandmodel"))
							File.Delete(Dir.CAMPAIGN+oldname+".bandmodel");
						EA.CurBandModel.Name = inpName.GetText();
						EA.CurBandModel.Save ();
						oldname = EA.CurBandModel.Name;
						Update();
					}
					
				}
				
				
			}
			
			
		}
		
		public static void Update()
		{
			
			int i = 0;

			// Lists up to 25 models. Later models are passed over by continue, and the slots after
			// the last model are hidden.
			foreach(BandModel bm in GD.campaign.BandModels)
			{
				if(i>=25)
					continue;
				butBandModel[i].text = bm.Name;
				butBandModel[i].ForceInvisible = false;

				i++;
			}
			
			for(int j=i;j<25;j++)
			{
				butBandModel[j].ForceInvisible = true;
			}
			
			
			
			if(EA.CurBandModel!=null)
			{
				inpName.SetText(EA.CurBandModel.Name);
				
				i = 0;
				// Shows up to 3 leaders by creature name and hides the rest.
				foreach(string leader in EA.CurBandModel.Leaders)
				{
					if(i>=3)
						continue;
					butLeader[i].text = GD.GetCreature(leader).Name;
					butLeader[i].ForceInvisible = false;
					i++;
				}
				for(int j=i;j<3;j++)
				{
					butLeader[j].ForceInvisible = true;
				}
				
				
				i=0;
				string keytoremove = null;
				// Only entries whose creature exists take a slot and advance i. An entry with
				// weight 0 or below is still shown on this pass and recorded in keytoremove, then
				// removed after the loop.
				foreach(KeyValuePair<string,int> bmodel in EA.CurBandModel.Creatures)
				{
					if(i>=20)
						continue;
					if(bmodel.Value<=0)
						keytoremove=bmodel.Key;
					Creature c = GD.GetCreature(bmodel.Key);
					if(c!=null)
					{
						// The power window comes from the example level: bandmin = 500 + 125 *
						// level and bandmax = 575 + 125 * level. At level 2 with pmin 0.15 and
						// pmax 0.25, the bounds are 750 and 825, which gives pot_min 112.5,
						// pot_max 187.5, pot_nxt_min 123.75 and pot_nxt_max 206.25.
						int lvlbandmin = 475+levelexample*125+25;
						int lvlbandmax = 475+levelexample*125+100;
						
						
						float pot_min = lvlbandmin*EA.CurBandModel.pmin;
						float pot_max = lvlbandmin*EA.CurBandModel.pmax;
						
						float pot_nxt_min = lvlbandmax*EA.CurBandModel.pmin;
						float pot_nxt_max = lvlbandmax*EA.CurBandModel.pmax;
						
						butCreature[i].text = c.Name;
						butCreature[i].ForceInvisible = false;
						
						// Grey by default. Yellow when the power lies in [pot_min, pot_nxt_max].
						// Orange when it lies in the narrower [pot_nxt_min, pot_max]; orange is
						// checked last, so it wins. With the numbers above, a power of 150 is
						// orange, 200 is yellow and 100 is grey.
						butCreature[i].TextColor=col.lightgrey;
						if(c.GetPower()>=pot_min && c.GetPower()<=pot_nxt_max)
						{
							butCreature[i].TextColor=col.yellow;
						}
						if(c.GetPower()>=pot_nxt_min && c.GetPower()<=pot_max)
						{
							butCreature[i].TextColor=col.orange;
						}

						butChances[i].text = bmodel.Value.ToString();
						butChances[i].ForceInvisible = false;
						i++;
					}
				}
				for(int j=i;j<20;j++)
				{
					butCreature[j].ForceInvisible = true;
					butChances[j].ForceInvisible = true;
				}
				// Only the last non-positive key is kept, so each pass removes one entry and calls
				// Update again. The recursion ends when no weight is 0 or below. The rest of this
				// call still runs after the inner call returns.
				if(keytoremove!=null)
				{
					EA.CurBandModel.Creatures.Remove(keytoremove);
					Update();
				}
				
				sldMinPow.value = EA.CurBandModel.pmin;
				sldMaxPow.value = EA.CurBandModel.pmax;
				sldMinLvl.value = EA.CurBandModel.lvlmin;
				sldMaxLvl.value = EA.CurBandModel.lvlmax;
				sldExampleLvl.value = levelexample;
				sldFormation.value = EA.CurBandModel.Formation;
				
				// Shows the inverse of each power ratio truncated to two decimals. For example,
				// pmin 0.15 gives (int)666.67 = 666, shown as 6.66. The average uses
				// 2/(pmin+pmax), so 0.15 and 0.25 give 5.
				float hplvlmin = (int)(100f/EA.CurBandModel.pmin)/100f;
				float hplvlmax = (int)(100f/EA.CurBandModel.pmax)/100f;
				float hplvlavg = (int)(200f/(EA.CurBandModel.pmax+EA.CurBandModel.pmin))/100f;
				
				txtMinPow.text = "Power Min : "+string.Format("{0:0.000}",EA.CurBandModel.pmin)+"  ("+(hplvlmin)+")";
				txtMaxPow.text = "Power Max : "+string.Format("{0:0.000}",EA.CurBandModel.pmax)+"  ("+(hplvlmax)+")";
				txtAvgPow.text = "Power Average : "+string.Format("{0:0.000}",(EA.CurBandModel.pmin+EA.CurBandModel.pmax)/2)+"  ("+(hplvlavg)+")";
				
				txtMinLvl.text = "Band Level Min : "+EA.CurBandModel.lvlmin.ToString();
				txtMaxLvl.text = "Band Level Max : "+EA.CurBandModel.lvlmax.ToString();
				
				txtFormation.text = "Formation : "+EA.CurBandModel.Formation.ToString();
				
				txtExampleLvl.text = "Example Level : "+levelexample.ToString();
				
				
				if(ExampleBand!=null)
				{
					// The leader is listed first, then the other creatures; only the first 20, the
					// text rows init creates, are shown.
					List<string> creatures   = new List<string>();
					if(ExampleBand.LeaderID!=null)
						creatures.Add(ExampleBand.LeaderID);
					creatures.AddRange(ExampleBand.creIDs);
					i = 0;
					foreach(string creature in creatures)
					{
						if(i>=20)
							break;
						txtExampleBand[i].text = GD.GetCreature(creature).Name;
						
						i++;
					}
				}
				// Rows from i onward are blanked, which clears names left by an earlier, larger
				// example band.
				for(int j=i;j<20;j++)
				{
					txtExampleBand[j].text = string.Empty;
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
