using UnityEngine;

namespace Procedural
{
	/// <summary>
	/// Seeded 3-D simplex noise, about -1..1. The permutation table is rebuilt from seed when the seed changes, so the
	/// same seed always gives the same field.
	/// </summary>
	public class SimplexNoise
	{
		public int seed;

		private int tableSeed;
		private int[] perm;

		private static readonly int[,] grad3 =
		{
			{ 1, 1, 0 }, { -1, 1, 0 }, { 1, -1, 0 }, { -1, -1, 0 },
			{ 1, 0, 1 }, { -1, 0, 1 }, { 1, 0, -1 }, { -1, 0, -1 },
			{ 0, 1, 1 }, { 0, -1, 1 }, { 0, 1, -1 }, { 0, -1, -1 }
		};

		private void BuildTable()
		{
			// Fisher-Yates shuffle of 0..255 driven by the seed, doubled to avoid wrapping indices.
			System.Random rnd = new System.Random( seed );
			int[] p = new int[256];
			for ( int i = 0; i < 256; i++ ) p[i] = i;
			for ( int i = 255; i > 0; i-- )
			{
				int j = rnd.Next( i + 1 );
				int t = p[i]; p[i] = p[j]; p[j] = t;
			}
			perm = new int[512];
			for ( int i = 0; i < 512; i++ ) perm[i] = p[i & 255];
			tableSeed = seed;
		}

		private static float Corner( int g, float x, float y, float z )
		{
			float t = 0.6f - x * x - y * y - z * z;
			if ( t < 0f ) return 0f;
			t *= t;
			return t * t * ( grad3[g, 0] * x + grad3[g, 1] * y + grad3[g, 2] * z );
		}

		public float Noise( float x, float y, float z )
		{
			if ( perm == null || tableSeed != seed ) BuildTable();

			// Skew the input space to find the simplex cell, then unskew its origin back.
			float s = ( x + y + z ) * Frac.oneThird;
			int i = Mathf.FloorToInt( x + s );
			int j = Mathf.FloorToInt( y + s );
			int k = Mathf.FloorToInt( z + s );
			float t = ( i + j + k ) * Frac.oneSixth;
			float x0 = x - ( i - t );
			float y0 = y - ( j - t );
			float z0 = z - ( k - t );

			// Which of the six tetrahedra of the cell holds the point.
			int i1, j1, k1, i2, j2, k2;
			if ( x0 >= y0 )
			{
				if ( y0 >= z0 ) { i1 = 1; j1 = 0; k1 = 0; i2 = 1; j2 = 1; k2 = 0; }
				else if ( x0 >= z0 ) { i1 = 1; j1 = 0; k1 = 0; i2 = 1; j2 = 0; k2 = 1; }
				else { i1 = 0; j1 = 0; k1 = 1; i2 = 1; j2 = 0; k2 = 1; }
			}
			else
			{
				if ( y0 < z0 ) { i1 = 0; j1 = 0; k1 = 1; i2 = 0; j2 = 1; k2 = 1; }
				else if ( x0 < z0 ) { i1 = 0; j1 = 1; k1 = 0; i2 = 0; j2 = 1; k2 = 1; }
				else { i1 = 0; j1 = 1; k1 = 0; i2 = 1; j2 = 1; k2 = 0; }
			}

			float x1 = x0 - i1 + Frac.oneSixth, y1 = y0 - j1 + Frac.oneSixth, z1 = z0 - k1 + Frac.oneSixth;
			float x2 = x0 - i2 + Frac.oneThird, y2 = y0 - j2 + Frac.oneThird, z2 = z0 - k2 + Frac.oneThird;
			float x3 = x0 - 0.5f, y3 = y0 - 0.5f, z3 = z0 - 0.5f;

			int ii = i & 255, jj = j & 255, kk = k & 255;
			float n = Corner( perm[ii + perm[jj + perm[kk]]] % 12, x0, y0, z0 )
				+ Corner( perm[ii + i1 + perm[jj + j1 + perm[kk + k1]]] % 12, x1, y1, z1 )
				+ Corner( perm[ii + i2 + perm[jj + j2 + perm[kk + k2]]] % 12, x2, y2, z2 )
				+ Corner( perm[ii + 1 + perm[jj + 1 + perm[kk + 1]]] % 12, x3, y3, z3 );

			// Scaled so the result stays within about -1..1.
			return 32f * n;
		}
	}
}
