/*
 * Parses and prints a compact label code of the form [major][dSuffix]Letter
 * fraction[x[minor][dSuffix][Letter]fraction][Rcount], such as "2d3B12x4C8R5". TryParse matches
 * the static regex against the start of the text, converts each captured group and, when asked,
 * cuts the matched prefix from the caller's string. The string constructor copies that result, or
 * keeps all fields zero if parsing fails. Letters are stored as offsets from 'A' and fractions as
 * packed ints, and the properties decode them, with minor values falling back to the major ones
 * when unset. ToString and FormatCompact rebuild text from those decoded properties.
 */
using System;
using System.Text.RegularExpressions;

namespace LabelCore
{
    struct ParsedRecord
    {
        /// <summary>
        /// Letters hold offsets from 'A'. Each fraction holds a whole part in its low 7 bits plus
        /// bit 128 for any fractional part (see MajorFraction).
        /// </summary>
        int _major, _minor, _majorSuffix, _minorSuffix, _majorLetter, _minorLetter, _majorFraction, _minorFraction, _trailingCount;

        /// <summary>
        /// Only the major letter and major fraction are required, and the pattern is anchored at
        /// the start but not the end, so text after the code stays unmatched. For "2d3B12x4C8R5" it
        /// captures major 2, majorSuffix 3, letter B, fraction 12, minor 4, letter C, fraction 8
        /// and trailing 5. The 'x', 'd' and 'R' markers are case-sensitive.
        /// </summary>
        static Regex re = new Regex(@"^(?<major>\d*)(?:d(?<majorSuffix>\d+))?(?<majorLetter>[A-Za-z])(?<majorFraction>\d+(?:\.\d+)?)(?:x(?<minor>\d*)(?:d(?<minorSuffix>\d+))?(?<minorLetter>[A-Za-z]?)(?<minorFraction>\d+(?:\.\d+)?))?(?:R(?<trailing>\d+))?");

        internal ParsedRecord(string str)
        {
            _major = 0;
            _minor = 0;
            _majorSuffix = 0;
            _minorSuffix = 0;
            _majorLetter = 0;
            _minorLetter = 0;
            _majorFraction = 0;
            _minorFraction = 0;
            _trailingCount = 0;

            // A string that fails to parse leaves every field zero, so the record then formats as
            // an empty string.
            ParsedRecord? foo = ParsedRecord.TryParse(ref str, false);

            if (foo != null)
            {
                _major = ((ParsedRecord)foo)._major;
                _minor = ((ParsedRecord)foo)._minor;
                _majorSuffix = ((ParsedRecord)foo)._majorSuffix;
                _minorSuffix = ((ParsedRecord)foo)._minorSuffix;
                _majorLetter = ((ParsedRecord)foo)._majorLetter;
                _minorLetter = ((ParsedRecord)foo)._minorLetter;
                _majorFraction = ((ParsedRecord)foo)._majorFraction;
                _minorFraction = ((ParsedRecord)foo)._minorFraction;
                _trailingCount = ((ParsedRecord)foo)._trailingCount;
            }
        }

        internal static ParsedRecord? TryParse(ref string str, bool remove = false)
        {
            Match m;
            ParsedRecord record;

            // Null or empty input returns null before the regex is tried.
            if (String.IsNullOrEmpty(str))
                return null;

            if (re.IsMatch(str))
            {
                m = re.Match(str);
                record = new ParsedRecord();
                record._major = (int)Bounds.MathUtils.ToDoubleVal(m.Groups["major"].Value);
                record._minor = (int)Bounds.MathUtils.ToDoubleVal(m.Groups["minor"].Value);
                record._majorSuffix = (int)Bounds.MathUtils.ToDoubleVal(m.Groups["majorSuffix"].Value);
                record._minorSuffix = (int)Bounds.MathUtils.ToDoubleVal(m.Groups["minorSuffix"].Value);
                if (m.Groups["majorLetter"].Value != "")
                    record._majorLetter = m.Groups["majorLetter"].Value.ToUpper()[0] - 65;
                if (m.Groups["minorLetter"].Value != "")
                    record._minorLetter = m.Groups["minorLetter"].Value.ToUpper()[0] - 65;
                record._trailingCount = (int)Bounds.MathUtils.ToDoubleVal(m.Groups["trailing"].Value);
                // MajorFraction has to be set before MinorFraction, because the minor setter
                // compares its value against the stored major value to decide whether to keep it.
                record.MajorFraction = (float)Bounds.MathUtils.ToDoubleVal(m.Groups["majorFraction"].Value);
                record.MinorFraction = (float)Bounds.MathUtils.ToDoubleVal(m.Groups["minorFraction"].Value);
                // Only the matched prefix is cut from the caller's string, so the rest is left for
                // further parsing.
                if (remove)
                    str = re.Replace(str, "", 1);
                return record;
            }
            else
                return null;
        }

        public static bool operator ==(ParsedRecord a, ParsedRecord b)
        {
            // Raw fields are compared, so two records that decode to the same values through the
            // minor fallbacks but store them differently count as unequal.
            return (a._major == b._major && a._minor == b._minor && a._majorSuffix == b._majorSuffix && a._minorSuffix == b._minorSuffix
                && a._majorLetter == b._majorLetter && a._minorLetter == b._minorLetter
                && a._majorFraction == b._majorFraction && a._minorFraction == b._minorFraction
                && a._trailingCount == b._trailingCount);
        }

        public static bool operator !=(ParsedRecord a, ParsedRecord b)
        {
            return !(a == b);
        }

