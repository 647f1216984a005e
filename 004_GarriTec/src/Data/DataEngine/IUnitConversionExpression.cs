/*
 * Contract that converts a double value between two units.
 */
namespace GarriTec.Data.DataEngine
{
    public interface IUnitConversionExpression
    {
        double ConvertData( double value );
    }
}
