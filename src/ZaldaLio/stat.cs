/*
 * Holds numeric codes for stats, damage types and traits, plus display strings indexed by those
 * codes. init allocates the name arrays and must run before MakeNames fills them. Codes start at
 * 1, so a code used with its own family's array gives its label: DamageName[Fire] is "Fire" and
 * StatsAbrev[MelDam] is "MDam".
 */
using UnityEngine;



namespace ZaldaLio
{
    public static class stat
    {
		//damage
        public static string[] DamageName;
		//projectiles
        public static string[] ProjName;
		//impacts
        public static string[] ImpactName;
		//Trait
        public static string[] TraitName;
        public static int      RandomDmg;

		//Stats
        public static int       HP = 1;
        public static int       EP = 2;
        public static int       Att = 3;
        public static int       Def = 4;
        public static int       MelDam = 5;
        public static int       Res = 6;
        public static int       Spd = 7;
        public static int       Mov = 8;
        public static int       Per = 9;
		public static int       MagPow = 10;
        public static int       MagDef = 11;
		
        /// <summary>
        /// Damage-type codes 1 to 11 index DamageName, ProjName and ImpactName; code 0 has only a
        /// damage name, "Direct".
        /// </summary>
        public static int      Slash = 1;
        public static int      Crush = 2;
        public static int      Pierce = 3;
        public static int      MagicDmg = 4;
        public static int      Fire = 5;
        public static int      Ice = 6;
        public static int      Electric = 7;
        public static int      Poison = 8;
        public static int      Acid = 9;
        public static int      Radiant = 10;
        public static int      Darkness = 11;

        /// <summary>
        /// Trait codes 1 to 6 index TraitName.
        /// </summary>
        public static int      Strength = 1;
        public static int      Resistance = 2;
        public static int      Agility = 3;
        public static int      Rapidity = 4;
        public static int      Wisdom = 5;
        public static int      Magic = 6;

        public static void init()
		{
            // Each array is sized one past its highest code, so index 0 is left unset by MakeNames
            // in every array but DamageName.
            DamageName = new string[12];
            ProjName = new string[12];
            ImpactName = new string[12];
            TraitName = new string[7];
            StatName = new string[12];
            StatsAbrev = new string[12];
            MakeNames();
		}
		
        /// <summary>
        /// Writes into arrays that init allocates; calling it first throws NullReferenceException
        /// because the arrays are still null.
        /// </summary>
        public static void MakeNames()
        {
			//Damages
			DamageName[0] = "Direct";
			DamageName[1] = "Slash";
			DamageName[2] = "Crush";
			DamageName[3] = "Pierce";
			DamageName[4] = "Magic";
			DamageName[5] = "Fire";
			DamageName[6] = "Ice";
			DamageName[7] = "Electric";
			DamageName[8] = "Poison";
			DamageName[9] = "Acid";
			DamageName[10] = "Radiant";
			DamageName[11] = "Darkness";
			//Projectiles
            ProjName[4] = "ArcaneProjectileTiny";
            ProjName[5] = "FireProjectileTiny";
            ProjName[6] = "FrostProjectileTiny";
            ProjName[7] = "LightningProjectileTiny";
            ProjName[8] = "PoisonProjectileTiny";
            ProjName[9] = "WaterProjectileTiny";
            ProjName[10] = "LightProjectileTiny";
            ProjName[11] = "ShadowProjectileTiny";
			//Impacts
            ImpactName[4] = "ArcaneImpactTiny";
            ImpactName[5] = "FireImpactTiny";
            ImpactName[6] = "FrostImpactTiny";
            ImpactName[7] = "LightningImpactTiny";
            ImpactName[8] = "PoisonImpactTiny";
            ImpactName[9] = "WaterImpactTiny";
            ImpactName[10] = "LightImpactTiny";
            ImpactName[11] = "ShadowImpactTiny";
			
			//Traits
            TraitName[1]="Strength";
            TraitName[2]="Stamina";
            TraitName[3]="Agility";
            TraitName[4]="Rapidity";
            TraitName[5]="Wisdom";
            TraitName[6]="Magic";

            StatName[1]="Hit Points";
            StatName[2]="Energy Points";
            StatName[3]="Attack";
            StatName[4]="Defense";
            StatName[5]="Melee Damage";
            StatName[6]="Resistance";
            StatName[7]="Speed";
            StatName[8]="Movement";
            StatName[9]="Perception";
            StatName[10]="Magic Power";
            // Code 11 (MagDef) is labelled "Magic Focus" and "MFoc".
            StatName[11]="Magic Focus";

            StatsAbrev[1]="HP";
            StatsAbrev[2]="EP";
            StatsAbrev[3]="Att";
            StatsAbrev[4]="Def";
            StatsAbrev[5]="MDam";
            StatsAbrev[6]="Res";
            StatsAbrev[7]="Spd";
            StatsAbrev[8]="Mov";
            StatsAbrev[9]="Per";
            StatsAbrev[10]="MPow";
            StatsAbrev[11]="MFoc";
        }

        /// <summary>
        /// Allocated by init along with the arrays declared at the top of the class.
        /// </summary>
        public static string[] StatName;
        public static string[] StatsAbrev;
	}
}
