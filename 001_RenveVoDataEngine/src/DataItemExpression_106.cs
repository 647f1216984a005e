/*
 * Decodes "TCO": Parse takes byte 1 (0 to 255), and Convert subtracts 40.
 */
using System;
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class DataItemExpression_106 : IDataItemExpression
    {
    
    public double Convert(int data)
    {
        // Results span -40 to 215, so 100 gives 60.
        return data - 40;
    }
    
    public int Parse(byte[] data)
    {
        return data[1];
    }
    
    public string Tag {
        get {
            return "TCO";
        }
    }
}
}
