using System;

using PRIVIVAN.DNL2.Core.EndPoints;

namespace PRIVIVAN.DNL2.Core
{
	/// <summary>
	/// A byte-stream transport to the vehicle interface; BaseEndPoint implements it.
	/// </summary>
	public interface IComEndPoint
	{
		event EventHandler<EndPointDataAvailableEventArgs> DataAvailable;
		event EventHandler<DeviceStateChangedArgs> DeviceStateChanged;

		bool Connected { get; }
		void Connect(EndPointInfo endPointInfo);
		void Disconnect();
		void Send(byte[] data);
		void Send(byte[] data, int timeout);
		void FlushReceiveBuffers();
		int BytesAvailable { get; }
		byte[] Receive(int numBytes, int timeout);
	}
}
