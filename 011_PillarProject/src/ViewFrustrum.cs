/*
 * Models a rectangular base surrounded by two offset rings in plan, and turns them into 2D
 * drawings, editable dimensions, 3D faces and a saved record. GetPointsA gives the base rectangle.
 * GetPointsB widens it per side by index 0 of mLd/mRd/mBd/mTd, and GetPointsC widens that again by
 * index 2; index 1 holds a per-side height. All three are placed by a translation to mPointRotate
 * and a rotation of mAngRotate. Draw tags labels and dimensions with edit ids that ReceiveInput
 * later uses to write typed values back into the same fields, and WriteFiele and ReadFiele must
 * keep one field order.
 */
using Forming;
using Grand;
using Snow;
using Snowe;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;

namespace PillarProject
{
    /// <summary>
    /// Each side array is read as [0] = offset of ring B beyond the base, [1] = height of that
    /// side, [2] = extra offset of ring C beyond B; all code indexes 0..2, so the arrays need
    /// length 3.
    /// </summary>
    class ViewFrustrum : DiXingBase
    {
        public ViewFrustrum()
        {
            // Allocates zeroed side arrays so that GetBaoHuModel can fill them through JJJ.
            mLd = new int[3];
            mRd = new int[3];
            mBd = new int[3];
            mTd = new int[3];
        }

        // 基本点
        public Point2d mPoint;
        // 宽度，深度
        public int xWidth;
        public int yWidth;
        // 基本偏移
        public int[] mLd;
        public int[] mRd;
        public int[] mBd;
        public int[] mTd;

        // 基准点, 转轴角度
        internal Point2d mPointRotate;
        internal double mAngRotate;
        // 层数
        internal int mLevel;
        // 板厚
        internal int mBanHou;

        /// <summary>
        /// Every side gets the same offset and height, and xWidth and yWidth are the bound's size
        /// truncated to int.
        /// </summary>
        public ViewFrustrum(Grand.Point2d p1, Grand.Point2d p2, int off, int h, int angle, int lev, int banhou)
        {
            mLd = new int[3];
            mRd = new int[3];
            mBd = new int[3];
            mTd = new int[3];

            Grand.Bound2d bd = new Grand.Bound2d(p1, p2);
            mPoint = bd[0];
            xWidth = (int)bd.Width;
            yWidth = (int)bd.Height;
            // 偏移量
            mLd[0] = mRd[0] = mBd[0] = mTd[0] = off;
            // 基准标高
            mLd[1] = mRd[1] = mBd[1] = mTd[1] = h;
            // Values above 91 are taken as the horizontal projection itself; otherwise angle is
            // degrees and the run is h / tan(angle); for example h = 1000 and angle = 60 give 1000
            // / 1.732 = 577.
            if (angle > 91)// 垂直投影数
            {
                mLd[2] = mRd[2] = mBd[2] = mTd[2] = angle;
            }
            else// 角度
            {
                mLd[2] = mRd[2] = mBd[2] = mTd[2] = (int)(h / Math.Tan(angle * 0.0174532925199));
            }
            // 层数
            mLevel = lev;
            mBanHou = banhou;
        }

        /// <summary>
        /// pt.Z becomes the level, and the four arrays passed in are stored as given, replacing the
        /// ones just allocated, so the caller and this object share them.
        /// </summary>
        public ViewFrustrum(Grand.Point3d pt, int banhou, UInt16 xW, UInt16 yW,
            int[] mL, int[] mR, int[] mB, int[] mT)
        {
            mLd = new int[3];
            mRd = new int[3];
            mBd = new int[3];
            mTd = new int[3];
            mPoint = pt.To2d();
            mLevel = (int)pt.Z;
            mBanHou = banhou;
            xWidth = xW;
            yWidth = yW;
            mLd = mL;
            mRd = mR;
            mBd = mB;
            mTd = mT;
        }

