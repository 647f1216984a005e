/*
 * Reads a 16-bit count from a reply and divides it by 32768 through the chained factors.
 */
using System;
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class DataItemExpression_62 : IDataItemExpression
    {
        #region IDataItemExpression Members

        public double Convert(int data)
        {
            // The factors 32/1024/1024 reduce to 1/32768, so raw 32768 gives 1.0 and raw 16384
            // gives 0.5.
            return (double)data * 32 / 1024 / 1024;
        }

        public int Parse(byte[] data)
        {
            // Byte 0 is skipped, so fewer than three bytes throws.
            return (((int)data[1]) << 8) + ((int)data[2]);

        }

        #endregion
        public string Tag
        {
            get
            {
                return "FAC_TQ_REQ";
            }
        }
    }

}
