namespace GarriTec.Data.UnitEngine
{
    /// <summary>
    /// The unit systems of the ECU database; each name is its UnitSystems.Name.
    /// </summary>
    public enum AvailableUnitSystem
    {
        Metric,
        English
    }
}
