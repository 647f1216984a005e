/*
 * Event arguments wrapping a byte array given at construction. BaseEndPoint's timer raises the
 * event with null Data, so handlers must read bytes from the endpoint itself.
 */
using System;

namespace PRIVIVAN.DNL2.Core
{
	#region Class EndPointDataAvailableEventArgs.

	public class EndPointDataAvailableEventArgs : EventArgs
	{
		#region Data members.

		private byte[] _data;
		#endregion

		#region Public properties.

		public byte[] Data { get { return _data; } }
		#endregion

		#region Constructors.

		public EndPointDataAvailableEventArgs(byte[] data)
		{
			_data = data;
		}
		#endregion
	}
	#endregion
}
