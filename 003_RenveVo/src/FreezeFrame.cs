/*
 * Wraps an ISO 15765 response packet passed to the constructor and exposes it, with a trouble code
 * read from a private field.
 */
using PRIVIVAN.DNL2.Core.Protocols.Iso15765;
using PRIVIVAN.DNL2.Core;

namespace RenveVo
{
    public class FreezeFrame
    {
        private TroubleCode _sourceTroubleCode;

        public TroubleCode SourceTroubleCode
        {
            get { return _sourceTroubleCode; }
        }


        public Iso15765Packet ResponsePacket
        {
            get;
            // Only code inside this class can assign the packet; the constructor sets it.
            private set;
        }

        /// <summary>
        /// Construct a new Freeze Frame.
        /// </summary>
        /// <param name="responsePacket">Iso15765 response packet.</param>
        public FreezeFrame( Iso15765Packet responsePacket )
        {
            ResponsePacket = responsePacket;
        }
    }
}