        // 变换结果
        internal Matrax3d Mat()
        {
            // Builds the placement from mPointRotate and mAngRotate; GetBound and the face indexer
            // rely on it, while Draw applies the same pair through PushMatrix.
            Vector3d tv = new Vector3d(mPointRotate.X, mPointRotate.Y, 0);
            Matrax3d mm = Matrax3d.CreateTranslated(tv);
            Matrax3d rm = Matrax3d.CreateRotateZ(mAngRotate);
            mm *= rm;
            return mm;
        }

        // 基本面
        protected Point2d[] GetPointsA()
        {
            // Corners run from mPoint along +X, then +Y, then back, so index 0 is the minimum
            // corner and index 2 the maximum.
            return new Point2d[]
            {
                mPoint,
                new Point2d(mPoint.X+xWidth,mPoint.Y),
                new Point2d(mPoint.X+xWidth,mPoint.Y+yWidth),
                new Point2d(mPoint.X,mPoint.Y+yWidth)
            };
        }

        // 上一轮投影面
        protected Point2d[] GetPointsB()
        {
            Point2d[] pts = new Point2d[4];
            // Example: mPoint (0,0), width 1000, depth 800, every [0] = 100 gives (-100,-100),
            // (1100,-100), (1100,900), (-100,900).
            pts[0] = new Point2d(mPoint.X - mLd[0], mPoint.Y - mBd[0]);
            pts[1] = new Point2d(mPoint.X + xWidth + mRd[0], pts[0].Y);
            pts[2] = new Point2d(pts[1].X, mPoint.Y + yWidth + mTd[0]);
            pts[3] = new Point2d(pts[0].X, pts[2].Y);
            return pts;
        }

        // 下一轮投影面
        protected Point2d[] GetPointsC()
        {
            // Moves the corners of a fresh B outward by the [2] runs; with every [2] = 200 the
            // example above becomes (-300,-300), (1300,-300), (1300,1100), (-300,1100).
            Point2d[] pts = GetPointsB();
            pts[0].X = pts[0].X - mLd[2];
            pts[3].X = pts[3].X - mLd[2];
            pts[1].X = pts[1].X + mRd[2];
            pts[2].X = pts[2].X + mRd[2];
            pts[0].Y = pts[0].Y - mBd[2];
            pts[1].Y = pts[1].Y - mBd[2];
            pts[2].Y = pts[2].Y + mTd[2];
            pts[3].Y = pts[3].Y + mTd[2];
            return pts;
        }

        internal override Bound2d GetBound()
        {
            // Only ring C is measured, which encloses A and B while the offsets are non-negative.
            var pts = GetPointsC();
            Matrax3d mat = Mat();
            pts = pts.Select((Point2d p) => mat * p).ToArray();
            return new Bound2d(pts);
        }

        /// <summary>
        /// Uses the float matrix type to draw all three rectangles closed, then joins each B corner
        /// to the matching C corner.
        /// </summary>
        public void DrawDiXing(Monitor g)
        {
            // 变换矩阵
            MatrixF mat = MatrixF.Translation((float)mPointRotate.X, (float)mPointRotate.Y)
                * MatrixF.Rotation((float)mAngRotate);
            // 取出基本面
            var pts = GetPointsA().Select((Point2d p) => mat * new Pointf(p.X, p.Y)).ToArray();
            var pts2 = GetPointsB().Select((Point2d p) => mat * new Pointf(p.X, p.Y)).ToArray();
            var pts3 = GetPointsC().Select((Point2d p) => mat * new Pointf(p.X, p.Y)).ToArray();
            g.DrawPolyline(pts, 1.0f, true);
            g.DrawPolyline(pts2, 1.0f, true);
            g.DrawPolyline(pts3, 1.0f, true);
            for (int i = 0; i < 4; i++)
            {
                g.DrawLine(pts2[i], pts3[i]);
            }
        }

