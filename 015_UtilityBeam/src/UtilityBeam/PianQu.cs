/*
 * Stores angle–length pairs for beams, writes and reads them as counted binary arrays, and wraps
 * editing grips so nearby text can be collected from the drawing. GLGrip pairs a grip with an
 * offset point and reads its position and type from the grip's object array data. From that point
 * it locates the closest text and, for higher label types, merges surrounding lines into one
 * string. GLGripList appends grips of the right subclass into a caller-owned list, all bound to
 * the same entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Etable;
using Snow;
using Grand;
using TextMeasure;
using Layout;
using Annotation;
using Grips;

namespace UtilityBeam
{
    /// <summary>
    /// The angle is held in degrees as a short, and the length is widened to an int.
    /// </summary>
    public struct HMStruct
    {
        public short Angle;
        public int Length;
        /// <summary>
        /// Converts degrees to radians by multiplying by π/180; for example, an Angle of 90 gives
        /// about 1.5708.
        /// </summary>
        public double HAngle => this.Angle * 0.017453292519943295;
        public HMStruct(short a, ushort l)
        {
            this.Angle = a;
            this.Length = (int)l;
        }
        public int KouJian(int ZJ)
        {
            return HMStruct.ComputeKoujian(this.Angle, ZJ, 1);
        }
        /// <summary>
        /// The sign of the angle is dropped before the lookup, so -30 and 30 give the same
        /// deduction. The result is scaled by b and then rounded with precision c.
        /// </summary>
        internal static int ComputeKoujian(short a, int b, int c = 1)
        {
            return DataGridHelper.Round(DataGridHelper.GetKoujian((float)Math.Abs((double)a)) * (float)b, c);
        }
        public HMStruct(int a, int v)
        {
            this.Angle = (short)a;
            this.Length = v;
        }
        public override string ToString()
        {
            return this.Angle.ToString() + " " + this.Length.ToString();
        }
        /// <summary>
        /// Each element takes six bytes: an Int16 angle followed by an Int32 length, in the order
        /// Read expects.
        /// </summary>
        private void Write(SnowFile a)
        {
            a.WriteInt16(this.Angle);
            a.WriteInt32(this.Length);
        }
        private static HMStruct Read(SnowFile a)
        {
            return new HMStruct
            {
                Angle = a.ReadInt16(),
                Length = a.ReadInt32()
            };
        }
        /// <summary>
        /// The count is written as a 16-bit unsigned value. A null array and an empty array both
        /// write 0 and no elements.
        /// </summary>
        public static void WriteArray(SnowFile f, HMStruct[] Data)
        {
            ushort num = 0;
            if (Data != null)
            {
                num = (ushort)Data.Length;
            }
            f.WriteUInt16(num);
            if (num == 0)
            {
                return;
            }
            for (int i = 0; i < (int)num; i++)
            {
                Data[i].Write(f);
            }
        }
        /// <summary>
        /// A stored count of zero comes back as null rather than an empty array, so callers must
        /// check for null after a round trip.
        /// </summary>
        public static HMStruct[] ReadArray(SnowFile f)
        {
            ushort num = f.ReadUInt16();
            HMStruct[] result;
            if (num == 0)
            {
                result = null;
            }
            else
            {
                List<HMStruct> list = new List<HMStruct>();
                while (num > 0)
                {
                    list.Add(HMStruct.Read(f));
                    num -= 1;
                }
                result = list.ToArray();
            }
            return result;
        }
    }
    public class GLGrip : IGrip
    {
        /// <summary>
        /// Exposed so that callers and GetYuanWeiTxt can reach the wrapped grip and its entity.
        /// </summary>
        public Grip mGrip;
        private int otherType;
        private Vector3d offset;
        private int position;
        private int mType;
        private Point2d point;
        public int OtherType
        {
            get
            {
                return this.otherType;
            }
            set
            {
                this.otherType = value;
            }
        }
        public int Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
            }
        }
        public int MType
        {
            get
            {
                return mType;
            }
            set
            {
                mType = value;
            }
        }
        public Point2d Point
        {
            get
            {
                return point;
            }
            set
            {
                point = value;
            }
        }
        /// <summary>
        /// The point is the grip position shifted by the offset and flattened to 2D. The grip's
        /// Data must be an object array whose first element is a boxed int position; an optional
        /// second int gives MType. OtherType stays -1 unless the grip is a BiaoZhuGrip or an
        /// AddEditGrip.
        /// </summary>
        public GLGrip(Grip g, Vector3d off)
        {
            this.OtherType = -1;
            this.mGrip = g;
            this.offset = off;
            this.Point = (g.Point + off).To2d();
            object[] array = (object[])g.Data;
            this.Position = (int)array[0];
            if (array.Length > 1)
            {
                this.MType = (int)array[1];
            }
            if (g is BiaoZhuGrip)
            {
                BiaoZhuGrip biaoZhuGrip = (BiaoZhuGrip)g;
                this.otherType = biaoZhuGrip.Type;
                return;
            }
            if (g is AddEditGrip)
            {
                AddEditGrip addEditGrip = (AddEditGrip)g;
                this.otherType = addEditGrip.Type;
            }
        }
        /// <summary>
        /// Returns text only when the grip belongs to the given entity. An empty result from
        /// CollectText is turned into null.
        /// </summary>
        public string GetYuanWeiTxt(object Garvoria)
        {
            string result;
            if (!this.mGrip.entity.Equals(Garvoria))
            {
                result = null;
            }
            else
            {
                string str = this.CollectText();
                if (string.IsNullOrEmpty(str))
                {
                    result = null;
                }
                else
                {
                    result = str;
                }
            }
            return result;
        }
        private IText FindTextNear(SnowDraw a, Point3d b)
        {
            IText txt = null;
            // Searches a 100-by-100 square centred on b. The predicate only assigns while txt is
            // still null, so the first text entity it meets is kept.
            a.GetEditor().FindEntityAll(b + new Vector3d(-50.0, -50.0, 0.0), b + new Vector3d(50.0, 50.0, 0.0), false, (Entity ent) => (txt == null && (ent is IText || ent is Snow.DbMText)) && (txt = (IText)ent) != null);
            return txt;
        }
        private string CollectText()
        {
            SnowDraw snowDraw = this.mGrip.entity.Doc();
            IText eo = this.FindTextNear(snowDraw, this.Point.To3d());
            string result;
            if (eo == null)
            {
                result = null;
            }
            else
            {
                // Types below 3 and grips that are not BiaoZhuGrips use only the single text.
                // Higher BiaoZhuGrip types also gather neighbouring lines.
                if (this.OtherType < 3 || !(this.mGrip is BiaoZhuGrip))
                {
                    result = eo.Text;
                }
                else
                {
                    BiaoZhuGrip biaoZhuGrip = (BiaoZhuGrip)this.mGrip;
                    TextEntity textEntity = new TextEntity(eo);
                    double num = 0.0;
                    double num2 = 0.0;
                    double hangJu = 150.0;
                    double xmin = this.Point.X - hangJu;
                    double xmax = this.Point.X + hangJu;
                    double ymin = this.Point.Y - hangJu;
                    double ymax = this.Point.Y + hangJu;
                    if (Math.Abs(textEntity.Direction * Vector2d.XAxis) < 0.97)
                    {
                        // Each label line is allowed the text height plus 30. For example, height
                        // 100 and HangShu 2 give 260, so with the base 150 the window reaches 410
                        // from the point on that axis.
                        num2 = (30.0 + textEntity.Height) * (double)biaoZhuGrip.HangShu;
                        num = textEntity.Width * 0.5;
                    }
                    else
                    {
                        num = (30.0 + textEntity.Height) * (double)biaoZhuGrip.HangShu;
                        num2 = textEntity.Width * 0.5;
                    }
                    // Every text in the enlarged window is gathered. The anchor text is skipped
                    // below so it is not added to the cluster twice.
                    List<Entity> list = snowDraw.SeleEntity2(new Point3d(xmin - num, ymin - num2, 0.0), new Point3d(xmax + num, ymax + num2, 0.0), false, (Entity F) => F is IText);
                    LabelCluster cluster = new LabelCluster(eo);

                    foreach (Entity entity in list)
                    {
                        if (eo.Equals(entity))
                        {
                            continue;
                        }
                        Label2 label = new Label2((IText)entity);
                        cluster.TryAddNeighbor(label, biaoZhuGrip.HangShu);
                    }
                    result = cluster.ToString();
                }
            }
            return result;
        }

    }
    /// <summary>
    /// Grips are added straight into the list passed in, so the caller sees each new grip.
    /// </summary>
    public class GLGripList : IGripList
    {
        private List<Grip> grips;
        private Entity entity;
        public GLGripList(List<Grip> gs, Entity ent)
        {
            this.entity = null;
            this.grips = gs;
            this.entity = ent;
        }
        public void Add(Point2d pt, object v)
        {
            this.grips.Add(new Grip(this.entity, pt.To3d(), v));
        }
        public void Add(Point2d pt, object v, Point2d[] pts, bool IsLeft)
        {
            this.grips.Add(new RidgeGrip(this.entity, pt.To3d(), v, pts, IsLeft));
        }
        /// <summary>
        /// Types below 5 become BiaoZhuGrip and the rest become AddEditGrip. GLGrip later copies
        /// this type into OtherType, and types 3 and 4 make CollectText gather neighbouring lines.
        /// </summary>
        public void Add(Point2d pt, object v, int GripType)
        {
            if (GripType < 5)
            {
                this.grips.Add(new BiaoZhuGrip(this.entity, pt.To3d(), v, GripType));
                return;
            }
            this.grips.Add(new AddEditGrip(this.entity, pt.To3d(), v, GripType));
        }
    }
}
