// Stand-in for the billing plug-in's logging helper: prints an object, or each item of a list.
using System.Collections;
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object o)
		{
			IEnumerable list = o as IEnumerable;
			if (list == null || o is string) {
				Debug.Log(o);
				return;
			}
			foreach (object item in list)
				Debug.Log(item);
		}
	}
}
