/*
 * Named unit system that also carries a table name and a display name.
 */
namespace GarriTec.Data.UnitEngine
{
    public class UnitSystem
    {
        private string _name;
        private string _unitSystemTableName;
        private string _displayName;

        
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string UnitSystemTableName
        {
            get { return _unitSystemTableName; }
            set { _unitSystemTableName = value; }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        /// <summary>
        /// This is the only constructor, so every instance starts with all three strings set. The
        /// setters can change them later.
        /// </summary>
        public UnitSystem(string name, string unitSystemTableName, string displayName)
        {
            _name = name;
            _unitSystemTableName = unitSystemTableName;
            _displayName = displayName;
        }
    }
}
