/*
 * A search node for pathfinding. It is built from a map waypoint, which gets a back-reference to
 * it, or from a bare position. It holds A* costs (g, h, f), a parent for tracing the path, and
 * outgoing links to nearby nodes.
 */
using UnityEngine;

namespace ZaldaLio
{
  public class apt
  {
    // ReSharper disable InconsistentNaming
    public pnt pt;
    public Vector2 v;

    public apt parent;
    public float h = 0;
    public float g = 0;
    public float f = 0;
    public BetterList<apt> links = new BetterList<apt>();

    public apt(pnt p)
    {
      pt = p;
      v = pt.p;
      p.apt = this;
    }

    public apt(Vector2 v2)
    {
      v = v2;
    }

    /// <summary>
    /// Sets h to the given straight-line estimate and clears g, f and parent so the node can be
    /// used in a fresh search.
    /// </summary>
    public void ResetPoint(float hh)
    {
      h = hh;
      g = f = 0;
      parent = null;
    }

    /// <summary>
    /// Adds outgoing links from this node to every map node within 80 units that has a clear line.
    /// No links point back, so nothing can route through it.
    /// </summary>
    public void StartPoint()
    {
      foreach(apt apt in GD.map.pathmap.apts)
      {
        if(mt.Distance(v, apt.v) < 80)
        {
          if(pf.line(v, apt.v))
          {
            links.Add(apt);
          }
        }
      }
    }

    /// <summary>
    /// Mirror of StartPoint: the nearby map nodes get links to this node, making it reachable but
    /// giving it no outgoing links.
    /// </summary>
    public void FinalPoint()
    {
      foreach(apt apt in GD.map.pathmap.apts)
      {
        if(mt.Distance(v, apt.v) < 80)
        {
          if(pf.line(v, apt.v))
          {
            apt.links.Add(this);
          }
        }
      }
    }
  }
}
