namespace VizBin {
  /// <summary>
  /// Main window of the viewer. It owns the Controller, the Hex View window and the Find window,
  /// and redraws the map and the chunk image whenever the file, the processor or the chunk position
  /// changes.
  /// </summary>
  public class MainForm : System.Windows.Forms.Form {
// FIELDS
// FORM OBJECTS
// the VizBin controller (model) object which controls all data and logic
    private Controller o_controller = new Controller();
    /// <summary>
    /// Created in the constructor after the controller exists, because the search window needs both
    /// this form and the controller.
    /// </summary>
    private SearchForm o_searchform = null;
    // names of the available image formats
    private static string[] xas_names = new string[] { "BMP", "EMF", "EXIF", "GIF", "JPEG", "PNG", "TIFF", "WMF" };
    // available image file formats
    private static System.Drawing.Imaging.ImageFormat[] xao_formats =
      new System.Drawing.Imaging.ImageFormat[] { System.Drawing.Imaging.ImageFormat.Bmp, System.Drawing.Imaging.ImageFormat.Emf, 
      System.Drawing.Imaging.ImageFormat.Exif, System.Drawing.Imaging.ImageFormat.Gif, System.Drawing.Imaging.ImageFormat.Jpeg,
      System.Drawing.Imaging.ImageFormat.Png, System.Drawing.Imaging.ImageFormat.Tiff, System.Drawing.Imaging.ImageFormat.Wmf };



    // map to find format by its name
    private static System.Collections.Generic.Dictionary<string, System.Drawing.Imaging.ImageFormat> xo_names2formats =
      new System.Collections.Generic.Dictionary<string, System.Drawing.Imaging.ImageFormat>();
    // image format selection box
    private System.Windows.Forms.ComboBox xo_format_select;
    // image format selection label
    private System.Windows.Forms.Label xo_img_format_lbl;
    // container for the following file operation form
    private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
    // operation on the file menu: prompting the system file dialog to select a file 
    // containing the binary data
    private System.Windows.Forms.ToolStripMenuItem loadFileToolStripMenuItem;
    // operation on the file menu: saving the current image to file
    private System.Windows.Forms.ToolStripMenuItem saveImageToolStripMenuItem;
    // a file menu element to separate the load and save from the exit
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    // container for the combo box that selects the Image Processor to use
    private System.Windows.Forms.GroupBox groupBox1;
    // the label which says the follow box is for selecting the scalar kind
    private System.Windows.Forms.Label label1;
    // the scalars (i.e.,ImageProcessor) that are available to produce an image from the byte data
    private System.Windows.Forms.ComboBox xo_processors_select;
    // the image showing the data which was loaded from the input file
    private System.Windows.Forms.PictureBox imgBox;
    // the smaller image showing the entire image which can be explored in the imgBox
    private System.Windows.Forms.PictureBox imgMap;
    // this container contains the wayfinding image and information display pane
    private System.Windows.Forms.SplitContainer detailPanel;
    // this container contains everything except the combos box (the top panel) at the top of 
    // the main form
    private System.Windows.Forms.SplitContainer displayPanel;
    // the button used to navigate right to the next chunk in the imgBox
    private System.Windows.Forms.Button io_btn_right;
    // the button used to navigate up to the closest chunk in the imgBox
    private System.Windows.Forms.Button io_btn_up;
    // the button used to navigate left to the next chunk in the imgBox
    private System.Windows.Forms.Button io_btn_left;
    // the button used to navigate down to the next chunk in the imgBox
    private System.Windows.Forms.Button io_btn_down;
    // the container for the Hex View menu element
    private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
    // the Hex View menu element which allows the user to display the Hex View window
    private System.Windows.Forms.ToolStripMenuItem io_hex_toggle;
    // the label which shows the Hex Byte Offsets of the currently loaded chunk
    private System.Windows.Forms.Label io_chunk_lbl;
    // the label which shows scalar information pertinent to the currently loaded chunk
    private System.Windows.Forms.Label io_info_lbl;
    // the container for the Search menu element
    private System.Windows.Forms.ToolStripMenuItem searchToolStripMenuItem;
    // the menu element which allows the user to open the search window
    private System.Windows.Forms.ToolStripMenuItem findToolStripMenuItem;
    /// <summary>
    /// Only these four controls are created in InitializeComponent and attached to the menus and
    /// layout.
    /// </summary>
    private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
    private System.Windows.Forms.Label io_scaling_label;
    private System.Windows.Forms.MenuStrip menuStrip1;
    private System.Windows.Forms.ToolStripMenuItem testToolStripMenuItem;
    /** A form which pops up to allow the user to inspect the HexByte representation of the
     * bytes in the file that are represented in the currently displayed chunk */
    private HexForm o_hexform = null;
    // Required designer variable.
    private System.ComponentModel.IContainer components = null;

