/*
 * Shows a segmentator's coloured picture as the PictureBox background, its outline drawing as the
 * foreground Image, and its bubbles as child controls placed on top. SetSegmentator subscribes to
 * the segmentator's events, so ImageDone, SketchDone and ZoomDone then refresh the background,
 * rebuild the outlines, or resize the box, rescale the bubbles and rebuild the outlines. The
 * colour and outline switches only swap the two image layers. UpdateOutlinesImage redraws outlines
 * into the existing bitmap and repaints only the affected area.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Segmentation;

namespace Photo_to_Cartoon
{
	public class ImageControl : System.Windows.Forms.UserControl
	{
		public System.Windows.Forms.PictureBox pbxImage;
		private Segmentation.Segmentator segmentator;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		public ImageControl() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if ( disposing ) {
				if (components != null) 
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
		private void InitializeComponent() {
			this.pbxImage = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pbxImage)).BeginInit();
			this.SuspendLayout();
			// 
			// pbxImage
			// 
			this.pbxImage.BackColor = System.Drawing.SystemColors.Control;
			this.pbxImage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.pbxImage.Location = new System.Drawing.Point(0, 0);
			this.pbxImage.Name = "pbxImage";
			this.pbxImage.Size = new System.Drawing.Size(400, 400);
			this.pbxImage.TabIndex = 13;
			this.pbxImage.TabStop = false;
			// 
			// ImageControl
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.Controls.Add(this.pbxImage);
			this.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Name = "ImageControl";
			this.Size = new System.Drawing.Size(400, 400);
			((System.ComponentModel.ISupportInitialize)(this.pbxImage)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion



		public void OutlinesOn() {
			if(segmentator!=null && segmentator.outlinesImage!=null) {
				pbxImage.Image = segmentator.outlinesImage;
			}
		}

		public void OutlinesOff() {
			pbxImage.Image = null;
		}

		public void ColorOn() {
			// Reads the segmentator stored by SetSegmentator.
			pbxImage.BackgroundImage = segmentator.GetImage();
			pbxImage.BackColor = SystemColors.Control;
		}

		public void ColorOff() {
			pbxImage.BackgroundImage = null;
			// With no background image, white shows behind the outlines.
			pbxImage.BackColor = Color.White;
		}

		public void SetSegmentator(Segmentator segmentator) {
			// A null argument is ignored, and the previous segmentator and bubbles stay.
			if(segmentator!=null) {
				// The previous segmentator's events no longer reach this control.
				if(this.segmentator!=null) {
					this.segmentator.SketchDone -= new Segmentator.SketchDoneHandler(this.SketchDone);
					this.segmentator.ImageDone -= new Segmentator.ImageDoneHandler(this.ImageDone);
					this.segmentator.ZoomDone -= new Segmentator.ZoomDoneHandler(this.ZoomDone);
				}
				this.segmentator=segmentator;
        this.segmentator.SketchDone += new Segmentator.SketchDoneHandler(this.SketchDone);
        this.segmentator.ImageDone += new Segmentator.ImageDoneHandler(this.ImageDone);
        this.segmentator.ZoomDone += new Segmentator.ZoomDoneHandler(this.ZoomDone);

				// Runs backwards so that removing an item does not shift the ones still to be
				// checked.
				for(int i=pbxImage.Controls.Count-1;i>=0;i--) {
					if(pbxImage.Controls[i] is BubbleControl) {
						pbxImage.Controls.RemoveAt(i);
					}
				}

				for(int i=0;i<segmentator.bubbles.Count;i++) {
					BubbleControl bubbleControl;
					bubbleControl=new BubbleControl();
					bubbleControl.bubble=( (Bubbler.Bubble) segmentator.bubbles[i]);
					// Compares the displayed size with the pyramid size, e.g. a 400x400 box over a
					// 200x200 pyramid gives 800/400 = 2.0.
					bubbleControl.zoom=(float)(pbxImage.Width+pbxImage.Height)/(float)(segmentator.pyrWidth+segmentator.pyrHeight);
					pbxImage.Controls.Add(bubbleControl);
					// Bubbles on this view cannot be edited.
					bubbleControl.SetState(BubbleControl.State.Uneditable);
				}
			}
		}

		private void ZoomDone() {
			pbxImage.Width=segmentator.width;
			pbxImage.Height=segmentator.height;

			// Recomputes the zoom with the new box size and repaints each bubble.
			foreach(Control ctl in pbxImage.Controls) {
				if(ctl is BubbleControl) {
					BubbleControl bubbleControl=(BubbleControl) ctl;
					bubbleControl.zoom=(float)(pbxImage.Width+pbxImage.Height)/(float)(segmentator.pyrWidth+segmentator.pyrHeight);
					bubbleControl.Invalidate();
				}
			}
		
			if(segmentator!=null) {
				// Outlines are rebuilt at the new box size with the segmentator's current line
				// settings.
				segmentator.SetOutlines(pbxImage.Width, pbxImage.Height, segmentator.lineWidth, segmentator.lineSpacing, segmentator.lineLength, segmentator.lineColor);
        pbxImage.Image=segmentator.outlinesImage;
			}
		}

		public void ImageDone() {
			pbxImage.BackgroundImage=segmentator.GetImage();
			pbxImage.Refresh();
		}

    public void SketchDone() {
      SetOutlines(segmentator.lineWidth, segmentator.lineSpacing, segmentator.lineLength, segmentator.lineColor);
    }

		public void SetOutlines(float lineWidth, float lineSpacing, int lineLength, Color lineColor) {
			if(segmentator!=null) {
				segmentator.SetOutlines(pbxImage.Width, pbxImage.Height, lineWidth, lineSpacing, lineLength, lineColor);
        pbxImage.Image=segmentator.outlinesImage;
			}
		}

		public void UpdateOutlinesImage(Rectangle rectangle) {
			segmentator.DrawOutlines(segmentator.outlinesImage);

			// Maps sketch coordinates to box pixels, widening by one pixel so edges are covered,
			// e.g. sketch width 800 over box 400 gives scaleX 2, so X 10 to Right 21 becomes X 5
			// and width 11-5+1 = 7.
			float scaleX=(float) segmentator.sketch.width / pbxImage.Width , scaleY=(float) segmentator.sketch.height / pbxImage.Height;
			Rectangle rect2=new Rectangle(
				(int) Math.Floor(rectangle.X/scaleX),
				(int) Math.Floor(rectangle.Y/scaleY),
				(int) (Math.Ceiling(rectangle.Right/scaleX)-Math.Floor(rectangle.X/scaleX)+1),
				(int) (Math.Ceiling(rectangle.Bottom/scaleY)-Math.Floor(rectangle.Y/scaleY)+1)
			);

			pbxImage.Invalidate(rect2);
		}
	}
}
