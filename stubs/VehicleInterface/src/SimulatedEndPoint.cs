// Stands in for the vehicle interface adapter, a device this machine lacks: it takes the frames
// the program sends, answers the adapter commands itself and passes bus frames to the simulated
// engine control unit (SimulatedEcu), whose replies it returns the same way.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using PRIVIVAN.DNL2.Core.Devices;

namespace PRIVIVAN.DNL2.Core.EndPoints
{
    /// <summary>
    /// The simulated vehicle interface. Frames on the wire are CANLink's: 2-byte CAN id, length,
    /// data. Each instance is one vehicle: its ECU keeps its memory across Disconnect and Connect.
    /// </summary>
    [EndPoint.QueryLocation("QueryLocations")]
    public class SimulatedEndPoint : BaseEndPoint
    {
        private const string FirmwareVersion = "SIM-1.00";
        private readonly SimulatedEcu _ecu = new SimulatedEcu();
        private BlockingCollection<byte[]> _sent;
        private Thread _adapter;
        private bool _connected;

        public override bool Connected
        {
            get { return _connected; }
        }

        /// <summary>
        /// The flash image the ECU was last programmed with; null before a programming.
        /// </summary>
        public byte[] FlashImage
        {
            get { return _ecu.Image; }
        }

        /// <summary>
        /// The one simulated interface.
        /// </summary>
        public static List<EndPointInfo> QueryLocations()
        {
            return new List<EndPointInfo> { new EndPointInfo("SIM0 (simulated vehicle interface)", null) };
        }

        public override void Connect(EndPointInfo endPointInfo)
        {
            PreConnect(endPointInfo);
            _sent = new BlockingCollection<byte[]>();
            _adapter = new Thread(Run) { IsBackground = true, Name = "Simulated vehicle interface" };
            _adapter.Start();
            PostConnect(endPointInfo);
            _connected = true;
            OnDeviceStateChanged(new DeviceStateChangedArgs(DeviceState.Connected));
        }

        public override void Disconnect()
        {
            _connected = false;
            _sent.CompleteAdding();
            _adapter.Join();
            PreDisconnect();
            PostDisconnect();
            OnDeviceStateChanged(new DeviceStateChangedArgs(DeviceState.Disconnected));
        }

        public override void Send(byte[] data)
        {
            _sent.Add(data);
        }

        public override void Send(byte[] data, int timeout)
        {
            Send(data);
        }

        public override void FlushReceiveBuffers()
        {
            ClearDataBuffer();
        }

        /// <summary>
        /// The adapter's thread: handles the sent frames in order, so replies never run on the
        /// sender's thread.
        /// </summary>
        private void Run()
        {
            foreach (byte[] bytes in _sent.GetConsumingEnumerable())
            {
                for (int i = 0; i + 3 <= bytes.Length; i += 3 + bytes[i + 2])
                {
                    short canId = (short)((bytes[i] << 8) | bytes[i + 1]);
                    byte[] data = bytes.Skip(i + 3).Take(bytes[i + 2]).ToArray();
                    try
                    {
                        if (canId == CANLink.AdapterVersion)
                            Transmit(canId, Encoding.ASCII.GetBytes(FirmwareVersion));
                        // The simulated bus carries only replies to requests, so the filter
                        // slots only need confirming.
                        else if (canId == CANLink.AdapterFilter)
                            Transmit(canId, new[] { data[0] });
                        else
                            _ecu.OnFrame(canId, data, Transmit);
                    }
                    catch (Exception ex)
                    {
                        Log.GetLog("DNL").ErrorException("The simulated vehicle interface failed on a frame.", ex);
                    }
                }
            }
        }

        private void Transmit(short canId, byte[] data)
        {
            byte[] frame = new[] { (byte)(canId >> 8), (byte)canId, (byte)data.Length }.Concat(data).ToArray();
            WriteToDataBuffer(frame);
            OnDataAvailable(this, new EndPointDataAvailableEventArgs(frame));
        }
    }
}
