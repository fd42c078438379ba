// Stand-in for the PST storage of the paid Aspose.Email library (namespace Aspose.Email.Outlook.Pst), which
// is not to be had. It does not read Outlook's own files: a storage here is one XML document that this same
// code writes and reads, <storage name=".."><folder name=".." class="IPF.Note" id=".."><item class="IPM.Note">
// <p n="Subject">..</p><a n="file.txt">base64</a></item><folder ../></folder></storage>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Aspose.Email.Outlook;

namespace Aspose.Email.Outlook.Pst
{
    /// <summary>
    /// Holds a whole storage as one XDocument in memory. FolderInfo and StoreInfo wrap its elements
    /// and set the owner's Changed flag on each edit. Dispose saves the document to its path only
    /// when that flag is set, so a storage opened with FromFile and only read is never written. New
    /// folders get fresh hex GUIDs as ids, and items carry no ids at all.
    /// </summary>
    public enum FileFormatVersion
    {
        Unicode
    }

    public enum StandardIpmFolder
    {
        Appointments,
        Contacts,
        Tasks,
        Notes,
        Journal
    }

    public delegate void StorageProcessedEventHandler(object sender, StorageProcessedEventArgs e);

    public delegate void ItemMovedEventHandler(object sender, ItemMovedEventArgs e);

    public class StorageProcessedEventArgs : EventArgs
    {
        public string FileName { get; internal set; }
    }

    public class ItemMovedEventArgs : EventArgs
    {
    }

    public class PersonalStorage : IDisposable
    {
        readonly string path;
        internal readonly XDocument Document;
        internal bool Changed;

        PersonalStorage(string path, XDocument document)
        {
            this.path = path;
            Document = document;
            Store = new StoreInfo(this);
        }

        public event StorageProcessedEventHandler StorageProcessed;
        public event ItemMovedEventHandler ItemMoved;

        public StoreInfo Store { get; }

        public FolderInfo RootFolder
        {
            get { return new FolderInfo(this, Document.Root.Element("folder")); }
        }

        public static PersonalStorage FromFile(string path)
        {
            return new PersonalStorage(path, XDocument.Load(path));
        }

        /// <summary>A new storage holding a "Deleted Items" folder, written when it is disposed.</summary>
        public static PersonalStorage Create(string path, FileFormatVersion version)
        {
            PersonalStorage storage = new PersonalStorage(path, new XDocument(new XElement("storage",
                new XAttribute("name", Path.GetFileNameWithoutExtension(path)), FolderInfo.NewFolder("", "IPF.Note"))));
            storage.RootFolder.AddSubFolder("Deleted Items");
            return storage;
        }

        public FolderInfo GetFolderById(string entryId)
        {
            XElement folder = Document.Descendants("folder").FirstOrDefault(f => (string)f.Attribute("id") == entryId);
            return folder == null ? null : new FolderInfo(this, folder);
        }

        /// <summary>The first folder, depth first, whose container class is that of the kind; or null.</summary>
        public FolderInfo GetPredefinedFolder(StandardIpmFolder kind)
        {
            string containerClass = ContainerClassOf(kind);
            XElement folder = Document.Descendants("folder").FirstOrDefault(f => (string)f.Attribute("class") == containerClass);
            return folder == null ? null : new FolderInfo(this, folder);
        }

        /// <summary>The root folder's subfolder of that name, made with the kind's container class where missing.</summary>
        public FolderInfo CreatePredefinedFolder(string name, StandardIpmFolder kind)
        {
            return RootFolder.GetSubFolder(name) ?? RootFolder.AddSubFolder(name, ContainerClassOf(kind));
        }

        static string ContainerClassOf(StandardIpmFolder kind)
        {
            switch (kind)
            {
                case StandardIpmFolder.Appointments: return "IPF.Appointment";
                case StandardIpmFolder.Contacts: return "IPF.Contact";
                case StandardIpmFolder.Tasks: return "IPF.Task";
                case StandardIpmFolder.Notes: return "IPF.StickyNote";
                default: return "IPF.Journal";
            }
        }

