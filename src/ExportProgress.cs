/*
 * Copies the checked part of one or more local PST files to a chosen target on a background thread
 * while this dialog shows progress: into new PST stores (merged or one per file, optionally split
 * into chunks), into an Exchange or Office 365 mailbox through an EWS client, or out to ICS,
 * vCard, CSV, MBOX or one file per message. A constructor copies the caller's tree and options
 * into fields, the Load handler starts StartExportingThread, and that method branches once on
 * Format and hands folder nodes to recursive per-folder exporters. Those exporters share the
 * Selected flag filled by IsNodeSelected, the PstOut store used for PST output, the log file path
 * and the two progress controls, which the worker reaches through Invoke. The pause button, the
 * abort button and network loss suspend, resume or abort the worker thread, and when the chosen
 * branch ends the worker sets DialogResult to OK.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using Aspose.Email.Outlook.Pst;
using Aspose.Email.Outlook;
using Aspose.Email.Mail;
using Aspose.Email.Exchange;
using Aspose.Email.Formats.Mbox;
using System.Text.RegularExpressions;
using System.Net.NetworkInformation;

namespace SyteNor
{
    public partial class ExportProgress : Form
    {
        #region variables and properties

        /// <summary>
        /// Folder under which every output file and directory is created; the first and third
        /// constructors set it, while the mailbox constructor leaves it null because that path
        /// writes nothing locally.
        /// </summary>
        string DestinationPath;
        /// <summary>
        /// Pattern that ExportMessage uses to build per-message file names. Only the third
        /// constructor sets it, so after the other constructors it is null and ExportMessage falls
        /// through to its default case.
        /// </summary>
        string NamingConvention;
        /// <summary>
        /// Chooses the branch in StartExportingThread: "pst", "office365" or "exchange", "ics",
        /// "vcf", "csv", "smbox" and "dmbox" have their own branches, and any other value reaches
        /// SaveAs as the per-message file type, where unknown values end up as EML.
        /// </summary>
        string Format;
        /// <summary>
        /// When true, an item is copied only if its date, cut to the day, lies between From and To
        /// inclusive; the time of day on both bounds is dropped, so From and To on the same day
        /// admit anything from that whole day.
        /// </summary>
        bool DateFilter;
        DateTime From;
        DateTime To;
        /// <summary>
        /// When true, every folder loop stops after 25 items and each progress maximum is capped at
        /// 25 to match, so a folder of 40 items shows a bar of 25 steps.
        /// </summary>
        bool Demo = false;
        bool SplitPST;
        /// <summary>
        /// Chunk size in units of SplitUnit, converted to bytes in StartExportingThread: "MB"
        /// multiplies by 1,000,000 and any other unit by 1,000,000,000, so 2.5 with "GB" gives
        /// 2,500,000,000 bytes.
        /// </summary>
        decimal SplitSize;
        string SplitUnit;
        bool ExportToPrimary;
        /// <summary>
        /// Name of a grouping folder to create in the mailbox; the mailbox constructor turns null
        /// into "", and "" means data goes straight to the primary root or the archive root without
        /// such a folder.
        /// </summary>
        string ArchiveName;
        /// <summary>
        /// Result slot for IsNodeSelected, which only ever sets it to true. Each caller therefore
        /// clears it right before the call and reads it right after; because recursive exporters
        /// clear it again, its value means nothing outside that pair of lines.
        /// </summary>
        bool Selected;
        /// <summary>
        /// Chunk count predicted from the input size before splitting, used as the progress maximum
        /// while SplitInto runs.
        /// </summary>
        int SplitCount = 0;
        /// <summary>
        /// Public flag set when a mailbox branch catches an exception or the archive root cannot be
        /// found, so code that shows this form can read it once the dialog has closed.
        /// </summary>
        public bool Error = false;
        /// <summary>
        /// EWS connection used for every mailbox call; only the mailbox constructor sets it, so the
        /// local branches never touch it.
        /// </summary>
        public IEWSClient Client { get; set; }
        bool CreateLogs;
        /// <summary>
        /// Holds the chosen log directory on entry; each constructor replaces it with the full path
        /// of one log file, and every log write opens that file in append mode and closes it again
        /// at once.
        /// </summary>
        string LogFilePath;
        /// <summary>
        /// Together with ContactsOnly, limits the mailbox branch to the predefined Calendar or
        /// Contacts folder of each file. Both flags may be true, and then both copies run; the full
        /// folder walk runs only when neither is set.
        /// </summary>
        bool CalendarOnly = false;
        bool ContactsOnly = false;
        string Option;
        /// <summary>
        /// In "pst" format, true merges all selected input files into one output store, each file
        /// under its own top folder; false writes one output store per selected file.
        /// </summary>
        bool SinglePST;
        /// <summary>
        /// Private tree holding a clone of the caller's root node. File-level nodes keep a PST path
        /// in Name; folder nodes keep a FolderInfo in Tag and the folder's display name in
        /// ToolTipText, and Checked marks what to export.
        /// </summary>
        TreeView TreeViewMail = new TreeView();
        /// <summary>
        /// The worker running StartExportingThread; the abort, pause and network handlers suspend,
        /// resume or abort it, and each of them reads its state first.
        /// </summary>
        Thread ExportingThread;
        /// <summary>
        /// Output store that is open while the "pst" branch runs. ExportAllPST writes through this
        /// field rather than a parameter, so the store must be assigned and open before that method
        /// is called and stays in use until its using block ends.
        /// </summary>
        PersonalStorage PstOut;

        /// <summary>
        /// Characters replaced with '-' whenever a subject or a name becomes part of a file name,
        /// covering the characters Windows rejects in file names plus a few more.
        /// </summary>
        char[] InvalidChars = new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|', '[', ']', '^', '`', '~' };

        /// <summary>
        /// Dialog shown on the UI thread when the archive root folder is missing or the request for
        /// it fails.
        /// </summary>
        InPlaceArchive InPA = new InPlaceArchive();

        #endregion variables and properties

        #region export local

        /// <summary>
        /// Sets up a local export: to PST with the single-file and split options, or to any file
        /// format handled in StartExportingThread. NamingConvention stays null here, and the
        /// mailbox fields keep their defaults.
        /// </summary>
        public ExportProgress(TreeView treeViewMail, string path, string format, decimal size, string unit, bool dateFilter, DateTime from, DateTime to, string option, bool single, bool createLogs, string logFilePath, bool split, bool demo)
        {
            InitializeComponent();
            // Clones the root node with its whole subtree into the private tree, so the export
            // walks a copy that is shown nowhere and later changes to the caller's tree do not
            // affect it; the caller's tree needs at least one root node or the indexer throws.
            TreeViewMail.Nodes.Add((TreeNode)treeViewMail.Nodes[0].Clone());
            DestinationPath = path;
            Format = format;
            SplitPST = split;
            SplitSize = size;
            SplitUnit = unit;
            DateFilter = dateFilter;
            From = from;
            To = to;
            Option = option;
            SinglePST = single;
            Demo = demo;

            CreateLogs = createLogs;
            LogFilePath = logFilePath;

            if (CreateLogs)
            {
                // Creates a log subfolder under the chosen directory and names the log file after
                // the current long time with ':' and '/' removed, so 14:05:09 gives "logs (140509
                // ).log"; exports started within the same second share one file, since every write
                // appends.
                Directory.CreateDirectory(LogFilePath + "/Raldenor");
                LogFilePath = LogFilePath + "/Raldenor/logs (" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("/", "") + " ).log";
            }

            // Subscribes to the static network-availability event so that losing the connection
            // pauses the worker; FormClosed removes the handler again.
            NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(AvailabilityChanged);
        }

        //Export from local machine to office 365 mail box
        public ExportProgress(IEWSClient client, TreeView treeViewMail, string format, bool exportToPrimary, string archiveName, bool datefilter, DateTime from, DateTime to, bool createLogs, string logFilePath, bool contacts, bool calendar, string option, bool demo)
        {
            // Mailbox constructor: it stores the client, the target choice and the contacts or
            // calendar limits, and leaves DestinationPath, SinglePST and SplitPST at their
            // defaults because nothing is written locally.
            InitializeComponent();
            TreeViewMail.Nodes.Add((TreeNode)treeViewMail.Nodes[0].Clone());
            Client = client;
            Format = format;
            ExportToPrimary = exportToPrimary;
            ArchiveName = archiveName;
            DateFilter = datefilter;
            From = from;
            To = to;
            Option = option;
            Demo = demo;

            CreateLogs = createLogs;
            LogFilePath = logFilePath;

            ContactsOnly = contacts;
            CalendarOnly = calendar;

            // Turns a null archive name into "", because every later branch chooses between the
            // plain target and a named folder by testing ArchiveName == "".
            ArchiveName = ArchiveName == null ? "" : ArchiveName;


            if (CreateLogs)
            {
                Directory.CreateDirectory(LogFilePath + "/Raldenor");
                // The log file is created and named exactly as in the first constructor.
                LogFilePath = LogFilePath + "/Raldenor/logs (" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("/", "") + " ).log";
            }

            NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(AvailabilityChanged);
        }


        /// <summary>
        /// Per-message constructor: like the first one but it also sets NamingConvention, which
        /// ExportMessage reads; SinglePST and SplitPST keep their default of false, so the "pst"
        /// branch would write one unsplit store per file.
        /// </summary>
        public ExportProgress(TreeView treeViewMail, string naming, string path, string format, bool datefilter, DateTime from, DateTime to, string option, bool createLogs, string logFilePath, bool demo)
        {
            InitializeComponent();
            TreeViewMail.Nodes.Add((TreeNode)treeViewMail.Nodes[0].Clone());
            NamingConvention = naming;
            DestinationPath = path;
            Format = format;
            DateFilter = datefilter;
            From = from;
            To = to;
            Option = option;
            Demo = demo;

            CreateLogs = createLogs;
            LogFilePath = logFilePath;

            if (CreateLogs)
            {
                Directory.CreateDirectory(LogFilePath + "/Raldenor");
                LogFilePath = LogFilePath + "/Raldenor/logs (" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("/", "") + " ).log";
            }

            NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(AvailabilityChanged);
        }

        /// <summary>
        /// Starts the export on its own thread so the form keeps painting and handling the pause
        /// and abort buttons; from then on the worker changes controls through Invoke.
        /// </summary>
        private void ExportProgress_Load(object sender, EventArgs e)
        {
            ExportingThread = new Thread(new ThreadStart(StartExportingThread));
            ExportingThread.Start();
        }

        private void ExportProgress_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Removing a freshly built delegate works because delegates compare equal by target
            // and method; without this the static event would keep calling AvailabilityChanged,
            // and its Invoke calls, on a form that is already closed.
            NetworkChange.NetworkAvailabilityChanged -= new NetworkAvailabilityChangedEventHandler(AvailabilityChanged);
        }

        /// <summary>
        /// Called on a thread raised by NetworkChange rather than the UI thread, which is why the
        /// button text is set through Invoke. On reconnect it resumes the worker only when it is
        /// suspended or about to be, since Resume on a running thread throws; on disconnect it
        /// suspends a live worker, logs it and tells the user.
        /// </summary>
        private void AvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            if (e.IsAvailable)
            {
                // Putting the text back to "Pause" keeps BtnPause_Click in step, because that
                // handler decides between suspending and resuming by reading the button text.
                this.Invoke(new MethodInvoker(() => { btnPause.Text = "Pause"; }));

                //to resume/continue the paused thread
                if ((ExportingThread.ThreadState & (ThreadState.Suspended | ThreadState.SuspendRequested)) != 0)
                    ExportingThread.Resume();

                if (CreateLogs)
                {
                    using (StreamWriter writer = new StreamWriter(LogFilePath, true))
                    {
                        writer.WriteLine(DateTime.Now + ":: Export Thread Resumed Automatically : Internet Connected!");
                    }
                }
            }
            else
            {
                // With the text at "Resume", a later click on the button resumes the thread
                // through BtnPause_Click, even if the network has not come back.
                this.Invoke(new MethodInvoker(() => { btnPause.Text = "Resume"; }));

                //to pause the running thread
                if (ExportingThread.IsAlive)
                    ExportingThread.Suspend();

                if (CreateLogs)
                {
                    using (StreamWriter writer = new StreamWriter(LogFilePath, true))
                    {
                        writer.WriteLine(DateTime.Now + ":: Export Thread Paused Automatically : Internet Disconnected!");
                    }
                }

                // Shown from the network thread, so it blocks that thread, not the UI thread or
                // the worker, until the user presses OK.
                MessageBox.Show("Email Migration has been paused and will continue once the internet is connected.", "Internet Disconnected!", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Worker body. It logs the start, branches once on Format, walks the file-level nodes
        /// under the cloned root, opens each needed PST and passes its folder nodes to the matching
        /// recursive exporter; then it logs the finish and sets DialogResult. Errors on single
        /// items are logged inside the exporters, the mailbox branches catch at their own level and
        /// set Error, and the ics, vcf and csv branches open every file-level node without a
        /// selection check.
        /// </summary>
        private void StartExportingThread()
        {
            if (CreateLogs)
            {
                using (StreamWriter writer = new StreamWriter(LogFilePath, true))
                {
                    writer.WriteLine(DateTime.Now + ":: [ Starting Export... ]");
                }
            }

            if (Format == "pst")
            {
                // Merged mode: one output store in Unicode format named "Combined PST File" plus
                // the current time with ':' and '/' removed. The using assigns the shared PstOut
                // field, so ExportAllPST writes into this store until the block ends and disposes
                // it.
                if (SinglePST)
                {
                    using (PstOut = PersonalStorage.Create(DestinationPath + "/Combined PST File" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("/", "") + ".pst", FileFormatVersion.Unicode))
                    {
                        PstOut.Store.ChangeDisplayName("Raldenor");

                        // Sum of the input file sizes in bytes, used only to predict the chunk
                        // count for splitting; inputs of 800,000,000 and 1,700,000,000 bytes give
                        // 2,500,000,000.
                        long FileLength = 0;

                        foreach (TreeNode Node in TreeViewMail.Nodes[0].Nodes)
                        {
                            // Selected must be cleared before IsNodeSelected, which can only set
                            // it; a file is opened only when its node or any node below it is
                            // checked.
                            Selected = false;
                            IsNodeSelected(Node);

                            if (Selected)
                            {
                                using (PersonalStorage PstIn = PersonalStorage.FromFile(Node.Name))
                                {
                                    FileLength += (new FileInfo(Node.Name)).Length;

                                    // Each input file gets its own top folder in the combined
                                    // store, named after the file without its extension, so
                                    // "Work.pst" becomes a folder "Work"; ordinary folders of that
                                    // file are nested under it.
                                    FolderInfo Folder = PstOut.RootFolder.AddSubFolder(Path.GetFileNameWithoutExtension(Node.Name));

                                    // Every folder node under the file node is passed on;
                                    // ExportAllPST skips unchecked nodes by itself and only walks
                                    // into them when something below is checked.
                                    foreach (TreeNode SNode in Node.Nodes)
                                    {
                                        ExportAllPST(PstIn, SNode, Folder);
                                    }
                                }
                            }
                        }

                        // The split runs inside the using block because SplitInto works on the
                        // store just written, which must still be open.
                        if (SplitPST)
                        {
                            try
                            {
                                if (CreateLogs)
                                {
                                    using (StreamWriter writer = new StreamWriter(LogFilePath, true))
                                    {
                                        writer.WriteLine(DateTime.Now + ":: [ Starting Export... ]");
                                    }
                                }

                                // Decimal size to bytes: 700 with "MB" gives 700,000,000, and 2.5
                                // with any other unit gives 2,500,000,000.
                                long SplitSizeInBytes = SplitUnit == "MB" ? (long)(SplitSize * 1000000) : (long)(SplitSize * 1000000000);

                                // Integer division: 2,500,000,000 input bytes in
                                // 1,000,000,000-byte chunks give 2, which becomes the progress
                                // maximum below.
                                SplitCount = (int)(FileLength / SplitSizeInBytes);

                                this.Invoke(new MethodInvoker(() =>
                                {
                                    labelProgress.Text = "[ Splitting File :  Combined PST File.pst ]";
                                    ProgressExport.Value = 0;
                                    ProgressExport.Maximum = SplitCount;
                                }));

                                // The chunk handler has to be attached before SplitInto, which
                                // reports each finished chunk through StorageProcessed while it
                                // runs.
                                PstOut.StorageProcessed += new StorageProcessedEventHandler(PstSplit_OnStorageProcessed);
                                PstOut.ItemMoved += new ItemMovedEventHandler(PstSplit_OnItemMoved);

                                // Splits the output store into chunk files of the requested size,
                                // written into the destination folder next to the store itself.
                                PstOut.SplitInto(SplitSizeInBytes, DestinationPath + "/");

                                this.Invoke(new MethodInvoker(() =>
                                {
                                    labelProgress.Text = "[ Combined PST File.pst Splitted Successfully. ]";
                                }));

                                if (CreateLogs)
                                {
                                    using (StreamWriter writer = new StreamWriter(LogFilePath, true))
                                    {
                                        writer.WriteLine(DateTime.Now + ":: Splitted Successfully.");
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                if (CreateLogs)
                                {
                                    using (StreamWriter writer = new StreamWriter(LogFilePath, true))
                                    {
                                        writer.WriteLine(DateTime.Now + ":: Error occured while splitting : " + ex.Message);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    foreach (TreeNode Node in TreeViewMail.Nodes[0].Nodes)
                    {
                        Selected = false;
                        IsNodeSelected(Node);

                        if (Selected)
                        {
                            // PstOut is reassigned for each file, so ExportAllPST always writes
                            // into the store of the file being processed, and each store is
                            // disposed before the next file opens.
                            using (PstOut = PersonalStorage.Create(DestinationPath + "/" + Path.GetFileNameWithoutExtension(Node.Name) + "-Selected Folders" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("/", "") + ".pst", FileFormatVersion.Unicode))
                            {
                                PstOut.Store.ChangeDisplayName(Path.GetFileNameWithoutExtension(Node.Name));

                                long FileLength = 0;

                                using (PersonalStorage PstIn = PersonalStorage.FromFile(Node.Name))
                                {
                                    // Only this file's size drives the estimate here, so a
                                    // 1,500,000,000-byte file with 1 GB chunks gives a SplitCount
                                    // of 1.
                                    FileLength = (new FileInfo(Node.Name)).Length;

                                    foreach (TreeNode SNode in Node.Nodes)
                                    {
                                        ExportAllPST(PstIn, SNode, PstOut.RootFolder);
                                    }
                                }

                                if (SplitPST)
                                {
                                    try
                                    {
                                        if (CreateLogs)
                                        {
                                            using (StreamWriter writer = new StreamWriter(LogFilePath, true))
                                            {
                                                writer.WriteLine(DateTime.Now + ":: [ Starting Export... ]");
                                            }
                                        }

                                        long SplitSizeInBytes = SplitUnit == "MB" ? (long)(SplitSize * 1000000) : (long)(SplitSize * 1000000000);

                                        SplitCount = (int)(FileLength / SplitSizeInBytes);

                                        this.Invoke(new MethodInvoker(() =>
                                        {
                                            labelProgress.Text = "[ Splitting File :  " + Path.GetFileName(Node.Name) + " ]";
                                            ProgressExport.Value = 0;
                                            ProgressExport.Maximum = SplitCount;
                                        }));

                                        PstOut.StorageProcessed += new StorageProcessedEventHandler(PstSplit_OnStorageProcessed);
                                        PstOut.ItemMoved += new ItemMovedEventHandler(PstSplit_OnItemMoved);

                                        PstOut.SplitInto(SplitSizeInBytes, DestinationPath + "/");

                                        this.Invoke(new MethodInvoker(() =>
                                        {
                                            labelProgress.Text = "[ Combined PST File.pst Splitted Successfully. ]";
                                        }));

                                        if (CreateLogs)
                                        {
                                            using (StreamWriter writer = new StreamWriter(LogFilePath, true))
                                            {
                                                writer.WriteLine(DateTime.Now + ":: Splitted Successfully.");
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        if (CreateLogs)
                                        {
                                            using (StreamWriter writer = new StreamWriter(LogFilePath, true))
                                            {
                                                writer.WriteLine(DateTime.Now + ":: Error occured while splitting : " + ex.Message);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (Format == "office365" || Format == "exchange")
            {
                //Contacts Only
                if (ContactsOnly)
                {
                    // Copies the predefined Contacts folder of every file-level node, checked or
                    // not; the node's Text names the per-file folder that
                    // ExportContactsToOffice365 creates where a named folder is used.
                    foreach (TreeNode Node in TreeViewMail.Nodes[0].Nodes)
                    {
                        using (PersonalStorage PST = PersonalStorage.FromFile(Node.Name))
                        {
                            ExportContactsToOffice365(PST.GetPredefinedFolder(StandardIpmFolder.Contacts), Node.Text);
                        }
                    }
                }
                //Calendar Only
                if (CalendarOnly)
                {
                    // Same walk for the predefined Appointments folder; the null parent tells
                    // ExportCalendarToOffice365 to choose the top target itself from
                    // ExportToPrimary and ArchiveName.
                    foreach (TreeNode Node in TreeViewMail.Nodes[0].Nodes)
                    {
                        using (PersonalStorage PST = PersonalStorage.FromFile(Node.Name))
                        {
                            ExportCalendarToOffice365(PST.GetPredefinedFolder(StandardIpmFolder.Appointments), Node.Text, null);
                        }
                    }
                }
                //All
                if (!ContactsOnly && !CalendarOnly)
                {
                    // Four targets follow from ExportToPrimary and ArchiveName: the primary
                    // mailbox root, a named folder under that root, the archive root, or a named
                    // folder under the archive root. Here the tree has one more level:
                    // second-level nodes carry the PST path in Name, and in the named-folder cases
                    // each first-level node's ToolTipText names a folder that groups its files.
                    if (ExportToPrimary)
                    {
                        if (ArchiveName == "")
                        {
                            try
                            {
                                foreach (TreeNode Node in TreeViewMail.Nodes[0].Nodes)
                                {
                                    Selected = false;
                                    IsNodeSelected(Node);

                                    if (Selected)
                                    {
                                        foreach (TreeNode SNode in Node.Nodes)
                                        {
                                            Selected = false;
                                            IsNodeSelected(SNode);

                                            if (Selected)
                                            {
                                                using (PersonalStorage Outlook = PersonalStorage.FromFile(SNode.Name))
                                                {
                                                    // The mailbox root is passed as parent, which lets
                                                    // ExportToOffice365Primary map a top-level "Inbox"
                                                    // node to the mailbox's own Inbox; the root folder
                                                    // is requested again for each file.
                                                    ExportToOffice365Primary(Outlook, SNode, Client.GetFolderInfo(Client.MailboxInfo.RootUri));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex) { Error = true; }
                        }
                        else
                        {
                            try
                            {
                                ExchangeFolderInfo archiveFolder = new ExchangeFolderInfo();
                                ExchangeFolderInfo Folder = new ExchangeFolderInfo();
                                // FolderExists assigns archiveFolder through its out parameter;
                                // when it returns false the folder is created and the created one
                                // is used, so the placeholder built above is never the result.
                                if (!Client.FolderExists(Client.MailboxInfo.RootUri, ArchiveName, out archiveFolder))
                                {
                                    archiveFolder = Client.CreateFolder(Client.MailboxInfo.RootUri, ArchiveName);
                                }

                                foreach (TreeNode Node in TreeViewMail.Nodes[0].Nodes)
                                {
                                    Selected = false;
                                    IsNodeSelected(Node);

                                    if (Selected)
                                    {
                                        // One subfolder per first-level node, named by its
                                        // ToolTipText, so each group of files lands in its own
                                        // folder under the named folder.
                                        if (!Client.FolderExists(archiveFolder.Uri, Node.ToolTipText, out Folder))
                                        {
                                            Folder = Client.CreateFolder(archiveFolder.Uri, Node.ToolTipText);
                                        }

                                        foreach (TreeNode SNode in Node.Nodes)
                                        {
                                            Selected = false;
                                            IsNodeSelected(SNode);

                                            if (Selected)
                                            {
                                                using (PersonalStorage Outlook = PersonalStorage.FromFile(SNode.Name))
                                                {
                                                    // The plain ExportToOffice365 is used here, so names
                                                    // like Inbox or Sent Items become ordinary
                                                    // subfolders of Folder instead of being mapped onto
                                                    // the mailbox's standard folders.
                                                    ExportToOffice365(Outlook, SNode, Folder);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex) { Error = true; }
                        }
                    }
                    else
                    {
                        if (ArchiveName == "")
                        {
                            try
                            {
                                // Requests the archive root by the folder id string shown; a null
                                // result and any exception both lead to the InPlaceArchive dialog
                                // on the UI thread and set Error.
                                ExchangeFolderInfo archiveRoot = Client.GetFolderInfo("archivemsgfolderroot");
                                ExchangeFolderInfo Folder = new ExchangeFolderInfo();

                                if (archiveRoot != null)
                                {
                                    foreach (TreeNode Node in TreeViewMail.Nodes[0].Nodes)
                                    {
                                        Selected = false;
                                        IsNodeSelected(Node);

                                        if (Selected)
                                        {
                                            foreach (TreeNode SNode in Node.Nodes)
                                            {
                                                Selected = false;
                                                IsNodeSelected(SNode);

                                                if (Selected)
                                                {
                                                    using (PersonalStorage Outlook = PersonalStorage.FromFile(SNode.Name))
                                                    {
                                                        // Folders go straight under the archive root, each
                                                        // PST folder found or created there by name through
                                                        // ExportToOffice365.
                                                        ExportToOffice365(Outlook, SNode, archiveRoot);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // ShowDialog through Invoke blocks the worker until the user
                                    // closes that dialog, and only then does the branch end and
                                    // DialogResult get set.
                                    this.Invoke(new MethodInvoker(() => { InPA.ShowDialog(); }));
                                    Error = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                this.Invoke(new MethodInvoker(() => { InPA.ShowDialog(); }));
                                Error = true;
                            }
                        }
                        else
                        {
                            try
                            {
                                ExchangeFolderInfo archiveRoot = Client.GetFolderInfo("archivemsgfolderroot");
                                ExchangeFolderInfo archiveFolder = new ExchangeFolderInfo();
                                ExchangeFolderInfo Folder = new ExchangeFolderInfo();

                                if (archiveRoot != null)
                                {
                                    // The named folder is found or created under the archive root,
                                    // and per-group folders are made inside it, as in the primary
                                    // named-folder case.
                                    if (!Client.FolderExists(archiveRoot.Uri, ArchiveName, out archiveFolder))
                                    {
                                        archiveFolder = Client.CreateFolder(archiveRoot.Uri, ArchiveName);
                                    }
                                    foreach (TreeNode Node in TreeViewMail.Nodes[0].Nodes)
                                    {
                                        Selected = false;
                                        IsNodeSelected(Node);

                                        if (Selected)
                                        {
                                            if (!Client.FolderExists(archiveFolder.Uri, Node.ToolTipText, out Folder))
                                            {
                                                Folder = Client.CreateFolder(archiveFolder.Uri, Node.ToolTipText);
                                            }

                                            foreach (TreeNode SNode in Node.Nodes)
                                            {
                                                Selected = false;
                                                IsNodeSelected(SNode);

                                                if (Selected)
                                                {
                                                    using (PersonalStorage Outlook = PersonalStorage.FromFile(SNode.Name))
                                                    {
                                                        ExportToOffice365(Outlook, SNode, Folder);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    this.Invoke(new MethodInvoker(() => { InPA.ShowDialog(); }));
                                    Error = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                this.Invoke(new MethodInvoker(() => { InPA.ShowDialog(); }));
                                Error = true;
                            }
                        }
                    }
                }
            }
            else if (Format == "ics")
            {
                string Path = "";

                foreach (TreeNode Node in TreeViewMail.Nodes[0].Nodes)
                {
                    using (PersonalStorage PST = PersonalStorage.FromFile(Node.Name))
                    {
                        Path = DestinationPath + "/" + System.IO.Path.GetFileNameWithoutExtension(Node.Name);

                        Directory.CreateDirectory(Path);

                        FolderInfo folderInfo = PST.GetPredefinedFolder(StandardIpmFolder.Appointments);

                        ExportCalendar(folderInfo, Path);
                    }
                }
            }
            else if (Format == "vcf")
            {
                // vCard: same layout, taken from the predefined Contacts folder and written into a
                // Contacts subdirectory by ExportContactsVCF.
                string Path = "";

                foreach (TreeNode Node in TreeViewMail.Nodes[0].Nodes)
                {
                    using (PersonalStorage PST = PersonalStorage.FromFile(Node.Name))
                    {
                        Path = DestinationPath + "/" + System.IO.Path.GetFileNameWithoutExtension(Node.Name);

                        Directory.CreateDirectory(Path);

                        FolderInfo folderInfo = PST.GetPredefinedFolder(StandardIpmFolder.Contacts);

                        ExportContactsVCF(folderInfo, Path);
                    }
                }
            }
            else if (Format == "csv")
            {
                string Path = "";

                foreach (TreeNode Node in TreeViewMail.Nodes[0].Nodes)
                {
                    using (PersonalStorage PST = PersonalStorage.FromFile(Node.Name))
                    {
                        Path = DestinationPath + "/" + System.IO.Path.GetFileNameWithoutExtension(Node.Name);

                        Directory.CreateDirectory(Path);

                        FolderInfo folderInfo = PST.GetPredefinedFolder(StandardIpmFolder.Contacts);

                        ExportContactsCSV(folderInfo, Path);
                    }
                }
            }
            else if (Format == "smbox")
            {
                // Single MBOX: one .mbox file per selected PST, named after the file plus the
                // current time, in a directory named after the file; every selected folder writes
                // into the same writer, so the folder structure is flattened into one mailbox
                // file.
                string Path = "";
                foreach (TreeNode Node in TreeViewMail.Nodes[0].Nodes)
                {
                    Selected = false;
                    IsNodeSelected(Node);

                    if (Selected)
                    {
                        Path = DestinationPath + "/" + System.IO.Path.GetFileNameWithoutExtension(Node.Name);

                        Directory.CreateDirectory(Path);

                        using (PersonalStorage PST = PersonalStorage.FromFile(Node.Name))
                        {
                            string FilePath = Path + "/" + System.IO.Path.GetFileNameWithoutExtension(Node.Name) + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("/", "") + ".mbox";

                            using (FileStream MboxStream = new FileStream(FilePath, FileMode.Create, FileAccess.ReadWrite))
                            {
                                // The nested usings dispose the mbox writer before the file stream
                                // it writes to, so everything the writer holds is written before
                                // the stream closes.
                                using (MboxrdStorageWriter mboxStorageWriter = new MboxrdStorageWriter(MboxStream, false))
                                {
                                    foreach (TreeNode SNode in Node.Nodes)
                                    {
                                        Selected = false;
                                        IsNodeSelected(SNode);

                                        if (Selected)
                                        {
                                            ExportAllMBOX(PST, SNode, mboxStorageWriter);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (Format == "dmbox")
            {
                // Folder-wise MBOX: ExportFolderMBOX writes one .mbox per folder into the file's
                // directory and keeps nesting through .sbd directories.
                string Path = "";
                foreach (TreeNode Node in TreeViewMail.Nodes[0].Nodes)
                {
                    Selected = false;
                    IsNodeSelected(Node);

                    if (Selected)
                    {
                        Path = DestinationPath + "/" + System.IO.Path.GetFileNameWithoutExtension(Node.Name);

                        Directory.CreateDirectory(Path);

                        using (PersonalStorage PST = PersonalStorage.FromFile(Node.Name))
                        {
                            foreach (TreeNode SNode in Node.Nodes)
                            {
                                Selected = false;
                                IsNodeSelected(Node);

                                if (Selected)
                                {
                                    ExportFolderMBOX(PST, SNode, Path);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                string Path = "";

                foreach (TreeNode Node in TreeViewMail.Nodes[0].Nodes)
                {
                    Selected = false;
                    IsNodeSelected(Node);

                    if (Selected)
                    {
                        Path = DestinationPath + "/" + System.IO.Path.GetFileNameWithoutExtension(Node.Name);

                        Directory.CreateDirectory(Path);

                        using (PersonalStorage PST = PersonalStorage.FromFile(Node.Name))
                        {
                            foreach (TreeNode SNode in Node.Nodes)
                            {
                                Selected = false;
                                IsNodeSelected(SNode);

                                if (Selected)
                                {
                                    ExportFolder(PST, SNode, Path);
                                }
                            }
                        }
                    }
                }
            }
            // Reached after whichever branch ran, including mailbox branches that set Error or
            // showed the archive dialog.
            if (CreateLogs)
            {
                using (StreamWriter writer = new StreamWriter(LogFilePath, true))
                {
                    writer.WriteLine(DateTime.Now + ":: [ Export Finished. ]");
                }
            }
            // Setting DialogResult on the UI thread closes a form shown with ShowDialog and hands
            // OK back to the caller, who can still read Error to tell a failed mailbox export
            // apart.
            this.Invoke(new MethodInvoker(() => { DialogResult = DialogResult.OK; }));
        }

        private void PstSplit_OnItemMoved(object sender, ItemMovedEventArgs e)
        {

        }

        /// <summary>
        /// Called by SplitInto each time a chunk is finished: the label shows that chunk's file
        /// name and the bar moves one step, held at Maximum so a chunk beyond the predicted
        /// SplitCount does not push it past the end.
        /// </summary>
        private void PstSplit_OnStorageProcessed(object sender, StorageProcessedEventArgs e)
        {
            this.Invoke(new MethodInvoker(() =>
            {
                labelProgress.Text = "[ The chunk is processed:" + Path.GetFileName(e.FileName) + " ]";

                if (ProgressExport.Value < ProgressExport.Maximum)
                {
                    ProgressExport.Increment(1);
                }
            }));
        }

        /// <summary>
        /// Chooses the contacts target from ExportToPrimary and ArchiveName, then copies each
        /// contact of the PST folder. Only with the primary mailbox and no archive name are
        /// contacts created as contact items; otherwise each is appended as a converted message to
        /// a "Contacts" folder under ArchiveName/FileName at the primary root, or under FileName or
        /// ArchiveName/FileName at the archive root. Item errors are logged, and any other error
        /// ends the method silently.
        /// </summary>
        private void ExportContactsToOffice365(FolderInfo PSTFolder, string FileName)
        {
            try
            {
                int Count = 0;
                ExchangeFolderInfo parentFolder = new ExchangeFolderInfo();

                if (ExportToPrimary)
                {
                    if (ArchiveName == "")
                    {
                        // Plain primary case: the mailbox's own contacts folder; the CreateContact
                        // path below is taken for exactly this case.
                        parentFolder = Client.GetFolderInfo(Client.MailboxInfo.ContactsUri);
                    }
                    else
                    {
                        ExchangeFolderInfo archiveFolder = new ExchangeFolderInfo();
                        ExchangeFolderInfo mailboxFolder = new ExchangeFolderInfo();

                        // Each level is found or created in turn, so running the export twice
                        // reuses the same ArchiveName, FileName and Contacts folders.
                        if (!Client.FolderExists(Client.MailboxInfo.RootUri, ArchiveName, out archiveFolder))
                        {
                            archiveFolder = Client.CreateFolder(Client.MailboxInfo.RootUri, ArchiveName);
                        }
                        if (!Client.FolderExists(archiveFolder.Uri, FileName, out mailboxFolder))
                        {
                            mailboxFolder = Client.CreateFolder(archiveFolder.Uri, FileName);
                        }
                        if (!Client.FolderExists(mailboxFolder.Uri, "Contacts", out parentFolder))
                        {
                            parentFolder = Client.CreateFolder(mailboxFolder.Uri, "Contacts");
                        }
                    }
                }
                else
                {

                    if (ArchiveName == "")
                    {
                        ExchangeFolderInfo archiveRoot = Client.GetFolderInfo("archivemsgfolderroot");

                        // When the archive root is null, parentFolder stays the empty object made
                        // at the top and the copy loop still runs against it.
                        if (archiveRoot != null)
                        {
                            ExchangeFolderInfo newFilefolder = new ExchangeFolderInfo();

                            if (!Client.FolderExists(archiveRoot.Uri, FileName, out newFilefolder))
                            {
                                newFilefolder = Client.CreateFolder(archiveRoot.Uri, FileName);
                            }
                            if (!Client.FolderExists(newFilefolder.Uri, "Contacts", out parentFolder))
                            {
                                parentFolder = Client.CreateFolder(newFilefolder.Uri, "Contacts");
                            }
                        }
                    }
                    else
                    {
                        ExchangeFolderInfo archiveRoot = Client.GetFolderInfo("archivemsgfolderroot");
                        ExchangeFolderInfo archiveFolder = new ExchangeFolderInfo();
                        ExchangeFolderInfo mailboxFolder = new ExchangeFolderInfo();
                        if (archiveRoot != null)
                        {
                            if (!Client.FolderExists(archiveRoot.Uri, ArchiveName, out archiveFolder))
                            {
                                archiveFolder = Client.CreateFolder(archiveRoot.Uri, ArchiveName);
                            }
                            if (!Client.FolderExists(archiveFolder.Uri, FileName, out mailboxFolder))
                            {
                                mailboxFolder = Client.CreateFolder(archiveFolder.Uri, FileName);
                            }
                            if (!Client.FolderExists(mailboxFolder.Uri, "Contacts", out parentFolder))
                            {
                                parentFolder = Client.CreateFolder(mailboxFolder.Uri, "Contacts");
                            }
                        }
                    }
                }

                this.Invoke(new MethodInvoker(() =>
                {
                    // Demo cap: a folder of 40 items gets a maximum of 25, while one of 10 keeps
                    // 10.
                    ProgressExport.Maximum = Demo && PSTFolder.ContentCount > 25 ? 25 : PSTFolder.ContentCount;
                    ProgressExport.Value = 0;
                    labelProgress.Text = "[ Creating Folder : " + PSTFolder.DisplayName + " ]";
                }));

                // Holds the last converted message so that the catch below can put a subject in
                // the log line.
                MailMessage mailMessage = new MailMessage();

                foreach (MapiMessage message in PSTFolder.EnumerateMapiMessages())
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        labelProgress.Text = "[ Exporting : " + PSTFolder.DisplayName + " / " + message.Subject + " ]";
                    }));

                    // Count rises after failed items too, so in demo mode the 25 limit counts
                    // attempts, not items that arrived.
                    if (Demo)
                    {
                        if (Count >= 25)
                        {
                            break;
                        }
                    }

                    try
                    {
                        // Converted on both paths; on the CreateContact path the result is used
                        // only for the subject in the log line.
                        mailMessage = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });


                        if (ExportToPrimary && ArchiveName == "")
                        {
                            // ToMapiMessageItem yields an item typed by the message class; the
                            // cast expects a contact and throws for anything else, which the catch
                            // below logs and skips.
                            Client.CreateContact((MapiContact)(message.ToMapiMessageItem()));
                        }
                        else
                        {
                            Client.AppendMessage(parentFolder.Uri, mailMessage);
                        }

                        this.Invoke(new MethodInvoker(() =>
                        {
                            if (ProgressExport.Value < ProgressExport.Maximum)
                            {
                                ProgressExport.Value++;
                            }
                        }));
                    }
                    catch (Exception ex)
                    {
                        if (CreateLogs)
                        {
                            using (StreamWriter writer = new StreamWriter(LogFilePath, true))
                            {
                                writer.WriteLine(DateTime.Now + ":: " + " Folder : Contacts" + ", Message Subject: " + mailMessage.Subject + ", Message Index : " + Count + ", Error : " + ex.Message);
                            }
                        }
                    }

                    Count++;
                }

                Count = 0;

                // The bar is set back to zero once the folder is done, so the next folder starts
                // from an empty bar.
                this.Invoke(new MethodInvoker(() =>
                {
                    ProgressExport.Value = 0;
                }));
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// With parentFolder null, chooses the top target in the same four ways as the contacts
        /// method, with "Calendar" in place of "Contacts" and the mailbox's own calendar for the
        /// plain primary case. With a parent, it finds or creates a subfolder named after this PST
        /// folder. Items are appended as converted messages, then each PST subfolder recurses with
        /// the resolved Folder as parent, so the calendar nesting is mirrored.
        /// </summary>
        private void ExportCalendarToOffice365(FolderInfo SFolder, string FileName, ExchangeFolderInfo parentFolder)
        {
            try
            {
                int Count = 0;
                string folderName = SFolder.DisplayName;
                ExchangeFolderInfo Folder = new ExchangeFolderInfo();

                // Only the first call, from the calendar-only branch, passes null; every recursive
                // call passes the folder resolved one level up.
                if (parentFolder == null)
                {
                    if (ExportToPrimary)
                    {
                        if (ArchiveName == "")
                        {
                            Folder = Client.GetFolderInfo(Client.MailboxInfo.CalendarUri);
                        }
                        else
                        {
                            ExchangeFolderInfo archiveFolder = new ExchangeFolderInfo();
                            ExchangeFolderInfo mailboxFolder = new ExchangeFolderInfo();

                            if (!Client.FolderExists(Client.MailboxInfo.RootUri, ArchiveName, out archiveFolder))
                            {
                                archiveFolder = Client.CreateFolder(Client.MailboxInfo.RootUri, ArchiveName);
                            }
                            if (!Client.FolderExists(archiveFolder.Uri, FileName, out mailboxFolder))
                            {
                                mailboxFolder = Client.CreateFolder(archiveFolder.Uri, FileName);
                            }
                            if (!Client.FolderExists(mailboxFolder.Uri, "Calendar", out Folder))
                            {
                                Folder = Client.CreateFolder(mailboxFolder.Uri, "Calendar");
                            }
                        }
                    }
                    else
                    {
                        if (ArchiveName == "")
                        {
                            ExchangeFolderInfo archiveRoot = Client.GetFolderInfo("archivemsgfolderroot");

                            if (archiveRoot != null)
                            {
                                ExchangeFolderInfo mailboxFolder = new ExchangeFolderInfo();
                                if (!Client.FolderExists(archiveRoot.Uri, FileName, out mailboxFolder))
                                {
                                    mailboxFolder = Client.CreateFolder(archiveRoot.Uri, FileName);
                                }
                                if (!Client.FolderExists(mailboxFolder.Uri, "Calendar", out Folder))
                                {
                                    Folder = Client.CreateFolder(mailboxFolder.Uri, "Calendar");
                                }
                            }
                        }

                        else
                        {
                            ExchangeFolderInfo archiveRoot = Client.GetFolderInfo("archivemsgfolderroot");
                            ExchangeFolderInfo archiveFolder = new ExchangeFolderInfo();
                            ExchangeFolderInfo mailboxFolder = new ExchangeFolderInfo();

                            if (archiveRoot != null)
                            {
                                if (!Client.FolderExists(archiveRoot.Uri, ArchiveName, out archiveFolder))
                                {
                                    archiveFolder = Client.CreateFolder(archiveRoot.Uri, ArchiveName);
                                }
                                if (!Client.FolderExists(archiveFolder.Uri, FileName, out mailboxFolder))
                                {
                                    mailboxFolder = Client.CreateFolder(archiveFolder.Uri, FileName);
                                }
                                if (!Client.FolderExists(mailboxFolder.Uri, "Calendar", out Folder))
                                {
                                    Folder = Client.CreateFolder(mailboxFolder.Uri, "Calendar");
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Recursive case: a subfolder of the parent named like the PST subfolder,
                    // found or created, so running the export again reuses it.
                    if (!Client.FolderExists(parentFolder.Uri, folderName, out Folder))
                    {
                        Folder = Client.CreateFolder(parentFolder.Uri, folderName);
                    }

                }

                this.Invoke(new MethodInvoker(() =>
                {
                    labelProgress.Text = "[ Creating Folder : " + folderName + " ]";
                }));

                this.Invoke(new MethodInvoker(() =>
                {
                    ProgressExport.Maximum = Demo && SFolder.ContentCount > 25 ? 25 : SFolder.ContentCount;
                    ProgressExport.Value = 0;
                    labelProgress.Text = "[ Exporting Items Inside : " + folderName + " ]";
                }));

                MailMessage mailMessage = new MailMessage();

                foreach (MapiMessage message in SFolder.EnumerateMapiMessages())
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        labelProgress.Text = "[ Exporting : " + folderName + " / " + message.Subject + " ]";
                    }));

                    // Count rises for every item, failed or not, so the demo limit of 25 counts
                    // attempts.
                    if (Demo)
                    {
                        if (Count >= 25)
                        {
                            break;
                        }
                    }

                    try
                    {
                        mailMessage = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });

                        // Each appointment is converted with TNEF and appended as a message, so
                        // the target folder receives a calendar item rather than a plain mail.
                        Client.AppendMessage(Folder.Uri, mailMessage);

                        this.Invoke(new MethodInvoker(() =>
                        {
                            if (ProgressExport.Value < ProgressExport.Maximum)
                            {
                                ProgressExport.Value++;
                            }
                        }));
                    }
                    catch (Exception ex)
                    {
                        if (CreateLogs)
                        {
                            using (StreamWriter writer = new StreamWriter(LogFilePath, true))
                            {
                                writer.WriteLine(DateTime.Now + ":: " + " Folder : " + folderName + ", Message Subject: " + mailMessage.Subject + ", Message Index : " + Count + ", Error : " + ex.Message);
                            }
                        }
                    }

                    Count++;
                }

                Count = 0;

                this.Invoke(new MethodInvoker(() =>
                {
                    ProgressExport.Value = 0;
                }));

                // Subfolders are read from the PST itself, not from tree nodes, so every calendar
                // subfolder is copied whether or not it was checked.
                if (SFolder.HasSubFolders)
                {
                    foreach (FolderInfo subfolder in SFolder.EnumerateFolders())
                    {
                        ExportCalendarToOffice365(subfolder, FileName, Folder);
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Copies one checked folder node into a subfolder of parentFolder named by its
        /// ToolTipText, converting each item by the PST folder's container class, then walks its
        /// child nodes with the new folder as parent. An unchecked node creates nothing and passes
        /// the same parentFolder to its children when any of them is checked, so their folders
        /// appear one level up.
        /// </summary>
        private void ExportToOffice365(PersonalStorage PST, TreeNode Node, ExchangeFolderInfo parentFolder)
        {
            if (Node.Checked)
            {
                ExchangeFolderInfo Folder = new ExchangeFolderInfo();

                //PST Folder
                FolderInfo SFolder = (FolderInfo)Node.Tag;

                try
                {
                    int Count = 0;
                    string folderName = Node.ToolTipText;

                    this.Invoke(new MethodInvoker(() =>
                    {
                        labelProgress.Text = "[ Creating Folder : " + folderName + " ]";
                    }));

                    // Found or created by name, so two selected folders of the same name under one
                    // parent merge into one mailbox folder.
                    if (!Client.FolderExists(parentFolder.Uri, folderName, out Folder))
                    {
                        Folder = Client.CreateFolder(parentFolder.Uri, folderName);
                    }

                    // The Tag's FolderInfo is fetched again by EntryId from the store passed in,
                    // which this export opened, and the item loop enumerates that fresh folder.
                    SFolder = PST.GetFolderById(SFolder.EntryId);

                    this.Invoke(new MethodInvoker(() =>
                    {
                        ProgressExport.Maximum = Demo && SFolder.ContentCount > 25 ? 25 : SFolder.ContentCount;
                        ProgressExport.Value = 0;
                        labelProgress.Text = "[ Exporting Items Inside : " + folderName + " ]";
                    }));

                    MailMessage mailMessage = new MailMessage();

                    foreach (MapiMessage message in SFolder.EnumerateMapiMessages())
                    {
                        this.Invoke(new MethodInvoker(() =>
                        {
                            labelProgress.Text = "[ Exporting : " + folderName + " / " + message.Subject + " ]";
                        }));

                        if (Demo)
                        {
                            if (Count >= 25)
                            {
                                break;
                            }
                        }

                        try
                        {
                            // Stays a blank calendar for every other folder type; it is only read
                            // in the appointment branches below.
                            MapiCalendar calAppointment = new MapiCalendar();
                            //Appointment or Meeting
                            if (SFolder.ContainerClass == "IPF.Appointment")
                            {
                                calAppointment = (MapiCalendar)message.ToMapiMessageItem();

                                MemoryStream stream = new MemoryStream();

                                calAppointment.Save(stream, AppointmentSaveFormat.Msg);

                                mailMessage = MailMessage.Load(stream);
                            }
                            //Contact
                            else if (SFolder.ContainerClass == "IPF.Contact")
                            {
                                MapiContact mapiContact = (MapiContact)message.ToMapiMessageItem();

                                MemoryStream stream = new MemoryStream();

                                mapiContact.Save(stream, ContactSaveFormat.Msg);

                                mailMessage = MailMessage.Load(stream);
                            }
                            //Journal
                            else if (SFolder.ContainerClass == "IPF.Journal")
                            {
                                MapiJournal mapiJournal = (MapiJournal)message.ToMapiMessageItem();

                                MemoryStream stream = new MemoryStream();

                                mapiJournal.Save(stream);

                                mailMessage = MailMessage.Load(stream);
                            }
                            //Note
                            else if (SFolder.ContainerClass == "IPF.StickyNote")
                            {
                                MapiNote mapiNote = (MapiNote)message.ToMapiMessageItem();

                                MemoryStream stream = new MemoryStream();

                                mapiNote.Save(stream, NoteSaveFormat.Msg);

                                mailMessage = MailMessage.Load(stream);
                            }
                            //Task
                            else if (SFolder.ContainerClass == "IPF.Task")
                            {
                                mailMessage = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                            }
                            else
                            {
                                mailMessage = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                            }

                            // Appointments are filtered by the day of their end date, other items
                            // by the converted message's Date, so with From and To on the same day
                            // a meeting that began the day before and ends that afternoon is still
                            // copied.
                            if (SFolder.ContainerClass == "IPF.Appointment")
                            {
                                if (DateFilter)
                                {
                                    if (calAppointment.EndDate.Date >= From.Date && calAppointment.EndDate.Date <= To.Date)
                                    {
                                        Client.AppendMessage(Folder.Uri, mailMessage);
                                    }
                                }
                                else
                                {
                                    Client.AppendMessage(Folder.Uri, mailMessage);
                                }
                            }
                            else
                            {
                                if (DateFilter)
                                {
                                    if (mailMessage.Date.Date >= From.Date && mailMessage.Date.Date <= To.Date)
                                    {
                                        Client.AppendMessage(Folder.Uri, mailMessage);
                                    }
                                }
                                else
                                {
                                    Client.AppendMessage(Folder.Uri, mailMessage);
                                }
                            }

                            // The bar moves for every item handled without an exception, including
                            // those the date filter left out.
                            this.Invoke(new MethodInvoker(() =>
                            {
                                if (ProgressExport.Value < ProgressExport.Maximum)
                                {
                                    ProgressExport.Value++;
                                }
                            }));
                        }
                        catch (Exception ex)
                        {
                            if (CreateLogs)
                            {
                                using (StreamWriter writer = new StreamWriter(LogFilePath, true))
                                {
                                    writer.WriteLine(DateTime.Now + ":: " + " Folder : " + folderName + ", Message Subject: " + mailMessage.Subject + ", Message Index : " + Count + ", Error : " + ex.Message);
                                }
                            }
                        }

                        Count++;
                    }

                    Count = 0;

                    this.Invoke(new MethodInvoker(() =>
                    {
                        ProgressExport.Value = 0;
                    }));

                    // IsNodeSelected is called on this checked node itself, so it always returns
                    // true here; every child is then visited and decides on its own whether it is
                    // checked.
                    if (Node.Nodes.Count > 0)
                    {
                        Selected = false;
                        IsNodeSelected(Node);

                        if (Selected)
                        {
                            foreach (TreeNode SNode in Node.Nodes)
                            {
                                ExportToOffice365(PST, SNode, Folder);
                            }
                        }
                    }

                }
                catch (Exception ex)
                {

                }
            }
            else
            {
                // Unchecked node: nothing is created, and its children go under parentFolder as
                // long as at least one of them is checked.
                if (Node.Nodes.Count > 0)
                {
                    Selected = false;
                    IsNodeSelected(Node);

                    if (Selected)
                    {
                        foreach (TreeNode SNode in Node.Nodes)
                        {
                            ExportToOffice365(PST, SNode, parentFolder);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Top-level handler for the primary mailbox. Contacts and calendar folders go to the
        /// mailbox's own contacts and calendar through ExportContacts and ExportCalendar and
        /// return; a name containing "Birthdays" goes to ExportBirthdays; standard folder names and
        /// container classes map to the mailbox's standard folders; anything else is found or
        /// created under parentFolder, or under the root when parentFolder has no Uri. Children are
        /// then handed to ExportToOffice365, so this mapping happens only at this level.
        /// </summary>
        private void ExportToOffice365Primary(PersonalStorage PST, TreeNode Node, ExchangeFolderInfo parentFolder)
        {
            ExchangeFolderInfo Folder = new ExchangeFolderInfo();

            //PST Folder
            FolderInfo SFolder = (FolderInfo)Node.Tag;

            try
            {
                if (Node.Checked)
                {
                    int Count = 0;
                    string folderName = Node.ToolTipText;

                    this.Invoke(new MethodInvoker(() =>
                    {
                        labelProgress.Text = "[ Creating Folder : " + folderName + " ]";
                    }));


                    try
                    {
                        // The folder is fetched again by EntryId from the opened store before its
                        // container class is read.
                        SFolder = PST.GetFolderById(SFolder.EntryId);

                        if (SFolder.ContainerClass == "IPF.Contact")
                        {
                            ExportContacts(Client, SFolder);
                            // The return skips child nodes; ExportContacts walks the PST's own
                            // subfolders itself.
                            return;
                        }
                        if (SFolder.ContainerClass == "IPF.Appointment")
                        {
                            ExportCalendar(Client, SFolder);
                            return;
                        }
                        if (folderName.Contains("Birthdays"))
                        {
                            ExportBirthdays(Client, SFolder);
                            return;
                        }
                        // Inbox maps to the mailbox Inbox only when the parent is the mailbox
                        // root; under any other parent an ordinary folder named Inbox is found or
                        // created.
                        if (folderName == "Inbox")
                        {
                            if (parentFolder.Uri == Client.MailboxInfo.RootUri)
                            {
                                Folder = Client.GetFolderInfo(Client.MailboxInfo.InboxUri);
                            }
                            else
                            {
                                if (!Client.FolderExists(parentFolder.Uri, folderName, out Folder))
                                {
                                    Folder = Client.CreateFolder(parentFolder.Uri, folderName);
                                }
                            }
                        }
                        else if (folderName == "Drafts")
                        {
                            Folder = Client.GetFolderInfo(Client.MailboxInfo.DraftsUri);
                        }
                        else if (folderName == "Outbox")
                        {
                            Folder = Client.GetFolderInfo(Client.MailboxInfo.OutboxUri);
                        }
                        else if (folderName == "Sent Items")
                        {
                            Folder = Client.GetFolderInfo(Client.MailboxInfo.SentItemsUri);
                        }
                        else if (folderName == "Junk E-mail")
                        {
                            Folder = Client.GetFolderInfo(Client.MailboxInfo.JunkeMailsUri);
                        }
                        else if (folderName == "Deleted Items")
                        {
                            Folder = Client.GetFolderInfo(Client.MailboxInfo.DeletedItemsUri);
                        }
                        else if (SFolder.ContainerClass == "IPF.StickyNote")
                        {
                            Folder = Client.GetFolderInfo(Client.MailboxInfo.NotesUri);
                        }
                        else if (SFolder.ContainerClass == "IPF.Task")
                        {
                            Folder = Client.GetFolderInfo(Client.MailboxInfo.TasksUri);
                        }
                        else if (SFolder.ContainerClass == "IPF.Journal")
                        {
                            Folder = Client.GetFolderInfo(Client.MailboxInfo.JournalUri);
                        }
                        else
                        {
                            if (parentFolder.Uri == null)
                            {
                                // The first FolderExists only tests; the second, with the out
                                // parameter, fetches the existing folder into Folder.
                                if (Client.FolderExists(Client.MailboxInfo.RootUri, folderName))
                                {
                                    Client.FolderExists(Client.MailboxInfo.RootUri, folderName, out Folder);
                                }
                                else
                                    Folder = Client.CreateFolder(Client.MailboxInfo.RootUri, folderName);
                            }
                            else
                            {
                                if (Client.FolderExists(parentFolder.Uri, folderName))
                                {
                                    Client.FolderExists(parentFolder.Uri, folderName, out Folder);
                                }
                                else
                                    Folder = Client.CreateFolder(parentFolder.Uri, folderName);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }

                    this.Invoke(new MethodInvoker(() =>
                    {
                        ProgressExport.Maximum = Demo && SFolder.ContentCount > 25 ? 25 : SFolder.ContentCount;
                        ProgressExport.Value = 0;
                        labelProgress.Text = "[ Exporting Items Inside : " + folderName + " ]";
                    }));

                    MailMessage mailMessage = new MailMessage();

                    foreach (MapiMessage message in SFolder.EnumerateMapiMessages())
                    {
                        this.Invoke(new MethodInvoker(() =>
                        {
                            labelProgress.Text = "[ Exporting : " + folderName + " / " + message.Subject + " ]";
                        }));

                        if (Demo)
                        {
                            if (Count >= 25)
                            {
                                break;
                            }
                        }

                        try
                        {
                            mailMessage = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });

                            // Unlike ExportToOffice365, every item here, tasks and notes included,
                            // is converted with TNEF and filtered by the converted message's Date.
                            if (DateFilter)
                            {
                                if (mailMessage.Date.Date >= From.Date && mailMessage.Date.Date <= To.Date)
                                {
                                    Client.AppendMessage(Folder.Uri, mailMessage);
                                }
                            }
                            else
                            {
                                Client.AppendMessage(Folder.Uri, mailMessage);
                            }

                            this.Invoke(new MethodInvoker(() =>
                            {
                                if (ProgressExport.Value < ProgressExport.Maximum)
                                {
                                    ProgressExport.Value++;
                                }
                            }));
                        }
                        catch (Exception ex)
                        {
                            if (CreateLogs)
                            {
                                using (StreamWriter writer = new StreamWriter(LogFilePath, true))
                                {
                                    writer.WriteLine(DateTime.Now + ":: " + " Folder : " + folderName + ", Message Subject: " + mailMessage.Subject + ", Message Index : " + Count + ", Error : " + ex.Message);
                                }
                            }
                        }

                        Count++;
                    }
                    Count = 0;

                    this.Invoke(new MethodInvoker(() =>
                    {
                        ProgressExport.Value = 0;
                    }));

                    if (Node.Nodes.Count > 0)
                    {
                        Selected = false;
                        IsNodeSelected(Node);

                        if (Selected)
                        {
                            foreach (TreeNode SNode in Node.Nodes)
                            {
                                // Subfolders use the plain exporter, so a folder named Drafts one
                                // level down becomes an ordinary subfolder instead of the
                                // mailbox's Drafts.
                                ExportToOffice365(PST, SNode, Folder);
                            }
                        }
                    }
                }
                else
                {
                    if (Node.Nodes.Count > 0)
                    {
                        Selected = false;
                        IsNodeSelected(Node);

                        if (Selected)
                        {
                            foreach (TreeNode SNode in Node.Nodes)
                            {
                                ExportToOffice365(PST, SNode, parentFolder);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Same steps as ExportToOffice365: find or create a folder named by the node's
        /// ToolTipText, convert each item by container class, filter by date and append, then
        /// recurse; the differences are that folderName is read before the Checked test and that
        /// child nodes are passed back to this method.
        /// </summary>
        private void ExportSelectedToOffice365(PersonalStorage PST, TreeNode Node, ExchangeFolderInfo parentFolder)
        {
            ExchangeFolderInfo Folder = new ExchangeFolderInfo();

            //PST Folder
            FolderInfo SFolder = (FolderInfo)Node.Tag;
            string folderName = Node.ToolTipText;
            if (Node.Checked)
            {
                try
                {
                    int Count = 0;

                    this.Invoke(new MethodInvoker(() =>
                    {
                        labelProgress.Text = "[ Creating Folder : " + folderName + " ]";
                    }));

                    if (!Client.FolderExists(parentFolder.Uri, folderName, out Folder))
                    {
                        Folder = Client.CreateFolder(parentFolder.Uri, folderName);
                    }

                    // Fetched again by EntryId from the opened store, as in the other mailbox
                    // exporters.
                    SFolder = PST.GetFolderById(SFolder.EntryId);

                    this.Invoke(new MethodInvoker(() =>
                    {
                        ProgressExport.Maximum = Demo && SFolder.ContentCount > 25 ? 25 : SFolder.ContentCount;
                        ProgressExport.Value = 0;
                        labelProgress.Text = "[ Exporting Items Inside : " + folderName + " ]";
                    }));

                    MailMessage mailMessage = new MailMessage();

                    foreach (MapiMessage message in SFolder.EnumerateMapiMessages())
                    {
                        this.Invoke(new MethodInvoker(() =>
                        {
                            labelProgress.Text = "[ Exporting : " + folderName + " / " + message.Subject + " ]";
                        }));

                        if (Demo)
                        {
                            if (Count >= 25)
                            {
                                break;
                            }
                        }

                        try
                        {
                            MapiCalendar calAppointment = new MapiCalendar();
                            //Appointment or Meeting
                            if (SFolder.ContainerClass == "IPF.Appointment")
                            {
                                calAppointment = (MapiCalendar)message.ToMapiMessageItem();

                                MemoryStream stream = new MemoryStream();

                                calAppointment.Save(stream, AppointmentSaveFormat.Msg);

                                mailMessage = MailMessage.Load(stream);
                            }
                            //Contact
                            else if (SFolder.ContainerClass == "IPF.Contact")
                            {
                                MapiContact mapiContact = (MapiContact)message.ToMapiMessageItem();

                                MemoryStream stream = new MemoryStream();

                                mapiContact.Save(stream, ContactSaveFormat.Msg);

                                mailMessage = MailMessage.Load(stream);
                            }
                            //Journal
                            else if (SFolder.ContainerClass == "IPF.Journal")
                            {
                                MapiJournal mapiJournal = (MapiJournal)message.ToMapiMessageItem();

                                MemoryStream stream = new MemoryStream();

                                mapiJournal.Save(stream);

                                mailMessage = MailMessage.Load(stream);
                            }
                            //Note
                            else if (SFolder.ContainerClass == "IPF.StickyNote")
                            {
                                MapiNote mapiNote = (MapiNote)message.ToMapiMessageItem();

                                MemoryStream stream = new MemoryStream();

                                mapiNote.Save(stream, NoteSaveFormat.Msg);

                                mailMessage = MailMessage.Load(stream);
                            }
                            //Task
                            else if (SFolder.ContainerClass == "IPF.Task")
                            {
                                mailMessage = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                            }
                            else
                            {
                                mailMessage = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                            }

                            // Appointments are filtered by end date and everything else by the
                            // message Date, as in ExportToOffice365.
                            if (SFolder.ContainerClass == "IPF.Appointment")
                            {
                                if (DateFilter)
                                {
                                    if (calAppointment.EndDate.Date >= From.Date && calAppointment.EndDate.Date <= To.Date)
                                    {
                                        Client.AppendMessage(Folder.Uri, mailMessage);
                                    }
                                }
                                else
                                {
                                    Client.AppendMessage(Folder.Uri, mailMessage);
                                }
                            }
                            else
                            {
                                if (DateFilter)
                                {
                                    if (mailMessage.Date.Date >= From.Date && mailMessage.Date.Date <= To.Date)
                                    {
                                        Client.AppendMessage(Folder.Uri, mailMessage);
                                    }
                                }
                                else
                                {
                                    Client.AppendMessage(Folder.Uri, mailMessage);
                                }
                            }

                            this.Invoke(new MethodInvoker(() =>
                            {
                                if (ProgressExport.Value < ProgressExport.Maximum)
                                {
                                    ProgressExport.Value++;
                                }
                            }));
                        }
                        catch (Exception ex)
                        {
                            if (CreateLogs)
                            {
                                using (StreamWriter writer = new StreamWriter(LogFilePath, true))
                                {
                                    writer.WriteLine(DateTime.Now + ":: " + " Folder : " + folderName + ", Message Subject: " + mailMessage.Subject + ", Message Index : " + Count + ", Error : " + ex.Message);
                                }
                            }
                        }

                        Count++;
                    }

                    Count = 0;

                    this.Invoke(new MethodInvoker(() =>
                    {
                        ProgressExport.Value = 0;
                    }));

                    if (Node.Nodes.Count > 0)
                    {
                        Selected = false;
                        IsNodeSelected(Node);

                        if (Selected)
                        {
                            foreach (TreeNode SNode in Node.Nodes)
                            {
                                ExportSelectedToOffice365(PST, SNode, Folder);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {

                }
            }
            else
            {
                if (Node.Nodes.Count > 0)
                {
                    Selected = false;
                    IsNodeSelected(Node);

                    if (Selected)
                    {
                        foreach (TreeNode SNode in Node.Nodes)
                        {
                            // Unchecked node: no folder is made, and its checked children go under
                            // the same parentFolder.
                            ExportSelectedToOffice365(PST, SNode, parentFolder);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Like ExportToOffice365Primary, but it has no Birthdays case, matches "Junk E-mail" with
        /// Contains, and walks child nodes outside the Checked test and back through this method,
        /// so children also get the standard-folder mapping. Children receive Folder, which is
        /// still the object made at the top when this node is unchecked.
        /// </summary>
        private void ExportSelectedToOffice365Primary(PersonalStorage PST, TreeNode Node, ExchangeFolderInfo parentFolder)
        {
            ExchangeFolderInfo Folder = new ExchangeFolderInfo();

            //PST Folder
            FolderInfo SFolder = (FolderInfo)Node.Tag;

            if (Node.Checked)
            {
                try
                {
                    int Count = 0;
                    string folderName = Node.ToolTipText;

                    this.Invoke(new MethodInvoker(() =>
                    {
                        labelProgress.Text = "[ Creating Folder : " + folderName + " ]";
                    }));



                    SFolder = PST.GetFolderById(SFolder.EntryId);

                    if (SFolder.ContainerClass == "IPF.Contact")
                    {
                        ExportContacts(Client, SFolder);
                        // Returning here also skips the child walk at the end of the method, since
                        // it comes after this block.
                        return;
                    }
                    if (SFolder.ContainerClass == "IPF.Appointment")
                    {
                        ExportCalendar(Client, SFolder);
                        return;
                    }
                    if (folderName == "Inbox")
                    {
                        if (parentFolder.Uri == Client.MailboxInfo.RootUri)
                        {
                            Folder = Client.GetFolderInfo(Client.MailboxInfo.InboxUri);
                        }
                        else
                        {
                            if (!Client.FolderExists(parentFolder.Uri, folderName, out Folder))
                            {
                                Folder = Client.CreateFolder(parentFolder.Uri, folderName);
                            }
                        }
                    }
                    else if (folderName == "Drafts")
                    {
                        Folder = Client.GetFolderInfo(Client.MailboxInfo.DraftsUri);
                    }
                    else if (folderName == "Outbox")
                    {
                        Folder = Client.GetFolderInfo(Client.MailboxInfo.OutboxUri);
                    }
                    else if (folderName == "Sent Items")
                    {
                        Folder = Client.GetFolderInfo(Client.MailboxInfo.SentItemsUri);
                    }
                    else if (folderName.Contains("Junk E-mail"))
                    {
                        Folder = Client.GetFolderInfo(Client.MailboxInfo.JunkeMailsUri);
                    }
                    else if (folderName == "Deleted Items")
                    {
                        Folder = Client.GetFolderInfo(Client.MailboxInfo.DeletedItemsUri);
                    }
                    else if (SFolder.ContainerClass == "IPF.StickyNote")
                    {
                        Folder = Client.GetFolderInfo(Client.MailboxInfo.NotesUri);
                    }
                    else if (SFolder.ContainerClass == "IPF.Task")
                    {
                        Folder = Client.GetFolderInfo(Client.MailboxInfo.TasksUri);
                    }
                    else if (SFolder.ContainerClass == "IPF.Journal")
                    {
                        Folder = Client.GetFolderInfo(Client.MailboxInfo.JournalUri);
                    }
                    else
                    {
                        // With no Uri on the parent, the folder is found or created at the mailbox
                        // root instead.
                        if (parentFolder.Uri == null)
                        {
                            if (Client.FolderExists(Client.MailboxInfo.RootUri, folderName))
                            {
                                Client.FolderExists(Client.MailboxInfo.RootUri, folderName, out Folder);
                            }
                            else
                                Folder = Client.CreateFolder(Client.MailboxInfo.RootUri, folderName);
                        }
                        else
                        {
                            if (Client.FolderExists(parentFolder.Uri, folderName))
                            {
                                Client.FolderExists(parentFolder.Uri, folderName, out Folder);
                            }
                            else
                                Folder = Client.CreateFolder(parentFolder.Uri, folderName);
                        }
                    }


                    this.Invoke(new MethodInvoker(() =>
                    {
                        ProgressExport.Maximum = Demo && SFolder.ContentCount > 25 ? 25 : SFolder.ContentCount;
                        ProgressExport.Value = 0;
                        labelProgress.Text = "[ Exporting Items Inside : " + folderName + " ]";
                    }));

                    MailMessage mailMessage = new MailMessage();

                    foreach (MapiMessage message in SFolder.EnumerateMapiMessages())
                    {
                        this.Invoke(new MethodInvoker(() =>
                        {
                            labelProgress.Text = "[ Exporting : " + folderName + " / " + message.Subject + " ]";
                        }));

                        if (Demo)
                        {
                            if (Count >= 25)
                            {
                                break;
                            }
                        }

                        try
                        {

                            mailMessage = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });

                            if (DateFilter)
                            {
                                if (mailMessage.Date.Date >= From.Date && mailMessage.Date.Date <= To.Date)
                                {
                                    Client.AppendMessage(Folder.Uri, mailMessage);
                                }
                            }
                            else
                            {
                                Client.AppendMessage(Folder.Uri, mailMessage);
                            }
                            this.Invoke(new MethodInvoker(() =>
                            {
                                if (ProgressExport.Value < ProgressExport.Maximum)
                                {
                                    ProgressExport.Value++;
                                }
                            }));
                        }
                        catch (Exception ex)
                        {
                            if (CreateLogs)
                            {
                                using (StreamWriter writer = new StreamWriter(LogFilePath, true))
                                {
                                    writer.WriteLine(DateTime.Now + ":: " + " Folder : " + folderName + ", Message Subject: " + mailMessage.Subject + ", Message Index : " + Count + ", Error : " + ex.Message);
                                }
                            }
                        }

                        Count++;
                    }
                    Count = 0;

                    this.Invoke(new MethodInvoker(() =>
                    {
                        ProgressExport.Value = 0;
                    }));
                }
                catch (Exception ex)
                {

                }
            }

            // Runs for checked and unchecked nodes alike, passing Folder as the parent of every
            // child.
            if (Node.Nodes.Count > 0)
            {
                Selected = false;
                IsNodeSelected(Node);

                if (Selected)
                {
                    foreach (TreeNode SNode in Node.Nodes)
                    {
                        ExportSelectedToOffice365Primary(PST, SNode, Folder);
                    }
                }
            }
        }

        /// <summary>
        /// Saves each contact of the folder as a vCard in path/Contacts, named after its display
        /// name with forbidden characters replaced. Count rises only after a successful save, so in
        /// demo mode the limit counts saved contacts, and any failure skips that contact without a
        /// log line.
        /// </summary>
        private void ExportContacts(FolderInfo folderInfo, string path)
        {
            int Count = 0;

            path += "/Contacts/";
            Directory.CreateDirectory(path);

            this.Invoke(new MethodInvoker(() =>
            {
                ProgressExport.Maximum = Demo && folderInfo.ContentCount > 25 ? 25 : folderInfo.ContentCount;
                ProgressExport.Value = 0;
                labelProgress.Text = "[ Exporting Items Inside : " + folderInfo.DisplayName + " ]";
            }));

            // A folder with a ContentCount of zero is not enumerated at all, though the Contacts
            // directory above is still created.
            if (folderInfo.ContentCount > 0)
            {
                foreach (MapiMessage message in folderInfo.EnumerateMapiMessages())
                {
                    try
                    {
                        if (Demo)
                        {
                            if (Count >= 25)
                            {
                                break;
                            }
                        }

                        MapiContact mapiContact = (MapiContact)message.ToMapiMessageItem();
                        // ToFileName hands back a null or empty display name unchanged, so the
                        // file name then consists of the extension alone.
                        mapiContact.Save(path + "/" + ToFileName(mapiContact.NameInfo.DisplayName) + ".vcf", ContactSaveFormat.VCard);

                        this.Invoke(new MethodInvoker(() =>
                        {
                            if (ProgressExport.Value < ProgressExport.Maximum)
                            {
                                ProgressExport.Value++;
                            }
                        }));

                        Count++;
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Used by the vcf branch; it writes the same vCard layout into path/Contacts as
        /// ExportContacts does.
        /// </summary>
        private void ExportContactsVCF(FolderInfo folderInfo, string path)
        {
            int Count = 0;

            path += "/Contacts/";
            Directory.CreateDirectory(path);

            this.Invoke(new MethodInvoker(() =>
            {
                ProgressExport.Maximum = Demo && folderInfo.ContentCount > 25 ? 25 : folderInfo.ContentCount;
                ProgressExport.Value = 0;
                labelProgress.Text = "[ Exporting Items Inside : " + folderInfo.DisplayName + " ]";
            }));

            if (folderInfo.ContentCount > 0)
            {
                foreach (MapiMessage message in folderInfo.EnumerateMapiMessages())
                {
                    try
                    {
                        if (Demo)
                        {
                            if (Count >= 25)
                            {
                                break;
                            }
                        }

                        MapiContact mapiContact = (MapiContact)message.ToMapiMessageItem();
                        mapiContact.Save(path + "/" + ToFileName(mapiContact.NameInfo.DisplayName) + ".vcf", ContactSaveFormat.VCard);

                        this.Invoke(new MethodInvoker(() =>
                        {
                            if (ProgressExport.Value < ProgressExport.Maximum)
                            {
                                ProgressExport.Value++;
                            }
                        }));

                        Count++;
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Builds the whole CSV in memory, a fixed header row and then one row per contact, and
        /// writes it once after the loop, so a contact that fails only loses its own row.
        /// File.AppendAllText adds to an existing Contacts.csv rather than replacing it.
        /// </summary>
        private void ExportContactsCSV(FolderInfo folderInfo, string path)
        {
            int Count = 0;

            this.Invoke(new MethodInvoker(() =>
            {
                ProgressExport.Maximum = Demo && folderInfo.ContentCount > 25 ? 25 : folderInfo.ContentCount;
                ProgressExport.Value = 0;
                labelProgress.Text = "[ Exporting Items Inside : " + folderInfo.DisplayName + " ]";
            }));



            if (folderInfo.ContentCount > 0)
            {
                StringBuilder stringBuilder = new StringBuilder();

                stringBuilder.AppendLine("First Name,Middle Name,Last Name,Title,Initials,Web Page,Gender,Birthday,Anniversary,Location,Language,Internet Free Busy,Notes,E-mail Address,E-mail 2 Address,E-mail 3 Address,Primary Phone,Home Phone,Home Phone 2,Mobile Phone,Pager,Home Fax,Home Address,Home Street,Home Address PO Box,Home City,Home State,Home Postal Code,Home Country,Spouse,Children,Manager's Name,Assistant's Name,Referred By,Company Main Phone,Business Phone,Business Phone 2,Business Fax,Assistant's Phone,Company,Job Title,Department,Office Location,Organizational ID Number,Profession,Account,Business Address,Business Street,Business Address PO Box,Business City,Business State,Business Postal Code,Business Country,Other Phone,Other Address,Other Street,Other Address PO Box,Other City,Other State,Other Postal Code,Other Country,Callback,Car Phone,ISDN,TTY/TDD Phone,Telex,User 1,User 2,User 3,User 4,Mileage,Hobby,Billing Information,Sensitivity,Categories");

                foreach (MapiMessage message in folderInfo.EnumerateMapiMessages())
                {
                    try
                    {
                        if (Demo)
                        {
                            if (Count >= 25)
                            {
                                break;
                            }
                        }

                        MapiContact contact = (MapiContact)message.ToMapiMessageItem();

                        // A birthday whose date equals DateTime.MinValue's date is written as an
                        // empty field; any other is written in the current culture's short date
                        // form.
                        string Birthday = contact.Events.Birthday.Date != DateTime.MinValue.Date ? contact.Events.Birthday.Date.ToShortDateString() : "";

                        // Each value goes through CsvField before the join, so a company of Smith,
                        // Jones becomes one quoted field; a null becomes an empty field because
                        // Convert.ToString returns an empty string for null.
                        string csvLine = string.Join(",", new object[] { contact.NameInfo.GivenName, contact.NameInfo.MiddleName, contact.NameInfo.Surname, contact.ProfessionalInfo.Title, contact.NameInfo.Initials, contact.PersonalInfo.BusinessHomePage, contact.PersonalInfo.Gender, Birthday, contact.Events.WeddingAnniversary.Date, contact.ProfessionalInfo.OfficeLocation, contact.PersonalInfo.Language, contact.PersonalInfo.FreeBusyLocation, contact.Body, contact.ElectronicAddresses.Email1.EmailAddress, contact.ElectronicAddresses.Email2.EmailAddress, contact.ElectronicAddresses.Email3.EmailAddress, contact.Telephones.PrimaryTelephoneNumber, contact.Telephones.HomeTelephoneNumber, contact.Telephones.Home2TelephoneNumber, contact.Telephones.MobileTelephoneNumber, contact.Telephones.PagerTelephoneNumber, contact.ElectronicAddresses.HomeFax.FaxNumber, contact.PhysicalAddresses.HomeAddress.Address, contact.PhysicalAddresses.HomeAddress.Street, contact.PhysicalAddresses.HomeAddress.PostOfficeBox, contact.PhysicalAddresses.HomeAddress.City, contact.PhysicalAddresses.HomeAddress.StateOrProvince, contact.PhysicalAddresses.HomeAddress.PostalCode, contact.PhysicalAddresses.HomeAddress.CountryCode, contact.PersonalInfo.SpouseName, contact.PersonalInfo.Children, contact.ProfessionalInfo.ManagerName, contact.ProfessionalInfo.Assistant, contact.PersonalInfo.ReferredByName, contact.Telephones.CompanyMainTelephoneNumber, contact.Telephones.BusinessTelephoneNumber, contact.Telephones.Business2TelephoneNumber, contact.ElectronicAddresses.BusinessFax.FaxNumber, contact.Telephones.AssistantTelephoneNumber, contact.Companies, contact.ProfessionalInfo.Title, contact.ProfessionalInfo.DepartmentName, contact.ProfessionalInfo.OfficeLocation, contact.PersonalInfo.OrganizationalIdNumber, contact.ProfessionalInfo.Profession, contact.PersonalInfo.Account, contact.PhysicalAddresses.WorkAddress.Address, contact.PhysicalAddresses.WorkAddress.Street, contact.PhysicalAddresses.WorkAddress.PostOfficeBox, contact.PhysicalAddresses.WorkAddress.City, contact.PhysicalAddresses.WorkAddress.StateOrProvince, contact.PhysicalAddresses.WorkAddress.PostalCode, contact.PhysicalAddresses.WorkAddress.Country, contact.Telephones.OtherTelephoneNumber, contact.PhysicalAddresses.OtherAddress.Address, contact.PhysicalAddresses.OtherAddress.Street, contact.PhysicalAddresses.OtherAddress.PostOfficeBox, contact.PhysicalAddresses.OtherAddress.City, contact.PhysicalAddresses.OtherAddress.StateOrProvince, contact.PhysicalAddresses.OtherAddress.PostalCode, contact.PhysicalAddresses.OtherAddress.Country, contact.Telephones.CallbackTelephoneNumber, contact.Telephones.CarTelephoneNumber, contact.Telephones.IsdnNumber, contact.Telephones.TtyTddPhoneNumber, contact.Telephones.TelexNumber, contact.OtherFields.UserField1, contact.OtherFields.UserField2, contact.OtherFields.UserField3, contact.OtherFields.UserField4, contact.Mileage, contact.PersonalInfo.Hobbies, contact.Billing, contact.Sensitivity, contact.Categories }.Select(CsvField));

                        // Removes CR LF pairs everywhere in the row, quoted fields included, so
                        // each contact stays on one physical line and a two-line note is joined
                        // into one.
                        stringBuilder.AppendLine(csvLine.Replace("\r\n, \r\n", "").Replace("\r\n", ""));

                        this.Invoke(new MethodInvoker(() =>
                        {
                            if (ProgressExport.Value < ProgressExport.Maximum)
                            {
                                ProgressExport.Value++;
                            }
                        }));

                        Count++;
                    }
                    catch (Exception ex)
                    {

                    }
                }

                File.AppendAllText(path + "/Contacts.csv", stringBuilder.ToString());
            }
        }

        /// <summary>A field of a CSV row: quoted, with its quotes doubled, when it holds a comma, a quote or a line break.</summary>
        private static string CsvField(object value)
        {
            string text = Convert.ToString(value);
            // Example: He said "hi" becomes "He said ""hi""" with outer quotes, and plain text
            // such as Smith is returned as it is.
            return text.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? text : "\"" + text.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Saves each appointment of the folder as its own .ics file in path/Calendar, named from
        /// its subject with forbidden characters replaced and "(no subject)" for a blank one.
        /// Failures skip the item without a log line, and Count rises only after a save.
        /// </summary>
        private void ExportCalendar(FolderInfo folderInfo, string path)
        {
            int Count = 0;

            path += "/Calendar/";
            Directory.CreateDirectory(path);

            this.Invoke(new MethodInvoker(() =>
            {
                ProgressExport.Maximum = Demo && folderInfo.ContentCount > 25 ? 25 : folderInfo.ContentCount;
                ProgressExport.Value = 0;
                labelProgress.Text = "[ Exporting Items Inside : " + folderInfo.DisplayName + " ]";
            }));



            if (folderInfo.ContentCount > 0)
            {
                foreach (MapiMessage message in folderInfo.EnumerateMapiMessages())
                {
                    try
                    {
                        if (Demo)
                        {
                            if (Count >= 25)
                            {
                                break;
                            }
                        }

                        MapiCalendar mapiCalendar = (MapiCalendar)message.ToMapiMessageItem();

                        string fileName = mapiCalendar.Subject;

                        if (fileName == "" || fileName == null)
                        {
                            fileName = "(no subject)";
                        }
                        else
                        {
                            foreach (char ch in InvalidChars)
                            {
                                fileName = fileName.Replace(ch, '-');
                            }
                        }

                        // AppendFileNumberIfExists keeps same-named items apart, so two meetings
                        // titled Standup become Standup.ics and Standup (1).ics.
                        mapiCalendar.Save(AppendFileNumberIfExists(path + "/" + fileName + ".ics", ".ics"), Aspose.Email.Mail.AppointmentSaveFormat.Ics);

                        this.Invoke(new MethodInvoker(() =>
                        {
                            if (ProgressExport.Value < ProgressExport.Maximum)
                            {
                                ProgressExport.Value++;
                            }
                        }));

                        Count++;
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Copies the messages of a checked folder node into the shared PstOut store, then walks
        /// its child nodes with the new folder as parent; an unchecked node passes parentFolder
        /// through when something below it is checked. Names matching Calendar, Birthdays,
        /// Holidays, Contacts, Tasks, Notes or Journal go to predefined folders of PstOut at store
        /// level rather than under parentFolder, and "Deleted Items" uses the existing subfolder of
        /// the root.
        /// </summary>
        private void ExportAllPST(PersonalStorage PST, TreeNode Node, FolderInfo parentFolder)
        {
            if (Node.Checked)
            {
                FolderInfo Folder = new FolderInfo();

                //PST Folder
                FolderInfo SFolder = (FolderInfo)Node.Tag;

                try
                {
                    int Count = 0;
                    string folderName = Node.ToolTipText;

                    this.Invoke(new MethodInvoker(() =>
                    {
                        labelProgress.Text = "[ Creating Folder : " + folderName + " ]";
                    }));

                    // Exact names are tested before the Contains checks, so a folder named "Old
                    // Contacts" still goes to the predefined Contacts folder, and a name
                    // containing both "Tasks" and "Notes" goes to Tasks because that test comes
                    // first.
                    if (folderName == "Deleted Items")
                    {
                        Folder = PstOut.RootFolder.GetSubFolder(folderName);
                    }
                    else if (folderName == "Calendar" || folderName == "Calendar (This computer only)")
                    {
                        Folder = PstOut.CreatePredefinedFolder("Calendar", StandardIpmFolder.Appointments);
                    }
                    else if (folderName == "Birthdays")
                    {
                        Folder = PstOut.CreatePredefinedFolder("Birthdays", StandardIpmFolder.Appointments);
                    }
                    else if (folderName.Contains("Holidays"))
                    {
                        // Holidays folders keep their full name, while the other predefined
                        // folders are created under a fixed name.
                        Folder = PstOut.CreatePredefinedFolder(folderName, StandardIpmFolder.Appointments);
                    }
                    else if (folderName.Contains("Contacts"))
                    {
                        Folder = PstOut.CreatePredefinedFolder("Contacts", StandardIpmFolder.Contacts);
                    }
                    else if (folderName.Contains("Tasks"))
                    {
                        Folder = PstOut.CreatePredefinedFolder("Tasks", StandardIpmFolder.Tasks);
                    }
                    else if (folderName.Contains("Notes"))
                    {
                        Folder = PstOut.CreatePredefinedFolder("Notes", StandardIpmFolder.Notes);
                    }
                    else if (folderName.Contains("Journal"))
                    {
                        Folder = PstOut.CreatePredefinedFolder("Journal", StandardIpmFolder.Journal);
                    }
                    else
                    {
                        // If adding the subfolder throws, the subfolder of that name is looked up
                        // instead, so two selected folders with the same name under one parent end
                        // up merged.
                        try
                        {
                            Folder = parentFolder.AddSubFolder(folderName);
                        }
                        catch (Exception ex)
                        {
                            Folder = parentFolder.GetSubFolder(folderName);
                        }
                    }

                    this.Invoke(new MethodInvoker(() =>
                    {
                        // The progress maximum comes from the Tag's FolderInfo, read before the
                        // folder is fetched again from the opened store on the next line.
                        ProgressExport.Maximum = Demo && SFolder.ContentCount > 25 ? 25 : SFolder.ContentCount;
                        ProgressExport.Value = 0;
                        labelProgress.Text = "[ Exporting Items Inside : " + folderName + " ]";
                    }));

                    SFolder = PST.GetFolderById(SFolder.EntryId);

                    foreach (MapiMessage message in SFolder.EnumerateMapiMessages())
                    {
                        this.Invoke(new MethodInvoker(() =>
                        {
                            labelProgress.Text = "[ Exporting : " + folderName + " / " + message.Subject + " ]";
                        }));

                        if (Demo)
                        {
                            if (Count >= 25)
                            {
                                break;
                            }
                        }

                        try
                        {
                            if (DateFilter)
                            {
                                // Filtered by the day of DeliveryTime, so with From and To on the
                                // same day only messages delivered on that day are copied.
                                if (message.DeliveryTime.Date >= From.Date && message.DeliveryTime.Date <= To.Date)
                                {
                                    // The MAPI message is added as it is, with no conversion,
                                    // unlike the mailbox and MBOX paths.
                                    Folder.AddMessage(message);
                                }
                            }
                            else
                            {
                                Folder.AddMessage(message);
                            }
                            this.Invoke(new MethodInvoker(() =>
                            {
                                if (ProgressExport.Value < ProgressExport.Maximum)
                                {
                                    ProgressExport.Value++;
                                }
                            }));
                        }
                        catch (Exception ex)
                        {
                            if (CreateLogs)
                            {
                                using (StreamWriter writer = new StreamWriter(LogFilePath, true))
                                {
                                    writer.WriteLine(DateTime.Now + ":: " + " Folder : " + folderName + ", Message Subject: " + message.Subject + ", Message Index : " + Count + ", Error : " + ex.Message);
                                }
                            }
                        }

                        Count++;
                    }

                    Count = 0;

                    this.Invoke(new MethodInvoker(() =>
                    {
                        ProgressExport.Value = 0;
                    }));

                    // IsNodeSelected on this checked node is always true, so all children are
                    // visited and each one checks its own Checked flag.
                    if (Node.Nodes.Count > 0)
                    {
                        Selected = false;
                        IsNodeSelected(Node);

                        if (Selected)
                        {
                            foreach (TreeNode SNode in Node.Nodes)
                            {
                                ExportAllPST(PST, SNode, Folder);
                            }
                        }
                    }

                }
                catch (Exception ex)
                {

                }
            }
            else
            {
                if (Node.Nodes.Count > 0)
                {
                    Selected = false;
                    IsNodeSelected(Node);

                    if (Selected)
                    {
                        foreach (TreeNode SNode in Node.Nodes)
                        {
                            ExportAllPST(PST, SNode, parentFolder);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors a checked folder node as a directory under path and writes its items into it:
        /// names meaning calendars go to ExportCalendar, names containing "Contacts" to
        /// ExportContacts, and everything else one file per message through ExportMessage. An
        /// unchecked node makes no directory, so its checked descendants land directly inside path.
        /// </summary>
        private void ExportFolder(PersonalStorage PST, TreeNode Node, string path)
        {
            if (Node.Checked)
            {
                string folderName = Node.ToolTipText;

                string Path = path + "/" + folderName;

                FolderInfo SFolder = (FolderInfo)Node.Tag;
                try
                {
                    int Count = 0;

                    this.Invoke(new MethodInvoker(() =>
                    {
                        labelProgress.Text = "[ Creating Folder : " + folderName + " ]";
                    }));

                    // CreateDirectory does nothing when the directory already exists, so two
                    // folders of the same name under one parent share one directory.
                    Directory.CreateDirectory(Path);

                    this.Invoke(new MethodInvoker(() =>
                    {
                        ProgressExport.Maximum = Demo && SFolder.ContentCount > 25 ? 25 : SFolder.ContentCount;
                        ProgressExport.Value = 0;
                        labelProgress.Text = "[ Exporting Items Inside : " + folderName + " ]";
                    }));

                    SFolder = PST.GetFolderById(SFolder.EntryId);

                    // Calendar and contacts folders write into their own Calendar or Contacts
                    // subdirectory of this folder's directory and set the progress bar themselves.
                    if (folderName == "Calendar" || folderName == "Calendar (This computer only)")
                    {
                        ExportCalendar(SFolder, Path);
                    }
                    else if (folderName == "Birthdays")
                    {
                        ExportCalendar(SFolder, Path);
                    }
                    else if (folderName.Contains("Holidays"))
                    {
                        ExportCalendar(SFolder, Path);
                    }
                    else if (folderName.Contains("Contacts"))
                    {
                        ExportContacts(SFolder, Path);
                    }
                    else
                    {
                        foreach (MapiMessage message in SFolder.EnumerateMapiMessages())
                        {
                            this.Invoke(new MethodInvoker(() =>
                            {
                                labelProgress.Text = "[ Exporting : " + folderName + " / " + message.Subject + " ]";
                            }));

                            if (Demo)
                            {
                                if (Count >= 25)
                                {
                                    break;
                                }
                            }

                            try
                            {
                                // Filtered by the day of DeliveryTime; each message is written
                                // under a name built by ExportMessage from NamingConvention.
                                if (DateFilter)
                                {
                                    if (message.DeliveryTime.Date >= From.Date && message.DeliveryTime.Date <= To.Date)
                                    {
                                      ExportMessage(message, Path);
                                    }
                                }
                                else
                                {
                                   ExportMessage(message, Path);
                                }
                                // The bar moves for messages the date filter skipped as well, so
                                // it counts messages examined.
                                this.Invoke(new MethodInvoker(() =>
                                {
                                    if (ProgressExport.Value < ProgressExport.Maximum)
                                    {
                                        ProgressExport.Value++;
                                    }
                                }));
                            }
                            catch (Exception ex)
                            {
                                if (CreateLogs)
                                {
                                    using (StreamWriter writer = new StreamWriter(LogFilePath, true))
                                    {
                                        writer.WriteLine(DateTime.Now + ":: " + " Folder : " + folderName + ", Message Subject: " + message.Subject + ", Message Index : " + Count + ", Error : " + ex.Message);
                                    }
                                }
                            }
                            Count++;
                        }
                    }

                    Count = 0;

                    this.Invoke(new MethodInvoker(() =>
                    {
                        ProgressExport.Value = 0;
                    }));

                    if (Node.Nodes.Count > 0)
                    {
                        Selected = false;
                        IsNodeSelected(Node);

                        if (Selected)
                        {
                            foreach (TreeNode SNode in Node.Nodes)
                            {
                                // Children get this folder's directory as their base, which
                                // rebuilds the folder tree on disk.
                                ExportFolder(PST, SNode, Path);
                            }
                        }
                    }

                }
                catch (Exception ex)
                {

                }
            }
            else
            {
                if (Node.Nodes.Count > 0)
                {
                    Selected = false;
                    IsNodeSelected(Node);

                    if (Selected)
                    {
                        foreach (TreeNode SNode in Node.Nodes)
                        {
                            // The unchecked node's own path is passed on unchanged, so no
                            // directory level is added for it.
                            ExportFolder(PST, SNode, path);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the messages of every checked folder into the single mbox writer passed in, so
        /// the output holds all selected folders in one flat file; unchecked nodes still pass the
        /// walk to their children when something below is checked.
        /// </summary>
        private void ExportAllMBOX(PersonalStorage PST, TreeNode Node, MboxrdStorageWriter mbox)
        {
            if (Node.Checked)
            {
                string folderName = Node.ToolTipText;

                //PST Folder
                FolderInfo SFolder = (FolderInfo)Node.Tag;

                try
                {
                    int Count = 0;

                    this.Invoke(new MethodInvoker(() =>
                    {
                        labelProgress.Text = "[ Creating Folder : " + folderName + " ]";
                    }));

                    this.Invoke(new MethodInvoker(() =>
                    {
                        ProgressExport.Maximum = Demo && SFolder.ContentCount > 25 ? 25 : SFolder.ContentCount;
                        ProgressExport.Value = 0;
                        labelProgress.Text = "[ Exporting Items Inside : " + folderName + " ]";
                    }));


                    SFolder = PST.GetFolderById(SFolder.EntryId);

                    foreach (MapiMessage message in SFolder.EnumerateMapiMessages())
                    {
                        this.Invoke(new MethodInvoker(() =>
                        {
                            labelProgress.Text = "[ Exporting : " + folderName + " / " + message.Subject + " ]";
                        }));

                        if (Demo)
                        {
                            if (Count >= 25)
                            {
                                break;
                            }
                        }

                        try
                        {
                            if (DateFilter)
                            {
                                if (message.DeliveryTime.Date >= From.Date && message.DeliveryTime.Date <= To.Date)
                                {
                                    // Each message is converted to a MailMessage with TNEF before
                                    // being written, after the same DeliveryTime date filter as
                                    // the PST path.
                                    mbox.WriteMessage(message.ToMailMessage(new MailConversionOptions()
                                    {
                                        ConvertAsTnef = true
                                    }));
                                }
                            }
                            else
                            {
                                mbox.WriteMessage(message.ToMailMessage(new MailConversionOptions()
                                {
                                    ConvertAsTnef = true
                                }));
                            }
                            this.Invoke(new MethodInvoker(() =>
                            {
                                if (ProgressExport.Value < ProgressExport.Maximum)
                                {
                                    ProgressExport.Value++;
                                }
                            }));
                        }
                        catch (Exception ex)
                        {
                            if (CreateLogs)
                            {
                                using (StreamWriter writer = new StreamWriter(LogFilePath, true))
                                {
                                    writer.WriteLine(DateTime.Now + ":: " + " Folder : " + folderName + ", Message Subject: " + message.Subject + ", Message Index : " + Count + ", Error : " + ex.Message);
                                }
                            }
                        }

                        Count++;
                    }

                    Count = 0;

                    this.Invoke(new MethodInvoker(() =>
                    {
                        ProgressExport.Value = 0;
                    }));

                    if (Node.Nodes.Count > 0)
                    {
                        Selected = false;
                        IsNodeSelected(Node);

                        if (Selected)
                        {
                            foreach (TreeNode SNode in Node.Nodes)
                            {
                                ExportAllMBOX(PST, SNode, mbox);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {

                }
            }
            else
            {
                if (Node.Nodes.Count > 0)
                {
                    Selected = false;
                    IsNodeSelected(Node);

                    if (Selected)
                    {
                        foreach (TreeNode SNode in Node.Nodes)
                        {
                            ExportAllMBOX(PST, SNode, mbox);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes one path/&lt;name&gt;.mbox per checked folder and puts its subfolders in
        /// path/&lt;name&gt;.sbd. Folders whose names contain Contacts or Calendar are written as
        /// vCard or ICS instead and their child nodes are not visited, and names containing Tasks,
        /// Notes or Journal are skipped together with their children. An unchecked node with a
        /// checked descendant still gets a .sbd directory, which keeps the nesting.
        /// </summary>
        private void ExportFolderMBOX(PersonalStorage PST, TreeNode Node, string path)
        {
            if (Node.Checked)
            {
                string folderName = Node.ToolTipText;

                FolderInfo SFolder = (FolderInfo)Node.Tag;

                SFolder = PST.GetFolderById(SFolder.EntryId);

                // Contacts is tested before Calendar, so a folder whose name contains both is
                // written as vCards.
                if (folderName.Contains("Contacts"))
                {
                    ExportContacts(SFolder, path);
                }
                else if (folderName.Contains("Calendar"))
                {
                    ExportCalendar(SFolder, path);
                }
                else if (folderName.Contains("Tasks") || folderName.Contains("Notes") || folderName.Contains("Journal"))
                {
                    //dont export tasks in mbox
                    return;
                }
                else
                {
                    string path2 = path + "/" + folderName + ".mbox";

                    try
                    {
                        int Count = 0;

                        this.Invoke(new MethodInvoker(() =>
                        {
                            labelProgress.Text = "[ Creating Folder : " + folderName + " ]";
                        }));

                        this.Invoke(new MethodInvoker(() =>
                        {
                            ProgressExport.Maximum = Demo && SFolder.ContentCount > 25 ? 25 : SFolder.ContentCount;
                            ProgressExport.Value = 0;
                            labelProgress.Text = "[ Exporting Items Inside : " + folderName + " ]";
                        }));

                        // FileMode.Create replaces any existing file of the same name, so
                        // exporting again into the same directory overwrites that folder's mbox.
                        using (FileStream MboxStream = new FileStream(path2, FileMode.Create, FileAccess.ReadWrite))
                        {
                            using (MboxrdStorageWriter mboxStorageWriter = new MboxrdStorageWriter(MboxStream, false))
                            {
                                foreach (MapiMessage message in SFolder.EnumerateMapiMessages())
                                {
                                    this.Invoke(new MethodInvoker(() =>
                                    {
                                        labelProgress.Text = "[ Exporting : " + folderName + " / " + message.Subject + " ]";
                                    }));

                                    if (Demo)
                                    {
                                        if (Count >= 25)
                                        {
                                            break;
                                        }
                                    }

                                    try
                                    {
                                        if (DateFilter)
                                        {
                                            if (message.DeliveryTime.Date >= From.Date && message.DeliveryTime.Date <= To.Date)
                                            {
                                                // Messages are converted with TNEF and filtered by
                                                // delivery day before being written, as in the
                                                // single-mbox path.
                                                mboxStorageWriter.WriteMessage(message.ToMailMessage(new MailConversionOptions()
                                                {
                                                    ConvertAsTnef = true
                                                }));
                                            }
                                        }
                                        else
                                        {
                                            mboxStorageWriter.WriteMessage(message.ToMailMessage(new MailConversionOptions()
                                            {
                                                ConvertAsTnef = true
                                            }));
                                        }
                                        this.Invoke(new MethodInvoker(() =>
                                        {
                                            if (ProgressExport.Value < ProgressExport.Maximum)
                                            {
                                                ProgressExport.Value++;
                                            }
                                        }));
                                    }
                                    catch (Exception ex)
                                    {
                                        if (CreateLogs)
                                        {
                                            using (StreamWriter writer = new StreamWriter(LogFilePath, true))
                                            {
                                                writer.WriteLine(DateTime.Now + ":: " + " Folder : " + folderName + ", Message Subject: " + message.Subject + ", Message Index : " + Count + ", Error : " + ex.Message);
                                            }
                                        }
                                    }

                                    Count++;
                                }
                            }
                        }

                        Count = 0;

                        this.Invoke(new MethodInvoker(() =>
                        {
                            ProgressExport.Value = 0;
                        }));

                        if (Node.Nodes.Count > 0)
                        {
                            Selected = false;
                            IsNodeSelected(Node);

                            if (Selected)
                            {
                                // The .sbd directory is created only when child nodes are to be
                                // walked, and each child writes its own mbox inside it.
                                string Path2 = path + "/" + folderName + ".sbd";

                                Directory.CreateDirectory(Path2);


                                foreach (TreeNode SNode in Node.Nodes)
                                {
                                    ExportFolderMBOX(PST, SNode, Path2);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
            else
            {
                if (Node.Nodes.Count > 0)
                {
                    Selected = false;
                    IsNodeSelected(Node);

                    if (Selected)
                    {
                        // For an unchecked node the .sbd directory is named by its ToolTipText,
                        // the same name a checked node would use for its mbox file.
                        string Path = path + "/" + Node.ToolTipText + ".sbd";

                        Directory.CreateDirectory(Path);

                        foreach (TreeNode SNode in Node.Nodes)
                        {
                            ExportFolderMBOX(PST, SNode, Path);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds a file name from the subject, the sender and the delivery date following
        /// NamingConvention, then lets SaveAs add the extension and a number if the name is taken.
        /// A blank subject becomes "(no subject)", and ':' is replaced by '-' across the whole name
        /// because time separators can appear in the date part.
        /// </summary>
        private void ExportMessage(MapiMessage message, String DestinationPath)
        {
            string subject = message.Subject;

            if (subject == "" || subject == null)
            {
                subject = "(no subject)";
            }
            else
            {
                foreach (char ch in InvalidChars)
                {
                    subject = subject.Replace(ch, '-');
                }
            }

            subject = subject.Length > 25 ? subject.Substring(0, 24) : subject;

            // A null sender stays null, and string concatenation treats it as empty, so the From
            // patterns then start with "-".
            string sender = ToFileName(message.SentRepresentingName);

            switch (NamingConvention)
            {
                case "Subject":
                    SaveAs(message, DestinationPath + "/" + subject, Format);
                    break;
                case "Subject+Date(YYYY-MM-DD)":
                    // The sortable "s" form begins with year-month-day joined by '-', so its first
                    // 10 characters give a YYYY-MM-DD date, for example "Budget (YYYY-MM-DD)".
                    SaveAs(message, DestinationPath + "/" + (subject + " (" + message.DeliveryTime.ToString("s").Substring(0, 10) + ")").Replace(":", "-"), Format);
                    break;
                case "Subject+Date(DD-MM-YYYY)":
                    // The "d" form is the current culture's short date, with '/' turned into '-',
                    // so the order of day, month and year follows the machine's culture settings.
                    SaveAs(message, DestinationPath + "/" + (subject + " (" + message.DeliveryTime.ToString("d").Replace('/', '-') + ")").Replace(":", "-"), Format);
                    break;
                case "Date(YYYY-MM-DD)+Subject":
                    // The date-first patterns begin with a space before the opening parenthesis,
                    // so these file names start with " (".
                    SaveAs(message, DestinationPath + "/" + (" (" + message.DeliveryTime.ToString("s").Substring(0, 10) + ") " + subject).Replace(":", "-"), Format);
                    break;
                case "From+Subject+Date(DD-MM-YYYY)":
                    SaveAs(message, DestinationPath + "/" + (sender + "-" + subject + " (" + message.DeliveryTime.ToString("d").Replace('/', '-') + ")").Replace(":", "-"), Format);
                    break;
                case "From+Subject+Date(YYYY-MM-DD)":
                    SaveAs(message, DestinationPath + "/" + (sender + "-" + subject + " (" + message.DeliveryTime.ToString("s").Substring(0, 10) + ")").Replace(":", "-"), Format);
                    break;
                case "Date(DD-MM-YYYY)+From+Subject":
                    SaveAs(message, DestinationPath + "/" + (" (" + message.DeliveryTime.ToString("d").Replace('/', '-') + ") " + sender + "-" + subject).Replace(":", "-"), Format);
                    break;
                case "Date(YYYY-MM-DD)+From+Subject":
                    SaveAs(message, DestinationPath + "/" + (" (" + message.DeliveryTime.ToString("s").Substring(0, 10) + ") " + sender + "-" + subject).Replace(":", "-"), Format);
                    break;
                // The default matches "Subject+Date(DD-MM-YYYY)" and is what a null
                // NamingConvention selects.
                default:
                    SaveAs(message, DestinationPath + "/" + (subject + " (" + message.DeliveryTime.ToString("d").Replace('/', '-') + ")").Replace(":", "-"), Format);
                    break;
            }
        }

        /// <summary>
        /// Converts the message with TNEF and saves it in the requested format, numbering the name
        /// when it is already taken; an unknown format is saved as EML. The rtf case writes only
        /// the original MAPI message's RTF body as text, not the converted message.
        /// </summary>
        private void SaveAs(MapiMessage message, String path, String Format)
        {
            //Message conversion
            Aspose.Email.Mail.MailMessage mailMessage = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });

            switch (Format)
            {
                case "emlx":
                    mailMessage.Save(AppendFileNumberIfExists(path + ".emlx", ".emlx"), new Aspose.Email.Mail.EmlSaveOptions(Aspose.Email.Mail.MailMessageSaveType.EmlxFormat));
                    break;
                case "eml":
                    mailMessage.Save(AppendFileNumberIfExists(path + ".eml", ".eml"), Aspose.Email.Mail.SaveOptions.DefaultEml);
                    break;
                case "msg":
                    mailMessage.Save(AppendFileNumberIfExists(path + ".msg", ".msg"), Aspose.Email.Mail.SaveOptions.DefaultMsg);
                    break;
                case "html":
                    mailMessage.Save(AppendFileNumberIfExists(path + ".html", ".html"), Aspose.Email.Mail.SaveOptions.DefaultHtml);
                    break;
                case "mhtml":
                    mailMessage.Save(AppendFileNumberIfExists(path + ".mhtml", ".mhtml"), Aspose.Email.Mail.SaveOptions.DefaultMhtml);
                    break;
                case "rtf":
                    // Closing the writer also closes the FileStream beneath it, so the file is
                    // released once the RTF body has been written.
                    FileStream fs = new FileStream(AppendFileNumberIfExists(path + ".rtf", ".rtf"), FileMode.Create);
                    TextWriter tw = new StreamWriter(fs);
                    tw.Write(message.BodyRtf);
                    tw.Close();

                    break;
                default:
                    mailMessage.Save(AppendFileNumberIfExists(path + ".eml", ".eml"), Aspose.Email.Mail.SaveOptions.DefaultEml);
                    break;
            }
        }

        /// <summary>
        /// Replaces every character of InvalidChars with '-', so "Q1/Q2: plan" becomes "Q1-Q2-
        /// plan"; null or empty input is returned unchanged.
        /// </summary>
        private string ToFileName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return name;
            }

            foreach (char ch in InvalidChars)
            {
                name = name.Replace(ch, '-');
            }

            return name;
        }

        /// <summary>
        /// Returns file unchanged when nothing exists at that path; otherwise it counts up until a
        /// free name is found. "Report.eml" taken gives "Report (1).eml", and if that is also
        /// taken, "Report (2).eml". A base name that already ends in a number in parentheses
        /// continues from it, so "Notes (3).eml" taken gives "Notes (4).eml".
        /// </summary>
        private string AppendFileNumberIfExists(string file, string ext)
        {
            if (File.Exists(file))
            {
                string path = Path.GetDirectoryName(file);

                string fileNameWE = Path.GetFileNameWithoutExtension(file);

                string fullFileExt = string.Empty;
                // An empty ext means the file's own extension is kept; callers in this class
                // always pass the extension they used.
                if (ext == string.Empty)
                {
                    fullFileExt = Path.GetExtension(file);
                }
                else
                    fullFileExt = ext;

                int newIndex = 0;
                // Matches a number in parentheses at the very end of the name without extension
                // and captures the digits.
                Regex trailingIndexRegEx = new Regex(@"\(([0-9]+)\)$");
                Match tempIndexMatch = trailingIndexRegEx.Match(fileNameWE);
                string space = " ";

                if (tempIndexMatch.Success)
                {
                    // When a number is found, the space before the parenthesis is already part of
                    // the base name left behind, so no extra space is added.
                    space = string.Empty;
                    string indexString = tempIndexMatch.Groups[1].Captures[0].Value;
                    newIndex = int.Parse(indexString);
                    fileNameWE = fileNameWE.Replace("(" + indexString + ")", "");
                }

                do
                {
                    newIndex++;
                    // Pattern "{0}{3}({1}){2}" gives name, optional space, (index), extension,
                    // e.g. "Report" + " " + "(1)" + ".eml".
                    file = Path.Combine(path, string.Format("{0}{3}({1}){2}", fileNameWE, newIndex, fullFileExt, space));

                } while (File.Exists(file));
            }

            return file;
        }

        //Export Calendar,Contacts from pst to Office365
        private void ExportContacts(IEWSClient Client, FolderInfo folderInfo)
        {

            // Creates each contact of the PST folder as a contact item through CreateContact,
            // which is given no target folder here, then recurses into the PST's own subfolders,
            // so nested contact folders are flattened into the same place. Item errors are logged
            // with the contact's display name; any other error ends the method silently.
            ExchangeFolderInfo Folder = new ExchangeFolderInfo();

            try
            {
                int Count = 0;

                this.Invoke(new MethodInvoker(() =>
                {
                    // Demo cap: at most 25 steps, matching the 25-attempt limit in the loop below.
                    ProgressExport.Maximum = Demo && folderInfo.ContentCount > 25 ? 25 : folderInfo.ContentCount;
                    ProgressExport.Value = 0;
                    labelProgress.Text = "[ Exporting Items Inside : " + folderInfo.DisplayName + " ]";
                }));

                MapiContact mapiContact = new MapiContact();

                foreach (MapiMessage message in folderInfo.EnumerateMapiMessages())
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        labelProgress.Text = "[ Exporting : " + folderInfo.DisplayName + " / " + message.Subject + " ]";
                    }));

                    if (Demo)
                    {
                        if (Count >= 25)
                        {
                            break;
                        }
                    }

                    try
                    {
                        // The cast throws for a non-contact item, which the catch logs and skips.
                        mapiContact = (MapiContact)message.ToMapiMessageItem();

                        Client.CreateContact(mapiContact);

                        this.Invoke(new MethodInvoker(() =>
                        {
                            if (ProgressExport.Value < ProgressExport.Maximum)
                            {
                                ProgressExport.Value++;
                            }
                        }));
                    }
                    catch (Exception ex)
                    {
                        if (CreateLogs)
                        {
                            using (StreamWriter writer = new StreamWriter(LogFilePath, true))
                            {
                                writer.WriteLine(DateTime.Now + ":: " + " Folder : Contacts" + ", Contact Name: " + mapiContact.NameInfo.DisplayName + ", Message Index : " + Count + ", Error : " + ex.Message);
                            }
                        }
                    }

                    Count++;
                }

                Count = 0;

                this.Invoke(new MethodInvoker(() =>
                {
                    ProgressExport.Value = 0;
                }));

                if (folderInfo.HasSubFolders)
                {
                    foreach (FolderInfo subfolder in folderInfo.EnumerateFolders())
                    {
                        ExportContacts(Client, subfolder);
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Redirects a folder whose display name contains "Birthdays" to ExportBirthdays; otherwise
        /// every item is converted with TNEF and appended to the mailbox's own Calendar folder, and
        /// PST subfolders recurse into that same Calendar, so their nesting is not kept.
        /// </summary>
        private void ExportCalendar(IEWSClient Client, FolderInfo folderInfo)
        {
            if (folderInfo.DisplayName.Contains("Birthdays"))
            {
                ExportBirthdays(Client, folderInfo);
                return;
            }


            try
            {
                int Count = 0;

                this.Invoke(new MethodInvoker(() =>
                {
                    ProgressExport.Maximum = Demo && folderInfo.ContentCount > 25 ? 25 : folderInfo.ContentCount;
                    ProgressExport.Value = 0;
                    labelProgress.Text = "[ Exporting Items Inside : " + folderInfo.DisplayName + " ]";
                }));

                Aspose.Email.Mail.MailMessage mailMessage = new Aspose.Email.Mail.MailMessage();

                foreach (MapiMessage message in folderInfo.EnumerateMapiMessages())
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        labelProgress.Text = "[ Exporting : " + folderInfo.DisplayName + " / " + message.Subject + " ]";
                    }));

                    if (Demo)
                    {
                        if (Count >= 25)
                        {
                            break;
                        }
                    }

                    try
                    {
                        mailMessage = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });

                        // Every item goes to the mailbox Calendar, not to a folder of its own; the
                        // date filter is not applied here.
                        Client.AppendMessage(Client.MailboxInfo.CalendarUri, mailMessage);

                        this.Invoke(new MethodInvoker(() =>
                        {
                            if (ProgressExport.Value < ProgressExport.Maximum)
                            {
                                ProgressExport.Value++;
                            }
                        }));
                    }
                    catch (Exception ex)
                    {
                        if (CreateLogs)
                        {
                            using (StreamWriter writer = new StreamWriter(LogFilePath, true))
                            {
                                writer.WriteLine(DateTime.Now + ":: " + ", Folder : Calendar" + ", Message Subject: " + mailMessage.Subject + ", Message Index : " + Count + ", Error : " + ex.Message);
                            }
                        }
                    }

                    Count++;
                }

                Count = 0;

                this.Invoke(new MethodInvoker(() =>
                {
                    ProgressExport.Value = 0;
                }));

                // Subfolders come from the PST itself, so every one is copied whether or not its
                // tree node was checked, and a Birthdays subfolder is routed by the check at the
                // top.
                if (folderInfo.HasSubFolders)
                {
                    foreach (FolderInfo subfolder in folderInfo.EnumerateFolders())
                    {
                        ExportCalendar(Client, subfolder);
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// For each item, lists the subfolders of the mailbox Calendar, takes the last one named
        /// "Birthdays", converts the item with TNEF and appends it there. If no such folder exists,
        /// birthday stays the empty object made for that item, and nothing in this method writes to
        /// the log on failure.
        /// </summary>
        private void ExportBirthdays(IEWSClient Client, FolderInfo folderInfo)
        {
            try
            {
                int Count = 0;

                this.Invoke(new MethodInvoker(() =>
                {
                    ProgressExport.Maximum = Demo && folderInfo.ContentCount > 25 ? 25 : folderInfo.ContentCount;
                    ProgressExport.Value = 0;
                    labelProgress.Text = "[ Exporting Items Inside : " + folderInfo.DisplayName + " ]";
                }));

                foreach (MapiMessage message in folderInfo.EnumerateMapiMessages())
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        labelProgress.Text = "[ Exporting : " + folderInfo.DisplayName + " / " + message.Subject + " ]";
                    }));

                    if (Demo)
                    {
                        if (Count >= 25)
                        {
                            break;
                        }
                    }

                    try
                    {
                        ExchangeFolderInfo birthday = new ExchangeFolderInfo();

                        // The subfolder list is requested again for every item, which costs one
                        // server call per birthday.
                        ExchangeFolderInfoCollection subfolders = Client.ListSubFolders(Client.MailboxInfo.CalendarUri);


                        foreach (ExchangeFolderInfo subfolder in subfolders)
                        {
                            if (subfolder.DisplayName == "Birthdays")
                            {
                                birthday = subfolder;
                            }
                        }

                        Aspose.Email.Mail.MailMessage mailMessage = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });

                        Client.AppendMessage(birthday.Uri, mailMessage);

                        this.Invoke(new MethodInvoker(() =>
                        {
                            if (ProgressExport.Value < ProgressExport.Maximum)
                            {
                                ProgressExport.Value++;
                            }
                        }));
                    }
                    catch (Exception ex)
                    {

                    }

                    Count++;
                }

                Count = 0;

                this.Invoke(new MethodInvoker(() =>
                {
                    ProgressExport.Value = 0;
                }));
            }
            catch (Exception ex)
            {

            }
        }
        #endregion export to office365

        /// <summary>
        /// Acts only while the worker is alive. A suspended worker is resumed first, since Abort on
        /// a suspended thread throws ThreadStateException; then the abort is logged, DialogResult
        /// is set to Abort and the form closes.
        /// </summary>
        private void BtnAbort_Click(object sender, EventArgs e)
        {
            if (ExportingThread != null && ExportingThread.IsAlive)
            {
                if ((ExportingThread.ThreadState & (ThreadState.Suspended | ThreadState.SuspendRequested)) != 0)
                    ExportingThread.Resume();
                ExportingThread.Abort();

                if (CreateLogs)
                {
                    using (StreamWriter writer = new StreamWriter(LogFilePath, true))
                    {
                        writer.WriteLine(DateTime.Now + "::" + "Aborted by user!");
                    }
                }

                DialogResult = DialogResult.Abort;

                Close();
            }
        }

        /// <summary>
        /// Toggles by the button's text: "Pause" logs, switches the text and suspends the worker,
        /// anything else logs, switches it back and resumes. AvailabilityChanged sets the same
        /// text, so the two handlers agree on the state.
        /// </summary>
        private void BtnPause_Click(object sender, EventArgs e)
        {
            if (btnPause.Text == "Pause")
            {
                if (CreateLogs)
                {
                    using (StreamWriter writer = new StreamWriter(LogFilePath, true))
                    {
                        writer.WriteLine(DateTime.Now + ":: " + "Paused by User!");
                    }
                }
                btnPause.Text = "Resume";
                ExportingThread.Suspend();
            }
            else
            {
                if (CreateLogs)
                {
                    using (StreamWriter writer = new StreamWriter(LogFilePath, true))
                    {
                        writer.WriteLine(DateTime.Now + ":: " + "Resumed by User!");
                    }
                }
                btnPause.Text = "Pause";
                ExportingThread.Resume();
            }
        }

        /// <summary>
        /// Depth-first check that sets Selected to true when this node or any descendant is
        /// checked, and never sets it to false, which is why each caller clears it first. An
        /// unchecked folder whose only checked node is a grandchild still gives true; the walk goes
        /// on through the remaining children after a hit.
        /// </summary>
        private void IsNodeSelected(TreeNode Node)
        {
            if (Node.Checked)
            {
                Selected = true;
            }
            else
            {
                if (Node.Nodes.Count > 0)
                {
                    foreach (TreeNode SNode in Node.Nodes)
                    {
                        IsNodeSelected(SNode);
                    }
                }
            }
        }
    }
}