        /// <summary>
        /// Everything between PushMatrix and PopMatrix is drawn in local coordinates.
        /// </summary>
        public override void Draw(Geometry g)
        {
            // 转轴线
            g.PushMatrix();
            g.Translated(mPointRotate.To3d());
            g.Rotated(Vector3d.ZAxis, mAngRotate);
            // 取出基本面
            var fpt = GetPointsA();
            // 上一轮投影面
            var spt = GetPointsB();
            // 下一轮投影面
            var tpt = GetPointsC();
            g.SetColor(Color.FromArgb(65,65,65));
            g.DrawPolyline(spt, true);
            g.DrawPolyline(tpt, true);
            for (int i = 0; i < 4; i++)
            {
                g.DrawLine(spt[i], tpt[i]);
            }


            // The text block starts at the base centre in X, 70 % up its depth plus 50, and each
            // later line steps down by 100.
            Point2d sp0 = mPoint + Vector2d.XAxis * (double)xWidth / 2 + Vector2d.YAxis * (double)yWidth * 0.7;
            sp0.Y += 50;
            
            
            // 尺寸描述
            g.DrawString("遮罩挑进长", sp0.To3d(), 75, 0, 0.7, 6);
            // Negative edit ids -1..-4 tag the height, size, elevation and thickness texts,
            // matching the negative branches of ReceiveInput.
            g.EditText(-1);
            // Only the left height is shown, although input on this item sets all four heights.
            g.DrawString(mLd[1].ToString(), sp0.To3d(), 75, 0, 0.7, 4);
            sp0.Y -= 100;
            g.EditText(-2);
            g.DrawString(""+xWidth+"*"+yWidth, sp0.To3d(), 75, 0, 0.7, 5);
            sp0.Y -= 100;
            g.DrawString("遮罩标高", sp0.To3d(), 75, 0, 0.7, 6);
            g.EditText(-3);
            // Shown elevation is mLevel + mBanHou divided by 1000 and rounded to two places; 2900
            // + 100 shows 3.
            double hHight = mLevel + mBanHou;
            hHight = Math.Round(hHight / 1000, 2);
            g.DrawString(Utilty.DoubleToString(hHight), sp0.To3d(), 75, 0, 0.7, 4);
            sp0.Y -= 100;
            g.DrawString("遮罩板厚", sp0.To3d(), 75, 0, 0.7, 6);
            g.EditText(-4);
            g.DrawString(mBanHou.ToString(), sp0.To3d(), 75, 0, 0.7, 4);
            // 尺寸标注
            // Y方向
            double ty = fpt[0].Y + (fpt[3].Y - fpt[0].Y) / 2;
            DimType dt = new DimType();
            dt.TextHeight = 50;
            // Ids 1..4 measure left B offset, left C run, right B offset and right C run, which
            // ReceiveInput maps to mLd[0], mLd[2], mRd[0], mRd[2].
            g.EditText(1);
            Geometry.DrawRotatedDim(g, dt, 
                new Point2d(spt[0].X, ty), new Point2d(fpt[0].X, ty), new Point2d(fpt[0].X, ty + 1), "", 0);
            g.EditText(2);
            Geometry.DrawRotatedDim(g, dt, 
                new Point2d(tpt[0].X, ty), new Point2d(spt[0].X, ty), new Point2d(spt[0].X, ty + 1), "", 0);
            g.EditText(3);
            Geometry.DrawRotatedDim(g, dt, 
                new Point2d(spt[1].X, ty), new Point2d(fpt[1].X, ty), new Point2d(fpt[1].X, ty + 1), "", 0);
            g.EditText(4);
            Geometry.DrawRotatedDim(g, dt, 
                new Point2d(tpt[1].X, ty), new Point2d(spt[1].X, ty), new Point2d(spt[1].X, ty + 1), "", 0);
            // X方向
            double tx = fpt[0].X + (fpt[1].X - fpt[0].X) / 2;
            // 4个大
            g.EditText(5);
            Geometry.DrawRotatedDim(g, dt, 
                new Point2d(tx, fpt[0].Y), new Point2d(tx, spt[0].Y), new Point2d(tx - 1, spt[0].Y), "", Math.PI / 2);
            g.EditText(6);
            Geometry.DrawRotatedDim(g, dt, 
                new Point2d(tx, spt[0].Y), new Point2d(tx, tpt[0].Y), new Point2d(tx - 1, tpt[0].Y), "", Math.PI / 2);
            g.EditText(7);
            Geometry.DrawRotatedDim(g, dt, 
                new Point2d(tx, fpt[2].Y), new Point2d(tx, spt[2].Y), new Point2d(tx - 1, spt[2].Y), "", Math.PI / 2);
            g.EditText(8);
            Geometry.DrawRotatedDim(g, dt, 
                new Point2d(tx, spt[2].Y), new Point2d(tx, tpt[2].Y), new Point2d(tx - 1, tpt[2].Y), "", Math.PI / 2);

          

            // The base rectangle is drawn last, in white, over the grey rings.
            g.SetColor(Color.White);
            g.DrawPolyline(fpt, true);
            // 回到原先坐标系
            g.PopMatrix();
        }

