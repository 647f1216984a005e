/*
 * Converts Celsius to Fahrenheit: 100 becomes 212, and -40 stays -40.
 */
using GarriTec.Data.DataEngine;

namespace RenveVo.DataEngine
{
    public class UnitConversion_1 : IUnitConversionExpression
    {
    public double ConvertData(double value)
    {
        return value * 9.0 / 5.0 + 32.0;
    }
}
}
