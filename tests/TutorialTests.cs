// Jobs 20 to 26 (the Video Tutorial) and the rules they rest on, through Player, Prompt and
// DataSerializer as the program joins them. Time is advanced by moving the player's startTime.
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Tutorial;
using WMPLib;
using Xunit;

namespace Tests
{
    public class TutorialTests
    {
        /// <summary>
        /// Reaches public and private instance members, so the tests can read the forms' fields and
        /// call their event handlers directly; static members are not found with these flags.
        /// </summary>
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// Fields and methods are looked up by name at run time. GetField and GetMethod return null
        /// for a name that does not exist, so a misspelt name throws a NullReferenceException here
        /// rather than failing to compile.
        /// </summary>
        static T Get<T>(object o, string name) { return (T)o.GetType().GetField(name, All).GetValue(o); }
        static void Set(object o, string name, object v) { o.GetType().GetField(name, All).SetValue(o, v); }
        /// <summary>
        /// Invoke wraps any exception thrown inside the handler in a TargetInvocationException.
        /// </summary>
        static object Call(object o, string name, params object[] args) { return o.GetType().GetMethod(name, All).Invoke(o, args); }

        static Player.Mode Mode(Player p) { return Get<Player.Mode>(p, "mode"); }
        static int Position(Player p) { return Get<int>(p, "position"); }
        static Prompt PromptOf(Player p) { return Get<Prompt>(p, "prompt"); }
        static ToolStripButton Button(object o, string name) { return Get<ToolStripButton>(o, name); }
        /// <summary>
        /// A single probe pixel of the bitmap the frames are drawn on. Tests compare it with a
        /// patch's corner colour (PatchPixel) to tell which frame's patch was last laid on the
        /// screen.
        /// </summary>
        static Color ScreenPixel(Player p) { return Get<Bitmap>(p, "windowBitmap").GetPixel(600, 400); }
        static Color PatchPixel(Player p, int frame) { return Get<Bitmap[]>(p, "bitmaps")[frame].GetPixel(0, 0); }

        /// <summary>
        /// Shows the form and pumps messages once, so the handlers that run on showing have set up
        /// the prompt and covers before a test reads them.
        /// </summary>
        static Player NewPlayer()
        {
            Player p = new Player();
            p.Show();
            Application.DoEvents();
            PromptOf(p).SetSound(true, 100);
            return p;
        }

        /// <summary>
        /// Lets the next frame fall due and runs one turn of the player's timer.
        /// </summary>
        static void Step(Player p)
        {
            DataSerializable data = Get<DataSerializable>(p, "data");
            // Sets the start so that the elapsed time is one millisecond past the current frame's
            // time. For example, if times[position] is 1000, startTime becomes now minus 1001 ms.
            // timer_Tick is then called directly with a null sender, so no real timer has to fire.
            Set(p, "startTime", DateTime.Now.AddMilliseconds(-(data.times[Position(p)] + 1)));
            Call(p, "timer_Tick", null, EventArgs.Empty);
        }

        /// <summary>
        /// Plays until a lesson prompt waits for Next (or the player stops); returns its type.
        /// </summary>
        static int PlayToLesson(Player p)
        {
            // The loop ends on any mode other than Playing. Only Waiting returns the prompt's
            // lesson type; Stopped or any other mode gives -1.
            while (Mode(p) == Player.Mode.Playing)
                Step(p);
            return Mode(p) == Player.Mode.Waiting ? PromptOf(p).type : -1;
        }

        static void Next(Player p) { Button(PromptOf(p), "btnNext").PerformClick(); }

        /// <summary>
        /// Index of the first frame whose prompt equals the lesson, or -1 if none does. The cast to
        /// short matters: a boxed int never equals a short element, so without it the search would
        /// always return -1.
        /// </summary>
        static int FrameOf(Player p, int lesson) { return Array.IndexOf(Get<DataSerializable>(p, "data").prompts, (short)lesson); }

