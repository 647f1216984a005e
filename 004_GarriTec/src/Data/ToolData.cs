/*
 * Reads the tool database that lists the ECUs, using an IDataStore created from the DataStore type
 * parameter. GetEcuDescriptor maps a single ECU row through GetECUDescriptorFromDataRow and then
 * adds its name-value configuration from ECUConfig. GetAllEcuDescriptors maps every row but loads
 * no configuration. Text values pass through EscapeSql before they are placed in the double-quoted
 * literals of the queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIVIVAN.DNL2.Core.Data;
using PRIVIVAN.DNL2.Core;
using System.Security;
using static PRIVIVAN.DNL2.Core.Log;

namespace GarriTec.Data
{
    public class ToolData<DataStore> : IToolData where DataStore : IDataStore, new()
    {
        /// <summary>
        /// Data store connection
        /// </summary>
        IDataStore _store;

        public ToolData(SecureString connectionString)
        {
            _store = new DataStore();
            _store.ConnectionString = connectionString.ToClrString();
        }

        private static string EscapeSql(string value)
        {
            // Doubles each double quote so a name such as a"b stays inside its literal as a""b.
            return value == null ? null : value.Replace("\"", "\"\"");
        }

        /// <summary>
        /// Gets the specified Ecu Descriptor by name from the database 
        /// </summary>
        public ECUDescriptor GetEcuDescriptor(string name)
        {
            IList<IDictionary<string, object>> results = _store.QueryByName("select * from ECU where Name=\"" + EscapeSql(name) + "\"", false);

            // Names must be unique. Duplicates throw, and a missing name returns null.
            if (results.Count > 1)
            {
                throw new Exception("Multiple ECU descriptors located for ECU " + name);
            }

            if (results.Count == 1)
            {
                IDictionary<string, object> row = results[0];
                ECUDescriptor descriptor = GetECUDescriptorFromDataRow(row);
                // The Id column is converted with Convert.ToInt32, so any numeric column type
                // works as the configuration key.
                descriptor.Configuration = GetEcuConfiguration(Convert.ToInt32(row["Id"]));
                return descriptor;
            }

            // Descriptor does not exist
            return null;
        }

        public IList<ECUDescriptor> GetAllEcuDescriptors()
        {
            IList<ECUDescriptor> ecuDescriptors = new List<ECUDescriptor>();

            List<IDictionary<string, object>> results = _store.QueryByName("select * from ECU", false);

            foreach (IDictionary<string, object> row in results)
            {
                ecuDescriptors.Add(GetECUDescriptorFromDataRow(row));
            }

            return ecuDescriptors;
        }

        public bool DoesEcuExist(string name)
        {
            try
            {
                List<IDictionary<string,object>> results = _store.QueryByName("select * from ECU where Name=\"" + EscapeSql(name) + "\"", false);
                // Only exactly one row counts as existing, so duplicates give false. Query errors
                // are logged at debug level and also give false.
                return (results.Count==1);
            }
            catch (Exception e)
            {
                AppLog.Debug<Exception>("Error checking for ECU record.", e);
                return false;
            }
        }

        public void CloseDataConnection()
        {
            if (_store.IsConnected)
            {
                _store.CloseConnection();
            }
        }

        /// <summary>
        /// Gets the configuration name-value pairs for the specified ECU
        /// </summary>
        private IDictionary<string, ECUConfigItem> GetEcuConfiguration(int ecuid)
        {
            IDictionary<string, ECUConfigItem> configItems = new Dictionary<string, ECUConfigItem>();
            List<IDictionary<string, object>> results = _store.QueryByName("select * from ECUConfig where ECU=" + ecuid.ToString(), false);

            foreach (IDictionary<string, object> row in results)
            {
                string name = (string)row["Name"];
                string tag = row["Tag"].GetType() == typeof(DBNull) ? "" : (string)row["Tag"];
                string value = (string)row["Value"];
                // Indexer assignment means a repeated Name overwrites the earlier item instead of
                // throwing, so the last row returned wins.
                configItems[name] = new ECUConfigItem(name, value, tag);
            }

            return configItems;
        }

        /// <summary>
        /// Creates a an ECU Descriptor from the supplied data record
        /// </summary>
        private ECUDescriptor GetECUDescriptorFromDataRow(IDictionary<string, object> row)
        {
            // Only Description may be null, and it becomes "". The other columns are cast to
            // string directly, and the Database text becomes a SecureString that Ecu later passes
            // to ECUData.
            return new ECUDescriptor(
                                     (string)row["Name"],
                                     row["Description"].GetType() == typeof(DBNull) ? "" : (string)row["Description"],
                                     (string)row["DataLocation"],
                                     (string)row["DataInterface"],
                                     ((string)row["Database"]).ToSecureString());
        }
    }
}
