// Stand-in for the UnityScript runtime's dynamic Array.
using System.Collections;

namespace UnityScript.Lang
{
	public class Array : CollectionBase
	{
		/// <summary>
		/// Read-only here; UnityScript's length can also be set.
		/// </summary>
		public int length { get { return Count; } }
		public object this[int index] { get { return InnerList[index]; } set { InnerList[index] = value; } }
		public void Add(object value) { InnerList.Add(value); }
		public System.Array ToBuiltin(System.Type type) { return InnerList.ToArray(type); }
	}
}
