/*
 * Mirrors one obstacle as flat 2D box colliders. pmGO holds the pathfinding box, and when the
 * obstacle blocks sight, smGO holds a second box on layer 1. The obstacle is built either from a
 * position, size and rotation, or from a 3D object and its BoxCollider. Each constructor ends with
 * FindPoints, which places four corners and four waypoints on the pathfinding box. TestCorners can
 * then switch waypoints off, and MakeParent files the objects under per-quad parents.
 */
using UnityEngine;
namespace ZaldaLio
{
	public class Obstacle
	{
		public GameObject pmGO;
		public GameObject smGO;
		public GameObject baseGO;
		public GameObject parent;
		public BoxCollider Col3D;
		public BoxCollider2D Col2Dpf;
		public BoxCollider2D Col2Dsight;
		/// <summary>
		/// Index order matches FindPoints: 0 is (+,+), 1 is (+,-), 2 is (-,-) and 3 is (-,+) in the
		/// box's local axes, and wpt[n] belongs to cor[n].
		/// </summary>
		public pnt[] wpt = new pnt[4];
		public pnt[] cor = new pnt[4];
		public bool BlockSight;
		public bool Active;
		public Vector2 p;
		public Vector2 sz;
		
		public Obstacle(Vector2 pos, Vector2 size, float rot = 0, bool sight = false) {
			p = pos;
			sz = size;
			BlockSight = sight;
			pmGO = new GameObject();
			pmGO.transform.position = pos;
			pmGO.transform.eulerAngles = new Vector3(0,0,rot);
			Col2Dpf = pmGO.AddComponent<BoxCollider2D>();
			Col2Dpf.size = size;
			
			if(BlockSight){
				smGO = new GameObject();
				smGO.layer = 1;
				smGO.transform.position = pos;
				smGO.transform.eulerAngles = new Vector3(0,0,rot);
				Col2Dsight = smGO.AddComponent<BoxCollider2D>();
				Col2Dsight.size = size;
			}
			
			FindPoints();
		}
		public Obstacle(GameObject go, BoxCollider box){
			baseGO = go;
			if(baseGO.GetComponent<SightBlocker>() != null){
				BlockSight = true;
			}
			Col3D = box;
			
			pmGO = new GameObject();
			pmGO.name = baseGO.name;
			pmGO.transform.position = mt.V3toV2(baseGO.transform.position);
			p = pmGO.transform.position;
			// The 3D yaw around y becomes a 2D z rotation of 180 minus the yaw; the sight object
			// repeats the same transform so both boxes line up.
			pmGO.transform.eulerAngles = new Vector3(0,0,180 - baseGO.transform.rotation.eulerAngles.y);
			pmGO.transform.localScale = mt.V3toV2(baseGO.transform.lossyScale);
			Col2Dpf = pmGO.AddComponent<BoxCollider2D>();
			Col2Dpf.offset = mt.V3toV2(-Col3D.center);
			Col2Dpf.size = mt.V3toV2(Col3D.size);
			// The padding is added in local units, so after localScale it grows with the object's
			// scale; the corners and waypoints from FindPoints sit on this padded edge.
			Col2Dpf.size += new Vector2(0.4f,0.4f);
			
			if(BlockSight){
				smGO = new GameObject();
				smGO.name = baseGO.name;
				smGO.layer = 1;
				smGO.transform.position = mt.V3toV2(baseGO.transform.position);
				smGO.transform.eulerAngles = new Vector3(0,0,180 - baseGO.transform.rotation.eulerAngles.y);
				smGO.transform.localScale = mt.V3toV2(baseGO.transform.lossyScale);
				Col2Dsight = smGO.AddComponent<BoxCollider2D>();
				Col2Dsight.offset = mt.V3toV2(-Col3D.center);
				Col2Dsight.size = mt.V3toV2(Col3D.size);
				Col2Dsight.size += new Vector2(0.1f,0.1f);
			}
			
			FindPoints();
		}
		
		public void MakeParent()
		{
			GameObject par;
			// Looks up a child named by ParentString, e.g. "Quad 2 3"; a newly made parent is also
			// stored in pf.parent at the same quad indices.
			Transform gp = pf.pmgo.transform.Find(ParentString());
			
			
			if(gp == null){
				par = new GameObject(ParentString());
				pf.parent[quadX(), quadY()] = par;
				par.transform.parent = pf.pmgo.transform;
			} else {
				par = gp.gameObject;
			}
			pmGO.transform.parent = par.transform;
			parent = par;
			
			// Sight objects go directly under pf.smgo rather than under a quad parent.
			if(BlockSight){
				gp = pf.smgo.transform;
				smGO.transform.parent = pf.smgo.transform;
			}
		}
		public string ParentString()
		{
			return "Quad " + quadX().ToString() + " " + quadY().ToString();
		}
		
