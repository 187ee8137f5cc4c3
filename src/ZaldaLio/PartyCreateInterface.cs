/*
 * Builds and runs the party-creation screen. It has six step windows (party, character and
 * archetype, appearance, stats, skills and abilities, equipment), a tab bar, a character preview
 * window and three bottom buttons, all held in static fields. `init` creates every widget once,
 * placing most of them at gui's running cursor, registers the archetypes through `AddChar`, and
 * fills the weapon and armor choice lists. Each frame, `CheckMouseClick` compares the IDs of the
 * hovered button, text and sprite with the stored widgets, edits the character at
 * `party.CreateChar`, and calls `Update`, which refreshes the labels, shows one step window
 * through `ShowStep`, unlocks tabs through `ActivateButtons`, and redraws the preview. `PartyStep`
 * is the step on screen and `party.MaxStep` is the furthest step each character has reached;
 * `VerifyPartyCreation` decides whether the party can be finished.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZaldaLio
{
    static public class PartyCreateInterface
    {
        // Party creation step control
		public static int PartyStep = 0;
        /// <summary>
        /// Slot counter used by `AddChar`. `init` resets it to 0 before the archetype calls, so
        /// afterwards it equals the number of archetypes registered (17). It bounds the archetype
        /// click loop in `CheckMouseClick`.
        /// </summary>
        public static int PreChar = 0;
        /// <summary>
        /// Ability slot (1 to 3) of the `SpellButC` button last clicked, stored when the spell
        /// chooser window is opened.
        /// </summary>
        public static int SpellNumber = 0;
        public static int PreParty = 0;

        /// <summary>
        /// When the pointer is over no button and this is non-empty, `CheckMouseClick` swaps the
        /// preview back to the character being created and clears this value.
        /// </summary>
        public static string CurrentPreview = "";

		/// <summary>
		/// Set after every change that rebuilds the character model or portrait. This class only
		/// sets it and never reads or clears it.
		/// </summary>
		public static bool UpdateShowWins = false;
		/// <summary>
		/// Set by `MakeVisible(true)` and by the random-party button; it is never read in this
		/// class.
		/// </summary>
		public static bool Reset = false;

		/// <summary>
		/// Number of archetype buttons `init` creates on each of the two archetype lists. It must
		/// not be smaller than the number of `AddChar` calls, because `AddChar` writes to
		/// `butArchetypes[PreChar]` and `butArchetypesP[PreChar]`, and only this many of those
		/// buttons exist.
		/// </summary>
		public static int archetypesNum = 17;
		/// <summary>
		/// Filled by `AddChar` in registration order, so index i matches the archetype buttons at
		/// index i. Only the first `PreChar` entries are set.
		/// </summary>
		public static string[] ArchetypeDescription = new string[20];
        public static string[] ArchetypeName = new string[20];

		// Windows
		public static GuiWindow ButtonsWin;
		/// <summary>
		/// All six step windows share position (20, 70) and size 660x1000 and differ only in depth.
		/// `ShowStep` keeps exactly one of them visible for steps 0 to 5.
		/// </summary>
		public static GuiWindow PartyWin;
		public static GuiWindow ArchetypesWin;
		public static GuiWindow AppearanceWin;
		public static GuiWindow StatsWin;
		public static GuiWindow SkillWin;
		public static GuiWindow CharacterWin;
        public static GuiWindow EquipmentsWin;

		// Character image
		public static GuiRenderImage CharImage;

		// Inputs
		public static GuiInput inpName;

		// Buttons 
		public static GuiButton butRandomParty;
		public static GuiButton butCustomParty;
		public static GuiButton butAddSkill;
		public static GuiButton butSaveChar;
		public static GuiButton butLoadChar;
		public static GuiButton butFinish;
		public static GuiButton butFinishParty;
		public static GuiButton butNextChar;
		public static GuiButton butExit;
		public static GuiButton  butRandomizeApp;
		public static GuiButton chkMale;
		public static GuiButton chkFemale;
        public static GuiButton butFront;
        public static GuiButton butMiddle;
        public static GuiButton butRear;


		/// <summary>
		/// Tab buttons: `init` creates only indices 0 to 5, matching the step numbers used by
		/// `ShowStep` and `ActivateButtons`.
		/// </summary>
		public static GuiButton[] butSteps = new GuiButton[10];
		/// <summary>
		/// `butArchetypes` sits on the character step window and `butArchetypesP` on the party
		/// window. Both are indexed like `ArchetypeName`, so the same i names the same archetype.
		/// </summary>
		public static GuiButton[] butArchetypes = new GuiButton[50];
		public static GuiButton[] butArchetypesP = new GuiButton[50];
		/// <summary>
		/// Indices 0 to 3 advance to the next step. Index 4, on the equipment window, moves to the
		/// next character.
		/// </summary>
		public static GuiButton[] butNextStep = new GuiButton[10];
		/// <summary>
		/// Model buttons are indexed from 1 up to the matching `party` count, except
		/// `butFrontHair`, which starts at 0. Color buttons are indexed from 1 in the order of the
		/// `GD.gameparams` color lists, so the 20-slot arrays hold at most 19 colors.
		/// </summary>
		public static GuiButton[] butHeadColor = new GuiButton[20];
		public static GuiButton[] butHeadModel = new GuiButton[20];
		public static GuiButton[] butHairColor = new GuiButton[20];
		public static GuiButton[] butHairModel = new GuiButton[20];
		public static GuiButton[] butFrontHair = new GuiButton[20];
		public static GuiButton[] butBaseColor = new GuiButton[20];
		public static GuiButton[] butBodyType = new GuiButton[20];
		public static GuiButton[] butSize = new GuiButton[20];
		public static GuiButton[] butEyes = new GuiButton[20];
		public static GuiButton[] butEyebrows = new GuiButton[20];
		public static GuiButton[] butMouth = new GuiButton[20];
		public static GuiButton[] butEyesColor = new GuiButton[20];
		/// <summary>
		/// Trait widgets use indices 1 to 6 and leave slot 0 empty, matching `stat.TraitName` and
		/// `pc.Trait`. The stat arrays below use 1 to 11 the same way.
		/// </summary>
		public static GuiText[] Trait = new GuiText[7];
		public static GuiText[] TraitNum = new GuiText[7];
		public static GuiText[] TraitStr = new GuiText[7];
		/// <summary>
		/// The `ch`-prefixed widgets are the read-only copies shown in the character preview window
		/// and filled by `Preview`.
		/// </summary>
		public static GuiText[] chTrait = new GuiText[7];
		public static GuiText[] chTraitNum = new GuiText[7];
		public static GuiText[] chSkill = new GuiText[11];
		public static GuiText[] chSkillNum = new GuiText[11];
		public static GuiButton[] butTraitPlus = new GuiButton[7];
		public static GuiButton[] butTraitMinus = new GuiButton[7];
		public static GuiText[] Stat = new GuiText[12];
		public static GuiText[] StatNum = new GuiText[12];
		public static GuiText[] StatNum2 = new GuiText[12];
		public static GuiText[] StatStr = new GuiText[12];
		public static GuiText[] chStat = new GuiText[12];
		public static GuiText[] chStatNum = new GuiText[12];
		public static GuiButton[] butStatPlus = new GuiButton[12];
		public static GuiButton[] butStatMinus = new GuiButton[12];
		/// <summary>
		/// Skill rows use indices 1 to 8 only; row i shows `SkillList[i - 1]`.
		/// </summary>
		public static GuiText[] Skill = new GuiText[13];
		public static GuiText[] SkillNum = new GuiText[13];
		public static GuiButton[] butSkillPlus = new GuiButton[13];
		public static GuiButton[] butSkillMinus = new GuiButton[13];
		/// <summary>
		/// `SpellButC` uses slots 1 to 3 on the skills window; `chSpellBut` uses slots 1 to 4 in
		/// the preview.
		/// </summary>
		public static GuiButton[] SpellButC = new GuiButton[4];
		public static GuiButton[] chSpellBut = new GuiButton[5];
		
		
		// Text labels 
        public static GuiText txtArchetypeDescription;
		public static GuiText txtArchetypeDescriptionP;
		public static GuiText txtMale;
		public static GuiText txtFemale;
		public static GuiText TraitPts;
		public static GuiText StatPts;
		public static GuiText txtStatDescription;
		public static GuiText SkillPts;
		public static GuiText txtEquipmentDescription;
		public static GuiText chName;
		
		// Images
		public static GuiSprite CharImageBorder;
		/// <summary>
		/// Icon sprites are indexed from 1 in the order of `WeaponsList` and `ArmorsList`. Click
		/// and hover handling walks the same lists to map a sprite back to its equipment.
		/// </summary>
		public static GuiSprite[] sprWeapon = new GuiSprite[20];        
		public static GuiSprite[] sprArmor = new GuiSprite[20];

		// Colors and models lists
		public static List<Color> FaceColorsList;
        /// <summary>
        /// These hold the `GD.gameparams` lists assigned in `init`, not copies. The click handlers
        /// iterate the `gameparams` lists directly, so both orders always agree.
        /// </summary>
        public static List<Color> EyesColorsList;
        public static List<Color> BaseColorsList;
        public static List<Color> FacePartsList;
        public static List<Color> HairColorsList;

        // Variables
        public static Actor ShownActor;
		/// <summary>
		/// Last actor refreshed by `Update`.
		/// </summary>
		public static Actor prevActor;

        // Weapon and armor choices offered in the equipment window
        public static List<equip> WeaponsList;
        /// <summary>
        /// Choice lists built once in `init`; each entry is a level-0 template that is cloned when
        /// picked.
        /// </summary>
        public static List<equip> ArmorsList;

        // Rotate/zoom camera
        public static float rx = 30;
        /// <summary>
        /// `rx` is the camera pitch and `ry` the yaw, both in degrees and applied by
        /// `RotateCamera`. Only `rx` is clamped, to 10 to 60.
        /// </summary>
        public static float ry = -10;
        public static float camsize = 0.88f;
        /// <summary>
        /// True while a camera drag is in progress. While it is set, `CheckMouseClick` ignores
        /// clicks.
        /// </summary>
        public static bool rotating = false;

        /// <summary>
        /// Must run once before any other method here, because every other method dereferences
        /// widgets created below. The creation order matters: most widgets are placed at gui's
        /// running cursor, so moving a block changes where everything after it lands.
        /// </summary>
        public static void init()
		{
			// Init buttons
			butNextChar = new GuiButton (null, gui.LargeButton, new Vector3 (1250, 1020, 100), "NEXT CHAR.");
			butFinish = new GuiButton (null, gui.LargeButton, new Vector3 (1520, 1020, 100), "FINISH PARTY");
			butExit = new GuiButton (null, gui.LargeButtonShort, new Vector3 (1780, 1020, 100), "EXIT");

			// Init windows generic properties
			ButtonsWin = new GuiWindow ("Window4", new Vector3 (5, 10, 150), new Size (1235, 55), false);
			// `WinX` also places the preview window just to the right of the step windows, at x =
			// 660 + 40 = 700.
			int WinX = 660, WinY = 1000;
			PartyWin = new GuiWindow ("Window4", new Vector3 (20, 70, 10), new Size (WinX, WinY), false);
			ArchetypesWin = new GuiWindow ("Window4", new Vector3 (20, 70, 50), new Size (WinX, WinY), false);
			AppearanceWin = new GuiWindow ("Window4", new Vector3 (20, 70, 80), new Size (WinX, WinY), false);
			StatsWin = new GuiWindow ("Window4", new Vector3 (20, 70, 110), new Size (WinX, WinY), false);
			SkillWin = new GuiWindow ("Window4", new Vector3 (20, 70, 140), new Size (WinX, WinY), false);
            EquipmentsWin = new GuiWindow("Window4", new Vector3(20, 70, 170), new Size(WinX, WinY), false);

            CharacterWin = new GuiWindow ("Window4", new Vector3 (WinX + 40, 70, 50), new Size (540, WinY), false);

			// Init image
			CharImage = new GuiRenderImage (CharacterWin, new Vector3 (20, 20, 20), new Size (500, 500), "CharPartyImage");
			CharImageBorder = new GuiSprite (CharacterWin, "ButtonRectBack2", new Vector3 (20, 20, 30), 500, 500);

            // CHARACTER win
            gui.SetCurrentPos(30, 530, 50, 10, 2);
            chName = new GuiText(CharacterWin, "", col.lightblue, false, 320, 34, 34);

            gui.SetCurrentPos(20, 570, 50, 10, 2);
            // Loops start at 1 because trait and stat names, and the widget arrays, are indexed
            // from 1.
            for (int i = 1; i <= 6; i++)
            {
                chTrait[i] = new GuiText(CharacterWin, stat.TraitName[i], col.lightgrey, false, 180, 26, 26);
                chTraitNum[i] = new GuiText(CharacterWin, "x", col.red, true, 42, 30, 30);
            }

            gui.SetCurrentPos(260, 570, 50, 10, 2);
            for (int i = 1; i <= 11; i++)
            {
                chStat[i] = new GuiText(CharacterWin, stat.StatName[i], col.lightgrey, false, 180, 23, 23);
                chStatNum[i] = new GuiText(CharacterWin, "x", col.red, true, 33, 24, 24);
            }

            gui.SetCurrentPos(20, 790, 50, 10, 2);
            for (int i = 1; i <= 8; i++)
            {
                chSkill[i] = new GuiText(CharacterWin, "Skill", col.lightgrey, false, 180, 23, 23);
                chSkillNum[i] = new GuiText(CharacterWin, "x", col.red, true, 33, 24, 24);
            }

            gui.SetCurrentPos(260, 870, 50, 10, 2);
            for (int i = 1; i <= 4; i++)
            {
                // `(i - 1) % 2 == 1` is true for i = 2 and 4, so the four preview ability buttons
                // are laid out in pairs.
                chSpellBut[i] = new GuiButton(CharacterWin, gui.SpellButton, "", (i - 1) % 2 == 1);
            }



			// PartyCreation interface
			// Top buttons
			gui.SetCurrentPos(10, 10, 10, 3, 3);
            // Buttons are created with empty text and labelled just below, in step order 0 to 5.
            for (int i = 0; i < 6; ++i)
			{
			    butSteps[i] = new GuiButton(ButtonsWin, gui.Button, "", false);
			}
			butSteps[0].text = "Party";
			butSteps[1].text = "Character";
			butSteps[2].text = "Appearance";
			butSteps[3].text = "Stats";
			butSteps[4].text = "Skills & Abilities";
			butSteps[5].text = "Equipments";

			// Party buttons
			butNextStep[0] = new GuiButton(ArchetypesWin, gui.Button, new Vector3(30, 940, 10), "Next Step!");
			butNextStep[0].TextColor = col.lightgrey;
			butNextStep[1] = new GuiButton(AppearanceWin, gui.Button, new Vector3(30, 940, 10), "Next Step!");
			butNextStep[1].TextColor = col.lightgrey;
			butNextStep[2] = new GuiButton(StatsWin, gui.Button, new Vector3(30, 940, 10), "Next Step!");
			butNextStep[2].TextColor = col.lightgrey;
			butNextStep[3] = new GuiButton(SkillWin, gui.Button, new Vector3(30, 940, 10), "Next Step!");
			butNextStep[3].TextColor = col.lightgrey;
			butNextStep[4] = new GuiButton(EquipmentsWin, gui.Button, new Vector3(30, 940, 10), "Next Character!");
			butNextStep[4].TextColor = col.lightgrey;

			// Party creation buttons
			gui.SetCurrentPos(20, 10, 10, 5, 5);
			new GuiText (PartyWin, "Here you create a group of 5 adventurers. You can choose to play right away by selecting 5 Archetypes to create a group rapidly, then click FINISH PARTY. You can also create custom characters one by one.\r\n\r\nARCHETYPES ARE NOT CLASSES, just characters that you can modify.", col.orange, true, 580, 260, 30);
			gui.Space (10);
			butCustomParty = new GuiButton(PartyWin, gui.LargeButton, "CUSTOMIZE PARTY", false);
			butRandomParty = new GuiButton (PartyWin, gui.LargeButton, "RANDOM PARTY");
			butFinishParty = new GuiButton(PartyWin, gui.Button, "FINISH PARTY");
			new GuiText(PartyWin, "Select 5 Archetypes for your group : ", col.lightblue, true, 650, 30, 30);
			gui.Space(5);
			// Buttons start with empty text; `AddChar` below fills in the names. `i % 2 == 1`
			// alternates the trailing flag between buttons.
			for (int i = 0; i < archetypesNum; ++i)
			{
				butArchetypesP[i] = new GuiButton(PartyWin, gui.Button, "", i % 2 == 1);
			}
			gui.ToStart();
			gui.Space(40);
			new GuiText (PartyWin, "Archetype Description : ", col.lightblue, true, 490, 30, 30);
			txtArchetypeDescriptionP = new GuiText (PartyWin, "", col.lightgrey, true, 590, 150, 30);

            // Index of the party character we're currently working on
            PreChar = 0;

            gui.SetCurrentPos(20, 10, 10, 10, 6);
			new GuiText (ArchetypesWin, "Choose an Archetype for the character you want to create, or create a new character from scratch. You can modify the selected archetype in the next steps. Click Next step right now if you want to make the character without an archetype. ARCHETYPES ARE NOT CLASSES, only base character models from which you can make your own characters.", col.orange, true, 580, 210, 30);
			new GuiText (ArchetypesWin, "Character's Name : ", col.lightblue, false, 220, 30, 30);
			// `CheckMouseClick` copies this input's text into the current character's name every
			// frame, and `Update` writes the name back into it.
			inpName = new GuiInput(ArchetypesWin, col.white, 260, 30, true);
			butSaveChar = new GuiButton(ArchetypesWin, gui.Button, "Save Character", false);
			butLoadChar = new GuiButton(ArchetypesWin, gui.Button, "Load Character");
			gui.Space(10);
			new GuiText (ArchetypesWin, "Archetypes (premade characters to modify - optional) :", col.lightblue, true, 650, 30, 30);
			gui.Space(10);
			for (int i = 0; i < archetypesNum; ++i)
			{
				butArchetypes[i] = new GuiButton(ArchetypesWin, gui.Button, "", i % 2 == 1);
			}
			// Each call fills the next slot of both archetype lists. The names double as file
			// names: clicking an archetype loads `Dir.GAMEDATA + name + ".char"`. There are
			// exactly 17 calls, matching `archetypesNum`.
			AddChar("Berzerker"		, "A fast and strong warrior, very good in offense and hitting hard. A bit weak at defense and not good with magic.");
			AddChar("Brute"			, "A very strong warrior that is all about hitting hard. Very effective against heavily armored and tough foes.");
			AddChar("Knight"		, "A strong and skilled warrior, good in both offense and defense. ");
			AddChar("Warrior"		, "A very strong and tough character that will protect the weaker ones in the party. Very good in defense and staying alive.");
			AddChar("Warrior of Light", "A warrior that is as good with magic as it is good in combat. Heals the party and protects the weak.");
			AddChar("Fighter"		, "A very skilled character who is specialized in offense, agility and combat magic.");
			AddChar("Magic Fighter"	, "A fighter who has good defensive capacities and is skilled at using abilities that boost it's power. Adapts easily to many combat situations.");
			AddChar("Swordman"		, "A fighter who is specialist with swords and has high accuracy in combat.");
			AddChar("Rogue"			, "A sneaky, fast and agile character who is specialist at hurting unarmored enemies, from the back especially.");
			AddChar("Assassin"		, "A super fast and agile character who specialize in taking down weaker enemies fast.");
			AddChar("Archer"		, "An excellent damage dealer from the back row, specialized in bow use and taking down enemies effectively.");
			AddChar("Ranger"		, "A resourceful ranged fighter who is a specialist in high damage and taking down specific enemies fast. Also good at scouting ahead before fights.");
			AddChar("Black Mage"	, "A wizard specialist in weakening the enemy and dealing heavy damage with elemental magic.");
			AddChar("White Mage"	, "A magician specialized in healing and protection, a very good character to keep a party alive.");
			AddChar("Mage"			, "A generalist magician that is not specialist in one magic type but memorize more magic.");
			AddChar("Healer"		, "A magician that is very skilled at healing the group and keeping melee fighters alive.");
			AddChar("Elementalist"	, "A wizard who is very good at dealing high damage to many enemies.");

			gui.ToStart();
			gui.Space(40);
			new GuiText (ArchetypesWin, "Archetype Description : ", col.lightblue, true, 600, 30, 30);
			txtArchetypeDescription = new GuiText (ArchetypesWin, "", col.lightgrey, true, 600, 150, 30);


			gui.SetCurrentPos(20, 10, 10, 1, 10);
			new GuiText (AppearanceWin, "Create the appearance of your character. Anything from this window can be changed at any time during the game.", col.orange, true, 580, 90, 30);
			gui.Space(20);
			butRandomizeApp = new GuiButton(AppearanceWin, gui.Button, "Randomize", true);

			gui.Space(20);
			chkMale = new GuiButton(AppearanceWin, gui.LittleSquareButton, "", false);
			gui.SpaceX(10);
			txtMale = new GuiText (AppearanceWin, "Male", col.lightgrey, false, 90, 26, 26);
			chkFemale = new GuiButton(AppearanceWin, gui.LittleSquareButton, "", false);
			gui.SpaceX(10);
			txtFemale = new GuiText(AppearanceWin, "Female", col.lightgrey, true, 90, 26, 26);

			gui.Space(20);
            // Reused below as a 1-based counter that ties each color button to its position in the
            // color list.
            int IsSelected = 0;
            new GuiText(AppearanceWin, "Body Type", col.red, false, 110, 22, 22);
			for (int i = 1; i <= party.BodyTypesNum; i++)
			{
				butBodyType[i] = new GuiButton(AppearanceWin, gui.ButtonSmallSquare, i.ToString(), false);	
			}
			
			// Setting `gui.curx` directly puts the Size row to the right of the Body Type row
			// instead of starting a new block.
			gui.curx = 300;
			new GuiText (AppearanceWin, "Size", col.red, false, 110, 22, 22);
			for (int i = 1; i <= party.SizeNum; ++i)
			{
				butSize[i] = new GuiButton(AppearanceWin, gui.ButtonSmallSquare, i.ToString(), false);	
			}

			gui.ToStart();
			gui.Space(40);
			new GuiText (AppearanceWin, "Head", col.red, false, 110, 22, 22);
			for (int i = 1; i <= party.HeadNum; i++)
			{
				butHeadModel[i] = new GuiButton(AppearanceWin, gui.ButtonSmallSquare, i.ToString(), false);   
			}
			gui.ToStart();
			gui.Space(40);
			new GuiText (AppearanceWin, "Hair", col.red, false, 110, 22, 22);
			for (int i = 1; i <= party.HairNum; ++i)
			{
				butHairModel[i] = new GuiButton(AppearanceWin, gui.ButtonSmallSquare, i.ToString(), false);     
			}
			gui.ToStart();
			gui.Space(40);
			new GuiText (AppearanceWin, "Front Hair", col.red, false, 110, 22, 22);
			// Front hair options start at 0, so value 0 is selectable; the click handler and
			// `Update` also loop from 0.
			for (int i = 0; i <= party.FrontHairNum; ++i)
			{
				butFrontHair[i] = new GuiButton(AppearanceWin, gui.ButtonSmallSquare, i.ToString(), false);    
			}
			gui.ToStart();
			gui.Space(40);
			new GuiText (AppearanceWin, "Mouth", col.red, false, 110, 22, 22);
			for (int i = 1; i <= party.MouthNum; ++i)
			{
				butMouth[i] = new GuiButton(AppearanceWin, gui.ButtonSmallSquare, i.ToString(), false);        
			}
			gui.ToStart();
			gui.Space(40);
			new GuiText (AppearanceWin, "Eyes", col.red, false, 110, 22, 22);
			for (int i = 1; i <= party.EyesNum; ++i)
			{
				butEyes[i] = new GuiButton(AppearanceWin, gui.ButtonSmallSquare, i.ToString(), false);     
			}
			gui.ToStart();
			gui.Space(40);
			new GuiText (AppearanceWin, "Eyebrows", col.red, false, 110, 22, 22);
			for (int i = 1; i <= party.EyebrowsNum; ++i)
			{
				butEyebrows[i] = new GuiButton(AppearanceWin, gui.ButtonSmallSquare, i.ToString(), false);	
			}
			gui.ToStart();
			gui.Space(40);
			new GuiText (AppearanceWin, "Hair Color", col.red, false, 110, 22, 22);
			// Button `butHairColor[j]` gets the j-th color of this list. The click handler finds
			// the color by walking the same `gameparams` list, so the two loops must keep the same
			// order.
			HairColorsList = GD.gameparams.HairColors;
            IsSelected = 0;
			foreach (Color curcol in HairColorsList) 
			{
				IsSelected++;
				// `IsSelected % 17 == 16` is true at the 16th and 33rd colors, the only places
				// this flag differs from the other color rows.
				butHairColor[IsSelected] = new GuiButton(AppearanceWin, gui.ButtonSmallSquareColor, "" , IsSelected % 17 == 16);
				butHairColor[IsSelected].SetColor(curcol);
			}
			gui.ToStart();
			gui.Space(40);
			new GuiText (AppearanceWin, "Eyes Color", col.red, false, 110, 22, 22);
			EyesColorsList = GD.gameparams.EyesColors;
			IsSelected = 0;
			foreach (Color curcol in EyesColorsList) 
			{
				IsSelected++;
				butEyesColor[IsSelected] = new GuiButton(AppearanceWin, gui.ButtonSmallSquareColor, "", false);
				butEyesColor[IsSelected].SetColor(curcol);
			}
			gui.ToStart();
			gui.Space(40);
			new GuiText (AppearanceWin, "Skin Color", col.red, false, 110, 22, 22);
			FaceColorsList = GD.gameparams.SkinColors;
			IsSelected = 0;
			foreach (Color curcol in FaceColorsList) 
			{
				IsSelected++;
				butHeadColor[IsSelected] = new GuiButton(AppearanceWin, gui.ButtonSmallSquareColor, "", false);
				butHeadColor[IsSelected].SetColor(curcol);
			}
			gui.ToStart();
			gui.Space(40);
			new GuiText (AppearanceWin, "Base Color", col.red, false, 110, 22, 22);
			BaseColorsList = GD.gameparams.BaseColors;
			IsSelected = 0;
			foreach (Color curcol in BaseColorsList) 
			{
				IsSelected++;
				butBaseColor[IsSelected] = new GuiButton(AppearanceWin, gui.ButtonSmallSquareColor, "", false);
				butBaseColor[IsSelected].SetColor(curcol);
			}

			gui.SetCurrentPos(20, 10, 10, 10, 5);
			new GuiText(StatsWin, "Use all the Trait points for the character to create the character you want, or adjust it to your taste if you chose an archetype. To get a description of the trait/stat, pass over it's name with the mouse.", col.orange, true, 580, 120, 30);
			// Placeholder text; `Update` overwrites it with the character's remaining points.
			TraitPts = new GuiText (StatsWin, "Trait pts : 100", col.lightblue, true, 300, 30, 30);
			for (int i = 1; i <= 6; i++)
			{
				Trait[i] = new GuiText (StatsWin, stat.TraitName[i], col.lightgrey, false, 250, 30, 30);
				TraitNum[i] = new GuiText (StatsWin, "10", col.red, false, 40, 30, 30);
				butTraitPlus[i] = new GuiButton(StatsWin, gui.PlusBigButton, "", false);
				butTraitMinus[i] = new GuiButton(StatsWin, gui.MinusBigButton, "", false);
				gui.SpaceX(50);
				TraitStr[i] = new GuiText (StatsWin, "Average", col.lightgrey, true, 180, 30, 30);
			}
			gui.Space(12);
			StatPts = new GuiText(StatsWin, "Stat pts : 4", col.lightblue, true, 300, 30, 30);
			for (int i = 1; i <= 11; ++i)
			{
				Stat[i] = new GuiText (StatsWin, stat.StatName[i], col.lightgrey, false, 250, 30, 30);
				StatNum[i] = new GuiText (StatsWin, "30", col.red, false, 40, 30, 30);
				butStatPlus[i] = new GuiButton(StatsWin, gui.PlusBigButton, "", false);
				butStatMinus[i] = new GuiButton(StatsWin, gui.MinusBigButton, "", false);
				gui.SpaceX(10);
				// Shows the trained bonus as "(+n)" once `Update` runs.
				StatNum2[i] = new GuiText (StatsWin, "1", col.red, false, 60, 30, 30);
				StatStr[i] =	new GuiText(StatsWin, "Average", col.lightgrey, true, 180, 30, 30);
			}
			txtStatDescription = new GuiText (StatsWin, "", col.yellow, true, 600, 120, 30);

			gui.SetCurrentPos(20, 10, 10, 10, 5);
			new GuiText(SkillWin, "Choose the starting skills for this character. Skills give bonus to capacities and personalize/specialize your character. Each skill has a level and raising a skill by one level costs the same as the base cost of the skill.", col.orange, true, 580, 150, 30);
			// Placeholder; `Update` replaces it with `GetSkillPts()` for the current character.
			SkillPts = new GuiText (SkillWin, "Skill Pts : 21", col.lightblue, false, 230, 30, 30);
			butAddSkill = new GuiButton(SkillWin, gui.Button, "Add Skill", true);
			gui.Space(10);
			for (int i = 1; i <= 8; ++i)
			{
				Skill[i] = new GuiText (SkillWin, "xxx", col.lightgrey, false, 300, 30, 30);
				SkillNum[i] = new GuiText (SkillWin, "x", col.red, false, 40, 30, 30);
				butSkillPlus[i] = new GuiButton(SkillWin, gui.PlusBigButton, "", false);
				// Eight skill rows are built; `Update` hides the rows beyond the character's skill
				// count.
				butSkillMinus[i] = new GuiButton(SkillWin, gui.MinusBigButton, "", true);
			}
			new GuiText (SkillWin, "Each character have 3 abilities at the start of the game. Click on the ability you wish to change then choose one in the list you will be shown. Any character can choose any ability, the categories are for specialisations (with skills).", col.orange, true, 580, 150, 30);
			gui.Space(40);
			gui.SpaceX(30);
			// Only slots 1 to 3 are created, matching the three ability slots that
			// `VerifyPartyCreation` requires.
			SpellButC[1] = new GuiButton(SkillWin, gui.SpellButtonBig, "", false);
			gui.SpaceX(40);
			SpellButC[2] = new GuiButton(SkillWin, gui.SpellButtonBig, "", false);
			gui.SpaceX(40);
			SpellButC[3] = new GuiButton(SkillWin, gui.SpellButtonBig, "", true);


            gui.SetCurrentPos(20, 10, 10, 10, 5);
            new GuiText(EquipmentsWin, "Each character start with a weapon and an armor. Every weapon and armor is equal in power, but is different in play style (ex : fast with low damage or slow with high damage). Each equipment has a level which makes it's power, but your starting equipments are level 0. Each equipment level gives a +1 bonus in one random characteristic of this equipment.", col.orange, true, 580, 210, 30);
			
			// The list of weapon and armor here is about the choices you have in the weapon and armor menu,
			// NOT about the actual weapons and armor available in the game.
			int IconIndex = 0;
			// `EquipList` is created by type name only to hold the list of names. Each name is
			// resolved through `AllEquipments.GetEquipmentModel` and wrapped as a level-0 `equip`.
			EquipList ChoiceList = (EquipList)ScriptableObject.CreateInstance("EquipList");
			ChoiceList.EquipNames.Add("Dagger");
			ChoiceList.EquipNames.Add("Shortsword");
			ChoiceList.EquipNames.Add("Broadsword");
			ChoiceList.EquipNames.Add("Battleaxe");
			ChoiceList.EquipNames.Add("Handaxe");
			ChoiceList.EquipNames.Add("Longsword");
			ChoiceList.EquipNames.Add("Mace");
			ChoiceList.EquipNames.Add("Shortbow");
			ChoiceList.EquipNames.Add("Bow");
			ChoiceList.EquipNames.Add("Longbow");
			ChoiceList.EquipNames.Add("Staff");
			WeaponsList = new List<equip>();
			foreach (string EquipName in ChoiceList.EquipNames)
				WeaponsList.Add(new equip(AllEquipments.GetEquipmentModel(EquipName), 0));

			// `IconIndex` is reset here and used as a 1-based sprite index further down.
			IconIndex = 0;
			ChoiceList = (EquipList)ScriptableObject.CreateInstance("EquipList");
			ChoiceList.EquipNames.Add("MageRobe");
			ChoiceList.EquipNames.Add("LeatherJerkin");
			ChoiceList.EquipNames.Add("ChainMail");
			ChoiceList.EquipNames.Add("ScaleMail");
			ChoiceList.EquipNames.Add("ChainArmor");
			ChoiceList.EquipNames.Add("ScaleArmor");
			ArmorsList = new List<equip>();
			foreach (string EquipName in ChoiceList.EquipNames)
				ArmorsList.Add(new equip(AllEquipments.GetEquipmentModel(EquipName), 0));

            new GuiText(EquipmentsWin	, "Weapon choices", col.yellow, true, 580, 30, 30);
			foreach (equip curWeapon in WeaponsList)
			{
				// With 11 weapons, `IconIndex % 7 == 6` is true only at the 6th icon. The sprite
				// index follows the `WeaponsList` order so hover and click handling can map it
				// back.
				IconIndex++;
				sprWeapon[IconIndex] = new GuiSprite(EquipmentsWin, curWeapon.GetIconName(), IconIndex % 7 == 6, 80, 80);
			}
			
            // First of second row for armors.
            gui.ToStart();
            gui.Space(120);

			// Armor icons restart at index 1 in `sprArmor`, independent of the weapon icons.
			IconIndex = 0;
			new GuiText(EquipmentsWin, "Armor choices", col.yellow, true, 580, 30, 30);
			foreach (equip curArmor in ArmorsList)
			{
				IconIndex++;
				sprArmor[IconIndex] = new GuiSprite(EquipmentsWin, curArmor.GetIconName(), IconIndex % 7 == 6, 80, 80);
			}

            // More blank space!
			gui.Space(50);

			gui.ToStart();

			new GuiText(EquipmentsWin, "Combat Position", col.red, true, 250, 30, 30);
			gui.Space(10);

		    // The three combat-position buttons set `pc.CombatRank`; `Update` colors the current
		    // one red.
		    butFront = new GuiButton(EquipmentsWin, gui.Button, "Front", true);
            butMiddle = new GuiButton(EquipmentsWin, gui.Button, "Middle", true);
			butRear = new GuiButton(EquipmentsWin, gui.Button, "Rear", true);
			
            gui.ToStart();
			gui.Space(220);

			txtEquipmentDescription = new GuiText (EquipmentsWin, "", col.orange, true, 600, 150, 30);

			// Stop interface buttons at current step index when creating party
			ActivateButtons (3);
			// Applies the starting `rx` and `ry` angles to the party camera rotators, after adding
			// whatever mouse delta `input` holds at this moment.
			RotateCamera();
		}








		
        // Lock all buttons up to step. The rest isn't lockable.
        public static void ActivateButtons(int step)
		{
			// Tabs 0 to `step` become yellow and clickable; tabs `step + 1` to 5 become disabled.
			// For example, `step` = 2 enables Party, Character and Appearance and disables the
			// other three. A `step` of 5 or more enables all six tabs.
			for (int i = 0; i <= step; ++i)
			{
				butSteps[i].TextColor = col.yellow;
				butSteps[i].clickable = true;
			}
			for (int i = step + 1; i < 6; ++i)
			{
				butSteps[i].TextColor = col.disabled;
				butSteps[i].clickable = false;
			}
		}

		// Add new archetype to the char list, with name and text
		public static void AddChar(string Name, string desc = "")
		{
			// Writes the name into both archetype lists at slot `PreChar`, then advances
			// `PreChar`. A call after `archetypesNum` calls would reach a button slot that `init`
			// never created.
			butArchetypesP[PreChar].text = Name;
			butArchetypesP[PreChar].Update();
			butArchetypes[PreChar].text = Name;
			butArchetypes[PreChar].Update();
			ArchetypeName[PreChar] = Name;
			ArchetypeDescription[PreChar] = desc;
			PreChar++;
		}

        // Rotate and zoom camera
        public static void RotateCamera()
        {
            // Vertical mouse motion changes the pitch and horizontal motion changes the yaw. Pitch
            // is clamped, so `rx` = 55 plus a delta of 12 gives 67, which becomes 60. Pitch goes
            // on the X rotator (negated) and yaw on the Y rotator as separate transforms.
            rx += input.my - input.exmy;
            ry += input.mx - input.exmx;
            rx = mt.Clamp(rx, 10, 60);
            GD.gameparams.PartyCamRotatorY.transform.localEulerAngles = new Vector3(0, ry, 0);
            GD.gameparams.PartyCamRotatorX.transform.localEulerAngles = new Vector3(-rx, 0, 0);
        }

        // Manage clicks when creating party
        public static void CheckMouseClick()
		{
			// Upper limit for traits through the plus button. The minus button only acts above 9,
			// so these buttons keep a trait between 9 and 16.
			int MaxTrait = 16;
            // Not visible, we're not creating the party right now, so no wonder we should not execute party creation-windows related code.
            if(!Visible()) return;
			
            // `CreateCharLast` records the furthest character index reached; when `CreateChar`
            // passes it, the party window is refreshed.
            if(party.CreateCharLast < party.CreateChar)
			{
				party.CreateCharLast = party.CreateChar;
				PartyShowWin.Update();
			}
            
            // IDs of the widgets under the pointer this frame. Every handler below works by
            // comparing these with the stored widgets' `ID` values.
            string CurrentClick = gui.ButtonOver;
            string TextOver = gui.TextOver;
            string SpriteOver = gui.SpriteOver;
            
			// `party.CreateChar` is 1-based while `party.chars` is 0-based, hence the `- 1`.
			Actor CharOver = party.chars[party.CreateChar-1];
		    string PrevName = CharOver.pc.Name;
			// The name is pulled from the input every frame; the party window is refreshed only
			// when it actually changed.
			CharOver.pc.Name = inpName.GetText();
		    if (PrevName != CharOver.pc.Name)
		        PartyShowWin.Update();
			
            if(party.CreateChar == 0) // never
                party.CreateChar = 1;

            // We need to work this out since not only we need to know Input stuff, but also what the mouse is on, GUI-wise.
            bool GUIMouseOverCharacterWin = false;
            // A drag may start with the left button only over the preview window, so left clicks
            // elsewhere still reach the buttons.
            if(gui.WindowOver == CharacterWin.ID) GUIMouseOverCharacterWin = true;

            // Click while HoverStuff (or rotating button already down) = Initiate rotate
            if ((rotating && input.mb1) ||(input.mb1 && GUIMouseOverCharacterWin) || input.mb2 || input.mb3)
                rotating = true;

            // Mouse button released = stop rotating
            if (!input.mb1 && !input.mb2 && !input.mb3)
                rotating = false;
            
            // Do the rotating
            if (rotating)
                RotateCamera();

            // Zoom camera
            GD.gameparams.PartyCreationCam.GetComponent<Camera>().orthographicSize -= Input.GetAxis("Mouse ScrollWheel") * 1.5f;
            // The scroll wheel shrinks the orthographic size by 1.5 per unit and lifts the rotator
            // by 0.85 per unit; for a scroll of 0.1 that is -0.15 and +0.085. Neither value is
            // clamped.
            GD.gameparams.PartyCamRotatorY.transform.localPosition +=  new Vector3(0, Input.GetAxis("Mouse ScrollWheel")*0.85f, 0);

            // Hover-only block: runs on frames without a left click and updates descriptions,
            // previews and help tooltips.
            if (!input.mc1)	// Mouse 1 not pressed
            {
                for (int i = 0; i < archetypesNum; i++)
                {
                    // Hovering an archetype on either window shows its description on both windows
                    // and previews a temporary actor built by `party.PreviewArchetype`. The
                    // character being edited is not touched.
                    if (CurrentClick == butArchetypes[i].ID || CurrentClick == butArchetypesP[i].ID)
                    {
                        txtArchetypeDescription.text = ArchetypeName[i] + ": " + ArchetypeDescription[i];
                        txtArchetypeDescriptionP.text = ArchetypeName[i] + ": " + ArchetypeDescription[i];
                        Preview(party.PreviewArchetype(ArchetypeName[i]));
                    }
                }
                
                // A null or empty `ButtonOver` means the pointer is on no button; that is when the
                // archetype preview is dropped.
                if(CurrentClick == null || CurrentClick == "")
                {
                    if(CurrentPreview != "")
                    {
                        Preview(party.GetActor(party.CreateChar));
                        CurrentPreview = "";
                    }
                }
				
                {
                    // A description is chosen by hovering either the name label or its plus
                    // button. Index i follows the order of `stat.TraitName` and `stat.StatName`.
                    if (TextOver == Trait[1].ID || CurrentClick == butTraitPlus[1].ID) txtStatDescription.text = "Strength highly improves Melee Damage, and also improves other melee combat stats and is a good trait to have if you want a character to be able to fight well in melee.";
                    if (TextOver == Trait[2].ID || CurrentClick == butTraitPlus[2].ID) txtStatDescription.text = "Stamina will improve Resistance and HPs, which will make the character harder to hurt and kill in combat. Characters with low stamina can die rapidly in melee combat.";
                    if (TextOver == Trait[3].ID || CurrentClick == butTraitPlus[3].ID) txtStatDescription.text = "Agility improves the ability to hit (attack) and avoid hits (defense) in combat, and also other abilities such as speed and movement.";
                    if (TextOver == Trait[4].ID || CurrentClick == butTraitPlus[4].ID) txtStatDescription.text = "Rapidity will give the character more speed of attack and movement rate, and also improve combat skills. ";
                    if (TextOver == Trait[5].ID || CurrentClick == butTraitPlus[5].ID) txtStatDescription.text = "Wisdom gives the character a good judgement, self-control, which will improve many of it's stats. Perception, EPs, Magic Power and Magic Focus are influenced by wisdom. Good for using ranged weapons.";
                    if (TextOver == Trait[6].ID || CurrentClick == butTraitPlus[6].ID) txtStatDescription.text = "Magic is the power with which the character can channel and use energy to accomplish magical feats. All characters use magic, so this trait is useful even for warriors.";
                    if (TextOver == Stat[1].ID || CurrentClick == butStatPlus[1].ID) txtStatDescription.text = "Hit Points (or HP) are the amount of damage a character can take before he falls unconcious in combat. Higher HP numbers  ";
                    if (TextOver == Stat[2].ID || CurrentClick == butStatPlus[2].ID) txtStatDescription.text = "Energy Points (or EP) determine how much magic/abilities you can use in combat. A character regain EPs with time in combat (heavy armors reduce EP regain).";
                    if (TextOver == Stat[3].ID || CurrentClick == butStatPlus[3].ID) txtStatDescription.text = "Attack is the ability to hit the enemy in melee or ranged combat. The higher this number and the lower the chances that the enemy will avoid being hit. Also, high attack will improve the chances of critical hits.";
                    if (TextOver == Stat[4].ID || CurrentClick == butStatPlus[4].ID) txtStatDescription.text = "Defense is the ability to dodge or block enemy melee and ranged attacks. It is calculated against the enemy's attack stat. Also, high defense will decrease the chances to receive critical hits.";
                    if (TextOver == Stat[5].ID || CurrentClick == butStatPlus[5].ID) txtStatDescription.text = "Melee Damage determine the strength of your hits. It is not the amount of direct damage you do, but is calculated with the weapon's damage and against enemy's Resistance, armor protection and particular resistances (ex. piercing res.)";
                    if (TextOver == Stat[6].ID || CurrentClick == butStatPlus[6].ID) txtStatDescription.text = "Resistance reduces the amount of HPs the character will lose when hit with melee or ranged weapons. It is calculated with armor protection and against enemy's Melee Damage + Weapon Damage, or Perception + Ranged weapon damage.";
                    if (TextOver == Stat[7].ID || CurrentClick == butStatPlus[7].ID) txtStatDescription.text = "Speed determines how fast a character acts in combat, but is mostly used to calculate melee and ranged attacks speed. It is calculated against the enemy's movement.";
                    if (TextOver == Stat[8].ID || CurrentClick == butStatPlus[8].ID) txtStatDescription.text = "Movement determines how fast a character moves. High Movement helps you flee combats safely, and fast moving characters take longer to hit or shoot in a battle. Movement is calculated against speed for melee & ranged attack time.";
                    if (TextOver == Stat[9].ID || CurrentClick == butStatPlus[9].ID) txtStatDescription.text = "Perception is the degree of alertness and combat vigilence. A character's perception determines how far he can see enemies. It also determines damage with bows, and critical hits/shots chances in combat.";
                    if (TextOver == Stat[10].ID || CurrentClick == butStatPlus[10].ID) txtStatDescription.text = "Magic Power determines the power and effect of all the abilities/magic you use. Abilities with a constant effect power (Weakness, Stun, etc.) will have a longer effect time for higher Magic Power.";
                    if (TextOver == Stat[11].ID || CurrentClick == butStatPlus[11].ID) txtStatDescription.text = "Magic Focus reduces abilities recovery time, acts as damage for Magic staffs and wands and reduces the enemy's power for magic/abilities used against your character. Magical damages are reduced by a mix of this stat and Resistance.";

                    // The plus tooltip shows "Max 16" at the cap and otherwise the cost from
                    // `GetTraitPtsCost`; the minus tooltip shows the refund from
                    // `GetTraitPtsGiveback`.
                    for (int c = 1; c <= 6; c++)
                    {
                        if (CurrentClick == butTraitPlus[c].ID)
                        {
                            if (CharOver.pc.Trait[c] >= MaxTrait)
                                gui.Help("Max " + MaxTrait, 20, false);
                            else
                                gui.Help("Cost : " + CharOver.pc.GetTraitPtsCost(c) + " pts", 20, false);
                        }
                        if (CurrentClick == butTraitMinus[c].ID)
                            gui.Help("Get " + CharOver.pc.GetTraitPtsGiveback(c) + " pts back", 20, false);
                    }
                    for (int i = 1; i <= 11; i++)
                    {
                        if (CurrentClick == butStatPlus[i].ID)
                            gui.Help("Cost : " + (CharOver.pc.StatTrain[i] + 1) + " pts", 20, false);
                        if (CurrentClick == butStatMinus[i].ID)
                            gui.Help("Get " + CharOver.pc.StatTrain[i] + " pts back", 20, false);
                    }
                    for (int i = 1; i <= 8; i++)
                    {
                        // Each skill level costs the skill's `cost`, both to raise and as the
                        // refund when lowered.
                        if (CurrentClick == butSkillPlus[i].ID)
                            gui.Help("Cost : " + CharOver.SkillList[i - 1].cost + " pts", 20, false);
                        if (CurrentClick == butSkillMinus[i].ID)
                            gui.Help("Get " + CharOver.SkillList[i - 1].cost + " pts back", 20, false);
                    }
                    for (int i = 1; i <= 6; i++)
                    {
                        // Name hover help covers rows 1 to 6 and is guarded by the skill count, so
                        // empty rows show nothing.
                        if (TextOver == Skill[i].ID && CharOver.SkillList.Count >= i)
                            HelpWin1.Display(CharOver.SkillList[i - 1].GetHelpDescription(), 1, CharOver.SkillList[i - 1].Name, 10);
                    }
                    for (int i = 1; i <= 3; i++)
                    {
                        if (CurrentClick == SpellButC[i].ID && CharOver.pc.SlotSpell[i] != null)
                            HelpWin1.Display(CharOver.pc.SlotSpell[i].GetDescription(false), 1, CharOver.pc.SlotSpell[i].Name, 10);
                    }
                    // `j` counts sprites from 1 in list order to match the `sprWeapon` and
                    // `sprArmor` indices set in `init`.
                    int j = 0;
                    foreach (equip curWeapon in WeaponsList)
                    {
                        j++;
                        if (SpriteOver == sprWeapon[j].ID)
                            txtEquipmentDescription.text = curWeapon.model.DisplayName + " : " + curWeapon.model.Description;
                    }
                    j = 0;
                    foreach(equip curArmor in ArmorsList)
                    {
						j++;
                        if (SpriteOver == sprArmor[j].ID)
                            txtEquipmentDescription.text = curArmor.model.DisplayName + " : " + curArmor.model.Description;
                    }
                }

                // mc1 = mouse click 1
                // mc2 = mouse click 2
                // mc3 = mouse click 3
            }

            if (CurrentClick == butSaveChar.ID) gui.Help("Saves with character's name. All party characters are saved at beginning of game.", 20, false);
            if (CurrentClick == butLoadChar.ID) gui.Help("Loaded character will replace current character.", 20, false);
			
			// Clicks are ignored while a camera drag is active, so releasing a drag over a button
			// does not trigger it.
			if (input.mc1 && !rotating) //Mouse 1 over //
			{
				// Loads pregenerated party 0, selects character 1, and clears `PortraitDone` on
				// every character so all portraits are regenerated.
				if(CurrentClick == butRandomParty.ID)
				{
					party.LoadPartyPregen (0);
					party.CreateChar = 1;
					party.chars[party.CreateChar-1].MakeCharacterAndPortrait();
					UpdateShowWins = true;
					Reset = true;
					foreach (Actor curChar in party.chars)
						curChar.PortraitDone = false;
					Update ();
					PartyShowWin.Update();
				}
				// Goes to step 1. `CreateCharLast` is raised to at least 1 because `Update` hides
				// the preview window while it is 0.
				if(CurrentClick == butCustomParty.ID)
				{
					PartyStep = 1;
				    if (party.CreateCharLast == 0) party.CreateCharLast = 1;
				    Update ();
				}
				// Saving is skipped while the current character has an empty name.
				if(CurrentClick == butSaveChar.ID && party.GetActor(party.CreateChar).pc.Name != "")   party.SaveChar(party.CreateChar);
				if(CurrentClick == butLoadChar.ID)
				{
				    // Opens the file chooser under the "LoadCharacter" key; the load itself
				    // happens after a file is picked.
				    ListFilesWin.ChooseFile ("LoadCharacter");
				}
				// Each Next Step click moves one step forward and raises this character's
				// `MaxStep` by at most one. For example, at step 2 with `MaxStep` 2 the result is
				// step 3 and `MaxStep` 3, which unlocks the Stats tab.
				for (int i = 0; i < 4; ++i)
				{
					if (CurrentClick == butNextStep[i].ID)
					{
						PartyStep++;
						if (party.MaxStep[party.CreateChar] < PartyStep)	party.MaxStep[party.CreateChar]++;
						Update ();
					}
				}
				// Moves to the next character, clamped to `party.Number`, and opens its Character
				// step. A character reaching this index for the first time also raises
				// `CreateCharLast`.
				if (CurrentClick == butNextStep[4].ID)
				{
					party.CreateChar++;
					if (party.CreateCharLast < party.CreateChar)	party.CreateCharLast = party.CreateChar;
					if (party.CreateChar > party.Number)	party.CreateChar = party.Number;
					PartyStep = 1;
					party.Created().MakeCharacterAndPortrait();
					UpdateShowWins = true;
					Update ();
				}
				// Tab clicks jump straight to that step without changing `MaxStep`.
				for (int i = 0; i < 6; ++i)
				{
					if (CurrentClick == butSteps[i].ID)
					{
						if (party.CreateCharLast == 0) party.CreateCharLast = 1;
						PartyStep = i;
						Update ();
					}
				}
				// `PreChar` equals the number of registered archetypes. The archetype's `.char`
				// file, named by its button text, is loaded into the current character's slot.
				for (int i = 0; i < PreChar; ++i)
				{
					if (CurrentClick == butArchetypes[i].ID)
					{
						party.LoadPregenChar(Dir.GAMEDATA + butArchetypes[i].text + ".char", party.CreateChar, false);
					    CharOver.MakeCharacterAndPortrait();
                        CharOver.PortraitDone = false;
						UpdateShowWins = true;
						Update ();
					}
					if (CurrentClick == butArchetypesP[i].ID)
					{
						// The party-window variant also raises `CreateCharLast` and passes `true`
						// to `LoadPregenChar`, where the character window passes `false`.
						if (party.CreateChar >= party.CreateCharLast)	party.CreateCharLast = party.CreateChar;
						party.LoadPregenChar(Dir.GAMEDATA + butArchetypes[i].text + ".char", party.CreateChar, true);
                        CharOver.MakeCharacterAndPortrait();
                        CharOver.PortraitDone = false;
						UpdateShowWins = true;
						Update ();
					}
				}
				// Both the checkbox and its label text toggle the setting, so clicking the word
				// "Male" works too.
				if (CurrentClick == chkMale.ID || TextOver == txtMale.ID)
				{
                    CharOver.pc.Female = false;
					CharOver.MakeCharacterAndPortrait();
                    CharOver.PortraitDone = false;
                    CharOver.PortraitDone = false;
					UpdateShowWins = true;
					Update ();
				}
				if (CurrentClick == chkFemale.ID || TextOver == txtFemale.ID)
				{
					CharOver.pc.Female = true;
					CharOver.MakeCharacterAndPortrait();
                    CharOver.PortraitDone = false;
                    CharOver.PortraitDone = false;
					UpdateShowWins = true;
                    Update();
				}
				for (int i = 1; i <= party.SizeNum; ++i)
				{
					if (CurrentClick == butSize[i].ID) 
					{
						// Size scales linearly around option 3: i = 1 gives 0.93, i = 3 gives 1.0
						// and i = 5 gives 1.07.
						CharOver.pc.size = 1 + (i - 3) * 0.035f;
						CharOver.MakeCharacterAndPortrait();
                        CharOver.PortraitDone = false;
						UpdateShowWins = true;
						Update ();
					}
				}
                for (int i = 1; i <= party.HeadNum; i++)
                {
                    if (CurrentClick == butHeadModel[i].ID)
                    {
                        // Appearance indices are stored as the button number, so a value like
                        // `pc.Head` = 2 means the second head model. `Update` uses the same number
                        // to highlight the button.
                        CharOver.pc.Head = i;
                        CharOver.MakeCharacterAndPortrait();
                        CharOver.PortraitDone = false;
                        UpdateShowWins = true;
                        Update();
                    }
                }
				for (int i = 0; i <= party.FrontHairNum; ++i)
				{
					if (CurrentClick == butFrontHair[i].ID) 
					{
						CharOver.pc.FrontHair = i;
						CharOver.MakeCharacterAndPortrait();
                        CharOver.PortraitDone = false;
						UpdateShowWins = true;
						Update ();
					}
				}
				for (int i = 1; i <= party.HairNum; ++i)
				{
					if (CurrentClick == butHairModel[i].ID) 
					{
						CharOver.pc.Hair = i;
						CharOver.MakeCharacterAndPortrait();
                        CharOver.PortraitDone = false;
						UpdateShowWins = true;
						Update ();
					}
				}
				for (int i = 1; i <= party.EyesNum; ++i)
				{
					if (CurrentClick == butEyes[i].ID)
					{
						CharOver.pc.Eyes = i;
						CharOver.MakeCharacterAndPortrait();
                        CharOver.PortraitDone = false;
						UpdateShowWins = true;
						Update ();
					}
				}
                for (int i = 1; i <= party.EyebrowsNum; ++i)
                {
                    if (CurrentClick == butEyebrows[i].ID)
                    {
                        CharOver.pc.Eyebrows = i;
                        CharOver.MakeCharacterAndPortrait();
                        CharOver.PortraitDone = false;
                        UpdateShowWins = true;
                        Update();
                    }
                }
                for (int i = 1; i <= party.MouthNum; ++i)
				{
					if (CurrentClick == butMouth[i].ID)	
					{
						CharOver.pc.Mouth = i;
						CharOver.MakeCharacterAndPortrait();
                        CharOver.PortraitDone = false;
						UpdateShowWins = true;
						Update ();
					}
				}
				// Color clicks look up the color by walking the same `gameparams` list that `init`
				// used to build the buttons. These handlers set `UpdateShowWins` but do not call
				// `Update`.
				int j = 0;
				foreach (Color curcol in GD.gameparams.HairColors)
				{
					j++;
					if (CurrentClick == butHairColor[j].ID)
					{
						CharOver.pc.HairColor = curcol;
						CharOver.MakeCharacterAndPortrait();
                        CharOver.PortraitDone = false;
						UpdateShowWins = true;
					}
				}
				j = 0;
				foreach (Color curcol in GD.gameparams.EyesColors)
				{
					j++;
					if (CurrentClick == butEyesColor[j].ID)
					{
						CharOver.pc.EyesColor = curcol;
						CharOver.MakeCharacterAndPortrait();
                        CharOver.PortraitDone = false;
						UpdateShowWins = true;
					}
				}
				j = 0;
				foreach (Color curcol in GD.gameparams.SkinColors)
				{
					j++;
					if (CurrentClick == butHeadColor[j].ID)
					{
						CharOver.pc.SkinColor = curcol;
						CharOver.MakeCharacterAndPortrait();
                        CharOver.PortraitDone = false;
						UpdateShowWins = true;
					}
				}
				j = 0;
				foreach (Color curcol in GD.gameparams.BaseColors)
				{
					j++;
					if (CurrentClick == butBaseColor[j].ID)
					{
						CharOver.pc.BaseColor = curcol;
						CharOver.MakeCharacterAndPortrait();
                        CharOver.PortraitDone = false;
						UpdateShowWins = true;
					}
				}
				// `RandomizeStyle` changes the appearance; the model is then rebuilt and the step
				// refreshed.
				if (CurrentClick == butRandomizeApp.ID)
				{
					CharOver.pc.RandomizeStyle();
					CharOver.MakeCharacterAndPortrait();
					UpdateShowWins = true;
					Update ();
				}
                // A trait rises only when its point cost fits the remaining trait points and it is
                // below 16. It falls only while above 9, so this screen never takes a trait below
                // 9.
                for (int i = 1; i <= 6; i++)
                {
                    if (CurrentClick == butTraitPlus[i].ID
                        && CharOver.pc.GetTraitPtsCost(i) <= CharOver.pc.GetTraitPts()
                        && CharOver.pc.Trait[i] < MaxTrait)
                    {
                        CharOver.pc.Trait[i]++;
                        Update();
                    }
                    if (CurrentClick == butTraitMinus[i].ID && CharOver.pc.Trait[i] > 9)
                    {
                        CharOver.pc.Trait[i]--;
                        Update();
                    }
                }
                for (int i = 1; i <= 11; i++)
                {
                    // The next training level costs `StatTrain + 1`, so with `StatTrain` = 3 the
                    // stat needs 4 free points. Lowering is blocked at 0.
                    if (CurrentClick == butStatPlus[i].ID && CharOver.pc.StatTrain[i] + 1 <= CharOver.pc.GetStatPts())
                    {
                        CharOver.pc.StatTrain[i]++;
                        Update();
                    }
                    if (CurrentClick == butStatMinus[i].ID && CharOver.pc.StatTrain[i] > 0)
                    {
                        CharOver.pc.StatTrain[i]--;
                        Update();
                    }
                }
                // The level is checked against free skill points, then incremented and clamped to
                // the skill's `max`. At the cap the click consumes nothing.
                for (int i = 1; i <= 8; i++)
                {
                    if (CurrentClick == butSkillPlus[i].ID)
                    {
                        Skill TrainedSkill = CharOver.SkillList[i - 1];
                        if (CharOver.pc.GetSkillPts() >= CharOver.pc.SkillList[i - 1].cost)
                        {
                            TrainedSkill.Level++;
                            if (TrainedSkill.Level > TrainedSkill.max)
                                TrainedSkill.Level = TrainedSkill.max;
                            Update();
                        }
                    }
                    // Lowering to 0 or below removes the skill from the list. A second refresh
                    // then shifts the remaining rows up.
                    if (CurrentClick == butSkillMinus[i].ID)
                    {
                        Skill TrainedSkill = CharOver.pc.SkillList[i - 1];
                        TrainedSkill.Level--;
                        Update();
                        if (TrainedSkill.Level <= 0)
						{
							CharOver.pc.SkillList.Remove (TrainedSkill);
							Update ();
					    }
				    }
                }
				// Adding is allowed while the list holds 7 or fewer skills, which keeps the total
				// at most the 8 rows the window can show.
				if (CurrentClick == butAddSkill.ID && CharOver.pc.SkillList.Count <= 7)
				{
					SkillsWin.ListSkills(CharOver);
					Skill SelectedSkill;
					SelectedSkill = SkillsWin.ChooseSkill(CharOver);
				}
				// Opens the spell chooser and records which slot it will fill in `SpellNumber`.
				for (int i = 1; i <= 3; i++)
				{
					if (CurrentClick == SpellButC[i].ID)
					{ 
						SpellChooseWin.MakeVisible (true);
						SpellNumber = i;
					}
				}

				// Clicking a weapon icon puts a fresh level-0 copy of that model in `wpn[1, 1]`
				// and equips it, so the template in `WeaponsList` is never modified.
				int j1 = 0;
                foreach (equip curWeapon in WeaponsList)
				{
					j1++;
					if (SpriteOver == sprWeapon[j1].ID)
					{
						CharOver.wpn[1, 1] = new equip(curWeapon.model, 0);
						CharOver.EquipWeapon(1);
						CharOver.MakeCharacterAndPortrait();
						UpdateShowWins = true;
						Update ();
					}
				}
				j1 = 0;
				foreach (equip curArmor in ArmorsList)
				{
					j1++;
					if (SpriteOver == sprArmor[j1].ID)
					{
						// Armor works the same way: a new level-0 `equip` from the chosen model
						// replaces `EquipedArmor`.
						CharOver.EquipedArmor = new equip(curArmor.model, 0);
						CharOver.MakeCharacterAndPortrait();
						UpdateShowWins = true;
						Update ();
					}
				}
				if (input.mc1 && CurrentClick == butFront.ID)
				{
					// Setting `RankDecided` stops `Update` from replacing the player's choice with
					// `GetCombatRank()`.
					CharOver.pc.CombatRank = CombatRank.Front;
					CharOver.pc.RankDecided = true;
					Update ();
				}
                if (input.mc1 && CurrentClick == butMiddle.ID)
                {
                    CharOver.pc.CombatRank = CombatRank.Middle;
                    CharOver.pc.RankDecided = true;
                    Update();
                }
                if (input.mc1 && CurrentClick == butRear.ID)
				{
					CharOver.pc.CombatRank = CombatRank.Rear;
					CharOver.pc.RankDecided = true;
					Update ();
				}
				// The bottom Next button moves on like `butNextStep[4]` but clamps at 5 and does
				// not touch `CreateCharLast`.
				if (CurrentClick == butNextChar.ID)
				{
	  				party.CreateChar++;
	  				PartyStep = 1;
	  				if (party.CreateChar > 5) party.CreateChar = 5;
	    			party.Created().MakeCharacterAndPortrait();
	    			UpdateShowWins = true;
					Update ();
				}
				// Finishing needs `VerifyPartyCreation()`; then the characters and party are saved
				// and the screen is hidden. The party and campaign names are stored in the user
				// settings before those are saved.
				if (CurrentClick == butFinish.ID || CurrentClick == butFinishParty.ID)
				{
					if (VerifyPartyCreation())
					{
						GD.PartyCreated = true;
						party.SaveChars();
						party.Save(party.SaveName);
						MakeVisible(false);
						HelpWin1.CloseAll();
						GD.user.LastParty = party.SaveName;
						GD.user.LastCampaign = GD.campaign.Name;
						GD.user.Save();

						MainWin.Update();
						Portraits.Update();
					}
				}
				// Exit saves the characters and hides the screen without verifying them and
				// without setting `GD.PartyCreated`.
				if (CurrentClick == butExit.ID)
				{
					party.SaveChars();
					MakeVisible(false);
					HelpWin1.CloseAll();
					MainWin.Update();
					Portraits.Update();
				}
			}
		}

        // Create the preview
		public static void Preview(Actor ac)
		{
		    // Fills the preview window from any actor, either the one being edited or a temporary
		    // archetype. It does nothing while the screen is hidden or when `ac` is null.
		    if(!Visible())
			    return;
			if (ac == null) return;
			int tpt; 
			
            CharacterWin.visible = true;
			
			// Base stats are recalculated and recounted first so the numbers shown reflect the
			// latest trait and training changes.
			ac.pc.CalculateBaseStats();
            ac.RecountStats(false);
			
			chName.text = ac.pc.Name;
			for (int i = 1; i <= 6; i++)
				chTraitNum[i].text = ac.pc.Trait[i].ToString();
			for (int i = 1; i <= 11; i++)
			{
				tpt = ac.pc.Stat[i];
				chStatNum[i].text = tpt.ToString();
			}
			// `j` fills skill rows from 1 and stops at 8; rows left over are cleared so a
			// character with fewer skills shows no stale names.
			int j = 1;
            foreach (Skill newskill in ac.SkillList)
			{
				if (j <= 8)
				{
                    chSkill[j].text = ac.pc.SkillList[j - 1].Name;
                    chSkillNum[j].text = ac.pc.SkillList[j - 1].Level.ToString();
					j++;
				}
			}
			for (int i = j; i <= 8; i++)
			{
				chSkill[i].text = "";
				chSkillNum[i].text = "";
			}
			// Filled slots get their spell shown; empty ones are reset with `EmptySpell()`.
			for (int i = 1; i <= 4; i++)
			{
                if (ac.pc.SlotSpell[i] != null)
                    chSpellBut[i].SpellButton(ac.pc.SlotSpell[i], true);
				else
					chSpellBut[i].EmptySpell();
			}

            ac.MakeCharacterAndPortrait();
		}

        // This will update the characters created while you are creating the party
		public static void Update()
		{			
            // Refreshes the whole screen from the character at `party.CreateChar`. It does nothing
            // while the screen is hidden.
            if(!Visible())
               return;
			
            // The preview window stays hidden until a character has been started, meaning
            // `CreateCharLast` is above 0.
            if (party.CreateCharLast == 0)
				CharacterWin.visible = false;
			else
				CharacterWin.visible = true;
			
			// A character with `MaxStep` 0 has never been opened, so it is given access up to step
			// 1.
			if (party.MaxStep[party.CreateChar] == 0)
				party.MaxStep[party.CreateChar] = 1;
			
			// `ap` is the step on screen and `mp` the furthest step reached. The current tab is
			// recolored orange after `ActivateButtons` has painted the unlocked tabs yellow.
			int tpt, ap = PartyStep, mp = party.MaxStep[party.CreateChar];
			ShowStep (ap);
			ActivateButtons (mp);
			butSteps [ap].TextColor = col.orange;
			
			if (party.CreateChar > 0)
			{
				Actor ActorAtCreateChar = party.GetActor(party.CreateChar);
				ActorAtCreateChar.pc.CalculateBaseStats();
				inpName.SetText(ActorAtCreateChar.pc.Name);
				
				chkFemale.CheckBox(ActorAtCreateChar.pc.Female);
				chkMale.CheckBox(! ActorAtCreateChar.pc.Female);
				TraitPts.text = "Trait Pts :              " + ActorAtCreateChar.pc.GetTraitPts();
				StatPts.text = "Stat Pts :            " + ActorAtCreateChar.pc.GetStatPts();
				for (int i = 1; i <= 6; i++)
				{
					TraitNum [i].text = ActorAtCreateChar.pc.Trait[i].ToString();
					TraitStr [i].text = GD.GetTraitStrength(ActorAtCreateChar.pc.Trait[i]);
				}
				for (int i = 1; i <= 11; i++)
				{
					tpt = ActorAtCreateChar.pc.Stat[i];
					StatNum [i].text = tpt.ToString();
					StatNum2 [i].text = "(+" + ActorAtCreateChar.pc.StatTrain[i] + ")";
					StatStr[i].text = GD.GetStatStrength(tpt);
					
				}
				// The preview is redrawn as part of every refresh, using the actor whose base
				// stats were just recalculated.
				Preview(ActorAtCreateChar);

				// The selected option of each appearance row is shown light blue and the others
				// yellow.
				for (int i = 1; i <= party.HeadNum; ++i)
				{
					if (ActorAtCreateChar.pc.Head == i)
						butHeadModel[i].TextColor = col.lightblue;
					else
						butHeadModel[i].TextColor = col.yellow;
				}
			    
				for (int i = 0; i <= party.FrontHairNum; ++i)
				{
					if (ActorAtCreateChar.pc.FrontHair == i)
						butFrontHair[i].TextColor = col.lightblue;
					else
						butFrontHair[i].TextColor = col.yellow;
				}
				for (int i = 1; i <= party.HairNum; ++i)
				{
					if (ActorAtCreateChar.pc.Hair == i)
						butHairModel[i].TextColor = col.lightblue;
					else
						butHairModel[i].TextColor = col.yellow;
				}
				for (int i = 1; i <= party.EyesNum; ++i)
				{
					if (ActorAtCreateChar.pc.Eyes == i)
						butEyes[i].TextColor = col.lightblue;
					else
                        butEyes[i].TextColor = col.yellow;
				}
                for (int i = 1; i <= party.EyebrowsNum; ++i)
                {
                    if (ActorAtCreateChar.pc.Eyebrows == i)
                        butEyebrows[i].TextColor = col.lightblue;
                    else
                        butEyebrows[i].TextColor = col.yellow;
                }
                for (int i = 1; i <= party.MouthNum; ++i)
				{
					if (ActorAtCreateChar.pc.Mouth == i)
						butMouth[i].TextColor = col.lightblue;
					else
						butMouth[i].TextColor = col.yellow;
				}

				// This second pass over front hair runs after the first, so the selected front
				// hair ends up red, not light blue.
				for (int i = 0; i <= party.FrontHairNum; ++i)
				{
					if (ActorAtCreateChar.pc.FrontHair == i)
						butFrontHair[i].TextColor = col.red;
					else
						butFrontHair[i].TextColor = col.yellow;
				}

				int cp = 1;
				SkillPts.text = "Skill pts : " + ActorAtCreateChar.pc.GetSkillPts();
				butAddSkill.ForceInvisible = false;

				// The Add Skill color follows the same limit as its click handler: available while
				// 7 or fewer skills exist.
				if (ActorAtCreateChar.pc.SkillList.Count <= 7)
					butAddSkill.TextColor = col.yellow;
				else
					butAddSkill.TextColor = col.disabled;

                // Rows 1 to the skill count show name, level and +/- buttons. The loop below
                // clears and hides the rows up to 8.
                foreach (Skill newskill in ActorAtCreateChar.SkillList)
                {
                    Skill[cp].text = ActorAtCreateChar.pc.SkillList[cp - 1].Name;
                    SkillNum[cp].text = ActorAtCreateChar.pc.SkillList[cp - 1].Level.ToString();
                    butSkillPlus[cp].ForceInvisible = false;
                    butSkillMinus[cp].ForceInvisible = false;
                    cp++;
                }
                for (int j = cp; j <= 8; j++)
				{
					Skill[j].text = "";
					SkillNum[j].text = "";
					butSkillPlus[j].ForceInvisible = true;
					butSkillMinus[j].ForceInvisible = true;
				}
				for (int j = 1; j <= 3; j++)
				{
					SpellButC[j].SpellButtonBig(ActorAtCreateChar.pc.SlotSpell[j], true);
				}

				// Next Character becomes available once the current character has reached step 5,
				// the equipment step.
				if (mp >= 5)
				{
					butNextChar.clickable = true;
					butNextChar.TextColor = col.yellow;
				}
                else
				{
					butNextChar.clickable = false;
					butNextChar.TextColor = col.disabled;
				}
				// Finish is enabled only when characters 1 to 5 all have `MaxStep` of at least 5.
				// For example, if character 3 stopped at step 4, both finish buttons stay
				// disabled.
				bool Goout = true;
				for (int i = 1; i <= 5; ++i)
				{
					if (party.MaxStep[i] < 5)
						Goout = false;
				}

                butFront.TextColor = col.yellow;
                butMiddle.TextColor = col.yellow;
                butRear.TextColor = col.yellow;
                // Until the player picks a rank, it is recomputed from the character on each
                // refresh.
                if (! ActorAtCreateChar.pc.RankDecided)
					ActorAtCreateChar.pc.CombatRank = ActorAtCreateChar.GetCombatRank();
				if (ActorAtCreateChar.pc.CombatRank == CombatRank.Front)
					butFront.TextColor = col.red;
				if (ActorAtCreateChar.pc.CombatRank == CombatRank.Middle)
					butMiddle.TextColor = col.red;
				if (ActorAtCreateChar.pc.CombatRank == CombatRank.Rear)
					butRear.TextColor = col.red;
				
				if (Goout)
				{
					butFinishParty.clickable = true;
					butFinishParty.TextColor = col.orange;
					butFinish.clickable = true;
					butFinish.TextColor = col.orange;
				}
				else
				{
					butFinishParty.clickable = false;
					butFinishParty.TextColor = col.disabled;
					butFinish.clickable = false;
					butFinish.TextColor = col.disabled;
				}
				prevActor = ActorAtCreateChar;
			}

			// The party window is refreshed even when no character is selected.
			PartyShowWin.Update();
		}

        // Once we're done creating, we use this function to verify if we can export, over here.
		public static bool VerifyPartyCreation()
		{
			// `i` counts only the characters that are checked, since characters with XP above 0
			// are skipped. The first failing check shows a message, jumps to the step that fixes
			// it and returns false.
			int i = 0;
            foreach (Actor curChar in party.chars)
			{
                if (curChar.pc.XP > 0)
					continue;
				i++;
				string cint= i.ToString();
				// Up to 50 unspent trait points and 2 unspent stat points are tolerated; more
				// sends the player back to the Stats step.
				if(curChar.pc.GetTraitPts() > 50)
				{
					new GuiTitleText ("Character " + cint + " still has " + curChar.pc.GetTraitPts() + " Trait points to use");
					party.CreateChar = i;
					SetStep(3);
					curChar.MakeCharacterAndPortrait();
					Update();
					return false;
				}
				if(curChar.pc.GetStatPts() > 2)
				{
					new GuiTitleText ("Character " + cint + " still has " + curChar.pc.GetStatPts() + " Stat points to use");
					party.CreateChar = i;
					SetStep(3);
					curChar.MakeCharacterAndPortrait();
					Update();
					return false;
				}
                // All three ability slots must be filled; a missing one opens the Skills &
                // Abilities step.
                if (curChar.pc.SlotSpell[1] == null)
                {
                    new GuiTitleText("Character " + cint + " needs a 1st Ability");
                    party.CreateChar = i;
                    SetStep(4);
                    curChar.MakeCharacterAndPortrait();
                    Update();
                    return false;
                }
                if (curChar.pc.SlotSpell[2] == null)
                {
                    new GuiTitleText("Character " + cint + " needs a 2nd Ability");
                    party.CreateChar = i;
                    SetStep(4);
                    curChar.MakeCharacterAndPortrait();
                    Update();
                    return false;
                }
                if (curChar.pc.SlotSpell[3] == null)
                {
                    new GuiTitleText("Character " + cint + " needs a 3rd Ability");
                    party.CreateChar = i;
                    SetStep(4);
                    curChar.MakeCharacterAndPortrait();
                    Update();
                    return false;
                }
                // A missing weapon or armor opens the Equipment step.
                if(curChar.wpn[1,1] == null)
				{
                    new GuiTitleText("Character " + cint + " has no weapon");
					party.CreateChar = i;
					SetStep(5);
					curChar.MakeCharacterAndPortrait();
					Update();
					return false;
				}
                if(curChar.EquipedArmor == null)
				{
                    new GuiTitleText("Character " + cint + " has no armor");
					party.CreateChar = i;
					SetStep(5);
					curChar.MakeCharacterAndPortrait();
					Update();
					return false;
				}
				
			}
			// Reached only when every checked character passed. Spell lists are then built from
			// the slots for every character, including the skipped ones.
			GD.gamestarted = true;
			// Create All SpellRef list and others from saved slots
			foreach (Actor curChar in party.chars)
				curChar.pc.MakeSpellsFromSlots();
			return true;
		}
	
        // Show specific step window
		public static void SetStep(int step)
		{
			// Moves to `step` and raises this character's `MaxStep` if needed, but never lowers
			// it. `Update` must still be called to show the change.
			PartyStep = step;
			if (party.MaxStep[party.CreateChar] < step)
				party.MaxStep[party.CreateChar] = step;
		}
		
        // Generics, show&hide window functions
        public static bool Visible()
        {
            // The tab bar's visibility stands for the whole screen; `MakeVisible` sets it together
            // with the windows.
            if(ButtonsWin.visible)
                return true;
            
            return false;
        }
        /// <summary>
        /// Hides every step window and shows only the one for this step.
        /// </summary>
        public static void ShowStep(int step)
		{
			// All step windows are hidden first, so a step outside 0 to 5 leaves none visible. The
			// bottom buttons are always un-hidden here.
			PartyWin.visible = false;
			ArchetypesWin.visible = false;
			AppearanceWin.visible = false;
			StatsWin.visible = false;
			SkillWin.visible = false;
			EquipmentsWin.visible = false;
			if (step == 0)	PartyWin.visible = true;
			if (step == 1)	ArchetypesWin.visible = true;
			if (step == 2)	AppearanceWin.visible = true;
			if (step == 3)	StatsWin.visible = true;
			if (step == 4)	SkillWin.visible = true;
			if (step == 5)	EquipmentsWin.visible = true;
            
            // Buttons's visibility
            butNextChar.ForceInvisible = false;
			butFinish.ForceInvisible = false;
			butExit.ForceInvisible = false;
		}
		
        // Hides the main window and all the child windows
        public static void MakeVisible(bool vis)
		{
			// `vis` = true shows every step window at once. A following `Update` is what narrows
			// the view to the current step through `ShowStep`.
			if(vis) Reset = true;
			butNextChar.ForceInvisible = !vis;
			butFinish.ForceInvisible = !vis;
			butExit.ForceInvisible = !vis;
			ButtonsWin.visible = vis;
			PartyWin.visible = vis;
			ArchetypesWin.visible = vis;
			AppearanceWin.visible = vis;
			StatsWin.visible = vis;
			SkillWin.visible = vis;
			CharacterWin.visible = vis;
            EquipmentsWin.visible = vis;
        }
    }
}
