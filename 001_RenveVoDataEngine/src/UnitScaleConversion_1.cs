/*
 * Divides a value by 1000 in floating point, so 2500 becomes 2.5.
 */
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class UnitScaleConversion_1 : IUnitConversionExpression
    {
    public double ConvertData(double value)
    {
        return value / 1000.0;
    }
}
}
