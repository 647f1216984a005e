/*
 * Returns the big-endian 16-bit count in bytes 1 and 2 of a reply unchanged, so values run from 0
 * to 65535.
 */
using System;
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class DataItemExpression_7 : IDataItemExpression
    {
        #region IDataItemExpression Members

        public double Convert(int data)
        {
            return (double)data;
        }

        public int Parse(byte[] data)
        {
            // Byte 0 is skipped, so fewer than three bytes throws.
            return (((int)data[1])<<8) + ((int)data[2]);

        }

        #endregion
        public string Tag
        {
            get
            {
                return "N";
            }
        }
    }

}
