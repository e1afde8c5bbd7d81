/*
 * Draws the playback pointer as a custom-shaped control: an arrow, a small round eraser or a large
 * round eraser, filled white with a black edge. The current State decides which GraphicsPath
 * SetShape builds. OnPaint paints that path and also clips the control's Region to it, so only the
 * shape shows.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace Tutorial
{
	/// <summary>
	/// Summary description for Cursor.
	/// </summary>
	public class Cursor : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components;
		private Pen pen;
		private Brush brush;
		private GraphicsPath cursorPath;
		public enum State
		{
			Regular,
			LargeEraser,
			SmallEraser
		}
		/// <summary>
		/// Although this field is public, assigning it directly does not rebuild cursorPath; use
		/// SetState so the shape follows the state.
		/// </summary>
		public State state;

		public Cursor()
		{
			// This call is required by the Windows.Forms designer.
			InitializeComponent();

			pen = new Pen(Color.Black, 1.0f);
			brush = new SolidBrush(Color.White);
			// The state and the path are set here so that OnPaint always has a path to draw; a
			// later SetState(State.Regular) therefore does nothing.
			state = State.Regular;
			SetShape();
		}
		public void SetState(State state)
		{
			if (state != this.state) // State has changed.  
			{
				this.state = state;
				SetShape();
			}
		}
		public void SetShape()
		{
			// The path of the earlier state is let go before the new one is built.
			if (cursorPath != null)
			{
				cursorPath.Dispose();
			}
			switch (state)
			{
				case State.Regular:
					// Traces the arrow from its tip at (0,0): down the diagonal to (11,11), in to
					// (7,11), along the tail to (9,20), back up to (4,12), out to (0,16), then up
					// the left edge to the tip, about 12 by 21 pixels.
					Point[] points = new Point[54];
					points[0] = new Point( 0,  0);
					points[1] = new Point( 1,  1);
					points[2] = new Point( 2,  2);
					points[3] = new Point( 3,  3);
					points[4] = new Point( 4,  4);
					points[5] = new Point( 5,  5);
					points[6] = new Point( 6,  6);
					points[7] = new Point( 7,  7);
					points[8] = new Point( 8,  8);
					points[9] = new Point( 9,  9);
					points[10] = new Point(10, 10);
					points[11] = new Point(11, 11);
					points[12] = new Point(10, 11);
					points[13] = new Point( 9, 11);
					points[14] = new Point( 8, 11);
					points[15] = new Point( 7, 11);
					points[16] = new Point( 7, 12);
					points[17] = new Point( 7, 13);
					points[18] = new Point( 8, 14);
					points[19] = new Point( 8, 15);
					points[20] = new Point( 9, 16);
					points[21] = new Point( 9, 17);
					points[22] = new Point(10, 18);
					points[23] = new Point(10, 19);
					points[24] = new Point( 9, 20);
					points[25] = new Point( 8, 20);
					points[26] = new Point( 7, 19);
					points[27] = new Point( 7, 18);
					points[28] = new Point( 6, 17);
					points[29] = new Point( 6, 16);
					points[30] = new Point( 5, 15);
					points[31] = new Point( 5, 14);
					points[32] = new Point( 4, 13);
					points[33] = new Point( 4, 12);
					points[34] = new Point( 3, 13);
					points[35] = new Point( 2, 14);
					points[36] = new Point( 1, 15);
					points[37] = new Point( 0, 16);
					points[38] = new Point( 0, 15);
					points[39] = new Point( 0, 14);
					points[40] = new Point( 0, 13);
					points[41] = new Point( 0, 12);
					points[42] = new Point( 0, 11);
					points[43] = new Point( 0, 10);
					points[44] = new Point( 0,  9);
					points[45] = new Point( 0,  8);
					points[46] = new Point( 0,  7);
					points[47] = new Point( 0,  6);
					points[48] = new Point( 0,  5);
					points[49] = new Point( 0,  4);
					points[50] = new Point( 0,  3);
					points[51] = new Point( 0,  2);
					points[52] = new Point( 0,  1);
					points[53] = new Point( 0,  0);
					cursorPath = new GraphicsPath();
					// AddClosedCurve fits a smooth curve through the points and joins the last
					// point to the first, so the arrow's corners come out slightly rounded.
					cursorPath.AddClosedCurve(points);
					break;
				// Both eraser circles start at the control's origin, like the arrow's tip, and are
				// 10 or 20 pixels across.
				case State.SmallEraser:
					cursorPath = new GraphicsPath();
					cursorPath.AddEllipse(0, 0, 10, 10);
					break;
				case State.LargeEraser:
					cursorPath = new GraphicsPath();
					cursorPath.AddEllipse(0, 0, 20, 20);
					break;
			}
			// Repainting at once makes OnPaint draw the new path and reset the Region to it.
			this.Refresh();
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
				pen.Dispose();
				brush.Dispose();
				cursorPath.Dispose();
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
			this.SuspendLayout();
			// 
			// Cursor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Name = "Cursor";
			this.ResumeLayout(false);

		}
		#endregion

		protected override void OnPaint(PaintEventArgs pe)
		{
			Graphics g = pe.Graphics;
			g.FillPath(brush, cursorPath);
			g.DrawPath(pen, cursorPath);
			this.Region = new Region(cursorPath);
		}
	}
}
