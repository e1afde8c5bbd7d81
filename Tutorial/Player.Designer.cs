using System;
namespace Tutorial
{
    partial class Player
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Player));
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.pbxScreen = new System.Windows.Forms.PictureBox();
            this.prompt = new Tutorial.Prompt();
            this.cursor = new Tutorial.Cursor();
            this.rightClick = new Tutorial.RightClick();
            this.click = new Tutorial.Click();
            this.coverTimer = new System.Windows.Forms.Timer(this.components);
            this.trbPosition = new System.Windows.Forms.TrackBar();
            this.trbVolume = new System.Windows.Forms.TrackBar();
            this.tspSound = new CustomGUI.CustomToolStrip();
            this.cbxSound = new CustomGUI.CustomCheckBox();
            this.btnSound = new System.Windows.Forms.ToolStripButton();
            this.tspPlay = new CustomGUI.CustomToolStrip();
            this.btnPlay = new System.Windows.Forms.ToolStripButton();
            this.btnPause = new System.Windows.Forms.ToolStripButton();
            this.btnStop = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.pbxScreen)).BeginInit();
            this.pbxScreen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trbPosition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbVolume)).BeginInit();
            this.tspSound.SuspendLayout();
            this.tspPlay.SuspendLayout();
            this.SuspendLayout();
            // 
            // timer
            // 
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // pbxScreen
            // 
            this.pbxScreen.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbxScreen.Controls.Add(this.prompt);
            this.pbxScreen.Controls.Add(this.cursor);
            this.pbxScreen.Controls.Add(this.rightClick);
            this.pbxScreen.Controls.Add(this.click);
            this.pbxScreen.Location = new System.Drawing.Point(0, 60);
            this.pbxScreen.Name = "pbxScreen";
            this.pbxScreen.Size = new System.Drawing.Size(675, 465);
            this.pbxScreen.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbxScreen.TabIndex = 4;
            this.pbxScreen.TabStop = false;
            // 
            // prompt
            // 
            this.prompt.AutoSize = true;
            this.prompt.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.prompt.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(233)))), ((int)(((byte)(156)))));
            this.prompt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.prompt.Location = new System.Drawing.Point(270, 10);
            this.prompt.Name = "prompt";
            this.prompt.Size = new System.Drawing.Size(305, 175);
            this.prompt.TabIndex = 7;
            this.prompt.VisibleChanged += new System.EventHandler(this.prompt_VisibleChanged);
            // 
            // cursor
            // 
            this.cursor.BackColor = System.Drawing.SystemColors.Control;
            this.cursor.Location = new System.Drawing.Point(147, 80);
            this.cursor.Name = "cursor";
            this.cursor.Size = new System.Drawing.Size(22, 33);
            this.cursor.TabIndex = 8;
            this.cursor.Visible = false;
            // 
            // rightClick
            // 
            this.rightClick.BackColor = System.Drawing.SystemColors.Control;
            this.rightClick.Location = new System.Drawing.Point(309, 80);
            this.rightClick.Name = "rightClick";
            this.rightClick.Size = new System.Drawing.Size(56, 16);
            this.rightClick.TabIndex = 6;
            this.rightClick.Visible = false;
            // 
            // click
            // 
            this.click.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(233)))), ((int)(((byte)(156)))));
            this.click.Location = new System.Drawing.Point(231, 80);
            this.click.Name = "click";
            this.click.Size = new System.Drawing.Size(32, 16);
            this.click.TabIndex = 5;
            this.click.Visible = false;
            // 
            // coverTimer
            // 
            this.coverTimer.Interval = 5000;
            this.coverTimer.Tick += new System.EventHandler(this.coverTimer_Tick);
            // 
            // trbPosition
            // 
            this.trbPosition.Location = new System.Drawing.Point(231, 21);
            this.trbPosition.Maximum = 1000;
            this.trbPosition.Name = "trbPosition";
            this.trbPosition.Size = new System.Drawing.Size(320, 45);
            this.trbPosition.TabIndex = 9;
            this.trbPosition.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trbPosition.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trbPosition_MouseDown);
            this.trbPosition.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trbPosition_MouseUp);
            // 
            // trbVolume
            // 
            this.trbVolume.AutoSize = false;
            this.trbVolume.BackColor = System.Drawing.SystemColors.Control;
            this.trbVolume.Location = new System.Drawing.Point(597, 28);
            this.trbVolume.Maximum = 100;
            this.trbVolume.Name = "trbVolume";
            this.trbVolume.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.trbVolume.Size = new System.Drawing.Size(53, 25);
            this.trbVolume.TabIndex = 12;
            this.trbVolume.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trbVolume.Value = 100;
            this.trbVolume.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trbVolume_MouseUp);
            // 
            // tspSound
            // 
            this.tspSound.ClickThrough = true;
            this.tspSound.Dock = System.Windows.Forms.DockStyle.None;
            this.tspSound.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tspSound.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cbxSound,
            this.btnSound});
            this.tspSound.Location = new System.Drawing.Point(604, 4);
            this.tspSound.Name = "tspSound";
            this.tspSound.Size = new System.Drawing.Size(41, 25);
            this.tspSound.TabIndex = 11;
            this.tspSound.Text = "customToolStrip1";
            // 
            // cbxSound
            // 
            this.cbxSound.BackColor = System.Drawing.Color.Transparent;
            this.cbxSound.Checked = false;
            this.cbxSound.Name = "cbxSound";
            this.cbxSound.Size = new System.Drawing.Size(15, 22);
            this.cbxSound.Click += new System.EventHandler(this.cbxSound_Click);
            // 
            // btnSound
            // 
            this.btnSound.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSound.Image = ((System.Drawing.Image)(resources.GetObject("btnSound.Image")));
            this.btnSound.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSound.Name = "btnSound";
            this.btnSound.Size = new System.Drawing.Size(23, 22);
            this.btnSound.Text = "toolStripButton2";
            this.btnSound.Click += new System.EventHandler(this.btnSound_Click);
            // 
            // tspPlay
            // 
            this.tspPlay.ClickThrough = true;
            this.tspPlay.Dock = System.Windows.Forms.DockStyle.None;
            this.tspPlay.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tspPlay.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnPlay,
            this.btnPause,
            this.btnStop,
            this.toolStripButton1});
            this.tspPlay.Location = new System.Drawing.Point(9, 19);
            this.tspPlay.Name = "tspPlay";
            this.tspPlay.Size = new System.Drawing.Size(217, 25);
            this.tspPlay.TabIndex = 10;
            this.tspPlay.Text = "customToolStrip1";
            // 
            // btnPlay
            // 
            this.btnPlay.Image = ((System.Drawing.Image)(resources.GetObject("btnPlay.Image")));
            this.btnPlay.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Size = new System.Drawing.Size(49, 22);
            this.btnPlay.Text = "Play";
            this.btnPlay.ToolTipText = "Play Tutorial";
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            // 
            // btnPause
            // 
            this.btnPause.Image = ((System.Drawing.Image)(resources.GetObject("btnPause.Image")));
            this.btnPause.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPause.Name = "btnPause";
            this.btnPause.Size = new System.Drawing.Size(58, 22);
            this.btnPause.Text = "Pause";
            this.btnPause.ToolTipText = "Pause Tutorial";
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            // 
            // btnStop
            // 
            this.btnStop.Image = ((System.Drawing.Image)(resources.GetObject("btnStop.Image")));
            this.btnStop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(51, 22);
            this.btnStop.Text = "Stop";
            this.btnStop.ToolTipText = "Stop Tutorial";
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(56, 22);
            this.toolStripButton1.Text = "Close";
            this.toolStripButton1.ToolTipText = "Close Tutorial Window";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // Player
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(676, 527);
            this.Controls.Add(this.trbVolume);
            this.Controls.Add(this.tspSound);
            this.Controls.Add(this.pbxScreen);
            this.Controls.Add(this.tspPlay);
            this.Controls.Add(this.trbPosition);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Player";
            this.Text = "Video Tutorial";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Player_FormClosing);
            this.VisibleChanged += new System.EventHandler(this.Player_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.pbxScreen)).EndInit();
            this.pbxScreen.ResumeLayout(false);
            this.pbxScreen.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trbPosition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbVolume)).EndInit();
            this.tspSound.ResumeLayout(false);
            this.tspSound.PerformLayout();
            this.tspPlay.ResumeLayout(false);
            this.tspPlay.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.PictureBox pbxScreen;
        private System.Windows.Forms.Timer timer;
        private Click click;
        private RightClick rightClick;
        private Prompt prompt;
        private Cursor cursor;
        private CustomGUI.CustomToolStrip tspPlay;
        private System.Windows.Forms.ToolStripButton btnPlay;
        private System.Windows.Forms.ToolStripButton btnPause;
        private System.Windows.Forms.ToolStripButton btnStop;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.Timer coverTimer;
        private CustomGUI.CustomToolStrip tspSound;
        private System.Windows.Forms.TrackBar trbPosition;
        private System.Windows.Forms.TrackBar trbVolume;
        private CustomGUI.CustomCheckBox cbxSound;
        private System.Windows.Forms.ToolStripButton btnSound;

    }
}
