/*
 * Rewrites a message body in place, turning a fixed set of escaped HTML tags and escaped
 * non-breaking spaces back into markup. The single ref string is both input and output, and each
 * Replace result is assigned straight back to it. Which set of patterns runs depends on what the
 * body holds: a doubly escaped space first, otherwise an escaped lowercase table row. Any other
 * body is returned unchanged.
 */
using System;
using System.Windows.Forms;

namespace PSTConverterWizard
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Returns nothing, so the caller sees the result only through the ref argument.
        /// </summary>
        private void AppendUsingChilkat(ref string itemBodyFormatted)
        {
            // Any exception is swallowed, including the NullReferenceException that a null body
            // raises at the first IndexOf. Replacements assigned before a throw stay in the
            // caller's string.
            try
            {
                // Only this test ignores case. The inner test and every Replace call are
                // case-sensitive, so mixed-case forms such as "&Lt;br&gt" are never rewritten.
                if (itemBodyFormatted.IndexOf("&amp;amp;nbsp;", 0, StringComparison.OrdinalIgnoreCase) >= 0
                    || itemBodyFormatted.IndexOf("&amp;nbsp;", 0, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    // This test is case-sensitive. A body whose only match is "&amp;nbsp;" enters
                    // the outer branch but skips this block, and the else-if below is not tried
                    // either. Such a body comes back unchanged.
                    if (itemBodyFormatted.IndexOf("&amp;amp;nbsp;", 0) >= 0)
                    {
                        // The doubly escaped space is dropped outright, while the next line turns
                        // a singly escaped one into a real entity. For example,
                        // "a&amp;amp;nbsp;b&amp;nbsp;" becomes "ab&nbsp;".
                        itemBodyFormatted = itemBodyFormatted.Replace("&amp;amp;nbsp;", "");
                        itemBodyFormatted = itemBodyFormatted.Replace("&amp;nbsp;", "&nbsp;");
                        // Patterns without the trailing semicolon leave it in place: "&lt;BR&gt;"
                        // becomes "<BR>;". Patterns that include it, such as "&lt;B&gt;", leave
                        // nothing behind.
                        itemBodyFormatted = itemBodyFormatted.Replace("&lt;BR&gt", "<BR>");
                        itemBodyFormatted = itemBodyFormatted.Replace("&lt;br&gt", "<BR>");
                        itemBodyFormatted = itemBodyFormatted.Replace("&lt;p&gt", "<P>");
                        itemBodyFormatted = itemBodyFormatted.Replace("&lt;P&gt", "<P>");
                        // BR and P tags are uppercased above, but row tags keep the case they were
                        // found in.
                        itemBodyFormatted = itemBodyFormatted.Replace("&lt;tr&gt", "<tr>");
                        itemBodyFormatted = itemBodyFormatted.Replace("&lt;TR&gt", "<TR>");
                        // Only the opening prefix is unescaped, so the attributes and the closing
                        // "&gt" stay as they are. For example, "&lt;TABLE border=1&gt" becomes
                        // "<TABLE border=1&gt".
                        itemBodyFormatted = itemBodyFormatted.Replace("&lt;TABLE", "<TABLE");
                        // Closing tags are unescaped whole, including their "&gt".
                        itemBodyFormatted = itemBodyFormatted.Replace("&lt;/TABLE&gt", "</TABLE>");
                        itemBodyFormatted = itemBodyFormatted.Replace("&lt;TD", "<TD");
                        itemBodyFormatted = itemBodyFormatted.Replace("&lt;/TD&gt", "</TD>");
                        itemBodyFormatted = itemBodyFormatted.Replace("&lt;B&gt;", "<B>");
                        itemBodyFormatted = itemBodyFormatted.Replace("&lt;b&gt;", "<B>");
                        itemBodyFormatted = itemBodyFormatted.Replace("&lt;/B&gt;", "</B>");
                        itemBodyFormatted = itemBodyFormatted.Replace("&lt;/b&gt;", "</B>");
                        // Only the prefix is rewritten, and lowercase is uppercased, so
                        // "&lt;hr&gt;" becomes "<HR&gt;".
                        itemBodyFormatted = itemBodyFormatted.Replace("&lt;HR", "<HR");
                        itemBodyFormatted = itemBodyFormatted.Replace("&lt;hr", "<HR");
                    }
                }
                else if (itemBodyFormatted.IndexOf("&lt;tr&gt", 0) >= 0)
                {
                    // This branch runs only when no escaped-space form is present and the
                    // lowercase row tag is. An uppercase "&lt;TR&gt" alone does not trigger it. It
                    // handles the same tags as above but leaves escaped spaces untouched.
                    itemBodyFormatted = itemBodyFormatted.Replace("&lt;tr&gt", "<tr>");
                    itemBodyFormatted = itemBodyFormatted.Replace("&lt;TR&gt", "<TR>");
                    itemBodyFormatted = itemBodyFormatted.Replace("&lt;TABLE", "<TABLE");
                    itemBodyFormatted = itemBodyFormatted.Replace("&lt;/TABLE&gt", "</TABLE>");
                    itemBodyFormatted = itemBodyFormatted.Replace("&lt;TD", "<TD");
                    itemBodyFormatted = itemBodyFormatted.Replace("&lt;/TD&gt", "</TD>");
                    itemBodyFormatted = itemBodyFormatted.Replace("&lt;B&gt;", "<B>");
                    itemBodyFormatted = itemBodyFormatted.Replace("&lt;b&gt;", "<B>");
                    itemBodyFormatted = itemBodyFormatted.Replace("&lt;/B&gt;", "</B>");
                    itemBodyFormatted = itemBodyFormatted.Replace("&lt;/b&gt;", "</B>");
                    itemBodyFormatted = itemBodyFormatted.Replace("&lt;BR&gt", "<BR>");
                    itemBodyFormatted = itemBodyFormatted.Replace("&lt;br&gt", "<BR>");
                    itemBodyFormatted = itemBodyFormatted.Replace("&lt;p&gt", "<P>");
                    itemBodyFormatted = itemBodyFormatted.Replace("&lt;P&gt", "<P>");
                    itemBodyFormatted = itemBodyFormatted.Replace("&lt;HR", "<HR");
                    itemBodyFormatted = itemBodyFormatted.Replace("&lt;hr", "<HR");
                }
            }
            catch
            {

            }


        }
    }
}
