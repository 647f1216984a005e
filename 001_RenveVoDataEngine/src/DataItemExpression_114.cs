/*
 * Decodes "WGPWM": Parse takes byte 1, and Convert multiplies it by 0.39062.
 */
using System;
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class DataItemExpression_114 : IDataItemExpression
    {
    
    public double Convert(int data)
    {
        // Byte 1 tops out at 255, which gives 99.6081.
        return data * 0.39062;
    }
    
    public int Parse(byte[] data)
    {
        return data[1];
    }
    
    public string Tag {
        get {
            return "WGPWM";
        }
    }
}
}
