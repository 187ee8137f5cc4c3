/*
 * Sets an item's effect, duration, strength and stack limit from its model name. Names not listed
 * keep a null EffectName, zero time and power, and a MaxStack of 20.
 */
using System.Security.Cryptography;

namespace ZaldaLio
{
	public class ItemModel
{

	public string EffectName;

		public float EffectTime;
		public float EffectPower;

		public int MaxStack = 20;


	public bool constantvalue;


	public ItemModel (string name)
	{

			if (name == "Health_Potion")
			{
			EffectName = "Health_Potion";
				EffectTime = 7;
				EffectPower = 45;
				MaxStack = 20;
			}
			if (name == "Energy_Potion")
			{
				EffectName = "Energy_Potion";
				EffectTime = 9;
				EffectPower = 45;
				MaxStack = 20;
			}

			if (name == "LifeOrb")
			{
				// LifeOrb's effect is named Resurrection rather than after the item.
				EffectName = "Resurrection";
				EffectTime = 4;
				EffectPower = 1;
				MaxStack = 20;
			}
			if (name == "TravelOrb")
			{
				EffectName = string.Empty;
				MaxStack = 20;
			}
			if (name == "CampingSupplies")
			{
				EffectName = string.Empty;
				MaxStack = 20;
			}
	}
}
}
