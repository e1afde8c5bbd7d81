/*
 * The window Load Photo shows once the trial is used up: the expired message with the buy page
 * address, a button that opens the page (the shell first, then IExplore.exe, as Photo does) and
 * Close.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Photo_to_Cartoon
{
	/// <summary>
	/// Trial-expired window.
	/// </summary>
	public class Expired : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblExpired;
		private System.Windows.Forms.Button btnBuy;
		private System.Windows.Forms.Button btnClose;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Address of the buy page.
		/// </summary>
		private string url;

		public Expired(string url)
		{
			InitializeComponent();

			this.url = url;
			lblExpired.Text = English.EXPIRED(url);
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
			this.lblExpired = new System.Windows.Forms.Label();
			this.btnBuy = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblExpired
			// 
			this.lblExpired.Location = new System.Drawing.Point(16, 16);
			this.lblExpired.Name = "lblExpired";
			this.lblExpired.Size = new System.Drawing.Size(360, 56);
			this.lblExpired.TabIndex = 0;
			// 
			// btnBuy
			// 
			this.btnBuy.Location = new System.Drawing.Point(168, 80);
			this.btnBuy.Name = "btnBuy";
			this.btnBuy.Size = new System.Drawing.Size(120, 24);
			this.btnBuy.TabIndex = 1;
			this.btnBuy.Text = "Buy License";
			this.btnBuy.Click += new System.EventHandler(this.btnBuy_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(296, 80);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(80, 24);
			this.btnClose.TabIndex = 2;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// Expired
			// 
			this.AcceptButton = this.btnBuy;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(392, 116);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnBuy);
			this.Controls.Add(this.lblExpired);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Expired";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Trial Expired";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Opens the buy page through the shell; if that fails, tries IExplore.exe with the URL,
		/// and tells the address to open by hand when both fail.
		/// </summary>
		private void btnBuy_Click(object sender, System.EventArgs e)
		{
			try
			{
				System.Diagnostics.Process.Start(url);
			}
			catch
			{
				try
				{
					System.Diagnostics.ProcessStartInfo browserProcessStartInfo;
					browserProcessStartInfo = new System.Diagnostics.ProcessStartInfo("IExplore.exe");
					browserProcessStartInfo.Arguments = url;
					System.Diagnostics.Process.Start(browserProcessStartInfo);
				}
				catch
				{
					MessageBox.Show(English.CANT_OPEN_BROWSER(url));
				}
			}
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
