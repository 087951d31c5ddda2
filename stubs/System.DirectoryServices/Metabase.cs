// Stand-in for IIS's metabase, which InstallationActions (004) reaches through
// System.DirectoryServices with IIS:// paths; Mono's System.DirectoryServices cannot. Built as
// System.DirectoryServices.dll beside the installer run (stubs/InstallUtil), where Mono loads it in
// place of its own. Only the members 004 calls are here. The entries are kept in an XML file: the
// one the IIS_METABASE environment variable names, else metabase.xml beside this DLL. A missing
// file is a fresh IIS holding web site 1 and its Root. Any machine name in a path means this one.
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;

namespace System.DirectoryServices
{
    /// <summary>A node of the metabase, such as IIS://machine/W3SVC/1/Root.</summary>
    public class DirectoryEntry
    {
        private readonly string _path;
        private readonly PropertyCollection _properties = new PropertyCollection();
        // set for an entry made by Children.Add until its CommitChanges stores it
        private string _newSchemaClassName;

        public DirectoryEntry(string path)
        {
            _path = path;
        }

        internal DirectoryEntry(string path, string schemaClassName)
        {
            _path = path;
            _newSchemaClassName = schemaClassName;
        }

        internal string Path
        {
            get { return _path; }
        }

        public string Name
        {
            get { return _path.Substring(_path.LastIndexOf('/') + 1); }
        }

        public string SchemaClassName
        {
            get
            {
                if (_newSchemaClassName != null)
                    return _newSchemaClassName;
                return Metabase.Find(Metabase.Load(), _path).GetAttribute("Class");
            }
        }

        public DirectoryEntries Children
        {
            get { return new DirectoryEntries(this); }
        }

        /// <summary>Changes kept until CommitChanges.</summary>
        public PropertyCollection Properties
        {
            get { return _properties; }
        }

        /// <summary>AppCreate(inProcess) makes the entry an application (AppRoot, AppIsolated).</summary>
        public object Invoke(string methodName, params object[] args)
        {
            if (methodName != "AppCreate")
                throw new NotSupportedException("The IIS stand-in has no method " + methodName + ".");
            this.Properties["AppRoot"][0] = "/LM" + _path.Substring(_path.IndexOf('/', "IIS://".Length));
            this.Properties["AppIsolated"][0] = (bool)args[0] ? 0 : 1;
            return null;
        }

        public void CommitChanges()
        {
            XmlDocument document = Metabase.Load();
            XmlElement element;
            if (_newSchemaClassName != null)
            {
                XmlElement parent = Metabase.Find(document, _path.Substring(0, _path.LastIndexOf('/')));
                if (Metabase.Child(parent, this.Name) != null)
                    throw new COMException("Cannot create a file when that file already exists.");
                element = document.CreateElement("Entry");
                element.SetAttribute("Name", this.Name);
                element.SetAttribute("Class", _newSchemaClassName);
                parent.AppendChild(element);
                _newSchemaClassName = null;
            }
            else
                element = Metabase.Find(document, _path);

            foreach (DictionaryEntry change in _properties.Changes)
            {
                XmlElement property = (XmlElement)element.SelectSingleNode("Property[@Name='" + change.Key + "']");
                if (property == null)
                {
                    property = document.CreateElement("Property");
                    property.SetAttribute("Name", (string)change.Key);
                    element.AppendChild(property);
                }
                property.SetAttribute("Value", Convert.ToString(change.Value, System.Globalization.CultureInfo.InvariantCulture));
            }
            _properties.Changes.Clear();
            Metabase.Save(document);
        }
    }

    /// <summary>The children of an entry, read from the metabase file.</summary>
    public class DirectoryEntries : IEnumerable
    {
        private readonly DirectoryEntry _parent;

        internal DirectoryEntries(DirectoryEntry parent)
        {
            _parent = parent;
        }

        public IEnumerator GetEnumerator()
        {
            ArrayList children = new ArrayList();
            foreach (XmlElement child in Metabase.Find(Metabase.Load(), _parent.Path).SelectNodes("Entry"))
                children.Add(new DirectoryEntry(_parent.Path + "/" + child.GetAttribute("Name")));
            return children.GetEnumerator();
        }

        /// <summary>The new entry is stored by its CommitChanges.</summary>
        public DirectoryEntry Add(string name, string schemaClassName)
        {
            return new DirectoryEntry(_parent.Path + "/" + name, schemaClassName);
        }

        /// <summary>Deletes the entry and everything under it at once.</summary>
        public void Remove(DirectoryEntry entry)
        {
            XmlDocument document = Metabase.Load();
            XmlElement element = Metabase.Find(document, entry.Path);
            element.ParentNode.RemoveChild(element);
            Metabase.Save(document);
        }
    }

    public class PropertyCollection
    {
        internal readonly Hashtable Changes = new Hashtable();

        public PropertyValueCollection this[string propertyName]
        {
            get { return new PropertyValueCollection(this, propertyName); }
        }
    }

    /// <summary>One value a property: the one at index 0.</summary>
    public class PropertyValueCollection
    {
        private readonly PropertyCollection _owner;
        private readonly string _name;

        internal PropertyValueCollection(PropertyCollection owner, string name)
        {
            _owner = owner;
            _name = name;
        }

        public object this[int index]
        {
            set { _owner.Changes[_name] = value; }
        }
    }

    /// <summary>The metabase file: Entry elements (Name, Class) nested as in IIS, with Property elements (Name, Value).</summary>
    internal static class Metabase
    {
        private static string FileName
        {
            get
            {
                string fileName = Environment.GetEnvironmentVariable("IIS_METABASE");
                if (String.IsNullOrEmpty(fileName))
                    fileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(Metabase).Assembly.Location), "metabase.xml");
                return fileName;
            }
        }

        internal static XmlDocument Load()
        {
            XmlDocument document = new XmlDocument();
            if (File.Exists(FileName))
                document.Load(FileName);
            else
                document.LoadXml("<Metabase><Entry Name='W3SVC' Class='IIsWebService'><Entry Name='1' Class='IIsWebServer'>" +
                    "<Entry Name='Root' Class='IIsWebVirtualDir'/></Entry></Entry></Metabase>");
            return document;
        }

        internal static void Save(XmlDocument document)
        {
            document.Save(FileName);
        }

        /// <summary>The element of an IIS://machine/... path; names match without regard to case.</summary>
        internal static XmlElement Find(XmlDocument document, string path)
        {
            string[] names = path.Substring("IIS://".Length).Split('/');
            XmlElement element = document.DocumentElement;
            for (int i = 1; i < names.Length && element != null; i++)
                element = Child(element, names[i]);
            if (element == null)
                throw new COMException("The system cannot find the path specified.");
            return element;
        }

        internal static XmlElement Child(XmlElement parent, string name)
        {
            foreach (XmlElement child in parent.SelectNodes("Entry"))
                if (String.Compare(child.GetAttribute("Name"), name, StringComparison.OrdinalIgnoreCase) == 0)
                    return child;
            return null;
        }
    }
}