    /** Constructor which instantiates all child compoinents, adds the actionListeners,
     * and sets the initial state of the main form */
    public MainForm() {
      // Must run first: every later step in the constructor uses the controls that it creates.
      InitializeComponent();
      // Must come before any format lookup. Names and formats are matched by index, so both arrays
      // must stay the same length and in the same order.
      MainForm.fillFormatTable();
      // The combo box is sorted, so its displayed order can differ from the array order.
      xo_format_select.Items.AddRange(xas_names);
      string[] as_names = Controller.getImageProcessorNames();
      // Setting SelectedIndex below raises SelectedIndexChanged. No file is loaded yet at that
      // point, so the update methods do nothing.
      xo_processors_select.Items.AddRange(as_names);
      // if there is at least one name
      xo_processors_select.SelectedIndex = as_names.Length > 0 ? 0 : -1;
      // Selecting by string works only because "TIFF" is one of the names just added.
      xo_format_select.SelectedItem = "TIFF";
      // Both child windows are built here but stay hidden until chosen from the View or Search
      // menu.
      o_hexform = new HexForm(this);
      o_searchform = new SearchForm(this, this.o_controller);
      // No file is loaded yet, so the selectors are disabled and the controller decides the arrow
      // button states.
      disableUI();
    }

    /** Creates a table that maps the names of the Image formats to the Image format objects */
    private static void fillFormatTable() {
      // Clearing first keeps Add from throwing on duplicate keys if this is called a second time.
      xo_names2formats.Clear();
      for (int i = 0; i < xas_names.Length; ++i) {
        xo_names2formats.Add(xas_names[i], xao_formats[i]);
      }
    }

    /** Used to disable the UI while processing a command and producing a new chunk, etc. */
    private void disableUI() {
      setUIState(false);
    }

    /** Used to enable the UI after it was disabled */
    private void enableUI() {
      setUIState(true);
    }

    /** Used to disable the UI while processing a command and producing a new chunk, etc.
     * @param vb_enabled enable if true
     */
    private void setUIState(bool vb_enabled) {
      // Each arrow button is enabled only when the UI is enabled and the controller allows a move
      // in that direction.
      xo_format_select.Enabled = vb_enabled; // file format extension may change while processing
      xo_processors_select.Enabled = vb_enabled;
      io_btn_down.Enabled = o_controller.canMoveDown() && vb_enabled;
      io_btn_left.Enabled = o_controller.canMoveLeft() && vb_enabled;
      io_btn_up.Enabled = o_controller.canMoveUp() && vb_enabled;
      io_btn_right.Enabled = o_controller.canMoveRight() && vb_enabled;
    }

