using UnityEngine;
using AdvancedInspector;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ZaldaLio
{
	/// <summary>
	/// Script defines a (miniscript) event in the game, executing a series of actions, tipically after certain conditions are met 
	/// </summary>
	///
	/// <remarks>There is one main script generating adventure events for each quest (adventure quests are in xml format), defining the quest giver and quest success events</remarks>
	public class Script {

		public static Script CurrentScript; // The action that will produce the next choice menu
		public static Script ActiveScript; // Action that won't be ready until its conditions are met

		public static List<Choice> choicelist = new List<Choice> ();
	
		public static bool Paused = false;
		public static bool CutScene = false;

		public static bool NextLine = true; // Ready for the next line: true at rest, so the first script to start reads its first line.
		public static bool Finished = false;

		public static bool CondFailed=false; // Has an action condition failed, skipping any following action ligne.

		public static string CurLineType=""; // The current first word within an action line (eg. #talk)
		public static string CurVar =""; // Which script variable we are setting as a result of a choice

		public string Name;
		public string ID; // Unique identifier "SCR.."
		public string ObjectID; // Unit ID for the in-world item that activates the script (eg. a barman).
		public string MapID = string.Empty; // Maps on which the script will be available.
		public string QuestID = string.Empty; // The quest associated to this script, if at all

		public string IconName; // Prefab name of the clickable icon.
		public string ButtonText; // Word on the button associated to the icon.

		public string Conditions; // List of conditions each starting with a keyword and the condition values.
		public string Actions; // List of actions each starting with a keyword and each action values.

		public List<string> ActionLines; // Conditions stored as a list instead of a string
		public List<string> ConditionLines; // Conditions stored as a list instead of a string

		public bool Over; // Has the action been performed?
		public bool QuestGiver; // Does it produce a quest?
		public bool QuestSuccess; // Does it check for quest success?
		public bool Disabled; // This can bypass the execution.

		public GameObject GOicon; // Icon in world to activate the script if any

		public int CurrentLine=0; // Where were we in the array of action lines?


		/// <summary>
		/// Constructor for new scripts. (New Script button in the editor.)
		/// </summary>
		public Script(){
		
			Name = "";
			ID = GD.GenerateID("SCR");
			ObjectID = "";
			IconName = "";
			ButtonText = "";
			Conditions = "";
			Actions = "";
			if (GD.map != null) {
				MapID = GD.map.ID;		
			}


		}


		/// <summary>
		/// Constructor for scripts loaded from file. (Parsing of script blocks from adventure.)
		/// </summary>
		///
		/// <param name="file">StreamReader for the adventure file containing the script</param>
		public Script(StreamReader file){

			MapID = string.Empty;
			QuestID = string.Empty;

			string ln;
			string sublock = string.Empty;
			int temp = 0;
			var end = false;


			while(!end)
			{
				ln = file.ReadLine();

				if (ln == null) {
					end = true;
					break;
				}



				// A star represent a block statement name
				if(ln.Count() > 0 && ln[0]=='*'){
					sublock = ln.Replace("*","");
					temp = 0;
				}else{

					if(sublock=="Name")
						this.Name = ln;

					if(sublock=="ID")
						this.ID = ln;

					if(sublock=="ObjectID")
						this.ObjectID = ln;

					if(sublock=="IconName")
						this.IconName = ln;

					if(sublock=="ButtonText")
						this.ButtonText = ln;

					if(sublock=="Conditions"){
						this.Conditions = sr.GetTextFromFile(file);
						sublock = string.Empty;
					}

					if(sublock=="MapID")
						this.MapID = ln;

					if(sublock=="QuestGiver")
						this.QuestGiver = mt.GetBool(ln);

					if(sublock=="QuestSuccess")
						this.QuestSuccess = mt.GetBool(ln);

					if(sublock=="Disabled")
						this.Disabled = mt.GetBool(ln);

					if(sublock=="QuestID")
						this.QuestID = ln;

					if(sublock=="Actions"){
						this.Actions = sr.GetTextFromFile(file);
						sublock = string.Empty;
					}
				}

				if(sublock=="EndScript"){
					end = true;					
				}

			}
		}

		// Target for script check.
		// Turns on icons if the conditions are met.
		// Pauses the script if objects are near the player.
		// Save them to globals when the game starts.
		public static void CheckScripts(){

			if (Paused)
				return;

			var rem = new List<Script>();

			foreach(Script s in GD.MapBlockedScripts){
				if(s.CheckConditions()){ // Create icons as conditions are met.
					s.CreateIcon();
					GD.MapScripts.Add(s);
					rem.Add(s);
				}
			}

			foreach(Script s in rem){
				GD.MapBlockedScripts.Remove(s);
			}

			rem.Clear();

			// Melt icon and deactivate it if conditions are not met.
			foreach(Script s in GD.MapScripts){
				if(s.GOicon!=null && !s.CheckConditions()){
					UnityEngine.Object.Destroy(s.GOicon);
					s.GOicon = null;
					GD.MapBlockedScripts.Add(s);
					rem.Add(s);
				}else{

					// Activate script for action as it gets near player
					if(s.ObjectID!=null || s.ObjectID!=string.Empty){
						if(party.CheckIfCharNear(s.ObjectID,4)){
							if(s.IconName!=string.Empty && s.ButtonText!=string.Empty) // Scripts jumping directly to action have these properties empty
								gui.ActivateScriptButton(s);
							else if(s.CheckConditions()){ // These probably get triggered earlier and shouldn't go through this path

								CurrentScript = s;
								ActiveScript = s;

							}
						}
					}


					// Activate script w/out icon.
					if(s.ObjectID==string.Empty){
						if(s.QuestID==null || s.QuestID==string.Empty){
							if(s.CheckConditions()){ // These probably get triggered earlier and shouldn't go through this path
								mt.d("AAA "+s.Name);
								CurrentScript = s;
								ActiveScript = s;

							}
						}
					}



				}
			}

			foreach(Script s in rem){
				GD.MapScripts.Remove(s);
			}


			// Global Scripts don't have icons and run immediatly once the conditions are met.
			foreach(Script s in GD.GlobalScripts){
				if(s.CheckConditions()){
					CurrentScript = s;
					ActiveScript = s;
				}
			}

		}
		
		/// <summary>
		/// Get all scripts for all quests, separate scripts in map and globals scripts, and create map icons.
		/// </summary>
		public static void MakeMapScripts(){

			GD.MapScripts.Clear();
			GD.MapBlockedScripts.Clear();
			GD.GlobalScripts.Clear();

			var scrs = new List<Script>();

			scrs.AddRange(GD.adventure.Scripts);

			foreach(Quest q in GD.adventure.Quests){
			
				if(q.Disabled || party.QuestsOverList.Contains(q.ID))
					continue;

				scrs.Add(q.GiverScript);
				scrs.Add(q.SuccessScript);
			}


			foreach(Script s in scrs){

				s.ActionLines = sr.GetLines(s.Actions);
				s.ConditionLines = sr.GetLines(s.Conditions);


				if(s.MapID==GD.map.ID)
					if(s.CheckConditions()){
						GD.MapScripts.Add(s);
						s.CreateIcon();
					}else
						GD.MapBlockedScripts.Add(s);

				if (s.MapID == string.Empty)
					GD.GlobalScripts.Add(s);



			}

		}

		/// <summary>
		/// Create in-world icon for objectID
		/// </summary>
		public void CreateIcon(){
			
			if(IconName==null || IconName==string.Empty)
				return;

			if(GOicon!=null)
				return;

			if(MapID!=GD.map.ID)
				return;

			GOicon = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(IconName));
			if(GOicon==null)
				return;

			Char ch = GD.GetCharInMap(ObjectID,GD.map);
			if(ch!=null && ch.actor!=null && ch.actor.mainGO!=null){

				GOicon.transform.parent = ch.actor.mainGO.transform;
				GOicon.transform.localPosition = new Vector3(0,0,0);
				ch.actor.Immobile = true;

				TutoWin.TutoDelay("Village",60);
				return;
			}else{
				Unit u = GD.GetUnit(GD.map,ObjectID);
				if(u!=null){
					GOicon.transform.parent = u.GO.transform;
					GOicon.transform.localPosition = new Vector3(0,0,0);
					return;
				}else{

					Location l = GD.GetLocation(ObjectID,GD.map);
					if(l!=null){
						GOicon.transform.position = mt.V2toV3(l.pos,0);
					}

				}
			}


			mt.d("Icon Name : "+IconName+"_");

		}

		/// <summary>
		/// Checks the conditions either loaded from file or going through the condition lines list.
		/// </summary>
		public bool CheckConditions(){

			choicelist.Clear ();

			if(Over)
				return false;

			if(Disabled)
				return false;

			if(QuestGiver)
				if(party.IsQuestTaken(QuestID))
					return false;

			if(QuestSuccess)
				if(!party.IsQuestTaken(QuestID))
					return false;

			foreach(string l in ConditionLines)
			if(!CheckConditionLine(l))
				return false;



			
			return true;
		}
		
		/// <summary>
		/// Check Condition Line.
		/// </summary>
		public bool CheckConditionLine(string line){


			if(line==string.Empty)
				return true;
			
			if(sr.FirstWord(line)=="nocombat")
				if(party.InCombat())
					return false;




			if(sr.FirstWord(line)=="turnedon")
				if(!party.TunredOnList.Contains(line.Replace("turnedon ",string.Empty)))
					return false;

			if(sr.FirstWord(line)=="turnedoff")
				if(party.TunredOnList.Contains(line.Replace("turnedoff ",string.Empty)))
					return false;



			if(sr.FirstWord(line)=="var") // Checking condition based on adventure variables
			{
				Var v = Var.GetPartyAdventureVar(sr.Word(line,2));
				string operation = sr.Word(line,3);
				int numb = mt.GetInt(sr.Word(line,4));
				
				if(operation == "!=")
					if(v.value==numb)
						return false;
				
				if(operation == "=")
					if(v.value!=numb)
						return false;
				
				if(operation == "<")
					if(v.value>=numb)
						return false;
				
				if(operation == ">")
					if(v.value<=numb)
						return false;
			}
			
			if(sr.FirstWord(line)=="ach") // Check for achievements
				if(!party.AchievementsNames.Contains(line.Replace("ach ",string.Empty)))
					return false;
			
			if(sr.FirstWord(line)=="!quest")
			{
				Quest q = GD.GetQuest(line.Replace("!quest ",string.Empty));
				if(party.IsQuestTaken(q))
					return false;
			}
			
			if(sr.FirstWord(line)=="quest")
			{
				Quest q = GD.GetQuest(line.Replace("quest ",string.Empty));
				if(!party.IsQuestTaken(q))
					return false;
			}
			
			if(sr.FirstWord(line)=="questover")
			{
				string qid = line.Replace("questover ",string.Empty);
				if(!party.QuestsOverList.Contains(qid))
					return false;
			}

			if(sr.FirstWord(line)=="hasitem")
			{
				string item = line.Replace("hasitem ",string.Empty);
				if(!party.InventoryHasItem(item))
					return false;
			}


			if(sr.FirstWord(line)=="kill")
			{
				string item = line.Replace("kill ",string.Empty);
				if(!party.KillsList.Contains(item))
					return false;
			}

			return true;
		}
		
		

		public void GotoLine(string lab){
			
			int temp=0;
			foreach(string ln in ActionLines){
				if(ln[0]=='*' && ln.Contains(lab)){
					CurrentLine = temp; // This will point the next cycle in "nextline" to the position after the label
				}
				temp++;
			}
		}
		
		// Target for script executions
		public void ReadActions(){
			
			if(Over){
				return;
			}
			
			Debug.Log("Reading "+Name);
			
			if(CurrentLine==0)
			{
				party.StopMoves();
				foreach(Actor a in CD.ActorsList)
					a.Action = 0;
			}
			
			if(GD.Fading)
			{
				if(gui.FadePanel.GetAlpha()>0.0f && gui.FadePanel.GetAlpha()<1.0f)
				{
					NextLine = false;
				}else{
					NextLine = true;
				}
			}
			
			if(NextLine && !GD.FadeToBlack && !GD.Fading)
			{
				bool nextline=true;

				Paused = true;
				string line = ActionLines[CurrentLine];
				string condition = sr.GetCond(line);
				string action = sr.GetAction(line);

				

				Debug.Log("Line num "+CurrentLine+" -----------> "+action);



				
				if(CondFailed && condition!=null) // If the previous condition failed, reset flag for current action and won't execute its condition.
				{
					CondFailed = false;
				}
				
				if(condition!=null && action!=null) // There are both 
					if(!CheckConditionLine(condition)){
					nextline = false;
					}
				
				if(condition!=null && action==null) // There are both 
					if(!CheckConditionLine(condition))
					CondFailed=true;
				
				if(action!=null && nextline && !CondFailed)
				{ // If condition met or not present, do action linked to the condition or on the same line.
					
					nextline = true;
					
					CurLineType = sr.FirstWord(action);
					
					GameObject cgo=null;
					string enemyName=string.Empty;
					
					if(!sr.FirstWord(action).StartsWith("//")) 
					{
						
						if(GD.GetChar(ObjectID)!=null){
							cgo = GD.GetChar(ObjectID).actor.mainGO;
							enemyName = GD.GetChar(ObjectID).actor.Name;
						}
						

						
						if(sr.FirstWord(action)=="#fadeout")
						{
							Debug.Log("#fadeout");
							gui.FadePanel.AddAlpha(0.00001f);
							GD.FadeToBlack = true;
							GD.Fading = true;
						}
						
						if(sr.FirstWord(action)=="#fadein")
						{
							Debug.Log("#fadein");
							gui.FadePanel.AddAlpha(-0.00001f);
							GD.FadeToBlack = false;
							GD.Fading = true;
						}



						if(sr.FirstWord(action)=="#place")
						{
						}
						
						
						if(sr.FirstWord(action)=="#narrate")
						{


							DialogWin.Talk(null,string.Empty,action.Replace("#narrate ",string.Empty),false);
							nextline = false;
						}
						
						if(sr.FirstWord(action)=="#talk")
						{
							DialogWin.Talk(cgo,string.Empty,action.Replace("#talk ",string.Empty),false);
							nextline = false;
						}
						
						if(sr.FirstWord(action)=="#talkparty")
						{
							
							Actor ca = party.chars[(int)mt.rnd(0,4)];
							DialogWin.Talk(ca.mainGO,ca.Name,action.Replace("#talkparty ",string.Empty),false);
							nextline = false;
						}
						
						if(sr.FirstWord(action)=="#talkcreature")
						{

							string txt = action.Replace("#talkcreature",string.Empty);
							string crName = sr.FirstWord(txt).Replace("_"," ");
							Creature cr = GD.GetCreatureFromName(crName);
							txt = txt.Replace(sr.FirstWord(txt),string.Empty);
							DialogWin.Talk(cr.GO,cr.Name,txt,false);
							
							nextline = false;
						}
						
						if(sr.FirstWord(action)=="#talkleader")
						{
							Debug.Log("lead "+Var.GetPartyAdventureVar("leader").value);
							int tt = Var.GetPartyAdventureVar("leader").value;
							DialogWin.Talk(party.chars[tt-1].mainGO,party.chars[tt-1].Name,action.Replace("#talkleader ",string.Empty),false);
							nextline = false;
						}
						
						
						if(sr.FirstWord(action)=="#merchant")
						{
							Merchant.Open(sr.Word(action,2));
							nextline = false;
						}
						
						if(sr.FirstWord(action)=="#spellteacher")
						{
							SpellTeacherWin.Open(mt.GetInt(sr.Word(action,2)));
							nextline = false;
						}
						
						if(sr.FirstWord(action)=="#scene")
						{
							Debug.Log("#scene");
							string txt = action.Replace("#scene ",string.Empty);
							Debug.Log("#scene "+txt);
							scn.StartScene(txt);
							nextline = false;
						}
						
						
						if(sr.FirstWord(action)=="#treasure")
						{
							
							Treasure t = new Treasure(mt.GetInt(sr.Word(action,2)),mt.GetNum(sr.Word(action,3)));

							if(GD.CurrentReward==null)
								GD.CurrentReward = new Reward();

							GD.CurrentReward.AddToReward(t);
							GD.CurrentReward.OpenReward();
						}
						
						if(sr.FirstWord(action)=="#getitem")
						{
							if(GD.CurrentReward==null)
								GD.CurrentReward = new Reward();
							
							GD.CurrentReward.AddToReward(sr.Word(action,2));
							GD.CurrentReward.OpenReward();
						}
						
						if(sr.FirstWord(action)=="#loseitem")
						{
							for(int i=0;i<70;i++){
								string tt = sr.Word(action,2);
								if(party.inventory[i]!=null){
									if(party.inventory[i].model.Name==tt){
										party.inventory[i]=null;
									}
								}
							}
						}
						
						if(sr.FirstWord(action)=="#light")
						{
							int l = mt.GetInt(sr.Word(action,2));
							if(GD.LightLevel!=l){
								RenderSettings.ambientLight = new Color(0.2f*l,0.2f*l,0.2f*l,1f);
								GD.LightLevel= l;
							}
						}
						
						
						int value = 0;
						int num = 0;
						string iname = string.Empty;

						if(sr.FirstWord(action)=="#sellitems")
						{
							string rname = sr.Word(action,2);
							int price = mt.GetInt(sr.Word(action,3));
							if(sr.CountW(action)>3){
								value = mt.GetInt(sr.Word(action,4));
							}

							for(int i=0;i<70;i++){
								if(party.inventory[i]!=null){
									if(party.inventory[i].model.Name==rname){
										iname = party.inventory[i].model.DisplayName;
										num += party.inventory[i].Number;
										party.inventory[i]=null;
									}
								}
							}

							if(num*price>0){
								party.Silver += num*price;
								new GuiTitleText("Sold "+num+" "+iname+" for "+(num*price)+" silver! ("+price+" each)",100,350,col.lightgrey,"Win");
							}
							if(value>0){
								new GuiTitleText("+ "+(num*value)+" XP!",180,350,col.lightgrey,"Win");
								foreach(Actor ch in party.chars)
									ch.pc.AddXP(num*value,false);
								ItemsBarWin.Update();
							}


						}
						
						if(sr.FirstWord(action)=="#var")
						{
							string op = sr.Word(action,3);
							
							if(op=="=")
								Var.Set(sr.Word(action,2),mt.GetInt(sr.Word(action,4)));
							
							if(op=="+")
								Var.Plus(sr.Word(action,2),mt.GetInt(sr.Word(action,4)));
							
							if(op=="-")
								Var.Minus(sr.Word(action,2),mt.GetInt(sr.Word(action,4)));
							
							
							nextline = true;
						}
						
						
						
						if(sr.FirstWord(action)=="#c")
						{
							string lab = sr.GetLabel(action);
							string txt = action.Replace("#c ",string.Empty).Replace(lab,string.Empty);
							
							Debug.Log("Choice txt "+txt+"  lab "+lab);
							
							choicelist.Add(new Choice(txt,lab));
							
						}
						
						if(sr.FirstWord(action)=="#chparty")
						{
							Debug.Log("Choice Party");
							foreach(Actor ch in party.chars)
							{
								choicelist.Add(new Choice(ch.Name,string.Empty));	
							}
						}

						
						
						
						if(sr.FirstWord(action)=="#go")
						{
							GotoLine(sr.Word(action,2));
							nextline = true;
						}

						if(sr.FirstWord(action)=="#xp")
						{
							int xp = mt.GetInt(sr.Word(action,2));		
							new GuiTitleText("+ "+xp+" XP!",180,350,col.lightgrey,"Win");
							party.AddXP(xp);
							nextline = true;
						}



						
						if(sr.FirstWord(action)=="#choicevar") // Shows the generic variable "Choice" in the text box, so we can run mathematical operations. (Can lead to late binding problems, a compilation would be preferable.)
						{
							DialogWin.Talk(cgo,enemyName,string.Empty,false);
							CurVar = action.Replace("#choicevar ",string.Empty);
							
							DialogWin.ShowChoices(choicelist);
							nextline = false;
							
						}
						
						if(sr.FirstWord(action)=="#choices")
						{
							DialogWin.Talk(cgo,enemyName,action.Replace("#choices ",string.Empty),false);
							DialogWin.ShowChoices(choicelist);
							nextline = false;
						}
						
						if(sr.FirstWord(action)=="#givequest")
						{
							Debug.Log("#givequest");
							
							party.TakeQuest(action.Replace("#givequest ",string.Empty));
							nextline = true;
						}
						

						if(sr.FirstWord(action)=="#turnHostile")
		                  {
				
		                    party.ScriptLines.Add(action);  // Save the script line so the actor can be loaded as hostile.
		
		                    string ident = sr.Word(action,2);
		                    if(ident.StartsWith("LOC"))
		                    {
		                        Location l = GD.GetLocation(ident,GD.map);
		                        BetterList<Char> chl = l.GetChars();
		                        foreach (Char c in chl) {
		                            Actor a = c.actor;
		                            if(a!=null)
		                            {
		                                a.Fights = true;
		                                a.EnemyBase = true;
		                                a.Immobile=false;
		                            }
		                        }
		                    }
		
		                    if(ident.StartsWith("CHA"))
		                    {
		                        Char ch = GD.GetCharInMap(ident,null);
		                        if(ch!=null)
		                            if(ch.actor!=null)
		                            {
		                                ch.actor.Fights = true;
		                                ch.actor.Enemy = true;
		                                ch.actor.Immobile = false;
		                            }
		                    }
		                }
		
			              if(sr.FirstWord(action)=="#turnFriendly")
			              {		
			                party.ScriptLines.Add(action);  // Save the script line so the actor can be loaded as friendly.
			                string ident = sr.Word(action,2);
			                if(ident.StartsWith("LOC"))
			                {
			                    Location l = GD.GetLocation(ident,GD.map);
			                    BetterList<Char> chl = l.GetChars();
			                    foreach (Char c in chl) {
			                        Actor a = c.actor;
			                        if(a!=null)
			                        {
			                            a.Fights = false;
			                            a.EnemyBase = false;
			                            a.Immobile=false;
			                        }
			                    }
			                }
			
			                if(ident.StartsWith("CHA"))
			                {
			                    Char ch = GD.GetCharInMap(ident,null);
			                    if(ch!=null)
			                        if(ch.actor!=null)
			                        {
			                            ch.actor.Fights = false;
			                            ch.actor.Enemy = false;
			                            ch.actor.Immobile = false;
			                        }
			                }
			            }
			                        
			                        
			            if(sr.FirstWord(action)=="#tutorial")
						{
				nextline = true;
				
				ItemsBarWin.MakeVisible(false);
				
				GD.tuto = 0;
				GD.ActiveSpells=false;
				GD.ActivePause=false;
				GD.ActivePotions=false;
				GD.ActiveWindows=false;
				GD.ActiveTreasures=false;
				GD.ActiveAutoSpells=false;
				GD.ActiveSelection=false;
			}
			
			if(sr.FirstWord(action)=="#tuto")
			{
				GD.tuto = mt.GetInt(sr.Word(action,2));
				nextline = true;
			}
			
			if(sr.FirstWord(action)=="#activate")
			{
				if(action.Contains("selection"))
				{
					GD.ActiveSelection=true;
					mt.d("");
					nextline = true;
				}
				
				if(action.Contains("spells"))
				{
					GD.ActiveSpells = true;
					mt.d("Activated spells");
					nextline = true;
				}
				if(action.Contains("pause"))
				{
					GD.ActivePause = true;
					mt.d("Activated pause");
					nextline = true;
				}
				if(action.Contains("potions"))
				{
					GD.ActivePotions = true;
					ItemsBarWin.MakeVisible(true);
					ItemsBarWin.ButtonsVisible(false);
					mt.d("Activated potions");
					
					nextline = true;
				}
				if(action.Contains("treasures"))
				{
					GD.ActiveTreasures = true;
					mt.d("Activated treasures");
					nextline = true;
				}
				if(action.Contains("autospells"))
				{
					GD.ActiveAutoSpells = true;
					mt.d("Activated autospells");
					nextline = true;
				}
				if(action.Contains("windows"))
				{
					GD.ActiveWindows = true;
					ItemsBarWin.MakeVisible(true);
					ItemsBarWin.ButtonsVisible(true);
					mt.d("Activated windows");
					nextline = true;
				}
			}
			
			
			
			if(sr.FirstWord(action)=="#disable") {

				nextline = true;
				string id = action.Replace("#disable ",string.Empty);
				party.DisabledList.Add(id);

				Unit u = GD.GetUnit(id);
				if(u!=null)
					if(u.GO!=null)
						u.GO.SetActive(false);

			}

				if(sr.FirstWord(action)=="#disableall"){

					nextline = true;
					string idname = action.Replace("#disableall ",string.Empty);
					foreach(Unit u in GD.map.Units)
					{
						if(u.GO!=null)
						if(u.GO.name.Contains(idname))
						{
							party.DisabledList.Add(u.ID);
							u.GO.SetActive(false);
						}
					}
				}

			if(sr.FirstWord(action)=="#turnon"){

				nextline = true;
				string id = action.Replace("#turnon ",string.Empty);
				party.TunredOnList.Add(id);

				Unit u = GD.GetUnit(id);
				if(u!=null){
					Activator act = u.GO.GetComponent<Activator>();
					act.Activate();
				}

			}

			if(sr.FirstWord(action)=="#turnoff"){

				nextline = true;
				string id = action.Replace("#turnoff ",string.Empty);
				party.TunredOnList.Remove(id);

				Unit u = GD.GetUnit(id);
				if(u!=null){
					Activator act = u.GO.GetComponent<Activator>();
					act.Deactivate();
				}

			}
			
			if(sr.FirstWord(action)=="#finishtutorial")
			{
				
				nextline = true;
				
				GD.user.TutorialDone=true;
				
				GD.tuto=-1;
				
				GD.ActiveSpells = true;
				GD.ActivePause = true;
				GD.ActivePotions = true;
				GD.ActiveWindows=true;
				GD.ActiveTreasures = true;
				GD.ActiveAutoSpells = true;
				GD.ActiveSelection=true;
				
				GD.user.Save();
				
				GD.PlayingTutorial=false;
				
				File.Delete(Dir.SAVES+"Tutorial.party");
				File.Delete(Dir.SAVES+"Tutorial_ADV725314.adv");
			}
			
			
			
						
			if(sr.FirstWord(action)=="#quitadventure")
			{
				party.Save(string.Empty);// Save called for Adventure To Load.
				
				Over = true;
				nextline = true;
				GD.QuitAdventure(true);
				
				return;
			}
			
                        if(sr.FirstWord(action)=="#close")
                        {
                            CurrentLine = ActionLines.Count()+1;
                            DialogWin.RemoveGO();
                        }
			
			if(sr.FirstWord(action)=="#end")
			{
                            CurrentLine = ActionLines.Count()+1;
                            Over = true;
                            nextline = true;
                            Paused = false;
                            party.EndedScripts.Add(ID);
                            DialogWin.RemoveGO();
			}
						
					}// if not commented

					NextLine = nextline;
				}
				
				CurrentLine++;
			}
			
			if(CurrentLine >= ActionLines.Count())
			{
				Debug.Log("Ending line "+CurrentLine+" >= "+ActionLines.Count());
				CurrentLine = 0;
				
				if(QuestGiver)
					party.TakeQuest(QuestID);
				
				if(QuestSuccess)
					if(GD.GetQuest(QuestID).SuccessEnd)
						party.CompleteQuest(QuestID);
				
				Finished = true;
				
				Paused = false;
				ActiveScript = null;
				CondFailed = false; // A condition that failed at the end holds back no line of the next script.
			}else{
				
				party.MakeTravelPointsList();
				
			}
		}

		public static void CreateMerchantList(){

			GD.MerchantsList.Clear();

			foreach(Script s in GD.adventure.Scripts){
				
				List<string> lines = sr.GetLines(s.Actions);
				
				foreach(string line in lines){
					
					if(sr.Word(line,1)=="#merchant")
					{
						Merchant m = new Merchant(line);
						m.Restock();
						GD.MerchantsList.Add(m);
					}
				}
			}
		}


		public static Script GetScript(string t){ // Get script from scripts list

			foreach(Script s in GD.adventure.Scripts)
			if(s.Name==t||s.ID==t)
				return s;

			return null;
		}

		public int GetXP(){
			int xp = 0;
			List<string> lines = sr.GetLines(Actions);
			
			foreach(string line in lines){
				if(sr.FirstWord(line)=="#xp")
					xp += mt.GetInt(sr.Word(line,2));			
			}
			return xp;
		}



		public void Save(StreamWriter file)
		{
			file.WriteLine("*Name");
			file.WriteLine(Name);
			file.WriteLine("*ID");
			file.WriteLine(ID);
			file.WriteLine("*ObjectID");
			file.WriteLine(ObjectID);
			file.WriteLine("*IconName");
			file.WriteLine(IconName);
			file.WriteLine("*ButtonText");
			file.WriteLine(ButtonText);


			file.WriteLine("*Conditions");
			sr.WriteTextToFile(file,Conditions);


			file.WriteLine("*MapID");
			file.WriteLine(MapID);
			file.WriteLine("*QuestGiver");
			file.WriteLine(mt.GetBoolString(QuestGiver));
			file.WriteLine("*QuestSuccess");
			file.WriteLine(mt.GetBoolString(QuestSuccess));
			file.WriteLine("*Disabled");
			file.WriteLine(mt.GetBoolString(Disabled));
			file.WriteLine("*QuestID");
			file.WriteLine(QuestID);

			file.WriteLine("*Actions");
			sr.WriteTextToFile(file,Actions);
			
			file.WriteLine("*EndScript");
			
		}



		
		
		

		
	}

}

