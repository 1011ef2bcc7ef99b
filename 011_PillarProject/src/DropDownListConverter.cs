using System.ComponentModel;
using System.Runtime.CompilerServices;

/// <summary>
/// 自定义下拉列表转换器
/// </summary>
public class DropDownListConverter : StringConverter
{
	/// <summary>
	/// 存放自定义对象的数组
	/// </summary>
	private object[] m_Objects;

	/// <summary>
	/// 构造函数:为自定义参数赋初值
	/// </summary>
	/// <param name="objects">自定义对象集合</param>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public DropDownListConverter(object[] objects)
	{
		// The caller's array is kept by reference and wrapped anew on each call, so later changes
		// to it appear in the list.
		m_Objects = objects;
	}

	/// <summary>
	/// 重写GetStandardValuesSupported方法
	/// </summary>
	/// <param name="context"></param>
	/// <returns></returns>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
	{
		// True makes the grid show a drop-down for the property.
		return true;
	}

	/// <summary>
	/// 重写GetStandardValuesExclusive方法
	/// </summary>
	/// <param name="context"></param>
	/// <returns></returns>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
	{
		// True limits the value to the listed entries; free text is not offered.
		return true;
	}

	/// <summary>
	/// 重写GetStandardValues方法
	/// </summary>
	/// <param name="context"></param>
	/// <returns></returns>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
	{
		//生成一个静态的标准参数值集合
		return new StandardValuesCollection(m_Objects);
	}
}
