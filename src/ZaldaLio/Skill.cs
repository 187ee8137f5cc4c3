/*
 * Defines a skill record and a static catalogue of skills. MakeSkillsList fills the shared static
 * lists with hard-coded templates: player skills go into SkillsList, and enemy traits with no
 * description go into EnemySkillsList. GetSkillNames reads those lists to build name lists for
 * callers. GetSkill turns a string such as "Sword LV2" into a leveled Skill by stripping the level
 * suffix and passing the bare name to the copying constructor, which fetches its template through
 * GD.GetSkill. Both lists are static and shared, so GetSkillNames returns nothing until
 * MakeSkillsList has run.
 */
using UnityEngine;
using System.Collections.Generic;


namespace ZaldaLio
{
    public class Skill
    {

        /// <summary>
        /// The name is also the lookup key. GetSkill passes it, minus any level suffix, to
        /// GD.GetSkill, and GetSkillNames returns these values.
        /// </summary>
        public string Name;
        /// <summary>
        /// This is the text GetHelpDescription shows. Enemy entries in MakeSkillsList never set it,
        /// so it stays null for them.
        /// </summary>
        public string DescriptionShort;
     
        /// <summary>
        /// The copying constructor copies this field, but MakeSkillsList never fills it in, so
        /// catalogue entries leave it null.
        /// </summary>
        public string Description;
        /// <summary>
        /// This is the current level, assigned only by the copying constructor. Catalogue templates
        /// and objects built with the empty constructor keep 0.
        /// </summary>
        public int Level;

        /// <summary>
        /// This is the price per level, as GetHelpDescription words it. A template with cost 4
        /// shows "Cost : 4 per Level".
        /// </summary>
        public int cost;
        public int silvercost;

        /// <summary>
        /// Any entry that never assigns max gets 3 from this initializer, so most catalogue skills
        /// cap at level 3 without saying so.
        /// </summary>
        public int max = 3;



        /// <summary>
        /// MakeSkillsList uses this constructor to build each template and then sets its fields one
        /// by one, so everything starts at its default: null strings, zero numbers and max 3.
        /// </summary>
        public Skill()
        {
           
        }

        /// <summary>
        /// Builds a leveled copy of a catalogue skill. The template comes from GD.GetSkill(name),
        /// and its name, descriptions, cost and max are copied field by field onto the new object.
        /// </summary>
        public Skill(string name, int lvl = 1)
        {
			Skill temp = GD.GetSkill(name);
			
            // When the lookup returns null, no field is assigned. The caller then gets a Skill
            // with a null Name, Level 0 and max 3 rather than an exception.
            if(temp != null)
            {
				Name = temp.Name;
				DescriptionShort = temp.DescriptionShort;
				Description = temp.Description;
				cost = temp.cost;
				max = temp.max;
                // lvl is stored as given and is not checked against max. GetSkill can pass up to
                // 5, even for a template whose max is 1.
                Level = lvl;
            }
        }

        /// <summary>
        /// Holds the player skill templates. MakeSkillsList clears and refills it, and
        /// GetSkillNames always includes these names.
        /// </summary>
        public static List<Skill> SkillsList = new List<Skill>();
        /// <summary>
        /// Holds the enemy-only traits. GetSkillNames includes them only when its flag is true, and
        /// MakeSkillsList appends to this list without clearing it.
        /// </summary>
        public static List<Skill> EnemySkillsList = new List<Skill>();
        public static List<Skill> PartySkillsList = new List<Skill>();

        public string GetHelpDescription()
        {
            // Joins four parts with "||" as the separator. For the Axe template the result is
            // "Axe||Cost : 4 per Level||Using axes, your Attack and Damage are increased by 1 per
            // level.||Max Level : 3". Enemy entries have a null DescriptionShort, and string
            // concatenation turns that into an empty segment.
            string s = Name + "||" + "Cost : " + cost + " per Level" +"||"+ DescriptionShort + "||" + "Max Level : " + max;            
            return s; 
        }

        /// <summary>
        /// Returns a new list of names in catalogue order: every SkillsList name first, then every
        /// EnemySkillsList name when enemies is true. Because the list is freshly built, a caller
        /// that changes it does not affect the catalogue. If MakeSkillsList has not run, the result
        /// is empty.
        /// </summary>
        public static List<string> GetSkillNames(bool enemies)
        {
            List<string> temp = new List<string>();


            // Player skills come first regardless of the flag, so their positions in the result
            // are the same whether or not enemy names are added.
            foreach (Skill skill in SkillsList)
            {
                temp.Add(skill.Name);
            }

            // With enemies set, the enemy names follow the player names. For example, the result
            // ends with "Large Effect Area", then "Mental Immunity", and so on.
            if (enemies == true)
            {
                foreach (Skill skill in EnemySkillsList)
                {
                    temp.Add(skill.Name);
                }

            }          

            return temp;
        
        }

