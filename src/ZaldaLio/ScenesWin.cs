/*
 * Runs the scene editor. A left window holds the scene name, scene list and step list; a right
 * window holds the current step's camera, talks and the scene's characters; a picker window is
 * used to add a creature. Every action works on shared state in scn (CurScene, CurStep, CurTalk,
 * SelChar) and GD.adventure.Scenes, and each change is followed by Update, which relabels buttons
 * by list position and shows or hides the right and picker windows. CheckMouseClick maps a clicked
 * button index back to the list index Update used, so both must walk the lists in the same order.
 */
using UnityEngine;

namespace ZaldaLio
{
	public static class ScenesWin
	{
		public static GuiWindow WinLeft;
		public static GuiWindow WinRight;
		public static GuiWindow WinCreatures;
		
		public static GuiButton butNewScene;
		
		/// <summary>
		/// init creates only the first 14 scene buttons and the first 26 step buttons.
		/// </summary>
		public static GuiButton[] butScene = new GuiButton[30];
		public static GuiButton[] butStep = new GuiButton[40];
		
		public static GuiButton butTestScene;
		public static GuiButton butAddStep;
		public static GuiButton butNormalMode;
		public static GuiButton butPlaceCamera;
		
		public static GuiButton butAddTalk;

		public static GuiButton butAddParty;
		public static GuiButton butAddLeader;
		public static GuiButton butAddCharacter;
		public static GuiButton butAddCreature;
		public static GuiButton butcloseCreatures;
		
		public static GuiButton[] butChar = new GuiButton[20];
		public static GuiButton[] butTalk = new GuiButton[20];
		public static GuiButton butRemTalk;
		public static GuiButton butNarrator;
		
		public static GuiButton[] butCreList = new GuiButton[40];
		public static GuiButton[] butCreatures = new GuiButton[40];
		
		public static GuiText txtSelected;
		public static GuiText txtTalkName;
		
		public static GuiInput inpName;
		public static GuiInput inpTalkText;
		
		/// <summary>
		/// True while the creature picker is open; Update ties the visibility of WinCreatures to
		/// it.
		/// </summary>
		public static bool SelectingCreature = false;
		
		/// <summary>
		/// The group shown in the picker, separate from the group CharsWin keeps in
		/// EA.CurCreaturesList.
		/// </summary>
		public static CreaturesList CurCreaturesList;
		
		public static void init()
		{
			// Left Window
			WinLeft = new GuiWindow("Window4", new Vector3(10, 420, 50), new Size(400, 650), false, false);
			gui.SetCurrentPos(20, 15, 10, 5, 5, false);
			
			new GuiText(WinLeft, "Name :", col.yellow, false, 70, 23, 23);
			inpName = new GuiInput(WinLeft, col.lightgrey, 160, 23, true, false, 26);
			butTestScene = new GuiButton(WinLeft, gui.BasicButton, "Test Scene!");
			
			gui.SetCurrentPos(20, 115, 10, 5, 5, false);
			butNewScene = new GuiButton(WinLeft, gui.BasicButton, "New Scene");

			for (int i = 0; i < 14; i++) butScene[i] = new GuiButton(WinLeft, gui.BasicButton, string.Empty);
			
			gui.SetCurrentPos(200, 115, 10, 5, 5, false);
			butAddStep = new GuiButton(WinLeft, gui.SmallButton, "Add Step");
			
			for (int i = 0; i < 26; i++) butStep[i] = new GuiButton(WinLeft, gui.SmallButton, "Step " + (i+1), i%2 == 1);


			// Right Window
			WinRight = new GuiWindow("Window4", new Vector3(350, 10, 50), new Size(340, 1060), true, false);
			gui.SetCurrentPos(20, 15, 10, 5, 5, false);

			butAddTalk = new GuiButton(WinRight, gui.BasicButton, "Add Talk", false);
			butPlaceCamera = new GuiButton(WinRight, gui.BasicButton, "Place Camera", true);
			for (int i = 0; i < 10; i++) butTalk[i] = new GuiButton(WinRight, gui.BasicButton, string.Empty, i%2 == 1);
			txtTalkName = new GuiText(WinRight, "What Bandit says :", col.red, true, 250);
			inpTalkText = new GuiInput(WinRight, col.lightgrey, 300, 23, true, true, 300);
			butRemTalk = new GuiButton(WinRight, gui.SmallButton, "Remove Talk");
			txtSelected = new GuiText(WinRight, "Selected :", col.red);
			
			gui.Space(10);
			
			new GuiText(WinRight, "Scene Characters", col.yellow);
			butNarrator = new GuiButton(WinRight, gui.BasicButton, "Narrator");
			for (int i = 0; i < 12; i++) butChar[i] = new GuiButton(WinRight, gui.BasicButton, string.Empty, i%2 == 1);
			butAddParty = new GuiButton(WinRight, gui.BasicButton, "Add Party", false);
			butAddLeader = new GuiButton(WinRight, gui.BasicButton, "Add Party Leader", true);
			butAddCharacter = new GuiButton(WinRight, gui.BasicButton, "Add Character", false);
			butAddCreature = new GuiButton(WinRight, gui.BasicButton, "Add Creature", true);
			
			WinCreatures = new GuiWindow("Window4", new Vector3(610, 220, 50), new Size(800, 600), false, false);
			butcloseCreatures = new GuiButton(WinCreatures, gui.CloseButton, new Vector3(800-34, 5, 5), string.Empty);
			gui.SetCurrentPos(20, 15, 10, 5, 5, false);
			new GuiText(WinCreatures, "  Groups", col.orange);
			gui.Space(7);
			for (int i = 0; i < 30; i++) butCreList[i] = new GuiButton(WinCreatures, gui.BasicButton, string.Empty, i%15 != 14);
			gui.SetCurrentPos(350, 15, 10, 5, 5, false);
			new GuiText(WinCreatures, "  Creatures", col.orange);
			gui.Space(7);
			for (int i = 0; i < 30; i++) butCreatures[i] = new GuiButton(WinCreatures, gui.LongButton, string.Empty, i%15 != 14);
		}
		
