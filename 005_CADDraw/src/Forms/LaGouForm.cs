/*
 * A Windows Forms dialog inside AutoCAD that collects a flange connection's model, fittings, joint
 * method, pressure, profile and one of four dimension-style parameter sets. It then either creates
 * a new outlined record in the drawing or rewrites the stored extended data of existing polylines.
 * In new mode, the calculate button stores a LaGou in a static field, picks an outline mode and
 * queues the JiSuangLaGou command. That command builds the outline polyline, sets its direction
 * vector, saves the extended data and adds the entity inside one transaction. In edit mode, a
 * constructor loads an existing polyline's data, and the same button writes the edited values
 * back. Settings persist between sessions through the Tools setup helpers.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CADDraw.Control;
using CADDraw.Tool;
using CADDraw.Shape;

namespace CADDraw.Forms
{
    public class LaGouForm : Form
    {
        /// <summary>
        /// Shared between the dialog and the command method, because the command runs later through
        /// the command line and reads the record built by the button handler here.
        /// </summary>
        public static LaGou laGou;
        /// <summary>
        /// Outline mode handed to the command: 1 prompts for a rectangle, 2 picks a point, 3 draws
        /// a boundary. It stays static so a later run keeps the last choice until the button sets
        /// it again.
        /// </summary>
        public static int option = 1;

        private System.ComponentModel.IContainer components;
        internal Button calculateButton;
        internal TextBox h2TextBox;
        internal TextBox h1TextBox;
        internal TextBox s1TextBox;
        internal TextBox b2TextBox;
        internal TextBox b4TextBox;
        internal TextBox d1TextBox;
        internal TextBox c2TextBox;
        internal TextBox e1TextBox;
        internal TextBox c1TextBox;
        internal TextBox a1TextBox;
        internal TextBox bhTextBox;
        internal Label sxqdLabel;
        internal ComboBox sxqdComboBox;
        internal ComboBox zyqdComboBox;
        internal ComboBox bjfsComboBox;
        internal Label zyqdLabel;
        internal Label bjfsLabel;
        internal Label pjLabel;
        internal ComboBox pjComboBox;
        internal Label bhLabel;
        private GroupBox pickModeGroupBox;
        private RadioButton drawBoundaryRadioButton;
        private RadioButton pickPointRadioButton;
        private RadioButton rectangleRadioButton;
        private GroupBox styleGroupBox;
        private RadioButton style4RadioButton;
        private RadioButton style3RadioButton;
        private RadioButton style2RadioButton;
        private RadioButton style1RadioButton;
        internal Button applyToSelectionButton;

        public LaGouForm() { 
            InitializeComponent(); 
        }
        /// <summary>
        /// Edit mode: wraps an existing polyline and its extended data in a LaGou and changes the
        /// calculate caption. Load and the click handler test that caption to tell edit mode from
        /// new mode.
        /// </summary>
        public LaGouForm(Polyline polyline,TypedValue[] xData)
        {
            InitializeComponent();
            laGou = new LaGou(polyline,xData);
            this.calculateButton.Text = "重新计算";
        }

        /// <summary>
        /// In edit mode the controls are filled from the stored record. Otherwise they are restored
        /// from the setup saved under "jiSuanLaGouForm" when the form last closed.
        /// </summary>
        private void LaGouForm_Load(object a, EventArgs b)
        {
            this.TopMost = true;
            if (this.calculateButton.Text == "重新计算")
            {
                // Item 0 of StyleFields is the style code. The style parameters start at index 3,
                // in the order GetData writes them. Style 3, for example, reads c1, e1, c2 and d1
                // from indexes 3 to 6. An unknown code leaves the style controls as they are.
                string[] array = LaGouForm.laGou.StyleFields;
                if (array[0] == "1" || array[0] == "2")
                {
                    this.a1TextBox.Text = array[3];
                    if (array[0] == "1")
                    {
                        this.style1RadioButton.Checked = true;
                    }
                    else
                    {
                        this.style2RadioButton.Checked = true;
                    }
                }
                else
                {
                    if (array[0] == "3")
                    {
                        this.c1TextBox.Text = array[3];
                        this.e1TextBox.Text = array[4];
                        this.c2TextBox.Text = array[5];
                        this.d1TextBox.Text = array[6];
                        this.style3RadioButton.Checked = true;
                    }
                    else
                    {
                        if (array[0] == "4")
                        {
                            this.b4TextBox.Text = array[3];
                            this.h1TextBox.Text = array[4];
                            this.h2TextBox.Text = array[5];
                            this.b2TextBox.Text = array[6];
                            this.s1TextBox.Text = array[7];
                            this.style4RadioButton.Checked = true;
                        }
                    }
                }
                this.bhTextBox.Text = LaGouForm.laGou.BH;
                this.pjComboBox.Text = LaGouForm.laGou.PJ;
                this.bjfsComboBox.Text = LaGouForm.laGou.BJFS;
                this.zyqdComboBox.Text = LaGouForm.laGou.ZYQD;
                this.sxqdComboBox.Text = LaGouForm.laGou.SXQD;
            }
            else
            {
                Tools.ReadSetup(this.Controls, "jiSuanLaGouForm");
                this.WalkControls(this.Controls);
            }
        }

        /// <summary>
        /// Recurses into the children of tab controls, group boxes and tab pages. Other controls
        /// are passed over.
        /// </summary>
        private void WalkControls(System.Windows.Forms.Control.ControlCollection t)
        {
            foreach (object obj in t)
            {
                System.Windows.Forms.Control control = (System.Windows.Forms.Control)obj;
                if (control is TabControl)
                {
                    this.WalkControls(control.Controls);
                }
                else
                {
                    if (control is GroupBox)
                    {
                        this.WalkControls(control.Controls);
                    }
                    else
                    {
                        if (control is TabPage)
                        {
                            this.WalkControls(control.Controls);
                        }
                    }
                }
            }
        }

        private void CalculateButton_Click(object a, EventArgs b)
        {
            // GetData is read first, so the same style string serves both the new and the edit
            // branch.
            string data = this.GetData();
            if (this.calculateButton.Text == "开始计算")
            {
                // Maps the pick-mode radio buttons to option. The rectangle button, which is
                // checked by default, falls to the final else and gives 1.
                if (this.pickPointRadioButton.Checked)
                {
                    LaGouForm.option = 2;
                }
                else
                {
                    if (this.drawBoundaryRadioButton.Checked)
                    {
                        LaGouForm.option = 3;
                    }
                    else
                    {
                        LaGouForm.option = 1;
                    }
                }
                LaGouForm.laGou = new LaGou(this.bhTextBox.Text, this.pjComboBox.Text, data, this.bjfsComboBox.Text, this.zyqdComboBox.Text, this.sxqdComboBox.Text);
                // The trailing space acts as Enter, so the command runs once the dialog's event
                // returns. JiSuangLaGou then reads laGou and option from the static fields.
                Tools.WorkingDocument.SendStringToExecute("JiSuangLaGou ", false, false, false);
            }
            else
            {
                // Edit mode writes every field and the style data back to the wrapped polyline's
                // extended data. This happens inside a transaction that is committed before the
                // dialog closes.
                if (this.calculateButton.Text == "重新计算")
                {
                    Transaction transaction = Tools.WorkingTransaction();
                    try
                    {
                        LaGouForm.laGou.BH = this.bhTextBox.Text;
                        LaGouForm.laGou.PJ = this.pjComboBox.Text;
                        LaGouForm.laGou.BJFS = this.bjfsComboBox.Text;
                        LaGouForm.laGou.ZYQD = this.zyqdComboBox.Text;
                        LaGouForm.laGou.SXQD = this.sxqdComboBox.Text;
                        LaGouForm.laGou.Data = data;
                        LaGouForm.laGou.SaveXData();
                        transaction.Commit();
                    }
                    finally
                    {
                        if (transaction != null)
                        {
                            transaction.Dispose();
                        }
                    }
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Encodes the checked style as a comma-separated string: the style code first, then its
        /// parameters. For example, style 3 with c1=5, e1=6, c2=7, d1=8 gives "3,5,6,7,8". If no
        /// style button is checked, the result is an empty string.
        /// </summary>
        private string GetData()
        {
            string result = "";
            if (this.style1RadioButton.Checked)
            {
                result = "1," + this.a1TextBox.Text;
            }
            // This is a separate if, not an else-if. When style 1 is checked, this test fails and
            // falls into the else chain, and none of its branches match, so "1,…" survives.
            if (this.style2RadioButton.Checked)
            {
                result = "2," + this.a1TextBox.Text;
            }
            else
            {
                if (this.style3RadioButton.Checked)
                {
                    result = string.Format("{0},{1},{2},{3},{4}", new object[]
                    {
                        "3",
                        this.c1TextBox.Text,
                        this.e1TextBox.Text,
                        this.c2TextBox.Text,
                        this.d1TextBox.Text
                    });
                }
                else
                {
                    if (this.style4RadioButton.Checked)
                    {
                        result = string.Format("{0},{1},{2},{3},{4},{5}", new object[]
                        {
                            "4",
                            this.b4TextBox.Text,
                            this.h1TextBox.Text,
                            this.h2TextBox.Text,
                            this.b2TextBox.Text,
                            this.s1TextBox.Text
                        });
                    }
                }
            }
            return result;
        }

        [Autodesk.AutoCAD.Runtime.CommandMethod("JiSuangLaGou")]
        public void JiSuangLaGou()
        {
            // Brings the drawing window forward and locks the document before prompting, since the
            // command may run while the modeless dialog is open.
            Tools.SendMessage(Tools.WorkingDocument.Window.Handle, 7, IntPtr.Zero, IntPtr.Zero);
            Tools.WorkingDocument.LockDocument();
            Polyline polyline = null;
            Point3d point3d = default(Point3d);
            if (LaGouForm.option == 1)
            {
                // Rectangle mode uses a fixed horizontal direction and marks the record with IsJX
                // = true. The other modes derive the direction from the outline further below.
                polyline = Tools.GetRecPolyline();
                if (polyline != null)
                {
                    LaGouForm.laGou.Vector2 = new Vector2d(1.0, 0.0);
                    LaGouForm.laGou.IsJX = true;
                }
            }
            else
            {
                if (LaGouForm.option == 2)
                {
                    PromptPointOptions promptPointOptions = new PromptPointOptions("\n获取坐标值");
                    promptPointOptions.AllowNone = true;
                    PromptPointResult point = Tools.WorkingEditor.GetPoint(promptPointOptions);
                    if (point.Status == PromptStatus.OK)
                    {
                        // The picked point is flattened to Z = 0 before the outline is built
                        // around it.
                        point3d = new Point3d(point.Value.X, point.Value.Y, 0.0);
                        polyline = Ban.GuDaoTangCeToPolyline(point3d);
                    }
                }
                else
                {
                    if (LaGouForm.option == 3)
                    {
                        polyline = Tools.DrawBanBianKuan();
                        if (polyline != null && polyline.NumberOfVertices > 2)
                        {
                            // In boundary mode, the reference point is the midpoint of the first
                            // edge. That edge is then found again below and gives the direction.
                            point3d = Tools.MidPoint(polyline.GetPoint3dAt(0), polyline.GetPoint3dAt(1));
                        }
                    }
                }
            }
            // Outlines with two or fewer vertices are ignored, and nothing is saved or added.
            if (polyline != null && polyline.NumberOfVertices > 2)
            {
                if (LaGouForm.option > 1)
                {
                    // Finds the edge nearest the reference point: it takes the closest point on
                    // the outline, then the first 2D segment that contains it. If no segment
                    // matches, the default-constructed segment is used.
                    Point3d closestPointTo = polyline.GetClosestPointTo(point3d, false);
                    int numberOfVertices = polyline.NumberOfVertices;
                    LineSegment2d lineSegment2dAt = new LineSegment2d();
                    for (int i = 0; i < numberOfVertices; i++)
                    {
                        if (polyline.GetLineSegment2dAt(i).IsOn(Tools.ToPlanPoint(closestPointTo)))
                        {
                            lineSegment2dAt = polyline.GetLineSegment2dAt(i);
                            break;
                        }
                    }
                    Vector2d vector2d = lineSegment2dAt.Direction;
                    // If Tools.IsX rejects the edge, its perpendicular is used instead. The result
                    // is flipped to point toward positive X, so a direction of (-0.6, 0.8) is
                    // stored as (0.6, -0.8).
                    if (!Tools.IsX(lineSegment2dAt, 0))
                    {
                        vector2d = Tools.PerpendicularVector(vector2d);
                    }
                    LaGouForm.laGou.Vector2 = ((vector2d.X < 0.0) ? (-vector2d) : vector2d);
                    LaGouForm.laGou.IsJX = false;
                }
                LaGouForm.laGou.Outline = polyline;
                Transaction transaction = Tools.WorkingTransaction();
                try
                {
                    // The extended data is written before the outline is added to the GuJin layer.
                    // Both happen in the same transaction and become visible together on commit.
                    LaGouForm.laGou.SaveXData();
                    Tools.AddEntity(transaction, LaGouForm.laGou.Outline, AutoDraw.LayerName_GuJin);
                    transaction.Commit();
                }
                finally
                {
                    if (transaction != null)
                    {
                        transaction.Dispose();
                    }
                }
                // A follow-up command is queued only after a successful commit.
                Tools.WorkingDocument.SendStringToExecute("BaoCunLaGouGuanLian ", false, false, false);
            }
        }

        private void ApplyToSelectionButton_Click(object a, EventArgs b)
        {
            Tools.SendMessage(Tools.WorkingDocument.Window.Handle, 7, IntPtr.Zero, IntPtr.Zero);
            Tools.WorkingDocument.LockDocument();
            // The selection filter accepts only lightweight polylines that carry extended data
            // registered under AutoDraw.AppName.
            TypedValue[] value = new TypedValue[]
            {
                new TypedValue(-4, "<AND"),
                new TypedValue(1001, AutoDraw.AppName),
                new TypedValue(0, "LWPOLYLINE"),
                new TypedValue(-4, "AND>")
            };
            // If the selection is cancelled or empty, nothing is changed and the dialog stays
            // open.
            PromptSelectionResult selection = Tools.WorkingEditor.GetSelection(new SelectionFilter(value));
            if (selection.Status == PromptStatus.OK && selection.Value.Count >= 1)
            {
                Transaction transaction = Tools.WorkingTransaction();
                try
                {
                    // One style string is computed and applied to every selected record, so all of
                    // them end up with the same style and parameters.
                    string data = this.GetData();
                    for (int i = 0; i < selection.Value.Count; i++)
                    {
                        DBObject @object = transaction.GetObject(selection.Value[i].ObjectId, OpenMode.ForWrite);
                        TypedValue[] array = @object.GetXDataForApplication(AutoDraw.AppName).AsArray();
                        if (array != null)
                        {
                            // Only records whose second extended data item is the short value 19
                            // are rewritten. The others are opened for write but left unchanged.
                            if ((short)array[1].Value == 19)
                            {
                                Polyline polyline = @object as Polyline;
                                if (polyline != null)
                                {
                                    // Each record is rebuilt from its own polyline and data.
                                    // Fields not set below keep the values already stored.
                                    LaGou selected = new LaGou(polyline, array);
                                    selected.BH = this.bhTextBox.Text;
                                    selected.PJ = this.pjComboBox.Text;
                                    selected.BJFS = this.bjfsComboBox.Text;
                                    selected.ZYQD = this.zyqdComboBox.Text;
                                    selected.SXQD = this.sxqdComboBox.Text;
                                    selected.Data = data;
                                    selected.SaveXData();
                                }
                            }
                        }
                    }
                    transaction.Commit();
                }
                finally
                {
                    if (transaction != null)
                    {
                        transaction.Dispose();
                    }
                }
                this.Close();
            }
        }

        /// <summary>
        /// Disposes the designer component container and then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The calculate button starts with the new-mode caption, style 2 and the
        /// rectangle pick mode start checked, and the text boxes hold their own parameter names
        /// until they are filled in.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LaGouForm));
            this.calculateButton = new Button();
            this.h2TextBox = new TextBox();
            this.h1TextBox = new TextBox();
            this.s1TextBox = new TextBox();
            this.b2TextBox = new TextBox();
            this.b4TextBox = new TextBox();
            this.d1TextBox = new TextBox();
            this.c2TextBox = new TextBox();
            this.e1TextBox = new TextBox();
            this.c1TextBox = new TextBox();
            this.a1TextBox = new TextBox();
            this.bhTextBox = new TextBox();
            this.sxqdLabel = new Label();
            this.sxqdComboBox = new ComboBox();
            this.zyqdComboBox = new ComboBox();
            this.bjfsComboBox = new ComboBox();
            this.zyqdLabel = new Label();
            this.bjfsLabel = new Label();
            this.pjLabel = new Label();
            this.pjComboBox = new ComboBox();
            this.bhLabel = new Label();
            this.pickModeGroupBox = new GroupBox();
            this.drawBoundaryRadioButton = new RadioButton();
            this.pickPointRadioButton = new RadioButton();
            this.rectangleRadioButton = new RadioButton();
            this.styleGroupBox = new GroupBox();
            this.style4RadioButton = new RadioButton();
            this.style3RadioButton = new RadioButton();
            this.style2RadioButton = new RadioButton();
            this.style1RadioButton = new RadioButton();
            this.applyToSelectionButton = new Button();
            this.pickModeGroupBox.SuspendLayout();
            this.styleGroupBox.SuspendLayout();
            base.SuspendLayout();
            this.calculateButton.BackColor = SystemColors.ButtonFace;
            this.calculateButton.Font = new Font("宋体", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.calculateButton.ForeColor = Color.Blue;
            this.calculateButton.Location = new Point(252, 218);
            this.calculateButton.Name = "Command1";
            this.calculateButton.Size = new Size(62, 28);
            this.calculateButton.TabIndex = 108;
            this.calculateButton.Text = "开始计算";
            this.calculateButton.UseVisualStyleBackColor = false;
            this.calculateButton.Click += this.CalculateButton_Click;
            this.h2TextBox.BackColor = Color.White;
            this.h2TextBox.BorderStyle = BorderStyle.None;
            this.h2TextBox.Font = new Font("宋体", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.h2TextBox.Location = new Point(50, 126);
            this.h2TextBox.Name = "Text6";
            this.h2TextBox.Size = new Size(50, 16);
            this.h2TextBox.TabIndex = 101;
            this.h2TextBox.Text = "h2";
            this.h2TextBox.TextAlign = HorizontalAlignment.Center;
            this.h1TextBox.BackColor = Color.White;
            this.h1TextBox.BorderStyle = BorderStyle.None;
            this.h1TextBox.Font = new Font("宋体", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.h1TextBox.Location = new Point(53, 162);
            this.h1TextBox.Name = "Text5";
            this.h1TextBox.Size = new Size(30, 16);
            this.h1TextBox.TabIndex = 100;
            this.h1TextBox.Text = "h1";
            this.s1TextBox.BackColor = Color.White;
            this.s1TextBox.BorderStyle = BorderStyle.None;
            this.s1TextBox.Font = new Font("宋体", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.s1TextBox.Location = new Point(115, 162);
            this.s1TextBox.Name = "Text9";
            this.s1TextBox.Size = new Size(30, 16);
            this.s1TextBox.TabIndex = 103;
            this.s1TextBox.Text = "s1";
            this.b2TextBox.BackColor = Color.White;
            this.b2TextBox.BorderStyle = BorderStyle.None;
            this.b2TextBox.Font = new Font("宋体", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.b2TextBox.Location = new Point(71, 150);
            this.b2TextBox.Name = "Text4";
            this.b2TextBox.Size = new Size(30, 16);
            this.b2TextBox.TabIndex = 102;
            this.b2TextBox.Text = "b2";
            this.b2TextBox.TextAlign = HorizontalAlignment.Right;
            this.b4TextBox.BackColor = Color.White;
            this.b4TextBox.BorderStyle = BorderStyle.None;
            this.b4TextBox.Font = new Font("宋体", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.b4TextBox.Location = new Point(9, 150);
            this.b4TextBox.Name = "Text3";
            this.b4TextBox.Size = new Size(30, 16);
            this.b4TextBox.TabIndex = 99;
            this.b4TextBox.Text = "b4";
            this.b4TextBox.TextAlign = HorizontalAlignment.Right;
            this.d1TextBox.BackColor = Color.White;
            this.d1TextBox.BorderStyle = BorderStyle.None;
            this.d1TextBox.Font = new Font("宋体", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.d1TextBox.Location = new Point(103, 109);
            this.d1TextBox.Name = "Text12";
            this.d1TextBox.Size = new Size(30, 16);
            this.d1TextBox.TabIndex = 98;
            this.d1TextBox.Text = "d1";
            this.c2TextBox.BackColor = Color.White;
            this.c2TextBox.BorderStyle = BorderStyle.None;
            this.c2TextBox.Font = new Font("宋体", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.c2TextBox.Location = new Point(92, 88);
            this.c2TextBox.Name = "Text10";
            this.c2TextBox.Size = new Size(30, 16);
            this.c2TextBox.TabIndex = 97;
            this.c2TextBox.Text = "c2";
            this.e1TextBox.BackColor = Color.White;
            this.e1TextBox.BorderStyle = BorderStyle.None;
            this.e1TextBox.Font = new Font("宋体", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.e1TextBox.Location = new Point(61, 70);
            this.e1TextBox.Name = "Text8";
            this.e1TextBox.Size = new Size(30, 16);
            this.e1TextBox.TabIndex = 96;
            this.e1TextBox.Text = "e1";
            this.e1TextBox.TextAlign = HorizontalAlignment.Center;
            this.c1TextBox.BackColor = Color.White;
            this.c1TextBox.BorderStyle = BorderStyle.None;
            this.c1TextBox.Font = new Font("宋体", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.c1TextBox.Location = new Point(24, 98);
            this.c1TextBox.Name = "Text7";
            this.c1TextBox.Size = new Size(30, 16);
            this.c1TextBox.TabIndex = 95;
            this.c1TextBox.Text = "c1";
            this.c1TextBox.TextAlign = HorizontalAlignment.Right;
            this.a1TextBox.BackColor = Color.White;
            this.a1TextBox.BorderStyle = BorderStyle.None;
            this.a1TextBox.Font = new Font("宋体", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.a1TextBox.Location = new Point(63, 32);
            this.a1TextBox.Name = "Text1";
            this.a1TextBox.Size = new Size(30, 16);
            this.a1TextBox.TabIndex = 94;
            this.a1TextBox.Text = "a1";
            this.a1TextBox.TextAlign = HorizontalAlignment.Center;
            this.bhTextBox.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.bhTextBox.Location = new Point(79, 23);
            this.bhTextBox.Name = "Combo2";
            this.bhTextBox.Size = new Size(90, 21);
            this.bhTextBox.TabIndex = 82;
            this.bhTextBox.Text = "PLD-100";
            this.bhTextBox.TextAlign = HorizontalAlignment.Center;
            this.sxqdLabel.AutoSize = true;
            this.sxqdLabel.Location = new Point(22, 146);
            this.sxqdLabel.Name = "Label3";
            this.sxqdLabel.Size = new Size(53, 12);
            this.sxqdLabel.TabIndex = 92;
            this.sxqdLabel.Text = "剖面形式";
            this.sxqdComboBox.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.sxqdComboBox.FormattingEnabled = true;
            this.sxqdComboBox.Items.AddRange(new object[]
            {
                "UPVCA",
                "UPVCA+PUR",
                "PPRA",
                "PPRA+PUR",
                "HDPEA",
                "HDPEA+PUR",
                "HDPEB",
                "HDPEB+PUR",
                "其他"
            });
            this.sxqdComboBox.Location = new Point(79, 142);
            this.sxqdComboBox.Name = "Combo5";
            this.sxqdComboBox.Size = new Size(90, 20);
            this.sxqdComboBox.TabIndex = 86;
            this.sxqdComboBox.Text = "UPVC";
            this.zyqdComboBox.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.zyqdComboBox.FormattingEnabled = true;
            this.zyqdComboBox.Items.AddRange(new object[]
            {
                "HT64",
                "HT162",
                "HT164",
                "HT180",
                "HT280",
                "HT380",
                "HT500",
                "HT1500RDE",
                "其他"
            });
            this.zyqdComboBox.Location = new Point(79, 113);
            this.zyqdComboBox.Name = "Combo4";
            this.zyqdComboBox.Size = new Size(90, 20);
            this.zyqdComboBox.TabIndex = 85;
            this.zyqdComboBox.Text = "HT162";
            this.bjfsComboBox.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.bjfsComboBox.FormattingEnabled = true;
            this.bjfsComboBox.Items.AddRange(new object[]
            {
                "粘结",
                "熔接"
            });
            this.bjfsComboBox.Location = new Point(79, 84);
            this.bjfsComboBox.Name = "Combo3";
            this.bjfsComboBox.Size = new Size(90, 20);
            this.bjfsComboBox.TabIndex = 84;
            this.bjfsComboBox.Text = "粘结";
            this.zyqdLabel.AutoSize = true;
            this.zyqdLabel.Location = new Point(22, 117);
            this.zyqdLabel.Name = "Label2";
            this.zyqdLabel.Size = new Size(53, 12);
            this.zyqdLabel.TabIndex = 91;
            this.zyqdLabel.Text = "使用压力";
            this.bjfsLabel.AutoSize = true;
            this.bjfsLabel.Location = new Point(22, 88);
            this.bjfsLabel.Name = "Label4";
            this.bjfsLabel.Size = new Size(53, 12);
            this.bjfsLabel.TabIndex = 90;
            this.bjfsLabel.Text = "连接";
            this.pjLabel.AutoSize = true;
            this.pjLabel.Location = new Point(22, 58);
            this.pjLabel.Name = "Label5";
            this.pjLabel.Size = new Size(53, 12);
            this.pjLabel.TabIndex = 89;
            this.pjLabel.Text = "常用";
            this.pjComboBox.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.pjComboBox.FormattingEnabled = true;
            this.pjComboBox.Items.AddRange(new object[]
            {
                "普通",
                "配热电偶",
                "配金属丝",
                "自带电偶",
                "快速接头"
            });
            this.pjComboBox.Location = new Point(79, 53);
            this.pjComboBox.Name = "Combo1";
            this.pjComboBox.Size = new Size(90, 22);
            this.pjComboBox.TabIndex = 83;
            this.pjComboBox.Text = "普通弯头";
            this.bhLabel.AutoSize = true;
            this.bhLabel.Location = new Point(22, 28);
            this.bhLabel.Name = "Label1";
            this.bhLabel.Size = new Size(53, 12);
            this.bhLabel.TabIndex = 88;
            this.bhLabel.Text = "型号";
            this.pickModeGroupBox.Controls.Add(this.drawBoundaryRadioButton);
            this.pickModeGroupBox.Controls.Add(this.pickPointRadioButton);
            this.pickModeGroupBox.Controls.Add(this.rectangleRadioButton);
            this.pickModeGroupBox.Location = new Point(23, 209);
            this.pickModeGroupBox.Name = "Frame2";
            this.pickModeGroupBox.Size = new Size(214, 40);
            this.pickModeGroupBox.TabIndex = 111;
            this.pickModeGroupBox.TabStop = false;
            this.drawBoundaryRadioButton.AutoSize = true;
            this.drawBoundaryRadioButton.Location = new Point(143, 16);
            this.drawBoundaryRadioButton.Name = "Option3";
            this.drawBoundaryRadioButton.Size = new Size(59, 16);
            this.drawBoundaryRadioButton.TabIndex = 2;
            this.drawBoundaryRadioButton.Text = "选择块";
            this.drawBoundaryRadioButton.UseVisualStyleBackColor = true;
            this.pickPointRadioButton.AutoSize = true;
            this.pickPointRadioButton.Location = new Point(78, 16);
            this.pickPointRadioButton.Name = "Option2";
            this.pickPointRadioButton.Size = new Size(59, 16);
            this.pickPointRadioButton.TabIndex = 1;
            this.pickPointRadioButton.Text = "拾取块";
            this.pickPointRadioButton.UseVisualStyleBackColor = true;
            this.rectangleRadioButton.AutoSize = true;
            this.rectangleRadioButton.Checked = true;
            this.rectangleRadioButton.Location = new Point(13, 16);
            this.rectangleRadioButton.Name = "Option1";
            this.rectangleRadioButton.Size = new Size(59, 16);
            this.rectangleRadioButton.TabIndex = 0;
            this.rectangleRadioButton.TabStop = true;
            this.rectangleRadioButton.Text = "选块组";
            this.rectangleRadioButton.UseVisualStyleBackColor = true;
            this.styleGroupBox.BackColor = Color.White;
            this.styleGroupBox.BackgroundImage = (System.Drawing.Image)resources.GetObject("Shg98S6eEG.BackgroundImage");
            this.styleGroupBox.BackgroundImageLayout = ImageLayout.Zoom;
            this.styleGroupBox.Controls.Add(this.style4RadioButton);
            this.styleGroupBox.Controls.Add(this.style3RadioButton);
            this.styleGroupBox.Controls.Add(this.style2RadioButton);
            this.styleGroupBox.Controls.Add(this.style1RadioButton);
            this.styleGroupBox.Controls.Add(this.d1TextBox);
            this.styleGroupBox.Controls.Add(this.a1TextBox);
            this.styleGroupBox.Controls.Add(this.c1TextBox);
            this.styleGroupBox.Controls.Add(this.h2TextBox);
            this.styleGroupBox.Controls.Add(this.e1TextBox);
            this.styleGroupBox.Controls.Add(this.h1TextBox);
            this.styleGroupBox.Controls.Add(this.c2TextBox);
            this.styleGroupBox.Controls.Add(this.s1TextBox);
            this.styleGroupBox.Controls.Add(this.b4TextBox);
            this.styleGroupBox.Controls.Add(this.b2TextBox);
            this.styleGroupBox.Location = new Point(182, 14);
            this.styleGroupBox.Name = "Frame1";
            this.styleGroupBox.Size = new Size(150, 180);
            this.styleGroupBox.TabIndex = 112;
            this.styleGroupBox.TabStop = false;
            this.styleGroupBox.Text = "标注样式";
            this.style4RadioButton.AutoSize = true;
            this.style4RadioButton.Location = new Point(128, 134);
            this.style4RadioButton.Name = "Option7";
            this.style4RadioButton.Size = new Size(14, 13);
            this.style4RadioButton.TabIndex = 106;
            this.style4RadioButton.UseVisualStyleBackColor = true;
            this.style3RadioButton.AutoSize = true;
            this.style3RadioButton.Location = new Point(128, 91);
            this.style3RadioButton.Name = "Option6";
            this.style3RadioButton.Size = new Size(14, 13);
            this.style3RadioButton.TabIndex = 105;
            this.style3RadioButton.UseVisualStyleBackColor = true;
            this.style2RadioButton.AutoSize = true;
            this.style2RadioButton.Checked = true;
            this.style2RadioButton.Location = new Point(128, 51);
            this.style2RadioButton.Name = "Option5";
            this.style2RadioButton.Size = new Size(14, 13);
            this.style2RadioButton.TabIndex = 104;
            this.style2RadioButton.TabStop = true;
            this.style2RadioButton.UseVisualStyleBackColor = true;
            this.style1RadioButton.AutoSize = true;
            this.style1RadioButton.Location = new Point(128, 14);
            this.style1RadioButton.Name = "Option4";
            this.style1RadioButton.Size = new Size(14, 13);
            this.style1RadioButton.TabIndex = 3;
            this.style1RadioButton.UseVisualStyleBackColor = true;
            this.applyToSelectionButton.BackColor = SystemColors.ButtonFace;
            this.applyToSelectionButton.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.applyToSelectionButton.ForeColor = Color.Blue;
            this.applyToSelectionButton.Location = new Point(81, 168);
            this.applyToSelectionButton.Name = "Command2";
            this.applyToSelectionButton.Size = new Size(81, 28);
            this.applyToSelectionButton.TabIndex = 113;
            this.applyToSelectionButton.Text = "重新计算";
            this.applyToSelectionButton.UseVisualStyleBackColor = false;
            this.applyToSelectionButton.Click += this.ApplyToSelectionButton_Click;
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.ClientSize = new Size(356, 273);
            base.Controls.Add(this.applyToSelectionButton);
            base.Controls.Add(this.styleGroupBox);
            base.Controls.Add(this.pickModeGroupBox);
            base.Controls.Add(this.calculateButton);
            base.Controls.Add(this.bhTextBox);
            base.Controls.Add(this.sxqdLabel);
            base.Controls.Add(this.sxqdComboBox);
            base.Controls.Add(this.zyqdComboBox);
            base.Controls.Add(this.bjfsComboBox);
            base.Controls.Add(this.zyqdLabel);
            base.Controls.Add(this.bjfsLabel);
            base.Controls.Add(this.pjLabel);
            base.Controls.Add(this.pjComboBox);
            base.Controls.Add(this.bhLabel);
            base.Icon = (Icon)resources.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "LaGouForm";
            base.ShowIcon = false;
            this.Text = "聚烯烃管道法兰连接计算";
            base.FormClosing += this.LaGouForm_FormClosing;
            base.Load += this.LaGouForm_Load;
            this.pickModeGroupBox.ResumeLayout(false);
            this.pickModeGroupBox.PerformLayout();
            this.styleGroupBox.ResumeLayout(false);
            this.styleGroupBox.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Saves the control values under the same key that Load restores in new mode. This runs on
        /// every close, including after edit mode.
        /// </summary>
        private void LaGouForm_FormClosing(object a, FormClosingEventArgs b)
        {
            Tools.SaveSetup(this.Controls, "jiSuanLaGouForm");
        }
    }
}