        public override void WriteFiele(SnowFile f)
        {
            // A leading zero byte, skipped by ReadFiele, then fields in the exact order ReadFiele
            // reads them.
            f.WriteByte(0);

            // 基本点
            f.WritePoint2d(mPoint);
            // 层数
            f.WriteInt32(mLevel);
            // 板厚
            f.WriteInt32(mBanHou);
            // 宽度，深度
            f.WriteInt32(xWidth);
            f.WriteInt32(yWidth);
            // 偏移量
            for (int i = 0; i < 3; i++)
            {
                f.WriteInt32(mLd[i]);
            }
            for (int i = 0; i < 3; i++)
            {
                f.WriteInt32(mRd[i]);
            }
            for (int i = 0; i < 3; i++)
            {
                f.WriteInt32(mBd[i]);
            }
            for (int i = 0; i < 3; i++)
            {
                f.WriteInt32(mTd[i]);
            }

            // 变换点
            f.WritePoint2d(mPointRotate);
            // 变换角度
            f.WriteDouble(mAngRotate);
        }

        /// <summary>
        /// Fresh arrays are allocated, so after loading no array is shared with a constructor
        /// caller.
        /// </summary>
        public override void ReadFiele(SnowFile f)
        {
            f.ReadByte();

            // 基本点
            mPoint = f.ReadPoint2d();
            // 层数
            mLevel = f.ReadInt32();
            // 板厚
            mBanHou = f.ReadInt32();
            // 宽度，深度
            xWidth = f.ReadInt32();
            yWidth = f.ReadInt32();
            // 偏移量
            mLd = new int[3];
            for (int i = 0; i < 3; i++)
            {
                mLd[i] = f.ReadInt32();
            }
            mRd = new int[3];
            for (int i = 0; i < 3; i++)
            {
                mRd[i] = f.ReadInt32();
            }
            mBd = new int[3];
            for (int i = 0; i < 3; i++)
            {
                mBd[i] = f.ReadInt32();
            }
            mTd = new int[3];
            for (int i = 0; i < 3; i++)
            {
                mTd[i] = f.ReadInt32();
            }
            // 变换点
            mPointRotate = f.ReadPoint2d();
            // 变换角度
            mAngRotate = f.ReadDouble();
        }

