/*
 * Attribute attaching a string value to a field, read back through its Value property.
 */
using System;

namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Utils
{
    [AttributeUsage(AttributeTargets.Field)]
    public class StringValueAttribute : Attribute
    {
        public StringValueAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; protected set; }
    }
}
