/*
 * Decodes "LV_CFA[0]": Parse takes byte 1 alone, and Convert passes it through unchanged.
 */
using System;
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class DataItemExpression_102 : IDataItemExpression
    {
    
    public double Convert(int data)
    {
        return data;
    }
    
    public int Parse(byte[] data)
    {
        // Byte 0 is skipped, and an array shorter than two bytes throws.
        return data[1];
    }
    
    public string Tag {
        get {
            return "LV_CFA[0]";
        }
    }
}
}
