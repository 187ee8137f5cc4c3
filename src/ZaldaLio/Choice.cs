/*
 * Pairs a text string with an optional label, empty when not given.
 */
using UnityEngine;
using UnityEngine.UI;
using JsonFx.Json;
using Vectrosity;


namespace ZaldaLio
{
    public class Choice
    {
        public string text;
        public string label;


        public Choice(string txt, string lab = "") { text = txt; label = lab; }
    }
}
