/*
 * Builds the text of a small about dialog from the application's product name and version, and
 * adds a trial marker when License.CheckLicense returns false. The constructor runs
 * InitializeComponent first, so lblAbout exists before its text is set. A single toolbar button
 * closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Photo_to_Cartoon
{
    /// <summary>
    /// Summary description for About.
    /// </summary>
    public class About : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblAbout;
        private CustomGUI.CustomToolStrip customToolStrip1;
        private System.Windows.Forms.ToolStripButton btnClose;
        private PictureBox pictureBox1;
        private System.ComponentModel.Container components = null;

        public About()
        {
            InitializeComponent();

            // ProductVersion is split on dots; RemoveEmptyEntries drops empty pieces, so "1..2"
            // yields two parts, not three.
            string strVersion = Application.ProductVersion;
            char[] delimiterVersion = { '.' };
            string[] versions = strVersion.Split(delimiterVersion, StringSplitOptions.RemoveEmptyEntries);

            string strMajorMinor = string.Join(".", versions, 0, 2);
            string strRevisionBuild = string.Join(".", versions, 2, 2);

            // A failed license check only adds " Trial" after the version; both branches end the
            // first line with a newline.
            if (License.License.CheckLicense())
                lblAbout.Text = Application.ProductName + " " + strMajorMinor + "\n";
            else
                lblAbout.Text = Application.ProductName + " " + strMajorMinor + " Trial\n";

            // This appends a second line, for example "Build 3.4", after the line set by the
            // license branch.
            lblAbout.Text += "Build " + strRevisionBuild + "\n";

            // English.ABOUT always comes last, after the version and build lines.
            lblAbout.Text += English.ABOUT;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components is initialized to null and is never assigned in the code shown, so
                // this check guards the Dispose call.
                if (components != null)
                {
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
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(About));
            this.lblAbout = new System.Windows.Forms.Label();
            this.customToolStrip1 = new CustomGUI.CustomToolStrip();
            this.btnClose = new System.Windows.Forms.ToolStripButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.customToolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // lblAbout
            // 
            this.lblAbout.Font = new System.Drawing.Font("Comic Sans MS", 8.25F);
            this.lblAbout.Location = new System.Drawing.Point(115, 15);
            this.lblAbout.Name = "lblAbout";
            this.lblAbout.Size = new System.Drawing.Size(282, 92);
            this.lblAbout.TabIndex = 5;
            // 
            // customToolStrip1
            // 
            this.customToolStrip1.ClickThrough = true;
            this.customToolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.customToolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.customToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnClose});
            this.customToolStrip1.Location = new System.Drawing.Point(413, 46);
            this.customToolStrip1.Name = "customToolStrip1";
            this.customToolStrip1.Size = new System.Drawing.Size(41, 25);
            this.customToolStrip1.TabIndex = 7;
            this.customToolStrip1.Text = "customToolStrip1";
            // 
            // btnClose
            // 
            this.btnClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnClose.Font = new System.Drawing.Font("Comic Sans MS", 8.25F);
            this.btnClose.Image = ((System.Drawing.Image)(resources.GetObject("btnClose.Image")));
            this.btnClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(38, 22);
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(5, 9);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(100, 100);
            this.pictureBox1.TabIndex = 9;
            this.pictureBox1.TabStop = false;
            // 
            // About
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(468, 116);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.customToolStrip1);
            this.Controls.Add(this.lblAbout);
            this.Font = new System.Drawing.Font("Comic Sans MS", 8.25F);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "About";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About";
            this.customToolStrip1.ResumeLayout(false);
            this.customToolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// InitializeComponent attaches this handler to btnClose.Click.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
