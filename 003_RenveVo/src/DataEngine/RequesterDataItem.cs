using GarriTec.Data.UnitEngine;

namespace RenveVo.DataEngine
{
    /// <summary>
    /// A data item value as raised by the requester, with what is needed to show it.
    /// </summary>
    public class RequesterDataItem
    {
        public string Tag { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }

        /// <summary>
        /// The converted value in the item's default unit; Unit converts it for display.
        /// </summary>
        public double Value { get; set; }
        public Unit Unit { get; private set; }
        public string FormatString { get; private set; }
        public int EnumId { get; private set; }
        public bool EngineeringOnly { get; private set; }
        public bool UnitAbbreviate { get; private set; }

        public RequesterDataItem(string tag, string name, string description, double value, Unit unit,
            string formatString, int enumId, bool engineeringOnly, bool unitAbbreviate)
        {
            Tag = tag;
            Name = name;
            Description = description;
            Value = value;
            Unit = unit;
            FormatString = formatString;
            EnumId = enumId;
            EngineeringOnly = engineeringOnly;
            UnitAbbreviate = unitAbbreviate;
        }
    }
}
