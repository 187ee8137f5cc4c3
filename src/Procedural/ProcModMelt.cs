/*
 * Melts the rock toward a horizontal plane. Each vertex is moved into a frozen rotation-and-scale
 * space taken from the transform, pulled toward meltOffset, spread outward, and moved back. The
 * frozen matrix is captured on first use or whenever saveSpace is ticked. The gizmo draws the melt
 * plane as a square in that same space.
 */
using UnityEngine;

namespace Procedural
{
	[ExecuteInEditMode]
	[AddComponentMenu("Procedural/Rocks/Modifiers/Modifier - Melt")]
	public class ProcModMelt : ProcMod
	{
		private LastSettings lastSettings;
		public bool meltPlane = true;

		public float meltOffset;
		public float spread;
		public float solidity = 0.5f;
		public float melt;

		public bool saveSpace;

		/// <summary>
		/// Identity means no space has been captured yet; OnDrawGizmos and ModifyVertice both
		/// capture it in that case.
		/// </summary>
		Matrix4x4 freezeSpace = Matrix4x4.identity;
			
		void OnDrawGizmos() {
			if(enabled && meltPlane) {
				if(saveSpace || freezeSpace.isIdentity) {
					FreezeSpace();
					saveSpace = false;
				}
		
				// Half the length of the rock's size vector serves as the gizmo square's
				// half-width and as the melt falloff radius.
				float meltRadius = procRock.size.magnitude * 0.5f;
				Gizmos.color = new Color(1f, 1f, 0f);
				Gizmos.matrix = transform.localToWorldMatrix * freezeSpace.inverse;

				Gizmos.DrawLine(new Vector3(-meltRadius, meltOffset, -meltRadius), new Vector3(-meltRadius, meltOffset, meltRadius));
				Gizmos.DrawLine(new Vector3(-meltRadius, meltOffset, meltRadius), new Vector3(meltRadius, meltOffset, meltRadius));
				Gizmos.DrawLine(new Vector3(meltRadius, meltOffset, meltRadius), new Vector3(meltRadius, meltOffset, -meltRadius));
				Gizmos.DrawLine(new Vector3(meltRadius, meltOffset, -meltRadius), new Vector3(-meltRadius, meltOffset, -meltRadius));
			}
		}

		public override Vector3 ModifyVertice(Vector3 vertex)
		{
			if(saveSpace || freezeSpace.isIdentity)
			{
				FreezeSpace();
				saveSpace = false;
			}

			float meltRadius = procRock.size.magnitude * 0.5f;
			Vector3 vertexTrans = TransformPoint(vertex, false);
	
			Vector2 planeVertex = new Vector2(vertexTrans.x, vertexTrans.z);
			// Horizontal distance over the radius, clamped to 0..1 and squared, so it is 0 on the
			// centre axis and 1 at or beyond the radius.
			float dist = Mathf.Pow(Mathf.Clamp01(planeVertex.magnitude / meltRadius), 2);
	
			// Solidity blends uniform melt with edge-weighted melt. With melt 1 and solidity 0.5,
			// a centre vertex gets 0.5 and an edge vertex gets 1.
			float applyMelt = Mathf.Clamp01(melt * (dist * solidity + (1f - solidity)));
			planeVertex *= (1f + applyMelt * spread);
	
			// Height is pulled toward the plane while x and z are pushed outward by up to spread
			// times their distance.
			vertexTrans.y = Mathf.Lerp(vertexTrans.y, meltOffset, applyMelt);
			vertexTrans.x = planeVertex.x;
			vertexTrans.z = planeVertex.y;
	
			return TransformPoint(vertexTrans, true);
		}

		public override bool ValueChanged()
		{
			return lastSettings.Changed(this);
		}

		void FreezeSpace() {
			freezeSpace = transform.localToWorldMatrix;
			// Zeroing the translation and bottom row leaves only rotation and scale.
			freezeSpace.m03 = freezeSpace.m13 = freezeSpace.m23 = freezeSpace.m30 = freezeSpace.m31 = freezeSpace.m32 = 0f;
			freezeSpace.m33 = 1f;
		}

		Vector3 TransformPoint(Vector3 point, bool useInverse) {
			return (useInverse ? freezeSpace.inverse : freezeSpace).MultiplyPoint3x4(point);
		}

		struct LastSettings
		{
			public bool meltPlane;
			public float meltOffset, spread, solidity, melt;
			public bool saveSpace;

			public bool Changed(ProcModMelt obj)
			{
				bool changed = false;

				if(meltPlane != obj.meltPlane)
				{
					this.meltPlane = obj.meltPlane;
					changed = true;
				}


				if(meltOffset != obj.meltOffset)
				{
					this.meltOffset = obj.meltOffset;
					changed = true;
				}

				if(spread != obj.spread)
				{
					this.spread = obj.spread;
					changed = true;
				}

				if(solidity != obj.solidity)
				{
					this.solidity = obj.solidity;
					changed = true;
				}

				if(melt != obj.melt)
				{
					this.melt = obj.melt;
					changed = true;
				}

				if(saveSpace != obj.saveSpace)
				{
					this.saveSpace = obj.saveSpace;
					changed = true;
				}


				return changed;
			}
		}	
	}
}
