/*
 * Multiplies a value by 3.6, so 10 becomes 36.
 */
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class UnitScaleConversion_3 : IUnitConversionExpression
    {
    public double ConvertData(double value)
    {
        return value * 3.6;
    }
}
}
