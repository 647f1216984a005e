/*
 * Tags a class with an identifier and a flag that marks it for engineering use only. AllowMultiple
 * lets one class carry several of these, each with its own identifier. Both values are set by the
 * constructor and cannot be changed afterwards.
 */
using System;

namespace RenveVo
{
    /// <summary>
    /// Description of EngineeringAttribute
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple=true)]
    public class EngineeringAttribute : Attribute
    {  
        private object _identifier;
        private bool _engineeringOnly;

        public object Identifier
        {
            get { return _identifier; }
        }
        public bool EngineeringOnly
        {
            get { return _engineeringOnly; }
        }

        public EngineeringAttribute(object identifier, bool engineeringOnly)
        {
            this._identifier = identifier;
            this._engineeringOnly = engineeringOnly;
        }
    }
}
