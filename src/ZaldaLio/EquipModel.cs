/*
 * Describes one kind of equipment. Its type code picks the sub-model the constructor builds (1
 * weapon, 3 armor, 5 item) and the pricing rule in GetValue, which GetLevel searches in order to
 * invert it.
 */
using UnityEngine;
using System.Collections.Generic;


namespace ZaldaLio
{
	public class EquipModel
	{
		public string Name;
		public string DisplayName;
		public string Achievement;
		public string meshname;
		public int type;
		public int CarType;
		public ArmorModel arm;
		public WeaponModel wpn;
		public ItemModel item;
		public string Description;
		public string customIcon;
		public int SilverValue;
		public int rank;

		public string GroupName = string.Empty;

		public List<string> Special = new List<string>();

		public bool Lootable = true;


		public EquipModel(string name, int tp, string displayname = "")
		{

			Name = name;
			// A model named Silver stops here, keeping type 0 and getting no display name or
			// sub-model.
			if (Name == "Silver")
				return;
			
			meshname =Name+".mesh";

			if (displayname != string.Empty)
				DisplayName = displayname;
			else
				DisplayName = Name;

			type = tp;
			if (type == 1)
				wpn = new WeaponModel ();
			if (type == 3)
				arm = new ArmorModel ();
			if (type == 5)
				item = new ItemModel (Name);
		}

		public int GetLevel(int value)
		{
			if (type == 1 || type == 2 || type == 3 || type == 8)
			{
				// Returns the level just below the first one priced above value; the result is 0
				// if level 1 already costs more or if nothing up to 40 does.
				for (int c = 1; c <= 40; c++)
				{
					if (GetValue(c)>value)
						return c-1;
				}
			}
			if (type == 5)
			{
				// Integer division: value 90 with SilverValue 10 gives 3.
				return value/SilverValue/3;
			}
			if (type == 6)
				return 0;
			else 
				return 0;
		}

		public int GetValue(int level, int number = 0)
		{
			int price = SilverValue;
			if (type == 1)
			{
				// Adds one step per level from 0: SilverValue 100 at level 1 gives 100+100+150 =
				// 350 before rounding.
				for (int r = 0; r <= level; r++)
				{
					price=price + (int)(SilverValue * (1+(0.5f*r)));
				}
				price = mt.Round(price,10);

			}
			if (type == 3)
			{
				for (int r = 0; r <= level; r++)
				{
					price=price + (int)(SilverValue * (1+(0.5f*r)));
				}
				price = mt.Round(price,10);
			}

			if (type == 5)
				
			{
				price = SilverValue * number;

				if (item.constantvalue==false)
					price= (int)(price*party.GetItemValueMultiplier(0));

			}

			if (type == 6)
				price = 500;

			if (type == 8)
			{
				// Starts at 1 with a 0.8 factor: SilverValue 100 at level 2 gives 100+180+260 =
				// 540.
				for (int r = 1; r <= level; r++)
				{
					price=price + (int)(SilverValue * (1+(0.8f*r)));
				}
				price = mt.Round(price,10);
			}

			return price;
		}

		public string GetIconName ()
		{
			if (customIcon != null)
				return customIcon;
			
			return Name+"Icon";
		}
	}
}
