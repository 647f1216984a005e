/*
 * Firmware update progress: a status value plus a completion percentage. The setter rejects values
 * outside 0–100 with ArgumentOutOfRangeException. The constructor goes through that setter, so
 * constructing with 101 throws, while 0 and 100 are accepted.
 */
using System;

namespace PRIVIVAN.DNL2.Core
{
	#region Class UpdateFirmwareProgressArgs.

	public class UpdateFirmwareProgressArgs : EventArgs
	{
		#region Nested types.

		public enum UpdateStatus
		{
			InProgress,
			Successful,
			FailedInvoke,
			FailedWrite,
			FailedComplete,
		}
		#endregion

		#region Data members.

		private int _percentComplete;
		#endregion

		#region Public properties.

		public UpdateStatus Status { get; set; }
		public int PercentComplete
		{
			get { return _percentComplete; }
			set
			{
				if (value < 0 || value > 100)
					throw new ArgumentOutOfRangeException("value", "PercentComplete must not be less than 0 or " +
						"greater than 100");
				_percentComplete = value;
			}
		}
		#endregion

		#region Constructors.

		public UpdateFirmwareProgressArgs(UpdateStatus status, int percentComplete)
        {
			Status = status;
			PercentComplete = percentComplete;
		}
		#endregion
	}
	#endregion
}
