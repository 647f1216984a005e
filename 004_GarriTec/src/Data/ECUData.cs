/*
 * Reads one ECU's database through an IDataStore created from the DataStore type parameter,
 * covering data item descriptors, packet types, units and unit systems, conversions, scales,
 * enums, trouble code descriptions and the Config table's version and build date. Each lookup
 * builds a SQL string, passing text values through EscapeSql, and runs it with Query (rows as
 * positional arrays) or QueryByName (rows keyed by column name). It then maps the first matching
 * row onto a small object, turning DBNull into "" or a default. The constructor caches all enums
 * at once, while trouble code descriptions are cached on the first lookup. Conversion and scale
 * expressions are created by reflection from the assembly of the ECU selected in Tool.State.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIVIVAN.DNL2.Core;
using System.Security;
using GarriTec.Data.UnitEngine;
using System.IO;
using System.Globalization;
using GarriTec.Data.DataEngine;
using System.Reflection;
using PRIVIVAN.DNL2.Core.Data;
using static PRIVIVAN.DNL2.Core.Log;

namespace GarriTec.Data
{
    /// <summary>
    /// The new() constraint lets each instance create its own store, so several ECUData objects
    /// never share one store.
    /// </summary>
    public class ECUData<DataStore> : IECUData where DataStore : IDataStore, new()
    {
        private IDataStore _store;
        /// <summary>
        /// Static in a generic class, so it is shared by every instance with the same DataStore
        /// type argument. The first lookup from any of them fills it for all, even when they read
        /// different databases.
        /// </summary>
        private static Dictionary<string, string> _codeDescriptions;
        /// <summary>
        /// Maps an enum id to a map from numeric value to display text, filled once by the
        /// constructor.
        /// </summary>
        IDictionary<int, IDictionary<int, string>> _dataEnums;

        public ECUData(SecureString connectionString)
        {
            _store = new DataStore();
            // The store takes the connection string as plain text, so the secure string is
            // converted here.
            _store.ConnectionString = connectionString.ToClrString();
            _dataEnums = new Dictionary<int, IDictionary<int, string>>();
            // The Enums table is queried during construction, so an exception from the store
            // escapes the constructor.
            CacheDataItemEnums();
        }

        private static string EscapeSql(string value)
        {
            // Doubles each double quote so the value stays inside the double-quoted literal the
            // queries wrap it in; for example, a"b becomes a""b. Null stays null, and string
            // concatenation then yields an empty literal.
            return value == null ? null : value.Replace("\"", "\"\"");
        }

        public DataItemDescriptor GetDataItemByTagName(string tagName)
        {
            // No row gives null. More than one row throws, because a tag must pick a single
            // descriptor.
            List<object[]> results = _store.Query("select * from DataItems where Tag = \"" + EscapeSql(tagName) + "\"");
            if (results.Count == 0) return null;
            if (results.Count > 1) throw new ArgumentException("The tag name is not unique with tag: " + tagName);
            return CreateDataItemFromDataRow(results[0]);
        }

        /// <summary>
        /// Returns the packet description for the packet with the specified ID
        /// </summary>
        public DataPacketDescriptor GetPacketTypeById(int id)
        {
            DataPacketDescriptor packet = null;
            // The id is an int, so it is appended unquoted and needs no escaping.
            List<object[]> results = _store.Query("select * from PacketType where id = " + id);
            if (results.Count == 0) return null;
            if (results.Count > 1) throw new ArgumentException("Multiple packet types found for ID", "id");
            packet = new DataPacketDescriptor();
            // Columns are read by position (0 id, 1 tag, 2 CAN id, 3 data offset, 4 filter, 5
            // message), so the PacketType column order must not change. A column of another type
            // makes the cast throw.
            packet.Id = (int)results[0][0];
            packet.Tag = (string)results[0][1];
            packet.CANId = (string)results[0][2];
            packet.DataOffset = (int)results[0][3];
            // A null Filter or Message becomes "", so callers get strings rather than DBNull.
            if (results[0][4].GetType() == typeof(DBNull))
            {
                packet.Filter = "";
            }
            else
            {
                packet.Filter = (string)results[0][4];
            }
            if (results[0][5].GetType() == typeof(DBNull))
            {
                packet.Message = "";
            }
            else
            {
                packet.Message = (string)results[0][5];
            }

            return packet;
        }

        public List<DataItemDescriptor> GetAllDataItems()
        {
            List<DataItemDescriptor> returnValues = new List<DataItemDescriptor>();

            List<object[]> results =  _store.Query("select * from DataItems");
            foreach(object[] row in results)
            {
                returnValues.Add(CreateDataItemFromDataRow(row));
            }
            return returnValues;
        }

        /// <summary>
        /// Returns first unit from Unit table where unit type is a match and system matches
        /// </summary>
        public Unit GetUnit(UnitType unitType, string unitSystem)
        {
            // Get the SystemUnits table for the unit system (specified in app config)
            UnitSystem system = GetUnitSystem(unitSystem);
            // A missing unit system, unit type or unit is each logged separately, and all three
            // cases fall through to return null.
            if (system != null)
            {
                // Get the unit id from the SystemUnit table with the specified unit type
                List<object[]> results = _store.Query("select * from " + system.UnitSystemTableName + " where UnitType = \"" + EscapeSql(unitType.Name) + "\"");
                if (results.Count > 0)
                {
                    // Get the name of the unit from the Unit table
                    object unitName = results[0][2];
                    results = _store.Query("select * from Unit where Name = \"" + EscapeSql(Convert.ToString(unitName)) + "\"");
                    if (results.Count > 0)
                    {
                        // Columns 1 to 4 of Unit are name, description, display text and
                        // abbreviation. The unit type passed in is used instead of column 5, and
                        // no scale is attached.
                        return new Unit((string)results[0][1], (string)results[0][2], (string)results[0][3], (string)results[0][4], unitType, null);
                    }
                    else AppLog.Error("The unit \"" + unitName + "\" does not exist (GetUnit)");
                }
                 else AppLog.Error("The specified unit type: \"" + unitType.Name + "\" does not exist in the unit system table \"" + system.UnitSystemTableName + "\"");
            }
            else AppLog.Error("The specified unit system: \"" + unitSystem + "\" does not exist");         
            return null;
        }

        /// <summary>
        /// Returns single record from Unit table matching specified unit name
        /// </summary>
        public Unit GetUnit(string unitName)
        {
            List<object[]> results = _store.Query("select * from Unit where Name = \"" + EscapeSql(unitName) + "\"");
            if (results.Count > 0)
            {
                object[] row = results[0];
                // Here the unit type comes from column 5 of the Unit row, resolved through a
                // second query on UnitType. A missing type is logged and yields null.
                UnitType unitType = GetUnitType((string)row[5]);
                if (unitType != null)
                {
                    return new Unit((string)row[1], (string)row[2], (string)row[3], (string)row[4], unitType, null);
                }
                else AppLog.Error("The unit type: \"" + row[5] + "\" does not exist for unit \"" + unitName + "\"");
            }
            else if(unitName!="") AppLog.Error("The unit \"" + unitName + "\" does not exist (GetUnit)");
            return null;
        }

        /// <summary>
        /// Returns the unit system object with the matching name from the database
        /// </summary>
        public UnitSystem GetUnitSystem(string name)
        {
            List<object[]> results = _store.Query("select * from UnitSystems where Name=\"" + EscapeSql(name) + "\"");
            if (results.Count > 0)
            {
                // Columns 1 to 3 go to the UnitSystem constructor in order. Column 2 supplies
                // UnitSystemTableName, which GetUnit then puts directly into a query as a table
                // name.
                return new UnitSystem((string)results[0][1], (string)results[0][2], (string)results[0][3]);
            }
            return null;
        }

        public UnitType GetUnitType(string typeName)
        {
            List<object[]> results = _store.Query("select * from UnitType where Name = \"" + EscapeSql(typeName) + "\"");
            if (results.Count > 0)
            {
                return new UnitType((string)results[0][1], (string)results[0][2]);
            }
            return null;
        }

        public IUnitConversionExpression GetUnitConversion(Unit from, Unit to )
        {
            // Both units are matched by Name. Only the row id found here matters, because it
            // selects the conversion class.
            List<object[]> results = _store.Query("select * from UnitConversion where FromTag = \"" + EscapeSql(from.Name) + "\" and ToTag = \"" + EscapeSql(to.Name) + "\"");
            if (results.Count > 0)
            {
                // The class name is a fixed prefix followed by the row id, so row 7 gives the
                // prefix plus "7". LoadFromDataInterface creates an instance of that class.
                return LoadFromDataInterface<IUnitConversionExpression>("RenveVo.DataEngine.UnitConversion_" + ((int)results[0][0]).ToString());
                
            }
            AppLog.Error("No unit conversion exists to go from \"" + from.ToString() + "\" to \"" + to.ToString() + "\"");
            return null;
        }

        public UnitModifier GetDataItemModifier(string dataItemName, string unitSystem)
        {
            // A "*" row applies to every unit system. With no ORDER BY, if both a "*" row and a
            // row for the given system exist, whichever the store returns first is used.
            List<object[]> results = _store.Query("select * from Modifier where DataItemName = \"" + EscapeSql(dataItemName) + "\" and (UnitSystem = \"*\" or UnitSystem = \"" + EscapeSql(unitSystem) + "\")");
            if (results.Count > 0)
            {
                // A null forced unit or scale becomes "". Unit.GetUnitForDataItem passes these
                // values on to GetUnit(string) and GetScaleConversion.
                return new UnitModifier((string)results[0][1], (string)results[0][2], results[0][3].GetType() == typeof(DBNull) ? "" : (string)results[0][3], results[0][4].GetType() == typeof(DBNull) ? "" : (string)results[0][4]);
            }
            else return null;
        }

        public UnitScale GetScaleConversion(string name)
        {
            List<object[]> results = _store.Query("select * from UnitScale where TagName = \"" + EscapeSql(name) + "\"");
            if (results.Count > 0)
            {
                // The row id picks the scale's conversion class the same way GetUnitConversion
                // does.
                IUnitConversionExpression conversion = LoadFromDataInterface<IUnitConversionExpression>("RenveVo.DataEngine.UnitScaleConversion_" + ((int)results[0][0]).ToString());
                // Column 2 is the display name, 3 the abbreviation and 5 the replace-display flag.
                // Column 4 is not read.
                return new UnitScale((string)results[0][2], (string)results[0][3], conversion, (bool)results[0][5]);
            }
            AppLog.Error("No scale conversion exists for name: \"" + name + "\"");
            return null;
        }

        public string GetDatabaseVersion()
        {
            string query = "select * from Config where Tag=\"Version\"";
            List<object[]> results = _store.Query(query);
            if (results.Count > 0)
            {
                // The value is in column 2. The "as" cast gives null when the value is not a
                // string, such as DBNull.
                return results[0][2] as string;
            }
            else
            {
                AppLog.Error("Database version not found. Using query:[" + query + "]");
            }
            return null;
        }

        public List<object[]> GetAllScaleConversions()
        {
            return _store.Query("select * from UnitScale");
        }

        public List<object[]> GetAllUnitConversions()
        {
            return _store.Query("select * from UnitConversion");
        }

        public IList<int> GetDataEnums()
        {
            IList<int> enums = new List<int>();
            List<object[]> results = _store.Query("select distinct EnumId from Enums");
            foreach (object[] row in results)
            {
                // Each distinct EnumId becomes one entry; CacheDataItemEnums then loads each id's
                // values.
                enums.Add((int)row[0]);
            }

            return enums;
        }

        public IDictionary<int, string> GetEnumValues(int enumId)
        {
            IDictionary<int, string> values = new Dictionary<int, string>();
            List<IDictionary<string, object>> results = _store.QueryByName("select * from Enums where EnumId = " + enumId, false);
            foreach (IDictionary<string, object> row in results)
            {
                int valueInt = (int)row["Value"];
                // For a repeated value the first display text is kept, and later ones are logged
                // and dropped.
                if (values.ContainsKey(valueInt)) AppLog.Error("Duplicate entries for enum: " + enumId + " with value = " + valueInt);
                else values.Add(valueInt, (string)row["Display"]);
            }
              
            return values;
        }

        public void CloseDataConnection()
        {
            // The store is closed only when it reports a connection, so calling this twice does no
            // harm.
            if (_store.IsConnected)
            {
                _store.CloseConnection();
            }
        }

        public DateTime GetDDIBuildDate()
        {
            List<IDictionary<string, object>> results = _store.QueryByName("select * from Config where Tag = \"DDI_Build\"", false);
            // Exactly one DDI_Build row is needed. No row or several rows throw.
            if (results.Count == 1)
            {
                // Parsing with the invariant culture matches the fixed yyyy-MM-dd HH:mm:ss form
                // that SetDDIBuildDate writes.
                return (DateTime.Parse((string)results[0]["Value"], CultureInfo.InvariantCulture));
            }
            else throw new Exception("");
        }

        public void SetDDIBuildDate(DateTime timestamp) 
        {
            // The timestamp is written in one fixed form, which GetDDIBuildDate parses back on a
            // machine of any culture.
            _store.Update("Config", "Config.Value=\"" + timestamp.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "\"", "Tag=\"DDI_Build\"");
        }

        private DataItemDescriptor CreateDataItemFromDataRow(object[] row)
        {
            // Each column is read only when the row is long enough, so a shorter row leaves the
            // later properties at their defaults. Positions run 0 id, 1 tag, 2 name, 3
            // description, 4 parse expression, 5 conversion expression, 6 packet id, 7 default
            // unit, 8 format string, 9 interval, 10 enum id, 11 engineering only, 12 unit
            // abbreviate.
            DataItemDescriptor newItem = new DataItemDescriptor();  
            if (row.Length > 0) newItem.Id = (int)row[0];
            if (row.Length > 1) newItem.Tag = (string)row[1];
            if (row.Length > 2) newItem.Name = (string)row[2];
            //description nullable
            if (row.Length > 3)
            {
                if (row[3].GetType() == typeof(DBNull))
                {
                    newItem.Description = "";
                }
                else newItem.Description = (string)row[3];
            }
            if (row.Length > 4) newItem.ParseExpression = (string)row[4];
            if (row.Length > 5) newItem.ConversionExpression = (string)row[5];
            if (row.Length > 6) newItem.PacketId = (int)row[6];

            // DefaultUnit nullable
            if (row.Length > 7)
            {
                if (row[7].GetType() == typeof(DBNull))
                {
                    newItem.DefaultUnit = "";
                }
                else newItem.DefaultUnit = (string)row[7];
            }

            //format string nullable
            if (row.Length > 8)
            {
                if (row[8].GetType() == typeof(DBNull))
                {
                    newItem.FormatString = "";
                }
                else newItem.FormatString = (string)row[8];
            }

            //interval nullable
            if (row.Length > 9)
            {
                if (row[9].GetType() == typeof(DBNull))
                {
                    // A null or negative interval takes Tool.Configuration.DataRequestDefInterval,
                    // so Tool.Create must have run first. For example, -1 gives the configured
                    // default, while 0 is kept as 0.
                    newItem.Interval = Tool.Configuration.DataRequestDefInterval;
                }
                else 
                {
                    // If no value for update rate, default to update rate in app config, otherwise
                    // check that the update rate is >= 0.  if < 0 then use update rate from app config
                    int interval = (int)row[9];
                    if (interval < 0) newItem.Interval = Tool.Configuration.DataRequestDefInterval;
                    else newItem.Interval = interval;
                }
            }


            //enum id nullable
            if (row.Length > 10)
            {
                if (row[10].GetType() == typeof(DBNull))
                {
                    newItem.EnumId = 0; //0 is no enum
                }
                else newItem.EnumId = (int)row[10];
            }

            //Engineering only nullable
            if (row.Length > 11)
            {
                if (row[11].GetType() == typeof(DBNull))
                {
                    newItem.EngineeringOnly = false;
                }
                else newItem.EngineeringOnly = (bool)row[11];
            }

            //Units should be abbreviated (default false)
            if (row.Length > 12)
            {
                if (row[12].GetType() == typeof(DBNull))
                {
                    newItem.UnitAbbreviate = false;
                }
                else newItem.UnitAbbreviate = (bool)row[12];
            }

            return newItem;
        }

        public T LoadFromDataInterface<T>(string name) where T:class
        {
            // Uses the ECU currently selected in Tool.State, not necessarily the one this instance
            // reads, so Tool.Create must run first. Found in the program's folder, as DataRequester does.
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Tool.State.SelectedEcu.Descriptor.DataLocation, Tool.State.SelectedEcu.Descriptor.DataInterface);

            // The assembly is loaded on every call. If the name is not found, GetType returns null
            // and CreateInstance throws. A type that does not implement T yields null from the
            // "as" cast.
            Assembly dataAssembly = Assembly.LoadFrom(path);
            Type type = dataAssembly.GetType(name);
            return Activator.CreateInstance(type) as T;
        }

        #region DTC Stuff

        /// <summary>
        /// Returns the description of the DTC with the specified PCODE
        /// </summary>
        public string LookupDescriptionForPCode(string pcode)
        {
            // The cache is created before it is filled, so a failed read leaves it empty but
            // non-null. The read is not retried, and every code then gives "Unavailable".
            if (_codeDescriptions == null)
            {
                _codeDescriptions = new Dictionary<string, string>();
                CacheCodeDescriptions();
            }
            string description;
            if (!_codeDescriptions.TryGetValue(pcode, out description))
            {
                description = "Unavailable";
            }

            return description;
        }

        public string GetDataItemEnumValue(int enumId, int value)
        {
            // Two different markers are returned: "NO ENUM" when the id was not cached, and "NO
            // ENUM VALUE" when the id is known but the value is not.
            if (_dataEnums.ContainsKey(enumId))
            {
                IDictionary<int, string> enumValues = _dataEnums[enumId];
                if (enumValues.ContainsKey(value))
                {
                    return enumValues[value];
                }
                else
                {
                    return "NO ENUM VALUE";
                }
            }
            else
            {
                return "NO ENUM";
            }
        }

        private void CacheCodeDescriptions()
        {
            try
            {
                List<IDictionary<string, object>> results = _store.QueryByName("select * from TroubleCodes", false);
                foreach (var result in results)
                {
                    // When a PCode repeats, the first description is kept and later ones are
                    // skipped without logging.
                    if(!_codeDescriptions.ContainsKey((string)result["PCode"])) _codeDescriptions.Add((string)result["PCode"], (string)result["Description"]);
                }
            }
            catch (Exception ex)
            {
                AppLog.ErrorException("Unable to read database. DTC descriptions not available.", ex);
            }
        }

        /// <summary>
        /// One query fetches the ids and then one query per id follows, so five enums cost six
        /// queries.
        /// </summary>
        private void CacheDataItemEnums()
        {
            foreach (int id in GetDataEnums())
            {
                _dataEnums[id] = GetEnumValues(id);
            }
        }

        #endregion

    }
}
