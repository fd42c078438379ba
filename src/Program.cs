using Aspose.Email.Exchange;
using Aspose.Email.Outlook.Pst;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SyteNor
{
    public static class Program
    {
        const string Usage = "usage: SyteNor.exe search FILE... | export FORMAT DESTINATION FILE... [--naming NAME] [--from yyyy-MM-dd --to yyyy-MM-dd] [--log DIR] [--single] [--split SIZE MB|GB] [--user U --password P] [--primary] [--archive NAME] [--contacts] [--calendar]";
        static readonly string[] Formats = { "pst", "office365", "exchange", "eml", "emlx", "msg", "html", "mhtml", "rtf", "ics", "vcf", "csv", "smbox", "dmbox" };
        static readonly string[] ValueOptions = { "--naming", "--from", "--to", "--log", "--user", "--password", "--archive" };
        static readonly string[] Switches = { "--single", "--primary", "--contacts", "--calendar" };

        /// <summary>
        /// The tree both windows read: a root, a node per file (Name its full path, no Tag), and under it
        /// the storage's folders, recursively (Name the file's path, Tag its FolderInfo).
        /// </summary>
        public static TreeView BuildTree(IEnumerable<string> files)
        {
            TreeView tree = new TreeView();
            TreeNode root = tree.Nodes.Add("Outlook Data Files");
            foreach (string file in files.Select(Path.GetFullPath))
            {
                TreeNode fileNode = new TreeNode(Path.GetFileName(file), 1, 2) { Name = file, ToolTipText = Path.GetFileNameWithoutExtension(file) };
                root.Nodes.Add(fileNode);
                using (PersonalStorage pst = PersonalStorage.FromFile(file))
                {
                    AddFolders(fileNode, file, pst.RootFolder);
                }
            }
            return tree;
        }

        static void AddFolders(TreeNode parent, string file, FolderInfo folder)
        {
            foreach (FolderInfo subFolder in folder.EnumerateFolders())
            {
                TreeNode node = new TreeNode(subFolder.DisplayName, 1, 2) { Name = file, Tag = subFolder, ToolTipText = subFolder.DisplayName };
                parent.Nodes.Add(node);
                AddFolders(node, file, subFolder);
            }
        }

        static void CheckAll(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                node.Checked = true;
                CheckAll(node.Nodes);
            }
        }

        [STAThread]
        public static int Main(string[] args)
        {
            List<string> words = new List<string>();
            Dictionary<string, string> options = new Dictionary<string, string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (ValueOptions.Contains(args[i]) && i + 1 < args.Length)
                {
                    options[args[i]] = args[++i];
                }
                else if (args[i] == "--split" && i + 2 < args.Length)
                {
                    options["--split"] = args[++i];
                    options["--unit"] = args[++i];
                }
                else if (Switches.Contains(args[i]))
                {
                    options[args[i]] = "";
                }
                else if (args[i].StartsWith("--"))
                {
                    return ShowUsage();
                }
                else
                {
                    words.Add(args[i]);
                }
            }

            bool demo = true;
            if (words.Count >= 2 && words[0] == "search")
            {
                using (SearchMails search = new SearchMails(BuildTree(words.Skip(1)), demo))
                {
                    search.ShowDialog();
                }
                return 0;
            }
            if (words.Count < 4 || words[0] != "export" || !Formats.Contains(words[1]))
            {
                return ShowUsage();
            }

            string format = words[1];
            string destination = words[2];
            TreeView tree = BuildTree(words.Skip(3));
            CheckAll(tree.Nodes);
            string value;
            bool dateFilter = options.ContainsKey("--from") || options.ContainsKey("--to");
            DateTime from = options.TryGetValue("--from", out value) ? DateTime.ParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture) : DateTime.MinValue;
            DateTime to = options.TryGetValue("--to", out value) ? DateTime.ParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture) : DateTime.MaxValue;
            bool createLogs = options.TryGetValue("--log", out string logFilePath);

            ExportProgress export;
            if (format == "office365" || format == "exchange")
            {
                IEWSClient client = EWSClient.GetEWSClient(destination, options.TryGetValue("--user", out value) ? value : "", options.TryGetValue("--password", out value) ? value : "");
                options.TryGetValue("--archive", out string archiveName);
                export = new ExportProgress(client, tree, format, options.ContainsKey("--primary"), archiveName, dateFilter, from, to, createLogs, logFilePath, options.ContainsKey("--contacts"), options.ContainsKey("--calendar"), null, demo);
            }
            else if (format == "pst")
            {
                Directory.CreateDirectory(destination);
                bool split = options.TryGetValue("--split", out value);
                decimal size = split ? decimal.Parse(value, CultureInfo.InvariantCulture) : 0;
                export = new ExportProgress(tree, destination, format, size, split ? options["--unit"] : null, dateFilter, from, to, null, options.ContainsKey("--single"), createLogs, logFilePath, split, demo);
            }
            else
            {
                Directory.CreateDirectory(destination);
                options.TryGetValue("--naming", out string naming);
                export = new ExportProgress(tree, naming, destination, format, dateFilter, from, to, null, createLogs, logFilePath, demo);
            }
            using (export)
            {
                export.ShowDialog();
                return export.Error ? 1 : 0;
            }
        }

        static int ShowUsage()
        {
            Console.Error.WriteLine(Usage);
            return 2;
        }
    }
}
