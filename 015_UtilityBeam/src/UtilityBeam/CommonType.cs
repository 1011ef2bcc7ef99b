/*
 * Declares the shared numbered kinds and interfaces of the beam tool. The kinds cover areas, pick
 * modes, joints, hooks, bar types, label positions, log levels and commands, and most carry
 * Chinese text through EnumDescription. The interfaces are for grips, grip lists, floating
 * displays and beam objects. Several enums fix explicit numbers, so a member's value does not
 * always follow its place in the list. Some members share values or descriptions, so code that
 * maps between names, values and description text must allow for that. No state or call order is
 * involved.
 */
using System;

namespace UtilityBeam
{
	/// <summary>
	/// Numbering starts at 1, so None is 7, and the default value 0 of an AreaEnum field matches no
	/// member.
	/// </summary>
	public enum AreaEnum : uint
	{
		[EnumDescription("上梁面")]
		UpLMian = 1u,
		[EnumDescription("下梁面")]
		BoLMian,
		[EnumDescription("上梁侧面")]
		LCMian,
		[EnumDescription("下梁侧面")]
		RCMian,
		[EnumDescription("左跨柱面")]
		LPMian,
		[EnumDescription("右跨柱面")]
		RPMian,
		[EnumDescription("右跨柱面")]
		None
	}

	/// <summary>
	/// Members take byte values 0 through 12 in order, from 集中标注 at 0 to 辅助线 at 12.
	/// </summary>
	public enum ShiQuType : byte
	{
		[EnumDescription("拾取集中标注")]
		集中标注 = 0,
		[EnumDescription("拾取尺寸")]
		量取尺寸,
		[EnumDescription("拾取支座原位")]
		支座原位,
		[EnumDescription("拾取上中原位")]
		上中原位,
		[EnumDescription("拾取下部原位")]
		下部原位,
		[EnumDescription("拾取圆宝筋位置")]
		吊筋位置,
		[EnumDescription("拾取圆宝筋标注")]
		吊筋标注,
		[EnumDescription("参照线")]
		参照线,
		[EnumDescription("修正为弧")]
		修正为弧,
		[EnumDescription("位置偏移")]
		位置偏移,
		[EnumDescription("拾取轴号")]
		拾取轴号,
		[EnumDescription("拾取标高")]
		拾取标高,
		[EnumDescription("辅助线")]
		辅助线
	}

	public enum BeamJieTouEnum : byte
	{
		[EnumDescription("搭接")]
		搭接 = 0,
		[EnumDescription("对焊")]
		对焊,
		[EnumDescription("套筒")]
		套筒,
		[EnumDescription("反丝套筒")]
		反丝套筒,
		[EnumDescription("单面焊")]
		单面焊,
		[EnumDescription("双面焊")]
		双面焊,
		/// <summary>
		/// 无 is 6 and is described as no joint found.
		/// </summary>
		[EnumDescription("未找到接头")]
		无,
		/// <summary>
		/// Added after 无 so the stored byte values of the other members stay as they were.
		/// </summary>
		[EnumDescription("挤锲连接")]
		挤锲连接
	}

	public enum BeamXTLType : byte
	{
		[EnumDescription("直勾")]
		直勾 = 0,
		[EnumDescription("双直勾")]
		双直勾,
		[EnumDescription("三直勾")]
		三直勾,
		[EnumDescription("四直勾")]
		四直勾,
		[EnumDescription("四斜勾")]
		四斜勾,
		[EnumDescription("负筋下弯")]
		负筋下弯
	}

	public enum BanGanJinDuan : byte
	{
		Kong = 0,
		Zhu,
		Ban,
		DuanKai
	}

	public enum BanCalcEnum : byte
	{
		All = 0,
		Mian,
		Bottom
	}

	/// <summary>
	/// 未知 is 0, so an unset IGarvoriaType reads as 未知, and 弧形梁 is 4.
	/// </summary>
	public enum IGarvoriaType : uint
	{
		[EnumDescription("未知")]
		未知 = 0u,
		[EnumDescription("常规梁")]
		常规梁,
		[EnumDescription("水平折梁")]
		水平折梁,
		[EnumDescription("屋面折梁")]
		屋面折梁,
		[EnumDescription("弧形梁")]
		弧形梁
	}

