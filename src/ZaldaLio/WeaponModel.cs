/*
 * Base data for one weapon kind, copied into WeaponStats and used to pick attack animations.
 */
using UnityEngine;
using System.Collections.Generic;


namespace ZaldaLio
{
	/*
	  basic attributes for weapon,size damage,

	 */
  public class WeaponModel
  {

	public bool Ranged;
	public bool Backstab;
	public bool Magical;
	public bool Natural;

	public int Hands =1;
	public int Size =2;
	public int Batt;
	public int Bdef;

		public int holdhand = 1;
		public int timeatt = 10000;
		public float crit = 0.2f;
		public int dambase= 10;
		public int damrnd = 45;
		public int dtype1 = 1;
		public int dtype2 = 2;



		public string projectile;
		public string soundproj;
		public string soundimpact;


		public int Bdmg = 10;

		/// <summary>
		/// These are relative weights for spreading quality points: with 5, 5 and 5, each point is
		/// equally likely to raise attack, defense or damage.
		/// </summary>
		public int Catt= 5;
		public int Cdef= 5;
		public int Cdmg= 5;


		public string AnimCombat = "Combat1";

		public List<string> AnimAttacks = new List<string>();

		public List<string> Caregories = new List<string>();

    public WeaponModel()
    {

    }

	public bool HasCategory (string cat)
	{
		// Exact, case-sensitive match against each category.
		foreach (string s in Caregories)
		{
			if (s == cat)
				return true;
		}

		return false;
	}

		public string GetRandomAnimationName ()
		{
			// With an empty AnimAttacks list, any index throws.
			return AnimAttacks[mt.rnd(0,AnimAttacks.Count-1)];
		}

  }
}
