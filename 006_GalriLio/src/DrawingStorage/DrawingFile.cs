/*
 * Keeps DefenceEntity drawings as files in one folder under the startup folder and rebuilds them
 * as objects for a selection list. Each DrawingFile pairs an entity with a display name and a file
 * path. Save writes a fixed header text, a zero byte and the entity's own data, and Load reads
 * them back in that same order, rejecting files whose header differs. LoadAll builds the list from
 * every matching file, while DeleteByName and CopyFiles manage the folder's contents.
 */
using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GalriLio;
using Settings;

namespace DrawingStorage
{
    class DrawingFile
    {
        //选择的图元底层图元
        internal DefenceEntity Entity;
        internal string Name, FilePath;

        /// <summary>
        /// Folder used by Save, LoadAll and DeleteByName; Load's parameter of the same name hides
        /// this field inside Load.
        /// </summary>
        static readonly string path = $@"{VerClass.StartupFolder}\防撞墙示意图";

        internal DrawingFile()
        {
            Entity = null; Name = null; FilePath = "";
        }
        internal DrawingFile(DefenceEntity Ent)
        {
            Entity = null; Name = null; FilePath = "";
            // Stores the result of Ent.Copy() rather than Ent itself, after the same resets the
            // default constructor makes.
            Entity = (DefenceEntity)Ent.Copy();
        }

        /// <summary>
        /// Draws Entity onto a new white w by h bitmap, fitting its bounding box widened by 100
        /// units on every side into the whole image; Entity must be set, and the caller owns the
        /// returned bitmap.
        /// </summary>
        internal Bitmap RenderPreview(int w, int h)
        {
            SnowDraw T = new SnowDraw();
            Bitmap M = new Bitmap(w, h);

            Graphics g = Graphics.FromImage(M);
            g.Clear(Color.FromArgb(255, 255, 255));

            Bound3d B = Entity.BoundingBox();
            T.PrintingEntity(g, new List<Entity> { Entity }, B.LBPoint.To2d() + new Vector2d(-100, -100), B.RTPoint.To2d() + new Vector2d(100, 100),
                new Rectangle(0, 0, w, h), true, 0, 1f, 1f);

            g.Dispose();
            T.Dispose();
            return M;
        }

        internal void Save(string na)
        {
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);
            Name = na;
            // The name is used unchanged, so LoadAll's pattern lists the file only when the name
            // itself ends with the header suffix and the .qkdat extension.
            string file = path + "\\" + na;

            SnowFile T = new SnowFile();
            T.WriteText("防撞墙示意图", VerClass.TextEncoding);
            // Separator byte that Load skips with ReadByte; the write order here must match Load's
            // read order.
            T.WriteByte(0);
            Entity.WriteFiele(T);
            T.SaveFile(file);
            T.Close();

            FilePath = file;
        }

        internal static List<DrawingFile> LoadAll()
        {
            List<DrawingFile> F = new List<DrawingFile>();
            // The first entry is always a fixed placeholder holding a door entity at the origin,
            // so the list is never empty even when the folder is.
            F.Add(new DrawingFile{ Name = "无",  Entity = DefenceEntity.CreateDoorEntity(new Point2d())});

            if (!Directory.Exists(path)) Directory.CreateDirectory(path);
            DirectoryInfo info = new DirectoryInfo(path);

            List<FigureList> fig = new List<FigureList>();
            FileInfo[] info1 = info.GetFiles("*防撞墙示意图.qkdat");
            // Newest files by last write time come right after the placeholder.
            var r = info1.OrderByDescending(p => p.LastWriteTime).ToList();

            foreach (FileInfo f in r)
            {
                DrawingFile F1 = DrawingFile.Load(f.FullName);
                if (F1 != null)
                {
                    // Replace removes every occurrence of the extension text, leaving the display
                    // name.
                    F1.Name = f.Name.Replace(f.Extension, "");
                    F1.FilePath = f.FullName;
                    F.Add(F1);
                }
            }
            return F;
        }

        internal static bool DeleteByName(string n)
        {
            if (!Directory.Exists(path)) return false;
            string file = path + "\\" + n + "防撞墙示意图.qkdat";

            if (!File.Exists(file)) return false;
            File.Delete(file);
            return true;
        }

        //打开指定路径文件
        internal static DrawingFile Load(string path)
        {
            // Returns null for a missing file or for one whose leading text is not the header Save
            // writes.
            if (!File.Exists(path)) return null;

            SnowFile T = SnowFile.OpenFile(path);

            if (T.ReadText(VerClass.TextEncoding) != "防撞墙示意图") return null;

            DrawingFile F = new DrawingFile();

            T.ReadByte();

            F.Entity = new DefenceEntity();
            F.Entity.ReadFiele(T);

            T.Close();

            return F;
        }

        internal static void CopyFiles(string[] un, string path)
        {
            for (int i = 0; i < un.Length; i++)
            {
                // Files that Load rejects are skipped; path is joined to the file name with no
                // separator, so it must already end with one.
                if (Load(un[i]) == null) continue;
                FileInfo F = new FileInfo(un[i]); string a = path + F.Name;
                // Asks before overwriting an existing target; answering No leaves that file alone
                // and moves on to the next.
                if (File.Exists(a) && MessageBox.Show(UserSettings.Current.FindNewListForm(), "目标含有[" + F.Name + "]是否替换, 注: 防撞墙示意图只能用原版CAD. ", "替换确认",
                    MessageBoxButtons.YesNo) == DialogResult.No) continue;

                F.CopyTo(a, true);
            }
        }
    }
}
