/*
 * Multiplies a value by 1000, so 2.5 becomes 2500.
 */
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class UnitScaleConversion_4 : IUnitConversionExpression
    {
    public double ConvertData(double value)
    {
        return value * 1000.0;
    }
}
}
