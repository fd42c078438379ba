/*
 * Drives the program's entry point from outside: the tree it builds for a storage, exit code 2 for
 * bad command words, the search window opened on the given files, and the trial cap of 25 exported
 * items per folder. Window runs go through Ui.Run, and each test works in its own Workspace.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aspose.Email.Outlook.Pst;
using Xunit;

namespace SyteNor.Tests
{
    public class StartTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own temporary folder and
        /// sample copy.
        /// </summary>
        readonly Workspace work = new Workspace();

        [Fact]
        public void Start_builds_the_tree_both_windows_read()
        {
            TreeNode root = Program.BuildTree(new[] { work.Sample }).Nodes[0];
            TreeNode file = root.Nodes.Cast<TreeNode>().Single();
            // A file node is named by its full path, shows the file name, has the name without
            // extension as its tip, and has no tag.
            Assert.Equal(new object[] { work.Sample, "sample.pst", "sample", null }, new[] { file.Name, file.Text, file.ToolTipText, file.Tag });
            Assert.Equal(new[] { "Inbox", "Sent Items", "Personal", "Deleted Items", "Contacts", "Calendar", "Tasks", "Notes" }, file.Nodes.Cast<TreeNode>().Select(n => n.Text));
            TreeNode projects = file.Nodes[0].Nodes.Cast<TreeNode>().Single();
            // Folder nodes also carry the storage path as their name, and their tag holds the
            // folder's info.
            Assert.Equal(new object[] { work.Sample, "Projects", "Projects", 1, 2 }, new object[] { projects.Name, projects.Text, projects.ToolTipText, projects.ImageIndex, projects.SelectedImageIndex });
            Assert.Equal(1, ((FolderInfo)projects.Tag).ContentCount);
        }

        [Theory]
        [InlineData("")]
        [InlineData("search")]
        [InlineData("frobnicate a.pst")]
        [InlineData("export xyz out a.pst")]
        [InlineData("export eml out a.pst --bogus")]
        [InlineData("export eml out")]
        public void Start_refuses_missing_and_unknown_words(string words)
        {
            // Empty entries are dropped, so the empty case passes no arguments at all.
            Assert.Equal(2, Program.Main(words.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries)));
        }

        [Fact]
        public void Start_opens_the_search_window_on_the_files()
        {
            string[] files = null;
            int code = -1;
            Ui.Run(u => code = Program.Main(new[] { "search", work.Sample }), f =>
            {
                files = Ui.Get<TreeView>(f, "treeViewMail").Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Name).ToArray();
                Assert.True(((SearchMails)f).Demo);
                // Cancel ends the window so Main can return, and returning true marks the dialog
                // as handled.
                Ui.Click(f, "BtnCancel_Click");
                return true;
            });
            Assert.Equal(0, code);
            Assert.Equal(new[] { work.Sample }, files);
        }

        [Fact]
        public void Start_exports_as_the_trial_at_most_25_items_a_folder()
        {
            string big = work.Big(30);
            string folder = Path.Combine(work.Folder, "trial");
            int code = -1;
            Ui.Run(u => code = Program.Main(new[] { "export", "eml", folder, big, "--naming", "Subject" }));
            Assert.Equal(0, code);
            // Ordinal order puts Message 10 before Message 2, the same order Workspace.Files
            // returns.
            Assert.Equal(Enumerable.Range(1, 25).Select(i => "big/Inbox/Message " + i + ".eml").OrderBy(f => f, System.StringComparer.Ordinal), Workspace.Files(folder));
        }
    }
}
