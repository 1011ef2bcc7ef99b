/*
 * Holds one named drawing: its entity list, a table of dimension styles by name, a table of simple
 * named values and at most one open view form. The entity-list constructor copies the given
 * entities, shifts them so the centre of their bounding box lands at the origin, and records each
 * dimension's style through addDimType. There are two serialized layouts. WriteFile/ReadFile
 * depend on a type-name list shared by the caller and put a length before each entity.
 * ASnowFile/ReadFile2 are self-contained, with a header, type and layer tables, entity blocks and
 * a closing marker. Closing the form offers to save when IsChange reports edits.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Grand;
using Snow;
using EControls;
using System.Runtime.CompilerServices;

namespace EvroZo
{
	public class Drawing
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Drawing(EProject e)
		{
			EntityS = new List<Entity>();
			dimTypeS = new Dictionary<string, DimType>();
			valueS = new Dictionary<string, object>();
			Orthogonal = true;
			AllowFindPoint = true;
			this.EProject = e;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Drawing(EProject ep, string n, IList<Entity> es)
		{
			EntityS = new List<Entity>();
			dimTypeS = new Dictionary<string, DimType>();
			valueS = new Dictionary<string, object>();
			Orthogonal = true;
			AllowFindPoint = true;
			this.EProject = ep;
			Name = n;
			if (es == null || es.Count == 0)
			{
				return;
			}
			Bound2d b = Entity.GetListBoundingBox(es);
			Point2d c = b.Core;
			// Moves everything by minus the box's Core point, e.g. a Core of (10, 5) gives a
			// translation of (-10, -5, 0), so the copies are recentred while the originals stay
			// where they are.
			Matrax3d d = Matrax3d.CreateTranslated(new Vector3d(-c.X, -c.Y, 0));
			for (int i = 0; i < es.Count; i++)
			{
				// Dimension copies get back the name addDimType returns, which can differ from the
				// source name when another style already uses that name.
				Entity f = es[i].Copy();
				if (es[i] is AcDimAligned)
				{
					AcDimAligned a = es[i] as AcDimAligned;
					(f as AcDimAligned).DimTypeName = addDimType(a.DimTypeName, a.DimType);
				}
				else if (es[i] is AcDimLinear)
				{
					AcDimLinear a = es[i] as AcDimLinear;
					(f as AcDimLinear).DimTypeName = addDimType(a.DimTypeName, a.DimType);
				}
				f.Transform(d);
				EntityS.Add(f);
			}
		}

		private EProject eProject;

		public EProject EProject
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return eProject;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				eProject = value;
			}
		}

		public int EntitySHashCode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Identity hash of the list object, so it changes only when EntityS is replaced,
				// not when entities are added or removed.
				return RuntimeHelpers.GetHashCode(EntityS);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string addDimType(string n, DimType d)
		{
			// A missing name or style gives an empty style name and adds nothing to the table.
			if (n == null || n == "" || d == null)
			{
				return "";
			}
			if (dimTypeS.ContainsKey(n))
			{
				if (dimTypeS[n].Alike(d))
				{
					return n;
				}
				// A matching style under any other name is reused before a new entry is made.
				foreach (KeyValuePair<string, DimType> i in dimTypeS)
				{
					if (i.Value.Alike(d))
					{
						return i.Key;
					}
				}
				// Adds "_new" until the name is free, e.g. "A" taken and "A_new" taken gives
				// "A_new_new".
				n += "_new";
				while (dimTypeS.ContainsKey(n))
				{
					n += "_new";
				}
				dimTypeS.Add(n, d);
				return n;
			}
			else
			{
				dimTypeS.Add(n, d);
				return n;
			}
		}

		/// <summary>
		/// 图形名称
		/// </summary>
		public string Name
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return name;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Invalid names are dropped silently and the old name stays, so callers cannot
				// tell that a set was rejected.
				if (string.IsNullOrWhiteSpace(value))
				{
					return;
				}
				value = value.Trim();
                // After trimming, an inner space, brackets or any of these path characters (the
                // full-width colon included) still rejects the name.
                if (value.IndexOfAny(new char[] { '\\', '/', ':', '*', '?', '"', '>', '<', '|', '：', '[',']',' ' }) != -1)
				{
					return;
				}
				name = value;
				// Keeps the open form's title in step with the name.
				if (viewForm != null && !viewForm.IsDisposed)
				{
					viewForm.Text = name;
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CloseForm()
		{
			if (viewForm == null || viewForm.IsDisposed)
			{
				return;
			}
			viewForm.Close();
		}

		public bool IsOpen
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return viewForm != null && !viewForm.IsDisposed;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public JCForm Show()
		{
			if (viewForm == null || viewForm.IsDisposed)
			{
				// A form is built only when none exists or the old one was disposed, so repeated
				// Show calls reuse one window and load the entities only once.
				viewForm = new JCForm(this);
				viewForm.LoadEntities(EntityS, dimTypeS);
				viewForm.FormClosing += new FormClosingEventHandler(viewForm_FormClosing);
			}
			viewForm.Text = Name;
			return viewForm;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Close()
		{
			if (viewForm == null || viewForm.IsDisposed)
			{
				return;
			}
			viewForm.Close();
		}

		#region
		public Vector3d OriginPoint;

		public double Elevation;

		public int Floors = 1;

		public double Height = 3;
		#endregion
		#region
		public List<Entity> EntityS;

		internal TreeNode Node;

		private string name = "";

		private Dictionary<string, object> valueS;

		private Dictionary<string, DimType> dimTypeS;

		private JCForm viewForm;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal bool IsChange()
		{
			// Reads and clears the change flags. If isChanged is already true, the short-circuit
			// skips CheckAndResetChanged, so the form's own flag stays set and shows up on the
			// next call.
			bool result = isChanged || (IsOpen && viewForm.CheckAndResetChanged());
			isChanged = false;
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void viewForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Does nothing unless the drawing is attached to a catalog node.
			if (Node != null && catalog != null)
			{
				if (IsChange())
				{
					if (MessageBox.Show(string.Format("窗口 \"{0}\" 已被更改, 保存吗?", Name), "CADE", MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						// Saves the catalog itself first when it has pending changes, then writes
						// this drawing into it.
						if (catalog.IsChange)
						{
	                        SnowAttribute.Command("_qsave", null);
							catalog.IsChange = false;
						}
						catalog.SaveFile(this);
					}
					else if (removeNode)
					{
						// Declining the save removes the node only when removeNode was requested.
						FileCatalog.Instance.RemoveNode(Node);
					}
				}
				// Node.Tag is cleared and removeNode reset on every close that reaches here,
				// whether or not anything was saved.
				Node.Tag = null;
			}
			removeNode = false;
		}

		public bool Orthogonal;

		public bool AllowFindPoint;

		internal FileCatalog catalog;

		internal bool isChanged;

		internal bool removeNode;
		#endregion
		#region
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteFile(SnowFile f, List<string> ns)
		{
			// Layout version 3. ReadFile reads the optional sections only when this number is high
			// enough.
			f.WriteInt32(3);
			f.WriteString(name);
			f.WriteBool(Orthogonal);
			f.WriteBool(AllowFindPoint);
			f.WriteVector3d(OriginPoint);
			f.WriteDouble(Elevation);
			f.WriteInt32(dimTypeS.Count);
			if (dimTypeS.Count > 0)
			{
				foreach (KeyValuePair<string, DimType> i in dimTypeS)
				{
					f.WriteText(i.Key, Encoding.UTF8);
					i.Value.WriteFiele(f);
				}
			}
			f.WriteInt32(EntityS.Count);
			foreach (Entity i in EntityS)
			{
				// Looks up the entity's full type name in the shared list ns and appends it if
				// absent, so the index written refers to a list the reader must rebuild in the
				// same order.
				string s = i.GetType().FullName;
				int k = 0;
				for (; k < ns.Count; k++)
				{
					if (ns[k] == s)
					{
						break;
					}
				}
				if (k == ns.Count)
				{
					k = ns.Count;
					ns.Add(s);
				}
				f.WriteInt32(k);
				// Writes a zero placeholder, then the entity, then goes back to fill in the body
				// length. Example: placeholder at 100, entity ends at 124, so the stored length is
				// 124 - 100 - 4 = 20.
				long p = f.Position;
				f.WriteInt32(0);
				i.WriteFiele(f);
				long n = f.Position;
				int o = (int)(n - p) - 4;
				f.Position = (int)p;
				f.WriteInt32(o);
				f.Position = (int)n;
			}
			writeValueS(f);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string ReadFile(SnowFile f, List<string> ns)
		{
			// Version gates: above 0 holds the two flags, above 2 the origin and elevation, above
			// 1 the style table. They are read in the same order WriteFile writes them.
			int ic = f.ReadInt32();
			name = f.ReadString();
			if (ic > 0)
			{
				Orthogonal = f.ReadBool();
				AllowFindPoint = f.ReadBool();
			}
			if (ic > 2)
			{
				OriginPoint = f.ReadVector3d();
				Elevation = f.ReadDouble();
			}
			if (ic > 1)
			{
				int n = f.ReadInt32();
				if (n > 0)
				{
					for (int i = 0; i < n; i++)
					{
						string s = f.ReadText(Encoding.UTF8);
						DimType d = new DimType();
						d.ReadFiele(f);
						// Dictionary.Add throws on a duplicate name, so reading into a drawing
						// that already holds a style with the same name fails.
						dimTypeS.Add(s, d);
					}
				}
			}
			int nn = f.ReadInt32();
			for (int i = 0; i < nn; i++)
			{
				int typeI = f.ReadInt32();
				if (typeI < 0 || typeI >= ns.Count)
				{
					// A bad type index stops reading and is reported through the return value. A
					// null return means success.
					return "无效类型";
				}
				string typeS = ns[typeI];
				int byteLength = f.ReadInt32();
				object o = UtilityB.Newobject(typeS);
				if (o == null)
				{
					// Types that cannot be created are kept as raw bytes in an UnknownEntity,
					// using the stored length, so they are written back unchanged.
					if (byteLength < 0 || byteLength > f.Length - f.Position)
					{
						throw new IOException("IsCanRead");
					}
					byte[] bs = new byte[byteLength];
					f.Read(bs, 0, byteLength);
					EntityS.Add(new UnknownEntity(typeS, bs));
				}
				else
				{
					Entity e = (Entity)o;
					e.ReadFiele(f);
					if (e is UnknownEntity)
					{
						UnknownEntity a = (UnknownEntity)e;
						string c = a.FullName;
						// Maps stored names to current ones, e.g. "EvroZo.Entitys.AcDimRotX"
						// becomes "EvroZo.AcDimAlignedX" and "EvroZo.Entitys.AcDimLinear" becomes
						// "EvroZo.AcDimLinear". After the first rewrite the second prefix no
						// longer matches.
						if (c.StartsWith("EvroZo.Entitys.AcDimRot"))
						{
							c = "EvroZo.AcDimAligned" + c.Substring("EvroZo.Entitys.AcDimRot".Length);
						}
						if (c.StartsWith("EvroZo.Entitys.AcDim"))
						{
							c = "EvroZo." + c.Substring("EvroZo.Entitys.".Length);
						}
						// When the mapped type exists, the unknown entity's data is copied into a
						// real instance that replaces it.
						object o2 = UtilityB.Newobject(c);
						if (o2 != null)
						{
							Entity e2 = (Entity)o2;
							a.Write(e2);
							EntityS.Add(e2);
							continue;
						}
					}
					EntityS.Add(e);
				}
			}
			readValueS(f);
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AddValue(string n, object obj)
		{
			// Only null and the TypeCodes that writeValueS can store are accepted: Boolean, Byte
			// through Double, and String. Anything else, such as Char or Decimal, is ignored.
			int i = obj == null ? 0 : (int)Type.GetTypeCode(obj.GetType());
			// A null value removes the key, and a missing key with a null value does nothing.
			if (obj == null || (i > 5 && i < 15) || i == 3 || i == 18)
			{
				if (valueS.ContainsKey(n))
				{
					if (obj == null)
					{
						valueS.Remove(n);
					}
					else
					{
						valueS[n] = obj;
					}
				}
				else
				{
					if (obj != null)
					{
						valueS.Add(n, obj);
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public object GetValue(string n)
		{
			// A missing key returns null, the same as a key that was never set.
			if (!valueS.ContainsKey(n))
			{
				return null;
			}
			return valueS[n];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void writeValueS(SnowFile f)
		{
			f.WriteInt32(valueS.Count);
			if (valueS.Count == 0)
			{
				return;
			}
			foreach (KeyValuePair<string, object> i in valueS)
			{
				f.WriteString(i.Key);
				// The tag byte written equals the value's TypeCode number, which readValueS
				// switches on to restore the exact type. Unsigned values are stored as their
				// signed bit patterns and cast back on reading.
				TypeCode tc = Type.GetTypeCode(i.Value.GetType());
				switch (tc)
				{
				case TypeCode.Boolean:
					f.WriteByte(3);
					f.WriteBool((bool)i.Value);
					break;
				case TypeCode.Byte:
					f.WriteByte(6);
					f.WriteByte((byte)i.Value);
					break;
				case TypeCode.Int16:
					f.WriteByte(7);
					f.WriteInt16((short)i.Value);
					break;
				case TypeCode.UInt16:
					f.WriteByte(8);
					f.WriteInt16((short)(ushort)i.Value);
					break;
				case TypeCode.Int32:
					f.WriteByte(9);
					f.WriteInt32((int)i.Value);
					break;
				case TypeCode.UInt32:
					f.WriteByte(10);
					f.WriteInt32((int)(uint)i.Value);
					break;
				case TypeCode.Int64:
					f.WriteByte(11);
					f.WriteInt64((long)i.Value);
					break;
				case TypeCode.UInt64:
					f.WriteByte(12);
					f.WriteInt64((long)(ulong)i.Value);
					break;
				case TypeCode.Single:
					f.WriteByte(13);
					f.WriteFloat((float)i.Value);
					break;
				case TypeCode.Double:
					f.WriteByte(14);
					f.WriteDouble((double)i.Value);
					break;
				case TypeCode.String:
					f.WriteByte(18);
					f.WriteString((string)i.Value);
					break;
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void readValueS(SnowFile f)
		{
			int n = f.ReadInt32();
			if (n == 0)
			{
				return;
			}
			while (n-- > 0)
			{
				string key = f.ReadString();
				int a = f.ReadByte();
				switch (a)
				{
				case 3:
					{
						valueS.Add(key, f.ReadBool());
					}
					break;
				case 6:
					{
						valueS.Add(key, f.ReadByte());
					}
					break;
				case 7:
					{
						valueS.Add(key, f.ReadInt16());
					}
					break;
				case 8:
					{
						valueS.Add(key, (ushort)f.ReadInt16());
					}
					break;
				case 9:
					{
						valueS.Add(key, f.ReadInt32());
					}
					break;
				case 10:
					{
						valueS.Add(key, (uint)f.ReadInt32());
					}
					break;
				case 11:
					{
						valueS.Add(key, f.ReadInt64());
					}
					break;
				case 12:
					{
						valueS.Add(key, (ulong)f.ReadInt64());
					}
					break;
				case 13:
					{
						valueS.Add(key, f.ReadFloat());
					}
					break;
				case 14:
					{
						valueS.Add(key, f.ReadDouble());
					}
					break;
				case 18:
					{
						valueS.Add(key, f.ReadString());
					}
					break;
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int getTypeOrLayerIdx(List<string> vs, string s)
		{
			// Linear search. An unseen name is appended, and its index is returned, so indices
			// follow first appearance.
			for (int i = 0; i < vs.Count; i++)
			{
				if (vs[i] == s)
				{
					return i;
				}
			}
			vs.Add(s);
			return vs.Count - 1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void ASnowFile(SnowFile f)
		{
			List<string> typeNames = new List<string>();
			// Index 0 is the empty layer name.
			List<string> layerNames = new List<string>() { "" };
			// Entities go to a separate buffer first because the type and layer tables, which are
			// complete only after every entity is visited, must come before the entity blocks in
			// the output.
			SnowFile f3 = new SnowFile();
			f3.WriteByte(1);
			f3.WriteByte(9);
			f3.WriteByte(8);
			f3.WriteByte(0);
			f3.WriteByte(1);
			f3.WriteByte(1);
			f3.WriteByte(1);
			f3.WriteByte(6);
			f3.WriteInt32(EntityS.Count);
			// Static flag kept on only while entities are written, and turned off afterwards.
			Entity.WriteBase = true;
			foreach (Entity i in EntityS)
			{
				string s = i.GetType().FullName;
				// SteelLine is stored under its short name, the same name ReadFile2 maps it to.
				if (s == "EvroZo.Entitys.Steel.SteelLine")
				{
					s = "EvroZo.SteelLine";
				}
				int typeIdx = getTypeOrLayerIdx(typeNames, s);
				int layerIdx = getTypeOrLayerIdx(layerNames, i.Layer);
				// Each block holds the type index, layer index, colour and entity body, and is
				// preceded in f3 by its byte length.
				SnowFile f4 = new SnowFile();
				f4.WriteInt32(typeIdx);
				f4.WriteInt32(layerIdx);
				f4.WriteColor(i.Color);
				i.WriteFiele(f4);
				f3.WriteInt32((int)f4.Length);
				f4.WriteTo(f3);
			}
			Entity.WriteBase = false;
			// Seven-byte header that ReadFile2 checks.
			f.WriteByte(69);
			f.WriteByte(71);
			f.WriteByte(67);
			f.WriteByte(45);
			f.WriteByte(49);
			f.WriteByte(46);
			f.WriteByte(48);
			f.WriteText(name, Encoding.UTF8);
			f.WriteBool(Orthogonal);
			f.WriteBool(AllowFindPoint);
			f.WriteVector3d(OriginPoint);
			f.WriteDouble(Elevation);
			f.WriteInt32(dimTypeS.Count);
			if (dimTypeS.Count > 0)
			{
				foreach (KeyValuePair<string, DimType> i in dimTypeS)
				{
					f.WriteText(i.Key, Encoding.UTF8);
					i.Value.WriteFiele(f);
				}
			}
			f.WriteInt32(typeNames.Count);
			for (int i = 0; i < typeNames.Count; i++)
			{
				f.WriteText(typeNames[i], Encoding.UTF8);
			}
			f.WriteInt32(layerNames.Count);
			for (int i = 0; i < layerNames.Count; i++)
			{
				f.WriteText(layerNames[i], Encoding.UTF8);
			}
			f3.WriteTo(f);
			// Closing marker. ReadFile2 reads the values only when this marker is present.
			f.WriteByte(2);
			f.WriteByte(0);
			f.WriteByte(2);
			f.WriteByte(1);
			f.WriteByte(1);
			f.WriteByte(0);
			f.WriteByte(1);
			f.WriteByte(5);
			writeValueS(f);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ReadFile2(SnowFile f)
		{
			byte[] bs = new byte[7];
			f.Read(bs, 7);
			// The first four bytes and the sixth must match what ASnowFile writes. The fifth and
			// seventh must be digits no larger than the ones it writes, or the file is refused as
			// unsupported.
			if (bs[0] != 69 || bs[1] != 71 || bs[2] != 67 || bs[3] != 45)
			{
				throw new IOException("IsCanRead");
			}
			if (bs[5] != 46 || !char.IsNumber((char)bs[4]) || !char.IsNumber((char)bs[6]))
			{
				throw new IOException("IsCanRead");
			}
			if (bs[4] > 49 || bs[6] > 48)
			{
				throw new IOException("不支持");
			}
			name = f.ReadText(Encoding.UTF8);
			Orthogonal = f.ReadBool();
			AllowFindPoint = f.ReadBool();
			OriginPoint = f.ReadVector3d();
			Elevation = f.ReadDouble();
			int dimc = f.ReadInt32();
			for (int i = 0; i < dimc; i++)
			{
				string key = f.ReadText(Encoding.UTF8);
				DimType value = new DimType();
				value.ReadFiele(f);
				dimTypeS.Add(key, value);
			}
			List<string> typeNames = new List<string>();
			dimc = f.ReadInt32();
			for (int i = 0; i < dimc; i++)
			{
				string n = f.ReadText(Encoding.UTF8);
				if (n == "EvroZo.Entitys.Steel.SteelLine")
				{
					n = "EvroZo.SteelLine";
				}
				typeNames.Add(n);
			}
			List<string> layerNames = new List<string>();
			dimc = f.ReadInt32();
			for (int i = 0; i < dimc; i++)
			{
				layerNames.Add(f.ReadText(Encoding.UTF8));
			}
			// Marker that ASnowFile writes before the entity count. A mismatch means an
			// unsupported layout.
			bs = new byte[8];
			f.Read(bs, 8);
			if (bs[0] != 1 || bs[1] != 9 || bs[2] != 8 || bs[3] != 0 || bs[4] != 1 || bs[5] != 1 || bs[6] != 1 || bs[7] != 6)
			{
				throw new IOException("不支持");
			}
			dimc = f.ReadInt32();
			Entity.WriteBase = true;
			for (int i = 0; i < dimc; i++)
			{
				int byteLength = f.ReadInt32();
				// Checks the block length against the bytes left before allocating.
				if (byteLength < 0 || byteLength > f.Length - f.Position)
				{
					throw new IOException("IsCanRead");
				}
				bs = new byte[byteLength];
				f.Read(bs, byteLength);
				Entity e = newEntity(bs, typeNames, layerNames);
				// A type that cannot be created is kept as raw data by newEntity2. One that was
				// stored as an UnknownEntity gets another try with its own type name, and is kept
				// as is if that also fails.
				if (e == null)
				{
					e = newEntity2(bs, typeNames, layerNames);
				}
				else if (e is UnknownEntity)
				{
					UnknownEntity e2 = e as UnknownEntity;
					if (e2.FullName == "EvroZo.Entitys.Steel.SteelLine")
					{
						e2.FullName = "EvroZo.SteelLine";
					}
					object o1 = NewEntity2(e2.ByteS, e2.FullName, e2.Layer);
					if (o1 != null)
					{
						e = (Entity)o1;
					}
				}
				if (e != null)
				{
					EntityS.Add(e);
				}
			}
			Entity.WriteBase = false;
			bs = new byte[8];
			f.Read(bs, 8);
			if (bs[0] != 2 || bs[1] != 0 || bs[2] != 2 || bs[3] != 1 || bs[4] != 1 || bs[5] != 0 || bs[6] != 1 || bs[7] != 5)
			{
				// Files without the closing marker end here, with no values read.
				return;
			}
			readValueS(f);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private Entity newEntity(byte[] bs, List<string> typeNames, List<string> layerNames)
		{
			SnowFile f = new SnowFile(bs);
			int typeI = f.ReadInt32();
			int layerI = f.ReadInt32();
			Color layerColor = f.ReadColor();
			if (typeI < 0 || typeI >= typeNames.Count)
			{
				// A bad type index returns null so the caller can try the raw fallback. A bad
				// layer index aborts the whole read.
				return null;
			}
			if (layerI < 0 || layerI >= layerNames.Count)
			{
				throw new IOException("IsCanRead");
			}
			string typeS = typeNames[typeI];
			object o = UtilityB.Newobject(typeS);
			if (o == null)
			{
				return null;
			}
			Entity e = (Entity)o;
			e.ReadFiele(f);
			e.Layer = layerNames[layerI];
			e.Color = layerColor;
			return e;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private Entity NewEntity2(byte[] bs, string fullName, string layer)
		{
			object o = UtilityB.Newobject(fullName);
			if (o == null)
			{
				return null;
			}
			SnowFile f = new SnowFile(bs);
			Color lc = f.ReadColor();
			Entity e = (Entity)o;
			e.ReadFiele(f);
			e.Layer = layer;
			e.Color = lc;
			return e;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private Entity newEntity2(byte[] bs, List<string> typeNames, List<string> layerNames)
		{
			SnowFile f = new SnowFile(bs);
			int typeI = f.ReadInt32();
			int layerI = f.ReadInt32();
			if (typeI < 0 || typeI >= typeNames.Count)
			{
				return null;
			}
			if (layerI < 0 || layerI >= layerNames.Count)
			{
				throw new IOException("IsCanRead");
			}
			// Drops only the two 8-byte indices, so the colour stays at the front of the saved
			// bytes. That is why NewEntity2 reads a colour before the body.
			byte[] bs2 = new byte[bs.Length - 8];
			Array.Copy(bs, 8, bs2, 0, bs2.Length);
			UnknownEntity ue = new UnknownEntity(typeNames[typeI], bs2);
			ue.Layer = layerNames[layerI];
			return ue;
		}
		#endregion
	}
}
