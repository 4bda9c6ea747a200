using System;

namespace TALRETRA.Guardian.Common.Attributes
{
    /// <summary>
    /// The name a property is stored under instead of its own name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DisplayNameAttribute : Attribute
    {
        public DisplayNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