		//Get the 32x32 tile coordinates of this obstacle
		public int quadX(){
			// Example: x = 70 gives 70/32 = 2.1875, which is passed to mt.Clamp with bounds 0 and
			// 7 and truncated to 2.
			return (int)mt.Clamp(pmGO.transform.position.x / 32f, 0f, 7f);
		}
		public int quadY(){
			return (int)mt.Clamp(pmGO.transform.position.y / 32f, 0f, 7f);
		}
		
		public void FindPoints()
		{
			cor[0] = MakeCorner(1,1);
			cor[1] = MakeCorner(1,-1);
			cor[2] = MakeCorner(-1,-1);
			cor[3] = MakeCorner(-1,1);
			wpt[0] = MakeWayPoint(1,1);
			wpt[1] = MakeWayPoint(1,-1);
			wpt[2] = MakeWayPoint(-1,-1);
			wpt[3] = MakeWayPoint(-1,1);
		}
		
		public void TestCorners()
		{
			for(int n = 0; n < 4; n++){
				pnt cr = cor[n];
				foreach(Vector2 l in cr.tst){
					// Layer mask 1 selects layer 0, where pmGO boxes stay because their layer is
					// never set, so smGO objects on layer 1 are not tested. The test points lie
					// outside this box's own edge, so only another collider can disable wpt[n].
					if(Physics2D.OverlapPoint(l,1) != null){
						wpt[n].active = false;
					}
				}
			}
		}
		
		public pnt MakeWayPoint(float mx, float my){
			// Pushes the corner 0.15 local units further out on both axes before TransformPoint.
			// With pos (10,5), size (2,4), no rotation and scale 1, corner (1,1) lands at (11,7)
			// and its waypoint at (11.15,7.15).
			Vector2 c = localv(mx,my) + new Vector2(mx * 0.15f, my * 0.15f);
			Vector2 p = worldpos(c);
			return new pnt(p, new Vector2(mx,my), true);
		}
		public pnt MakeCorner(float mx, float my){
			Vector2 c = localv(mx,my);
			Vector2 p = worldpos(c);
			pnt cr = new pnt(p, new Vector2(mx,my), true);
			Vector2 l = cr.p;
			
			float r = 0.1f;
			
			cr.tst.Clear();
			
			// Each corner gets three test points 0.1 world units away along diagonals, leaving out
			// the one that points into the box; worlddir uses TransformDirection, so scale does
			// not change that distance.
			if(cr.dir.x > 0 && cr.dir.y > 0){
				cr.tst.Add(l + worlddir(1,-1)	* r);
				cr.tst.Add(l + worlddir(1,1)	* r);
				cr.tst.Add(l + worlddir(-1,1)	* r);
			}if(cr.dir.x > 0 && cr.dir.y < 0){
				cr.tst.Add(l + worlddir(1,-1)	* r);
				cr.tst.Add(l + worlddir(1,1)	* r);
				cr.tst.Add(l + worlddir(-1,-1)	* r);
			}if(cr.dir.x < 0 && cr.dir.y < 0){
				cr.tst.Add(l + worlddir(1,-1)	* r);
				cr.tst.Add(l + worlddir(-1,-1)	* r);
				cr.tst.Add(l + worlddir(-1,1)	* r);
			}if(cr.dir.x < 0 && cr.dir.y > 0){
				cr.tst.Add(l + worlddir(-1,-1)	* r);
				cr.tst.Add(l + worlddir(1,1)	* r);
				cr.tst.Add(l + worlddir(-1,1)	* r);
			}
			
			return cr;
		}
		
		public Vector2 localv(float mx, float my){
			return new Vector2(Col2Dpf.offset.x + mx * Col2Dpf.size.x * 0.5f, Col2Dpf.offset.y + my * Col2Dpf.size.y * 0.5f);
		}
		
		public Vector2 worldpos(float x, float y){
			return worldpos(new Vector2(x,y));
		}
		public Vector2 worldpos(Vector2 p){
			Vector2 wr = pmGO.transform.TransformPoint(p);
			return wr;
		}
		public Vector2 worlddir(float x, float y){
			return worlddir(new Vector2(x,y));
		}
		public Vector2 worlddir(Vector2 p){
			Vector2 pn = p.normalized;
			Vector2 wr = pmGO.transform.TransformDirection(pn);
			return wr;
		}
		
		static public void placeGO(pnt pt, float r = 0.04f){
			GameObject go = new GameObject();
			go.transform.position = pt.p;
			CircleCollider2D coll = go.AddComponent<CircleCollider2D>();
			coll.radius = r;
			// Requires a scene object named PathMap. The marker's collider sits on layer 0, which
			// TestCorners' mask also hits.
			go.transform.parent = GameObject.Find("PathMap").transform;
		}
		static public void placeGO(Vector2 pt, float r = 0.1f){
			GameObject go = new GameObject();
			go.transform.position = pt;
			CircleCollider2D coll = go.AddComponent<CircleCollider2D>();
			coll.radius = r;
			go.transform.parent = GameObject.Find("PathMap").transform;
		}
	}
}
