using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace UtilityBeam
{
    /// <summary>
    /// The named settings store behind RooFingSetup: values by key, read from and saved to one file.
    /// A missing, empty or unreadable file gives an empty store, so every getter falls back to its
    /// default.
    /// </summary>
    internal class PropertyValue
    {
        readonly string path;
        readonly Dictionary<string, string> values = new Dictionary<string, string>();

        internal PropertyValue(string path)
        {
            this.path = path;
            if (!File.Exists(path) || new FileInfo(path).Length == 0) return;
            try
            {
                foreach (XElement item in XDocument.Load(path).Root.Elements("Item"))
                    values[(string)item.Attribute("Key")] = (string)item.Attribute("Value");
            }
            catch (System.Xml.XmlException) { values.Clear(); }
        }

        /// <summary>
        /// The stored value as T, or defaultValue when the key is absent or does not convert. A list
        /// of texts (the raw-bar rules) is kept one text a line.
        /// </summary>
        internal T GetValue<T>(string key, T defaultValue)
        {
            string text;
            if (key == null || !values.TryGetValue(key, out text) || text == null) return defaultValue;
            if (typeof(T) == typeof(string[])) return (T)(object)text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            try { return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture); }
            catch (FormatException) { return defaultValue; }
            catch (InvalidCastException) { return defaultValue; }
            catch (OverflowException) { return defaultValue; }
        }

        internal void SetValue<T>(string key, T value)
        {
            values[key] = value is string[] ? string.Join("\n", (string[])(object)value) : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>Writes every value to the file; version is stored with them.</summary>
        internal void Save(int version)
        {
            new XDocument(new XElement("Setup", new XAttribute("Version", version),
                values.Select(F => new XElement("Item", new XAttribute("Key", F.Key), new XAttribute("Value", F.Value ?? ""))))).Save(path);
        }
    }
}