        // ************************************  SKILLS LIST  ********************************  

        public static void MakeSkillsList()
        {
            // Only SkillsList is emptied before the templates are added. The enemy entries further
            // down are appended to whatever EnemySkillsList already holds, so each call adds
            // another set of them.
            SkillsList.Clear();

            // Each entry follows the same pattern: make a new Skill, set its name, short
            // description, cost and sometimes max, then add it. temp is reassigned each time, so
            // every list slot holds a separate object.
            Skill temp = new Skill();
            temp.Name = "Axe";
            temp.DescriptionShort = "Using axes, your Attack and Damage are increased by 1 per level.";
            temp.cost = 4;
            SkillsList.Add(temp);


            temp = new Skill();
            temp.Name = "Sword";
            temp.DescriptionShort = "Using swords, your Attack and Damage are increased by 1 per level.";
            temp.cost = 5;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Dagger";
            temp.DescriptionShort = "Using daggers, your Attack and Damage are increased by 1 per level.";
            temp.cost = 4;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Mace";
            temp.DescriptionShort = "Using maces, your Attack and Damage are increased by 1 per level.";
            temp.cost = 4;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Bow";
            temp.DescriptionShort = "Using bows, your Attack and Damage are increased by 1 per level.";
            temp.cost = 5;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Staff";
            temp.DescriptionShort = "Using staffs, your Attack and Damage are increased by 1 per level.";
            temp.cost = 5;
            SkillsList.Add(temp);


            temp = new Skill();
            temp.Name = "Backstab";
            temp.DescriptionShort = "Rear attacks adds 2 to attack and damage per level, but only with a dagger or a shortsword.";
            temp.cost = 7;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Stunning hits";
            temp.DescriptionShort = "Each successful melee hit has 2% chance per point of damage, per level, to stun the enemy for 5 seconds.";
            temp.cost = 4;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Critical hits";
            temp.DescriptionShort = "You have 10% more chances of critical hits and shots per level. (ex. 20% chances would become 22% at level 1)";
            temp.cost = 5;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Improved criticals";
            temp.DescriptionShort = "Increases the damage done by critical hits and shots by 20% of the normal critical damage bonus.";
            temp.cost = 5;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Accuracy";
            temp.DescriptionShort = "The character has 10% more chances to hit per level. 50% chances becomes 55% for level 1.";
            temp.cost = 9;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Dodge";
            temp.DescriptionShort = "The character has 10% less chances to be hit per level. 50% chances becomes 45% for level 1.";
            temp.cost = 9;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Melee speed";
            temp.DescriptionShort = "Time for melee attacks is reduced by 10% per level.";
            temp.cost = 9;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Ranged speed";
            temp.DescriptionShort = "Time for ranged attacks is reduced by 10% per level.";
            temp.cost = 9;
            SkillsList.Add(temp);


            temp = new Skill();
            temp.Name = "Endurance";
            temp.DescriptionShort = "Increase HP regain and decrease HP lost by injuries (bleeding) by 20% per level.";
            temp.cost = 2;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Toughness";
            temp.DescriptionShort = "Reduce the injuries that the character will receive from damage.";
            temp.cost = 5;
            // Assigning 3 here gives the same value as the field initializer. Toughness caps at
            // level 3 like any entry that leaves max alone.
            temp.max = 3;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Armored defense";
            temp.DescriptionShort = "Raise armor protection by 10% per level. (ex. Protection of 20 becomes 22 at level 1)";
            temp.cost = 8;
            // Armored defense caps at level 2, so buying it to the cap costs 2 × 8 = 16.
            temp.max = 2;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Armored combat";
            temp.DescriptionShort = "Decrease armor EP regain penality by 3% per level. (ex. 60% regain becomes 63% at level 1).";
            temp.cost = 4;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Injuring hits";
            temp.DescriptionShort = "Raise the number of injuries that enemies will receive from damage from the character's melee hits.";
            temp.cost = 5;
            temp.max = 3;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Injuring shots";
            temp.DescriptionShort = "Raise the number of injuries that enemies will receive from damage from the character's shots with bows.";
            temp.cost = 5;
            temp.max = 3;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Strong hits";
            temp.DescriptionShort = "Increase the damage done by the character's melee hits by 5% (from Melee Damage stat + weapon damage).";
            temp.cost = 9;
            temp.max = 2;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Powerful shots";
            temp.DescriptionShort = "Increase the damage done by the character's ranged attacks with bows by 5% (from Perception stat + bow's damage).";
            temp.cost = 9;
            temp.max = 2;
            SkillsList.Add(temp);


            temp = new Skill();
            temp.Name = "Combat Willpower";
            temp.DescriptionShort = "Each level in this skill will make the character ignore 1 injury for penality in stats.";
            temp.cost = 5;
            temp.max = 4;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Fearless";
            temp.DescriptionShort = "The character cannot be Scared (resists intimidation).";
            temp.cost = 1;
            // With max 1, Fearless is a single purchase at cost 1.
            temp.max = 1;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Combat alertness";
            temp.DescriptionShort = "Decrease the angle where enemies can rear attack the character in combat by 15% per level, and reduce enemies critical hit chances by 15% too.(ex. 20% critical chances would become 17% at level 1).";
            temp.cost = 3;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Extended range";
            temp.DescriptionShort = "Increase the range of ranged weapons in combat by 10% per level.";
            temp.cost = 4;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Stun resist";
            temp.DescriptionShort = "Reduce the time the character is stunned by 35% per level. Immune to stun at level 3.";
            temp.cost = 2;
            // Max 4 is set here, while the text speaks of immunity at level 3.
            temp.max = 4;
            SkillsList.Add(temp);



            temp = new Skill();
            temp.Name = "Scout sight";
            temp.DescriptionShort = "Increase the field of vision by 5% per level.";
            temp.cost = 3;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Sneak";
            temp.DescriptionShort = "Decrease the distance that enemies will see/hear the character by 10% per level. Good for scouting ahead and check an area for which enemies are there, without being spotted.";
            temp.cost = 4;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Sprint";
            temp.DescriptionShort = "Increase movement by 2 per level when in control mode (right click), mostly used to flee combat.";
            temp.cost = 2;
            SkillsList.Add(temp);


            temp = new Skill();
            temp.Name = "Warrior magic";
            temp.DescriptionShort = "Warrior abilities have a bonus of 2 power per level.";
            temp.cost = 3;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Fighter magic";
            temp.DescriptionShort = "Fighter abilities have a bonus of 2 power per level.";
            temp.cost = 3;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Rogue magic";
            temp.DescriptionShort = "Rogue abilities have a bonus of 2 power per level.";
            temp.cost = 3;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Archer magic";
            temp.DescriptionShort = "Archer abilities have a bonus of 2 power per level.";
            temp.cost = 3;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "White Mage magic";
            temp.DescriptionShort = "White Mage abilities have a bonus of 2 power per level.";
            temp.cost = 5;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Black Mage magic";
            temp.DescriptionShort = "Black Mage abilities have a bonus of 2 power per level.";
            temp.cost = 5;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Empowering magic";
            temp.DescriptionShort = "Abilities that increase traits, stats, or weapon damage have a bonus of 2 power per level. Check an ability's description to know it's cetegory.";
            temp.cost = 3;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Healing magic";
            temp.DescriptionShort = "Abilities that heal or regenerates have a bonus of 2 power per level. Check an ability's description to know it's cetegory.";
            temp.cost = 3;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Destruction magic";
            temp.DescriptionShort = "Abilities that deals damage have a bonus of 2 power per level. Check an ability's description to know it's cetegory.";
            temp.cost = 3;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Weakening magic";
            temp.DescriptionShort = "Abilities that decrease traits and stats have a bonus of 2 power per level. Check an ability's description to know it's cetegory.";
            temp.cost = 3;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Combat magic";
            temp.DescriptionShort = "Abilities that makes the character hit or shoot one or more enemies have a bonus of 2 power per level. Check an ability's description to know it's cetegory.";
            temp.cost = 3;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Summon magic";
            temp.DescriptionShort = "Abilities that makes the character summon creature in combat have a bonus of 2 power per level, ma. Check an ability's description to know it's cetegory.";
            temp.cost = 3;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Concentration";
            temp.DescriptionShort = "Improves the result of the random number for the power for abilities.";
            temp.cost = 4;
            // Concentration has the highest cap in the catalogue at 5. That matches the highest
            // suffix GetSkill recognises, " LV5".
            temp.max = 5;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Memory";
            temp.DescriptionShort = "The character can memorize 1 more ability per level.";
            temp.cost = 11;
            temp.max = 2;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Mental speed";
            temp.DescriptionShort = "Decrease time to regain access to abilities in combat by 10%.";
            temp.cost = 6;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Mental strength";
            temp.DescriptionShort = "Increase EP regain by 10% per level.";
            temp.cost = 7;
            SkillsList.Add(temp);

            temp = new Skill();
            temp.Name = "Large Effect Area";
            temp.DescriptionShort = "Increase the size of the area of effet abilities (like fireball, intimidate or volley) by 10% per skill level.";
            temp.cost = 3;
            temp.max = 3;
            SkillsList.Add(temp);

            // The enemy-only entries start here. They set only Name and cost, leaving no
            // description and the default max of 3, and they go into EnemySkillsList instead of
            // SkillsList.
            temp = new Skill();
            temp.Name = ("Mental Immunity");
            temp.cost = 8;
            EnemySkillsList.Add(temp);

            temp = new Skill();
            temp.Name = ("Stun Immunity");
            temp.cost = 10;
            EnemySkillsList.Add(temp);

            temp = new Skill();
            temp.Name = ("Bleed Immunity");
            temp.cost = 3;
            EnemySkillsList.Add(temp);

            temp = new Skill();
            temp.Name = ("Backstab Immunity");
            temp.cost = 12;
            EnemySkillsList.Add(temp);

            temp = new Skill();
            temp.Name = ("Undead");
            temp.cost = 15;
            EnemySkillsList.Add(temp);

            temp = new Skill();
            // The WeaponCar entries all cost 0.
            temp.Name = ("WeaponCar Magic");
            temp.cost = 0;

            EnemySkillsList.Add(temp);

            temp = new Skill();
            temp.Name = ("WeaponCar Fiery");
            temp.cost = 0;
            EnemySkillsList.Add(temp);

            temp = new Skill();
            temp.Name = ("WeaponCar Icy");
            temp.cost = 0;
            EnemySkillsList.Add(temp);

            temp = new Skill();
            temp.Name = ("WeaponCar Electric");
            temp.cost = 0;
            EnemySkillsList.Add(temp);

            temp = new Skill();
            temp.Name = ("WeaponCar Poisoned");
            temp.cost = 0;
            EnemySkillsList.Add(temp);

            temp = new Skill();
            temp.Name = ("WeaponCar Radiant");
            temp.cost = 0;
            EnemySkillsList.Add(temp);

            temp = new Skill();
            temp.Name = ("WeaponCar Dark");
            temp.cost = 0;
            EnemySkillsList.Add(temp);

        }
	
        
		
