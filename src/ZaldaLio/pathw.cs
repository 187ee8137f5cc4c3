/*
 * Groups an identifier, a found flag and a list of 2D points.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZaldaLio
{
  public class pathw
  {
    public String ID;
    public bool found = false;

    // ReSharper disable once StringLiteralTypo
    public List<Vector2> pts;
  }
}
