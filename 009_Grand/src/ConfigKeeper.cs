/*
 * Keeps application settings in an XML document under a "config" element, reached through static
 * ConfigKeeper methods that all forward to one private XmlConfigStore instance. Create must run
 * once before any other call; it builds the store, which loads the file or starts an empty
 * document. Keys are slash-separated element paths: writes create missing elements, mark the
 * document modified and raise ValueChange, while reads turn element text back into the requested
 * type. Nothing reaches disk until Save is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.ComponentModel;
using System.Reflection;

namespace Grand
{
    /// <summary>
    /// 값이 변경되면 실행됨
    /// </summary>
    public delegate void ConfigKeeperValueChange(string key, object value);

    public static class ConfigKeeper
    {
        public static void Create(string fileName)
        {
            // Only one store exists per process, so a second Create throws instead of switching to
            // another file.
            if (m_Keeper != null)
            {
                throw new ArithmeticException("ConfigKeeper is already created");
            }

            // A relative name lives beside the module of the executing assembly, not in the
            // working directory; a rooted path (callers pass Application.StartupPath + name) is used as is.
            var modules = System.Reflection.Assembly.GetExecutingAssembly().GetModules();
            string exe = Path.GetDirectoryName(modules[0].FullyQualifiedName);
            m_Keeper = new XmlConfigStore(Path.Combine(exe, fileName));
        }

        public static void Save()
        {
            // Like every other forwarding method, this needs Create to have run, because m_Keeper
            // stays null until then.
            m_Keeper.SaveDocument();
        }

        public static void SetValue<T>(string key, T value)
        {
            m_Keeper.SetNodeValue<T>(key, value);

            // The event is raised after every call, even when the stored text did not change or
            // the element was removed because the value was blank.
            if (ValueChange != null)
                ValueChange(key, value);
        }

        public static void SetValues<T>(string key, IList<T> values)
        {
            m_Keeper.SetNodeValues<T>(key, values);

            // Handlers receive the list object itself as the value, not a single item.
            if (ValueChange != null)
                ValueChange(key, values);
        }

        public static T GetValue<T>(string key, T defaultValue)
        {
            // An absent element yields defaultValue, but an element whose text cannot be converted
            // makes ConvertTo throw rather than fall back.
            return m_Keeper.GetNodeValue<T>(key, defaultValue);
        }

        public static T[] GetValues<T>(string key, T[] defaultValue)
        {
            return m_Keeper.GetNodeValues<T>(key, defaultValue);
        }

        public static event ConfigKeeperValueChange ValueChange;

        static XmlConfigStore m_Keeper = null;

        class XmlConfigStore
        {
            /// <summary>
            /// Every write sets this flag and SaveDocument checks it, but nothing clears it again,
            /// so once anything has changed, each later Save writes the file.
            /// </summary>
            bool m_Modified = false;
            XmlDocument m_Document = null;
            XmlNode m_Root = null;
            string m_FileName = null;

            string FileName
            {
                get { return m_FileName; }
                set { m_FileName = value; }
            }

            XmlConfigStore()
            {
            }

            public XmlConfigStore(string fileName)
            {
                try
                {
                    if (File.Exists(fileName))
                    {
                        m_Document = new XmlDocument();
                        m_Document.XmlResolver = null;
                        m_Document.Load(fileName);

                        // Only top-level nodes are examined, so a "config" element nested deeper
                        // is not used as the root.
                        foreach (XmlNode node in m_Document.ChildNodes)
                        {
                            if (node.Name == "config")
                            {
                                m_Root = node;
                                break;
                            }
                        }
                        if (m_Root == null)
                        {
                            m_Root = m_Document.CreateElement("config");
                            m_Document.AppendChild(m_Root);
                        }

                        this.FileName = fileName;
                        return;
                    }
                }
                catch
                {

                }

                // This point is reached when the file is missing or when anything in the block
                // above threw, such as a malformed file. The settings then start empty, and a
                // later Save overwrites that file.
                m_Document = new XmlDocument();
                XmlDeclaration xmldecl = m_Document.CreateXmlDeclaration("1.0", "utf-8", null);
                m_Document.AppendChild(xmldecl);

                m_Root = m_Document.CreateElement("config");
                m_Document.AppendChild(m_Root);

                this.FileName = fileName;
                return;
            }

            /// <summary>
            /// The key as an element path: each '/'-separated part made a valid XML name, so a key
            /// that is none (a hidden-string token such as "#39656") is stored too; plain names stay as they are.
            /// </summary>
            static string ElementPath(string key)
            {
                return string.Join("/", Array.ConvertAll(key.Split('/'), XmlConvert.EncodeLocalName));
            }

            /// <summary>
            /// Returns the element for the key, creating every missing element along the path, so
            /// writers always get a node. Readers call SelectSingleNode directly so that a lookup
            /// adds nothing.
            /// </summary>
            XmlNode SelectNode(string key)
            {
                key = ElementPath(key);
                // The encoded key is an XPath expression relative to the root, slash-separated
                // element names.
                XmlNode node = m_Root.SelectSingleNode(key);
                if (node == null)
                {
                    // A single name such as "width" is created directly under the root.
                    string[] keys = key.Split('/');

                    XmlNode child = null;
                    child = m_Root.SelectSingleNode(keys[0]);
                    if (child == null)
                    {
                        child = m_Document.CreateElement(keys[0]);
                        m_Root.AppendChild(child);
                    }
                    node = child;
                    // For "window/size/width" with only <window> present, the loop finds window,
                    // creates <size> under it, and then creates <width> under size. An existing
                    // element is reused when it has the same name, the first such one if there are
                    // several.
                    for (int i = 1; i < keys.Length; i++)
                    {
                        node = child.SelectSingleNode(keys[i]);
                        if (node == null)
                        {
                            node = m_Document.CreateElement(keys[i]);
                            child.AppendChild(node);
                        }

                        child = node;
                    }


                }

                return node;
            }

            public void SetNodeValue<T>(string key, T value)
            {
                if (m_Document == null || m_Root == null)
                {
                    throw new ArithmeticException("value list is not initialized");
                }

                XmlNode node = SelectNode(key);

                // For a reference type T, a null value throws here, after SelectNode has already
                // created the element.
                string inner = value.ToString();

                // Blank text deletes the element instead of storing it, so SetValue(key, "") works
                // as a removal. Parent elements created for a nested key stay in place.
                if (string.IsNullOrWhiteSpace(inner))
                {
                    node.ParentNode.RemoveChild(node);
                    m_Modified = true;
                }
                else if (node.InnerText != inner)
                {
                    node.InnerText = inner;
                    m_Modified = true;
                }
            }

            public void SetNodeValues<T>(string key, IList<T> values)
            {
                if (m_Document == null || m_Root == null)
                {
                    throw new ArithmeticException("value list is not initialized");
                }

                // A null or empty list goes through the blank-value path and deletes the element.
                if (values == null || values.Count == 0)
                {
                    SetNodeValue<string>(key, "");
                    return;

                }
                XmlNode node = SelectNode(key);
                // RemoveAll drops old children and attributes, so the list fully replaces what was
                // stored. Each item becomes one <value> child.
                node.RemoveAll();

                for (int i = 0; i < values.Count; i++)
                {
                    XmlNode child = m_Document.CreateElement("value");
                    child.InnerText = values[i].ToString();
                    node.AppendChild(child);
                }
                m_Modified = true;
            }

            public T GetNodeValue<T>(string key, T defaultValue)
            {
                if (m_Document == null || m_Root == null)
                {
                    throw new ArithmeticException("value list is not initialized");
                }
                XmlNode node = m_Root.SelectSingleNode(ElementPath(key));
                if (node == null)
                {
                    return defaultValue;
                }
                return ConvertTo<T>(node.InnerText);
            }

            public T[] GetNodeValues<T>(string key, T[] b)
            {
                if (m_Document == null || m_Root == null)
                {
                    throw new ArithmeticException("value list is not initialized");
                }
                XmlNode node = m_Root.SelectSingleNode(ElementPath(key));
                // ChildNodes counts text nodes too, so a scalar element such as <width>5</width>
                // read as a list gives a one-item array [5].
                if (node == null || node.ChildNodes.Count == 0)
                {
                    return b;
                }

                T[] values = new T[node.ChildNodes.Count];
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    values[i] = ConvertTo<T>(node.ChildNodes[i].InnerText);
                }

                return values;
            }

            T ConvertTo<T>(string strValue)
            {
                // Enum.Parse accepts member names or numeric text, matching case.
                if (typeof(T).IsEnum)
                {
                    return (T)Enum.Parse(typeof(T), strValue);
                }

                // A converter that can read strings covers primitives and most framework types.
                // Its own parse errors propagate to the caller.
                TypeConverter cvt = System.ComponentModel.TypeDescriptor.GetConverter(typeof(T));
                if (cvt != null && cvt.CanConvertFrom(typeof(string)))
                {
                    return (T)cvt.ConvertFrom(strValue);
                }

                {
                    // The reflection lookups below are used only when no string converter exists:
                    // first a static Parse(string), then a static FromString(string). A result
                    // counts only if its runtime type is exactly T.
                    MethodInfo method = typeof(T).GetMethod("Parse", new Type[] { typeof(string) });
                    if (method != null && method.IsStatic)
                    {
                        object value = method.Invoke(null, new object[] { strValue });
                        if (value != null && value.GetType() == typeof(T))
                            return (T)value;
                    }
                }


                {
                    MethodInfo method = typeof(T).GetMethod("FromString", new Type[] { typeof(string) });
                    if (method != null && method.IsStatic)
                    {
                        object value = method.Invoke(null, new object[] { strValue });
                        if (value != null && value.GetType() == typeof(T))
                            return (T)value;
                    }
                }


                // This is reached when no route produced a T, so the caller gets an exception, not
                // the default value.
                throw new ArithmeticException(
                    string.Format("Failed to convertTo {0}", typeof(T).Name)
                    );
            }

            public void SaveDocument()
            {
                if (m_Document == null || m_Root == null)
                {
                    throw new ArithmeticException("value list is not initialized");
                }

                // A store that was never written to leaves the file on disk untouched, even if the
                // file was missing or could not be read.
                if (m_Modified == false)
                    return;

                m_Document.Save(this.FileName);
            }
        }
    }
}
