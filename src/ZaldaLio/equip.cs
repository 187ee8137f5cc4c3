/*
 * Represents one owned piece of equipment: its model, quality, seed, stack count and CarEquip
 * entries, plus the weapon, armor or accessory stats built for it. Most constructors set the model
 * and a level, then call MakeEquip, which rolls a seed, may move levels from QualityLevel into a
 * CarEquip, and sets the display name. WriteEquip saves key and value line pairs that the
 * StreamReader constructor reads back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;


namespace ZaldaLio
{
	public class equip
	{
		public string name;
		public string displayname;
		public string prefix;
		public string suffix;
		public EquipModel model;

		public int QualityLevel;

		public int seed;

		public int Silver;

		public int Number;

		/// <summary>
		/// Equals QualityLevel plus the Levels of the attached CarEquip entries; pricing uses this.
		/// </summary>
		public int TotalLevel;

//Functional items

		public ArmorStats arm;

		public WeaponStats wpn;

		public AccessoryStats acc;

		public List<CarEquip> CarList = new List<CarEquip>();
	         
                
	public equip (string mod, int lvl)
	{

			model = AllEquipments.GetEquipmentModel (mod);

			if (model.type == 5)
				Number = lvl;
			else
				QualityLevel = lvl;
			MakeEquip ();
	}
	public equip (string mod)
	{
			model = AllEquipments.GetEquipmentModel (mod);


			MakeEquip (false);
	}
	public equip (EquipModel mdl)
	{
		model = mdl;
		QualityLevel = 0;
		MakeEquip(false);
	}

	public equip (EquipModel mdl, float value, bool a)
	{
		model = mdl;
		// The value is converted to a level; for type 5 the same conversion gives the stack size,
		// which is at least 1.
		QualityLevel = model.GetLevel ((int)value);

			if (model.type == 5) 
			{
				Number = model.GetLevel ((int)value); 
				if (Number == 0) 
					Number = 1;
			}


			MakeEquip ();
	}
	public equip (EquipModel mdl, int lvl)
	{
		model = mdl;
		QualityLevel = lvl;
		// Accessories get half the level, rounded down: 7 becomes 3.
		if (model.type == 8)
			QualityLevel /= 2;

			if (model.type == 5)
				Number = mt.rnd (2, 10);
			 
		MakeEquip ();
	}
	public equip (StreamReader file)
	{
		string astr;
		string bstr;

		string typ = string.Empty;


			bool break1 = false;
			string n = string.Empty;
			string m = string.Empty;
			int q = 0;
			int seed1 = 0;
			int num = 0;


			displayname = name;

			// Reads a key line and then a value line; unknown keys are skipped. The read after End
			// consumes the blank line that WriteEquip writes.
			while (break1 == false)
			{
				astr = file.ReadLine();
				bstr = file.ReadLine();

				if (astr == "name")
				{
					n = bstr;
				// A saved name HealPotion is mapped to Health_Potion.
				if (n== "HealPotion")
				 n = "Health_Potion";

				}

				if (astr == "model.Name")
				{
					m = bstr;

				}

				if (astr == "Qualitylevel")
				{
					q = int.Parse (bstr);
				}
				if (astr == "seed")
				{
					seed1 = int.Parse (bstr);
				
				}
				if (astr == "Number")
				{
					num = int.Parse (bstr);
				
				}

				if (astr == "Type")
				{
					typ = bstr;
				
				}

				if (astr == "CarEquip")
				{
					CarList.Add(new CarEquip(bstr));
				}



				if (astr == "End" || astr == null)
					break1 = true;
			}

			seed = seed1;

			// A saved Number of 0 marks a non-stacked equip, which is rebuilt from the model.Name
			// entry.
			if (num == 0)
			{
				EquipModel mdl = AllEquipments.GetEquipmentModel (m);

				if (n == string.Empty)
					n = mdl.Name;
				name = n;
				QualityLevel = q;
				
				model = mdl;
				// MakeEquip subtracted the CarEquip levels from QualityLevel, so adding them back
				// restores the full total.
				TotalLevel = QualityLevel;
				foreach(CarEquip c in CarList)
				{
					TotalLevel+=c.Levels;

				}


				displayname = mdl.DisplayName;

				if (mdl.wpn != null)
				{
					wpn = new WeaponStats ();
					// seed is already set above, so GetName rolls the same element the saved equip
					// had.
					displayname = wpn.GetName (this);
				}

				if (mdl.arm != null)
				{
					arm = new ArmorStats ();
				}

				// A Type entry marks an accessory, which is rebuilt with its saved suffix instead
				// of a random one.
				if (typ != string.Empty)
				{
					acc = new AccessoryStats ();
					acc.Type = typ;
					acc.MakeAccessory (QualityLevel);
					displayname = acc.GetName (model.Name);
				}
				if (seed1 > 0)
					seed = seed1;
				else
					seed = mt.rnd(2000);
		}

		// Stacked items take their model from the saved name, while the display name comes from
		// the model.Name entry.
		if (num > 0) 
			{
				EquipModel mdl = AllEquipments.GetEquipmentModel (m);
				name = n;

				displayname = mdl.DisplayName;
				Number = num;

				model = AllEquipments.GetEquipmentModel(n);
			}
			foreach(CarEquip c in CarList)
			{
				c.ApplyToName(this);
				
			}

	}



//----------------------- Function  ------------------------------

		public bool IsItem ()
		{
			if (model.item != null)
				return true;
		return false;
		}

		/// <summary>
		/// Counts all attached entries; t is not used.
		/// </summary>
		public int CountCar (int t)
		{
			return CarList.Count;
		}

		public string GetIconName ()
		{
			return model.GetIconName();

		}
		public void MakeEquip (bool special = true)
		{
			seed = mt.rnd (2000);
			// TotalLevel is set before any CarEquip levels leave QualityLevel, so it keeps the
			// full level.
			TotalLevel = QualityLevel;
			name = model.Name;
			displayname = model.DisplayName;
			
			if (model.wpn != null)
			{
				wpn = new WeaponStats ();
				
				// Only lootable, non-magical weapons with special set can gain a CarEquip. There
				// is one 10% roll per quality level, and CountCar stops further rolls after the
				// first success. Example: quality 5 and an entry with Levels 2 leave QualityLevel
				// at 3 while TotalLevel stays 5.
				if (model.Lootable && special && (!model.wpn.Magical))
				{
					for (int c = 0; c < QualityLevel; c++)
				{
					if (model.CarType > 0 && CountCar(1) == 0 && mt.rnd(1,100)<=10)
					{
						CarEquip ceq = new CarEquip(model.CarType);
						if (ceq.Levels <= QualityLevel && ceq.IsPossible(model))
						{
							QualityLevel-=ceq.Levels;
							CarList.Add(ceq);
						}
					}
				}
				}
			}
			if (wpn != null)
			{
				if (model.wpn.Magical)
					displayname = wpn.GetName (this);
			}

			if (model.arm != null)
			{
				arm = new ArmorStats ();
				if (special)
				{
					for (int c = 0; c < QualityLevel; c++)
					{
						if (model.CarType > 0 && CountCar (model.CarType) == 0 && mt.rnd(1,100)<=10)
						{
							// Armor checks model.CarType but always creates CarEquip(11).
							CarEquip ceq = new CarEquip(11);
							if (ceq.Levels <= QualityLevel && ceq.IsPossible(model))
							{
								QualityLevel-=ceq.Levels;
								CarList.Add(ceq);
							}
						}
					}
				}
			}

			if (model.type == 8)
			{
				acc = new AccessoryStats ();
				acc.ChooseRandom();
				acc.MakeAccessory(QualityLevel);
				displayname = acc.GetName (model.Name);
			}
			if (model.type == 6 && model.CarType>0)
			{
				// Type 6 models with a CarType always get that entry.
				CarList.Add(new CarEquip(model.CarType));
			}
			// CarEquip names are applied last, after displayname has its final base value.
			foreach(CarEquip c in CarList)
			{
				c.ApplyToName(this);
			
			
			}
		}
		public int GetValue()
		{
			return model.GetValue(TotalLevel, Number);
		}
		public string EquipString()
		{
			string strings = string.Empty;

			if (model.type == 1)
				strings = displayname +"|Lvl "+TotalLevel+ " Value "+GetValue();

			if (model.type == 3)
				strings = displayname +"|Lvl "+TotalLevel+ " Value "+GetValue();

			// Shows the per-unit price; a Number of 0 would divide by zero.
			if (model.type == 5)
				strings = displayname +" x "+Number+"|Value "+GetValue()+ " ("+GetValue()/Number+" each)";

			if (model.type == 6)
				strings = displayname +"|Value "+GetValue();

			if (model.type == 8)
				strings = displayname +"|Lvl "+TotalLevel+ " Value "+GetValue();



			return strings;
		}

		public void WriteEquip (StreamWriter file)
		{
			file.WriteLine ("name");
			file.WriteLine (name);

			if (model!=null)
			{
				file.WriteLine ("model.Name");
				file.WriteLine (model.Name);
			}

			file.WriteLine ("Qualitylevel");
			file.WriteLine (QualityLevel);
			file.WriteLine ("seed");
			file.WriteLine (seed);
			file.WriteLine ("Number");
			file.WriteLine (Number);

			// Only type 8 writes Type, and the loader treats that key as marking an accessory.
			if (model.type == 8)
			{
				file.WriteLine ("Type");
				file.WriteLine (acc.Type);
			}

			foreach (CarEquip cr in CarList)
			{
				file.WriteLine ("CarEquip");
				file.WriteLine (cr.Name);
			}

			file.WriteLine ("End");
			file.WriteLine ();
		}

	}
}
