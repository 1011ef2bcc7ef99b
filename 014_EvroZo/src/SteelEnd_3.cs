namespace EvroZo
{
public class SteelEnd_3 : SteelEnd
	{
		/// <summary>
		/// Low 16 bits of the first-segment length given to the int constructor; _length1Alt holds
		/// the high 16 bits, and 0 means there is no alternate value.
		/// </summary>
		private ushort _length1;
		private ushort _length1Alt;
		/// <summary>
		/// Signed, unlike _length1. The constructor casts the low 16 bits to short, so a low half
		/// above 32767 is stored as a negative value.
		/// </summary>
		private short _length2;
		private short _length2Alt;
		private byte _angle;
		/// <summary>
		/// The default a = 90 is outside the 10..80 range the Angle setter accepts, so it leaves
		/// the angle at 45. For example, len1 = 300 + (200 &lt;&lt; 16) gives _length1 = 300 and
		/// _length1Alt = 200.
		/// </summary>
		public SteelEnd_3(int len1, int len2, int a = 90, bool isup =
 false)
		{
			_length1 = 200;
			_length2 = 500;
			_angle = 45;
			len1 = System.Math.Abs(len1);
			_length1 = (ushort)((uint)len1 & 0xFFFFu);
			_length1Alt = (ushort)((uint)len1 >> 16);
			// Clears the alternate when both halves are equal, so a packed value with matching
			// halves behaves like a single length.
			if (_length1 == _length1Alt)
			{
				_length1Alt = 0;
			}
			len1 = System.Math.Abs(len2);
			_length2 = (short)((ushort)((uint)len1 & 0xFFFFu));
			_length2Alt = (short)((ushort)((uint)len1 >> 16));
			if (_length2 == _length2Alt)
			{
				_length2Alt = 0;
			}
			Angle = a;
			isUP = isup;
		}

		public SteelEnd_3(Snow.SnowFile f)
		{
			_length1 = 200;
			_length2 = 500;
			_angle = 45;
			ReadFiele(f);
		}

		public SteelEnd_3()
		{
			_length1 = 200;
			_length2 = 500;
			_angle = 45;
		}

		/// <summary>
		/// Parses the comma list produced by GetString. Index 0 is the type tag and is skipped. The
		/// angle is assigned directly, so it bypasses the 10..80 check in the Angle setter.
		/// </summary>
		public SteelEnd_3(string v)
		{
			_length1 = 200;
			_length2 = 500;
			_angle = 45;
			string[] array = v.Split(',');
			isUP = (Grand.Text.Val(array[1]) > 0.0);
			_angle = (byte)Grand.Text.Val(array[2]);
			_length1 = (ushort)Grand.Text.Val(array[3]);
			_length1Alt = (ushort)Grand.Text.Val(array[4]);
			_length2 = (short)Grand.Text.Val(array[5]);
			_length2Alt = (short)Grand.Text.Val(array[6]);
		}

		internal override bool IsSame(SteelEnd e)
		{
			if (!(e is SteelEnd_3))
			{
				return false;
			}
			SteelEnd_3 steelEnd_ = (SteelEnd_3)e;
			return isUP == steelEnd_.isUP && _length1 == steelEnd_._length1 && _length1Alt == steelEnd_._length1Alt && _length2 == steelEnd_._length2 && _length2Alt == steelEnd_._length2Alt && _angle == steelEnd_._angle;
		}

		public int Angle
		{
			get
			{
				return _angle;
			}
			set
			{
				value = System.Math.Abs(value);
				// Out-of-range input is ignored silently, so the previous angle is kept.
				if (value <= 80 && value >= 10)
				{
					_angle = (byte)value;
				}
			}
		}

		public override int GetAngle()
		{
			return _angle;
		}

		/// <summary>
		/// Returns 0 whenever an alternate first length exists. Otherwise it returns the rise of
		/// the first segment: at 45° with _length1 = 200, sin(45°) × 200 ≈ 141.
		/// </summary>
		public override int GetHeight()
		{
			if (_length1Alt > 0)
			{
				return 0;
			}
			return (int)(System.Math.Sin((double)Angle / 180.0 * System.Math.PI) * (double)_length1);
		}

		public override string GetValue(int i)
		{
			switch (i)
			{
			case 0:
				return _angle.ToString();
			case 1:
				return _length1.ToString() + ((_length1Alt > 0) ? ("+" + _length1Alt) : "");
			case 2:
				return _length2.ToString() + ((_length2Alt > 0) ? ("+" + _length2Alt) : "");
			default:
				return "";
			}
		}

		public override int GetNumber()
		{
			if (isUP)
			{
				return 14;
			}
			return 13;
		}

		/// <summary>
		/// Returns the type number followed by both lengths, each with "+alt" appended when an
		/// alternate is set.
		/// </summary>
		internal override string[] GetSizes()
		{
			string[] array = new string[3];
			array[0] = GetNumber().ToString();
			array[1] = _length1.ToString();
			array[2] = _length2.ToString();
			if (_length1Alt > 0)
			{
				string[] array2 = array;
				string[] array3 = array2;
				array2[1] = array3[1] + "+" + _length1Alt;
			}
			if (_length2Alt > 0)
			{
				string[] array4 = array;
				string[] array5 = array4;
				array4[2] = array5[2] + "+" + _length2Alt;
			}
			return array;
		}

		public override string GetString()
		{
			return string.Format("{0},{1},{2},{3},{4},{5},{6}", 3, isUP ? 1 : 0, Angle, _length1, _length1Alt, _length2, _length2Alt);
		}

		/// <summary>
		/// n is flipped for the left side and nn for the up orientation. The first point lies
		/// cos(angle)·_length1 along n and sin(angle)·_length1 along nn from pt; the second lies
		/// _length2 further along nn. For the left side the points are added in reverse order so
		/// the polyline direction stays consistent.
		/// </summary>
		public override void GetLine(Grand.Point2d pt, Grand.Vector2d n, Grand.Vector2d nn, System.Collections.Generic.List<Snow.PolyPoint> ps, bool isL, int lw)
		{
			if (isL)
			{
				n = n.R();
			}
			if (isUP)
			{
				nn = nn.R();
			}
			double num = Angle * 0.017453292519943295;
			double num2 = System.Math.Cos(num) * (double)_length1;
			double num3 = System.Math.Sin(num) * (double)_length1;
			Grand.Point2d item = pt + (nn * num3 + n * num2);
			Grand.Point2d item2 = item + nn * (double)_length2;
			if (isL)
			{
				ps.Add(new Snow.PolyPoint(item2));
				ps.Add(new Snow.PolyPoint(item));
			}
			else
			{
				ps.Add(new Snow.PolyPoint(item));
				ps.Add(new Snow.PolyPoint(item2));
			}
		}

		/// <summary>
		/// Repeats GetLine's geometry, then places each length label at the midpoint of its
		/// segment. The label is pushed 80 units perpendicular to the segment, and that offset is
		/// scaled by the Reading value of the incoming n. The perpendicular is flipped by both isL
		/// and isUP so the text sits on the matching side.
		/// </summary>
		public override void DrawWg(Snow.Geometry g, Grand.Point2d pt, Grand.Vector2d n, Grand.Vector2d nn, bool isL, int lw, object obj = null)
		{
			int num = Snow.Geometry.Reading(n);
			if (isL)
			{
				n = n.R();
			}
			if (isUP)
			{
				nn = nn.R();
			}
			double num2 = Angle * 0.017453292519943295;
			double num3 = System.Math.Cos(num2) * (double)_length1;
			double num4 = System.Math.Sin(num2) * (double)_length1;
			Grand.Point2d item = pt + (nn * num4 + n * num3);
			Grand.Point2d point2d = item + nn * (double)_length2;
			string txt = _length1.ToString() + ((_length1Alt > 0) ? ("+" + _length1Alt) : "");
			string txt2 = _length2.ToString() + ((_length2Alt > 0) ? ("+" + _length2Alt) : "");
			n = item - pt;
			Grand.Point2d pt2 = pt + n * 0.5;
			n = n.Normal();
			nn = n * (double)Snow.Geometry.Reading(n);
			n = n.Rotate90();
			if (!isL)
			{
				n = n.R();
			}
			if (!isUP)
			{
				n = n.R();
			}
			pt2 += n * 80.0 * (double)num;
			g.EditText(System.Tuple.Create(isL ? 2 : 3, 0, obj));
			g.DrawString(txt, pt2.To3d(), 100.0, nn.Angle(), 0.7, 5);
			n = point2d - item;
			pt2 = item + n * 0.5;
			n = n.Normal();
			nn = n * (double)Snow.Geometry.Reading(n);
			n = n.Rotate90();
			if (!isL)
			{
				n = n.R();
			}
			if (!isUP)
			{
				n = n.R();
			}
			pt2 += n * 80.0 * (double)num;
			g.EditText(System.Tuple.Create(isL ? 2 : 3, 1, obj));
			g.DrawString(txt2, pt2.To3d(), 100.0, nn.Angle(), 0.7, 5);
		}

		/// <summary>
		/// The tag byte 3 is written before the base data, but ReadFiele does not read it back, so
		/// the caller must consume the tag before constructing. The field order here must match
		/// ReadFiele exactly.
		/// </summary>
		public override void WriteFiele(Snow.SnowFile f)
		{
			f.WriteByte(3);
			base.WriteFiele(f);
			f.WriteUInt16(_length1);
			f.WriteUInt16(_length1Alt);
			f.WriteInt16(_length2);
			f.WriteInt16(_length2Alt);
			f.WriteByte(_angle);
		}

		public override void ReadFiele(Snow.SnowFile f)
		{
			base.ReadFiele(f);
			_length1 = f.ReadUInt16();
			_length1Alt = f.ReadUInt16();
			_length2 = f.ReadInt16();
			_length2Alt = f.ReadInt16();
			_angle = f.ReadByte();
		}

		/// <summary>
		/// Subtracts the GetKoujian deductions for Angle and for 90 - Angle from the summed
		/// lengths, clamping the result to 0. When NoYanShen is set, no deduction is made.
		/// </summary>
		public override int Length(int zj)
		{
			int num = _length1 + _length2;
			if (SteelEnd.NoYanShen)
			{
				return num;
			}
			zj = SteelEnd.GetKoujian(Angle, zj) + SteelEnd.GetKoujian(90 - Angle, zj);
			if (num < zj)
			{
				return 0;
			}
			return num - zj;
		}

		/// <summary>
		/// L1 uses the primary lengths. L2 substitutes each alternate length where it is non-zero.
		/// Both receive the same deduction and are clamped at 0.
		/// </summary>
		public override void Length(int zj, ref int L1, ref int L2)
		{
			L1 = _length1 + System.Math.Abs((int)_length2);
			L2 = ((_length1Alt == 0) ? _length1 : _length1Alt);
			L2 = L2 + ((_length2Alt == 0) ? _length2 : _length2Alt);
			if (!SteelEnd.NoYanShen)
			{
				zj = SteelEnd.GetKoujian(Angle, zj) + SteelEnd.GetKoujian(90 - Angle, zj);
				L1 -= zj;
				L2 -= zj;
				if (L1 < 0)
				{
					L1 = 0;
				}
				if (L2 < 0)
				{
					L2 = 0;
				}
			}
		}

		/// <summary>
		/// f == 0 edits the angle and the first segment; any other f edits the second segment. Text
		/// starting with the fixed prefix never toggles isUP.
		/// </summary>
		public override SteelEnd ReceiveInput(string txt, int f)
		{
			bool flag = txt.StartsWith("按此处");
			if (f == 0)
			{
				// Empty input only flips the up orientation.
				if (txt.Trim() == "")
				{
					if (!flag)
					{
						isUP = !isUP;
					}
					return this;
				}
				int len = UtilityB.GetLen_4(ref txt);
				if (len > 0)
				{
					Angle = len;
				}
			}
			int value = 0;
			int value2 = 0;
			SteelEnd.FormatA(ref txt, ref value, ref value2, false);
			// A parsed value of 0 leaves the lengths unchanged.
			if (value == 0)
			{
				return this;
			}
			if (f == 0)
			{
				// A negative first length flips the orientation, and its absolute value is stored.
				if (value < 0 && !flag)
				{
					isUP = !isUP;
				}
				_length1 = (ushort)System.Math.Abs(value);
				_length1Alt = (ushort)System.Math.Abs(value2);
			}
			else
			{
				_length2 = (short)System.Math.Abs(value);
				_length2Alt = (short)System.Math.Abs(value2);
			}
			return this;
		}

		public override string ToString()
		{
			return "阶梯+抹灰线";
		}
	}
}
