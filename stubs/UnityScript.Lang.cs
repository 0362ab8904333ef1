using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array : CollectionBase
	{
		public Array() { }
		public int length { get; set; }
		public int Add(object value) { throw new System.NotImplementedException(); }
		public object Pop() { throw new System.NotImplementedException(); }
		public Array Concat(ICollection items) { throw new System.NotImplementedException(); }
	}

}
