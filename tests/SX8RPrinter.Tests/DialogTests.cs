/*
 * Drives real WinForms dialogs from CustomMessageBox and from WordPrinter's export error path. A
 * polling timer finds the newly shown form, records its texts through a callback and closes it.
 * That closing lets the modal call made on the test thread return, so the assertions can run
 * afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ResourceManagement;
using Xunit;

namespace SX8RPrinter.Tests
{
    public class DialogTests
    {
        private static string Text(string key) => XMLResourceManager.Default.GetMLString(key);

        /// <summary>
        /// Starts a timer that, once a form other than <paramref name="owner"/> is open, hands it to
        /// <paramref name="onShown"/> and closes it.
        /// </summary>
        private static Timer CloseDialogWhenShown(Action<Form> onShown, Form? owner = null)
        {
            // A Forms timer ticks on the thread's message loop, which a modal dialog keeps
            // running. Disposing it at the end of the using block stops it.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // Excluding the owner keeps the message box itself from being taken when a second
                // dialog is awaited.
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form != owner && form.Visible);
                if (dialog != null)
                {
                    timer.Stop();
                    onShown(dialog);
                    dialog.Close();
                }
            };
            timer.Start();
            return timer;
        }

        [Fact]
        public void ExportWithoutWordShowsTheLinkBoxAndLogsTheError()
        {
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ErrorLog.txt");
            // Deleting the log first means the "Error:" check can only match this run's entry.
            File.Delete(log);
            var printer = new WordPrinter();
            printer.SetBasicSettingsData(new FakeUnit());
            string message = null, link = null;

            using (CloseDialogWhenShown(dialog =>
            {
                message = dialog.Controls["lblMessage"].Text;
                link = dialog.Controls["linklblMessage"].Text;
            }))
            {
                // The export is expected to fail here. It should show the two-part message with a
                // link and append an error to the log beside the binaries.
                printer.Export("P");
            }

            Assert.Equal(Text("SAVE_WORD_DOCUMENT_ERROR_1"), message);
            Assert.Equal(Text("SAVE_WORD_DOCUMENT_ERROR_2"), link);
            Assert.Contains("Error:", File.ReadAllText(log));
        }

        [Fact]
        public void OkButtonTakesItsTextFromTheTag()
        {
            using var box = new CustomMessageBox("m", "l", "c", MessageBoxIcon.Error);
            using var form = new Form();
            // The tag holds a quoted "TXT=key;" entry. It sits inside a panel, so UpdateStrings
            // has to reach nested controls.
            var label = new Label { Tag = "\"TXT=IDS_NAME;\"" };
            form.Controls.Add(new Panel { Controls = { label } });

            MultiLanguage.Default.UpdateStrings(form);

            Assert.Equal(Text("OK_0"), box.Controls["btnOK"].Text);
            Assert.Equal(Text("IDS_NAME"), label.Text);
        }

        [Fact]
        public void ALinkThatCannotBeOpenedShowsTheErrorInsteadOfThrowing()
        {
            using var box = new CustomMessageBox("m", "/no/such/file.sx8r", "c", MessageBoxIcon.Warning);
            // The click handler is private and is called by reflection with null event args. If it
            // threw, Invoke would throw as well, so a captured dialog title shows the error was
            // reported instead.
            var click = typeof(CustomMessageBox).GetMethod("linklblMessage_LinkClicked", BindingFlags.NonPublic | BindingFlags.Instance);
            string shown = null;

            using (CloseDialogWhenShown(dialog => shown = dialog.Text, box))
            {
                click.Invoke(box, new object[] { box, null });
            }

            Assert.NotNull(shown);
        }
    }
}
