/*
 * Decodes "N_OP_RG_6_MIN": a big-endian value from bytes 1 and 2, multiplied by 60.
 */
using System;
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class DataItemExpression_97 : IDataItemExpression
    {
    
    public double Convert(int data)
    {
        return data * 60;
    }
    
    public int Parse(byte[] data)
    {
        // Byte 0 is skipped, so {_, 0, 5} gives 5, converted to 300.
        return (data[1] << 8) + data[2];
    }
    
    public string Tag {
        get {
            return "N_OP_RG_6_MIN";
        }
    }
}
}
