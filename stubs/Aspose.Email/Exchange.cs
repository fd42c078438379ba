// Stand-in for the mailbox service (Office 365 / Exchange): a local folder as the mailbox. Nothing is sent over
// a network: the mailbox is the folder that the mailbox uri names (a path or a file: uri), its folders are
// subfolders, a folder's uri is its full local path, messages are .eml files and contacts .vcf files in them.
// The well-known folders, and Birthdays under Calendar, are made where missing, as a real mailbox has them.
// The In-Place Archive exists only where the mailbox folder holds a subfolder named "archivemsgfolderroot".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Aspose.Email.Mail;
using Aspose.Email.Outlook;

namespace Aspose.Email.Exchange
{
    public class ExchangeFolderInfo
    {
        public string Uri { get; set; }
        public string DisplayName { get; set; }
    }

    public class ExchangeFolderInfoCollection : List<ExchangeFolderInfo> { }

    /// <summary>The uris of the mailbox's root and of its well-known folders.</summary>
    public class ExchangeMailboxInfo
    {
        public string RootUri { get; internal set; }
        public string InboxUri { get; internal set; }
        public string DraftsUri { get; internal set; }
        public string OutboxUri { get; internal set; }
        public string SentItemsUri { get; internal set; }
        public string JunkeMailsUri { get; internal set; }
        public string DeletedItemsUri { get; internal set; }
        public string NotesUri { get; internal set; }
        public string TasksUri { get; internal set; }
        public string JournalUri { get; internal set; }
        public string CalendarUri { get; internal set; }
        public string ContactsUri { get; internal set; }
    }

    public interface IEWSClient
    {
        ExchangeMailboxInfo MailboxInfo { get; }
        ExchangeFolderInfo GetFolderInfo(string uri); // null where missing; "archivemsgfolderroot": the archive's root
        bool FolderExists(string parentUri, string name, out ExchangeFolderInfo folder);
        bool FolderExists(string parentUri, string name);
        ExchangeFolderInfo CreateFolder(string parentUri, string name);
        ExchangeFolderInfoCollection ListSubFolders(string uri);
        string AppendMessage(string folderUri, MailMessage message); // an .eml file in the folder; returns its path
        string CreateContact(MapiContact contact); // a .vcf file in the Contacts folder; returns its path
    }

    public static class EWSClient
    {
        /// <summary>
        /// The mailbox in the local folder that mailboxUri names (a path or a file: uri), made with its well-known
        /// folders where missing. Network addresses are refused, never contacted.
        /// </summary>
        public static IEWSClient GetEWSClient(string mailboxUri, string username, string password)
        {
            if (string.IsNullOrWhiteSpace(mailboxUri)) throw new ArgumentException("No mailbox folder given.", "mailboxUri");
            string path = mailboxUri;
            if (Regex.IsMatch(mailboxUri, "^[A-Za-z][A-Za-z0-9+.-]+:")) // a scheme; one letter is a drive
            {
                Uri uri = new Uri(mailboxUri);
                if (uri.Scheme != Uri.UriSchemeFile || uri.IsUnc || (uri.Host != "" && uri.Host != "localhost"))
                    throw new NotSupportedException("Only a local mailbox folder can be used, not " + mailboxUri);
                path = uri.LocalPath;
            }
            else if (mailboxUri.StartsWith(@"\\") || mailboxUri.StartsWith("//"))
                throw new NotSupportedException("Only a local mailbox folder can be used, not " + mailboxUri);
            return new LocalMailbox(path); // no sign-in service: username and password are not checked
        }
    }

    sealed class LocalMailbox : IEWSClient
    {
        const string ArchiveRoot = "archivemsgfolderroot";
        const string Invalid = @"\/:*?""<>|"; // with the control characters: not in a name on any system
        readonly string root;

        internal LocalMailbox(string path)
        {
            root = Canon(path);
            Func<string, string> make = name => { string uri = Path.Combine(root, name); Directory.CreateDirectory(uri); return uri; };
            MailboxInfo = new ExchangeMailboxInfo
            {
                RootUri = root, InboxUri = make("Inbox"), DraftsUri = make("Drafts"), OutboxUri = make("Outbox"),
                SentItemsUri = make("Sent Items"), JunkeMailsUri = make("Junk E-mail"), DeletedItemsUri = make("Deleted Items"),
                NotesUri = make("Notes"), TasksUri = make("Tasks"), JournalUri = make("Journal"),
                CalendarUri = make("Calendar"), ContactsUri = make("Contacts")
            };
            make(Path.Combine("Calendar", "Birthdays")); // every mailbox's calendar holds one
        }

