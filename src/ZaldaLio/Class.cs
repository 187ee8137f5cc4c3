namespace ZaldaLio
{
	/// <summary>
	/// A character class (GD.MakeClasses). MainTrait and SecondTrait are trait indices of
	/// stat.TraitName (1 Strength .. 6 Magic). spells is filled by Spell.LoadList from the
	/// Powers/&lt;Name&gt;/ folder.
	/// </summary>
	public class Class
	{
		public string Name;
		public int MainTrait;
		public int SecondTrait;
		public BetterList<Spell> spells = new BetterList<Spell>();

		public Class(string name, int mainTrait, int secondTrait)
		{
			Name = name;
			MainTrait = mainTrait;
			SecondTrait = secondTrait;
		}

		/// <summary>
		/// The name: pchar.WriteChar writes the class this way and ReadChar finds it again with
		/// GD.GetClass.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
	}
}
