using CADDraw.Tool;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.EditorInput;
using System.Windows.Forms;
using Autodesk.AutoCAD.Geometry;
using System.ComponentModel;
using System.Text;
using Autodesk.AutoCAD.ApplicationServices;


namespace CADDraw.Control
{
	//
	// 类名: DwgTool
	//
	// 功  能: 施工图处理工具栏
	//		1.解锁图层
	//		2.替换钢筋符号

	public partial class DwgTool : UserControl
	{
		private IContainer components;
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
		private Button button13;
		private Button button14;
		private ToolTip toolTip1;
		private Button button15;
		private Button button16;
		private Button button17;
		private Button button18;
		private Button button19;
		private Button button20;
		private Button button21;
		private Button button22;
		private Button button23;
		private Button button24;
		private Button button25;
		private Button button26;
		private Button button27;

		public DwgTool()
		{
			InitializeComponent();
		}

		[CommandMethod("UnlockLayer")]
		public static void UnlockLayer()
		{
			Document doc = CADDraw.Tool.Tools.WorkingDocument;
			DocumentLock lockDoc = doc.LockDocument();
			Database db = doc.Database;
			
			using (Transaction trans = CADDraw.Tool.Tools.WorkingTransaction())
			{
				LayerTable LayTab = (LayerTable)trans.GetObject(db.LayerTableId, OpenMode.ForWrite);
				foreach (ObjectId laydesc in LayTab)
				{
					LayerTableRecord lay = (LayerTableRecord)laydesc.GetObject(OpenMode.ForWrite);

					if (lay.IsLocked)
					{
						lay.IsLocked = false;
					}
				}
				trans.Commit();
			}
			lockDoc.Dispose();

		}
		/// <summary>
		///	天正转CAD
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void FButton_Click(object sender, EventArgs e)
		{
			TuZhiChuLi();
		}
		public static void TuZhiChuLi()
        {
			if (CADDraw.Tool.Tools.WorkingDocument == null)
			{
				return;
			}
			UnlockLayer();
			Document doc = CADDraw.Tool.Tools.WorkingDocument;
			DocumentLock lockdoc = doc.LockDocument();

			int replaceGuojiaCount = 0, huajieCount = 0, delteCount = 0, movedcount = 0,mtext_count=0;
			List<CADText> CADTextList = new List<CADText>();

			using (Transaction trans = CADDraw.Tool.Tools.WorkingTransaction())
			{
				List<ObjectId> objIds = new List<ObjectId>();

				List<DBText> BeChangeText = new List<DBText>();
				if (Replace_GJFH.Count == 0)
				{
					MessageBox.Show("没有钢筋符号");
					lockdoc.Dispose();
					return;
				}
				foreach (ObjectId objId in CADDraw.Tool.BlockTools.WorkingBlockTableRecord(trans))
				{
					DBObject dbObj = trans.GetObject(objId, OpenMode.ForWrite);
					if (dbObj is Polyline2d polyline2d)
					{
						try
						{
							Polyline poly = new Polyline();
							BlockTableRecord db = (BlockTableRecord)trans.GetObject(polyline2d.OwnerId, OpenMode.ForWrite);

							poly.ConvertFrom(polyline2d, false);
							polyline2d.Erase();
							db.AppendEntity(poly);
							trans.AddNewlyCreatedDBObject(poly, true);
							movedcount += 1;

						}
						catch (System.Exception ex)
						{
							continue;
						}
					}
					else if (dbObj is MText mtext)
                    {
						if (!objIds.Contains(mtext.TextStyleId))
						{
							objIds.Add(mtext.TextStyleId);
						}
						mtext_count += 1;
					}
					else if (dbObj is DBText dBText)
					{
						try
						{
							Extents3d ext = dBText.GeometricExtents;
							CADTextList.Add(new CADText(dBText, ext));

							if (!objIds.Contains(dBText.TextStyleId))
							{
								objIds.Add(dBText.TextStyleId);
							}

							string TextString = dBText.TextString;
							bool isreplace= ReplaceSteelBarSymbol(ref TextString);

							if (isreplace)
							{
								dBText.TextString = TextString;
								if (dBText.WidthFactor < 0.7 || dBText.WidthFactor > 1)
								{
									dBText.WidthFactor = 0.7;
								}
							}

							BeChangeText.Add(dBText);
							
							if (isreplace)
							{
								replaceGuojiaCount += 1;
							}
						}
						catch
						{
							continue;
						}

					}
					else if (dbObj is Autodesk.AutoCAD.DatabaseServices.Line line)
					{
						if (line.StartPoint.Z != 0 || line.EndPoint.Z != 0)
						{
							line.StartPoint = new Point3d(line.StartPoint.X, line.StartPoint.Y, 0);
							line.EndPoint = new Point3d(line.EndPoint.X, line.EndPoint.Y, 0);
						}
					}
					else if (dbObj is Autodesk.AutoCAD.DatabaseServices.Polyline polyline)
					{
						if (polyline.Elevation != 0)
						{
							polyline.Elevation = 0;
						}
					}

				}
				
				for (int i = 0; i < objIds.Count; i++)
				{

					TextStyleTableRecord txrec = (TextStyleTableRecord)trans.GetObject(objIds[i], OpenMode.ForWrite);
					if (txrec.Name == "宋体" || txrec.Name == "amgdt")
					{
						txrec.FileName = txrec.Name + ".shx";
						txrec.BigFontFileName = "";
					}
					else if (txrec.BigFontFileName == "")
					{
						txrec.FileName = "gbenor.shx";
					}
					else
					{
						txrec.FileName = CADDraw.Attributes.EMenu.Current.ZG.FileName + ".shx";
						txrec.BigFontFileName = CADDraw.Attributes.EMenu.Current.ZG.BigFontFileName + ".shx";
						huajieCount += 1;
					}
				}

				for (int ii = 0; ii < BeChangeText.Count; ii++)
				{
					BeChangeText[ii].TextStyleId = BeChangeText[ii].TextStyleId;
					
				}
				for (int k = 0; k < CADTextList.Count; k++)
				{
					if (CADTextList[k].E != null)
					{
						for (int j = k + 1; j < CADTextList.Count; j++)
						{
							if (CADTextList[k].Coincide(CADTextList[j]))
							{
								delteCount += 1;
								CADTextList[k].Dele();
								break;
							}
						}
					}
				}
				trans.Commit();
			}
			using (Transaction trans = CADDraw.Tool.Tools.WorkingTransaction())
			{
				bool fwfw = false;
				for (int i = 0; i < CADTextList.Count; i++)
				{
					if (CADTextList[i].E != null)
					{
						CADTextList[i].E = (DBText)trans.GetObject(CADTextList[i].E.ObjectId, OpenMode.ForRead);
						if (CADTextList[i].IsMove)
						{
							Tools.AddEntity(trans, CADTextList[i].Copy(), "TEXT");
							CADTextList[i].Dele();
							fwfw = true;
						}
					}
				}
				if (fwfw)
				{
					trans.Commit();
				}
			}

			string mess = "一共转换：";
			if (replaceGuojiaCount > 0)
			{
				mess += replaceGuojiaCount + "个钢筋符号；";
			}
			if (mtext_count > 0)
			{
				mess += mtext_count + "个多行文字；";
			}
			if (huajieCount > 0)
			{
				mess += huajieCount + "个花杰文字；";
			}
			if (delteCount > 0)
			{
				mess += delteCount + "个重叠文字；";
			}
			if (movedcount > 0)
			{
				mess += movedcount + "个天正三段线；";
			}
			Tools.WorkingEditor.WriteMessage(mess + "\n");
			lockdoc.Dispose();

		}

		
		private void FButton_click1(object sender, EventArgs e)
		{
			Tools.WorkingDocument.SendStringToExecute("sj_jzwgbcf ", false, false, false);

		}
		/// <summary>
		/// dwg乱码处理
		/// </summary>
		[CommandMethod("LuanMaChuLi")]
		public void LuanMaChuLi()
		{
			UnlockLayer();
			List<object> list = new List<object>();
			using (Transaction myTrans = CADDraw.Tool.Tools.WorkingTransaction())
			{
				SelectionFilter set = new SelectionFilter(new[] {
				new TypedValue((int)DxfCode.Operator, "<or"),
				new TypedValue((int)DxfCode.Start, "TEXT"),
				new TypedValue((int)DxfCode.Start, "ATTDEF"),
				new TypedValue((int)DxfCode.Operator, "or>")
				});
				List<string> list2 = new List<string>();
				PromptSelectionResult pre = CADDraw.Tool.Tools.WorkingEditor.GetSelection(set);
				if (pre.Status == PromptStatus.OK)
                {

					if (Replace_GJFH.Count == 0)
					{
						MessageBox.Show("没有钢筋符号");
						return;
					}

					// 获得模型空间
					//<记录ID> 是 <符号表记录> 的一种就是  <块表记录>，表中的一条记录ID
					// 模型空间
					ObjectId objectIdL = CADDraw.Tool.Tools.WorkingDatabase.BlockTableId;//从单位的公共数据库中获取出块表，点赞 <属性，方法>
					objectIdL = ((BlockTable)(objectIdL.GetObject(OpenMode.ForRead))) [BlockTableRecord.ModelSpace];//再通过块表获取模型空间的ID
					BlockTableRecord btrecord = objectIdL.GetObject(OpenMode.ForWrite) as BlockTableRecord;//再通过该ID找到对应的实体
					
					foreach (SelectedObject selectedObject in pre.Value)
					{

						if (selectedObject != null)
						{

							objectIdL = selectedObject.ObjectId;
							
							DBObject obj2 = objectIdL.GetObject(OpenMode.ForWrite);
							if (obj2.GetXDataForApplication(AutoDraw.AppName) != null)
							{
								continue;
							}

							if (obj2 is AttributeDefinition attributeDefinition)
							{
								DBText newDBText = new DBText();
								newDBText.Position = attributeDefinition.Position;
								newDBText.Height = attributeDefinition.Height;
								newDBText.TextString = attributeDefinition.Tag;
								newDBText.Rotation = attributeDefinition.Rotation;
								newDBText.Layer = attributeDefinition.Layer;
								newDBText.Color = attributeDefinition.Color;
								newDBText.HorizontalMode = attributeDefinition.HorizontalMode;
								newDBText.VerticalMode = attributeDefinition.VerticalMode;
								newDBText.WidthFactor = attributeDefinition.WidthFactor;
                                try { newDBText.AlignmentPoint = attributeDefinition.AlignmentPoint; } catch { }
								newDBText.TextStyleId = attributeDefinition.TextStyleId;
								btrecord.AppendEntity(newDBText);
								myTrans.AddNewlyCreatedDBObject(newDBText, true);

								attributeDefinition.Erase(true);
							}
							else if (obj2 is DBText text)
							{
								Point3d old = text.Position;

								if (text.HorizontalMode != TextHorizontalMode.TextLeft || text.VerticalMode != TextVerticalMode.TextBase)
								{
									Point2d pt = text.AlignmentPoint.To2D();
									Vector2d dir = new Vector2d(-Math.Sin(text.Rotation), Math.Cos(text.Rotation));
									double dist = dir.DotProduct(pt - old.To2D());

									if (text.VerticalMode == TextVerticalMode.TextBottom)
									{
										dist -= text.Height;
									}
									else if (text.VerticalMode == TextVerticalMode.TextVerticalMid || text.HorizontalMode == TextHorizontalMode.TextMid)
									{
										dist -= text.Height / 2;
									}
									if (Math.Abs(dist) > 1)
									{
										text.Position = (old.To2D() + dir * dist).Point3d();
										old = text.Position;
									}


								}

								list.Add(new object[] { text, old.X, old.Y });
								if (!list2.Contains(text.TextStyleName))
								{
									list2.Add(text.TextStyleName);
									TextStyleTableRecord txtstyle = myTrans.GetObject(text.TextStyleId, OpenMode.ForWrite) as TextStyleTableRecord;
									txtstyle.FileName = CADDraw.Attributes.EMenu.Current.ZG.FileName + ".shx";
									txtstyle.BigFontFileName = CADDraw.Attributes.EMenu.Current.ZG.BigFontFileName + ".shx";
									txtstyle.XScale = 0.7;
								}

								string TextString = text.TextString;
								if (ReplaceSteelBarSymbol(ref TextString))
								{
									text.TextString = TextString.Trim();
									if (text.WidthFactor < 0.7 || text.WidthFactor > 1)
									{
										text.WidthFactor = 0.7;
									}
								} else
								{
									text.TextStyleId = text.TextStyleId;
								}
							}
						}
					}
					myTrans.Commit();
				}
			}
			if (list.Count == 0)
			{
				return;
			}

			using (Transaction trans = CADDraw.Tool.Tools.WorkingTransaction())
			{
				ObjectId objectIdL = CADDraw.Tool.Tools.WorkingDatabase.BlockTableId;//从单位的公共数据库中获取出块表，点赞 <属性，方法>
				objectIdL = ((BlockTable)(objectIdL.GetObject(OpenMode.ForRead)))[BlockTableRecord.ModelSpace];//再通过块表获取模型空间的ID
				BlockTableRecord btrecord = objectIdL.GetObject(OpenMode.ForWrite) as BlockTableRecord;
				for (int i = 0; i < list.Count; i++)
				{
					object[] objList = list[i] as object[];
					DBText textCopp = (DBText)objList[0];
					double num = (double)objList[1];
					double num2 = (double)objList[2];
					objectIdL = textCopp.ObjectId;
					DBText dBText = objectIdL.GetObject(OpenMode.ForRead) as DBText;
					Point3d position = dBText.Position;
					if (position.X != num || position.Y != num2)
					{
						DBText dBText2 = new DBText();
						dBText2.Position = new Point3d(num, num2, 0.0);
						dBText2.Height = dBText.Height;
						dBText2.TextString = dBText.TextString;
						dBText2.Layer = dBText.Layer;
						dBText2.Rotation = dBText.Rotation;
						dBText2.TextStyleId = dBText.TextStyleId;
						dBText2.Color = dBText.Color;
						dBText2.ColorIndex = dBText.ColorIndex;
						btrecord.AppendEntity(dBText2);
						trans.AddNewlyCreatedDBObject(dBText2, add: true);
						dBText2.WidthFactor = dBText.WidthFactor;
						dBText.UpgradeOpen();
						dBText.Erase(true);
					}
				}
				trans.Commit();
			}
		}
		void FButton_click2(object sender, EventArgs e)
		{
			Tools.WorkingDocument.SendStringToExecute("ltl ", false, false, false);
		}
		[CommandMethod("ZhuanDuoDuanXian")]
		public void ZhuanDuoDuanXian()
		{
			string title = "请输入样条曲线转多段线的精度(0~100), <40>:";
			CADDraw.Tool.Tools.BoBao(title);
			int precison = 40;
			PromptIntegerOptions pio = new PromptIntegerOptions(title);
			pio.DefaultValue = 40;
			PromptIntegerResult pio_result = CADDraw.Tool.Tools.WorkingEditor.GetInteger(pio);
			if (pio_result.Status == PromptStatus.OK)
			{
				if (pio_result.Value >= 0 && pio_result.Value <= 100)
				{
					precison = pio_result.Value;
				}
				StringBuilder strCmd = new StringBuilder();

				strCmd.Append(@"(defun c:js_splinetopolyline
	(
		/ j
	)(progn (command ""ucs"" ""w"") 
  ");
				strCmd.Append(@"(defun splinetopolyline (ent precision / lst newlst) 
  (progn
		(setq lst (vl-catch-all-apply 'vlax-curve-getpointatdist (list (vlax-ename->vla-object ent)
																   (vlax-svtdata '(""SPLINE"" 71))
																   ) 
								  )
		) 
		(if (/= (type lst) 'variant)
				(progn 
					(setq lst (distoflist lst))
					(setq lst (vl-sort lst '(lambda (p1 p2) (< (car p1) (car p2)))))
					(setq lst (mapcar 'cdr lst))
					(setq newlst (polylinelst lst 0.0 precision))
					(command ""PLINE"")
					(mapcar
						(function
							(lambda(pt)
								(command pt)
							)
						)
						newlst
					)
					(command """")
					(command ""PEDIT"" ""L"" ""T"" ""Y"" """")
					(entdel ent)
				)
		)
	)
)
");

				strCmd.Append(@"(setq j 0)
(setq ss (ssget '((0 . ""SPLINE"") (-4 . ""<AND"") (70 . 11) (-4 . ""AND>""))))
(if ss
	(repeat (setq i (sslength ss))
		(splinetopolyline (ssname ss (setq i (1- i))) ");
				strCmd.Append(precison);
				strCmd.Append(@")
		(setq j (1+ j))
	)
)
");
				strCmd.Append(@"(command ""ucs"" ""p"")
(princ (strcat ""发现:"" (itoa (sslength ss))""个样条线;转换:"" (itoa j) ""个。""))
))
(c:js_splinetopolyline)
");
				CADDraw.Tool.Tools.WorkingDocument.SendStringToExecute(strCmd .ToString(), false, false, false);
			}


		}
		void FButton_Click3(object sender, EventArgs e)
		{
			Tools.WorkingDocument.SendStringToExecute("aj ", false, false, false);
		}
	}
}
