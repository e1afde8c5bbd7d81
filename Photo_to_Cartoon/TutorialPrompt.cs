/*
 * The video tutorial offer of the first start. Start Tutorial sets reply 1, Don't Ask Again sets
 * reply 2 (Photo stores both, so the offer is not made again), Later leaves reply 0 and the offer
 * comes back on the next start.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Photo_to_Cartoon
{
	/// <summary>
	/// Tutorial offer.
	/// </summary>
	public class TutorialPrompt : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblTutorial;
		private System.Windows.Forms.Button btnStart;
		private System.Windows.Forms.Button btnNever;
		private System.Windows.Forms.Button btnLater;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// 1 to start the tutorial now, 2 never to ask again, 0 to ask later.
		/// </summary>
		public int reply;

		public TutorialPrompt()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTutorial = new System.Windows.Forms.Label();
			this.btnStart = new System.Windows.Forms.Button();
			this.btnNever = new System.Windows.Forms.Button();
			this.btnLater = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblTutorial
			// 
			this.lblTutorial.Location = new System.Drawing.Point(16, 16);
			this.lblTutorial.Name = "lblTutorial";
			this.lblTutorial.Size = new System.Drawing.Size(360, 40);
			this.lblTutorial.TabIndex = 0;
			this.lblTutorial.Text = "A short video tutorial shows how to make a cartoon from a photo. Would you like to watch it now?";
			// 
			// btnStart
			// 
			this.btnStart.Location = new System.Drawing.Point(16, 64);
			this.btnStart.Name = "btnStart";
			this.btnStart.Size = new System.Drawing.Size(112, 24);
			this.btnStart.TabIndex = 1;
			this.btnStart.Text = "Start Tutorial";
			this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
			// 
			// btnNever
			// 
			this.btnNever.Location = new System.Drawing.Point(136, 64);
			this.btnNever.Name = "btnNever";
			this.btnNever.Size = new System.Drawing.Size(112, 24);
			this.btnNever.TabIndex = 2;
			this.btnNever.Text = "Don't Ask Again";
			this.btnNever.Click += new System.EventHandler(this.btnNever_Click);
			// 
			// btnLater
			// 
			this.btnLater.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnLater.Location = new System.Drawing.Point(256, 64);
			this.btnLater.Name = "btnLater";
			this.btnLater.Size = new System.Drawing.Size(120, 24);
			this.btnLater.TabIndex = 3;
			this.btnLater.Text = "Later";
			this.btnLater.Click += new System.EventHandler(this.btnLater_Click);
			// 
			// TutorialPrompt
			// 
			this.AcceptButton = this.btnStart;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnLater;
			this.ClientSize = new System.Drawing.Size(392, 100);
			this.Controls.Add(this.btnLater);
			this.Controls.Add(this.btnNever);
			this.Controls.Add(this.btnStart);
			this.Controls.Add(this.lblTutorial);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TutorialPrompt";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Video Tutorial";
			this.ResumeLayout(false);

		}
		#endregion

		private void btnStart_Click(object sender, System.EventArgs e)
		{
			reply = 1;
			Close();
		}

		private void btnNever_Click(object sender, System.EventArgs e)
		{
			reply = 2;
			Close();
		}

		private void btnLater_Click(object sender, System.EventArgs e)
		{
			reply = 0;
			Close();
		}
	}
}
