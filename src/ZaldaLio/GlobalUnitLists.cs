/*
 * Holds inspector-set lists of GameObjects; GetGameObject scans every list in order, skips null
 * entries, and returns the first object whose name matches exactly, or null when none does, so
 * with duplicate names the earliest wins.
 */
using UnityEngine;
using System.Collections.Generic;
using AdvancedInspector;
using System.Xml.Serialization;
using col = ZaldaLio.col;
using mt = ZaldaLio.mt;
using scr = ZaldaLio.Script;
using sr = ZaldaLio.sr;
using System;
using UnityEngine.AI;

namespace ZaldaLio
{
[Serializable]
[AdvancedInspector.AdvancedInspector]
public class GlobalUnitLists : MonoBehaviour
{
    [Inspect]
    public List<UnitNamesList> lists;

    public GameObject GetGameObject(string name)
    {
        foreach (UnitNamesList listNames in lists)
        {
            foreach (GameObject GO in listNames.listGO)
            {
                if (GO != null)
                    if (GO.name == name)
                        return GO;
            }
        }
        return null;
    }
}
}
