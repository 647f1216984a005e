/*
 * An immutable pair of a connection string and an untyped endpoint-specific object, returned by
 * the location and info queries; location results are sorted by ConnectionString.
 */
namespace PRIVIVAN.DNL2.Core.EndPoints
{
    public class EndPointInfo
    {
        string _connectionString;
        public string ConnectionString
        {
            get { return _connectionString; }
        }

        object _endPointSpecific;
        public object EndPointSpecific
        {
            get { return _endPointSpecific; }
        }

        public EndPointInfo(string connectionString, object endPointSpecific)
        {
            _connectionString = connectionString;
            _endPointSpecific = endPointSpecific;
        }

    }
}
