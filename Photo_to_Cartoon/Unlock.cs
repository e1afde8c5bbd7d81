/*
 * The licence-number window of License > Enter License Number: three boxes for the number's three
 * parts. OK hands them to License.CheckCode, which stores the licence when they match; a number
 * that does not match is told with English.WRONG_LICENSE and the window stays open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Photo_to_Cartoon
{
	/// <summary>
	/// Licence-number entry window.
	/// </summary>
	public class Unlock : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblNumber;
		private System.Windows.Forms.TextBox tbxCode1;
		private System.Windows.Forms.TextBox tbxCode2;
		private System.Windows.Forms.TextBox tbxCode3;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public Unlock()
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
			this.lblNumber = new System.Windows.Forms.Label();
			this.tbxCode1 = new System.Windows.Forms.TextBox();
			this.tbxCode2 = new System.Windows.Forms.TextBox();
			this.tbxCode3 = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblNumber
			// 
			this.lblNumber.Location = new System.Drawing.Point(16, 16);
			this.lblNumber.Name = "lblNumber";
			this.lblNumber.Size = new System.Drawing.Size(232, 16);
			this.lblNumber.TabIndex = 0;
			this.lblNumber.Text = "Please enter your license number:";
			// 
			// tbxCode1
			// 
			this.tbxCode1.Location = new System.Drawing.Point(16, 40);
			this.tbxCode1.Name = "tbxCode1";
			this.tbxCode1.Size = new System.Drawing.Size(64, 20);
			this.tbxCode1.TabIndex = 1;
			this.tbxCode1.Text = "";
			// 
			// tbxCode2
			// 
			this.tbxCode2.Location = new System.Drawing.Point(96, 40);
			this.tbxCode2.Name = "tbxCode2";
			this.tbxCode2.Size = new System.Drawing.Size(64, 20);
			this.tbxCode2.TabIndex = 2;
			this.tbxCode2.Text = "";
			// 
			// tbxCode3
			// 
			this.tbxCode3.Location = new System.Drawing.Point(176, 40);
			this.tbxCode3.Name = "tbxCode3";
			this.tbxCode3.Size = new System.Drawing.Size(64, 20);
			this.tbxCode3.TabIndex = 3;
			this.tbxCode3.Text = "";
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(80, 72);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(72, 24);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(168, 72);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(72, 24);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// Unlock
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(256, 108);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.tbxCode3);
			this.Controls.Add(this.tbxCode2);
			this.Controls.Add(this.tbxCode1);
			this.Controls.Add(this.lblNumber);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Unlock";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Enter License Number";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// A matching number is stored by CheckCode and closes the window; any other is refused.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (License.License.CheckCode(tbxCode1.Text, tbxCode2.Text, tbxCode3.Text))
			{
				Close();
			}
			else
			{
				MessageBox.Show(English.WRONG_LICENSE);
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
