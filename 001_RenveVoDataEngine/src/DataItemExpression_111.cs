/*
 * Decodes "VLS_DOWN_BSW_EXHBK[0]": Parse joins bytes 1 and 2 big-endian, and Convert multiplies by
 * 0.00488.
 */
using System;
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class DataItemExpression_111 : IDataItemExpression
    {
    
    public double Convert(int data)
    {
        return data * 0.00488;
    }
    
    public int Parse(byte[] data)
    {
        // Needs three bytes, and the maximum, 65535, converts to about 319.81.
        return (data[1] << 8) + data[2];
    }
    
    public string Tag {
        get {
            return "VLS_DOWN_BSW_EXHBK[0]";
        }
    }
}
}
