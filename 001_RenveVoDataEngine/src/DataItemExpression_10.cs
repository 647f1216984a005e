/*
 * Reads a 16-bit count from a reply and scales it by 28.9/1024, so raw 512 gives 14.45.
 */
using System;
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class DataItemExpression_10 : IDataItemExpression
    {
        #region IDataItemExpression Members

        public double Convert(int data)
        {
            return (double)data * ((double)28.9 / 1024);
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
                return "V_VBR_BSW";
            }
        }
    }

}
