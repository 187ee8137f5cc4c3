/*
 * Holds the game's tutorial popups as name, title and text records in three static lists that
 * MakeList fills. Each constructor call with the journal flag set also appends the new record to
 * JournalTutorials, so that list is the subset of records created with true, in creation order.
 * FastTutorials entries are all built with false and never enter it. GetTutorial searches only
 * Tutorials and returns the first record whose Name or Title equals the given string, or null.
 * MakeList has to run before any lookup, and running it again appends a second copy of every
 * record.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace ZaldaLio
{
    /// <summary>
    /// A tutorial popup record with public fields. Creating one does only the optional journal
    /// registration; the other two static lists are filled by MakeList, not by the constructor.
    /// </summary>
    public class Tutorial
    {
        /// <summary>
        /// Lookup key for GetTutorial. Every Name within Tutorials is distinct. "Presentation" also
        /// appears in FastTutorials, but that list is never searched, so
        /// GetTutorial("Presentation") returns the main-list record titled "Tutorial window".
        /// </summary>
        public string Name;
        /// <summary>
        /// Title is a lookup key too, because GetTutorial compares the argument against Title as
        /// well as Name. A new record that reuses another record's Name or Title would be shadowed
        /// by the earlier one.
        /// </summary>
        public string Title;
        public string Text;
        /// <summary>
        /// The constructor sets 300 for every record and MakeList passes no value for it, so all
        /// records built here share 300.
        /// </summary>
        public int Time;
        /// <summary>
        /// Main list searched by GetTutorial. Its order is MakeList's insertion order, starting
        /// with three intro records.
        /// </summary>
        public static List<Tutorial> Tutorials = new List<Tutorial>();
        /// <summary>
        /// Only the constructor fills this list, so it holds the records built with journal true,
        /// in creation order. They are the same instances stored in Tutorials, so editing a record
        /// through one list changes it in the other.
        /// </summary>
        public static List<Tutorial> JournalTutorials = new List<Tutorial>();
        /// <summary>
        /// Short standalone sequence that MakeList fills first. All its records are built with
        /// journal false, so none reach JournalTutorials, and GetTutorial never returns them.
        /// </summary>
        public static List<Tutorial> FastTutorials = new List<Tutorial>();

        /// <summary>
        /// The journal flag alone decides JournalTutorials membership. It is applied here, before
        /// the caller adds the record to any other list.
        /// </summary>
        public Tutorial(bool journal, string name, string title, string text)
        {
            Name = name;
            Title = title;
            Text = text;
            Time = 300;
            // Registration happens during construction, so a record the caller never adds to
            // Tutorials would still appear in JournalTutorials. Constructing the same content
            // twice adds two entries.
            if (journal) JournalTutorials.Add(this);
        }

        /// <summary>
        /// Linear scan of Tutorials that returns the first record whose Name or Title equals the
        /// argument. It returns null when none does, including before MakeList has run. For
        /// example, GetTutorial("CastingSpells") and GetTutorial("Using Abilities in battle") both
        /// return the same record.
        /// </summary>
        public static Tutorial GetTutorial(string name)
        {
            // The first match wins. If MakeList ran twice, the earlier copy of each record is
            // returned and the duplicate never is.
            foreach (Tutorial t in Tutorials)
                if (t.Name == name || t.Title == name) return t;
            // Null is the only not-found signal, so callers have to check for it before reading
            // any field.
            return null;
        }

        /// <summary>
        /// Builds every record in a fixed order: the fast sequence first, then the main list. Each
        /// constructor call runs before its Add, so JournalTutorials fills up as a side effect.
        /// Nothing prevents a second call, and that call would append a full second copy to all
        /// three lists.
        /// </summary>
        public static void MakeList()
        {
            // Fast sequence: ten records, all built with journal false. Its first Name repeats the
            // main list's first Name, and this causes no clash only because GetTutorial ignores
            // this list.
            FastTutorials.Add(new Tutorial(false, "Presentation", "Fast Tutorial", "This short tutorial will teach you the extreme basics of the game. Please play the official tutorial in the main menu to really learn the game, because this game is quite different than other games of the genre."));

            FastTutorials.Add(new Tutorial(false, "Controls", "Controls", "Press Tab to select the whole group. Rotate camera and zoom in/out with mouse wheel. The left-click far ahead to send the group there with AI activated (important.. Not right-click). This is the best way to travel."));

            FastTutorials.Add(new Tutorial(false, "Pause", "Pause", "You can Pause with space bar."));

            FastTutorials.Add(new Tutorial(false, "SelectionActions", "Selection & Actions", "Characters will fight automatically at the start of combat if you used left click to move the group. To change their target, select a single character by clicking on it's base, portrait or press key 1-5. Then give an order to attack an enemy (right-click on the enemy's base). Right click on the ground to send him there (like behind enemies for rear attack bonus). Attacking takes time, relative to the character's speed and weapon used."));

            FastTutorials.Add(new Tutorial(false, "Abilities", "Abilities", "Click on an Ability Button next to a portrait to use it, then Select a Target if needed. Hover the ability button to see a description. Abilities use Energy Points (EP), Blue bar next to portraits."));

            FastTutorials.Add(new Tutorial(false, "Injuries", "Injuries", "Injuries lower stats, so make injuries (x next to damage number) to weaken the enemy group. It's better to make many injuries to many enemies than focusing on 1 target at a time."));

            FastTutorials.Add(new Tutorial(false, "UseYourAbilities", "Use Your Abilities", "Use abilities as much as you can, use your EPs to the max (blue bar), it will regenerate quite rapidly. Don't just look your party fight. It's good to think of the best ways to use abilities... so don't just spam attacks."));

            FastTutorials.Add(new Tutorial(false, "UsingPotions", "Using Potions", "Use potions by clicking on a potion icon next to the HP/EP bar. Potions accelerate HP/EP regain, it's not instantaneous. Try to heal with abilities before using potions, though, it can be expansive."));

            FastTutorials.Add(new Tutorial(false, "VSWindow", "VS Window", "Select one character and hover an enemy's base to see a window with Attack time, Damage, critical %, etc. against this enemy."));

            // Last fast record. FastTutorials has no ordering key other than insertion order, so a
            // new step must be added at the position where it should appear.
            FastTutorials.Add(new Tutorial(false, "PlayFullTutorial", "Play Full Tutorial", "Please play the tutorial if you are interested to continue playing. This game has many particularities that make it different than other games and you'll have way more fun if you understand how it's systems work. You can also check the tutorial texts in the journal (J key)."));

            // Main list starts here. The first three records are built with journal false, so they
            // can be looked up by Name or Title but never appear in JournalTutorials.
            Tutorials.Add(new Tutorial(false, "Presentation", "Tutorial window", "This tutorial window will pop up and pause the game to explain how to play.  PRESS J any time to see the tutorials again. Click OK! to unpause and continue."));

            Tutorials.Add(new Tutorial(false, "Presentation2", "Read carefully everything", "ZaldaLio system ang gameplay is quite different from other games, so READ CAREFULLY THE WHOLE TEXT of EVERY POPUP. You will not understand the game if you click before reading the WHOLE TEXT of each popup. There is no useless text, every line has important info."));

            Tutorials.Add(new Tutorial(false, "DeactivatedOptions", "Most combat options are deactivated", "This tutorial deactivates most combat options, like abilities, potions and pause, and reactivate them as the tutorial advances."));

            // First record created with journal true. It becomes index 0 of JournalTutorials while
            // sitting at index 3 of Tutorials.
            Tutorials.Add(new Tutorial(true, "Camera", "Moving camera", "Move camera around by holding mouse wheel and moving the mouse. Zoom in and out by rolling mouse wheel. Playing without a mouse is really hard and not recommended."));

            // Built with false, so it sits between two journal records in Tutorials but is skipped
            // in JournalTutorials, where HPandEP follows Camera directly.
            Tutorials.Add(new Tutorial(false, "AdvanceOnRoad", "Advance on the Road", "Orient the camera to face the road ahead (east) and left-click once, far on the road to send the group there. They will go to the destination with melee characters in the front, ranged characters in the back, and use artificial intelligence when they meet an enemy. For the first fight, everything is deactivated, so just watch your adventurers fight." ));

            Tutorials.Add(new Tutorial(true, "HPandEP", "Hit points and Energy points", "Each character has Hit points (the red bar next to the portrait) and Energy points (blue bar). HP are for how much damage the character can take before dying, and EP for using abilities. EP lost will be regained as combat goes on."));

            // The two pages are consecutive and both use journal true, so they stay adjacent in
            // both lists. Inserting a record between them would also split them in
            // JournalTutorials.
            Tutorials.Add(new Tutorial(true, "TimeToAttack1", "Time for attack p.1", "Characters and enemies will take some time to make their attack. The time for each attack is determined by the character's speed stat against the enemie's movement (more on that later), and the weapon used by the character (heavier = slower)."));

            Tutorials.Add(new Tutorial(true, "TimeToAttack2", "Time for attack p.2", "For example, a slow warrior with a heavy weapon will take a lot of time to attack a very fast spider. A fast assassin with a dagger will attack very often an average or slow goblin, in comparison. The speed of combat may seem slow now but in bigger combats you might strugle keeping up with the pace of combat. Using abilities also accelerate combats a lot."));

            // The numeric ranges in this text are plain display strings; nothing in this class
            // computes or checks them.
            Tutorials.Add(new Tutorial(true, "DamageTexts", "Damage over the heads of characters", "The numbers over the heads of characters are damage points made with successful attacks or abilities. To give an idea, 1-3 = weak damage, 4-7 = average, 8-11 = high, 12+ = really heavy damage. Most enemies have from 25 to 50 HP, and damage takes off that amount of HP. At 0 HP they will die."));

            Tutorials.Add(new Tutorial(true, "Injuries1", "x in damage are injuries", "The x next to the damage numbers are injuries. Each injury gives -1 to all stats, and also makes lose HP over time."));

            Tutorials.Add(new Tutorial(true, "Injuries2", "Injuring many enemies is important in combat.", "Inflicting injuries to many enemies is a good way to weaken the group and make combat easier. Focussing attacks on one enemy is very often a bad tactic. Making as much damage (and injuries) as you can to the whole group and weaken the most dangerous enemies rapidly is way better."));

            Tutorials.Add(new Tutorial(true, "PassCursorOverEnemies", "Pass cursor over enemies for info", "Pass the cursor over an enemy's base to see it's power, remaining HP and injuries. Power comes from the stats and skills an enemy has. An average enemy at the beginning has 140 power, 200 is strong, 50 is very weak. Each injury takes off about 20 in power to an enemy." ));

            // Records announcing a state change (this one, the later ...Activated notices,
            // AutosaveGame and CombatDetails) are all built with false and reach only Tutorials.
            Tutorials.Add(new Tutorial(false, "HealedForTutorial", "The group is healed after combat", "The whole group will be healed or resurrected automatically after each combat in this tutorial, until potions and items are reactivated."));

            Tutorials.Add(new Tutorial(false, "SpellsActivated", "Abilities are now activated", "The most important part of any battle is the use of abilities. They are now activated, so you will only be able to use abilities in the next two fights, to focus on how to do it well."));

            Tutorials.Add(new Tutorial(true, "LeftClickForCombatMove", "Left-click for combat movements", "Now advance on the road again. To advance your group for exploration and future combat, it is a lot better to select the whole group (Tab) and Left-click (not right-click) far in the direction you want to go. Then your party characters will take position and travel where you sent them, and fight automatically by themselves when they meet enemies."));

            Tutorials.Add(new Tutorial(true, "CastingSpells", "Using Abilities in battle", "Use Abilities to gain a big advantage in battle. To use an ability, click on the ability's button next to the characters portraits, then if a red text appears down the screen, follow it's indications to select a target. You need Energy points to use the ability."));

            Tutorials.Add(new Tutorial(true, "SpellDescriptions", "Pass cursor over ability for description", "To see what an Ability can do in battle, take the time to read the small window that appears for a short description of it's effect and use, and how many EP it takes to use it. EP are slowly regained during combat, but characters with high EP will gain it much faster than ones with average EP. Lighter armors also help regaining EP faster."));

            Tutorials.Add(new Tutorial(true, "HitSpells", "Hit and shot abilities", "Hit and shot abilities (like crippling hit, heavy hit, precise shot, backstab, etc.) are activated simply by clicking on the ability's button, nothing more. It will immediately make an attack against the current character's combat target, with a special bonus from the ability (check the ability's description for that)."));

            // Paired pages again: both use journal true and sit adjacent in both lists.
            Tutorials.Add(new Tutorial(true, "EmpoweringSpells1", "Empowering Abilities p.1", "Empowering abilities (like Toughness, Evade, Speed, Precision, Protection, etc.) are used to get an edge on enemies, and can be used to make a character overpowered against an enemy's weakness. For exemple, a Evade ability can make a character almost untouchable if the enemies have low attack."));

            Tutorials.Add(new Tutorial(true, "EmpoweringSpells2", "Empowering Abilities p.2", "These abilities can also help a character adjust to certain combat situations, like improving defense/toughness when he is hurt to avoid dying, or improving accuracy when an enemy has very high defense, or damage against high armor and resistance."));

            Tutorials.Add(new Tutorial(true, "HealingDamageSpells", "Healing and Damage Abilities", "Healing and Damage (Magic bolt, Fireball, etc.) abilities are simple. Healing abilities will heal injuries, so heal abilities will help your injured warriors return to good combat condition. Damage abilities are sure to hurt enemies and will most likely cause injuries."));

            Tutorials.Add(new Tutorial(true, "UsefulInformations", "Alt and Hover for Useful Informations", "You can check the HPs and injuries of everyone in the screen by pressing ALT. Hover the cursor on a character or enemy to see an arrow pointing to it's current target and in the corner, a small window with it's spell effects with time remaining, and power between brackets."));

            // Built with false like the other activation notices. The journal record "Selection"
            // comes right after it.
            Tutorials.Add(new Tutorial(false, "SelectionActivated", "Selection and targetting activated", "Selection and targetting has been activated. You can now select characters individually and make them attack chosen targets. Remember, most of the time it is a bad tactic to send all your characters on a single target."));

            Tutorials.Add(new Tutorial(true, "Selection", "Tab to select all, 1-5 to select each", "Press Tab key to select all characters. Press 1 to 5 keys to select each character by it's position in the party, or left click on it's base or portrait. You can also hold click and make a square over the characters you want to select. Selected characters have a square around their portrait and have their coloured base highlighted."));

            Tutorials.Add(new Tutorial(true, "Rightclick", "Right click to send character with exact orders", "With Right click, the selected characters will attack the targetted enemy until it's dead or go to a place without attacking anyone on the way and do nothing arrived there. Use that to send a character to flanking position or with the entire group selected (Tab) for fleeing combat in a safe direction."));

            Tutorials.Add(new Tutorial(true, "DisplayEnemy", "Pass cursor over enemy with 1 character selected", "Passing the cursor over an enemy with a single character selected will show a small window. This will display the selected character's chances to hit the enemy, the damage he could do to it and the time for each attack. Use it to see which character is better against each enemy while combat is paused."));

            Tutorials.Add(new Tutorial(true, "BackstabEnemies", "Attacks from behind enemies are stronger", "Attacks from behind enemies are more effective, so placing your characters where they are not attacked from behind or where they can attack enemies from the back help a lot. It gives the attacker a bonus to speed, attack and damage. Rogues and assassin archetypes (or characters with backstab skill) are especially advantaged by this, so place them behind enemies often."));

            Tutorials.Add(new Tutorial(true, "EnemiesTargetNearby", "Enemies target those nearby", "Enemies will have a tendency to attack characters close to them, so put tougher warriors in the center of combats and near harder enemies, and rogues/assassins on the sides and away from heavy melee as much as possible. Provoke abilities are also good to make heavy warriors the target of dangerous attackers."));

            Tutorials.Add(new Tutorial(false, "AutosaveGame", "Game is saved every 15 seconds", "Your game is automatically saved every 15 seconds, except in combat. If the game ever crashes, your game will have been saved just before. Also, if the whole party dies, you will simply revive at the last resurrection point for a cost (about 300 silver at the start)."));

            Tutorials.Add(new Tutorial(false, "PotionsActivated", "Potions activated", "Potions have been activated. The number of each potion/item is indicated on the lower part of the screen. To use potions, left-click on the potion/item and select the target (portrait or character's base). Right-clicking will make the characters use potions when low in HP or EP, or resurrect all dead characters for life orbs."));

            Tutorials.Add(new Tutorial(true, "ResurrectCharacters", "Use life orb to resurrect character", "If your characters die in combat, they can be resurrected at the end of battles with a life orb. To do so, right click on the life orb down the screen and it will resurrect all the dead characters, or left click on life orb then click the one you want to bring back to life."));

            Tutorials.Add(new Tutorial(true, "FastTravelPoints", "Fast Travel Points", "All across the world, there are magical energy sources that permit fast travel. You must have discovered a travel point to travel there. Use your map (M key) and right click to get to a point you have discovered."));

            Tutorials.Add(new Tutorial(true, "PauseCombat", "Press spacebar to pause combats", "By pressing spacebar, you can pause the game and take the time to give orders to your characters."));

            Tutorials.Add(new Tutorial(true, "HealthPotions", "Using Health Potions", "To take a health potion, click on the red potion icon next to the HP bar of the character. Health Potions (red) are a good way to heal your characters in grave situations. Potions take time to make their effects, so do not wait to be too close to death to take them. They are a bit expensive, so don't abuse them. Healing abilities are better than health potions, but they are not always available."));

            Tutorials.Add(new Tutorial(true, "EnergyPotions", "Using Energy Potions", "To take an energy potion, click on the blue potion icon next to the EP bar of the character. Potions will help your characters regain EP (blue) a lot faster when they need to use many abilities rapidly. Again, potions are a bit expensive, so don't abuse them."));

            Tutorials.Add(new Tutorial(true, "AutomateSpells", "Automating Abilities", "Right click on an ability to make the character use it automatically at the start of battles (golden borders, click 1 time) or as much and as soon as he can in combat (silver border, click 2 times). Click again to remove automation. Some abilities cannot be automated. Abilities that can be automated generally boost the user or the party (marked Automatable in description window)."));

            // Built with false. The four combat-stat records after it use journal true, so in
            // JournalTutorials they follow AutomateSpells directly.
            Tutorials.Add(new Tutorial(false, "CombatDetails", "Understanding combat", "The next tutorials will explain how combat stats work. You do not need to understand these but it will help you a lot. There are 3 offensive stats (speed, attack, and melee damage/perception/Magic focus depending on weapon) and 3 defensive stats (movement, defense, resistance)."));

            // The figures in this text and the next three are literal strings, so they have to be
            // edited here by hand if the values they describe change.
            Tutorials.Add(new Tutorial(true, "AttackSpeed", "Attack Speed", "Attack speed is calculated with two stats : attacker's speed and defender's movement. Each point in speed the attacker has that is over or under the enemy's movement adds/substracts about 3% in attack speed. This timer will add up until it reaches the attack time for the weapon, then the character attacks."));

            Tutorials.Add(new Tutorial(true, "HitChances", "Hit or shot chances", "Attacks have 50% base chances to hit, then for each point of attacker's attack over the defender's defense it adds 1.5% chances to hit (substracts if under). This also affects the critical chances (which does more damage). Weapons attack and defense stats are added to these stats."));

            Tutorials.Add(new Tutorial(true, "Damage1", "Damage p.1", "There are three stats that can be used for damages, and this depends on the weapon the character or enemy uses. For melee weapons, the stat is Melee Damage, for bows and basic ranged weapons, it is Perception, and for magic staffs or wands, it is Magic Focus. Then weapon damage is added. Heavy weapons deal more damage but are slower."));

            Tutorials.Add(new Tutorial(true, "Damage2", "Damage p.2", "To calculate damage: Add the weapon's damage (random number from min to max) to the attacker's damage stat for his weapon. Then this is reduced by the hit character's resistance and armor. Divided by 5, it will give the final damage number. This might seem complex, but just keep in mind the basics : more damage with heavier weapons are needed to hurt tough enemies with armor."));

            // Built with false and placed between the combat-stat pages and the progression
            // records, so JournalTutorials runs straight from Damage2 to LearnNewSpells.
            Tutorials.Add(new Tutorial(false, "WindowsActivated", "Windows Activated", "You can now have access to these windows : Character stats and appearance (C key), inventory (I key), Abilities (S key), Map (M key) and Bestiary (B key). Each of these windows has a small window on the lower right part of the screen to explain how to use it."));

            Tutorials.Add(new Tutorial(true, "LearnNewSpells", "Learning new Abilities", "You can learn new abilities from teachers that you will find in villages. Each character can learn as many abilities as he wants (for a price), but has a maximum number ready for battle, which is 3 at the start. Press S key to open the abilities Window."));

            Tutorials.Add(new Tutorial(true, "LevelUp", "Level up characters", "Each time a character gains a level, he gets points for Traits, Stats and Skills, and at about every 3 levels, a new spell slot. Click on the + button next to traits, stats or skills numbers to raise them, and send the cursor over their name to see the descriptions of these traits and stats. Click on Add Skill to get a new skill or the + button to add 1 level."));

            Tutorials.Add(new Tutorial(true, "EquipmentsLevel", "Weapons, armors and some items have a level", "All equipments are equal in power at the same level. Each weapon is good for specific situations. Heavy armors protect more but makes energy regen slower. The level of each equipment is indicated by a small number in it's icon. Each piece of equipment has unique stats, and can have special properties, which are calculated in the level of the weapon (a basic level 3 shortsword is equal in power to a level 3 draining shortsword)."));

            // This Name uses a lowercase "for". GetTutorial compares with ==, so lookups are
            // case-sensitive and must match exactly.
            Tutorials.Add(new Tutorial(true, "RestfortheNight", "Rest for the Night with R key", "The night has now fallen and it is dark. If you want, you can make your party rest for the night by pressing the R key. Night and day has no influence on the game other than ambiance. If you wish, you can deactivate Day & Night cycle and weather in options menu."));

            // Last record. A record appended after it gets the next index in Tutorials and, if
            // built with true, the next index in JournalTutorials. Its Name and Title must differ
            // from all existing ones, or GetTutorial returns the earlier record instead.
            Tutorials.Add(new Tutorial(true, "Level4SpellSlot", "A character gain a new ability slot at level 4", "One of your characters has reached level 4, and he gained a new slot to ready an ability in combat. Characters gain new ability slots every 3 levels after that, plus 1 with each level in the Memory skill. Check the Spells window (S key) to see how many levels you need to gain for the next slot."));
        }
    }
}
