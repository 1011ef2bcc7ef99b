/*
 * Type converter that makes an object expandable in a property grid and lists its properties in
 * the order set by PropertyOrderAttribute.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CADDraw.Tool
{
	public class PropertySorter : ExpandableObjectConverter
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			// Returning true tells the grid to ask GetProperties for the child properties.
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value, attributes);
			ArrayList arrayList = new ArrayList();
			foreach (object obj in properties)
			{
				PropertyDescriptor propertyDescriptor = (PropertyDescriptor)obj;
				Attribute attribute = propertyDescriptor.Attributes[typeof(PropertyOrderAttribute)];
				if (attribute != null)
				{
					PropertyOrderAttribute propertyOrderAttribute = (PropertyOrderAttribute)attribute;
					arrayList.Add(new PropertyOrderPair(propertyDescriptor.Name, propertyOrderAttribute.Order));
				}
				else
				{
					// Properties without the attribute get order 0, so they appear after negative
					// orders and before positive ones.
					arrayList.Add(new PropertyOrderPair(propertyDescriptor.Name, 0));
				}
			}
			arrayList.Sort();
			ArrayList arrayList2 = new ArrayList();
			foreach (object obj2 in arrayList)
			{
				PropertyOrderPair propertyOrderPair = (PropertyOrderPair)obj2;
				arrayList2.Add(propertyOrderPair.Name);
			}
			// The sorted names are handed to PropertyDescriptorCollection.Sort, which arranges the
			// descriptors in that name order. For example, A [order 2], B [no attribute] and C
			// [order 1] come out as B, C, A.
			return properties.Sort((string[])arrayList2.ToArray(typeof(string)));
		}
	}
}
