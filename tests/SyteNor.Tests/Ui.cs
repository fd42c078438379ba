/*
 * Runs a body on its own STA thread, where a message-loop timer finds newly shown modal forms
 * every 50 ms. Message boxes have their text saved and are closed, and other dialogs are posted to
 * the test's handler. A failure in the body or handler comes back to the caller wrapped in one
 * exception. The static helpers reach private fields and handlers by reflection, and Workspace
 * gives each test a temporary folder with the sample storage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace SyteNor.Tests
{
    /// <summary>
    /// Runs window code on a thread of its own and answers the dialogs it opens: message boxes are
    /// read and closed, other dialogs go to the test's handler (which fills or closes them).
    /// </summary>
    public sealed class Ui
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        public readonly List<string> Messages = new List<string>();
        /// <summary>
        /// Holds every modal form met, except those the handler declined, and Run disposes them at
        /// the end.
        /// </summary>
        public readonly List<Form> Dialogs = new List<Form>();
        /// <summary>
        /// Holds the forms already taken up, so later ticks skip them; a form leaves when its
        /// visibility changes, so one shown again is answered again.
        /// </summary>
        readonly HashSet<Form> open = new HashSet<Form>();
        Func<Form, bool> handler;
        /// <summary>
        /// Holds the first exception thrown by the handler, which Run rethrows only when the body
        /// itself did not fail.
        /// </summary>
        Exception Failure;

        public static Ui Run(Action<Ui> body, Func<Form, bool> handler = null)
        {
            Ui ui = new Ui { handler = handler };
            Exception failure = null;
            Thread thread = new Thread(() =>
            {
                // This timer ticks on the thread that created it, and only while that thread pumps
                // messages, as a modal dialog's loop does.
                using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
                {
                    timer.Tick += (s, e) => ui.Answer();
                    timer.Start();
                    // Caught here, since an exception escaping a thread of its own would end the
                    // whole process.
                    try { body(ui); }
                    catch (Exception ex) { failure = ex; }
                    // Dialogs first: a window finalized later while its owner is gone breaks the drawing library.
                    foreach (Form form in ui.Dialogs.Concat(Application.OpenForms.Cast<Form>()).ToList())
                    {
                        form.Dispose();
                    }
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // A body stuck in an unanswered dialog fails after 60 seconds; the thread is left
            // running.
            if (!thread.Join(TimeSpan.FromSeconds(60)))
            {
                throw new TimeoutException("The window did not finish.");
            }
            // The body's own failure wins over one from the handler.
            if ((failure = failure ?? ui.Failure) != null)
            {
                throw new Exception("UI thread failed", failure);
            }
            return ui;
        }

        void Answer()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!form.Modal || open.Contains(form))
                {
                    continue;
                }
                open.Add(form);
                form.VisibleChanged += (s, e) => open.Remove(form);
                Dialogs.Add(form);
                // Message boxes are told apart by the name of the form type that shows them, and
                // their text is read from that form's private field.
                if (form.GetType().Name == "MessageBoxForm")
                {
                    Messages.Add((string)Get(form, "msgbox_text"));
                    Close(form);
                }
                else
                {
                    // Outside the timer's tick, so that dialogs the handler opens are answered too.
                    form.BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            // With no handler, or when the handler returns false, the form is
                            // forgotten, so a later tick picks it up again while it stays open.
                            if (handler == null || !handler(form)) { Dialogs.Remove(form); open.Remove(form); }
                        }
                        catch (Exception ex)
                        {
                            Failure = Failure ?? ex;
                            // Closing lets the dialog's modal loop end, so the body can return and
                            // Run can report the failure.
                            form.Close();
                        }
                    }));
                }
            }
        }

        /// <summary>Closes a dialog on the thread that shows it.</summary>
        public static bool Close(Form form)
        {
            form.BeginInvoke((Action)form.Close);
            return true;
        }

        /// <summary>Pumps messages until the condition holds.</summary>
        public static void Until(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    throw new TimeoutException("Condition not met.");
                }
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static object Get(object target, string field)
        {
            // Walks the base types, since private fields of a base class are not found through the
            // derived type.
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, Any);
                if (info != null)
                {
                    return info.GetValue(target);
                }
            }
            throw new MissingFieldException(field);
        }

        public static T Get<T>(object target, string field)
        {
            return (T)Get(target, field);
        }

        public static object Call(object target, string method, params object[] args)
        {
            Type type = target.GetType();
            // Looks only at the methods each type declares itself, climbing to the first type that
            // has one by that name.
            while (type.GetMethod(method, Any | BindingFlags.DeclaredOnly) == null)
            {
                type = type.BaseType;
            }
            return type.GetMethod(method, Any | BindingFlags.DeclaredOnly).Invoke(target, args);
        }

        /// <summary>Clicks a button through its private handler.</summary>
        public static void Click(object target, string handler)
        {
            // Handlers take a sender and event arguments; the sender is passed as null.
            Call(target, handler, null, EventArgs.Empty);
        }

        /// <summary>Answers an open file dialog of the program with the path given.</summary>
        public static bool SaveAs(CommonDialog dialog, string path)
        {
            // Fills the dialog's file name box and runs its own button handler, as if the path
            // were typed and confirmed.
            Get<ComboBox>(dialog, "fileNameComboBox").Text = path;
            Call(dialog, "OnClickOpenSaveButton", null, EventArgs.Empty);
            return true;
        }
    }

    /// <summary>A fresh folder with a copy of the sample storage, and the tree the start builds on it.</summary>
    public sealed class Workspace
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "syte-" + Guid.NewGuid().ToString("N"));
        public readonly string Sample;

        public Workspace()
        {
            Directory.CreateDirectory(Folder);
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs from the test binaries' folder until one holds the sample below it.
            while (!File.Exists(Path.Combine(dir, "stubs/sample/sample.pst")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            Sample = Path.Combine(Folder, "sample.pst");
            File.Copy(Path.Combine(dir, "stubs/sample/sample.pst"), Sample);
        }

        /// <summary>A storage with one Inbox of that many messages, each with its own subject.</summary>
        public string Big(int count)
        {
            string path = Path.Combine(Folder, "big.pst");
            // Writes the storage as markup: an unnamed root folder holding one Inbox, whose item i
            // has subject Message i and body Text i, so Big(3) gives Message 1 to Message 3.
            File.WriteAllText(path, "<storage name=\"big\"><folder name=\"\" class=\"IPF.Note\" id=\"r\"><folder name=\"Inbox\" class=\"IPF.Note\" id=\"i\">"
                + string.Concat(Enumerable.Range(1, count).Select(i => "<item class=\"IPM.Note\"><p n=\"Subject\">Message " + i + "</p><p n=\"DisplayTo\">Bob</p>"
                    + "<p n=\"SenderName\">Ann</p><p n=\"Body\">Text " + i + "</p><p n=\"DeliveryTime\">2024-01-01T00:00:00</p></item>"))
                + "</folder></folder></storage>");
            return path;
        }

        public string Out(string name)
        {
            return Directory.CreateDirectory(Path.Combine(Folder, name)).FullName;
        }

        public TreeView Tree(bool checkAll = true, params string[] files)
        {
            TreeView tree = Program.BuildTree(files.Length > 0 ? files : new[] { Sample });
            if (checkAll)
            {
                foreach (TreeNode node in All(tree.Nodes))
                {
                    node.Checked = true;
                }
            }
            return tree;
        }

        public static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node;
                foreach (TreeNode child in All(node.Nodes))
                {
                    yield return child;
                }
            }
        }

        /// <summary>Names of the files below a folder, relative to it, with '/' between parts.</summary>
        public static List<string> Files(string folder)
        {
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
                .Select(f => f.Substring(folder.Length + 1)).OrderBy(f => f, StringComparer.Ordinal).ToList();
        }
    }
}
