/*
 * The help window of Help > Help and the help link: how the steps and the editing modes of the main
 * window are used, and Close.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Photo_to_Cartoon
{
	/// <summary>
	/// Help window.
	/// </summary>
	public class Help : System.Windows.Forms.Form
	{
		/// <summary>
		/// The help text is fixed in InitializeComponent and nothing here changes it later.
		/// </summary>
		private System.Windows.Forms.Label lblHelp;
		private System.Windows.Forms.Button btnClose;
		/// <summary>
		/// No component is ever added to this container in the code shown, so it stays null.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Help()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only a call with disposing true frees the container; base.Dispose runs in both
			// cases.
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
			this.lblHelp = new System.Windows.Forms.Label();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblHelp
			// 
			this.lblHelp.Location = new System.Drawing.Point(16, 16);
			this.lblHelp.Name = "lblHelp";
			this.lblHelp.Size = new System.Drawing.Size(448, 264);
			this.lblHelp.TabIndex = 0;
			this.lblHelp.Text = "Click Load Photo and select a file with a photo. The cartoon appears on the right.\n\n" +
				"Step 1: move the Fewer Details - More Details slider to make fewer or more areas of colour.\n\n" +
				"Step 2: move the Less Smooth - More Smooth slider to make the area boundaries rougher or smoother.\n\n" +
				"Then click on the cartoon to edit it in the selected mode:\n" +
				"Split - the area under the click is split into smaller areas.\n" +
				"Merge - the first click selects an area (blue border); each later left click merges the clicked area into it; a right click selects a different first area.\n" +
				"Replace Color - pick a new colour for the clicked area.\n\n" +
				"Color and Outlines switch the flat colours and the photo's outlines on or off. Undo and Redo take back or repeat changes.\n\n" +
				"Set Width and Height, then click Save Image to save the cartoon as a JPEG file or Print Image to print it.";
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(384, 288);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(80, 24);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// Help
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(480, 324);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.lblHelp);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Help";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Help";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The Escape key reaches the same close, since btnClose is the CancelButton and carries
		/// DialogResult Cancel.
		/// </summary>
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
