using System;
using System.Drawing;
using System.Windows.Forms;
using CustomGUI;


namespace Photo_to_Cartoon {
	partial class Capture {
		private PictureBox pbxImage;
		private CustomToolStrip toolStrip1;
		private ToolStripButton btnCapture;
		private ToolStripButton btnAccept;
		private ToolStripButton btnCancel;
		private HelpProvider CNetHelpProvider;
		private ToolStripButton tsbHelp2;
		private Panel videoPanel;

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Capture));
			this.videoPanel = new Panel();
			this.CNetHelpProvider = new HelpProvider();
			this.toolStrip1 = new CustomToolStrip();
			this.btnCapture = new ToolStripButton();
			this.btnAccept = new ToolStripButton();
			this.btnCancel = new ToolStripButton();
			this.tsbHelp2 = new ToolStripButton();
			this.pbxImage = new PictureBox();
			this.toolStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize) this.pbxImage).BeginInit();
			this.SuspendLayout();
			// 
			// videoPanel
			// 
			this.CNetHelpProvider.SetHelpKeyword(this.videoPanel, "GUI_Form_Capture.htm#Capture_videoPanel");
			this.CNetHelpProvider.SetHelpNavigator(this.videoPanel, HelpNavigator.Topic);
			this.videoPanel.Location = new Point(7, 43);
			this.videoPanel.Name = "videoPanel";
			this.CNetHelpProvider.SetShowHelp(this.videoPanel, true);
			this.videoPanel.Size = new Size(300, 200);
			this.videoPanel.TabIndex = 74;
			// 
			// CNetHelpProvider
			// 
			this.CNetHelpProvider.HelpNamespace = "GUI.chm";
			// 
			// toolStrip1
			// 
			this.toolStrip1.ClickThrough = true;
			this.toolStrip1.Dock = DockStyle.None;
			this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
			this.CNetHelpProvider.SetHelpKeyword(this.toolStrip1, "GUI_Form_Capture.htm#Capture_toolStrip1");
			this.CNetHelpProvider.SetHelpNavigator(this.toolStrip1, HelpNavigator.Topic);
			this.toolStrip1.Items.AddRange(new ToolStripItem[] {
				this.btnCapture,
				this.btnAccept,
				this.btnCancel,
				this.tsbHelp2});
			this.toolStrip1.Location = new Point(12, 10);
			this.toolStrip1.Name = "toolStrip1";
			this.CNetHelpProvider.SetShowHelp(this.toolStrip1, true);
			this.toolStrip1.Size = new Size(236, 25);
			this.toolStrip1.TabIndex = 73;
			this.toolStrip1.Text = "tspMovie";
			// 
			// btnCapture
			// 
			this.btnCapture.Font = new Font("Comic Sans MS", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
			this.btnCapture.Image = ((Image) (resources.GetObject("btnCapture.Image")));
			this.btnCapture.ImageTransparentColor = Color.Magenta;
			this.btnCapture.Name = "btnCapture";
			this.btnCapture.Size = new Size(86, 22);
			this.btnCapture.Text = "Make Photo";
			this.btnCapture.ToolTipText = "Capture Image";
			this.btnCapture.Click += new EventHandler(this.btnCapture_Click);
			// 
			// btnAccept
			// 
			this.btnAccept.Font = new Font("Comic Sans MS", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
			this.btnAccept.Image = ((Image) (resources.GetObject("btnAccept.Image")));
			this.btnAccept.ImageTransparentColor = Color.Magenta;
			this.btnAccept.Name = "btnAccept";
			this.btnAccept.Size = new Size(63, 22);
			this.btnAccept.Text = "Accept";
			this.btnAccept.ToolTipText = "Accept Captured Image and Return";
			this.btnAccept.Click += new EventHandler(this.btnAccept_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Font = new Font("Comic Sans MS", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
			this.btnCancel.Image = ((Image) (resources.GetObject("btnCancel.Image")));
			this.btnCancel.ImageTransparentColor = Color.Magenta;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(61, 22);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.ToolTipText = "Cancel and Return Back without Saving Image";
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			// 
			// tsbHelp2
			// 
			this.tsbHelp2.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.tsbHelp2.Font = new Font("Comic Sans MS", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
			this.tsbHelp2.Image = ((Image) (resources.GetObject("tsbHelp2.Image")));
			this.tsbHelp2.ImageTransparentColor = Color.Magenta;
			this.tsbHelp2.Name = "tsbHelp2";
			this.tsbHelp2.Size = new Size(23, 22);
			this.tsbHelp2.Text = "He&lp";
			this.tsbHelp2.Click += new EventHandler(this.tsbHelp2_Click);
			// 
			// pbxImage
			// 
			this.pbxImage.Location = new Point(7, 249);
			this.pbxImage.Name = "pbxImage";
			this.pbxImage.Size = new Size(300, 200);
			this.pbxImage.SizeMode = PictureBoxSizeMode.Zoom;
			this.pbxImage.TabIndex = 75;
			this.pbxImage.TabStop = false;
			// 
			// Capture
			// 
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.AutoSize = true;
			this.ClientSize = new Size(314, 455);
			this.Controls.Add(this.pbxImage);
			this.Controls.Add(this.videoPanel);
			this.Controls.Add(this.toolStrip1);
			this.Font = new Font("Comic Sans MS", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
			this.CNetHelpProvider.SetHelpKeyword(this, "GUI_Form_Capture.htm");
			this.CNetHelpProvider.SetHelpNavigator(this, HelpNavigator.Topic);
			this.Icon = ((Icon) (resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.Name = "Capture";
			this.CNetHelpProvider.SetShowHelp(this, true);
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Capture Photo from WebCam";
			this.FormClosing += new FormClosingEventHandler(this.Capture_FormClosing);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			((System.ComponentModel.ISupportInitialize) this.pbxImage).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
