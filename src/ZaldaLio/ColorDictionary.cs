/*
 * Serializable string-to-Color dictionary built on the UDictionary base type.
 */
using System;
using AdvancedInspector;

namespace ZaldaLio
{
    [Serializable]
    public class ColorDictionary : UDictionary<string, UnityEngine.Color>
    {
    }
}
