/*
 * Runs the main window that turns a loaded photo into a segmented, cartoon-like image and lets the
 * user refine it. SetState enables and labels the controls for each States value, and every mode
 * change or finished job passes through it. Loading a photo or moving a slider records an action
 * and a nextState, then StartThread switches to Processing and runs Process on a background thread
 * against the shared segmentator. The 500 ms timer animates the progress bar until Ready clears
 * isBusy, then pulls the new image and enters nextState. Clicks on the large picture box split,
 * merge or recolour areas, and save and print render the image field at the chosen size.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Management;
using Segmentation;
using License;
using Tutorial;

namespace Photo_to_Cartoon
{
	/// <summary>
	/// Summary description for Photo.
	/// </summary>
	public class Photo : System.Windows.Forms.Form
	{
		internal System.Windows.Forms.OpenFileDialog ofdLoadImage;
		private System.ComponentModel.IContainer components;

		//Global variables
		enum States{PhotoNotLoaded, Processing, Split, MergeFirstSelected, MergeFirstNotselected, ReplaceColor};
		/// <summary>
		/// Selects which segmentator calls Process makes: a full build, a new detail level, or only
		/// a new smoothness.
		/// </summary>
		enum Actions{Make, ChangeDetails, ChangeSmoothness};
		/// <summary>
		/// Current mode, held as an int cast from States and compared against (int)States values
		/// throughout.
		/// </summary>
		private int state;
		/// <summary>
		/// Mode to enter when the background job finishes; timer_Tick copies it into state.
		/// </summary>
		private int nextState;
		/// <summary>
		/// Which Actions case Process runs; always set just before StartThread.
		/// </summary>
		private int action;
		/// <summary>
		/// True from the moment a job is queued until Ready runs on the UI thread; timer_Tick polls
		/// it to know when to finish.
		/// </summary>
		private bool isBusy;
		private readonly object stateLock = new object();
		/// <summary>
		/// Image coordinates of the first area picked for a merge; (-1, -1) means none, and every
		/// unselect or reselect path checks X != -1 first.
		/// </summary>
		private Point merge;
		private System.Windows.Forms.RadioButton rdbSplit;
		private System.Windows.Forms.RadioButton rdbMerge;
		internal System.Windows.Forms.Button btnUndo;
		internal System.Windows.Forms.Button btnRedo;
		internal System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.SaveFileDialog sfdSaveImage;
		private System.Windows.Forms.TrackBar trbSmooth;
		private System.Windows.Forms.RadioButton rdbReplace;
		private System.Windows.Forms.Timer timer;
		private System.Windows.Forms.CheckBox cbxColor;
		private System.Windows.Forms.CheckBox cbxOutlines;
		private System.Windows.Forms.TextBox tbxWidth;
		private System.Windows.Forms.Label lblWidth;
		private System.Windows.Forms.PictureBox pbxImage;
		private System.Windows.Forms.PictureBox pbxPhoto;
		internal System.Windows.Forms.Button btnPrint;
		private System.Drawing.Printing.PrintDocument pdtPrint;
		private System.Windows.Forms.PrintPreviewDialog ppdPrint;
		private System.Windows.Forms.TrackBar trbDetails;
		private System.Windows.Forms.Label lblStep1;
		private System.Windows.Forms.Label lblStep2;
		private System.Windows.Forms.Label lblHeight;
		private System.Windows.Forms.LinkLabel lllTutorial;
		private System.Windows.Forms.LinkLabel lllHelp;
		private System.Windows.Forms.LinkLabel lllExamples;
		private System.Windows.Forms.Label lblFewerDetails;
		private System.Windows.Forms.Label lblMoreDetails;
		private System.Windows.Forms.Label lblMoreSmooth;
		private System.Windows.Forms.Label lblLessSmooth;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.ColorDialog crdReplaceColor;
		private System.Windows.Forms.TextBox tbxHeight;
		private System.Windows.Forms.Panel pnlStep1;
		private System.Windows.Forms.Panel pnlStep2;
		private System.Windows.Forms.ProgressBar pbrProgress;
		private System.Windows.Forms.MenuItem menuFile;
		private System.Windows.Forms.MenuItem mitLoadPhoto;
		private System.Windows.Forms.MenuItem menuLicense;
		private System.Windows.Forms.MenuItem menuHelp;
		private System.Windows.Forms.MenuItem mitHelp;
		private System.Windows.Forms.MenuItem mitTutorial;
		private System.Windows.Forms.MenuItem mitBuyLicense;
		private System.Windows.Forms.MenuItem mitLicenseNumber;
		private System.Windows.Forms.MenuItem menuEdit;
		private System.Windows.Forms.MenuItem mitUndo;
		private System.Windows.Forms.MenuItem mitRedo;
		private System.Windows.Forms.MenuItem mitPrint;
		private System.Windows.Forms.MenuItem mitExamles;
		private System.Windows.Forms.MenuItem mitAbout;
		private System.Windows.Forms.MenuItem mitExit;
		private System.Windows.Forms.Label lblInstructions;
		internal System.Windows.Forms.Button btnLoadPhoto;
		private System.Windows.Forms.MenuItem mitSave;

		// Save Image Size
		private int saveWidth;
		/// <summary>
		/// Output size in pixels for Save and the reference size for print scaling; the width and
		/// height text box handlers keep the pair in the photo's aspect ratio.
		/// </summary>
		private int saveHeight;

		// Photo
		private Bitmap image;
		/// <summary>
		/// photo is the loaded picture, capped below 3000 pixels per side; image is the rendered
		/// result taken from the segmentator, which the picture box, Save and print all draw from.
		/// </summary>
		private Bitmap photo;

		// Draw a Toon
		private Segmentator segmentator;

		/// <summary>
		/// Opened by Buy License and handed to the Expired window; the constructor swaps in
		/// RegNow's buy URL when that is non-empty.
		/// </summary>
		private string licenseURL = "http://www.toonmaker.example/products/photo-to-cartoon/license.html";
		private string galleryURL = "http://www.toonmaker.example/gallery/index.php?category=5";
		/// <summary>
		/// Passed to License.License.CheckTrial on every photo load.
		/// </summary>
		private int trialContours = 10;

		//Tutorial
		private bool generateTutorial;
		/// <summary>
		/// Reference time for the millisecond stamps written to tutorial.txt.
		/// </summary>
		private DateTime startTime;
		/// <summary>
		/// Fires once, 1000 ms after the form loads, to run the CPU and tutorial prompts.
		/// </summary>
		private System.Windows.Forms.Timer tutorialPromptTimer;
		/// <summary>
		/// Writer for tutorial.txt, opened only when generateTutorial is true and closed in
		/// Photo_Closing.
		/// </summary>
		private TextWriter tw;

		/// <summary>
		/// Sets up licensing, the buy URL and the initial PhotoNotLoaded layout; segmentator stays
		/// null until the first photo loads.
		/// </summary>
		public Photo()
		{
			// All input-recording branches in this form test this flag before touching tw.
			generateTutorial = false;

			//Tutorial
			if (generateTutorial)
			{
				startTime = DateTime.Now;
				tw = new StreamWriter("tutorial.txt");
			}

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// License names and keys are assigned before the first CheckLicense call below.
			License.License.CompanyName = Application.CompanyName;
			License.License.ProductName = Application.ProductName;
			License.License.Key1 = 43;
			License.License.Key2 = 45;
			License.License.Key3 = 47;
			try
			{
				// A valid license disables both License menu items, since there is nothing left to
				// buy or enter.
				if (License.License.CheckLicense())
				{
					mitBuyLicense.Enabled = false;
					mitLicenseNumber.Enabled = false;
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message + " " + e.InnerException.Message);
			}

			// A non-empty buy URL from RegNow overrides the built-in license page.
			RegNow regNow = new RegNow();
			if (regNow.RegNowBuyURL != "")
			{
				licenseURL = regNow.RegNowBuyURL;
			}

			// Starts with only loading enabled.
			state = (int)States.PhotoNotLoaded;
			SetState();

			// No area picked for merging yet.
			merge = new Point(-1, -1);

			// The checkboxes are disabled before Checked is set, so their CheckedChanged handlers
			// skip the change; those handlers call segmentator, which is still null here.
			cbxColor.Enabled = false;
			cbxOutlines.Enabled = false;
			cbxColor.Checked = true;
			cbxOutlines.Checked = false;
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
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Photo));
			this.pbxImage = new System.Windows.Forms.PictureBox();
			this.btnLoadPhoto = new System.Windows.Forms.Button();
			this.ofdLoadImage = new System.Windows.Forms.OpenFileDialog();
			this.trbDetails = new System.Windows.Forms.TrackBar();
			this.rdbSplit = new System.Windows.Forms.RadioButton();
			this.rdbMerge = new System.Windows.Forms.RadioButton();
			this.crdReplaceColor = new System.Windows.Forms.ColorDialog();
			this.btnUndo = new System.Windows.Forms.Button();
			this.btnRedo = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.sfdSaveImage = new System.Windows.Forms.SaveFileDialog();
			this.trbSmooth = new System.Windows.Forms.TrackBar();
			this.rdbReplace = new System.Windows.Forms.RadioButton();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.pbrProgress = new System.Windows.Forms.ProgressBar();
			this.cbxColor = new System.Windows.Forms.CheckBox();
			this.cbxOutlines = new System.Windows.Forms.CheckBox();
			this.pbxPhoto = new System.Windows.Forms.PictureBox();
			this.lblStep1 = new System.Windows.Forms.Label();
			this.lblStep2 = new System.Windows.Forms.Label();
			this.tbxWidth = new System.Windows.Forms.TextBox();
			this.tbxHeight = new System.Windows.Forms.TextBox();
			this.btnPrint = new System.Windows.Forms.Button();
			this.lblWidth = new System.Windows.Forms.Label();
			this.lblHeight = new System.Windows.Forms.Label();
			this.lllTutorial = new System.Windows.Forms.LinkLabel();
			this.lllHelp = new System.Windows.Forms.LinkLabel();
			this.lllExamples = new System.Windows.Forms.LinkLabel();
			this.lblFewerDetails = new System.Windows.Forms.Label();
			this.lblMoreDetails = new System.Windows.Forms.Label();
			this.pnlStep1 = new System.Windows.Forms.Panel();
			this.pnlStep2 = new System.Windows.Forms.Panel();
			this.lblMoreSmooth = new System.Windows.Forms.Label();
			this.lblLessSmooth = new System.Windows.Forms.Label();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuFile = new System.Windows.Forms.MenuItem();
			this.mitLoadPhoto = new System.Windows.Forms.MenuItem();
			this.mitSave = new System.Windows.Forms.MenuItem();
			this.mitPrint = new System.Windows.Forms.MenuItem();
			this.mitExit = new System.Windows.Forms.MenuItem();
			this.menuEdit = new System.Windows.Forms.MenuItem();
			this.mitUndo = new System.Windows.Forms.MenuItem();
			this.mitRedo = new System.Windows.Forms.MenuItem();
			this.menuLicense = new System.Windows.Forms.MenuItem();
			this.mitBuyLicense = new System.Windows.Forms.MenuItem();
			this.mitLicenseNumber = new System.Windows.Forms.MenuItem();
			this.menuHelp = new System.Windows.Forms.MenuItem();
			this.mitHelp = new System.Windows.Forms.MenuItem();
			this.mitTutorial = new System.Windows.Forms.MenuItem();
			this.mitExamles = new System.Windows.Forms.MenuItem();
			this.mitAbout = new System.Windows.Forms.MenuItem();
			this.pdtPrint = new System.Drawing.Printing.PrintDocument();
			this.ppdPrint = new System.Windows.Forms.PrintPreviewDialog();
			this.lblInstructions = new System.Windows.Forms.Label();
			this.tutorialPromptTimer = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.trbDetails)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trbSmooth)).BeginInit();
			this.SuspendLayout();
			// 
			// pbxImage
			// 
			this.pbxImage.BackColor = System.Drawing.SystemColors.Control;
			this.pbxImage.Location = new System.Drawing.Point(336, 8);
			this.pbxImage.Name = "pbxImage";
			this.pbxImage.Size = new System.Drawing.Size(424, 500);
			this.pbxImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbxImage.TabIndex = 12;
			this.pbxImage.TabStop = false;
			this.pbxImage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbxImage_MouseUp);
			this.pbxImage.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbxImage_MouseMove);
			this.pbxImage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbxImage_MouseDown);
			// 
			// btnLoadPhoto
			// 
			this.btnLoadPhoto.Location = new System.Drawing.Point(16, 144);
			this.btnLoadPhoto.Name = "btnLoadPhoto";
			this.btnLoadPhoto.Size = new System.Drawing.Size(120, 24);
			this.btnLoadPhoto.TabIndex = 13;
			this.btnLoadPhoto.Text = "Load Photo";
			this.btnLoadPhoto.Click += new System.EventHandler(this.btnLoadPhoto_Click);
			this.btnLoadPhoto.MouseMove += new System.Windows.Forms.MouseEventHandler(this.btnLoadPhoto_MouseMove);
			this.btnLoadPhoto.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnLoadPhoto_MouseDown);
			// 
			// ofdLoadImage
			// 
			this.ofdLoadImage.Filter = "Image Files|*.jpeg;*.jpg;*.gif;*.tiff;*.bmp;*.png;*.wmf;*.emf";
			// 
			// trbDetails
			// 
			this.trbDetails.BackColor = System.Drawing.Color.WhiteSmoke;
			this.trbDetails.Location = new System.Drawing.Point(96, 216);
			this.trbDetails.Maximum = 7;
			this.trbDetails.Minimum = 3;
			this.trbDetails.Name = "trbDetails";
			this.trbDetails.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.trbDetails.Size = new System.Drawing.Size(128, 45);
			this.trbDetails.TabIndex = 15;
			this.trbDetails.Value = 6;
			this.trbDetails.MouseMove += new System.Windows.Forms.MouseEventHandler(this.trbDetails_MouseMove);
			this.trbDetails.Scroll += new System.EventHandler(this.trbDetails_Scroll);
			this.trbDetails.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trbDetails_MouseDown);
			// 
			// rdbSplit
			// 
			this.rdbSplit.BackColor = System.Drawing.Color.WhiteSmoke;
			this.rdbSplit.Location = new System.Drawing.Point(56, 336);
			this.rdbSplit.Name = "rdbSplit";
			this.rdbSplit.Size = new System.Drawing.Size(56, 24);
			this.rdbSplit.TabIndex = 16;
			this.rdbSplit.Text = "Split";
			this.rdbSplit.CheckedChanged += new System.EventHandler(this.rdbSplit_CheckedChanged);
			this.rdbSplit.MouseMove += new System.Windows.Forms.MouseEventHandler(this.rdbSplit_MouseMove);
			this.rdbSplit.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rdbSplit_MouseDown);
			// 
			// rdbMerge
			// 
			this.rdbMerge.BackColor = System.Drawing.Color.WhiteSmoke;
			this.rdbMerge.Location = new System.Drawing.Point(120, 336);
			this.rdbMerge.Name = "rdbMerge";
			this.rdbMerge.Size = new System.Drawing.Size(64, 24);
			this.rdbMerge.TabIndex = 17;
			this.rdbMerge.Text = "Merge";
			this.rdbMerge.CheckedChanged += new System.EventHandler(this.rdbMerge_CheckedChanged);
			this.rdbMerge.MouseMove += new System.Windows.Forms.MouseEventHandler(this.rdbMerge_MouseMove);
			this.rdbMerge.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rdbMerge_MouseDown);
			// 
			// crdReplaceColor
			// 
			this.crdReplaceColor.AnyColor = true;
			this.crdReplaceColor.FullOpen = true;
			// 
			// btnUndo
			// 
			this.btnUndo.Location = new System.Drawing.Point(168, 144);
			this.btnUndo.Name = "btnUndo";
			this.btnUndo.Size = new System.Drawing.Size(64, 24);
			this.btnUndo.TabIndex = 18;
			this.btnUndo.Text = "Undo";
			this.btnUndo.Click += new System.EventHandler(this.btnUndo_Click);
			this.btnUndo.MouseMove += new System.Windows.Forms.MouseEventHandler(this.btnUndo_MouseMove);
			this.btnUndo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnUndo_MouseDown);
			// 
			// btnRedo
			// 
			this.btnRedo.Location = new System.Drawing.Point(232, 144);
			this.btnRedo.Name = "btnRedo";
			this.btnRedo.Size = new System.Drawing.Size(64, 24);
			this.btnRedo.TabIndex = 19;
			this.btnRedo.Text = "Redo";
			this.btnRedo.Click += new System.EventHandler(this.btnRedo_Click);
			this.btnRedo.MouseMove += new System.Windows.Forms.MouseEventHandler(this.btnRedo_MouseMove);
			this.btnRedo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnRedo_MouseDown);
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(16, 464);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(128, 24);
			this.btnSave.TabIndex = 20;
			this.btnSave.Text = "Save Image";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// sfdSaveImage
			// 
			this.sfdSaveImage.Filter = "Jpeg Files|*.jpg;*.jpeg";
			// 
			// trbSmooth
			// 
			this.trbSmooth.Location = new System.Drawing.Point(96, 416);
			this.trbSmooth.Name = "trbSmooth";
			this.trbSmooth.Size = new System.Drawing.Size(128, 45);
			this.trbSmooth.TabIndex = 23;
			this.trbSmooth.Value = 3;
			this.trbSmooth.Scroll += new System.EventHandler(this.trbSmooth_Scroll);
			// 
			// rdbReplace
			// 
			this.rdbReplace.BackColor = System.Drawing.Color.WhiteSmoke;
			this.rdbReplace.Location = new System.Drawing.Point(192, 336);
			this.rdbReplace.Name = "rdbReplace";
			this.rdbReplace.Size = new System.Drawing.Size(80, 32);
			this.rdbReplace.TabIndex = 24;
			this.rdbReplace.Text = "Replace Color";
			this.rdbReplace.CheckedChanged += new System.EventHandler(this.rdbReplace_CheckedChanged);
			this.rdbReplace.MouseMove += new System.Windows.Forms.MouseEventHandler(this.rdbReplace_MouseMove);
			this.rdbReplace.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rdbReplace_MouseDown);
			// 
			// timer
			// 
			this.timer.Interval = 500;
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// pbrProgress
			// 
			this.pbrProgress.Location = new System.Drawing.Point(168, 512);
			this.pbrProgress.Name = "pbrProgress";
			this.pbrProgress.Size = new System.Drawing.Size(128, 23);
			this.pbrProgress.TabIndex = 25;
			// 
			// cbxColor
			// 
			this.cbxColor.Location = new System.Drawing.Point(104, 384);
			this.cbxColor.Name = "cbxColor";
			this.cbxColor.Size = new System.Drawing.Size(64, 24);
			this.cbxColor.TabIndex = 26;
			this.cbxColor.Text = "Color";
			this.cbxColor.CheckedChanged += new System.EventHandler(this.cbxColor_CheckedChanged);
			this.cbxColor.MouseMove += new System.Windows.Forms.MouseEventHandler(this.cbxColor_MouseMove);
			this.cbxColor.MouseDown += new System.Windows.Forms.MouseEventHandler(this.cbxColor_MouseDown);
			// 
			// cbxOutlines
			// 
			this.cbxOutlines.Location = new System.Drawing.Point(176, 384);
			this.cbxOutlines.Name = "cbxOutlines";
			this.cbxOutlines.Size = new System.Drawing.Size(72, 24);
			this.cbxOutlines.TabIndex = 27;
			this.cbxOutlines.Text = "Outlines";
			this.cbxOutlines.CheckedChanged += new System.EventHandler(this.cbxOutlines_CheckedChanged);
			this.cbxOutlines.MouseMove += new System.Windows.Forms.MouseEventHandler(this.cbxOutlines_MouseMove);
			this.cbxOutlines.MouseDown += new System.Windows.Forms.MouseEventHandler(this.cbxOutlines_MouseDown);
			// 
			// pbxPhoto
			// 
			this.pbxPhoto.Location = new System.Drawing.Point(8, 8);
			this.pbxPhoto.Name = "pbxPhoto";
			this.pbxPhoto.Size = new System.Drawing.Size(144, 128);
			this.pbxPhoto.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbxPhoto.TabIndex = 29;
			this.pbxPhoto.TabStop = false;
			// 
			// lblStep1
			// 
			this.lblStep1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.lblStep1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblStep1.Location = new System.Drawing.Point(128, 184);
			this.lblStep1.Name = "lblStep1";
			this.lblStep1.Size = new System.Drawing.Size(48, 23);
			this.lblStep1.TabIndex = 30;
			this.lblStep1.Text = "Step 1";
			// 
			// lblStep2
			// 
			this.lblStep2.BackColor = System.Drawing.Color.WhiteSmoke;
			this.lblStep2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblStep2.Location = new System.Drawing.Point(128, 296);
			this.lblStep2.Name = "lblStep2";
			this.lblStep2.Size = new System.Drawing.Size(48, 23);
			this.lblStep2.TabIndex = 31;
			this.lblStep2.Text = "Step 2";
			// 
			// tbxWidth
			// 
			this.tbxWidth.Location = new System.Drawing.Point(16, 512);
			this.tbxWidth.Name = "tbxWidth";
			this.tbxWidth.Size = new System.Drawing.Size(64, 20);
			this.tbxWidth.TabIndex = 33;
			this.tbxWidth.Text = "";
			this.tbxWidth.TextChanged += new System.EventHandler(this.tbxWidth_TextChanged);
			// 
			// tbxHeight
			// 
			this.tbxHeight.Location = new System.Drawing.Point(80, 512);
			this.tbxHeight.Name = "tbxHeight";
			this.tbxHeight.Size = new System.Drawing.Size(64, 20);
			this.tbxHeight.TabIndex = 34;
			this.tbxHeight.Text = "";
			this.tbxHeight.TextChanged += new System.EventHandler(this.tbxHeight_TextChanged);
			// 
			// btnPrint
			// 
			this.btnPrint.Location = new System.Drawing.Point(168, 464);
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.Size = new System.Drawing.Size(128, 24);
			this.btnPrint.TabIndex = 35;
			this.btnPrint.Text = "Print Image";
			this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
			// 
			// lblWidth
			// 
			this.lblWidth.Location = new System.Drawing.Point(32, 496);
			this.lblWidth.Name = "lblWidth";
			this.lblWidth.Size = new System.Drawing.Size(40, 16);
			this.lblWidth.TabIndex = 36;
			this.lblWidth.Text = "Width";
			// 
			// lblHeight
			// 
			this.lblHeight.Location = new System.Drawing.Point(104, 496);
			this.lblHeight.Name = "lblHeight";
			this.lblHeight.Size = new System.Drawing.Size(40, 16);
			this.lblHeight.TabIndex = 37;
			this.lblHeight.Text = "Height";
			// 
			// lllTutorial
			// 
			this.lllTutorial.ActiveLinkColor = System.Drawing.Color.Blue;
			this.lllTutorial.LinkColor = System.Drawing.Color.Black;
			this.lllTutorial.Location = new System.Drawing.Point(160, 80);
			this.lllTutorial.Name = "lllTutorial";
			this.lllTutorial.Size = new System.Drawing.Size(144, 23);
			this.lllTutorial.TabIndex = 38;
			this.lllTutorial.TabStop = true;
			this.lllTutorial.Text = "Click here for video tutorial";
			this.lllTutorial.VisitedLinkColor = System.Drawing.Color.Black;
			this.lllTutorial.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lllTutorial_LinkClicked);
			// 
			// lllHelp
			// 
			this.lllHelp.ActiveLinkColor = System.Drawing.Color.Blue;
			this.lllHelp.LinkColor = System.Drawing.Color.Black;
			this.lllHelp.Location = new System.Drawing.Point(160, 96);
			this.lllHelp.Name = "lllHelp";
			this.lllHelp.Size = new System.Drawing.Size(120, 23);
			this.lllHelp.TabIndex = 39;
			this.lllHelp.TabStop = true;
			this.lllHelp.Text = "Click here for help";
			this.lllHelp.VisitedLinkColor = System.Drawing.Color.Black;
			this.lllHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lllHelp_LinkClicked);
			// 
			// lllExamples
			// 
			this.lllExamples.ActiveLinkColor = System.Drawing.Color.Blue;
			this.lllExamples.LinkColor = System.Drawing.Color.Black;
			this.lllExamples.Location = new System.Drawing.Point(160, 112);
			this.lllExamples.Name = "lllExamples";
			this.lllExamples.Size = new System.Drawing.Size(168, 23);
			this.lllExamples.TabIndex = 40;
			this.lllExamples.TabStop = true;
			this.lllExamples.Text = "Example drawings (web)";
			this.lllExamples.VisitedLinkColor = System.Drawing.Color.Black;
			this.lllExamples.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lllExamples_LinkClicked);
			// 
			// lblFewerDetails
			// 
			this.lblFewerDetails.BackColor = System.Drawing.Color.WhiteSmoke;
			this.lblFewerDetails.Location = new System.Drawing.Point(16, 224);
			this.lblFewerDetails.Name = "lblFewerDetails";
			this.lblFewerDetails.Size = new System.Drawing.Size(80, 23);
			this.lblFewerDetails.TabIndex = 38;
			this.lblFewerDetails.Text = "Fewer Details";
			// 
			// lblMoreDetails
			// 
			this.lblMoreDetails.BackColor = System.Drawing.Color.WhiteSmoke;
			this.lblMoreDetails.Location = new System.Drawing.Point(240, 224);
			this.lblMoreDetails.Name = "lblMoreDetails";
			this.lblMoreDetails.Size = new System.Drawing.Size(72, 23);
			this.lblMoreDetails.TabIndex = 39;
			this.lblMoreDetails.Text = "More Details";
			// 
			// pnlStep1
			// 
			this.pnlStep1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.pnlStep1.Location = new System.Drawing.Point(8, 176);
			this.pnlStep1.Name = "pnlStep1";
			this.pnlStep1.Size = new System.Drawing.Size(312, 96);
			this.pnlStep1.TabIndex = 40;
			this.pnlStep1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlStep1_MouseMove);
			// 
			// pnlStep2
			// 
			this.pnlStep2.BackColor = System.Drawing.Color.WhiteSmoke;
			this.pnlStep2.Location = new System.Drawing.Point(8, 280);
			this.pnlStep2.Name = "pnlStep2";
			this.pnlStep2.Size = new System.Drawing.Size(312, 96);
			this.pnlStep2.TabIndex = 41;
			this.pnlStep2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlStep2_MouseMove);
			// 
			// lblMoreSmooth
			// 
			this.lblMoreSmooth.BackColor = System.Drawing.SystemColors.Control;
			this.lblMoreSmooth.Location = new System.Drawing.Point(240, 424);
			this.lblMoreSmooth.Name = "lblMoreSmooth";
			this.lblMoreSmooth.Size = new System.Drawing.Size(72, 23);
			this.lblMoreSmooth.TabIndex = 42;
			this.lblMoreSmooth.Text = "More Smooth";
			// 
			// lblLessSmooth
			// 
			this.lblLessSmooth.BackColor = System.Drawing.SystemColors.Control;
			this.lblLessSmooth.Location = new System.Drawing.Point(16, 424);
			this.lblLessSmooth.Name = "lblLessSmooth";
			this.lblLessSmooth.Size = new System.Drawing.Size(72, 23);
			this.lblLessSmooth.TabIndex = 43;
			this.lblLessSmooth.Text = "Less Smooth";
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuFile,
																					 this.menuEdit,
																					 this.menuLicense,
																					 this.menuHelp});
			// 
			// menuFile
			// 
			this.menuFile.Index = 0;
			this.menuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.mitLoadPhoto,
																					 this.mitSave,
																					 this.mitPrint,
																					 this.mitExit});
			this.menuFile.Text = "File";
			// 
			// mitLoadPhoto
			// 
			this.mitLoadPhoto.Index = 0;
			this.mitLoadPhoto.Text = "Load Photo";
			this.mitLoadPhoto.Click += new System.EventHandler(this.mitLoadPhoto_Click);
			// 
			// mitSave
			// 
			this.mitSave.Index = 1;
			this.mitSave.Text = "Save Image";
			this.mitSave.Click += new System.EventHandler(this.mitSave_Click);
			// 
			// mitPrint
			// 
			this.mitPrint.Index = 2;
			this.mitPrint.Text = "Print Image";
			this.mitPrint.Click += new System.EventHandler(this.mitPrint_Click);
			// 
			// mitExit
			// 
			this.mitExit.Index = 3;
			this.mitExit.Text = "Exit";
			this.mitExit.Click += new System.EventHandler(this.mitExit_Click);
			// 
			// menuEdit
			// 
			this.menuEdit.Index = 1;
			this.menuEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.mitUndo,
																					 this.mitRedo});
			this.menuEdit.Text = "Edit";
			// 
			// mitUndo
			// 
			this.mitUndo.Index = 0;
			this.mitUndo.Text = "Undo";
			this.mitUndo.Click += new System.EventHandler(this.mitUndo_Click);
			// 
			// mitRedo
			// 
			this.mitRedo.Index = 1;
			this.mitRedo.Text = "Redo";
			this.mitRedo.Click += new System.EventHandler(this.mitRedo_Click);
			// 
			// menuLicense
			// 
			this.menuLicense.Index = 2;
			this.menuLicense.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.mitBuyLicense,
																						this.mitLicenseNumber});
			this.menuLicense.Text = "License";
			// 
			// mitBuyLicense
			// 
			this.mitBuyLicense.Index = 0;
			this.mitBuyLicense.Text = "Buy License";
			this.mitBuyLicense.Click += new System.EventHandler(this.mitBuyLicense_Click);
			// 
			// mitLicenseNumber
			// 
			this.mitLicenseNumber.Index = 1;
			this.mitLicenseNumber.Text = "Enter License Number";
			this.mitLicenseNumber.Click += new System.EventHandler(this.mitLicenseNumber_Click);
			// 
			// menuHelp
			// 
			this.menuHelp.Index = 3;
			this.menuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.mitHelp,
																					 this.mitTutorial,
																					 this.mitExamles,
																					 this.mitAbout});
			this.menuHelp.Text = "Help";
			// 
			// mitHelp
			// 
			this.mitHelp.Index = 0;
			this.mitHelp.Text = "Help";
			this.mitHelp.Click += new System.EventHandler(this.mitHelp_Click);
			// 
			// mitTutorial
			// 
			this.mitTutorial.Index = 1;
			this.mitTutorial.Text = "Tutorial";
			this.mitTutorial.Click += new System.EventHandler(this.mitTutorial_Click);
			// 
			// mitExamles
			// 
			this.mitExamles.Index = 2;
			this.mitExamles.Text = "Example Drawings (Web)";
			this.mitExamles.Click += new System.EventHandler(this.mitExamles_Click);
			// 
			// mitAbout
			// 
			this.mitAbout.Index = 3;
			this.mitAbout.Text = "About";
			this.mitAbout.Click += new System.EventHandler(this.mitAbout_Click);
			// 
			// pdtPrint
			// 
			this.pdtPrint.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.pdtPrint_PrintPage);
			// 
			// ppdPrint
			// 
			this.ppdPrint.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.ppdPrint.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.ppdPrint.ClientSize = new System.Drawing.Size(400, 300);
			this.ppdPrint.Document = this.pdtPrint;
			this.ppdPrint.Enabled = true;
			this.ppdPrint.Icon = ((System.Drawing.Icon)(resources.GetObject("ppdPrint.Icon")));
			this.ppdPrint.Location = new System.Drawing.Point(450, 15);
			this.ppdPrint.MinimumSize = new System.Drawing.Size(375, 250);
			this.ppdPrint.Name = "ppdPrint";
			this.ppdPrint.TransparencyKey = System.Drawing.Color.Empty;
			this.ppdPrint.Visible = false;
			// 
			// lblInstructions
			// 
			this.lblInstructions.ForeColor = System.Drawing.Color.MidnightBlue;
			this.lblInstructions.Location = new System.Drawing.Point(160, 16);
			this.lblInstructions.Name = "lblInstructions";
			this.lblInstructions.Size = new System.Drawing.Size(144, 48);
			this.lblInstructions.TabIndex = 44;
			// 
			// tutorialPromptTimer
			// 
			this.tutorialPromptTimer.Interval = 1000;
			this.tutorialPromptTimer.Tick += new System.EventHandler(this.tutorialPromptTimer_Tick);
			// 
			// Photo
			// 
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(792, 545);
			this.Controls.Add(this.pbxImage);
			this.Controls.Add(this.lllExamples);
			this.Controls.Add(this.lblInstructions);
			this.Controls.Add(this.lblLessSmooth);
			this.Controls.Add(this.lblMoreSmooth);
			this.Controls.Add(this.lblMoreDetails);
			this.Controls.Add(this.lblFewerDetails);
			this.Controls.Add(this.lblHeight);
			this.Controls.Add(this.lblWidth);
			this.Controls.Add(this.btnPrint);
			this.Controls.Add(this.tbxHeight);
			this.Controls.Add(this.tbxWidth);
			this.Controls.Add(this.lblStep2);
			this.Controls.Add(this.lblStep1);
			this.Controls.Add(this.pbxPhoto);
			this.Controls.Add(this.cbxOutlines);
			this.Controls.Add(this.cbxColor);
			this.Controls.Add(this.pbrProgress);
			this.Controls.Add(this.rdbReplace);
			this.Controls.Add(this.trbSmooth);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnRedo);
			this.Controls.Add(this.btnUndo);
			this.Controls.Add(this.rdbMerge);
			this.Controls.Add(this.rdbSplit);
			this.Controls.Add(this.trbDetails);
			this.Controls.Add(this.btnLoadPhoto);
			this.Controls.Add(this.pnlStep1);
			this.Controls.Add(this.pnlStep2);
			this.Controls.Add(this.lllHelp);
			this.Controls.Add(this.lllTutorial);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu;
			this.Name = "Photo";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Photo to Cartoon";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Photo_Closing);
			this.Load += new System.EventHandler(this.Photo_Load);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Photo_MouseMove);
			((System.ComponentModel.ISupportInitialize)(this.trbDetails)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trbSmooth)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Runs the message loop on the single-threaded apartment that the Windows Forms
			// dialogs need.
			Application.Run(new Photo());
		}

//States
		private void SetState()
		{
			// Applies the control layout for the current state; callers always assign state first
			// and then call this.
			switch (state)
			{
				// Before any photo exists, every control that would use segmentator is off, so
				// nothing can reach it while it is null.
				case (int)States.PhotoNotLoaded:
					btnLoadPhoto.Enabled = true;
					btnUndo.Enabled = false;
					btnRedo.Enabled = false;
					btnSave.Enabled = false;
					btnPrint.Enabled = false;
					trbDetails.Enabled = false;
					trbSmooth.Enabled = false;
					rdbSplit.Enabled = false;
					rdbMerge.Enabled = false;
					rdbReplace.Enabled = false;
					cbxColor.Enabled = false;
					cbxOutlines.Enabled = false;
					lblStep1.Enabled = false;
					lblStep2.Enabled = false;
					lblFewerDetails.Enabled = false;
					lblMoreDetails.Enabled = false;
					lblLessSmooth.Enabled = false;
					lblMoreSmooth.Enabled = false;
					lblWidth.Enabled = false;
					lblHeight.Enabled = false;
					tbxWidth.Enabled = false;
					tbxHeight.Enabled = false;
					lblInstructions.Text = "Click Load Photo and select a file with photo";
					pbxImage.Enabled = false;
					pbxPhoto.Enabled = false;

					mitLoadPhoto.Enabled = true;
					mitSave.Enabled = false;
					mitPrint.Enabled = false;
					mitUndo.Enabled = false;
					mitRedo.Enabled = false;
					break;
				// Locks every input while the worker runs so no second job or edit can start; undo
				// and redo are switched off directly because the history is mid-change.
				case (int)States.Processing:
					btnLoadPhoto.Enabled = false;
					btnRedo.Enabled = false;
					btnUndo.Enabled = false;
					btnSave.Enabled = false;
					btnPrint.Enabled = false;
					lblStep1.Enabled = false;
					lblStep2.Enabled = false;
					trbDetails.Enabled = false;
					trbSmooth.Enabled = false;
					rdbSplit.Enabled = false;
					rdbMerge.Enabled = false;
					rdbReplace.Enabled = false;
					cbxColor.Enabled = false;
					cbxOutlines.Enabled = false;
					lblFewerDetails.Enabled = false;
					lblMoreDetails.Enabled = false;
					lblLessSmooth.Enabled = false;
					lblMoreSmooth.Enabled = false;
					lblWidth.Enabled = false;
					lblHeight.Enabled = false;
					tbxWidth.Enabled = false;
					tbxHeight.Enabled = false;
					lblInstructions.Text = "Processing... Plese wait";
					pbxImage.Enabled = false;
					pbxPhoto.Enabled = true;

					mitLoadPhoto.Enabled = false;
					mitSave.Enabled = false;
					mitPrint.Enabled = false;
					mitUndo.Enabled = false;
					mitRedo.Enabled = false;
					break;
				// Checked is written before the radios are re-enabled, so arriving from Processing
				// the CheckedChanged handlers see Enabled false and do not re-enter SetState.
				case (int)States.Split:
					rdbSplit.Checked = true;
					rdbMerge.Checked = false;
					rdbReplace.Checked = false;
					btnLoadPhoto.Enabled = true;
					// Undo and redo availability comes from the segmentator's history, not from
					// the mode.
					SetUndoRedo();
					btnSave.Enabled = true;
					btnPrint.Enabled = true;
					trbDetails.Enabled = true;
					trbSmooth.Enabled = true;
					rdbSplit.Enabled = true;
					rdbMerge.Enabled = true;
					rdbReplace.Enabled = true;
					cbxColor.Enabled = true;
					cbxOutlines.Enabled = true;
					lblStep1.Enabled = true;
					lblStep2.Enabled = true;
					lblFewerDetails.Enabled = true;
					lblMoreDetails.Enabled = true;
					lblLessSmooth.Enabled = true;
					lblMoreSmooth.Enabled = true;
					lblWidth.Enabled = true;
					lblHeight.Enabled = true;
					tbxWidth.Enabled = true;
					tbxHeight.Enabled = true;
					lblInstructions.Text = "Adjust detail level or click on the image (on the right) to split an area into multiple areas";
					pbxImage.Enabled = true;
					pbxPhoto.Enabled = true;
	
					mitLoadPhoto.Enabled = true;
					mitSave.Enabled = true;
					mitPrint.Enabled = true;
					break;
				// Waiting for the first area of a merge; the next click on the image picks it.
				case (int)States.MergeFirstSelected:
					rdbSplit.Checked = false;
					rdbMerge.Checked = true;
					rdbReplace.Checked = false;
					btnLoadPhoto.Enabled = true;
					SetUndoRedo();
					btnSave.Enabled = true;
					btnPrint.Enabled = true;
					trbDetails.Enabled = true;
					trbSmooth.Enabled = true;
					rdbSplit.Enabled = true;
					rdbMerge.Enabled = true;
					rdbReplace.Enabled = true;
					cbxColor.Enabled = true;
					cbxOutlines.Enabled = true;
					lblStep1.Enabled = true;
					lblStep2.Enabled = true;
					lblFewerDetails.Enabled = true;
					lblMoreDetails.Enabled = true;
					lblLessSmooth.Enabled = true;
					lblMoreSmooth.Enabled = true;
					lblWidth.Enabled = true;
					lblHeight.Enabled = true;
					tbxWidth.Enabled = true;
					tbxHeight.Enabled = true;
					lblInstructions.Text = "Right-click or left-click on the image to select the first area to be merged";
					pbxImage.Enabled = true;
					pbxPhoto.Enabled = true;
	
					mitLoadPhoto.Enabled = true;
					mitSave.Enabled = true;
					mitPrint.Enabled = true;
					break;
				// A first area is held in merge and highlighted; left-click merges the clicked
				// area into it, right-click picks a different one.
				case (int)States.MergeFirstNotselected:
					rdbSplit.Checked = false;
					rdbMerge.Checked = true;
					rdbReplace.Checked = false;
					btnLoadPhoto.Enabled = true;
					SetUndoRedo();
					btnSave.Enabled = true;
					btnPrint.Enabled = true;
					trbDetails.Enabled = true;
					trbSmooth.Enabled = true;
					rdbSplit.Enabled = true;
					rdbMerge.Enabled = true;
					rdbReplace.Enabled = true;
					cbxColor.Enabled = true;
					cbxOutlines.Enabled = true;
					lblStep1.Enabled = true;
					lblStep2.Enabled = true;
					lblFewerDetails.Enabled = true;
					lblMoreDetails.Enabled = true;
					lblLessSmooth.Enabled = true;
					lblMoreSmooth.Enabled = true;
					lblWidth.Enabled = true;
					lblHeight.Enabled = true;
					tbxWidth.Enabled = true;
					tbxHeight.Enabled = true;
					lblInstructions.Text = "Left-click on the image to merge the area with the first one or right-click to select a different first area";
					pbxImage.Enabled = true;
					pbxPhoto.Enabled = true;
	
					mitLoadPhoto.Enabled = true;
					mitSave.Enabled = true;
					mitPrint.Enabled = true;
					break;
				// The next click opens the colour dialog for the clicked area.
				case (int)States.ReplaceColor:
					rdbSplit.Checked = false;
					rdbMerge.Checked = false;
					rdbReplace.Checked = true;
					btnLoadPhoto.Enabled = true;
					SetUndoRedo();
					btnSave.Enabled = true;
					btnPrint.Enabled = true;
					trbDetails.Enabled = true;
					trbSmooth.Enabled = true;
					rdbSplit.Enabled = true;
					rdbMerge.Enabled = true;
					rdbReplace.Enabled = true;
					cbxColor.Enabled = true;
					cbxOutlines.Enabled = true;
					lblStep1.Enabled = true;
					lblStep2.Enabled = true;
					lblFewerDetails.Enabled = true;
					lblMoreDetails.Enabled = true;
					lblLessSmooth.Enabled = true;
					lblMoreSmooth.Enabled = true;
					lblWidth.Enabled = true;
					lblHeight.Enabled = true;
					tbxWidth.Enabled = true;
					tbxHeight.Enabled = true;
					lblInstructions.Text = "Click on the image to replace color of the area";
					pbxImage.Enabled = true;
					pbxPhoto.Enabled = true;
	
					mitLoadPhoto.Enabled = true;
					mitSave.Enabled = true;
					mitPrint.Enabled = true;
					break;
			}
		}

//Load Photo
		private void btnLoadPhoto_Click(object sender, System.EventArgs e)
		{
			LoadPhoto();
		}

		/// <summary>
		/// Shared by the button and the menu item: gates on license or trial, reads the file, sizes
		/// the thumbnail and main view, builds a new segmentator and queues the Make job.
		/// </summary>
		private void LoadPhoto()
		{
			// Proceeds when either a license is valid or the trial check passes; otherwise only
			// the Expired window appears.
			if (License.License.CheckLicense() || License.License.CheckTrial(trialContours))
			{
				//Selecting File
				if (ofdLoadImage.ShowDialog() == DialogResult.OK)
				{
					//Loading the Photo File
					FileInfo fileInfo = new FileInfo(ofdLoadImage.FileName);
					if (fileInfo.Name != null)
					{
						Bitmap bitmap;
						Image file;
						try
						{
							file = Image.FromFile(fileInfo.FullName);
						}
						catch
						{
							// A file that is no picture is refused here, before a trial is counted.
							try
							{
								file = Image.FromFile(fileInfo.Name);
							}
							catch
							{
								MessageBox.Show(English.NOT_IMAGE_FILE);
								return;
							}
						}
						bitmap = new Bitmap(file);
						file.Dispose();
						// Pictures under 3000 pixels on both sides are kept as they are.
						if (bitmap.Width < 3000 && bitmap.Height < 3000)
						{
							photo = (Bitmap)bitmap.Clone();
						}
						else
						{
							// The smaller ratio makes the longer side 3000; for 6000x4000 it is
							// min(0.5, 0.75) = 0.5, giving 3000x2000.
							float shrink = Math.Min(3000.0f / bitmap.Width, 3000.0f / bitmap.Height);
							photo = new Bitmap((int)(shrink * bitmap.Width), (int)(shrink * bitmap.Height));
							Graphics g = Graphics.FromImage(photo);
							g.DrawImage(bitmap, new Rectangle(0, 0, photo.Width, photo.Height), 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel);
							g.Dispose();
						}
						bitmap.Dispose();
						
						// Fits the thumbnail inside 144x128 keeping aspect ratio; for 3000x2000,
						// thumbnailZoom = min(0.048, 0.064) = 0.048, giving 144x96.
						float thumbnailZoom = Math.Min(144.0f / (float)photo.Width, 128.0f / (float)photo.Height);
						pbxPhoto.Width = (int)(thumbnailZoom * (float)photo.Width);
						pbxPhoto.Height = (int)(thumbnailZoom * (float)photo.Height);
						pbxPhoto.Image = photo;
						
						// Space right of the 320-pixel control column, never less than 480x592, so
						// a small window still gets a usable view.
						float viewWidth = this.ClientSize.Width - 320;
						float viewHeight = this.ClientSize.Height - 8;
						if (viewWidth < 480)
						{
							viewWidth = 480;
						}
						if (viewHeight < 592)
						{
							viewHeight = 592;
						}
						// par is an integer upscale factor for small photos; with a 480x592 area
						// and a 400x300 photo, par = ceil(2144 / 700) = 4, while a 3000x2000 photo
						// gives ceil(0.43) = 1.
						float par = (float)Math.Ceiling(2 * (viewWidth + viewHeight) / (float)(photo.Width + photo.Height));
						// Fits the par-scaled image into the view area; for 400x300 with par 4,
						// zoom = min(480/1600, 592/1200) = 0.3, so the box is 480x360.
						float zoom = Math.Min(viewWidth / (photo.Width * par), viewHeight / (photo.Height * par));

						// The main view stays hidden until timer_Tick has a finished image to
						// show.
						pbxImage.Visible = false;
						pbxImage.Location = new Point(336, 8);
						pbxImage.Width = (int)(zoom * photo.Width * par);
						pbxImage.Height = (int)(zoom * photo.Height * par);

						// Same reset as the constructor, disabled first so no handler runs against
						// the old segmentator.
						cbxColor.Enabled = false;
						cbxOutlines.Enabled = false;
						cbxColor.Checked = true;
						cbxOutlines.Checked = false;

						// Default output is the photo times par; 400x300 with par 4 saves as
						// 1600x1200.
						saveWidth = (int)(photo.Width * par);
						saveHeight = (int)(photo.Height * par);
						tbxWidth.Text = saveWidth.ToString();
						tbxHeight.Text = saveHeight.ToString();

						// A new segmentator replaces the previous one on every load.
						segmentator = new Segmentator(photo, par);
						if (generateTutorial)
						{
							segmentator.generateTutorial = true;
							segmentator.tw = tw;
							segmentator.stringScale = zoom / 2;
						}
						// Each load made while the trial check passes is counted with AddTrial.
						if (License.License.CheckTrial(trialContours))
						{
							License.License.AddTrial();
						}
						// Queues the full build; the worker later ends in Split mode.
						isBusy = true;
						timer.Enabled = true;
						nextState = (int)States.Split;
						action = (int)Actions.Make;
						StartThread();
					}
				}
			}
			else
			{
				// Shown when neither license nor trial allows another load.
				Expired licenseWindow = new Expired(licenseURL);
				licenseWindow.Show();
			}
		}

		/// <summary>
		/// Re-segments at the new detail level on a background thread, keeping the current mode.
		/// </summary>
		private void trbDetails_Scroll(object sender, System.EventArgs e)
		{
			// The Enabled guard keeps programmatic slider moves (Undo and Redo disable the bar
			// first) from starting a job.
			if (trbDetails.Enabled)
			{
				// A pending merge pick returns to the first-area step, so the next click picks the
				// first area again.
				if (state == (int)States.MergeFirstNotselected)
				{
					nextState = (int)States.MergeFirstSelected;
				}
				else
				{
					nextState =	state;
				}
				isBusy = true;
				timer.Enabled = true;
				action = (int)Actions.ChangeDetails;
				// Reflects the history before the job is queued; Processing then keeps undo and
				// redo off until the SetState call at job end refreshes them.
				SetUndoRedo();
				StartThread();
			}
		}

		/// <summary>
		/// Wired to pbxImage.MouseUp; converts the click from box coordinates to image coordinates
		/// and applies the current mode's edit.
		/// </summary>
		private void pbxImage_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Box-to-image scale; with a 480-wide box over a 1600-wide image zoom is 0.3, so a
			// click at (150, 90) maps to (500, 300).
			float zoom = Math.Min((float)pbxImage.Width / (float)pbxImage.Image.Width, (float)pbxImage.Height / (float)pbxImage.Image.Height);
			if (state == (int)States.Split)
			{
				// Split changes the segmentation and UpdateImage redraws it.
				segmentator.Split((int)(e.X / zoom), (int)(e.Y / zoom));
				segmentator.UpdateImage();
			}
			else if (state == (int)States.MergeFirstSelected)
			{
				// Clears any earlier highlight before a new first area is stored.
				if (merge.X != -1)
				{
					segmentator.UnSelect(merge.X, merge.Y);
					segmentator.UpdateImage();
				}
				merge.X = (int)(e.X / zoom);
				merge.Y = (int)(e.Y / zoom);
				segmentator.Select(merge.X, merge.Y);
				// First area is now held, so the next left-click merges into it.
				state = (int)States.MergeFirstNotselected;
				SetState();
			}
			else if (state == (int)States.MergeFirstNotselected)
			{
				// Right-click re-picks the first area instead of merging.
				if (e.Button == System.Windows.Forms.MouseButtons.Right)
				{
					if (merge.X != -1)
					{
						segmentator.UnSelect(merge.X, merge.Y);
						segmentator.UpdateImage();
					}
					merge.X = (int)(e.X / zoom);
					merge.Y = (int)(e.Y / zoom);
					segmentator.Select(merge.X, merge.Y);
				}
				else
				{
					// Merges the clicked area into the first one, redraws, then reselects the
					// first so it stays highlighted for further merges.
					segmentator.Merge(merge.X, merge.Y, (int)(e.X / zoom), (int)(e.Y / zoom));
					segmentator.UpdateImage();
					segmentator.Select(merge.X, merge.Y);
				}
			}
			else if (state == (int)States.ReplaceColor)
			{
				// The dialog opens on the area's current colour, so leaving it unchanged is
				// detectable.
				Color color = segmentator.GetColor((int)(e.X / zoom), (int)(e.Y / zoom));
				crdReplaceColor.Color = color;
				// When slot 0 already holds a colour, shifts custom colours 0–14 into 1–15 and
				// clears slot 0, dropping the last; the new array is assigned back to the dialog.
				if (crdReplaceColor.CustomColors[0] != 0)
				{
					int[] colr = new int[16];
					for (int mic = 14; mic >= 0; mic--)
						colr[(mic + 1)] = crdReplaceColor.CustomColors[mic];
					colr[0] = 0;
					crdReplaceColor.CustomColors = colr;
				}

				crdReplaceColor.ShowDialog();
				// The area is recoloured only when the user picked a different colour.
				if (crdReplaceColor.Color != color)
				{
					segmentator.SetColor(crdReplaceColor.Color, (int)(e.X / zoom), (int)(e.Y / zoom));
				}
				segmentator.UpdateImage();
			}
			// Every mode ends by handing the image field back to the picture box and refreshing
			// undo and redo.
			pbxImage.Image = image;
			SetUndoRedo();
		}

		/// <summary>
		/// Entering merge mode always starts at the first-area step.
		/// </summary>
		private void rdbMerge_CheckedChanged(object sender, System.EventArgs e)
		{
			if (rdbMerge.Enabled && rdbMerge.Checked)
			{
				state = (int)States.MergeFirstSelected;
				SetState();
			}
		}

		/// <summary>
		/// Leaving merge mode removes any first-area highlight before switching to Split.
		/// </summary>
		private void rdbSplit_CheckedChanged(object sender, System.EventArgs e)
		{
			if (rdbSplit.Enabled && rdbSplit.Checked)
			{
				if (state == (int)States.MergeFirstNotselected && merge.X != -1)
				{
					segmentator.UnSelect(merge.X, merge.Y);
					segmentator.UpdateImage();
					image = segmentator.image;
					pbxImage.Image = image;
				}
				state = (int)States.Split;
				SetState();
			}
		}

		/// <summary>
		/// Same highlight cleanup as the Split radio before entering ReplaceColor.
		/// </summary>
		private void rdbReplace_CheckedChanged(object sender, System.EventArgs e)
		{
			if (rdbReplace.Enabled && rdbReplace.Checked)
			{
				if (state == (int)States.MergeFirstNotselected && merge.X != -1)
				{
					segmentator.UnSelect(merge.X, merge.Y);
					segmentator.UpdateImage();
					image = segmentator.image;
					pbxImage.Image = image;
				}
				state = (int)States.ReplaceColor;
				SetState();
			}
		}

		private void btnUndo_Click(object sender, System.EventArgs e)
		{
			Undo();
		}

		/// <summary>
		/// Steps the segmentator back one edit; a return value other than -1 is a detail level to
		/// show on trbDetails.
		/// </summary>
		private void Undo()
		{
			int details = segmentator.Undo();
			segmentator.UpdateImage();
			// An undone step may remove the held first area, so merge returns to the first-area
			// step.
			if (state == (int)States.MergeFirstNotselected)
			{
				state = (int)States.MergeFirstSelected;
				SetState();
			}
			image = segmentator.image;
			pbxImage.Image = image;
			SetUndoRedo();
			if (details != -1)
			{
				// The bar is disabled while Value is written so trbDetails_Scroll's Enabled guard
				// ignores it and no re-segmentation starts.
				trbDetails.Enabled = false;
				trbDetails.Value = details;
				trbDetails.Enabled = true;
			}
		}

		private void btnRedo_Click(object sender, System.EventArgs e)
		{
			Redo();
		}

		/// <summary>
		/// Mirror of Undo, stepping forward in the segmentator's history.
		/// </summary>
		private void Redo()
		{
			int details = segmentator.Redo();
			segmentator.UpdateImage();
			if (state == (int)States.MergeFirstNotselected)
			{
				state = (int)States.MergeFirstSelected;
				SetState();
			}
			image = segmentator.image;
			pbxImage.Image = image;
			SetUndoRedo();
			if (details != -1)
			{
				trbDetails.Enabled = false;
				trbDetails.Value = details;
				trbDetails.Enabled = true;
			}
		}

		/// <summary>
		/// Mirrors the segmentator's Undoable and Redoable onto both the buttons and the Edit menu
		/// items.
		/// </summary>
		private void SetUndoRedo()
		{
			if (segmentator.Undoable())
			{
				btnUndo.Enabled = true;
				mitUndo.Enabled = true;
			}
			else
			{
				btnUndo.Enabled = false;
				mitUndo.Enabled = false;
			}
			if (segmentator.Redoable())
			{
				btnRedo.Enabled = true;
				mitRedo.Enabled = true;
			}
			else
			{
				btnRedo.Enabled = false;
				mitRedo.Enabled = false;
			}
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			Save();
		}

		/// <summary>
		/// Writes the current image as JPEG at saveWidth x saveHeight, with any merge highlight
		/// removed only for the duration of the save.
		/// </summary>
		private void Save()
		{
			// Removes the first-area highlight so it does not appear in the file.
			if (state == (int)States.MergeFirstNotselected && merge.X != -1)
			{
				segmentator.UnSelect(merge.X, merge.Y);
				segmentator.UpdateImage();
				image = segmentator.image;
			}

			Stream myStream;
			System.Drawing.Imaging.ImageCodecInfo myImageCodecInfo; 
			System.Drawing.Imaging.Encoder myEncoder;
			System.Drawing.Imaging.EncoderParameter myEncoderParameter;
			System.Drawing.Imaging.EncoderParameters myEncoderParameters;

			// JPEG at the highest quality setting, 100.
			myImageCodecInfo = GetEncoder(ImageFormat.Jpeg);
			myEncoder = System.Drawing.Imaging.Encoder.Quality;
			myEncoderParameters = new EncoderParameters(1);

			myEncoderParameter = new EncoderParameter(myEncoder, 100L);
			myEncoderParameters.Param[0] = myEncoderParameter;

			if (sfdSaveImage.ShowDialog() == DialogResult.OK)
			{
				// BitmapFile renders at the output size and the stream is closed after writing.
				if ((myStream = sfdSaveImage.OpenFile()) != null)
				{
					Bitmap fileImage = BitmapFile(saveWidth, saveHeight);
					try
					{
						fileImage.Save(myStream, myImageCodecInfo, myEncoderParameters);
					}
					finally
					{
						fileImage.Dispose();
						myStream.Close();
					}
				}
			}

			// Restores the highlight so merge mode continues where it was.
			if (state == (int)States.MergeFirstNotselected && merge.X != -1)
			{
				segmentator.Select(merge.X, merge.Y);
				image = segmentator.image;
			}

		}

		/// <summary>
		/// Renders image onto a white 32-bit canvas of the given size with high-quality
		/// interpolation; e.g. a 1600x1200 image asked for 800x600 is scaled down by half.
		/// </summary>
		public Bitmap BitmapFile(int width, int height)
		{
			Bitmap fileImage = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			Graphics g = Graphics.FromImage(fileImage);
			g.Clear(Color.White);
			g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
			g.DrawImage(image, 0, 0, width, height);
			g.Dispose();
			return fileImage;
		}

		/// <summary>
		/// Re-applies only smoothness; nextState keeps the current mode, including a pending merge
		/// pick.
		/// </summary>
		private void trbSmooth_Scroll(object sender, System.EventArgs e)
		{
			isBusy = true;
			timer.Enabled = true;
			nextState = state;
			action = (int)Actions.ChangeSmoothness;
			StartThread();
		}

		/// <summary>
		/// Returns the codec whose FormatID matches the format's Guid, or null when none does.
		/// </summary>
		private ImageCodecInfo GetEncoder(ImageFormat format)
		{
			ImageCodecInfo[] codecsDec = ImageCodecInfo.GetImageDecoders();

			foreach(ImageCodecInfo codec in codecsDec)
			{
				if (codec.FormatID == format.Guid)
				{
					return codec;
				}
			}
			return null;
		}
		
		//for thread
		delegate void StringParameterDelegate(string value);

		/// <summary>
		/// Switches the UI to Processing, then runs Process on a new thread; the caller must have
		/// set action, nextState and isBusy first.
		/// </summary>
		private void StartThread()
		{
			state = (int)States.Processing;
			SetState();
			Thread myThread = new Thread(new ThreadStart(Process));
			// A background thread does not keep the process alive after the form closes.
			myThread.IsBackground = true;
			myThread.Start();
			//mica oznacava da thread koji ide posle ovog bice pozadinski
		}
		
		/// <summary>
		/// Runs on the worker thread; both level-setting cases follow with SetSmoothness so the
		/// current slider value is applied to the new level.
		/// </summary>
		private void Process()
		{
			lock(stateLock)
			{
			}
			switch (action)
			{
				case (int)Actions.Make:
					segmentator.MakePyramid();
					segmentator.SetLevel(trbDetails.Value);
					segmentator.SetSmoothness(trbSmooth.Value);
					break;
				case (int)Actions.ChangeDetails:
					segmentator.SetLevel(trbDetails.Value);
					segmentator.SetSmoothness(trbSmooth.Value);
					break;
				case (int)Actions.ChangeSmoothness:
					segmentator.SetSmoothness(trbSmooth.Value);
					break;
			}
			// Ready is marshalled to the UI thread, so isBusy is cleared there; a window closed
			// meanwhile has nothing left to tell.
			try
			{
				this.Invoke(new MethodInvoker(this.Ready));
			}
			catch (InvalidOperationException)
			{
			}
		}
		
		/// <summary>
		/// Signals completion; timer_Tick notices on its next tick.
		/// </summary>
		private void Ready()
		{
			isBusy = false;
		}

		/// <summary>
		/// Polls every 500 ms: while busy it animates the progress bar, once done it stops,
		/// collects the new image and enters nextState.
		/// </summary>
		private void timer_Tick(object sender, System.EventArgs e)
		{
			// With default range 0–100 and step 10, the bar climbs 10 ticks (5 s) and wraps to 0.
			if (isBusy)
			{
				//Progress Bar
				if (pbrProgress.Value >= pbrProgress.Maximum)
					pbrProgress.Value = pbrProgress.Minimum;
				else
					pbrProgress.Value += pbrProgress.Step;

				//Tutorial
				if (generateTutorial)
				{
					// Records the progress bar value with the elapsed time.
					DateTime now = DateTime.Now;
					TimeSpan ts = now - startTime;
					tw.WriteLine("12 " + ts.TotalMilliseconds + " " + pbrProgress.Value);
				}
			}
			else
			{
				timer.Enabled = false;
				pbrProgress.Value = 0;

				//Tutorial
				if (generateTutorial)
				{
					DateTime now = DateTime.Now;
					TimeSpan ts = now - startTime;
					tw.WriteLine("12 " + ts.TotalMilliseconds + " " + pbrProgress.Value);
				}

				// Builds the image from the finished segmentation and shows the view hidden at
				// load.
				segmentator.SetImage();
				image = segmentator.GetImage();
				pbxImage.Image = image;
				pbxImage.Visible = true;
				// Only here does the mode leave Processing.
				state = nextState;
				SetState();
			}
		}

		/// <summary>
		/// Toggles colour fill and rebuilds the image; the Enabled guard skips changes made while
		/// disabled, and a held first area is reselected after the rebuild.
		/// </summary>
		private void cbxColor_CheckedChanged(object sender, System.EventArgs e)
		{
			if (cbxColor.Checked && cbxColor.Enabled)
			{
				segmentator.colors = true;
				segmentator.SetImage();
				if (state == (int)States.MergeFirstNotselected && merge.X != -1)
				{
					segmentator.Select(merge.X, merge.Y);
				}
				pbxImage.Image = image;
			}
			else if (cbxColor.Enabled)
			{
				segmentator.colors = false;
				segmentator.SetImage();
				if (state == (int)States.MergeFirstNotselected && merge.X != -1)
				{
					segmentator.Select(merge.X, merge.Y);
				}
				pbxImage.Image = image;
			}
		}

		/// <summary>
		/// Same pattern as cbxColor_CheckedChanged for the outlines flag.
		/// </summary>
		private void cbxOutlines_CheckedChanged(object sender, System.EventArgs e)
		{
			if (cbxOutlines.Checked && cbxOutlines.Enabled)
			{
				segmentator.outlines = true;
				segmentator.SetImage();
				if (state == (int)States.MergeFirstNotselected && merge.X != -1)
				{
					segmentator.Select(merge.X, merge.Y);
				}
				pbxImage.Image = image;
			}
			else if (cbxOutlines.Enabled)
			{
				segmentator.outlines = false;
				segmentator.SetImage();
				if (state == (int)States.MergeFirstNotselected && merge.X != -1)
				{
					segmentator.Select(merge.X, merge.Y);
				}
				pbxImage.Image = image;
			}
		}

		/// <summary>
		/// Opens print preview with any first-area highlight removed, then restores it.
		/// </summary>
		private void btnPrint_Click(object sender, System.EventArgs e)
		{
			//construct picture to print
			if (state == (int)States.MergeFirstNotselected && merge.X != -1)
			{
				segmentator.UnSelect(merge.X, merge.Y);
				segmentator.UpdateImage();
				image = segmentator.image;
			}

			// The preview dialog drives pdtPrint, whose PrintPage handler draws the image.
			ppdPrint.ShowDialog();

			//erase constructed driwing
			if (state == (int)States.MergeFirstNotselected && merge.X != -1)
			{
				segmentator.Select(merge.X, merge.Y);
				image = segmentator.image;
			}
		}
	
		//Print
		private void pdtPrint_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			// Fits the output size onto the default paper, never enlarging beyond saveWidth x
			// saveHeight.
			int width;
			int height;
			// Landscape swaps the paper's width and height.
			if (pdtPrint.PrinterSettings.DefaultPageSettings.Landscape)
			{
				width = pdtPrint.PrinterSettings.DefaultPageSettings.PaperSize.Height;
				height = pdtPrint.PrinterSettings.DefaultPageSettings.PaperSize.Width;
			}
			else
			{
				width = pdtPrint.PrinterSettings.DefaultPageSettings.PaperSize.Width;
				height = pdtPrint.PrinterSettings.DefaultPageSettings.PaperSize.Height;
			}
			//printing
			float zoom = Math.Min((float)width / (float)saveWidth, (float)height / (float)saveHeight);
			if (zoom > 1)
			{
				zoom = 1;
			}
			width = (int)Math.Round(zoom * saveWidth);
			height = (int)Math.Round(zoom * saveHeight);
			Graphics g = e.Graphics;
			// The whole image is scaled into the computed rectangle at the page origin.
			g.DrawImage(image, new Rectangle(0, 0, width, height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);

		}

		private void mitExit_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}

		private void mitLoadPhoto_Click(object sender, System.EventArgs e)
		{
			LoadPhoto();
		}

		/// <summary>
		/// Keeps the height in proportion when the width is typed; the Enabled guard skips writes
		/// made while disabled.
		/// </summary>
		private void tbxWidth_TextChanged(object sender, System.EventArgs e)
		{
			if (tbxWidth.Enabled)
			{
				try
				{
					// Unparseable text is replaced with the last good width; zero or negative
					// falls back to the image width.
					saveWidth = Int32.Parse(tbxWidth.Text);
					if (saveWidth <= 0)
					{
						saveWidth = image.Width;
					}
					// For a 3000x2000 photo and width 1000, height = round(666.7) = 667; tbxHeight
					// is disabled while it is written, so its handler leaves the typed width as it is.
					saveHeight = (int)Math.Round((float)saveWidth * (float)photo.Height / (float)photo.Width);
					tbxHeight.Enabled = false;
					tbxHeight.Text = saveHeight.ToString();
					tbxHeight.Enabled = true;
				}
				catch (FormatException)
				{
					tbxWidth.Text = saveWidth.ToString();
				}
				catch (OverflowException)
				{
					tbxWidth.Text = saveWidth.ToString();
				}
			}
		}

		/// <summary>
		/// Mirror of tbxWidth_TextChanged, deriving width from a typed height.
		/// </summary>
		private void tbxHeight_TextChanged(object sender, System.EventArgs e)
		{
			if (tbxHeight.Enabled)
			{
				try
				{
					saveHeight = Int32.Parse(tbxHeight.Text);
					if (saveHeight <= 0)
					{
						saveHeight = image.Height;
					}
					saveWidth = (int)Math.Round((float)saveHeight * (float)photo.Width / (float)photo.Height);
					tbxWidth.Enabled = false;
					tbxWidth.Text = saveWidth.ToString();
					tbxWidth.Enabled = true;
				}
				catch (FormatException)
				{
					tbxHeight.Text = saveHeight.ToString();
				}
				catch (OverflowException)
				{
					tbxHeight.Text = saveHeight.ToString();
				}
			}
		}

		private void mitSave_Click(object sender, System.EventArgs e)
		{
			Save();
		}

		private void mitPrint_Click(object sender, System.EventArgs e)
		{
			btnPrint_Click(sender, e);
		}

		private void mitUndo_Click(object sender, System.EventArgs e)
		{
			Undo();
		}

		private void mitRedo_Click(object sender, System.EventArgs e)
		{
			Redo();
		}

		/// <summary>
		/// Shows the About window without blocking the main form.
		/// </summary>
		private void mitAbout_Click(object sender, System.EventArgs e)
		{
			About aboutWindow = new About();
			aboutWindow.Show();
		}

		/// <summary>
		/// Opens the buy page through the shell; if that fails, tries IExplore.exe with the URL,
		/// and reports when both fail.
		/// </summary>
		private void mitBuyLicense_Click(object sender, System.EventArgs e)
		{
			try
			{
				System.Diagnostics.Process.Start(licenseURL);
			}
			catch
			{
				try
				{
					System.Diagnostics.ProcessStartInfo browserProcessStartInfo;
					browserProcessStartInfo = new System.Diagnostics.ProcessStartInfo("IExplore.exe");
					browserProcessStartInfo.Arguments = licenseURL;
					System.Diagnostics.Process.Start(browserProcessStartInfo);
				}
				catch
				{
					System.Windows.Forms.MessageBox.Show("Can not open a web browser");
				}
			}
		}

		/// <summary>
		/// Opens the license-number entry window without blocking.
		/// </summary>
		private void mitLicenseNumber_Click(object sender, System.EventArgs e)
		{
			Unlock unlockWindow = new Unlock();
			unlockWindow.Show();
		}

		/// <summary>
		/// Each recorded line is a numeric tag, milliseconds since startTime, then coordinates;
		/// this handler logs form-level mouse moves.
		/// </summary>
		private void Photo_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (generateTutorial)
			{
				DateTime now = DateTime.Now;
				TimeSpan ts = now - startTime;

				tw.WriteLine("1 " + ts.TotalMilliseconds + " " + e.X + " " + e.Y);
			}
		}

		/// <summary>
		/// Flushes and closes the recording file when the window closes.
		/// </summary>
		private void Photo_Closing(object sender, CancelEventArgs e)
		{
			if (generateTutorial)
			{
				tw.Close();
			}
		}

		private void btnLoadPhoto_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (generateTutorial)
			{
				DateTime now = DateTime.Now;
				TimeSpan ts = now - startTime;

				// Adds the control's Location so coordinates share the form's frame with
				// Photo_MouseMove.
				tw.WriteLine("1 " + ts.TotalMilliseconds + " " + (e.X + btnLoadPhoto.Location.X) + " " + (e.Y + btnLoadPhoto.Location.Y));
			}
		}

		private void pnlStep1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (generateTutorial)
			{
				DateTime now = DateTime.Now;
				TimeSpan ts = now - startTime;

				// Panel coordinates are shifted to form coordinates the same way.
				tw.WriteLine("1 " + ts.TotalMilliseconds + " " + (e.X + pnlStep1.Location.X) + " " + (e.Y + pnlStep1.Location.Y));
			}
		}

		private void trbDetails_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (generateTutorial)
			{
				DateTime now = DateTime.Now;
				TimeSpan ts = now - startTime;

				tw.WriteLine("1 " + ts.TotalMilliseconds + " " + (e.X + trbDetails.Location.X) + " " + (e.Y + trbDetails.Location.Y));
			}
		}

		private void rdbSplit_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (generateTutorial)
			{
				DateTime now = DateTime.Now;
				TimeSpan ts = now - startTime;

				tw.WriteLine("1 " + ts.TotalMilliseconds + " " + (e.X + rdbSplit.Location.X) + " " + (e.Y + rdbSplit.Location.Y));
			}
		}

		private void rdbMerge_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (generateTutorial)
			{
				DateTime now = DateTime.Now;
				TimeSpan ts = now - startTime;

				tw.WriteLine("1 " + ts.TotalMilliseconds + " " + (e.X + rdbMerge.Location.X) + " " + (e.Y + rdbMerge.Location.Y));
			}
		}

		private void rdbReplace_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (generateTutorial)
			{
				DateTime now = DateTime.Now;
				TimeSpan ts = now - startTime;

				tw.WriteLine("1 " + ts.TotalMilliseconds + " " + (e.X + rdbReplace.Location.X) + " " + (e.Y + rdbReplace.Location.Y));
			}
		}

		private void pnlStep2_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (generateTutorial)
			{
				DateTime now = DateTime.Now;
				TimeSpan ts = now - startTime;

				tw.WriteLine("1 " + ts.TotalMilliseconds + " " + (e.X + pnlStep2.Location.X) + " " + (e.Y + pnlStep2.Location.Y));
			}
		}

		private void pbxImage_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (generateTutorial)
			{
				DateTime now = DateTime.Now;
				TimeSpan ts = now - startTime;

				// Moves over the main image are logged in form coordinates too.
				tw.WriteLine("1 " + ts.TotalMilliseconds + " " + (e.X + pbxImage.Location.X) + " " + (e.Y + pbxImage.Location.Y));
			}
		}

		private void cbxColor_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (generateTutorial)
			{
				DateTime now = DateTime.Now;
				TimeSpan ts = now - startTime;

				tw.WriteLine("1 " + ts.TotalMilliseconds + " " + (e.X + cbxColor.Location.X) + " " + (e.Y + cbxColor.Location.Y));
			}
		}

		private void cbxOutlines_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (generateTutorial)
			{
				DateTime now = DateTime.Now;
				TimeSpan ts = now - startTime;

				tw.WriteLine("1 " + ts.TotalMilliseconds + " " + (e.X + cbxOutlines.Location.X) + " " + (e.Y + cbxOutlines.Location.Y));
			}
		}

		private void btnUndo_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (generateTutorial)
			{
				DateTime now = DateTime.Now;
				TimeSpan ts = now - startTime;

				tw.WriteLine("1 " + ts.TotalMilliseconds + " " + (e.X + btnUndo.Location.X) + " " + (e.Y + btnUndo.Location.Y));
			}
		}

		private void btnRedo_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (generateTutorial)
			{
				DateTime now = DateTime.Now;
				TimeSpan ts = now - startTime;

				tw.WriteLine("1 " + ts.TotalMilliseconds + " " + (e.X + btnRedo.Location.X) + " " + (e.Y + btnRedo.Location.Y));
			}
		}

		/// <summary>
		/// Left and right presses on the image are written with different tags.
		/// </summary>
		private void pbxImage_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				if (generateTutorial)
				{
					DateTime now = DateTime.Now;
					TimeSpan ts = now - startTime;
					tw.WriteLine("2 " + ts.TotalMilliseconds + " " + (e.X + pbxImage.Location.X) + " " + (e.Y + pbxImage.Location.Y));
				}
			}
			else if (e.Button == MouseButtons.Right)
			{
				if (generateTutorial)
				{
					DateTime now = DateTime.Now;
					TimeSpan ts = now - startTime;
					tw.WriteLine("10 " + ts.TotalMilliseconds + " " + (e.X + pbxImage.Location.X) + " " + (e.Y + pbxImage.Location.Y));
				}
			}
		}

		private void rdbSplit_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (generateTutorial)
			{
				DateTime now = DateTime.Now;
				TimeSpan ts = now - startTime;

				tw.WriteLine("2 " + ts.TotalMilliseconds + " " + (e.X + rdbSplit.Location.X) + " " + (e.Y + rdbSplit.Location.Y));
				// A second line with its own tag marks which mode radio was pressed.
				tw.WriteLine("3 " + ts.TotalMilliseconds);
			}
		}

		private void rdbMerge_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (generateTutorial)
			{
				DateTime now = DateTime.Now;
				TimeSpan ts = now - startTime;

				tw.WriteLine("2 " + ts.TotalMilliseconds + " " + (e.X + rdbMerge.Location.X) + " " + (e.Y + rdbMerge.Location.Y));
				tw.WriteLine("4 " + ts.TotalMilliseconds);
			}
		}

		private void rdbReplace_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (generateTutorial)
			{
				DateTime now = DateTime.Now;
				TimeSpan ts = now - startTime;

				tw.WriteLine("2 " + ts.TotalMilliseconds + " " + (e.X + rdbReplace.Location.X) + " " + (e.Y + rdbReplace.Location.Y));
				tw.WriteLine("5 " + ts.TotalMilliseconds);
			}
		}

		private void cbxColor_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (generateTutorial)
			{
				DateTime now = DateTime.Now;
				TimeSpan ts = now - startTime;

				tw.WriteLine("2 " + ts.TotalMilliseconds + " " + (e.X + cbxColor.Location.X) + " " + (e.Y + cbxColor.Location.Y));

				// MouseDown runs before the click toggles the box, so Checked still holds the
				// state being left.
				if (cbxColor.Checked)
				{
					tw.WriteLine("6 " + ts.TotalMilliseconds);
				}
				else
				{
					tw.WriteLine("7 " + ts.TotalMilliseconds);
				}
			}
		}

		private void cbxOutlines_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (generateTutorial)
			{
				DateTime now = DateTime.Now;
				TimeSpan ts = now - startTime;

				tw.WriteLine("2 " + ts.TotalMilliseconds + " " + (e.X + cbxOutlines.Location.X) + " " + (e.Y + cbxOutlines.Location.Y));

				if (cbxOutlines.Checked)
				{
					tw.WriteLine("9 " + ts.TotalMilliseconds);
				}
				else
				{
					tw.WriteLine("8 " + ts.TotalMilliseconds);
				}
			}
		}

		private void btnUndo_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (generateTutorial)
			{
				DateTime now = DateTime.Now;
				TimeSpan ts = now - startTime;

				tw.WriteLine("2 " + ts.TotalMilliseconds + " " + (e.X + btnUndo.Location.X) + " " + (e.Y + btnUndo.Location.Y));
			}
		}

		private void btnRedo_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (generateTutorial)
			{
				DateTime now = DateTime.Now;
				TimeSpan ts = now - startTime;

				tw.WriteLine("2 " + ts.TotalMilliseconds + " " + (e.X + btnRedo.Location.X) + " " + (e.Y + btnRedo.Location.Y));
			}
		}

		private void btnLoadPhoto_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (generateTutorial)
			{
				DateTime now = DateTime.Now;
				TimeSpan ts = now - startTime;

				tw.WriteLine("2 " + ts.TotalMilliseconds + " " + (e.X + btnLoadPhoto.Location.X) + " " + (e.Y + btnLoadPhoto.Location.Y));

				tw.WriteLine("11 " + ts.TotalMilliseconds);
			}
		}

		private void trbDetails_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (generateTutorial)
			{
				DateTime now = DateTime.Now;
				TimeSpan ts = now - startTime;
				// Records the detail level at the moment the slider is pressed.
				tw.WriteLine("13 " + ts.TotalMilliseconds + " " + trbDetails.Value);
			}
		}

		/// <summary>
		/// Writes Tutorial = 1 under the current user's Software key so the startup prompt is not
		/// shown again, then starts the tutorial.
		/// </summary>
		private void lllTutorial_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			//Add registry entry
			Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\" + this.CompanyName + "\\" + this.ProductName);
			regKey.SetValue("Tutorial", 1);
			regKey.Close();
			Player tutor = new Player();
			tutor.Show();
			tutor.SetMode(Player.Mode.Starting);
		}

		/// <summary>
		/// Starts the tutorial without touching the registry flag.
		/// </summary>
		private void mitTutorial_Click(object sender, System.EventArgs e)
		{
			Player tutor = new Player();
			tutor.Show();
			tutor.SetMode(Player.Mode.Starting);
		}
		
		/// <summary>
		/// Starts the one-shot prompt timer after the form is shown.
		/// </summary>
		private void Photo_Load(object sender, System.EventArgs e)
		{
			//Tutorial check
			tutorialPromptTimer.Start();

			// Sixteen empty custom colours give the shift in pbxImage_MouseUp a known starting
			// list.
			crdReplaceColor.CustomColors = new int[16];
		}

		/// <summary>
		/// Runs once: a slow-CPU check unless already accepted, then the tutorial offer unless
		/// already answered.
		/// </summary>
		private void tutorialPromptTimer_Tick(object sender, System.EventArgs e)
		{
			// Stopped first so the modal prompts below cannot trigger a second tick.
			tutorialPromptTimer.Stop();
			
			//Add registry entry
			Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\" + this.CompanyName + "\\" + this.ProductName);

			// CPU = 1 means the user already accepted a slow processor; the check is skipped.
			int CPU = (int)regKey.GetValue("CPU", 0);
			if (CPU == 0)
			{
				//CPU
				ObjectQuery query = new ObjectQuery("Select * from Win32_Processor");
				ManagementObjectSearcher searcher  = new ManagementObjectSearcher(query);
				ManagementObjectCollection processor = searcher.Get();
				int speed = 0;
				// Takes the fastest reported CurrentClockSpeed across all processors.
				foreach (ManagementObject queryObj in processor)
				{
					string s = queryObj.GetPropertyValue("CurrentClockSpeed").ToString();
					int i = Int32.Parse(s);
					if (i > speed)
						speed = i;
				}
				// Below 800 the user is warned; at or above it nothing is stored, so the query
				// repeats on each launch.
				int minSpeed = 800;
				if (speed < minSpeed)
				{
					SpeedPrompt speedPrompt = new SpeedPrompt();
					speedPrompt.minSpeed = minSpeed;
					speedPrompt.speed = speed;
					speedPrompt.ShowDialog();
					// Reply 1 continues and stores the acceptance; any other reply closes the main
					// form.
					if (speedPrompt.reply == 1)
					{
						regKey.SetValue("CPU", 1);
					}
					else
					{
						regKey.Close();
						this.Close();
						return;
					}
				}
			}

			//Tutorial
			int value = (int)regKey.GetValue("Tutorial", 0);
			// Tutorial = 0 means the offer has not been answered yet.
			if (value == 0)
			{
				TutorialPrompt t = new TutorialPrompt();
				t.ShowDialog();
				// Reply 1 starts the tutorial and reply 2 declines, both storing 1; any other
				// reply leaves 0, so the offer returns next launch.
				if (t.reply == 1)
				{
					Player tutor = new Player();
					tutor.Show();
					tutor.SetMode(Player.Mode.Starting);
					regKey.SetValue("Tutorial", 1);
				}
				else if (t.reply == 2)
				{
					regKey.SetValue("Tutorial", 1);
				}
			}
			regKey.Close();
		}

		/// <summary>
		/// Same shell-then-IExplore.exe fallback as Buy License, for the gallery page.
		/// </summary>
		private void mitExamles_Click(object sender, System.EventArgs e)
		{
			try
			{
				System.Diagnostics.Process.Start(galleryURL);
			}
			catch
			{
				try
				{
					System.Diagnostics.ProcessStartInfo browserProcessStartInfo;
					browserProcessStartInfo = new System.Diagnostics.ProcessStartInfo("IExplore.exe");
					browserProcessStartInfo.Arguments = galleryURL;
					System.Diagnostics.Process.Start(browserProcessStartInfo);
				}
				catch
				{
					System.Windows.Forms.MessageBox.Show("Can not open a web browser");
				}
			}
		}

		/// <summary>
		/// Same gallery-opening fallback as the Help menu item.
		/// </summary>
		private void lllExamples_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				System.Diagnostics.Process.Start(galleryURL);
			}
			catch
			{
				try
				{
					System.Diagnostics.ProcessStartInfo browserProcessStartInfo;
					browserProcessStartInfo = new System.Diagnostics.ProcessStartInfo("IExplore.exe");
					browserProcessStartInfo.Arguments = galleryURL;
					System.Diagnostics.Process.Start(browserProcessStartInfo);
				}
				catch
				{
					System.Windows.Forms.MessageBox.Show("Can not open a web browser");
				}
			}
		}

		/// <summary>
		/// Opens the help window without blocking; the menu item does the same.
		/// </summary>
		private void lllHelp_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Help helpWindow = new Help();
			helpWindow.Show();
		}

		private void mitHelp_Click(object sender, System.EventArgs e)
		{
			Help helpWindow = new Help();
			helpWindow.Show();
		}
	}
}
