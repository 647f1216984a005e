/*
 * Reads a 16-bit count from bytes 1 and 2 of a reply and multiplies it by 1000, so raw 3 gives
 * 3000.
 */
using System;
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class DataItemExpression_56 : IDataItemExpression
    {
        #region IDataItemExpression Members

        public double Convert(int data)
        {
            return (double)data * 1000;
        }

        public int Parse(byte[] data)
        {
            // Byte 1 is the high byte, and byte 0 is skipped, so fewer than three bytes throws.
            return (((int)data[1]) << 8) + ((int)data[2]);

        }

        #endregion
        public string Tag
        {
            get
            {
                return "DIST_ACT_MIL";
            }
        }
    }

}
