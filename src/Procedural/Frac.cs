/*
 * Shared float constants for one third, two thirds and one sixth.
 */
using UnityEngine;

namespace Procedural
{
	public class Frac
	{
		public const float oneThird = 0.33333333333333333333333333333333f;
		public const float twoThird = 0.66666666666666666666666666666667f;
		public const float oneSixth = 0.16666666666666666666666666666667f;
	}
}
