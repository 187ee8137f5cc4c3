namespace ZaldaLio
{
	/// <summary>
	/// A character class (GD.MakeClasses). spells is filled by Spell.LoadList from the
	/// Powers/&lt;Name&gt;/ folder.
	/// </summary>
	public class Class
	{
		public string Name;
		public BetterList<Spell> spells = new BetterList<Spell>();

		public Class(string name, int mainTrait, int secondTrait)
		{
			Name = name;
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
