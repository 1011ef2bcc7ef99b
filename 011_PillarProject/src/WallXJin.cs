/*
 * Parses a spacing expression into a main value, optional second value and row count, prints it
 * back, and converts it to a WallGrid.
 */
using Grand;

namespace PillarProject {
	/// <summary>
	/// 墙间距表达式结构体。
	/// </summary>
	struct WallXJin {
		public JB_2ZJ_JJ JJ;
		public JB_ZJ_JJ? VJ;
		public int Pai;

		public WallXJin(JB_2ZJ_JJ j) {
			JJ = j;
			Pai = 0;
			VJ = null;
		}

		// 转为墙间距。
		public WallGrid ChangeToGrid( ) {
			var vj = new JB_2ZJ_JJ( );
			// Without a second value, the vertical spacing copies the main value via its text
			// form.
			if (this.VJ != null) {
				vj = (JB_2ZJ_JJ)this.VJ.Value.ToString( );
			} else {
				vj = (JB_2ZJ_JJ)this.JJ.ToString( );
			}
			return new WallGrid(this.JJ, vj);
		}

		// 提前表达式。
		public static WallXJin? Extract(string v) {
			var pai = 0;
			var jb = JB_2ZJ_JJ.Extract(ref v, true);
			if (jb == null) {
				return null;
			}
			var vjb = JB_ZJ_JJ.Extract(ref v, true);
			var m = Text.GetMatch(ref v, "^\\((\\d+)\\s*排\\)$", false);
			if (m != null) {
				int p = int.Parse(m.Groups[1].Value);
				// Counts of 0 or 1 keep Pai at 0, so ToString adds no suffix; "(3排)" gives 3.
				if (p > 1) {
					pai = p;
				}
			}
			return new WallXJin {
				JJ = jb.Value,
				VJ = vjb,
				Pai = pai,
			};
		}

		public override string ToString( ) {
			var s = JJ.ToString( );
			if (VJ != null) {
				s += "/" + VJ.Value.ToString( );
			}
			if (Pai < 2) {
				return s;
			} else {
				return s + "(" + Pai + "排)";
			}
		}
	}
}
