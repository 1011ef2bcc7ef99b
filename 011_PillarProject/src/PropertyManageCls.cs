/*
 * Holds a list of Property items and presents them to a property grid as if each item were a
 * property of this object. Add keeps item names unique, and the indexer reads and writes positions
 * directly. GetProperties(Attribute[]) wraps each stored item in a CustomPropertyDescriptor, in
 * list order. Most other descriptor members hand off to TypeDescriptor with the class's own
 * reflected metadata.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PillarProject
{
	/// <summary>
	/// 属性面板允许用户对专业相关参数或其它自定义参数进行编辑操作
	/// </summary>
	public class PropertyManageCls : CollectionBase, ICustomTypeDescriptor
	{
		#region 参数值处理
		/// <summary>
		/// 添加属性节
		/// </summary>
		/// <param name="value">PropertyCls属性节，表示属性在属性中的显示风格</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Add(Property value)
		{
			// Stays -1 unless an existing item shares the new item's Name; it then holds the index
			// of the last such match.
			int i_SameItem = -1;
			if (value != null)
			{
				// An empty list takes the value directly, with no name check needed.
				if (this.List.Count > 0)
				{
					IList<Property> _Temp = new List<Property>();
					for (int i = 0; i < this.List.Count; i++)
					{
						Property _Item = this.List[i] as Property;
						// Names are compared with string equality, so case matters. For example,
						// "Width" and "width" count as two different items.
						if (value.Name == _Item.Name)
						{ i_SameItem = i; }
						_Temp.Add(_Item);
					}
					// A name match means the new value is dropped and the existing item keeps its
					// place. For example, adding B2 named "B" to [A, B] leaves [A, B] unchanged.
					if (i_SameItem == -1)
					{ _Temp.Add(value); }
					// The list is rebuilt from the copy in the same order, so existing indexes
					// stay valid and any new item lands at the end.
					this.List.Clear();
					foreach (Property item in _Temp)
					{ List.Add(item); }
				}
				else
				{ List.Add(value); }
			}
		}

		/// <summary>
		/// 移除属性节
		/// </summary>
		/// <param name="value">PropertyCls属性项</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Remove(Property value)
		{
			// The item is located by object equality on the list, not by Name.
			if ((value != null) && (this.List.Count > 0))
			{ this.List.Remove(value); }
		}

		/// <summary>
		/// 获取/设置属性节
		/// </summary>
		/// <param name="index">属性节索引</param>
		/// <returns>PropertyCls属性节</returns>
		public Property this[int index]
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return (Property)this.List[index]; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.List[index] = value; }
		}
		#endregion

		#region ICustomTypeDescriptor 成员

		/// <summary>
		/// 重写GetAttributes方法
		/// </summary>
		/// <returns>特性集合</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AttributeCollection GetAttributes()
		{
			// Passing true makes TypeDescriptor read this class's own metadata instead of calling
			// back into this ICustomTypeDescriptor implementation, which would recurse.
			return TypeDescriptor.GetAttributes(this, true);
		}

		/// <summary>
		/// 重写GetClassName方法
		/// </summary>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}

		/// <summary>
		/// 重写GetComponentName方法
		/// </summary>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		/// <summary>
		/// 重写GetConverter方法
		/// </summary>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public TypeConverter GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		/// <summary>
		/// 重写GetDefaultEvent方法
		/// </summary>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public EventDescriptor GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		/// <summary>
		/// 重写GetDefaultProperty方法
		/// </summary>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public PropertyDescriptor GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, true);
		}

		/// <summary>
		/// 重写GetEditor方法
		/// </summary>
		/// <param name="editorBaseType"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public object GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		/// <summary>
		/// 重写GetEvents方法
		/// </summary>
		/// <param name="attributes"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		/// <summary>
		/// 重写GetEvents方法
		/// </summary>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public EventDescriptorCollection GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		/// <summary>
		/// 重写GetProperties方法
		/// </summary>
		/// <param name="attributes"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			// The array has one slot per stored item, so an empty list yields an empty collection.
			PropertyDescriptor[] pds = new PropertyDescriptor[this.Count];
			for (int i = 0; i < this.Count; i++)
			{
				Property Props = this[i];
				// The same attributes array is handed to every descriptor. No filtering by
				// attribute happens here.
				pds[i] = new CustomPropertyDescriptor(ref Props, attributes);
			}
			return new PropertyDescriptorCollection(pds);
		}

		/// <summary>
		/// 重写GetProperties方法
		/// </summary>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public PropertyDescriptorCollection GetProperties()
		{
			// This overload does not use the stored items. It returns the class's own reflected
			// properties.
			return TypeDescriptor.GetProperties(this, true);
		}

		/// <summary>
		/// 重写GetPropertyOwner方法
		/// </summary>
		/// <param name="pd"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public object GetPropertyOwner(PropertyDescriptor pd)
		{
			// Every descriptor is reported as owned by this collection, so values are read and
			// written through it.
			return this;
		}
		#endregion
	}
}