        /// <summary>
        /// Takes the place of the prompt's media player and keeps whether it was last told to play.
        /// </summary>
        class Narration : WindowsMediaPlayer, IWMPControls, IWMPSettings
        {
            /// <summary>
            /// Set by play and cleared by stop, so a test can read whether the narration was last
            /// started or stopped.
            /// </summary>
            public bool playing;
            public string URL { get; set; }
            public bool windowlessVideo { get; set; }
            /// <summary>
            /// controls and settings both return this object, so calls made through either of them
            /// land on the members of this one class.
            /// </summary>
            public IWMPControls controls { get { return this; } }
            public IWMPSettings settings { get { return this; } }
            public int volume { get; set; }
            public void play() { playing = true; }
            public void stop() { playing = false; }
            public void close() { }
        }

        /// <summary>
        /// Builds a recording from time, x and y triples; f.Length / 3 drops any incomplete
        /// trailing triple. For example, Frames(0, 5, 6, 100, -1, -1) gives two frames: time 0 at
        /// (5,6) and time 100 at (-1,-1). Rectangles, clicks and prompts keep their defaults:
        /// empty, false and 0.
        /// </summary>
        static DataSerializable Frames(params int[] f)
        {
            // Each frame: time, x, y.
            int n = f.Length / 3;
            DataSerializable d = new DataSerializable();
            d.times = new int[n]; d.coords = new Point[n]; d.rectangles = new Rectangle[n];
            d.lclicks = new bool[n]; d.rclicks = new bool[n]; d.prompts = new short[n];
            for (int i = 0; i < n; i++)
            {
                d.times[i] = f[3 * i];
                d.coords[i] = new Point(f[3 * i + 1], f[3 * i + 2]);
            }
            return d;
        }

        // Job 20
        [Fact]
        public void StartAlternatesCoversAndShowsIntroductionWithStart()
        {
            Player p = NewPlayer();
            Prompt prompt = PromptOf(p);
            PictureBox screen = Get<PictureBox>(p, "pbxScreen");
            Assert.Equal(Player.Mode.Starting, Mode(p));
            Assert.True(prompt.Visible);
            Assert.Equal(0, prompt.type);
            Assert.Equal("Start", Button(prompt, "btnNext").Text);
            // The prompt is checked for its fixed place on the form before anything plays.
            Assert.Equal(new Point(270, 10), prompt.Location);
            Assert.True(Get<System.Windows.Forms.Timer>(p, "coverTimer").Enabled);
            Assert.Same(Get<Bitmap>(p, "cover1"), screen.BackgroundImage);
            // Each cover tick swaps the background image between the two covers, so two ticks
            // bring back the first one.
            Call(p, "coverTimer_Tick", null, EventArgs.Empty);
            Assert.Same(Get<Bitmap>(p, "cover2"), screen.BackgroundImage);
            Call(p, "coverTimer_Tick", null, EventArgs.Empty);
            Assert.Same(Get<Bitmap>(p, "cover1"), screen.BackgroundImage);
            // Pause stays disabled until playing has begun.
            Assert.False(Button(p, "btnPause").Enabled);
            p.Hide();
        }

        // Job 21
        [Fact]
        public void PlayWalksThroughEveryLessonThenRewindsAndStops()
        {
            Player p = NewPlayer();
            Prompt prompt = PromptOf(p);
            TrackBar bar = Get<TrackBar>(p, "trbPosition");
            // Frame 0's patch colour. The probe must return to it once the player rewinds at the
            // end.
            Color first = PatchPixel(p, 0);
            Next(p);
            Assert.Equal(Player.Mode.Playing, Mode(p));
            // After Start, the picture box shows the bitmap the frames are drawn on, not the cover
            // background.
            Assert.Same(Get<Bitmap>(p, "windowBitmap"), Get<PictureBox>(p, "pbxScreen").Image);

            bool left = false, right = false, patched = false;
            int lessons = 0;
            // Steps until the player stops, answering every lesson prompt. The flags are combined
            // with |=, so each of the left click, the right click and a patched screen need only
            // appear at one step.
            while (Mode(p) != Player.Mode.Stopped)
            {
                Step(p);
                left |= Get<Tutorial.Click>(p, "click").Visible;
                right |= Get<RightClick>(p, "rightClick").Visible;
                patched |= ScreenPixel(p) != first;
                if (Mode(p) == Player.Mode.Waiting)
                {
                    lessons++;
                    Assert.Equal(lessons, prompt.type);
                    Assert.True(prompt.Visible);
                    // The bar only spans the lesson frames, so its value is the position clamped
                    // to Minimum..Maximum.
                    Assert.Equal(Math.Min(Math.Max(Position(p), bar.Minimum), bar.Maximum), bar.Value);
                    // Only the 37th and last lesson labels the button Finish.
                    Assert.Equal(lessons == 37 ? "Finish" : "Next", Button(prompt, "btnNext").Text);
                    Next(p);
                }
            }
            Assert.Equal(37, lessons);
            Assert.True(left && right && patched);
            Assert.Equal(0, Position(p));
            Assert.Equal(bar.Minimum, bar.Value);
            Assert.Equal(first, ScreenPixel(p));
            Assert.True(Button(p, "btnPlay").Enabled);
            Assert.False(Get<System.Windows.Forms.Timer>(p, "timer").Enabled);
            p.Hide();
        }

