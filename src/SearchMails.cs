/*
 * Searches folders of mail storage files in a window. The constructor copies the caller's folder
 * tree. The user checks folders, chooses one text field and optional filters, and a background
 * thread walks the checked nodes. For each one it opens the storage file and adds matching
 * messages to the list. BuildList appends each message to Messages as its row is added, so row i
 * of mailList is entry i of Messages; the export, save-as and double-click handlers all depend on
 * that. The shared Selected flag is reset before each IsNodeSelected call and read after it. The
 * save handlers build a file name from the subject and pass it through AppendFileNumberIfExists.
 */
using Aspose.Email.Mail;
using Aspose.Email.Outlook;
using Aspose.Email.Outlook.Pst;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace SyteNor
{
    public partial class SearchMails : Form
    {
        /// <summary>
        /// The one background search. It is aborted before a new search starts, on New Search and
        /// when the window closes.
        /// </summary>
        Thread searchThread;
        /// <summary>
        /// Kept parallel to mailList.Items: BuildList adds one entry per row in the same order, and
        /// both are cleared together, so a row index can be used directly as an index here.
        /// </summary>
        List<MapiMessage> Messages = new List<MapiMessage>();
        /// <summary>
        /// Characters that the save handlers replace with '-' when they turn a subject into a
        /// suggested file name.
        /// </summary>
        private char[] InvalidChars = new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|', '[', ']', '^', '`', '~' };

        /// <summary>
        /// When true, every export and save action opens ActivateNow instead. The value is also
        /// passed on to ExportSelected and Mail.
        /// </summary>
        public bool Demo { get; set; }

        /// <summary>
        /// The caller's tree must have a root node with at least one child, because the root's
        /// first child is expanded below.
        /// </summary>
        public SearchMails(TreeView tree, bool demo)
        {
            InitializeComponent();
            
            // Clone makes new nodes for the root and its children, so checking boxes in this
            // window leaves the caller's tree unchanged.
            this.treeViewMail.Nodes.Add((TreeNode)tree.Nodes[0].Clone());
            this.treeViewMail.Nodes[0].Expand();
            this.treeViewMail.Nodes[0].Nodes[0].ExpandAll();
            this.treeViewMail.Nodes[0].EnsureVisible();
            this.mailList.Columns[0].Width = 40;
            this.Demo = demo;
        }

        /// <summary>
        /// Runs only when some node under the root is checked. A text field left empty is refused
        /// only while no filter is on. Example: TO chosen, TO empty, Unread checked gives noFilters
        /// false, so the search runs, and because every DisplayTo contains the empty string, Unread
        /// alone decides the result.
        /// </summary>
        private void ButtonSearch_Click(object sender, EventArgs e)
        {
            // IsNodeSelected only ever sets Selected to true, so the flag must be cleared before
            // each check.
            Selected = false;
            this.IsNodeSelected(this.treeViewMail.Nodes[0]);
            if (Selected)
            {
                this.buttonSearch.Enabled = false;
                this.buttonStop.Enabled = true;
                this.mailList.Items.Clear();
                // A search still running from an earlier click is stopped before the list is
                // filled again.
                if (searchThread != null && searchThread.IsAlive)
                {
                    this.searchThread.Abort();
                }
                
                // The thread is created before validation. If validation returns early, this
                // unstarted thread stays in the field, and its IsAlive is false, so later abort
                // checks skip it.
                searchThread = new Thread(new ThreadStart(this.Search));

                bool noFilters = (!this.rbtnDateRange.Checked && !this.cbxRead.Checked && !this.cbxUnread.Checked && !this.cbxHasAttachments.Checked);

                // Refuses only when no text criterion and no filter are chosen at all.
                if ((!this.rbtnTo.Checked && !this.rbtnFrom.Checked && !this.rbtnSubject.Checked && !this.rbtnBody.Checked) && noFilters) 
                {
                    MessageBox.Show("Please Select A Search Criteria!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    this.buttonSearch.Enabled = true;
                    return;
                }
                else if (this.rbtnTo.Checked && this.TO.Text == "" && noFilters)
                {
                    MessageBox.Show("Please enter value for To Field!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    this.TO.Focus();
                    this.buttonSearch.Enabled = true;
                    return;
                }
                else if (this.rbtnFrom.Checked && this.From.Text == "" && noFilters)
                {
                    MessageBox.Show("Please enter value for From Field!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    this.From.Focus();
                    this.buttonSearch.Enabled = true;
                    return;
                }
                else if (this.rbtnSubject.Checked && this.Subject.Text == "" && noFilters)
                {
                    MessageBox.Show("Please enter value for Subject Field!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    this.Subject.Focus();
                    this.buttonSearch.Enabled = true;
                    return;
                }
                else if (this.rbtnBody.Checked && this.Body.Text == "" && noFilters)
                {
                    MessageBox.Show("Please enter value for Body Field!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    this.Body.Focus();
                    this.buttonSearch.Enabled = true;
                    return;
                }
                else if (this.rbtnDateRange.Checked && this.dateTimeFrom.Value.Date == DateTime.Now.Date && this.dateTimeTo.Value.Date == DateTime.Now.Date)
                {
                    MessageBox.Show("Please Select a Date Range to Filter Mails by Date Range!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    this.dateTimeFrom.Focus();
                    this.buttonSearch.Enabled = true;
                    return;
                }

                searchThread.Start();
            }
            else
            {
                MessageBox.Show("Please Select A Location In The TreeView Shown In Left Pane To Search!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            // The button is enabled again as soon as the thread has started, so the user can click
            // it during a search; that click aborts the running thread and starts a new one.
            this.buttonSearch.Enabled = true;
        }

        /// <summary>
        /// Runs on the worker thread, and every change to controls goes through Invoke. Only the
        /// root's direct children are walked here. A child whose Tag is null is treated as a
        /// grouping node, and its children go to SearchMail. A child with a Tag is passed to
        /// SearchMail itself, and SearchMail recurses further down.
        /// </summary>
        public void Search()
        {
            this.Invoke((MethodInvoker)delegate
            {
                this.mailList.Items.Clear();
                SearchImage.Visible = true;
                Messages.Clear();
            });

            foreach (TreeNode Node in this.treeViewMail.Nodes[0].Nodes)
            {
                // Reset for each child so that the flag reflects only that child's subtree.
                Selected = false;
                this.IsNodeSelected(Node);
                if (Selected)
                {
                    if (Node.Tag == null)
                    {
                        foreach (TreeNode CNode in Node.Nodes)
                        {
                            this.SearchMail(CNode);
                        }
                    }
                    else
                    {
                        this.SearchMail(Node);
                    }
                }
            }
            // Runs once every node has been walked: it disables Stop, hides the search image and
            // reports how many rows the list holds.
            this.Invoke((MethodInvoker)delegate
            {
                this.buttonStop.Enabled = false;
                SearchImage.Visible = false;
                if (this.mailList.Items.Count > 0)
                {
                    MessageBox.Show(this, this.mailList.Items.Count + " Messages Found!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    MessageBox.Show(this, "No Results Found!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            });
        }

        /// <summary>
        /// Node.Name must be the path of the storage file, and Node.Tag a FolderInfo whose EntryId
        /// is looked up again in the freshly opened file. Only checked nodes are scanned, but their
        /// children are always visited, so a checked subfolder under an unchecked parent is still
        /// searched. An error inside one message skips only that message. An error in opening or
        /// lookup skips this node and all of its children.
        /// </summary>
        void SearchMail(TreeNode Node)
        {
            try
            {
                if (Node.Checked)
                {
                    bool ReadCheck = false;
                    bool NonReadCheck = false;
                    bool AttachmentCheck = false;
                    // Only a placeholder; it is replaced for each message in the loop below.
                    Aspose.Email.Mail.MailMessage EmailMsg = new Aspose.Email.Mail.MailMessage();
                    // The file is opened once per checked node and disposed when that folder's
                    // scan ends.
                    using (PersonalStorage pst = PersonalStorage.FromFile(Node.Name))
                    {
                        Aspose.Email.Outlook.Pst.FolderInfo myFolder = pst.GetFolderById(((FolderInfo)Node.Tag).EntryId);

                        foreach (MapiMessage message in myFolder.EnumerateMapiMessages())
                        {
                            try
                            {
                                // The converted message is used only for its attachment count.
                                EmailMsg = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                                if (this.rbtnDateRange.Checked)
                                {
                                    // Days are compared with the time of day dropped, so both ends
                                    // count. Example: a range from the 3rd to the 5th keeps a
                                    // message delivered at 23:59 on the 5th.
                                    if (!(message.DeliveryTime.Date >= this.dateTimeFrom.Value.Date && message.DeliveryTime.Date <= this.dateTimeTo.Value.Date))
                                        continue;
                                }
                                // Each check is true when its box is unchecked. The Read and
                                // Unread handlers keep at most one of those boxes checked, so
                                // ReadCheck and NonReadCheck never both demand something.
                                ReadCheck = (!this.cbxRead.Checked || message.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ));
                                NonReadCheck = (!this.cbxUnread.Checked || !message.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ));
                                AttachmentCheck = (!this.cbxHasAttachments.Checked || EmailMsg.Attachments.Count > 0);
                                // Only the first checked option in this chain is used. The final
                                // else also runs when no option is checked, and it then matches on
                                // Body.Text.
                                if (this.rbtnTo.Checked)
                                {
                                    if (message.DisplayTo.ToLower().Contains(this.TO.Text.ToLower()) && ReadCheck && NonReadCheck && AttachmentCheck)
                                    {
                                        
                                        // Invoke waits for the UI thread, so BuildList appends to
                                        // Messages and the row is added before the next message is
                                        // read, which keeps the two in the same order.
                                        this.Invoke((MethodInvoker)delegate
                                        {
                                            this.mailList.Items.Add(this.BuildList(message));
                                        });
                                    }
                                }
                                else if (this.rbtnFrom.Checked)
                                {
                                    // Matches the sender address when there is one, or else the
                                    // sender display name, case-insensitively.
                                    if (((message.SenderEmailAddress != null && message.SenderEmailAddress.ToLower().Contains(this.From.Text.ToLower())) || message.SenderName.ToLower().Contains(this.From.Text.ToLower())) && ReadCheck && NonReadCheck && AttachmentCheck)
                                    {
                                        this.Invoke((MethodInvoker)delegate
                                        {
                                            this.mailList.Items.Add(this.BuildList(message));
                                        });
                                    }
                                }
                                else if (this.rbtnSubject.Checked)
                                {
                                    if (message.Subject.ToLower().Contains(this.Subject.Text.ToLower()) && ReadCheck && NonReadCheck && AttachmentCheck)
                                    {
                                        this.Invoke((MethodInvoker)delegate
                                        {
                                            this.mailList.Items.Add(this.BuildList(message));
                                        });
                                    }
                                }
                                else
                                {
                                    if (message.Body.ToLower().Contains(this.Body.Text.ToLower()) && ReadCheck && NonReadCheck && AttachmentCheck)
                                    {
                                        this.Invoke((MethodInvoker)delegate
                                        {
                                            this.mailList.Items.Add(this.BuildList(message));
                                        });
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                // Children are searched whether or not this node is checked.
                if (Node.Nodes.Count > 0)
                {
                    foreach (TreeNode TNode in Node.Nodes)
                    {
                        this.SearchMail(TNode);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Appends the message to Messages before it builds the row, so it must be called only for
        /// a row that will be added to mailList. The icon index is 0 for read without attachments,
        /// 1 for read with attachments, 2 for unread without and 3 for unread with, matching the
        /// order of imageListMail. If reading a field throws, the row is returned with fewer cells,
        /// but the message is already in Messages, so the index pairing still holds.
        /// </summary>
        public ListViewItem BuildList(MapiMessage mail)
        {
            Messages.Add(mail);
            Aspose.Email.Mail.MailMessage email = mail.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
            ListViewItem ListItem = new ListViewItem();
            try
            {
                if (mail.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ) && email.Attachments.Count <= 0)
                {
                    ListItem.ImageIndex = 0;
                }
                else if (mail.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ) && email.Attachments.Count > 0)
                {
                    ListItem.ImageIndex = 1;
                }
                else if (!mail.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ) && email.Attachments.Count <= 0)
                {
                    ListItem.ImageIndex = 2;
                }
                else if (!mail.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ) && email.Attachments.Count > 0)
                {
                    ListItem.ImageIndex = 3;
                }

                // Column 0 shows only the icon, so these cells fill FROM, TO, SUBJECT and
                // DATE/TIME in that order.
                ListItem.SubItems.Add(mail.SenderName);
                ListItem.SubItems.Add(mail.DisplayTo.ToString());
                ListItem.SubItems.Add(mail.Subject);
                // The long date and long time formats follow the current culture.
                ListItem.SubItems.Add(mail.DeliveryTime.ToLongDateString() + " " + mail.DeliveryTime.ToLongTimeString());
            }
            catch (Exception)
            {
            }
            return ListItem;
        }

        /// <summary>
        /// Reports the rows found up to the moment of the abort. The button is enabled only after a
        /// search has begun.
        /// </summary>
        private void ButtonStop_Click(object sender, EventArgs e)
        {
            this.searchThread.Abort();
            if (this.mailList.Items.Count > 0)
            {
                MessageBox.Show(this.mailList.Items.Count + " Messages Found!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                MessageBox.Show("No Results Found!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            // Called from the UI thread, so the delegate runs at once.
            this.Invoke((MethodInvoker)delegate
            {
                this.buttonStop.Enabled = false;
                this.SearchImage.Visible = false;
            });
        }

        /// <summary>
        /// Clears the text fields, the results and the read and attachment filters. The chosen text
        /// field and the Date Range box stay as they are.
        /// </summary>
        private void ButtonNewSearch_Click(object sender, EventArgs e)
        {
            this.TO.Text = "";
            this.From.Text = "";
            this.Subject.Text = "";
            this.Body.Text = "";
            this.dateTimeFrom.ResetText();
            this.dateTimeTo.ResetText();
            this.mailList.Items.Clear();
            // Cleared along with the rows so that index pairing starts fresh.
            Messages.Clear();
            if (searchThread != null && searchThread.IsAlive)
            {
                this.searchThread.Abort();
            }
            this.SearchImage.Visible = false;
            this.cbxHasAttachments.Checked = false;
            this.cbxRead.Checked = false;
            this.cbxUnread.Checked = false;
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            // A form shown with ShowDialog closes when DialogResult is set, and
            // SearchMails_FormClosing then stops any search.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Ends a search still running, so that it does not go on to Invoke on the closed window.
        /// </summary>
        private void SearchMails_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (searchThread != null && searchThread.IsAlive)
            {
                this.searchThread.Abort();
                this.searchThread.Join();
            }
        }

        /// <summary>
        /// Trial users get the activation dialog instead of an export. Checked row indexes pick the
        /// messages from Messages. An error is shown, and the button is always enabled again.
        /// </summary>
        private void BtnExport_Click(object sender, EventArgs e)
        {
            this.btnExport.Enabled = false;
            try
            {
                if (Demo)
                {
                    ActivateNow ac = new ActivateNow();
                    ac.ShowDialog();
                }
                else
                {
                    // Checked rows, not selected rows, decide what is exported. Each checked index
                    // is also the message's index in Messages.
                    if (this.mailList.CheckedIndices.Count > 0)
                    {
                        List<MapiMessage> SelectedMessages = new List<MapiMessage>();
                        foreach (int Index in this.mailList.CheckedIndices)
                        {
                            SelectedMessages.Add(Messages[Index]);
                        }
                        ExportSelected SelectedMail = new ExportSelected(SelectedMessages, Demo);
                        SelectedMail.ShowDialog(this);
                    }
                    else
                    {
                        MessageBox.Show(this, "Please Select Message(s) to Export.", "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            this.btnExport.Enabled = true;
        }

        /// <summary>
        /// The result slot for IsNodeSelected. It is written and read both by the click handler and
        /// by the search thread.
        /// </summary>
        bool Selected = false;

        /// <summary>
        /// The four text-field option handlers enable only the field of the checked option. The
        /// options share one group, so the one that loses its check disables its own field.
        /// </summary>
        private void RbtnTo_CheckedChanged(object sender, EventArgs e)
        {
            this.TO.Enabled = this.rbtnTo.Checked;
        }

        private void RbtnFrom_CheckedChanged(object sender, EventArgs e)
        {
            this.From.Enabled = this.rbtnFrom.Checked;
        }

        private void RbtnSubject_CheckedChanged(object sender, EventArgs e)
        {
            this.Subject.Enabled = this.rbtnSubject.Checked;
        }

        private void RbtnBody_CheckedChanged(object sender, EventArgs e)
        {
            this.Body.Enabled = this.rbtnBody.Checked;
        }

        /// <summary>
        /// Both date pickers follow the Date Range box; the search reads them only while the box is
        /// checked.
        /// </summary>
        private void RbtnDateRange_CheckedChanged(object sender, EventArgs e)
        {
            this.dateTimeFrom.Enabled = this.rbtnDateRange.Checked;
            this.dateTimeTo.Enabled = this.rbtnDateRange.Checked;
        }

        /// <summary>
        /// Saves the single selected row, not the checked rows; mailList allows only one selection.
        /// IndexOf gives the row's position, which is also its index in Messages.
        /// </summary>
        private void SaveAsEMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Demo)
            {
                ActivateNow ac = new ActivateNow();
                ac.ShowDialog();
            }
            else
            {
                if (this.mailList.SelectedItems.Count > 0)
                {
                    MapiMessage message = Messages[this.mailList.Items.IndexOf(this.mailList.SelectedItems[0])];
                    Aspose.Email.Mail.MailMessage EmailMsg = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });

                    // The subject becomes the suggested file name. Characters in InvalidChars turn into '-',
                    // and an empty or null subject becomes "(no subject)". Anything longer than 25
                    // characters is cut to its first 24, so a 30-character subject gives 24
                    // characters, while one of exactly 25 is kept whole.
                    string file = EmailMsg.Subject;
                    if (file == "" || file == null)
                    {
                        file = "(no subject)";
                    }
                    else
                    {
                        foreach (char c in InvalidChars)
                        {
                            file = file.Replace(c, '-');
                        }
                    }
                    file = (file.Length > 25) ? file.Substring(0, 24) : file;
                    this.saveFileDialog.Filter = ".eml|*.eml";
                    this.saveFileDialog.FileName = file;
                    if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        // The extension is added to whatever name the dialog returns, and
                        // AppendFileNumberIfExists then picks a name not yet in use.
                        EmailMsg.Save(AppendFileNumberIfExists(this.saveFileDialog.FileName + ".eml", ".eml"), Aspose.Email.Mail.SaveOptions.DefaultEml);
                    }
                }
                else
                {
                    MessageBox.Show("Please select a message and then right-click to save that message.", "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        private void SaveAsMSGToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Demo)
            {
                ActivateNow ac = new ActivateNow();
                ac.ShowDialog();
            }
            else
            {
                if (this.mailList.SelectedItems.Count > 0)
                {
                    MapiMessage message = Messages[this.mailList.Items.IndexOf(this.mailList.SelectedItems[0])];
                    Aspose.Email.Mail.MailMessage EmailMsg = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });

                    // Same name rule as in the EML handler: invalid characters become '-', an
                    // empty subject becomes "(no subject)", and a name longer than 25 characters
                    // keeps its first 24.
                    string file = EmailMsg.Subject;
                    if (file == "" || file == null)
                    {
                        file = "(no subject)";
                    }
                    else
                    {
                        foreach (char c in InvalidChars)
                        {
                            file = file.Replace(c, '-');
                        }
                    }
                    file = (file.Length > 25) ? file.Substring(0, 24) : file;
                    this.saveFileDialog.Filter = ".msg|*.msg";
                    this.saveFileDialog.FileName = file;
                    if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        // Saved in MSG format under a name not yet in use.
                        EmailMsg.Save(AppendFileNumberIfExists(this.saveFileDialog.FileName + ".msg", ".msg"), Aspose.Email.Mail.SaveOptions.DefaultMsg);
                    }
                }
                else
                {
                    MessageBox.Show("Please select a message and then right-click to save that message.", "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        private void SaveAsRTFToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Demo)
            {
                ActivateNow ac = new ActivateNow();
                ac.ShowDialog();
            }
            else
            {
                if (this.mailList.SelectedItems.Count > 0)
                {
                    // The RTF export writes the message's RTF body text directly, without using
                    // the converted message.
                    MapiMessage message = Messages[this.mailList.Items.IndexOf(this.mailList.SelectedItems[0])];
                    Aspose.Email.Mail.MailMessage EmailMsg = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });

                    string file = EmailMsg.Subject;
                    if (file == "" || file == null)
                    {
                        file = "(no subject)";
                    }
                    else
                    {
                        foreach (char c in InvalidChars)
                        {
                            file = file.Replace(c, '-');
                        }
                    }
                    file = (file.Length > 25) ? file.Substring(0, 24) : file;
                    this.saveFileDialog.Filter = ".rtf|*.rtf";
                    this.saveFileDialog.FileName = file;
                    if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        // FileMode.Create overwrites, but the name has already been moved to a
                        // free one when the chosen file exists.
                        using (FileStream fs = new FileStream(AppendFileNumberIfExists(this.saveFileDialog.FileName + ".rtf", ".rtf"), FileMode.Create))
                        using (TextWriter w = new StreamWriter(fs))
                        {
                            w.Write(message.BodyRtf);
                            w.Flush();
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Please select a message and then right-click to save that message.", "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        private void SaveAsHTMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Demo)
            {
                ActivateNow ac = new ActivateNow();
                ac.ShowDialog();
            }
            else
            {
                if (this.mailList.SelectedItems.Count > 0)
                {
                    MapiMessage message = Messages[this.mailList.Items.IndexOf(this.mailList.SelectedItems[0])];
                    Aspose.Email.Mail.MailMessage EmailMsg = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });

                    string file = EmailMsg.Subject;
                    if (file == "" || file == null)
                    {
                        file = "(no subject)";
                    }
                    else
                    {
                        foreach (char c in InvalidChars)
                        {
                            file = file.Replace(c, '-');
                        }
                    }
                    file = (file.Length > 25) ? file.Substring(0, 24) : file;
                    this.saveFileDialog.Filter = ".html|*.html";
                    this.saveFileDialog.FileName = file;
                    if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        // Saved as HTML under a name not yet in use.
                        EmailMsg.Save(AppendFileNumberIfExists(this.saveFileDialog.FileName + ".html", ".html"), Aspose.Email.Mail.SaveOptions.DefaultHtml);
                    }
                }
                else
                {
                    MessageBox.Show("Please select a message and then right-click to save that message.", "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        private void SaveAsMHTMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Demo)
            {
                ActivateNow ac = new ActivateNow();
                ac.ShowDialog();
            }
            else
            {
                if (this.mailList.SelectedItems.Count > 0)
                {
                    MapiMessage message = Messages[this.mailList.Items.IndexOf(this.mailList.SelectedItems[0])];
                    Aspose.Email.Mail.MailMessage EmailMsg = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                    
                    string file = EmailMsg.Subject;
                    if (file == "" || file == null)
                    {
                        file = "(no subject)";
                    }
                    else
                    {
                        foreach (char c in InvalidChars)
                        {
                            file = file.Replace(c, '-');
                        }
                    }
                    file = (file.Length > 25) ? file.Substring(0, 24) : file;
                    this.saveFileDialog.Filter = ".mhtml|*.mhtml";
                    this.saveFileDialog.FileName = file;
                    if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        // Saved as MHTML under a name not yet in use.
                        EmailMsg.Save(AppendFileNumberIfExists(this.saveFileDialog.FileName + ".mhtml", ".mhtml"), Aspose.Email.Mail.SaveOptions.DefaultMhtml);
                    }
                }
                else
                {
                    MessageBox.Show("Please select a message and then right-click to save that message.", "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Sets Selected to true when this node or any node below it is checked. It stops
        /// descending at the first checked node and never sets the flag to false.
        /// </summary>
        private void IsNodeSelected(TreeNode Node)
        {
            if (Node.Checked)
            {
                this.Selected = true;
            }
            else
            {
                if (Node.Nodes.Count > 0)
                {
                    foreach (TreeNode SNode in Node.Nodes)
                    {
                        this.IsNodeSelected(SNode);
                    }
                }
            }
        }

        /// <summary>
        /// Setting Checked on each child raises AfterCheck for that child too, so checking or
        /// unchecking a node carries down through its whole subtree.
        /// </summary>
        private void TreeViewMail_AfterCheck(object sender, TreeViewEventArgs e)
        {
            foreach (TreeNode Node in e.Node.Nodes)
            {
                Node.Checked = e.Node.Checked;
            }
        }

        /// <summary>
        /// Returns the path unchanged when no file exists there. Otherwise it numbers the name
        /// until it finds a free one. Example: if "Report.eml" exists, it tries "Report (1).eml",
        /// then "Report (2).eml". If "Report(3).eml" exists, it continues from 3 without a space
        /// and tries "Report(4).eml". An empty ext takes the extension from the path.
        /// </summary>
        private string AppendFileNumberIfExists(string file, string ext)
        {
            //check for exists
            if (File.Exists(file))
            {
                string folder = Path.GetDirectoryName(file);
                string baseFileName = Path.GetFileNameWithoutExtension(file);
                string extension = string.Empty;
                if (ext == string.Empty)
                {
                    extension = Path.GetExtension(file);
                }
                else
                {
                    extension = ext;
                }
                int fileNumber = 0;
                // Matches digits in parentheses at the very end of the base name, such as the "3"
                // in "Report(3)".
                Regex re = new Regex(@"\(([0-9]+)\)$");//find digit in "()" from the end of string.
                Match m = re.Match(baseFileName);
                string space = " ";
                if (m.Success)
                {
                    // A name that already carries a number keeps its spacing, so no extra space is
                    // added before the new number.
                    space = string.Empty;
                    string indexString = m.Groups[1].Captures[0].Value;
                    fileNumber = int.Parse(indexString);
                    // Strips the "(n)" text so that the new number can be appended to the bare
                    // name.
                    baseFileName = baseFileName.Replace("(" + indexString + ")", "");
                }
                do
                {
                    fileNumber++;
                    // Format order is base name, optional space, the number in parentheses, then
                    // the extension, which includes its dot.
                    file = Path.Combine(folder, string.Format("{0}{3}({1}){2}", baseFileName, fileNumber, extension, space));
                } while (File.Exists(file));
            }
            return file;
        }

        /// <summary>
        /// Read and Unread exclude each other. Example: with Read checked, checking Unread sets
        /// Read to false; Read's handler then runs and sets Unread to !false &amp;&amp; true, which
        /// leaves it checked.
        /// </summary>
        private void CbxUnread_CheckedChanged(object sender, EventArgs e)
        {
            this.cbxRead.Checked = !this.cbxUnread.Checked && this.cbxRead.Checked;
        }

        /// <summary>
        /// Mirror of the Unread handler: checking Read clears Unread, and unchecking Read changes
        /// nothing.
        /// </summary>
        private void CbxRead_CheckedChanged(object sender, EventArgs e)
        {
            this.cbxUnread.Checked = !this.cbxRead.Checked && this.cbxUnread.Checked;
        }

        /// <summary>
        /// Opens the double-clicked row's message in the Mail window, found by its row index in
        /// Messages.
        /// </summary>
        private void MailList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (this.mailList.SelectedItems.Count > 0)
            {
                int index = this.mailList.Items.IndexOf(this.mailList.SelectedItems[0]);
                MapiMessage msg = Messages[index];
                SyteNor.Mail mails = new SyteNor.Mail(msg, Demo);
                mails.ShowDialog();
            }
            else
            {
                MessageBox.Show(this, "Please Select A File To Save!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Sets every row's check to match this box; unchecking it clears all rows.
        /// </summary>
        private void CheckBoxSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            foreach (ListViewItem item in mailList.Items)
            {
                item.Checked = checkBoxSelectAll.Checked;
            }
        }
    }
}
