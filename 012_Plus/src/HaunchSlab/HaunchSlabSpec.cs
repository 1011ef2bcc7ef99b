/*
 * Holds the editable settings for one haunched slab: a name, slab thickness, haunch height, one or
 * two main bar measures, an optional haunch bar and two anchorage expressions. The string
 * properties are labelled and grouped through DisplayName and Category for a property grid; the
 * bar properties parse text into ParsedMeasure values on set and format them back on get. Validate
 * returns the first failing message, or an empty string. The Get…Bar methods hand callers a bar
 * per position, falling back from the haunch bar to the main bars and from the second main bar to
 * the first.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Measurements;

#nullable disable
namespace HaunchSlab
{
  [Serializable]
  internal class HaunchSlabSpec
  {
    private string name;
    /// <summary>
    /// Either null or an array of one or two entries; neither the setter nor the constructor stores
    /// an empty array.
    /// </summary>
    private ParsedMeasure[] mainBars;
    /// <summary>
    /// When this has no value, GetHaunchOrFirstBar and GetHaunchOrSecondBar fall back to the main
    /// bars.
    /// </summary>
    private ParsedMeasure? haunchBar;
    private int slabThickness;
    private int haunchHeight;
    private string supportAnchorage;
    private string midSlabAnchorage;

    [DisplayName("编号")]
    [Category("加腋板")]
    public string Name
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.name;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.name = value.Trim();
      }
    }

    [DisplayName("板厚")]
    [Category("加腋板")]
    public int SlabThickness
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.slabThickness;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        // The sign is dropped, so -40 is stored as 40, which Validate still rejects as below 50.
        this.slabThickness = Math.Abs(value);
      }
    }

    [DisplayName("腋高")]
    [Category("加腋板")]
    public int Height
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.haunchHeight;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.haunchHeight = Math.Abs(value);
      }
    }

    [DisplayName("主筋")]
    [Category("加腋板")]
    public string MainBars
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        // Null gives an empty string, and two entries give "first/second"; only indices 0 and 1
        // are ever read.
        if (this.mainBars != null && this.mainBars.Length != 0)
        {
          if (this.mainBars.Length == 2)
            return this.mainBars[0].ToString() + "/" + this.mainBars[1].ToString();
          return this.mainBars[0].ToString();
        }
        return "";
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        // The text is passed by ref, so the second TryParse works on whatever the first call
        // leaves in value.
        ParsedMeasure? first = ParsedMeasure.TryParse(ref value, true);
        if (!first.HasValue)
        {
          // Text that yields no first measure clears the main bars, so HasMainBars becomes false.
          this.mainBars = null;
        }
        else
        {
          ParsedMeasure? second = ParsedMeasure.TryParse(ref value, false);
          // A second measure equal to the first is collapsed into one entry, so GetSecondMainBar
          // then returns the first bar.
          if (!second.HasValue || first.Value == second.Value)
          {
            this.mainBars = new ParsedMeasure[1] { first.Value };
          }
          else
          {
            this.mainBars = new ParsedMeasure[2] { first.Value, second.Value };
          }
        }
      }
    }

    [Category("加腋板")]
    [DisplayName("加腋筋")]
    public string HaunchBar
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        ParsedMeasure? nullable = this.haunchBar;
        if (nullable.HasValue)
        {
          ParsedMeasure measure = nullable.Value;
          return measure.ToString();
        }
        return "";
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        // Text that fails to parse clears the haunch bar rather than keeping the previous one.
        this.haunchBar = ParsedMeasure.TryParse(ref value, false);
      }
    }

    [DisplayName("支座锚固")]
    [Category("加腋板")]
    public string SupportAnchorage
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.supportAnchorage;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.supportAnchorage = value.Trim();
      }
    }

    [Category("加腋板")]
    [DisplayName("板中锚固")]
    public string MidSlabAnchorage
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.midSlabAnchorage;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.midSlabAnchorage = value.Trim();
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal string Validate()
    {
      // Checks run in this order and stop at the first failure; at least one main bar or a haunch
      // bar is required.
      if ((this.mainBars == null || this.mainBars.Length == 0) && !this.haunchBar.HasValue)
        return "腋板筋，唯一布置配筋设置！";
      if (this.slabThickness < 50)
        return "腋板板厚不能小于50！";
      if (this.haunchHeight < 50)
        return "腋高不能小于50！";
      // The anchorage strings are evaluated as expressions with these named values available, and
      // any result below 10 is rejected.
      if (ExpressionEvaluator.Evaluate(this.supportAnchorage, new NamedValue[2] { new NamedValue("支座锚固长度:", 300.0), new NamedValue("最小锚固长度:", 10.0) }) < 10.0)
        return "板顶支座锚固长度过小！";
      if (ExpressionEvaluator.Evaluate(this.midSlabAnchorage, new NamedValue[1] { new NamedValue("最小锚固长度:", 10.0) }) < 10.0)
        return "板顶板中锚固长度过小！";
      return "";
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal bool HasMainBars()
    {
      if (this.mainBars != null)
        return this.mainBars.Length > 0;
      return false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal ParsedMeasure GetFirstMainBar()
    {
      // Requires HasMainBars to be true; with mainBars null this throws NullReferenceException.
      return this.mainBars[0];
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal ParsedMeasure GetSecondMainBar()
    {
      // With a single entry, both bar positions share the same bar.
      if (this.mainBars.Length > 1)
        return this.mainBars[1];
      return this.mainBars[0];
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal ParsedMeasure GetHaunchOrFirstBar()
    {
      ParsedMeasure? nullable = this.haunchBar;
      // Without a haunch bar this still depends on the main bars being present.
      if (nullable.HasValue)
        return nullable.Value;
      return this.GetFirstMainBar();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal ParsedMeasure GetHaunchOrSecondBar()
    {
      ParsedMeasure? nullable = this.haunchBar;
      if (nullable.HasValue)
        return nullable.Value;
      return this.GetSecondMainBar();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public HaunchSlabSpec()
    {
      this.name = "板Y";
      // The default spec has one main bar and no haunch bar, and its thickness and haunch height
      // pass the 50 minimum in Validate.
      this.mainBars = new ParsedMeasure[1]{ (ParsedMeasure) "C10@100" };
      this.haunchBar = new ParsedMeasure?();
      this.slabThickness = 300;
      this.haunchHeight = 250;
      this.supportAnchorage = "1800";
      this.midSlabAnchorage = "300";
    }
  }
}
