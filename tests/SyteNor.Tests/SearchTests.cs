/*
 * Drives the SearchMails window over the workspace sample. Open builds the form on the sample's
 * tree and checks the file node. Search applies a setup, clicks the search handler and waits for a
 * new message before returning the result list. Set assigns a value to a named control according
 * to its type, so tests reach controls and handlers by their field and method names. Results are
 * read from list subitems, where index 3 holds the subject, and from the messages and dialogs
 * recorded during each run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Aspose.Email.Outlook;
using Xunit;

namespace SyteNor.Tests
{
    public class SearchTests
    {
        readonly Workspace work = new Workspace();

        /// <summary>Opens the search window on the sample with the file checked, as a user would.</summary>
        SearchMails Open(bool demo = false, bool check = true, string file = null)
        {
            // file ?? work.Sample lets a test point the tree at a larger storage; demo is passed
            // on to the form unchanged.
            SearchMails form = new SearchMails(work.Tree(false, file ?? work.Sample), demo);
            form.Show();
            if (check)
            {
                // Nodes[0].Nodes[0] is the storage file node. Checking it also checks every folder
                // below it, as the tree test shows, so the search covers the whole sample.
                Ui.Get<TreeView>(form, "treeViewMail").Nodes[0].Nodes[0].Checked = true;
            }
            return form;
        }

        static ListView Search(Ui ui, SearchMails form, Action<SearchMails> setUp)
        {
            setUp(form);
            // The count is taken before the click so the wait ends on the message this search
            // produces, not one left by an earlier search in the same run.
            int before = ui.Messages.Count;
            Ui.Click(form, "ButtonSearch_Click");
            Ui.Until(() => ui.Messages.Count > before);
            return Ui.Get<ListView>(form, "mailList");
        }

        static void Set(SearchMails form, string control, object value)
        {
            object c = Ui.Get(form, control);
            // Boxes and radio buttons take a bool, pickers a DateTime, and any other control its
            // Text; a value of the wrong type throws InvalidCastException at the cast.
            if (c is CheckBox box) box.Checked = (bool)value;
            else if (c is RadioButton radio) radio.Checked = (bool)value;
            else if (c is DateTimePicker picker) picker.Value = (DateTime)value;
            else ((Control)c).Text = (string)value;
        }

        /// <summary>
        /// Matching ignores case: an upper-case sender fragment still finds 2 messages. The status
        /// message is the count followed by " Messages Found!".
        /// </summary>
        [Theory]
        [InlineData("rbtnTo", "TO", "bob", 5)]
        [InlineData("rbtnFrom", "From", "ALICE@example", 2)]
        [InlineData("rbtnSubject", "Subject", "lunch", 2)]
        [InlineData("rbtnBody", "Body", "kickoff", 1)]
        public void Search_finds_by_each_criterion(string radio, string field, string text, int found)
        {
            Ui ui = Ui.Run(u =>
            {
                ListView list = Search(u, Open(), f => { Set(f, radio, true); Set(f, field, text); });
                Assert.Equal(found, list.Items.Count);
            });
            Assert.Equal(found + " Messages Found!", ui.Messages.Last());
        }

        [Fact]
        public void Search_rows_show_icon_and_columns()
        {
            Ui.Run(u =>
            {
                // A full name with a space still matches in the To box, so the search looks at
                // display names as well as addresses.
                ListView list = Search(u, Open(), f => Set(f, "TO", "bob stone"));
                // Subitem 0 is skipped; subitems 1 to 4 hold sender, recipient, subject and the
                // date as long date plus long time.
                ListViewItem report = list.Items.Cast<ListViewItem>().Single(i => i.SubItems[3].Text == "Quarterly report");
                DateTime date = new DateTime(2024, 3, 1, 9, 15, 0);
                Assert.Equal(new[] { "Alice Walker", "Bob Stone", "Quarterly report", date.ToLongDateString() + " " + date.ToLongTimeString() },
                    report.SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(1).Select(s => s.Text));
                // The two rows get different icons; from the filter test, the report is read and
                // has an attachment, while the lunch message is unread.
                Assert.Equal(1, report.ImageIndex);
                Assert.Equal(2, list.Items.Cast<ListViewItem>().Single(i => i.SubItems[3].Text == "Lunch on Friday?").ImageIndex);
            });
        }

        [Theory]
        [InlineData("cbxRead", "Quarterly report|Re: Lunch on Friday?|Minutes: budget review for the second quarter|Meeting notes|Parking permit|Spring newsletter")]
        [InlineData("cbxUnread", "Lunch on Friday?|Project kickoff")]
        [InlineData("cbxHasAttachments", "Quarterly report")]
        [InlineData("rbtnDateRange", "Quarterly report|Lunch on Friday?|Re: Lunch on Friday?")]
        public void Search_filters(string filter, string subjects)
        {
            Ui.Run(u =>
            {
                ListView list = Search(u, Open(), f =>
                {
                    // To is cleared so only the chosen filter limits the results; the pickers are
                    // set in every row, and the date-range row depends on them.
                    Set(f, "TO", "");
                    Set(f, filter, true);
                    Set(f, "dateTimeFrom", new DateTime(2024, 3, 1));
                    Set(f, "dateTimeTo", new DateTime(2024, 3, 5));
                });
                // Both sides are sorted, so row order is not part of the check.
                Assert.Equal(subjects.Split('|').OrderBy(s => s), list.Items.Cast<ListViewItem>().Select(i => i.SubItems[3].Text).OrderBy(s => s));
            });
        }

        [Fact]
        public void Search_without_match_says_so()
        {
            Ui ui = Ui.Run(u => Assert.Empty(Search(u, Open(), f => Set(f, "TO", "nobody")).Items));
            // With no match the status reads "No Results Found!" instead of a count.
            Assert.Equal("No Results Found!", ui.Messages.Last());
        }

        [Theory]
        [InlineData(false, "rbtnTo", "Please Select A Location In The TreeView Shown In Left Pane To Search!")]
        [InlineData(true, "none", "Please Select A Search Criteria!")]
        [InlineData(true, "rbtnTo", "Please enter value for To Field!")]
        [InlineData(true, "rbtnBody", "Please enter value for Body Field!")]
        [InlineData(true, "rbtnDateRange", "Please Select a Date Range to Filter Mails by Date Range!")]
        public void Search_checks_its_input(bool check, string choice, string message)
        {
            Ui ui = Ui.Run(u =>
            {
                SearchMails form = Open(check: check);
                // Other tests search by To without choosing it, so rbtnTo starts selected; it is
                // cleared here so the "none" row really has no criterion.
                Set(form, "rbtnTo", false);
                if (choice != "none") Set(form, choice, true);
                Ui.Click(form, "ButtonSearch_Click");
                Ui.Until(() => u.Messages.Count > 0);
                Assert.Empty(Ui.Get<ListView>(form, "mailList").Items);
            });
            // The first row also leaves To empty, yet only the location message appears, so the
            // tree check comes first and validation stops at the first failure.
            Assert.Equal(new[] { message }, ui.Messages);
        }

        static ListViewItem Row(ListView list, string subject)
        {
            // Single throws if the subject is missing or repeated, so callers pick subjects that
            // are unique in their results.
            return list.Items.Cast<ListViewItem>().Single(i => i.SubItems[3].Text == subject);
        }

        [Fact]
        public void Stop_ends_the_search_and_new_search_clears_it()
        {
            Ui ui = Ui.Run(u =>
            {
                SearchMails form = Open();
                Set(form, "TO", "bob");
                Ui.Click(form, "ButtonSearch_Click");
                Ui.Click(form, "ButtonStop_Click");
                // Stop right after starting: once the search thread has ended, the stop button
                // must be disabled and the busy image hidden.
                Ui.Until(() => !Ui.Get<Thread>(form, "searchThread").IsAlive);
                Assert.False(Ui.Get<Button>(form, "buttonStop").Enabled);
                PictureBox image = Ui.Get<PictureBox>(form, "SearchImage");
                Assert.False(image.Visible);
                // New Search while the search waits inside an Invoke for the window's thread.
                EventHandler click = null;
                // Unhooking first limits the handler to one run, so later visibility changes,
                // including any caused by the click it makes, do not click again.
                click = (s, e) => { image.VisibleChanged -= click; Ui.Click(form, "ButtonNewSearch_Click"); };
                image.VisibleChanged += click;
                Set(form, "cbxRead", true);
                Ui.Click(form, "ButtonSearch_Click");
                Ui.Until(() => !Ui.Get<Thread>(form, "searchThread").IsAlive);
                // DoEvents lets work the ended thread queued for the window run before the
                // assertions, so they see the final state.
                Application.DoEvents();
                Assert.Equal("", Ui.Get<TextBox>(form, "TO").Text);
                Assert.False(Ui.Get<CheckBox>(form, "cbxRead").Checked);
                Assert.Empty(Ui.Get<ListView>(form, "mailList").Items);
            });
            // Only the first message is checked: the stopped search may have reported a count or
            // no results, but it must be one of those two forms.
            Assert.Matches("^([0-9]+ Messages Found|No Results Found)!$", ui.Messages.First());
        }

        [Fact]
        public void A_running_search_ends_when_searched_again_cleared_or_closed()
        {
            // 1000 matching messages keep the search running long enough for the timer to act in
            // the middle of it.
            string big = work.Big(1000);
            Ui.Run(u =>
            {
                SearchMails form = Open(file: big);
                ListView list = Ui.Get<ListView>(form, "mailList");
                Func<Thread> thread = () => Ui.Get<Thread>(form, "searchThread");
                // The list must match the form's Messages subject for subject and in order, which
                // catches rows of an ended search that were left in or lost.
                Action inStep = () => Assert.Equal(Ui.Get<List<MapiMessage>>(form, "Messages").Select(m => m.Subject), list.Items.Cast<ListViewItem>().Select(i => i.SubItems[3].Text));
                // Acts once the search has added a row, from the window's thread while the search goes on.
                Action onRow = null;
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 1 };
                // onRow is cleared before it runs, so each action fires once, and onRow == null is
                // the signal the waits below use.
                timer.Tick += (s, e) => { if (onRow != null && list.Items.Count > 0) { Action act = onRow; onRow = null; act(); } };
                timer.Start();
                Set(form, "TO", "bob");
                // First case: searching again mid-run; the later search must still end with all
                // 1000 rows, matching Messages.
                onRow = () => Ui.Click(form, "ButtonSearch_Click");
                Ui.Click(form, "ButtonSearch_Click");
                Ui.Until(() => onRow == null && u.Messages.Count > 0 && !thread().IsAlive);
                Application.DoEvents();
                Assert.Equal(1000, list.Items.Count);
                inStep();
                // New Search while a row is already queued for the window's thread.
                onRow = () => { Thread.Sleep(300); Ui.Click(form, "ButtonNewSearch_Click"); };
                Ui.Click(form, "ButtonSearch_Click");
                Ui.Until(() => onRow == null && !thread().IsAlive);
                Application.DoEvents();
                inStep();
                Thread running = null;
                // Third case: closing the form mid-search; the thread captured at that moment must
                // have ended once the close has run.
                onRow = () => { running = thread(); form.Close(); };
                Set(form, "TO", "bob");
                Ui.Click(form, "ButtonSearch_Click");
                Ui.Until(() => onRow == null);
                // The timer is disposed before the assertion so it no longer ticks against the
                // closed form.
                timer.Dispose();
                Assert.False(running.IsAlive);
            });
        }

        [Theory]
        [InlineData("SaveAsEMLToolStripMenuItem_Click", ".eml", "Subject: Minutes: budget review")]
        [InlineData("SaveAsMSGToolStripMenuItem_Click", ".msg", "Minutes: budget review")]
        [InlineData("SaveAsRTFToolStripMenuItem_Click", ".rtf", @"{\rtf1")]
        [InlineData("SaveAsHTMLToolStripMenuItem_Click", ".html", "Minutes: budget review")]
        [InlineData("SaveAsMHTMLToolStripMenuItem_Click", ".mhtml", "multipart/related")]
        public void Save_as_writes_the_selected_row_named_from_its_subject(string handler, string ext, string content)
        {
            string folder = work.Out("saved");
            SaveFileDialog dialog = null;
            Ui.Run(u =>
            {
                SearchMails form = Open();
                dialog = Ui.Get<SaveFileDialog>(form, "saveFileDialog");
                Row(Search(u, form, f => Set(f, "TO", "alice")), "Minutes: budget review for the second quarter").Selected = true;
                Ui.Click(form, handler);
                // Clicking twice makes the second save find the first file, so it gets " (1)". The
                // name is cut from the subject with ':' as '-', e.g. "Minutes: budget review for
                // the second quarter" gives "Minutes- budget review f".
                Ui.Click(form, handler);
            }, f => Ui.SaveAs(dialog, Path.Combine(folder, dialog.FileName)));
            Assert.Equal(new[] { "Minutes- budget review f (1)" + ext, "Minutes- budget review f" + ext }, Workspace.Files(folder));
            // .msg is binary, so its subject is read with MsgReader; the other formats are read as
            // text and searched for a marker.
            string text = ext == ".msg" ? new MsgReader.Outlook.Storage.Message(Path.Combine(folder, "Minutes- budget review f" + ext)).Subject
                : File.ReadAllText(Path.Combine(folder, "Minutes- budget review f" + ext));
            Assert.Contains(content, text);
        }

        [Fact]
        public void Trial_shows_the_activation_dialog_instead_of_saving_or_exporting()
        {
            Ui ui = Ui.Run(u =>
            {
                SearchMails form = Open(demo: true);
                ListView list = Search(u, form, f => Set(f, "TO", "bob"));
                list.Items[0].Selected = true;
                list.Items[0].Checked = true;
                Ui.Click(form, "SaveAsEMLToolStripMenuItem_Click");
                Ui.Click(form, "BtnExport_Click");
            }, f => f is ActivateNow && Ui.Close(f));
            // Both the save and the export click open ActivateNow, and apart from message boxes
            // nothing else opens, so trial mode neither saves nor shows the export dialog.
            Assert.Equal(2, ui.Dialogs.OfType<ActivateNow>().Count());
            Assert.Equal(2, ui.Dialogs.Count(f => f.GetType().Name != "MessageBoxForm"));
        }

        [Fact]
        public void Export_saves_the_checked_rows_through_the_export_dialog()
        {
            string folder = Path.Combine(work.Folder, "selected");
            Ui ui = Ui.Run(u =>
            {
                SearchMails form = Open();
                ListView list = Search(u, form, f => Set(f, "TO", "bob"));
                Set(form, "checkBoxSelectAll", true);
                // Select-all checks every row; one is then unchecked so the export must cover only
                // the rest.
                Row(list, "Spring newsletter").Checked = false;
                Ui.Click(form, "BtnExport_Click");
            }, f =>
            {
                if (!(f is ExportSelected)) return false;
                // The first click has no folder yet and must raise the destination message; the
                // second, after a folder and HTML are chosen, writes the files.
                Ui.Click(f, "ButtonExport_Click");
                Ui.Get<TextBox>(f, "textBoxFolder").Text = folder;
                Ui.Get<ComboBox>(f, "comboBoxFormat").SelectedItem = "HTML";
                Ui.Click(f, "ButtonExport_Click");
                return true;
            });
            Assert.Contains("Please Select A Destination Folder!", ui.Messages);
            // One .html per checked row, named from its subject with '?' turned into '-'; the
            // unchecked row is absent.
            Assert.Equal(new[] { "Lunch on Friday-.html", "Meeting notes.html", "Project kickoff.html", "Quarterly report.html" }, Workspace.Files(folder));
        }

        [Fact]
        public void Double_click_shows_the_message()
        {
            string[] shown = null;
            Ui.Run(u =>
            {
                SearchMails form = Open();
                Row(Search(u, form, f => Set(f, "TO", "bob")), "Quarterly report").Selected = true;
                // The handler is called with null sender and arguments, so it works from the
                // selected row rather than the mouse position.
                Ui.Call(form, "MailList_MouseDoubleClick", null, null);
            }, f => f is Mail && (shown = new[] { "labelFrom", "labelTo", "labelSubject", "textBoxBody" }.Select(c => Ui.Get<Control>(f, c).Text).ToArray()) != null && Ui.Close(f));
            Assert.Equal(new[] { "Alice Walker <alice@example.com>", "Bob Stone", "Quarterly report", "Please find the quarterly report attached." }, shown);
        }

        [Fact]
        public void Tree_boxes_follow_their_node_read_and_unread_exclude_each_other_and_cancel_closes()
        {
            DialogResult result = DialogResult.None;
            Ui.Run(u => result = new SearchMails(work.Tree(false), false).ShowDialog(), f =>
            {
                TreeNode file = Ui.Get<TreeView>(f, "treeViewMail").Nodes[0].Nodes[0];
                file.Checked = true;
                // Checking the file node checks every descendant; unchecking a folder unchecks its
                // children but leaves the file node checked.
                Assert.All(Workspace.All(file.Nodes), n => Assert.True(n.Checked));
                file.Nodes[0].Checked = false;
                Assert.False(file.Nodes[0].Nodes[0].Checked);
                Assert.True(file.Checked);
                Set((SearchMails)f, "cbxRead", true);
                Set((SearchMails)f, "cbxUnread", true);
                // Checking Unread after Read clears Read, so the two never hold together.
                Assert.False(Ui.Get<CheckBox>(f, "cbxRead").Checked);
                Ui.Click(f, "BtnCancel_Click");
                return true;
            });
            // Cancel closes the dialog with DialogResult.Cancel.
            Assert.Equal(DialogResult.Cancel, result);
        }

        [Fact]
        public void File_numbering_continues_from_a_number_in_brackets()
        {
            // Numbers 2 and 3 are taken, so a path ending in (2) advances past both to (4), while
            // a free path comes back unchanged.
            File.WriteAllText(Path.Combine(work.Folder, "report (2).eml"), "");
            File.WriteAllText(Path.Combine(work.Folder, "report (3).eml"), "");
            string free = Path.Combine(work.Folder, "free.eml");
            Ui.Run(u =>
            {
                SearchMails form = Open(check: false);
                Assert.Equal(free, Ui.Call(form, "AppendFileNumberIfExists", free, ".eml"));
                Assert.Equal(Path.Combine(work.Folder, "report (4).eml"), Ui.Call(form, "AppendFileNumberIfExists", Path.Combine(work.Folder, "report (2).eml"), ".eml"));
            });
        }
    }
}
