/*
 * Read-only bundle of what one reflash session needs: the communication link, the calibration
 * image, its calibration ID bytes and a VIN string. Reflash passes WebTool's device and an empty
 * VIN, and reads back only Calibration and CalibrationID.
 */
using PRIVIVAN.DNL2.Core;

namespace RenveVo
{
    class ReflashBeginArg
    {
        private IComLink _comlink;
        private HexFile _calibration;
        private byte[] _calibrationID;
        private string _vin;

        public IComLink ComLink
        {
            get { return _comlink; }
        }

        public HexFile Calibration
        {
            get { return _calibration; }
        }

        public byte[] CalibrationID
        {
            get { return _calibrationID; }
        }

        public string VIN
        {
            get { return _vin; }
        }

        public ReflashBeginArg(IComLink comlink, HexFile calibration, byte[] calid, string vin)
        {
            _comlink = comlink;
            _calibration = calibration;
            _calibrationID = calid;
            _vin = vin;
        }
    }
}
