/*
 * Multiplies byte 1 of a reply by 0.39062, so raw 200 gives 78.124 and raw 0 gives 0.
 */
using System;
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class DataItemExpression_86 : IDataItemExpression
    {
        #region IDataItemExpression Members

        public double Convert(int data)
        {
            return ((double)data * 0.39062);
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
                return "LSHPWM_UP_EXHBK [1]";
            }
        }
    }

}
