/*
 * Wraps a ZhuWall as a drawable entity that renders it in 3D, in aqua, at a stored offset point
 * between given minimum and maximum heights.
 */
using Snow;

namespace UtilityBeam
{
	public class ZhuWall3D : Entity
	{
		public ZhuWall Wall;

		private Grand.Point3d m_pt;

		private double m_maxZ;

		private double m_minZ;

		private bool[] m_showdata = new bool[11];

		public ZhuWall3D(ZhuWall e, Grand.Point3d pt, bool[] showData, double maxZ, double minZ)
		{
			this.m_minZ = minZ;
			this.m_maxZ = maxZ;
			this.Wall = e;
			this.m_pt = pt;
			this.m_showdata = showData;
		}

		public override void Draw(Geometry g)
		{
			// The push/pop pair keeps the colour and translation from affecting entities drawn
			// afterwards.
			g.PushMatrix();
			g.SetColor(System.Drawing.Color.Aqua);
			g.Translated(this.m_pt);
			// Only the first show flag is read, and it is passed negated.
			this.Wall.Draw3D(g, this.m_maxZ, this.m_minZ, !this.m_showdata[0]);
			g.PopMatrix();
		}
	}
}
