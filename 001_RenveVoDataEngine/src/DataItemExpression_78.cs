/*
 * Scales byte 1 of a reply by 120/256 and subtracts 30, so raw 128 gives 30 and raw 0 gives -30.
 */
using System;
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class DataItemExpression_78 : IDataItemExpression
    {
        #region IDataItemExpression Members

        public double Convert(int data)
        {
            return (double)data*120/256-30;
        }

        public int Parse(byte[] data)
        {
            // Byte 0 is skipped, and raw 255 gives the largest result, 89.53125.
            return ((int)data[1]);

        }

        #endregion
        public string Tag
        {
            get
            {
                return "IGA_CYL_KNK_CYL[1]";
            }
        }
    }

}
