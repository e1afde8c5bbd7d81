using System.Collections;

namespace Photo_to_Cartoon
{
	public class English
	{
		/// <summary>
		/// Cant open browser message.
		/// </summary>
		/// <param name="url">URL.</param>
		public static string CANT_OPEN_BROWSER(string url)
		{
			return "Can not open a web browser. Please open a browser window manually and navigate to " + url;
		}
		/// <summary>
		/// Diplays trial expired messsage.
		/// </summary>
		public static string EXPIRED(string url) { return "Your trial version has expired. Please visit " + url + " for a full license."; }

		/// <summary>
		/// Diplays slow cpu message.
		/// </summary>
		public static string SPEED(int speed, int minSpeed) { return "Your computer's processor speed " + speed + " MHz does not meet minimum requirement for this software (" + minSpeed + " MHz). Performance will be poor, but it may still work. Continue anyway? "; }

        /// <summary>
        /// IMAGE_SIZE
        /// </summary>
        /// <returns>The size.</returns>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        /// <param name="webcam">If set to <c>true</c> webcam.</param>
        public static string IMAGE_SIZE(int width, int height, bool webcam)
        {
            if (webcam)
            {
                return 
                    "This webcam snapshot has a width of " + width + " pixels and a height of " + height
                    + " pixels. The recommended resolution is at least 1000 pixels by 1000 pixels. Most webcams are low resolution. Use high-resolution regular camera photos for best results. Please click Ok to cartoonize this photo.";
            }
            return 
                    "This photo has a width of " + width + " pixels and a height of " + height 
                    + " pixels. For best results, use high resolution images. The recommended photo size is at least 1000 pixels by 1000 pixels. Please click Ok to cartoonize this photo.";
        }

        
		public static string TOO_MANY_OUTLINES_FOR_ANIMATION(int count, int maxCount)
		{
			return "There are " + count + " outlines in this cartoon. This number should be at most " 
				+ maxCount + " for animation. Please use the Fewer - More Outlines slider (Step 1) to reduce the number of outlines.";
		}

		public static string TOO_MANY_COLORS_FOR_ANIMATION(int count, int maxCount)
		{
			return "There are " + count + " color areas in this cartoon. This number should be at most " 
				+ maxCount + " for animation. Please use the Fewer - More Colors slider (Step 2) to reduce the number of colors.";
		}

		public static ArrayList ANIMATION_TEXT = new ArrayList { "REPLACE WITH YOUR TEXT", "OR DELETE THIS TEXT" };


		/// <summary>
		/// Shows link for  animation.
		/// </summary>
		public static string SHARE_ANIMATION_LINK(string linkFb, string linkSvg)
		{
			return "To share on Facebook or to place on your website, please click here: "
				+ linkFb + "\nTo place on your website (optimized for mobile devices), use this link: " + linkSvg;
		}


		/// <summary>
		/// Shows link for cartoon and drawing
		/// </summary>
		public static string SHARE_PICTURE_LINK(string link)
		{
			return "To share online, please click here: "
				+ link + "\nor copy and paste this link into your browser.";
		}

		/// <summary>
		/// Cartoonize prompt
		/// </summary>
		public static string LOAD_PHOTO = "Please click Load Photo and select a file with photo to start.";

		/// <summary>
		/// Status drawing
		/// </summary>
		public static string DRAWING = "Drawing... Please wait";
		/// <summary>
		/// Status coloring
		/// </summary>
		public static string COLORING = "Coloring... Please wait";
		/// <summary>
		/// Cartoonize fails because of unsupported file type.
		/// </summary>
		public static string NOT_IMAGE_FILE = "This is not a valid image file";
		/// <summary>
		/// Msg describing the order of the cartoonizing steps.
		/// </summary>
		public static string STEPS = "Adjust the outlines slider first, the colors slider second and edit the image if necessary. Finally, set the drawing style.";
		/// <summary>
		/// Msg for splitting area.
		/// </summary>
		public static string SPLIT = "Click on the image (on the right) to split an area into multiple areas or switch into another mode (Merge, Despeckle or Replace Color) for other types of editing.";
		/// <summary>
		/// Msg for merging areas. 1st step.
		/// </summary>
		public static string MERGE_FIRST_NOT_SELECTED = "Right-click or left-click on the image to select the first area to be merged.";
		/// <summary>
		/// Msg for merging areas. 2nd step.
		/// </summary>
		public static string MERGE_FIRST_SELECTED = "Left-click on the image to merge the area with the first one or right-click to select a different first area.";
		/// <summary>
		/// Msg for replacing area color. 
		/// </summary>
		public static string REPLACE_COLOR = "Click on the image to replace the color of the area.";
		/// <summary>
		/// Msg for despeckling area.
		/// </summary>
		public static string DESPECKLE = "Click on an area to remove small speckles within it, if any.";
		/// <summary>
		/// Msg if the license number is invalid.
		/// </summary>
		public static string WRONG_LICENSE = "Wrong license number";

		/// <summary>
		/// Msg if save failed due to connection.
		/// </summary>
		public static string UPLOAD_FAILED = "Upload failed. Please check your internet connection or try again later.";

		/// <summary>
		/// Msg to edit outlines by drawing.
		/// </summary>
		public static string DRAW = "Draw lines to add additional outlines (zoom in into the image if necessary) or switch into the Eraser mode to erase outlines.";
		/// <summary>
		/// Msg to edit outlines by erasing.
		/// </summary>
		public static string ERASE = "Erase unneeded outlines in the image. Adjust the eraser size if necessary.";
		/// <summary>
		/// Msg to select the drawing style.
		/// </summary>
		public static string COLOR_STYLE = "Select the drawing style from the list and adjust the brightness if needed. The outline style can be changed by selecting Style, Outline Style from the main menu.";
		/// <summary>
		/// Msg to alter outline appearence.
		/// </summary>
		public static string OUTLINE_STYLE = "Adjust the outline width, spacing, and color.";
		/// <summary>
		/// To add bubble texts.
		/// </summary>
		public static string BUBBLE_ADD = "Click Add to add a speech bubble.";
		/// <summary>
		/// To edit bubble texts.
		/// </summary>
		public static string BUBBLE_EDIT = "Move and resize the bubble with the mouse, change bubble shape, text and text font with the controls on the left. Click Delete to delete the bubble.";
		/// <summary>
		/// About text.
		/// </summary>
		public static string ABOUT = "All Rights Reserved\nCopyright (C) 2006-2014 Bluefield Imaging Ltd. \nwww.bluefieldimaging.example";

	}
}
