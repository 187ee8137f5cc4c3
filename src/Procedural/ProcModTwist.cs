using UnityEngine;

namespace Procedural
{
	[AddComponentMenu("Procedural/Rocks/Modifiers/Modifier - Twist")]
	[ExecuteInEditMode]
	public class ProcModTwist : ProcMod
	{
		private LastSettings lastSettings;
		
		public Vector3 twist = Vector3.zero;

		public override Vector3 ModifyVertice(Vector3 vertex)
		{
			// Each twist component is radians of turn per unit along that axis. For example,
			// twist.y 1 turns a vertex at height 0.5 by 0.5 rad.
			Vector3 twisted = vertex;
			float calcTwist;
			// Rotations apply in x, y, z order, each on the previous result, so that order shapes
			// the outcome. Zero axes are skipped.
			float widthCos, widthSin;

			//Rotate around x:
			if(twist.x != 0.0f)
			{
				//Calculate the twist:
				calcTwist = twisted.x * twist.x;
				
				//Calculate the cos and sin:
				widthCos = Mathf.Cos(calcTwist);
				widthSin = Mathf.Sin(calcTwist);
				
				//Rotate the vector around the x:
				twisted = new Vector3(twisted.x, twisted.y * widthCos + twisted.z * widthSin, twisted.z * widthCos - twisted.y * widthSin);
			}

			//Rotate around y:
			if(twist.y != 0.0f)
			{
				//Calculate the twist:
				calcTwist = twisted.y * twist.y;
				
				//Calculate the cos and sin:
				widthCos = Mathf.Cos(calcTwist);
				widthSin = Mathf.Sin(calcTwist);
				
				//Rotate the vector around the y:
				twisted = new Vector3(twisted.x * widthCos - twisted.z * widthSin, twisted.y, twisted.z * widthCos + twisted.x * widthSin);
			}

			//Rotate around z:
			if(twist.z != 0.0f)
			{
				//Calculate the twist:
				calcTwist = twisted.z * twist.z;
				
				//Calculate the cos and sin:
				widthCos = Mathf.Cos(calcTwist);
				widthSin = Mathf.Sin(calcTwist);
				
				//Rotate the vector around the z:
				twisted = new Vector3(twisted.x * widthCos - twisted.y * widthSin, twisted.y * widthCos + twisted.x * widthSin, twisted.z);
			}

			return twisted;
		}

		public override bool ValueChanged()
		{
			return lastSettings.Changed(this);
		}

		struct LastSettings
		{
			public Vector3 twist;

			public bool Changed(ProcModTwist obj)
			{
				bool changed = false;

				if(twist != obj.twist)
				{
					this.twist = obj.twist;
					changed = true;
				}


				return changed;
			}
		}	
	}
}
