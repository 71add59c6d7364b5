/*
 * Provides a secondary window with two read-only, multiline text columns side by side, filled by
 * setText from its first two strings. Closing the window is cancelled and instead reported to the
 * owning MainForm through setHexFormVisible(false). The same instance is therefore kept and can be
 * shown again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace binviz {
	public class HexForm : Form {

		TextBox io_txt_box_col1 = new TextBox();

		TextBox io_txt_box_col2 = new TextBox();

		TextBox[] ao_cols = new TextBox[2];

		MainForm io_mainform = null;

		/// <summary>
		/// Only sets up the base Form; the internal MainForm overload chains to it and does all
		/// configuration.
		/// </summary>
		HexForm() : base() {
			// NOP
		}

		internal HexForm(MainForm vo_mainform) : this() {
			if (vo_mainform == null)
				throw new NullReferenceException("Main Form cannot be null");
			io_mainform = vo_mainform;
			Size = new System.Drawing.Size(800, 600);
			Text = "Hex View | Printable Char View";
			Name = "HexForm";
			Icon = io_mainform.Icon;

			ao_cols[0] = io_txt_box_col1;
			ao_cols[1] = io_txt_box_col2;
			io_txt_box_col1.Dock = DockStyle.Left;
			io_txt_box_col2.Dock = DockStyle.Right;

			FontFamily vo_font_fam = new FontFamily("Arial");
			Font vo_font = new Font(vo_font_fam, 12, FontStyle.Regular);

			foreach (TextBox vo_col in ao_cols) {
				vo_col.Enabled = true;
				vo_col.ReadOnly = true;
				vo_col.Multiline = true;
				vo_col.BorderStyle = BorderStyle.Fixed3D;
				vo_col.TextAlign = HorizontalAlignment.Left;
				// Docking Left and Right stretches each column to the full client height, so
				// mainly the width takes effect: 800 / 2 - 6 = 394 pixels with the size set above.
				vo_col.Size = new Size(Width / 2 - 6, Height / 2);
				Controls.Add(vo_col);
				vo_col.BackColor = Color.White;
				vo_col.Font = vo_font;
			}
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
			// Cancelling keeps the form and its text alive, and the visibility change is delegated
			// to MainForm.
			e.Cancel = true;
			io_mainform.setHexFormVisible(false);
		}

		internal void setText(string[] vas_text) {
			if (vas_text == null)
				throw new NullReferenceException("String array cannot be null");
			// Only the first two entries are used; any further entries are ignored.
			if (vas_text.Length < 2)
				throw new ArgumentException("String array length cannot be less than 2");
			io_txt_box_col1.Text = vas_text[0];
			io_txt_box_col2.Text = vas_text[1];
		}
	}
}