        public override bool ReceiveInput(string txt, object data)
        {
            // data is the edit id set in Draw; its parity selects between a ring offset (odd) and
            // a run (even).
            int v = (int)data;
            // 左挑出数
            if (v == 1 || v == 3 || v == 5 || v == 7)
            {
                int nums = 0;
                // Text starting with an operator sign and digits, e.g. "-30", switches v to 9 so
                // all four [0] values get it; only "-" negates, other signs give a positive value.
                Regex reg = new Regex("^(?<op>[\\+\\-\\*\\/\\^\\|\\^])[\\s]*(?<nua>[\\d]+)$");
                if (reg.IsMatch(txt))
                {
                    Match m = reg.Match(txt);
                    nums = int.Parse(m.Groups["nua"].ToString());
                    if (m.Groups["op"].Value == "-") nums = -nums;
                    v = 9;
                }
                else
                {
                    // Plain text sets just the side that was edited.
                    nums = (int)Text.Val(txt);
                }

                switch (v)
                {
                    // 左边
                    case 1:
                        mLd[0] = nums; break;
                    case 3:
                        mRd[0] = nums; break;
                    case 5:
                        mBd[0] = nums; break;
                    case 7:
                        mTd[0] = nums; break;
                    case 9:
                        mLd[0] = mRd[0] = mBd[0] = mTd[0] = nums;
                        break;
                }
            }
            // 垂直投影数
            else if (v == 2 || v == 4 || v == 6 || v == 8)
            {
                int nums = 0;
                // Same as above with an optional letter suffix; v becomes 10 so all four runs
                // change.
                Regex reg = new Regex("^(?<op>[\\+\\-\\*\\/\\^\\|\\^])[\\s]*(?<nua>[\\d]+)[A|L|Q]{0,1}[a|l|q]{0,1}$");
                if (reg.IsMatch(txt))
                {
                    Match m = reg.Match(txt);
                    nums = int.Parse(m.Groups["nua"].ToString());
                    if (m.Groups["op"].Value == "-") nums = -nums;
                    v = 10;
                    // 勾股
                    if ((txt[txt.Length - 1] == 'L' || txt[txt.Length - 1] == 'l') && nums > mLd[1])
                    {
                        nums = (int)Math.Sqrt(Math.Pow(nums, 2) - Math.Pow(mLd[1], 2));
                    }
                }
                else
                {
                    // Text ending in 角度 with signed numbers after it is parsed whole and reduced
                    // by the same Pythagoras step, but only for the edited side.
                    Regex reg2 = new Regex("角度(?<nua>([\\+\\-\\*\\/\\^\\|\\^][\\s]*[\\d\\.]+)*)$");
                    if(reg2.IsMatch(txt))
                    {
                        Match m = reg2.Match(txt);
                        nums = int.Parse(m.Groups["nua"].ToString());
                        // 勾股
                        if (nums > mLd[1])
                        {
                            nums = (int)Math.Sqrt(Math.Pow(nums, 2) - Math.Pow(mLd[1], 2));
                        }
                    }
                    else
                    {
                        nums = (int)Text.Val(txt);
                    }
                }
                switch (v)
                {
                    // 左边
                    case 2:
                        mLd[2] = nums; break;
                    case 4:
                        mRd[2] = nums; break;
                    case 6:
                        mBd[2] = nums; break;
                    case 8:
                        mTd[2] = nums; break;
                    case 10:
                        mLd[2] = mRd[2] = mBd[2] = mTd[2] = nums;
                        break;
                }
            }
            // 高度
            else if (v == -1)
            {
                // Height input sets all four [1] values at once.
                int nums = (int)Text.Val(txt);
                mLd[1] = mRd[1] = mBd[1] = mTd[1] = nums;
            }
            // 宽度，深度
            else if (v == -2)
            {
                // Accepts "width*depth" in whole numbers; text in any other form leaves the size
                // unchanged.
                Regex reg = new Regex("^\\s*(?<width>[\\d]+)\\s*\\*\\s*(?<height>[\\d]+)\\s*$");
                if (reg.IsMatch(txt))
                {
                    xWidth = int.Parse(reg.Match(txt).Groups["width"].ToString());
                    yWidth = int.Parse(reg.Match(txt).Groups["height"].ToString());
                }
            }
            // 基准标高
            else if (v == -3)
            {
                // The entered value is the total elevation, so the thickness is taken back out to
                // keep mLevel + mBanHou equal to it.
                int nums = Utilty.StringToIntMM(txt);
                mLevel = nums - mBanHou;
            }
            // 板厚
            else if (v == -4)
            {
                int nums = (int)Text.Val(txt);
                // Keeps the total elevation fixed: level 2900 and thickness 100 set to 150 give
                // level 2850, still 3000.
                mLevel += mBanHou - nums;
                mBanHou = nums;
            }
            // Reports success for every id and text.
            return true;
        }