    /** Prompts the user to enter a file to load and loads the selected file if one was selected.
     * Results are propogated back to the UI. */
    private void loadFileToolStripMenuItem_Click(object sender, System.EventArgs e) {
      // The title, map, image and controls change only when the controller accepts the chosen
      // path.
      string s_path = Controller.getFileNameFromUser(true);
      if (this.o_controller.setInputFilename(s_path)) {
        Text = "VizBin Win32 v0.1 - " + s_path;
        io_info_lbl.Text = "Magic Search Results:\nSEARCH IN PROGRESS...";
        // The map is drawn before the first chunk is shown at CENTER.
        updateMap();
        this.updateImage(DirectionalEnum.CENTER);
        enableUI();
      }
    }

    /** Updates the map of the image (overview) with the currently selected Image Processor
     * and Image Format extension */
    private void updateMap() {
      // Does nothing if no processor is selected or no file is loaded.
      object o_selproc = xo_processors_select.SelectedItem;
      if (o_selproc != null && this.o_controller.isInputFileSet()) {
        disableUI();
        // The combo text is trimmed so it can be used as the processor lookup key.
        AbstractImageProcessor o_imgproc = this.o_controller.getImageProcessor(o_selproc.ToString().Trim());
        if (o_imgproc == null) throw new System.ArgumentException("Processor in UI list but has no value in AbstractImageProcessor map");
        // The map is requested at the PictureBox's current size. StretchImage then fits the result
        // to the box.
        System.Drawing.Image o_mapimage = this.o_controller.getBinaryMap(imgMap.Width, imgMap.Height, o_imgproc);
        if (o_mapimage != null) {
          // The returned image is copied into a new Bitmap before display, so the PictureBox holds
          // its own copy. The returned image and the picture shown before are released, as
          // nothing else holds them.
          using (System.Drawing.Image o_source = o_mapimage) o_mapimage = new System.Drawing.Bitmap(o_source);
          if (imgMap.Image != null) imgMap.Image.Dispose();
          imgMap.Image = o_mapimage;
          imgMap.Refresh();
        }
        // enableUI is skipped if the lookup above throws, which leaves the UI disabled.
        enableUI();
      }
    }

    /// <summary>
    /// Renders the chunk reached by moving in the given direction, then refreshes the scale, hex
    /// and offset text. CENTER is used after a load or a processor change.
    /// </summary>
    private void updateImage(DirectionalEnum ve_denum) {
      object o_selproc = xo_processors_select.SelectedItem;
      if (o_selproc != null && this.o_controller.isInputFileSet()) {
        disableUI();
        io_info_lbl.Text = "Magic Search Results:\nSEARCH IN PROGRESS...";
        AbstractImageProcessor o_imgproc = this.o_controller.getImageProcessor(o_selproc.ToString().Trim());
        if (o_imgproc == null) throw new System.ArgumentException("Processor in UI list but has no value in AbstractImageProcessor map");
        System.Drawing.Image o_image = this.o_controller.getImage(o_imgproc, ve_denum);
        if (o_image != null) {
          using (System.Drawing.Image o_source = o_image) o_image = new System.Drawing.Bitmap(o_source);
          if (imgBox.Image != null) imgBox.Image.Dispose();
          imgBox.Image = o_image;
          imgBox.Refresh();
        }
        io_scaling_label.Text = o_controller.getScale();
        // getImage has already moved to the drawn chunk, so the hex window shows it at CENTER.
        this.updateHexForm(DirectionalEnum.CENTER);
        io_chunk_lbl.Text = o_controller.getOffsetDisplayString();
        io_info_lbl.Text = o_controller.getMagicSearchResults();
        enableUI();
      }
    }

    /** Updates the textarea inside the HexForm window */
    private void updateHexForm(DirectionalEnum ve_denum) {
      // Hex text is fetched only while the window is visible. setHexFormVisible refreshes it with
      // CENTER when the window is shown.
      if (o_controller.isInputFileSet() && o_hexform.Visible) {
        string s_hex = o_controller.getHex(ve_denum);
        o_hexform.setText(s_hex);
      }
    }

