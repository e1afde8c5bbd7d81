/*
 * Shows a small right-click label that hides itself after a short delay: each time it becomes
 * visible a counter resets and a timer starts, and the timer hides it once the counter has run
 * out.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Tutorial
{
	public class RightClick : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblClick;
		private System.Windows.Forms.Timer timer;

		public RightClick()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose (disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblClick = new System.Windows.Forms.Label();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// lblClick
			// 
			this.lblClick.BackColor = System.Drawing.Color.FromArgb(252, 233, 156);
			this.lblClick.Location = new System.Drawing.Point(0, 0);
			this.lblClick.Name = "lblClick";
			this.lblClick.Size = new System.Drawing.Size(56, 16);
			this.lblClick.TabIndex = 0;
			this.lblClick.Text = "right-click";
			// 
			// timer
			// 
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// RightClick
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.FromArgb(252, 233, 156);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblClick});
			this.Name = "RightClick";
			this.Size = new System.Drawing.Size(56, 16);
			this.VisibleChanged += new System.EventHandler(this.Click_VisibleChanged);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Left empty without calling the base, so the Paint event is never raised for this
		/// control; the background and the label still draw.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pe)
		{
		}

		private void Click_VisibleChanged(object sender, System.EventArgs e)
		{
			if (Visible)
			{
				// Resetting here restarts the full countdown whenever the hint is shown again.
				n = 0;
				Refresh();
				timer.Start();
			}
		}

		int n;
		/// <summary>
		/// Counts 10 ticks, then on the 11th stops the timer and hides the label; with no interval
		/// set the timer uses its 100 ms default, so the hint stays about 1.1 seconds.
		/// </summary>
		private void timer_Tick(object sender, System.EventArgs e)
		{
			if (n < 10)
			{
				n++;
			}
			else
			{
				timer.Stop();
				Visible = false;
			}
		}
	}
}
