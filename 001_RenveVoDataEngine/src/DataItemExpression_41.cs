/*
 * Reads a 16-bit count from a reply, divides it by 1024 and subtracts 32, centring the range on
 * raw 32768.
 */
using System;
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class DataItemExpression_41 : IDataItemExpression
    {
        #region IDataItemExpression Members

        public double Convert(int data)
        {
            // Raw 32768 gives 0, raw 33792 gives 1, and raw 0 gives -32.
            return (double)data / 1024 - 32;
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
                return "MFF_AD_FAC_MMV_REL_EXHBK[0]";
            }
        }
    }

}