		public static void CheckMouseClick()
		{			
			if (!Visible()) return;
			
			string butover = gui.ButtonOver;
			
			if (input.mc1 && butover == butNewScene.ID)
			{
				Scene scene = new Scene ();
				// Scenes are numbered by the count before adding, so with 3 scenes the new one is
				// "Scene 4". It starts with one empty step so that OpenStep(0) has a step to open.
				scene.Name = "Scene " + (GD.adventure.Scenes.Count + 1);
				scene.Steps.Add(new SceneStep());
				GD.adventure.Scenes.Add (scene);
				
				scn.CurScene = scene;
				scn.OpenStep(0);
				
				Update ();
			}
			
			for (int i = 0; i < 14; i ++)
			{
				// Button i opens GD.adventure.Scenes[i], matching the order in which Update labels
				// the buttons.
				if (input.mc1 && butover == butScene[i].ID)
				{
					inpName.SetText(GD.adventure.Scenes[i].Name);
					scn.OpenScene(GD.adventure.Scenes[i]);
					
					// If the first step has a recorded camera, the view jumps to its look point at
					// distance 30.
					if (scn.CurScene.Steps.Count > 0 && scn.CurScene.Steps[0].campos != null)
					{
						GD.cam.lookvec = scn.CurScene.Steps[0].campos.lookvec;
						GD.cam.dist = 30;
					}
					
					Update ();
				}
			}
			
			if (scn.CurScene != null)
			{
				if (input.mc1 && butover == butTestScene.ID)
				{
					guied.CloseAllWindows();
					scn.StartScene ();
				}
					
				// The name input is copied into the scene on every call. Update, which writes the
				// name back, runs only when the name changed.
				string oldName = scn.CurScene.Name;
				scn.CurScene.Name = inpName.GetText();
				if (oldName != scn.CurScene.Name) Update();
				
				if (input.mc1 && butover == butAddStep.ID)
				{
					SceneStep step = new SceneStep();
					scn.CurScene.Steps.Add (step);
					Update ();
				}
				
				// A CurTalk of -1 means no talk is selected; it is reset after removal so no stale
				// index is used once the list shrinks.
				if (input.mc1 && butover == butRemTalk.ID && scn.CurTalk != -1)
				{
					scn.CurStep.talks.RemoveAt(scn.CurTalk);
					scn.CurTalk = -1;
					Update();
				}
				
				if (input.mc1 && butover == butPlaceCamera.ID)
				{
					// A left click records the live camera into the current step; a right click
					// replays the stored camera with Place.
					scn.CurStep.campos = new CamMove(GD.cam.lookvec, GD.cam.angleY, GD.cam.angleX, GD.cam.dist);
					Update ();
				}
				if (input.mc2 && butover == butPlaceCamera.ID)
				{
					if (scn.CurStep.campos != null) scn.CurStep.campos.Place();
				}
				
				if (input.mc1 && butover == butAddCreature.ID)
				{
					SelectingCreature = true;
					Update ();
				}
				
				if (input.mc1 && butover == butAddParty.ID)
				{
					// Creates characters with arguments 1 to 5 and redraws after each one; Add
					// Party Leader makes only the first of these.
					for (int i = 1; i <= 5; i++)
					{
						scn.CreateCharacter(i);
						Update ();
					}
				}
				if (input.mc1 && butover == butAddLeader.ID)
				{
					scn.CreateCharacter(1);
					Update ();
				}
				
				
				for (int i = 0; i < 26; i++)
				{
					if (input.mc1 && butover == butStep[i].ID)
					{
						scn.OpenStep(i);
						// A Shift-click on a step also moves the camera to that step's recorded
						// position, if it has one.
						if (input.shift && scn.CurStep.campos != null) scn.CurStep.campos.Place();
						Update ();
					}
				}
				
				if (input.mc1 && butover == butNarrator.ID)
				{
					// A null SelChar stands for the narrator, so talks added while it is null are
					// labeled Narrator.
					scn.SelChar = null;
					Update ();
				}
				for (int i = 0; i < 12; i++)
				{
					if (input.mc1 && butover == butChar[i].ID)
					{
						// Button i picks Characters[i], in the order Update labels them.
						scn.SelChar = scn.CurScene.Characters[i];
						Update ();
					}
				}
				
				if (scn.CurStep != null)
				{
					for (int i = 0; i < 10; i++)
					{
						if (input.mc1 && butover == butTalk[i].ID)
						{
							scn.CurTalk  = i;
							Update ();
						}
					}
					
					if (input.mc1 && butover == butAddTalk.ID)
					{
						Talk talk = new Talk(scn.SelChar, string.Empty);
						scn.CurStep.talks.Add(talk);
						// The new talk goes at the end of the step and becomes the selected talk.
						scn.CurTalk = scn.CurStep.talks.Count-1;
						Update ();
					}
					
				}
				
				if (scn.CurTalk != -1)
				{
					// The talk text is pulled from the input on every call, and Update runs only
					// when it differs.
					string oldText = scn.CurStep.talks[scn.CurTalk].text;
					scn.CurStep.talks[scn.CurTalk].text = inpTalkText.GetText();
					if (oldText != scn.CurStep.talks[scn.CurTalk].text) Update();					
				}
			}
			
			// Select Creature
			if (SelectingCreature)
			{
				if (input.mc1 && butover == butcloseCreatures.ID)
				{
					SelectingCreature = false;
					Update ();
				}
				for (int i = 0; i < 30; i++)
				{
					if (input.mc1 && butover == butCreList[i].ID)
					{
						// Choosing a group only fills the creature column; nothing is added until
						// a creature is clicked.
						CurCreaturesList = GD.campaign.CreaturesLists[i];
						Update ();
					}
				}
				
				for (int i = 0; i < 30; i++)
				{
					if (input.mc1 && butover == butCreatures[i].ID)
					{
						// Creature i comes from the picker's current group, in the order Update
						// listed it.
						scn.CreateCharacter(CurCreaturesList.CreaturesID[i]);
						
						SelectingCreature = false;
						// Clearing mc1 stops the remaining checks that read input.mc1 this frame
						// from reacting to the same click.
						input.mc1 = false;
						
						Update ();
					}
				}
			}
			
		}// CheckMouseClick
		
