/*
 * Attribute carrying one read-only name string, given at construction.
 */
using System;

namespace PRIVIVAN.DNL2.Core
{
	#region Class PRIVIVANNameAttribute.

	public class PRIVIVANNameAttribute : Attribute
	{
		#region Data members.

		private string _name;
		#endregion

		#region Public properties.

		public string Name { get { return _name; } }
		#endregion

		#region Constructors

		public PRIVIVANNameAttribute(string name)
		{
			_name = name;
		}
		#endregion
	}
	#endregion
}
