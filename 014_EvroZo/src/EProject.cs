/*
 * Keeps a project's drawings in a list, adds drawings under unique names, saves them to one binary
 * file and loads them back. Saving fills two in-memory buffers: the body (drawing count, then each
 * drawing's data) is built first, because drawings add attachment strings to a shared list while
 * they write. The header (20 reserved bytes, version, default color, attachment list) is then
 * written to the file ahead of the body. Opening closes current drawings, reads the header,
 * rebuilds attachment paths and has each Drawing read itself; it may copy the file to a backup
 * folder and then raises AddDrawingEvent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Grand;
using Snow;

namespace EvroZo
{
    //工程
    public class EProject
    {
        //获取当前
        public static Func<EProject> GetCurrent;

        /// <summary>
        /// Null when constructed with isOld false, a list otherwise; OpenFile and OpenFileGJ always
        /// replace it with a new list.
        /// </summary>
        public List<Drawing> DrawingS;
        /// <summary>
        /// Raised, when set, after AddDrawing adds to the list and after a file has been loaded.
        /// </summary>
        public AddDrawingEvent AddDrawingEvent;

        /// <summary>
        /// When isOld is false, DrawingS stays null: AddDrawing then passes drawings to
        /// the FileCatalog, and CloseAll does nothing.
        /// </summary>
        public EProject(bool isOld)
        {
            if (isOld)
            {
                DrawingS = new List<Drawing>();
            }
            else
            {
                DrawingS = null;
            }
        }

        //名称是否已经使用了
        private bool IsNameUse(string n)
        {
            // Blank names count as used, so AddDrawing replaces them with a generated name.
            if (string.IsNullOrWhiteSpace(n)) { return true; }
            n = n.Trim();

            // Compares exactly against the trimmed name; the trimming does not reach the name
            // AddDrawing passes on.
            return DrawingS.FirstOrDefault(t => t.Name == n) != null;            
        }

        //添加图
        public void AddDrawing(string n, IList<Entity> es)
        {
            if (DrawingS == null)
            {
                // With no list, the drawing goes to the FileCatalog singleton, and no name check
                // or event happens.
                FileCatalog.Instance.Add(n, es);
            }
            else
            {
                // For example, with 3 drawings and a taken name, the new drawing is named "未命名4".
                if (IsNameUse(n)) { n = "未命名" + (DrawingS.Count + 1); }
                DrawingS.Add(new Drawing(this, n, es));
                if (AddDrawingEvent != null) { AddDrawingEvent(); }
            }
        }

        //保存
        public void SaveFile(string path)
        {
            try
            {
                SnowFile inFile = new SnowFile();

                //写系统头
                byte[] bs = new byte[20];
                // Twenty zero bytes fill the reserved header area.
                inFile.Write(bs);

                //写版本号
                inFile.WriteInt32(1);

                //写默认颜色
                inFile.WriteColor(Entity.DefaultColor);

                //写文件主体
                SnowFile outFile = new SnowFile();
                outFile.WriteInt32(DrawingS.Count);
                // Each Drawing.WriteFile may append attachment strings here, so the list is
                // complete only after the loop.
                List<string> l = new List<string>();
                for (int i = 0; i < DrawingS.Count; i++)
                {
                    DrawingS[i].WriteFile(outFile, l);
                }

                //写文件附件
                inFile.WriteInt32(l.Count);
                for (int i = 0; i < l.Count; i++)
                {
                    inFile.WriteString(l[i]);
                }

                // FileMode.Create truncates any existing file; the header buffer is written before
                // the body buffer.
                using (FileStream fs = new FileStream(path, FileMode.Create))
                {
                    inFile.WriteTo(fs);
                    outFile.WriteTo(fs);
                }
                outFile.Close();
                inFile.Close();
            }
            catch
            {
                // Any exception in the block shows this same message and is swallowed; the caller
                // sees no error.
                MessageBox.Show("当前文件已经打开\r\n请先关闭", "错误");
            }
        }

        //打开文件
        public void OpenFile(string path)
        {
            int i;

            // Existing drawings are closed before the list is replaced.
            if (DrawingS != null)
            {
                for (i = 0; i < DrawingS.Count; i++) { DrawingS[i].Close(); }
            }
            DrawingS = new List<Drawing>();

            SnowFile inFile = SnowFile.OpenFile(path);

            //读取版本号
            int v = inFile.ReadInt16();
            // Reads a 16-bit value at the start of the file; anything but 0 aborts before any
            // drawing is read.
            if (v != 0) { throw new ArgumentException("升级用户将在稍后推出新的版本"); }

            //跳过系统头
            inFile.Position = 20;

            //读取默认配色
            int l = inFile.ReadInt32();
            // The count acts as a flag: only a positive value means a color follows.
            if (l > 0) { Entity.DefaultColor = inFile.ReadColor(); }

            //读取附件
            l = inFile.ReadInt32();
            List<string> fl = new List<string>();
            string s;
            for (i = 0; i < l; i++)
            {
                s = inFile.ReadString();
                // Marked paths are rewritten to begin with one separator ([NET]) or two ([UNC]);
                // after the first rewrite the string starts with a separator, so the second check
                // no longer matches it.
                if (s.StartsWith("[NET]"))
                {
                    s = Path.DirectorySeparatorChar + s.Substring(8);
                }
                if (s.StartsWith("[UNC]"))
                {
                    s = Path.DirectorySeparatorChar.ToString() + Path.DirectorySeparatorChar + s.Substring(7);
                }
                fl.Add(s);
            }

            // Number of drawings stored in the body.
            l = inFile.ReadInt32();

            int num = 0;
            for (int i2 = 0; i2 < l; i2++)
            {
                Drawing d = new Drawing(this);
                // ReadFile returns null on success; on error the exception leaves DrawingS holding
                // the drawings read so far, and no event is raised.
                string err = d.ReadFile(inFile, fl);
                if (err != null) { throw new ArgumentException(err); }
                num += d.EntityS.Count;
                DrawingS.Add(d);
            }

            // The backup is made only when the entities across all drawings total more than 10,
            // e.g. 6 and 5 give 11.
            if (DrawingS.Count > 0 && num > 10)
            {
                // The backup goes under the startup folder, named file name + timestamp +
                // extension, and overwrites a same-named copy.
                string dp = Application.StartupPath + "\\filebck";
                if (!Directory.Exists(dp)) { Directory.CreateDirectory(dp); }
                dp = dp + "\\" + Path.GetFileNameWithoutExtension(path);
                dp = dp + DateTime.Now.ToString("yyyy-MM-dd HH：mm：ss") + Path.GetExtension(path);
                File.Copy(path, dp, true);
            }

            if (AddDrawingEvent != null) { AddDrawingEvent(); }
        }

        //打开文件
        public void OpenFileGJ(string path)
        {
            int i;

            if (DrawingS != null)
            {
                for (i = 0; i < DrawingS.Count; i++) { DrawingS[i].Close(); }
            }
            // Same steps as OpenFile; only the message for a nonzero version differs.
            DrawingS = new List<Drawing>();

            SnowFile inFile = SnowFile.OpenFile(path);

            //读取版本号
            int v = inFile.ReadInt16();
            if (v != 0) { throw new ArgumentException("不能打开"); }

            //跳过系统头
            inFile.Position = 20;

            //读取默认配色
            int l = inFile.ReadInt32();
            if (l > 0) { Entity.DefaultColor = inFile.ReadColor(); }

            //读取附件
            l = inFile.ReadInt32();
            List<string> fl = new List<string>();
            string s;
            for (i = 0; i < l; i++)
            {
                s = inFile.ReadString();
                if (s.StartsWith("[NET]"))
                {
                    s = Path.DirectorySeparatorChar + s.Substring(8);
                }
                if (s.StartsWith("[UNC]"))
                {
                    s = Path.DirectorySeparatorChar.ToString() + Path.DirectorySeparatorChar + s.Substring(7);
                }
                fl.Add(s);
            }

            l = inFile.ReadInt32();

            int num = 0;
            for (int i2 = 0; i2 < l; i2++)
            {
                Drawing d = new Drawing(this);
                string err = d.ReadFile(inFile, fl);
                if (err != null) { throw new ArgumentException(err); }
                num += d.EntityS.Count;
                DrawingS.Add(d);
            }

            if (DrawingS.Count > 0 && num > 10)
            {
                string dp = Application.StartupPath + "\\filebck";
                if (!Directory.Exists(dp)) { Directory.CreateDirectory(dp); }
                dp = dp + "\\" + Path.GetFileNameWithoutExtension(path);
                dp = dp + DateTime.Now.ToString("yyyy-MM-dd HH：mm：ss") + Path.GetExtension(path);
                File.Copy(path, dp, true);
            }

            if (AddDrawingEvent != null) { AddDrawingEvent(); }
        }

        //关闭所有
        public void CloseAll()
        {
            // Nothing to close when drawings go to the FileCatalog.
            if (DrawingS == null) { return; }

            for (int i = 0; i < DrawingS.Count; i++) { DrawingS[i].Close(); }
        }
    }
}
