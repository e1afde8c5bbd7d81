/*
 * Photo to Cartoon (Photo_to_Cartoon): one test per job 1 to 19 of the main window, driven through
 * Photo's own handlers as its InitializeComponent wires them, then the rules those jobs rest on.
 * Each test starts from a fresh registry for the product (its keys are deleted first), modal
 * dialogs are answered from inside the test by a timer, and the licence check stays in force.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Photo_to_Cartoon;
using Xunit;

namespace Tests
{
	public class PhotoTests : IDisposable
	{
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		// Photo's States values.
		const int Processing = 1, Split = 2, MergeFirstSelected = 3, MergeFirstNotselected = 4;
		Photo photo = new Photo();
		string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		public PhotoTests()
		{
			Directory.CreateDirectory(dir);
			// The file dialogs open on the desktop folder, which a fresh HOME lacks.
			Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
			// The licence and trial count, and the first-run answers, start fresh.
			Software().DeleteSubKeyTree(License.License.CompanyName, false);
			Software().DeleteSubKeyTree(photo.CompanyName + "\\" + photo.ProductName, false);
		}

		// Every window is disposed here, so that no window a test leaves open is found by the next test.
		public void Dispose()
		{
			foreach (Form f in new ArrayList(Application.OpenForms))
				f.Dispose();
			Get<PrintPreviewDialog>("ppdPrint").Dispose();
			photo.Dispose();
			Application.DoEvents();
			Directory.Delete(dir, true);
		}

		// Shows the window; unless on a first run, the tutorial offer and CPU check count as answered.
		void Open(bool firstRun = false)
		{
			if (!firstRun)
			{
				Flags().SetValue("Tutorial", 1);
				Flags().SetValue("CPU", 1);
			}
			photo.WindowState = FormWindowState.Normal;
			photo.Show();
			Application.DoEvents();
		}

		static RegistryKey Software()
		{
			return Registry.CurrentUser.CreateSubKey("Software");
		}

		RegistryKey Flags()
		{
			return Software().CreateSubKey(photo.CompanyName + "\\" + photo.ProductName);
		}

		static object Field(object o, Type t, string name)
		{
			return t.GetField(name, Any).GetValue(o);
		}

		T Get<T>(string name)
		{
			return (T)Field(photo, typeof(Photo), name);
		}

		object Call(string handler, params object[] args)
		{
			if (args.Length == 0)
				args = new object[] { null, EventArgs.Empty };
			return typeof(Photo).GetMethod(handler, Any).Invoke(photo, args);
		}

		int State()
		{
			return Get<int>("state");
		}

		static void Click(Form f, string button)
		{
			((Button)Field(f, f.GetType(), button)).PerformClick();
		}

		static void Pump(Func<bool> done, int ms = 120000)
		{
			Stopwatch w = Stopwatch.StartNew();
			while (!done())
			{
				Assert.True(w.ElapsedMilliseconds < ms, "timed out");
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
		}

		// Offers each open window to the handler until it takes one; modal dialogs are answered so.
		// After 30 s any modal window is closed, so a test that waits for the wrong one fails.
		static Timer Answer(Func<Form, bool> handler)
		{
			Timer t = new Timer();
			t.Interval = 100;
			Stopwatch w = Stopwatch.StartNew();
			t.Tick += delegate
			{
				foreach (Form f in new ArrayList(Application.OpenForms))
				{
					if (f.Visible && handler(f))
					{
						t.Stop();
						return;
					}
					if (w.ElapsedMilliseconds > 30000 && f.Modal)
					{
						t.Stop();
						f.Close();
					}
				}
			};
			t.Start();
			return t;
		}

		static Func<Form, bool> ChooseFile(FileDialog dialog, string path)
		{
			return f =>
			{
				if (f != Field(dialog, typeof(FileDialog), "form"))
					return false;
				((ComboBox)Field(dialog, typeof(FileDialog), "fileNameComboBox")).Text = path;
				((Button)Field(dialog, typeof(FileDialog), "openSaveButton")).PerformClick();
				return true;
			};
		}

		static Func<Form, bool> CloseMessage(ArrayList texts)
		{
			return f =>
			{
				if (f.GetType().Name != "MessageBoxForm")
					return false;
				texts.Add(Field(f, f.GetType(), "msgbox_text"));
				f.Close();
				return true;
			};
		}

		static T Window<T>() where T : Form
		{
			foreach (Form f in Application.OpenForms)
				if (f is T && f.Visible)
					return (T)f;
			return null;
		}

		// A drawn scene: sky, sun, ground and a house, with a little shading so areas can split.
		static Bitmap Picture(int w, int h)
		{
			Bitmap b = new Bitmap(w, h);
			Graphics g = Graphics.FromImage(b);
			for (int y = 0; y < h; y++)
				g.DrawLine(new Pen(Color.FromArgb(120 + 60 * y / h, 180 + 40 * y / h, 230)), 0, y, w, y);
			g.FillRectangle(new SolidBrush(Color.FromArgb(40, 150, 40)), 0, h * 2 / 3, w, h);
			g.FillEllipse(Brushes.Gold, w / 10, h / 10, w / 5, w / 5);
			g.FillRectangle(Brushes.Firebrick, w / 2, h / 3, w / 3, h / 2);
			g.FillRectangle(Brushes.SaddleBrown, w / 2 + w / 9, h / 2, w / 9, h / 3);
			g.Dispose();
			return b;
		}

		// A picture file, named so that Mono's file dialog makes no thumbnail of it: the dialog can
		// deadlock when it closes while it is making thumbnails of the folder it shows.
		string Save(Bitmap picture)
		{
			string path = Path.Combine(dir, Path.GetRandomFileName() + ".pic");
			picture.Save(path, ImageFormat.Png);
			return path;
		}

		// Loads a picture through Load Photo (or File > Load Photo) and waits for the cartoon.
		void Load(Bitmap picture, string handler = "btnLoadPhoto_Click")
		{
			Answer(ChooseFile(Get<OpenFileDialog>("ofdLoadImage"), Save(picture)));
			Call(handler);
			Pump(() => State() != Processing);
		}

		// Waits for the background job a slider started.
		void Scroll(string slider, int value)
		{
			Get<TrackBar>(slider).Value = value;
			Call(slider + "_Scroll");
			Assert.Equal(Processing, State());
			Pump(() => State() != Processing);
		}

		// A click on the cartoon at a fraction of the picture box.
		void ClickImage(double fx, double fy, MouseButtons button = MouseButtons.Left)
		{
			PictureBox box = Get<PictureBox>("pbxImage");
			Call("pbxImage_MouseUp", box, new MouseEventArgs(button, 1, (int)(box.Width * fx), (int)(box.Height * fy), 0));
		}

		// The image pixel under a fraction of the picture box.
		Color Pixel(double fx, double fy)
		{
			Bitmap image = Get<Bitmap>("image");
			return image.GetPixel((int)(image.Width * fx), (int)(image.Height * fy));
		}

		// The picture's pixels, as ARGB values row by row.
		static int[] Pixels(Image image)
		{
			Bitmap b = new Bitmap(image);
			BitmapData data = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			int[] pixels = new int[b.Width * b.Height];
			System.Runtime.InteropServices.Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
			b.UnlockBits(data);
			b.Dispose();
			return pixels;
		}

		static int Colors(Image image)
		{
			Hashtable seen = new Hashtable();
			foreach (int pixel in Pixels(image))
				seen[pixel] = true;
			return seen.Count;
		}

		static int Trials()
		{
			License.License.CheckTrial(int.MaxValue);
			return License.License.Trials;
		}

		// Addresses the IExplore.exe stand-in was asked to open.
		static string[] Browsed(int count)
		{
			string log = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "IExplore.txt");
			Pump(() => File.Exists(log) && File.ReadAllLines(log).Length >= count, 10000);
			return File.ReadAllLines(log);
		}

		[Fact]
		public void Job01_StartEnablesOnlyLoadThenOffersTheTutorial()
		{
			Stopwatch w = Stopwatch.StartNew();
			Open(true);
			Assert.True(Get<Button>("btnLoadPhoto").Enabled);
			Assert.True(Get<MenuItem>("mitLoadPhoto").Enabled);
			foreach (string name in new string[] { "btnUndo", "btnRedo", "btnSave", "btnPrint", "trbDetails", "trbSmooth", "rdbSplit", "rdbMerge", "rdbReplace", "cbxColor", "cbxOutlines", "tbxWidth", "tbxHeight", "pbxImage" })
				Assert.False(Get<Control>(name).Enabled, name);
			foreach (string name in new string[] { "mitSave", "mitPrint", "mitUndo", "mitRedo" })
				Assert.False(Get<MenuItem>(name).Enabled, name);
			// About a second after the window opens the slow-CPU check runs, then the offer comes; Later
			// leaves it open.
			long offered = 0;
			Answer(f =>
			{
				if (f is SpeedPrompt)
					Click(f, "btnContinue");
				if (!(f is TutorialPrompt))
					return f is SpeedPrompt;
				offered = w.ElapsedMilliseconds;
				Click(f, "btnLater");
				return true;
			});
			Pump(() => offered > 0, 10000);
			Assert.InRange(offered, 900, 5000);
			Assert.Equal(0, (int)Flags().GetValue("Tutorial", 0));
		}

		[Fact]
		public void Job02_LoadPhotoShowsThumbnailThenCartoonInSplitModeAndCountsATrial()
		{
			Open();
			Answer(ChooseFile(Get<OpenFileDialog>("ofdLoadImage"), Save(Picture(160, 120))));
			Call("btnLoadPhoto_Click");
			// While it works: the thumbnail, the running timer for the progress bar, inputs locked.
			Assert.Equal(Processing, State());
			Assert.Same(Get<Bitmap>("photo"), Get<PictureBox>("pbxPhoto").Image);
			Assert.True(Get<Timer>("timer").Enabled);
			Assert.False(Get<Button>("btnLoadPhoto").Enabled);
			Pump(() => State() != Processing);
			Assert.Equal(Split, State());
			Assert.True(Get<RadioButton>("rdbSplit").Checked);
			Assert.True(Get<PictureBox>("pbxImage").Visible);
			Assert.Same(Get<Bitmap>("image"), Get<PictureBox>("pbxImage").Image);
			Assert.Equal(1, Trials());
			// File > Load Photo does the same and counts again.
			Load(Picture(80, 60), "mitLoadPhoto_Click");
			Assert.Equal(Split, State());
			Assert.Equal(80, Get<Bitmap>("photo").Width);
			Assert.Equal(2, Trials());
			// A file that is no picture is refused with a message, and no trial is counted.
			string text = Path.Combine(dir, "notes.pic");
			File.WriteAllText(text, "no picture");
			ArrayList said = new ArrayList();
			Answer(ChooseFile(Get<OpenFileDialog>("ofdLoadImage"), text));
			Answer(CloseMessage(said));
			Call("btnLoadPhoto_Click");
			Assert.Equal(new object[] { English.NOT_IMAGE_FILE }, said.ToArray());
			Assert.Equal(Split, State());
			Assert.Equal(2, Trials());
		}

		[Fact]
		public void Job03_AfterTenLoadsLoadPhotoShowsExpiredWithTheBuyPage()
		{
			Open();
			for (int i = 0; i < 10; i++)
				Load(Picture(40, 30));
			Assert.Equal(10, Trials());
			Timer chooser = Answer(ChooseFile(Get<OpenFileDialog>("ofdLoadImage"), "/nonexistent.png"));
			Call("btnLoadPhoto_Click");
			chooser.Stop();
			Expired expired = Window<Expired>();
			Assert.NotNull(expired);
			Assert.Contains(Get<string>("licenseURL"), ((Label)Field(expired, typeof(Expired), "lblExpired")).Text);
			Assert.Equal(10, Trials());
			File.Delete(Path.Combine(Environment.GetEnvironmentVariable("HOME"), "IExplore.txt"));
			Click(expired, "btnBuy");
			Assert.Equal(new string[] { Get<string>("licenseURL") }, Browsed(1));
		}

		[Fact]
		public void Job04And09_DetailsChangeIsUndoneAndRedoneWithTheSlider()
		{
			Open();
			Load(Picture(160, 120));
			Bitmap image = Get<Bitmap>("image");
			int[] before = Pixels(image);
			int areas = Colors(image);
			Assert.False(Get<Button>("btnUndo").Enabled);
			Scroll("trbDetails", 3);
			Assert.True(Colors(Get<Bitmap>("image")) > areas);
			Assert.True(Get<Button>("btnUndo").Enabled);
			Assert.True(Get<MenuItem>("mitUndo").Enabled);
			Call("btnUndo_Click");
			Assert.Equal(6, Get<TrackBar>("trbDetails").Value);
			Assert.Equal(before, Pixels(Get<PictureBox>("pbxImage").Image));
			Assert.True(Get<Button>("btnRedo").Enabled);
			Call("mitRedo_Click");
			Assert.Equal(3, Get<TrackBar>("trbDetails").Value);
			Call("mitUndo_Click");
			Assert.Equal(6, Get<TrackBar>("trbDetails").Value);
			Call("btnRedo_Click");
			Assert.Equal(3, Get<TrackBar>("trbDetails").Value);
			// While the next change runs, undo stays off.
			Get<TrackBar>("trbDetails").Value = 5;
			Call("trbDetails_Scroll");
			Assert.False(Get<Button>("btnUndo").Enabled);
			Assert.False(Get<MenuItem>("mitUndo").Enabled);
			Pump(() => State() != Processing);
			Assert.True(Get<Button>("btnUndo").Enabled);
		}

		[Fact]
		public void Job05_SmoothnessReshapesTheBoundaries()
		{
			Open();
			Load(Picture(160, 120));
			int[] before = Pixels(Get<Bitmap>("image"));
			Scroll("trbSmooth", 10);
			Assert.Equal(Split, State());
			Assert.NotEqual(before, Pixels(Get<PictureBox>("pbxImage").Image));
		}

		[Fact]
		public void Job06_SplitClickSplitsTheAreaUnderIt()
		{
			Open();
			Load(Picture(160, 120));
			Scroll("trbDetails", 7);
			// The sky's band in the corner is split into smaller bands of its gradient.
			int[] before = Pixels(Get<Bitmap>("image"));
			ClickImage(0.8, 0.08);
			Assert.NotEqual(before, Pixels(Get<PictureBox>("pbxImage").Image));
			Assert.True(Get<Button>("btnUndo").Enabled);
		}

		[Fact]
		public void Job07_MergeMarksTheFirstAreaThenMergesLaterOnes()
		{
			Open();
			Load(Picture(160, 120));
			Get<RadioButton>("rdbMerge").Checked = true;
			Assert.Equal(MergeFirstSelected, State());
			Func<int> blue = () => Array.FindAll(Pixels(Get<Bitmap>("image")), p => p == Color.Blue.ToArgb()).Length;
			Assert.Equal(0, blue());
			ClickImage(0.55, 0.4);
			Assert.Equal(MergeFirstNotselected, State());
			Assert.True(blue() > 0);
			Point first = Get<Point>("merge");
			// A left click on the ground merges it into the house; a right click marks another area.
			Assert.NotEqual(Pixel(0.55, 0.4), Pixel(0.2, 0.9));
			ClickImage(0.2, 0.9);
			Assert.Equal(first, Get<Point>("merge"));
			ClickImage(0.1, 0.05, MouseButtons.Right);
			Assert.NotEqual(first, Get<Point>("merge"));
			Assert.Equal(MergeFirstNotselected, State());
			// Back in Split the border is gone, and house and ground share one colour.
			Get<RadioButton>("rdbSplit").Checked = true;
			Assert.Equal(0, blue());
			Assert.Equal(Pixel(0.55, 0.4), Pixel(0.2, 0.9));
		}

		[Fact]
		public void Job08_ReplaceColorRepaintsTheArea()
		{
			Open();
			Load(Picture(160, 120));
			Get<RadioButton>("rdbReplace").Checked = true;
			ColorDialog dialog = Get<ColorDialog>("crdReplaceColor");
			Color offered = Color.Empty;
			Answer(f =>
			{
				if (f != Field(dialog, typeof(ColorDialog), "form"))
					return false;
				offered = dialog.Color;
				((Panel)Field(dialog, typeof(ColorDialog), "selectedColorPanel")).BackColor = Color.FromArgb(200, 0, 200);
				((Button)Field(dialog, typeof(ColorDialog), "okButton")).PerformClick();
				return true;
			});
			Color old = Pixel(0.55, 0.4);
			ClickImage(0.55, 0.4);
			Assert.Equal(old.ToArgb(), offered.ToArgb());
			Assert.Equal(Color.FromArgb(200, 0, 200).ToArgb(), Pixel(0.55, 0.4).ToArgb());
		}

		[Fact]
		public void Job10_ColorAndOutlinesSwitchTheFillAndThePhotosOutlines()
		{
			Open();
			Load(Picture(160, 120));
			PictureBox box = Get<PictureBox>("pbxImage");
			int[] colored = Pixels(box.Image);
			Get<CheckBox>("cbxOutlines").Checked = true;
			int[] outlined = Pixels(box.Image);
			Assert.NotEqual(colored, outlined);
			Get<CheckBox>("cbxColor").Checked = false;
			Assert.NotEqual(outlined, Pixels(box.Image));
			Get<CheckBox>("cbxColor").Checked = true;
			Assert.Equal(outlined, Pixels(box.Image));
			Get<CheckBox>("cbxOutlines").Checked = false;
			Assert.Equal(colored, Pixels(box.Image));
		}

		[Fact]
		public void Job11_WidthAndHeightKeepProportionsAndBadTextIsPutBack()
		{
			Open();
			Load(Picture(160, 120));
			TextBox width = Get<TextBox>("tbxWidth"), height = Get<TextBox>("tbxHeight");
			// The first digit of a width keeps its place: 2 gives height round(1.5) = 2, not width 3.
			width.Text = "2";
			Assert.Equal("2", width.Text);
			width.Text = "400";
			Assert.Equal("300", height.Text);
			height.Text = "90";
			Assert.Equal("120", width.Text);
			width.Text = "12x";
			Assert.Equal("120", width.Text);
			height.Text = "";
			Assert.Equal("90", height.Text);
			Assert.Equal(120, Get<int>("saveWidth"));
			Assert.Equal(90, Get<int>("saveHeight"));
		}

		[Fact]
		public void Job12_SaveWritesAJpegAtTheChosenSize()
		{
			Open();
			Load(Picture(160, 120));
			string[] handlers = { "btnSave_Click", "mitSave_Click" }, heights = { "150", "60" };
			int[] widths = { 200, 80 };
			for (int i = 0; i < 2; i++)
			{
				Get<TextBox>("tbxHeight").Text = heights[i];
				string path = Path.Combine(dir, "saved.jpg");
				Answer(ChooseFile(Get<SaveFileDialog>("sfdSaveImage"), path));
				Call(handlers[i]);
				Image saved = Image.FromFile(path);
				Assert.Equal(ImageFormat.Jpeg.Guid, saved.RawFormat.Guid);
				Assert.Equal(new Size(widths[i], int.Parse(heights[i])), saved.Size);
				saved.Dispose();
				File.Delete(path);
			}
		}

		[Fact]
		public void Job13_PrintShowsThePreviewAndPrintsThePageToThePdfPrinter()
		{
			Open();
			Load(Picture(160, 120));
			// Larger than the A4 page (827 x 1169 hundredths of an inch), so the page fits it.
			Get<TextBox>("tbxWidth").Text = "2000";
			PrintDocument document = Get<PrintDocument>("pdtPrint");
			// What the preview's Print button does, done first as Mono's preview leaves its own controller on
			// the document: cups-pdf, the default printer, writes the one page as a PDF into the PDF folder
			// of the user's home as the system knows it.
			Process getent = Process.Start(new ProcessStartInfo("sh", "-c \"getent passwd $(id -u) | cut -d: -f6\"") { RedirectStandardOutput = true, UseShellExecute = false });
			string pdfs = Path.Combine(getent.StandardOutput.ReadToEnd().Trim(), "PDF");
			ArrayList before = new ArrayList(Directory.Exists(pdfs) ? Directory.GetFiles(pdfs) : new string[0]);
			document.Print();
			string pdf = null;
			Pump(() =>
			{
				foreach (string file in Directory.Exists(pdfs) ? Directory.GetFiles(pdfs) : new string[0])
					if (!before.Contains(file) && File.ReadAllText(file).Contains("%%EOF"))
						pdf = file;
				return pdf != null;
			}, 60000);
			Assert.Contains("/Count 1", File.ReadAllText(pdf));
			PrintPreviewDialog preview = Get<PrintPreviewDialog>("ppdPrint");
			ArrayList pages = new ArrayList();
			Func<Form, bool> look = f =>
			{
				if (f != preview || preview.Document != document)
					return false;
				PrintPreviewControl control = preview.PrintPreviewControl;
				control.Refresh();
				PreviewPageInfo[] infos = (PreviewPageInfo[])Field(control, typeof(PrintPreviewControl), "page_infos");
				if (infos.Length == 1)
					pages.Add(new Bitmap(infos[0].Image));
				f.Close();
				return true;
			};
			Answer(look);
			Call("btnPrint_Click");
			Answer(look);
			Call("mitPrint_Click");
			Assert.Equal(2, pages.Count);
			// The one page drawn for the preview: the image fitted to the paper's width, from the corner.
			Bitmap drawn = (Bitmap)pages[1];
			Rectangle bounds = Rectangle.Empty;
			for (int y = 0; y < drawn.Height; y++)
				for (int x = 0; x < drawn.Width; x++)
					if (drawn.GetPixel(x, y).ToArgb() != Color.White.ToArgb())
						bounds = bounds.IsEmpty ? new Rectangle(x, y, 1, 1) : Rectangle.Union(bounds, new Rectangle(x, y, 1, 1));
			Assert.Equal(new Rectangle(0, 0, 827, 620), bounds);
		}

		[Fact]
		public void Job14_AboutShowsProductVersionTrialBuildAndCopyright()
		{
			Open();
			Call("mitAbout_Click");
			About about = Window<About>();
			string text = ((Label)Field(about, typeof(About), "lblAbout")).Text;
			Assert.Equal("Photo to Cartoon 1.0 Trial\nBuild 0.0\n" + English.ABOUT, text);
			((ToolStripButton)Field(about, typeof(About), "btnClose")).PerformClick();
			Assert.Null(Window<About>());
		}

		[Fact]
		public void Job15_BuyLicenseAndExampleDrawingsOpenTheirPages()
		{
			Open();
			File.Delete(Path.Combine(Environment.GetEnvironmentVariable("HOME"), "IExplore.txt"));
			Call("mitBuyLicense_Click");
			Browsed(1);
			Call("mitExamles_Click");
			Browsed(2);
			Call("lllExamples_LinkClicked", null, null);
			string license = Get<string>("licenseURL"), gallery = Get<string>("galleryURL");
			Assert.Equal(new string[] { license, gallery, gallery }, Browsed(3));
		}

		[Fact]
		public void Job16_AWrongLicenseNumberIsRefused()
		{
			Open();
			Call("mitLicenseNumber_Click");
			Unlock unlock = Window<Unlock>();
			string[] parts = { "1234", "5678", "9012" };
			for (int i = 0; i < 3; i++)
				((TextBox)Field(unlock, typeof(Unlock), "tbxCode" + (i + 1))).Text = parts[i];
			ArrayList said = new ArrayList();
			Answer(CloseMessage(said));
			Click(unlock, "btnOK");
			Assert.Equal(new object[] { English.WRONG_LICENSE }, said.ToArray());
			Assert.True(unlock.Visible);
			Assert.False(License.License.CheckLicense());
		}

		[Fact]
		public void Job17_HelpMenuAndLinkOpenTheHelpWindow()
		{
			Open();
			Call("mitHelp_Click");
			Photo_to_Cartoon.Help help = Window<Photo_to_Cartoon.Help>();
			Assert.NotNull(help);
			Click(help, "btnClose");
			Assert.Null(Window<Photo_to_Cartoon.Help>());
			Call("lllHelp_LinkClicked", null, null);
			Assert.NotNull(Window<Photo_to_Cartoon.Help>());
		}

		[Fact]
		public void Job18_TutorialMenuAndLinkOpenThePlayerAndTheLinkAnswersTheOffer()
		{
			Open(true);
			Get<Timer>("tutorialPromptTimer").Stop();
			Call("mitTutorial_Click");
			Assert.NotNull(Window<Tutorial.Player>());
			Assert.Equal(0, (int)Flags().GetValue("Tutorial", 0));
			Window<Tutorial.Player>().Close();
			Call("lllTutorial_LinkClicked", null, null);
			Assert.NotNull(Window<Tutorial.Player>());
			Assert.Equal(1, (int)Flags().GetValue("Tutorial", 0));
		}

		[Fact]
		public void Job19_ExitClosesTheWindow()
		{
			Open();
			Call("mitExit_Click");
			Application.DoEvents();
			Assert.True(photo.IsDisposed);
		}

		[Fact]
		public void PhotosOf3000PixelsOrMoreAreScaledDownToFit()
		{
			Open();
			Load(Picture(6000, 60));
			Assert.Equal(new Size(3000, 30), Get<Bitmap>("photo").Size);
		}

		[Fact]
		public void ThumbnailViewAndOutputSizesFollowThePhotoAndTheWindow()
		{
			Open();
			// Under 480x592 of room the view keeps that much; a 400x300 photo is drawn 4 times larger.
			photo.ClientSize = new Size(600, 400);
			Load(Picture(400, 300));
			Assert.Equal(new Size(144, 108), Get<PictureBox>("pbxPhoto").Size);
			Assert.Equal(new Size(480, 360), Get<PictureBox>("pbxImage").Size);
			Assert.Equal("1600", Get<TextBox>("tbxWidth").Text);
			Assert.Equal("1200", Get<TextBox>("tbxHeight").Text);
		}

		[Fact]
		public void ReplaceColorShiftsTheCustomColoursOnlyWhenTheFirstIsSet()
		{
			Open();
			Load(Picture(160, 120));
			Get<RadioButton>("rdbReplace").Checked = true;
			ColorDialog dialog = Get<ColorDialog>("crdReplaceColor");
			Func<Form, bool> cancel = f =>
			{
				if (f != Field(dialog, typeof(ColorDialog), "form"))
					return false;
				((Button)Field(dialog, typeof(ColorDialog), "cancelButton")).PerformClick();
				return true;
			};
			Answer(cancel);
			ClickImage(0.55, 0.4);
			Assert.Equal(new int[16], dialog.CustomColors);
			int[] custom = new int[16];
			custom[0] = 5;
			custom[15] = 9;
			dialog.CustomColors = custom;
			Answer(cancel);
			ClickImage(0.55, 0.4);
			Assert.Equal(0, dialog.CustomColors[0]);
			Assert.Equal(5, dialog.CustomColors[1]);
			Assert.Equal(0, dialog.CustomColors[15]);
		}

		[Fact]
		public void TheTutorialOfferAnswersAreStored()
		{
			// Start now opens the player; Don't Ask Again only stores.
			string[] buttons = { "btnStart", "btnNever" };
			Open(true);
			for (int i = 0; i < 2; i++)
			{
				Flags().SetValue("CPU", 1);
				Flags().DeleteValue("Tutorial", false);
				bool answered = false;
				Answer(f => { if (!(f is TutorialPrompt)) return false; Click(f, buttons[i]); answered = true; return true; });
				Call("tutorialPromptTimer_Tick");
				Assert.True(answered);
				Assert.Equal(1, (int)Flags().GetValue("Tutorial", 0));
				Assert.Equal(i == 0, Window<Tutorial.Player>() != null);
				if (i == 0)
					Window<Tutorial.Player>().Close();
			}
			// A fast processor is not asked about and nothing is stored, so the check repeats.
			Flags().DeleteValue("CPU", false);
			Timer speed = Answer(f => f is SpeedPrompt);
			Call("tutorialPromptTimer_Tick");
			Assert.True(speed.Enabled);
			speed.Stop();
			Assert.Null(Flags().GetValue("CPU"));
		}
	}
}
