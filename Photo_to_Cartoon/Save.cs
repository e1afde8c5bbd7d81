/*
 * Runs the save-and-print dialog. It keeps the width and height boxes in step with the
 * segmentator's aspect ratio. It then stacks the colour, outline and bubble layers from the
 * segmentator on a white bitmap, which it saves, prints or uploads. SetSegmentator must be called
 * before the dialog is useful, because sizes, fallbacks and layers all come from that reference,
 * and the save and print handlers skip their work while it is null. Typing in either size box
 * fires a validator that rewrites the other box, so the two validators feed each other through
 * TextChanged. Saving picks the encoder from the chosen file extension. Sharing writes a temporary
 * JPEG, uploads it in the background and builds a link from the id the server returns, and
 * completion puts the form back to the Ready state.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using CustomGUI;

namespace Photo_to_Cartoon
{
    /// <summary>
    /// The class of form Save which enables the user to save the image and print it.
    /// </summary>
    public partial class Save : Form
    {
        /// <summary>
        /// The state of this form.
        /// </summary>
        public enum State { Ready, Uploading }
        /// <summary>
        /// Holds the last value passed to SetState; the constructor sets it to Ready, so the inputs
        /// start enabled.
        /// </summary>
        public State state = State.Ready;

        /// <summary>
        /// The type of image to share on the Web.
        /// </summary>
        public enum ShareType { Svg, Jpg }
        /// <summary>
        /// The completion callback turns Svg into "svg" and any other value into "jpg" when it
        /// builds the link; btnShare_Click sets Jpg before every upload.
        /// </summary>
        public ShareType shareType = ShareType.Svg;

        /// <summary>
        /// The reference to the class Segmentator that segments the image and creates its vectorizations.
        /// </summary>
        private Segmentation.Segmentator segmentator;

        /// <summary>
        /// The maximum size of the image.
        /// </summary>
        private int maxSize = 5000;

        /// <summary>
        /// The constructor of the class Save.
        /// </summary>
        public Save()
        {
            // Must run first, since the lines below use controls it creates.
            InitializeComponent();

            // Initialize and create GUI.

            SetState(State.Ready);

            // The designer leaves this checkbox unchecked; checking it here locks proportions by
            // default, so the texts set later by SetSegmentator are already tied together.
            this.cbxConstrain.CheckBoxControl.Checked = true;
        }

        /// <summary>
        /// Set the state of this form and update the GUI accordingly.
        /// </summary>
        /// <param name="state">The state of this form.</param>
        public void SetState(State state)
        {
            this.state = state;

            // Update progress bar.
            pbrProgress.Value = 0;

            // Both branches toggle the same controls and the progress bar is enabled only while
            // uploading; btnCancel is in neither list, so the dialog can be closed in either
            // state.
            switch (state)
            {
                case State.Ready:
                    // Update GUI.
                    this.pbrProgress.Enabled = false;
                    this.tbxWidth.Enabled = true;
                    this.tbxHeight.Enabled = true;
                    this.lblWidth.Enabled = true;
                    this.lblHeight.Enabled = true;
                    this.tspConstrain.Enabled = true;
                    this.trbQuality.Enabled = true;
                    this.lblJpeg.Enabled = true;
                    this.lblSmall.Enabled = true;
                    this.lblHigh.Enabled = true;
                    this.btnSave.Enabled = true;
                    this.btnShare.Enabled = true;
                    this.btnPrint.Enabled = true;

                    break;
                // Disables the size boxes, the quality slider and the action buttons, so no save,
                // share or print can start while this state holds.
                case State.Uploading:
                    // Update GUI.
                    this.pbrProgress.Enabled = true;
                    this.tbxWidth.Enabled = false;
                    this.tbxHeight.Enabled = false;
                    this.lblWidth.Enabled = false;
                    this.lblHeight.Enabled = false;
                    this.tspConstrain.Enabled = false;
                    this.trbQuality.Enabled = false;
                    this.lblJpeg.Enabled = false;
                    this.lblSmall.Enabled = false;
                    this.lblHigh.Enabled = false;
                    this.btnSave.Enabled = false;
                    this.btnShare.Enabled = false;
                    this.btnPrint.Enabled = false;
                    break;
            }
        }

        /// <summary>
        /// Set the reference to the class Segmentator that segments the image and creates its vectorizations.
        /// </summary>
        /// <param name="segmentator">The reference to the class Segmentator that segments the image and creates its vectorizations.</param>
        public void SetSegmentator(Segmentation.Segmentator segmentator)
        {
            // Stored before the texts are set, because each text assignment fires its TextChanged
            // validator, which reads this reference for fallbacks and the aspect ratio.
            this.segmentator = segmentator;
            // Invariant culture writes plain digits that GetSize, which also parses with invariant
            // culture, reads back unchanged.
            this.tbxWidth.Text = segmentator.width.ToString(System.Globalization.CultureInfo.InvariantCulture);
            this.tbxHeight.Text = segmentator.height.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Saves the image.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The state of the event.</param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // GetSize leaves an axis at 0 when its box cannot be parsed and no segmentator is set;
            // a zero or negative value makes the guard below skip all work.
            Size size = this.GetSize();

            if ((this.segmentator != null) && (size.Width > 0) && (size.Height > 0))
            {
                // Get data.
                Bitmap imageColor = this.segmentator.GetImage(size.Width, size.Height);
                // Each layer is requested at the output size, and any of them may be null, which
                // the drawing steps below check before use.
                Bitmap imageOutlines = this.segmentator.GetOutlines(size.Width, size.Height);
                Bitmap imageBubbles = this.segmentator.GetBubbles(size.Width, size.Height);

                // Create image.
                Bitmap image = new Bitmap(size.Width, size.Height);
                Graphics graphics = Graphics.FromImage(image);

                // Set the rendering.
                graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                // Draw white background.
                graphics.Clear(Color.White);

                // Draw image.
                if (this.segmentator.showColor && imageColor != null)
                {
                    // Layers stack in call order over the white fill: colour first, outlines over
                    // it, bubbles on top, with transparent parts of each layer showing the ones
                    // below.
                    graphics.DrawImageUnscaled(imageColor, 0, 0);
                }
                if (this.segmentator.showSketch && imageOutlines != null)
                {
                    graphics.DrawImageUnscaled(imageOutlines, 0, 0);
                }

                // Bubbles have no show flag and are drawn whenever they exist.
                if (imageBubbles != null)
                {
                    graphics.DrawImageUnscaled(imageBubbles, 0, 0);
                }
                graphics.Dispose();

                // Save image.
                System.Windows.Forms.DialogResult result = this.sfdSaveImage.ShowDialog(this);
                // Only a confirmed file choice writes the file and closes the dialog; on cancel
                // the bitmaps are still disposed below, and the dialog stays open with its
                // settings.
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    // Get file extension.
                    string extension = System.IO.Path.GetExtension(this.sfdSaveImage.FileName);

                    // Save image in the specified format.
                    System.IO.Stream stream;
                    // The extension of the typed or chosen name decides the format, whatever
                    // filter is selected; lower-casing makes ".JPG" match ".jpg". Any other
                    // extension, including none at all, is written as JPEG, the first format.
                    switch (extension.ToLower())
                    {
                        case ".jpeg":
                        case ".jpg":
                        default:
                            stream = this.sfdSaveImage.OpenFile();
                            if (stream != null)
                            {
                                // The designer limits trbQuality to 30 through 100, so the JPEG
                                // quality given to the encoder always lies in that range.
                                EncoderParameter encoderParameter = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, trbQuality.Value);
                                ImageCodecInfo imageCodecInfo = GetEncoderInfo("image/jpeg");
                                EncoderParameters encoderParameters = new EncoderParameters(1);
                                encoderParameters.Param[0] = encoderParameter;
                                image.Save(stream, imageCodecInfo, encoderParameters);
                                image.Dispose();
                                stream.Close();
                            }
                            break;
                        case ".gif":
                            stream = this.sfdSaveImage.OpenFile();
                            if (stream != null)
                            {
                                image.Save(stream, System.Drawing.Imaging.ImageFormat.Gif);
                                image.Dispose();
                                stream.Close();
                            }
                            break;
                        case ".png":
                            stream = this.sfdSaveImage.OpenFile();
                            if (stream != null)
                            {
                                image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                                image.Dispose();
                                stream.Close();
                            }
                            break;
                        case ".bmp":
                            stream = this.sfdSaveImage.OpenFile();
                            if (stream != null)
                            {
                                image.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
                                image.Dispose();
                                stream.Close();
                            }
                            break;
                        case ".tif":
                        case ".tiff":
                            stream = this.sfdSaveImage.OpenFile();
                            if (stream != null)
                            {
                                image.Save(stream, System.Drawing.Imaging.ImageFormat.Tiff);
                                image.Dispose();
                                stream.Close();
                            }
                            break;
                        case ".svg":
                            // SVG output is built from the segmentator's vector data and the
                            // colorer's brightness, not from the composed bitmap.
                            Svg.StillSvg svg = new Svg.StillSvg(size.Width, size.Height, this.segmentator.colorer.brightness);
                            // Outlines are left out when the fill type is Gray, and fills are
                            // added only when colour is shown and the fill type is not Outlines; a
                            // part left out reaches AddData as null.
                            Svg.Outlines outlines = (this.segmentator.colorer.fillType == Coloring.Colorer.FillType.Gray) ? null : new Svg.Outlines(this.segmentator, false);
                            Svg.Fills fills = (this.segmentator.showColor && (this.segmentator.colorer.fillType != Coloring.Colorer.FillType.Outlines)) ? new Svg.Fills(this.segmentator, false) : null;
                            svg.AddData(outlines, fills, this.segmentator.bubbles, this.segmentator.pyrWidth, this.segmentator.pyrHeight);
                            // Writes by file name rather than through OpenFile, as the raster
                            // branches do.
                            svg.ToFile(this.sfdSaveImage.FileName);
                            break;
                    }

                    // Close does not end this method, so the disposals below still run after a
                    // successful write.
                    this.Close();
                }

                // Dispose.
                if (imageColor != null)
                {
                    imageColor.Dispose();
                }
                if (imageOutlines != null)
                {
                    imageOutlines.Dispose();
                }
                if (imageBubbles != null)
                {
                    imageBubbles.Dispose();
                }
                if (image != null)
                {
                    image.Dispose();
                }
            }
        }

        /// <summary>
        /// Get image encoder information.
        /// </summary>
        /// <param name="mimeType">The mime type.</param>
        /// <returns>An instance of class Format.ImageCodecInfo.</returns>
        private static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            // A linear search over the installed GDI+ encoders with an exact, case-sensitive match
            // on the MIME string; it returns null when nothing matches.
            ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
            for (int i = 0; i < encoders.Length; i++)
            {
                if (encoders[i].MimeType == mimeType)
                {
                    return encoders[i];
                }
            }
            return null;
        }

        /// <summary>
        ///  Validates the width of the image.
        /// </summary>
        private void ValidateWidth()
        {
            // Runs on every edit of the width box. Width is capped at maxSize and, while
            // proportions are locked, height is derived from the source aspect ratio; then both
            // texts are written back, which fires the height box's handler in turn.
            int width = 0;
            int height = 0;

            // Set the width.
            try
            {
                // Only the upper end is capped: 7000 becomes 5000. Text that cannot be parsed,
                // such as an empty box, falls back to the segmentator width, or stays 0 when none
                // is set.
                width = Math.Min(this.maxSize, int.Parse(this.tbxWidth.Text.ToString()));
            }
            catch (Exception)
            {
                if (this.segmentator != null)
                {
                    width = this.segmentator.width;
                }
            }
            // Writing the value back normalises the text, so "0400" becomes "400" and a cleared
            // box shows the fallback at once.
            this.tbxWidth.Text = width.ToString();

            // Set the height.
            try
            {
                // Height is read without the cap, since the code below either keeps it or replaces
                // it.
                height = int.Parse(this.tbxHeight.Text.ToString());
            }
            catch (Exception)
            {
                if (this.segmentator != null)
                {
                    height = this.segmentator.height;
                }
            }

            // Correct the height if applicable.
            if (this.cbxConstrain.CheckBoxControl.Checked && (this.segmentator != null))
            {
                // Example: an 800x600 source and width 400 give round(400*600/800) = 300.
                int temp = (int)Math.Round((double)width * (double)this.segmentator.height / this.segmentator.width);

                // Tolerance of 2: with width 401, temp is round(300.75) = 301, and a height of 300
                // is kept. This lets rounding differences stand, so this handler and
                // ValidateHeight settle instead of nudging each other's values.
                if (Math.Abs(temp - height) > 2)
                {
                    height = temp;
                }
            }

            // Setting this text fires ValidateHeight, which derives width back from this height,
            // and its own tolerance keeps the width just typed.
            this.tbxHeight.Text = height.ToString();
        }

        /// <summary>
        /// Validates the height of the image.
        /// </summary>
        private void ValidateHeight()
        {
            int width = 0;
            int height = 0;

            // Set the height.
            try
            {
                // Mirrors ValidateWidth with the roles swapped: height is capped at maxSize, parse
                // failures fall back to the segmentator height, and width follows height while
                // proportions are locked.
                height = Math.Min(this.maxSize, int.Parse(this.tbxHeight.Text.ToString()));
            }
            catch (Exception)
            {
                if (this.segmentator != null)
                {
                    height = this.segmentator.height;
                }
            }
            this.tbxHeight.Text = height.ToString();

            //Set the width.
            try
            {
                width = int.Parse(this.tbxWidth.Text.ToString());
            }
            catch (Exception)
            {
                if (this.segmentator != null)
                {
                    width = this.segmentator.width;
                }
            }

            // Correct the width if applicable.
            if (this.cbxConstrain.CheckBoxControl.Checked && (this.segmentator != null))
            {
                // Example: an 800x600 source and height 300 give round(300*800/600) = 400.
                int temp = (int)Math.Round((double)height * (double)this.segmentator.width / this.segmentator.height);

                // The same 2-pixel tolerance lets a width that differs only by rounding stay as
                // typed.
                if (Math.Abs(temp - width) > 2)
                {
                    width = temp;
                }
            }

            // Setting this text fires ValidateWidth in turn.
            this.tbxWidth.Text = width.ToString();
        }

        /// <summary>
        /// Gets the size of the image.
        /// </summary>
        /// <returns>The size of the image.</returns>
        private Size GetSize()
        {
            // Unlike the validators, this parses with invariant culture and applies no cap. On
            // failure each axis falls back to the segmentator size on its own, and with no
            // segmentator that axis stays 0, which callers take as nothing to do.
            Size size = new Size(0, 0);

            // Get the size.
            try
            {
                size.Width = int.Parse(this.tbxWidth.Text.ToString(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                if (this.segmentator != null)
                {
                    size.Width = this.segmentator.width;
                }
            }

            try
            {
                size.Height = int.Parse(this.tbxHeight.Text.ToString(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                if (this.segmentator != null)
                {
                    size.Height = this.segmentator.height;
                }
            }

            return size;
        }


        /// <summary>
        /// Cancels the dialog.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The state of the event.</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Shows the preview of this image.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The state of the event.</param>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            // Opens the preview of pdtPrint; the preview, and any printing started from it, raises
            // pdtPrint_PrintPage to render the page.
            this.ppdPrint.ShowDialog(this);
        }

        /// <summary>
        /// Prints the image.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The state of the event.</param>
        private void pdtPrint_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // Get size.
            Size size = this.GetSize();

            // Draws from the page origin at the size in the boxes, and uses only the colour and
            // sketch layers, so bubbles do not appear on the printed page.
            if ((this.segmentator != null) && (size.Width > 0) && (size.Height > 0))
            {
                // Get data.
                Bitmap imageColor = this.segmentator.GetImage(size.Width, size.Height);
                Bitmap imageOutlines = this.segmentator.GetOutlines(size.Width, size.Height);

                // Print image.
                Graphics graphics = e.Graphics;

                // Draw white background.
                graphics.Clear(Color.White);

                // Draw image.
                if (this.segmentator.showColor && imageColor != null)
                {
                    graphics.DrawImageUnscaled(imageColor, 0, 0);
                }

                // Draw sketch.
                if (this.segmentator.showSketch && imageOutlines != null)
                {
                    graphics.DrawImageUnscaled(imageOutlines, 0, 0);
                }

                // Dispose the layers; the graphics belongs to the print controller.
                if (imageColor != null)
                {
                    imageColor.Dispose();
                }
                if (imageOutlines != null)
                {
                    imageOutlines.Dispose();
                }
            }
        }

        /// <summary>
        /// Updates the size of the image.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The state of the event.</param>
        private void tbxHeight_TextChanged(object sender, EventArgs e)
        {
            this.ValidateHeight();
        }

        /// <summary>
        /// Updates the size of the image.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The state of the event.</param>
        private void tbxWidth_TextChanged(object sender, EventArgs e)
        {
            this.ValidateWidth();
        }

        /// <summary>
        /// Turns on the size constrainment.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The state of the event.</param>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            // The text button toggles the checkbox in code. Turning the lock on re-derives height
            // from the current width at once, and turning it off leaves both values as they are.
            if (this.cbxConstrain.CheckBoxControl.Checked)
            {
                this.cbxConstrain.CheckBoxControl.Checked = false;
            }
            else
            {
                this.cbxConstrain.CheckBoxControl.Checked = true;
                this.ValidateWidth();
            }
        }

        /// <summary>
        /// Updates the size of the image.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The state of the event.</param>
        private void cbxConstrain_MouseUp(object sender, MouseEventArgs e)
        {
            // This runs after the click has already toggled the box, so Checked holds the new
            // value, and only a switch to locked needs height re-derived.
            if (this.cbxConstrain.CheckBoxControl.Checked)
            {
                this.ValidateWidth();
            }
        }

        /// <summary>
        /// Shares the image online.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The state of the event.</param>
        private void btnShare_Click(object sender, EventArgs e)
        {
            // Sharing uses the segmentator's own size, not the size boxes, so the uploaded picture
            // matches the width and height that the completion callback puts into the link.
            Size size = new Size(this.segmentator.width, this.segmentator.height);
            if ((this.segmentator != null) && (size.Width > 0) && (size.Height > 0))
            {
                // Set path.
                string path = Path.GetTempPath() + Guid.NewGuid().ToString();

                // Set share type.
                this.shareType = Save.ShareType.Jpg;

                // The file goes into the user's temp folder under a new GUID name, so repeated
                // shares do not overwrite one another.
                path += ".jpg";

                // Get data.
                Bitmap imageColor = this.segmentator.GetImage(size.Width, size.Height);
                Bitmap imageOutlines = this.segmentator.GetOutlines(size.Width, size.Height);
                Bitmap imageBubbles = this.segmentator.GetBubbles(size.Width, size.Height);

                // Create image.
                Bitmap image = new Bitmap(size.Width, size.Height);
                Graphics graphics = Graphics.FromImage(image);

                // Set the rendering.
                graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                // Draw white background.
                graphics.Clear(Color.White);

                // Draw image.
                if (this.segmentator.showColor && imageColor != null)
                {
                    // The same layer order over the same white fill as the saved image.
                    graphics.DrawImageUnscaled(imageColor, 0, 0);
                }
                if (this.segmentator.showSketch && imageOutlines != null)
                {
                    graphics.DrawImageUnscaled(imageOutlines, 0, 0);
                }
                if (imageBubbles != null)
                {
                    graphics.DrawImageUnscaled(imageBubbles, 0, 0);
                }
                graphics.Dispose();
                if (imageColor != null)
                {
                    imageColor.Dispose();
                }
                if (imageOutlines != null)
                {
                    imageOutlines.Dispose();
                }
                if (imageBubbles != null)
                {
                    imageBubbles.Dispose();
                }

                EncoderParameter encoderParameter = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (byte)60);
                ImageCodecInfo imageCodecInfo = GetEncoderInfo("image/jpeg");
                EncoderParameters encoderParameters = new EncoderParameters(1);
                encoderParameters.Param[0] = encoderParameter;

                image.Save(path, System.Drawing.Imaging.ImageFormat.Jpeg);
                image.Dispose();

                // Send image.
                WebClient webClient = new WebClient();
                webClient.Encoding = System.Text.Encoding.UTF8;
                webClient.QueryString.Add("source", "PhotoToCartoon7.0");

                // Both handlers are attached before UploadFileAsync starts, so no event is missed.
                // Because the upload starts on the UI thread, WebClient raises these events
                // through that thread's synchronization context, and the callbacks can touch
                // controls directly.
                webClient.UploadProgressChanged += new UploadProgressChangedEventHandler(this.UploadProgressCallback);
                webClient.UploadFileCompleted += new UploadFileCompletedEventHandler(this.UploadFileCompletedCallback);
                // Returns at once; the POST of the temp file runs in the background and ends in
                // UploadFileCompletedCallback.
                // The temp file's path is the upload's token, so the completion callback deletes it.
                this.SetState(Save.State.Uploading);
                webClient.UploadFileAsync(new Uri("http://share.example/upload/photo-to-cartoon-7-picture.php"), "POST", path, path);

            }
        }

        /// <summary>
        /// Reacts on completed image uploading.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The arguments of the event.</param>
        public void UploadFileCompletedCallback(object sender, UploadFileCompletedEventArgs e)
        {
            // Set state.
            this.SetState(Save.State.Ready);
            ((WebClient)sender).Dispose();
            File.Delete((string)e.UserState);

            // Get id.
            try
            {
                // State has already gone back to Ready, so the inputs are enabled again whether or
                // not an id can be read. Reading e.Result throws when the upload failed or was
                // cancelled, and that case lands in the catch below.
                string stringId = System.Text.Encoding.UTF8.GetString(e.Result, 0, e.Result.Length);

                int id;
                // Any reply body that is not a bare integer counts as a failed upload.
                if (int.TryParse(stringId, out id))
                {
                    Share share = new Share();
                    string shareTypeString = (this.shareType == Save.ShareType.Svg) ? "svg" : "jpg";
                    // The link carries the type folder, the id text exactly as the server sent it,
                    // and the segmentator's size, the same size btnShare_Click uploaded.
                    string url = "http://share.example/phc/share/pictures/" + shareTypeString + "/?version=7&id=" + stringId + "&width=" + this.segmentator.width + "&height=" + this.segmentator.height;
                    share.SetText("\n\n" + English.SHARE_PICTURE_LINK(url));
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

        /// <summary>
        /// Updates the progress bar.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The arguments of the event.</param>
        private void UploadProgressCallback(object sender, UploadProgressChangedEventArgs e)
        {
            // ProgressPercentage runs from 0 to 100 and is written straight to the bar, whose
            // range the designer leaves at the default of 0 to 100.
            this.pbrProgress.Value = e.ProgressPercentage;
        }
    }
}
