/*
 * Passes byte 1 of a reply through unchanged as the LV_CRASH reading, so results run from 0 to
 * 255.
 */
using System;
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class DataItemExpression_87 : IDataItemExpression
    {
        #region IDataItemExpression Members

        public double Convert(int data)
        {
            return (int)data;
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
                return "LV_CRASH";
            }
        }
    }

}
