using System;

namespace Grand
{
    /// <summary>Places a UserControl on the ribbon: tab MenuName, panel Name, Index orders the panels (-1 = no preference).</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class RibbonPanelAttribute : Attribute
    {
        public RibbonPanelAttribute(string tab, string panel, int order)
        {
            MenuName = tab;
            Name = panel;
            Index = order;
        }

        public string MenuName { get; }
        public string Name { get; }
        public int Index { get; }
    }

    /// <summary>Texts a property grid shows for a bool property's true and false values.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class BooleanNameAttribute : Attribute
    {
        public BooleanNameAttribute(string trueName, string falseName)
        {
            TrueName = trueName;
            FalseName = falseName;
        }

        public string TrueName { get; }
        public string FalseName { get; }
    }

    /// <summary>Shows a property only for objects that a <see cref="Take"/> subclass accepts.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ShowAttribute : Attribute
    {
        /// <summary>Decides per object whether the property is shown; needs a parameterless constructor.</summary>
        public abstract class Take
        {
            public abstract bool Show(object obj);
        }

        public ShowAttribute(Type take)
        {
            TakeType = take;
        }

        public Type TakeType { get; }
    }
}