        // Job 22
        [Fact]
        public void PauseResumesStopRewindsAndThePositionBarSeeks()
        {
            Player p = NewPlayer();
            TrackBar bar = Get<TrackBar>(p, "trbPosition");
            System.Windows.Forms.Timer timer = Get<System.Windows.Forms.Timer>(p, "timer");
            Next(p);
            Assert.Equal(1, PlayToLesson(p));
            Next(p);
            // One step after leaving lesson 1, so the paused position lies past that lesson's
            // frame.
            Step(p);
            int at = Position(p);

            Button(p, "btnPause").PerformClick();
            Assert.Equal(Player.Mode.Paused, Mode(p));
            Assert.False(timer.Enabled);
            Button(p, "btnPause").PerformClick();
            Assert.Equal(Player.Mode.Playing, Mode(p));
            Assert.True(timer.Enabled);
            Assert.Equal(at, Position(p));
            // On resume, the start time is recomputed from the current frame's time. The elapsed
            // time must therefore be at least times[at] and less than one second beyond it, so
            // playing picks up where it paused.
            double resumedAt = (DateTime.Now - Get<DateTime>(p, "startTime")).TotalMilliseconds;
            Assert.InRange(resumedAt, Get<DataSerializable>(p, "data").times[at], Get<DataSerializable>(p, "data").times[at] + 1000);

            // Seek while playing, past the full-screen patch that comes before lesson 13.
            int target = FrameOf(p, 13) + 1;
            bar.Value = target;
            // MouseDown stops the timer while the bar is dragged; MouseUp seeks to the bar's value
            // and restarts it.
            Call(p, "trbPosition_MouseDown", bar, null);
            Assert.False(timer.Enabled);
            Call(p, "trbPosition_MouseUp", bar, null);
            Assert.Equal(target, Position(p));
            Assert.True(timer.Enabled);
            // After the seek, the screen holds the patch of the frame just before lesson 13, which
            // the seek laid down on its way.
            Assert.Equal(PatchPixel(p, FrameOf(p, 13) - 1), ScreenPixel(p));
            // Lesson 13's frame lies behind the target, so the next prompt reached is lesson 14.
            Assert.Equal(14, PlayToLesson(p));

            // Seek while a lesson waits: the prompt goes and playing goes on from there.
            bar.Value = FrameOf(p, 2) + 1;
            // Only MouseUp is raised here, while a prompt waits. The seek alone must hide the
            // prompt and resume playing.
            Call(p, "trbPosition_MouseUp", bar, null);
            Assert.False(PromptOf(p).Visible);
            Assert.Equal(Player.Mode.Playing, Mode(p));
            Assert.Equal(PatchPixel(p, FrameOf(p, 2) - 1), ScreenPixel(p));
            Assert.Equal(3, PlayToLesson(p));

            // Stop rewinds to position 0 and redraws frame 0, just as the end of playing does.
            Button(p, "btnStop").PerformClick();
            Assert.Equal(Player.Mode.Stopped, Mode(p));
            Assert.Equal(0, Position(p));
            Assert.Equal(bar.Minimum, bar.Value);
            Assert.Equal(PatchPixel(p, 0), ScreenPixel(p));
            p.Hide();
        }

