/*
 * Decodes "PRS_UP_THR_SP": bytes 1 and 2 form a big-endian value that Convert divides by 1000.
 */
using System;
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class DataItemExpression_99 : IDataItemExpression
    {
    
    public double Convert(int data)
    {
        return data / 1000.0;
    }
    
    public int Parse(byte[] data)
    {
        // Needs at least three bytes, so {_, 1, 0} gives 256, or 0.256.
        return (data[1] << 8) + data[2];
    }
    
    public string Tag {
        get {
            return "PRS_UP_THR_SP";
        }
    }
}
}