        public override bool Equals(Object obj)
        {
            if (obj is ParsedRecord)
                return (ParsedRecord)obj == this;
            else
                return false;
        }

        internal int Major
        {
            get { return _major; }
            set { _major = value; }
        }

        internal int Minor
        {
            get { return _minor; }
            set { _minor = value; }
        }

        internal int MajorSuffix
        {
            get
            {
                // The suffix is reported only when a major count of at least 1 exists. The stored
                // value itself stays unchanged.
                if (Major < 1)
                    return 0;
                else
                    return _majorSuffix;
            }
            set
            {
                _majorSuffix = value;
            }
        }

        internal int MinorSuffix
        {
            get
            {
                if (Minor < 1)
                    return 0;
                else
                    return _minorSuffix;
            }
            set
            {
                _minorSuffix = value;
            }
        }

        internal char MajorLetter
        {
            get
            {
                // Adds 65 back to the stored offset, so an unset letter reads as 'A'.
                return (char)(_majorLetter + 65);
            }
        }

        internal char MinorLetter
        {
            get
            {
                // A stored offset of zero, whether the letter was absent or was 'A', falls back to
                // the major letter.
                if (_minorLetter == 0)
                    return MajorLetter;
                else
                    return (char)(_minorLetter + 65);
            }
        }

        internal float MajorFraction
        {
            get
            {
                // Decodes the packed value: the low 7 bits give the whole part, and bit 128 adds
                // 0.5. A stored 140 (12 | 128) reads as 12.5.
                float foo = _majorFraction & 127;
                if (foo == 0)
                    return 0;
                if ((_majorFraction & 128) > 0)
                    foo = foo + 0.5f;
                return foo;
            }
            set
            {
                // Any fractional part sets bit 128, so 12.25 and 12.5 both store 140 and read back
                // as 12.5. Whole parts above 127 keep only their low 7 bits, and values below 1
                // store 0.
                int foo = (int)value;
                if (foo != 0 && value > foo)
                    foo = (foo & 127) | 128;
                else
                    foo = foo & 127;
                _majorFraction = foo;
            }
        }

        internal float MinorFraction
        {
            get
            {
                float foo = _minorFraction & 127;
                // An unset minor fraction reads as the major one.
                if (foo == 0)
                    return MajorFraction;
                if ((_minorFraction & 128) > 0)
                    foo = foo + 0.5f;
                return foo;
            }
            set
            {
                int foo = (int)value;
                if (foo != 0 && value > foo)
                    foo = (foo & 127) | 128;
                else
                    foo = foo & 127;

                // A minor value equal to the stored major one is saved as 0. It then falls back to
                // the major value, and HasMinorFraction stays false.
                if (foo == _majorFraction)
                    _minorFraction = 0;
                else
                    _minorFraction = foo;
            }
        }

        internal int GetMajor() { return Major; }
        internal void SetMajor(int value) { Major = value; }
        internal float GetMajorFraction() { return MajorFraction; }
        internal int GetTrailingCount() { return TrailingCount; }

        internal int TrailingCount
        {
            get { return _trailingCount; }
            set { _trailingCount = value; }
        }

        public override string ToString()
        {
            // A record with no major fraction formats as an empty string. That includes a record
            // whose parse failed.
            if (MajorFraction == 0)
                return "";

            string results = "";

            if (Major > 0)
                results += Major.ToString();
            if (Major > 0 && MajorSuffix > 0)
                results += "d" + MajorSuffix;

            results += MajorLetter + MajorFraction.ToString();
            if (MinorFraction > 0)
            {
                results += "x";
                if (Minor > 0)
                    results += Minor;

                if (Minor > 0 && MinorSuffix > 0)
                    results += "d" + MinorSuffix;

                // The minor letter is written only after a minor count, or when it differs from
                // the major letter. Otherwise, parsing the text back gives the same letter through
                // the fallback.
                if (Minor > 0 || MajorLetter != MinorLetter)
                    results += MinorLetter;

                results = results + MinorFraction;
            }
            if (TrailingCount > 0)
                results = results + "R" + TrailingCount;
            return results;
        }

        /// <summary>
        /// Works like ToString, with three differences: it never writes the R count, it adds the
        /// minor part only when a distinct minor fraction is stored, and it then always writes the
        /// minor letter.
        /// </summary>
        public string FormatCompact()
        {
            if (MajorFraction == 0)
                return "";

            string results = "";

            if (Major > 0)
                results += Major.ToString();
            if (Major > 0 && MajorSuffix > 0)
                results += "d" + MajorSuffix;

            results += MajorLetter + MajorFraction.ToString();
            if (HasMinorFraction)
            {
                results += "x";
                if (Minor > 0)
                    results += Minor;

                if (Minor > 0 && MinorSuffix > 0)
                    results += "d" + MinorSuffix;

                results += MinorLetter;
                results = results + MinorFraction;
            }
            return results;
        }

        /// <summary>
        /// True when there is no major fraction, or when both the major count and the trailing
        /// count are zero. "B12" is empty; "2B12" and "B12R3" are not.
        /// </summary>
        internal bool IsEmpty()
        {
            if (MajorFraction == 0)
                return true;
            return (Major == 0 && TrailingCount == 0);
        }

        internal bool HasMinorFraction
        {
            // Reads the packed fields directly, bypassing the getter's fallback to the major
            // value.
            get { return _minorFraction != 0 && _majorFraction != _minorFraction; }
        }

        internal bool HasMinor
        {
            get { return _minor > 0; }
        }
    }
}
