/*
 * Shears the rock: x and z shift with height and y shifts with depth, by half the skew at one face
 * and minus half at the other.
 */
using UnityEngine;

namespace Procedural
{
	[ExecuteInEditMode]
	[AddComponentMenu("Procedural/Rocks/Modifiers/Modifier - Skew")]
	public class ProcModSkew : ProcMod
	{
		private LastSettings lastSettings;

		public Vector3 skew = Vector3.zero;

		public override Vector3 ModifyVertice(Vector3 vertex)
		{
			Vector3 mod = vertex;
			Vector3 halfSkew = skew * 0.5f;
			// The Lerp parameter maps -size/2..size/2 to 0..1, so with skew.x 2 a bottom vertex
			// moves +1 and a top vertex -1.
			mod.x += Mathf.Lerp(halfSkew.x, -halfSkew.x, (mod.y / procRock.size.y + 0.5f));
			mod.y += Mathf.Lerp(halfSkew.y, -halfSkew.y, (mod.z / procRock.size.z + 0.5f));
			mod.z += Mathf.Lerp(halfSkew.z, -halfSkew.z, (mod.y / procRock.size.y + 0.5f));
			return mod;
		}
		
		public override bool ValueChanged()
		{
			return lastSettings.Changed(this);
		}
		

		struct LastSettings
		{
			public Vector3 skew;
			
			public bool Changed(ProcModSkew obj)
			{
				bool changed = false;
				
				if(skew != obj.skew)
				{
					this.skew = obj.skew;
					changed = true;
				}
				
				return changed;
			}
		}	
	}
}
