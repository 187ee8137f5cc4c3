// Stand-in for Unity's Animator (headless engine replacement): no animation is played; it keeps the parameters set
// and the state last asked for.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly SortedDictionary<string, object> parameters = new SortedDictionary<string, object>();
		readonly List<string> triggers = new List<string>();
		string state = "";

		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }

		public void SetTrigger(string name)
		{
			triggers.Add(name);
		}

		/// <summary>
		/// Only the state name is kept; layer and normalizedTime are ignored and nothing plays,
		/// unlike Unity.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime)
		{
			state = stateName;
		}

		public string Describe()
		{
			StringBuilder sb = new StringBuilder("state=" + state);
			foreach (KeyValuePair<string, object> p in parameters) sb.Append(" " + p.Key + "=" + p.Value);
			if (triggers.Count > 0) sb.Append(" triggers=" + string.Join(",", triggers));
			return sb.ToString();
		}
	}
}
