using System.Collections.Generic;

namespace PRIVIVAN.DNL2.Core.Collections
{
	/// <summary>
	/// A read-only view over a dictionary: the framework's, under this namespace.
	/// </summary>
	public class ReadOnlyDictionary<TKey, TValue> : System.Collections.ObjectModel.ReadOnlyDictionary<TKey, TValue>
	{
		public ReadOnlyDictionary(IDictionary<TKey, TValue> dictionary) : base(dictionary) { }
	}
}
