/*
 * Base class for vertex modifiers that sit beside a ProcRock. Subclasses override ModifyVertice to
 * move one vertex and ValueChanged to report edited settings. Outside play mode, start, enable,
 * disable, destroy and any reported change each set bUpdate on the rock.
 */
using UnityEngine;

namespace Procedural
{
	[RequireComponent(typeof(ProcRock))]
	[AddComponentMenu("")]
	[ExecuteInEditMode]
	public class ProcMod : MonoBehaviour
	{
		private ProcRock rock;
		
		protected ProcRock procRock
		{
			get
			{
				if(!rock)
					rock = GetComponent<ProcRock>();
				return rock;
			}
		}

		void Start()
		{
			if(!Application.isPlaying)
				UpdateRock();
		}

		void Update()
		{
			// ValueChanged is polled every editor frame, so it must be cheap.
			if(!Application.isPlaying && ValueChanged())
				UpdateRock();
		}

		void OnEnable()
		{
			if(!Application.isPlaying)
				UpdateRock();
		}

		void OnDisable()
		{
			if(!Application.isPlaying)
				UpdateRock();
		}

		void OnDestroy()
		{
			if(!Application.isPlaying)
				UpdateRock();
		}

		void UpdateRock()
		{
			if(!rock)
				rock = GetComponent<ProcRock>();
			if(rock)
				rock.bUpdate =	true;
		}

		public virtual Vector3 ModifyVertice(Vector3 vertex)
		{
			return vertex;
		}

		public virtual bool ValueChanged()
		{
			return false;
		}
	}
}
