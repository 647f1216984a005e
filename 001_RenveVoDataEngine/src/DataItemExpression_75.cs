/*
 * Scales byte 1 of a reply by 100/256, so raw 128 gives 50 and raw 255 gives 99.609375.
 */
using System;
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class DataItemExpression_75 : IDataItemExpression
    {
        #region IDataItemExpression Members

        public double Convert(int data)
        {
            return ((double)data * 100 / 256);
        }

        public int Parse(byte[] data)
        {
            // Byte 0 is skipped, so an array shorter than two bytes throws.
            return ((int)data[1]);

        }

        #endregion
        public string Tag
        {
            get
            {
                return "CPPWM_CPS";
            }
        }
    }

}
