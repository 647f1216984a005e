using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIVIVAN.DNL2.Core
{
	public static class DNLReflection
	{
		/// <summary>
		/// Every attribute of type T on the type, inherited ones included.
		/// </summary>
		public static List<T> FindAttribute<T>(Type type) where T : Attribute
		{
			return type.GetCustomAttributes(typeof(T), true).Cast<T>().ToList();
		}
	}
}
