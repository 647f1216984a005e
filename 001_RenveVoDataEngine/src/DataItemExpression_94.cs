/*
 * Reads a 16-bit count from bytes 1 and 2 of a reply and multiplies it by 60.
 */
using System;
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    /// <summary>
    /// N_OP_RG_3_MIN
    /// </summary>
    public class DataItemExpression_94 : IDataItemExpression
    {
        #region IDataItemExpression Members

        public double Convert(int data)
        {
            // Raw 50 gives 3000, and the largest raw value, 65535, gives 3932100.
            return (double)data*60;
        }

        public int Parse(byte[] data)
        {
            // Byte 1 is the high byte, and byte 0 is skipped, so fewer than three bytes throws.
            return ((int)data[1] << 8) + ((int)data[2]);

        }

        #endregion
        public string Tag
        {
            get
            {
                return "N_OP_RG_3_MIN";
            }
        }
    }

}
