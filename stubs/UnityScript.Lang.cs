// Stand-in for UnityScript's runtime: its dynamic JavaScript-style Array (UnityScript.Lang.Array).
using System.Collections;

namespace UnityScript.Lang
{
	public class Array : CollectionBase
	{
		public Array() { }
		/// <summary>
		/// length is read-only here, unlike UnityScript's Array, whose length can also be set to
		/// resize the array.
		/// </summary>
		public int length { get { return Count; } }
		public int Add(object value) { return List.Add(value); }
		public object Pop()
		{
			object last = List[Count - 1];
			RemoveAt(Count - 1);
			return last;
		}
		public Array Concat(ICollection items)
		{
			Array result = new Array();
			foreach (object o in this) result.Add(o);
			foreach (object o in items) result.Add(o);
			return result;
		}
	}
}
