/*
 * A Windows Forms panel for AutoCAD that shows the shared settings on EMenu.Current in its combo
 * boxes and text boxes, writes edits back to that object and then asks Palettes.main_ETreeView to
 * refresh its selection. Most buttons only queue a command string on the working document with
 * SendStringToExecute, so the real work runs later in AutoCAD's command loop rather than inside
 * the click handler. The isLoaded flag stays false until ToolCenter_Load has filled the controls,
 * so the change handlers ignore the text set during loading. ShuGarvoriaTongJi is a registered
 * command that picks text entities, counts equal entries and writes a summary list of DBText into
 * model space.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Application;
using CADDraw.Tool;
using CADDraw.Attributes;
using CADDraw.Shape;
using ApplicationServicesApp = Autodesk.AutoCAD.ApplicationServices.Application;
using DataTable = System.Data.DataTable;
using DataRow = System.Data.DataRow;


namespace CADDraw.Control
{
	public partial class ToolCenter : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Set only at the end of ToolCenter_Load; the joint-type, extension-length and
		/// joint-length handlers return without writing anything while it is false.
		/// </summary>
		private bool isLoaded;
		public static string PrefixStr;
		/// <summary>
		/// Written by a right mouse release on the Command2 button before its command string is
		/// queued.
		/// </summary>
		private static string commandArgument;
		public static string CSCD;
		private System.ComponentModel.IContainer components;
		private Button button1;
		private Button button2;
		private Button button3;
		private Button button4;
		private Button button5;
		private Button button6;
		private Button button7;
		private Button button8;
		private Button button9;
		private Button button10;
		private Button button11;
		private Button button12;
		private ToolTip toolTip1;
		private Button button13;
		private Button button14;
		private TextBox tb_GSLZJ;
		private Button button15;
		public ComboBox cb_YCCD;
		public ComboBox cb_JTLX;
		public TextBox tb_JTCD;
		private Button button16;
		private Label label1;
		private Button button17;
		private Button button18;
		private Button button19;
		private Button button20;
		private Button button21;
		private Button button22;
		private Button button23;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ToolCenter()
		{
			this.InitializeComponent();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ToolCenter_Load(object sender, EventArgs e)
		{
			this.cb_YCCD.Text = EMenu.Current.Yccd.ToString();
			this.cb_JTLX.Text = EMenu.Current.Jtlx;
			this.tb_JTCD.Text = EMenu.Current.Jtcd;
			this.tb_GSLZJ.Text = EMenu.Current.GSLZJ;
			// Seeds the yccds list with the current Yccd so the list is never empty after loading.
			if (EMenu.Current.yccds.Count == 0 )
				{
					EMenu.Current.yccds.Add( EMenu.Current.Yccd);
				}
				
			this.cb_JTLX.DataSource = new JietouType[]{
				JietouType.搭接,
				JietouType.套筒,
				JietouType.反套 ,
				JietouType.对焊,
				JietouType.单面焊 ,
				JietouType.双面焊,
				JietouType.正丝,
				JietouType.反丝,
				JietouType.锚板
            };
			this.cb_JTLX.Text = EMenu.Current.Jtlx;
			
			
			this.isLoaded = true;
            // Runs only after the flag is set, so any control change it triggers is handled
            // normally.
            Tools.IsExistsGJFH();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void cb_JTLX_TextChanged(object sender, EventArgs e)
		{
			if (!this.isLoaded)
			{
				return;
			}
			// The default joint length is recomputed from the new type before the type itself is
			// stored; setting tb_JTCD.Text below then fires tb_JTCD_TextChanged, which validates
			// the value again and refreshes the tree view.
			ToolCenter.SetJtcd(this.cb_JTLX.Text);
			 EMenu.Current.Jtlx = this.cb_JTLX.Text;
			this.tb_JTCD.Text = EMenu.Current.Jtcd;
			if (Palettes.main_ETreeView != null)
			{
				Palettes.main_ETreeView.Set_Select();
			}
		}
		/// <summary>
		/// Maps a joint type to its default joint length in EMenu.Current.Jtcd; types that match
		/// none of the branches leave Jtcd unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetJtcd(string jtlx)
		{
			if (jtlx == StringDecoder.Decode(83586))
			{
				// Lae is read as parts separated by '*'; when the second part matches the marker,
				// the length is the integer first part times 1.4 plus a suffix, so "35*..." gives
				// 49 followed by that suffix. A first part that is not an integer makes int.Parse
				// throw.
				string[] array = EMenu.Current.Lae.Split(new char[]
				{
					'*'
				});
				if (array.Length > 1 && array[1] == StringDecoder.Decode(83594))
				{
					EMenu.Current.Jtcd = ((double)int.Parse(array[0]) * 1.4).ToString() + StringDecoder.Decode(83600);
					return;
				}
				EMenu.Current.Jtcd = StringDecoder.Decode(83608);
				return;
			}
			else
			{
				if (jtlx == StringDecoder.Decode(83620))
				{
					EMenu.Current.Jtcd = StringDecoder.Decode(83630);
					return;
				}
				if (jtlx == StringDecoder.Decode(83642))
				{
					EMenu.Current.Jtcd = StringDecoder.Decode(83652);
					return;
				}
				// These three types share one fixed length.
				if (jtlx == StringDecoder.Decode(83662) || jtlx == StringDecoder.Decode(83670) || jtlx == StringDecoder.Decode(83678))
				{
					EMenu.Current.Jtcd = StringDecoder.Decode(83686);
				}
				return;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void tb_GSLZJ_TextChanged(object sender, EventArgs e)
		{
			// An empty box is ignored, so clearing it keeps the last stored value.
			if (this.tb_GSLZJ.Text != "")
			{
				EMenu.Current.GSLZJ = this.tb_GSLZJ.Text;
			}
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		private void cb_YCCD_TextChanged(object sender, EventArgs e)
		{
			// Only text that matches the pattern is passed to Convert.ToInt32 and stored; other
			// text stays in the box without changing Yccd.
			if (this.isLoaded && Regex.IsMatch(this.cb_YCCD.Text, StringDecoder.Decode(83692)))
			{
				 EMenu.Current.Yccd = Convert.ToInt32(this.cb_YCCD.Text);
				if (Palettes.main_ETreeView != null)
				{
					Palettes.main_ETreeView.Set_Select();
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void tb_JTCD_TextChanged(object sender, EventArgs e)
		{
			if (!this.isLoaded)
			{
				return;
			}
			string text = this.tb_JTCD.Text;
			// When the text holds the first substring but not the second, it is rewritten before
			// validation; only text that then matches the pattern is stored.
			if (text.Contains(StringDecoder.Decode(83714)) && !text.Contains(StringDecoder.Decode(83720)))
			{
				text = text.Replace(StringDecoder.Decode(83728), StringDecoder.Decode(83734));
			}
			if (Regex.IsMatch(text, StringDecoder.Decode(83742)))
			{
				EMenu.Current.Jtcd = text;
				if (Palettes.main_ETreeView != null)
				{
					Palettes.main_ETreeView.Set_Select();
				}
			}
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void Command1_Click(object sender, EventArgs e)
		{
			// The three false arguments queue the string without activating the document, without
			// wrapping up an inactive document and without echoing the command.
			Tools.WorkingDocument.SendStringToExecute(StringDecoder.Decode(83886), false, false, false);
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void Command2_MouseUp(object sender, MouseEventArgs e)
		{
			// A right-click only sets the argument first; the same command is queued for every
			// mouse button.
			if (e.Button == MouseButtons.Right)
			{
				ToolCenter.commandArgument = StringDecoder.Decode(83896);
			}
			Tools.WorkingDocument.SendStringToExecute(StringDecoder.Decode(83908), false, false, false);
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void Command3_Click(object sender, EventArgs e)
		{
			Tools.WorkingDocument.SendStringToExecute(StringDecoder.Decode(83930), false, false, false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Command4_Click(object sender, EventArgs e)
		{
			Tools.WorkingDocument.SendStringToExecute(StringDecoder.Decode(83948), false, false, false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Command5_MouseUp(object sender, MouseEventArgs e)
		{
			Tools.WorkingDocument.SendStringToExecute(StringDecoder.Decode(83972), false, false, false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Command6_Click(object sender, EventArgs e)
		{
			Tools.WorkingDocument.SendStringToExecute(StringDecoder.Decode(83994), false, false, false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void Command7_Click(object sender, EventArgs e)
		{
			Tools.WorkingDocument.SendStringToExecute(StringDecoder.Decode(84018), false, false, false);
			
			
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void RecOption1_Click(object sender, EventArgs e)
		{
			// The option is stored on ETreeView before the command is queued so the command can
			// read which variant was chosen.
			ETreeView.recOption = 1;
			Tools.WorkingDocument.SendStringToExecute(StringDecoder.Decode(84034), false, false, false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void RecOption2_Click(object sender, EventArgs e)
		{
			ETreeView.recOption = 2;
			Tools.WorkingDocument.SendStringToExecute(StringDecoder.Decode(84062), false, false, false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Command8_MouseUp(object sender, MouseEventArgs e)
		{
			// Right and other mouse buttons queue different command strings.
			if (e.Button == MouseButtons.Right)
			{
				Tools.WorkingDocument.SendStringToExecute(StringDecoder.Decode(84078), false, false, false);
			}
			else
			{
				Tools.WorkingDocument.SendStringToExecute(StringDecoder.Decode(84116), false, false, false);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Command9_MouseUp(object sender, MouseEventArgs e)
		{
			Tools.WorkingDocument.SendStringToExecute(StringDecoder.Decode(84142), false, false, false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Command10_Click(object sender, EventArgs e)
		{
			Tools.WorkingDocument.SendStringToExecute(StringDecoder.Decode(84166), false, false, false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void Command11_Click(object sender, EventArgs e)
		{
			Tools.WorkingDocument.SendStringToExecute(StringDecoder.Decode(84202), false, false, false);
		}

		/// <summary>
		/// Projects point onto the line through basePoint along direction using the dot product;
		/// direction must be unit length, otherwise the offset is scaled by its squared length. For
		/// direction (1,0), base (0,0) and point (3,4) the result is (3,0).
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private Point2d ProjectOnDirection(Vector2d direction, Point2d basePoint, Point2d point)
		{
			Vector2d vector2d = point - basePoint;
			Vector2d v = (direction.X * vector2d.X + direction.Y * vector2d.Y) * direction;
			return basePoint.Add(v);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void ShowAllLayer_Click(object sender, EventArgs e)
		{
			ShowAllLayer();
			// After the layers are shown, a window message is sent to the drawing window's handle.
			Tools.SendMessage(Tools.WorkingDocument.Window.Handle, 7, IntPtr.Zero, IntPtr.Zero);

		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Command12_MouseUp(object sender, MouseEventArgs e)
		{
			// Right-click queues one command and returns; any other button queues the other.
			if (e.Button == MouseButtons.Right)
			{
				Tools.WorkingDocument.SendStringToExecute(StringDecoder.Decode(84230), false, false, false);
				return;
			}
			Tools.WorkingDocument.SendStringToExecute(StringDecoder.Decode(84254), false, false, false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void Tool_Click(object sender, EventArgs e)
		{
			Tools.StartTool();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Command13_Click(object sender, EventArgs e)
		{
			Tools.WorkingDocument.SendStringToExecute(StringDecoder.Decode(84298), false, false, false);
		}



		[MethodImpl(MethodImplOptions.NoInlining)]
		[CommandMethod("ShuGarvoriaTongJi")]
		public void ShuGarvoriaTongJi()
		{
			try
			{
				
				string msg1 = StringDecoder.Decode(84332);
				Tools.BoBao(msg1);
				// A cancelled prompt or an answer that is blank after trimming ends the command
				// without selecting anything.
				PromptStringOptions prstop = new PromptStringOptions(StringDecoder.Decode(84352));
				prstop.DefaultValue = StringDecoder.Decode(84396);
				PromptResult pr = Tools.WorkingEditor.GetString(prstop);
				if (pr.Status == PromptStatus.OK)
				{
					string prp = pr.StringResult.Trim();
					if (prp.Length == 0)
					{
						return;
					}
					PromptSelectionOptions pso = new PromptSelectionOptions();
					msg1 = StringDecoder.Decode(84402);
					Tools.BoBao(msg1);
					pso.MessageForAdding = msg1;
					// Group code 0 filters the selection by entity type; each picked object is
					// later cast to DBText, and a null cast throws, ending in the outer catch.
					SelectionFilter sf = new SelectionFilter(new TypedValue[]
					{
						new TypedValue(0, StringDecoder.Decode(84422))
					});
					PromptSelectionResult selres = Tools.WorkingEditor.GetSelection(pso, sf);
					if (selres.Status == PromptStatus.OK)
					{
						Document doc = Tools.WorkingDocument;
						// The lock is needed because the command can start from the palette; it
						// and the transaction are released in the finally block.
						IDisposable docLock = doc.LockDocument();
						Database db = doc.Database;
						Transaction tr = Tools.WorkingTransaction();
						try
						{
							// Column 0 holds the text and column 5 the Int32 count; later code
							// reads both by index.
							DataTable dt = new DataTable();
							dt.Columns.Add(StringDecoder.Decode(84434), typeof(string));
							dt.Columns.Add(StringDecoder.Decode(84446), typeof(double));
							dt.Columns.Add(StringDecoder.Decode(84460), typeof(double));
							dt.Columns.Add(StringDecoder.Decode(84474), typeof(string));
							dt.Columns.Add(StringDecoder.Decode(84484), typeof(Int32));
							dt.Columns.Add(StringDecoder.Decode(84494), typeof(Int32));
							int index = 0;
							string[] arr1;
							for (; index < selres.Value.Count; index = index + 1)
							{
								// Only the first non-empty piece after splitting on the two
								// separators is used; text made only of separators leaves the
								// array empty and throws.
								arr1 = (tr.GetObject(selres.Value[index].ObjectId, OpenMode.ForRead) as DBText).TextString.Split(
									new string[] { StringDecoder.Decode(84504), StringDecoder.Decode(84510) }, StringSplitOptions.RemoveEmptyEntries);
								
								if (!arr1[0].Contains(prp))
								{
									continue;
								}
								DataRow row = dt.NewRow();
								row[StringDecoder.Decode(84516)] = arr1[0].Trim();
								string pat1 = StringDecoder.Decode(84528);
								// Named groups fill the numeric columns; an empty second group
								// stores 0 instead of an empty string.
								Match m1 = Regex.Match(arr1[0], pat1);
								row[StringDecoder.Decode(84590)] = m1.Groups[StringDecoder.Decode(84600)].Value;
								if (string.IsNullOrEmpty(m1.Groups[2].Value))
								{
									row[StringDecoder.Decode(84606)] = 0;
								}
								else
								{
									row[StringDecoder.Decode(84616)] = m1.Groups[StringDecoder.Decode(84626)].Value;
								}
								// Each picked text starts with a count of 1 before duplicates are
								// merged.
								row[StringDecoder.Decode(84632)] = 1;
								dt.Rows.Add(row);
							}
							// Sorting puts equal texts next to each other so the backward loop can
							// merge them.
							dt.DefaultView.Sort = StringDecoder.Decode(84642);
							DataTable dt_0 = dt.DefaultView.ToTable();
							int DetailNum = 0;
							int ra = dt_0.Rows.Count - 1;
							// Walking from the end lets RemoveAt drop row ra without shifting rows
							// still to be visited. For three equal rows with count 1, ra=2 makes
							// row 1 count 2 and removes row 2, then ra=1 makes row 0 count 3 and
							// removes row 1.
							for (; ra > 0; ra = ra - 1)
							{
								if (string.Equals(dt_0.Rows[ra][0].ToString(), dt_0.Rows[ra - 1][0].ToString()))
								{
									DetailNum = (int)dt_0.Rows[ra][5];
									dt_0.Rows[ra - 1][StringDecoder.Decode(84702)] = DetailNum + 1;
									dt_0.Rows.RemoveAt(ra);
								}
							}
							// The merged rows are sorted again by another key for output.
							dt_0.DefaultView.Sort = StringDecoder.Decode(84712);
							DataTable dtNew = dt_0.DefaultView.ToTable();
							msg1 = StringDecoder.Decode(84746);
							Tools.BoBao(msg1);
							pso.MessageForAdding = msg1;
							PromptPointOptions ppo = new PromptPointOptions(msg1);
							// Enter without a point returns None, so nothing is drawn, but the
							// empty transaction is still committed.
							ppo.AllowNone = true;
							PromptPointResult pth = Tools.WorkingEditor.GetPoint(ppo);
							if (pth.Status == PromptStatus.OK)
							{
								BlockTable blockTable = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
								BlockTableRecord blockTableRecord = tr.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
								DetailNum = 0;
								int DetailHeight = 300;
								double x = pth.Value.X;
								double y = pth.Value.Y;
								// Index -1 writes the header line, 0 to Count-1 one line per
								// entry, and Count the total line.
								for (int i = -1; i <= dtNew.Rows.Count; i = i + 1)
								{
									using (DBText dbText = new DBText())
									{
										dbText.Position = new Point3d(x, y, 0.0);
										if (i < 0)
										{
											dbText.TextString = StringDecoder.Decode(84766) + prp
											+ StringDecoder.Decode(84772);
										}
										else if (i < dtNew.Rows.Count)
										{
											dbText.TextString = dtNew.Rows[i][0]?.ToString()
											+ StringDecoder.Decode(84788)
											+ dtNew.Rows[i][5]?.ToString();
											// The count is read from dt_0 by the same index; over
											// the whole loop this adds up every row, so the total
											// equals the sum over dtNew, which holds the same
											// rows.
											DetailNum = DetailNum + Convert.ToInt32(dt_0.Rows[i][5]);
										}
										else if (i == dtNew.Rows.Count)
										{
											dbText.TextString = StringDecoder.Decode(84798) + DetailNum.ToString();
										}
										dbText.Height = DetailHeight;
										dbText.WidthFactor = 0.8;
										blockTableRecord.AppendEntity(dbText);
										tr.AddNewlyCreatedDBObject(dbText, true);
										// Each line sits 450 units below the previous one (300 ×
										// 1.5).
										y -= (double)DetailHeight * 1.5;
									}
								}
							}
							// Commit is reached only when nothing threw; disposing an uncommitted
							// transaction in the finally block discards its changes.
							tr.Commit();
						}
						finally
						{
							if (tr != null)
								((IDisposable)tr).Dispose();
							docLock.Dispose();
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				// Any failure, including a bad cast or an empty split, is only reported on the
				// command line.
				Tools.WorkingEditor.WriteMessage(ex.Message);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Command14_Click(object sender, EventArgs e)
		{
			Tools.WorkingDocument.SendStringToExecute(StringDecoder.Decode(84810), false, false, false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GirderNumber_Click(object sender, EventArgs e)
		{
			// The form opens modeless and owned by this control, so the click handler returns
			// straight away.
			GirderNumber girderNumber = new GirderNumber();
			girderNumber.ShowInTaskbar = false;
			girderNumber.Show(this);
		}
	}
}
