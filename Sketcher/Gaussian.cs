/*
 * Blurs a ushort pixel grid with a separable Gaussian: a horizontal pass into a scratch buffer,
 * then a vertical pass over it into smoothValue, which stays readable until Dispose clears it.
 */
using System;

namespace Sketcher
{
	public class Gaussian
	{
		public float[] smoothValue;
		public Gaussian(ushort[] pixels,int width,int height,float sigma)
		{
			// kernel to 3 sigma, normalized; grey 0..255 becomes 0..1, so a black-to-white step is 1
			int radius=Math.Max(1,(int)Math.Ceiling(3.0*sigma));
			// The kernel has 2*radius+1 taps, so sigma 1 gives radius 3 and 7 weights.
			float[] kernel=new float[2*radius+1];
			float sum=0;
			for(int i=-radius;i<=radius;i++)
			{
				kernel[i+radius]=(float)Math.Exp(-i*i/(2.0*sigma*sigma));
				sum+=kernel[i+radius];
			}
			for(int i=0;i<kernel.Length;i++)
			{
				// Dividing by the sum makes the weights add to 1, so a flat area keeps its value.
				kernel[i]/=sum;
			}
			// horizontal pass, then vertical pass; outside pixels repeat the border
			float[] row=new float[width*height];
			for(int y=0;y<height;y++)
			{
				int o=y*width;
				for(int x=0;x<width;x++)
				{
					float v=0;
					for(int k=-radius;k<=radius;k++)
					{
						int xx=x+k;
						if(xx<0)
						{
							xx=0;
						}
						else if(xx>width-1)
						{
							xx=width-1;
						}
						v+=kernel[k+radius]*pixels[o+xx];
					}
					// Scaling by 255 happens once here, so the vertical pass needs no scaling.
					row[o+x]=v/255f;
				}
			}
			smoothValue=new float[width*height];
			for(int y=0;y<height;y++)
			{
				for(int x=0;x<width;x++)
				{
					float v=0;
					for(int k=-radius;k<=radius;k++)
					{
						int yy=y+k;
						if(yy<0)
						{
							yy=0;
						}
						else if(yy>height-1)
						{
							yy=height-1;
						}
						v+=kernel[k+radius]*row[x+yy*width];
					}
					smoothValue[x+y*width]=v;
				}
			}
		}

		public void Dispose()
		{
			smoothValue=null;
		}
	}
}
