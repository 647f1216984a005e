/*
 * Divides a value by 100, so 2500 becomes 25.
 */
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class UnitScaleConversion_2 : IUnitConversionExpression
    {
    public double ConvertData(double value)
    {
        return value / 100.0;
    }
}
}