        /// <summary>
        /// Writes this storage again as parts of at most size bytes each (a lone item larger than that makes a
        /// part of its own) into folder, named after the storage with the part's number. Each part keeps the
        /// whole folder tree; each item goes into one part only.
        /// </summary>
        public void SplitInto(long size, string folder)
        {
            string name = Path.Combine(folder, Path.GetFileNameWithoutExtension(path) + "_");
            int number = 0;
            int items = 0;
            XDocument part = null;
            foreach (XElement item in Document.Descendants("item").ToList())
            {
                for (int tries = 0; tries < 2; tries++)
                {
                    if (part == null)
                    {
                        part = new XDocument(Document);
                        part.Descendants("item").Remove();
                        items = 0;
                    }
                    string id = (string)item.Parent.Attribute("id");
                    XElement copy = new XElement(item);
                    part.Descendants("folder").First(f => (string)f.Attribute("id") == id).Add(copy);
                    // The limit is checked against the UTF-8 byte count of the part's unformatted
                    // XML text with the new item already added, and a part's first item stays
                    // whatever its size. Aspose measures the PST file instead.
                    if (items == 0 || Encoding.UTF8.GetByteCount(part.ToString(SaveOptions.DisableFormatting)) <= size)
                    {
                        items++;
                        ItemMoved?.Invoke(this, new ItemMovedEventArgs());
                        break;
                    }
                    copy.Remove();
                    WritePart(part, name + (++number) + ".pst");
                    part = null;
                }
            }
            if (part != null)
            {
                WritePart(part, name + (++number) + ".pst");
            }
        }

        void WritePart(XDocument part, string fileName)
        {
            part.Save(fileName, SaveOptions.DisableFormatting);
            StorageProcessed?.Invoke(this, new StorageProcessedEventArgs { FileName = fileName });
        }

        public void Dispose()
        {
            if (Changed)
            {
                Document.Save(path);
                Changed = false;
            }
        }
    }

    public class StoreInfo
    {
        readonly PersonalStorage storage;

        internal StoreInfo(PersonalStorage storage)
        {
            this.storage = storage;
        }

        public void ChangeDisplayName(string name)
        {
            storage.Document.Root.SetAttributeValue("name", name);
            storage.Changed = true;
        }
    }

    public class FolderInfo
    {
        readonly PersonalStorage storage;
        readonly XElement element;

        public FolderInfo()
        {
        }

        internal FolderInfo(PersonalStorage storage, XElement element)
        {
            this.storage = storage;
            this.element = element;
        }

        internal static XElement NewFolder(string name, string containerClass)
        {
            return new XElement("folder", new XAttribute("name", name), new XAttribute("class", containerClass),
                new XAttribute("id", Guid.NewGuid().ToString("N")));
        }

        public string DisplayName { get { return (string)element.Attribute("name"); } }
        public string EntryId { get { return (string)element.Attribute("id"); } }
        public string ContainerClass { get { return (string)element.Attribute("class"); } }
        public int ContentCount { get { return element.Elements("item").Count(); } }
        public bool HasSubFolders { get { return element.Elements("folder").Any(); } }

        public IEnumerable<FolderInfo> EnumerateFolders()
        {
            return element.Elements("folder").Select(f => new FolderInfo(storage, f)).ToList();
        }

        public IEnumerable<MapiMessage> EnumerateMapiMessages()
        {
            return element.Elements("item").Select(i => new MapiMessage(i)).ToList();
        }

        public FolderInfo GetSubFolder(string name)
        {
            XElement folder = element.Elements("folder").FirstOrDefault(f => (string)f.Attribute("name") == name);
            return folder == null ? null : new FolderInfo(storage, folder);
        }

        /// <summary>A new mail folder; throws where a subfolder of that name exists.</summary>
        public FolderInfo AddSubFolder(string name)
        {
            return AddSubFolder(name, "IPF.Note");
        }

        internal FolderInfo AddSubFolder(string name, string containerClass)
        {
            if (GetSubFolder(name) != null)
            {
                throw new InvalidOperationException("A folder named " + name + " exists already.");
            }
            XElement folder = NewFolder(name, containerClass);
            element.Add(folder);
            storage.Changed = true;
            return new FolderInfo(storage, folder);
        }

        public void AddMessage(MapiMessage message)
        {
            element.Add(message.ToXml());
            storage.Changed = true;
        }
    }
}