        public override void Transform(Matrax3d m)
        {
            // Only the rotation point and angle change; the local geometry stays, and the angle
            // passes through a vector so rotations in m add to it.
            mPointRotate = m * mPointRotate;
            Vector2d tmp = new Vector2d(mAngRotate);
            tmp = m * tmp;
            mAngRotate = tmp.Angle();
        }

        internal override int FaceCount
        {
            get
            {
                // Four side faces plus the B ring at index 4.
                return 5;
            }
        }

        internal override ViewFace this[int index]
        {
            get
            {
                // Both rings start at mLevel, then B corners 0..3 are lowered by the left, bottom,
                // right and top heights in that order.
                Matrax3d mm = Mat();
                var pts = GetPointsC().Select(ToFacePointC).ToArray();
                var pts2 = GetPointsB().Select(ToFacePointB).ToArray();
                pts2[0].Z -= mLd[1];
                pts2[1].Z -= mBd[1];
                pts2[2].Z -= mRd[1];
                pts2[3].Z -= mTd[1];

                if (index == 4)
                    return new ViewFace(pts2, mm);

                // Index 3 wraps to corner 0, so side face i is the quad B[i], B[i+1], C[i+1],
                // C[i].
                int index2 = index == pts.Length - 1 ? 0 : index + 1;

                return new ViewFace(new List<Point3d>()
                {
                    pts2[index],pts2[index2],pts[index2],pts[index]
                }, mm);
            }
        }

        /// <summary>
        /// Per side, thickness times tan of half the slope angle atan(height / run); a zero run
        /// returns the full thickness. Height 1000, run 1000 and thickness 100 give tan(22.5°) ×
        /// 100 ≈ 41.4.
        /// </summary>
        double[] GetPianYi(int BaoHuCeng)
        {
            return new double[]
            {
                mLd[2] == 0 ? BaoHuCeng:Math.Tan(Math.Atan((double)mLd[1]/mLd[2])/2)*BaoHuCeng,
                mRd[2] == 0 ? BaoHuCeng:Math.Tan(Math.Atan((double)mRd[1]/mRd[2])/2)*BaoHuCeng,
                mBd[2] == 0 ? BaoHuCeng:Math.Tan(Math.Atan((double)mBd[1]/mBd[2])/2)*BaoHuCeng,
                mTd[2] == 0 ? BaoHuCeng:Math.Tan(Math.Atan((double)mTd[1]/mTd[2])/2)*BaoHuCeng
            };
        }

        double JJJ(int[] ds, int[] nds, int off)
        {
            // Depth is the thickness plus the left height, whichever side array is passed in.
            int baoHou = mBanHou + mLd[1];
            // ss points along the slope (−run, depth), normalised.
            Vector2d ss = new Vector2d(-ds[2], baoHou).Normal();
            Vector2d ss2 = new Vector2d(1, 0);
            // The vector from Vector2d.OffSet of the slope and the X axis, times off; its X part
            // is returned as the shift of the new base edge.
            Vector2d off2 = Vector2d.OffSet(ss,ss2) * off;
            // Scales the slope direction until its Y reaches depth − off, so its X is the run at
            // that reduced depth; run 400 and depth 300 with off 50 give 400 × 250 / 300 ≈ 333.
            ss *= (baoHou - off) / (Vector2d.YAxis * ss);
            // The new side has no ring offset, keeps the same height and takes the shortened run.
            nds[0] = 0;
            nds[1] = ds[1];
            nds[2] = Math.Abs((int)ss.X);
            return off2.X;
        }

