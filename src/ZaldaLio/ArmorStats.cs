/*
 * Rolls an armor's protection from its equip's seed and returns the armor's silver value.
 */
using System.Security.Cryptography;

namespace ZaldaLio
{
public class ArmorStats
{
		public int ProtectBase; //18
		public int ProtectMax; //23
		public int EPregen; //100

	    public ArmorStats()
	    {

	    }
		public int CalculateStats (equip eqp)
		{
		  mt.SetSeed (eqp.seed);

		  int t = eqp.model.SilverValue;

		  ArmorModel a = eqp.model.arm;


		  ProtectBase = a.ProtectBase;
		  ProtectMax = a.ProtectMax;
          EPregen = a.EPregen;

		  // Each quality point raises ProtectBase, or ProtectMax when the roll is 2 or base
		  // already equals max.
		  for (int sa = 1; sa <= eqp.QualityLevel; sa++)
		  {
			  int rr = mt.srnd(1,2);
			  if (rr == 1 && ProtectBase<ProtectMax)
			  {
				  ProtectBase++;
			  }
			  else
			  {
				  ProtectMax++;

			  }
		 }




		  // The value is scaled by LevelMultiArm once per total level and truncated to int at each
		  // step.
		  for (int c = 1; c <= eqp.TotalLevel; c++)
		  t = (int)(t * AllEquipments.LevelMultiArm);


			return mt.Round(t,10);
		}
}
}
