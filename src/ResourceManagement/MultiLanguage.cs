using System.Windows.Forms;

namespace ResourceManagement
{
    /// <summary>
    /// Puts the text table's strings on a form: a control whose Tag holds <c>TXT=KEY;</c> gets the
    /// text of KEY.
    /// </summary>
    public class MultiLanguage
    {
        public static MultiLanguage Default { get; } = new MultiLanguage();

        public void UpdateStrings(Control control)
        {
            // The Tag may be quoted, as in "\"TXT=OK_0;\"", and may hold other entries beside TXT.
            foreach (var entry in (control.Tag as string ?? string.Empty).Trim('"').Split(';'))
            {
                if (entry.StartsWith("TXT="))
                {
                    control.Text = XMLResourceManager.Default.GetMLString(entry.Substring(4));
                }
            }

            foreach (Control child in control.Controls)
            {
                UpdateStrings(child);
            }
        }
    }
}
