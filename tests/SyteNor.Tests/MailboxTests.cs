/*
 * Runs mailbox export end to end against a folder used as the mailbox path, then compares the
 * files that landed there with the expected layout. Export builds an ExportProgress over the
 * workspace tree and fixes the date window. Each test therefore varies only the primary or archive
 * target, the contacts and calendar switches, and the date filter. One test goes through
 * Program.Main instead to cover the command line. Folders is the expected full export: tests
 * prefix it with the folder the output should land under, or switch contacts to vCard names.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aspose.Email.Exchange;
using Xunit;

namespace SyteNor.Tests
{
    public class MailboxTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so work and the mailbox path derived from it
        /// are not shared between tests.
        /// </summary>
        readonly Workspace work = new Workspace();
        readonly string mailbox;

        public MailboxTests()
        {
            // The mailbox subfolder is not created here; tests that need the archive root create
            // it, and exported files are read back from under this path.
            mailbox = Path.Combine(work.Folder, "mailbox");
        }

        /// <summary>
        /// The date window only matters when filter is true. The positional arguments after it are
        /// the same in every test, so results differ only by the parameters exposed here.
        /// </summary>
        ExportProgress Export(bool primary, string archive, bool contacts = false, bool calendar = false, bool filter = false)
        {
            IEWSClient client = EWSClient.GetEWSClient(mailbox, "user", "password");
            return new ExportProgress(client, work.Tree(), "office365", primary, archive, filter, new DateTime(2024, 3, 1), new DateTime(2024, 3, 11),
                false, null, contacts, calendar, null, false);
        }

        /// <summary>The files under a mailbox folder.</summary>
        string[] Landed(string folder = "")
        {
            return Workspace.Files(Path.Combine(mailbox, folder)).ToArray();
        }

        /// <summary>
        /// Expected relative paths of a full export, in the order Landed returns them. Characters
        /// such as '?' and ':' in subjects become '_', e.g. "Re: Lunch on Friday?" lands as "Re_
        /// Lunch on Friday_.eml".
        /// </summary>
        static readonly string[] Folders = { "Calendar/Dentist.eml", "Calendar/Team meeting.eml", "Contacts/Alice Walker.eml", "Contacts/Carol King.eml",
            "Deleted Items/Spring newsletter.eml", "Inbox/Lunch on Friday_.eml", "Inbox/Meeting notes.eml", "Inbox/Projects/Project kickoff.eml",
            "Inbox/Quarterly report.eml", "Notes/Wi-Fi password.eml", "Personal/Parking permit.eml", "Sent Items/Minutes_ budget review for the second quarter.eml",
            "Sent Items/Re_ Lunch on Friday_.eml", "Tasks/Renew passport.eml" };

        [Fact]
        public void Start_exports_into_the_primary_folders()
        {
            int code = -1;
            // Inserts an appointment-class Birthdays folder just before Tasks in the sample, so
            // the export must place a calendar-class folder outside Calendar under
            // Calendar/Birthdays.
            File.WriteAllText(work.Sample, File.ReadAllText(work.Sample).Replace("<folder name=\"Tasks\"", "<folder name=\"Birthdays\" class=\"IPF.Appointment\" id=\"b\">"
                + "<item class=\"IPM.Appointment\"><p n=\"Subject\">Dana turns 40</p><p n=\"StartDate\">2024-05-04T00:00:00</p></item></folder><folder name=\"Tasks\""));
            // A return code of 0 from Main is the success signal checked next.
            Ui.Run(u => code = Program.Main(new[] { "export", "office365", mailbox, work.Sample, "--primary", "--user", "u", "--password", "p" }));
            Assert.Equal(0, code);
            // Through the command line contacts land as .vcf. The inserted folder's single item
            // comes first in the listing.
            Assert.Equal(Folders.Select(f => f.StartsWith("Contacts/") ? f.Replace(".eml", ".vcf") : f).Prepend("Calendar/Birthdays/Dana turns 40.eml"), Landed());
        }

        /// <summary>
        /// Rows trace where output lands: without primary it goes under archivemsgfolderroot; a
        /// named archive adds the name plus a "sample" level; with primary and a name, only those
        /// two levels prefix the files.
        /// </summary>
        [Theory]
        [InlineData(false, "", "archivemsgfolderroot/")]
        [InlineData(false, "Old", "archivemsgfolderroot/Old/sample/")]
        [InlineData(true, "Old", "Old/sample/")]
        public void Archive_and_named_folders(bool primary, string archive, string under)
        {
            // The archive root is created up front; without it a non-primary export shows the
            // in-place archive dialog instead, as the next test checks.
            Directory.CreateDirectory(Path.Combine(mailbox, "archivemsgfolderroot"));
            Assert.Equal(DialogResult.OK, ExportTests.Run(() => Export(primary, archive)));
            // Only files under the expected prefix are compared, so each row must hold the whole
            // of Folders there, in the same order.
            Assert.Equal(Folders.Select(f => under + f), Landed().Where(f => f.StartsWith(under)));
        }

        [Fact]
        public void Mailbox_without_archive_shows_the_in_place_archive_dialog()
        {
            bool error = false;
            // With no archive root present, the non-primary export sets Error, shows exactly one
            // InPlaceArchive dialog and writes no .eml file.
            Ui ui = Ui.Run(u =>
            {
                ExportProgress form = Export(false, "");
                form.ShowDialog();
                error = form.Error;
            }, f => f is InPlaceArchive && Ui.Close(f));
            Assert.True(error);
            Assert.Single(ui.Dialogs.OfType<InPlaceArchive>());
            Assert.DoesNotContain(Landed(), f => f.EndsWith(".eml"));
        }

        [Theory]
        [InlineData("")]
        [InlineData("Old")]
        public void Primary_export_of_a_storage_that_cannot_be_read_reports_an_error(string archive)
        {
            bool error = false;
            Ui.Run(u =>
            {
                ExportProgress form = Export(true, archive);
                // The sample is overwritten after the form is built but before it is shown, so the
                // failure arises while the export runs, not when the form is constructed.
                File.WriteAllText(work.Sample, "not a storage");
                form.ShowDialog();
                error = form.Error;
            });
            Assert.True(error);
        }

        [Theory]
        [InlineData(true, false, "Contacts/Alice Walker.vcf|Contacts/Carol King.vcf")]
        [InlineData(false, true, "Calendar/Dentist.eml|Calendar/Team meeting.eml")]
        public void Contacts_only_and_calendar_only(bool contacts, bool calendar, string files)
        {
            Assert.Equal(DialogResult.OK, ExportTests.Run(() => Export(true, "", contacts, calendar)));
            // With only one switch on, only that folder's items land, and contacts are written as
            // .vcf.
            Assert.Equal(files.Split('|'), Landed());
        }

        [Fact]
        public void Date_filter_keeps_appointments_ending_and_messages_delivered_in_the_range()
        {
            Directory.CreateDirectory(Path.Combine(mailbox, "archivemsgfolderroot"));
            Assert.Equal(DialogResult.OK, ExportTests.Run(() => Export(false, "", filter: true)));
            // Of the archive output only the appointment ending in the window and the messages
            // delivered in it remain; every other item in Folders is filtered out.
            Assert.Equal(new[] { "Calendar/Team meeting.eml", "Inbox/Lunch on Friday_.eml", "Inbox/Quarterly report.eml", "Sent Items/Re_ Lunch on Friday_.eml" },
                Landed("archivemsgfolderroot"));
        }
    }
}
