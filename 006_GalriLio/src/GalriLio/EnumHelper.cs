using System;
using System.Reflection;

namespace GalriLio
{
    /// <summary>
    /// Short text shown for an enum member (e.g. the joint label "对" of DuanType.DuiHan).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class EnumDescriptionAttribute : Attribute
    {
        public string Description { get; private set; }

        public EnumDescriptionAttribute(string description)
        {
            Description = description;
        }
    }

    /// <summary>
    /// File extension of the template files of an enum member (MenKanType).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class EnumFileExpAttribute : Attribute
    {
        public string FileExp { get; private set; }

        public EnumFileExpAttribute(string fileExp)
        {
            FileExp = fileExp;
        }
    }

    public static class EnumHelper
    {
        static T Find<T>(Enum value) where T : Attribute
        {
            FieldInfo fi = value.GetType().GetField(value.ToString());
            return fi == null ? null : (T)Attribute.GetCustomAttribute(fi, typeof(T), false);
        }

        /// <summary>
        /// The member's EnumDescription, or its name when it has none.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            EnumDescriptionAttribute a = Find<EnumDescriptionAttribute>(value);
            return a == null ? value.ToString() : a.Description;
        }

        /// <summary>
        /// The member's EnumFileExp, or the extension of MenKanType.UnKnown (".rfmb") when it has none.
        /// </summary>
        public static string GetFileExp(this Enum value)
        {
            EnumFileExpAttribute a = Find<EnumFileExpAttribute>(value);
            return a == null ? Find<EnumFileExpAttribute>(MenKanType.UnKnown).FileExp : a.FileExp;
        }
    }
}
