using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace ZhuangGouJian.Properties;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
[DebuggerNonUserCode]
internal class Resources
{
	private static System.Resources.ResourceManager _resourceManager;

	private static CultureInfo _cultureInfo;

	[EditorBrowsable(EditorBrowsableState.Advanced)]
	internal static System.Resources.ResourceManager ResourceManager
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			if (object.ReferenceEquals(_resourceManager, null))
			{
				System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("ZhuangGouJian.Properties.Resources", typeof(Resources).Assembly);
				_resourceManager = resourceManager;
			}
			return _resourceManager;
		}
	}

	[EditorBrowsable(EditorBrowsableState.Advanced)]
	internal static CultureInfo Culture
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return _cultureInfo;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			_cultureInfo = value;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static Bitmap ToolBitmap01()
	{
		return (Bitmap)ResourceManager.GetObject(StringTable.ResourceStrings.phdteOv8Jp(10706), _cultureInfo);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static Bitmap ToolBitmap02()
	{
		return (Bitmap)ResourceManager.GetObject(StringTable.ResourceStrings.phdteOv8Jp(10720), _cultureInfo);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static Bitmap ToolBitmap03()
	{
		return (Bitmap)ResourceManager.GetObject(StringTable.ResourceStrings.phdteOv8Jp(10732), _cultureInfo);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static Bitmap ToolBitmap04()
	{
		return (Bitmap)ResourceManager.GetObject(StringTable.ResourceStrings.phdteOv8Jp(10748), _cultureInfo);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static Bitmap ToolBitmap05()
	{
		return (Bitmap)ResourceManager.GetObject(StringTable.ResourceStrings.phdteOv8Jp(10786), _cultureInfo);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static Bitmap ToolBitmap06()
	{
		return (Bitmap)ResourceManager.GetObject(StringTable.ResourceStrings.phdteOv8Jp(10798), _cultureInfo);
	}

	internal static Bitmap 保存
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.ResourceStrings.phdteOv8Jp(10806), _cultureInfo);
		}
	}

	internal static Bitmap 修改
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.ResourceStrings.phdteOv8Jp(10814), _cultureInfo);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static Bitmap ToolBitmap07()
	{
		return (Bitmap)ResourceManager.GetObject(StringTable.ResourceStrings.phdteOv8Jp(10822), _cultureInfo);
	}

	internal static Bitmap 偏移
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.ResourceStrings.phdteOv8Jp(10834), _cultureInfo);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static Bitmap ToolBitmap08()
	{
		return (Bitmap)ResourceManager.GetObject(StringTable.ResourceStrings.phdteOv8Jp(10842), _cultureInfo);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static Bitmap ToolBitmap09()
	{
		return (Bitmap)ResourceManager.GetObject(StringTable.ResourceStrings.phdteOv8Jp(10852), _cultureInfo);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static Bitmap ToolBitmap10()
	{
		return (Bitmap)ResourceManager.GetObject(StringTable.ResourceStrings.phdteOv8Jp(10862), _cultureInfo);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static Bitmap ToolBitmap11()
	{
		return (Bitmap)ResourceManager.GetObject(StringTable.ResourceStrings.phdteOv8Jp(10872), _cultureInfo);
	}

	internal static Bitmap 新建
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.ResourceStrings.phdteOv8Jp(10882), _cultureInfo);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static Bitmap ToolBitmap12()
	{
		return (Bitmap)ResourceManager.GetObject(StringTable.ResourceStrings.phdteOv8Jp(10890), _cultureInfo);
	}

	internal static Bitmap 标尺
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.ResourceStrings.phdteOv8Jp(10900), _cultureInfo);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static Bitmap ToolBitmap13()
	{
		return (Bitmap)ResourceManager.GetObject(StringTable.ResourceStrings.phdteOv8Jp(10908), _cultureInfo);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static Bitmap ToolBitmap14()
	{
		return (Bitmap)ResourceManager.GetObject(StringTable.ResourceStrings.phdteOv8Jp(10916), _cultureInfo);
	}

	internal static Bitmap 自由画
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.ResourceStrings.phdteOv8Jp(10924), _cultureInfo);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static Bitmap ToolBitmap15()
	{
		return (Bitmap)ResourceManager.GetObject(StringTable.ResourceStrings.phdteOv8Jp(10934), _cultureInfo);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static Bitmap ToolBitmap16()
	{
		return (Bitmap)ResourceManager.GetObject(StringTable.ResourceStrings.phdteOv8Jp(10944), _cultureInfo);
	}

	internal static Bitmap 马凳
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return (Bitmap)ResourceManager.GetObject(StringTable.ResourceStrings.phdteOv8Jp(10958), _cultureInfo);
		}
	}

	// Texts of DoublePileEntity (hoop kinds, default specs, command key, schedule labels), read by their names as
	// generated accessors do; Resources.resx holds them.
	internal static string WGShun => ResourceManager.GetString("WGShun", _cultureInfo);
	internal static string WGCircle => ResourceManager.GetString("WGCircle", _cultureInfo);
	internal static string WgJDoubleHGJ => ResourceManager.GetString("WgJDoubleHGJ", _cultureInfo);
	internal static string WgJDoubleHLaGou => ResourceManager.GetString("WgJDoubleHLaGou", _cultureInfo);
	internal static string CmdCAPTriPileEdit => ResourceManager.GetString("CmdCAPTriPileEdit", _cultureInfo);
	internal static string cdzk => ResourceManager.GetString("cdzk", _cultureInfo);
	internal static string LaJinTitle => ResourceManager.GetString("LaJinTitle", _cultureInfo);
	internal static string LaJinReduce => ResourceManager.GetString("LaJinReduce", _cultureInfo);
	internal static string LaGouTitle => ResourceManager.GetString("LaGouTitle", _cultureInfo);

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal Resources()
	{
	}
}
