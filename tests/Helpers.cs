using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

// The main windows and their dialogs share one display and one message loop.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Files the tests write, and the ways in to a main window that a user takes through its menus
    /// and dialogs.
    /// </summary>
    internal static class Helpers
    {
        /// <summary>
        /// Bytes 0, 1, 2 and so on, wrapping after 255.
        /// </summary>
        internal static byte[] counting(int vn_length)
        {
            return Enumerable.Range(0, vn_length).Select(i => (byte)i).ToArray();
        }

        internal static string write(byte[] vab_bytes)
        {
            string s_path = Path.GetTempFileName();
            File.WriteAllBytes(s_path, vab_bytes);
            return s_path;
        }

        internal static T field<T>(object vo_target, string vs_name)
        {
            return (T)vo_target.GetType().GetField(vs_name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(vo_target);
        }

        /// <summary>
        /// Calls a private method, such as the updateImage that each arrow button calls.
        /// </summary>
        internal static void call(object vo_target, string vs_name, params object[] vao_args)
        {
            vo_target.GetType().GetMethod(vs_name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(vo_target, vao_args);
        }

        internal static T control<T>(Control vo_parent, string vs_name) where T : Control
        {
            return (T)vo_parent.Controls.Find(vs_name, true)[0];
        }

        internal static void clickMenu(Form vo_form, string vs_menu, string vs_item)
        {
            ToolStripMenuItem o_menu = vo_form.MainMenuStrip.Items.Cast<ToolStripMenuItem>().First(m => m.Text == vs_menu);
            o_menu.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == vs_item).PerformClick();
        }

        internal static void clickButton(Form vo_dialog, string vs_text)
        {
            descendants(vo_dialog).OfType<Button>().First(b => b.Text == vs_text).PerformClick();
        }

        /// <summary>
        /// Clicks an item of the File menu, answers its file dialog with the path and the button,
        /// then answers the dialogs that follow.
        /// </summary>
        internal static void chooseFileFromMenu(Form vo_form, string vs_item, string vs_button, string vs_path, params Action<Form>[] vao_more)
        {
            using (answerDialogs(new[] { choosePath(vs_path, vs_button) }.Concat(vao_more).ToArray()))
            {
                clickMenu(vo_form, "File", vs_item);
            }
        }

        /// <summary>
        /// Types a path into a file dialog's name box and presses its accept button.
        /// </summary>
        internal static Action<Form> choosePath(string vs_path, string vs_button)
        {
            return d =>
            {
                descendants(d).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = vs_path;
                clickButton(d, vs_button);
            };
        }

        /// <summary>
        /// Answers the modal dialogs that open while the result is alive, one step for each dialog
        /// in the order they open. A dialog beyond the steps is closed, so that no test can hang.
        /// </summary>
        internal static IDisposable answerDialogs(params Action<Form>[] vao_steps)
        {
            Timer o_timer = new Timer { Interval = 100 };
            System.Collections.Generic.ISet<Form> o_answered = new System.Collections.Generic.HashSet<Form>();
            int n_next = 0;
            o_timer.Tick += (s, e) =>
            {
                Form o_dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (o_dialog == null || !o_answered.Add(o_dialog)) return;
                // Each step runs after the tick returns, since it may open the next dialog.
                Action<Form> o_step = n_next < vao_steps.Length ? vao_steps[n_next++] : (d => d.Close());
                o_dialog.BeginInvoke(o_step, o_dialog);
            };
            o_timer.Start();
            return o_timer;
        }

        private static System.Collections.Generic.IEnumerable<Control> descendants(Control vo_parent)
        {
            foreach (Control o_child in vo_parent.Controls)
            {
                yield return o_child;
                foreach (Control o_grandchild in descendants(o_child)) yield return o_grandchild;
            }
        }
    }
}
