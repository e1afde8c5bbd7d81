/*
 * Example for Coloring.Colorer: fills three regions with Lab-packed colours, marks one with
 * Select, and writes the picture in every fill style, with and without brightness, as PNG files
 * (<style>.png and <style>_bright.png) into the folder given as the argument (default bin/examples).
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using Coloring;

namespace ColoringExample
{
    class Program
    {
        // Region paths in picture coordinates, twice the output size (scale 2). Fill and Select
        // scale the path objects they are given, so each call gets a new one.
        static GraphicsPath Region(int id)
        {
            GraphicsPath path = new GraphicsPath();
            if (id == 1)
            {
                path.AddEllipse(40, 40, 200, 160);
            }
            else if (id == 2)
            {
                path.AddRectangle(new Rectangle(200, 120, 220, 160));
            }
            else
            {
                path.AddPolygon(new Point[] { new Point(60, 300), new Point(160, 180), new Point(260, 300) });
            }
            return path;
        }

        static void Main(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : "bin/examples";
            Directory.CreateDirectory(folder);
            Color[] colors = new Color[] { Color.Empty, Color.OrangeRed, Color.SteelBlue, Color.Gold };

            foreach (Colorer.FillType fillType in Enum.GetValues(typeof(Colorer.FillType)))
            {
                Colorer colorer = new Colorer(fillType, 240, 160, 2, 2);
                colorer.Clear();
                for (int id = 1; id <= 3; id++)
                {
                    colorer.Fill(id, Region(id), Region(id), Colorer.RGB2Lab(colors[id]));
                }
                colorer.Select(2, Region(2), Region(2));

                colorer.GetImage().Save(Path.Combine(folder, fillType + ".png"), ImageFormat.Png);
                colorer.Adjust(0.4F);
                colorer.GetImage().Save(Path.Combine(folder, fillType + "_bright.png"), ImageFormat.Png);
                colorer.Dispose();
                Console.WriteLine("wrote " + fillType + ".png and " + fillType + "_bright.png");
            }
        }
    }
}