namespace ZaldaLio
{

	[System.Serializable]
	[AdvancedInspector.AdvancedInspector]
	public class EquipList : ScriptableObject
	{

		[Inspect]
		public string Name;

		[Inspect]
		public List<string> EquipNames = new List<string>{};
		
		public EquipList(){}
		
		public EquipList(StreamReader file){
			
			this.EquipNames = new List<string>{};
			
			string line;
			string sublock = string.Empty;
			int temp = 0;
			var end = false;
			
			
			while(!end)
			{
				line = file.ReadLine();
				

				if (line == null) {
					end = true;
					break;
				}
				

				
				if(line.Count() > 0 && line[0]=='*'){
					sublock  = line.Replace("*","");
					temp = 0;
				}else{
					
					if(sublock=="Name")
						this.Name = line;
					
					if(sublock=="EquipNames")
						this.EquipNames.Add(line);
				}
				
				if(sublock=="EndEquiplist"){
					
					end = true;					
				}
				
			}

		}
		
		public void Write(StreamWriter file)
		{
			file.WriteLine();
			
			file.WriteLine("*Name");
			file.WriteLine(this.Name);
			
			
			file.WriteLine("*EquipNames");
			foreach(string e in EquipNames)
				file.WriteLine(e);
			
			file.WriteLine("*EndEquiplist");
		}
		
		
	}

}

[System.Serializable]
public class UnitNamesList : ScriptableObject
{
	
	public List<GameObject> listGO;
	
	public UnitNamesList(){}
	
	
}