        // Job 23
        [Fact]
        public void SoundTurnsOffAndOnAndVolumeReachesThePlayer()
        {
            Player p = NewPlayer();
            Prompt prompt = PromptOf(p);
            Narration wmp = new Narration();
            // Assigned before playing starts, so each lesson's narration goes to this object.
            prompt.wplayer = wmp;
            CustomGUI.CustomCheckBox box = Get<CustomGUI.CustomCheckBox>(p, "cbxSound");
            TrackBar volume = Get<TrackBar>(p, "trbVolume");
            Next(p);
            Assert.Equal(1, PlayToLesson(p));
            Assert.True(wmp.playing);
            Assert.EndsWith("/1.mp3", wmp.URL);

            // A click on the box (as the mouse gives it) turns sound off.
            typeof(Control).GetMethod("OnClick", All).Invoke(box.CheckBoxControl, new object[] { EventArgs.Empty });
            // A click on the inner check box unchecks it, stops the narration and disables the
            // volume bar.
            Assert.False(box.Checked);
            Assert.False(wmp.playing);
            Assert.False(volume.Enabled);
            Next(p);
            Assert.Equal(2, PlayToLesson(p));
            // With sound off, reaching lesson 2 neither starts playing nor changes the URL, which
            // still names lesson 1's file.
            Assert.False(wmp.playing);
            Assert.EndsWith("/1.mp3", wmp.URL);

            // The sound button turns it on again and replays the lesson shown.
            Button(p, "btnSound").PerformClick();
            Assert.True(box.Checked);
            Assert.True(volume.Enabled);
            Assert.True(wmp.playing);
            Assert.EndsWith("/2.mp3", wmp.URL);

            volume.Value = 40;
            // The volume is passed on in the MouseUp handler, so setting Value alone is followed
            // by calling that handler.
            Call(p, "trbVolume_MouseUp", volume, null);
            Assert.Equal(40, wmp.settings.volume);
            p.Hide();
        }

        // Job 24
        [Fact]
        public void CloseHidesThePlayerAndReturnsItToItsStart()
        {
            Player p = NewPlayer();
            Prompt prompt = PromptOf(p);
            Narration wmp = new Narration();
            prompt.wplayer = wmp;
            Next(p);
            Assert.Equal(1, PlayToLesson(p));
            Next(p);
            Assert.Equal(2, PlayToLesson(p));
            Assert.True(wmp.playing);

            // The close button hides the form and resets it: narration stopped, mode Starting,
            // position 0, timer off.
            Button(p, "toolStripButton1").PerformClick();
            Assert.False(p.Visible);
            Assert.False(wmp.playing);
            Assert.Equal(Player.Mode.Starting, Mode(p));
            Assert.Equal(0, Position(p));
            Assert.False(Get<System.Windows.Forms.Timer>(p, "timer").Enabled);

            // Showing the form again brings back the same start screen with the Start button and
            // the first cover.
            p.Show();
            Application.DoEvents();
            Assert.Equal(Player.Mode.Starting, Mode(p));
            Assert.True(prompt.Visible);
            Assert.Equal("Start", Button(prompt, "btnNext").Text);
            Assert.Same(Get<Bitmap>(p, "cover1"), Get<PictureBox>(p, "pbxScreen").BackgroundImage);

            // The window's own close button also only hides it.
            p.Close();
            // Close leaves the form undisposed and only hidden, so the same instance can be shown
            // again.
            Assert.False(p.IsDisposed);
            Assert.False(p.Visible);
        }

