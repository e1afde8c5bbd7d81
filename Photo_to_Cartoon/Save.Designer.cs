namespace Photo_to_Cartoon
{
    partial class Save
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private CustomGUI.CustomToolStrip tspSavePrint;
        private System.Windows.Forms.ToolStripButton btnSave;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnPrint;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton btnCancel;
        private System.Windows.Forms.TextBox tbxWidth;
        private System.Windows.Forms.Label lblWidth;
        private System.Windows.Forms.Label lblHeight;
        private System.Windows.Forms.TextBox tbxHeight;
        private CustomGUI.CustomToolStrip tspConstrain;
        private CustomGUI.CustomCheckBox cbxConstrain;
        private System.Windows.Forms.ToolStripLabel lblColors;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.Label lblSavePrint;
        private System.Windows.Forms.SaveFileDialog sfdSaveImage;
        private System.Windows.Forms.Label lblHigh;
        private System.Windows.Forms.Label lblSmall;
        private System.Windows.Forms.Label lblJpeg;
        private System.Windows.Forms.TrackBar trbQuality;
        private System.Drawing.Printing.PrintDocument pdtPrint;
        private System.Windows.Forms.PrintPreviewDialog ppdPrint;
        private System.Windows.Forms.ToolStripButton btnShare;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripProgressBar pbrProgress;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Save));
            this.tspSavePrint = new CustomGUI.CustomToolStrip();
            this.btnSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnShare = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnPrint = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnCancel = new System.Windows.Forms.ToolStripButton();
            this.pbrProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.tbxWidth = new System.Windows.Forms.TextBox();
            this.lblWidth = new System.Windows.Forms.Label();
            this.lblHeight = new System.Windows.Forms.Label();
            this.tbxHeight = new System.Windows.Forms.TextBox();
            this.tspConstrain = new CustomGUI.CustomToolStrip();
            this.cbxConstrain = new CustomGUI.CustomCheckBox();
            this.lblColors = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.lblSavePrint = new System.Windows.Forms.Label();
            this.sfdSaveImage = new System.Windows.Forms.SaveFileDialog();
            this.lblHigh = new System.Windows.Forms.Label();
            this.lblSmall = new System.Windows.Forms.Label();
            this.lblJpeg = new System.Windows.Forms.Label();
            this.trbQuality = new System.Windows.Forms.TrackBar();
            this.pdtPrint = new System.Drawing.Printing.PrintDocument();
            this.ppdPrint = new System.Windows.Forms.PrintPreviewDialog();
            this.tspSavePrint.SuspendLayout();
            this.tspConstrain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trbQuality)).BeginInit();
            this.SuspendLayout();
            // 
            // tspSavePrint
            // 
            this.tspSavePrint.ClickThrough = true;
            this.tspSavePrint.Dock = System.Windows.Forms.DockStyle.None;
            this.tspSavePrint.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tspSavePrint.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tspSavePrint.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSave,
            this.toolStripSeparator1,
            this.btnShare,
            this.toolStripSeparator3,
            this.btnPrint,
            this.toolStripSeparator2,
            this.btnCancel,
            this.pbrProgress});
            this.tspSavePrint.Location = new System.Drawing.Point(10, 179);
            this.tspSavePrint.Name = "tspSavePrint";
            this.tspSavePrint.Size = new System.Drawing.Size(390, 25);
            this.tspSavePrint.TabIndex = 18;
            this.tspSavePrint.Text = "customToolStrip1";
            // 
            // btnSave
            // 
            this.btnSave.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSave.Image = ((System.Drawing.Image)(resources.GetObject("btnSave.Image")));
            this.btnSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(53, 22);
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // btnShare
            // 
            this.btnShare.Image = ((System.Drawing.Image)(resources.GetObject("btnShare.Image")));
            this.btnShare.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnShare.Name = "btnShare";
            this.btnShare.Size = new System.Drawing.Size(95, 22);
            this.btnShare.Text = "Share Online";
            this.btnShare.Click += new System.EventHandler(this.btnShare_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // btnPrint
            // 
            this.btnPrint.Image = ((System.Drawing.Image)(resources.GetObject("btnPrint.Image")));
            this.btnPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(52, 22);
            this.btnPrint.Text = "Print";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
            this.btnCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(61, 22);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // pbrProgress
            // 
            this.pbrProgress.Name = "pbrProgress";
            this.pbrProgress.Size = new System.Drawing.Size(75, 22);
            // 
            // tbxWidth
            // 
            this.tbxWidth.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxWidth.Location = new System.Drawing.Point(59, 54);
            this.tbxWidth.Name = "tbxWidth";
            this.tbxWidth.Size = new System.Drawing.Size(100, 23);
            this.tbxWidth.TabIndex = 20;
            this.tbxWidth.TextChanged += new System.EventHandler(this.tbxWidth_TextChanged);
            // 
            // lblWidth
            // 
            this.lblWidth.AutoSize = true;
            this.lblWidth.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWidth.Location = new System.Drawing.Point(12, 57);
            this.lblWidth.Name = "lblWidth";
            this.lblWidth.Size = new System.Drawing.Size(39, 15);
            this.lblWidth.TabIndex = 21;
            this.lblWidth.Text = "Width";
            // 
            // lblHeight
            // 
            this.lblHeight.AutoSize = true;
            this.lblHeight.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeight.Location = new System.Drawing.Point(12, 89);
            this.lblHeight.Name = "lblHeight";
            this.lblHeight.Size = new System.Drawing.Size(41, 15);
            this.lblHeight.TabIndex = 23;
            this.lblHeight.Text = "Height";
            // 
            // tbxHeight
            // 
            this.tbxHeight.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxHeight.Location = new System.Drawing.Point(59, 86);
            this.tbxHeight.Name = "tbxHeight";
            this.tbxHeight.Size = new System.Drawing.Size(100, 23);
            this.tbxHeight.TabIndex = 22;
            this.tbxHeight.TextChanged += new System.EventHandler(this.tbxHeight_TextChanged);
            // 
            // tspConstrain
            // 
            this.tspConstrain.ClickThrough = true;
            this.tspConstrain.Dock = System.Windows.Forms.DockStyle.None;
            this.tspConstrain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tspConstrain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cbxConstrain,
            this.lblColors,
            this.toolStripButton1});
            this.tspConstrain.Location = new System.Drawing.Point(15, 124);
            this.tspConstrain.Name = "tspConstrain";
            this.tspConstrain.Size = new System.Drawing.Size(145, 25);
            this.tspConstrain.TabIndex = 234;
            this.tspConstrain.Text = "customToolStrip5";
            // 
            // cbxConstrain
            // 
            this.cbxConstrain.BackColor = System.Drawing.Color.Transparent;
            this.cbxConstrain.Checked = false;
            this.cbxConstrain.Name = "cbxConstrain";
            this.cbxConstrain.Size = new System.Drawing.Size(15, 22);
            this.cbxConstrain.ToolTipText = "Turn Colors On/Off";
            this.cbxConstrain.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cbxConstrain_MouseUp);
            // 
            // lblColors
            // 
            this.lblColors.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.lblColors.Name = "lblColors";
            this.lblColors.Size = new System.Drawing.Size(0, 22);
            this.lblColors.Text = "Colors";
            this.lblColors.ToolTipText = "Turn Colors On/Off";
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(127, 22);
            this.toolStripButton1.Text = "Constrain Proportions";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // lblSavePrint
            // 
            this.lblSavePrint.AutoSize = true;
            this.lblSavePrint.Font = new System.Drawing.Font("Comic Sans MS", 9F);
            this.lblSavePrint.Location = new System.Drawing.Point(149, 12);
            this.lblSavePrint.Name = "lblSavePrint";
            this.lblSavePrint.Size = new System.Drawing.Size(88, 17);
            this.lblSavePrint.TabIndex = 235;
            this.lblSavePrint.Text = "Save and Print";
            // 
            // sfdSaveImage
            // 
            this.sfdSaveImage.DefaultExt = "*.jpg;*.gif;*png;*.bmp;*.tiff;*.svg";
            this.sfdSaveImage.Filter = "Jpeg Files|*.jpg;*.jpeg|Gif Files|*.gif|Png Files|*.png|Bmp Files|*.bmp|Tiff files|*.tiff;*.tif|Svg Files|*.svg";
            this.sfdSaveImage.SupportMultiDottedExtensions = true;
            // 
            // lblHigh
            // 
            this.lblHigh.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHigh.Location = new System.Drawing.Point(317, 120);
            this.lblHigh.Name = "lblHigh";
            this.lblHigh.Size = new System.Drawing.Size(52, 42);
            this.lblHigh.TabIndex = 237;
            this.lblHigh.Text = "High Quality";
            // 
            // lblSmall
            // 
            this.lblSmall.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSmall.Location = new System.Drawing.Point(210, 120);
            this.lblSmall.Name = "lblSmall";
            this.lblSmall.Size = new System.Drawing.Size(52, 42);
            this.lblSmall.TabIndex = 238;
            this.lblSmall.Text = "Small File";
            // 
            // lblJpeg
            // 
            this.lblJpeg.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblJpeg.Location = new System.Drawing.Point(236, 57);
            this.lblJpeg.Name = "lblJpeg";
            this.lblJpeg.Size = new System.Drawing.Size(90, 27);
            this.lblJpeg.TabIndex = 239;
            this.lblJpeg.Text = "For JPEG files:";
            // 
            // trbQuality
            // 
            this.trbQuality.Location = new System.Drawing.Point(226, 82);
            this.trbQuality.Maximum = 100;
            this.trbQuality.Minimum = 30;
            this.trbQuality.Name = "trbQuality";
            this.trbQuality.Size = new System.Drawing.Size(104, 45);
            this.trbQuality.TabIndex = 240;
            this.trbQuality.TickFrequency = 10;
            this.trbQuality.Value = 100;
            // 
            // pdtPrint
            // 
            this.pdtPrint.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.pdtPrint_PrintPage);
            // 
            // ppdPrint
            // 
            this.ppdPrint.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.ppdPrint.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.ppdPrint.ClientSize = new System.Drawing.Size(400, 300);
            this.ppdPrint.Document = this.pdtPrint;
            this.ppdPrint.Enabled = true;
            this.ppdPrint.Icon = ((System.Drawing.Icon)(resources.GetObject("ppdPrint.Icon")));
            this.ppdPrint.Name = "ppdPrint";
            this.ppdPrint.Visible = false;
            // 
            // Save
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(382, 226);
            this.Controls.Add(this.lblSmall);
            this.Controls.Add(this.lblHigh);
            this.Controls.Add(this.trbQuality);
            this.Controls.Add(this.lblJpeg);
            this.Controls.Add(this.lblSavePrint);
            this.Controls.Add(this.tspConstrain);
            this.Controls.Add(this.lblHeight);
            this.Controls.Add(this.tbxHeight);
            this.Controls.Add(this.lblWidth);
            this.Controls.Add(this.tbxWidth);
            this.Controls.Add(this.tspSavePrint);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Save";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Save and Print";
            this.tspSavePrint.ResumeLayout(false);
            this.tspSavePrint.PerformLayout();
            this.tspConstrain.ResumeLayout(false);
            this.tspConstrain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trbQuality)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
