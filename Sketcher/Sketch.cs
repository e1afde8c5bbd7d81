/*
 * Turns a photo into edge lines. The image is reduced to grey values, smoothed with a Gaussian
 * whose sigma grows with image size, then passed through Gradient, NMS and Thin. Make runs
 * Hysteresis on the thinned pixels, with thresholds given as a fraction of maxPossible, and Scale
 * hands the resulting lines to an Outline at another grid size. The serializable classes copy
 * threshold, size, sigma and the hysteresis lines, and the second Sketch constructor restores from
 * them without the image stages.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;

namespace Sketcher
{
    [Serializable()]
    public class SketchSerializable
    {
		public float threshold;
		public int width;
		public int height;
        public HysteresisSerializable hysteresis;
        public float sigma;
		public SketchSerializable(Sketch sketch)
		{
			threshold=sketch.threshold;
			width=sketch.width;
			height=sketch.height;
            sigma = sketch.sigma;
			hysteresis=new HysteresisSerializable(sketch.hysteresis);
		}
        public void Dispose()
		{
		}
	}
    [Serializable()]
    public class HysteresisSerializable
    {
		public ArrayList lines;
		public int height;
		public int width;
		public int edgeLength;
		public HysteresisSerializable(Hysteresis hysteresis)
		{
			width=hysteresis.width;
			height=hysteresis.height;
			edgeLength=hysteresis.edgeLength;
			lines=new ArrayList();
			for(int i=0;i<hysteresis.lines.Count;i++)
			{
				LineSerializable l=new LineSerializable((Line)hysteresis.lines[i]);
				lines.Add(l);
			}			
		}
	}
    [Serializable()]
    public class LineSerializable
    {
		public ArrayList pixels;
		public float strength;
		public LineSerializable(Line line)
		{
			// ArrayList.Clone copies the list itself, so later adds or removes on the line do not
			// reach the stored copy.
			pixels=(ArrayList)line.pixels.Clone();
			strength=line.strength;
		}
	}
	
	public class Sketch
	{
		public float threshold;
		public int width;
		public int height;
		public Hysteresis hysteresis;
		public Gradient gradient;
		public Thin thin;
        public float sigma;
		private ushort[] pixels;
		private Gaussian gaussian;
		private NMS nms;
		private float maxSigma=3.0f;
		private float minSigma=0.4f;
		public Sketch(Bitmap photo)
		{
			width=photo.Width;
			height=photo.Height;
			pixels=GetPixels(photo,width,height);
            // For example, 1000x800 gives 1.8, while 200x100 gives 0.3, which is raised to 0.4;
            // the value is capped at 3.0 from a combined size of 3000.
            sigma = (float)Math.Max(minSigma, Math.Min(maxSigma, 0.001 * (width + height)));
            gaussian = new Gaussian(pixels, width, height, sigma);
			gradient=new Gradient(gaussian.smoothValue,width,height);
			nms=new NMS(gradient.X,gradient.Y,gradient.XY,width,height);
			thin=new Thin(gradient.XY,nms.edges,width,height);
		}

        /// <summary>
        /// Suggests a threshold for Make. A throwaway Hysteresis with zero thresholds yields every
        /// line; for lines with at least threshold0 pixels, the summed strength per pixel is
        /// divided by maxPossible. threshold0 therefore acts as a minimum line length, and it is
        /// returned unchanged when no line qualifies or the image stages are gone. hysteresis is
        /// null afterwards, so Make must run before Scale.
        /// </summary>
        public float GetInitialThreshold(float threshold0)
        {
            float threshold = threshold0;
            // Thresholds are scaled by this; sigma 1.8 gives about 0.222.
            float maxPossible = 1.0f / (sigma * 2.50663f);
            if (thin != null && thin.pixels != null && gradient != null && gradient.XY != null)
            {
                hysteresis = new Hysteresis(thin.pixels, gradient.XY, width, height, 0.0f, 0.0f, false);
                int ln = 0;
                float totalStrength = 0;
                for (int i = 0; i < hysteresis.lines.Count; i++)
                {
                    Line l = (Line)hysteresis.lines[i];
                    if (l.pixels.Count >= threshold)
                    {
                        totalStrength += l.strength;
                        ln += l.pixels.Count;
                    }
                }
                if (ln > 0)
                {
                    threshold = totalStrength / ln;
                    threshold /= maxPossible;
                }
                hysteresis.Dispose();
                hysteresis = null;
            }
            return threshold;
        }

		public void Make(float threshold)
		{
			this.threshold=threshold;
			float maxPossible=1.0f/(sigma*2.50663f);
			// The low threshold is half the high one; threshold 0.5 with sigma 1.8 gives about
			// 0.055 and 0.111.
			hysteresis=new Hysteresis(thin.pixels,gradient.XY,width,height, maxPossible*threshold/2f, maxPossible*threshold, true);
		}
	
		public Outline Scale(int width,int height)
		{
			// The Sketch size is the source size that Outline scales from.
			return new Outline(hysteresis,this.width,this.height,width,height);
		}

        /// <summary>
        /// Draws the photo into a 24bpp bitmap of the requested size and reads it row by row
        /// through Stride, since rows may be padded. Bytes come in B, G, R order, and grey is
        /// 0.3*R+0.59*G+0.11*B, truncated: R 200, G 100 and B 50 give 124.
        /// </summary>
        public unsafe ushort[] GetPixels(Bitmap photo, int width, int height)
        {
            ushort[] pixels = new ushort[width * height];
            Bitmap resized = new Bitmap(width, height);
            Graphics gd = Graphics.FromImage(resized);
            gd.DrawImage(photo, new Rectangle(0, 0, width, height), new Rectangle(0, 0, photo.Width, photo.Height), GraphicsUnit.Pixel);
            BitmapData rs = resized.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            int bytesPerPixel = 3;
            byte* bitmapPointer1 = (byte*)rs.Scan0;
            int heightInPixels1 = resized.Height;
            int widthInBytes1 = resized.Width * bytesPerPixel;
            int stride1 = rs.Stride;
            int iPixel = 0;
            for (int y = 0; y < heightInPixels1; y++)
            {
                for (int x = 0; x < widthInBytes1; x += bytesPerPixel)
                {
                    pixels[iPixel] = (ushort)(bitmapPointer1[x + y * stride1 + 2] * 0.3 + bitmapPointer1[x + y * stride1 + 1] * 0.59 + bitmapPointer1[x + y * stride1 + 0] * 0.11);
                    iPixel++;
                }
            }
            resized.UnlockBits(rs);
            resized.Dispose();
            gd.Dispose();
            return pixels;
        }

		/// <summary>
		/// Each stage is checked for null, since the restored Sketch never builds gradient, thin,
		/// gaussian or nms.
		/// </summary>
		public void Dispose()
		{
			pixels=null;
			if(hysteresis!=null)
			{
				hysteresis.Dispose();
				hysteresis=null;
			}
			if(gradient!=null)
			{
				gradient.Dispose();
				gradient=null;
			}
			if(thin!=null)
			{
				thin.Dispose();
				thin=null;
			}
			if(gaussian!=null)
			{
				gaussian.Dispose();
				gaussian=null;
			}
			if(nms!=null)
			{
				nms.Dispose();
				nms=null;
			}
		}
		
		/// <summary>
		/// Restores only the lines and parameters; gradient and thin stay null, so
		/// GetInitialThreshold returns its argument unchanged, while Scale works from the stored
		/// lines.
		/// </summary>
		public Sketch(SketchSerializable sketchSerializable)
		{
			threshold=sketchSerializable.threshold;
			hysteresis=new Hysteresis(sketchSerializable.hysteresis);
			gradient=null;
			thin=null;
			width=sketchSerializable.width;
			height=sketchSerializable.height;
            sigma = sketchSerializable.sigma;
		}
	}
}
