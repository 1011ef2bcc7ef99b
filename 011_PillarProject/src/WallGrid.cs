/*
 * Holds a horizontal and a vertical spacing value and saves or loads them through a SnowFile.
 */
using Grand;
using Snow;

namespace PillarProject {
	/// <summary>
	/// 墙间距结构体。
	/// </summary>
	struct WallGrid {
		public JB_2ZJ_JJ Horizon;
		public JB_2ZJ_JJ Vertical;

		public WallGrid(JB_2ZJ_JJ hor, JB_2ZJ_JJ vert) {
			Horizon = hor;
			Vertical = vert;
		}

		public WallGrid(JB_2ZJ_JJ jb) {
			Horizon = jb;
			Vertical = jb;
		}

		// 保存文件。
		public void WriteFile(SnowFile f) {
			// Layout is one zero byte then two UTF-8 texts, horizontal first; ReadFile must read
			// in this same order.
			f.WriteByte(0);
			f.WriteText(Horizon.ToString( ), System.Text.Encoding.UTF8);
			f.WriteText(Vertical.ToString( ), System.Text.Encoding.UTF8);
		}

		// 读取文件。
		public void ReadFile(SnowFile f) {
			f.ReadByte( );
			Horizon = (JB_2ZJ_JJ)f.ReadText(System.Text.Encoding.UTF8);
			Vertical = (JB_2ZJ_JJ)f.ReadText(System.Text.Encoding.UTF8);
		}
	}
}
