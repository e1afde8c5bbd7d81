/*
 * Holds one recorded tutorial as parallel arrays, where index i of every array describes the same
 * step: its time, pointer position, left or right click, prompt number and highlight rectangle.
 * The second constructor fills these arrays from the older plain-text recordings.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing;

namespace Tutorial
{
	/// <summary>
	/// Serializable object to hold the tutorial data.
	/// </summary>
	[Serializable]
	public class DataSerializable
	{
		public int[] times;
		public Rectangle[] rectangles;
		public Point[] coords;
		public bool[] lclicks;
		public bool[] rclicks;
		public short[] prompts;

		public DataSerializable()
		{
		}
		/// <summary>
		/// This preserves the old style tutorial file format,
		/// which was a plain text file with Events delimited 
		/// by newline chars and parameters by spaces.
		/// </summary>
		public DataSerializable(StreamReader streamReader)
		{
			string[] events;
			string[] param;
			int i;

			// Get all the data at once.
			string data = streamReader.ReadToEnd();

			// Each line is one step. A blank line, such as the one after a trailing newline, keeps
			// its slot with default values: time 0, point (0,0), no clicks, prompt 0 and an empty
			// rectangle.
			events = data.Split('\n');
			times = new int[events.Length];
			rectangles = new Rectangle[events.Length];
			coords = new Point[events.Length];
			lclicks = new bool[events.Length];
			rclicks = new bool[events.Length];
			prompts = new short[events.Length];

			for (i = 0; i < events.Length; i++)
			{
				if(events[i] != null && events[i] != "")
				{
					// Fields are separated by spaces: time, x, y, click code (1 for left, 2 for
					// right, anything else for no click) and prompt, then four rectangle values.
					// Lines with five to eight fields get an empty rectangle, and fewer than five
					// fields or a non-number throws.
					param = events[i].Split(' ');
					times[i] = Int32.Parse(param[0]);
					coords[i] = new Point(
						Int32.Parse(param[1]), 
						Int32.Parse(param[2]));
					// set the click type.
					if (param[3] == "1")
					{
						lclicks[i] = true;
					}
					else
					{
						lclicks[i] = false;
					}

					if (param[3] == "2")
					{
						rclicks[i] = true;
					}
					else
					{
						rclicks[i] = false;
					}
					// rectangle 5, 6, 7 and 8 will be in later versions only.
					prompts[i] = Int16.Parse(param[4]);
					if (param.Length >= 9)  // get prompting rectangle if there is one
					{
						rectangles[i] = new Rectangle(
							Int32.Parse(param[5]), 
							Int32.Parse(param[6]), 
							Int32.Parse(param[7]), 
							Int32.Parse(param[8])
							);
					}
					else
					{
						rectangles[i] = new Rectangle(0, 0, 0, 0);
					}
				}
			}
		}
	}
}
