namespace RenveVo
{
    using System;

    /// <summary>
    /// Defines the <see cref="TroubleCode" />
    /// </summary>
    public class TroubleCode
    {
        /// <summary>
        /// Defines the DTCStatus
        /// </summary>
        [Flags]
        public enum DTCStatus
        {
            /// <summary>
            /// Defines the TestFailed
            /// </summary>
            TestFailed = 1,

            /// <summary>
            /// Defines the TestFailedThisOperatingCycle
            /// </summary>
            TestFailedThisOperatingCycle = 2,

            /// <summary>
            /// Defines the PendingDTC
            /// </summary>
            PendingDTC = 0x04,

            /// <summary>
            /// Defines the ConfirmedDTC
            /// </summary>
            ConfirmedDTC = 0x08,

            /// <summary>
            /// Defines the TestNotCompletedSinceLastClear
            /// </summary>
            TestNotCompletedSinceLastClear = 0x10,

            /// <summary>
            /// Defines the TestFailedSinceLastClear
            /// </summary>
            TestFailedSinceLastClear = 0x20,

            /// <summary>
            /// Defines the TestNotCompletedThisOperatingCycle
            /// </summary>
            TestNotCompletedThisOperatingCycle = 0x40,

            /// <summary>
            /// Defines the WarningIndicatorRequest
            /// </summary>
            WarningIndicatorRequest = 0x80
        }

        /// <summary>
        /// Defines the _description
        /// </summary>
        private string _description;

        /// <summary>
        /// Defines the _rawCode
        /// </summary>
        private byte[] _rawCode;

        /// <summary>
        /// Gets the Status
        /// </summary>
        public DTCStatus Status
        {
            get { return (DTCStatus)_rawCode[2]; }
        }

        /// <summary>
        /// Gets the ActiveStatus
        /// </summary>
        public string ActiveStatus
        {
            get {
                if (WebTool.Instance.SelectedEcu.Descriptor.Name == "M3D")
                {
                    // For the M3D unit, a code counts as active only when both the 0x20 and 0x40
                    // bits of the status byte are set. Every other unit uses bit 0x01.
                    if ((Status & (DTCStatus)0x60) == (DTCStatus)0x60)
                    {
                        return Properties.Resources.TroubleCodeActive;
                    }
                    else
                    {
                        return Properties.Resources.TroubleCodeHistoric;
                    }
                }
                else
                {
                    if ((Status & DTCStatus.TestFailed) == DTCStatus.TestFailed)
                    {
                        return Properties.Resources.TroubleCodeActive;
                    }
                    else
                    {
                        return Properties.Resources.TroubleCodeHistoric;
                    }
                }
            }    
        }

        /// <summary>
        /// Gets the Description
        /// </summary>
        public string Description
        {
            get { return _description; }
        }

        /// <summary>
        /// Gets the RawCode
        /// </summary>
        public byte[] RawCode
        {
            get { return _rawCode; }
        }

        /// <summary>
        /// Gets the PCode
        /// </summary>
        public string PCode
        {
            get { return ToString(); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TroubleCode"/> class.
        /// </summary>
        /// <param name="code">The <see cref="byte[]"/></param>
        public TroubleCode(byte[] code)
        {
            // Deep copy the first three bytes
            this._rawCode = new byte[3];
            // Copies exactly three bytes, so the input must be at least 3 bytes long, or
            // Array.Copy throws.
            System.Array.Copy(code, _rawCode, _rawCode.Length);
            // The description is looked up against the ECU selected at construction time and is
            // not refreshed afterwards.
            this._description = WebTool.Instance.SelectedEcu.Data.LookupDescriptionForPCode(ToString());
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TroubleCode"/> class.
        /// </summary>
        /// <param name="startOffset">The <see cref="int"/></param>
        /// <param name="code">The <see cref="byte[]"/></param>
        public TroubleCode(int startOffset, byte[] code)
        {
            // Deep copy the next three bytes
            this._rawCode = new byte[3];
            System.Array.Copy(code, startOffset, _rawCode, 0, _rawCode.Length);
            this._description = WebTool.Instance.SelectedEcu.Data.LookupDescriptionForPCode(ToString());
        }

        /// <summary>
        /// The ToString
        /// </summary>
        /// <returns>The <see cref="string"/></returns>
        public override string ToString()
        {
            // The P-code is "P" followed by the first two bytes in hex. The status byte is not
            // part of it, so 0x12 0x34 gives "P1234".
            return "P" + _rawCode[0].ToString("X2") + _rawCode[1].ToString("X2");
        }
    }
}
