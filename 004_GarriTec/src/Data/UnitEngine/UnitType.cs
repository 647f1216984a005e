/*
 * Named category of unit with display text.
 */
namespace GarriTec.Data.UnitEngine
{
    public class UnitType
    {
        private string _name;
        private string _displayText;

        

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        
        public string DisplayText
        {
            get { return _displayText; }
            set { _displayText = value; }
        }

        /// <summary>
        /// This is the only constructor, so every instance needs both strings.
        /// </summary>
        public UnitType(string name, string displayText)
        {
            _name = name;
            _displayText = displayText;
        }
    }
}
