// Stand-in for Unity's Bounds (headless engine replacement): only the members the scripts call.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Bounds
	{
		private Vector3 m_Center;
		private Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		public Vector3 center => m_Center;
		public Vector3 size => m_Extents * 2f;
		public Vector3 extents => m_Extents;
		public Vector3 min => m_Center - m_Extents;
		public Vector3 max => m_Center + m_Extents;
	}
}
