/*
 * Builds a waypoint graph over a 256-unit square map and searches it for paths. MakeMaps gathers
 * rectangular obstacles from perimeter walls, scene box colliders, rocks, trees, paint instances
 * and a sampled terrain grid. It then turns the active obstacle corner waypoints into apt nodes,
 * linked when they are within 80 units and a 2D linecast between them is clear. FindPath needs
 * that graph: it temporarily adds a destination node to the shared node list, runs an A*-style
 * search and removes the node again. SquareBlocked and SquareSightBlocked are shared between
 * MakeMaps and the rectangle builders, which clear the cells they consume.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 109

namespace ZaldaLio
{
  public static class pf
  {
    /// <summary>
    /// pmgo and smgo are replaced by newly created "PathMap" and "SightMap" objects on each
    /// MakeMaps call.
    /// </summary>
    public static GameObject  pmgo;

    public static GameObject  smgo;

    // ReSharper disable once StringLiteralTypo
    public static int limit;

    // ReSharper disable once StringLiteralTypo
    public static float sz = 1;

    // ReSharper disable once StringLiteralTypo
    public static GameObject[,] parent = new GameObject[8, 8];

    public static void init()
    {
    }

    /// <summary>
    /// Per-square flags; cell (i, j) covers world x from i*sz to (i+1)*sz, and likewise for z. The
    /// array is allocated with limit cells per side in MakeMaps.
    /// </summary>
    public static bool[,] SquareBlocked;

    // ReSharper disable twice StringLiteralTypo
    public static bool[,] SquareSightBlocked;

    /// <summary>
    /// Rebuilds the whole obstacle set, waypoint list and node graph from the current scene and
    /// terrain, so it must run before FindPath.
    /// </summary>
    public static void MakeMaps()
    {
      // Caverns use 1-unit squares and other maps use 2-unit squares.
      if(GD.map.MP.Cavern)
      {
        sz = 1;
      }
      else
      {
        sz = 2;
      }

      // For example, sz 2 gives 256/2+2 = 130 cells per side. The spare cells keep the rectangle
      // probes in Check, which look one cell past a run, inside the array, where they read false.
      limit = (int)(256 / sz) + 2;

      SquareBlocked      = new bool[limit, limit];
      SquareSightBlocked = new bool[limit, limit];

      pmgo = new GameObject("PathMap");
      smgo = new GameObject("SightMap");

      mt.d("PathMap");

      // The path map is created on first use and emptied on later calls, so obstacles never
      // accumulate across rebuilds.
      if(GD.map.pathmap == null)
      {
        GD.map.pathmap = new PathMap();
      }

      GD.map.pathmap.Clear();

      //  perimeter
      GD.map.pathmap.obstacles.Add(new Obstacle(new Vector2(128f, 0.5f), new Vector2(256f, 1f), 0, false));

      // The remaining walls sit at z 255.5 and at x 0.5 and 255.5, each 1 unit thick, closing the
      // 256-unit square.
      GD.map.pathmap.obstacles.Add(new Obstacle(new Vector2(128, 255.5f), new Vector2(256f, 1f), 0, false));
      GD.map.pathmap.obstacles.Add(new Obstacle(new Vector2(0.5f, 128), new Vector2(1, 256f), 0, false));
      GD.map.pathmap.obstacles.Add(new Obstacle(new Vector2(255.5f, 128), new Vector2(1f, 256), 0, false));

      var allobs = GameObject.Find("MapObjects");

      // GetComponentsInChildren includes the root itself. Every active BoxCollider becomes one
      // obstacle, so a transform with two colliders yields two.
      var ts = allobs.GetComponentsInChildren<Transform>();

      // ReSharper disable once ForCanBeConvertedToForeach
      for(var i = 0; i < ts.Length; i++)
      {
        Transform t = ts[i];

        var cols = t.gameObject.GetComponents<BoxCollider>();

        for(var j = 0; j < cols.Length; j++)
        {
          BoxCollider col = cols[j];

          if(col.gameObject.activeInHierarchy)
          {
            var ob = new Obstacle(t.gameObject, col);

            GD.map.pathmap.obstacles.Add(ob);
            ob.MakeParent();
          }
        }
      }

      ts = GD.InteriorsGO.GetComponentsInChildren<Transform>();

      // ReSharper disable once ForCanBeConvertedToForeach
      for(var i = 0; i < ts.Length; i++)
      {
        Transform t = ts[i];

        var cols = t.gameObject.GetComponents<BoxCollider>();

        for(var j = 0; j < cols.Length; j++)
        {
          BoxCollider col = cols[j];

          if(col.gameObject.activeInHierarchy)
          {
            var ob = new Obstacle(t.gameObject, col);

            GD.map.pathmap.obstacles.Add(ob);
            ob.MakeParent();
          }
        }
      }

      // Rocks, trees and paint instances may return no obstacle, and those are skipped.
      for(var i = 0; i < GD.map.Rocks.Count; i++)
      {
        Rock r   = GD.map.Rocks[i];
        var  ob1 = r.MakeObstacle();

        if(ob1 != null)
        {
          GD.map.pathmap.obstacles.Add(ob1);

          ob1.MakeParent();
        }
      }

      for(var i = 0; i < GD.map.Trees.Count; i++)
      {
        Tree t   = GD.map.Trees[i];
        var  ob2 = t.MakeObstacle();

        if(ob2 != null)
        {
          GD.map.pathmap.obstacles.Add(ob2);

          ob2.MakeParent();
        }
      }

      for(var i = 0; i < GD.map.PaintInstances.Count; i++)
      {
        PaintInst p   = GD.map.PaintInstances[i];
        var       ob1 = p.MakeObstacle();

        if(ob1 != null)
        {
          GD.map.pathmap.obstacles.Add(ob1);

          ob1.MakeParent();
        }
      }

      // These objects were turned into obstacles above, so they are hidden while the grid is
      // sampled to keep the box casts from hitting them. They are re-enabled right after.
      allobs.SetActive(false);
      GD.InteriorsGO.SetActive(false);
      GD.RocksGO.SetActive(false);
      GD.TreesGO.SetActive(false);

      for(var i = 0; i < ter.hmax / sz; i++)
      {
        for(var j = 0; j < ter.hmax / sz; j++)
        {
          // pos = center of square

          var pos = new Vector2(i + 0.5f, j + 0.5f);

          SquareBlocked[i, j]      = false;
          SquareSightBlocked[i, j] = false;

          // Example: sz 2, i 3 gives square centre x 3.5, or world x 7.
          Vector3 wpos = mt.V2toV3(pos * sz);

          // The box's half extents are sz/2, so it covers the whole square. It is cast down 60
          // units from 50 above the square.
          var hit = Physics.BoxCast(wpos + new Vector3(0, 50, 0), new Vector3(sz * 0.5f, sz * 0.5f, sz * 0.5f),
            Vector3.down, Quaternion.identity, 60,
            (int)GD.gameparams.sightmask);

          if(hit)
          {
            SquareSightBlocked[i, j] = true;
          }

          // A slope of 0.3 or more blocks movement but not sight.
          if(ter.CurTer.GetSlope(pos * sz) >= 0.3f)
          {
            SquareBlocked[i, j] = true;
          }
        }
      }

      allobs.SetActive(true);
      GD.InteriorsGO.SetActive(true);
      GD.RocksGO.SetActive(true);
      GD.TreesGO.SetActive(true);

      if(!GD.map.MP.Cavern)
      {
        // ReSharper disable once ForCanBeConvertedToForeach
        for(var i = 0; i < ter.hmax / sz; i++)
        {
          for(var j = 0; j < ter.hmax / sz; j++)
          {
            // pos = center of square
            var pos = new Vector2(i + 0.5f, j + 0.5f);

            float h = mt.HeightObj(pos * sz);

            // Outside caverns, squares whose height sample is below 60.4 also block movement.
            if(h < 60.4f)
            {
              SquareBlocked[i, j] = true;
            }
          }
        }
      }

      // Each blocked cell found here starts a rectangle that clears every cell it covers. Later
      // iterations then skip those cells, so each cell ends up in one rectangle. Afterwards the
      // grids no longer hold the covered cells as blocked.
      if(GD.map.MP.UseTerrain)
      {
        for(var i = 0; i < ter.hmax / sz; i++)
        {
          for(var j = 0; j < ter.hmax / sz; j++)
          {
            if(SquareBlocked[i, j])
            {
              GD.map.pathmap.obstacles.Add(MakeHeightObstacle(i, j));
            }
          }
        }

        for(var i = 0; i < ter.hmax / sz; i++)
        {
          for(var j = 0; j < ter.hmax / sz; j++)
          {
            if(SquareSightBlocked[i, j])
            {
              GD.map.pathmap.obstacles.Add(MakeSightObstacle(i, j));
            }
          }
        }
      }

      // Every obstacle tests its corners before waypoints are gathered, and only corners left
      // active become waypoints.
      foreach(Obstacle o in GD.map.pathmap.obstacles)
      {
        o.TestCorners();
      }

      GD.map.pathmap.wpts.Clear();

      foreach(Obstacle o in GD.map.pathmap.obstacles)
      {
        foreach(pnt p in o.wpt)
        {
          if(p.active)
          {
            GD.map.pathmap.wpts.Add(p);
          }
        }
      }

      Debug.Log("obstacles " + GD.map.pathmap.obstacles.size);

      Debug.Log("wp count " + GD.map.pathmap.wpts.size);

      PathMap pm = GD.map.pathmap;

      pm.apts.Clear();

      // The apt constructor links each waypoint back to its node.
      foreach(pnt p in pm.wpts)
      {
        pm.apts.Add(new apt(p));
      }

      // Every ordered pair is tested, so links are directed. Each direction is added separately
      // when the distance and line tests pass. This costs n² checks.
      foreach(apt a in pm.apts)
      {
        foreach(apt b in pm.apts)
        {
          if(mt.Distance(a.v, b.v) < 80)
          {
            if(line(a.v, b.v))
            {
              a.links.Add(b);
            }
          }
        }
      }
    }

    /// <summary>
    /// Layer mask 1 limits the test to layer 0. The point counts as accessible when no 2D collider
    /// on that layer covers it.
    /// </summary>
    public static bool PointAccessible(Vector2 pos)
    {
      if(Physics2D.OverlapPoint(pos, 1) != null)
      {
        return false;
      }

      return true;
    }

    // ReSharper disable once StringLiteralTypo
    public static List<Vector2> FindPath(Vector2 pos, Vector2 dest)
    {
      // The returned points exclude pos and end at dest, or at the shifted dest. An empty list
      // means no path was found.
      List<Vector2> path = new List<Vector2>();

      if(line(pos, dest))
      {
        path.Add(dest);

        return path;
      }

      mt.d("START PF");

      var debugmain = true;
      var debug     = false;
      var debuggo   = false;
      var debugfind = false;

      // Up to five attempts to shift an inaccessible destination with mt.MovePoint toward pos. It
      // stops at the first accessible point.
      for(var i = 0; i < 5; i++)
      {
        if(!PointAccessible(dest))
        {
          dest = mt.MovePoint(dest, pos, 2);
        }
        else
        {
          break;
        }
      }

      // The condition also requires debugmain, which is set true above.
      if(PointAccessible(dest) == false && debugmain)
      {
        mt.d("empty path (point inaccessible)");

        return new List<Vector2>();
      }
      else
      {
        var pathmap = GD.map.pathmap;

        if(debug)
        {
          Debug.Log("pos " + pos + "  dest  " + dest + "  dist -> " +
                    mt.Distance(pos, dest));
        }

        apt cur = null;
        // fin is added to the shared node list so the reset below covers it. start is kept out of
        // the list, so it is never reset and keeps g and f at 0, which makes it the first node
        // chosen.
        var fin = new apt(dest);

        fin.FinalPoint();

        pathmap.apts.Add(fin);

        var start = new apt(pos);

        start.StartPoint();

        foreach(apt w in pathmap.apts)
        {
          w.ResetPoint(mt.Distance(w.v, dest));

          if(debuggo)
          {
            Debug.Log("apt " + w.v + "   Reset H = " + w.h);
          }
        }

        var openlist = new BetterList<apt>();

        openlist.Add(start);

        var closedlist = new BetterList<apt>();

        var tries = 0;

        while(true)
        {
          apt next = null;
          // 400 caps the estimate. A node with f of 400 or more is never picked, so a path whose
          // estimate reaches 400 ends with next null and an empty result.
          var f    = 400f;

          if(openlist.size == 0 && debugmain)
          {
            Debug.Log("Openlist empty!!!");
          }

          // Linear scan for the lowest f. On ties the first node in the list wins.
          foreach(apt w in openlist)
          {
            if(w.f < f)
            {
              next = w;
              f    = next.f;

              if(debug)
              {
                Debug.Log("next : " + next.v + "  f " + next.f + "            g  " +
                          next.g + "  h  " + next.h);
              }
            }
          }

          cur = next;

          if(cur == null)
          {
            RemoveFinalPoint(pathmap, fin);

            return new List<Vector2>();
          }

          openlist.Remove(cur);
          closedlist.Add(cur);

          if(debug)
          {
            Debug.Log("CurApt     : " + cur.v + "  f " + cur.f + "            g  " + cur.g +
                      "  h  " + cur.h);
          }

          // The search ends only when fin itself is taken from the open list.
          if(cur == fin)
          {
            break;
          }

          // ReSharper disable once ForCanBeConvertedToForeach
          foreach(apt nextpt in cur.links)
          {
            if(closedlist.Contains(nextpt))
            {
              continue;
            }

            float newpathdist = mt.Distance(cur.v, nextpt.v) + cur.g;

            // ResetPoint zeroes g, so a g of 0 marks a node not yet reached in this search.
            if(nextpt.g == 0 || newpathdist < nextpt.g)
            {
              if(nextpt.h == 0)
              {
                nextpt.h = mt.Distance(nextpt.v, dest);

                if(debug)
                {
                  Debug.Log("Remade H");
                }
              }

              nextpt.g = newpathdist;
              nextpt.f = nextpt.h + nextpt.g;

              nextpt.parent = cur;

              // If the node is already open, its lowered g, f and parent are updated in place and
              // it is not added again.
              var found = false;

              foreach(apt o in openlist)
              {
                if(o == nextpt)
                {
                  found = true;
                }
              }

              if(found == false)
              {
                openlist.Add(nextpt);

                if(debugfind)
                {
                  Debug.Log("OpenList +  " + nextpt.v + "   G -> " + nextpt.g + "  h  " +
                            nextpt.h + "  f " + nextpt.f);
                }
              }
            }
          }

          tries++;

          if(openlist.size == 0)
          {
            if(debugmain)
            {
              mt.d("empty path (openlist empty)");
            }

            RemoveFinalPoint(pathmap, fin);

            return new List<Vector2>();
          }

          // The search gives up once 41 nodes have been expanded without reaching fin.
          if(tries > 40)
          {
            if(debugmain)
            {
              mt.d("empty path (" + tries + " tries)");
            }

            RemoveFinalPoint(pathmap, fin);

            return new List<Vector2>();
          }
        }

        // Walks parents back from fin and stops at the node whose parent is start, so start's
        // position is left out. Example: start to A to fin collects [dest, A], which is reversed
        // to [A, dest].
        while(true)
        {
          path.Add(cur.v);

          cur = cur.parent;

          if(cur == start)
          {
            break;
          }
        }

        path.Reverse();

        // Same cleanup as RemoveFinalPoint, which returns the shared graph to its earlier state.
        // start's links are dropped with start.
        pathmap.apts.Remove(fin);

        foreach(apt o in pathmap.apts)
        {
          o.links.Remove(fin);
        }

        return path;
      }
    }

    /// <summary>
    /// Undoes FinalPoint: removes fin from the node list and from every node's links.
    /// </summary>
    private static void RemoveFinalPoint(PathMap pathmap, apt fin)
    {
      pathmap.apts.Remove(fin);

      foreach(apt o in pathmap.apts)
      {
        o.links.Remove(fin);
      }
    }

    // ReSharper disable once CommentTypo
    //returns true if no collisions = possible
    public static bool line(Vector2 p, Vector2 d)
    {
      // Uses the default 2D raycast layers, unlike sightline.
      return Physics2D.Linecast(p, d).collider == null;
    }

    // ReSharper disable once CommentTypo
    public static bool sightline(Vector2 p, Vector2 d)
    {
      // Only colliders in sight2dmask break the line of sight.
      if(Physics2D.Linecast(p, d, (int)GD.gameparams.sight2dmask).collider != null)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Grows a rectangle of blocked cells from (x, z), using the extents sx and sizeZ. The inner
    /// loop widens along x while the whole strip stays blocked, adding one z row per pass. After x
    /// stops, each outer pass tries one more row until growth fails or either extent reaches 10; x
    /// can pass 10 inside the inner loop. Example: a 3×2 blocked area ends with sx 2 and sizeZ 1.
    /// </summary>
    public static Obstacle MakeHeightObstacle(int x, int z)
    {
      var sx    = 0;
      var sizeZ = 0;

      bool go1 = true, go2 = true;

      do
      {
        do
        {
          if(go1)
          {
            go1 = Check(x, sx + 1, z, sizeZ);

            if(go1)
            {
              sx++;
            }
          }

          if(go2)
          {
            go2 = Check(x, sx, z, sizeZ + 1);

            if(go2)
            {
              sizeZ++;
            }
          }
        }
        while(go1);
      }
      while(go2 && sx < 10 && sizeZ < 10);

      for(var i = x; i <= x + sx; i++)
      {
        for(var j = z; j <= z + sizeZ; j++)
        {
          SquareBlocked[i, j] = false;
        }
      }

      // Extents count extra cells, so sizes add one cell. With sz 2, x 4, z 6, sx 2 and sizeZ 1, s
      // is (6, 4) and pos is the centre (11, 14).
      var s = new Vector2(sx * sz + sz, sizeZ * sz + sz);

      var pos = new Vector2(x * sz + s.x * 0.5f, z * sz + s.y * 0.5f);

      var ob = new Obstacle(pos, s, 0, false);

      ob.MakeParent();

      return ob;
    }

    /// <summary>
    /// Here the parameter sz is the z extent and hides the field sz. It returns true only if every
    /// cell in the inclusive rectangle is blocked.
    /// </summary>
    public static bool Check(int x, int sx, int z, int sz)
    {
      for(var i = x; i <= x + sx; i++)
      {
        for(var j = z; j <= z + sz; j++)
        {
          if(!SquareBlocked[i, j])
          {
            return false;
          }
        }
      }

      return true;
    }

    /// <summary>
    /// Same rectangle growth as MakeHeightObstacle, but on the sight grid, and the resulting
    /// obstacle is marked BlockSight.
    /// </summary>
    public static Obstacle MakeSightObstacle(int x, int z)
    {
      var sx    = 0;
      var sizeZ = 0;

      bool go1 = true, go2 = true;

      do
      {
        do
        {
          if(go1)
          {
            go1 = Check2(x, sx + 1, z, sizeZ);

            if(go1)
            {
              sx++;
            }
          }

          if(go2)
          {
            go2 = Check2(x, sx, z, sizeZ + 1);

            if(go2)
            {
              sizeZ++;
            }
          }
        }
        while(go1);
      }
      while(go2 && sx < 10 && sizeZ < 10);

      for(var i = x; i <= x + sx; i++)
      {
        for(var j = z; j <= z + sizeZ; j++)
        {
          SquareSightBlocked[i, j] = false;
        }
      }

      var s = new Vector2(sx * sz + sz, sizeZ * sz + sz);

      var pos = new Vector2(x * sz + s.x * 0.5f, z * sz + s.y * 0.5f);

      var ob = new Obstacle(pos, s, 0, true);
      ob.BlockSight = true;

      ob.MakeParent();

      return ob;
    }

    /// <summary>
    /// Sight-grid counterpart of Check, with the same shadowed sz parameter.
    /// </summary>
    public static bool Check2(int x, int sx, int z, int sz)
    {
      for(var i = x; i <= x + sx; i++)
      {
        for(var j = z; j <= z + sz; j++)
        {
          if(!SquareSightBlocked[i, j])
          {
            return false;
          }
        }
      }

      return true;
    }

    public static void ActivateAllPFObstacleParents()
    {
      for(var i = 0; i < 8; i++)
      {
        for(var j = 0; j < 8; j++)
        {
          if(parent[i, j] != null)
          {
            parent[i, j].SetActive(true);
          }
        }
      }
    }

    /// <summary>
    /// Hides every parent in the 8×8 grid of 32-unit cells, then shows the 3×3 block around the
    /// cell holding pos, clipped to the grid. Example: pos (70, 10) is cell (2, 0), which shows i 1
    /// to 3 and j 0 to 1.
    /// </summary>
    public static void ActivatePFObstacleParents(Vector2 pos)
    {
      for(var i = 0; i < 8; i++)
      {
        for(var j = 0; j < 8; j++)
        {
          if(parent[i, j] != null)
          {
            parent[i, j].SetActive(false);
          }
        }
      }

      var x = (int)(pos.x / 32);
      var z = (int)(pos.y / 32); //actually y

      for(var i = x - 1; i <= x + 1; i++)
      {
        for(var j = z - 1; j <= z + 1; j++)
        {
          if(i >= 0 && i < 8 && j >= 0 && j < 8)
          {
            if(parent[i, j] != null)
            {
              parent[i, j].SetActive(true);
            }
          }
        }
      }
    }
  }
}
