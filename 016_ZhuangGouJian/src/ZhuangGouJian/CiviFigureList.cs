/*
 * Holds one stirrup-section drawing: a frame outline, two rulers, and lists of vertical bars,
 * well-grid bars, stirrups, ruler figures and lines, all reachable through one flat index. Add,
 * Remove and the indexer send each figure to its own list and set the figure's back-reference to
 * this collection. initPoints moves the frame edges and the bar and stirrup vertices together,
 * then sets NeedInit so GetDm recomputes its anchor indices. The collection saves to and loads
 * from a binary file: a header text, a BMP preview, then a versioned body. CopyFigure reuses that
 * body format in memory, and static helpers load, delete and copy model files in the application
 * folder.
 */
using DrawingDefaults;
using GeometryUtils;
using Grand;
using Markers;
using Rain;
using StringTable;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using WallSnapping;

namespace ZhuangGouJian
{
    /// <summary>
    /// CiviFigure集合
    /// </summary>
    public class CiviFigureList : Forming.FigureCollection
    {

        #region 属性 / 变量

        /// <summary>
        /// 对应表尺图
        /// </summary>
        BiaoChiFigure TopFigure = null;

        /// <summary>
        /// 对应表尺图
        /// </summary>
        BiaoChiFigure BottomFigure = null;

        /// <summary>
        /// 框线图元素
        /// </summary>
        internal KuangFigure KuangFigure = new KuangFigure();

        /// <summary>
        /// 立筋集合
        /// </summary>
        internal List<LiJinFigure> liJins = new List<LiJinFigure>();

        /// <summary>
        /// 立筋集合
        /// </summary>
        internal List<LiJinJJFigure> liJinJJs = new List<LiJinJJFigure>();

        /// <summary>
        /// 箍筋集合
        /// </summary>
        internal List<GuJinFigure> guJins = new List<GuJinFigure>();

        /// <summary>
        /// 表尺集合
        /// </summary>
        List<BiaoChiDrawFigure> biaoChiForDraws = new List<BiaoChiDrawFigure>();

        /// <summary>
        /// 线集合
        /// </summary>
        List<LineFigure> lineForDraws = new List<LineFigure>();

        /// <summary>
        /// 是否重新进行初始化
        /// </summary>
        internal bool NeedInit = false;

        /// <summary>
        /// 模型的名称
        /// </summary>
        internal string ModelName;

        /// <summary>
        /// Set from the file name, without DefaultLabel, by LoadModels, and copied by CopyFigure.
        /// IsSame compares it first. WriteFile never writes it.
        /// </summary>
        internal string Id;

        /// <summary>
        /// 填充文字
        /// </summary>
        internal string Content = ResourceStrings.phdteOv8Jp(3798);

        /// <summary>
        /// 图片
        /// </summary>
        internal Bitmap Img = null;

        /// <summary>
        /// 是否在进行打印
        /// </summary>
        internal bool IsPrint = false;

        /// <summary>
        /// 锚固: anchorage text of the line profile (ProLineEntity) using this list; not written to the file.
        /// </summary>
        internal string Anchorage;

        #endregion

        #region 构造函数 / 初始化

        /// <summary>
        /// With no points the frame is a 300 by 300 square from (0,0) to (300,0). Otherwise each
        /// Point2d is converted to a Pointf in the given order.
        /// </summary>
        internal CiviFigureList(IList<Grand.Point2d> points = null)
        {
            // Only this constructor creates the two rulers (true for top, false for bottom), and
            // Clear only resets their splits. So indexer slots 0 and 1 always return a ruler.
            TopFigure = new BiaoChiFigure(true, this);
            BottomFigure = new BiaoChiFigure(false, this);
            KuangFigure = new KuangFigure();
            var pfs = points == null ? new Grand.Pointf[4] {
                new Grand.Pointf(0,0),
                new Grand.Pointf(0,300),
                new Grand.Pointf(300,300),
                new Grand.Pointf(300,0)
            } : points.Select(F => GeometryHelpers.ToPointf(F)).ToArray();
            // Going through Add, not a plain assignment, replaces the blank frame made just above
            // and also sets the new frame's Group to this list.
            this.Add(new KuangFigure(pfs));
        }

