/*
 * Shield model with no fields, only an empty constructor.
 */
using UnityEngine;


namespace ZaldaLio
{
	public class ShieldModel
		
	{


		public ShieldModel ()
		{
		}
	}
}
