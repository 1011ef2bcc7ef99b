using System.Collections.Generic;

namespace CADDraw.Attributes
{
    // Choices of the EFaBan (筏板) settings page. Only the members the code names are known; the grid lists these.

    /// <summary>布筋起点.</summary>
    public enum BuJinQiDian { }

    /// <summary>弯钩模式 of the generated bars.</summary>
    public enum WGMS { }

    /// <summary>缩尺处理 of the generated bars.</summary>
    public enum SCCL { }

    /// <summary>调头处理 of the generated bars.</summary>
    public enum IsZhaKai { }

    /// <summary>网格线 of the generated bars.</summary>
    public enum IsDelWGX { }

    /// <summary>斜坡布筋间距: the spacing of the bars on a pit slope.</summary>
    public enum XPJJ_JK { 按斜坡 }

    /// <summary>水平筋位置 of a pier (柱墩).</summary>
    public enum Spj_ZD { 在外 }

    /// <summary>配筋表 of a pier (柱墩).</summary>
    public enum DuPJB { }

    /// <summary>板厚, 坑深, 坡宽: one length, or two (comma-separated) for a one-way layout (600;600,800).</summary>
    public class CD2StrConverter : FormatStrConverter
    {
        protected override string Pattern => @"^\d+(,\d+)?$";
        protected override string Format => "600;600,800";
        protected override string Clean(string text) => text.Replace(" ", "");
    }

    /// <summary>坡度: a drop-down of the slopes of the setting's format; others may be typed.</summary>
    public class jdItem : ChoiceConverter
    {
        protected override IEnumerable<string> Values => new[] { "45", "60", "90", "45,50" };
    }
}
