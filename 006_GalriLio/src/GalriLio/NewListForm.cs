using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Geometry.Extensions;
using CadCommands;
using DrawingStorage;
using Figures;
using Grand;
using NodeActions;
using Nodes;
using Snow;
using StringTable = Resources.StringTable;

namespace GalriLio
{
    /// <summary>
    /// 模板列表, written from its callers (no designer survived). Without a side it lists the saved
    /// door frames (DrawingFile); 确定 places a copy of the chosen one on the drawing, and a form
    /// opened with a drawing file can save that file into the list. With a side it lists that
    /// side's part templates beside a template editor (a Forming canvas holding a FigureList,
    /// drawn on with FigureCommands' tools, mirrored with FigureList.FlipSide); a chosen template
    /// opens in the editor, 保存 saves the editor's template and 绘制 picks an outline on the
    /// drawing (EditorCommands.DrawScaledLayout) and saves it as a new template. Opened for a
    /// part, the editor holds the part's figures: 确定 hands them to the part's handler, 取消 hands
    /// null.
    /// </summary>
    internal class NewListForm : Form
    {
        private readonly MenKanType side;
        private readonly DrawingFile drawing;
        private readonly NodeHandler handler;
        private readonly ListView list = new ListView { Dock = DockStyle.Fill, MultiSelect = false };
        private readonly ImageList images = new ImageList { ImageSize = new Size(100, 100), ColorDepth = ColorDepth.Depth24Bit };
        private readonly FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
        private readonly Button ok;
        private readonly Forming.Forming editor;
        private FigureList template;
        private List<DrawingFile> doors;
        private List<FigureList> parts;

        public NewListForm() : this(MenKanType.UnKnown) { }

        public NewListForm(MenKanType side)
        {
            this.side = side;
            Text = "模板列表";
            Size = new Size(560, 420);
            list.LargeImageList = images;
            list.ItemActivate += (s, e) => { if (side == MenKanType.UnKnown) Apply(); else if (Selected() >= 0) Edit(parts[Selected()]); };
            ok = AddButton("确定", Apply);
            // A side's list is only a library until a part handler is given.
            ok.Enabled = side == MenKanType.UnKnown;
            AddButton("取消", () => { if (handler != null) handler(null); else Close(); });
            AddButton("删除", DeleteSelected);
            if (side != MenKanType.UnKnown)
            {
                AddButton("绘制", () => EditorCommands.PickSnowDraw()?.Command(new SnowDraw.CommandVoid(EditorCommands.DrawScaledLayout), true));
                AddButton("保存", () => { string name = AskName(""); if (name.Length > 0) SaveTemplate(template, name); });
                EditorCommands.ListForm = this;
                Size = new Size(960, 560);
                list.Dock = DockStyle.Left;
                list.Width = 240;
                editor = new Forming.Forming { Dock = DockStyle.Fill, BackColor = Color.Black };
                editor.StartDraw = (f, g) => ((FigureList)f).DrawContents(g);
                // Openings drawn here are of this side.
                FigureCommands.PendingKind = side;
                // No caption survives for the tools: each button is named after its command.
                ToolStrip tools = new ToolStrip { Dock = DockStyle.Top };
                foreach (System.Action<Forming.Editor> c in new System.Action<Forming.Editor>[] { FigureCommands.DrawLineSegments,
                    FigureCommands.DrawPolylineWithOptions, FigureCommands.DrawArc, FigureCommands.DrawSpline, FigureCommands.DrawDoubleLine,
                    FigureCommands.EditPolylineVertex, FigureCommands.DrawSegmentedFigure, FigureCommands.DrawLineFigure, FigureCommands.DrawOffsetLine })
                    tools.Items.Add(c.Method.Name, null, (s, e) => editor.Command(c));
                tools.Items.Add("FlipSide", null, (s, e) => { template.FlipSide(); editor.Refresh(); });
                Controls.Add(editor);
                Controls.Add(tools);
                Load += (s, e) => editor.ShowAll(0.1f);
                Edit(new FigureList(side));
            }
            Controls.Add(list);
            Controls.Add(bar);
            Reload();
        }