    /** Cleanly exists the program */
    private void exitToolStripMenuItem_Click(object sender, System.EventArgs e) {
      System.Windows.Forms.Application.Exit();
    }

    /** Moves the chunking frame up by one byte or the next chunk index */
    private void io_btn_up_Click(object sender, System.EventArgs e) {
      this.updateImage(DirectionalEnum.UP);
    }

    /** Moves the chunking frame right by one byte or the next chunk index */
    private void io_btn_right_Click(object sender, System.EventArgs e) {
      this.updateImage(DirectionalEnum.RIGHT);
    }

    /** Moves the chunking frame down by one byte or the next chunk index */
    private void io_btn_down_Click(object sender, System.EventArgs e) {
      this.updateImage(DirectionalEnum.DOWN);
    }

    /** Moves the chunking frame down left one byte or the next chunk index */
    private void io_btn_left_Click(object sender, System.EventArgs e) {
      this.updateImage(DirectionalEnum.LEFT);
    }

    /** Event listener which reloads the image box and map image when the user changes
     * the Image Processor selection */
    private void xo_processors_selectionChanged(object sender, System.EventArgs e) {
      this.updateMap();
      this.updateImage(DirectionalEnum.CENTER);
    }

    /** Event listener which sets the visibility of the HexForm and updates the text if becoming visible */
    private void io_hex_toggle_Click(object sender, System.EventArgs e) {
      // CheckOnClick has already flipped Checked before this runs, so it holds the new visibility.
      setHexFormVisible(io_hex_toggle.Checked);
    }

    /** Sets the visibility of the Hex View Form
     * @param vb_is_visible is the Hex View window visible
     */
    internal void setHexFormVisible(bool vb_is_visible) {
      // Also called from HexForm.OnClosing, so that the menu check mark stays in step with the
      // window.
      o_hexform.Visible = vb_is_visible;
      io_hex_toggle.Checked = vb_is_visible;
      if (vb_is_visible) {
        this.updateHexForm(DirectionalEnum.CENTER);
      }
    }

    /** Sets the visibility of the Search Form
     * @param vb_is_visible true if the Find window is to be made visible
     */
    internal void setSearchFormVisible(bool vb_is_visible) {
      o_searchform.Visible = vb_is_visible;
    }

