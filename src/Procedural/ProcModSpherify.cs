/*
 * Pulls each vertex, along its own direction, toward an ellipsoid whose radii are the rock's
 * half-size. A spherify of 0 leaves the mesh as it is and 1 fully rounds it.
 */
using System;
using UnityEngine;

namespace Procedural
{
	[AddComponentMenu("Procedural/Rocks/Modifiers/Modifier - Spherify")]
	[ExecuteInEditMode]
	public class ProcModSpherify : ProcMod
	{
		private LastSettings lastSettings;

		public float spherify;

		public override Vector3 ModifyVertice(Vector3 vertex)
		{
			Vector3 spherical = vertex;
			spherical.Normalize();
			spherical = Vector3.Scale(spherical, procRock.size * 0.5f);
			// Vector3.Lerp clamps spherify to 0..1.
			return Vector3.Lerp(vertex, spherical, spherify);
		}

		public override bool ValueChanged()
		{
			return lastSettings.Changed(this);
		}

		struct LastSettings
		{
			public float spherify;

			public bool Changed(ProcModSpherify obj)
			{
				bool changed = false;

				if(spherify != obj.spherify)
				{
					this.spherify = obj.spherify;
					changed = true;
				}


				return changed;
			}
		}	
	}
}