        // Job 25
        [Fact]
        public void LinkInLessonTextOpensTheProductPage()
        {
            // Mono hands no bare address to a browser here, so the code's own IExplore.exe fallback
            // runs: the stand-in in stubs/bin (on PATH in test.sh) appends each address to
            // $HOME/IExplore.txt.
            string log = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "IExplore.txt");
            // Removes any earlier log, so the wait below sees only this click's write.
            File.Delete(log);
            Form host = new Form();
            Prompt prompt = new Prompt();
            host.Controls.Add(prompt);
            host.Show();
            // The link handler is called directly with the clicked text. The assertion below
            // expects it to be turned into a full http address with a lowercased host and a fixed
            // path added.
            Call(prompt, "richTextBox_LinkClicked", Get<RichTextBox>(prompt, "richTextBox"), new LinkClickedEventArgs("www.TellaBex.example"));
            // Polls for up to 50 × 100 ms = 5 s for the file to appear, then waits 100 ms more so
            // the write can finish before the file is read.
            for (int i = 0; i < 50 && !File.Exists(log); i++)
                Thread.Sleep(100);
            Thread.Sleep(100);
            Assert.Equal("http://www.tellabex.example/products/photo-to-cartoon/", File.ReadAllText(log).Trim());
            host.Dispose();
        }

        // Job 26
        [Fact]
        public void SavedRecordingReadsBack()
        {
            // A recording from the embedded text resource goes out through Save to a temporary
            // file and back through Read. xUnit compares each array element by element.
            DataSerializable d = new DataSerializable(new StreamReader(typeof(Player).Assembly.GetManifestResourceStream("Tutorial.Resources.data.txt")));
            string file = Path.GetTempFileName();
            DataSerializer.Save(d, file);
            DataSerializable r = DataSerializer.Read(file);
            Assert.Equal(d.times, r.times);
            Assert.Equal(d.coords, r.coords);
            Assert.Equal(d.rectangles, r.rectangles);
            Assert.Equal(d.lclicks, r.lclicks);
            Assert.Equal(d.rclicks, r.rclicks);
            Assert.Equal(d.prompts, r.prompts);
            File.Delete(file);
        }

        /// <summary>
        /// A serializable type with a times field of its own, used to check that Read refuses a
        /// type it does not map.
        /// </summary>
        [Serializable]
        public class Other
        {
            public int[] times = { 1 };
        }

        /// <summary>
        /// Writes objects under other names, as older programs wrote them.
        /// </summary>
        class Rename : SerializationBinder
        {
            /// <summary>
            /// Used only for writing, so mapping names back to types is not needed here.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName) { return null; }
            public override void BindToName(Type type, out string assemblyName, out string typeName)
            {
                // Null names keep the formatter's default naming. Only DataSerializable is written
                // under the other assembly and type name.
                assemblyName = null;
                typeName = null;
                if (type == typeof(DataSerializable))
                {
                    assemblyName = "TutorialWriter, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null";
                    typeName = "TutorialWriter.DataSerializable";
                }
            }
        }

        static MemoryStream Write(object o)
        {
            MemoryStream s = new MemoryStream();
            BinaryFormatter f = new BinaryFormatter();
            f.Binder = new Rename();
            f.Serialize(s, o);
            // Rewound, so the reader starts at the beginning of what was written.
            s.Position = 0;
            return s;
        }

        [Fact]
        public void BinderReadsTutorialWriterRecordingsAndRefusesOtherTypes()
        {
            DataSerializable d = Frames(0, 5, 6, 100, -1, -1);
            d.prompts[1] = 3;
            d.rectangles[0] = new Rectangle(1, 2, 3, 4);
            MemoryStream old = Write(d);
            // Confirms that the payload really carries the other type name before Read is asked to
            // map it back.
            Assert.Contains("TutorialWriter.DataSerializable", Encoding.ASCII.GetString(old.ToArray()));
            DataSerializable r = DataSerializer.Read(old);
            Assert.Equal(d.times, r.times);
            Assert.Equal(d.coords, r.coords);
            Assert.Equal(d.rectangles, r.rectangles);
            Assert.Equal(d.prompts, r.prompts);

            // A type written under its own name, outside that mapping, makes Read throw a
            // SerializationException.
            Assert.Throws<SerializationException>(() => DataSerializer.Read(Write(new Other())));
        }

