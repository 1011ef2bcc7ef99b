using System;

namespace UtilityBeam
{
    /// <summary>
    /// Enum Get Value commone function
    /// ABOUT HOW TO USE THIS,See <see cref="EnumDescriptionAttribute"/>
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// Get Enum value Description.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetDescription(this Enum value)
        {
            if (value == null)
            {
                throw new ArgumentException("value");
            }
            string description = value.ToString();
            // value must be one named member. A combined flags value or an undefined number prints
            // a name that is no field, so GetField returns null. Without an attribute the member
            // name is returned.
            System.Reflection.FieldInfo fieldInfo = value.GetType().GetField(description);
            EnumDescriptionAttribute[] attrubutes = (EnumDescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(EnumDescriptionAttribute), false);
            if (attrubutes != null && attrubutes.Length > 0)
            {
                description = attrubutes[0].Description;
            }
            return description;
        }
    }
    /// <summary>
    /// Enum add Description Attribute
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class EnumDescriptionAttribute : Attribute
    {
        /// <summary>
        /// One per member (AllowMultiple = false), read back by GetDescription as element 0.
        /// </summary>
        string _description;
        /// <summary>
        /// Description
        /// </summary>
        public string Description { get { return _description; } }
        /// <summary>
        /// construct
        /// </summary>
        /// <param name="description"></param>
        public EnumDescriptionAttribute(string description)
        {
            this._description = description;
        }
    }
}
