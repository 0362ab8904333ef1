using System;
using System.Collections;
using System.Collections.Generic;

namespace Boo.Lang.Runtime
{
	public class RuntimeServices
	{
		public static Array AddArrays(Type resultingElementType, Array lhs, Array rhs) { throw new System.NotImplementedException(); }
	}

}
