/*
 * Describes a scale that Unit attaches to a displayed unit. Unit.ToString puts DisplayName or
 * Abbreviation in front of the unit's own text, or shows only the scale text when ReplaceDisplay
 * is true. Unit.GetValue applies ConversionExpression after the unit conversion, but only when the
 * expression is not null. ECUData.GetScaleConversion fills all four values from the UnitScale
 * table.
 */
using GarriTec.Data.DataEngine;

namespace GarriTec.Data.UnitEngine
{
    public class UnitScale
    {
        #region Fields
        string _displayName;
        string _abbreviation;
        IUnitConversionExpression _conversionExpression;
        /// <summary>
        /// True makes the scale text stand alone, with the unit's display text or abbreviation left
        /// out.
        /// </summary>
        bool _replaceDisplay;
        #endregion

        #region Properties

        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public string Abbreviation
        {
            get { return _abbreviation; }
            set { _abbreviation = value; }
        }

        public IUnitConversionExpression ConversionExpression
        {
            get { return _conversionExpression; }
            set { _conversionExpression = value; }
        }

        public bool ReplaceDisplay
        {
            get { return _replaceDisplay; }
            set { _replaceDisplay = value; }
        }

        #endregion

        #region Methods

        public UnitScale(string displayName, string abbreviation, IUnitConversionExpression conversionExpression, bool replaceDisplay)
        {
            _displayName = displayName;
            _abbreviation = abbreviation;
            _conversionExpression = conversionExpression;
            _replaceDisplay = replaceDisplay;
        }
        #endregion
    }
}
