namespace ZaldaLio
{
	/// <summary>
	/// Item type codes of EquipModel.type. Weapon is also the index of the main weapon in
	/// Actor.EquipedW.
	/// </summary>
	public enum slot
	{
		Weapon = 1,
		Shield = 2,
		Armor = 3,
		Consumable = 5,
		Gem = 6,
		Ring = 8,
		Currency = 10
	}
}
