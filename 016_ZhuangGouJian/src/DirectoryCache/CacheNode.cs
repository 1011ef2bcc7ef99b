/*
 * Builds a two-level tree of template nodes from disk. Subfolders of the default folder become
 * directory nodes, and each one's children are loaded from that subfolder. Files matching the
 * default label become file nodes that hold the opened template. A node counts as a directory
 * exactly when it has no file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace DirectoryCache
{
    using ZhuangGouJian;

    internal struct CacheNode
    {
        internal CiviFigureList File;//自定义构件对象

        internal string RootPath;//所在目录
        internal string DirectoryName;//文件展示名
        internal bool IsDirectory()//是否文件夹
        {
            return File == null;
        }
        internal string GetName()//文件名
        {
            // Directory nodes return their folder name. File nodes fall back to the Id set in
            // LoadTree.
            if (DirectoryName != null) return DirectoryName;
            return File.Id;
        }

        /// <summary>
        /// 加载自定义构件
        /// </summary>
        /// <param name="directory">自定义地址，如果为null，则为默认文件地址</param>
        internal static List<CacheNode> LoadTree(string directory=null)
        {
            string fullDir = directory;
            if (string.IsNullOrEmpty(fullDir)) fullDir = DrawingDefaults.DrawingSettings.AppFolder + "自定义构件模板";

            if (!Directory.Exists(fullDir)) Directory.CreateDirectory(fullDir);
            var d = new DirectoryInfo(fullDir);

            var list = new List<CacheNode>();

            // Only a null argument scans subfolders. The recursive calls pass a path, so recursion
            // stops after one level. An empty string still uses the default folder but skips
            // subfolders.
            if (directory == null)
            {   //子目录
                var directories = d.GetDirectories();
                foreach (var item in directories)
                {
                    var x = new CacheNode();
                    x.DirectoryName = item.Name;
                    x.RootPath = fullDir;
                    x.Children = LoadTree(item.FullName + "\\");
                    list.Add(x);
                }
            }
            //文件
            var fonts = d.GetFiles("*" + DrawingDefaults.DrawingSettings.DefaultLabel);
            // Newest files come first in the list.
            var newfonts = fonts.OrderByDescending(F => F.LastWriteTime).ToList();
            foreach (var item in newfonts)
            {
                CiviFigureList b = CiviFigureList.OpenFile(item.FullName);
                // Files that OpenFile cannot load, returning null, are left out without notice.
                if (b != null)
                {
                    b.ModelName = item.FullName;
                    b.Id = item.Name.Replace(DrawingDefaults.DrawingSettings.DefaultLabel, "");
                    var y = new CacheNode() { RootPath = fullDir, File = b };
                    list.Add(y);
                }
            }
            return list;
        }
        internal List<CacheNode> Children;//构件模板子项
        internal void AddChild(CacheNode child)
        {
            // Children is created on first use, so nodes built without AddChild may still have
            // null Children.
            if (Children == null) Children = new List<CacheNode>();
            Children.Add(child);
        }
    }
}
