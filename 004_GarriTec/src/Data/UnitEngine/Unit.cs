using System.Linq;
using GarriTec.Ecus;
using GarriTec.Data.DataEngine;

namespace GarriTec.Data.UnitEngine
{
    /// <summary>
    /// A display unit, optionally with a scale and a conversion from the data item's default unit.
    /// </summary>
    public class Unit
    {
        #region Fields

        string _name;
        string _description;
        string _displayText;
        string _abbreviation;
        UnitType _unitType;
        Unit _defaultUnit;
        IUnitConversionExpression _conversionExpression;
        UnitScale _unitScale;

        #endregion

        #region Properties

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string DisplayText
        {
            get { return _displayText; }
            set { _displayText = value; }
        }

        public string Abbreviation
        {
            get { return _abbreviation; }
            set { _abbreviation = value; }
        }

        public UnitType UnitType
        {
            get { return _unitType; }
            set { _unitType = value; }
        }

        public Unit DefaultUnit
        {
            get { return _defaultUnit; }
            set { _defaultUnit = value; }
        }

        public IUnitConversionExpression ConversionExpression
        {
            get { return _conversionExpression; }
            set { _conversionExpression = value; }
        }

        public UnitScale Scale
        {
            get { return _unitScale; }
            set { _unitScale = value; }
        }
        #endregion

        #region Methods

        public Unit(string name, string description, string displayText, string abbreviation, UnitType unitType, UnitScale unitScale)
        {
            _name = name;
            _description = description;
            _displayText = displayText;
            _abbreviation = abbreviation;
            _unitType = unitType;
            _unitScale = unitScale;
        }

        /// <summary>
        /// Returns the value after conversion to this unit, then by the unit's scale where the scale
        /// has a conversion, so that the number agrees with the text ToString gives
        /// </summary>
        public double GetValue(double value)
        {
            // With no conversion set, the value is already in this unit and is left unchanged.
            if (ConversionExpression != null) value = ConversionExpression.ConvertData(value);
            if (Scale != null && Scale.ConversionExpression != null) value = Scale.ConversionExpression.ConvertData(value);
            return value;
        }


        public override string ToString()
        {
            return ToString(false);
        }

        /// <summary>
        /// Builds the scale text followed by the unit text; a scale marked ReplaceDisplay shows its
        /// own text alone.
        /// </summary>
        public string ToString(bool abbreviate)
        {
            string output = "";
            bool replace = false;
            //first string unit scale
            if (Scale != null)
            {
                output = abbreviate ? Scale.Abbreviation : Scale.DisplayName;
                replace = Scale.ReplaceDisplay;
            }

            //second unit name
            if (!replace)
            {
                if (!abbreviate)
                {
                    output += DisplayText;
                }
                else
                {
                    output += Abbreviation;
                }
            }
            return output;
        }

        /// <summary>
        /// Get unit object for the specified data item and display units
        /// </summary>
        public static Unit GetUnitForDataItem(Ecu ecu, AvailableUnitSystem currentUnitSystem, DataItemDescriptor descriptor)
        {
            Unit unit = null;
            UnitScale scale = null;

            //Unit configured for current unit system, but the units must map to something to display things.
            Unit defaultUnit = ecu.Data.GetUnit(descriptor.DefaultUnit);
            if (defaultUnit != null)
            {
                //Check for modifier for the system
                UnitModifier modifier = ecu.Data.GetDataItemModifier(descriptor.Tag, currentUnitSystem.ToString());
                if (modifier != null)
                {
                    // A forced unit name that is not found falls through to the unit-system
                    // lookup, but the scale found here is still applied.
                    unit = ecu.Data.GetUnit(modifier.ForcedUnit);
                    scale = ecu.Data.GetScaleConversion(modifier.Scale);
                }

                //No forced modifier, get unit from unit system table
                if (unit == null)
                {
                    unit = ecu.Data.GetUnit(defaultUnit.UnitType, currentUnitSystem.ToString());
                }

                if (unit != null)
                {
                    unit.Scale = scale;
                    // A conversion is attached only when the display unit differs from the default
                    // unit; an equal name means values pass through.
                    if (defaultUnit.Name != unit.Name)
                    {
                        unit.DefaultUnit = defaultUnit;
                        unit.ConversionExpression = ecu.Data.GetUnitConversion(unit.DefaultUnit, unit);
                    }
                }
            }
            return unit;
        }

        #endregion



    }
}
