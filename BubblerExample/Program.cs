/*
 * Example for Bubbler.Shape: draws the bubble outline of every letter, with its text rectangle
 * dashed inside it, into one sheet bubbles.png in the folder given as the argument (default
 * bin/examples). Each row holds a letter group: the plain shape, its vertical mirror, its
 * horizontal mirror and both mirrors; the plain oval is alone in the last row.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using Bubbler;

namespace BubblerExample
{
	class Program
	{
		static void Main(string[] args)
		{
			string folder = args.Length > 0 ? args[0] : "bin/examples";
			Directory.CreateDirectory(folder);
			int cell = 160;
			Bitmap bitmap = new Bitmap(4 * cell, 7 * cell);
			Graphics graphics = Graphics.FromImage(bitmap);
			graphics.Clear(Color.White);
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			Font font = new Font(FontFamily.GenericSansSerif, 10);

			int n = 0;
			foreach (Shape.Letter letter in Enum.GetValues(typeof(Shape.Letter)))
			{
				if (letter == Shape.Letter.o) { continue; }
				Draw(graphics, new Shape(letter), letter, (n % 4) * cell, (n / 4) * cell, cell, font);
				n++;
			}
			Draw(graphics, new Shape(Shape.Letter.o), Shape.Letter.o, 0, 6 * cell, cell, font);

			bitmap.Save(Path.Combine(folder, "bubbles.png"), ImageFormat.Png);
			Console.WriteLine("wrote bubbles.png");
		}

		// Scales the shape into one cell, keeping its proportions.
		static void Draw(Graphics graphics, Shape shape, Shape.Letter letter, int x, int y, int cell, Font font)
		{
			RectangleF bounds = shape.path.GetBounds();
			float scale = (cell - 30) / Math.Max(bounds.Width, bounds.Height);
			GraphicsState state = graphics.Save();
			graphics.TranslateTransform(x + 15, y + 20);
			graphics.ScaleTransform(scale, scale);
			Pen pen = new Pen(Color.Black, 2 / scale);
			graphics.DrawPath(pen, shape.path);
			pen.Color = Color.Red;
			pen.DashStyle = DashStyle.Dash;
			graphics.DrawRectangle(pen, shape.textRectangle.X, shape.textRectangle.Y, shape.textRectangle.Width, shape.textRectangle.Height);
			pen.Dispose();
			graphics.Restore(state);
			graphics.DrawString(letter.ToString(), font, Brushes.Blue, x + 2, y + 2);
		}
	}
}
