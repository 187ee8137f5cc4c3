/*
 * Builds physics for the rock. It adds or removes a Rigidbody, then regenerates the rock at this
 * component's own segment counts and copies that mesh into a separate collision mesh for a
 * MeshCollider. It then regenerates the rock again at the rock's original counts. Because the
 * rock's segment fields are borrowed and then restored, the rendered mesh keeps its resolution
 * while the collider can use a different one. Remove deletes both the MeshCollider and the
 * Rigidbody.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Procedural
{
	[AddComponentMenu("Procedural/Rocks/Generators/Generator - Physics")]
	[ExecuteInEditMode]
	public class ProcGenPhys : ProcGen
	{
		public bool bRigidbody;
		public int widthSegments = 4;
		public int lengthSegments = 4;
		public int heightSegments = 4;

		Mesh collisionMesh;

		public override void Generate()
		{
			base.Generate();

			if(bRigidbody)
			{
				Rigidbody colliderRigid = this.procRock.gameObject.GetComponent<Rigidbody>();
				if(!colliderRigid)
					colliderRigid = this.procRock.gameObject.AddComponent<Rigidbody>();
					
			}
			else
			{
				// Destroy is deferred and meant for play mode; DestroyImmediate is used in the
				// editor.
				if(Application.isPlaying) UnityEngine.Object.Destroy(procRock.GetComponent<Rigidbody>()); else UnityEngine.Object.DestroyImmediate(procRock.GetComponent<Rigidbody>());
			}
			
			MeshCollider colliderMesh = this.procRock.gameObject.GetComponent<MeshCollider>();
			if(!colliderMesh)
				colliderMesh = this.procRock.gameObject.AddComponent<MeshCollider>();

			int tSegW = procRock.widthSegments;
			int tSegL = procRock.lengthSegments;
			int tSegH = procRock.heightSegments;

			procRock.widthSegments = widthSegments;
			procRock.lengthSegments = lengthSegments;
			procRock.heightSegments = heightSegments;

			procRock.GenerateRock();

			// The collision mesh is kept and cleared rather than recreated, so repeated Generate
			// calls reuse one Mesh object.
			if(!collisionMesh)
			{
				collisionMesh = new Mesh();
				collisionMesh.name = "Collision Mesh";
			}
			else
			{
				collisionMesh.Clear();
			}
			collisionMesh.vertices = procRock.GetMesh().vertices;
			collisionMesh.normals = procRock.GetMesh().normals;
			collisionMesh.uv = procRock.GetMesh().uv;
			collisionMesh.triangles = procRock.GetMesh().triangles;
			colliderMesh.sharedMesh = collisionMesh;
			
			// Convex follows bRigidbody because Unity needs a convex MeshCollider on a
			// non-kinematic Rigidbody.
			if(bRigidbody)
				colliderMesh.convex = true;
			else
				colliderMesh.convex = false;

			// Restoring the counts before the second GenerateRock returns the visible mesh to its
			// own resolution.
			procRock.widthSegments = tSegW;
			procRock.lengthSegments = tSegL;
			procRock.heightSegments = tSegH;
			
			procRock.GenerateRock();
		}

		public override void Remove()
		{
			base.Remove();
			if(Application.isPlaying) UnityEngine.Object.Destroy(procRock.GetComponent<MeshCollider>()); else UnityEngine.Object.DestroyImmediate(procRock.GetComponent<MeshCollider>());
			if(Application.isPlaying) UnityEngine.Object.Destroy(procRock.GetComponent<Rigidbody>()); else UnityEngine.Object.DestroyImmediate(procRock.GetComponent<Rigidbody>());
		}
	}
}
