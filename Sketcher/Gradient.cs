using System;

namespace Sketcher
{
	public class Gradient
	{
		public float[] X;
		public float[] Y;
		public float[] XY;
		public Gradient(float[] smoothValue,int width,int height)
		{
			// Differences over the 2x2 pixels that meet at the top left corner of pixel (x,y), so a
			// step between pixels x-1 and x peaks at x, the corner the Outline takes a line point for.
			// A black-to-white step smoothed with sigma peaks near 1/(sigma*2.50663) (the slope of the
			// smoothed step), the strongest edge Sketch assumes.
			X=new float[width*height];
			Y=new float[width*height];
			XY=new float[width*height];
			for(int y=0;y<height;y++)
			{
				int ym=Math.Max(0,y-1);
				for(int x=0;x<width;x++)
				{
					int xm=Math.Max(0,x-1);
					float a=smoothValue[xm+ym*width];
					float b=smoothValue[x+ym*width];
					float c=smoothValue[xm+y*width];
					float d=smoothValue[x+y*width];
					float gx=((b-a)+(d-c))*0.5f;
					float gy=((c-a)+(d-b))*0.5f;
					X[x+y*width]=gx;
					Y[x+y*width]=gy;
					XY[x+y*width]=(float)Math.Sqrt(gx*gx+gy*gy);
				}
			}
		}

		public void Dispose()
		{
			X=null;
			Y=null;
			XY=null;
		}
	}
}
