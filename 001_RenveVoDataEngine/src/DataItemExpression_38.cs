/*
 * Reads a 16-bit count from a reply and divides it by 250000, so raw 50000 gives 0.2.
 */
using System;
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class DataItemExpression_38 : IDataItemExpression
    {
        #region IDataItemExpression Members

        public double Convert(int data)
        {
            return (double)data/250000;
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
                return "TI_HOM_INJ_MV";
            }
        }
    }

}
