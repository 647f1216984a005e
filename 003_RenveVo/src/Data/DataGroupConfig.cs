/*
 * Loads and saves per-ECU data groups in an XML file whose path comes from the application
 * configuration. DataGroups loads lazily by calling Refresh for the selected ECU. Refresh writes
 * the embedded default file if none exists, then rebuilds the shared static dictionary from the
 * datagroup elements whose ecu attribute equals the ECU descriptor name. SaveChanges writes that
 * dictionary back, tagging each group with the currently selected ECU, and keeps the file's groups
 * for other ECUs. SaveChanges enumerates the dictionary, so Refresh must have run first, either
 * directly or through DataGroups.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using RenveVo.Properties;
using GarriTec.Ecus;

namespace RenveVo.Data
{
    static class DataGroupConfig
    {
        /// <summary>
        /// Cache shared by all callers; null until the first Refresh, and replaced with a new
        /// dictionary on every Refresh.
        /// </summary>
        static Dictionary<string, DataGroup> _dataGroups;
        public static IDictionary<string, DataGroup> DataGroups
        {
            get
            {
                try
                {
                    if (_dataGroups == null)
                    {
                        // Loads only while the cache is null, so later reads return the cached
                        // groups until Refresh is called again.
                        Refresh(WebTool.Instance.SelectedEcu);
                    }
                }
                catch (FileNotFoundException fnfex)
                {
                    // Writes the default file and retries the load once; a second failure
                    // propagates to the caller.
                    Program.Log.ErrorException("Unable to locate data groups configuration (" + WebTool.Instance.Configuration.DataGroupFile + ") . Generating default configuration.", fnfex);
                    GenerateDefaultConfiguration();
                    Refresh(WebTool.Instance.SelectedEcu);
                }

                return _dataGroups;
            }
        }

        public static void Refresh(Ecu ecu)
        {
            if (!File.Exists(WebTool.Instance.Configuration.DataGroupFile))
            {
                GenerateDefaultConfiguration();
            }
            // Assigned before the file is loaded, so an exception while loading or parsing leaves
            // an empty or partly filled dictionary in place of the previous one.
            _dataGroups = new Dictionary<string, DataGroup>();

            // The query is deferred and is enumerated again by Count and by foreach. Elements
            // without an ecu attribute cast to null and never match a named ECU.
            var definedGroups = from e in XElement.Load(WebTool.Instance.Configuration.DataGroupFile).Elements()
                                where e.Name == "datagroup" && (string)e.Attribute("ecu") == ecu.Descriptor.Name
                                select e;
            
            if (definedGroups.Count() > 0)
            {
                foreach (XElement groupElement in definedGroups)
                {
                    bool isReadOnlyGroup = false;
                    // A missing readonly attribute leaves the group writable. Convert.ToBoolean
                    // accepts "true" or "false" in any case; any other value is logged and the
                    // group also stays writable.
                    var readonlyAttr =  from e in groupElement.Attributes()
                               where e.Name == "readonly"
                               select e;
                    if (readonlyAttr.Count() > 0)
                    {
                        try
                        {
                            isReadOnlyGroup = Convert.ToBoolean(readonlyAttr.First().Value);
                        } catch (Exception ex) {
                           Program.Log.ErrorException("Invalid value for attribute \"readonly\" on element " + groupElement.Attribute("name").Value,ex);
                        }
                    }
                    // Each group needs a name attribute. Dictionary.Add throws ArgumentException
                    // if two groups for the same ECU share a name.
                    DataGroup newGroup = new DataGroup(groupElement.Attribute("name").Value,isReadOnlyGroup);
                    _dataGroups.Add(newGroup.Name, newGroup);

                    var dataItems = from e in groupElement.Elements()
                                    where e.Name == "dataitem"
                                    select e;
                    if (dataItems.Count() > 0)
                    {
                        foreach (XElement dataItem in dataItems)
                        {
                            // Each dataitem element needs a tagname attribute, and the item
                            // records the name of the group that owns it.
                            DataItem item = new DataItem(
                                newGroup.Name,
                                dataItem.Attribute("tagname").Value);
                            newGroup.DataItems.Add(item);
                        }
                    }
                }
            }
        }

        public static void SaveChanges()
        {
            XDocument configFile = new XDocument(
                new XDeclaration("1.0", "utf-8", "yes"),
                    new XComment("Data Group Configuration File: " + Program.VersionString),
                    new XElement("datagroups"));

            XElement rootContent = configFile.Root;

            foreach (KeyValuePair<string, DataGroup> groupItem in _dataGroups)
            {
                // ReadOnly is written in lower case, "true" or "false", which Refresh reads back
                // through Convert.ToBoolean.
                XElement dataGroupElement = new XElement("datagroup",
                            new XAttribute("name", groupItem.Value.Name),
                            new XAttribute("readonly", groupItem.Value.ReadOnly.ToString().ToLower()),
                            new XAttribute("ecu", WebTool.Instance.SelectedEcu.Descriptor.Name));
                
                foreach (DataItem dataItem in groupItem.Value.DataItems)
                {
                    dataGroupElement.Add(
                        new XElement("dataitem",
                            new XAttribute("tagname", dataItem.TagName)));
                }
                
                rootContent.Add(dataGroupElement);
            }


            // load the existing document and update just the datagroups element for the selected ecu
            XDocument existingDocument = XDocument.Load(WebTool.Instance.Configuration.DataGroupFile);
            // Copies the freshly built groups, so they survive when the root of configFile is
            // cleared below.
            XDocument newDocument = new XDocument(configFile);

            // The saved groups of the selected ECU are dropped, so the in-memory groups replace them.
            IEnumerable<System.Xml.Linq.XElement> allDataGroups = newDocument.Descendants("datagroup")
                                                                    .Union(existingDocument.Descendants("datagroup").Where(e => (string)e.Attribute("ecu") != WebTool.Instance.SelectedEcu.Descriptor.Name),new DataGroupElementComparer());
            
            // If the dictionary was empty, the root has no children and there is nothing to clear.
            XElement firstGroup = configFile.Descendants("datagroup").FirstOrDefault();
            if (firstGroup != null)
            {
                firstGroup.Parent.RemoveNodes();
            }
            
            // Add enumerates the deferred Union here. Elements that already have a parent are
            // copied in, and the comparer needs name and ecu attributes on every element.
            configFile.Descendants("datagroups").FirstOrDefault().Add(allDataGroups);

            configFile.Save(WebTool.Instance.Configuration.DataGroupFile);  
        }

        /// <summary>
        /// File.Create truncates any existing file, so the embedded default text replaces the whole
        /// file.
        /// </summary>
        private static void GenerateDefaultConfiguration()
        {
            StreamWriter sw = new StreamWriter(File.Create(WebTool.Instance.Configuration.DataGroupFile));
            sw.Write(Resources.DefaultDataGroupConfig);
            sw.Close();
            sw.Dispose();
        }


        /// <summary>
        /// The dictionary key is the Name at the time of loading; setting Name later does not
        /// change the key.
        /// </summary>
        public class DataGroup
        {
            public DataGroup(string name,bool readOnly)
            {
                Name = name;
                DataItems = new List<DataItem>();
                ReadOnly = readOnly;
            }

            public string Name { get; set; }
            public List<DataItem> DataItems { get; private set; }
            public bool ReadOnly { get; private set; }
        }

        public class DataItem
        {
            public DataItem(string groupName, string tagName)
            {
                GroupName = groupName;
                TagName = tagName;
            }

            public string GroupName { get; set; }
            public string TagName { get; set; }
        }

        /// <summary>
        /// Treats two datagroup elements as equal when both their name and ecu attribute values
        /// match. Union keeps the first of each pair, which is the in-memory group.
        /// </summary>
        private class DataGroupElementComparer : IEqualityComparer<XElement>
        {
            public bool Equals(XElement x, XElement y)
            {
                return x.Attribute("name").Value == y.Attribute("name").Value
                && x.Attribute("ecu").Value == y.Attribute("ecu").Value;
            }

            public int GetHashCode(XElement obj)
            {
                // The attribute ToString gives the full name="value" text, so equal values give
                // equal hashes; for example, name Speed with ecu A hashes the string
                // name="Speed"ecu="A".
                return (obj.Attribute("name").ToString() + obj.Attribute("ecu").ToString()).GetHashCode();
            }
        }
    }
}
