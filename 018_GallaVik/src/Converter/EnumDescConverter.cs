/*
 * Reads the [Description] text of enum values and turns texts and names back into values. Several
 * names of one enum may share a value; such a value shows the description of whichever of its
 * names carries one, so every alias of a value reads the same text.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace GallaVik.Converter
{
    public static class EnumDescConverter
    {
        /// <summary>
        /// The description of the value, or its name when none of its names has a description.
        /// </summary>
        public static string GetDescription(System.Enum value)
        {
            foreach (FieldInfo field in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (field.GetValue(null).Equals(value) && field.GetCustomAttribute<DescriptionAttribute>() is DescriptionAttribute description)
                {
                    return description.Description;
                }
            }

            return value.ToString();
        }

        /// <summary>
        /// The number of the member with the given name, upper or lower case alike; an unknown
        /// name throws ArgumentException.
        /// </summary>
        public static int GetEnumValue<T>(string name) where T : struct
        {
            return Convert.ToInt32(System.Enum.Parse(typeof(T), name, true));
        }

        /// <summary>
        /// The member whose description is the given text; a text no member carries throws
        /// ArgumentException.
        /// </summary>
        public static T GetEnumValueFromDescription<T>(string description) where T : struct
        {
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (field.GetCustomAttribute<DescriptionAttribute>()?.Description == description)
                {
                    return (T)field.GetValue(null);
                }
            }

            throw new ArgumentException("No " + typeof(T).Name + " member is described as \"" + description + "\".", nameof(description));
        }
    }
}
