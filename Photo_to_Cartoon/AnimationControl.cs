/*
 * Shows the cartoon animation in an embedded web browser and lets the user tune it, export it and
 * upload it. SetSegmentator builds an Animator from a Segmentator and checks its outline and color
 * counts. Prepare then builds the SVG on a background thread while processingTimer polls isBusy;
 * once the build is done, the timer loads durations and caption lines into the controls, writes
 * the SVG to a temp file and navigates the browser to it. Every later edit of a duration, caption
 * or color follows one synchronous pattern: Processing state, change the animator, write a new
 * temp SVG, Playing state, navigate. AVI and GIF export replay that SVG and capture the browser on
 * recordingTimer ticks until the page's end element turns visible. SetState is the one place that
 * sets control visibility and enablement for each State.
 */
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using Segmentation;
using System;
using Animation;
using System.Net;
using System.IO;
using System.Text;
using System.Drawing.Imaging;


namespace Photo_to_Cartoon
{
    /// <summary>
    /// Must sit directly inside a MainWindow, because closing the animation casts Parent to that
    /// type. The animator created in SetSegmentator must exist before Prepare, SetState(Playing) or
    /// any edit handler runs, since they all call it without a null check.
    /// </summary>
    public class AnimationControl : UserControl
    {
        /// <summary>
        /// Processing locks editing while an SVG is built. Playing shows the browser with editing
        /// enabled. The two recording states disable editing while frames are captured from the
        /// browser.
        /// </summary>
        public enum State { Invisible, Processing, Playing, RecordingAvi, RecordingGif };
        /// <summary>
        /// Last value passed to SetState, read by the timers and DocumentCompleted to decide what
        /// to do; assign it only through SetState.
        /// </summary>
        public State state;
        /// <summary>
        /// False when the animator reported no colored segments, which keeps the coloring duration
        /// slider disabled in Playing.
        /// </summary>
        private bool showColors;
        private Segmentator segmentator;

        private System.Windows.Forms.Timer processingTimer;
        /// <summary>
        /// Limits checked in SetSegmentator: a picture with more outlines or colored segments than
        /// these is refused for animation.
        /// </summary>
        private int maxOutlinesCount = 1500;
        private int maxColorsCount = 1500;
        private IContainer components;
        /// <summary>
        /// Replaced for each segmentator in SetSegmentator; holds durations, caption text and
        /// caption color, and produces the SVG.
        /// </summary>
        private Animator animator;

        /// <summary>
        /// Temp path of the SVG the browser shows. It is replaced by a new GUID-named file after
        /// each regeneration, and it is also the file that gets uploaded and replayed for
        /// recording.
        /// </summary>
        private String fileName = "";

        /// <summary>
        /// Share links built from the upload response in UploadFileCompletedCallback.
        /// </summary>
        private String linkSvg = "";
        private String linkFb = "";
        /// <summary>
        /// Bitmap the browser is drawn into on each recording tick. For AVI it is the bitmap
        /// returned by AviWriter.Open; for GIF it is created at the animation's size.
        /// </summary>
        private Bitmap recordingFrame;
        /// <summary>
        /// Non-null only while a recording is running. DocumentCompleted opens a writer only when
        /// its field is null, and every stop path closes it and sets it back to null.
        /// </summary>
        private AviWriter aviWriter;
        private GifEncoder gifWriter;
        /// <summary>
        /// Destination chosen in the save dialog, read when DocumentCompleted opens the writer.
        /// </summary>
        private String recordingFileName = "";
        /// <summary>
        /// True from StartThread until Ready runs on the UI thread. Prepare ignores calls while it
        /// is set, and timer_Tick uses it to tell an ongoing build from a finished one.
        /// </summary>
        private bool isBusy;


