/*
 * Reads a big-endian 32-bit count from bytes 1 to 4 of a reply and multiplies it by 100, so raw 7
 * gives 700.
 */
using System;
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class DataItemExpression_115 : IDataItemExpression
    {
        #region IDataItemExpression Members

        public double Convert(int data)
        {
            return (double)data * 100;
        }

        public int Parse(byte[] data)
        {
            // Byte 0 is skipped and byte 1 is the most significant, so fewer than five bytes
            // throws.
            return (((int)data[1]) << 24)
                 + (((int)data[2]) << 16)
                 + (((int)data[3]) << 8)
                 + ((int)data[4]);

        }

        #endregion
        public string Tag
        {
            get
            {
                return "DIST";
            }
        }
    }

}
