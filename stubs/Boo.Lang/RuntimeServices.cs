// Stand-in for the Boo runtime's RuntimeServices: the dynamic operators that compiled UnityScript
// calls, done plainly on .NET values.
using System;
using System.Collections;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }
		public static bool op_Equality(object lhs, object rhs) { return EqualityOperator(lhs, rhs); }

		// Engine objects compare as the engine does (a destroyed one equals null).
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs is UnityEngine.Object || rhs is UnityEngine.Object)
				return (UnityEngine.Object)lhs == (UnityEngine.Object)rhs;
			return Equals(lhs, rhs);
		}

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (toType == typeof(string)) return value.ToString();
			return Convert.ChangeType(value, toType);
		}

		public static int GetDynamicLength(object obj)
		{
			if (obj is string s) return s.Length;
			if (obj is ICollection c) return c.Count;
			throw new ArgumentException("no length: " + obj);
		}
	}
}