	/// <summary>
	/// Values are fixed out of declaration order: 左腰筋 is 3 and 右腰筋 is 4, then 下部筋 goes back to 2,
	/// and 箍筋 sets 5, so 上加腋筋 is 6 and so on up to 折线筋 at 11. Both 腰筋 members share one
	/// description, as do the three 加腋筋 members, so a description alone cannot tell them apart.
	/// </summary>
	public enum BeamGangJinType : byte
	{
		[EnumDescription("架立筋")]
		架立筋 = 0,
		[EnumDescription("上部筋")]
		上部筋,
		[EnumDescription("腰筋")]
		左腰筋 = 3,
		[EnumDescription("腰筋")]
		右腰筋,
		[EnumDescription("下部筋")]
		下部筋 = 2,
		[EnumDescription("箍筋")]
		箍筋 = 5,
		[EnumDescription("加腋筋")]
		上加腋筋,
		[EnumDescription("加腋筋")]
		下加腋筋,
		[EnumDescription("加腋筋")]
		垂直加腋筋,
		[EnumDescription("自由画")]
		未知,
		[EnumDescription("对角斜筋")]
		对角斜筋,
		[EnumDescription("折线筋")]
		折线筋,
		/// <summary>
		/// The beam's main bars as one kind (12, after 折线筋); FilterByMinDistance also checks
		/// their end heights.
		/// </summary>
		[EnumDescription("Beam")]
		Beam
	}

	/// <summary>
	/// Starts at 1, so 支座左侧 is 1 and 加腋截面 is 7, and 0 names no position.
	/// </summary>
	public enum BeamText : uint
	{
		[EnumDescription("支座左侧")]
		支座左侧 = 1u,
		[EnumDescription("支座右侧")]
		支座右侧,
		[EnumDescription("跨上中")]
		跨上中,
		[EnumDescription("跨下中")]
		跨下中,
		[EnumDescription("支座左侧加腋")]
		支座左侧加腋,
		[EnumDescription("支座右侧加腋")]
		支座右侧加腋,
		[EnumDescription("加腋截面")]
		加腋截面
	}

	/// <summary>
	/// 变径套筒 (7) carries the same 套筒 description as 套筒 (3), so text lookups give the same label for
	/// both.
	/// </summary>
	public enum BeamHooKEnum : byte
	{
		[EnumDescription("自动")]
		多段 = 0,
		[EnumDescription("丝")]
		丝,
		[EnumDescription("反丝")]
		反丝,
		[EnumDescription("套筒")]
		套筒,
		[EnumDescription("反丝套筒")]
		反丝套筒,
		[EnumDescription("135度勾")]
		_135度勾,
		[EnumDescription("180度勾")]
		_180度勾,
		[EnumDescription("套筒")]
		变径套筒,
		[EnumDescription("机械锚固")]
		机械锚固,
		[EnumDescription("搭接")]
		搭接,
		[EnumDescription("单面焊")]
		单面焊,
		[EnumDescription("双面焊")]
		双面焊,
		[EnumDescription("对焊")]
		对焊,
		// Other names callers use for the bend hook: bend hooks (from ParseBarShape's bend text) are
		// stored as 多段, and these are the kinds whose GetPoints draws a bent end.
		[EnumDescription("自动")]
		_弯锚 = 多段,
		/// <summary>
		/// 正常 and _90度勾 also equal 多段 (0), so these four names are one value: a switch can hold
		/// only one case label for them, and ToString on 0 may return any of them.
		/// </summary>
		[EnumDescription("自动")]
		正常 = 多段,
		[EnumDescription("自动")]
		_90度勾 = 多段
	}

	public enum ToolWeiZhiEnum
	{
		开始 = 0,
		中间,
		结束,
		柱,
		未找到
	}

	/// <summary>
	/// Where a point lies against an outline, as Polygon.PointInPolygon reports it; 空 (0) is
	/// outside.
	/// </summary>
	internal enum IntersiveType
	{
		空 = 0
	}

