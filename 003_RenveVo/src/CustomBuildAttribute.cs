using System;

namespace RenveVo
{
    /// <summary>
    /// Assembly-level only; Id is fixed at construction because its setter is private.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class CustomBuildAttribute : Attribute
    {
        /// <summary>
        /// Identifying string for this build
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Constructor for the custom build attribute. 
        /// </summary>
        /// <param name="id">Unique identifier for build.</param>
        public CustomBuildAttribute(string id)
        {
            Id = id;
        }
    }
}