        public ViewFrustrum GetBaoHuModel(int BaoHuCeng)
        {
            ViewFrustrum vf2 = new ViewFrustrum();
            // 偏移
            double px = JJJ(mLd,vf2.mLd, 50);
            double py = JJJ(mRd, vf2.mRd, 50);
            double py2 = JJJ(mBd, vf2.mBd, 50);
            double py3 = JJJ(mTd, vf2.mTd, 50);
            // The new base starts at ring B's corner moved inward by the left and bottom shifts,
            // and its size loses the shifts of both opposite sides.
            vf2.mPoint = new Point2d(mPoint.X - mLd[0] + px, mPoint.Y - mBd[0] + py2);
            vf2.xWidth = xWidth + mLd[0] + mRd[0] - (int)(px + py);
            vf2.yWidth = yWidth + mBd[0] + mTd[0] - (int)(py2 + py3);
            // 板厚减少50
            vf2.mBanHou = mBanHou - 50;
            vf2.mLevel = mLevel + 50;

            // Placement is copied, so the new frustum lines up with this one.
            vf2.mPointRotate = mPointRotate;
            vf2.mAngRotate = mAngRotate;
            return vf2;

        }

        public override void Draw3D(Geometry g)
        {
            // Same corners and lowered B as the face indexer, but in local coordinates without
            // Mat.
            var fpt = GetPointsC().Select(ToDrawPointC).ToArray();
            // 上一轮投影面
            var spt = GetPointsB().Select(ToDrawPointB).ToArray();
            spt[0].Z -= mLd[1];
            spt[1].Z -= mBd[1];
            spt[2].Z -= mRd[1];
            spt[3].Z -= mTd[1];

            g.DrawPolyline(fpt, true);
            g.DrawPolyline(spt, true);
            for (int i = 0; i < 4; i++)
            {
                g.DrawLine(fpt[i], spt[i]);
            }
        }

        public void Draw3D(Geometry g,Point2d pm)
        {
            // Both rings are shifted by −pm before lowering.
            var fpt = GetPointsC().Select((Point2d p) => new Point3d(p.X - pm.X,p.Y - pm.Y,mLevel)).ToArray();
            // 上一轮投影面
            var spt = GetPointsB().Select((Point2d p) => new Point3d(p.X - pm.X, p.Y - pm.Y, mLevel)).ToArray();
            spt[0].Z -= mLd[1];
            spt[1].Z -= mBd[1];
            spt[2].Z -= mRd[1];
            spt[3].Z -= mTd[1];

            g.DrawPolyline(fpt, true);
            g.DrawPolyline(spt, true);
            for (int i = 0; i < 4; i++)
            {
                g.DrawLine(fpt[i], spt[i]);
            }
        }

        public override bool DoubleClickEdit(DoubleClickEntity e)
        {
            // Opens a modal dialog on this object and reports the edit as handled once it closes.
            DiXing3DForm f = new DiXing3DForm(this);
            f.ShowDialog();
            return true;
        }

        /// <summary>
        /// All four helpers put a point at mLevel.
        /// </summary>
        Point3d ToFacePointC(Point2d p)
        {
            return new Point3d(p.X, p.Y, mLevel);
        }
        Point3d ToFacePointB(Point2d p)
        {
            return new Point3d(p.X, p.Y, mLevel);
        }
        Point3d ToDrawPointC(Point2d p)
        {
            return new Point3d(p.X, p.Y, mLevel);
        }
        Point3d ToDrawPointB(Point2d p)
        {
            return new Point3d(p.X, p.Y, mLevel);
        }


    }
}
