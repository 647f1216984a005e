/*
 * Decodes the "PV" item: Parse builds a value from bytes 1 and 2, and Convert scales it by
 * 0.09765.
 */
using System;
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class DataItemExpression_100 : IDataItemExpression
    {
    
    public double Convert(int data)
    {
        // A parsed 256 becomes 24.9984.
        return data * 0.09765;
    }
    
    public int Parse(byte[] data)
    {
        return (data[1] << 8) + data[2];
    }
    
    public string Tag {
        get {
            return "PV";
        }
    }
}
}