		/// <summary>
		/// Redraws all three windows from the scn state and SelectingCreature. It hides any button
		/// past the end of its list, and it ties WinRight to an open scene and WinCreatures to the
		/// picker flag.
		/// </summary>
		public static void Update()
		{	
			if (scn.SelChar != null)
				txtSelected.text = "Selected : " + scn.SelChar.Name;
			else txtSelected.text = string.Empty;
			
			// Scenes
			int i = 0;
			// Scenes past 14, steps past 26, talks past 10 and groups or creatures past 30 get no
			// button; more than 12 characters would overrun the created buttons.
			foreach (Scene scene in GD.adventure.Scenes)
			{
				if (i >= 14) break;
				butScene[i].text = scene.Name;
				butScene[i].ForceInvisible = false;
				i++;
			}
			for (int j = i; j < 14; j++) butScene[j].ForceInvisible = true;
			
			i = 0;
			if (scn.CurScene != null)
			{
				// Characters
				i = 0;
				foreach (Character chr in scn.CurScene.Characters)
				{
					butChar[i].text = chr.Name;
					butChar[i].ForceInvisible = false;
					i ++;
				}
				for (int j = i; j < 12; j++) butChar[j].ForceInvisible = true;
				
				// Steps
				i = 0;
				foreach (SceneStep s in scn.CurScene.Steps)
				{
					if (i >= 26) break;
					butStep[i].ForceInvisible = false;
					i ++;
				}
				for (int j = i; j < 26; j++) butStep[j].ForceInvisible = true;
				
				butAddStep.ForceInvisible = false;
				
				// WinRight is shown only while a scene is open and is hidden in the else branch,
				// so its controls can be reached only with a current scene.
				WinRight.visible = true;
				inpName.SetText(scn.CurScene.Name);
			}
			else
			{
				butAddStep.ForceInvisible = true;
				WinRight.visible = false;
				
				// Steps
				for (int j = 0; j < 26; j++) butStep[j].ForceInvisible = true;
				
				for (int j = 0; j < 12; j++) butChar[j].ForceInvisible = true;
				for (int j = 0; j < 10; j++) butTalk[j].ForceInvisible = true;
			}
			
			// Talks
			if (scn.CurStep != null)
			{
				// When a talk is selected, its text and speaker label are shown, with the Narrator
				// label used when the talk has no character.
				if (scn.CurTalk != -1)
				{
					inpTalkText.SetText(scn.CurStep.talks[scn.CurTalk].text);
					inpTalkText.ForceInvisible = false;
					
					if (scn.CurStep.talks[scn.CurTalk].chr != null)
						{txtTalkName.text = "What " + scn.CurStep.talks[scn.CurTalk].chr.Name + " says :";
						txtTalkName.ForceInvisible = false;}
					else
						{txtTalkName.text = "What Narrator says :";
						txtTalkName.ForceInvisible = false;}
				}
				else
				{
					inpTalkText.ForceInvisible = true;
					txtTalkName.ForceInvisible = true;
				}
				
				i = 0;
				foreach (Talk t in scn.CurStep.talks)
				{
					if (i >= 10) break;
					// Talks with no character are labeled Narrator.
					if (t.chr != null) {butTalk[i].text = t.chr.Name; butTalk[i].ForceInvisible = false; i ++;}
					else {butTalk[i].text = "Narrator"; butTalk[i].ForceInvisible = false; i ++;}
				}
				for (int j = i; j < 10; j++) butTalk[j].ForceInvisible = true;
			}
			
			
			WinCreatures.visible = SelectingCreature;
			
			// Select Creature
			if (SelectingCreature)
			{
				i = 0;
				foreach (CreaturesList list in GD.campaign.CreaturesLists)
				{
					if (i >= 30) break;
					butCreList[i].text = list.Name;
					butCreList[i].ForceInvisible = false;
					i ++;
				}
				for (int j = i; j < 30; j++) butCreList[j].ForceInvisible = true;
				
				i = 0;
				if (CurCreaturesList != null)
				{
					foreach (string creaturesID in CurCreaturesList.CreaturesID)
					{
						if (i >= 30) break;
						// Creature names are looked up with GD.GetCreature for each ID at redraw
						// time.
						butCreatures[i].text = GD.GetCreature(creaturesID).Name;
						butCreatures[i].ForceInvisible = false;
						i ++;
					}
				}
				for (int j = i; j < 30; j++) butCreatures[j].ForceInvisible = true;
			}
		}
		
		public static bool Visible()
		{
			return WinLeft.visible;
		}

		public static void MakeVisible (bool vis)
		{
			// Showing restores the right window only if a scene is open and the picker only if a
			// pick is in progress; hiding closes all three windows.
			if (vis)
			{
				WinLeft.visible = vis;
				WinRight.visible = (scn.CurScene != null);
				WinCreatures.visible = SelectingCreature;
			}
			else
			{
				WinLeft.visible = false;
				WinRight.visible = false;
				WinCreatures.visible = false;
			}
		}
		
	}

}
