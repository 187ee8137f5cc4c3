/*
 * Shield stats type with no fields, only an empty constructor.
 */
using System.Security.Cryptography;

namespace ZaldaLio
{
	public class ShieldStats
	{
	    public ShieldStats ()
		{
		}
	}
}
