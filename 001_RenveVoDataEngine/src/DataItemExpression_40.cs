/*
 * Reads a 16-bit count from a reply, divides it by 256 and subtracts 128, making the scale signed
 * around raw 32768.
 */
using System;
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class DataItemExpression_40 : IDataItemExpression
    {
        #region IDataItemExpression Members

        public double Convert(int data)
        {
            // Raw 32768 gives 0, raw 0 gives -128, and each further 256 counts adds 1.
            return (double)data * 0.5 / 128 - 128;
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
                return "MFF_AD_ADD_MMV_REL_EXHBK[0]";
            }
        }
    }

}
