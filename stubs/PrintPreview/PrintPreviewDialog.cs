/*
 * Stand-in for the Print button of Mono's print preview window, which only writes "do print here"
 * to the console: the same window, whose Print button prints the previewed document to the
 * default printer. (.NET's own window has no such tool bar and prints by itself.) Mono's printer
 * page draws pictures in points (1/72 inch) where the page's unit is 1/100 inch, so the page is
 * scaled by 72/100 for the pictures, which are all that Photo's page draws.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace PrintPreview
{
	/// <summary>
	/// Print preview window that prints from its Print button under Mono too.
	/// </summary>
	public class PrintPreviewDialog : System.Windows.Forms.PrintPreviewDialog
	{
		public PrintPreviewDialog()
		{
			foreach (Control control in Controls)
			{
				ToolBar toolBar = control as ToolBar;
				if (toolBar != null)
					toolBar.ButtonClick += new ToolBarButtonClickEventHandler(toolBar_ButtonClick);
			}
		}

		/// <summary>
		/// Mono's tool bar tags its Print button 0. Mono's preview leaves its own preview controller
		/// on the document, so the page is printed through a standard one, as before the preview.
		/// </summary>
		private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			if (e.Button.Tag is int && (int)e.Button.Tag == 0 && Document != null)
			{
				PrintController preview = Document.PrintController;
				Document.PrintController = new PictureController();
				Document.Print();
				Document.PrintController = preview;
			}
		}

		/// <summary>
		/// Prints to the printer, drawing pictures at the page's unit.
		/// </summary>
		private class PictureController : StandardPrintController
		{
			public override Graphics OnStartPage(PrintDocument document, PrintPageEventArgs e)
			{
				Graphics g = base.OnStartPage(document, e);
				g.ScaleTransform(72f / 100f, 72f / 100f);
				return g;
			}
		}
	}
}
