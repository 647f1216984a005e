using System;
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    /// <summary>
    /// Tells that an item was added to or removed from the requested items.
    /// </summary>
    public class RequesterDataItemEventArgs : EventArgs
    {
        public enum EventType
        {
            ItemRequested,
            ItemRequestStopped
        }

        public EventType Event { get; private set; }
        public DataItemDescriptor Descriptor { get; private set; }

        public RequesterDataItemEventArgs(EventType eventType, DataItemDescriptor descriptor)
        {
            Event = eventType;
            Descriptor = descriptor;
        }
    }
}