        [Fact]
        public void OldTextFormatTakesShortLinesAndBlankLines()
        {
            // By the assertions, each line reads as time, x, y, click (1 left, 2 right), lesson,
            // then an optional rectangle. The rectangle is kept only when all four of its values
            // are present, so "1 2 3" leaves it empty. A blank line and the empty piece after the
            // final newline each become an all-zero frame, which gives five frames. A line with
            // only four values throws.
            string text = "0 1 2 1 0 5 6 7 8\n\n100 3 4 2 3\n200 -1 -1 0 0 1 2 3\n";
            DataSerializable d = new DataSerializable(new StreamReader(new MemoryStream(Encoding.ASCII.GetBytes(text))));
            Assert.Equal(new[] { 0, 0, 100, 200, 0 }, d.times);
            Assert.Equal(new[] { true, false, false, false, false }, d.lclicks);
            Assert.Equal(new[] { false, false, true, false, false }, d.rclicks);
            Assert.Equal(new short[] { 0, 0, 3, 0, 0 }, d.prompts);
            Assert.Equal(new Rectangle(5, 6, 7, 8), d.rectangles[0]);
            Assert.Equal(Rectangle.Empty, d.rectangles[2]);
            Assert.Equal(Rectangle.Empty, d.rectangles[3]);
            Assert.Equal(new Point(-1, -1), d.coords[3]);
            Assert.Equal(Point.Empty, d.coords[4]);
            Assert.ThrowsAny<Exception>(() => new DataSerializable(new StreamReader(new MemoryStream(Encoding.ASCII.GetBytes("0 1 2 1")))));
        }

        [Fact]
        public void PositionBarRunsFromLessonOneToTheLastLessonAndClampsThePosition()
        {
            Player p = NewPlayer();
            TrackBar bar = Get<TrackBar>(p, "trbPosition");
            // The bar runs from lesson 1's frame to lesson 37's frame, not from frame 0.
            Assert.Equal(FrameOf(p, 1), bar.Minimum);
            Assert.Equal(FrameOf(p, 37), bar.Maximum);
            Next(p);
            Step(p);
            // The first frames come before lesson 1, so the position is below Minimum and the bar
            // shows Minimum.
            Assert.True(Position(p) < bar.Minimum);
            Assert.Equal(bar.Minimum, bar.Value);
            p.Hide();
        }

        [Fact]
        public void EraserCursorOnlyInsideItsTimeAndAreaWindows()
        {
            Player p = NewPlayer();
            Tutorial.Cursor cursor = Get<Tutorial.Cursor>(p, "cursor");
            Tutorial.Cursor.State R = Tutorial.Cursor.State.Regular, L = Tutorial.Cursor.State.LargeEraser, S = Tutorial.Cursor.State.SmallEraser;
            // Frames one millisecond apart would fall due together, so each edge is taken in
            // one of two recordings: time, x, y, then the state and place the cursor takes.
            int[][] runs = {
                new[] { 212517, 300, 100,  222159, 629, 419,  250000, 267, 100,  281493, 300, 100,  281600, -1, -1,  290000, 0, 0 },
                new[] { 212518, 300, 100,  222160, 300, 100,  250001, 300, 420,  281494, 300, 100,  290000, 0, 0 } };
            Tutorial.Cursor.State[][] states = { new[] { R, L, R, S, S }, new[] { L, S, R, R } };
            Point[][] places = {
                new[] { new Point(300, 100), new Point(629, 419), new Point(267, 100), new Point(295, 95), new Point(295, 95) },
                new[] { new Point(300, 100), new Point(295, 95), new Point(300, 420), new Point(300, 100) } };
            // Each run swaps in its own recording, gives it empty bitmaps of matching length and
            // resets the position to 0. Step then uses the new recording's times.
            for (int r = 0; r < runs.Length; r++)
            {
                DataSerializable d = Frames(runs[r]);
                Set(p, "data", d);
                Set(p, "bitmaps", new Bitmap[d.times.Length]);
                Set(p, "position", 0);
                for (int i = 0; i < states[r].Length; i++)
                {
                    Step(p);
                    Assert.Equal(states[r][i], cursor.state);
                    // After each single timer turn, the cursor's state and its location are both
                    // checked against the expected values for that step.
                    Assert.Equal(places[r][i], cursor.Location);
                }
            }
            p.Hide();
        }
    }
}
