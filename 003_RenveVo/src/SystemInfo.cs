/*
 * Gathers runtime, operating system, memory and processor details into static string properties
 * and writes them to the application log. Refresh reads the runtime versions directly and the rest
 * through QueryWMI from the Win32_OperatingSystem and Win32_Processor classes. Log calls Refresh
 * by default and then formats whatever the properties hold. The properties are shared across the
 * process, so Log with autoRefresh false prints the values from the last Refresh, or nulls if none
 * has run.
 */
namespace RenveVo
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Management;
    using NLog;
    using System.Globalization;
    using System.Threading;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Defines the <see cref="SystemInfo" />
    /// </summary>
    internal class SystemInfo
    {
        /// <summary>
        /// Gets the DotNetFrameworkVersion
        /// </summary>
        public static string DotNetFrameworkVersion { get; private set; }

        /// <summary>
        /// Gets the ClrVersion
        /// </summary>
        public static string ClrVersion { get; private set; }

        /// <summary>
        /// Gets the OperatingSystem
        /// </summary>
        public static string OperatingSystem { get; private set; }

        /// <summary>
        /// Gets the OperatingSystemVersion
        /// </summary>
        public static string OperatingSystemVersion { get; private set; }

        /// <summary>
        /// Gets the OperatingSystemServicePack
        /// </summary>
        public static string OperatingSystemServicePack { get; private set; }

        /// <summary>
        /// Gets the OperatingSystemArchitecture
        /// </summary>
        public static string OperatingSystemArchitecture { get; private set; }

        /// <summary>
        /// Gets the FreePhysicalMemory
        /// </summary>
        public static string FreePhysicalMemory { get; private set; }

        /// <summary>
        /// Gets the TotalPhysicalMemory
        /// </summary>
        public static string TotalPhysicalMemory { get; private set; }

        /// <summary>
        /// Gets the ProcessorName
        /// </summary>
        public static string ProcessorName { get; private set; }

        /// <summary>
        /// Gets the ProcessorSpeed
        /// </summary>
        public static string ProcessorSpeed { get; private set; }

        /// <summary>
        /// Gets the ProcessorCoreCount
        /// </summary>
        public static string ProcessorCoreCount { get; private set; }

        /// <summary>
        /// The Refresh
        /// </summary>
        public static void Refresh()
        {
            // Both runtime values are set on each Refresh, whether or not the WMI queries succeed.
            DotNetFrameworkVersion = RuntimeEnvironment.GetSystemVersion();
            ClrVersion = Environment.Version.ToString();

            IDictionary<string, string> queryItems = QueryWMI("Win32_OperatingSystem", new string[]
            {
                "Caption", "Version", "CSDVersion", "FreePhysicalMemory", "TotalVisibleMemorySize", "OSArchitecture"
            });
            // Each property is set only if its key came back, so a missing key leaves the value
            // from an earlier Refresh in place.
            if (queryItems.ContainsKey("Caption"))
            {
                OperatingSystem = queryItems["Caption"];
            }
            if (queryItems.ContainsKey("Version"))
            {
                OperatingSystemVersion = queryItems["Version"];
            }
            if (queryItems.ContainsKey("CSDVersion"))
            {
                OperatingSystemServicePack = queryItems["CSDVersion"];
            }
            if (queryItems.ContainsKey("OSArchitecture"))
            {
                OperatingSystemArchitecture = queryItems["OSArchitecture"];
            }
            if (queryItems.ContainsKey("FreePhysicalMemory"))
            {
                FreePhysicalMemory = queryItems["FreePhysicalMemory"];
            }
            // TotalVisibleMemorySize is stored as TotalPhysicalMemory; Log later parses both
            // memory values as numbers.
            if (queryItems.ContainsKey("TotalVisibleMemorySize"))
            {
                TotalPhysicalMemory = queryItems["TotalVisibleMemorySize"];
            }

            // Same pattern for the processor; MaxClockSpeed is stored as returned, with no unit
            // conversion.
            queryItems = QueryWMI("Win32_Processor", new string[]
            {
                "MaxClockSpeed", "Name", "NumberOfCores"
            });
            if (queryItems.ContainsKey("Name"))
            {
                ProcessorName = queryItems["Name"];
            }
            if (queryItems.ContainsKey("MaxClockSpeed"))
            {
                ProcessorSpeed = queryItems["MaxClockSpeed"];
            }
            if (queryItems.ContainsKey("NumberOfCores"))
            {
                ProcessorCoreCount = queryItems["NumberOfCores"];
            }
        }

        /// <summary>
        /// The Log
        /// </summary>
        /// <param name="level">The <see cref="LogLevel"/></param>
        /// <param name="autoRefresh">The <see cref="bool"/></param>
        public static void Log(LogLevel level, bool autoRefresh = true)
        {
            // With autoRefresh false no WMI query runs and the cached values are logged.
            if (autoRefresh) { Refresh(); }

            // Each line is built only from the values present, so with no operating system data an
            // empty line is still logged.
            string line = "";
            CultureInfo ci = Thread.CurrentThread.CurrentCulture;
            Program.Log.Log(level, "Culture: " + ci.ToString() + ", " + ci.EnglishName);
            Program.Log.Log(level, ".Net Framework version: " + DotNetFrameworkVersion);
            Program.Log.Log(level, "CLR Version: " + ClrVersion);
            if (!string.IsNullOrEmpty(OperatingSystem))
            {
                line = "Operating System: " + OperatingSystem + ", ";
            }
            if (!string.IsNullOrEmpty(OperatingSystemVersion))
            {
                line = line + "Version: " + OperatingSystemVersion + ", ";
            }
            if (!string.IsNullOrEmpty(OperatingSystemServicePack))
            {
                line = line + "Service Pack: " + OperatingSystemServicePack + ", ";
            }
            if (!string.IsNullOrEmpty(OperatingSystemArchitecture))
            {
                line = line + "Architecture: " + OperatingSystemArchitecture;
            }
            Program.Log.Log(level, line);
            if (!string.IsNullOrEmpty(FreePhysicalMemory) && !string.IsNullOrEmpty(TotalPhysicalMemory))
            {
                Program.Log.Log(level, "Physical Memory: " + ((Convert.ToDouble(TotalPhysicalMemory) - Convert.ToDouble(FreePhysicalMemory)) / 1048576).ToString("0.##") + "GB" + " / " + (Convert.ToDouble(TotalPhysicalMemory) / 1048576).ToString("0.##") + "GB");
            }
            // Reset so the processor line does not carry the operating system text.
            line = "";
            if (!string.IsNullOrEmpty(ProcessorName))
            {
                line = "CPU: " + ProcessorName + ", ";
            }
            if (!string.IsNullOrEmpty(ProcessorSpeed))
            {
                line = line + "CPU Speed: " + ProcessorSpeed + ", ";
            }
            if (!string.IsNullOrEmpty(ProcessorCoreCount))
            {
                line = line + "Core count: " + ProcessorCoreCount + " ";
            }
            Program.Log.Log(level, line);
        }

        /// <summary>
        /// The QueryWMI
        /// </summary>
        /// <param name="query">The <see cref="string"/></param>
        /// <param name="fields">The <see cref="string[]"/></param>
        /// <returns>The <see cref="IDictionary{string, string}"/></returns>
        private static IDictionary<string, string> QueryWMI(string query, string[] fields)
        {
            // Returns only the requested fields whose values are non-null, trimmed. On any failure
            // the error is logged and whatever was gathered so far is returned, so callers get an
            // empty or partial dictionary instead of an exception.
            IDictionary<string, string> result = new Dictionary<string, string>();

            // The query argument is a WMI class name appended to "select * from", so every
            // property is fetched and then filtered by fields.
            try
            {
                // The searcher, the collection and each object it returns hold native resources,
                // so each is disposed.
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from " + query))
                using (ManagementObjectCollection collection = searcher.Get())
                {
                    foreach (ManagementBaseObject obj in collection)
                    {
                        using (ManagementObject mo = (ManagementObject)obj)
                        {
                            foreach (PropertyData prop in mo.Properties)
                            {
                                // If the query returns more than one object carrying the same
                                // property, Add throws on the second; the catch below logs it and
                                // the values from the first object are kept.
                                if (fields.Contains(prop.Name) && prop.Value != null)
                                {
                                    result.Add(prop.Name, prop.Value.ToString().Trim());
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Program.Log.ErrorException("Failed to read WMI with query item: " + query, e);
            }

            return result;
        }
    }
}