        public NewListForm(DrawingFile drawing) : this()
        {
            this.drawing = drawing;
            AddButton("保存", SaveDrawing);
        }

        public NewListForm(FigureObject node, NodeHandler handler) : this(node.Side)
        {
            this.handler = handler;
            ok.Enabled = true;
            Edit(node.CreateFigureList());
        }

        /// <summary>Shows t in the editor.</summary>
        private void Edit(FigureList t)
        {
            template = t;
            t.RefreshFigures();
            editor.Entitys = t;
            if (editor.IsHandleCreated) editor.ShowAll(0.1f);
        }

        private Button AddButton(string text, System.Action click)
        {
            Button b = new Button { Text = text, AutoSize = true };
            b.Click += (s, e) => click();
            bar.Controls.Add(b);
            return b;
        }

        private int Selected()
        {
            return list.SelectedIndices.Count == 1 ? list.SelectedIndices[0] : -1;
        }

        private void Reload()
        {
            list.Items.Clear();
            images.Images.Clear();
            if (side == MenKanType.UnKnown)
            {
                doors = DrawingFile.LoadAll();
                foreach (DrawingFile d in doors)
                {
                    images.Images.Add(d.RenderPreview(100, 100));
                    list.Items.Add(d.Name, images.Images.Count - 1);
                }
            }
            else
            {
                parts = FigureList.LoadAllFromFolder(side);
                foreach (FigureList p in parts)
                {
                    images.Images.Add(p.Preview ?? p.CreateThumbnail());
                    list.Items.Add(Path.GetFileNameWithoutExtension(p.FileName), images.Images.Count - 1);
                }
            }
        }

        private void Apply()
        {
            if (!ok.Enabled) return;
            if (side != MenKanType.UnKnown)
            {
                // The handler replaces the part with the editor's figures and disposes this form.
                handler(template.ToSnapshot());
                return;
            }
            int i = Selected();
            if (i < 0) return;
            SnowDraw sd = EditorCommands.PickSnowDraw();
            if (sd == null) return;
            // PlaceDefenceEntity places a copy of this template.
            VerClass.SelectedDefence = doors[i].Entity;
            sd.Command(new SnowDraw.CommandVoid(EditorCommands.PlaceDefenceEntity), true);
            Close();
        }

        private void DeleteSelected()
        {
            int i = Selected();
            // The first door entry is the built-in "无" frame, which has no file.
            string file = i < 0 ? "" : side == MenKanType.UnKnown ? doors[i].FilePath : parts[i].FilePath;
            if (!File.Exists(file) || MessageBox.Show(this, "删除[" + list.Items[i].Text + "]?", Text, MessageBoxButtons.YesNo) != DialogResult.Yes) return;
            File.Delete(file);
            Reload();
        }

        private static string AskName(string name)
        {
            return Microsoft.VisualBasic.Interaction.InputBox("名称", "模板列表", name).Trim();
        }

        private void SaveDrawing()
        {
            string name = AskName(drawing.Name ?? "");
            if (name.Length == 0) return;
            drawing.Save(name + "防撞墙示意图.qkdat");
            Reload();
        }

        /// <summary>
        /// A picked outline (real lengths, lowest corner at the origin) becomes the frame of a new
        /// template for this side, saved where LoadAllFromFolder reads the side's templates.
        /// </summary>
        internal void SetPoints(IList<Point2d> points)
        {
            if (points == null || side == MenKanType.UnKnown) return;
            string name = AskName("");
            if (name.Length == 0) return;
            FigureList picked = new FigureList(side);
            picked.Frame = new KuangFigure(points.Select(p => p.ToPointf()).ToArray(), side);
            SaveTemplate(picked, name);
        }

        /// <summary>Saves t where LoadAllFromFolder reads the templates of its side (a mirrored template's new side).</summary>
        private void SaveTemplate(FigureList t, string name)
        {
            string folder = VerClass.StartupFolder + StringTable.GetString(1722) + t.Side.GetDescription();
            Directory.CreateDirectory(folder);
            t.Preview = t.CreateThumbnail();
            t.SaveToFile(Path.Combine(folder, name + t.Side.GetFileExp()));
            Reload();
        }
    }
}
