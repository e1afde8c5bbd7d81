/*
 * Tests of Coloring.Colorer (job 27): each fill style, brightness, Select, the Lab conversion and
 * the settings snapshot, through the calls a caller makes: Clear, Fill, Select, Adjust, GetImage.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Coloring;
using Xunit;

namespace Tests
{
    public class ColoringTests
    {
        // A 40x40 picture (scale 2) with one square region from (20,20) to (60,60) in output pixels.
        static Colorer Draw(Colorer.FillType fillType, int id, Color lab)
        {
            // The argument order is width, height, scalex, scaley, as the rebuilt-settings test
            // reads it back. Clear comes before Fill, so the page starts from its ground.
            Colorer colorer = new Colorer(fillType, 40, 40, 2, 2);
            colorer.Clear();
            colorer.Fill(id, Square(), Square(), lab);
            return colorer;
        }

        /// <summary>
        /// Each call builds a new path, so no two arguments share one GraphicsPath instance.
        /// </summary>
        static GraphicsPath Square()
        {
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(new Rectangle(20, 20, 40, 40));
            return path;
        }

        /// <summary>
        /// Colours are compared by ARGB value, because Color equality also compares names, and
        /// Color.White would not equal a read-back pixel of the same value.
        /// </summary>
        static void Same(Color expected, Color actual)
        {
            Assert.Equal(expected.ToArgb(), actual.ToArgb());
        }

        [Fact]
        public void SolidDrawsTheLabColourAsItsRgb()
        {
            Color lab = Color.FromArgb(180, 160, 100);
            Bitmap image = Draw(Colorer.FillType.Solid, 1, lab).GetImage();
            // The region's colour is given in Lab, so the drawn pixel is its Lab2RGB conversion
            // and not the raw value.
            Same(Colorer.Lab2RGB(lab), image.GetPixel(20, 20));
            Same(Color.White, image.GetPixel(5, 5));
            Assert.NotEqual(lab.ToArgb(), image.GetPixel(20, 20).ToArgb());
        }

        [Fact]
        public void MapWritesTheRegionIdOnBlack()
        {
            Bitmap image = Draw(Colorer.FillType.Map, 70000, Color.FromArgb(180, 160, 100)).GetImage();
            // The region's id sets the pixel at both (20,20) and (10,10), while the point at (5,5)
            // outside the square stays black.
            Same(Color.FromArgb(1, 19, 130), image.GetPixel(20, 20));
            Same(Color.FromArgb(1, 19, 130), image.GetPixel(10, 10));
            Same(Color.Black, image.GetPixel(5, 5));
        }

        [Fact]
        public void ColoringBookDrawsOnlyAGreyOutlineOnWhite()
        {
            Bitmap image = Draw(Colorer.FillType.ColoringBook, 1, Color.FromArgb(180, 160, 100)).GetImage();
            // In this style only (10,10), which lies on the outline, is grey. The inside and the
            // outside of the square both stay white.
            Same(Color.Gray, image.GetPixel(10, 10));
            Same(Color.White, image.GetPixel(20, 20));
            Same(Color.White, image.GetPixel(5, 5));
        }

        [Fact]
        public void OutlinesOnlyGivesAWhitePage()
        {
            Colorer colorer = Draw(Colorer.FillType.OutlinesOnly, 1, Color.FromArgb(180, 160, 100));
            colorer.Select(1, Square(), Square());
            Bitmap image = colorer.GetImage();
            // Every pixel of the 40x40 image is checked, after Select as well, so neither the fill
            // nor the selection may leave a mark.
            for (int y = 0; y < 40; y++)
                for (int x = 0; x < 40; x++)
                    Same(Color.White, image.GetPixel(x, y));
        }

        [Fact]
        public void BrightnessLightensOrDarkens()
        {
            Colorer colorer = Draw(Colorer.FillType.Solid, 1, Color.FromArgb(180, 160, 100));
            // Only the green channel is compared. The second Adjust must replace the first rather
            // than add to it. If it added, 0.5 + -0.5 would give 0, and dark would equal plain.
            int plain = colorer.GetImage().GetPixel(20, 20).G;
            colorer.Adjust(0.5F);
            int light = colorer.GetImage().GetPixel(20, 20).G;
            colorer.Adjust(-0.5F);
            int dark = colorer.GetImage().GetPixel(20, 20).G;
            Assert.True(light > plain && plain > dark, light + " " + plain + " " + dark);
        }

        // Crayon, Canvas and Sponge blend their texture over the whole page, the white ground too.
        [Fact]
        public void TextureStylesBlendTheirTextureOverTheWhiteGround()
        {
            foreach (Colorer.FillType fillType in new Colorer.FillType[] { Colorer.FillType.Crayon, Colorer.FillType.Canvas, Colorer.FillType.Sponge })
            {
                Bitmap image = Draw(fillType, 1, Color.FromArgb(180, 160, 100)).GetImage();
                // (5,5) lies outside the square, on the ground that Clear left white.
                Assert.NotEqual(Color.White.ToArgb(), image.GetPixel(5, 5).ToArgb());
            }
        }

        [Fact]
        public void SelectDrawsABlueOutlineExceptOnTheMap()
        {
            Colorer colorer = Draw(Colorer.FillType.Solid, 1, Color.FromArgb(180, 160, 100));
            colorer.Select(1, Square(), Square());
            // (10,20) lies on the square's left edge, where Select draws its outline.
            Same(Color.Blue, colorer.GetImage().GetPixel(10, 20));
            colorer = Draw(Colorer.FillType.Map, 5, Color.Empty);
            colorer.Select(5, Square(), Square());
            // On the map, Select leaves the pixel at the region's id colour rather than drawing
            // blue.
            Same(Color.FromArgb(0, 0, 5), colorer.GetImage().GetPixel(10, 20));
        }

        [Fact]
        public void LabRoundTripGivesTheColourBack()
        {
            // The colours include white, black and the primaries. A difference of 1 per channel is
            // allowed for rounding through Lab.
            Color[] colors = { Color.White, Color.Black, Color.Red, Color.FromArgb(0, 200, 0), Color.Blue, Color.FromArgb(120, 80, 40), Color.FromArgb(250, 240, 130) };
            foreach (Color color in colors)
            {
                Color back = Colorer.Lab2RGB(Colorer.RGB2Lab(color));
                Assert.True(Math.Abs(back.R - color.R) <= 1 && Math.Abs(back.G - color.G) <= 1 && Math.Abs(back.B - color.B) <= 1, color + " came back as " + back);
            }
        }

        [Fact]
        public void RebuiltColorerKeepsItsSettings()
        {
            Colorer colorer = new Colorer(Colorer.FillType.Canvas, 30, 20, 2.5F, 1.5F);
            colorer.Adjust(-0.25F);
            MemoryStream stream = new MemoryStream();
            // The settings go through a BinaryFormatter round trip of a ColorerSerializable
            // snapshot, then the Colorer is rebuilt from that snapshot.
            new BinaryFormatter().Serialize(stream, new ColorerSerializable(colorer));
            stream.Position = 0;
            Colorer rebuilt = new Colorer((ColorerSerializable)new BinaryFormatter().Deserialize(stream));
            Assert.Equal(Colorer.FillType.Canvas, rebuilt.fillType);
            Assert.Equal(new float[] { 30, 20, 2.5F, 1.5F, -0.25F }, new float[] { rebuilt.width, rebuilt.height, rebuilt.scalex, rebuilt.scaley, rebuilt.brightness });
            // The image is 30x20 even though the scales are 2.5 and 1.5, so the scales do not
            // enlarge the image.
            Assert.Equal(new Size(30, 20), rebuilt.GetImage().Size);
        }
    }
}
