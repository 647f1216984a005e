/*
 * Two event argument types, one for received and one for sent packets. Each wraps the IPacket
 * passed to its constructor and exposes it read-only as Data, so handlers see the same packet
 * object.
 */
using System;

using PRIVIVAN.DNL2.Core.EndPoints;

namespace PRIVIVAN.DNL2.Core
{
	#region Class PacketReceivedEventArgs.

	public class PacketReceivedEventArgs : EventArgs
    {
		#region Data members.

		private IPacket _data;
		#endregion

		#region Public properties.

		public IPacket Data { get { return _data; } }
		#endregion

		#region Constructors.

		public PacketReceivedEventArgs(IPacket data)
        {
			_data = data;
		}
		#endregion
	}
	#endregion

	#region Class PacketSentEventArgs.

	public class PacketSentEventArgs : EventArgs
	{
		#region Data members.

		private IPacket _data;
		#endregion

		#region Public properties.

		public IPacket Data { get { return _data; } }
		#endregion

		#region Constructors.

		public PacketSentEventArgs(IPacket data)
        {
			_data = data;
		}
		#endregion
	}
	#endregion
}
