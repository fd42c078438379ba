using Aspose.Email.Mail;
using Aspose.Email.Outlook;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace SyteNor
{
    /// <summary>
    /// Saves the messages checked in the search window into one folder, each in a file named from
    /// its subject, in the format chosen from the same list as the search window's Save As menu.
    /// </summary>
    public partial class ExportSelected : Form
    {
        List<MapiMessage> Messages;
        /// <summary>
        /// Characters replaced with '-' when a subject is turned into a file name, as in
        /// SearchMails.
        /// </summary>
        private char[] InvalidChars = new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|', '[', ']', '^', '`', '~' };

        public bool Demo { get; set; }

        public ExportSelected(List<MapiMessage> messages, bool demo)
        {
            InitializeComponent();
            this.comboBoxFormat.SelectedIndex = 0;
            this.Messages = messages;
            this.Demo = demo;
        }

        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            if (this.folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                this.textBoxFolder.Text = this.folderBrowserDialog.SelectedPath;
            }
        }

        private void ButtonExport_Click(object sender, EventArgs e)
        {
            string folder = this.textBoxFolder.Text.Trim();
            if (folder == "")
            {
                MessageBox.Show(this, "Please Select A Destination Folder!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            Directory.CreateDirectory(folder);
            string format = (string)this.comboBoxFormat.SelectedItem;
            string ext = "." + format.ToLower();

            foreach (MapiMessage message in Messages)
            {
                Aspose.Email.Mail.MailMessage EmailMsg = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });

                // Named as the Save As items name a file: characters in InvalidChars turn into '-', an empty
                // or null subject becomes "(no subject)", and a name longer than 25 characters is
                // cut to its first 24.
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

                // "name.eml" when free, else "name (1).eml", "name (2).eml", ...
                string path = Path.Combine(folder, file + ext);
                for (int n = 1; File.Exists(path); n++)
                {
                    path = Path.Combine(folder, file + " (" + n + ")" + ext);
                }

                switch (format)
                {
                    case "EML":
                        EmailMsg.Save(path, Aspose.Email.Mail.SaveOptions.DefaultEml);
                        break;
                    case "MSG":
                        EmailMsg.Save(path, Aspose.Email.Mail.SaveOptions.DefaultMsg);
                        break;
                    case "RTF":
                        using (FileStream fs = new FileStream(path, FileMode.Create))
                        using (TextWriter w = new StreamWriter(fs))
                        {
                            w.Write(message.BodyRtf);
                            w.Flush();
                        }
                        break;
                    case "HTML":
                        EmailMsg.Save(path, Aspose.Email.Mail.SaveOptions.DefaultHtml);
                        break;
                    case "MHTML":
                        EmailMsg.Save(path, Aspose.Email.Mail.SaveOptions.DefaultMhtml);
                        break;
                }
            }
            this.DialogResult = DialogResult.OK;
        }
    }
}
