/*
 * Read-only, scrollable, multiline text window in 24-point Courier New, filled by its owner
 * through setText. Closing it only hides it through the main form, so the same instance and its
 * last text are reused when it is shown again.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace VizBin {
  class HexForm : Form {
    MainForm io_mainform;

    TextBox io_txt_box = new TextBox();

    HexForm() {
    }


    internal HexForm(MainForm vo_mainform) : this() {
      if (vo_mainform == null) throw new System.ArgumentException("Main Form cannot be null");
      io_mainform = vo_mainform;
      Size = new System.Drawing.Size(800, 600);

      Text = "Byte Segment | Hex View | ASCII View";
      Name = "HexForm";
      Icon = io_mainform.Icon;
      io_txt_box.Dock = System.Windows.Forms.DockStyle.Fill;
      FontFamily o_family = new FontFamily("Courier New");
      Font o_font = new Font(o_family, 24, FontStyle.Regular);
      // Set various options
      io_txt_box.Enabled = true;
      io_txt_box.ReadOnly = true;
      io_txt_box.ScrollBars = ScrollBars.Both;
      io_txt_box.Multiline = true;
      io_txt_box.BorderStyle = BorderStyle.Fixed3D;
      io_txt_box.TextAlign = HorizontalAlignment.Left;
      Controls.Add(io_txt_box);
      io_txt_box.BackColor = Color.White;
      io_txt_box.Font = o_font;


    }

    /// <summary>
    /// Cancelling the close keeps the form alive. setHexFormVisible(false) hides it and unchecks
    /// the Hex View menu item, so the toggle matches what is on screen.
    /// </summary>
    protected override void OnClosing(CancelEventArgs e) {
      e.Cancel = true;
      io_mainform.setHexFormVisible(false);
    }

    /// <summary>
    /// A null string throws ArgumentException. An empty string is accepted and clears the box.
    /// </summary>
    internal void setText(string vs_text) {
      if (vs_text == null) throw new System.ArgumentException("String array cannot be null");
      io_txt_box.Text = vs_text;
    }
  }
}
