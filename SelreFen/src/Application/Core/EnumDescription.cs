using System;
using System.Reflection;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// Text key of an enum member, such as a string-resource name shown for the member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class EnumDescription : Attribute
    {
        private string _text;

        public EnumDescription(string text)
        {
            _text = text;
        }

        /// <summary>
        /// The member's EnumDescription text; a member without one (or a value naming no
        /// member) gives its ToString().
        /// </summary>
        public static string GetEnumDescription(Enum value)
        {
            if (value == null)
                return string.Empty;
            string name = value.ToString();
            FieldInfo field = value.GetType().GetField(name, BindingFlags.Public | BindingFlags.Static);
            if (field != null)
            {
                object[] attrs = field.GetCustomAttributes(typeof(EnumDescription), false);
                if (attrs.Length > 0)
                    return ((EnumDescription)attrs[0])._text;
            }
            return name;
        }
    }

    public static class EnumDescriptionExtensions
    {
        /// <summary>
        /// Same as EnumDescription.GetEnumDescription(value).
        /// </summary>
        public static string GetEnumDescription(this Enum value)
        {
            return EnumDescription.GetEnumDescription(value);
        }
    }
}
