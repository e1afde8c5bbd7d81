namespace Photo_to_Cartoon
{
    partial class EditColorsControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditColorsControl));
            this.rdbMerge = new System.Windows.Forms.RadioButton();
            this.rdbReplace = new System.Windows.Forms.RadioButton();
            this.rdbSplit = new System.Windows.Forms.RadioButton();
            this.rdbDespeckle = new System.Windows.Forms.RadioButton();
            this.lblEditColors = new System.Windows.Forms.Label();
            this.tspBack = new CustomGUI.CustomToolStrip();
            this.btnBack = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnHelp = new System.Windows.Forms.ToolStripButton();
            this.tspUndo = new CustomGUI.CustomToolStrip();
            this.btnUndo = new System.Windows.Forms.ToolStripButton();
            this.btnRedo = new System.Windows.Forms.ToolStripButton();
            this.crdReplaceColor = new System.Windows.Forms.ColorDialog();
            this.tspBack.SuspendLayout();
            this.tspUndo.SuspendLayout();
            this.SuspendLayout();
            // 
            // rdbMerge
            // 
            this.rdbMerge.AutoSize = true;
            this.rdbMerge.BackColor = System.Drawing.Color.Transparent;
            this.rdbMerge.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbMerge.Location = new System.Drawing.Point(89, 54);
            this.rdbMerge.Name = "rdbMerge";
            this.rdbMerge.Size = new System.Drawing.Size(58, 19);
            this.rdbMerge.TabIndex = 213;
            this.rdbMerge.Text = "Merge";
            this.rdbMerge.UseVisualStyleBackColor = false;
            this.rdbMerge.CheckedChanged += new System.EventHandler(this.rdbMerge_CheckedChanged);
            // 
            // rdbReplace
            // 
            this.rdbReplace.BackColor = System.Drawing.Color.Transparent;
            this.rdbReplace.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbReplace.Location = new System.Drawing.Point(249, 45);
            this.rdbReplace.Name = "rdbReplace";
            this.rdbReplace.Size = new System.Drawing.Size(87, 37);
            this.rdbReplace.TabIndex = 214;
            this.rdbReplace.Text = "Replace Color";
            this.rdbReplace.UseVisualStyleBackColor = false;
            this.rdbReplace.CheckedChanged += new System.EventHandler(this.rdbReplace_CheckedChanged);
            // 
            // rdbSplit
            // 
            this.rdbSplit.AutoSize = true;
            this.rdbSplit.BackColor = System.Drawing.Color.Transparent;
            this.rdbSplit.Checked = true;
            this.rdbSplit.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbSplit.Location = new System.Drawing.Point(27, 54);
            this.rdbSplit.Name = "rdbSplit";
            this.rdbSplit.Size = new System.Drawing.Size(50, 19);
            this.rdbSplit.TabIndex = 215;
            this.rdbSplit.TabStop = true;
            this.rdbSplit.Text = "Split";
            this.rdbSplit.UseVisualStyleBackColor = false;
            this.rdbSplit.CheckedChanged += new System.EventHandler(this.rdbSplit_CheckedChanged);
            // 
            // rdbDespeckle
            // 
            this.rdbDespeckle.BackColor = System.Drawing.Color.Transparent;
            this.rdbDespeckle.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbDespeckle.Location = new System.Drawing.Point(160, 45);
            this.rdbDespeckle.Name = "rdbDespeckle";
            this.rdbDespeckle.Size = new System.Drawing.Size(82, 37);
            this.rdbDespeckle.TabIndex = 229;
            this.rdbDespeckle.Text = "Despeckle";
            this.rdbDespeckle.UseVisualStyleBackColor = false;
            this.rdbDespeckle.CheckedChanged += new System.EventHandler(this.rdbDespeckle_CheckedChanged);
            // 
            // lblEditColors
            // 
            this.lblEditColors.AutoSize = true;
            this.lblEditColors.Font = new System.Drawing.Font("Comic Sans MS", 9F);
            this.lblEditColors.Location = new System.Drawing.Point(115, 18);
            this.lblEditColors.Name = "lblEditColors";
            this.lblEditColors.Size = new System.Drawing.Size(101, 17);
            this.lblEditColors.TabIndex = 231;
            this.lblEditColors.Text = "Edit Color Areas";
            // 
            // tspBack
            // 
            this.tspBack.ClickThrough = true;
            this.tspBack.Dock = System.Windows.Forms.DockStyle.None;
            this.tspBack.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tspBack.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tspBack.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnBack,
            this.toolStripSeparator1,
            this.btnHelp});
            this.tspBack.Location = new System.Drawing.Point(22, 93);
            this.tspBack.Name = "tspBack";
            this.tspBack.Size = new System.Drawing.Size(170, 25);
            this.tspBack.TabIndex = 230;
            this.tspBack.Text = "customToolStrip2";
            // 
            // btnBack
            // 
            this.btnBack.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBack.Image = ((System.Drawing.Image)(resources.GetObject("btnBack.Image")));
            this.btnBack.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(138, 22);
            this.btnBack.Text = "Back to Steps 1-2-3-4";
            this.btnBack.ToolTipText = "Back to the Main Menu";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // btnHelp
            // 
            this.btnHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnHelp.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.Image")));
            this.btnHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(23, 22);
            this.btnHelp.Text = "Help";
            // 
            // tspUndo
            // 
            this.tspUndo.ClickThrough = true;
            this.tspUndo.Dock = System.Windows.Forms.DockStyle.None;
            this.tspUndo.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tspUndo.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tspUndo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnUndo,
            this.btnRedo});
            this.tspUndo.Location = new System.Drawing.Point(196, 93);
            this.tspUndo.Name = "tspUndo";
            this.tspUndo.Size = new System.Drawing.Size(108, 25);
            this.tspUndo.TabIndex = 228;
            this.tspUndo.Text = "customToolStrip2";
            // 
            // btnUndo
            // 
            this.btnUndo.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnUndo.Image = ((System.Drawing.Image)(resources.GetObject("btnUndo.Image")));
            this.btnUndo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnUndo.Name = "btnUndo";
            this.btnUndo.Size = new System.Drawing.Size(53, 22);
            this.btnUndo.Text = "Undo";
            this.btnUndo.ToolTipText = "Undo Last Edit";
            this.btnUndo.Click += new System.EventHandler(this.btnUndo_Click);
            // 
            // btnRedo
            // 
            this.btnRedo.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRedo.Image = ((System.Drawing.Image)(resources.GetObject("btnRedo.Image")));
            this.btnRedo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRedo.Name = "btnRedo";
            this.btnRedo.Size = new System.Drawing.Size(52, 22);
            this.btnRedo.Text = "Redo";
            this.btnRedo.ToolTipText = "Redo Last Edit";
            this.btnRedo.Click += new System.EventHandler(this.btnRedo_Click);
            // 
            // crdReplaceColor
            // 
            this.crdReplaceColor.AnyColor = true;
            this.crdReplaceColor.FullOpen = true;
            // 
            // EditColorsControl
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.lblEditColors);
            this.Controls.Add(this.tspBack);
            this.Controls.Add(this.rdbDespeckle);
            this.Controls.Add(this.tspUndo);
            this.Controls.Add(this.rdbMerge);
            this.Controls.Add(this.rdbReplace);
            this.Controls.Add(this.rdbSplit);
            this.Name = "EditColorsControl";
            this.Size = new System.Drawing.Size(330, 314);
            this.VisibleChanged += new System.EventHandler(this.EditColorsControl_VisibleChanged);
            this.tspBack.ResumeLayout(false);
            this.tspBack.PerformLayout();
            this.tspUndo.ResumeLayout(false);
            this.tspUndo.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RadioButton rdbMerge;
        private System.Windows.Forms.RadioButton rdbReplace;
        private System.Windows.Forms.RadioButton rdbSplit;
        private CustomGUI.CustomToolStrip tspUndo;
        private System.Windows.Forms.ToolStripButton btnUndo;
        private System.Windows.Forms.ToolStripButton btnRedo;
        private System.Windows.Forms.RadioButton rdbDespeckle;
        private CustomGUI.CustomToolStrip tspBack;
        private System.Windows.Forms.ToolStripButton btnBack;
        private System.Windows.Forms.ToolStripButton btnHelp;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.Label lblEditColors;
        private System.Windows.Forms.ColorDialog crdReplaceColor;
    }
}
