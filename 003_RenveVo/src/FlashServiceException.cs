/*
 * An exception that carries a FlashServiceReturnCode along with the usual message and inner
 * exception. Every constructor sets Code.
 */
using System;

namespace RenveVo
{   
    /// <summary>
    /// Extends the Exception class with information about the error returned from the reflash web service.
    /// </summary>
    public class FlashServiceException : Exception
    {
        public FlashServiceReturnCode Code { get; private set; }

        public FlashServiceException(FlashServiceReturnCode code)
        {
            this.Code = code;
        }

        public FlashServiceException(FlashServiceReturnCode code, string message)
            : base(message)
        {
            this.Code = code;
        }

        public FlashServiceException(FlashServiceReturnCode code, string message, Exception innerException)
            : base(message, innerException)
        {
            this.Code = code;
        }

        /// <summary>
        /// The code arrives as an extra argument here, so Code is not read back from the
        /// SerializationInfo.
        /// </summary>
        public FlashServiceException(FlashServiceReturnCode code, System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            this.Code = code;
        }
    }
}
