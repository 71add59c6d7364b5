/*
 * A Windows Forms window that lets the user load a file and then shows two pictures built from it
 * by the image processor picked in a combo box: a map of the whole file and one section that the
 * arrow buttons move between. The Controller field holds the loaded input, and every refresh asks
 * it for the images, the hex lines, the offset label text and the search text. The controls that
 * drive a refresh start disabled, are turned off while a refresh runs, and are turned back on
 * after it. A separate HexForm shows hex for the current section and is toggled from the View
 * menu.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace binviz
{
    public class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Paired by index with xao_formats in fillFormatTable, so both arrays must keep the same
        /// order and length. A name with no format at the same index would throw
        /// IndexOutOfRangeException.
        /// </summary>
        private static String[] xas_names = { "BMP", "EMF", "EXIF", "GIF", "JPEG", "PNG", "TIFF", "WMF" };
        private static System.Drawing.Imaging.ImageFormat[] xao_formats = 
        {
            System.Drawing.Imaging.ImageFormat.Bmp, System.Drawing.Imaging.ImageFormat.Emf,
            System.Drawing.Imaging.ImageFormat.Exif, System.Drawing.Imaging.ImageFormat.Gif,
            System.Drawing.Imaging.ImageFormat.Jpeg, System.Drawing.Imaging.ImageFormat.Png,
            System.Drawing.Imaging.ImageFormat.Tiff, System.Drawing.Imaging.ImageFormat.Wmf
        };
        /// <summary>
        /// Static, but cleared and refilled by each MainForm constructor. The save handler looks
        /// formats up here by the text selected in the format combo box.
        /// </summary>
        private static Dictionary<String, System.Drawing.Imaging.ImageFormat> xo_names2formats = new Dictionary<string, System.Drawing.Imaging.ImageFormat>();

        private Controller o_controller = new Controller();
        private System.Windows.Forms.ComboBox xo_format_select;
        private System.Windows.Forms.PictureBox imgBox;
        private System.Windows.Forms.Label xo_img_format_lbl;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem loadFileToolStripMenuItem;
        private ToolStripMenuItem saveImageToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem exitToolStripMenuItem;
        private GroupBox groupBox1;
        private Label label1;
        private ComboBox xo_processors_select;
        private PictureBox imgMap;
        private SplitContainer detailPanel;
        private SplitContainer displayPanel;
        private Button io_btn_right;
        private Button io_btn_up;
        private Button io_btn_left;
        private Button io_btn_down;
        private HexForm o_hexform = null;
        private ToolStripMenuItem viewToolStripMenuItem;
        private ToolStripMenuItem io_hex_toggle;
        private System.Windows.Forms.Label io_chunk_lbl;
        private System.ComponentModel.IContainer components = null;

        public MainForm()
        {
            // Must run first, because it creates the combo boxes and buttons used below.
            InitializeComponent();
            fillFormatTable();
            xo_format_select.Items.AddRange(xas_names);
            String[] imageProcessorNames = Controller.getImageProcessorNames();
            xo_processors_select.Items.AddRange(imageProcessorNames);
            // This assignment raises SelectedIndexChanged, which runs updateMap and updateImage.
            // Both do nothing yet because no input file is set, so the still-null o_hexform is
            // never reached.
            xo_processors_select.SelectedIndex = imageProcessorNames.Length > 0 ? 0 : -1;
            // The combo box is sorted, so the default is chosen by item text and not by index.
            xo_format_select.SelectedItem = "TIFF";
            o_hexform = new HexForm(this);
            // Stays disabled until loadFileToolStripMenuItem_Click accepts a file.
            disableUI();
        }

        private static void fillFormatTable()
        {
            xo_names2formats.Clear();
            for (int i = 0; i < xas_names.Length; i++)
                xo_names2formats.Add(xas_names[i], xao_formats[i]);
        }

        private void disableUI()
        {
            setUIState(false);
        }

        private void enableUI()
        {
            setUIState(true);
        }

        /// <summary>
        /// Only the two combo boxes and the four arrow buttons are switched, so the menu items for
        /// Load, Save and Exit stay usable throughout.
        /// </summary>
        private void setUIState(Boolean vb_enabled)
        {
            xo_format_select.Enabled = vb_enabled;
            xo_processors_select.Enabled = vb_enabled;
            io_btn_down.Enabled = vb_enabled;
            io_btn_left.Enabled = vb_enabled;
            io_btn_up.Enabled = vb_enabled;
            io_btn_right.Enabled = vb_enabled;
        }

        private void loadFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            String vs_filename = Controller.getFileNameFromUser(true);
            // The map and the centred section are built only when the controller accepts the name.
            // The UI is enabled afterwards even if no processor is selected and both updates skip
            // their work.
            if (o_controller.setInputFilename(vs_filename))
            {
                updateMap();
                updateImage(DirectionalEnum.CENTER);
                enableUI();
            }
        }

        private void updateMap()
        {
            Object selected = xo_processors_select.SelectedItem;
            if (selected != null && o_controller.isInputFileSet())
            {
                disableUI();
                // The processor is looked up by the trimmed text shown in the combo box.
                AbstractImageProcessor processor = o_controller.getImageProcessor(selected.ToString().Trim());
                if (processor == null)
                    throw new NullReferenceException("Processor in UI list but has no value in AbstractImageProcessor map");
                // The map is requested at the picture box's current pixel size.
                Image image = o_controller.getBinaryMap(imgMap.Width, imgMap.Height, processor);
                if (image != null)
                {
                    // A Bitmap copy is what the picture box shows, instead of the image the
                    // controller returned. That image and the map shown before are released.
                    using (Image source = image) image = new Bitmap(source);
                    if (imgMap.Image != null) imgMap.Image.Dispose();
                    imgMap.Image = image;
                    imgMap.Refresh();
                }
                enableUI();
            }
        }

        private void updateImage(DirectionalEnum ve_denum)
        {
            Object selected = xo_processors_select.SelectedItem;
            if (selected != null && o_controller.isInputFileSet())
            {
                disableUI();
                AbstractImageProcessor processor = o_controller.getImageProcessor(selected.ToString().Trim());
                if (processor == null)
                    throw new NullReferenceException("Processor in UI list but has no value in AbstractImageProcessor map");
                Image image = o_controller.getImage(processor, ve_denum);
                if (image != null)
                {
                    using (Image source = image) image = new Bitmap(source);
                    if (imgBox.Image != null) imgBox.Image.Dispose();
                    imgBox.Image = image;
                    imgBox.Refresh();
                }
                // getImage has already moved to the drawn chunk, so the hex view shows it at CENTER.
                updateHexForm(DirectionalEnum.CENTER);
                // Filled from the controller after the move, so the label matches the section just
                // drawn.
                io_chunk_lbl.Text = o_controller.getOffsetDisplayString();
                // The text is placed in the empty lower half of the detail panel.
                String s_results = o_controller.getMagicSearchResults();
                // One Label in the empty lower half of the detail panel, reused on every update.
                if (detailPanel.Panel2.Controls.Count == 0)
                    detailPanel.Panel2.Controls.Add(new Label { Dock = DockStyle.Fill });
                detailPanel.Panel2.Controls[0].Text = s_results;
                enableUI();
            }
        }

        private void updateHexForm(DirectionalEnum ve_denum)
        {
            if (o_controller.isInputFileSet())
            {
                // The direction passed here is CENTER in every call in this file.
                String[] as_hex = o_controller.getHex(ve_denum);
                o_hexform.setText(as_hex);
            }
        }

        /// <summary>
        /// Writes the section picture shown in imgBox to a file the user picks, in the format
        /// chosen under Image Format. Nothing is written when the overwrite question is refused.
        /// </summary>
        private void saveImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (imgBox.Image != null)
            {
                String vs_filename = Controller.getFileNameFromUser(false);
                if (vs_filename != null)
                {
                    // The using block closes the stream after the save. A null file name or a null
                    // stream skips the write.
                    using (FileStream lo_fs = Controller.getRWFileStream(vs_filename))
                    {
                        if (lo_fs != null)
                            imgBox.Image.Save(lo_fs, xo_names2formats[xo_format_select.SelectedItem.ToString()]);
                    }
                }
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void io_btn_up_Click(object sender, EventArgs e)
        {
            updateImage(DirectionalEnum.UP);
        }

        private void io_btn_right_Click(object sender, EventArgs e)
        {
            updateImage(DirectionalEnum.RIGHT);
        }

        private void io_btn_down_Click(object sender, EventArgs e)
        {
            updateImage(DirectionalEnum.DOWN);
        }

        private void io_btn_left_Click(object sender, EventArgs e)
        {
            updateImage(DirectionalEnum.LEFT);
        }

        private void xo_processors_selectionChanged(object sender, EventArgs e)
        {
            updateMap();
            updateImage(DirectionalEnum.CENTER);
        }

        private void io_hex_toggle_Click(object sender, EventArgs e)
        {
            // With CheckOnClick set, Checked has already flipped by the time Click runs, so it
            // reflects the new state.
            if (io_hex_toggle.Checked)
                o_hexform.Visible = true;
            else
                o_hexform.Visible = false;
        }

        /// <summary>
        /// Sets the window and the menu check together, so the menu always shows whether the hex
        /// view is open.
        /// </summary>
        internal void setHexFormVisible(Boolean vb_is_visible)
        {
            o_hexform.Visible = vb_is_visible;
            io_hex_toggle.Checked = vb_is_visible;
        }

        /// <summary>
        /// Disposes only the designer component container, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// detailPanel.Panel2 gets no controls here; updateImage adds its results Label on first
        /// use. The arrow buttons are also created disabled.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.xo_format_select = new System.Windows.Forms.ComboBox();
            this.xo_img_format_lbl = new System.Windows.Forms.Label();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.io_hex_toggle = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.xo_processors_select = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.imgBox = new System.Windows.Forms.PictureBox();
            this.imgMap = new System.Windows.Forms.PictureBox();
            this.detailPanel = new System.Windows.Forms.SplitContainer();
            this.displayPanel = new System.Windows.Forms.SplitContainer();
            this.io_chunk_lbl = new System.Windows.Forms.Label();
            this.io_btn_left = new System.Windows.Forms.Button();
            this.io_btn_down = new System.Windows.Forms.Button();
            this.io_btn_right = new System.Windows.Forms.Button();
            this.io_btn_up = new System.Windows.Forms.Button();
            this.menuStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgMap)).BeginInit();
            this.detailPanel.Panel1.SuspendLayout();
            this.detailPanel.SuspendLayout();
            this.displayPanel.Panel1.SuspendLayout();
            this.displayPanel.Panel2.SuspendLayout();
            this.displayPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // xo_format_select
            // 
            this.xo_format_select.FormattingEnabled = true;
            this.xo_format_select.Location = new System.Drawing.Point(130, 32);
            this.xo_format_select.Name = "xo_format_select";
            this.xo_format_select.Size = new System.Drawing.Size(145, 24);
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
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(919, 26);
            this.menuStrip1.TabIndex = 13;
            this.menuStrip1.Text = "controls";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadFileToolStripMenuItem,
            this.saveImageToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(40, 22);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // loadFileToolStripMenuItem
            // 
            this.loadFileToolStripMenuItem.Name = "loadFileToolStripMenuItem";
            this.loadFileToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.loadFileToolStripMenuItem.Text = "Load File...";
            this.loadFileToolStripMenuItem.Click += new System.EventHandler(this.loadFileToolStripMenuItem_Click);
            // 
            // saveImageToolStripMenuItem
            // 
            this.saveImageToolStripMenuItem.Name = "saveImageToolStripMenuItem";
            this.saveImageToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.saveImageToolStripMenuItem.Text = "Save Image...";
            this.saveImageToolStripMenuItem.Click += new System.EventHandler(this.saveImageToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(183, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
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
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.xo_processors_select);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.xo_format_select);
            this.groupBox1.Controls.Add(this.xo_img_format_lbl);
            this.groupBox1.Location = new System.Drawing.Point(0, 29);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(919, 59);
            this.groupBox1.TabIndex = 14;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Image Creation Control";
            // 
            // xo_processors_select
            // 
            this.xo_processors_select.FormattingEnabled = true;
            this.xo_processors_select.Location = new System.Drawing.Point(421, 32);
            this.xo_processors_select.Name = "xo_processors_select";
            this.xo_processors_select.Size = new System.Drawing.Size(134, 24);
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
            // imgBox
            // 
            this.imgBox.BackColor = System.Drawing.Color.Transparent;
            this.imgBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.imgBox.Location = new System.Drawing.Point(45, 41);
            this.imgBox.Name = "imgBox";
            this.imgBox.Size = new System.Drawing.Size(582, 485);
            this.imgBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.imgBox.TabIndex = 11;
            this.imgBox.TabStop = false;
            this.imgBox.WaitOnLoad = true;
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
            this.detailPanel.Size = new System.Drawing.Size(240, 578);
            this.detailPanel.SplitterDistance = 175;
            this.detailPanel.TabIndex = 0;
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
            this.io_btn_left.Location = new System.Drawing.Point(4, 206);
            this.io_btn_left.Name = "io_btn_left";
            this.io_btn_left.Size = new System.Drawing.Size(35, 105);
            this.io_btn_left.TabIndex = 15;
            this.io_btn_left.Text = "LEFT";
            this.io_btn_left.UseVisualStyleBackColor = true;
            this.io_btn_left.Click += new System.EventHandler(this.io_btn_left_Click);
            // 
            // io_btn_down
            // 
            this.io_btn_down.Enabled = false;
            this.io_btn_down.Location = new System.Drawing.Point(300, 532);
            this.io_btn_down.Name = "io_btn_down";
            this.io_btn_down.Size = new System.Drawing.Size(92, 33);
            this.io_btn_down.TabIndex = 14;
            this.io_btn_down.Text = "DOWN";
            this.io_btn_down.UseVisualStyleBackColor = true;
            this.io_btn_down.Click += new System.EventHandler(this.io_btn_down_Click);
            // 
            // io_btn_right
            // 
            this.io_btn_right.Enabled = false;
            this.io_btn_right.Location = new System.Drawing.Point(633, 206);
            this.io_btn_right.Name = "io_btn_right";
            this.io_btn_right.Size = new System.Drawing.Size(36, 105);
            this.io_btn_right.TabIndex = 13;
            this.io_btn_right.Text = "RIGHT";
            this.io_btn_right.UseVisualStyleBackColor = true;
            this.io_btn_right.Click += new System.EventHandler(this.io_btn_right_Click);
            // 
            // io_btn_up
            // 
            this.io_btn_up.Enabled = false;
            this.io_btn_up.Location = new System.Drawing.Point(300, 6);
            this.io_btn_up.Name = "io_btn_up";
            this.io_btn_up.Size = new System.Drawing.Size(92, 29);
            this.io_btn_up.TabIndex = 12;
            this.io_btn_up.Text = "UP";
            this.io_btn_up.UseVisualStyleBackColor = true;
            this.io_btn_up.Click += new System.EventHandler(this.io_btn_up_Click);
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
            this.Text = "Binary Visualizer Win32 v0.1";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgMap)).EndInit();
            this.detailPanel.Panel1.ResumeLayout(false);
            this.detailPanel.ResumeLayout(false);
            this.displayPanel.Panel1.ResumeLayout(false);
            this.displayPanel.Panel1.PerformLayout();
            this.displayPanel.Panel2.ResumeLayout(false);
            this.displayPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
