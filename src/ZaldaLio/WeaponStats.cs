/*
 * Derives a weapon's stats from its model and equip, and returns the weapon's silver value.
 * CalculateStats first resets the model-derived fields, so earlier calls do not carry over.
 * GetName calls it only to fill element.
 */
using System.Security.Cryptography;

namespace ZaldaLio
{
	public class WeaponStats
	{

		public int timeatt;
		public float crit;


		public int att;
		public int def;
		public int element;
		public int dambase= 10;
		public int damrnd = 45;
		public int dtype1 = 1;
		public int dtype2 = 2;

	    public WeaponStats()
	    {

	    }
		public int CalculateStats (equip eqp)
		{

			WeaponModel a = eqp.model.wpn;

			int tcdmg = a.Catt + a.Cdef +a.Cdmg;

		int chance = 0;

			dtype1 = a.dtype1;
			dtype2 = a.dtype2;
			att = a.Batt;
			def = a.Bdef;
			dambase = a.Bdmg;
			damrnd = a.damrnd;
			timeatt = a.timeatt;
			crit = a.crit;

			// Seeding before the draws ties the element and the point spread to eqp.seed. The
			// element draw comes first, so adding a draw before it shifts every later one.
			mt.SetSeed (eqp.seed);


			if (a.Magical)
			element =mt.srnd(4,11);

			int t = eqp.model.SilverValue;

			for (int c = 1; c <= eqp.QualityLevel; c++)
		  {
			// With weights 5, 5 and 5 the total is 15: a draw up to 5 raises att, up to 10 raises
			// def, and anything above that raises dambase.
			chance = mt.srnd(1,tcdmg);
		    if (chance <= a.Catt)
		    {
		      att++;
		    }
		    else if (chance <=a.Catt+a.Cdef)
		    {
		      def++;
		    }
		    else
		    {
		      dambase++;

		    }


		  }

		  for (int c = 1; c <= eqp.TotalLevel; c++)
		  t = (int)(t * AllEquipments.LevelMultiWpn);


			return mt.Round(t,10);
		}

		public string GetName (equip eqp)
		{
			string name = string.Empty;

			CalculateStats (eqp);

			WeaponModel a = eqp.model.wpn;

			name = eqp.model.DisplayName;

			// Magical weapons get the damage name for their element as a prefix.
			if (a.Magical)
			name = stat.DamageName[element] +" "+eqp.model.DisplayName;

			return name;
		}
	}
}
