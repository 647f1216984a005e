/*
 * Divides a value by 60, so 90 becomes 1.5.
 */
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class UnitScaleConversion_5 : IUnitConversionExpression
    {
    public double ConvertData(double value)
    {
        return value / 60.0;
    }
}
}
