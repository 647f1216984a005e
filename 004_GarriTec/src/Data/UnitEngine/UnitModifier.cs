/*
 * One Modifier row as built by ECUData.GetDataItemModifier. For a data item, ForcedUnit names the
 * unit to show instead of the system's unit, and Scale names a UnitScale. Either may be "".
 */
namespace GarriTec.Data.UnitEngine
{
    public class UnitModifier
    {
        public string DataItemName { get; set; }
        public string UnitSystem { get; set; }
        public string ForcedUnit { get; set; }
        public string Scale { get; set; }

        public UnitModifier(string dataItemName, string unitSystem, string forcedUnit, string scale)
        {
            this.DataItemName = dataItemName;
            this.UnitSystem = unitSystem;
            this.ForcedUnit = forcedUnit;
            this.Scale = scale;
        }
    }
}
