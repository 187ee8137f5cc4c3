// Stand-in for Unity's Ray (headless engine replacement): only the members the scripts call.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Ray
	{
		private Vector3 m_Origin;
		private Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin => m_Origin;
		public Vector3 direction => m_Direction;

		public Vector3 GetPoint(float distance) => m_Origin + m_Direction * distance;
	}
}
