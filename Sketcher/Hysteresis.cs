using System;
using System.Drawing;
using System.Collections;

namespace Sketcher
{
	public class Hysteresis
	{
		public ArrayList lines;
		public int width;
		public int height;
		public int edgeLength;
		private float[] XY;
		private short[] xp=new short[]{-1,0,1,0,-1,1,1,-1};
		private short[] yp=new short[]{0,-1,0,1,-1,-1,1,1};

		// Traces the thin edge pixels into ordered lines: a line starts at a pixel whose magnitude is at
		// least high and follows connected pixels whose magnitude is at least low. A line that ends
		// beside a pixel of an earlier line (or beside its own start) takes that pixel as its end
		// point, so branches and closed outlines stay joined.
		// final: true for the sketch itself, which drops lines shorter than edgeLength pixels as noise;
		// false keeps every line (GetInitialThreshold measures all of them and filters by its own length).
		public Hysteresis(bool[] pixels,float[] XY,int width,int height,float low,float high,bool final)
		{
			this.width=width;
			this.height=height;
			this.XY=XY;
			edgeLength=Math.Max(3,(int)(0.005f*(width+height)));
			lines=new ArrayList();
			int n=width*height;
			// pixels joined to a strong pixel through pixels at least low
			bool[] kept=new bool[n];
			int[] stack=new int[n];
			for(int i=0;i<n;i++)
			{
				if(!pixels[i] || kept[i] || XY[i]<high)
				{
					continue;
				}
				int top=0;
				stack[top++]=i;
				kept[i]=true;
				while(top>0)
				{
					int j=stack[--top];
					int x=j%width;
					int y=j/width;
					for(int k=0;k<8;k++)
					{
						int xx=x+xp[k];
						int yy=y+yp[k];
						if(xx<0 || yy<0 || xx>=width || yy>=height)
						{
							continue;
						}
						int m=xx+yy*width;
						if(pixels[m] && !kept[m] && XY[m]>=low)
						{
							kept[m]=true;
							stack[top++]=m;
						}
					}
				}
			}
			// ordered lines: first from line ends (at most one free neighbour), then the closed rest
			int[] lineOf=new int[n];
			int[] position=new int[n];
			for(int i=0;i<n;i++)
			{
				lineOf[i]=-1;
			}
			int[] trace=stack;
			for(int pass=0;pass<2;pass++)
			{
				for(int i=0;i<n;i++)
				{
					if(!kept[i] || lineOf[i]>=0)
					{
						continue;
					}
					if(pass==0 && FreeNeighbors(i,kept,lineOf)>1)
					{
						continue;
					}
					int id=lines.Count;
					lineOf[i]=id;
					int count=Trace(i,kept,lineOf,id,trace)+1;
					int[] order=new int[count];
					order[0]=i;
					for(int j=1;j<count;j++)
					{
						order[j]=trace[j-1];
					}
					for(int j=0;j<count;j++)
					{
						position[order[j]]=j;
					}
					int end=Join(order[count-1],id,count-1,lineOf,position);
					int start=-1;
					if(end!=order[0])
					{
						start=Join(order[0],id,0,lineOf,position);
					}
					Line l=new Line();
					if(start>=0)
					{
						AddPixel(l,start);
					}
					for(int j=0;j<count;j++)
					{
						AddPixel(l,order[j]);
					}
					if(end>=0)
					{
						AddPixel(l,end);
					}
					lines.Add(l);
				}
			}
			if(final)
			{
				for(int i=lines.Count-1;i>=0;i--)
				{
					if(((Line)lines[i]).pixels.Count<edgeLength)
					{
						lines.RemoveAt(i);
					}
				}
			}
		}

		public Hysteresis(HysteresisSerializable hysteresisSerializable)
		{
			width=hysteresisSerializable.width;
			height=hysteresisSerializable.height;
			edgeLength=hysteresisSerializable.edgeLength;
			XY=null;
			lines=new ArrayList();
			for(int i=0;i<hysteresisSerializable.lines.Count;i++)
			{
				LineSerializable s=(LineSerializable)hysteresisSerializable.lines[i];
				Line l=new Line();
				l.pixels=(ArrayList)s.pixels.Clone();
				l.strength=s.strength;
				lines.Add(l);
			}
		}

		private int FreeNeighbors(int i,bool[] kept,int[] lineOf)
		{
			int x=i%width;
			int y=i/width;
			int count=0;
			for(int k=0;k<8;k++)
			{
				int xx=x+xp[k];
				int yy=y+yp[k];
				if(xx>=0 && yy>=0 && xx<width && yy<height && kept[xx+yy*width] && lineOf[xx+yy*width]<0)
				{
					count++;
				}
			}
			return count;
		}