    /** Makes the search form SearchForm visible */
    private void findToolStripMenuItem_Click(object sender, System.EventArgs e) {
      setSearchFormVisible(true);
    }


    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing) {
        if (components != null) {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
      this.xo_format_select = new System.Windows.Forms.ComboBox();
      this.xo_img_format_lbl = new System.Windows.Forms.Label();
      this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.loadFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.io_hex_toggle = new System.Windows.Forms.ToolStripMenuItem();
      this.searchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.findToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.saveImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.io_scaling_label = new System.Windows.Forms.Label();
      this.xo_processors_select = new System.Windows.Forms.ComboBox();
      this.label1 = new System.Windows.Forms.Label();
      this.detailPanel = new System.Windows.Forms.SplitContainer();
      this.imgMap = new System.Windows.Forms.PictureBox();
      this.io_info_lbl = new System.Windows.Forms.Label();
      this.displayPanel = new System.Windows.Forms.SplitContainer();
      this.io_chunk_lbl = new System.Windows.Forms.Label();
      this.io_btn_left = new System.Windows.Forms.Button();
      this.io_btn_down = new System.Windows.Forms.Button();
      this.io_btn_right = new System.Windows.Forms.Button();
      this.io_btn_up = new System.Windows.Forms.Button();
      this.imgBox = new System.Windows.Forms.PictureBox();
      this.menuStrip1 = new System.Windows.Forms.MenuStrip();
      this.groupBox1.SuspendLayout();
      this.detailPanel.Panel1.SuspendLayout();
      this.detailPanel.Panel2.SuspendLayout();
      this.detailPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.imgMap)).BeginInit();
      this.displayPanel.Panel1.SuspendLayout();
      this.displayPanel.Panel2.SuspendLayout();
      this.displayPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.imgBox)).BeginInit();
      this.menuStrip1.SuspendLayout();
      this.SuspendLayout();
      // 
      // xo_format_select
      // 
      this.xo_format_select.FormattingEnabled = true;
      this.xo_format_select.Location = new System.Drawing.Point(130, 32);
      this.xo_format_select.Name = "xo_format_select";
      this.xo_format_select.Size = new System.Drawing.Size(145, 25);
      this.xo_format_select.Sorted = true;
      this.xo_format_select.TabIndex = 11;
      // 
      // xo_img_format_lbl
      // 
      this.xo_img_format_lbl.Location = new System.Drawing.Point(12, 32);
      this.xo_img_format_lbl.Name = "xo_img_format_lbl";
      this.xo_img_format_lbl.Size = new System.Drawing.Size(112, 23);
      this.xo_img_format_lbl.TabIndex = 12;
      this.xo_img_format_lbl.Text = "Image Format";
      this.xo_img_format_lbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // fileToolStripMenuItem
      // 
      this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadFileToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
      this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
      this.fileToolStripMenuItem.Size = new System.Drawing.Size(40, 22);
      this.fileToolStripMenuItem.Text = "File";
      // 
      // loadFileToolStripMenuItem
      // 
      this.loadFileToolStripMenuItem.Name = "loadFileToolStripMenuItem";
      this.loadFileToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
      this.loadFileToolStripMenuItem.Text = "Load File...";
      this.loadFileToolStripMenuItem.Click += new System.EventHandler(this.loadFileToolStripMenuItem_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(159, 6);
      // 
      // exitToolStripMenuItem
      // 
      this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
      this.exitToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
      this.exitToolStripMenuItem.Text = "Exit";
      this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
      // 
      // viewToolStripMenuItem
      // 
      this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.io_hex_toggle});
      this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
      this.viewToolStripMenuItem.Size = new System.Drawing.Size(49, 22);
      this.viewToolStripMenuItem.Text = "View";
      // 
      // io_hex_toggle
      // 
      this.io_hex_toggle.CheckOnClick = true;
      this.io_hex_toggle.Name = "io_hex_toggle";
      this.io_hex_toggle.Size = new System.Drawing.Size(151, 22);
      this.io_hex_toggle.Text = "Hex View";
      this.io_hex_toggle.Click += new System.EventHandler(this.io_hex_toggle_Click);
      // 
      // searchToolStripMenuItem
      // 
      this.searchToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.findToolStripMenuItem});
      this.searchToolStripMenuItem.Name = "searchToolStripMenuItem";
      this.searchToolStripMenuItem.Size = new System.Drawing.Size(64, 22);
      this.searchToolStripMenuItem.Text = "Search";
      // 
      // findToolStripMenuItem
      // 
      this.findToolStripMenuItem.Name = "findToolStripMenuItem";
      this.findToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
      this.findToolStripMenuItem.Text = "Find...";
      this.findToolStripMenuItem.Click += new System.EventHandler(this.findToolStripMenuItem_Click);
      // 
      // saveImageToolStripMenuItem
      // 
      this.saveImageToolStripMenuItem.Name = "saveImageToolStripMenuItem";
      this.saveImageToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
      this.saveImageToolStripMenuItem.Text = "Save Image...";
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.io_scaling_label);
      this.groupBox1.Controls.Add(this.xo_processors_select);
      this.groupBox1.Controls.Add(this.label1);
      this.groupBox1.Location = new System.Drawing.Point(0, 29);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(919, 59);
      this.groupBox1.TabIndex = 14;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Image Creation Control";
      // 
      // io_scaling_label
      // 
      this.io_scaling_label.AutoSize = true;
      this.io_scaling_label.Location = new System.Drawing.Point(589, 35);
      this.io_scaling_label.Name = "io_scaling_label";
      this.io_scaling_label.Size = new System.Drawing.Size(302, 17);
      this.io_scaling_label.TabIndex = 15;
      this.io_scaling_label.Text = "Current Image Scaling Factor: 1 pixels per byte";
      this.io_scaling_label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // xo_processors_select
      // 
      this.xo_processors_select.FormattingEnabled = true;
      this.xo_processors_select.Location = new System.Drawing.Point(421, 32);
      this.xo_processors_select.Name = "xo_processors_select";
      this.xo_processors_select.Size = new System.Drawing.Size(162, 24);
      this.xo_processors_select.Sorted = true;
      this.xo_processors_select.TabIndex = 14;
      this.xo_processors_select.SelectedIndexChanged += new System.EventHandler(this.xo_processors_selectionChanged);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(297, 35);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(118, 17);
      this.label1.TabIndex = 13;
      this.label1.Text = "Image Processor:";
      this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // detailPanel
      // 
      this.detailPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.detailPanel.Location = new System.Drawing.Point(0, 0);
      this.detailPanel.Name = "detailPanel";
      this.detailPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // detailPanel.Panel1
      // 
      this.detailPanel.Panel1.Controls.Add(this.imgMap);
      // 
      // detailPanel.Panel2
      // 
      this.detailPanel.Panel2.Controls.Add(this.io_info_lbl);
      this.detailPanel.Size = new System.Drawing.Size(240, 578);
      this.detailPanel.SplitterDistance = 175;
      this.detailPanel.TabIndex = 0;
      // 
      // imgMap
      // 
      this.imgMap.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.imgMap.Dock = System.Windows.Forms.DockStyle.Fill;
      this.imgMap.Location = new System.Drawing.Point(0, 0);
      this.imgMap.Name = "imgMap";
      this.imgMap.Size = new System.Drawing.Size(240, 175);
      this.imgMap.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.imgMap.TabIndex = 0;
      this.imgMap.TabStop = false;
      // 
      // io_info_lbl
      // 
      this.io_info_lbl.AutoSize = true;
      this.io_info_lbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.io_info_lbl.Location = new System.Drawing.Point(4, 4);
      this.io_info_lbl.Name = "io_info_lbl";
      this.io_info_lbl.Size = new System.Drawing.Size(149, 17);
      this.io_info_lbl.TabIndex = 0;
      this.io_info_lbl.Text = "Magic Search Results:";
      // 
      // displayPanel
      // 
      this.displayPanel.Location = new System.Drawing.Point(0, 88);
      this.displayPanel.Name = "displayPanel";
      // 
      // displayPanel.Panel1
      // 
      this.displayPanel.Panel1.Controls.Add(this.io_chunk_lbl);
      this.displayPanel.Panel1.Controls.Add(this.io_btn_left);
      this.displayPanel.Panel1.Controls.Add(this.io_btn_down);
      this.displayPanel.Panel1.Controls.Add(this.io_btn_right);
      this.displayPanel.Panel1.Controls.Add(this.io_btn_up);
      this.displayPanel.Panel1.Controls.Add(this.imgBox);
      // 
      // displayPanel.Panel2
      // 
      this.displayPanel.Panel2.Controls.Add(this.detailPanel);
      this.displayPanel.Size = new System.Drawing.Size(919, 578);
      this.displayPanel.SplitterDistance = 675;
      this.displayPanel.TabIndex = 15;
      // 
      // io_chunk_lbl
      // 
      this.io_chunk_lbl.AutoSize = true;
      this.io_chunk_lbl.Location = new System.Drawing.Point(4, 7);
      this.io_chunk_lbl.Name = "io_chunk_lbl";
      this.io_chunk_lbl.Size = new System.Drawing.Size(0, 17);
      this.io_chunk_lbl.TabIndex = 16;
      this.io_chunk_lbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // io_btn_left
      // 
      this.io_btn_left.Enabled = false;
      this.io_btn_left.Image = global::VizBin.Properties.Resources.left1;
      this.io_btn_left.Location = new System.Drawing.Point(4, 206);
      this.io_btn_left.Name = "io_btn_left";
      this.io_btn_left.Size = new System.Drawing.Size(35, 105);
      this.io_btn_left.TabIndex = 15;
      this.io_btn_left.UseVisualStyleBackColor = true;
      this.io_btn_left.Click += new System.EventHandler(this.io_btn_left_Click);
      // 
      // io_btn_down
      // 
      this.io_btn_down.Enabled = false;
      this.io_btn_down.Image = global::VizBin.Properties.Resources.down;
      this.io_btn_down.Location = new System.Drawing.Point(300, 532);
      this.io_btn_down.Name = "io_btn_down";
      this.io_btn_down.Size = new System.Drawing.Size(92, 33);
      this.io_btn_down.TabIndex = 14;
      this.io_btn_down.UseVisualStyleBackColor = true;
      this.io_btn_down.Click += new System.EventHandler(this.io_btn_down_Click);
      // 
      // io_btn_right
      // 
      this.io_btn_right.Enabled = false;
      this.io_btn_right.Image = global::VizBin.Properties.Resources.right3;
      this.io_btn_right.Location = new System.Drawing.Point(633, 206);
      this.io_btn_right.Name = "io_btn_right";
      this.io_btn_right.Size = new System.Drawing.Size(36, 105);
      this.io_btn_right.TabIndex = 13;
      this.io_btn_right.UseVisualStyleBackColor = true;
      this.io_btn_right.Click += new System.EventHandler(this.io_btn_right_Click);
      // 
      // io_btn_up
      // 
      this.io_btn_up.Enabled = false;
      this.io_btn_up.Image = global::VizBin.Properties.Resources.up;
      this.io_btn_up.Location = new System.Drawing.Point(300, 6);
      this.io_btn_up.Name = "io_btn_up";
      this.io_btn_up.Size = new System.Drawing.Size(92, 29);
      this.io_btn_up.TabIndex = 12;
      this.io_btn_up.UseVisualStyleBackColor = true;
      this.io_btn_up.Click += new System.EventHandler(this.io_btn_up_Click);
      // 
      // imgBox
      // 
      this.imgBox.BackColor = System.Drawing.Color.Transparent;
      this.imgBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.imgBox.Location = new System.Drawing.Point(45, 41);
      this.imgBox.Name = "imgBox";
      this.imgBox.Size = new System.Drawing.Size(582, 485);
      this.imgBox.TabIndex = 11;
      this.imgBox.TabStop = false;
      this.imgBox.WaitOnLoad = true;
      // 
      // menuStrip1
      // 
      this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.searchToolStripMenuItem});
      this.menuStrip1.Location = new System.Drawing.Point(0, 0);
      this.menuStrip1.Name = "menuStrip1";
      this.menuStrip1.Size = new System.Drawing.Size(919, 26);
      this.menuStrip1.TabIndex = 13;
      this.menuStrip1.Text = "controls";
      // 
      // MainForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(919, 667);
      this.Controls.Add(this.displayPanel);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.menuStrip1);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MainMenuStrip = this.menuStrip1;
      this.Name = "MainForm";
      this.Text = "VizBin Win32 v0.1";
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.detailPanel.Panel1.ResumeLayout(false);
      this.detailPanel.Panel2.ResumeLayout(false);
      this.detailPanel.Panel2.PerformLayout();
      this.detailPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.imgMap)).EndInit();
      this.displayPanel.Panel1.ResumeLayout(false);
      this.displayPanel.Panel1.PerformLayout();
      this.displayPanel.Panel2.ResumeLayout(false);
      this.displayPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.imgBox)).EndInit();
      this.menuStrip1.ResumeLayout(false);
      this.menuStrip1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  }
}
