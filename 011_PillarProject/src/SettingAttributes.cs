using System;

namespace PillarProject
{
    /// <summary>Marks a settings property whose value the grid shows opened out into its parts.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ExpandedAttribute : Attribute
    {
    }

    /// <summary>
    /// Suggested values of a text setting, one a line ("a\nb"); the value itself stays free text.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class EnumListAttribute : Attribute
    {
        public EnumListAttribute(string items)
        {
            Items = items.Split('\n');
        }

        public string[] Items { get; private set; }
    }
}
