using System;

namespace Sketcher
{
	public class NMS
	{
		public bool[] edges;
		public NMS(float[] X,float[] Y,float[] XY,int width,int height)
		{
			// non-maximum suppression: a pixel stays where its magnitude is a maximum across the edge,
			// compared with the magnitudes interpolated one step both ways along the gradient
			// (strictly above the side with smaller coordinates, at least the other, so a tie keeps one)
			edges=new bool[width*height];
			for(int y=1;y<height-1;y++)
			{
				for(int x=1;x<width-1;x++)
				{
					int i=x+y*width;
					float m=XY[i];
					if(m<=0)
					{
						continue;
					}
					float gx=X[i];
					float gy=Y[i];
					if(gy<0 || (gy==0 && gx<0))
					{
						gx=-gx;
						gy=-gy;
					}
					// (gx,gy) now points to larger y (or larger x on a row): "after" is +, "before" is -
					float ax=Math.Abs(gx);
					float before;
					float after;
					if(ax>=gy)
					{
						// mostly horizontal: neighbours left and right, blended with the row above/below
						float t=gy/ax;
						int sx=gx>0?1:-1;
						after=(1-t)*XY[i+sx]+t*XY[i+sx+width];
						before=(1-t)*XY[i-sx]+t*XY[i-sx-width];
						if(sx<0)
						{
							float s=after;
							after=before;
							before=s;
						}
					}
					else
					{
						// mostly vertical: neighbours above and below, blended with the column left/right
						float t=ax/gy;
						int sx=gx>0?1:-1;
						after=(1-t)*XY[i+width]+t*XY[i+width+sx];
						before=(1-t)*XY[i-width]+t*XY[i-width-sx];
					}
					if(m>before && m>=after)
					{
						edges[i]=true;
					}
				}
			}
		}

		public void Dispose()
		{
			edges=null;
		}
	}
}
