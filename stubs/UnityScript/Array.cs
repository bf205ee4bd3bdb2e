// Stand-in for the UnityScript runtime's UnityScript.Lang.Array: a growable list of objects, as converted UnityScript files use it.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array : IEnumerable
	{
		readonly List<object> items = new List<object>();

		public Array() { }

		public int length { get { return items.Count; } }

		public void Add(object value) { items.Add(value); }
		public void Clear() { items.Clear(); }

		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}
}
