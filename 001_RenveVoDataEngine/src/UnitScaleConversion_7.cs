/*
 * Divides a value by 3600, so 7200 becomes 2.
 */
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class UnitScaleConversion_7 : IUnitConversionExpression
    {
    public double ConvertData(double value)
    {
        return value / 3600.0;
    }
}
}
