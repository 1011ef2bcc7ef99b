using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Grand
{
    /// <summary>
    /// Builds a settings file: one element per node, the node's values as its attributes and the
    /// nodes added to it as child elements, in order. Names and keys may be any text (colons,
    /// spaces, digits first): they are stored with XmlConvert.EncodeLocalName.
    /// Values are written with their type converter in the invariant culture
    /// (Color as "White" or "255, 10, 20, 30").
    /// </summary>
    public class XmlWriteNode
    {
        private readonly XElement element;

        public XmlWriteNode(string name)
        {
            element = new XElement(XmlConvert.EncodeLocalName(name));
        }

        /// <summary>Sets a value; a second Add with the same key replaces the first.</summary>
        public void Add(string key, object value)
        {
            string text = value == null ? "" : TypeDescriptor.GetConverter(value).ConvertToInvariantString(value);
            element.SetAttributeValue(XmlConvert.EncodeLocalName(key), text);
        }

        public void Add(XmlWriteNode child) { element.Add(child.element); }

        public object this[string key] { set { Add(key, value); } }

        /// <summary>The file's bytes: UTF-8 XML with a declaration.</summary>
        public byte[] GetBytes()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                element.Save(ms);
                return ms.ToArray();
            }
        }

        public void SaveFile(string path) { File.WriteAllBytes(path, GetBytes()); }
    }

    /// <summary>Reads back what <see cref="XmlWriteNode"/> saved.</summary>
    public class XmlReadNode
    {
        private readonly XElement element;
        private readonly List<XElement> children;

        private XmlReadNode(XElement e)
        {
            element = e;
            children = e.Elements().ToList();
        }

        /// <summary>The root node, or null when the file is missing, empty or not XML.</summary>
        public static XmlReadNode OpenFile(string path)
        {
            if (!File.Exists(path)) return null;
            try
            {
                return new XmlReadNode(XElement.Load(path));
            }
            catch (XmlException)
            {
                return null;
            }
        }

        public string Name { get { return XmlConvert.DecodeName(element.Name.LocalName); } }

        /// <summary>The number of child nodes (values are not counted).</summary>
        public int Count { get { return children.Count; } }

        public XmlReadNode this[int index] { get { return new XmlReadNode(children[index]); } }

        /// <summary>The value stored under key, or defaultValue when it is missing or does not convert to T.</summary>
        public T Read<T>(string key, T defaultValue)
        {
            XAttribute a = element.Attribute(XmlConvert.EncodeLocalName(key));
            if (a == null) return defaultValue;
            try
            {
                return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(a.Value);
            }
            // The number converters wrap a FormatException in a plain Exception.
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}
