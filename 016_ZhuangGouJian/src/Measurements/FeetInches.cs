/*
 * Stores a measurement as two unsigned parts in which a zero part means "not set", so (n,0) is a
 * single value and (a,b) is a pair. The arithmetic operators first fill an empty part from its
 * partner, then combine part by part, and fold equal results back into the single form.
 * Conversions to int or double expose only the left part. Parse builds a value from text via a
 * resource-table pattern, ToString and ToUnitString render it back, and Read/Write persist both
 * parts in a fixed order.
 */
using Grand;
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace Measurements
{
    [DefaultMember("Item")]
    internal struct FeetInches : IFileObject
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal FeetInches(int left, int right)
        {
            this.leftValue = (uint)left;
            this.rightValue = (uint)right;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal FeetInches(int jointPos)
        {
            this.leftValue = (uint)jointPos;
            this.rightValue = 0u;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        public bool IsZero()
        {
            // Both parts must be zero; Parse and the string methods treat this state as "no
            // value".
            return this.leftValue == 0 && this.rightValue == 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        public bool IsSingleValued()
        {
            // True for equal parts or for one zero part, so (0,0) also counts as single-valued.
            return this.leftValue == this.rightValue || this.leftValue == 0 || this.rightValue == 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        internal int GetPart(int i)
        {
            // Any index other than 0, including negative ones, selects the right part.
            if (i == 0)
            {
                return (int)this.leftValue;
            }
            return (int)this.rightValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        internal int Larger()
        {
            return (int)Math.Max(this.leftValue, this.rightValue);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        internal int Smaller()
        {
            // A zero part means "unset", so the non-zero partner is returned instead: (0,8) gives
            // 8, not 0.
            if (this.leftValue == 0 || this.rightValue == 0)
            {
                return this.Larger();
            }
            return (int)Math.Min(this.leftValue, this.rightValue);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static explicit operator FeetInches(int i)
        {
            return new FeetInches(i);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static explicit operator int(FeetInches pos)
        {
            // Only the left part is kept; for (3,7) this yields 3, and for (0,7) it yields 0.
            return (int)pos.leftValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static explicit operator FeetInches(double d)
        {
            return new FeetInches((int)d);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static explicit operator double(FeetInches pos)
        {
            return pos.leftValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator ==(FeetInches left, FeetInches right)
        {
            return left.leftValue == right.leftValue && left.rightValue == right.rightValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator !=(FeetInches left, FeetInches right)
        {
            return left.leftValue != right.leftValue || left.rightValue != right.rightValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object obj)
        {
            if (!(obj is FeetInches))
            {
                return false;
            }
            FeetInches pos = (FeetInches)obj;
            return pos == this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // Equal pairs always hash equally, as Equals requires; swapped pairs such as (2,5) and
            // (5,2) also collide.
            return this.leftValue.GetHashCode() ^ this.rightValue.GetHashCode();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FeetInches operator +(FeetInches left, FeetInches right)
        {
            // Each operand is widened to two parts by copying a non-zero part into an empty one,
            // so a single 3 acts as (3,3); e.g. (3,0)+(2,7): 3+2=5, 3+7=10, giving (5,10).
            int first = (int)((left.leftValue == 0U) ? left.rightValue : left.leftValue);
            int second = (int)((left.rightValue == 0U) ? left.leftValue : left.rightValue);
            int first2 = (int)((right.leftValue == 0U) ? right.rightValue : right.leftValue);
            int second2 = (int)((right.rightValue == 0U) ? right.leftValue : right.rightValue);
            first += first2;
            second += second2;
            // Equal sums collapse to the single form: (3,0)+(2,0) gives 5 and 5, stored as (5,0),
            // keeping IsSingleValued and ToString consistent.
            if (first == second)
            {
                second = 0;
            }
            return new FeetInches(first, second);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FeetInches operator -(FeetInches left, FeetInches right)
        {
            // Same widening as addition, then part-wise subtraction: (9,0)-(2,4) gives 9-2=7 and
            // 9-4=5, i.e. (7,5).
            int first = (int)((left.leftValue == 0U) ? left.rightValue : left.leftValue);
            int second = (int)((left.rightValue == 0U) ? left.leftValue : left.rightValue);
            int first2 = (int)((right.leftValue == 0U) ? right.rightValue : right.leftValue);
            int second2 = (int)((right.rightValue == 0U) ? right.leftValue : right.rightValue);
            first -= first2;
            second -= second2;
            if (first == second)
            {
                second = 0;
            }
            return new FeetInches(first, second);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FeetInches operator +(FeetInches left, int right)
        {
            return left + (FeetInches)right;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FeetInches operator -(FeetInches left, int right)
        {
            return left - (FeetInches)right;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FeetInches operator *(FeetInches left, double right)
        {
            // Each part is scaled and then truncated toward zero by the int cast, so (5,7)*0.5
            // gives (2,3); a zero part stays zero.
            return new FeetInches((int)(left.leftValue * right), (int)(left.rightValue * right));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FeetInches operator /(FeetInches left, double right)
        {
            return new FeetInches((int)(left.leftValue / right), (int)(left.rightValue / right));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Write(IWriteObject fs)
        {
            // The left part is written before the right; Read must consume them in the same order.
            fs.WriteUInt32(this.leftValue);
            fs.WriteUInt32(this.rightValue);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Read(IReadObject fs)
        {
            this.leftValue = fs.ReadUInt32();
            this.rightValue = fs.ReadUInt32();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FeetInches? Parse(string s, int scale = 0)
        {
            // Null or empty text, a failed pattern match and a result of zero all give null
            // instead of a value.
            if (string.IsNullOrEmpty(s))
            {
                return null;
            }
            Regex regex = new Regex(StringTable.ResourceStrings.phdteOv8Jp(898));
            if (!regex.IsMatch(s))
            {
                return null;
            }
            Match match = regex.Match(s);
            double left = Text.Val(match.Groups[StringTable.ResourceStrings.phdteOv8Jp(986)].Value);
            double right = Text.Val(match.Groups[StringTable.ResourceStrings.phdteOv8Jp(992)].Value);
            // Scale 0 keeps the numbers as written; otherwise they are multiplied by scale*10,
            // e.g. scale 2 with "1.5" gives Round(1.5*20)=30.
            double num = scale == 0 ? 1 : scale * 10;
            // Math.Round here uses its default midpoint rule, rounding halves to the nearest even
            // integer, so 2.5 becomes 2.
            int first = (int)Math.Round(left * num);
            int second = (int)Math.Round(right * num);
            FeetInches result = new FeetInches(first, second);
            if (!result.IsZero())
            {
                return result;
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ToUnitString(int level)
        {
            int num = (int)((this.leftValue < 0u) ? 0u : this.leftValue);
            int num2 = (int)((this.rightValue < 0u) ? 0u : this.rightValue);
            if (num == 0 && num2 == 0)
            {
                return "";
            }
            // A single value prints once: (4,4) and (4,0) both render just 4, and (0,6) renders 6.
            if (num == num2 || num2 == 0)
            {
                return Text.ToUnitString(num.ToString(), level);
            }
            if (num == 0)
            {
                return Text.ToUnitString(num2.ToString(), level);
            }
            // Only a pair with two different non-zero parts is rendered as two unit strings joined
            // by a separator from the resource table.
            return Text.ToUnitString(num.ToString(), level) + StringTable.ResourceStrings.phdteOv8Jp(998) + Text.ToUnitString(num2.ToString(), level);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            int num = (int)((this.leftValue < 0u) ? 0u : this.leftValue);
            int num2 = (int)((this.rightValue < 0u) ? 0u : this.rightValue);
            if (num == 0 && num2 == 0)
            {
                return "";
            }
            // Uses the same cases as ToUnitString but emits bare integers and a different
            // separator entry.
            if (num == num2 || num2 == 0)
            {
                return num.ToString();
            }
            if (num == 0)
            {
                return num2.ToString();
            }
            return num.ToString() + StringTable.ResourceStrings.phdteOv8Jp(1004) + num2.ToString();
        }

        /// <summary>
        /// Never assigned here, so it holds the default (0,0), which IsZero reports as true.
        /// </summary>
        public static FeetInches Empty;

        private uint leftValue;

        private uint rightValue;
    }
}
