/*
 * Editor commands for beam entities (RooGarvoria) and their rebar views (UtilityViewBase). They
 * generate and recalculate beams, build material tables, clear marks, show and lock beams, number
 * label texts, join and break rebar chains, print, trace a new beam from plan geometry, export
 * beams and assign slab areas to walls. Most beam commands start from GetSelectedBeams and, when
 * the last selection holds no beam, prompt with a filter delegate cached in FilterCache. Changes
 * are wrapped between StartRecord and EndRecord with RevokeModify entries so they become undo
 * steps, and a.Created is called afterwards. Forms are opened through a.Invoke, and several
 * commands read or write shared static state on UtilityBeam.VerClass and on the beam forms'
 * current views.
 */
using System;
using System.Collections.Generic;

using System.Runtime.CompilerServices;

using System.Linq;

using System.Data;
using System.Drawing;
using System.Text.RegularExpressions;

namespace BeamTools {
using System;
using System.Collections.Generic;

using System.Runtime.CompilerServices;

using System.Linq;

using System.Data;
/// <summary>
/// Static command entry points; each takes the active Snow.Editor as a and runs one interactive
/// command.
/// </summary>
internal class BeamCommands {
		/// <summary>
		/// Returns the beams in the editor's last selection set and drops any other entity type. A
		/// null set gives an empty list, which callers treat as the signal to prompt for a new
		/// selection. Locked beams are not filtered out here.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] 
		private static List<UtilityBeam.RooGarvoria> GetSelectedBeams(Snow.Editor a)
		{
			Snow.Entity[] seleEntityS = a.GetLastSelectionSet();
			List<UtilityBeam.RooGarvoria> mySel = new List<UtilityBeam.RooGarvoria>();
			if (seleEntityS == null)
				return mySel;

			foreach (Snow.Entity ent in seleEntityS)
			{
				if (ent is UtilityBeam.RooGarvoria )
				{
					UtilityBeam.RooGarvoria F = (UtilityBeam.RooGarvoria)ent;
					mySel.Add(F);
				}
			}
			return mySel;
		}
		/// <summary>
		/// Generates beam data for the preselected or picked beams and recalculates each one by its
		/// type. Failures are recorded in a fresh LogReporter kept in VerClass.CurrentSelection,
		/// which ShowLog displays at the end.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] 
		internal static void CreateBeams(Snow.Editor a)
		{
			BeamCommands.RoofCollector collector = new BeamCommands.RoofCollector();

			// A new reporter is made for each run, so errors from earlier runs are not shown
			// again. It is set back to null if the prompt is cancelled.
			UtilityBeam.VerClass.CurrentSelection = new App.Logging.Reporting.LogReporter();

			List<UtilityBeam.RooGarvoria> mySel = GetSelectedBeams(a);
			if (mySel.Count == 0)
			{

				a.ClearSeleEntityS();
				// Only reached when nothing usable was preselected. BeamFilter1 is created on the
				// first call and reused after that.
				Snow.PromptEntitySResult result = a.SelectEntityS("\r\n选择一条梁或多条梁：", BeamCommands.FilterCache.BeamFilter1 ?? (BeamCommands.FilterCache.BeamFilter1 = new Func<Snow.Entity,bool>(BeamCommands.FilterCache.Instance.IsBeam)));
				if (!(result.Status == Snow.PromptStatus.OK))
				{
					UtilityBeam.VerClass.CurrentSelection = null;
					return;
				}
				foreach (Snow.Entity ent in result.Value)
				{
					if (ent is UtilityBeam.RooGarvoria )
					{
						UtilityBeam.RooGarvoria F = (UtilityBeam.RooGarvoria)ent;
						// Locked beams picked here are skipped at once; preselected locked beams
						// are skipped inside the loop below.
						if(!F.IsLocked())
							mySel.Add(F );
					}
				}
			}

			// Roof areas are gathered once, before the loop, because every CreateGarvoria call
			// receives the same list.
			collector.ListArea = new List<UtilityBeam.UtilityRooFing>();
			a.ForEach(new Action<Snow.Entity>(collector.CollectRoofAreas) );

		    // The three forms' current views are saved so they can be restored after the loop
		    // changes them per beam. A saved view that is set to null below is restored as null.
		    UtilityBeam.UtilityViewBase saveFocusFrom = UtilityBeam.GarvoriaFrom.CurrentView;
		    UtilityBeam.UtilityViewBase saveFocusZheFrom = UtilityBeam.GarvoriaZheForm.CurrentView;
		    UtilityBeam.UtilityViewBase saveFocusRoo = UtilityBeam.GarvoriaRooForm.CurrentData;
			foreach (UtilityBeam.RooGarvoria F in mySel)
			{
				if (F.IsLocked())
					continue;
		        try
				{
				    // A window is closed and disposed, and its saved view dropped, when it
				    // currently shows this beam. That covers the beam itself and the straight beam
				    // split off from an arc beam, so the window is not left pointing at data that
				    // is about to be regenerated.
				    if (F.editor != null  && F.editor.BeamView != null&&
				       F.editor.BeamView.editor != null && F.editor.BeamView.editor.SplitBeam != null &&
				        F.editor.BeamView.editor.SplitBeam.Equals(saveFocusFrom))
				    {
				        UtilityBeam.VerClass.BeamDrawFormWindow.Close();
				        UtilityBeam.VerClass.BeamDrawFormWindow.Dispose();
				        saveFocusFrom = null;
				    }
				    else if (UtilityBeam.VerClass.BeamDrawFormWindow != null && saveFocusFrom != null && saveFocusFrom.Equals(F))
				    {
				        UtilityBeam.VerClass.BeamDrawFormWindow.Close();
				        UtilityBeam.VerClass.BeamDrawFormWindow.Dispose();
				        saveFocusFrom = null;
				    }

                    // The same rule applies to the folded-beam and roof-beam windows, each
                    // compared against its own saved view.
                    if (UtilityBeam.VerClass.FoldedBeamFormWindow != null && saveFocusZheFrom != null && saveFocusZheFrom.Equals(F))
                    {
                        UtilityBeam.VerClass.FoldedBeamFormWindow.Close();
                        UtilityBeam.VerClass.FoldedBeamFormWindow.Dispose();
                        saveFocusZheFrom = null;
                    }
                    if (UtilityBeam.VerClass.RoofBeamFormWindow != null && saveFocusRoo != null && saveFocusRoo.Equals(F))
                    {
                        UtilityBeam.VerClass.RoofBeamFormWindow.Close();
                        UtilityBeam.VerClass.RoofBeamFormWindow.Dispose();
                        saveFocusRoo = null;
                    }
                    // CreateGarvoria rebuilds the beam from the shared roof list and returns its
                    // kind, which picks the recalculation path in the switch below.
                    UtilityBeam.IGarvoriaType lType = F.CreateGarvoria(collector.ListArea );
					F.GetEditEntitys(lType);
                    switch (lType)
                    {
                        case UtilityBeam.IGarvoriaType.常规梁:
                            UtilityBeam.GarvoriaFrom.CurrentView = F;
                            UtilityBeam.BeamCalc.RecalculateBeamGangJin(F);
                            break;
                        // An arc beam is computed through a cloned straight beam. The clone
                        // becomes the new editor's SplitBeam and the form's current view, and the
                        // recalculation runs on the clone instead of on F.
                        case UtilityBeam.IGarvoriaType.弧形梁:

                            //先生成直线梁
                            UtilityBeam.RooGarvoria hulFatherLine = F.Clone();
                            F.editor = new BeamRebarDrawing.BeamDrawing2(F, UtilityBeam.IGarvoriaType.常规梁);
                            F.editor.SplitBeam = hulFatherLine;
                            UtilityBeam.GarvoriaFrom.CurrentView = hulFatherLine;
                            hulFatherLine.GetEditEntitys(UtilityBeam.IGarvoriaType.常规梁);
                            UtilityBeam.BeamCalc.RecalculateBeamGangJin(hulFatherLine);
                            break;
                        case UtilityBeam.IGarvoriaType.水平折梁:
                            UtilityBeam.GarvoriaZheForm.CurrentView = F;
                            UtilityBeam.BeamCalc.RecalculateHorizontalFoldBeam(F);
                            break;
                        // For roof fold beams, the ridge bounds are refreshed with the beam's
                        // rotation matrix before the form data is set and the beam is
                        // recalculated.
                        case UtilityBeam.IGarvoriaType.屋面折梁:
                            F.UpdateRidgeBounds(F.GetRotationMatrix());
                            UtilityBeam.GarvoriaRooForm.CurrentData = F;
                            UtilityBeam.BeamCalc.RecalculateRoofFoldBeam(F);
                            break;
                    }

                    // Green marks success. The catch below paints the beam white, logs it and
                    // moves on to the next beam.
                    F.Color = UtilityBeam.VerClass.BrightGreenLine;
				}
				catch (Exception)
				{
					F.Color = Color.White;
                    // Each failure is logged with the beam and this method's name, then committed
                    // right away.
                    UtilityBeam.VerClass.CurrentSelection.AddErrors("自动布置失败", F, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    UtilityBeam.VerClass.CurrentSelection.CommitBuffer();
                }

			}

            // Restores the views saved before the loop; any view whose window was closed comes
            // back as null.
            UtilityBeam.GarvoriaFrom.CurrentView = saveFocusFrom;
            UtilityBeam.GarvoriaZheForm.CurrentView = saveFocusZheFrom;
            UtilityBeam.GarvoriaRooForm.CurrentData = saveFocusRoo;
            a.Created(null );

		    // The log is shown through the editor's Invoke, with the reporter as the first
		    // argument and null as the second.
		    a.Invoke<App.Logging.Reporting.LogReporter, object>( ShowLog, UtilityBeam.VerClass.CurrentSelection, null);

		}

        /// <summary>
        /// Invoke target that displays the reporter's collected errors. The second parameter exists
        /// only to match Invoke's two-argument shape.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ShowLog(App.Logging.Reporting.LogReporter a, object _)
        {
            a.ShowErrors(true);
        }

        /// <summary>
        /// Builds material tables for the chosen beams. Beams picked at the prompt are passed as
        /// copies, while preselected ones are passed as they are. Any exception is reported in a
        /// message box instead of propagating.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
		internal static void CalculateBeams(Snow.Editor a)
		{
			List<UtilityBeam.RooGarvoria> mySel = GetSelectedBeams(a);
			if (mySel.Count == 0)
			{

				a.ClearSeleEntityS();
				Snow.PromptEntitySResult result = a.SelectEntityS("\r\n选择一条梁或多条梁【空选择为全选】：", BeamCommands.FilterCache.BeamFilter2 ?? (BeamCommands.FilterCache.BeamFilter2 = new Func<Snow.Entity,bool>(BeamCommands.FilterCache.Instance.IsBeamForCreate)));
				if (!(result.Status == Snow.PromptStatus.OK))
					return;
				foreach (Snow.Entity ent in result.Value)
				{
					if (ent is UtilityBeam.RooGarvoria )
					{
						UtilityBeam.RooGarvoria F = (UtilityBeam.RooGarvoria)ent.Copy();
						mySel.Add(F );
					}
				}
			}

			try
			{
				BeamRebarDrawing.BeamDrawing2.BuildBeamBooks(mySel, null );
			}
			catch (Exception ex)
			{
				a.MsgBox("生成材料表出错了!错误：" + ex.Message + "\r\n方法定位" + System.Reflection.MethodBase.GetCurrentMethod().Name,"生成材料表");
			}



		}

		/// <summary>
		/// Resets every chosen beam through FilterCache.ResetBeamMark and then signals a.Created.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] 
		internal static void ClearBeamMarks(Snow.Editor a)
		{
			List<UtilityBeam.RooGarvoria> mySel = GetSelectedBeams(a);
			if (mySel.Count == 0)
			{

				a.ClearSeleEntityS();
				Snow.PromptEntitySResult result = a.SelectEntityS("\r\n选择一条梁或多条梁【空选择为全选】：", BeamCommands.FilterCache.BeamFilter3 ?? (BeamCommands.FilterCache.BeamFilter3 = new Func<Snow.Entity,bool>(BeamCommands.FilterCache.Instance.IsBeamForRestore)));
				if (!(result.Status == Snow.PromptStatus.OK))
					return;
				foreach (Snow.Entity ent in result.Value)
				{
					if (ent is UtilityBeam.RooGarvoria )
					{
						UtilityBeam.RooGarvoria F = (UtilityBeam.RooGarvoria)ent;
						mySel .Add(F );
					}
				}
			}


			mySel .ForEach(BeamCommands.FilterCache.ClearBeamMarkAction ?? (BeamCommands.FilterCache.ClearBeamMarkAction = new Action<UtilityBeam.RooGarvoria>(BeamCommands.FilterCache.Instance.ResetBeamMark)));


			a.Created (null );
		}

		/// <summary>
		/// Numbers beam label texts. Each text's label and its corrected position go into a
		/// horizontal or vertical table according to its angle. NumberTexts then assigns running
		/// numbers from the start value, the new BeamNumber entities are added as one undo step,
		/// and the next free number is saved to the text box tag and the setup.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] 
		internal static void ExportTextTable(List<Snow.IText> mySel, string[] consts, Snow.Editor a, System.Windows.Forms.TextBox textbox1)
		{
			if (mySel == null || mySel.Count == 0)
				return;
			// consts[1] selects which tables are numbered. consts[2] and consts[3] are evaluated
			// as expressions and rounded to integers: the first is the start number, the second is
			// passed on to each BeamNumber.
			string mytype = consts[1];
			int zui = BeamSettings.GeometryHelpers.RoundToTenth (Grand.Exp.Eval(consts[2]));
			int cheng = BeamSettings.GeometryHelpers.RoundToTenth (Grand.Exp.Eval(consts[3]));

			DataTable brk1stDataTable = new DataTable();
			brk1stDataTable.Columns .Add ("编号", typeof(string));
			brk1stDataTable.Columns .Add ("X", typeof(double));
			brk1stDataTable.Columns.Add ("Y", typeof(double));
			brk1stDataTable.Columns.Add ("Angle", typeof(double));
			brk1stDataTable.Columns.Add("层", typeof(double));
			brk1stDataTable.Columns.Add("序号", typeof(double));
			brk1stDataTable.Columns.Add("order", typeof(int));
			brk1stDataTable.Columns.Add("Layer", typeof(int));

			// Same columns as the horizontal table; this one holds the near-vertical texts.
			DataTable kinktwoDataTable = brk1stDataTable.Clone();

			// Height of the first text, used later as the offset distance of the numbers.
			double textheight = 0;
			for (int ior = 0; ior < mySel.Count; ior++)
			{
				Snow.IText text = mySel[ior];
				string brkloadstringInd = text.Text.Trim();
				string[] brkloadArr = brkloadstringInd.Split(new char[]{' '});
				DataTable targetTable = brk1stDataTable.Clone();
				// An angle below 0.7854 rad (about 45 degrees) or above 5.5 rad counts as
				// horizontal; anything in between counts as vertical. With 所有梁 both tests apply. A
				// text that fits neither its type nor its angle gets its row in a separate clone
				// that is never numbered.
				if ((mytype == "水平梁" || mytype == "水平折梁" || mytype == "所有梁") && (text.Angle < 0.7854 || text.Angle > 5.5))
					targetTable = brk1stDataTable;
				else if ((mytype == "垂直梁" || mytype == "屋面折梁" || mytype == "所有梁") && (text.Angle >= 0.7854 && text.Angle <= 5.5))
					targetTable = kinktwoDataTable;


				DataRow dr = targetTable.NewRow();
				// The label is the first space-separated word; for "2KL3 300x600" it is "2KL3".
				dr[0] = brkloadArr[0].Trim();
				Grand.Point2d textPoint = text.Point.To2d();
				// Unit vector along the text; it is rotated by 90 degrees below to get the height
				// direction.
				Grand.Vector2d ve = new Grand.Vector2d(Math.Cos(text.Angle), Math.Sin(text.Angle));

				double height = text.Height;
				double xscale = text.Xscale;
				double stringw = Snow.Geometry.GetStringWidth(text.Text, height, xscale);
				// Moves the insertion point back along the text by half or all of the string
				// width, and/or across it by half or all of the height, according to the
				// alignment, so differently aligned texts give comparable positions. Example, if
				// Rotate90 turns (1,0) into (0,1): alignment 5 at (1000,500) with angle 0, width
				// 300 and height 100 gives (850,450).
				switch (text.Alignment)
				{
					case 1://左-中 
						textPoint -= ve * (stringw * 0.5);
						break;
					case 2://左-下 
						textPoint -= ve * (stringw);
						break;
					case 4://中-上 
						ve = ve.Rotate90();
						textPoint -= ve * (height * 0.5);
						break;
					case 5://中-中 
						textPoint -= ve * (stringw * 0.5);
						ve = ve.Rotate90();
						textPoint -= ve * (height * 0.5);
						break;
					case 6://中-下
						textPoint -= ve * (stringw);
						ve = ve.Rotate90();
						textPoint -= ve * (height * 0.5);
						break;
					case 8://右-上 
						ve = ve.Rotate90();
						textPoint -= ve * (height);
						break;
					case 9://右-中 
						textPoint -= ve * (stringw * 0.5);
						ve = ve.Rotate90();
						textPoint -= ve * (height);
						break;
					case 10://右-下
						textPoint -= ve * (stringw);
						ve = ve.Rotate90();
						textPoint -= ve * (height);
						break;
				}
				dr[1] = textPoint.X;
				dr[2] = textPoint.Y;
				dr[3] = text.Angle;
				// Columns 4 and 5 hold the point's 1000-unit grid cell, truncated toward zero
				// (X=12345 gives 12). Columns 6 (0) and 7 (1) are the working fields that
				// NumberTexts fills in.
				dr[4] = (int)(textPoint.X / 1000);
				dr[5] = (int)(textPoint.Y / 1000);
				dr[6] = 0;
				dr[7] = 1;
				targetTable.Rows.Add(dr);

				// Only the first text's height is kept; texts of other heights reuse it.
				if (textheight == 0)
					textheight = text.Height;
			}
			List<Snow.Entity> EntData = new List<Snow.Entity>();

			// The tables are numbered in turn and each call returns the next free number. With
			// 所有梁, the vertical numbers therefore continue after the horizontal ones.
			if (mytype == "水平梁")
			{

				if (brk1stDataTable.Rows.Count > 0)
					zui = NumberTexts(brk1stDataTable, "编号", zui, cheng, textheight, EntData);
			}

			if (mytype == "垂直梁")
			{

				if (kinktwoDataTable.Rows.Count > 0)
					zui = NumberTexts(kinktwoDataTable, "编号", zui, cheng, textheight, EntData);
			}
			if (mytype == "所有梁")
			{
				if (brk1stDataTable.Rows.Count > 0)
					zui = NumberTexts(brk1stDataTable, "编号", zui, cheng, textheight, EntData);
				if (kinktwoDataTable.Rows.Count > 0)
					zui = NumberTexts(kinktwoDataTable, "编号", zui, cheng, textheight, EntData);
			}



			// All new numbers are added inside one undo record.
			a.StartRecord();
			a.AddEntitys(EntData);
			a.EndRecord();
			a.Created(null);

			//保存最大编号
			Grand.Overt.SetProperty(textbox1.Tag, "梁最大编号", zui.ToString());
            // The same value is written to the setup and then saved through Setup.Save.
            BeamSettings.GeometryHelpers.Setup.From_LBH_QSH = zui.ToString();
            BeamSettings.GeometryHelpers.Setup.Save();
		}

        /// <summary>
        /// Gives each run of equal labels one number and places a red BeamNumber for every text.
        /// Pass one walks the sorted rows, flags the first row of each run with 10000 in column 6,
        /// and leaves the run's size in the run's last row in column 7. Pass two walks backwards
        /// and copies that size to the whole run. Example: labels A,A,A,B give column 7 values
        /// 0,0,3,1 after pass one and 3,3,3,1 after pass two.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int NumberTexts(DataTable dt1, string hhtext, int zui, int cheng, double width, List<Snow.Entity> EntData)
        {
            // nLayer is the layer of the created numbers. The other two strings are used as extra
            // keys in the DefaultView.Sort expressions below, and all three change only when
            // hhtext is 水平梁.
            string nLayer = "计算录入编号";
            string nhhLayer = "X6YVK13HZ9LOZV0TUWC";
            string naysLayer = "5XGV2WN8F9YHAID6AUO";
            if (hhtext == "水平梁")
            {
                nLayer = "计算录入编号（水平）";
                nhhLayer = "X6YVK13HZ9LOZV0TUWS";
                naysLayer = "5XGV2WN8F9YHAID6AUS";
            }

            dt1.DefaultView.Sort = "Y Desc,x Asc," + nhhLayer + " Asc," + naysLayer;
            DataTable newdt1 = dt1.DefaultView.ToTable();

            // Row 0 starts the first run, so the table needs at least one row; the callers check
            // the count before calling.
            string kkstr = newdt1.Rows[0][0].ToString();
            newdt1.Rows[0][6] = 10000;
            newdt1.Rows[0][7] = 1;
            int order = 1;
            for (int i = 1; i < newdt1.Rows.Count; i++)
            {
                if (kkstr.Equals(newdt1.Rows[i][0].ToString()))
                {
                    order++;
                    newdt1.Rows[i][7] = order;
                    newdt1.Rows[i - 1][7] = 0;
                }
                else
                {
                    kkstr = newdt1.Rows[i][0].ToString();
                    newdt1.Rows[i][6] = 10000;
                    order = 1;
                }
            }
            for (int i = newdt1.Rows.Count - 1; i >= 0; i--)
            {
                if ((int)newdt1.Rows[i][7] > 0) { order = (int)newdt1.Rows[i][7]; }
                else { newdt1.Rows[i][7] = order; }
            }
            newdt1.DefaultView.Sort = nhhLayer + " Asc," + naysLayer;
            DataTable newdt2 = newdt1.DefaultView.ToTable();
            // Flagged rows, one per run, take consecutive numbers starting at zui. With zui=5 and
            // three runs they get 5, 6 and 7, and zui ends at 8.
            for (int i = 0; i < newdt2.Rows.Count; i++)
            {
                if ((int)newdt2.Rows[i][6] == 10000)
                {
                    newdt2.Rows[i][6] = zui;
                    zui++;
                }
            }
            // The value returned to the caller: the number after the last one handed out.
            int ret = zui;
            newdt2.DefaultView.Sort = "空列1 Asc," + nhhLayer + " Asc," + naysLayer;
            DataTable newdt3 = newdt2.DefaultView.ToTable();
            // Unflagged rows, whose column 6 is still 0, take the last number seen in this order,
            // so every text of a run shows its run's number.
            for (int j = 0; j < newdt3.Rows.Count; j++)
            {
                if ((int)newdt3.Rows[j][6] > 0)
                { zui = (int)newdt3.Rows[j][6]; }
                else
                { newdt3.Rows[j][6] = zui; }
                double X = (double)newdt3.Rows[j][1];
                double Y = (double)newdt3.Rows[j][2];
                double wh = (double)newdt3.Rows[j][3];
                double wh2 = wh;
                // Angles more than 0.01 past 90 degrees and up to 270 degrees are turned by 180
                // degrees, and adding 90 degrees then gives the perpendicular. Example: wh=0 and
                // wh=π both end at π/2, so the number moves by width-30 in the direction at angle
                // π/2.
                if (wh - 0.01 > Math.PI / 2 && wh <= (3 * Math.PI / 2))
                {
                    wh2 -= Math.PI;
                }
                wh2 += Math.PI / 2;
                Grand.Point2d pp = new Grand.Point2d(X, Y);
                pp += new Grand.Vector2d(wh2) * (width - 30);
                // The number text is the run's number followed by "##" and is created with the
                // run's text count from column 7. cheng is passed through unchanged, and the
                // text's original angle wh is kept.
                UtilityBeam.BeamNumber PP = new UtilityBeam.BeamNumber(pp, zui + "##", newdt3.Rows[j][7] + "", cheng, wh);
                PP.Layer = nLayer;
                PP.Color = Color.Red;
                EntData.Add(PP);
            }
            return ret;
        }
        /// <summary>
        /// Places one red mark text at p and advances the counters held in consts. The text joins
        /// consts[2], consts[5] and consts[3]; consts[1] is its height and consts[0] its rotation
        /// in degrees.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
		internal static void InsertMarkText(Grand.Point3d p, string[] consts, Snow.Editor a, System.Windows.Forms.TextBox[] textbox)
		{
			Snow.DbText text1 = new Snow.DbText(p, "梁：" + consts[2] + consts[5] + consts[3] + "＃", Double.Parse(consts[1]), 0, UtilityBeam.StaticDebugClass.ToRadians(Double.Parse(consts[0])), 1.0);
			text1.XScale = 0.7;
			text1.Layer = "LP2O5F619V7ZCX21M9A";
			text1.Color = Color.Red;
			// The text is added as its own undo step and committed right away.
			a.StartRecord();
			a.AddEntity(text1, true);
			a.Created(text1);
			a.EndRecord();
			a.Commit();

			// consts[5] advances by the step in consts[4] (3 and 2 give 5) and is stored on the
			// first text box tag and in the setup. consts[6] advances by one and is stored on the
			// second text box. Non-numeric values make int.Parse throw.
			consts[5] = (int.Parse(consts[5]) + int.Parse(consts[4])).ToString();
			Grand.Overt.SetProperty(textbox [0].Tag, "梁楼层编号 ", consts[5]);
            BeamSettings.GeometryHelpers.Setup.FromColumnBarStartNo = int.Parse(consts[5]);
            BeamSettings.GeometryHelpers.Setup.Save();

            consts[6] = (int.Parse(consts[6])+1).ToString();
			Grand.Overt.SetProperty(textbox[1].Tag, "自动编号", consts[6]);
		}

        /// <summary>
        /// Sets Visible to true on every chosen beam.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
		internal static void ShowBeams(Snow.Editor a)
		{
			List<UtilityBeam.RooGarvoria> mySel = GetSelectedBeams(a);
			if (mySel.Count == 0)
			{

				a.ClearSeleEntityS();
				Snow.PromptEntitySResult result = a.SelectEntityS("\r\n选择一条梁或多条梁【空选择为全选】：", BeamCommands.FilterCache.BeamFilter4 ?? (BeamCommands.FilterCache.BeamFilter4 = new Func<Snow.Entity,bool>(BeamCommands.FilterCache.Instance.IsBeamForShow)));
				if (!(result.Status == Snow.PromptStatus.OK))
					return;
				foreach (Snow.Entity ent in result.Value)
				{
					if (ent is UtilityBeam.RooGarvoria )
					{
						UtilityBeam.RooGarvoria F = (UtilityBeam.RooGarvoria)ent;
						mySel.Add(F );
					}
				}
			}


			mySel .ForEach(BeamCommands.FilterCache.ShowBeamAction ?? (BeamCommands.FilterCache.ShowBeamAction = new Action<UtilityBeam.RooGarvoria>(BeamCommands.FilterCache.Instance.MakeBeamVisible)));


			a.Created (null );
		}
		/// <summary>
		/// Marks each chosen beam as locked; CreateBeams skips locked beams.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] 
		internal static void LockBeams(Snow.Editor a)
		{
			List<UtilityBeam.RooGarvoria> mySel = GetSelectedBeams(a);
			if (mySel.Count == 0)
			{

				a.ClearSeleEntityS();
				Snow.PromptEntitySResult result = a.SelectEntityS("\r\n选择一条梁或多条梁【空选择为全选】：", BeamCommands.FilterCache.BeamFilter5 ?? (BeamCommands.FilterCache.BeamFilter5 = new Func<Snow.Entity,bool>(BeamCommands.FilterCache.Instance.IsBeamForLock)));
				if (!(result.Status == Snow.PromptStatus.OK))
					return;
				foreach (Snow.Entity ent in result.Value)
				{
					if (ent is UtilityBeam.RooGarvoria )
					{
						UtilityBeam.RooGarvoria F = (UtilityBeam.RooGarvoria)ent;
						mySel.Add(F );
					}
				}
			}


			mySel .ForEach(BeamCommands.FilterCache.LockBeamAction ?? (BeamCommands.FilterCache.LockBeamAction = new Action<UtilityBeam.RooGarvoria>(BeamCommands.FilterCache.Instance.LockBeam)));


			a.Created (null );
		}
		/// <summary>
		/// Clears the lock on each chosen beam, so CreateBeams processes it again.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] 
		internal static void UnlockBeams(Snow.Editor a)
		{
			List<UtilityBeam.RooGarvoria> mySel = GetSelectedBeams(a);
			if (mySel.Count == 0)
			{

				a.ClearSeleEntityS();
				Snow.PromptEntitySResult result = a.SelectEntityS("\r\n选择一条梁或多条梁【空选择为全选】：", BeamCommands.FilterCache.BeamFilter6 ?? (BeamCommands.FilterCache.BeamFilter6 = new Func<Snow.Entity,bool>(BeamCommands.FilterCache.Instance.IsBeamForUnlock)));
				if (!(result.Status == Snow.PromptStatus.OK))
					return;
				foreach (Snow.Entity ent in result.Value)
				{
					if (ent is UtilityBeam.RooGarvoria )
					{
						UtilityBeam.RooGarvoria F = (UtilityBeam.RooGarvoria)ent;
						mySel.Add(F );
					}
				}
			}


			mySel .ForEach(BeamCommands.FilterCache.UnlockBeamAction ?? (BeamCommands.FilterCache.UnlockBeamAction = new Action<UtilityBeam.RooGarvoria>(BeamCommands.FilterCache.Instance.UnlockBeam)));


			a.Created (null );
		}

		/// <summary>
		/// Joins two rebar nodes. When both nodes are on one view, they are joined across the
		/// pillar between them. When they are on two views, the second view is merged into the
		/// first and then deleted. Each prompt repeats until a non-pillar node is hit, and any
		/// status other than OK ends the command.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] 
		internal static void JoinRidges(Snow.Editor a)
		{
			a.ClearSeleEntityS();
			Snow.PromptEntityResult hEntity1 = null;
			UtilityBeam.RooBase p1OneLine = null;
			while (true)
			{
				hEntity1  = a.SelectEntity("\r\n选择第一条钢筋及编号【按ESC 退出】：", BeamCommands.FilterCache.ViewFilter1 ?? (BeamCommands.FilterCache.ViewFilter1 = new Func<Snow.Entity,bool>(BeamCommands.FilterCache.Instance.IsViewForJoin)));
				if (!(hEntity1.Status == Snow.PromptStatus.OK))
					return;
				p1OneLine = ((UtilityBeam.UtilityViewBase)hEntity1.Value).FindNodeByPoint(hEntity1.Point.To2d());
				if (p1OneLine == null || p1OneLine is UtilityBeam.Pillar)
					continue;
				break;
			}

			a.ClearSeleEntityS();
			Snow.PromptEntityResult hEntity2 = null;
			UtilityBeam.RooBase p2OneLine = null;
			while (true)
			{
				hEntity2  = a.SelectEntity("\r\n选择第二条钢筋及编号【按ESC 退出】：", BeamCommands.FilterCache.ViewFilter2 ?? (BeamCommands.FilterCache.ViewFilter2 = new Func<Snow.Entity,bool>(BeamCommands.FilterCache.Instance.IsViewForEdit)));
				if (!(hEntity2.Status == Snow.PromptStatus.OK))
					return;
				p2OneLine = ((UtilityBeam.UtilityViewBase)hEntity2.Value).FindNodeByPoint(hEntity2.Point.To2d());
				// The second pick must be a node different from the first; picking the same node
				// asks again.
				if (p1OneLine.Equals(p2OneLine ))
					p2OneLine = null;
				if (p2OneLine == null || p2OneLine is UtilityBeam.Pillar)
					continue;
				break;
			}

			try
			{
				if (hEntity1.Value.Equals(hEntity2.Value))
				{
					//选同一条梁
					Grand.Point2d p3 = hEntity1.Point.To2d ();
					// Orders the two nodes by Position so p1 is the earlier one; p3 follows the
					// pick point that belongs to it.
					if (p1OneLine.Position > p2OneLine.Position)
					{
						UtilityBeam.RooBase  p4 = p1OneLine ;
						p1OneLine  = p2OneLine ;
						p2OneLine  = p4;
						p3 = hEntity2.Point.To2d ();
					}

					// For a ridge, the ridge found at the pick point is used instead.
					if (p1OneLine is UtilityBeam.Ridge)
					{
						p1OneLine = ((UtilityBeam.Ridge)p1OneLine).FindRidgeAtPoint(p3);
					}

					// The join happens only when p1 is followed by a pillar whose right ridge is
					// p2; otherwise nothing changes and no undo record is opened.
					if(p1OneLine .RightObject is UtilityBeam.Pillar)
					{
						UtilityBeam.Pillar  fzjg=(UtilityBeam.Pillar )p1OneLine .RightObject;
						if(!fzjg.RightRidge.Equals(p2OneLine ))
							return;//2条钢筋间不是有效柱子
						
						a.StartRecord();
						a.AddRecord (new Snow.RevokeModify(hEntity1.Value ));
						// Nearly parallel segments (absolute dot product above 0.998, about 3.6
						// degrees for unit normals) are fused: p2's hanging bars move to p1's
						// first ridge and p2 is bypassed. Otherwise only the pillar is removed,
						// and the chain bends at a branch point.
						if (Math.Abs(p1OneLine.GetNormal() * p2OneLine.GetNormal()) > 0.998 )
						{
							if (p2OneLine is UtilityBeam.Ridge)
							{
								UtilityBeam.Ridge  oldup = ((UtilityBeam.Ridge)p2OneLine).GetFirstRidge ();

								if (oldup.hangingBars != null && oldup.hangingBars.Count > 0)
								{
									UtilityBeam.Ridge  pl=((UtilityBeam.Ridge)p1OneLine).GetFirstRidge ();
									// Bar positions on p2 are measured from p2's own start. Adding
									// p1's total length plus the pillar length moves them onto p1:
									// with p1 4000 long and the pillar 400, a bar at 1200 becomes
									// 5600.
									int fatherBiaojiLength = pl.GetTotalLength() + fzjg.GetLength ();
									for(int i1=0;i1<oldup.hangingBars.Count;i1++)
									{
										UtilityBeam.BeamKou j = oldup.hangingBars[i1];
										j.dibaTheta+=fatherBiaojiLength;
										oldup.hangingBars[i1]=j;
									}
									if (pl.hangingBars == null)
										pl.hangingBars = new UtilityBeam.BeamKouList();
									pl.hangingBars.AddRange(oldup.hangingBars);
								}
							}

							//删除一条梁的顶点,删除visble顶点
							if (p2OneLine.RightObject is UtilityBeam.BasePoint)
							{
								// When p2 ends at a BasePoint, p1 takes that end point over and p2
								// drops out of the chain.
								p1OneLine.RightObject = p2OneLine.RightObject;
							}
							else
							{
								// Otherwise p2 is dropped and p1 is linked in both directions with
								// the node that followed p2.
								p2OneLine = ((UtilityBeam.RooBase )p2OneLine.RightObject);
								p1OneLine.RightObject = p2OneLine;
								p2OneLine.LeftObject = p1OneLine;
							}
						}
						else
						{
							//分支点
							p1OneLine.RightObject = p2OneLine;
							p2OneLine.LeftObject = p1OneLine;
						}
                        // Positions are refreshed from p1 after the relinking.
                        p1OneLine.RefreshPositions();
						a.EndRecord();
					}

					return;
				}

				// Two different views: both are recorded for undo, the second is merged into the
				// first and removed, all in one step. Any stored error message on the result is
				// cleared and its color reset.
				UtilityBeam.UtilityViewBase p3Entity1 = (UtilityBeam.UtilityViewBase)hEntity1.Value;
				UtilityBeam.UtilityViewBase p3Entity2 = (UtilityBeam.UtilityViewBase)hEntity2.Value;
				a.StartRecord();
				a.AddRecord(new Snow.RevokeModify(p3Entity1));
				a.AddRecord(new Snow.RevokeModify(p3Entity2));

				p3Entity1.MergeFrom(p3Entity2);

				if (!string.IsNullOrEmpty(p3Entity1.ErrorMsg))
				{
					p3Entity1.ErrorMsg = null;
					p3Entity1.Color = UtilityBeam.VerClass.WhiteBackground;
				}
				a.Remove(p3Entity2);
				a.EndRecord();
			}
			catch (Exception ex)
			{
				a.MsgBox("Error:" + ex.Message);
				return;
			}
		}

		/// <summary>
		/// Breaks rebar chains at picked points until ESC. Typing a number sets the break length
		/// used for ridges: the default is 200 and the minimum is 50, so typing 30 gives 50. A
		/// picked pillar is removed, and a picked ridge is split at the pick point.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] 
		internal static void EditRidgeNodes(Snow.Editor a)
		{
			a.ClearSeleEntityS();
			int qiufen = 200;
			while (true)
			{
				UtilityBeam.UtilityViewBase vEntity = null;
				Snow.PromptEntityResult hEntity = a.SelectEntity("\r\n 【设置梁折断数值，默“ " + qiufen + " ”mm】选择需要折断钢筋线【按ESC退出】：", BeamCommands.FilterCache.ViewFilter3 ?? (BeamCommands.FilterCache.ViewFilter3 = new Func<Snow.Entity,bool>(BeamCommands.FilterCache.Instance.IsViewForNode)));
				// OK and Keyboard keep the loop going; any other status ends the command.
				if (!(hEntity.Status == Snow.PromptStatus.OK || hEntity.Status == Snow.PromptStatus.Keyboard))
					return;
				// vEntity is set only for keyboard input or for a pick with no typed text;
				// otherwise it stays null and the loop prompts again.
				if (hEntity.Status == Snow.PromptStatus.Keyboard || hEntity.StringResult == "")
				{
					
					if (hEntity.StringResult != "")
					{
						qiufen = BeamSettings.GeometryHelpers.ParseFirstInt(hEntity.StringResult);//取数值
						if (qiufen < 50) qiufen = 50;
					}

					vEntity = (UtilityBeam.UtilityViewBase)hEntity.Value;
				}

				if (vEntity == null)
					continue;
				try
				{
					Grand.Point2d firstPoint = hEntity.Point.To2d();

					UtilityBeam.RooBase closebeam = vEntity.FindNodeByPoint(firstPoint);
					if (closebeam == null)
						continue;

					a.StartRecord();
					a.AddRecord(new Snow.RevokeModify(vEntity));

					if (closebeam is UtilityBeam.Pillar)
					{
						// Pillar handling starts from the FristPillar of the picked pillar.
						UtilityBeam.Pillar closepillar = ((UtilityBeam.Pillar)closebeam).FristPillar;

						// No left neighbour means the pillar heads the chain, so the view's head
						// moves to the ridge after it.
						if (closepillar.LeftObject == null)
						{
							//删除的是顶点 
							vEntity.head = closepillar.RightRidge ;
							closepillar.RightRidge.LeftObject = null;
						}
						else if (closepillar.RightRidge == null)
						{

							// No right ridge means the pillar is the tail, so the left ridge now
							// ends at the pillar's start point.
							closepillar.LeftRidge.RightObject = closepillar.startPoint;
						}
						else
						{
							// A middle pillar splits the chain. A copy of the whole view makes its
							// node at this pillar's Position the head of its own chain and is
							// added as a new entity. The original chain then ends at the start
							// point of the ridge after the pillar.
							UtilityBeam.UtilityViewBase newThis = (UtilityBeam.UtilityViewBase)vEntity.Copy();
							UtilityBeam.RooBase newthisclosepillar = newThis.FindNodeAt(closepillar.Position);
							newThis.head = newthisclosepillar ;
							newthisclosepillar.LeftObject = null;

							if (newThis != null)
							{
								newThis.head.RefreshPositions();
								a.AddEntity(newThis, true);
							}
							closepillar.LastPillar.RightObject = closepillar.RightRidge.startPoint;
						}
					}
					else if (closebeam is UtilityBeam.Ridge)
					{
						UtilityBeam.Ridge gbRidge = ((UtilityBeam.Ridge)closebeam).GetFirstRidge();
						// Splits the ridge at the pick point using the break length qiufen.
						gbRidge.SplitAt(firstPoint, qiufen);
					}
					// Positions are refreshed from the head and any error state is cleared before
					// the record closes.
					vEntity.head.RefreshPositions();
					if (!string.IsNullOrEmpty(vEntity.ErrorMsg))
					{
						vEntity.ErrorMsg = null;
						vEntity.Color = UtilityBeam.VerClass.WhiteBackground;
					}
					a.EndRecord();

				}
				catch (Exception ex)
				{
					a.MsgBox("Error:" + ex.Message);
					return;
				}
			}
		}

		/// <summary>
		/// Repeatedly picks a ridge on a view; pillars and empty picks are ignored. As one undo
		/// step each, it clears the view's edit entities and sets the ridge's start-point bulge to
		/// 0.1.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] 
		internal static void ClearBeamSlope(Snow.Editor a)
		{
			a.ClearSeleEntityS();

			while (true)
			{


				Snow.PromptEntityResult hEntity = a.SelectEntity("\r\n 选择需要方向【按ESC退出】：", BeamCommands.FilterCache.ViewFilter4 ?? (BeamCommands.FilterCache.ViewFilter4 = new Func<Snow.Entity,bool>(BeamCommands.FilterCache.Instance.IsViewForSlope)));
				if (!(hEntity.Status == Snow.PromptStatus.OK))
					return;
				
				UtilityBeam.RooBase closebeam = ((UtilityBeam.UtilityViewBase)hEntity.Value).FindNodeByPoint(hEntity.Point.To2d());
				if (closebeam == null || closebeam  is UtilityBeam.Pillar)
					continue;

				a.StartRecord();
				a.AddRecord(new Snow.RevokeModify(hEntity.Value));

				closebeam.view .ClearEditEntities();
				closebeam.startPoint.Bulge = 0.1 ;

				a.EndRecord();
				a.ClearSeleEntityS();
			}
		}

		/// <summary>
		/// Same loop as ClearBeamSlope, but it sets the bulge to 0 and also resets the view's color
		/// to the white background.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] 
		internal static void ClearBeamHeight(Snow.Editor a)
		{
			a.ClearSeleEntityS();
			while (true)
			{
				Snow.PromptEntityResult hEntity = a.SelectEntity("\r\n 选择需要方向【按ESC退出】：", BeamCommands.FilterCache.ViewFilter5 ?? (BeamCommands.FilterCache.ViewFilter5 = new Func<Snow.Entity,bool>(BeamCommands.FilterCache.Instance.IsViewForHeight)));
				if (!(hEntity.Status == Snow.PromptStatus.OK))
					return;
				
				UtilityBeam.RooBase closebeam = ((UtilityBeam.UtilityViewBase)hEntity.Value).FindNodeByPoint(hEntity.Point.To2d());

				if (closebeam == null || closebeam is UtilityBeam.Pillar)
					continue;

				a.StartRecord();
				a.AddRecord(new Snow.RevokeModify(hEntity.Value));

				closebeam.view .ClearEditEntities();
				closebeam.startPoint.Bulge = 0;
				closebeam.view .Color = UtilityBeam.VerClass.WhiteBackground;

				a.EndRecord();
				a.ClearSeleEntityS();
			}
		}

		/// <summary>
		/// After one beam is picked, each picked point adds a reference line to the beam there.
		/// Every point is its own undo step, starting with a RevokeModify of the beam. ESC at the
		/// point prompt ends the command.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] 
		internal static void MoveBeamPoints(Snow.Editor a)
		{
//选择梁
			Snow.PromptEntityResult selR = a.SelectEntity("\r\n 选择梁【按ESC退出】：", BeamCommands.FilterCache.BeamFilter7 ?? (BeamCommands.FilterCache.BeamFilter7 = new Func<Snow.Entity,bool>(BeamCommands.FilterCache.Instance.IsBeamForMove)));
			if (!(selR.Status == Snow.PromptStatus.OK))
				return;
			UtilityBeam.RooGarvoria SR=(UtilityBeam.RooGarvoria)selR.Value ;

			while (true)
			{
				Snow.PromptPointResult p1 = a.GetPoint("选择梁起点【按ESC退出】：");
				if (!(p1.Status == Snow.PromptStatus.OK))
					return;
				
				a.StartRecord();
				a.AddRecord (new Snow.RevokeModify(SR ));

				SR.AddReferenceLineAt (p1.Value.To2d());

				
				BeamRebarDrafting.BeamRebarCommands.FinishRecord (a);


			}


		}
		/// <summary>
		/// Asks for two corners and opens the print form for that window. Cancelling the second
		/// point ends the command. If the first point is cancelled and the bound is empty, the
		/// swapped points (1,1) and (-1,-1) are passed, and their p1.X greater than p2.X makes
		/// ShowPrintForm print the whole drawing.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] 
		internal static void PrintRegion(Snow.Editor a)
		{
			Grand.Bound2d bound = Grand.Bound2d.Infinity;

			a.ClearSeleEntityS();
			Snow.PromptPointResult p1 = a.GetPoint("选择梁起点【按ESC退出】：");
			if (p1.Status == Snow.PromptStatus.OK)
			{
				bound.Add(p1.Value.To2d());

				Snow.BoundsJig bj = new Snow.BoundsJig(p1.Value);
				p1 = a.GetPoint("选择梁终点【按ESC退出】：", bj);
				if (!(p1.Status == Snow.PromptStatus.OK))
					return;

				bound.Add(p1.Value.To2d());
			}

			if (!bound.IsEmpty)
			{
				a.Invoke<Grand.Point2d, Grand.Point2d>(ShowPrintForm , bound.Start, bound.End);
			}
			else
			{
				a.Invoke<Grand.Point2d, Grand.Point2d>(ShowPrintForm , new Grand.Point2d(1, 1), new Grand.Point2d(-1, -1));
			}
		}
        /// <summary>
        /// Collects the entities for the print form. When p1.X is greater than p2.X, it takes every
        /// entity of the active drawing and widens the bounding box by 400 on the left. Otherwise
        /// it takes the entities in the window and, when the drawing has exactly one FocusEntity
        /// lying outside the window, adds a PrintEntity for it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ShowPrintForm(Grand.Point2d p1, Grand.Point2d p2)
        {
            //打印
            Snow.SnowDraw MytTabPage = UtilityBeam.BeamControl.GetActiveDraw();

            List<Snow.Entity> dxEntitys = new List<Snow.Entity>();
            // Sets the shared base scale to 1.2 before the form is built.
            UtilityBeam.VerClass.BaseScale = 1.2;
            if (p1.X > p2.X)
            {
                dxEntitys = MytTabPage.ToList();


                Grand.Point3d Pmin;
                Pmin = new Grand.Point3d();
                Grand.Point3d Pmax;
                Pmax = new Grand.Point3d();
                MytTabPage.GetBoundingBoxAll(out Pmin, out Pmax);
                p1 = Pmin.To2d();
                p1.X -= 400;
                p2 = Pmax.To2d();


                // The shared value is set to 100 below the lower edge of the bounding box.
                UtilityBeam.VerClass.PrimaryLoadValue = p1.Y - 100;

				
                // A drawing control named treeView1 also gets an entity that wraps the beam
                // drawing window.
                if(((System.Windows.Forms.Control )MytTabPage).Name =="treeView1")
					dxEntitys.Add(new UtilityBeam.PrintFromEntity(UtilityBeam.VerClass.BeamDrawFormWindow ));				


            }
            else
            {
                dxEntitys = MytTabPage.SeleEntity2(p1.To3d(), p2.To3d(), false, BeamCommands.FilterCache.BeamFilter8 ?? (BeamCommands.FilterCache.BeamFilter8 = new Func<Snow.Entity,bool>(BeamCommands.FilterCache.Instance.IsNotNullEntity)));

                List<Snow.Entity> focusEntities = MytTabPage.Where(BeamCommands.FilterCache.FocusFilter ?? (BeamCommands.FilterCache.FocusFilter = new Func<Snow.Entity,bool>(BeamCommands.FilterCache.Instance.IsFocusEntity))).ToList ();
                if (focusEntities.Count == 1)
                {
                    Grand.Bound2d bound = new Grand.Bound2d(p1, p2);
                    UtilityBeam.FocusEntity focus = (UtilityBeam.FocusEntity)focusEntities[0];
                    if(!bound .Contain (focus .Position ))
                    dxEntitys.Add(new UtilityBeam.PrintEntity(p1 , p2, focus .View.FouceTag));
                }


					if(((System.Windows.Forms.Control )MytTabPage).Name =="treeView1")
					dxEntitys.Add(new UtilityBeam.PrintFromEntity(UtilityBeam.VerClass.BeamDrawFormWindow ));				

            }
            UtilityBeam.PrintForm printForm = new UtilityBeam.PrintForm(p1, p2, dxEntitys, MytTabPage);
            printForm.ShowDialog();
        }
		/// <summary>
		/// Traces a new beam from plan geometry. The user picks the beam's label texts, a point on
		/// the middle main beam, line entities and then the upper beam curves. RidgeNetwork turns
		/// these into a path of pillar and ridge nodes, which is appended to a beam created from
		/// the labels.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] 
		internal static void HideEntitiesByLayer(Snow.Editor a)
		{
			BeamCommands.LayerSelectState state = new BeamCommands.LayerSelectState();
			state.edit = a;


			Snow.PromptEntitySResult selEntity = state.edit.SelectEntityS("选择梁或同层平面图标注：", BeamCommands.FilterCache.EntityFilter1 ?? (BeamCommands.FilterCache.EntityFilter1 = new Func<Snow.Entity,bool>(BeamCommands.FilterCache.Instance.IsTextOrBeamNumber)));
			if (!(selEntity.Status == Snow.PromptStatus.OK))
				return;

			Snow.PromptPointResult selP = state.edit.GetPoint("选择下图中间主梁【按ESC退出】：");
			if (!(selP.Status == Snow.PromptStatus.OK))
				return;
			// The loop starts in mode 2, where picked entities are collected directly. Typed text
			// that begins with 1 or 2 switches the mode; in mode 1 the layers of picked entities
			// are collected and hidden.
			state.isEntity = 2;
			bool hidedone = false;
			state.Layers = new List<string>();

			List<Snow.Entity> AllselEntity = new List<Snow.Entity>();

			while (true)
			{
				// The prompt shows the hide hint outside mode 2 and the mode choices in mode 2.
				// state.EntityFilter is created once per command.
				Snow.PromptEntitySResult selLayer = state.edit.SelectEntityS("选择平面图"+(state.isEntity != 2 ?" 隐藏钢筋及编号【空选择退出】：":"")+"\r\n"+(state.isEntity == 2 ? "1 图层  2 图层 ":""), state.EntityFilter ?? (state.EntityFilter = new Func<Snow.Entity,bool>(state.IsLayerSelectable)));
				if (selLayer.StringResult != null && selLayer.StringResult != "")
				{
					Regex r1 = new Regex(@"^[12]");
					Match m1 = r1.Match(selLayer.StringResult);
					if (m1.Success)
						state.isEntity = Int32.Parse(m1.Value);				

					// Any typed text sets hidedone, which keeps the loop running after later
					// selections; without it, the first OK selection ends the loop.
					hidedone = true;
				}
				else
				{
					// A non-OK status with no typed text ends the loop.
					if (!(selLayer.Status == Snow.PromptStatus.OK))
					{
						break;
					}
					else
					{
						if (state.isEntity == 2)
						{
							AllselEntity.AddRange(selLayer.Value.ToList<Snow.Entity>());
						}
						else
						{
							foreach (Snow.Entity ent in selLayer.Value)
							{
								if (!state.Layers.Contains(ent.Layer))
									state.Layers.Add(ent.Layer);
							}
							// Hides every entity in the drawing whose layer is now in
							// state.Layers.
							state.edit.ForEach(state.HideLayerAction ?? (state.HideLayerAction = new Action<Snow.Entity>(state.HideLayerEntities)));


						}
						if (!hidedone)
						{
							break;
						}

					}
				}
			}
			// Segments come from the collected layers and from the entities picked in mode 2; if
			// there are none, the command stops.
			List<Snow.Entity> allLineSegment = UtilityBeam.BeamControl.CollectEntities(state.edit , state.Layers, AllselEntity);
			if (allLineSegment == null || allLineSegment.Count == 0)
				return;
			Snow.PromptEntitySResult selEntityup = state.edit.SelectEntityS("选择上层梁：", BeamCommands.FilterCache.EntityFilter2 ?? (BeamCommands.FilterCache.EntityFilter2 = new Func<Snow.Entity,bool>(BeamCommands.FilterCache.Instance.IsCurveOrCircle)));
			if (!(selEntityup.Status == Snow.PromptStatus.OK))
				return;
			List<Snow.Entity> AllEntityup = selEntityup.Value.ToList<Snow.Entity>();


			// Built from the upper beam curves and the collected segments. Without geometry, the
			// user is told to cut the upper beams first.
			RoofRidgeGeometry.RidgeNetwork  bco = new RoofRidgeGeometry.RidgeNetwork(AllEntityup,allLineSegment);
			if (!bco.HasGeometry ())
			{
				state.edit.MsgBox("没有描绘位置，请先剪断上层梁");
				return;
			}

			double 今天的嘴 = 0;

			// The beam is built from the label entities. 今天的嘴 receives a value by reference that
			// is later passed to ApplyEntityText.
			UtilityBeam.RooGarvoria Cli = UtilityBeam.RooGarvoria.CreateFromEntities(selEntity.Value, ref 今天的嘴);
			Cli.AutoFillFromTable ();
			Cli.beamFocus.Refresh();

			// The width comes from the labels, else from the beam's Width, else it is 200.
			int wds = TextSnapping.TextSegment.ParseBeamWidth ( selEntity.Value.ToList <Snow.Entity>());
			if (wds == 0) wds = Cli.Width ;

			if (wds == 0) wds = 200;

			// Each tuple holds a node's start point, whether the node is a pillar, and the ridge
			// bulge.
			List<Tuple<Grand.Point2d, bool, double>> askfall = bco.ComputeRidgePath(wds, selP.Value.To2d());

			for (int i = 0; i < askfall.Count; i++)
			{
				var pr = askfall[i];

				UtilityBeam.RooBase fn = null;

				if (pr.Item2)
					fn = new UtilityBeam.Pillar(pr.Item1, Cli);
				else
				{
					fn = new UtilityBeam.Ridge(pr.Item1, Cli);
					fn.startPoint.Bulge = pr.Item3;
				}

				Cli.AppendNode( fn);

				// The last tuple only supplies the end point: at the second-to-last tuple, the
				// node gets a BasePoint there and the loop stops. With four tuples, nodes come
				// from the first three and the third ends at the fourth point.
				if (i == askfall.Count - 2)
				{
					fn.RightObject = new UtilityBeam.BasePoint(askfall.Last().Item1);
					break;
				}

			}

			if (Cli == null )
				return;

			// Nothing is added when no node was appended.
			if (Cli.head != null)
			{
				BeamCommands.RidgeLayerState layerState = new BeamCommands.RidgeLayerState();
				layerState.LayerState = state;

				// The note texts and the beam are added in one undo record.
				state.edit.StartRecord();
				List<Snow.Entity> Change = Cli.BuildNoteTexts();
				Change.Add (Cli);
				state.edit.AddEntitys(Change);
				state.edit.EndRecord();

				// LayerSettings[0] gives the layers used by CollectLayerEntities and the ridge
				// planner; LayerSettings[2] gives the layers whose lines split ridges. Both casts
				// throw if the stored values are not string lists.
				layerState.garvoriaLayers = (List<string>)UtilityBeam.RooGarvoria .LayerSettings[0];
				layerState.lstring = (List<string>)UtilityBeam.RooGarvoria.LayerSettings[2];

				List<Annotation.Label2> sd1 = UtilityBeam.BeamControl.GetTextEntities(state.edit);

				Grand.Bound2d temp = Cli.GetBounds();
				Cli.ApplyEntityText (temp,selEntity.Value.ToArray(), state.edit, 今天的嘴,false);
				Cli.AssignAxisNumbers (sd1 );
				Cli.CollectLayerEntities(state.edit,layerState.garvoriaLayers);

				// Delegate handed to SplitRidgeByLines; for a given ridge it builds a
				// RidgeLinePlanner from garvoriaLayers and the editor.
				Func<UtilityBeam.Ridge, Splitting.RidgeLinePlanner> ioInsert = new Func<UtilityBeam.Ridge, Splitting.RidgeLinePlanner>(layerState.BuildRidgeArea);
				//插入上层梁配筋
				Cli.UpdateLayerByOrientation();
				Cli.ResetOrigin();
				

				// Runs only when split layers are configured. Lines on those layers inside the
				// beam's bounds are turned into diagonal lines and used to split the ridges.
				if (layerState.lstring != null && layerState.lstring.Count>0)
				{
					List<Snow.Entity> tel = state.edit.FindEntityAll(temp.Start.To3d(), temp.End.To3d(), true, new Func<Snow.Entity, bool>(layerState.IsLayerLine));
					//根据选择的楼板图层检查
					Cli.SplitRidgeByLines(BeamLayerExtraction.BeamExtractor.BuildDiagonalLines(layerState.lstring, tel),ioInsert );
				}

			}



		}

		/// <summary>
		/// Opens the DWG export form for the chosen beams, and returns without a form when none
		/// were found.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] 
		internal static void ExportBeamsToDwg(Snow.Editor a)
		{
			List<UtilityBeam.RooGarvoria> mySel = GetSelectedBeams(a);
			if (mySel.Count ==0)
			{
				
				a.ClearSeleEntityS();
				Snow.PromptEntitySResult result = a.SelectEntityS("\r\n选择一条梁或多条梁：", BeamCommands.FilterCache.BeamFilter9 ?? (BeamCommands.FilterCache.BeamFilter9 = new Func<Snow.Entity,bool>(BeamCommands.FilterCache.Instance.IsBeamForEdit)));
				if (!(result.Status == Snow.PromptStatus.OK))
					return;
				foreach (Snow.Entity ent in result.Value)
				{
					if (ent is UtilityBeam.RooGarvoria )
					{
						UtilityBeam.RooGarvoria F = (UtilityBeam.RooGarvoria)ent;
						mySel.Add(F );
					}
				}
			}
			if (mySel.Count == 0)
				return;
			a.Invoke<List<UtilityBeam.RooGarvoria>,string>(ShowDwgExportForm , mySel ,null );

		}
        /// <summary>
        /// Invoke target. The second parameter exists only to match Invoke's two-argument shape;
        /// the form receives the list and null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ShowDwgExportForm( List<UtilityBeam.RooGarvoria > list,object _)
        {
             UtilityBeam.DwgExportForm form=new UtilityBeam .DwgExportForm (list ,null );
             form.ShowDialog();
        }

        /// <summary>
        /// Assigns slab areas to walls. Slabs whose bounds overlap the picked box within a
        /// tolerance of 5 are collected, and a message is shown if there are none. A single wall
        /// with a point inside the box gets the areas with that start point; otherwise every picked
        /// wall gets them with no start point.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
		internal static void ApplyWallAreas(Snow.Editor a)
		{
			BeamCommands.RoofBoxState roofState= new BeamCommands.RoofBoxState();
			//选择面域
			Snow.PromptEntitySResult result = a.PickEntityS("\r\n选择2D区域面域：", BeamCommands.FilterCache.WallFilter ?? (BeamCommands.FilterCache.WallFilter = new Func<Snow.Entity,bool>(BeamCommands.FilterCache.Instance.IsWallEntity)));
			if (!(result.Status == Snow.PromptStatus.OK))
				return;
			Snow.Entity[] aa = result.Value;
			if (aa == null || aa.Length == 0)
				return;

			roofState .box = result.Bound;
			// Widens the box by the single wall's own bounding box before the slabs are searched.
			if (aa.Length == 1)
			{//解决位置不合适的地方
				roofState .box.Merge(BeamSettings.GeometryHelpers.ToBound2d (aa[0].BoundingBox ()));
			}

			roofState .RooFing = new List<UtilityBeam.UtilityRooFing>();
			a.ForEach(new Action<Snow.Entity>(roofState.CollectRoofsInBox));
			if (roofState .RooFing .Count == 0)
			{
				a.MsgBox("没有楼板");
				return;
			}

			if (aa.Length == 1)
			{
				Grand.Point2d? startDirection = ((UtilityBeam.ZhuWall)aa[0]).GetPointInBound (result.Bound);
				if(startDirection !=null )
				{
					((UtilityBeam.ZhuWall)aa[0]).SetLabelFromAreas (roofState .RooFing.Select(BeamCommands.FilterCache.CreateRoofArea ?? (BeamCommands.FilterCache.CreateRoofArea = new Func<UtilityBeam.UtilityRooFing,UtilityBeam.Area3D>(BeamCommands.FilterCache.Instance.CreateArea))).ToList(), startDirection);
					return;
				}

			}


			List<UtilityBeam.Area3D> regions = roofState .RooFing.Select(BeamCommands.FilterCache.CreateRoofArea2 ?? (BeamCommands.FilterCache.CreateRoofArea2 = new Func<UtilityBeam.UtilityRooFing,UtilityBeam.Area3D>(BeamCommands.FilterCache.Instance.CreateArea2))).ToList();
			for (int i1 = 0; i1 < aa.Length; i1++)
			{
				((UtilityBeam.ZhuWall)aa[i1]).SetLabelFromAreas (regions, null);
			}
		}

        #region 辅助类
        /// <summary>
        /// Holds the selection filters and per-entity actions the commands use, all bound to the
        /// single Instance. Each static field starts null and is set on first use through ??, so
        /// later calls reuse the same delegate.
        /// </summary>
        private sealed class FilterCache
        {
            public static readonly FilterCache Instance = new FilterCache();
            public static Func<Snow.Entity,bool> BeamFilter1;
            public static Func<Snow.Entity,bool> BeamFilter2;
            public static Func<Snow.Entity,bool> BeamFilter3;
            public static Action<UtilityBeam.RooGarvoria> ClearBeamMarkAction;
            public static Func<Snow.Entity,bool> BeamFilter4;
            public static Action<UtilityBeam.RooGarvoria> ShowBeamAction;
            public static Func<Snow.Entity,bool> BeamFilter5;
            public static Action<UtilityBeam.RooGarvoria> LockBeamAction;
            public static Func<Snow.Entity,bool> BeamFilter6;
            public static Action<UtilityBeam.RooGarvoria> UnlockBeamAction;
            public static Func<Snow.Entity,bool> ViewFilter1;
            public static Func<Snow.Entity,bool> ViewFilter2;
            public static Func<Snow.Entity,bool> ViewFilter3;
            public static Func<Snow.Entity,bool> ViewFilter4;
            public static Func<Snow.Entity,bool> ViewFilter5;
            public static Func<Snow.Entity,bool> BeamFilter7;
            public static Func<Snow.Entity,bool> BeamFilter8;
            public static Func<Snow.Entity,bool> FocusFilter;
            public static Func<Snow.Entity,bool> EntityFilter1;
            public static Func<Snow.Entity,bool> EntityFilter2;
            public static Func<Snow.Entity,bool> BeamFilter9;
            public static Func<Snow.Entity,bool> WallFilter;
            public static Func<UtilityBeam.UtilityRooFing,UtilityBeam.Area3D> CreateRoofArea;
            public static Func<UtilityBeam.UtilityRooFing,UtilityBeam.Area3D> CreateRoofArea2;

        /// <summary>
        /// Type checks for the beam prompts; the variants differ only in the prompt they serve.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
            internal bool IsBeam(Snow.Entity e) => e is UtilityBeam.RooGarvoria ;
        [MethodImpl(MethodImplOptions.NoInlining)] 
            internal bool IsBeamForCreate(Snow.Entity e) => e is UtilityBeam.RooGarvoria ;
        [MethodImpl(MethodImplOptions.NoInlining)] 
            internal bool IsBeamForRestore(Snow.Entity e) => e is UtilityBeam.RooGarvoria ;
        /// <summary>
        /// Resets one beam's marks: its edit entities are cleared and its color goes back to the
        /// white background.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
            internal void ResetBeamMark(UtilityBeam.RooGarvoria F)
            {
                F.ClearEditEntities();
					F.Color = UtilityBeam.VerClass.WhiteBackground;
            }
        [MethodImpl(MethodImplOptions.NoInlining)] 
            internal bool IsBeamForShow(Snow.Entity e) => e is UtilityBeam.RooGarvoria ;
        [MethodImpl(MethodImplOptions.NoInlining)] 
            internal void MakeBeamVisible(UtilityBeam.RooGarvoria F) => F.Visible = true ;
        [MethodImpl(MethodImplOptions.NoInlining)] 
            internal bool IsBeamForLock(Snow.Entity e) => e is UtilityBeam.RooGarvoria ;
        [MethodImpl(MethodImplOptions.NoInlining)] 
            internal void LockBeam(UtilityBeam.RooGarvoria F) => F.SetLocked (true);
        [MethodImpl(MethodImplOptions.NoInlining)] 
            internal bool IsBeamForUnlock(Snow.Entity e) => e is UtilityBeam.RooGarvoria ;
        [MethodImpl(MethodImplOptions.NoInlining)] 
            internal void UnlockBeam(UtilityBeam.RooGarvoria F) => F.SetLocked (false);
        [MethodImpl(MethodImplOptions.NoInlining)] 
            internal bool IsViewForJoin(Snow.Entity F) => F is UtilityBeam.UtilityViewBase ;
        [MethodImpl(MethodImplOptions.NoInlining)] 
            internal bool IsViewForEdit(Snow.Entity F) => F is UtilityBeam.UtilityViewBase ;
        [MethodImpl(MethodImplOptions.NoInlining)] 
            internal bool IsViewForNode(Snow.Entity F) => F is UtilityBeam.UtilityViewBase ;
        [MethodImpl(MethodImplOptions.NoInlining)] 
            internal bool IsViewForSlope(Snow.Entity F) => F is UtilityBeam.UtilityViewBase ;
        [MethodImpl(MethodImplOptions.NoInlining)] 
            internal bool IsViewForHeight(Snow.Entity F) => F is UtilityBeam.UtilityViewBase ;
        [MethodImpl(MethodImplOptions.NoInlining)] 
            internal bool IsBeamForMove(Snow.Entity y) => y is UtilityBeam.RooGarvoria ;
        /// <summary>
        /// Accepts any non-null entity inside the print window.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
            internal bool IsNotNullEntity(Snow.Entity F) => F != null ;
        [MethodImpl(MethodImplOptions.NoInlining)] 
            internal bool IsFocusEntity(Snow.Entity F) => F is UtilityBeam.FocusEntity ;
        /// <summary>
        /// Accepts plain text or BeamNumber entities as beam labels.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
            internal bool IsTextOrBeamNumber(Snow.Entity ent)
            {
                return ent is Snow.IText || ent is UtilityBeam.BeamNumber;
            }
        /// <summary>
        /// Accepts 2D segments, polylines and circles as upper beam geometry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
            internal bool IsCurveOrCircle(Snow.Entity F)
            {
                return ((F is Snow.ISegment2D || F is Snow.IPolyline2D) || F is Snow.AcCircle2D);
            }
        [MethodImpl(MethodImplOptions.NoInlining)] 
            internal bool IsBeamForEdit(Snow.Entity e) => e is UtilityBeam.RooGarvoria ;
        [MethodImpl(MethodImplOptions.NoInlining)] 
            internal bool IsWallEntity(Snow.Entity ent) => ent is UtilityBeam.ZhuWall ;
        /// <summary>
        /// Builds an Area3D from the slab's world vertices; CreateArea2 does the same for the
        /// multi-wall path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
            internal UtilityBeam.Area3D CreateArea(UtilityBeam.UtilityRooFing F) => new UtilityBeam.Area3D(F.KongJianMian.GetWorldVertices());
        [MethodImpl(MethodImplOptions.NoInlining)] 
            internal UtilityBeam.Area3D CreateArea2(UtilityBeam.UtilityRooFing F) => new UtilityBeam.Area3D(F.KongJianMian.GetWorldVertices());
        }

		/// <summary>
		/// Per-command state of HideEntitiesByLayer, shared with its filter and hide delegates: the
		/// mode in isEntity, the editor, and the layers chosen for hiding.
		/// </summary>
		private sealed class LayerSelectState
		{
			public int isEntity;
			public Snow.Editor edit;
			public List<string> Layers;
			public Func<Snow.Entity,bool> EntityFilter;
			public Action<Snow.Entity> HideLayerAction;
			/// <summary>
			/// Accepts only segments, polylines and circles. In mode 1, every accepted candidate
			/// also makes all entities on its layer visible again.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)] 
			internal bool IsLayerSelectable(Snow.Entity e)
			{
				LayerTarget target=new LayerTarget ();
					
				target.Target = e;

				if (e is Snow.ISegment2D || e is Snow.IPolyline2D || e is Snow.AcCircle2D)
				{

					if (isEntity == 1)
					{ //显示所有钢筋 
						edit.ForEach(new Action<Snow.Entity>(target.ShowSameLayerEntity));
					}
					return true;
				}
				return false;
			}
            /// <summary>
            /// Hides an entity whose layer is in Layers; Layers must be set before ForEach runs
            /// this.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)] 
            internal void HideLayerEntities(Snow.Entity F)
						{
							if (Layers.Contains(F.Layer)) F.Visible = false;
						}
		}
		/// <summary>
		/// Carries one entity so that ForEach can show every entity on its layer.
		/// </summary>
		private sealed class LayerTarget
		{
			public Snow.Entity Target;
            [MethodImpl(MethodImplOptions.NoInlining)] 
			internal void ShowSameLayerEntity(Snow.Entity F)
						{
							if (F.Layer == Target.Layer) F.Visible = true;
						}
		}

		/// <summary>
		/// State for the ridge-splitting step: the layer lists from LayerSettings, plus the
		/// LayerSelectState that gives access to the editor.
		/// </summary>
		private sealed class RidgeLayerState
		{
			public List<string> garvoriaLayers;
			public List<string> lstring ;
			public BeamCommands.LayerSelectState LayerState;
            [MethodImpl(MethodImplOptions.NoInlining)] 
			internal Splitting.RidgeLinePlanner BuildRidgeArea(UtilityBeam.Ridge kua)
			{
				return Splitting.RidgeLinePlanner.CreateFromLayers(kua , garvoriaLayers , LayerState.edit);
			}
            /// <summary>
            /// Matches segments and polylines on the split layers; used only after lstring has been
            /// checked as non-empty.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)] 
			internal bool IsLayerLine(Snow.Entity F) => (F is Snow.ISegment2D || F is Snow.IPolyline2D) && lstring.Contains(F.Layer);
		}
			/// <summary>
			/// Collects every roof entity that ForEach passes in; ListArea must be assigned first.
			/// </summary>
			private sealed class RoofCollector
		{
			public List<UtilityBeam.UtilityRooFing> ListArea;
            [MethodImpl(MethodImplOptions.NoInlining)] 
			internal void CollectRoofAreas(Snow.Entity F)
			{
				if (F is UtilityBeam.UtilityRooFing)
				{
					UtilityBeam.UtilityRooFing bb = (UtilityBeam.UtilityRooFing)F;
					ListArea.Add(bb);
				}
			}
		}
		/// <summary>
		/// Collects roof entities whose bounding box overlaps box within a tolerance of 5; box and
		/// RooFing must be set before ForEach runs.
		/// </summary>
		private sealed class RoofBoxState
		{
			public Grand.Bound2d box;
			public List<UtilityBeam.UtilityRooFing> RooFing;
            [MethodImpl(MethodImplOptions.NoInlining)] 
			internal void CollectRoofsInBox(Snow.Entity F)
			{
				if (F is UtilityBeam.UtilityRooFing)
				{
					if (BeamSettings.GeometryHelpers.BoundsOverlap (box, BeamSettings.GeometryHelpers.ToBound2d (F.BoundingBox()), 5))
						RooFing.Add((UtilityBeam.UtilityRooFing)F);
				}
			}
		}
    #endregion
    }
}
