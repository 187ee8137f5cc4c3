/*
 * Per-model armor data: the protection and EPregen defaults that ArmorStats copies as starting
 * values, plus name and part lists.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Security.Cryptography;

namespace ZaldaLio
{
	public class ArmorModel
	{
		public bool Natural;

		public int ProtectBase = 18;
		public int ProtectMax = 23;
		public int EPregen = 100;


		public List<string> objnames = new List<string>();
		public List<string> objmats = new List<string>();

		public List<string> objnamesfem = new List<string>();


		public List<string> BaseParts = new List<string>();

		/// <summary>
		/// Ten slots, each null until filled.
		/// </summary>
		public List<string>[] Parts =new List<string>[10];



		public ArmorModel ()
		{
		}
	}
}
