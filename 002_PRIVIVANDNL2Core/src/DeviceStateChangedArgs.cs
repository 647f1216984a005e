/*
 * Event arguments that carry a DeviceState reason. The parameterless constructor leaves Reason at
 * its default until the writable property is set.
 */
using System;

namespace PRIVIVAN.DNL2.Core
{
	#region Class DeviceStateChangedArgs.

	public class DeviceStateChangedArgs : EventArgs
	{
		#region Public properties.

		public DeviceState Reason  { get; set;}
		#endregion

		#region Constructors.

		public DeviceStateChangedArgs() { }
		public DeviceStateChangedArgs(DeviceState reason)
        {
			Reason = reason;
		}
		#endregion
	}
	#endregion
}
