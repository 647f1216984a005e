/*
 * Class-level markers that name, as plain strings, either a public static method or a
 * configuration section on an endpoint class. EndPoint's query and configuration methods read
 * these markers by reflection, then invoke the named method or load the named section.
 */
using System;

namespace PRIVIVAN.DNL2.Core.EndPoints
{
    public static partial class EndPoint
    {

        /// <summary>
        /// MethodName must name a public static method returning List&lt;EndPointInfo&gt;, because
        /// QueryEndPointLocation casts the invoked result to that type.
        /// </summary>
        [AttributeUsage(AttributeTargets.Class)]
        public class QueryLocationAttribute : Attribute
        {
            string _methodName;
            public string MethodName { get { return _methodName; } }

            public QueryLocationAttribute(string methodName)
            {
                _methodName = methodName;
            }
        }

        [AttributeUsage(AttributeTargets.Class)]
        public class QueryEndPointInfoAttribute : Attribute
        {
            string _methodName;
            public string MethodName { get { return _methodName; } }

            public QueryEndPointInfoAttribute(string methodName)
            {
                _methodName = methodName;
            }
        }

        [AttributeUsage(AttributeTargets.Class)]
        public class ConfigSectionNameAttribute : Attribute
        {
            public string Name { get; set; }

            public ConfigSectionNameAttribute(string name)
            {
                Name = name;
            }
        }

    }
}
