/*
 * Multiplies byte 1 of a reply by 0.00217014, so raw 100 gives 0.217014.
 */
using System;
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class DataItemExpression_8 : IDataItemExpression
    {
        #region IDataItemExpression Members

        public double Convert(int data)
        {
            return (double)data * 0.00217014;
        }

        public int Parse(byte[] data)
        {
            // Byte 0 is skipped, so an array shorter than two bytes throws, and raw tops out at
            // 255.
            return (int)data[1];

        }

        #endregion
        public string Tag
        {
            get
            {
                return "VS";
            }
        }
    }

}
