/*
 * Maps enum members to and from the text of their StringValueAttribute, which it finds by
 * reflection on each member's field.
 */
using System;
using System.Linq;
using System.Reflection;

namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Utils
{
    public static class EnumExtensionMethods
    {
        public static string GetStringValue(this Enum value)
        {
            // Looks up the field named by the value and returns the first attribute's Value, or
            // null when the member has no attribute.
            var attributes = GetStringValueAttributes(value.GetType().GetField(value.ToString()));

            if (attributes.Length == 0)
            {
                return null;
            }

            return attributes[0].Value;
        }

        public static Enum GetEnumByStringValue(Type targetType, string value)
        {
            // The first field whose attribute text equals value wins. If none matches, fieldInfo
            // is null and reading its Name throws NullReferenceException.
            var fieldInfo = targetType.GetFields().FirstOrDefault(
                fi => GetStringValueAttributes(fi).Any(x => x.Value == value));

            return (Enum)Enum.Parse(targetType, fieldInfo.Name);
        }


        private static StringValueAttribute[] GetStringValueAttributes(FieldInfo fieldInfo)
        {
            return fieldInfo.GetCustomAttributes(
                typeof(StringValueAttribute), false) as StringValueAttribute[];
        }
    }
}
