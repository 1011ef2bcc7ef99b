/*
 * Holds shared state for the beam drawing tool: an entity cache keyed by integer, scale and load
 * values, one static slot per editor window, and a fixed palette of drawing colors. CacheEntities
 * and GetCachedEntities write to and read from the cache, the BeamType predicates sort beam kinds
 * into groups, and GetRebarColor picks a color from the bar kind, the selection state and the bar
 * index. OpenBeamForm and OpenBeamFormAndGetCopy reuse or recreate the drawing window and then,
 * depending on the landscape setting, either pass it to SnowAttribute.Command or track it as
 * ActiveForm. ReopenEditForm flips that setting through ToggleFormShow, which saves the layout,
 * and then closes and reopens the matching editor.
 */
using System;
using App.Logging.Reporting;
using Grand;
using Snow;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace UtilityBeam
{
	public static class VerClass
	{
		/// <summary>
		/// Created empty by the static constructor, so the cache methods never see null.
		/// GetCachedEntities hands out the stored list itself, so a caller that changes that list
		/// changes the cache.
		/// </summary>
		internal static Dictionary<int, List<Entity>> EntityCache;

		/// <summary>
		/// EffectiveScale returns 0.7 times this value; with the default of 1.0 the result is 0.7.
		/// </summary>
		internal static double BaseScale;

		internal static int EntityLimit;

		internal static double PrimaryLoadValue;

		internal static double SecondaryLoadValue;

		internal static double TertiaryLoadValue;

		internal static double SpanLength;

		internal static double OffsetValue;

		public static double RooDrawEy;

		internal static AllForm3D AllBeamForm3DWindow;

		/// <summary>
		/// Holds null or the current drawing window. The open methods replace it when it is null or
		/// has been disposed.
		/// </summary>
		internal static GarvoriaFrom BeamDrawFormWindow;

		internal static GarvoriaForm3D BeamForm3DWindow;

		internal static GarvoriaZheForm FoldedBeamFormWindow;

		internal static PingGarvoriaForm3D FlatBeamForm3DWindow;

		internal static GarvoriaRooForm RoofBeamFormWindow;

		internal static RooGarvoriaForm3D RoofBeamForm3DWindow;

		internal static readonly Encoding TextEncoding;

		internal static readonly Color GreenAccent;

		internal static readonly Color RedAccent;

		internal static readonly Color RedWarning;

		internal static readonly Color OrangeAccent;

		internal static readonly Color WhiteBackground;

		internal static readonly Color BrightGreenLine;

		internal static readonly Color WhiteHighlight;

		internal static readonly Color GangJin_Color;

		internal static readonly Color WhiteText;

		internal static readonly Color MainRed;

		internal static readonly Color YellowMark;

		internal static readonly Color DarkGrayLine;

		internal static readonly Color MainLine;

		internal static readonly Color DeepPinkMark;

		internal static readonly int LabelSpacing;

		internal static readonly Color CyanAlternate;

		internal static readonly Color RoyalBlueMark;

		internal static readonly Color BrownFoldLine;

		internal static readonly Color TealDiagonalLine;

		internal static readonly Color OliveLine;

		internal static readonly Color CyanLine;

		internal static readonly Color HookLineColor;

		internal static readonly Color OrangeLine;

		internal static readonly Color GreenLine;

		internal static readonly Color RedLine;

		internal static readonly Color LimeLine;

		internal static readonly Color AquaLine;

		internal static readonly Color MagentaTopBar;

		internal static readonly Color BlueWaistBar;

		internal static readonly Color RedBottomBar;

		internal static readonly Color GoldStirrup;

		internal static bool IsBusy;

		internal static LogReporter CurrentSelection;

		/// <summary>
		/// The window shown outside landscape mode. It is set to null whenever the landscape branch
		/// runs.
		/// </summary>
		internal static Form ActiveForm;

		/// <summary>
		/// The text that, typed on a start (StartHookRemoveText) or end (EndHookRemoveText) hook in place, removes
		/// the hook: "0", which no segment length can be (TryUpdateSegment refuses lengths under 50;
		/// ApplyEdit drops empty text before it gets here).
		/// </summary>
		internal static readonly string StartHookRemoveText;

		internal static readonly string EndHookRemoveText;

		/// <summary>
		/// A null or empty list does nothing. On the first call for a key, the cache stores a copy
		/// of ents, so later edits to the caller's list do not reach the cache. On later calls,
		/// ents itself is changed: every entity already cached under the key is removed from it,
		/// and the rest are appended. Example: cached [A,B] and ents [B,C] leave ents as [C] and
		/// the cache as [A,B,C]. Duplicates inside ents are not removed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CacheEntities(int key, List<Entity> ents)
		{
			if (ents == null || ents.Count == 0)
			{
				return;
			}
			if (!VerClass.EntityCache.ContainsKey(key))
			{
				VerClass.EntityCache.Add(key, ents.ToList<Entity>());
			}
			else
			{
				List<Entity> ets = VerClass.EntityCache[key];
				// Matching uses Entity's equality through List.Contains, so each incoming entity
				// costs a scan of the cached list.
				ents.RemoveAll((Entity entity) => ets.Contains(entity));
				if (ents.Count > 0)
				{
					ets.AddRange(ents);
				}
			}
		}

		/// <summary>
		/// A key that is not cached, and an empty cache, both give a new empty list that is not
		/// stored, so adding to it caches nothing. A cached key gives the live list.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static List<Entity> GetCachedEntities(int key)
		{
			if (VerClass.EntityCache.Count == 0)
			{
				return new List<Entity>();
			}
			if (!VerClass.EntityCache.ContainsKey(key))
			{
				return new List<Entity>();
			}
			List<Entity> list = VerClass.EntityCache[key];
			return list;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double EffectiveScale()
		{
			return 0.7 * VerClass.BaseScale;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string ReadFileText(SnowFile file, Encoding encoding)
		{
			return file.ReadText(encoding);
		}

		/// <summary>
		/// True for five named kinds and for any value whose integer form is 255.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsSupportBeamType(BeamType type)
		{
			return type == BeamType.制表类型4 || type == BeamType.制表类型3 || type == BeamType.制表类型5 || type == BeamType.连续梁类型1 || type == BeamType.连续梁类型2 || (int)type == 255;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsSlabBeamType(BeamType type)
		{
			return type == BeamType.制表类型1 || type == BeamType.制表类型2 || type == BeamType.制表类型112;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsTopBeamType(BeamType type)
		{
			return type == BeamType.顶绕 || type == BeamType.顶左右角 || type == BeamType.顶撑 || type == BeamType.顶边撑;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsGridBeamType(BeamType type)
		{
			return type == BeamType.井字梁;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsRoofBeamType(BeamType type)
		{
			return type == BeamType.主龙骨悬挑_相对轴线 || type == BeamType.主龙骨悬挑_相对梁顶;
		}

		/// <summary>
		/// The result depends only on highlighted: magenta when it is true, white otherwise.
		/// barType does not affect it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color GetBarColor(BeamGangJinType barType, bool highlighted)
		{
			if (!highlighted)
			{
				return Color.White;
			}
			return Color.Magenta;
		}

		/// <summary>
		/// The checks run in this order: neither flag set gives white, and selected beats
		/// highlighted and gives red. Only a highlighted bar that is not selected gets a color by
		/// bar kind.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color GetRebarColor(BeamGangJinType barType, bool highlighted, bool selected, int index)
		{
			if (!selected && !highlighted)
			{
				return Color.White;
			}
			if (selected)
			{
				return Color.Red;
			}
			switch (barType)
			{
			case BeamGangJinType.上部筋:
				// Top and bottom bars alternate by index. Example: index 3 gives the magenta or
				// red bar color, and index 4 gives cyan. A negative odd index leaves a remainder
				// of -1, so it also gives cyan.
				if (index % 2 != 1)
				{
					return Color.Cyan;
				}
				return VerClass.MagentaTopBar;
			case BeamGangJinType.左腰筋:
				return VerClass.BlueWaistBar;
			case BeamGangJinType.下部筋:
				if (index % 2 != 1)
				{
					return Color.Cyan;
				}
				return VerClass.RedBottomBar;
			case BeamGangJinType.箍筋:
				return VerClass.GoldStirrup;
			case BeamGangJinType.折线筋:
				// The same RGB values as BrownFoldLine and TealDiagonalLine, which the static
				// constructor assigns.
				return Color.FromArgb(97, 27, 13);
			case BeamGangJinType.对角斜筋:
				return Color.FromArgb(37, 104, 116);
			default:
				return Color.Magenta;
			}
		}

		/// <summary>
		/// Runs once, before any static member is first used. The readonly colors and texts can
		/// only be assigned here.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static VerClass()
		{
			VerClass.EntityCache = new Dictionary<int, List<Entity>>();
			VerClass.BaseScale = 1.0;
			VerClass.EntityLimit = 50000;
			VerClass.PrimaryLoadValue = 0.0;
			VerClass.SecondaryLoadValue = 0.0;
			VerClass.TertiaryLoadValue = 0.0;
			VerClass.SpanLength = 0.0;
			VerClass.OffsetValue = 0.0;
			VerClass.RooDrawEy = 0.0;
			VerClass.AllBeamForm3DWindow = null;
			VerClass.BeamDrawFormWindow = null;
			VerClass.BeamForm3DWindow = null;
			VerClass.FoldedBeamFormWindow = null;
			VerClass.FlatBeamForm3DWindow = null;
			VerClass.RoofBeamFormWindow = null;
			VerClass.RoofBeamForm3DWindow = null;
			VerClass.TextEncoding = Encoding.UTF8;
			VerClass.GreenAccent = Color.Green;
			VerClass.RedAccent = Color.Red;
			VerClass.RedWarning = Color.Red;
			VerClass.OrangeAccent = Color.Orange;
			VerClass.WhiteBackground = Color.White;
			VerClass.BrightGreenLine = Color.FromArgb(2, 253, 15);
			VerClass.WhiteHighlight = Color.White;
			VerClass.GangJin_Color = Color.FromArgb(104, 255, 255);
			VerClass.WhiteText = Color.White;
			VerClass.MainRed = Color.Red;
			VerClass.YellowMark = Color.Yellow;
			VerClass.DarkGrayLine = Color.FromArgb(80, 55, 55);
			VerClass.MainLine = Color.FromArgb(122, 18, 18);
			VerClass.DeepPinkMark = Color.DeepPink;
			VerClass.LabelSpacing = 10;
			VerClass.CyanAlternate = Color.Cyan;
			VerClass.RoyalBlueMark = Color.RoyalBlue;
			VerClass.BrownFoldLine = Color.FromArgb(97, 27, 13);
			VerClass.TealDiagonalLine = Color.FromArgb(37, 104, 116);
			VerClass.OliveLine = Color.FromArgb(166, 166, 0);
			VerClass.CyanLine = Color.Cyan;
			VerClass.HookLineColor = Color.Magenta;
			VerClass.OrangeLine = Color.Orange;
			VerClass.GreenLine = Color.Green;
			VerClass.RedLine = Color.Red;
			VerClass.LimeLine = Color.Lime;
			VerClass.AquaLine = Color.Aqua;
			VerClass.MagentaTopBar = Color.Magenta;
			VerClass.BlueWaistBar = Color.Blue;
			VerClass.RedBottomBar = Color.Red;
			VerClass.GoldStirrup = Color.Gold;
			VerClass.IsBusy = false;
			VerClass.CurrentSelection = null;
			VerClass.ActiveForm = null;
			VerClass.StartHookRemoveText = "0";
			VerClass.EndHookRemoveText = "0";
		}

		/// <summary>
		/// Opens the drawing window the same way OpenBeamForm does, but does not check Setup for
		/// null first and loads no view. It returns null when there is no current view. A view
		/// whose fromText is false is returned as a copy with fromText set to true, which leaves
		/// the shown view untouched; otherwise the shown view itself is returned.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static RooGarvoria OpenBeamFormAndGetCopy()
		{
			// Records whether the window was just created, so the saved layout is applied only to
			// a new window.
			bool flag = VerClass.BeamDrawFormWindow == null || VerClass.BeamDrawFormWindow.IsDisposed;
			if (flag)
			{
				VerClass.BeamDrawFormWindow = new GarvoriaFrom();
			}
			if (BeamSettings.GeometryHelpers.Setup.FormShowModel.IsLandscape)
			{
				SnowAttribute.Command(StringResources.StringTable.GetString2(47358), VerClass.BeamDrawFormWindow);
				VerClass.ActiveForm = null;
			}
			else
			{
				// Closes the previous active form unless it is a GarvoriaFrom, so the drawing
				// window itself is never closed here.
				if (VerClass.ActiveForm != null && !(VerClass.ActiveForm is GarvoriaFrom))
				{
					VerClass.ActiveForm.Close();
				}
				VerClass.ActiveForm = VerClass.BeamDrawFormWindow;
				if (flag)
				{
					// An existing window keeps its current layout; only a new one gets the saved
					// FormShowModel.
					BeamSettings.GeometryHelpers.Setup.FormShowModel.ApplyToForm(VerClass.BeamDrawFormWindow);
				}
			}
			if (GarvoriaFrom.CurrentView == null)
			{
				return null;
			}
			if (!GarvoriaFrom.CurrentView.fromText)
			{
				RooGarvoria rooGarvoria = (RooGarvoria)((RooGarvoria)GarvoriaFrom.CurrentView).Copy();
				rooGarvoria.fromText = true;
				return rooGarvoria;
			}
			return (RooGarvoria)GarvoriaFrom.CurrentView;
		}

		/// <summary>
		/// index is not read in this body. After the window is prepared, the view and its optional
		/// source are loaded, and then stateHolder is cleared.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void OpenBeamForm(UtilityViewBase view, int index, UtilityViewBase source = null)
		{
			bool flag = VerClass.BeamDrawFormWindow == null || VerClass.BeamDrawFormWindow.IsDisposed;
			if (flag)
			{
				VerClass.BeamDrawFormWindow = new GarvoriaFrom();
			}
			// Calls RefreshSetupPaths before FormShowModel is read when Setup is null.
			if (BeamSettings.GeometryHelpers.Setup == null)
			{
				RooFingSetup.RefreshSetupPaths();
			}
			if (BeamSettings.GeometryHelpers.Setup.FormShowModel.IsLandscape)
			{
				SnowAttribute.Command(StringResources.StringTable.GetString2(47376), VerClass.BeamDrawFormWindow);
				VerClass.ActiveForm = null;
			}
			else
			{
				if (VerClass.ActiveForm != null && !(VerClass.ActiveForm is GarvoriaFrom))
				{
					VerClass.ActiveForm.Close();
				}
				VerClass.ActiveForm = VerClass.BeamDrawFormWindow;
				if (flag)
				{
					BeamSettings.GeometryHelpers.Setup.FormShowModel.ApplyToForm(VerClass.BeamDrawFormWindow);
				}
			}
			VerClass.BeamDrawFormWindow.LoadView(view, source);
			VerClass.BeamDrawFormWindow.stateHolder = null;
		}

		/// <summary>
		/// First flips the landscape flag and saves the layout of form. It then closes and disposes
		/// the editor that formKind selects (1 drawing, 2 roof, 3 folded), waits 100 ms, and opens
		/// it again with index 0. Any other formKind only toggles and saves. For kind 1 the reopen
		/// goes through OpenBeamForm, which reads the flipped flag.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ReopenEditForm(int formKind, Form form)
		{
			VerClass.ToggleFormShow(form, true);
			int num = 0;
			switch (formKind)
			{
			case 1:
			{
				// The view is taken before the window is closed and disposed, so it can be
				// reopened afterwards.
				RooGarvoria rooGarvoria = (RooGarvoria)GarvoriaFrom.CurrentView;
				VerClass.BeamDrawFormWindow.Close();
				VerClass.BeamDrawFormWindow.Dispose();
				Thread.Sleep(100);
				// A beam with a SplitBeam reopens that split beam, with the old view as its
				// source. Otherwise, a view built by CreateGarvoria(null) is shown.
				if (rooGarvoria.editor != null && rooGarvoria.editor.SplitBeam != null)
				{
					VerClass.OpenBeamForm(rooGarvoria.editor.SplitBeam, num, rooGarvoria);
					return;
				}
				rooGarvoria.ShowEditForm(rooGarvoria.CreateGarvoria(null), num, true);
				return;
			}
			case 2:
			{
				RooGarvoria rooGarvoria2 = (RooGarvoria)GarvoriaRooForm.CurrentData;
				VerClass.RoofBeamFormWindow.Close();
				VerClass.RoofBeamFormWindow.Dispose();
				Thread.Sleep(100);
				rooGarvoria2.ShowEditForm(IGarvoriaType.屋面折梁, num, false);
				return;
			}
			case 3:
			{
				RooGarvoria rooGarvoria3 = (RooGarvoria)GarvoriaZheForm.CurrentView;
				VerClass.FoldedBeamFormWindow.Close();
				VerClass.FoldedBeamFormWindow.Dispose();
				Thread.Sleep(100);
				rooGarvoria3.ShowEditForm(IGarvoriaType.水平折梁, num, false);
				return;
			}
			default:
				return;
			}
		}

		/// <summary>
		/// With toggle false, this only records and saves the layout. The cast to IShow throws if
		/// form does not implement it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ToggleFormShow(Form form, bool toggle = true)
		{
			if (toggle)
			{
				BeamSettings.GeometryHelpers.Setup.FormShowModel.IsLandscape = !BeamSettings.GeometryHelpers.Setup.FormShowModel.IsLandscape;
			}
			// The size is recorded only for a form that is not floating, so a floating window's
			// size never replaces the saved width and height.
			if (!((IShow)form).IsFloatingMode)
			{
				BeamSettings.GeometryHelpers.Setup.FormShowModel.Width = form.Width;
				BeamSettings.GeometryHelpers.Setup.FormShowModel.Height = form.Height;
			}
			// FormShowModel is serialized to FormShowStr, copied into a new RooFingSetup, and
			// written through its propertyStore.
			BeamSettings.GeometryHelpers.Setup.FormShowStr = BeamSettings.GeometryHelpers.Setup.FormShowModel.ToString();
			RooFingSetup rooFingSetup = new RooFingSetup();
			rooFingSetup.FormShowStr = BeamSettings.GeometryHelpers.Setup.FormShowStr;
			rooFingSetup.propertyStore.Save(2);
		}
	}
}