        public ExchangeMailboxInfo MailboxInfo { get; }

        static string Canon(string path)
        {
            string full = Path.GetFullPath(path), trimmed = full.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return trimmed.Length == 0 || trimmed.EndsWith(":") ? full : trimmed;
        }

        /// <summary>The canonical path of a folder uri, or null where it lies outside this mailbox.</summary>
        string Local(string uri)
        {
            if (uri == null) throw new ArgumentNullException("uri", "No folder uri given.");
            string path = uri == ArchiveRoot ? Path.Combine(root, ArchiveRoot) : Canon(uri);
            return path == root || path.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal) ? path : null;
        }

        string Existing(string uri)
        {
            string path = Local(uri);
            if (path == null || !Directory.Exists(path)) throw new DirectoryNotFoundException("The mailbox has no folder " + uri);
            return path;
        }

        /// <summary>A file or folder name made of a display name (at most 80 characters, to stay within 255 bytes);
        /// the fallback, or an error where none is given, for a blank one.</summary>
        static string Safe(string name, string fallback)
        {
            string safe = new string((name ?? "").Select(c => c < ' ' || Invalid.IndexOf(c) >= 0 ? '_' : c).ToArray()).Trim().TrimEnd('.', ' ');
            if (safe.Length == 0 && fallback == null) throw new ArgumentException("A folder needs a name.", "name");
            return safe.Length == 0 ? fallback : safe.Length > 80 ? safe.Substring(0, 80).TrimEnd('.', ' ') : safe;
        }

        static ExchangeFolderInfo Info(string path) => new ExchangeFolderInfo { Uri = path, DisplayName = Path.GetFileName(path) };

        public ExchangeFolderInfo GetFolderInfo(string uri)
        {
            string path = Local(uri);
            return path != null && Directory.Exists(path) ? Info(path) : null;
        }

        public bool FolderExists(string parentUri, string name, out ExchangeFolderInfo folder)
        {
            string parent = Local(parentUri), path = parent == null ? null : Path.Combine(parent, Safe(name, null));
            folder = path != null && Directory.Exists(path) ? Info(path) : null;
            return folder != null;
        }

        public bool FolderExists(string parentUri, string name) => FolderExists(parentUri, name, out ExchangeFolderInfo folder);

        public ExchangeFolderInfo CreateFolder(string parentUri, string name)
        {
            string path = Path.Combine(Existing(parentUri), Safe(name, null));
            if (Directory.Exists(path)) throw new InvalidOperationException("A folder named " + name + " exists already in " + parentUri);
            Directory.CreateDirectory(path);
            return Info(path);
        }

        public ExchangeFolderInfoCollection ListSubFolders(string uri)
        {
            ExchangeFolderInfoCollection folders = new ExchangeFolderInfoCollection();
            folders.AddRange(Directory.GetDirectories(Existing(uri)).OrderBy(d => d, StringComparer.Ordinal).Select(Info));
            return folders;
        }

        /// <summary>A path in the folder not taken yet: name.ext, else "name (2).ext", "name (3).ext", ...</summary>
        static string Unique(string folder, string name, string extension)
        {
            string path = Path.Combine(folder, name + extension);
            for (int n = 2; File.Exists(path); n++) path = Path.Combine(folder, name + " (" + n + ")" + extension);
            return path;
        }

        public string AppendMessage(string folderUri, MailMessage message)
        {
            if (message == null) throw new ArgumentNullException("message");
            string path = Unique(Existing(folderUri), Safe(message.Subject, "(no subject)"), ".eml");
            message.Save(path, SaveOptions.DefaultEml);
            return path;
        }

        public string CreateContact(MapiContact contact)
        {
            if (contact == null) throw new ArgumentNullException("contact");
            string path = Unique(Existing(MailboxInfo.ContactsUri), Safe(contact.NameInfo.DisplayName, "(no name)"), ".vcf");
            contact.Save(path, ContactSaveFormat.VCard);
            return path;
        }
    }
}
