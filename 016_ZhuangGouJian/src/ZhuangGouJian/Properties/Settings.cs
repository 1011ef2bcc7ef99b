using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace ZhuangGouJian.Properties;

[GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
internal sealed class Settings : ApplicationSettingsBase
{
	private static Settings defaultInstance;

	public static Settings Default
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return defaultInstance;
		}
	}

	[UserScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("C14@200")]
	public string ZhuJin
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return (string)this[StringTable.ResourceStrings.phdteOv8Jp(10966)];
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			this[StringTable.ResourceStrings.phdteOv8Jp(10982)] = value;
		}
	}

	[DefaultSettingValue("C10")]
	[DebuggerNonUserCode]
	[UserScopedSetting]
	public string FenBuJin
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return (string)this[StringTable.ResourceStrings.phdteOv8Jp(10998)];
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			this[StringTable.ResourceStrings.phdteOv8Jp(11018)] = value;
		}
	}

	[DefaultSettingValue("15")]
	[DebuggerNonUserCode]
	[UserScopedSetting]
	public int ScaleDivisions
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return (int)this[StringTable.ResourceStrings.phdteOv8Jp(11038)];
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			this[StringTable.ResourceStrings.phdteOv8Jp(11048)] = value;
		}
	}

	[UserScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("37d")]
	public string AngleSetting
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return (string)this[StringTable.ResourceStrings.phdteOv8Jp(11058)];
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			this[StringTable.ResourceStrings.phdteOv8Jp(11070)] = value;
		}
	}

	[DefaultSettingValue("2147483647")]
	[DebuggerNonUserCode]
	[UserScopedSetting]
	public int PositionX
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return (int)this[StringTable.ResourceStrings.phdteOv8Jp(11082)];
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			this[StringTable.ResourceStrings.phdteOv8Jp(11104)] = value;
		}
	}

	[DebuggerNonUserCode]
	[DefaultSettingValue("2147483647")]
	[UserScopedSetting]
	public int PositionY
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return (int)this[StringTable.ResourceStrings.phdteOv8Jp(11126)];
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			this[StringTable.ResourceStrings.phdteOv8Jp(11148)] = value;
		}
	}

	[DebuggerNonUserCode]
	[DefaultSettingValue("860")]
	[UserScopedSetting]
	public int Width
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return (int)this[StringTable.ResourceStrings.phdteOv8Jp(11170)];
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			this[StringTable.ResourceStrings.phdteOv8Jp(11184)] = value;
		}
	}

	[UserScopedSetting]
	[DefaultSettingValue("690")]
	[DebuggerNonUserCode]
	public int Height
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return (int)this[StringTable.ResourceStrings.phdteOv8Jp(11198)];
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			this[StringTable.ResourceStrings.phdteOv8Jp(11214)] = value;
		}
	}

	[DebuggerNonUserCode]
	[DefaultSettingValue("717")]
	[UserScopedSetting]
	public int PanelWidth
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return (int)this[StringTable.ResourceStrings.phdteOv8Jp(11230)];
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			this[StringTable.ResourceStrings.phdteOv8Jp(11254)] = value;
		}
	}

	[DefaultSettingValue("C10@150")]
	[UserScopedSetting]
	[DebuggerNonUserCode]
	public string FenBuJinJJ
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return (string)this[StringTable.ResourceStrings.phdteOv8Jp(11278)];
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			this[StringTable.ResourceStrings.phdteOv8Jp(11302)] = value;
		}
	}

	[UserScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("根目录")]
	public string SaveDir
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return (string)this[StringTable.ResourceStrings.phdteOv8Jp(11326)];
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			this[StringTable.ResourceStrings.phdteOv8Jp(11344)] = value;
		}
	}

	[UserScopedSetting]
	[DefaultSettingValue("1")]
	[DebuggerNonUserCode]
	public double PMLength
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return (double)this[StringTable.ResourceStrings.phdteOv8Jp(11362)];
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			this[StringTable.ResourceStrings.phdteOv8Jp(11382)] = value;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public Settings()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	static Settings()
	{
		defaultInstance = (Settings)ApplicationSettingsBase.Synchronized(new Settings());
	}
}