        /// <summary>
        /// Parses an optional level suffix from s and returns a leveled copy of the matching
        /// catalogue skill. If no suffix is found, the level is 1 and the whole string is used as
        /// the name. A null s throws when Contains is called.
        /// </summary>
        public static Skill GetSkill( string s)
        {
            // temps is the name with its suffix removed, and level starts at 1 for strings without
            // a suffix. Each check below reads and rewrites from the original s, not from temps,
            // so only the last matching suffix is removed.
            string temps = s;
            int level = 1;

            // Contains matches anywhere in the string, not only at the end. "Sword LV10" contains
            // " LV1", so it becomes "Sword0" at level 1.
            if (s.Contains(" LV1"))
            {
                temps = s.Replace(" LV1", string.Empty);
                level = 1;
            }

            // The checks run in ascending order and are not chained with else. If a string holds
            // more than one token, the highest matching level wins and only that token is
            // stripped.
            if (s.Contains(" LV2"))
            {
                temps = s.Replace(" LV2", string.Empty);
                level = 2;
            }

            if (s.Contains(" LV3"))
            {
                temps = s.Replace(" LV3", string.Empty);
                level = 3;
            }

            if (s.Contains(" LV4"))
            {
                temps = s.Replace(" LV4", string.Empty);
                level = 4;
            }

            if (s.Contains(" LV5"))
            {
                temps = s.Replace(" LV5", string.Empty);
                level = 5;
            }


            // Goes through the copying constructor, so the name must match what GD.GetSkill knows.
            // For "Sword LV2" the name passed is "Sword" and the level is 2. An unknown name gives
            // a Skill with a null Name.
            return new Skill(temps, level);



        }
        
    }
}
