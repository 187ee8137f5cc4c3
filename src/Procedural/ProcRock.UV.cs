using UnityEngine;

namespace Procedural
{
	public partial class ProcRock
	{
		/// <summary>
		/// Unwrap layout: the six cube sides (0 bottom, 1 top, 2 and 3 along z, 4 and 5 along x) sit in a grid of
		/// three columns and two rows. offset is the low corner of the side's cell and uvSize its high corner, each
		/// inset by half of uvSpacing, so neighbouring cells keep uvSpacing between them.
		/// </summary>
		void GenerateUVBounds( int side, ref Vector2 offset, ref Vector2 uvSize )
		{
			float col = side % 3;
			float row = side / 3;
			float inset = uvSpacing * 0.5f;

			offset = new Vector2( col * Frac.oneThird + inset, row * 0.5f + inset );
			uvSize = new Vector2( ( col + 1f ) * Frac.oneThird - inset, ( row + 1f ) * 0.5f - inset );
		}
	}
}
