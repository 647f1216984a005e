/*
 * Reads a 16-bit count from a reply and scales it by 400/1024/200, which is 1/512.
 */
using System;
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class DataItemExpression_35 : IDataItemExpression
    {
        #region IDataItemExpression Members

        public double Convert(int data)
        {
            // The factor works out to 0.001953125, so raw 512 gives 1.0 and raw 1024 gives 2.0.
            return (double)data * (400.0 / 1024 /200);
        }

        public int Parse(byte[] data)
        {
            // Byte 0 is skipped, so fewer than three bytes throws.
            return ((int)data[1] << 8) + ((int)data[2]);

        }

        #endregion
        public string Tag
        {
            get
            {
                return "TPS";
            }
        }
    }

}
