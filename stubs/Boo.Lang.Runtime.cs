// Stand-in for the Boo runtime helpers that UnityScript-converted code calls (Boo.Lang.Runtime).
using System;

namespace Boo.Lang.Runtime
{
	public class RuntimeServices
	{
		// A new array of the element type with lhs's items, then rhs's (a null array counts as empty).
		public static Array AddArrays(Type resultingElementType, Array lhs, Array rhs)
		{
			int n = lhs == null ? 0 : lhs.Length, m = rhs == null ? 0 : rhs.Length;
			Array result = Array.CreateInstance(resultingElementType, n + m);
			if (n > 0) Array.Copy(lhs, 0, result, 0, n);
			if (m > 0) Array.Copy(rhs, 0, result, n, m);
			return result;
		}
	}
}
