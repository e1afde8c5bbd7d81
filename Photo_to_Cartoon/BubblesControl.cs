/*
 * Keeps the segmentator's bubble list and the BubbleControl children of the image control's
 * picture box in step: adding creates a Bubble and its control, and deleting removes both. One
 * bubble at a time is active, and the panel's text box, font button and shape list edit it. Each
 * edit is written into activeBubble, which then redraws through the control that FindBubble
 * locates. SetImageControl and SetSegmentator must be called before the add or delete buttons are
 * used, because their handlers dereference ctrImage and segmentator directly. Visibility sets the
 * mode: showing the panel makes the bubbles editable, and hiding it locks them and drops the event
 * subscriptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Bubbler;
using Segmentation;

namespace Photo_to_Cartoon
{
    /// <summary>
    /// A control to add, delete and edit speech bubbles.
    /// </summary>
    public class BubblesControl : UserControl
    {
        /// <summary>
        /// Its picture box hosts one BubbleControl per bubble, and every lookup in this class walks
        /// that box's Controls collection.
        /// </summary>
        private ImageControl ctrImage;
        private Label lblInstructions;
        /// <summary>
        /// Source of the shared bubbles list and of pyrWidth and pyrHeight, which are used for
        /// scaling new bubbles.
        /// </summary>
        private Segmentator segmentator;
        /// <summary>
        /// Null when no bubble is selected. SetState enables the editing controls only when this is
        /// non-null.
        /// </summary>
        private Bubble activeBubble;

        /// <summary>
        /// Static and shared by all instances, and each constructor call overwrites both fields.
        /// </summary>
        public static System.Drawing.Text.PrivateFontCollection privateFontCollection;
        public static Font bubbleFont;


        /// <summary>
        /// Constructor.
        /// 
        /// Loads a private font.
        /// </summary>
        public BubblesControl()
        {
            //*********************//
            // load private font
            try
            {
                // The font file is expected beside the executing assembly. If loading fails, the
                // exception is swallowed and bubbleFont keeps its previous value, which is null if
                // it was never loaded.
                privateFontCollection = new System.Drawing.Text.PrivateFontCollection();
                String path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                privateFontCollection.AddFontFile(path + "\\" + @"Bubbles.ttf");

                bubbleFont = new Font(privateFontCollection.Families[0], 12, FontStyle.Regular);
            }
            catch(Exception)
            { }

            // Must run before cbxShape is used, because InitializeComponent creates it.
            InitializeComponent();

            cbxShape.Font = bubbleFont;
            cbxShape.Items.Clear();

            // The items are the enum values themselves, so SelectedItem can be cast straight back
            // to Shape.Letter in the handlers.
            Array letters = Enum.GetValues(typeof(Shape.Letter));
            foreach (Shape.Letter letter in letters)
            {
                cbxShape.Items.Add(letter);
            }
            if (cbxShape.Items.Count > 0)
            {
                // This fires SelectedIndexChanged, but activeBubble is still null here, so the
                // handler changes nothing.
                cbxShape.SelectedIndex = 0;
            }
        }


        /// <summary>
        /// Stores a reference to the ImageControl.
        /// </summary>
        /// <param name="ctrImage">A reference to the ImageControl.</param>
        public void SetImageControl(ImageControl ctrImage)
        {
            this.ctrImage = ctrImage;
        }


        /// <summary>
        /// Stores a reference to a label to display instructions.
        /// </summary>
        /// <param name="lblInstructions">A label to display instructions.</param>
        public void SetInstructions(Label lblInstructions)
        {
            this.lblInstructions = lblInstructions;
        }


        /// <summary>
        /// Sets the segmentator.
        /// </summary>
        /// <param name="segmentator">The segmentator.</param>
        public void SetSegmentator(Segmentator segmentator)
        {
            this.segmentator = segmentator;

            // A null list is treated the same as an empty one here.
            if ((segmentator.bubbles == null) || (segmentator.bubbles.Count == 0))
            {
                tbxText.Text = "";
            }
        }


        /// <summary>
        /// Sets the state of the buttons.
        /// 
        /// </summary>
        public void SetState()
        {
            // The instruction label is optional, so only its text is guarded by a null check.
            if (activeBubble == null)
            {
                btnDelete.Enabled = false;
                btnFont.Enabled = false;
                lblShape.Enabled = false;
                cbxShape.Enabled = false;
                tbxText.Enabled = false;

                if (lblInstructions != null)
                {
                    lblInstructions.Text = English.BUBBLE_ADD;
                }
            }
            else
            {
                btnDelete.Enabled = true;
                btnFont.Enabled = true;
                lblShape.Enabled = true;
                cbxShape.Enabled = true;
                tbxText.Enabled = true;

                if (lblInstructions != null)
                {
                    lblInstructions.Text = English.BUBBLE_EDIT;
                }
            }
        }


        /// <summary>
        /// Adds a new speech bubble.
        /// </summary>
        /// <param name="sender">The source of this event.</param>
        /// <param name="e">Not used.</param>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The new bubble takes the text box's current font and text and the selected shape.
            Bubble bubble = new Bubble();
            bubble.font = tbxText.Font;
            bubble.text = tbxText.Text;
            bubble.SetShape((Shape.Letter)cbxShape.SelectedItem);
            // The bubble joins the shared list before its control exists, so the list and the
            // picture box children match again once it is added below.
            segmentator.bubbles.Add(bubble);

            // small factor to scale size of speech bubble to image together with text
            float bubbleScaleFactor = (float)(ctrImage.pbxImage.Width + ctrImage.pbxImage.Height) / (float)(segmentator.pyrWidth + segmentator.pyrHeight);

            BubbleControl ctrBubble = new BubbleControl();

            ctrBubble.bubble = bubble;
            // zoom is the displayed size over the pyramid size. For example, an 800×600 picture
            // box over a 400×300 pyramid gives (800+600)/(400+300) = 2.
            ctrBubble.zoom = bubbleScaleFactor;

            // Making it a child of the picture box is how FindBubble and the other loops find it
            // later.
            ctrImage.pbxImage.Controls.Add(ctrBubble);

            // Subscribed here directly, because UpdateBubbleControls only subscribes existing
            // controls when visibility changes.
            ctrBubble.Activated += BubbleActivated;
            ctrBubble.SetState(BubbleControl.State.Editing);

            ctrBubble.BringToFront();
            activeBubble = bubble;

            // activeBubble already points at the new bubble, so clearing the box raises
            // TextChanged, which writes the empty text into the new bubble and redraws it.
            tbxText.Text = "";
            SetState();
        }


        /// <summary>
        /// Deletes the selected speech bubble.
        /// </summary>
        /// <param name="sender">The source of this event.</param>
        /// <param name="e">Not used.</param>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Controls are matched to activeBubble by reference, so only the control of the
            // selected bubble is removed, unsubscribed and disposed.
            foreach (Control control in ctrImage.pbxImage.Controls)
            {
                if (control is BubbleControl)
                {
                    BubbleControl ctrBubble = (BubbleControl)control;
                    if (ctrBubble.bubble == activeBubble)
                    {
                        ctrImage.pbxImage.Controls.Remove(ctrBubble);
                        ctrBubble.Activated -= BubbleActivated;
                        ctrBubble.Dispose();
                    }
                }
            }
            segmentator.bubbles.Remove(activeBubble);
            activeBubble = null;
            // Cleared while no bubble is active; the bubble activated below then loads its own text.
            tbxText.Text = "";

            // update display of selected bubble
            if (segmentator.bubbles.Count > 0)
            {
                // The first remaining bubble becomes active; the cast shows the list holds plain
                // objects. Example: deleting the second of three bubbles activates the first.
                // Deleting the only bubble leaves activeBubble null, and SetState then disables
                // editing.
                activeBubble = (Bubble)segmentator.bubbles[0];
                foreach (Control control in ctrImage.pbxImage.Controls)
                {
                    if (control is BubbleControl)
                    {
                        BubbleControl ctrBubble = (BubbleControl)control;
                        if (ctrBubble.bubble == activeBubble)
                        {
                            ctrBubble.SetState(BubbleControl.State.Editing);
                        }
                    }
                }
            }

            SetState();
        }


        /// <summary>
        /// Turns of the effect of this control.
        /// 
        /// </summary>
        /// <param name="sender">The source of this event.</param>
        /// <param name="e">Not used.</param>
        private void btnBack_Click(object sender, EventArgs e)
        {
            // set this control invisible
            Visible = false;
        }


        /// <summary>
        /// Updates the displayed bubble controls.
        /// </summary>
        public void UpdateBubbleControls()
        {
            // Before SetImageControl this skips the bubble controls, but SetState still runs at
            // the end.
            if (ctrImage != null)
            {
                if (Visible)
                {
                    if ((segmentator != null) && (segmentator.bubbles != null) && (segmentator.bubbles.Count > 0))
                    {
                        if (segmentator.bubbles.Count > 0)
                        {
                            // set intial values
                            activeBubble = (Bubble)segmentator.bubbles[0];
                            // The first bubble in the list becomes active and its control goes to
                            // Editing; every other bubble control goes to Editable.
                            foreach (Control control in ctrImage.pbxImage.Controls)
                            {
                                if (control is BubbleControl)
                                {
                                    BubbleControl ctrBubble = (BubbleControl)control;
                                    // Pairs with the unsubscription in the hidden branch below, so
                                    // clicks on a bubble reach this panel only while the panel is
                                    // shown.
                                    ctrBubble.Activated += BubbleActivated;
                                    if (ctrBubble.bubble == activeBubble)
                                    {
                                        ctrBubble.SetState(BubbleControl.State.Editing);
                                    }
                                    else
                                    {
                                        ctrBubble.SetState(BubbleControl.State.Editable);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // While hidden, no bubble is active and every control is Uneditable and
                    // unsubscribed.
                    activeBubble = null;
                    foreach (Control control in ctrImage.pbxImage.Controls)
                    {
                        if (control is BubbleControl)
                        {
                            BubbleControl ctrBubble = (BubbleControl)control;
                            ctrBubble.SetState(BubbleControl.State.Uneditable);
                            ctrBubble.Activated -= BubbleActivated;
                        }
                    }
                }
            }
            SetState();
        }


        /// <summary>
        /// Updates the displayed speech bubbles after change in visibility.
        /// </summary>
        /// <param name="sender">The source of this event.</param>
        /// <param name="e">Not used.</param>
        private void BubblesControl_VisibleChanged(object sender, EventArgs e)
        {
            UpdateBubbleControls();
        }


        /// <summary>
        /// Handles the selection of a speech bubble.
        /// </summary>
        /// <param name="ctrBubble">The selected bubble.</param>
        public void BubbleActivated(BubbleControl ctrBubble)
        {
            // activeBubble must be set first. Loading the font, text and shape raises FontChanged,
            // TextChanged and SelectedIndexChanged, whose handlers then write those same values
            // back into the newly selected bubble rather than the previous one, and redraw it.
            activeBubble = ctrBubble.bubble;
            tbxText.Font = activeBubble.font;
            tbxText.Text = activeBubble.text;
            cbxShape.SelectedItem = (Shape.Letter)activeBubble.letter;

            // Only the other bubble controls are reset to Editable; the activated control's own
            // state is left as it is.
            foreach (Control control in ctrImage.pbxImage.Controls)
            {
                if (control is BubbleControl)
                {
                    BubbleControl ctrShown = (BubbleControl)control;

                    if (ctrShown.bubble != activeBubble)
                    {
                        ctrShown.SetState(BubbleControl.State.Editable);
                    }
                }
            }
        }


        /// <summary>
        /// Finds the bubble control for a bubble.
        /// </summary>
        /// <param name="bubble">A bubble.</param>
        /// <returns>The associated bubble control.</returns>
        public BubbleControl FindBubble(Bubble bubble)
        {
            // A linear search by reference over the picture box children. It returns the first
            // match, or null when nothing matches or SetImageControl was never called.
            if (ctrImage != null)
            {
                foreach (Control control in ctrImage.pbxImage.Controls)
                {
                    if (control is BubbleControl)
                    {
                        BubbleControl ctrFound = (BubbleControl)control;

                        if (ctrFound.bubble == bubble)
                        {
                            return ctrFound;
                        }
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Changed the text.
        /// </summary>
        /// <param name="sender">The source of this event.</param>
        /// <param name="e">Not used.</param>
        private void tbxText_TextChanged(object sender, EventArgs e)
        {
            if (activeBubble != null)
            {
                BubbleControl ctrBubble = FindBubble(activeBubble);
                
                // The text is stored only when the bubble has a control on the picture box.
                if (ctrBubble != null)
                {
                    activeBubble.text = tbxText.Text;
                    ctrBubble.Draw();
                }
            }
        }


        /// <summary>
        /// Selects a new font.
        /// </summary>
        /// <param name="sender">The source of this event.</param>
        /// <param name="e">Not used.</param>
        private void btnFont_Click(object sender, EventArgs e)
        {
            FontDialog dlgFont = new FontDialog();
            dlgFont.Font = tbxText.Font;
            // Cancelling leaves everything unchanged. On OK only the text box font changes, and
            // tbxText_FontChanged copies it to the active bubble.
            if (dlgFont.ShowDialog() == DialogResult.OK)
            {
                tbxText.Font = dlgFont.Font;
            }
            dlgFont.Dispose();
        }


        /// <summary>
        /// Changed the font.
        /// </summary>
        /// <param name="sender">The source of this event.</param>
        /// <param name="e">Not used.</param>
        private void tbxText_FontChanged(object sender, EventArgs e)
        {
            // With no active bubble the font stays only on the text box, and btnAdd_Click gives it
            // to the next new bubble.
            if (activeBubble != null)
            {
                BubbleControl ctrBubble = FindBubble(activeBubble);
                activeBubble.font = tbxText.Font;
                ctrBubble.Draw();
            }
        }


        /// <summary>
        /// Changed the shape.
        /// </summary>
        /// <param name="sender">The source of this event.</param>
        /// <param name="e">Not used.</param>
        private void cbxShape_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This also fires from the constructor and from BubbleActivated; in the constructor
            // activeBubble is still null and nothing happens.
            if (activeBubble != null)
            {
                activeBubble.SetShape((Shape.Letter)cbxShape.SelectedItem);
                BubbleControl ctrBubble = FindBubble(activeBubble);
                // SetRegion runs before Draw so the control's outline matches the new shape before
                // it repaints.
                ctrBubble.SetRegion();
                ctrBubble.Draw();
            }
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in this class, so the block is skipped, and
            // base.Dispose disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Besides layout, this wires every event handler in the class, including VisibleChanged.
        /// cbxShape uses DropDownList, so only the enum items can be selected and the casts in the
        /// handlers hold.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BubblesControl));
            this.lblSpeechBubbles = new System.Windows.Forms.Label();
            this.tbxText = new System.Windows.Forms.TextBox();
            this.tspBack = new CustomGUI.CustomToolStrip();
            this.btnBack = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnHelp = new System.Windows.Forms.ToolStripButton();
            this.tspBubbles = new CustomGUI.CustomToolStrip();
            this.btnAdd = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.lblShape = new System.Windows.Forms.ToolStripLabel();
            this.cbxShape = new System.Windows.Forms.ToolStripComboBox();
            this.btnFont = new System.Windows.Forms.ToolStripButton();
            this.tspBack.SuspendLayout();
            this.tspBubbles.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblSpeechBubbles
            // 
            this.lblSpeechBubbles.AutoSize = true;
            this.lblSpeechBubbles.Font = new System.Drawing.Font("Comic Sans MS", 9F);
            this.lblSpeechBubbles.Location = new System.Drawing.Point(120, 24);
            this.lblSpeechBubbles.Name = "lblSpeechBubbles";
            this.lblSpeechBubbles.Size = new System.Drawing.Size(92, 17);
            this.lblSpeechBubbles.TabIndex = 238;
            this.lblSpeechBubbles.Text = "Speech Bubbles";
            // 
            // tbxText
            // 
            this.tbxText.Font = new System.Drawing.Font("Comic Sans MS", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxText.Location = new System.Drawing.Point(22, 91);
            this.tbxText.Multiline = true;
            this.tbxText.Name = "tbxText";
            this.tbxText.Size = new System.Drawing.Size(280, 91);
            this.tbxText.TabIndex = 240;
            this.tbxText.FontChanged += new System.EventHandler(this.tbxText_FontChanged);
            this.tbxText.TextChanged += new System.EventHandler(this.tbxText_TextChanged);
            // 
            // tspBack
            // 
            this.tspBack.ClickThrough = true;
            this.tspBack.Dock = System.Windows.Forms.DockStyle.None;
            this.tspBack.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tspBack.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tspBack.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnBack,
            this.toolStripSeparator1,
            this.btnHelp});
            this.tspBack.Location = new System.Drawing.Point(22, 200);
            this.tspBack.Name = "tspBack";
            this.tspBack.Size = new System.Drawing.Size(170, 25);
            this.tspBack.TabIndex = 237;
            this.tspBack.Text = "customToolStrip2";
            // 
            // btnBack
            // 
            this.btnBack.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBack.Image = ((System.Drawing.Image)(resources.GetObject("btnBack.Image")));
            this.btnBack.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(138, 22);
            this.btnBack.Text = "Back to Steps 1-2-3-4";
            this.btnBack.ToolTipText = "Back to the Main Menu";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // btnHelp
            // 
            this.btnHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnHelp.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.Image")));
            this.btnHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(23, 22);
            this.btnHelp.Text = "Help";
            // 
            // tspBubbles
            // 
            this.tspBubbles.ClickThrough = true;
            this.tspBubbles.Dock = System.Windows.Forms.DockStyle.None;
            this.tspBubbles.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tspBubbles.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tspBubbles.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAdd,
            this.toolStripSeparator2,
            this.btnDelete,
            this.toolStripSeparator3,
            this.lblShape,
            this.cbxShape,
            this.btnFont});
            this.tspBubbles.Location = new System.Drawing.Point(22, 53);
            this.tspBubbles.Name = "tspBubbles";
            this.tspBubbles.Size = new System.Drawing.Size(287, 25);
            this.tspBubbles.TabIndex = 235;
            this.tspBubbles.Text = "Add, delete or modify bubbles";
            // 
            // btnAdd
            // 
            this.btnAdd.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd.Image")));
            this.btnAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(47, 22);
            this.btnAdd.Text = "Add";
            this.btnAdd.ToolTipText = "Add a speech bubble";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // btnDelete
            // 
            this.btnDelete.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDelete.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.Image")));
            this.btnDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(60, 22);
            this.btnDelete.Text = "Delete";
            this.btnDelete.ToolTipText = "Delete the selected bubble";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // lblShape
            // 
            this.lblShape.Name = "lblShape";
            this.lblShape.Size = new System.Drawing.Size(39, 22);
            this.lblShape.Text = "Shape";
            this.lblShape.ToolTipText = "Select the bubble shape in the list on the right";
            // 
            // cbxShape
            // 
            this.cbxShape.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxShape.Name = "cbxShape";
            this.cbxShape.Size = new System.Drawing.Size(75, 25);
            this.cbxShape.ToolTipText = "Select the bubble shape";
            this.cbxShape.SelectedIndexChanged += new System.EventHandler(this.cbxShape_SelectedIndexChanged);
            // 
            // btnFont
            // 
            this.btnFont.Image = ((System.Drawing.Image)(resources.GetObject("btnFont.Image")));
            this.btnFont.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFont.Name = "btnFont";
            this.btnFont.Size = new System.Drawing.Size(49, 22);
            this.btnFont.Text = "Font";
            this.btnFont.ToolTipText = "Set Font";
            this.btnFont.Click += new System.EventHandler(this.btnFont_Click);
            // 
            // BubblesControl
            // 
            this.Controls.Add(this.tbxText);
            this.Controls.Add(this.lblSpeechBubbles);
            this.Controls.Add(this.tspBack);
            this.Controls.Add(this.tspBubbles);
            this.Name = "BubblesControl";
            this.Size = new System.Drawing.Size(330, 314);
            this.VisibleChanged += new System.EventHandler(this.BubblesControl_VisibleChanged);
            this.tspBack.ResumeLayout(false);
            this.tspBack.PerformLayout();
            this.tspBubbles.ResumeLayout(false);
            this.tspBubbles.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Stays null because no designer components are added in InitializeComponent.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblSpeechBubbles;
        private CustomGUI.CustomToolStrip tspBack;
        private System.Windows.Forms.ToolStripButton btnBack;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnHelp;
        private CustomGUI.CustomToolStrip tspBubbles;
        private System.Windows.Forms.ToolStripButton btnAdd;
        private System.Windows.Forms.ToolStripButton btnDelete;
        private System.Windows.Forms.ToolStripLabel lblShape;
        private System.Windows.Forms.ToolStripComboBox cbxShape;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.TextBox tbxText;
        private System.Windows.Forms.ToolStripButton btnFont;
    }
}
