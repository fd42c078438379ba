namespace SyteNor
{
    partial class SearchMails
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchMails));
            this.treeViewMail = new System.Windows.Forms.TreeView();
            this.imageListTree = new System.Windows.Forms.ImageList(this.components);
            this.rbtnDateRange = new System.Windows.Forms.CheckBox();
            this.Body = new System.Windows.Forms.TextBox();
            this.cbxHasAttachments = new System.Windows.Forms.CheckBox();
            this.cbxUnread = new System.Windows.Forms.CheckBox();
            this.rbtnBody = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.cbxRead = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.imageListMail = new System.Windows.Forms.ImageList(this.components);
            this.saveAsMHTMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Subject = new System.Windows.Forms.TextBox();
            this.From = new System.Windows.Forms.TextBox();
            this.rbtnSubject = new System.Windows.Forms.RadioButton();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.checkBoxSelectAll = new System.Windows.Forms.CheckBox();
            this.SearchImage = new System.Windows.Forms.PictureBox();
            this.btnExport = new System.Windows.Forms.Button();
            this.mailList = new System.Windows.Forms.ListView();
            this.columnHeader0 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.contextMenuExport = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.saveAsEMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsMSGToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsRTFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsHTMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBoxSearch = new System.Windows.Forms.GroupBox();
            this.TO = new System.Windows.Forms.TextBox();
            this.dateTimeTo = new System.Windows.Forms.DateTimePicker();
            this.buttonSearch = new System.Windows.Forms.Button();
            this.rbtnTo = new System.Windows.Forms.RadioButton();
            this.buttonStop = new System.Windows.Forms.Button();
            this.rbtnFrom = new System.Windows.Forms.RadioButton();
            this.buttonNewSearch = new System.Windows.Forms.Button();
            this.dateTimeFrom = new System.Windows.Forms.DateTimePicker();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SearchImage)).BeginInit();
            this.contextMenuExport.SuspendLayout();
            this.groupBoxSearch.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeViewMail
            // 
            this.treeViewMail.BackColor = System.Drawing.Color.White;
            this.treeViewMail.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeViewMail.CheckBoxes = true;
            this.treeViewMail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewMail.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.treeViewMail.ImageIndex = 1;
            this.treeViewMail.ImageList = this.imageListTree;
            this.treeViewMail.Location = new System.Drawing.Point(0, 0);
            this.treeViewMail.Name = "treeViewMail";
            this.treeViewMail.SelectedImageIndex = 0;
            this.treeViewMail.Size = new System.Drawing.Size(290, 629);
            this.treeViewMail.TabIndex = 1;
            this.treeViewMail.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.TreeViewMail_AfterCheck);
            // 
            // imageListTree
            // 
            this.imageListTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTree.ImageStream")));
            this.imageListTree.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTree.Images.SetKeyName(0, "desktop.png");
            this.imageListTree.Images.SetKeyName(1, "folder_close.PNG");
            this.imageListTree.Images.SetKeyName(2, "folder_open.png");
            // 
            // rbtnDateRange
            // 
            this.rbtnDateRange.AutoSize = true;
            this.rbtnDateRange.Location = new System.Drawing.Point(13, 175);
            this.rbtnDateRange.Name = "rbtnDateRange";
            this.rbtnDateRange.Size = new System.Drawing.Size(84, 17);
            this.rbtnDateRange.TabIndex = 28;
            this.rbtnDateRange.Text = "Date Range";
            this.rbtnDateRange.UseVisualStyleBackColor = true;
            this.rbtnDateRange.CheckedChanged += new System.EventHandler(this.RbtnDateRange_CheckedChanged);
            // 
            // Body
            // 
            this.Body.Enabled = false;
            this.Body.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Body.Location = new System.Drawing.Point(93, 133);
            this.Body.Name = "Body";
            this.Body.Size = new System.Drawing.Size(456, 26);
            this.Body.TabIndex = 27;
            // 
            // cbxHasAttachments
            // 
            this.cbxHasAttachments.AutoSize = true;
            this.cbxHasAttachments.Location = new System.Drawing.Point(175, 211);
            this.cbxHasAttachments.Name = "cbxHasAttachments";
            this.cbxHasAttachments.Size = new System.Drawing.Size(102, 17);
            this.cbxHasAttachments.TabIndex = 25;
            this.cbxHasAttachments.Text = "Has Attachment";
            this.cbxHasAttachments.UseVisualStyleBackColor = true;
            // 
            // cbxUnread
            // 
            this.cbxUnread.AutoSize = true;
            this.cbxUnread.Location = new System.Drawing.Point(92, 213);
            this.cbxUnread.Name = "cbxUnread";
            this.cbxUnread.Size = new System.Drawing.Size(61, 17);
            this.cbxUnread.TabIndex = 24;
            this.cbxUnread.Text = "Unread";
            this.cbxUnread.UseVisualStyleBackColor = true;
            this.cbxUnread.CheckedChanged += new System.EventHandler(this.CbxUnread_CheckedChanged);
            // 
            // rbtnBody
            // 
            this.rbtnBody.AutoSize = true;
            this.rbtnBody.Location = new System.Drawing.Point(13, 138);
            this.rbtnBody.Name = "rbtnBody";
            this.rbtnBody.Size = new System.Drawing.Size(49, 17);
            this.rbtnBody.TabIndex = 26;
            this.rbtnBody.Text = "Body";
            this.rbtnBody.UseVisualStyleBackColor = true;
            this.rbtnBody.CheckedChanged += new System.EventHandler(this.RbtnBody_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label2.Location = new System.Drawing.Point(107, 178);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(47, 13);
            this.label2.TabIndex = 21;
            this.label2.Text = "FROM : ";
            // 
            // cbxRead
            // 
            this.cbxRead.AutoSize = true;
            this.cbxRead.Location = new System.Drawing.Point(12, 213);
            this.cbxRead.Name = "cbxRead";
            this.cbxRead.Size = new System.Drawing.Size(52, 17);
            this.cbxRead.TabIndex = 23;
            this.cbxRead.Text = "Read";
            this.cbxRead.UseVisualStyleBackColor = true;
            this.cbxRead.CheckedChanged += new System.EventHandler(this.CbxRead_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label1.Location = new System.Drawing.Point(370, 178);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(31, 13);
            this.label1.TabIndex = 20;
            this.label1.Text = "TO : ";
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.Navy;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.ForeColor = System.Drawing.Color.White;
            this.btnCancel.Location = new System.Drawing.Point(458, 586);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(105, 31);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.AddExtension = false;
            // 
            // imageListMail
            // 
            this.imageListMail.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListMail.ImageStream")));
            this.imageListMail.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListMail.Images.SetKeyName(0, "Read.png");
            this.imageListMail.Images.SetKeyName(1, "Read_Attachment.png");
            this.imageListMail.Images.SetKeyName(2, "Unread.png");
            this.imageListMail.Images.SetKeyName(3, "Unread_Attachment.png");
            this.imageListMail.Images.SetKeyName(4, "calendar.png");
            this.imageListMail.Images.SetKeyName(5, "calendar-attachments.png");
            this.imageListMail.Images.SetKeyName(6, "contacts-hover.png");
            this.imageListMail.Images.SetKeyName(7, "notes-hover.png");
            this.imageListMail.Images.SetKeyName(8, "task.png");
            this.imageListMail.Images.SetKeyName(9, "journals.png");
            // 
            // saveAsMHTMLToolStripMenuItem
            // 
            this.saveAsMHTMLToolStripMenuItem.Image = global::SyteNor.Properties.Resources.mhtml;
            this.saveAsMHTMLToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.saveAsMHTMLToolStripMenuItem.Name = "saveAsMHTMLToolStripMenuItem";
            this.saveAsMHTMLToolStripMenuItem.Size = new System.Drawing.Size(177, 42);
            this.saveAsMHTMLToolStripMenuItem.Text = "Save As MHTML";
            this.saveAsMHTMLToolStripMenuItem.Click += new System.EventHandler(this.SaveAsMHTMLToolStripMenuItem_Click);
            // 
            // Subject
            // 
            this.Subject.Enabled = false;
            this.Subject.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Subject.Location = new System.Drawing.Point(93, 96);
            this.Subject.Name = "Subject";
            this.Subject.Size = new System.Drawing.Size(456, 26);
            this.Subject.TabIndex = 19;
            // 
            // From
            // 
            this.From.Enabled = false;
            this.From.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.From.Location = new System.Drawing.Point(93, 59);
            this.From.Name = "From";
            this.From.Size = new System.Drawing.Size(456, 26);
            this.From.TabIndex = 18;
            // 
            // rbtnSubject
            // 
            this.rbtnSubject.AutoSize = true;
            this.rbtnSubject.Location = new System.Drawing.Point(13, 100);
            this.rbtnSubject.Name = "rbtnSubject";
            this.rbtnSubject.Size = new System.Drawing.Size(73, 17);
            this.rbtnSubject.TabIndex = 17;
            this.rbtnSubject.Text = "SUBJECT";
            this.rbtnSubject.UseVisualStyleBackColor = true;
            this.rbtnSubject.CheckedChanged += new System.EventHandler(this.RbtnSubject_CheckedChanged);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeViewMail);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.checkBoxSelectAll);
            this.splitContainer1.Panel2.Controls.Add(this.SearchImage);
            this.splitContainer1.Panel2.Controls.Add(this.btnExport);
            this.splitContainer1.Panel2.Controls.Add(this.btnCancel);
            this.splitContainer1.Panel2.Controls.Add(this.mailList);
            this.splitContainer1.Panel2.Controls.Add(this.groupBoxSearch);
            this.splitContainer1.Size = new System.Drawing.Size(1012, 629);
            this.splitContainer1.SplitterDistance = 290;
            this.splitContainer1.TabIndex = 21;
            // 
            // checkBoxSelectAll
            // 
            this.checkBoxSelectAll.AutoSize = true;
            this.checkBoxSelectAll.Location = new System.Drawing.Point(19, 281);
            this.checkBoxSelectAll.Name = "checkBoxSelectAll";
            this.checkBoxSelectAll.Size = new System.Drawing.Size(15, 14);
            this.checkBoxSelectAll.TabIndex = 23;
            this.checkBoxSelectAll.UseVisualStyleBackColor = true;
            this.checkBoxSelectAll.CheckedChanged += new System.EventHandler(this.CheckBoxSelectAll_CheckedChanged);
            // 
            // SearchImage
            // 
            this.SearchImage.Image = ((System.Drawing.Image)(resources.GetObject("SearchImage.Image")));
            this.SearchImage.Location = new System.Drawing.Point(17, 579);
            this.SearchImage.Name = "SearchImage";
            this.SearchImage.Size = new System.Drawing.Size(168, 40);
            this.SearchImage.TabIndex = 35;
            this.SearchImage.TabStop = false;
            this.SearchImage.Visible = false;
            // 
            // btnExport
            // 
            this.btnExport.BackColor = System.Drawing.Color.Navy;
            this.btnExport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExport.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExport.ForeColor = System.Drawing.Color.White;
            this.btnExport.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnExport.Location = new System.Drawing.Point(596, 586);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(105, 31);
            this.btnExport.TabIndex = 12;
            this.btnExport.Text = "Export";
            this.btnExport.UseVisualStyleBackColor = false;
            this.btnExport.Click += new System.EventHandler(this.BtnExport_Click);
            // 
            // mailList
            // 
            this.mailList.AllowColumnReorder = true;
            this.mailList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mailList.CheckBoxes = true;
            this.mailList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader0,
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            this.mailList.ContextMenuStrip = this.contextMenuExport;
            this.mailList.FullRowSelect = true;
            this.mailList.GridLines = true;
            this.mailList.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mailList.LargeImageList = this.imageListMail;
            this.mailList.Location = new System.Drawing.Point(15, 275);
            this.mailList.MultiSelect = false;
            this.mailList.Name = "mailList";
            this.mailList.ShowItemToolTips = true;
            this.mailList.Size = new System.Drawing.Size(688, 298);
            this.mailList.SmallImageList = this.imageListMail;
            this.mailList.TabIndex = 18;
            this.mailList.UseCompatibleStateImageBehavior = false;
            this.mailList.View = System.Windows.Forms.View.Details;
            this.mailList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.MailList_MouseDoubleClick);
            // 
            // columnHeader0
            // 
            this.columnHeader0.Text = "";
            this.columnHeader0.Width = 40;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "FROM";
            this.columnHeader1.Width = 100;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "TO";
            this.columnHeader2.Width = 130;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "SUBJECT";
            this.columnHeader3.Width = 120;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "DATE/TIME";
            this.columnHeader4.Width = 220;
            // 
            // contextMenuExport
            // 
            this.contextMenuExport.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveAsEMLToolStripMenuItem,
            this.saveAsMSGToolStripMenuItem,
            this.saveAsRTFToolStripMenuItem,
            this.saveAsHTMLToolStripMenuItem,
            this.saveAsMHTMLToolStripMenuItem});
            this.contextMenuExport.Name = "contextMenuExport";
            this.contextMenuExport.Size = new System.Drawing.Size(178, 214);
            // 
            // saveAsEMLToolStripMenuItem
            // 
            this.saveAsEMLToolStripMenuItem.Image = global::SyteNor.Properties.Resources.eml;
            this.saveAsEMLToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.saveAsEMLToolStripMenuItem.Name = "saveAsEMLToolStripMenuItem";
            this.saveAsEMLToolStripMenuItem.Size = new System.Drawing.Size(177, 42);
            this.saveAsEMLToolStripMenuItem.Text = "Save As EML";
            this.saveAsEMLToolStripMenuItem.Click += new System.EventHandler(this.SaveAsEMLToolStripMenuItem_Click);
            // 
            // saveAsMSGToolStripMenuItem
            // 
            this.saveAsMSGToolStripMenuItem.Image = global::SyteNor.Properties.Resources.msg;
            this.saveAsMSGToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.saveAsMSGToolStripMenuItem.Name = "saveAsMSGToolStripMenuItem";
            this.saveAsMSGToolStripMenuItem.Size = new System.Drawing.Size(177, 42);
            this.saveAsMSGToolStripMenuItem.Text = "Save As MSG";
            this.saveAsMSGToolStripMenuItem.Click += new System.EventHandler(this.SaveAsMSGToolStripMenuItem_Click);
            // 
            // saveAsRTFToolStripMenuItem
            // 
            this.saveAsRTFToolStripMenuItem.Image = global::SyteNor.Properties.Resources.rtf;
            this.saveAsRTFToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.saveAsRTFToolStripMenuItem.Name = "saveAsRTFToolStripMenuItem";
            this.saveAsRTFToolStripMenuItem.Size = new System.Drawing.Size(177, 42);
            this.saveAsRTFToolStripMenuItem.Text = "Save As RTF";
            this.saveAsRTFToolStripMenuItem.Click += new System.EventHandler(this.SaveAsRTFToolStripMenuItem_Click);
            // 
            // saveAsHTMLToolStripMenuItem
            // 
            this.saveAsHTMLToolStripMenuItem.Image = global::SyteNor.Properties.Resources.html;
            this.saveAsHTMLToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.saveAsHTMLToolStripMenuItem.Name = "saveAsHTMLToolStripMenuItem";
            this.saveAsHTMLToolStripMenuItem.Size = new System.Drawing.Size(177, 42);
            this.saveAsHTMLToolStripMenuItem.Text = "Save As HTML";
            this.saveAsHTMLToolStripMenuItem.Click += new System.EventHandler(this.SaveAsHTMLToolStripMenuItem_Click);
            // 
            // groupBoxSearch
            // 
            this.groupBoxSearch.Controls.Add(this.rbtnDateRange);
            this.groupBoxSearch.Controls.Add(this.Body);
            this.groupBoxSearch.Controls.Add(this.cbxHasAttachments);
            this.groupBoxSearch.Controls.Add(this.cbxUnread);
            this.groupBoxSearch.Controls.Add(this.rbtnBody);
            this.groupBoxSearch.Controls.Add(this.label2);
            this.groupBoxSearch.Controls.Add(this.cbxRead);
            this.groupBoxSearch.Controls.Add(this.label1);
            this.groupBoxSearch.Controls.Add(this.Subject);
            this.groupBoxSearch.Controls.Add(this.From);
            this.groupBoxSearch.Controls.Add(this.rbtnSubject);
            this.groupBoxSearch.Controls.Add(this.TO);
            this.groupBoxSearch.Controls.Add(this.dateTimeTo);
            this.groupBoxSearch.Controls.Add(this.buttonSearch);
            this.groupBoxSearch.Controls.Add(this.rbtnTo);
            this.groupBoxSearch.Controls.Add(this.buttonStop);
            this.groupBoxSearch.Controls.Add(this.rbtnFrom);
            this.groupBoxSearch.Controls.Add(this.buttonNewSearch);
            this.groupBoxSearch.Controls.Add(this.dateTimeFrom);
            this.groupBoxSearch.Location = new System.Drawing.Point(16, 8);
            this.groupBoxSearch.Name = "groupBoxSearch";
            this.groupBoxSearch.Size = new System.Drawing.Size(687, 244);
            this.groupBoxSearch.TabIndex = 19;
            this.groupBoxSearch.TabStop = false;
            this.groupBoxSearch.Text = "Search Criteria";
            // 
            // TO
            // 
            this.TO.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TO.Location = new System.Drawing.Point(93, 22);
            this.TO.Name = "TO";
            this.TO.Size = new System.Drawing.Size(456, 26);
            this.TO.TabIndex = 1;
            // 
            // dateTimeTo
            // 
            this.dateTimeTo.Enabled = false;
            this.dateTimeTo.Location = new System.Drawing.Point(406, 174);
            this.dateTimeTo.Name = "dateTimeTo";
            this.dateTimeTo.Size = new System.Drawing.Size(200, 20);
            this.dateTimeTo.TabIndex = 14;
            // 
            // buttonSearch
            // 
            this.buttonSearch.BackColor = System.Drawing.Color.Navy;
            this.buttonSearch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonSearch.ForeColor = System.Drawing.Color.White;
            this.buttonSearch.Location = new System.Drawing.Point(567, 22);
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.Size = new System.Drawing.Size(105, 31);
            this.buttonSearch.TabIndex = 12;
            this.buttonSearch.Text = "Search";
            this.buttonSearch.UseVisualStyleBackColor = false;
            this.buttonSearch.Click += new System.EventHandler(this.ButtonSearch_Click);
            // 
            // rbtnTo
            // 
            this.rbtnTo.AutoSize = true;
            this.rbtnTo.Checked = true;
            this.rbtnTo.Location = new System.Drawing.Point(13, 26);
            this.rbtnTo.Name = "rbtnTo";
            this.rbtnTo.Size = new System.Drawing.Size(40, 17);
            this.rbtnTo.TabIndex = 15;
            this.rbtnTo.TabStop = true;
            this.rbtnTo.Text = "TO";
            this.rbtnTo.UseVisualStyleBackColor = true;
            this.rbtnTo.CheckedChanged += new System.EventHandler(this.RbtnTo_CheckedChanged);
            // 
            // buttonStop
            // 
            this.buttonStop.BackColor = System.Drawing.Color.Navy;
            this.buttonStop.Enabled = false;
            this.buttonStop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonStop.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonStop.ForeColor = System.Drawing.Color.White;
            this.buttonStop.Location = new System.Drawing.Point(567, 77);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(105, 31);
            this.buttonStop.TabIndex = 12;
            this.buttonStop.Text = "Stop";
            this.buttonStop.UseVisualStyleBackColor = false;
            this.buttonStop.Click += new System.EventHandler(this.ButtonStop_Click);
            // 
            // rbtnFrom
            // 
            this.rbtnFrom.AutoSize = true;
            this.rbtnFrom.Location = new System.Drawing.Point(13, 65);
            this.rbtnFrom.Name = "rbtnFrom";
            this.rbtnFrom.Size = new System.Drawing.Size(56, 17);
            this.rbtnFrom.TabIndex = 15;
            this.rbtnFrom.Text = "FROM";
            this.rbtnFrom.UseVisualStyleBackColor = true;
            this.rbtnFrom.CheckedChanged += new System.EventHandler(this.RbtnFrom_CheckedChanged);
            // 
            // buttonNewSearch
            // 
            this.buttonNewSearch.BackColor = System.Drawing.Color.Navy;
            this.buttonNewSearch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonNewSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonNewSearch.ForeColor = System.Drawing.Color.White;
            this.buttonNewSearch.Location = new System.Drawing.Point(567, 129);
            this.buttonNewSearch.Name = "buttonNewSearch";
            this.buttonNewSearch.Size = new System.Drawing.Size(105, 31);
            this.buttonNewSearch.TabIndex = 12;
            this.buttonNewSearch.Text = "New Search";
            this.buttonNewSearch.UseVisualStyleBackColor = false;
            this.buttonNewSearch.Click += new System.EventHandler(this.ButtonNewSearch_Click);
            // 
            // dateTimeFrom
            // 
            this.dateTimeFrom.Enabled = false;
            this.dateTimeFrom.Location = new System.Drawing.Point(157, 174);
            this.dateTimeFrom.Name = "dateTimeFrom";
            this.dateTimeFrom.Size = new System.Drawing.Size(200, 20);
            this.dateTimeFrom.TabIndex = 14;
            // 
            // SearchMails
            // 
            this.AcceptButton = this.buttonSearch;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1012, 629);
            this.Controls.Add(this.splitContainer1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(1028, 668);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(1028, 668);
            this.Name = "SearchMails";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SearchMails";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SearchMails_FormClosing);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SearchImage)).EndInit();
            this.contextMenuExport.ResumeLayout(false);
            this.groupBoxSearch.ResumeLayout(false);
            this.groupBoxSearch.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TreeView treeViewMail;
        private System.Windows.Forms.ImageList imageListTree;
        private System.Windows.Forms.CheckBox rbtnDateRange;
        private System.Windows.Forms.TextBox Body;
        private System.Windows.Forms.CheckBox cbxHasAttachments;
        private System.Windows.Forms.CheckBox cbxUnread;
        private System.Windows.Forms.RadioButton rbtnBody;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox cbxRead;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.ImageList imageListMail;
        private System.Windows.Forms.ToolStripMenuItem saveAsMHTMLToolStripMenuItem;
        private System.Windows.Forms.TextBox Subject;
        private System.Windows.Forms.TextBox From;
        private System.Windows.Forms.RadioButton rbtnSubject;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.PictureBox SearchImage;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.ListView mailList;
        private System.Windows.Forms.ColumnHeader columnHeader0;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ContextMenuStrip contextMenuExport;
        private System.Windows.Forms.ToolStripMenuItem saveAsEMLToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsRTFToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsHTMLToolStripMenuItem;
        private System.Windows.Forms.GroupBox groupBoxSearch;
        private System.Windows.Forms.TextBox TO;
        private System.Windows.Forms.DateTimePicker dateTimeTo;
        private System.Windows.Forms.Button buttonSearch;
        private System.Windows.Forms.RadioButton rbtnTo;
        private System.Windows.Forms.Button buttonStop;
        private System.Windows.Forms.RadioButton rbtnFrom;
        private System.Windows.Forms.Button buttonNewSearch;
        private System.Windows.Forms.DateTimePicker dateTimeFrom;
        private System.Windows.Forms.CheckBox checkBoxSelectAll;
        private System.Windows.Forms.ToolStripMenuItem saveAsMSGToolStripMenuItem;
    }
}
