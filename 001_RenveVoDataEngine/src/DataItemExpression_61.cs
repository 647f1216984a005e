/*
 * Reads a 16-bit count from a reply, divides it by 32 and subtracts 1024, centring the range on
 * raw 32768.
 */
using System;
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class DataItemExpression_61 : IDataItemExpression
    {
        #region IDataItemExpression Members

        public double Convert(int data)
        {
            // Raw 32768 gives 0, raw 0 gives -1024, and each further 32 counts adds 1.
            return (double)data * 32 / 1024 - 1024;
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
                return "TQ_AV";
            }
        }
    }

}
