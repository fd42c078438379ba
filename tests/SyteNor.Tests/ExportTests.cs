/*
 * Runs the export window end to end under xUnit. Each test builds an ExportProgress over a
 * Workspace tree of one or more storages and shows it modally until it closes. It then reads back
 * what was written: storages through the storage stub, mbox files through MimeKit, .msg files
 * through MsgReader and the rest as text, as well as the log. The pause and network tests act on
 * the live window from its Load handler after waiting for the export thread's first log line. The
 * abort tests click once the progress label first changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Aspose.Email.Outlook;
using Aspose.Email.Outlook.Pst;
using MimeKit;
using Xunit;

namespace SyteNor.Tests
{
    public class ExportTests
    {
        /// <summary>
        /// A fresh Workspace for each test, since xUnit builds a new ExportTests instance per test;
        /// Sample, Out, Tree and Big all come from it.
        /// </summary>
        readonly Workspace work = new Workspace();
        /// <summary>
        /// Only its short date form ("d" in the current culture) is used, for the DD-MM-YYYY names,
        /// so those expected names follow the machine's culture.
        /// </summary>
        static readonly DateTime Report = new DateTime(2024, 3, 1, 9, 15, 0);

        /// <summary>Runs an export window to its end, as the start does, and returns its result.</summary>
        public static DialogResult Run(Func<ExportProgress> make, Action<ExportProgress> onLoad = null, Func<Form, bool> handler = null)
        {
            // Stays None unless the callback below gets to ShowDialog.
            DialogResult result = DialogResult.None;
            Ui.Run(u =>
            {
                // The using disposes the form after ShowDialog returns, because a closed modal
                // form is not disposed by WinForms.
                using (ExportProgress form = make())
                {
                    // Hooked before ShowDialog, since Load fires once the window first shows;
                    // onLoad therefore runs on the window's thread against the live form.
                    if (onLoad != null) form.Load += (s, e) => onLoad(form);
                    result = form.ShowDialog();
                }
            }, handler);
            return result;
        }

        /// <summary>
        /// Waits, without pumping messages, until the export thread has written its first log line, its
        /// only one before the end.
        /// </summary>
        static void Started(string logs)
        {
            // The export writes its log into a fixed subfolder of the chosen log folder, and any
            // non-empty file there counts as started.
            string folder = Path.Combine(logs, "Raldenor");
            while (!Directory.Exists(folder) || !Directory.GetFiles(folder).Any(f => new FileInfo(f).Length > 0))
            {
                // No time limit: the loop ends only once such a file appears.
                System.Threading.Thread.Sleep(1);
            }
        }

        /// <summary>
        /// Exports one storage (the sample unless file is given) into a fresh output folder named
        /// after the format, for 1 to 11 March 2024, and asserts the window closes with OK. Logging
        /// is on only when log is given, and the output folder is returned.
        /// </summary>
        string Files(string format, string naming = "Subject", bool filter = false, string log = null, bool demo = false, string file = null)
        {
            string folder = work.Out(format);
            Assert.Equal(DialogResult.OK, Run(() => new ExportProgress(work.Tree(true, file ?? work.Sample), naming, folder, format, filter,
                new DateTime(2024, 3, 1), new DateTime(2024, 3, 11), null, log != null, log, demo)));
            return folder;
        }

        /// <summary>
        /// The PST counterpart of Files: single asks for one combined storage, and a size above
        /// zero turns on splitting at that many MB.
        /// </summary>
        string Pst(bool single = false, decimal size = 0, bool filter = false, params string[] files)
        {
            string folder = work.Out("pst");
            Assert.Equal(DialogResult.OK, Run(() => new ExportProgress(work.Tree(true, files), folder, "pst", size, "MB", filter,
                new DateTime(2024, 3, 1), new DateTime(2024, 3, 11), null, single, false, null, size > 0, false)));
            return folder;
        }

        /// <summary>A folder and its subfolders with their item counts, names in order.</summary>
        public static string Describe(FolderInfo folder)
        {
            // Subfolders are sorted ordinally so the text does not hang on storage order. For
            // example, an empty root holding Inbox with 3 items and a Projects subfolder with 1
            // gives ":0[Inbox:3[Projects:1]]".
            IEnumerable<string> subFolders = folder.EnumerateFolders().Select(Describe).OrderBy(s => s, StringComparer.Ordinal);
            return folder.DisplayName + ":" + folder.ContentCount + (folder.HasSubFolders ? "[" + string.Join(",", subFolders) + "]" : "");
        }

        /// <summary>
        /// The sample's folders below the root as Describe prints them; the counts add up to 14
        /// items.
        /// </summary>
        static readonly string SampleFolders = "Calendar:2,Contacts:2,Deleted Items:1,Inbox:3[Projects:1],Notes:1,Personal:1,Sent Items:2,Tasks:1";

        [Fact]
        public void Pst_per_file_copies_every_folder_and_leaves_the_source_as_it_was()
        {
            // The source bytes are read first so the comparison afterwards shows the export only
            // read the file.
            byte[] before = File.ReadAllBytes(work.Sample);
            string folder = Pst(files: work.Sample);
            Assert.Equal(before, File.ReadAllBytes(work.Sample));
            // Single also asserts that a per-file export without splitting writes exactly one
            // file.
            string made = Directory.GetFiles(folder).Single();
            Assert.StartsWith("sample-Selected Folders", Path.GetFileName(made));
            using (PersonalStorage pst = PersonalStorage.FromFile(made))
            {
                // The root itself is nameless and holds no items, hence the leading ":0".
                Assert.Equal(":0[" + SampleFolders + "]", Describe(pst.RootFolder));
                // Predefined lookups go by container class, so these show that the copied folders
                // kept their classes.
                Assert.Equal("Contacts", pst.GetPredefinedFolder(StandardIpmFolder.Contacts).DisplayName);
                Assert.Equal("Calendar", pst.GetPredefinedFolder(StandardIpmFolder.Appointments).DisplayName);
            }
        }

        [Fact]
        public void Pst_combined_holds_each_file_under_its_name()
        {
            // A byte copy of the sample under another name gives a second source whose folders
            // must stay apart from the first.
            string second = Path.Combine(work.Folder, "second.pst");
            File.Copy(work.Sample, second);
            string made = Directory.GetFiles(Pst(true, 0, false, work.Sample, second)).Single();
            Assert.StartsWith("Combined PST File", Path.GetFileName(made));
            using (PersonalStorage pst = PersonalStorage.FromFile(made))
            {
                // The Calendar, Contacts, Deleted Items, Notes and Tasks folders of both files
                // merge at the root, so their counts double (2 + 2 gives Calendar:4). The mail
                // folders stay under a folder named after each file. Ordinal order puts "Tasks:2"
                // before "sample:0" because upper-case letters sort first.
                Assert.Equal(":0[Calendar:4,Contacts:4,Deleted Items:2,Notes:2,Tasks:2,sample:0[Inbox:3[Projects:1],Personal:1,Sent Items:2],second:0[Inbox:3[Projects:1],Personal:1,Sent Items:2]]",
                    Describe(pst.RootFolder));
            }
        }

        [Fact]
        public void Pst_split_parts_hold_every_item_once()
        {
            // 0.003 MB is small enough to force more than two parts. Only names with an
            // underscore, the parts' pattern, are taken, ordered by name.
            string[] parts = Directory.GetFiles(Pst(false, 0.003m, false, work.Sample), "*_*.pst").OrderBy(p => p).ToArray();
            Assert.True(parts.Length > 2);
            List<string> subjects = new List<string>();
            foreach (string part in parts)
            {
                // Here 0.003 MB is taken as 3000 bytes.
                Assert.True(new FileInfo(part).Length <= 3000, part);
                using (PersonalStorage pst = PersonalStorage.FromFile(part))
                {
                    subjects.AddRange(Items(pst.RootFolder).Select(m => m.Subject));
                }
            }
            using (PersonalStorage pst = PersonalStorage.FromFile(work.Sample))
            {
                // Sorting both lists compares them as multisets, so no subject may be lost or
                // repeated across the parts.
                Assert.Equal(Items(pst.RootFolder).Select(m => m.Subject).OrderBy(s => s), subjects.OrderBy(s => s));
            }
        }

        static IEnumerable<MapiMessage> Items(FolderInfo folder)
        {
            // Depth first: a folder's own messages, then those of each subfolder in turn.
            return folder.EnumerateMapiMessages().Concat(folder.EnumerateFolders().SelectMany(Items));
        }

        [Theory]
        [InlineData("eml", "Subject: Quarterly report")]
        [InlineData("emlx", "Subject: Quarterly report")]
        [InlineData("msg", "Quarterly report")]
        [InlineData("html", "Quarterly report")]
        [InlineData("mhtml", "multipart/related")]
        [InlineData("rtf", "Please find the quarterly report attached.")]
        public void Message_files_follow_the_tree(string format, string content)
        {
            string folder = Files(format);
            // Folders keep their tree below a folder named after the storage, and appointments and
            // contacts go to .ics and .vcf whatever the format, one level deeper under a second
            // folder of the same name. Characters such as '?' become '-' (subject "Lunch on
            // Friday?" gives "Lunch on Friday-"), and long subjects are cut short.
            string[] names = { "Calendar/Calendar/Dentist.ics", "Calendar/Calendar/Team meeting.ics", "Contacts/Contacts/Alice Walker.vcf", "Contacts/Contacts/Carol King.vcf",
                "Deleted Items/Spring newsletter.X", "Inbox/Lunch on Friday-.X", "Inbox/Meeting notes.X", "Inbox/Projects/Project kickoff.X", "Inbox/Quarterly report.X",
                "Notes/Wi-Fi password.X", "Personal/Parking permit.X", "Sent Items/Minutes- budget review f.X", "Sent Items/Re- Lunch on Friday-.X", "Tasks/Renew passport.X" };
            // Assert.Equal compares in order, so Workspace.Files must list the relative paths in
            // this same order.
            Assert.Equal(names.Select(n => "sample/" + n.Replace(".X", "." + format)), Workspace.Files(folder));
            string report = Path.Combine(folder, "sample/Inbox/Quarterly report." + format);
            // A .msg file is a binary compound file, so its subject is read through MsgReader; the
            // other formats are searched as text.
            Assert.Contains(content, format == "msg" ? new MsgReader.Outlook.Storage.Message(report).Subject : File.ReadAllText(report));
            // RTF output must also begin with the RTF header, not merely contain the body text.
            if (format == "rtf") Assert.StartsWith(@"{\rtf", File.ReadAllText(report));
        }

        [Theory]
        [InlineData("Subject", "Quarterly report")]
        [InlineData("Subject+Date(YYYY-MM-DD)", "Quarterly report (2024-03-01)")]
        [InlineData("Subject+Date(DD-MM-YYYY)", "Quarterly report (D)")]
        [InlineData("Date(YYYY-MM-DD)+Subject", " (2024-03-01) Quarterly report")]
        [InlineData("From+Subject+Date(DD-MM-YYYY)", "Alice Walker-Quarterly report (D)")]
        [InlineData("From+Subject+Date(YYYY-MM-DD)", "Alice Walker-Quarterly report (2024-03-01)")]
        [InlineData("Date(DD-MM-YYYY)+From+Subject", " (D) Alice Walker-Quarterly report")]
        [InlineData("Date(YYYY-MM-DD)+From+Subject", " (2024-03-01) Alice Walker-Quarterly report")]
        [InlineData(null, "Quarterly report (D)")]
        public void Naming_conventions(string naming, string name)
        {
            // Each 'D' becomes the report date in the current short date form with '/' turned to
            // '-'; under en-US, 3/1/2024 gives "Quarterly report (3-1-2024).eml". A null naming is
            // expected to name files as Subject+Date(DD-MM-YYYY) does.
            string file = name.Replace("D", Report.ToString("d").Replace('/', '-')) + ".eml";
            Assert.Contains("sample/Inbox/" + file, Workspace.Files(Files("eml", naming)));
        }

        [Fact]
        public void Ics_writes_each_appointment()
        {
            // An ics export writes only the appointments, one file each.
            string folder = Files("ics");
            Assert.Equal(new[] { "sample/Calendar/Dentist.ics", "sample/Calendar/Team meeting.ics" }, Workspace.Files(folder));
            string ics = File.ReadAllText(Path.Combine(folder, "sample/Calendar/Team meeting.ics"));
            Assert.Contains("BEGIN:VEVENT", ics);
            Assert.Contains("SUMMARY:Team meeting", ics);
            Assert.Contains("LOCATION:Room 4", ics);
        }

        [Fact]
        public void Vcf_writes_each_contact()
        {
            // A vcf export writes only the contacts, one file each.
            string folder = Files("vcf");
            Assert.Equal(new[] { "sample/Contacts/Alice Walker.vcf", "sample/Contacts/Carol King.vcf" }, Workspace.Files(folder));
            string vcf = File.ReadAllText(Path.Combine(folder, "sample/Contacts/Alice Walker.vcf"));
            Assert.Contains("FN:Alice Walker", vcf);
            Assert.Contains("alice@example.com", vcf);
            Assert.Contains("Salem", vcf);
        }

        [Fact]
        public void Csv_writes_the_contacts_into_one_file()
        {
            // Gives the first contact a Body with quotes (the &quot; entities read as ") and a
            // comma, and adds a mobile number, so CSV quoting and an extra phone column are both
            // exercised.
            File.WriteAllText(work.Sample, File.ReadAllText(work.Sample).Replace("<p n=\"Body\">Met at the spring conference.</p>",
                "<p n=\"Body\">Met at the &quot;spring&quot; conference, in Salem.</p><p n=\"Telephones.MobileTelephoneNumber\">+1 555 0177</p>"));
            // One header line, then one line per contact.
            string[] lines = File.ReadAllLines(Path.Combine(Files("csv"), "sample/Contacts.csv"));
            Assert.Equal(3, lines.Length);
            string[] header = lines[0].Split(',');
            // Splits a CSV line by hand: a field is either quoted, with "" standing for a quote
            // inside, or runs to the next comma. Quotes are then stripped and "" turned back into
            // ", so "a ""b"", c",d gives a "b", c and d.
            string[] fields = System.Text.RegularExpressions.Regex.Matches(lines[1], "(?<=^|,)(\"([^\"]|\"\")*\"|[^,]*)").Cast<System.Text.RegularExpressions.Match>()
                .Select(m => m.Value.StartsWith("\"") ? m.Value.Substring(1, m.Value.Length - 2).Replace("\"\"", "\"") : m.Value).ToArray();
            // Header names may repeat, so each keeps its first value.
            Dictionary<string, string> alice = header.Zip(fields, (h, v) => new { h, v }).GroupBy(p => p.h).ToDictionary(g => g.Key, g => g.First().v);
            // Equal counts show that the comma inside the quoted Notes field did not split it.
            Assert.Equal(header.Length, fields.Length);
            Assert.Equal("Met at the \"spring\" conference, in Salem.", alice["Notes"]);
            Assert.Equal(new[] { "+1 555 0102", "+1 555 0177", "", "+1 555 0199" }, new[] { "Primary Phone", "Mobile Phone", "Home Fax", "Business Fax" }.Select(h => alice[h]));
            Assert.Equal("Alice", alice["First Name"]);
            Assert.Equal("Walker", alice["Last Name"]);
            Assert.Equal("alice@example.com", alice["E-mail Address"]);
            Assert.Equal("Salem", alice["Home City"]);
            Assert.Equal("Example Corp", alice["Company"]);
            // The birthday is written in the current culture's short date form.
            Assert.Equal(new DateTime(1985, 6, 15).ToShortDateString(), alice["Birthday"]);
            // The second contact is checked only by the start of its raw line.
            Assert.StartsWith("Carol,Ann,King,", lines[2]);
        }

        static List<MimeMessage> Mbox(string file)
        {
            List<MimeMessage> messages = new List<MimeMessage>();
            using (FileStream stream = File.OpenRead(file))
            {
                MimeParser parser = new MimeParser(stream, MimeFormat.Mbox);
                while (!parser.IsEndOfStream)
                {
                    messages.Add(parser.ParseMessage());
                }
            }
            return messages;
        }

        [Fact]
        public void Smbox_writes_one_mbox_with_every_checked_folder()
        {
            string folder = Files("smbox");
            // One .mbox named after the storage, placed in the storage's output folder.
            string mbox = Directory.GetFiles(Path.Combine(folder, "sample"), "sample*.mbox").Single();
            // 14 is the sample's total over all its folders (see SampleFolders).
            Assert.Equal(14, Mbox(mbox).Count);
            // A body line beginning "From " must be quoted with '>' in mbox, or readers would take
            // it as the start of a new message.
            Assert.Contains("\n>From now on we meet on Mondays.", File.ReadAllText(mbox));
        }

        [Fact]
        public void Dmbox_writes_one_mbox_per_folder_with_subfolders_under_sbd()
        {
            string folder = Files("dmbox");
            // Mail folders become .mbox files, a subfolder's mbox sits in a "<parent>.sbd" folder,
            // and appointments and contacts are still written as .ics and .vcf. The Notes and
            // Tasks folders get no file.
            Assert.Equal(new[] { "sample/Calendar/Dentist.ics", "sample/Calendar/Team meeting.ics", "sample/Contacts/Alice Walker.vcf", "sample/Contacts/Carol King.vcf",
                "sample/Deleted Items.mbox", "sample/Inbox.mbox", "sample/Inbox.sbd/Projects.mbox", "sample/Personal.mbox", "sample/Sent Items.mbox" }, Workspace.Files(folder));
            // Messages keep the folder's order inside the mbox, and the '?' replaced in file names
            // stays in the subject.
            Assert.Equal(new[] { "Quarterly report", "Lunch on Friday?", "Meeting notes" }, Mbox(Path.Combine(folder, "sample/Inbox.mbox")).Select(m => m.Subject));
        }

        [Theory]
        [InlineData("eml")]
        [InlineData("pst")]
        [InlineData("smbox")]
        public void Date_filter_keeps_the_messages_delivered_in_the_range(string format)
        {
            List<string> subjects;
            if (format == "pst")
            {
                using (PersonalStorage pst = PersonalStorage.FromFile(Directory.GetFiles(Pst(false, 0, true, work.Sample)).Single()))
                {
                    subjects = Items(pst.RootFolder).Select(m => m.Subject).ToList();
                }
            }
            else if (format == "smbox")
            {
                subjects = Mbox(Directory.GetFiles(Path.Combine(Files(format, filter: true), "sample")).Single()).Select(m => m.Subject).ToList();
            }
            else
            {
                subjects = Workspace.Files(Files(format, filter: true)).Where(f => f.EndsWith(".eml")).ToList();
            }
            // Three of the sample's messages fall within 1 to 11 March 2024: the quarterly report
            // and two whose subjects hold "Lunch on Friday", the message and its reply. For eml
            // the strings are file paths, which contain the subjects.
            Assert.Equal(3, subjects.Count);
            Assert.Contains(subjects, s => s.Contains("Quarterly report"));
            Assert.Equal(2, subjects.Count(s => s.Contains("Lunch on Friday")));
        }

        [Fact]
        public void Logs_go_into_the_chosen_folder()
        {
            string logs = work.Out("logs");
            Files("eml", log: logs);
            // The pattern asserts the "logs (...).log" name, and Single asserts that one log file
            // is written.
            string log = File.ReadAllText(Directory.GetFiles(Path.Combine(logs, "Raldenor"), "logs (*).log").Single());
            Assert.Contains(":: [ Starting Export... ]", log);
            Assert.Contains(":: [ Export Finished. ]", log);
        }

        [Fact]
        public void Pause_and_resume_hold_and_release_the_export()
        {
            string logs = work.Out("logs");
            string folder = work.Out("paused");
            // 1000 items keep the export running long enough to pause it midway.
            string big = work.Big(1000);
            // MinValue dates with the filter off let every item through.
            Assert.Equal(DialogResult.OK, Run(() => new ExportProgress(work.Tree(true, big), "Subject", folder, "eml", false, DateTime.MinValue, DateTime.MinValue, null, true, logs, false), form =>
            {
                // Waiting for the first log line makes the pause land while the worker runs.
                Started(logs);
                Ui.Click(form, "BtnPause_Click");
                Assert.Equal("Resume", Ui.Get<Button>(form, "btnPause").Text);
                int written = Workspace.Files(folder).Count;
                // While paused, 300 ms with messages pumped must not add a single file.
                System.Threading.Thread.Sleep(300);
                Application.DoEvents();
                Assert.Equal(written, Workspace.Files(folder).Count);
                Ui.Click(form, "BtnPause_Click");
                Assert.Equal("Pause", Ui.Get<Button>(form, "btnPause").Text);
            }));
            // After resume the export runs to its end and writes all 1000 items.
            Assert.Equal(1000, Workspace.Files(folder).Count);
            string log = File.ReadAllText(Directory.GetFiles(Path.Combine(logs, "Raldenor")).Single());
            Assert.Contains("Paused by User!", log);
            Assert.Contains("Resumed by User!", log);
        }

        [Fact]
        public void Network_loss_pauses_and_its_return_resumes()
        {
            string logs = work.Out("logs");
            string big = work.Big(1000);
            // NetworkAvailabilityEventArgs has no public constructor, so its single non-public one
            // builds the connected and disconnected events handed to the window's handler.
            ConstructorInfo args = typeof(System.Net.NetworkInformation.NetworkAvailabilityEventArgs).GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic).Single();
            List<string> states = new List<string>();
            ExportProgress shown = null;
            DialogResult result = Run(() => new ExportProgress(work.Tree(true, big), "Subject", work.Out("eml"), "eml", false, DateTime.MinValue, DateTime.MinValue, null, true, logs, false), form =>
            {
                shown = form;
                Started(logs);
                // A return of the network while the export runs has nothing to resume.
                Ui.Call(form, "AvailabilityChanged", null, args.Invoke(new object[] { true }));
                states.Add(Ui.Get<Button>(form, "btnPause").Text);
                Ui.Call(form, "AvailabilityChanged", null, args.Invoke(new object[] { false }));
                states.Add(Ui.Get<Button>(form, "btnPause").Text);
                Ui.Call(form, "AvailabilityChanged", null, args.Invoke(new object[] { true }));
                states.Add(Ui.Get<Button>(form, "btnPause").Text);
            });
            Assert.Equal(DialogResult.OK, result);
            // The button text moves from Resume back to Pause only through a loss and then a
            // return.
            Assert.Equal(new[] { "Pause", "Resume", "Pause" }, states);
            // The closed window no longer listens to the network (Mono keeps the handlers in its NetworkChange implementation).
            object change = typeof(System.Net.NetworkInformation.NetworkChange).GetField("networkChange", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            Delegate handlers = (Delegate)change.GetType().GetField("AvailabilityChanged", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(change);
            // A null delegate means no handler at all; otherwise none may target the closed form.
            Assert.DoesNotContain(handlers == null ? new Delegate[0] : handlers.GetInvocationList(), d => d.Target == shown);
            string log = File.ReadAllText(Directory.GetFiles(Path.Combine(logs, "Raldenor")).Single());
            Assert.Contains("Export Thread Paused Automatically : Internet Disconnected!", log);
            Assert.Contains("Export Thread Resumed Automatically : Internet Connected!", log);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Abort_stops_the_export(bool paused)
        {
            // 3000 items, so the export cannot finish before the click.
            string big = work.Big(3000);
            string folder = work.Out("aborted"), logs = work.Out("logs");
            Assert.Equal(DialogResult.Abort, Run(() => new ExportProgress(work.Tree(true, big), "Subject", folder, "eml", false, DateTime.MinValue, DateTime.MinValue, null, true, logs, false), form =>
            {
                // One click while the worker waits inside an Invoke for the window's thread, as it does most of the time.
                Label label = Ui.Get<Label>(form, "labelProgress");
                EventHandler click = null;
                click = (s, e) =>
                {
                    // Unhooks itself first so only the first progress change clicks; the abort's
                    // own label changes must not click again.
                    label.TextChanged -= click;
                    // In the paused case the export is paused before the abort, which must stop it
                    // all the same.
                    if (paused) Ui.Click(form, "BtnPause_Click");
                    Ui.Click(form, "BtnAbort_Click");
                };
                label.TextChanged += click;
            }));
            // Fewer than 3000 files shows the export stopped early; no files at all is allowed.
            Assert.InRange(Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Length, 0, 2999);
            Assert.Contains("Aborted by user!", File.ReadAllText(Directory.GetFiles(Path.Combine(logs, "Raldenor")).Single()));
        }
    }
}
