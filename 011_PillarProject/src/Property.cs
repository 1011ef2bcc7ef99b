using System;
using System.ComponentModel;

namespace PillarProject
{
    /// <summary>
    /// One row of a PropertyManageCls list: its name (the row's key and caption) and its value.
    /// </summary>
    public class Property
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }

    /// <summary>
    /// Shows one Property of a PropertyManageCls as a property-grid row: named after it, of its
    /// value's type, reading and writing its Value.
    /// </summary>
    public class CustomPropertyDescriptor : PropertyDescriptor
    {
        private readonly Property mProperty;

        public CustomPropertyDescriptor(ref Property myProperty, Attribute[] attrs)
            : base(myProperty.Name, attrs)
        {
            mProperty = myProperty;
        }

        public override Type ComponentType
        {
            get { return typeof(PropertyManageCls); }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override Type PropertyType
        {
            get { return mProperty.Value == null ? typeof(object) : mProperty.Value.GetType(); }
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override object GetValue(object component)
        {
            return mProperty.Value;
        }

        public override void ResetValue(object component)
        {
            // CanResetValue is false: a row has no default to go back to, so the grid never asks.
        }

        public override void SetValue(object component, object value)
        {
            mProperty.Value = value;
            OnValueChanged(component, EventArgs.Empty);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }
}
