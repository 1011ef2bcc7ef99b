/*
 * A mouse tool that collects figures into an EntitysResult, followed by the result classes that
 * carry status, text and picked values back to the caller. A left click first tries a small hit
 * window around the cursor. If nothing is hit, it starts a BoundsJig, and the next left click
 * closes that box and selects inside it. A right click, Cancel or typed text finishes the tool by
 * setting my_Status and clearing mForm.Tool. LoseFocus signals the result's event through Stop and
 * clears the select flag on every collected figure, undoing what AddRange set.
 */
#pragma warning disable 1591

namespace Forming
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Threading;
	using System.Windows.Forms;

	using Grand;

	class OperationSeleEntitys : Operate
	{

		String																	Prompt			= "";
		EntitysResult															Result;
		Func<Figure,Boolean>													Guo;
		MouseInPutCall															InPut;
		Boolean																	IsPick;
		
		internal OperationSeleEntitys(EntitysResult result, String prompt, Func<Figure,Boolean> func, MouseInPutCall input, Boolean pick)
		{
			this.Prompt			= prompt;
			this.Result			= result;
			this.Guo			= func;
			this.InPut			= input;
			this.IsPick			= pick;
		}

		internal override void Initialization()
		{
			mForm.SetResultText(this.Prompt);
		}

		internal override void LoseFocus()
		{
			Result.Stop();

			foreach(Figure fi in Result.my_Entity) 
			{
				// Clears only the Select bit of m_mode and leaves the other mode bits as they are,
				// mirroring the bit that AddRange sets.
				fi.m_mode &= unchecked((byte)~(Int32)emObject.Select);
				fi.InitiationSelectStateChange();
			}
		}

		internal override void MouseDown(MouseEventArgs e)
		{
			// 左击
			if(e.Button == MouseButtons.Left)
			{
				Pointf p = mForm.Target.GetPoint(e.Location);
					
				// 点选或开始拉框选择。
				if(mForm.m_Jig == null) 
				{
					// Builds a square of plus or minus 10 screen pixels around the cursor and
					// converts it to model coordinates, so the hit tolerance stays fixed in pixels
					// whatever the view scale; a click at (100,100) gives corners (90,90) and
					// (110,110).
					Pointf t1 = mForm.Target.GetPoint(new Point(e.X - 10, e.Y - 10));
					Pointf t2 = mForm.Target.GetPoint(new Point(e.X + 10, e.Y + 10));

					// 获取找到的图形。
					List<Figure> list = mForm.Select(false, true, new Boundf(t1, t2), false, this.Guo);

					// 直接找到图形了。
					if(list.Count > 0) 
					{
						// Records the click point in the accumulated bound.
						this.Result.my_Bound.Add(p);
						this.Result.AddRange(list);
						
						// In pick mode, the first successful selection ends the tool at once with
						// OK, without drawing or keeping the jig.
						if(IsPick == true) 
						{ 
							this.Result.my_Status = ResultStatus.OK; 
							mForm.Tool = null;
							return;
						}
					}
					else
					{
						// 开始拉框选择。
						mForm.m_Jig = new BoundsJig(p);
					}
				}
				else
				{
					// 结束拉框。
					BoundsJig jig = ((BoundsJig)mForm.m_Jig);
					Boundf b = new Boundf(p, jig.Point);

					// The first argument is true when the box was dragged rightward (start X 5,
					// end X 12 gives true), so the drag direction selects which mode mForm.Select
					// uses.
					List<Figure> list = mForm.Select((jig.Point.X < p.X), false, b, false, Guo);

					// 添加选择的图形。
					if(list.Count > 0)
					{
						this.Result.my_Bound.Update(b);
						this.Result.AddRange(list);

						if(IsPick == true) 
						{ 
							this.Result.my_Status = ResultStatus.OK; 
							mForm.Tool = null;
							return;
						}
					}

					// 清空jig状态。
					mForm.m_Jig = null;
				}


				mForm.Draw();
			}
			// 右击。
			else if(e.Button == MouseButtons.Right) 
			{
				// A right click accepts with OK if anything has been collected so far, and
				// otherwise reports Cancel.
				this.Result.my_Status = this.Result.my_Entity.Count > 0 ? ResultStatus.OK : ResultStatus.Cancel;
				mForm.Tool = null;
			}
		}

		internal override void MouseDoubleClick(MouseEventArgs e)
		{
		}

		internal override void Cancel()
		{
			Result.my_Status = ResultStatus.Cancel;
			mForm.Tool = null;
		}

		internal override void InPutString(String txt)
		{
			// 回调。
			if(InPut != null)
			{
				// Passes a copy of Prompt by ref so the callback may replace it; the shown text is
				// refreshed only when the callback actually changed it.
				String prompt = Prompt;
				InPut(txt, ref prompt);
				
				// Prompt 改变。
				if(prompt != Prompt)
				{
					Prompt = prompt;
					mForm.SetResultText(Prompt);
				}
			}
			// 当成关键字。
			else
			{
				// With no callback, any typed text ends the tool as a Keyword result and is stored
				// in my_InPutText for the caller.
				this.Result.my_Status		= ResultStatus.Keyword;
				this.Result.my_InPutText	= txt;
				mForm.Tool					= null;
			}
		}

	}

	/// <summary>
	/// 鼠标操作返回对象基类。
	/// </summary>
	public class Result
	{
		internal ResultStatus			my_Status;
		internal String					my_StringResult;
		internal AutoResetEvent			Event;
		internal String					my_InPutText;

		internal Result(AutoResetEvent e)
		{
			my_Status		= ResultStatus.Other;
			my_StringResult	= "";
			my_InPutText	= "";
			Event			= e;
		}

		internal void Stop()
		{
			// Sets the event once and then drops it, so repeated Stop calls do nothing after the
			// first.
			if(this.Event != null) 
			{
				this.Event.Set();
				this.Event = null;
			}
		}

		/// <summary>
		/// 返回对象当前状态。
		/// </summary>
		public ResultStatus Status{ get{ return this.my_Status; } }
		/// <summary>
		/// 返回字符串值。
		/// </summary>
		public String StringResult{ get{ return this.my_StringResult; } }
		/// <summary>
		/// 操作过程中输入的文本。
		/// </summary>
		public String InPutText{ get{ return this.my_InPutText; } }
	}

	/// <summary>
	/// 点类型鼠标操作返回结果对象。
	/// </summary>
	public class PointResult : Result
	{
		internal Pointf	my_Point;

		internal PointResult(AutoResetEvent e) : base(e)
		{
		}

		/// <summary>
		/// 位置值。
		/// </summary>
		public Pointf Value{ get{ return this.my_Point; } }
	}

	/// <summary>
	/// 图形类型鼠标操作返回结果对象。
	/// </summary>
	public class EntityResult : Result
	{
		internal Figure	my_Entity;
		internal Pointf	my_Point;
		internal Boundf my_Bound;

		internal EntityResult(AutoResetEvent e) : base(e)
		{
		}

		/// <summary>
		/// 返回的对象。
		/// </summary>
		public Figure Value{ get{ return this.my_Entity; } }
		/// <summary>
		/// 返回图形上选择的点坐标。
		/// </summary>
		public Pointf Point{ get{ return my_Point; } }
		/// <summary>
		/// 返回图形选择时的范围。
		/// </summary>
		public Boundf Bound { get { return my_Bound; } }
	}

	/// <summary>
	/// 图形合集类型操作返回结果对象。
	/// </summary>
	public class EntitysResult : Result
	{
		internal List<Figure>	my_Entity;
		internal Boundf			my_Bound;

		internal EntitysResult(AutoResetEvent e) : base(e)
		{
			my_Entity		= new List<Figure>();
			my_Bound		= Grand.Boundf.Infinity();
		}

		/// <summary>
		/// 返回结果。
		/// </summary>
		public List<Figure> Value{ get{ return my_Entity; } }
		/// <summary>
		/// 返回找到的图形最大外围框范围。
		/// </summary>
		public Boundf Bound { get { return my_Bound; } }

		internal void AddRange(IList<Figure> es)
		{
			foreach(Figure fi in es)
			{
				// Skips figures already collected, so clicking the same figure twice neither
				// duplicates it nor re-triggers its state change.
				if(!my_Entity.Contains(fi))
				{
					fi.m_mode |= (Int32)emObject.Select;
					fi.InitiationSelectStateChange();
					my_Entity.Add(fi);
				}
			}
		}
	}
}
