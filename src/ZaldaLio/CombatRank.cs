namespace ZaldaLio
{
	/// <summary>
	/// Values of pchar.CombatRank, which is an int (-1 while undecided).
	/// </summary>
	public static class CombatRank
	{
		public const int Front = 0;
		public const int Middle = 1;
		public const int Rear = 2;
	}
}
