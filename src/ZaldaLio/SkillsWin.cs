/*
 * Shows a 3-by-17 grid of skills with their costs and returns the one the player can afford and
 * has not learned. ListSkills fills and colours the grid for one actor. ChooseSkill is called
 * repeatedly, relists only when the actor changes, and returns null until a valid pick or a
 * dismissal closes the window.
 */
using UnityEngine;


namespace ZaldaLio
{
	public static class SkillsWin
	{

		public static GuiWindow Win;

		
		public static GuiButton butClose;
		
		
		public static GuiButton[] butSkill = new GuiButton[200];
		public static GuiText[] SkillCost = new GuiText[200];
		
		/// <summary>
		/// Columns and rows of the grid, giving mx * my = 51 usable slots numbered from 1.
		/// </summary>
		public static int mx = 3;
		public static int my = 17;
		
		public static Actor CurrentActor = null;
		
		// -------------------------
		
		public static void init()
		{
			
			Win = new GuiWindow("Window4", new Vector3(730,20,350), new Size(820,760), false, false);
			
			new GuiText(Win, "Choose a Skill ", new Vector2(20,10), col.lightblue, 150,23,23);
			
			butClose = new GuiButton(Win, gui.CloseButton, new Vector3(785,3,5), "", true);
			
			for(int i=0; i<mx; i++)
			{
				for(int j=1; j<=my; j++)
				{
					// Column i = 2, row j = 1 gives slot 35 at x 525.
					int num = j + my*i;
					
					butSkill[num] = new GuiButton(Win, gui.LongButton, new Vector2(25+250*i,j*40 + 10), "", true);
					SkillCost[num] = new GuiText(Win, "", new Vector2(250*(i+1)-2,j*40 + 12), col.yellow, 150,23,23);
					
					
					
				}
				
			}
			
			
			
			
			
			
			MakeVisible(false);
			
			
		
		}
		
		/// <summary>
		/// Lists skills in SkillsList order, so slot n holds SkillsList[n - 1]. Skills past slot 51
		/// are not shown.
		/// </summary>
		public static void ListSkills(Actor a)
		{
			CurrentActor = a;
			
			int count = 0;
			foreach(Skill S in Skill.SkillsList)
			{
				count++;
				if(count <= mx*my) 
				{
					butSkill[count].text = S.Name;
					SkillCost[count].text = S.cost.ToString();
					butSkill[count].ForceInvisible = false;
					
					if(a != null) // for extreme cases when creating avatar chars
					{
						if(a.GetSkillLevel(S) > 0)
						{
							butSkill[count].TextColor = col.lightblue;
						}
						else
						{
							butSkill[count].TextColor = col.yellow;
						}
						
						// This test sets the final colour. Yellow means affordable and not yet
						// learned; everything else, including learned skills, ends dark red.
						if(a.pc.GetSkillPts() >= S.cost && a.GetSkillLevel(S) == 0)
						{
							butSkill[count].TextColor = col.yellow;
							
							SkillCost[count].color = col.yellow; SkillCost[count].Update();
						}
						else
						{
							butSkill[count].TextColor = col.darkred;
							SkillCost[count].color = col.darkred; SkillCost[count].Update();
						}
					}
				}
					
			}
			
			for(int i=count+1; i<=mx*my; i++)
			{
				butSkill[i].ForceInvisible = true;
				SkillCost[i].text = "";
			}
		
		
		
		}
		
		
		
		
		
		
		public static Skill ChooseSkill(Actor act)
		{
			// Relisting only on an actor change keeps the grid from being rebuilt on every call
			// for the same actor.
			if(CurrentActor != act)
			{
				ListSkills(act);
			}
			
			MakeVisible(true);
			
			Skill skill = null;
			
			bool CloseWin = false;
			
			string ButOver = gui.ButtonOver;
			
			//---- left-click : close window or choose skill
			if(input.EscapeKey || input.SpaceKey || (input.mc1 && ButOver == butClose.ID))
			{
				skill = null;
				CloseWin = true;
				// Clears the key and click flags so later handlers in the same frame do not see
				// the dismissal press again.
				input.EscapeKey = false;
				input.SpaceKey = false;
				input.mc1 = false;
			}
			
			for(int i=1; i<=mx*my; i++)
			{
				// Hover help uses index i - 1 because slots start at 1 and the list starts at 0.
				if(!input.mc1 && ButOver == butSkill[i].ID && Skill.SkillsList.Count >= i && Skill.SkillsList[i-1] != null)
				{
					HelpWin1.Display(Skill.SkillsList[i-1].GetHelpDescription(), 1, butSkill[i].ID, 10);
				}
				
				if(input.mc1 && ButOver == butSkill[i].ID) // chosen!
				{
					// A Skill is built from the button text, and the window closes only if the
					// actor can afford it and lacks it. Otherwise null is kept and the window
					// stays open.
					skill = new Skill(butSkill[i].text);
					
					if(skill.cost <= act.pc.GetSkillPts() && act.GetSkillLevel(skill) == 0)
					{
						CloseWin = true;
					}
					else
					skill = null;
					
				}
				
			}
			
			if(CloseWin)
			{
				MakeVisible(false);
				
				PartyCreateInterface.Update();
				
				
				return skill;
			}
			
			
			
			return null;
		}
		
		
		
		public static void Update()
		{
		
			
		}
		
		
		
		
		public static bool Visible()
		{
			return Win.visible;
		}
		
		public static void MakeVisible(bool vis)
		{
			if(Visible() == vis) return;
			
			Win.visible = vis;
			Update();
		}
	
	
	
	}
}