		// follows free neighbours from i (side neighbours before corner ones) into trace; returns the count
		private int Trace(int i,bool[] kept,int[] lineOf,int id,int[] trace)
		{
			int count=0;
			int j=i;
			while(true)
			{
				int x=j%width;
				int y=j/width;
				int next=-1;
				for(int k=0;k<8 && next<0;k++)
				{
					int xx=x+xp[k];
					int yy=y+yp[k];
					if(xx>=0 && yy>=0 && xx<width && yy<height && kept[xx+yy*width] && lineOf[xx+yy*width]<0)
					{
						next=xx+yy*width;
					}
				}
				if(next<0)
				{
					return count;
				}
				lineOf[next]=id;
				trace[count++]=next;
				j=next;
			}
		}

		// a traced pixel beside the end i of line id: of another line, or of this line away from the end
		private int Join(int i,int id,int at,int[] lineOf,int[] position)
		{
			int x=i%width;
			int y=i/width;
			for(int k=0;k<8;k++)
			{
				int xx=x+xp[k];
				int yy=y+yp[k];
				if(xx<0 || yy<0 || xx>=width || yy>=height)
				{
					continue;
				}
				int m=xx+yy*width;
				if(lineOf[m]<0)
				{
					continue;
				}
				if(lineOf[m]!=id || Math.Abs(position[m]-at)>2)
				{
					return m;
				}
			}
			return -1;
		}

		private void AddPixel(Line l,int i)
		{
			l.pixels.Add(new Point(i%width,i/width));
			l.strength+=XY[i];
		}

		// Adds the line drawn by hand through the points (sketch coordinates), filling the steps between
		// them; a stroke that leaves the image gives one line per piece inside. Returns the lines added,
		// which are the last ones of lines.
		public int Add(ArrayList pixels)
		{
			int added=0;
			Line l=null;
			for(int i=0;i<pixels.Count;i++)
			{
				Point p=(Point)pixels[i];
				Point from=i>0?(Point)pixels[i-1]:p;
				int steps=Math.Max(Math.Abs(p.X-from.X),Math.Abs(p.Y-from.Y));
				for(int s=(i>0?1:0);s<=steps;s++)
				{
					int x=from.X+(int)Math.Round((p.X-from.X)*(double)s/Math.Max(1,steps));
					int y=from.Y+(int)Math.Round((p.Y-from.Y)*(double)s/Math.Max(1,steps));
					if(x<0 || y<0 || x>=width || y>=height)
					{
						l=null;
						continue;
					}
					if(l==null)
					{
						l=new Line();
						lines.Add(l);
						added++;
					}
					l.pixels.Add(new Point(x,y));
					if(XY!=null)
					{
						l.strength+=XY[x+y*width];
					}
				}
			}
			return added;
		}

		// Erases the outline pixels at the points (sketch coordinates): a line loses them, the pieces
		// left of it stay as lines (each with its share of the strength) and pieces under two pixels go.
		public void Remove(ArrayList pixels)
		{
			bool[] erased=new bool[width*height];
			for(int i=0;i<pixels.Count;i++)
			{
				Point p=(Point)pixels[i];
				if(p.X>=0 && p.Y>=0 && p.X<width && p.Y<height)
				{
					erased[p.X+p.Y*width]=true;
				}
			}
			ArrayList kept=new ArrayList();
			for(int i=0;i<lines.Count;i++)
			{
				Line l=(Line)lines[i];
				Line piece=null;
				bool touched=false;
				for(int j=0;j<l.pixels.Count;j++)
				{
					Point p=(Point)l.pixels[j];
					if(erased[p.X+p.Y*width])
					{
						touched=true;
						if(piece!=null && piece.pixels.Count>=2)
						{
							kept.Add(piece);
						}
						piece=null;
						continue;
					}
					if(piece==null)
					{
						piece=new Line();
					}
					piece.pixels.Add(p);
					piece.strength+=l.strength/l.pixels.Count;
				}
				if(!touched)
				{
					kept.Add(l);
				}
				else if(piece!=null && piece.pixels.Count>=2)
				{
					kept.Add(piece);
				}
			}
			lines=kept;
		}

		public void Dispose()
		{
			if(lines!=null)
			{
				lines.Clear();
			}
			lines=null;
			XY=null;
		}
	}
}
