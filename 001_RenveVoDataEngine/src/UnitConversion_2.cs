/*
 * Multiplies a value by 1e-05, so 250000 becomes 2.5.
 */
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class UnitConversion_2 : IUnitConversionExpression
    {
    public double ConvertData(double value)
    {
        return value * 1e-05;
    }
}
}