        #endregion

        #region 封装属性访问 / 元素操作

        /// <summary>
        /// 返回图元素
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public Forming.Figure this[int i]
        {
            // Flat order: 0 top ruler, 1 bottom ruler, 2 frame, then lines, vertical bars,
            // stirrups, ruler figures and well-grid bars. Example: with 2 lines and 3 bars, index
            // 6 becomes 3 after subtracting 3, which is not below 2. It then becomes 1, which is
            // below 3, so the result is liJins[1].
            get
            {
                if (i == 0) return TopFigure;
                if (i == 1) return BottomFigure;
                if (i == 2) return KuangFigure;
                i -= 3;
                if (i < lineForDraws.Count) return lineForDraws[i];
                i -= lineForDraws.Count;
                if (i < liJins.Count) return liJins[i];
                i -= liJins.Count;
                if (i < guJins.Count) return guJins[i];
                i -= guJins.Count;
                if (i < biaoChiForDraws.Count) return biaoChiForDraws[i];
                i -= biaoChiForDraws.Count;
                if (i < liJinJJs.Count) return liJinJJs[i];
                // Reached when the index is past the last well-grid bar.
                throw new Exception(ResourceStrings.phdteOv8Jp(3808));
            }
        }

        /// <summary>
        /// 集合的数量
        /// </summary>
        public int Count
        {
            // The two rulers always count. The frame adds one only when it is not null, so after
            // Clear the count is 2.
            get { return (KuangFigure == null ? 0 : 1) + liJinJJs.Count + liJins.Count + 2 + guJins.Count + biaoChiForDraws.Count + lineForDraws.Count; }
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="e"></param>
        public void Add(Forming.Figure e)
        {
            // The count is taken before any branch adds. If no branch matched, the count is
            // unchanged and the figure type is rejected.
            int count = Count;
            if (e is BiaoChiDrawFigure)
            {
                var ee = (BiaoChiDrawFigure)e;
                ee.OwnerList = this;
                biaoChiForDraws.Add(ee);
            }
            else if (e is KuangFigure)
            {
                var ee = (KuangFigure)e;
                ee.Group = this;
                // Only one frame is kept. Adding another replaces the previous one instead of
                // appending it.
                KuangFigure = ee;
            }
            else if (e is GuJinFigure)
            {
                var ee = (GuJinFigure)e;
                ee.ParentList = this;
                guJins.Add(ee);
            }
            else if (e is LiJinFigure)
            {
                var ee = (LiJinFigure)e;
                ee.Group = this;
                liJins.Add(ee);
            }
            else if (e is LineFigure)
            {
                var ee = (LineFigure)e;
                ee.AttachedLinks = this;
                lineForDraws.Add(ee);
            }
            else if (e is LiJinJJFigure)
            {
                var ee = (LiJinJJFigure)e;
                ee.Constraints = this;
                liJinJJs.Add(ee);
            }
            else if (count == Count) throw new Exception(ResourceStrings.phdteOv8Jp(3824));
        }

        /// <summary>
        /// 添加范围
        /// </summary>
        /// <param name="es"></param>
        public void AddRange(IList<Forming.Figure> es)
        {
            // Figures are added one at a time. If an unsupported figure throws, the ones before it
            // stay added.
            foreach (var e in es) Add(e);
        }

        /// <summary>
        /// 清空图元素
        /// </summary>
        public void Clear()
        {
            // Setting the frame to null drops the count to 2, which GetDm treats as an empty
            // drawing. The rulers keep their objects but lose their splits.
            KuangFigure = null;
            liJins.Clear();
            liJinJJs.Clear();
            guJins.Clear();
            biaoChiForDraws.Clear();
            TopFigure.ResetSplits();
            BottomFigure.ResetSplits();
            lineForDraws.Clear();
        }

        /// <summary>
        /// 遍历元素
        /// </summary>
        /// <param name="f"></param>
        public void ForEach(Func<Forming.Figure, bool> f)
        {
            // The count is read once before the loop. The bool that f returns is ignored, so every
            // item is visited.
            int count = this.Count;
            for (int i = 0; i < count; i++)
            {
                var item = this[i];
                f(item);
            }
        }

        /// <summary>
        /// 移除元素
        /// </summary>
        /// <param name="e"></param>
        public void Remove(Forming.Figure e)
        {
            // The frame cannot be removed this way, and the two rulers are ignored without error.
            // Any other unknown type throws.
            if (e is KuangFigure) return;
            if (e is BiaoChiDrawFigure)
            {
                biaoChiForDraws.Remove((BiaoChiDrawFigure)e);
            }
            else if (e is GuJinFigure)
            {
                guJins.Remove((GuJinFigure)e);
            }
            else if (e is LiJinFigure)
            {
                liJins.Remove((LiJinFigure)e);
            }
            else if (e is LiJinJJFigure)
            {
                liJinJJs.Remove((LiJinJJFigure)e);
            }
            else if (e is LineFigure)
            {
                lineForDraws.Remove((LineFigure)e);
            }
            else if (e is BiaoChiFigure)
            {

            }
            else throw new Exception(ResourceStrings.phdteOv8Jp(3842));
        }
        #endregion

        #region 函数封装

        /// <summary>
        /// 获取描点
        /// </summary>
        internal int[] GetDm(int[] threedm, bool isError, ref List<BiaoChi> bcs, ref int mny)
        {
            // A cached index array is returned unchanged unless initPoints or SetGuJinBc has set
            // NeedInit since.
            if (threedm != null && !NeedInit) return threedm;
            else if (Count == 2) return null;
            else
            {
                //先获取实际的描点
                List<int> pds = new List<int>();
                // The caller's list is replaced with a new empty list and is not filled here.
                bcs = new List<BiaoChi>();
                // The same frame geometry is scanned twice from index 0, once with isError and
                // once with its negation. The first pass gives the returned indices.
                KuangFigure.Geometry.CollectUniqueIndices(0, pds, isError);
                List<int> ptXKJD = new List<int>();
                KuangFigure.Geometry.CollectUniqueIndices(0, ptXKJD, !isError);
                // The second pass must yield at least one index, because its first entry is
                // written to mny.
                mny = ptXKJD[0];

                return pds.ToArray();
            }
        }

        /// <summary>
        /// 初始化框线
        /// </summary>
        /// <param name="pdzt"></param>
        /// <param name="n"></param>
        /// <param name="kx"></param>
        /// <param name="jd"></param>
        internal void initPoints(int pdzt, int n, int kx, bool jd)
        {
            // With no frame nothing moves, and NeedInit stays unchanged.
            if (KuangFigure == null) return;
            NeedInit = true;
            //先获取LiJin的数据
            List<AnnotatedPoint> pdsj = new List<AnnotatedPoint>();
            // Vertices of all bars, grid bars and stirrups are gathered into one list, so the
            // frame edges below can carry them along.
            for (int i = 0; i < liJins.Count; i++) liJins[i].CopyVerticesTo(pdsj);
            for (int i = 0; i < liJinJJs.Count; i++) liJinJJs[i].CollectVertices(pdsj);
            for (int i = 0; i < guJins.Count; i++) guJins[i].CollectVertices(pdsj);
            // jd chooses a horizontal shift (1,0); otherwise the shift is vertical (0,1).
            var dx = jd ? 1 : 0;
            var dy = jd ? 0 : 1;
            bool now = dy < 0 || dx < 0;
            // The shift length is kx minus (n minus pdzt). Example: pdzt=2, n=5, kx=10 gives
            // 10-3=7, so jd=true gives the vector (7,0).
            var ep = new Vectorf(dx, dy) * (kx - (n - pdzt));
            var jkbdzs = new List<WallSegment>();
            // The frame fills jkbdzs with the edge segments affected by this change.
            KuangFigure.OffsetEdge(pdzt, n, kx, jd, jkbdzs);
            foreach (var pt in pdsj)
            {
                // Distance is reset so that no attachment left from an earlier call carries over.
                pt.Distance = -1;
                foreach (var bz in jkbdzs)
                {
                    // Each point attaches to the first segment that accepts it within 45 minus
                    // that segment's tolerance. Later segments are not tried.
                    if (bz.TryAttach(pt, 45 - bz.Tolerance)) break;
                }
            }

            foreach (var bz in jkbdzs)
            {
                // Segments are moved only after every point has been attached, so the attached
                // points move with their segment ends.
                bz.ShiftEnds(pdzt, n, kx, ep, now, jd);
            }

            // Each figure rebuilds its layout from its moved vertices.
            foreach (var sz in liJins) sz.Model.RefreshLayout(false);
            foreach (var sz in liJinJJs) sz.Body.UpdateOrientation(false);
            foreach (var sz in guJins) sz.Polyline.Reposition(false);
        }

        /// <summary>
        /// 设置箍筋表尺
        /// </summary>
        internal void SetGuJinBc(int d, string Dm, bool t)
        {
            if (KuangFigure == null) return;
            // t picks the first marker array of the frame geometry; otherwise the second is used.
            BiaoChi[] bcs = t ? KuangFigure.Geometry.FirstMarkers : KuangFigure.Geometry.SecondMarkers;
            // A missing array or an index d past its end is ignored, and NeedInit stays unchanged.
            if (bcs == null || bcs.Length <= d) return;
            NeedInit = true;
            // The string is converted through BiaoChi's explicit cast and stored in place in the
            // frame's array.
            bcs[d] = (BiaoChi)Dm;
        }

        /// <summary>
        /// 画线
        /// </summary>
        /// <param name="m"></param>
        internal void DrawLines(Forming.Monitor m)
        {
            // All three kinds of guide line are drawn in the grid color.
            m.SetColor(DrawingSettings.GridColor);
            foreach (var sz in liJins) sz.DrawSpokes(m);
            foreach (var sz in liJinJJs) sz.DrawLin(m);
            foreach (var sz in guJins) sz.DrawClosingLine(m);
        }

        /// <summary>
        /// 获取元素集合
        /// </summary>
        /// <returns></returns>
        internal List<Forming.Figure> GetList()
        {
            // Only the frame, vertical bars, grid bars and stirrups are listed. Rulers, lines and
            // ruler figures are left out.
            List<Forming.Figure> l = new List<Forming.Figure>();
            l.Add(KuangFigure);
            l.AddRange(liJins);
            l.AddRange(liJinJJs);
            l.AddRange(guJins);
            return l;
        }

        /// <summary>
        /// 获取图形
        /// </summary>
        /// <returns></returns>
        internal Bitmap GetImg(int w = 140, int h = 140)
        {
            List<Forming.Figure> l = new List<Forming.Figure>();
            l.Add(KuangFigure);
            l.AddRange(liJins);
            l.AddRange(liJinJJs);
            l.AddRange(guJins);
            // IsPrint is true only while Photograph renders the same four kinds of figure into a w
            // by h bitmap (140 by 140 by default).
            IsPrint = true;
            var img = Forming.Monitor.Photograph(l,w, h);
            IsPrint = false;
            return img;
        }

        internal List<int> GetLjList()
        {
            List<int> pts = new List<int>();
            // Collects the X coordinate of every point of every vertical bar model, in list order
            // and then point order.
            liJins.ForEach(F => pts.AddRange(F.Model.Points.Select(P => P.X).ToList()));
            return pts;
        }

        /// <summary>
        /// 保存文件
        /// </summary>
        /// <param name="a"></param>
        internal void SaveFile(string a)
        {
            // The file layout is a header text, an Int32 byte length, the BMP preview bytes, and
            // then the body from WriteFile.
            Grand.FStream fs = new Grand.FStream();
            //写入文件头
            fs.WriteText(ResourceStrings.phdteOv8Jp(3860), DrawingSettings.TextEncoding);
            //把预览图片写进去
            using (var ms = new MemoryStream())
            {
                // Img must already hold a preview image before saving.
                Img.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                var bts = ms.ToArray();
                fs.WriteInt32(bts.Length);
                fs.Write(bts);
            }
            //写入文件数据
            WriteFile(fs);
            fs.SaveFile(a);
        }

        /// <summary>
        /// 写入
        /// </summary>
        /// <param name="fs"></param>
        internal void WriteFile(Grand.FStream fs)
        {
            //写入版本号
            fs.WriteByte(1);
            //写入标记
            fs.WriteText(Content, DrawingSettings.TextEncoding);
            //写入框线
            KuangFigure.WriteFile(fs);
            //写入立筋
            GeometryHelpers.WriteObjectList(fs, liJins.Select(F => (IFileObject)F).ToList());
            //写入箍筋
            GeometryHelpers.WriteObjectList(fs, guJins.Select(F => (IFileObject)F).ToList());
            //写入立筋井字
            GeometryHelpers.WriteObjectList(fs, liJinJJs.Select(F => (IFileObject)F).ToList());
        }

        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        internal static CiviFigureList OpenFile(string path)
        {
            // A new default list is created, and ReadFile below replaces its frame and lists.
            Grand.FStream fs = Grand.FStream.OpenFile(path);
            CiviFigureList data = new CiviFigureList();
            string flag = fs.ReadText(DrawingSettings.TextEncoding);
            // The header is compared with its expected text. Any other file gives null without
            // reading further.
            if (flag != ResourceStrings.phdteOv8Jp(3886)) return null;
            int len = fs.ReadInt32();
            // The length prefix written by SaveFile tells how many BMP bytes to read.
            byte[] buffer = new byte[len];
            fs.Read(buffer, len);
            using (var ms = new MemoryStream(buffer))
            {
                using (var loaded = new Bitmap(ms))
                {
                    // The image is copied into a new Bitmap, so it no longer depends on the memory
                    // stream that is disposed here.
                    data.Img = new Bitmap(loaded);
                }
            }
            //读取数据
            data.ReadFile(fs);
            fs.Close();
            return data;
        }

        /// <summary>
        /// 读取
        /// </summary>
        /// <param name="fs"></param>
        internal void ReadFile(Grand.FStream fs)
        {
            // The body is read in WriteFile's order: version byte, Content, frame, bars, stirrups,
            // then grid bars. Version 0 bodies stop before the grid bars.
            var Version = fs.ReadByte();
            //读取标记
            Content = fs.ReadText(DrawingSettings.TextEncoding);
            //读取预览框线
            KuangFigure = fs.ReadObject<KuangFigure>();

            liJins = GeometryHelpers.ReadObjectList<LiJinFigure>(fs).ToList();
            guJins = GeometryHelpers.ReadObjectList<GuJinFigure>(fs).ToList();
            // For a version 0 body the grid-bar list is left as it was.
            if (Version > 0)
                liJinJJs = GeometryHelpers.ReadObjectList<LiJinJJFigure>(fs).ToList();
            // Deserialized figures get their back-references to this list here, the same ones Add
            // sets.
            KuangFigure.Group = this;
            liJins.ForEach(F => F.Group = this);
            liJinJJs.ForEach(F => F.Constraints = this);
            guJins.ForEach(F => F.ParentList = this);
        }

        /// <summary>
        /// 复制一个图
        /// </summary>
        /// <returns></returns>
        internal CiviFigureList CopyFigure()
        {
            // The copy is made by writing the body to an in-memory stream and reading it back from
            // position 0, so the preview image is not copied.
            Grand.FStream fs = new Grand.FStream();
            WriteFile(fs);
            fs.Position = 0;
            // The default square frame from the constructor is replaced by the frame read below.
            var zgj = new CiviFigureList(null);
            zgj.ReadFile(fs);
            fs.Close();
            // ModelName and Id are not part of the body, so they are copied by hand.
            zgj.ModelName = ModelName;
            zgj.Id = Id;
            return zgj;
        }

        /// <summary>
        /// 保存文件
        /// </summary>
        /// <param name="eimage"></param>
        internal void SaveData(Grand.EImage eimage)
        {
            // The frame is drawn as a closed black polyline through each point's start, with a
            // zero width for each point.
            eimage.SetColor(System.Drawing.Color.Black);
            //保存框线
            eimage.DrawLines(KuangFigure.Geometry.Points.Select(I => I.start).ToList(),
                KuangFigure.Geometry.Points.Select(I => 0f).ToList(), true);
            //保存箍筋
            for (int i = 0; i < guJins.Count; i++)
            {
                var guj = guJins[i];
                // Stirrup nodes get their start and end markers added before drawing. They are
                // drawn 2 wide, and the width is then set back to 1.
                var pts = guj.Polyline.Nodes.Select(f => new Pointf(f.X, f.Y))
                    .ToArray();
                pts = guj.Polyline.ApplyStartMarker(pts);
                pts = guj.Polyline.ApplyEndMarker(pts);
                eimage.LineWidth(2);
                eimage.DrawLines(pts, pts.Select(f => 0f).ToList(), false);
                eimage.LineWidth(1);

                var ls = guj.Polyline.GetLabelLine();//角度线

                eimage.DrawLine((float)ls[0].X, (float)ls[0].Y, (float)ls[1].X, (float)ls[1].Y);
                // A leader joins the anchor to one end of the label line, chosen by LabelOnRight.
                Grand.Point2d pt3 = ls[guj.Polyline.LabelOnRight ? 0 : 1];
                eimage.DrawLine((float)guj.Polyline.GetAnchor().X, (float)guj.Polyline.GetAnchor().Y, (float)pt3.X, (float)pt3.Y);

                pt3 = ls[0].Mid(ls[1]);
                // The stirrup text sits 10 units below the midpoint of the label line.
                Rain.TextStyle.DrawString(eimage, guj.Polyline.GetText(), new Pointf(pt3.X, pt3.Y + 10), (float)DrawingSettings.DefaultTextHeight, 0, 0.7f, 1);
            }
            //保存立筋
            for (int i = 0; i < liJins.Count; i++)
            {
                var guj = liJins[i].Model;
                for (int j = 0; j < guj.Points.Length; j++)
                {
                    var ddd = guj.Points[j].ToPointf();
                    // Each bar point is drawn as a filled circle of size 12.
                    eimage.FillCircle(new Pointf(ddd.X, ddd.Y), 12);
                }
                var ls = guj.GetAnchorLine();//左右描点
                eimage.DrawLine((float)ls[0].X, (float)ls[0].Y, (float)ls[1].X, (float)ls[1].Y);

                // Spokes join every bar point to one end of the anchor line, chosen by m_IsLeft.
                // The label sits 20 units past the midpoint.
                var pt1 = GeometryHelpers.ToPointf(ls[guj.m_IsLeft ? 0 : 1]);
                foreach (var sz in guj.Points) eimage.DrawLine(pt1.X, pt1.Y, sz.ToPointf().X, sz.ToPointf().Y);

                var pt2 = ls[0].Mid(ls[1]);
                Rain.TextStyle.DrawString(eimage, guj.GetLabelText(), new Pointf(pt2.X, pt2.Y + 20), (float)DrawingSettings.DefaultTextHeight, 0, 0.7f, 1);
            }
            //保存立筋井字
            for (int i = 0; i < liJinJJs.Count; i++)
            {
                var guj = liJinJJs[i].Body;
                // JJ is the spacing of the circles drawn between the two end nodes. Zero or less
                // draws only the ends.
                var Num = guj.Style.JJ;
                eimage.FillCircle(guj.StartNode.ToPointf(), 8);
                eimage.FillCircle(guj.EndNode.ToPointf(), 12);
                if (Num > 0)
                {
                    var pt = guj.StartNode.ToPoint2d();
                    Grand.Vector2d v = (guj.EndNode.ToPoint2d() - pt).Normal();
                    // v is the unit direction, so a is the start-to-end length. Example: length
                    // 100 and spacing 30 give circles at 30, 60 and 90, then a=10 stops the loop.
                    double a = v * (guj.EndNode.ToPoint2d() - pt);
                    v *= Num;
                    while (a > Num)
                    {
                        pt = pt + v;
                        eimage.FillCircle(new Pointf((float)pt.X, (float)pt.Y), 8);
                        a -= Num;
                    }
                }

                var ls = guj.GetArrowPoints();//左右描点
                eimage.DrawLine((float)ls[0].X, (float)ls[0].Y, (float)ls[1].X, (float)ls[1].Y);

                // Both end nodes are joined to the end of the arrow line chosen by IsFlipped.
                var pt2 = ls[guj.IsFlipped ? 0 : 1];
                eimage.DrawLine(guj.StartNode.X, guj.StartNode.Y, (float)pt2.X, (float)pt2.Y);
                eimage.DrawLine(guj.EndNode.X, guj.EndNode.Y, (float)pt2.X, (float)pt2.Y);

                pt2 = ls[0].Mid(ls[1]);
                Rain.TextStyle.DrawString(eimage, guj.GetLabelText(), new Pointf(pt2.X, pt2.Y + 20), (float)DrawingSettings.DefaultTextHeight, 0, 0.7f, 1);
            }
        }

        #endregion

        #region 静态函数-文件读取

        internal static List<CiviFigureList> LoadModels()
        {
            // The model folder under AppFolder is created if it is missing, so an empty list is
            // returned instead of an error.
            var Root = DrawingSettings.AppFolder + ResourceStrings.phdteOv8Jp(3912);
            if (!Directory.Exists(Root)) Directory.CreateDirectory(Root);
            var Di = new DirectoryInfo(Root);
            List<CiviFigureList> fls = new List<CiviFigureList>();
            // Matching files are opened newest first, by last write time, so the returned list
            // keeps that order.
            foreach (var fl in Di.GetFiles(ResourceStrings.phdteOv8Jp(3918) + DrawingSettings.DefaultLabel).OrderByDescending(F => F.LastWriteTime).ToList())
            {
                // Files whose header does not match give null and are skipped.
                var civ = OpenFile(fl.FullName);
                if (civ != null)
                {
                    civ.ModelName = fl.FullName;
                    // Id is the file name with DefaultLabel removed. It is the form DeleteModel
                    // expects as its name argument.
                    civ.Id = fl.Name.Replace(DrawingSettings.DefaultLabel, "");
                    fls.Add(civ);
                }
            }
            return fls;
        }

        internal static bool DeleteModel(string paths)
        {
            // Returns false without deleting when the folder or the file is missing, and true once
            // the file is deleted.
            if (!Directory.Exists(DrawingSettings.AppFolder)) return false;
            var path = DrawingSettings.AppFolder + ResourceStrings.phdteOv8Jp(3924) + paths + DrawingSettings.DefaultLabel;
            if (!File.Exists(path)) return false;
            File.Delete(path);
            return true;
        }
        #endregion

        #region 静态函数-右键菜单
        /// <summary>
        /// 对文件进行批量复制
        /// </summary>
        /// <param name="paths"></param>
        internal static void CopyFiles(string[] paths, string path)
        {
            // An open, undisposed AirNode form is needed as the owner of the overwrite prompt.
            // Without one nothing is copied.
            System.Windows.Forms.Form form1 = null;
            foreach (System.Windows.Forms.Form f in System.Windows.Forms.Application.OpenForms)
            {
                if (f is AirNode && !f.IsDisposed) { form1 = f; break; }
            }
            if (form1 == null) return;
            for (int i = 0; i < paths.Length; i++)
            {
                var p = paths[i];
                // A file with the model suffix is copied only if OpenFile can read its header.
                if (p.EndsWith(ResourceStrings.phdteOv8Jp(3930)))
                {
                    FileInfo fl = new FileInfo(paths[i]);
                    if (OpenFile(paths[i]) == null) continue;
                    var p2 = path + fl.Name;
                    // When the target exists, answering No skips that file. Otherwise it is
                    // overwritten.
                    if (File.Exists(p2) && System.Windows.Forms.MessageBox.Show(form1, ResourceStrings.phdteOv8Jp(3944) + fl.Name + ResourceStrings.phdteOv8Jp(3950), ResourceStrings.phdteOv8Jp(3976), System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No) continue;
                    fl.CopyTo(p2, true);
                }
                else if (Directory.Exists(p))
                {
                    // For a folder, a same-named subfolder is created under the target path.
                    DirectoryInfo dir = new DirectoryInfo(p);
                    var dir2 = path + dir.Name;
                    if (!Directory.Exists(dir2)) Directory.CreateDirectory(dir2);
                    List<string> pss = new List<string>();
                    // Only matching files directly inside the folder are passed on, newest first,
                    // so the recursive call copies files and does not descend further.
                    foreach (var d in dir.GetFiles(ResourceStrings.phdteOv8Jp(3992) + DrawingSettings.DefaultLabel).OrderByDescending(F => F.LastWriteTime).ToList())
                        pss.Add(d.FullName);
                    // The recursive call uses the new subfolder plus a separator text as its
                    // target path.
                    CopyFiles(pss.ToArray(), dir2 + ResourceStrings.phdteOv8Jp(3998));
                }
            }
        }
        #endregion

        /// <summary>
        /// 判断两个对象是否是一致的，不会判断位置，比如，框线翻转了，但是不会判断，因为方向会影响到一切
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        internal bool IsSame(CiviFigureList a)
        {
            // Id, Content, the three list counts and the frame must match before any element is
            // compared.
            if (Id != a.Id) return false;
            if (Content != a.Content) return false;
            if (liJins.Count != a.liJins.Count) return false;
            if (liJinJJs.Count != a.liJinJJs.Count) return false;
            if (guJins.Count != a.guJins.Count) return false;
            if (!KuangFigure.IsSameAs(a.KuangFigure)) return false;
            int count = liJins.Count;
            // il holds the indices in a that are already matched, so each element of a pairs with
            // at most one element here.
            List<int> il = new List<int>();
            for (int i = 0; i < count; i++)
            {
                var index = -1;
                for (int j = 0; j < count; j++)
                {
                    if (il.IndexOf(j) != -1) continue;
                    if (!liJins[i].IsSameAs(a.liJins[j])) continue;
                    index = j;
                    break;
                }
                // Matching is greedy: the first unused equal element is taken. If any element
                // finds no partner, the lists differ.
                if (index == -1) return false;
                il.Add(index);
            }

            // The grid bars use the same one-to-one matching, with MatchesGeometry as the equality
            // test.
            count = liJinJJs.Count;
            il = new List<int>();
            for (int i = 0; i < count; i++)
            {
                var index = -1;
                for (int j = 0; j < count; j++)
                {
                    if (il.IndexOf(j) != -1) continue;
                    if (!liJinJJs[i].MatchesGeometry(a.liJinJJs[j])) continue;
                    index = j;
                    break;
                }
                if (index == -1) return false;
                il.Add(index);
            }

            // The stirrups use the same one-to-one matching, with IsSameShape as the equality
            // test.
            count = guJins.Count;
            il = new List<int>();
            for (int i = 0; i < count; i++)
            {
                var index = -1;
                for (int j = 0; j < count; j++)
                {
                    if (il.IndexOf(j) != -1) continue;
                    if (!guJins[i].IsSameShape(a.guJins[j])) continue;
                    index = j;
                    break;
                }
                if (index == -1) return false;
                il.Add(index);
            }

            return true;
        }
    }

}