	public enum ToolCopyGangJinType
	{
		不伸入支座 = 0,
		炸开
	}

	public interface IGrip                                 
	{
		Grand.Point2d Point { get; set; }

		int MType { get; set; }

		int OtherType { get; set; }

		int Position { get; set; }

		string GetYuanWeiTxt(object obj);
	}

	public interface IGripList
	{
		void Add(Grand.Point2d pt, object v);

		void Add(Grand.Point2d pt, object v, Grand.Point2d[] pts, bool IsLeft);

		void Add(Grand.Point2d pt, object v, int GripType);
	}

	/// <summary>
	/// Type is 2 and TopMain jumps to 4, so 3 is unnamed; the rest follow on up to ZheXian at 13.
	/// </summary>
	public enum SetFoucsType : uint
	{
		Name = 1u,
		Type,
		TopMain = 4u,
		ButMain,
		Size,
		Ye,
		Rachel,
		Ring,
		Twist,
		YeJin,
		XieLa,
		ZheXian
	}

	public interface IShow
	{
		bool IsFloatingMode { get; }

		void SetGuDing();

		Snow.SnowDraw XuanFuName
		{
			get;
		}
	}

	/// <summary>
	/// 无效命令 is 0, so an unset CommonType reads as an invalid command, and every description ends in
	/// a colon.
	/// </summary>
	public enum CommonType
	{
		[EnumDescription("无效命令:")]
		无效命令 = 0,
		[EnumDescription("梁左右镜像:")]
		梁反转,
		[EnumDescription("梁左右镜像(保留轴号):")]
		梁反转1,
		[EnumDescription("梁跨对换:")]
		梁跨转换,
		[EnumDescription("创建新梁:")]
		创建新梁,
		[EnumDescription("更新集中标注:")]
		集中标注
	}

	/// <summary>
	/// Starts at 1 with Kua, so 0 is no member and Auto is 3.
	/// </summary>
	public enum SbEnum : uint
	{
		[EnumDescription("跨起")]
		Kua = 1u,
		[EnumDescription("柱起")]
		Zhu,
		[EnumDescription("自动")]
		Auto
	}

	/// <summary>
	/// Success is 1 and Info is 5, so the default 0 is not a named level.
	/// </summary>
	public enum LogType
	{
		[EnumDescription("操作成功")]
		Success = 1,
		[EnumDescription("核对数据")]
		Tips,
		[EnumDescription("可能错误")]
		Warning,
		[EnumDescription("计算错误")]
		Error,
		[EnumDescription("计算梁信息")]
		Info
	}

	/// <summary>
	/// MJ through GJ have descriptions with a {0} slot to be filled by a composite-format call with
	/// one argument, while NoCalc (4) and UnKnown (5) have no slot.
	/// </summary>
	public enum CalcType
	{
		[EnumDescription("{0}无上部筋数据")]
		MJ = 0,
		[EnumDescription("{0}无下部筋数据")]
		DJ,
		[EnumDescription("{0}无腰筋数据")]
		YJ,
		[EnumDescription("{0}无箍筋数据")]
		GJ,
		[EnumDescription("未进行计算")]
		NoCalc,
		[EnumDescription("未知错误")]
		UnKnown
	}

	/// <summary>
	/// Each object reaches two others of the same interface through LeftObj and RightObj,
	/// GetBeiZhu's flag defaults to true, and GetText picks its text by a BeamText position.
	/// </summary>
	public interface IBeamObj
	{
		IBeamObj LeftObj { get; }

		IBeamObj RightObj { get; }

		string GetBeiZhu(bool b=true);

		int IsProp { get; }

		int PNum { get; }

		GangJinPoint StartPoint { get; }

		string GetText(BeamText i);

		Grand.BeamRachel Rachel { get; }

		GuJinData Ring { get; }

		Grand.BeamTwist Twist { get; }

		Grand.BeamSize JieMian { get; }

		MarkedText Alignment { get; }

		MarkedText ZheXian { get; }

		int Length { get; }
	}
}
