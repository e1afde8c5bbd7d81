/*
 * Shows a small colored "click" label that hides itself shortly after it becomes visible, so each
 * time it is shown it flashes once.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WMPLib;

namespace Tutorial
{
	/// <summary>
	/// Summary description for Click.
	/// </summary>
	public class Click : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblClick;
		private System.Windows.Forms.Timer timer;
		private System.ComponentModel.IContainer components;
		private int n;		// timer count

		public Click()
		{
			// This call is required by the Windows.Forms designer.
			InitializeComponent();
		}
		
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
			this.lblClick.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(252)), ((System.Byte)(233)), ((System.Byte)(156)));
			this.lblClick.Location = new System.Drawing.Point(0, 0);
			this.lblClick.Name = "lblClick";
			this.lblClick.Size = new Size(32, 16);
			this.lblClick.TabIndex = 0;
			this.lblClick.Text = " click";
			// 
			// timer
			// 
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// Click
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(252)), ((System.Byte)(233)), ((System.Byte)(156)));
			this.Controls.Add(this.lblClick);
			this.Name = "Click";
			this.Size = new System.Drawing.Size(32, 16);
			this.LocationChanged += new System.EventHandler(this.Click_LocationChanged);
			this.VisibleChanged += new System.EventHandler(this.Click_VisibleChanged);
			this.ResumeLayout(false);

		}
		#endregion

		protected override void OnPaint(PaintEventArgs pe)
		{
		}

		private void Click_VisibleChanged(object sender, System.EventArgs e)
		{
			if (this.Visible == true)
			{
				// Each show restarts the count from zero; hiding the control raises this event
				// again, but the Visible check keeps the timer from restarting.
				n = 0;
				timer.Start();
			}
		}

		private void timer_Tick(object sender, System.EventArgs e)
		{
			// Starting from n = 0, the first five ticks raise n to 5, and the sixth tick stops the
			// timer and hides the control.
			if( n >= 5)	// 5 * interval 100ms = 500ms
			{
				timer.Stop();
				this.Visible = false;
				return;
			}
		
			n++; 
		}

		private void Click_LocationChanged(object sender, System.EventArgs e)
		{
			this.Refresh();
		}
	}
}
