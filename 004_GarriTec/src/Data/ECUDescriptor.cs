/*
 * Holds one row of the tool database's ECU table: its name, description, where its data interface
 * assembly lives and the secure connection string of its own database. Configuration is not set by
 * the constructor. ToolData.GetEcuDescriptor fills it, and it stays null for descriptors from
 * GetAllEcuDescriptors.
 */
using System.Collections.Generic;
using System.Security;

namespace GarriTec.Data
{
    /// <summary>
    /// Container for ECU Descriptor data
    /// </summary>
    public class ECUDescriptor
    {
        
        public string                          Name { get; set; }
        public string                   Description { get; set; }
        /// <summary>
        /// DataLocation and DataInterface are joined under the program folder by
        /// ECUData.LoadFromDataInterface to find the assembly.
        /// </summary>
        public string                  DataLocation { get; set; }
        public string                 DataInterface { get; set; }
        public SecureString                  Database { get; set; }
        public IDictionary<string,ECUConfigItem> Configuration { get; set; }

        public ECUDescriptor(string name, string description, string dataLocation, string dataInterface, SecureString database)
        {
            Name = name;
            Description = description;
            DataLocation = dataLocation;
            DataInterface = dataInterface;
            Database = database;
        }
    }
}
