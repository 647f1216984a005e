/*
 * Contract that parses raw bytes to an integer and converts it to a double.
 */
using System;

namespace GarriTec.Data.DataEngine
{
    public interface IDataItemExpression
    {
        string Tag { get; }
        double Convert( int data );
        int Parse( byte[] data );
    }
}
