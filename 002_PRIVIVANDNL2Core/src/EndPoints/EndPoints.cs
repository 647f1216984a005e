/*
 * Reads an endpoint class's marker attributes by reflection and uses them to call that class's own
 * public static query method or to read its configuration section. QueryEndPointLocation invokes
 * the located method with the caller's arguments and returns the resulting list sorted by
 * connection string. QueryEndPointInfo invokes a second method with a connection string and an
 * argument dictionary. GetEndPointConfiguration turns the named app.config section's parameters
 * into a name-value dictionary, and the generic overloads only supply typeof(T) and forward.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using PRIVIVAN.DNL2.Core.Config;

namespace PRIVIVAN.DNL2.Core.EndPoints
{
    public static partial class EndPoint
    {

        /// <summary>
        /// With suppressNotFoundException true, a missing or ambiguous QueryLocationAttribute
        /// yields null instead of an exception, but failures while invoking or sorting are still
        /// thrown.
        /// </summary>
        public static List<EndPointInfo> QueryEndPointLocation(Type endPointType, bool suppressNotFoundException, params object[] args)
        {
            List<QueryLocationAttribute> attrs = DNLReflection.FindAttribute<QueryLocationAttribute>(endPointType);
            // Exactly one attribute is required. None or several are both treated as not
            // supported, and only this case honours suppressNotFoundException.
            if (attrs.Count == 0 || attrs.Count > 1)
            {
                if (suppressNotFoundException == true)
                {
                    return null;
                }
                else
                {
                    throw new InvalidOperationException("QueryDeviceLocation not supported by class " + endPointType.ToString() + "." + Environment.NewLine
                        + "A query method has not been defined with QueryLocationAttribute.");
                }
            }
            try
            {
                // The args become the invoked method's parameters, so their count and types must
                // match one public static overload; a result of any other type becomes null
                // through the as cast.
                List<EndPointInfo> locations = endPointType.InvokeMember(attrs[0].MethodName, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, null, args) as List<EndPointInfo>;
                // The list is sorted in place using string.Compare, a culture-aware
                // character-by-character comparison, so dev10 comes before dev2 because '1'
                // precedes '2'.
                locations.Sort((EndPointInfo x, EndPointInfo y) =>
                    {
                        return string.Compare(x.ConnectionString, y.ConnectionString);
                    });
                return locations;
            }
            catch (Exception e)
            {
                // Every failure, including one thrown inside the invoked method, is rethrown as
                // InvalidOperationException with the original exception kept as InnerException.
                throw new InvalidOperationException("Unable to execute location query method on " + endPointType.ToString() + Environment.NewLine + "Additional Details: " + e.Message, e);
            }
        }

        /// <summary>
        /// Without the flag, a missing or ambiguous attribute always throws.
        /// </summary>
        public static List<EndPointInfo> QueryEndPointLocation(Type endPointType, params object[] args)
        {
            return QueryEndPointLocation(endPointType, false, args);
        }

        public static List<EndPointInfo> QueryEndPointLocation<T>(params object[] args) where T: class, IComEndPoint
        {
            return QueryEndPointLocation(typeof(T), false, args);
        }

        public static List<EndPointInfo> QueryEndPointLocation<T>(bool suppressNotFoundException, params object[] args) where T: class, IComEndPoint
        {
            return QueryEndPointLocation(typeof(T), suppressNotFoundException, args);
        }

        /// <summary>
        /// Unlike the location query, this has no option to suppress the missing-attribute
        /// exception, and the target method receives exactly two arguments: connectString and the
        /// dictionary.
        /// </summary>
        public static EndPointInfo QueryEndPointInfo(Type endPointType, string connectString, IDictionary<string, string> args)
        {
            List<QueryEndPointInfoAttribute> attrs = DNLReflection.FindAttribute<QueryEndPointInfoAttribute>(endPointType);
            if (attrs.Count == 0 || attrs.Count > 1)
            {
                throw new InvalidOperationException("QueryDeviceLocation not supported by class " + endPointType.ToString() + "." + Environment.NewLine
                    + "A query method has not been defined with QueryLocationAttribute.");
            }
            try
            {
                EndPointInfo info = endPointType.InvokeMember(attrs[0].MethodName, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod, null, null, new object[] {connectString, args }) as EndPointInfo;
                return info;
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Unable to execute location query method on " + endPointType.ToString() + Environment.NewLine + "Additional Details: " + e.Message, e);
            }
        }

        public static IDictionary<string, string> GetEndPointConfiguration(Type endPointType)
        {
            List<ConfigSectionNameAttribute> attrs = DNLReflection.FindAttribute<ConfigSectionNameAttribute>(endPointType);
            if (attrs.Count == 0)
            {
                throw new InvalidOperationException("The endpoint type does not define a configuration section: " + endPointType.ToString());
            }
            // Only the first attribute found is used; several are not rejected here, unlike in the
            // two query methods.
            string section = attrs[0].Name;
            EndPointConfigSection configSection = ConfigurationManager.GetSection(section) as EndPointConfigSection;
            if (configSection == null)
            {
                throw new NullReferenceException("The configuration section \"" + section + "\" does not exist in app.config for the selected endpoint \"" + endPointType.ToString() + "\"");
            }
            Dictionary<string, string> d = new Dictionary<string, string>();
            // Each parameter element becomes one entry. An empty section yields an empty
            // dictionary, while two elements with the same Name make Dictionary.Add throw
            // ArgumentException.
            foreach (ParameterElement p in configSection.Parameters)
            {
                d.Add(p.Name, p.Value);
            }
            return d;
        }

        public static IDictionary<string, string> GetEndPointConfiguration<T>() where T: IComEndPoint
        {
            return GetEndPointConfiguration(typeof(T));
        }

    }
}
