/*
 * Base class for edit-mode generators that sit beside a ProcRock. Ticking bGenerate or bRemove
 * outside play mode runs the matching virtual hook once, and the flag is then cleared.
 */
using UnityEngine;

namespace Procedural
{
	[RequireComponent(typeof(ProcRock))]
	[ExecuteInEditMode]
	[AddComponentMenu("")]
	public class ProcGen : MonoBehaviour
	{
		public bool bGenerate;
		public bool bRemove;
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
			// Clears flags that were saved ticked, so they don't fire on load.
			bGenerate = false;
			bRemove = false;
		}

		void Update()
		{
			if(!Application.isPlaying)
			{
				if(bGenerate)
				{
					Generate();
					bGenerate = false;
				}

				if(bRemove)
				{
					Remove();
					bRemove = false;
				}
			}
		}

		public virtual void Generate() {}
		public virtual void Remove() {}
	}
}
