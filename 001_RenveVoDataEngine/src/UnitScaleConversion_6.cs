/*
 * Multiplies a value by 1000, so 0.75 becomes 750.
 */
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class UnitScaleConversion_6 : IUnitConversionExpression
    {
    public double ConvertData(double value)
    {
        return value * 1000.0;
    }
}
}
