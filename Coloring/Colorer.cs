/*
 * Renders a coloring picture in two stages: region paths are drawn onto a working 24-bit bitmap,
 * and on request that bitmap is turned into a separate output bitmap according to the fill mode.
 * Fill, Select and Clear paint onto the working surface through one shared Graphics object, after
 * scaling each path down by the scale factors. GetImage then copies, blanks, brightens or
 * texture-blends that surface into the output, using per-byte overlay blending. Fill colors arrive
 * Lab-packed in a Color and are converted to RGB first, and RGB2Lab gives the reverse packing. A
 * small serializable class carries the settings, so a Colorer can be rebuilt with the same mode,
 * size, scale and brightness but with empty bitmaps.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Coloring
{
    public class Colorer
    {
        /// <summary>
        /// Map draws each region in a color that encodes its id, for hit testing. ColoringBook
        /// draws gray outlines, and OutlinesOnly yields a plain white page. Crayon, Canvas and
        /// Sponge blend an embedded texture over the fills. Solid and NoOutlines get plain fills
        /// with optional brightness. The Description attributes hold display text for three
        /// members.
        /// </summary>
        public enum FillType { Solid, Crayon, Canvas, [System.ComponentModel.Description("Coloring Book")] ColoringBook, [System.ComponentModel.Description("Outlines Only")] OutlinesOnly, [System.ComponentModel.Description("No Outlines")] NoOutlines, Sponge, Map };
        public FillType fillType;
        /// <summary>
        /// Used as the overlay opacity against white. 0 leaves pixels unchanged, positive values
        /// lighten and negative values darken, as traced in Draw.
        /// </summary>
        public float brightness;
        public int width;
        public int height;
        /// <summary>
        /// Output bitmap that GetImage rewrites from image0; every call returns this same instance.
        /// </summary>
        System.Drawing.Bitmap image;
        /// <summary>
        /// Working surface: all drawing reaches it through graphics, and brightness or texture is
        /// applied only when it is copied into image.
        /// </summary>
        System.Drawing.Bitmap image0;
        /// <summary>
        /// Set only by GetImage in texture modes, which disposes the previous texture before
        /// loading the next one; Dispose releases the last one.
        /// </summary>
        System.Drawing.Bitmap texture;
        /// <summary>
        /// Bound to image0 for the object's whole lifetime.
        /// </summary>
        System.Drawing.Graphics graphics;
        /// <summary>
        /// Divisors for incoming path coordinates: with scalex 2, a path point at x = 400 lands at
        /// pixel 200.
        /// </summary>
        public float scalex;
        public float scaley;

        /// <summary>
        /// Both bitmaps get the same width and height, which Draw and DrawWithTexture rely on when
        /// they lock the same rectangle in each.
        /// </summary>
        public Colorer(FillType fillType, int width, int height, float scalex, float scaley)
        {
            this.fillType = fillType;
            this.width = width;
            this.height = height;

            this.image0 = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            this.image = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            this.graphics = System.Drawing.Graphics.FromImage(image0);
            this.scalex = scalex;
            this.scaley = scaley;

            brightness = 0;
        }

        /// <summary>
        /// Disposes graphics before image0 because it draws on image0. After this call the Colorer
        /// can neither draw nor render, and GC.Collect forces a collection immediately.
        /// </summary>
        public void Dispose()
        {
            graphics.Dispose();
            image.Dispose();
            image0.Dispose();
            if (texture != null) { texture.Dispose(); texture = null; }

            GC.Collect();
        }

        /// <summary>
        /// Restores only the settings. The bitmaps start empty and no texture is loaded, so regions
        /// must be filled again before GetImage shows anything.
        /// </summary>
        public Colorer(ColorerSerializable colorerSerializable)
        {
            this.fillType = colorerSerializable.fillType;
            this.width = colorerSerializable.width;
            this.height = colorerSerializable.height;
            this.brightness = colorerSerializable.brightness;
            this.scalex = colorerSerializable.scalex;
            this.scaley = colorerSerializable.scaley;

            this.image0 = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            this.image = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            this.graphics = Graphics.FromImage(image0);
        }

        /// <summary>
        /// Builds a standalone texture bitmap: texture modes start from light gray and overlay the
        /// embedded image tiled across it, while every other mode returns plain white. The caller
        /// owns the returned bitmap and must dispose it.
        /// </summary>
        public unsafe static System.Drawing.Bitmap BubbleTexture(int width, int height, FillType fillType)
        {
            System.Drawing.Bitmap texture = new Bitmap(width, height);
            System.Drawing.Bitmap tbitmap = null;
            if (fillType == FillType.Sponge)
            {
                // Being static, the method reaches the embedded image through the assembly of the
                // Colorer type.
                tbitmap = (System.Drawing.Bitmap)System.Drawing.Bitmap.FromStream(System.Type.GetType("Coloring.Colorer").Assembly.GetManifestResourceStream("Coloring.sponge.jpg"));
                Graphics graphics = Graphics.FromImage(texture);
                graphics.Clear(Color.LightGray);
                graphics.Dispose();
            }
            else if (fillType == FillType.Crayon)
            {
                tbitmap = (System.Drawing.Bitmap)System.Drawing.Bitmap.FromStream(System.Type.GetType("Coloring.Colorer").Assembly.GetManifestResourceStream("Coloring.crayon.jpg"));
                Graphics graphics = Graphics.FromImage(texture);
                graphics.Clear(Color.LightGray);
                graphics.Dispose();
            }
            else if (fillType == FillType.Canvas)
            {
                tbitmap = (System.Drawing.Bitmap)System.Drawing.Bitmap.FromStream(System.Type.GetType("Coloring.Colorer").Assembly.GetManifestResourceStream("Coloring.canvas.jpg"));
                Graphics graphics = Graphics.FromImage(texture);
                graphics.Clear(Color.LightGray);
                graphics.Dispose();
            }
            else
            {
                Graphics graphics = Graphics.FromImage(texture);
                graphics.Clear(Color.White);
                graphics.Dispose();
            }

            if (tbitmap != null)
            {
                // new Bitmap(width, height) uses a 32-bit format, so locking it as 24bpp yields a
                // converted buffer; because the lock is ReadWrite, UnlockBits writes the changes
                // back.
                System.Drawing.Imaging.BitmapData bd = texture.LockBits(new System.Drawing.Rectangle(0, 0, texture.Width, texture.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                System.Drawing.Imaging.BitmapData tbd = tbitmap.LockBits(new System.Drawing.Rectangle(0, 0, tbitmap.Width, tbitmap.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

                short bpp = 3;
                int w = texture.Width;
                int h = texture.Height;
                int tw = tbitmap.Width;
                int th = tbitmap.Height;


                byte* bitmap = (byte*)(void*)bd.Scan0;
                byte* tbitmapb = (byte*)(void*)tbd.Scan0;

                int bitmapstride = bd.Stride;
                int tbitmapstride = tbd.Stride;

                // Rows advance by the stride, which may include padding, while columns advance by
                // 3 bytes.
                for (int i = 0; i < h; i++)
                {
                    for (int j = 0; j < w; j++)
                    {

                        // The texture is tiled: with a 256-pixel-wide texture, column 300 samples
                        // texture column 44.
                        int x = j % tw;
                        int y = i % th;

                        for (int z = 0; z < bpp; z++)
                        {
                            // Full-opacity overlay on the gray base: for base 211 and texel 128
                            // the result is 255 - 255*44/255 = 211. A mid-gray texel therefore
                            // keeps the base, while lighter or darker texels shift it.
                            bitmap[j * bpp + i * bitmapstride + z] = (byte)Colorer.Overlay(bitmap[j * bpp + i * bitmapstride + z], tbitmapb[x * bpp + y * tbitmapstride + z], 1.0F, false);
                        }
                    }
                }
                texture.UnlockBits(bd);
                tbitmap.UnlockBits(tbd);
            }
            if (tbitmap != null) { tbitmap.Dispose(); }
            return texture;
        }

        /// <summary>
        /// Returns the live working bitmap, not a copy. It stays owned by this Colorer and is
        /// unusable after Dispose.
        /// </summary>
        public Bitmap GetImage0()
        {
            return image0;
        }

        /// <summary>
        /// Takes effect on the next GetImage call; nothing is redrawn here.
        /// </summary>
        public void Adjust(float brightness)
        {
            this.brightness = brightness;
        }

        /// <summary>
        /// Rebuilds image from image0 according to fillType and returns the same output bitmap
        /// every time, so a caller holding it sees it change on later calls.
        /// </summary>
        public Bitmap GetImage()
        {

            if (fillType == FillType.Map)
            {
                // Flush pushes pending drawing into image0 before it is read. Map copies pixels
                // one to one and applies no brightness, so the encoded id colors survive.
                graphics.Flush();
                Graphics graphics2 = Graphics.FromImage(image);
                graphics2.DrawImageUnscaled(image0, 0, 0);
                graphics2.Dispose();
            }
            else if (fillType == FillType.ColoringBook)
            {
                graphics.Flush();
                Graphics graphics2 = Graphics.FromImage(image);
                graphics2.DrawImage(image0, new Rectangle(0, 0, image.Width, image.Height), 0, 0, image0.Width, image0.Height, GraphicsUnit.Pixel);
                graphics2.Dispose();
            }
            else if (fillType == FillType.OutlinesOnly)
            {
                // OutlinesOnly ignores image0: Fill draws nothing in this mode, and the output is
                // plain white.
                graphics.Flush();
                Graphics graphics2 = Graphics.FromImage(image);
                graphics2.Clear(Color.White);
                graphics2.Dispose();
            }
            else if (fillType == FillType.Sponge)
            {
                // The texture is reloaded from the embedded resource on every call. The previous
                // one is disposed first, so only one texture is held at a time.
                if (texture != null) { texture.Dispose(); texture = null; }
                texture = (System.Drawing.Bitmap)System.Drawing.Bitmap.FromStream(GetType().Assembly.GetManifestResourceStream("Coloring.sponge.jpg"));
                DrawWithTexture();
            }
            else if (fillType == FillType.Crayon)
            {
                if (texture != null) { texture.Dispose(); texture = null; }
                texture = (System.Drawing.Bitmap)System.Drawing.Bitmap.FromStream(GetType().Assembly.GetManifestResourceStream("Coloring.crayon.jpg"));
                DrawWithTexture();
            }
            else if (fillType == FillType.Canvas)
            {
                if (texture != null) { texture.Dispose(); texture = null; }
                texture = (System.Drawing.Bitmap)System.Drawing.Bitmap.FromStream(GetType().Assembly.GetManifestResourceStream("Coloring.canvas.jpg"));
                DrawWithTexture();
            }
            else if (brightness == 0)
            {
                Graphics graphics2 = Graphics.FromImage(image);
                graphics2.DrawImage(image0, new Rectangle(0, 0, image.Width, image.Height), 0, 0, image0.Width, image0.Height, GraphicsUnit.Pixel);
                graphics2.Dispose();
            }
            else
            {
                Draw();
            }

            return image;
        }

        /// <summary>
        /// Overlays each channel with white at opacity brightness. Blue, green and red are treated
        /// alike, so the byte order inside a 24bpp pixel does not matter.
        /// </summary>
        unsafe private void Draw()
        {
            System.Drawing.Imaging.BitmapData dstData = image.LockBits(new System.Drawing.Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            System.Drawing.Imaging.BitmapData srcData = image0.LockBits(new System.Drawing.Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            short bpp = 3;
            int w = width;
            int h = height;


            byte* dstPtr = (byte*)(void*)dstData.Scan0;
            byte* srcPtr = (byte*)(void*)srcData.Scan0;

            int dstStride = dstData.Stride;
            int srcStride = srcData.Stride;

            for (int i = 0; i < h; i++)
            {
                for (int j = 0; j < w; j++)
                {
                    for (int z = 0; z < bpp; z++)
                    {
                        // Trace with brightness 0.5: a channel of 100 becomes 100*(255+127.5)/255
                        // = 150, and a channel of 200 becomes 255 - 128*55/255 ≈ 227.
                        dstPtr[j * bpp + i * dstStride + z] = (byte)Colorer.Overlay(srcPtr[j * bpp + i * srcStride + z], (255), this.brightness, false);
                    }
                }
            }
            image.UnlockBits(dstData);
            image0.UnlockBits(srcData);
        }

        /// <summary>
        /// Each channel gets two overlays: first the brightness, as in Draw, then the tiled texture
        /// byte at full opacity with unsaturate on.
        /// </summary>
        unsafe private void DrawWithTexture()
        {
            System.Drawing.Imaging.BitmapData dstData = image.LockBits(new System.Drawing.Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            System.Drawing.Imaging.BitmapData srcData = image0.LockBits(new System.Drawing.Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            System.Drawing.Imaging.BitmapData tData = texture.LockBits(new System.Drawing.Rectangle(0, 0, texture.Width, texture.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            short bpp = 3;
            int w = width;
            int h = height;
            int tw = texture.Width;
            int th = texture.Height;


            byte* dstPtr = (byte*)(void*)dstData.Scan0;
            byte* srcPtr = (byte*)(void*)srcData.Scan0;
            byte* tPtr = (byte*)(void*)tData.Scan0;

            int dstStride = dstData.Stride;
            int srcStride = srcData.Stride;
            int tStride = tData.Stride;

            for (int i = 0; i < h; i++)
            {

                for (int j = 0; j < w; j++)
                {

                    int x = j % tw;
                    int y = i % th;

                    for (int z = 0; z < bpp; z++)
                    {
                        // Unsaturate caps bright bases at 200 so that white areas still show
                        // grain. Without the cap, a base of 255 returns 255 for any texel; with
                        // it, texel 200 gives 255 - 111*55/255 ≈ 231.
                        dstPtr[j * bpp + i * dstStride + z] = (byte)Colorer.Overlay(Colorer.Overlay(srcPtr[j * bpp + i * srcStride + z], (255), this.brightness, false), tPtr[x * bpp + y * tStride + z], 1, true);
                    }
                }
            }
            image.UnlockBits(dstData);
            image0.UnlockBits(srcData);
            texture.UnlockBits(tData);
        }

        /// <summary>
        /// Paints one region onto image0 in the way fillType requires, after converting the
        /// Lab-packed color. Transform scales the path objects themselves, so passing the same
        /// paths again, here or to Select, scales them a second time.
        /// </summary>
        public void Fill(int id, GraphicsPath path, GraphicsPath externalPath, Color color)
        {
            color = Lab2RGB(color);
            Pen pen = new Pen(color, 1);
            pen.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
            Brush brush = new SolidBrush(color);

            RectangleF re = path.GetBounds();
            Rectangle bounds = new Rectangle((int)Math.Round(re.X), (int)Math.Round(re.Y), (int)Math.Round(re.Width), (int)Math.Round(re.Height));
            
            // Drawing is skipped for OutlinesOnly, which is why GetImage can return plain white in
            // that mode.
            if (this.fillType != FillType.OutlinesOnly)
            {
                if (fillType == FillType.Map)
                {
                    Matrix m = new Matrix();
                    m.Reset();
                    m.Scale(1 / scalex, 1 / scaley);
                    // The id is written as base-255 digits, so each channel lies in 0..254.
                    // Example: id 70000 gives r = 1, g = 4975/255 = 19, b = 130. An id of 255^3 or
                    // more makes r exceed 255, and Color.FromArgb then throws.
                    int r = id / (255 * 255);
                    int g = (id - r * 255 * 255) / 255;
                    int b = id % 255;
                    pen.Color = Color.FromArgb(r, g, b);
                    pen.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
                    brush.Dispose();
                    brush = new SolidBrush(Color.FromArgb(r, g, b));
                    // externalPath is scaled the same way as path, though only path is drawn.
                    externalPath.Transform(m);
                    path.Transform(m);
                    // Stroke and fill use the same id color, so the edge pixels of the path also
                    // decode to this id.
                    graphics.DrawPath(pen, path);
                    graphics.FillPath(brush, path);
                    m.Dispose();
                }
                else if (fillType == FillType.ColoringBook)
                {
                    // Only a gray outline is drawn and the region color is not used, which gives
                    // an uncolored page on the white background from Clear.
                    pen.Color = Color.Gray;
                    brush.Dispose();
                    brush = new SolidBrush(Color.White);
                    Matrix m = new Matrix();
                    m.Reset();
                    m.Scale(1 / scalex, 1 / scaley);
                    externalPath.Transform(m);
                    path.Transform(m);
                    graphics.DrawPath(pen, path);
                    m.Dispose();
                }
                else
                {
                    // All remaining modes fill the region without an outline.
                    Matrix m = new Matrix();
                    m.Reset();
                    m.Scale(1 / scalex, 1 / scaley);
                    externalPath.Transform(m);
                    path.Transform(m);
                    graphics.FillPath(brush, path);
                    m.Dispose();
                }
            }
            brush.Dispose();
            pen.Dispose();
        }

        /// <summary>
        /// Highlights a region with a 3-pixel blue outline on image0. In Map mode nothing is drawn,
        /// so no non-id color enters the hit-test map.
        /// </summary>
        public void Select(int id, GraphicsPath path, GraphicsPath externalPath)
        {
            if (fillType != FillType.Map)
            {
                Matrix m = new Matrix();
                m.Scale(1 / scalex, 1 / scaley);
                path.Transform(m);
                externalPath.Transform(m);
                Pen pen = new Pen(Color.Blue, 3);
                pen.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
                graphics.DrawPath(pen, path);
                pen.Dispose();
                m.Dispose();
            }
        }

        /// <summary>
        /// Resets image0 before regions are drawn. Map clears to black, which is also the color id
        /// 0 encodes to, so id 0 cannot be told apart from the background.
        /// </summary>
        public void Clear()
        {
            if (fillType == FillType.Map)
            {
                graphics.Clear(Color.Black);
            }
            else
            {
                graphics.Clear(Color.White);
            }
        }








        /// <summary>
        /// Overlay blend of one 0..255 channel: bottoms up to 128 take the multiply branch and
        /// lighter ones the screen branch, with opacity scaling how far top pulls the result. With
        /// opacity 0, any top returns bottom unchanged.
        /// </summary>
        public static int Overlay(int bottom, int top, float opacity, bool unsaturate)
        {

            int color = 0;

            if (bottom <= 128)
            {
                // Example: bottom 100, top 200 and opacity 1 give 100*400/255 ≈ 157.
                color = (int)Math.Round(bottom * (2.0 * top * opacity + 255.0 * (1.0 - opacity)) / 255.0);
            }
            else
            {
                // Unsaturate affects only this branch.
                if (unsaturate && bottom > 200) { bottom = 200; }

                color = (int)Math.Round(255.0 - (255.0 - 2.0F * opacity * (top - 128)) * (255.0 - bottom) / 255.0);
            }


            // Opacity above 1 or below 0 can push the result outside the byte range, so it is
            // clamped.
            if (color > 255)
            {
                color = 255;
            }
            else if (color < 0)
            {
                color = 0;
            }

            return color;
        }



        /// <summary>
        /// CIE Lab companding function: the cube root above 0.008856 and a linear segment below it.
        /// </summary>
        static double Fxyz(double t)
        {
            if (t > 0.008856)
                return Math.Pow(t, 1.0 / 3.0);
            else
                return 7.787 * t + 16.0 / 116.0;
        }

        /// <summary>
        /// Decodes a Color whose R, G and B hold L+128, a+128 and b+128, the packing RGB2Lab
        /// produces, into sRGB using the D65 white point. Example: (228,128,128) gives y = x = z =
        /// 1, then XYZ (0.9505, 1, 1.089), linear RGB of about 1, and white (255,255,255).
        /// </summary>
        public static Color Lab2RGB(Color color0)
        {
            // 6/29 is the breakpoint of the inverse Lab function; below it, a linear segment
            // replaces the cube.
            double delta = 6.0 / 29.0;

            double y = (color0.R + 16 - 128) / 116.0;
            double x = y + ((color0.G - 128) / 500.0);
            double z = y - ((color0.B - 128) / 200.0);
            double[] color1 = new double[3];
            double[] color = new double[3];

            double xr = x > delta ? 0.9505 * (x * x * x) : (x - 4.0 / 29.0) * 3.0 * (delta * delta) * 0.9505;
            double yr = y > delta ? 1.0000 * (y * y * y) : (y - 4.0 / 29.0) * 3.0 * (delta * delta) * 1.0000;
            double zr = z > delta ? 1.0890 * (z * z * z) : (z - 4.0 / 29.0) * 3.0 * (delta * delta) * 1.0890;

            color1[0] = xr * 3.2410 - yr * 1.5374 - zr * 0.4986;
            color1[1] = -xr * 0.9692 + yr * 1.8760 + zr * 0.0416;
            color1[2] = xr * 0.0556 - yr * 0.2040 + zr * 1.0570;

            // sRGB gamma encoding: linear below 0.0031308, a 1/2.4 power above it.
            for (int a = 0; a < 3; a++)
            { color[a] = color1[a] <= 0.0031308 ? 12.92 * color1[a] : 1.055 * Math.Pow(color1[a], 1 / 2.4) - 0.055; }

            // Clamping keeps out-of-gamut results within valid bytes.
            UInt16 red = (UInt16)Math.Round(Math.Max(0, Math.Min(255, color[0] * 255)));
            UInt16 green = (UInt16)Math.Round(Math.Max(0, Math.Min(255, color[1] * 255)));
            UInt16 blue = (UInt16)Math.Round(Math.Max(0, Math.Min(255, color[2] * 255)));

            color1 = null;

            return Color.FromArgb(red, green, blue);

        }

        /// <summary>
        /// Reverse of Lab2RGB: linearizes sRGB, converts to XYZ, applies Fxyz against the same
        /// white point and packs L, a and b offset by 128, clamped to 0..255. White gives
        /// (228,128,128), and R stays at or below 228 for any input because the Y coefficients sum
        /// to 1.
        /// </summary>
        public static Color RGB2Lab(Color color0)
        {

            double r = color0.R / 255.0;
            double g = color0.G / 255.0;
            double b = color0.B / 255.0;

            r = r > 0.04045 ? Math.Pow((r + 0.055) / 1.055, 2.4) : r / 12.92;
            g = g > 0.04045 ? Math.Pow((g + 0.055) / 1.055, 2.4) : g / 12.92;
            b = b > 0.04045 ? Math.Pow((b + 0.055) / 1.055, 2.4) : b / 12.92;

            double c1 = r * 0.4124 + g * 0.3576 + b * 0.1805;
            double c2 = r * 0.2126 + g * 0.7152 + b * 0.0722;
            double c3 = r * 0.0193 + g * 0.1192 + b * 0.9505;

            double lab1 = 116.0 * Fxyz(c2 / 1) - 16;
            double lab2 = 500.0 * (Fxyz(c1 / 0.9505) - Fxyz(c2 / 1));
            double lab3 = 200.0 * (Fxyz(c2 / 1) - Fxyz(c3 / 1.0890));

            UInt16 packedL = (UInt16)Math.Round(Math.Max(0, Math.Min(255, lab1 + 128)));
            UInt16 packedA = (UInt16)Math.Round(Math.Max(0, Math.Min(255, lab2 + 128)));
            UInt16 packedB = (UInt16)Math.Round(Math.Max(0, Math.Min(255, lab3 + 128)));

            return Color.FromArgb(packedL, packedA, packedB);

        }
    }

    /// <summary>
    /// Settings-only snapshot. Because it holds no bitmaps, restoring through the Colorer
    /// constructor yields a blank drawing with the same mode, size, scale and brightness.
    /// </summary>
    [Serializable()]
    public class ColorerSerializable
    {
        public Colorer.FillType fillType;
        public float brightness;
        public int width;
        public int height;

        public float scalex;
        public float scaley;

        public ColorerSerializable(Colorer colorer)
        {
            this.fillType = colorer.fillType;
            this.brightness = colorer.brightness;
            this.width = colorer.width;
            this.height = colorer.height;
            this.scalex = colorer.scalex;
            this.scaley = colorer.scaley;

        }
    }
}
