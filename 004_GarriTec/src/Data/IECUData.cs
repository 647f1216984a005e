/*
 * Lookup contract for data-item descriptors, packet types, units, unit conversions, scales, enums,
 * trouble-code descriptions and database metadata. GetUnitConversion takes two Unit objects, which
 * come from GetUnit, and returns an IUnitConversionExpression that does the conversion.
 * CloseDataConnection ends the connection that the other lookups use.
 */
using System;
using System.Collections.Generic;

using GarriTec.Data.UnitEngine;

namespace GarriTec.Data {
    public interface IECUData {
        Data.DataEngine.DataItemDescriptor GetDataItemByTagName( string tagName );
        GarriTec.Data.DataEngine.DataPacketDescriptor GetPacketTypeById(int id);
        List<Data.DataEngine.DataItemDescriptor> GetAllDataItems();
        /// <summary>
        /// The first overload finds a unit by type and unit-system name. The second finds it by
        /// unit name alone.
        /// </summary>
        Unit GetUnit( UnitType unitType, string unitSystem );
        Unit GetUnit( string unitName );
        UnitSystem GetUnitSystem( string name );
        UnitType GetUnitType( string typeName );
        Data.DataEngine.IUnitConversionExpression GetUnitConversion( Unit from, Unit to );
        UnitModifier GetDataItemModifier( string dataItemName, string unitSystem );
        UnitScale GetScaleConversion( string name );
        string GetDatabaseVersion();
        DateTime GetDDIBuildDate();
        void SetDDIBuildDate( DateTime timestamp );
        /// <summary>
        /// Each row is an untyped object array, so callers must know the column order.
        /// </summary>
        List<object[]> GetAllScaleConversions();
        List<object[]> GetAllUnitConversions();
        IList<Int32> GetDataEnums();
        IDictionary<Int32, string> GetEnumValues( Int32 enumId );
        void CloseDataConnection();
        string LookupDescriptionForPCode( string pcode );
        string GetDataItemEnumValue(int enumId, int value);
    }
}
