/*
 * Draws a coordinate ruler along one axis as a row of dimension annotations between neighbouring
 * positions from the owning FigureList, each with a text label. RebuildPositions fills the cached
 * positions, the label records and the cross-axis coordinate _y from the list's GetSegmentIndices.
 * ResetPositions clears that cache, and Draw does nothing until the cache is rebuilt. Keyboard
 * edits arrive in ReceiveInput as a key holding two integers; they change segments, labels or
 * offsets in the FigureList, then drop the cache and ask the list to refresh.
 */
using System.Linq;
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using Grand;
using Forming;
using App.Geometry.Extensions;
using MarkerGrips;

namespace GalriLio
{
	/// <summary>
	/// 坐标标尺图元
	/// </summary>
	public class BiaoChiFigure : Figure
	{
		public BiaoChiFigure()
		{
			Color = VerClass.DimensionGreen;
		}
		/// <summary>
		/// 主界面资源浏览器的当前桩号图元
		/// </summary>
		internal FigureList GetFigureList()
		{
			// The cast relies on the document's entities being a FigureList; with no Doc attached
			// the result is null.
			return Doc == null ? null : (FigureList)Doc.Entitys;
		}
		/// <summary>
		/// 清除绘图缓存数据
		/// </summary>
		internal void ResetPositions()
		{
			_xBiaoChi = null;
			// Setting the positions to null makes Draw return at once until RebuildPositions runs
			// again.
			if (_pgs != null) _pgs.Clear();
		}
		/// <summary>
		/// 计算绘图缓存数据
		/// </summary>
		internal void RebuildPositions()
		{
			FigureList list = GetFigureList();
			// Without a frame outline there is nothing to measure, so the existing cache is left
			// as it is.
			if (list == null || list.Frame == null || list.Frame.Outline == null)
				return;
			// The old positions go in, and the label list and cross-axis coordinate _y come back
			// by reference.
			_xBiaoChi = list.GetSegmentIndices(_xBiaoChi, _isX, ref _pgs, ref _y);
		}
		/// <summary>
		/// 有参数构造函数，传入坐标方向值
		/// </summary>
		/// <param name="isX">坐标方向，x方向值为true</param>
		public BiaoChiFigure(bool isX)
		{
			Color = VerClass.DimensionGreen;
			_isX = isX;
		}
		protected override void Draw(Monitor g)
		{
			if (_xBiaoChi == null || _xBiaoChi.Length == 0) return;
			FigureList document = GetFigureList();
			Vectorf v = _isX ? Vectorf.XAxis : Vectorf.YAxis;
			g.SetColor(Color.White);

			// Each pair of neighbouring positions is one segment, so n positions give n-1
			// dimensions.
			for (int i = 0; i < _xBiaoChi.Length - 1; i++)
			{
				Pointf m = _isX ? new Pointf(_xBiaoChi[i], _y) : new Pointf(_y, _xBiaoChi[i]);
				Pointf n = _isX ? new Pointf(_xBiaoChi[i + 1], _y) : new Pointf(_y, _xBiaoChi[i + 1]);
				Pointf l; // 标注位置
                // True when the segment spans zero, for example positions -300 and 500.
                bool isInterval = SplitAtZero && _xBiaoChi[i] <= 0 && _xBiaoChi[i + 1] >= 0; // 断开标注
				int direction = 1; // 标注偏移方向
				if (_isX)
				{
					// The label sits 200 units off the ruler line, on the other side when the X
					// ruler is at the top.
					if (document.Side == MenKanType.Top) direction = -1;
					// Midpoint plus offset: positions 100 and 500 with _y 0 and direction 1 give a
					// label point of (300, 200).
					l = new Pointf(_xBiaoChi[i] + (_xBiaoChi[i + 1] - _xBiaoChi[i]) * (0.5), _y + direction * 200);
				}
				else
				{
					if (document.Side != MenKanType.Left) direction = -1;
					l = new Pointf(_y + direction * 200, _xBiaoChi[i] + (_xBiaoChi[i + 1] - _xBiaoChi[i]) * (0.5));
				}
				if (isInterval)
				{
					int j = i;
					// 0标注的地方
					var currentPointf = new Pointf(_isX ? _xBiaoChi[j] * 0.5f : l.X + direction * 200, _isX ? l.Y + direction * 200 : _xBiaoChi[j] * 0.5f);

					var firstPointf = _isX ? new Pointf(0, l.Y) : new Pointf(l.X, 0);

					var aroundPointf = _isX ? new Pointf(_xBiaoChi[j], l.Y) : new Pointf(l.X, _xBiaoChi[j]);

					g.SetEdit("X" + j);
					Monitor.DimRotated(g, VerClass.CreateSmallDimensionStyle(), v, firstPointf, aroundPointf, currentPointf);
					j = i + 1;
					currentPointf = new Pointf(_isX ? _xBiaoChi[j] * 0.5f : l.X + direction * 200, _isX ? l.Y + direction * 200 : _xBiaoChi[j] * 0.5f);
					aroundPointf = _isX ? new Pointf(_xBiaoChi[j], l.Y) : new Pointf(l.X, _xBiaoChi[j]);
					g.SetEdit("X" + j);
					Monitor.DimRotated(g, VerClass.CreateSmallDimensionStyle(), v, firstPointf, aroundPointf, currentPointf);
				}

				g.SetEdit("X" + i);
				Monitor.DimRotated(g, VerClass.CreateLargeDimensionStyle(), v, m, n, l);
				// x方向坐标标准数据
				g.SetEdit("xBiaoChi[" + i + "]");
				// Any exception from the label lookup or from drawing is ignored, and the loop
				// goes on to the next segment.
				try
				{
					g.DrawText(_pgs[i].Text, (l - v.R90 * 40), 100, _isX ? 0 : (float)(-Math.PI / 2), 5, 0.7f);
				}
				catch
				{
				}
			}
		}
		/// <summary>
		/// 键盘输入编辑水平标尺内部控制点，修改值
		/// </summary>
		///
		protected override bool ReceiveInput(string edit, string value)
		{
			// The first integer picks the operation (0 spacing, 1 text, 2 offset) and the second
			// is the segment or point index.
			List<int> ids = GeometryHelpers.ParseIntMatches(edit);
			if (ids.Count != 2) return false;
			int index = ids[1];
			if (ids[0] == 0) // 编辑间距
			{
				ids = GeometryHelpers.ParseIntMatches(value);
				if (ids == null) return false;
				if (ids.Count != 1) return false;
				// A new spacing within 1 unit of the current length is rejected.
				if (Math.Abs(_xBiaoChi[index + 1] - _xBiaoChi[index] - ids[0]) < 1) return false;
				// For a zero-spanning segment, 0 is inserted and the new length is split by each
				// side's share. Start -300, end 500 and a new length of 1200 give 450 and 750.
				if (SplitAtZero && _xBiaoChi[index] <= 0 && _xBiaoChi[index + 1] >= 0)
				{
					List<int> cache = _xBiaoChi.ToList();
					int start = cache[index];
					int end = cache[index + 1];
					cache.Insert(index + 1, 0);
					double itB = ids[0];
					double all = Math.Abs(end - start);
					double s = start / all;
					double c = end / all;
					GetFigureList().AdjustSegment(cache.ToArray(), index, GeometryHelpers.RoundToTenth(Math.Abs(itB * s)), _isX);
					GetFigureList().AdjustSegment(cache.ToArray(), index + 1, GeometryHelpers.RoundToTenth(Math.Abs(itB * c)), _isX);
				}
				else
					GetFigureList().AdjustSegment(_xBiaoChi, index, ids[0], _isX);
			}
				// 编辑文字
			else if (ids[0] == 1)
			{
				GetFigureList().SetPointLabel(index, value, _isX);
			}
			else if (ids[0] == 2) // 编辑偏移
			{
				// 编辑单个点偏移，相当于编辑组件原点
				int start = _xBiaoChi[index]; // 原始值
				Vectorf v = _isX ? Vectorf.XAxis : Vectorf.YAxis;
				ids = GeometryHelpers.ParseIntMatches(value);
				if (ids == null) return false;
				if (ids.Count != 1) return false;
				int end = ids[0]; // 新值
				// The axis vector is scaled by the new value minus the old absolute value. For a
				// negative start, both it and the target are negated: -200 to 300 moves by -100
				// and gives -300.
				v *= (float)(end - Math.Abs(start));
				if (start < 0)
				{
					v = -v;
					end = -end;
				}
				GetFigureList().ShiftSegment(_isX, v, 0, start, end);
			}
			else return false;
			// Every accepted edit clears the cache, so the next rebuild reads the changed list.
			ResetPositions();
			GetFigureList().RefreshFigures(false);
			return true;
		}
		protected override void GetGrips(List<Grip> gs)
		{
			FigureList document = GetFigureList();
			for (int i = 0; i < _xBiaoChi.Length - 1; i++)
			{
				Pointf m = _isX ? new Pointf(_xBiaoChi[i], _y) : new Pointf(_y, _xBiaoChi[i]);
				Pointf n = _isX ? new Pointf(_xBiaoChi[i + 1], _y) : new Pointf(_y, _xBiaoChi[i + 1]);
				Pointf l; // 标注位置
				int j = 1;
				if (_isX)
				{
					if (document.Side == MenKanType.Top) j = -1;
					l = new Pointf(_xBiaoChi[i] + (_xBiaoChi[i + 1] - _xBiaoChi[i]) * (0.5), _y + j * 200);
				}
				else
				{
					if (document.Side != MenKanType.Left) j = -1;
					l = new Pointf(_y + j * 200, _xBiaoChi[i] + (_xBiaoChi[i + 1] - _xBiaoChi[i]) * (0.5));
				}
				// One grip per segment, at the label point Draw uses, carrying a key and this
				// figure.
				gs.Add(new MarkerGrip(l, new object[] { "空" + i, this })); // 编辑间距
            }
		}
		/// <summary>
		/// 编辑元素的标注或层级， 1层级 2编辑文字
		/// </summary>
		internal void EditTextAndLevel(string str, string control)
		{
			// The result of ReceiveInput is not checked, and the whole document is shown again
			// either way.
			ReceiveInput(str, control);
			Doc.ShowAll(0f);
		}
		/// <summary>
		/// 坐标方向  true为x方向坐标标尺
		/// </summary>
		bool _isX = true;
		/// <summary>
		/// 坐标方向数值
		/// </summary>
		int _y = 0;
		/// <summary>
		/// 绘制的坐标数据
		/// </summary>
		int[] _xBiaoChi = null;
		/// <summary>
		/// xBiaoChi对应的桩号实体
		/// </summary>
		List<FileRecord> _pgs = null;
		/// <summary>
		/// 断开标注
		/// </summary>
		internal bool SplitAtZero = false;
		/// <summary>
		/// Dragging a grip changes nothing; values change only through ReceiveInput.
		/// </summary>
		protected override void MoveGrip(Grip gp, Vectorf v)
		{
		}
	}
}
