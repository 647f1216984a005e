using System;

namespace PRIVIVAN.DNL2.Core.Protocols
{
	/// <summary>
	/// Raw CAN over an IComLink: sends frames and raises PacketReceived with a CANPacket for every
	/// frame the link receives.
	/// </summary>
	public class CANEngine
	{
		#region Data members.

		private IComLink _link;
		#endregion

		#region Events.

		public event EventHandler<PacketReceivedEventArgs> PacketReceived;
		#endregion

		#region Constructors.

		public CANEngine(IComLink link)
		{
			_link = link;
			_link.DataReceived += (sender, e) => OnFrameReceived((CANPacket)e.Data);
		}
		#endregion

		#region Public methods.

		/// <summary>
		/// Sends one frame of 0 to 8 bytes.
		/// </summary>
		public void Send(short standardId, byte[] data)
		{
			_link.Send(standardId, data);
		}
		#endregion

		#region Protected methods.

		/// <summary>
		/// Runs on the link's receive thread for each frame.
		/// </summary>
		protected virtual void OnFrameReceived(CANPacket frame)
		{
			OnPacketReceived(frame);
		}

		protected void OnPacketReceived(IPacket packet)
		{
			EventHandler<PacketReceivedEventArgs> handler = PacketReceived;
			if (handler != null)
				handler(this, new PacketReceivedEventArgs(packet));
		}
		#endregion
	}
}
