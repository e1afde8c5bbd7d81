/*
 * The slow-processor warning of the first start: English.SPEED with the measured and the minimum
 * clock speed. Continue sets reply 1, Exit sets reply 2; Photo stores a Continue and closes on
 * anything else.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Photo_to_Cartoon
{
	/// <summary>
	/// Slow-CPU prompt.
	/// </summary>
	public class SpeedPrompt : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblSpeed;
		private System.Windows.Forms.Button btnContinue;
		private System.Windows.Forms.Button btnExit;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Required and measured clock speed in MHz, set before the prompt is shown.
		/// </summary>
		public int minSpeed;
		public int speed;
		/// <summary>
		/// 1 for Continue, 2 for Exit, 0 while unanswered.
		/// </summary>
		public int reply;

		public SpeedPrompt()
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
			this.lblSpeed = new System.Windows.Forms.Label();
			this.btnContinue = new System.Windows.Forms.Button();
			this.btnExit = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblSpeed
			// 
			this.lblSpeed.Location = new System.Drawing.Point(16, 16);
			this.lblSpeed.Name = "lblSpeed";
			this.lblSpeed.Size = new System.Drawing.Size(360, 56);
			this.lblSpeed.TabIndex = 0;
			// 
			// btnContinue
			// 
			this.btnContinue.Location = new System.Drawing.Point(208, 80);
			this.btnContinue.Name = "btnContinue";
			this.btnContinue.Size = new System.Drawing.Size(80, 24);
			this.btnContinue.TabIndex = 1;
			this.btnContinue.Text = "Continue";
			this.btnContinue.Click += new System.EventHandler(this.btnContinue_Click);
			// 
			// btnExit
			// 
			this.btnExit.Location = new System.Drawing.Point(296, 80);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(80, 24);
			this.btnExit.TabIndex = 2;
			this.btnExit.Text = "Exit";
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// SpeedPrompt
			// 
			this.AcceptButton = this.btnContinue;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnExit;
			this.ClientSize = new System.Drawing.Size(392, 116);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.btnContinue);
			this.Controls.Add(this.lblSpeed);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SpeedPrompt";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Processor Speed";
			this.Load += new System.EventHandler(this.SpeedPrompt_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The speeds are set after construction, so the message is written when the prompt shows.
		/// </summary>
		private void SpeedPrompt_Load(object sender, System.EventArgs e)
		{
			lblSpeed.Text = English.SPEED(speed, minSpeed);
		}

		private void btnContinue_Click(object sender, System.EventArgs e)
		{
			reply = 1;
			Close();
		}

		private void btnExit_Click(object sender, System.EventArgs e)
		{
			reply = 2;
			Close();
		}
	}
}
