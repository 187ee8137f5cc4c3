/*
 * Holds the obstacles, waypoints and apt entries of the path map, and Clear empties all three
 * lists in place.
 */
using UnityEngine;
namespace ZaldaLio
{
	/// <summary>
	/// A map of 2D colliders in a scene, mimicing 3D scene
	/// </summary>
	public class PathMap
	{
		public BetterList<Obstacle> obstacles = new BetterList<Obstacle>();
		public BetterList<pnt> wpts = new BetterList<pnt>();
		public BetterList<apt> apts = new BetterList<apt>();
		
		public PathMap(){
			
		}
		public void Clear(){
			obstacles.Clear();
			wpts.Clear();
			apts.Clear();
		}
	}
	/// <summary>
	/// A map point: world position p, dir holding the corner's diagonal signs, an active flag,
	/// links to other points, and tst test positions.
	/// </summary>
	public class pnt{
		public Vector2 p;
		public Vector3 dir;
		public bool active;
		public apt apt;
		public BetterList<pnt> link = new BetterList<pnt>();
		public BetterList<Vector2> tst = new BetterList<Vector2>();
		
		public pnt(Vector2 v, Vector3 dr, bool act){
			p = v;
			dir = dr;
			active = act;
		}
	}
}
