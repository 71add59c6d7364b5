/*
 * Find window. The user types text and presses Search, and the trimmed text goes to the Controller
 * passed in. The returned string is shown in a read-only results box. The main form builds one
 * instance with itself and its Controller. Closing only hides the window through the main form, so
 * the typed text and the last results stay between openings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace VizBin {
  class SearchForm : Form {
    MainForm io_mainform;
    SearchForm() {
    }


    Controller io_controller;


    TextBox io_txt_box = new TextBox();
    TextBox io_txt_results = new TextBox();
    Button io_srch_btn = new Button();
    Label io_lbl = new Label();

    TableLayoutPanel o_container = new TableLayoutPanel();

    /// <summary>
    /// Both arguments are required and throw ArgumentException when null. The main form is used for
    /// the icon and for hiding on close, and the Controller answers searches.
    /// </summary>
    internal SearchForm(MainForm vo_mainform, Controller vo_controller) : this() {
      if (vo_mainform == null) throw new System.ArgumentException("MainForm cannot be null");
      if (vo_controller == null) throw new System.ArgumentException("Controller cannot be null");
      io_controller = vo_controller;
      io_mainform = vo_mainform;
      Text = "Find...";
      Name = "SearchForm";
      Icon = io_mainform.Icon;
      io_txt_box.Dock = System.Windows.Forms.DockStyle.Fill;
      FontFamily o_family = new FontFamily("Times New Roman");
      Font o_font = new Font(o_family, 12, FontStyle.Regular);
      // Set various options
      io_txt_box.Enabled = true;
      io_txt_box.ReadOnly = false;
      io_txt_box.ScrollBars = ScrollBars.None;
      io_txt_box.Multiline = false;
      io_txt_box.BorderStyle = BorderStyle.Fixed3D;
      io_txt_box.TextAlign = HorizontalAlignment.Left;
      io_txt_box.BackColor = Color.White;
      io_txt_box.Font = o_font;
      // Width here is the form's width at construction, before AutoSize changes the layout.
      io_txt_box.Width = Width;

      io_txt_results.Enabled = true;
      io_txt_results.ReadOnly = true;
      io_txt_results.ScrollBars = ScrollBars.Both;
      io_txt_results.Multiline = true;
      io_txt_results.Height = 100;
      io_txt_results.BorderStyle = BorderStyle.Fixed3D;
      io_txt_results.TextAlign = HorizontalAlignment.Left;
      io_txt_results.BackColor = Color.White;
      io_txt_results.Font = o_font;
      io_txt_results.Width = Width;

      AutoSize = true;
      o_container.AutoSize = true;

      o_container.ColumnCount = 2;
      // The grid is declared as 2 columns by 10 rows, but only column 0, rows 0 to 3, is filled
      // below.
      o_container.RowCount = 10;


      io_lbl.Text = "Search For: ";
      io_lbl.AutoSize = true;
      io_srch_btn.Text = "Search";
      io_srch_btn.AutoSize = true;

      // Add a listener to call dosearch when the button is hit 
      io_srch_btn.Click += io_srch_btn_Click;

      // add the components
      Controls.Add(o_container);
      o_container.Controls.Add(io_lbl, 0, 0);
      o_container.Controls.Add(io_txt_box, 0, 1);
      o_container.Controls.Add(io_srch_btn, 0, 2);
      o_container.Controls.Add(io_txt_results, 0, 3);

      // The container size is copied once here. Later AutoSize layout of the container or the form
      // is not copied back into this assignment.
      Size = o_container.Size;
    }

    /// <summary>
    /// Cancelling keeps the instance alive, and the main form sets it invisible, so reopening from
    /// the Search menu shows the same window.
    /// </summary>
    protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
      e.Cancel = true;
      io_mainform.setSearchFormVisible(false);
    }


    // action when the button is clicked
    protected void io_srch_btn_Click(Object sender, EventArgs e) {
      // get the search string
      string s_text = io_txt_box.Text;
      // if it isn't null do a search
      if (s_text != null) {
        // remove any leading / trailing spaces
        s_text = s_text.Trim();
        // Leading and trailing spaces are removed first, so an entry of only spaces is sent as an
        // empty string.
        string s_results = io_controller.getSearchResults(s_text);
        // A null result and an empty result are both shown as "No Results Found."
        if (s_results != null && s_results.Length > 0) {
          io_txt_results.Text = s_results;
        } else {
          io_txt_results.Text = "No Results Found.";
        }
      }
    }

  }
}
