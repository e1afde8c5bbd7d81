/*
 * Shows one bubble as a control on a parent whose size drives all of its geometry: the bubble
 * stores its position and size as fractions of the parent's width and height, and SetRegion turns
 * them into pixel bounds and a clip region. While Editing, the move and resize handles change
 * those fractions from mouse drags; SetRegion then reshapes the control and the grandparent
 * repaints. Clicking an Editable bubble enters Editing, which raises Activated. SetRegion needs
 * the handle paths built by the Load handler, and it needs a parent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Photo_to_Cartoon
{
    /// <summary>
    /// Represents an editable bubble.
    /// </summary>
    public class BubbleControl : System.Windows.Forms.UserControl
    {
        public event ActivatedHandler Activated;
        /// <summary>
        /// Describes the states the control may be in.
        /// </summary>
        public enum State{
           Initial,
           Editing,
           Editable,
           Uneditable
       }
        public delegate void ActivatedHandler(BubbleControl ctrBubble);
        /// <summary>
        /// Current mode. SetRegion reads it to decide whether the handle shapes join the clip
        /// region, and BubbleControl_MouseDown acts only when it is Editable.
        /// </summary>
        public State state;
        /// <summary>
        /// Its x, y, width and height are fractions of the parent's width and height, not pixels.
        /// </summary>
        public Bubbler.Bubble bubble;
        public float zoom = 1;
        private bool isResizing;
        private bool isDragging;
        private int draggerX;
        private int draggerY;
        private int resizerX;
        private int resizerY;
        private PictureBox pbxResize;
        private PictureBox pbxMove;
        private GraphicsPath movePath;
        private GraphicsPath resizePath;
        private System.ComponentModel.IContainer components = null;

        #region Public methods

        public BubbleControl()
        {
            bubble = new Bubbler.Bubble();
            InitializeComponent();
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            // The parent's size is passed as the reference, the same one SetRegion scales the
            // bubble to.
            bubble.Draw(pe.Graphics, zoom, 0, 0, this.Parent.Width, this.Parent.Height);
        }

        public void SetState(State state)
        {
            this.state = state;
            // Initial has no case, so setting it only stores the value.
            switch (state)
            {
                case State.Editing:
                    pbxMove.Visible = true;
                    pbxResize.Visible = true;
                    // Subscribers are told before SetRegion runs, and state is already Editing
                    // when they see the control.
                    if (Activated != null)
                        Activated(this);
                    SetRegion();
                    break;
                case State.Editable:
                    pbxMove.Visible = false;
                    pbxResize.Visible = false;
                    SetRegion();
                    break;
                case State.Uneditable:
                    pbxMove.Visible = false;
                    pbxResize.Visible = false;
                    SetRegion();
                    break;
            }
        }

        #endregion

        #region Event handlers

        private void pbxMove_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            isDragging = true;
            draggerX = e.X;
            draggerY = e.Y;
        }


        private void pbxMove_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The handle moves with the control, so the pointer's offset from the anchor is the
            // movement since the last event. Each axis is checked on its own, so a bubble stopped
            // at one edge can still slide along the other. Example: on an 800 pixel wide parent, a
            // 20 pixel drag adds 0.025 to bubble.x.
            if (isDragging)
            {
                //  check control will be on the panel after moving
                if ((e.X - draggerX + this.Right < this.Parent.Width)
                    && (e.X - draggerX + this.Left >= 0))
                    bubble.x += (e.X - draggerX) / (float)this.Parent.Width;
                //  check control will be on the panel after moving
                if ((e.Y - draggerY + this.Bottom < this.Parent.Height)
                    && (e.Y - draggerY + this.Top >= 0))
                    bubble.y += (e.Y - draggerY) / (float)this.Parent.Height;

                SetRegion();

                // Invalidate(false) leaves child controls alone, and Update paints the invalidated
                // area at once instead of waiting for the message queue.
                this.Parent.Parent.Invalidate(false);
                this.Parent.Parent.Update();
            }
        }

        private void pbxMove_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            isDragging = false;
        }

        private void pbxResize_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (isResizing)
            {
                // Shrinking is allowed only while the control is larger than MinimumSize (50 by
                // 30), and stops at that size. Growing is allowed while the resize handle stays
                // inside the parent. Example: on a 600 pixel high parent, a 30 pixel downward
                // drag adds 0.05 to bubble.height.
                if (this.Width > this.MinimumSize.Width || e.X - resizerX > 0)
                    //  check control will be on the panel after resizing
                    if (e.X - resizerX + pbxResize.Right + this.Left < this.Parent.Width)
                        bubble.width = Math.Max(bubble.width + (e.X - resizerX) / (float)this.Parent.Width, this.MinimumSize.Width / (float)this.Parent.Width);

                if (this.Height > this.MinimumSize.Height || e.Y - resizerY > 0)
                    //  check control will be on the panel after resizing
                    if (e.Y - resizerY + pbxResize.Bottom + this.Top < this.Parent.Height)
                        bubble.height = Math.Max(bubble.height + (e.Y - resizerY) / (float)this.Parent.Height, this.MinimumSize.Height / (float)this.Parent.Height);

                SetRegion();

                this.Parent.Parent.Invalidate(false);
                this.Parent.Parent.Update();
                this.Refresh();
            }
        }

        private void pbxResize_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            isResizing = false;
        }

        private void pbxResize_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            isResizing = true;
            resizerX = e.X;
            resizerY = e.Y;
        }

        private void BubbleControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only an Editable bubble reacts to a click; Initial and Uneditable ones ignore it.
            if (state == State.Editable)
                SetState(State.Editing);
        }

        private void BubbleControl_Load(object sender, System.EventArgs e)
        {
            // Each handle is clipped to its path's shape and sized to the path's bounds, rounded
            // up so no part is cut off.
            movePath = Bubbler.Shape.MoverPath();
            resizePath = Bubbler.Shape.ResizerPath();
            pbxMove.Region = new Region(movePath);
            pbxMove.Size = new Size((int)Math.Ceiling(movePath.GetBounds().Width), (int)Math.Ceiling(movePath.GetBounds().Height));
            pbxResize.Region = new Region(resizePath);
            pbxResize.Size = new Size((int)Math.Ceiling(resizePath.GetBounds().Width), (int)Math.Ceiling(resizePath.GetBounds().Height));
            SetRegion();
            Draw();
        }

        #endregion

        #region Drawing methods

        public void SetRegion()
        {
            // Position is rounded and size is rounded up, so the bubble is never a pixel short.
            // Example: on an 800 by 600 parent, x of 0.25 gives Left 200, and width of 0.301 gives
            // ceil(240.8) = 241.
            this.Location = new Point((int)Math.Round(this.Parent.Width * bubble.x), (int)Math.Round(this.Parent.Height * bubble.y));
            this.Width = (int)Math.Ceiling(this.Parent.Width * bubble.width);
            this.Height = (int)Math.Ceiling(this.Parent.Height * bubble.height);
            pbxMove.Location = new Point(0, 0);
            pbxResize.Location = new Point(this.Width - pbxResize.Width, this.Height - pbxResize.Height);
            bubble.Scale(this.Parent.Width, this.Parent.Height);
            // A clone is used so the control holds its own region rather than the bubble's.
            this.Region = bubble.scaledRegion.Clone();

            if (state == State.Editing)
            {
                // The handle shapes are moved to where the handles sit and joined to the bubble
                // shape, so the handles stay visible and clickable even where they extend past the
                // bubble outline.
                Region regionResize = new Region(resizePath);
                regionResize.Translate(pbxResize.Location.X, pbxResize.Location.Y);
                Region regionMove = new Region(movePath);
                regionMove.Translate(pbxMove.Location.X, pbxMove.Location.Y);
                Region regionBubble = bubble.scaledRegion.Clone();

                regionBubble.Union(regionMove);
                regionBubble.Union(regionResize);
                this.Region = regionBubble;
                regionResize.Dispose();
                regionMove.Dispose();
            }
        }

        public void Draw()
        {
            // Paints at once, outside the paint cycle, and disposes the Graphics when drawing
            // ends.
            Graphics g = this.CreateGraphics();
            bubble.Draw(g, zoom, 0, 0, this.Parent.Width, this.Parent.Height);
            g.Dispose();
        }

        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BubbleControl));
            this.pbxResize = new System.Windows.Forms.PictureBox();
            this.pbxMove = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbxResize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxMove)).BeginInit();
            this.SuspendLayout();
            // 
            // pbxResize
            // 
            this.pbxResize.BackColor = System.Drawing.Color.White;
            this.pbxResize.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
            this.pbxResize.Image = ((System.Drawing.Image)(resources.GetObject("pbxResize.Image")));
            this.pbxResize.Location = new System.Drawing.Point(102, 107);
            this.pbxResize.Name = "pbxResize";
            this.pbxResize.Size = new System.Drawing.Size(16, 16);
            this.pbxResize.TabIndex = 0;
            this.pbxResize.TabStop = false;
            this.pbxResize.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbxResize_MouseDown);
            this.pbxResize.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbxResize_MouseMove);
            this.pbxResize.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbxResize_MouseUp);
            // 
            // pbxMove
            // 
            this.pbxMove.BackColor = System.Drawing.Color.Transparent;
            this.pbxMove.Cursor = System.Windows.Forms.Cursors.SizeAll;
            this.pbxMove.Image = ((System.Drawing.Image)(resources.GetObject("pbxMove.Image")));
            this.pbxMove.Location = new System.Drawing.Point(3, 3);
            this.pbxMove.Name = "pbxMove";
            this.pbxMove.Size = new System.Drawing.Size(24, 24);
            this.pbxMove.TabIndex = 1;
            this.pbxMove.TabStop = false;
            this.pbxMove.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbxMove_MouseDown);
            this.pbxMove.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbxMove_MouseMove);
            this.pbxMove.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbxMove_MouseUp);
            // 
            // BubbleControl
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pbxMove);
            this.Controls.Add(this.pbxResize);
            this.MinimumSize = new System.Drawing.Size(50, 30);
            this.Name = "BubbleControl";
            this.Load += new System.EventHandler(this.BubbleControl_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BubbleControl_MouseDown);
            ((System.ComponentModel.ISupportInitialize)(this.pbxResize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxMove)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
		#endregion
	}
}
