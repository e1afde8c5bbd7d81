/*
 * Replays a recorded walkthrough kept in embedded resources. A data file gives each frame a time
 * in milliseconds, a pointer point, click flags, a prompt type and a rectangle, and numbered JPEG
 * patches are painted into one composite bitmap shown in pbxScreen. A WinForms timer processes
 * every frame whose time has passed since startTime: it moves the cursor and click markers, draws
 * patches and shows prompts. SetMode is the one switch that sets the timers, buttons and cursor
 * for each Mode, and showing or hiding the prompt feeds back into SetMode through
 * prompt_VisibleChanged. The tick handler, seeking and SetCurrentPosition all share position,
 * which names the next frame to play.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace Tutorial
{
    public partial class Player : Form
    {
        public Player()
        {
            InitializeComponent();

            // The checkbox is set on both its inner control and its wrapper; the sound handlers
            // read CheckBoxControl.Checked, so sound starts on.
            cbxSound.CheckBoxControl.Checked = true;
            cbxSound.Checked = true;

            // Set the bitmaps
            Stream coverStream1 = this.GetType().Assembly.GetManifestResourceStream("Tutorial.Resources.cover2.png");
            // cover1 is shown first when starting and is loaded from cover2.png, while cover2
            // comes from cover1.png; coverTimer_Tick swaps between them.
            this.cover1 = new Bitmap(coverStream1);
            Stream coverStream2 = this.GetType().Assembly.GetManifestResourceStream("Tutorial.Resources.cover1.png");
            this.cover2 = new Bitmap(coverStream2);

            // Read the data file
            Stream dataStream = this.GetType().Assembly.GetManifestResourceStream("Tutorial.Resources.data.txt");
            // DataSerializable reads the whole text stream in its constructor, so the reader can
            // be closed right after.
            StreamReader sr = new StreamReader(dataStream);
            data = new DataSerializable(sr);
            sr.Close();

            // Set the screens
            bitmaps = new Bitmap[data.times.Length];
            // Only frames with a positive-size rectangle get a patch, and the resource is named
            // after the frame's time, so a frame at 1500 ms loads Tutorial.Resources.1500.jpg. A
            // frame stays null if its rectangle is empty or its resource is missing and makes the
            // Bitmap constructor throw; null frames are skipped when drawing.
            for(int i = 0; i < bitmaps.Length; i++)
            {
                if (data.rectangles[i].Width > 0 && data.rectangles[i].Height > 0)
                {
                    try
                    {
                        bitmaps[i] = new Bitmap(this.GetType().Assembly.GetManifestResourceStream("Tutorial.Resources." + data.times[i] + ".jpg"));
                    }
                    catch 
                    { 
                        bitmaps[i] = null; 
                    }
                }
            }
            // The composite canvas is copied from the first patch, so frame 0 must have a nonempty
            // rectangle and an image; every later patch is drawn onto this bitmap through
            // windowGraphics.
            windowBitmap = new Bitmap(bitmaps[0]);
            windowGraphics = Graphics.FromImage(windowBitmap);
            windowGraphics.DrawImage(bitmaps[0], data.rectangles[0], new Rectangle(0, 0, bitmaps[0].Width, bitmaps[0].Height), GraphicsUnit.Pixel);

            // The seek bar runs from the last frame whose prompt type is 1 to the last frame whose
            // prompt type is above 1. For prompts {0,1,0,2,0,5} this gives Minimum 1 and Maximum
            // 5, and both stay 0 if no such frames exist.
            int m = 0;
            int n = 0;
            for (int i = 0; i < data.prompts.Length; i++)
            {
                if (data.prompts[i] == 1)
                {
                    m = i;
                }
                if (data.prompts[i] > 1)
                {
                    n = i;
                }
            }
            this.trbPosition.Minimum = m;
            this.trbPosition.Maximum = n;

            // Set the current window mode
            SetMode(Mode.Starting);
        }

        #region Variables

        /// <summary>
        /// Starting shows the alternating covers and the start prompt; Waiting holds playback while
        /// a prompt is on screen until it is hidden.
        /// </summary>
        public enum Mode
        {
            Starting = 0,
            Stopped,
            Playing,
            Paused,
            Waiting
        };

        Mode mode = Mode.Stopped;
        /// <summary>
        /// Recorded times are divided by this when computing startTime and elapsed time is
        /// multiplied by it in the tick, so 2.0 would replay twice as fast.
        /// </summary>
        double playbackSpeed = 1.0;

        DataSerializable data;
        Bitmap[] bitmaps;
        /// <summary>
        /// The wall-clock moment matching recorded time zero; it is moved on every resume or seek
        /// so that elapsed time lines up with the current frame.
        /// </summary>
        DateTime startTime;
        /// <summary>
        /// Index of the next frame the timer will process; frames before it have already been drawn
        /// onto windowBitmap.
        /// </summary>
        int position;

        Bitmap windowBitmap;
        Graphics windowGraphics;

        Bitmap cover1;
        Bitmap cover2;

        #endregion

        ////////////////////////////////////////////////////

        #region Functions

        /// <summary>
        /// Sets the mode of the window.
        /// </summary>
        /// <param name="mode">
        /// The new mode.
        /// </param>
        public void SetMode(Mode mode)
        {
            // Each branch sets the buttons, the playback timer, the cursor and coverTimer
            // together, and every mode except Starting turns coverTimer off.
            this.mode = mode;

            // Reset the size of the picturebox
            if (this.mode == Mode.Playing)
            {
                // Reset the size of the screen
                pbxScreen.Width = 465;
                pbxScreen.Height = 675;
                // Moves the screen below the toolbars, undoing the full-client placement that
                // Starting gives it.
                pbxScreen.Location = new Point(0, 60);

                // Reset the toolstrip stuff
                this.btnPlay.Enabled = false;
                this.btnPause.Enabled = true;
                this.btnStop.Enabled = true;

                // Reset the timer
                this.startTime = DateTime.Now.AddMilliseconds(-this.data.times[this.position] / playbackSpeed);
                // startTime was just moved back by the current frame's time: with position 10 at
                // 4000 ms and speed 1.0, the first tick sees about 4000 ms elapsed and resumes
                // from frame 10 rather than from the start.
                this.timer.Enabled = true;

                //reset the cursor stuff
                this.cursor.Visible = true;

                // Start the screen back up
                this.pbxScreen.Image = this.windowBitmap;
                // The composite bitmap is drawn over the cover background, and the box takes the
                // bitmap's size.
                this.pbxScreen.Size = this.windowBitmap.Size;

                // Cover stuff
                this.coverTimer.Enabled = false;

                // Volume bar
                this.trbVolume.BackColor = System.Drawing.SystemColors.Control;
            }
            else if (this.mode == Mode.Stopped)
            {
                // Reset the toolstrip stuff
                this.btnPlay.Enabled = true;
                // Stopped leaves position where it is; the stop button and the end of playback
                // call SetCurrentPosition(0) themselves to rewind.
                this.btnPause.Enabled = false;
                this.btnStop.Enabled = false;

                // Reset the timer
                this.timer.Enabled = false;

                // Reset the cursor stuff
                this.cursor.Visible = false;

                // Cover stuff
                this.coverTimer.Enabled = false;
            }
            else if (this.mode == Mode.Paused)
            {
                // Reset the toolstrip stuff
                this.btnPlay.Enabled = true;
                // Pause stays enabled while paused because btnPause_Click uses it to toggle back
                // to Playing.
                this.btnPause.Enabled = true;
                this.btnStop.Enabled = true;

                // Reset the timer
                this.timer.Enabled = false;

                // Reset the cursor stuff
                this.cursor.Visible = false;

                // Cover stuff
                this.coverTimer.Enabled = false;
            }
            else if (this.mode == Mode.Waiting)
            {
                // Reset the toolstrip stuff
                this.btnPlay.Enabled = false;
                // While Waiting only Stop is enabled, and playback resumes when the prompt hides
                // or the seek bar is used.
                this.btnPause.Enabled = false;
                this.btnStop.Enabled = true;

                // Reset the timer
                this.timer.Enabled = false;

                // Reset the cursor stuff
                this.cursor.Visible = true;

                // Cover stuff
                this.coverTimer.Enabled = false;
            }
            else if(this.mode == Mode.Starting)
            {
                // The volume bar gets a fixed grey while the covers show; Playing restores the
                // system Control colour.
                this.trbVolume.BackColor = Color.FromArgb(206, 206, 206);

                // Reset the toolstrip stuff
                this.btnPlay.Enabled = true;
                this.btnPause.Enabled = false;
                this.btnStop.Enabled = false;

                // Reset the timer
                this.timer.Enabled = false;

                // Reset the cursor stuff
                this.cursor.Visible = false;

                this.pbxScreen.BackgroundImageLayout = ImageLayout.None;

                // Start the screen back up
                this.pbxScreen.BackgroundImage = this.cover1;
                this.pbxScreen.Image = null;
                // The screen box is stretched over the client area at 0,0 to show the cover, and
                // Playing moves it back down to 0,60.
                this.pbxScreen.Width = this.ClientRectangle.Width;
                this.pbxScreen.Height = this.ClientRectangle.Height;
                this.pbxScreen.BackColor = Color.FromArgb(200, 200, 200);
                this.pbxScreen.Location = new Point(0, 0);

                this.coverTimer.Enabled = true;

                // If the prompt was hidden, showing it with type 0 fires prompt_VisibleChanged,
                // which calls SetMode(Starting) again; by then the prompt is already visible, so
                // the nested call raises no further event and the recursion ends.
                this.prompt.type = 0;
                this.prompt.Visible = true;

                this.position = 0;
            }
        }

        /// <summary>
        /// Updates the current position in the window.
        /// </summary>
        /// <param name="position">
        /// The position.
        /// </param>
        private void SetCurrentPosition(int position)
        {
            this.position = position;
            // Rebuilds windowBitmap for a seek. It walks back from position to the nearest frame
            // that has a patch and shares frame 0's rectangle, then draws that frame and every
            // later patch up to position in order. Seeking to 40 when frame 32 is the latest such
            // frame redraws only frames 32 to 40; frame 0 always qualifies because the constructor
            // needs its patch.
            for (int i = position; i >= 0; i--)
            {
                if (bitmaps[i] != null && data.rectangles[i] == data.rectangles[0])
                {
                    windowGraphics.DrawImage(bitmaps[i], data.rectangles[i], new Rectangle(0, 0, bitmaps[i].Width, bitmaps[i].Height), GraphicsUnit.Pixel);

                    for (; i <= position; i++)
                    {
                        if (bitmaps[i] != null)
                        {
                            windowGraphics.DrawImage(bitmaps[i], data.rectangles[i], new Rectangle(0, 0, bitmaps[i].Width, bitmaps[i].Height), GraphicsUnit.Pixel);
                        }
                    }
                    // The inner loop advances the same i, so break is needed to leave the outer
                    // loop, which would otherwise carry on counting down from position.
                    break;
                }
            }

            if (this.prompt.Visible)
            {
                // The handler is detached so that hiding the prompt during a seek does not change
                // mode through prompt_VisibleChanged, and it is reattached right after.
                this.prompt.VisibleChanged -= prompt_VisibleChanged;
                this.prompt.Visible = false;
                this.prompt.VisibleChanged += prompt_VisibleChanged;
            }

            this.pbxScreen.Image = windowBitmap;
            this.pbxScreen.Size = this.windowBitmap.Size;
        }

        #endregion

        ////////////////////////////////////////////////////

        #region Event Handling

        /// <summary>
        /// Runs every turn of the timer.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            double currTime = (DateTime.Now - this.startTime).TotalMilliseconds;

            // Every frame whose recorded time is below elapsed milliseconds times playbackSpeed is
            // handled in the same tick, so a late tick catches up in one burst, up to a frame
            // whose prompt makes the player wait.
            while (this.position < data.times.Length && data.times[this.position] < this.playbackSpeed * currTime && this.mode != Mode.Waiting)
            {
                // An X of -1 marks a frame without a pointer position, so the cursor stays where
                // it was.
                if (data.coords[position].X != -1)
                {
                    // From recorded time 212518 up to 222160 ms the cursor is LargeEraser, and
                    // from 222160 up to 281494 ms it is SmallEraser, but only while the point lies
                    // strictly inside x 267 to 630 and y 68 to 420; everywhere else it is Regular.
                    if (data.times[this.position] >= 212518 && 
                        data.times[this.position] < 222160 && 
                        data.coords[position].X > 267 &&
                        data.coords[position].X < 630 && 
                        data.coords[position].Y > 68 &&
                        data.coords[position].Y < 420)
                    {
                        this.cursor.SetState(Tutorial.Cursor.State.LargeEraser);
                    }
                    else if (data.times[this.position] >= 222160 &&
                        data.times[this.position] < 281494 &&
                        data.coords[position].X > 267 &&
                        data.coords[position].X < 630 &&
                        data.coords[position].Y > 68 &&
                        data.coords[position].Y < 420)
                    {
                        this.cursor.SetState(Tutorial.Cursor.State.SmallEraser);
                    }
                    else
                    {
                        this.cursor.SetState(Tutorial.Cursor.State.Regular);
                    }

                    // The SmallEraser is placed 5 pixels up and left of the recorded point; other
                    // states use the point as the top-left corner.
                    if (this.cursor.state == Tutorial.Cursor.State.SmallEraser)
                    {
                        this.cursor.Location = new Point(data.coords[position].X - 5, data.coords[position].Y - 5);
                    }
                    else
                    {
                        this.cursor.Location = data.coords[position];
                    }
                }

                if (data.lclicks[position])
                {
                    // Click markers are placed 15 pixels right of the recorded point.
                    this.click.Location = new Point(data.coords[position].X + 15, data.coords[position].Y);
                    this.click.Visible = true;
                }
                if (data.rclicks[position])
                {
                    this.rightClick.Location = new Point(data.coords[position].X + 15, data.coords[position].Y);
                    this.rightClick.Visible = true;
                }

                if (bitmaps[position] != null)
                {
                    // Patches are drawn in frame order, so a later patch overwrites earlier ones
                    // in the same rectangle.
                    windowGraphics.DrawImage(bitmaps[position], data.rectangles[position], new Rectangle(0, 0, bitmaps[position].Width, bitmaps[position].Height), GraphicsUnit.Pixel);
                    this.pbxScreen.Image = windowBitmap;
                    this.pbxScreen.Size = this.windowBitmap.Size;
                }

                // Showing a prompt raises prompt_VisibleChanged, which switches to Waiting and
                // stops this timer until the prompt is hidden.
                if (data.prompts[position] > 0)
                {
                    this.prompt.type = data.prompts[position];
                    this.prompt.Visible = true;
                }

                position++;
            }

            // If the tutorial is complete.
            if (position >= data.times.Length)
            {
                // After the last frame the composite is rebuilt from frame 0 and the player stops,
                // ready to play again.
                SetCurrentPosition(0);
                SetMode(Mode.Stopped);
            }

            // TrackBar.Value throws ArgumentOutOfRangeException outside Minimum..Maximum, so
            // position is clamped: with Minimum 1 and Maximum 5, position 0 shows 1 and position 8
            // shows 5.
            if (position <= this.trbPosition.Minimum)
            {
                this.trbPosition.Value = this.trbPosition.Minimum;
            }
            else if (position >= this.trbPosition.Maximum)
            {
                this.trbPosition.Value = this.trbPosition.Maximum;
            }
            else
            {
                this.trbPosition.Value = position;
            }
        }

        /// <summary>
        /// Runs during prompt_VisibleChanged events.
        /// </summary>
        private void prompt_VisibleChanged(object sender, EventArgs e)
        {
            // Shown prompts set the mode: type 0 is the start prompt and returns to Starting, and
            // any other type moves to Waiting. When a prompt is hidden during Waiting or Starting,
            // a type below 37 resumes playback from position, while 37 or above rewinds to frame 0
            // and stops.
            if (((Prompt)sender).Visible)
            {
                if (((Prompt)sender).type == 0)
                {
                    SetMode(Mode.Starting);
                }
                else
                {
                    SetMode(Mode.Waiting);
                }
            }
            else
            {
                if (this.mode == Mode.Waiting || this.mode == Mode.Starting)
                {
                    if (((Prompt)sender).type < 37)
                    {
                        SetMode(Mode.Playing);
                    }
                    else
                    {
                        SetCurrentPosition(0);
                        SetMode(Mode.Stopped);
                        this.trbPosition.Value = this.trbPosition.Minimum;
                    }
                }
            }
        }

        /// <summary>
        /// Runs when the position bar is set.
        /// </summary>
        private void trbPosition_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.mode == Mode.Playing)
            {
                // MouseDown stopped the timer, so startTime is reset from the target frame's
                // recorded time before restarting it; otherwise the next tick would measure the
                // new position against the old clock.
                this.position = this.trbPosition.Value;
                SetCurrentPosition(this.position);

                this.startTime = DateTime.Now.AddMilliseconds(-this.data.times[this.position] / playbackSpeed);
                timer.Start();
            }
            else if (this.mode == Mode.Stopped || this.mode == Mode.Paused)
            {
                this.position = this.trbPosition.Value;
                SetCurrentPosition(this.position);
            }
            else if (this.mode == Mode.Waiting)
            {
                // Seeking while a prompt waits hides it inside SetCurrentPosition without the mode
                // handler, so Playing is set here directly.
                this.position = this.trbPosition.Value;
                SetCurrentPosition(this.position);

                SetMode(Mode.Playing);
            }
        }

        private void trbPosition_MouseDown(object sender, MouseEventArgs e)
        {
            // Ticks stop while the slider is dragged, so the timer does not move the slider or
            // position while the user is seeking.
            if (this.mode == Mode.Playing)
                timer.Stop();
        }

        /// <summary>
        /// Executes when the play button is pressed.
        /// </summary>
        private void btnPlay_Click(object sender, EventArgs e)
        {
            // With a prompt still showing, Play only moves to Waiting, and playback continues once
            // the prompt is hidden.
            if (this.prompt.Visible)
                SetMode(Mode.Waiting);
            else
                SetMode(Mode.Playing);
        }

        /// <summary>
        /// Executes when the pause button is pressed.
        /// </summary>
        private void btnPause_Click(object sender, EventArgs e)
        {
            // Pause toggles: pressing it while paused resumes, and SetMode(Playing) resets
            // startTime from position so the time spent paused is skipped.
            if (this.mode == Mode.Playing)
                SetMode(Mode.Paused);
            else if (this.mode == Mode.Paused)
                SetMode(Mode.Playing);
        }
        /// <summary>
        /// Executes when stop is pressed.
        /// </summary>
        private void btnStop_Click(object sender, EventArgs e)
        {
            // The mode is set first, so the timer is already off when the composite is rebuilt
            // from frame 0.
            SetMode(Mode.Stopped);
            SetCurrentPosition(0);
            this.trbPosition.Value = this.trbPosition.Minimum;
        }

        /// <summary>
        /// Executes when close is pressed.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            // Close only hides the form; Player_VisibleChanged then stops prompt audio and returns
            // to Starting.
            this.Hide();
        }

        /// <summary>
        /// Switches the background picture.
        /// </summary>
        private void coverTimer_Tick(object sender, EventArgs e)
        {
            // Runs every coverTimer interval, set to 5000 ms in the designer, while Starting, and
            // swaps the two covers by reference.
            if (pbxScreen.BackgroundImage == this.cover1)
                pbxScreen.BackgroundImage = this.cover2;
            else
                pbxScreen.BackgroundImage = this.cover1;
        }

        private void cbxSound_Click(Object sender, EventArgs e)
        {
            if (cbxSound != null && trbVolume != null)
            {
                // SetSound receives the on or off state and the trbVolume value (designer maximum
                // 100); the volume bar is enabled only while sound is on.
                this.prompt.SetSound(cbxSound.CheckBoxControl.Checked, trbVolume.Value);

                if (cbxSound.CheckBoxControl.Checked)
                {
                    trbVolume.Enabled = true;
                }
                else
                {
                    trbVolume.Enabled = false;
                }
            }
        }

        private void trbVolume_MouseUp(Object sender, MouseEventArgs e)
        {
            // Volume changes take effect when the mouse is released, not while dragging.
            if (cbxSound != null && trbVolume != null)
            {
                this.prompt.SetSound(cbxSound.CheckBoxControl.Checked, trbVolume.Value);
            }
        }

        private void Player_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling the close keeps the form and its loaded bitmaps alive, and hiding it
            // raises Player_VisibleChanged.
            e.Cancel = true;
            this.Hide();
        }

        private void btnSound_Click(object sender, EventArgs e)
        {
            // The sound button flips the checkbox, then applies the same update as a checkbox
            // click.
            if (cbxSound.CheckBoxControl.Checked)
            {
                cbxSound.CheckBoxControl.Checked = false;
            }
            else
            {
                cbxSound.CheckBoxControl.Checked = true;
            }

            if (cbxSound != null && trbVolume != null)
            {
                this.prompt.SetSound(cbxSound.CheckBoxControl.Checked, trbVolume.Value);

                if (cbxSound.CheckBoxControl.Checked)
                {
                    trbVolume.Enabled = true;
                }
                else
                {
                    trbVolume.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Runs when the visible parameter is changed in the player window.
        /// </summary>
        private void Player_VisibleChanged(object sender, EventArgs e)
        {
            // When the form is hidden, any media in the prompt's wplayer is stopped through the
            // WMPLib IWMPPlayer4 interface, and any exception from the cast or the stop is
            // ignored. The player then returns to Starting, so showing the form again brings back
            // the covers.
            if (!this.Visible)
            {
                if (prompt.wplayer != null)
                {
                    try
                    {
                        WMPLib.IWMPPlayer4 p = (WMPLib.IWMPPlayer4)prompt.wplayer;
                        p.controls.stop();
                    }
                    catch
                    {
                    }
                }
                SetMode(Mode.Starting);
            }
        }

        #endregion
    }
}