        public AnimationControl()
        {
            InitializeComponent();
        }

        

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnimationControl));
            this.processingTimer = new System.Windows.Forms.Timer(this.components);
            this.sfdSave = new System.Windows.Forms.SaveFileDialog();
            this.tspBack = new CustomGUI.CustomToolStrip();
            this.btnCloseAnimation = new System.Windows.Forms.ToolStripButton();
            this.pbrProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.btnHelp = new System.Windows.Forms.ToolStripButton();
            this.tspControls = new CustomGUI.CustomToolStrip();
            this.btnPlay = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnShare = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.btnSave = new System.Windows.Forms.ToolStripButton();
            this.pnlChanges = new System.Windows.Forms.Panel();
            this.lblText = new System.Windows.Forms.Label();
            this.pnlTextDuration = new System.Windows.Forms.Panel();
            this.lblTextDuration = new System.Windows.Forms.Label();
            this.trbTextDuration = new System.Windows.Forms.TrackBar();
            this.lblTextColor = new System.Windows.Forms.Label();
            this.tspText = new CustomGUI.CustomToolStrip();
            this.btnAddText = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnDeleteText = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnTextColor = new System.Windows.Forms.ToolStripButton();
            this.btnUpdateText = new System.Windows.Forms.ToolStripButton();
            this.flpText = new System.Windows.Forms.FlowLayoutPanel();
            this.lblColorsDuration = new System.Windows.Forms.Label();
            this.lblOutlinesDuration = new System.Windows.Forms.Label();
            this.trbColorsDuration = new System.Windows.Forms.TrackBar();
            this.trbOutlinesDuration = new System.Windows.Forms.TrackBar();
            this.btnCancelText = new System.Windows.Forms.Button();
            this.tltpDuration = new System.Windows.Forms.ToolTip(this.components);
            this.clrdTextColor = new System.Windows.Forms.ColorDialog();
            this.recordingTimer = new System.Windows.Forms.Timer(this.components);
            this.pnlRecording = new System.Windows.Forms.Panel();
            this.lblRecording = new System.Windows.Forms.Label();
            this.tspRecording = new CustomGUI.CustomToolStrip();
            this.btnStopRecording = new System.Windows.Forms.ToolStripButton();
            this.pbrRecording = new System.Windows.Forms.ToolStripProgressBar();
            this.wbrBrowser = new System.Windows.Forms.WebBrowser();
            this.tspBack.SuspendLayout();
            this.tspControls.SuspendLayout();
            this.pnlChanges.SuspendLayout();
            this.pnlTextDuration.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trbTextDuration)).BeginInit();
            this.tspText.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trbColorsDuration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbOutlinesDuration)).BeginInit();
            this.pnlRecording.SuspendLayout();
            this.tspRecording.SuspendLayout();
            this.SuspendLayout();
            // 
            // processingTimer
            // 
            this.processingTimer.Interval = 500;
            this.processingTimer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // sfdSave
            // 
            this.sfdSave.DefaultExt = "svg";
            this.sfdSave.Filter = "SVG files|*.svg|AVI files|*.avi|GIF files|*.gif";
            // 
            // tspBack
            // 
            this.tspBack.ClickThrough = true;
            this.tspBack.Dock = System.Windows.Forms.DockStyle.None;
            this.tspBack.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tspBack.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tspBack.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnCloseAnimation,
            this.pbrProgress,
            this.btnHelp});
            this.tspBack.Location = new System.Drawing.Point(18, 26);
            this.tspBack.Name = "tspBack";
            this.tspBack.Size = new System.Drawing.Size(264, 25);
            this.tspBack.TabIndex = 231;
            // 
            // btnCloseAnimation
            // 
            this.btnCloseAnimation.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCloseAnimation.Image = ((System.Drawing.Image)(resources.GetObject("btnCloseAnimation.Image")));
            this.btnCloseAnimation.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCloseAnimation.Name = "btnCloseAnimation";
            this.btnCloseAnimation.Size = new System.Drawing.Size(109, 22);
            this.btnCloseAnimation.Text = "Close Animation";
            this.btnCloseAnimation.ToolTipText = "Close animation and go back";
            this.btnCloseAnimation.Click += new System.EventHandler(this.btnCloseAnimation_Click);
            // 
            // pbrProgress
            // 
            this.pbrProgress.Name = "pbrProgress";
            this.pbrProgress.Size = new System.Drawing.Size(100, 22);
            // 
            // btnHelp
            // 
            this.btnHelp.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.Image")));
            this.btnHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(50, 22);
            this.btnHelp.Text = "Help";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // tspControls
            // 
            this.tspControls.ClickThrough = true;
            this.tspControls.Dock = System.Windows.Forms.DockStyle.None;
            this.tspControls.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tspControls.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tspControls.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnPlay,
            this.toolStripSeparator2,
            this.btnShare,
            this.toolStripSeparator4,
            this.btnSave});
            this.tspControls.Location = new System.Drawing.Point(18, 72);
            this.tspControls.Name = "tspControls";
            this.tspControls.Size = new System.Drawing.Size(214, 25);
            this.tspControls.TabIndex = 232;
            // 
            // btnPlay
            // 
            this.btnPlay.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPlay.Image = ((System.Drawing.Image)(resources.GetObject("btnPlay.Image")));
            this.btnPlay.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Size = new System.Drawing.Size(48, 22);
            this.btnPlay.Text = "Play";
            this.btnPlay.ToolTipText = "Play animation";
            this.btnPlay.Click += new System.EventHandler(this.btnPlayAnimation_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // btnShare
            // 
            this.btnShare.Image = ((System.Drawing.Image)(resources.GetObject("btnShare.Image")));
            this.btnShare.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnShare.Name = "btnShare";
            this.btnShare.Size = new System.Drawing.Size(95, 22);
            this.btnShare.Text = "Share Online";
            this.btnShare.Click += new System.EventHandler(this.btnShare_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // btnSave
            // 
            this.btnSave.Image = ((System.Drawing.Image)(resources.GetObject("btnSave.Image")));
            this.btnSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(56, 22);
            this.btnSave.Text = "Save ";
            this.btnSave.ToolTipText = "Save to file";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // pnlChanges
            // 
            this.pnlChanges.Controls.Add(this.lblText);
            this.pnlChanges.Controls.Add(this.pnlTextDuration);
            this.pnlChanges.Controls.Add(this.lblTextColor);
            this.pnlChanges.Controls.Add(this.tspText);
            this.pnlChanges.Controls.Add(this.flpText);
            this.pnlChanges.Controls.Add(this.lblColorsDuration);
            this.pnlChanges.Controls.Add(this.lblOutlinesDuration);
            this.pnlChanges.Controls.Add(this.trbColorsDuration);
            this.pnlChanges.Controls.Add(this.trbOutlinesDuration);
            this.pnlChanges.Location = new System.Drawing.Point(18, 115);
            this.pnlChanges.Name = "pnlChanges";
            this.pnlChanges.Size = new System.Drawing.Size(312, 385);
            this.pnlChanges.TabIndex = 235;
            // 
            // lblText
            // 
            this.lblText.AutoSize = true;
            this.lblText.Location = new System.Drawing.Point(133, 128);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(28, 13);
            this.lblText.TabIndex = 253;
            this.lblText.Text = "Text";
            // 
            // pnlTextDuration
            // 
            this.pnlTextDuration.Controls.Add(this.lblTextDuration);
            this.pnlTextDuration.Controls.Add(this.trbTextDuration);
            this.pnlTextDuration.Location = new System.Drawing.Point(3, 79);
            this.pnlTextDuration.Name = "pnlTextDuration";
            this.pnlTextDuration.Size = new System.Drawing.Size(275, 35);
            this.pnlTextDuration.TabIndex = 0;
            // 
            // lblTextDuration
            // 
            this.lblTextDuration.AutoSize = true;
            this.lblTextDuration.Location = new System.Drawing.Point(0, 7);
            this.lblTextDuration.Name = "lblTextDuration";
            this.lblTextDuration.Size = new System.Drawing.Size(108, 13);
            this.lblTextDuration.TabIndex = 250;
            this.lblTextDuration.Text = "Text Display Duration";
            // 
            // trbTextDuration
            // 
            this.trbTextDuration.Location = new System.Drawing.Point(128, 7);
            this.trbTextDuration.Maximum = 30;
            this.trbTextDuration.Minimum = 3;
            this.trbTextDuration.Name = "trbTextDuration";
            this.trbTextDuration.Size = new System.Drawing.Size(139, 45);
            this.trbTextDuration.TabIndex = 249;
            this.trbTextDuration.Value = 3;
            this.trbTextDuration.Scroll += new System.EventHandler(this.trbTextDuration_Scroll);
            this.trbTextDuration.MouseEnter += new System.EventHandler(this.trbTextDuration_MouseEnter);
            this.trbTextDuration.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trbTextDuration_MouseUp);
            // 
            // lblTextColor
            // 
            this.lblTextColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(128)))));
            this.lblTextColor.Location = new System.Drawing.Point(139, 153);
            this.lblTextColor.Name = "lblTextColor";
            this.lblTextColor.Size = new System.Drawing.Size(12, 12);
            this.lblTextColor.TabIndex = 252;
            this.lblTextColor.Text = "   ";
            this.lblTextColor.Click += new System.EventHandler(this.btnTextColor_Click);
            // 
            // tspText
            // 
            this.tspText.ClickThrough = true;
            this.tspText.Dock = System.Windows.Forms.DockStyle.None;
            this.tspText.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tspText.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tspText.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAddText,
            this.toolStripSeparator3,
            this.btnDeleteText,
            this.toolStripSeparator1,
            this.btnTextColor,
            this.btnUpdateText});
            this.tspText.Location = new System.Drawing.Point(0, 148);
            this.tspText.Name = "tspText";
            this.tspText.Size = new System.Drawing.Size(302, 25);
            this.tspText.TabIndex = 244;
            this.tspText.Text = "Add, delete or modify bubbles";
            // 
            // btnAddText
            // 
            this.btnAddText.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAddText.Image = ((System.Drawing.Image)(resources.GetObject("btnAddText.Image")));
            this.btnAddText.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAddText.Name = "btnAddText";
            this.btnAddText.Size = new System.Drawing.Size(47, 22);
            this.btnAddText.Text = "Add";
            this.btnAddText.ToolTipText = "Add a speech bubble";
            this.btnAddText.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // btnDeleteText
            // 
            this.btnDeleteText.Image = ((System.Drawing.Image)(resources.GetObject("btnDeleteText.Image")));
            this.btnDeleteText.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDeleteText.Name = "btnDeleteText";
            this.btnDeleteText.Size = new System.Drawing.Size(77, 22);
            this.btnDeleteText.Text = "Delete All";
            this.btnDeleteText.Click += new System.EventHandler(this.btnDeleteText_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // btnTextColor
            // 
            this.btnTextColor.Image = ((System.Drawing.Image)(resources.GetObject("btnTextColor.Image")));
            this.btnTextColor.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnTextColor.Name = "btnTextColor";
            this.btnTextColor.Size = new System.Drawing.Size(54, 22);
            this.btnTextColor.Text = "Color";
            this.btnTextColor.Click += new System.EventHandler(this.btnTextColor_Click);
            // 
            // btnUpdateText
            // 
            this.btnUpdateText.Image = ((System.Drawing.Image)(resources.GetObject("btnUpdateText.Image")));
            this.btnUpdateText.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnUpdateText.Name = "btnUpdateText";
            this.btnUpdateText.Size = new System.Drawing.Size(109, 22);
            this.btnUpdateText.Text = "Commit Changes";
            this.btnUpdateText.Click += new System.EventHandler(this.btnUpdateText_Click);
            // 
            // flpText
            // 
            this.flpText.AutoScroll = true;
            this.flpText.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpText.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpText.Location = new System.Drawing.Point(0, 176);
            this.flpText.Name = "flpText";
            this.flpText.Size = new System.Drawing.Size(312, 209);
            this.flpText.TabIndex = 251;
            this.flpText.WrapContents = false;
            // 
            // lblColorsDuration
            // 
            this.lblColorsDuration.AutoSize = true;
            this.lblColorsDuration.Location = new System.Drawing.Point(3, 49);
            this.lblColorsDuration.Name = "lblColorsDuration";
            this.lblColorsDuration.Size = new System.Drawing.Size(88, 13);
            this.lblColorsDuration.TabIndex = 248;
            this.lblColorsDuration.Text = "Coloring Duration";
            // 
            // lblOutlinesDuration
            // 
            this.lblOutlinesDuration.AutoSize = true;
            this.lblOutlinesDuration.Location = new System.Drawing.Point(3, 17);
            this.lblOutlinesDuration.Name = "lblOutlinesDuration";
            this.lblOutlinesDuration.Size = new System.Drawing.Size(98, 13);
            this.lblOutlinesDuration.TabIndex = 247;
            this.lblOutlinesDuration.Text = "Sketching Duration";
            // 
            // trbColorsDuration
            // 
            this.trbColorsDuration.Location = new System.Drawing.Point(131, 47);
            this.trbColorsDuration.Maximum = 30;
            this.trbColorsDuration.Minimum = 5;
            this.trbColorsDuration.Name = "trbColorsDuration";
            this.trbColorsDuration.Size = new System.Drawing.Size(139, 45);
            this.trbColorsDuration.TabIndex = 246;
            this.trbColorsDuration.Value = 5;
            this.trbColorsDuration.Scroll += new System.EventHandler(this.trbColorsDuration_Scroll);
            this.trbColorsDuration.MouseEnter += new System.EventHandler(this.trbColorsDuration_MouseEnter);
            this.trbColorsDuration.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trbColorsDuration_MouseUp);
            // 
            // trbOutlinesDuration
            // 
            this.trbOutlinesDuration.Location = new System.Drawing.Point(131, 12);
            this.trbOutlinesDuration.Maximum = 30;
            this.trbOutlinesDuration.Minimum = 5;
            this.trbOutlinesDuration.Name = "trbOutlinesDuration";
            this.trbOutlinesDuration.Size = new System.Drawing.Size(139, 45);
            this.trbOutlinesDuration.TabIndex = 245;
            this.trbOutlinesDuration.Value = 5;
            this.trbOutlinesDuration.Scroll += new System.EventHandler(this.trbOutlinesDuration_Scroll);
            this.trbOutlinesDuration.MouseEnter += new System.EventHandler(this.trbOutlinesDuration_MouseEnter);
            this.trbOutlinesDuration.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trbOutlinesDuration_MouseUp);
            // 
            // btnCancelText
            // 
            this.btnCancelText.Image = ((System.Drawing.Image)(resources.GetObject("btnCancelText.Image")));
            this.btnCancelText.Location = new System.Drawing.Point(260, 72);
            this.btnCancelText.Name = "btnCancelText";
            this.btnCancelText.Size = new System.Drawing.Size(75, 23);
            this.btnCancelText.TabIndex = 1;
            this.btnCancelText.Text = "button1";
            this.btnCancelText.UseVisualStyleBackColor = true;
            this.btnCancelText.Visible = false;
            this.btnCancelText.Click += new System.EventHandler(this.btnCancelText_Click);
            // 
            // tltpDuration
            // 
            this.tltpDuration.ShowAlways = true;
            // 
            // recordingTimer
            // 
            this.recordingTimer.Interval = 83;
            this.recordingTimer.Tick += new System.EventHandler(this.recordingTimer_Tick);
            // 
            // pnlRecording
            // 
            this.pnlRecording.Controls.Add(this.lblRecording);
            this.pnlRecording.Controls.Add(this.tspRecording);
            this.pnlRecording.Location = new System.Drawing.Point(459, 159);
            this.pnlRecording.Name = "pnlRecording";
            this.pnlRecording.Size = new System.Drawing.Size(284, 124);
            this.pnlRecording.TabIndex = 236;
            // 
            // lblRecording
            // 
            this.lblRecording.AutoSize = true;
            this.lblRecording.Image = ((System.Drawing.Image)(resources.GetObject("lblRecording.Image")));
            this.lblRecording.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblRecording.Location = new System.Drawing.Point(61, 35);
            this.lblRecording.Name = "lblRecording";
            this.lblRecording.Size = new System.Drawing.Size(165, 13);
            this.lblRecording.TabIndex = 233;
            this.lblRecording.Text = "      Recording now, please wait...";
            // 
            // tspRecording
            // 
            this.tspRecording.ClickThrough = true;
            this.tspRecording.Dock = System.Windows.Forms.DockStyle.None;
            this.tspRecording.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tspRecording.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tspRecording.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnStopRecording,
            this.pbrRecording});
            this.tspRecording.Location = new System.Drawing.Point(33, 73);
            this.tspRecording.Name = "tspRecording";
            this.tspRecording.Size = new System.Drawing.Size(211, 25);
            this.tspRecording.TabIndex = 232;
            // 
            // btnStopRecording
            // 
            this.btnStopRecording.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnStopRecording.Image = ((System.Drawing.Image)(resources.GetObject("btnStopRecording.Image")));
            this.btnStopRecording.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnStopRecording.Name = "btnStopRecording";
            this.btnStopRecording.Size = new System.Drawing.Size(106, 22);
            this.btnStopRecording.Text = "Stop Recording";
            this.btnStopRecording.ToolTipText = "Close animation and go back";
            this.btnStopRecording.Click += new System.EventHandler(this.btnStopRecording_Click);
            // 
            // pbrRecording
            // 
            this.pbrRecording.Name = "pbrRecording";
            this.pbrRecording.Size = new System.Drawing.Size(100, 22);
            this.pbrRecording.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // wbrBrowser
            // 
            this.wbrBrowser.Location = new System.Drawing.Point(350, 0);
            this.wbrBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbrBrowser.Name = "wbrBrowser";
            this.wbrBrowser.ScriptErrorsSuppressed = true;
            this.wbrBrowser.ScrollBarsEnabled = false;
            this.wbrBrowser.Size = new System.Drawing.Size(500, 500);
            this.wbrBrowser.TabIndex = 19;
            this.wbrBrowser.Url = new System.Uri("", System.UriKind.Relative);
            this.wbrBrowser.Visible = false;
            this.wbrBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.wbrBrowser_DocumentCompleted);
            // 
            // AnimationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.pnlRecording);
            this.Controls.Add(this.pnlChanges);
            this.Controls.Add(this.btnCancelText);
            this.Controls.Add(this.tspControls);
            this.Controls.Add(this.tspBack);
            this.Controls.Add(this.wbrBrowser);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Name = "AnimationControl";
            this.Size = new System.Drawing.Size(900, 500);
            this.tspBack.ResumeLayout(false);
            this.tspBack.PerformLayout();
            this.tspControls.ResumeLayout(false);
            this.tspControls.PerformLayout();
            this.pnlChanges.ResumeLayout(false);
            this.pnlChanges.PerformLayout();
            this.pnlTextDuration.ResumeLayout(false);
            this.pnlTextDuration.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trbTextDuration)).EndInit();
            this.tspText.ResumeLayout(false);
            this.tspText.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trbColorsDuration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbOutlinesDuration)).EndInit();
            this.pnlRecording.ResumeLayout(false);
            this.pnlRecording.PerformLayout();
            this.tspRecording.ResumeLayout(false);
            this.tspRecording.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.SaveFileDialog sfdSave;
        private System.Windows.Forms.WebBrowser wbrBrowser;
        private CustomGUI.CustomToolStrip tspBack;
        private System.Windows.Forms.ToolStripButton btnCloseAnimation;
        private System.Windows.Forms.ToolStripButton btnHelp;
        private CustomGUI.CustomToolStrip tspControls;
        private System.Windows.Forms.ToolStripButton btnPlay;
        private System.Windows.Forms.ToolStripButton btnSave;
        private System.Windows.Forms.ToolStripProgressBar pbrProgress;
        private System.Windows.Forms.ToolStripButton btnShare;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.Panel pnlChanges;
        private CustomGUI.CustomToolStrip tspText;
        private System.Windows.Forms.ToolStripButton btnAddText;
        private System.Windows.Forms.Label lblTextDuration;
        private System.Windows.Forms.TrackBar trbTextDuration;
        private System.Windows.Forms.Label lblColorsDuration;
        private System.Windows.Forms.Label lblOutlinesDuration;
        private System.Windows.Forms.TrackBar trbColorsDuration;
        private System.Windows.Forms.TrackBar trbOutlinesDuration;
        private System.Windows.Forms.FlowLayoutPanel flpText;
        private System.Windows.Forms.Panel pnlTextDuration;
        private System.Windows.Forms.Button btnCancelText;
        private System.Windows.Forms.ToolTip tltpDuration;
        private System.Windows.Forms.ToolStripButton btnTextColor;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.Label lblTextColor;
        private System.Windows.Forms.ColorDialog clrdTextColor;
        private System.Windows.Forms.ToolStripButton btnDeleteText;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.Timer recordingTimer;
        private System.Windows.Forms.Panel pnlRecording;
        private System.Windows.Forms.Label lblRecording;
        private CustomGUI.CustomToolStrip tspRecording;
        private System.Windows.Forms.ToolStripButton btnStopRecording;
        private System.Windows.Forms.ToolStripProgressBar pbrRecording;
        private System.Windows.Forms.Label lblText;
        private System.Windows.Forms.ToolStripButton btnUpdateText;

        /// <summary>
        /// Clears caption lines left from the previous picture, then builds a new Animator and has
        /// it prepare outlines and colors within the limits. It returns true only when both counts
        /// fit; for example, 1600 outlines against a limit of 1500 shows a message and returns
        /// false without counting colors. The fields are replaced before the checks, so they hold
        /// the new picture even after a false return. A null argument returns false and keeps the
        /// old fields.
        /// </summary>
        public bool SetSegmentator(Segmentator segmentator)
        {
            while (flpText.Controls.Count > 0)
            {
                flpText.Controls.Remove(flpText.Controls[0]);
            }
            if (segmentator != null)
            {
                this.segmentator = segmentator;
                this.animator = new Animator(segmentator);
                int outlinesCount = animator.SetOutlines(maxOutlinesCount);
                if (outlinesCount <= maxOutlinesCount)
                {
                    int coloredSegmentsCount = animator.SetColors(maxColorsCount);
                    // Pictures without speech bubbles get the default caption text, which
                    // timer_Tick later turns into editable lines.
                    if (segmentator.bubbles == null || segmentator.bubbles.Count == 0)
                    {
                        animator.SetText(English.ANIMATION_TEXT);
                    }
                    if (coloredSegmentsCount <= maxColorsCount)
                    {
                        showColors = coloredSegmentsCount == 0 ? false : true;
                        // Sizing the browser to the pyramid dimensions makes its client area match
                        // the animation; the recording tick centers on that client size.
                        wbrBrowser.Width = segmentator.pyrWidth;
                        wbrBrowser.Height = segmentator.pyrHeight;

                        // The swatch and the color dialog start from the animator's caption color,
                        // so btnTextColor_Click regenerates only when the color really changes.
                        lblTextColor.BackColor = animator.GetTextColor();
                        clrdTextColor.Color = lblTextColor.BackColor;
                    }
                    else
                    {
                        MessageBox.Show(English.TOO_MANY_COLORS_FOR_ANIMATION(coloredSegmentsCount, maxColorsCount));
                        return false;
                    }
                }
                else
                {
                    MessageBox.Show(English.TOO_MANY_OUTLINES_FOR_ANIMATION(outlinesCount, maxOutlinesCount));
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Invisible only hides the control and leaves everything else as it was. The recording
        /// states keep the recording panel hidden; DocumentCompleted shows it once a writer is
        /// open.
        /// </summary>
        public void SetState(State state)
        {
            this.state = state;
            switch (state)
            {
                case State.Invisible:
                    Visible = false;
                    break;
                case State.Processing:
                    BringToFront();
                    Visible = true;
                    pnlRecording.Visible = false;
                    pbrProgress.Enabled = true;
                    wbrBrowser.Visible = false;
                    btnPlay.Enabled = false;
                    btnShare.Enabled = false;
                    btnSave.Enabled = false;
                    pnlChanges.Enabled = false;
                    flpText.Enabled = false;
                    pnlTextDuration.Enabled = true;
                    tspText.Visible = false;
                    lblTextColor.Visible = false;
                    break;
                case State.Playing:
                    Visible = true;
                    pnlRecording.Visible = false;
                    pbrProgress.Enabled = false;
                    wbrBrowser.Visible = true;
                    pbrProgress.Enabled = true;
                    btnPlay.Enabled = true;
                    btnShare.Enabled = true;
                    btnSave.Enabled = true;
                    pnlChanges.Enabled = true;
                    flpText.Enabled = true;
                    trbColorsDuration.Enabled = showColors;
                    // When the segmentator has speech bubbles, the caption editor is hidden and
                    // only the text duration stays adjustable. Otherwise the editor is shown, and
                    // the duration slider is enabled only if the animator already has caption
                    // lines.
                    if (segmentator != null && segmentator.bubbles != null && segmentator.bubbles.Count > 0)
                    {
                        pnlTextDuration.Enabled = true;
                        tspText.Visible = false;
                        lblText.Visible = false;
                        lblTextColor.Visible = false;
                    }
                    else
                    {
                        if (animator.GetText().Count > 0)
                        {
                            pnlTextDuration.Enabled = true;
                            tspText.Visible = true;
                            lblTextColor.Visible = true;
                            lblText.Visible = true;
                            btnDeleteText.Enabled = true;
                            btnTextColor.Enabled = true;
                        }
                        else
                        {
                            pnlTextDuration.Enabled = false;
                            tspText.Visible = true;
                            lblText.Visible = true;
                            lblTextColor.Visible = true;
                        }
                    }
                    // Playing always pushes the current editor lines into the animator, without
                    // rewriting the SVG, and clears the commit button. Callers must therefore fill
                    // or edit the lines before calling it, and an empty editor clears the
                    // animator's text.
                    animator.SetText(GetTextFromLines());
                    btnUpdateText.Enabled = false;
                    break;
                case State.RecordingAvi:
                case State.RecordingGif:
                    pnlRecording.Visible = false;
                    pbrProgress.Enabled = true;
                    wbrBrowser.Visible = false;                    
                    btnPlay.Enabled = false;
                    btnShare.Enabled = false;
                    btnSave.Enabled = false;
                    pnlChanges.Enabled = false;
                    flpText.Enabled = false;
                    break;
            }
        }

        /// <summary>
        /// Serializes Process runs so that two background builds never call MakeSvg at the same
        /// time.
        /// </summary>
        private readonly object stateLock = new object();

        /// <summary>
        /// Starts a background SVG build unless one is already running; a second call while busy
        /// does nothing.
        /// </summary>
        public void Prepare()
        {
            if(!isBusy)
                StartThread();
        }

        /// <summary>
        /// isBusy is set and the polling timer started before the thread exists, so the first tick
        /// cannot mistake the build for finished.
        /// </summary>
        private void StartThread()
        {
            isBusy = true;
            processingTimer.Enabled = true;
            SetState(State.Processing);
            System.Threading.Thread thread = new System.Threading.Thread(Process);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Runs on the background thread. Ready is invoked on the UI thread inside the lock, so
        /// isBusy is only ever cleared there, and Invoke blocks until Ready has run.
        /// </summary>
        private void Process()
        {
            lock (stateLock)
            {
                animator.MakeSvg();
                Invoke(new MethodInvoker(Ready));
            }
        }

        private void Ready()
        {
            isBusy = false;
        }

        /// <summary>
        /// Every 500 ms while busy, it steps the progress bar and wraps it back to the minimum at
        /// the maximum. Once the build is done, the timer stops itself and loads the result into
        /// the controls, unless the control has been closed in the meantime.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (isBusy)
            {
                if (pbrProgress.Value >= pbrProgress.Maximum)
                {
                    pbrProgress.Value = pbrProgress.Minimum;
                }
                else
                {
                    pbrProgress.Value += pbrProgress.Step;
                }
            }
            else
            {
                if (state != State.Invisible)
                {
                    processingTimer.Enabled = false;

                    pbrProgress.Value = 0;
                    // Animator durations are clamped into each slider's range, because assigning
                    // an out-of-range TrackBar value throws. For example, 40 seconds becomes 30,
                    // and 2 becomes the minimum of 5, or 3 for text.
                    trbOutlinesDuration.Value = Math.Min(trbOutlinesDuration.Maximum, Math.Max(trbOutlinesDuration.Minimum, animator.GetOutlinesDuration()));
                    trbColorsDuration.Value = Math.Min(trbColorsDuration.Maximum, Math.Max(trbColorsDuration.Minimum, animator.GetColorsDuration()));
                    trbTextDuration.Value = Math.Min(trbTextDuration.Maximum, Math.Max(trbTextDuration.Minimum, animator.GetTextDuration()));
                    // Null or empty captions get no line. Setting rtb.Text fires TextChanged and
                    // enables the commit button, and the SetState(Playing) below disables it
                    // again. That call also hands these lines back to the animator, so they must
                    // exist before it.
                    foreach (String txt in animator.GetText())
                    {
                        if (txt != null && txt != "")
                        {
                            RichTextBox rtb = AddTextLine();
                            rtb.Text = txt;
                        }
                    }
                    // The SVG is written before SetState, so it reflects the animator's text as
                    // built rather than a round trip through the editor.
                    fileName = Path.GetTempPath() + Guid.NewGuid().ToString() + ".svg";
                    animator.WriteSvg(fileName);
                    SetState(State.Playing);
                    wbrBrowser.Navigate(fileName);
                }
            }
        }

        /// <summary>
        /// Stops both timers and closes any writer still open, so a recording cut short here still
        /// gets its file finished. The parent must be a MainWindow, or the cast throws.
        /// </summary>
        private void btnCloseAnimation_Click(object sender, EventArgs e)
        {
            SetState(State.Invisible);
            processingTimer.Stop();
            recordingTimer.Stop();
            MainWindow main = (MainWindow)this.Parent;
            main.SetState(MainWindow.State.Ready);
            if (aviWriter != null)
            {
                aviWriter.Close();
                aviWriter = null;
            }
            if (gifWriter != null)
            {
                gifWriter.Finish();
                gifWriter = null;
            }
        }

        private void btnPlayAnimation_Click(object sender, EventArgs e)
        {
            // An enabled commit button means the caption lines hold uncommitted edits, which are
            // written into a new SVG first. Navigating again restarts the animation from its
            // start.
            if (btnUpdateText.Enabled)
            {
                animator.SetText(GetTextFromLines());
                fileName = Path.GetTempPath() + Guid.NewGuid().ToString() + ".svg";
                animator.WriteSvg(fileName);
                btnUpdateText.Enabled = false;
            }
            SetState(State.Playing);
            wbrBrowser.Navigate(fileName);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // The extension is matched case-insensitively, so FILE.GIF counts as .gif. SVG is
            // written at once. AVI and GIF switch to a recording state and reload the current temp
            // SVG, and recording actually starts in DocumentCompleted when that load completes.
            // Any other extension is written as SVG, the dialog's default format.
            if (DialogResult.OK == sfdSave.ShowDialog())
            {
                String extension = Path.GetExtension(sfdSave.FileName);
                switch (extension.ToLower())
                {
                    case ".svg":
                    default:
                        animator.WriteSvg(sfdSave.FileName);
                        break;
                    case ".avi":
                        SetState(State.RecordingAvi);
                        recordingFileName = sfdSave.FileName;
                        wbrBrowser.Navigate(fileName);
                        break;
                    case ".gif":
                        SetState(State.RecordingGif);
                        recordingFileName = sfdSave.FileName;
                        wbrBrowser.Navigate(fileName);
                        break;
                }
            }
        }

        private void btnShare_Click(object sender, EventArgs e)
        {
            // Uploads the current temp SVG asynchronously as a POST with a source query parameter;
            // progress goes to pbrProgress and the result to UploadFileCompletedCallback.
            WebClient client = new WebClient();
            client.Encoding = System.Text.Encoding.UTF8;
            client.QueryString.Add("source", "PhotoToCartoon7.0");
            client.UploadProgressChanged += new UploadProgressChangedEventHandler(UploadProgressCallback);
            client.UploadFileCompleted += new UploadFileCompletedEventHandler(UploadFileCompletedCallback);
            client.UploadFileAsync(new Uri("http://share.example/upload/photo-to-cartoon-7-animation.php"), "POST", fileName);
        }

        public void UploadFileCompletedCallback(object sender, UploadFileCompletedEventArgs e)
        {
            // A successful upload must return a body that parses as an integer. The raw response
            // string is then placed into both share links, together with the animation's width and
            // height. Reading e.Result throws when the upload failed, and the catch turns that
            // into the same message as a non-numeric reply.
            try
            {
                String result = UTF8Encoding.UTF8.GetString(e.Result, 0, e.Result.Length);
                int id;
                if (int.TryParse(result, out id))
                {
                    Share share = new Share();
                    linkSvg = "http://share.example/phc/share/animation/svg/?version=7&id=" + result + "&width=" + animator.GetWidth().ToString() + "&height=" + animator.GetHeight().ToString();
                    linkFb = "https://share.example/phc/share/animation/flash/?version=7&id=" + result + "&width=" + animator.GetWidth().ToString() + "&height=" + animator.GetHeight().ToString();
                    share.SetText(English.SHARE_ANIMATION_LINK(linkFb, linkSvg));
                    share.Show();
                }
                else
                {
                    MessageBox.Show(English.UPLOAD_FAILED);
                }
            }
            catch (Exception)
            {
                MessageBox.Show(English.UPLOAD_FAILED);
            }
        }

        private void UploadProgressCallback(object sender, UploadProgressChangedEventArgs e)
        {
            // ProgressPercentage runs from 0 to 100, matching the progress bar's range.
            pbrProgress.Value = e.ProgressPercentage;
        }

        private RichTextBox AddTextLine()
        {
            Panel pnlTextLine = new Panel();
            pnlTextLine.Size = new Size(275, 35);
            Label lblIndex = new Label();
            lblIndex.Location = new Point(6, 15);
            lblIndex.Size = new Size(36, 13);
            pnlTextLine.Controls.Add(lblIndex);
            RichTextBox rtbText = new RichTextBox();
            rtbText.Size = new Size(150, 25);
            rtbText.Location = new Point(48, 10);
            rtbText.Multiline = false;
            // The handler runs on KeyDown, so Enter is handled before the box processes the key.
            rtbText.KeyDown += new KeyEventHandler(richTextBox_KeyDown);
            rtbText.TextChanged += new EventHandler(richTextBox_TextChanged);
            rtbText.GotFocus += new EventHandler(richTextBox_GotFocus);
            pnlTextLine.Controls.Add(rtbText);
            CustomGUI.CustomToolStrip tsButtons = new CustomGUI.CustomToolStrip();
            tsButtons.ClickThrough = true;
            tsButtons.Dock = DockStyle.None;
            tsButtons.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            tsButtons.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            tsButtons.Location = new Point(210, 10);
            ToolStripButton btnCancelText = new ToolStripButton();
            btnCancelText.Text = "Delete";
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnimationControl));
            btnCancelText.Image = ((System.Drawing.Image)(resources.GetObject("btnCancelText.Image")));
            btnCancelText.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnCancelText.ToolTipText = "Remove this line of text";
            btnCancelText.Click += new EventHandler(btnCancelText_Click);
            tsButtons.Items.AddRange(new ToolStripItem[] { btnCancelText });
            pnlTextLine.Controls.Add(tsButtons);
            flpText.Controls.Add(pnlTextLine);
            lblIndex.Text = "Line " + (flpText.Controls.GetChildIndex(pnlTextLine) + 1).ToString();
            rtbText.Focus();
            rtbText.Select(rtbText.Text.Length, 0);
            pnlTextDuration.Enabled = true;
            return rtbText;
        }

        /// <summary>
        /// Puts the caret at the end of the text whenever a line gains focus, including when Enter
        /// moves focus to the next line.
        /// </summary>
        private void richTextBox_GotFocus(object sender, EventArgs e)
        {
            RichTextBox richTextBox = (RichTextBox)sender;
            richTextBox.Select(richTextBox.Text.Length, 0);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // A new empty line enables the commit, delete-all and color buttons at once.
            AddTextLine();
            btnUpdateText.Enabled = true;
            btnDeleteText.Enabled = true;
            btnTextColor.Enabled = true;
        }

        private void richTextBox_TextChanged(object sender, EventArgs e)
        {
            btnUpdateText.Enabled = true;
        }

        private void richTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                Control rtb = (Control)sender;
                Control pnl = rtb.Parent;
                int ind = flpText.Controls.GetChildIndex(pnl);

                if (ind == flpText.Controls.Count - 1)
                {
                    AddTextLine();
                }
                else
                {
                    Control nextPnl = flpText.Controls[ind + 1];
                    foreach (Control ctrl in nextPnl.Controls)
                    {
                        if (ctrl.GetType() == typeof(RichTextBox))
                        {
                            ctrl.Focus();
                        }
                    }
                }
                // SuppressKeyPress keeps the Enter key out of the text box.
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Collects caption text in display order and trims trailing spaces, carriage returns and
        /// line feeds. Blank lines are kept as empty strings, not dropped. Only controls whose type
        /// is exactly Panel or RichTextBox are read.
        /// </summary>
        private ArrayList GetTextFromLines()
        {
            ArrayList text = new ArrayList();
            foreach (Control ctrl in flpText.Controls)
            {
                if (ctrl.GetType() == typeof(Panel))
                {
                    foreach (Control ctrl2 in ctrl.Controls)
                    {
                        if (ctrl2.GetType() == typeof(RichTextBox))
                        {
                            RichTextBox rtbText = (RichTextBox)ctrl2;
                            String textString = rtbText.Text;
                            char[] charsToTrim = { ' ', '\n', '\r' };
                            textString = textString.TrimEnd(charsToTrim);
                            text.Add(textString);
                        }
                    }
                }
            }
            return text;
        }

        private void btnCancelText_Click(object sender, EventArgs e)
        {
            // Finds the line through the Delete button's tool strip and that strip's parent panel.
            // Removing a line that held text marks the captions as changed; removing a blank line
            // leaves the commit button as it was.
            ToolStripButton btnCancelText = (ToolStripButton)sender;
            ToolStrip tsButtons = btnCancelText.GetCurrentParent();
            Control pnlTextLine = tsButtons.Parent;
            foreach (Control ctrl in pnlTextLine.Controls)
            {
                if (ctrl.GetType() == typeof(RichTextBox))
                {
                    RichTextBox rtbText = (RichTextBox)ctrl;
                    String textString = rtbText.Text;
                    char[] charsToTrim = { ' ', '\n', '\r' };
                    textString = textString.TrimEnd(charsToTrim);
                    if (textString != "")
                    {
                        btnUpdateText.Enabled = true;
                    }
                }
            }
            flpText.Controls.Remove(pnlTextLine);
            // Renumbers the remaining lines from their new positions and counts them, recognizing
            // line labels by their Line prefix. With no lines left, the duration, delete-all and
            // color controls are disabled.
            int count = 0;
            foreach (Control ctrl in flpText.Controls)
            {
                if (ctrl.GetType() == typeof(Panel))
                {
                    foreach (Control ctrl2 in ctrl.Controls)
                    {
                        if (ctrl2.GetType() == typeof(Label))
                        {
                            Label lblLineIndex = (Label)ctrl2;
                            if (lblLineIndex.Text.Substring(0, 5) == "Line ")
                            {
                                lblLineIndex.Text = "Line " + (flpText.Controls.GetChildIndex(ctrl) + 1).ToString();
                                count++;
                            }
                        }
                    }
                }
            }
            if (count > 0)
            {
                pnlTextDuration.Enabled = true;
                btnDeleteText.Enabled = true;
                btnTextColor.Enabled = true;
            }
            else
            {
                pnlTextDuration.Enabled = false;
                btnDeleteText.Enabled = false;
                btnTextColor.Enabled = false;
            }
        }

        /// <summary>
        /// The three slider handlers apply the value only on mouse release, then regenerate
        /// synchronously on the UI thread: Processing, update the animator, write a new temp SVG,
        /// Playing, reload the browser.
        /// </summary>
        private void trbTextDuration_MouseUp(object sender, MouseEventArgs e)
        {
            SetState(State.Processing);
            animator.SetText(GetTextFromLines());
            animator.SetTextDuration(trbTextDuration.Value);
            fileName = Path.GetTempPath() + Guid.NewGuid().ToString() + ".svg";
            animator.WriteSvg(fileName);
            SetState(State.Playing);
            wbrBrowser.Navigate(fileName);
        }

        /// <summary>
        /// Same regeneration sequence, for the sketching duration.
        /// </summary>
        private void trbOutlinesDuration_MouseUp(object sender, MouseEventArgs e)
        {
            SetState(State.Processing);
            animator.SetText(GetTextFromLines());
            animator.SetOutlinesDuration(trbOutlinesDuration.Value);
            fileName = Path.GetTempPath() + Guid.NewGuid().ToString() + ".svg";
            animator.WriteSvg(fileName);
            SetState(State.Playing);
            wbrBrowser.Navigate(fileName);
        }

        /// <summary>
        /// Same regeneration sequence, for the coloring duration.
        /// </summary>
        private void trbColorsDuration_MouseUp(object sender, MouseEventArgs e)
        {
            SetState(State.Processing);
            animator.SetText(GetTextFromLines());
            animator.SetColorsDuration(trbColorsDuration.Value);
            fileName = Path.GetTempPath() + Guid.NewGuid().ToString() + ".svg";
            animator.WriteSvg(fileName);
            SetState(State.Playing);
            wbrBrowser.Navigate(fileName);
        }

        private void btnTextColor_Click(object sender, EventArgs e)
        {
            // The dialog's result is not checked. On cancel the dialog keeps the preset swatch
            // color, so the comparison below finds no change. Only red, green and blue are
            // compared, so an alpha-only difference does not regenerate the SVG.
            clrdTextColor.Color = lblTextColor.BackColor;
            clrdTextColor.ShowDialog();
            lblTextColor.BackColor = clrdTextColor.Color;
            if (animator.GetTextColor().R != clrdTextColor.Color.R
                || animator.GetTextColor().G != clrdTextColor.Color.G
                || animator.GetTextColor().B != clrdTextColor.Color.B)
            {
                SetState(State.Processing);
                animator.SetText(GetTextFromLines());
                animator.SetTextColor(lblTextColor.BackColor);
                fileName = Path.GetTempPath() + Guid.NewGuid().ToString() + ".svg";
                animator.WriteSvg(fileName);
                SetState(State.Playing);
                wbrBrowser.Navigate(fileName);
            }
        }        

        private void btnDeleteText_Click(object sender, EventArgs e)
        {
            // Removes every caption line and records whether any held text. The SVG is regenerated
            // with an empty caption list only in that case; otherwise there is no reload.
            bool textRemoved = false;
            while (flpText.Controls.Count > 0)
            {
                Control pnlTextLine = flpText.Controls[0];
                foreach (Control ctrl in pnlTextLine.Controls)
                {
                    if (ctrl.GetType() == typeof(RichTextBox))
                    {
                        RichTextBox rtbText = (RichTextBox)ctrl;
                        String textString = rtbText.Text;
                        char[] charsToTrim = { ' ', '\n', '\r' };
                        textString = textString.TrimEnd(charsToTrim);
                        if (textString != "")
                        {
                            textRemoved = true;
                        }
                    }
                }
                flpText.Controls.Remove(pnlTextLine);
            }
            pnlTextDuration.Enabled = false;
            if (textRemoved)
            {
                SetState(State.Processing);
                animator.SetText(GetTextFromLines());
                fileName = Path.GetTempPath() + Guid.NewGuid().ToString() + ".svg";
                animator.WriteSvg(fileName);
                SetState(State.Playing);
                wbrBrowser.Navigate(fileName);
            }
            // These buttons are disabled after SetState(Playing), because Playing can enable
            // delete and color again.
            btnDeleteText.Enabled = false;
            btnTextColor.Enabled = false;
            btnUpdateText.Enabled = false;
        }

        private void wbrBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Fires after each navigation, but opens a writer only in a recording state while none
            // is open, so later loads during the same recording are ignored. AVI frames are 16:9
            // at the animation's height; height 480, for example, gives round(853.33) = 853 wide.
            // GIF frames use the animation's own width and height. Both formats use 12 frames per
            // second.
            if (state == State.RecordingAvi && aviWriter == null)
            {
                aviWriter = new AviWriter();
                int height = animator.GetHeight();
                int width = (int)Math.Round(height * 16d / 9d);
                UInt32 frameRate = 12;
                recordingFrame = aviWriter.Open(recordingFileName, frameRate, width, height);
                recordingTimer.Start();
                pnlRecording.Visible = true;
            }
            else if (state == State.RecordingGif && gifWriter == null)
            {
                gifWriter = new GifEncoder();
                int height = animator.GetHeight();
                int width = animator.GetWidth();
                if (recordingFrame != null) recordingFrame.Dispose();
                recordingFrame = new Bitmap(width, height);
                UInt32 frameRate = 12;
                gifWriter.Start(recordingFileName);
                gifWriter.SetSize(width, height);
                gifWriter.SetFrameRate(frameRate);
                gifWriter.SetTransparent(Color.White);
                gifWriter.SetRepeat(0);
                gifWriter.SetQuality(100);
                recordingTimer.Start();
                pnlRecording.Visible = true;
            }
        }

        private void recordingTimer_Tick(object sender, EventArgs e)
        {
            // Each tick, about every 83 ms and so roughly the 12 per second given to the writers,
            // copies the browser into the frame, centered horizontally at the top. For example, an
            // 853-wide frame and a 640-wide browser give an x offset of (853 - 640) / 2 = 106.
            wbrBrowser.DrawToBitmap(recordingFrame, new Rectangle((recordingFrame.Width - wbrBrowser.ClientSize.Width) / 2, 
                0, wbrBrowser.ClientSize.Width, wbrBrowser.ClientSize.Height));
            HtmlElement ending = wbrBrowser.Document.GetElementById("end");
            // Recording ends on the tick where the element with id end has visible in its markup;
            // that frame is still added before the writer closes.
            bool isEnd = ending != null && ending.OuterHtml != null && ending.OuterHtml.Contains("visible");
            if (state == State.RecordingAvi)
            {
                // Rotate180FlipX amounts to a vertical flip, done in place on the bitmap returned
                // by Open; AddFrame is called with no argument. The flip is needed every tick
                // because DrawToBitmap has just overwritten the frame.
                recordingFrame.RotateFlip(RotateFlipType.Rotate180FlipX);
                aviWriter.AddFrame();
                if (isEnd)
                {
                    recordingTimer.Stop();
                    aviWriter.Close();
                    aviWriter = null;
                    SetState(State.Playing);
                }
            }
            else if (state == State.RecordingGif)
            {
                gifWriter.AddFrame(recordingFrame);
                if (isEnd)
                {
                    recordingTimer.Stop();
                    gifWriter.Finish();
                    gifWriter = null;
                    SetState(State.Playing);
                }
            }
        }

        private void btnStopRecording_Click(object sender, EventArgs e)
        {
            // Ends a recording early; the file keeps the frames captured so far.
            recordingTimer.Stop();
            if (aviWriter != null)
            {
                aviWriter.Close();
                aviWriter = null;
            }
            if (gifWriter != null)
            {
                gifWriter.Finish();
                gifWriter.SetDispose(2);
                gifWriter = null;
            }
            SetState(State.Playing);
        }

        /// <summary>
        /// Slider values are seconds. The tooltip is refreshed on scroll and on mouse entry so it
        /// shows the current value.
        /// </summary>
        private void trbOutlinesDuration_Scroll(object sender, EventArgs e)
        {
            tltpDuration.SetToolTip(trbOutlinesDuration, trbOutlinesDuration.Value.ToString() + " seconds");
        }

        private void trbOutlinesDuration_MouseEnter(object sender, EventArgs e)
        {
            tltpDuration.SetToolTip(trbOutlinesDuration, trbOutlinesDuration.Value.ToString() + " seconds");
        }

        private void trbColorsDuration_Scroll(object sender, EventArgs e)
        {
            tltpDuration.SetToolTip(trbColorsDuration, trbColorsDuration.Value.ToString() + " seconds");
        }

        private void trbColorsDuration_MouseEnter(object sender, EventArgs e)
        {
            tltpDuration.SetToolTip(trbColorsDuration, trbColorsDuration.Value.ToString() + " seconds");
        }

        private void trbTextDuration_Scroll(object sender, EventArgs e)
        {
            tltpDuration.SetToolTip(trbTextDuration, trbTextDuration.Value.ToString() + " seconds");
        }

        private void trbTextDuration_MouseEnter(object sender, EventArgs e)
        {
            tltpDuration.SetToolTip(trbTextDuration, trbTextDuration.Value.ToString() + " seconds");
        }

        private void btnUpdateText_Click(object sender, EventArgs e)
        {
            // Commits the caption editor into the animator, then regenerates and reloads the SVG;
            // SetState(Playing) also clears the commit button.
            SetState(State.Processing);
            animator.SetText(GetTextFromLines());
            fileName = Path.GetTempPath() + Guid.NewGuid().ToString() + ".svg";
            animator.WriteSvg(fileName);
            SetState(State.Playing);
            wbrBrowser.Navigate(fileName);
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            // Opens the animation topic of the compiled help file.
            Help.ShowHelp(this, "Photo_to_Cartoon_Help.chm", HelpNavigator.Topic, "Animation.html");
        }
    }
}
