/*
 * The empty Start and Update give this component no runtime behaviour.
 */
using UnityEngine;
using col = ZaldaLio.col;
using UnityEngine.AI;

namespace ZaldaLio
{
public class SightBlocker : MonoBehaviour 
{
		void Start()
		{}
		
		void Update()
		{
		
		}
}
}
