// Stand-in for Unity's Rect (headless engine replacement): only the members the scripts call.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Rect
	{
		private float m_XMin;
		private float m_YMin;
		private float m_Width;
		private float m_Height;

		public Rect(float x, float y, float width, float height)
		{
			m_XMin = x;
			m_YMin = y;
			m_Width = width;
			m_Height = height;
		}

		public float x => m_XMin;
		public float y => m_YMin;
		public float width => m_Width;
		public float height => m_Height;
		public float xMin => m_XMin;
		public float yMin => m_YMin;
		public float xMax => m_Width + m_XMin;
		public float yMax => m_Height + m_YMin;

		public bool Contains(Vector2 point) => point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
	}
}
