/*
 * Shows one lesson of the guided tour at a time: the host sets type to a lesson index and then
 * makes the control visible, and the visibility handler fills the caption, moves the box to that
 * lesson's spot and, when sound is on, streams the matching narration file. Hiding the control,
 * including through the Next button, stops playback. SetSound changes the shared sound setting and
 * volume, and can start or stop narration for a visible prompt. The caption box grows to fit its
 * text, and any link in it opens the product page in the default browser, falling back to
 * IExplore.exe.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Tutorial
{
	/// <summary>
	/// A read-only, borderless caption box sized to its text sits beside a toolstrip with one
	/// button, whose label switches between Start, Next and Finish depending on the lesson.
	/// </summary>
	public class Prompt : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Static, so the on/off setting is shared by every Prompt instance and survives between
		/// showings; it starts on, so narration plays on the first showing unless SetSound turned
		/// it off earlier.
		/// </summary>
		private static bool sound = true;
		/// <summary>
		/// Holds the last volume given to SetSound; each new player starts at it, and SetSound
		/// changes it.
		/// </summary>
		private static int volume = 100;
		/// <summary>
		/// Lesson index read by the visibility handler; set it before showing the control, since
		/// changing it while visible has no effect until the next showing. Cases 0 through 37 have
		/// text; any other value keeps the previous caption, uses the default position and still
		/// requests an audio file named after the number.
		/// </summary>
		public int type;
		private System.Windows.Forms.RichTextBox richTextBox;
		private CustomGUI.CustomToolStrip tspNext;
		private System.Windows.Forms.ToolStripButton btnNext;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Stays null when the player object cannot be created, so every use below checks for null
		/// first.
		/// </summary>
		public WMPLib.WindowsMediaPlayer wplayer;
		/// <summary>
		/// Opened for any link clicked in the caption, whatever the link text says.
		/// </summary>
		private string url = "http://www.tellabex.example/products/photo-to-cartoon/";
		/// <summary>
		/// Narration is fetched as this base followed by the lesson number and .mp3; for example,
		/// lesson 12 requests 12.mp3 under it.
		/// </summary>
		private string urlAudio = "http://www.tellabex.example/products/photo-to-cartoon/tutorial/audio/7/";

		public Prompt()
		{
			// This is required to initialize variables
			InitializeComponent();
			
			// The following creates a Windows Media Player object.  If you don't have Media Player installed, 
			// the try block will fail and the program will continue, but you won't be
			// able to play tracks.
			try
			{
				//Create instance of Windows Media Player
				wplayer = new WMPLib.WindowsMediaPlayerClass();
				// Set once before any track is loaded, with the shared volume; all later use only
				// changes URL and calls play or stop.
				wplayer.windowlessVideo = true;
				wplayer.settings.volume = volume;
			}
			catch
			{
				//Fail gracefully
			}

			// Starts at the introduction lesson, the only one whose button reads Start.
			type = 0;
		}

		/// <summary>
		/// Applies a new sound setting and volume. Playback restarts only when sound switches from
		/// off to on while the prompt is visible; for example, with sound previously off and type 3
		/// showing, SetSound(true, 50) sets volume 50 and plays 3.mp3 from the start. With sound
		/// unchanged it only adjusts volume, and turning sound off stops whatever is playing even
		/// if the prompt is hidden.
		/// </summary>
		public void SetSound(bool sound, int volume)
		{
			// Compared against the old static value before it is overwritten below; reversing
			// these steps would make the change undetectable.
			bool soundChanged = false;
			if (sound != Prompt.sound) 
				soundChanged = true;
			Prompt.sound = sound;
			Prompt.volume = volume;
			if (wplayer != null)
			{
				try
				{
					// Volume is applied before stop or play so the next playback uses it; player
					// errors are swallowed so a sound problem never reaches the caller.
					wplayer.settings.volume = volume;
					if (!sound)
					{
						wplayer.controls.stop();
					}
					else if (this.Visible)
					{
						if (soundChanged)
						{
							// Reloading the URL plays the current lesson's narration from the
							// beginning rather than resuming it.
							wplayer.URL = urlAudio + type.ToString() + ".mp3";
							wplayer.controls.play();
						}
					}
				}
				catch
				{
				}
			}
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
				// Narration stops with the prompt, and the player lets its media go.
				if (wplayer != null)
				{
					try
					{
						wplayer.controls.stop();
						wplayer.close();
					}
					catch
					{
						//Fail gracefully
					}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Prompt));
			this.richTextBox = new System.Windows.Forms.RichTextBox();
			this.tspNext = new CustomGUI.CustomToolStrip();
			this.btnNext = new System.Windows.Forms.ToolStripButton();
			this.tspNext.SuspendLayout();
			this.SuspendLayout();
			// 
			// richTextBox
			// 
			this.richTextBox.BackColor = System.Drawing.Color.FromArgb(252, 233, 156);
			this.richTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.richTextBox.Cursor = System.Windows.Forms.Cursors.Default;
			this.richTextBox.Font = new System.Drawing.Font("Comic Sans MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.richTextBox.Location = new System.Drawing.Point(0, 0);
			this.richTextBox.Name = "richTextBox";
			this.richTextBox.ReadOnly = true;
			this.richTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
			this.richTextBox.Size = new System.Drawing.Size(241, 28);
			this.richTextBox.TabIndex = 3;
			this.richTextBox.Text = "";
			this.richTextBox.ContentsResized += new System.Windows.Forms.ContentsResizedEventHandler(this.richTextBox_ContentsResized);
			this.richTextBox.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.richTextBox_LinkClicked);
			// 
			// tspNext
			// 
			this.tspNext.ClickThrough = true;
			this.tspNext.Dock = System.Windows.Forms.DockStyle.None;
			this.tspNext.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tspNext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
																					 this.btnNext});
			this.tspNext.Location = new System.Drawing.Point(249, 5);
			this.tspNext.Name = "tspNext";
			this.tspNext.Size = new System.Drawing.Size(84, 25);
			this.tspNext.TabIndex = 4;
			this.tspNext.Text = "customToolStrip1";
			// 
			// btnNext
			// 
			this.btnNext.Image = ((System.Drawing.Image)(resources.GetObject("btnNext.Image")));
			this.btnNext.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(50, 22);
			this.btnNext.Text = "Next";
			this.btnNext.ToolTipText = "Please Click Next to Continue";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// Prompt
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoSize = true;
			this.BackColor = System.Drawing.Color.FromArgb(252, 233, 156);
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.tspNext,
																		  this.richTextBox});
			this.Name = "Prompt";
			this.Size = new System.Drawing.Size(334, 31);
			this.VisibleChanged += new System.EventHandler(this.Prompt_VisibleChanged);
			this.tspNext.ResumeLayout(false);
			this.tspNext.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Only hides the prompt and leaves type unchanged. The visibility handler then stops
		/// narration, and showing another lesson means setting type and making the control visible
		/// again.
		/// </summary>
		private void btnNext_Click(object sender, System.EventArgs e)
		{
			this.Visible = false;
		}

		/// <summary>
		/// Runs on every show and hide. On show it takes the lesson's text, button label and
		/// position from type, then starts narration; on hide it stops the player, so audio never
		/// outlives the caption.
		/// </summary>
		private void Prompt_VisibleChanged(object sender, System.EventArgs e)
		{
			if (Visible)
			{
				// Default position for lessons that set only y; most lessons keep x at 300 and
				// place the box at y 330.
				int x = 300, y = 70;
				switch (type)
				{
					// The introduction sits higher and slightly left, at (270, 10).
					case 0:
						richTextBox.Text = "This software helps you to convert your photos into cartoons. Most of the tools of this application are intuitive and easy to use. Just load a photo, select the level of detail required and add speech bubbles or select Animation from the application menu to animate your cartoon. You can also use various advanced tools provided by this application to edit and perfect your cartoons and this tutorial explains how to do that. Please click Start to start this tutorial.";
						btnNext.Text = "Start";
						x = 270; y = 10;
						break;
					case 1:
						richTextBox.Text = "This application works best with high resolution high quality photos (photos with good contrast and focus). For best results, the photo should be taken in good lighting conditions, but not in very bright sun. Please click Next to continue.";
						btnNext.Text = "Next"; 
						y = 180;
						break;
					case 2:
						richTextBox.Text = "This image is a result of an automatic photo to cartoon conversion. This automatic conversion can be supplemented by further adjustments, which include Steps 1, 2, 3, and 4. Please click Next to continue. ";
						btnNext.Text = "Next";
						y = 330;
						break;
					case 3:
						richTextBox.Text = "The cartoon image consists of outlines and solid color areas, like a mosaic. Please click Next to continue.";
						btnNext.Text = "Next";
						y = 330;
						break;
					case 4:
						richTextBox.Text = "To have a better look at the outlines, let's turn the colors off for a moment. Please click Next to continue.";
						btnNext.Text = "Next";
						y = 330;
						break;
					case 5:
						richTextBox.Text = "Step 1 includes moving the slider to change the density of the outlines. For this image, let's increase the number of outlines just a little. The colored areas will automatically change to fit the new outlines. Please click Next to continue.";
						btnNext.Text = "Next";
						y = 330;
						break;
					case 6:
						richTextBox.Text = "Step 2 includes moving the slider to select the overall level of color detail (that is, the number of solid color areas). For this image, the level of detail is good now, so we can skip to Step 3. Please click Next to continue.";
						btnNext.Text = "Next";
						y = 330;
						break;
					case 7:
						richTextBox.Text = "Step 3 includes editing the image. Color areas and outlines are edited separately. For this image, we will only edit the colors. Please click Next to continue.";
						btnNext.Text = "Next";
						y = 330;
						break;
					case 8:
						richTextBox.Text = "Editing colors consists of splitting and merging solid-color areas. All edits at Step 3 are applied to one or more solid areas at the same time, all other areas being left unchanged. This is similar to changing the level of color details locally rather than for the whole image. In this example we will merge a few areas of the boy's face to make it more cartoon-like. Please click Next to continue.";
						btnNext.Text = "Next";
						y = 280;
						break;
					case 9:
						richTextBox.Text = "To start merging, select Merge in the toolbar on the left. Click (or right-click) on the first area, its borders will be highlighted by a blue color. Please click Next to continue.";
						btnNext.Text = "Next";
						y = 330;
						break;
					case 10:
						richTextBox.Text = "Click on the second area and it will be merged with the first one. Please click Next to continue.";
						btnNext.Text = "Next";
						y = 330;
						break;
					case 11:
						richTextBox.Text = "This cartoon is ready to be saved into a file. You can save it as a JPEG, GIF, PNG file or in a vector format (SVG). You can also share your cartoon online without saving it to your computer. Please click Next to continue.";
						btnNext.Text = "Next";
						y = 330;
						break;
					case 12:
						richTextBox.Text = "This short tutorial shows the conversion of four photographs. We recommend that you watch all four of them because, together, they cover most of the editing techniques. Let's load the second photo. Please click Next to continue.";
						btnNext.Text = "Next";
						y = 180;
						break;
					case 13:
						richTextBox.Text = "This image doesn't require much editing. The overall level of detail is about right both for the outlines and color areas, so we can skip Steps 1 and 2 and only make a few small edits on Step 3. Please click Next to continue.";
						btnNext.Text = "Next";
						y = 330;
						break;
					case 14:
						richTextBox.Text = "Let's split a few areas in this image. Splitting is the opposite to merging. It increases the level of color detail locally, changing only the area that is being split. To split an area, select Split in the toolbar on the left and click on the area. Please click Next to continue.";
						btnNext.Text = "Next";
						x = 30; y = 320;
						break;
					case 15:
						richTextBox.Text = "This cartoon didn't need much editing and is ready to be saved into a file. Let's load a photo that requires more editing. Please click Next to continue.";
						btnNext.Text = "Next";
						y = 330;
						break;
					case 16:
						richTextBox.Text = "The results obtained through the automatic conversion for this photograph are not as good as they were in the preceding two photos. This is because, while being a good quality, high contrast photo, it has low resolution (800x600). A small amount of editing, however, will result in a quality cartoon image. Please click Next to continue.";
						btnNext.Text = "Next";
						y = 330;
						break;
					case 17:
						richTextBox.Text = "First, let's increase the density of the outlines so that the facial features become visible. Please click Next to continue.";
						btnNext.Text = "Next";
						y = 330;
						break;
					case 18:
						richTextBox.Text = "Now, the facial features are visible, but there are some undesired lines there. We can use the Edit Outlines option later on in Step 3 to erase these undesired outlines. Please click Next to continue.";
						btnNext.Text = "Next";
						y = 330;
						break;
					case 19:
						richTextBox.Text = "Step 2 is not really needed here as the overall level of color detail is about right. Still let's experiment with the Color slider before proceeding to Step 3 since, after making changes on Step 3, we can't return back to Step 2 without losing the Step 3 edits. Please click Next to continue.";
						btnNext.Text = "Next";
						y = 330;
						break;
					case 20:
						richTextBox.Text = "Now, after experimenting with the Step 2 settings, we're ready to erase undesired outlines from the man's face. Click on Edit Outlines and then on Erase. The eraser will erase the outlines only, it won't change the color areas. Please click Next to continue.";
						btnNext.Text = "Next";
						y = 330;
						break;
					case 21:
						richTextBox.Text = "Next, let's edit some color areas. Some areas need to be split and others need to be merged. It is usually more convenient to split first and to merge second and so we will start with splitting. Please click Next to continue.";
						btnNext.Text = "Next";
						y = 330;
						break;
					case 22:
						richTextBox.Text = "Let's merge some areas of the face to make it look more cartoon-like and also merge the background areas to make the background more solid. Please click Next to continue.";
						btnNext.Text = "Next";
						y = 330;
						break;
					case 23:
						richTextBox.Text = "To select a different first merging area, right-click on it. Please click Next to continue.";
						btnNext.Text = "Next";
						y = 330;
						break;
					case 24:
						richTextBox.Text = "Very small areas are hard to click on. They can be merged with the surrounding large area by selecting the Despeckle mode and then clicking on the large area. Please click Next to continue.";
						btnNext.Text = "Next";
						y = 330;
						break;
					case 25:
						richTextBox.Text = "Finally, let's proceed to Step 4 and brighten the colors of this cartoon. Please click Next to continue.";
						btnNext.Text = "Next";
						y = 330;
						break;
					case 26:
						richTextBox.Text = "The next photo doesn't require many edits to improve the image. However, we can edit it to change the image into a different one. For example, we can change the color of the background and the color of the girl's dress. Please click Next to continue.";
						btnNext.Text = "Next";
						y = 330;
						break;
					case 27:
						richTextBox.Text = "First, we need to increase the level of color detail so that the girl's arm and belly are separated from the background. Please click Next to continue.";
						btnNext.Text = "Next";
						y = 330;
						break;
					case 28:
						richTextBox.Text = "Step 1 and Step 2 controls didn't seem to help with separating the girl's body from the background because, when we increased the level of detail, the background split into many pieces, which is undesirable. So, we will increase the level of detail locally, by using the Step 3 Split technique. Please click Next to continue.";
						btnNext.Text = "Next";
						y = 330;
						break;
					case 29:
						richTextBox.Text = "Now, let's merge the areas of the background into one area so that we can change its color. Please click Next to continue.";
						btnNext.Text = "Next";
						x = 30; y = 330;
						break;
					// From here to the end every lesson moves the box to x 30, and the last three
					// also lower it to y 350.
					case 30:
						richTextBox.Text = "The Despeckle tool helps to remove the small, almost invisible, areas inside a larger one. Please click Next to continue.";
						btnNext.Text = "Next";
						x = 30; y = 330;
						break;
					case 31:
						richTextBox.Text = "The color of any area can be replaced by a color of your choice. Select Replace Color in the toolbar and click on the area. Please click Next to continue.";
						btnNext.Text = "Next";
						x = 30; y = 330;
						break;
					case 32:
						richTextBox.Text = "Now let's merge the areas of the body to provide a simpler, cartoonized look. Unconnected areas can be merged too. Their colors become the same as a result of the merger. Please click Next to continue.";
						btnNext.Text = "Next";
						x = 30; y = 330;
						break;
					case 33:
						richTextBox.Text = "Next, let's merge the areas of the girl's dress and change its color. To merge an area with an already selected area, left-click on it. To select a different first merging area, right-click on it. Please click Next to continue.";
						btnNext.Text = "Next";
						x = 30; y = 330;
						break;
					case 34:
						richTextBox.Text = "Just a few more edits... Please click Next to continue";
						btnNext.Text = "Next";
						x = 30; y = 330;
						break;
					case 35:
						richTextBox.Text = "Step 4 allows changing of the drawing style into a different one, for example, a Coloring Book style..... Please click Next to continue.";
						btnNext.Text = "Next";
						x = 30; y = 350;
						break;
					case 36:
						richTextBox.Text = ".... or into a colored Coloring Book (Crayon) style. Please click Next to continue.";
						btnNext.Text = "Next";
						x = 30; y = 350;
						break;
					case 37:
						richTextBox.Text = "This concludes this video tutorial. To learn about other features of this application, including animation, or to download the photos used in this tutorial, please select Help from the menu or visit www.TellaBex.example";
						// The last lesson relabels the button Finish; clicking it hides the prompt
						// like any other step.
						btnNext.Text = "Finish";
						x = 30; y = 350;
						break;
				}
				// Placed after the switch so lessons that set only y still get the default x of
				// 300, for example lesson 8 lands at (300, 280).
				Location = new Point(x, y);
				richTextBox.Focus();
				// Narration needs both a player and sound on; the unbraced inner if makes the
				// second test part of the first.
				if (wplayer != null)
				if (sound)
				{
					try
					{
						// Uses the same file scheme as SetSound, so switching sound on later
						// replays this same lesson.
						wplayer.URL = urlAudio + type.ToString() + ".mp3";
						wplayer.controls.play();
					}
					catch
					{
						//Fail gracefully
					}
				}
			}
			else
			{
				// Runs whether or not sound is on, so hiding always silences the player.
				if (wplayer != null)
				{
					try
					{
						wplayer.controls.stop();
					}
					catch
					{
						//Fail gracefully
					}
				}
			}
		}

		/// <summary>
		/// Sets the caption box to the height its text needs plus 5 pixels, for example 60 becomes
		/// 65. Because scroll bars are off and the control autosizes, the whole prompt grows or
		/// shrinks with the text length.
		/// </summary>
		private void richTextBox_ContentsResized(object sender, System.Windows.Forms.ContentsResizedEventArgs e)
		{
			((RichTextBox)sender).Height = e.NewRectangle.Height + 5;
		}

		/// <summary>
		/// Ignores which link was clicked and always opens the stored page. Starting the address
		/// lets the shell use the default browser; if that throws, IExplore.exe is launched with
		/// the address, and only if both fail does a message box appear.
		/// </summary>
		private void richTextBox_LinkClicked(object sender, System.Windows.Forms.LinkClickedEventArgs e)
		{		
			try
			{
				System.Diagnostics.Process.Start(url);
			}
			catch 
			{
				try
				{
					System.Diagnostics.ProcessStartInfo sInfo = new System.Diagnostics.ProcessStartInfo("IExplore.exe");
					sInfo.Arguments = url;
					System.Diagnostics.Process.Start(sInfo);
				}
				catch
				{
					MessageBox.Show("Can not open a web browser");
				}
			}
		}
	}
}
