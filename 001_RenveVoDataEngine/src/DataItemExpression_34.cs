/*
 * Reads a 16-bit count from a reply and multiplies it by 0.015625 (one sixty-fourth), so raw 640
 * gives 10.
 */
using System;
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class DataItemExpression_34 : IDataItemExpression
    {
        #region IDataItemExpression Members

        public double Convert(int data)
        {
            return (double)data * 0.015625;
        }

        public int Parse(byte[] data)
        {
            // Byte 1 is the high byte and byte 2 the low byte, and byte 0 is skipped, so fewer
            // than three bytes throws.
            return ((int)data[1] << 8) + ((int)data[2]);

        }

        #endregion
        public string Tag
        {
            get
            {
                return "MAF_MV";
            }
        }
    }

}
