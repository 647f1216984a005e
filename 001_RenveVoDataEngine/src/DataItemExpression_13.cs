/*
 * Reads a 16-bit count from a reply and scales it by 5/1024, so raw 256 gives 1.25.
 */
using System;
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class DataItemExpression_13 : IDataItemExpression
    {
        #region IDataItemExpression Members

        public double Convert(int data)
        {
            return (double)data * ((double)5.0 / 1024);
        }

        public int Parse(byte[] data)
        {
            // Byte 1 is the high byte and byte 2 the low byte, and byte 0 is skipped, so fewer
            // than three bytes throws.
            return (((int)data[1]) << 8) + ((int)data[2]);

        }

        #endregion
        public string Tag
        {
            get
            {
                return "V_MAP_SENS_1_BSW";
            }
        }
    }

}
