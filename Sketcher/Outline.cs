/*
 * Projects the hysteresis edge lines, given at the Sketch size, onto a grid of width by height
 * pixels. It then decides which grid pixels each line may occupy. MakeOutline turns each line into
 * a run of distinct grid pixels and records the 4-neighbour links between them in connections.
 * IncludeExcludeOutline then claims pixels in marked and map, one line at a time in list order, so
 * a line handled earlier keeps a shared pixel, except that two line ends may share one.
 * ComputePixels rebuilds everything and Add extends it with the lines hysteresis has just
 * appended; after either, ComputeEdges draws the lines on the pixel-corner grid into edges,
 * keeping only edges beside a claimed pixel.
 */
using System;
using System.Drawing;
using System.Collections;

namespace Sketcher
{
	public class Outline
	{
		/// <summary>
		/// One flag per grid edge, filled by ComputeEdges and stored at the connections-style slot
		/// of the pixel pair the edge separates.
		/// </summary>
		public bool[] edges;
		public int width;
		public int height;
		/// <summary>
		/// One OutlineLine per hysteresis line, in the same order, so index i here matches
		/// hysteresis.lines[i] and is the outline id stored in map.
		/// </summary>
		public ArrayList lines;
		private Hysteresis hysteresis;
		private int width0;
		private int height0;
		/// <summary>
		/// The two pixels beside the edge SetEdge is handling; the ...0 fields hold those of the
		/// edge it set before. ComputeEdges resets all four to (-1,-1).
		/// </summary>
		private Point leftPixel=new Point(-1,-1);
		private Point rightPixel=new Point(-1,-1);
		private Point leftPixel0=new Point(-1,-1);
		private Point rightPixel0=new Point(-1,-1);
		/// <summary>
		/// Links between 4-adjacent grid pixels, with a stride of 2*width-1 per row. Slot 2x holds
		/// the link from (x,y) right to (x+1,y), and slot 2x+1 holds the link down to (x,y+1). The
		/// last column has no right link, so its down link uses slot 2*width-2. For example, with
		/// width 4, (1,2) down is at 2*1+1+2*7=17.
		/// </summary>
		private bool[] connections;
		/// <summary>
		/// Per grid pixel, 0 means free, 1 means held by one line end, and 2 means held by a line
		/// interior or by two line ends; a pixel at 2 is refused to every later line.
		/// </summary>
		public ushort[] marked;
		/// <summary>
		/// Set for each claimed pixel; SetEdge only sets an edge beside a pixel still flagged, and
		/// clears the flags of pixels it has moved past.
		/// </summary>
		private bool[] marked0;
		/// <summary>
		/// Index of the outline that claimed each pixel, -1 when free; lets the neighbour test
		/// ignore a line's own pixels.
		/// </summary>
		private int[] map;
		/// <summary>
		/// 8-neighbour offsets starting left and going clockwise with y downward; odd indices are
		/// the diagonals.
		/// </summary>
		private short[] xp=new short[]{-1,-1,0,1,1,1,0,-1};
		private short[] yp=new short[]{0,-1,-1,-1,0,1,1,1};

		public Outline(Hysteresis hysteresis,int width0,int height0,int width, int height)
		{
			this.width=width;
			this.height=height;
			this.width0=width0;
			this.height0=height0;
			this.hysteresis=hysteresis;
			// Allocated before ComputePixels, which clears it and lets MakeOutline fill it.
			connections=new bool[height*(2*width-1)];
			ComputePixels();
		}

		public void Dispose()
		{
			for(int i=0;i<lines.Count;i++)
			{
				OutlineLine l=(OutlineLine)lines[i];
				l.Dispose();
			}
			lines.Clear();
			connections=null;
			edges=null;
			marked=null;
			marked0=null;
			map=null;
			xp=null;
			yp=null;
			GC.Collect();
		}

		/// <summary>
		/// hysteresis.Add returns how many lines it appended, so only the last nLines entries are
		/// converted. These are then tested against the claims already in marked, which stay as
		/// they are; their ids continue from the existing count.
		/// </summary>
		public void Add(ArrayList pixels0)
		{
			int nLines=hysteresis.Add(pixels0);
			for(int i=hysteresis.lines.Count-nLines;i<hysteresis.lines.Count;i++)
			{
				Line l=(Line)hysteresis.lines[i];
				OutlineLine n=MakeOutline(l);
				lines.Add(n);
			}
			for(int i=lines.Count-nLines;i<lines.Count;i++)
			{
				OutlineLine l=(OutlineLine)lines[i];
				IncludeExcludeOutline(l,i);
			}
		}

		/// <summary>
		/// Claims cannot be withdrawn one line at a time, so after hysteresis drops lines every
		/// grid array is rebuilt.
		/// </summary>
		public void Remove(ArrayList pixels0)
		{
			hysteresis.Remove(pixels0);
			ComputePixels();
		}

		private void ComputePixels()
		{
			for(int i=0;i<connections.Length;i++)
			{
				connections[i]=false;
			}
			marked=new ushort[width*height];
			marked0=new bool[width*height];
			for(int i=0;i<marked.Length;i++)
			{
				marked[i]=0;
				marked0[i]=false;
			}
			map=new int[width*height];
			for(int i=0;i<map.Length;i++)
			{
				map[i]=-1;
			}
			// All lines are converted before any is claimed, so connections already holds every
			// line's links when IncludeExcludeOutline checks links to other lines.
			lines=new ArrayList();
			for(int i=0;i<hysteresis.lines.Count;i++)
			{
				Line l=(Line)hysteresis.lines[i];
				OutlineLine n=MakeOutline(l);
				lines.Add(n);	
			}
			for(int i=0;i<lines.Count;i++)
			{
				OutlineLine l=(OutlineLine)lines[i];
				IncludeExcludeOutline(l,i);
			}
		}

		/// <summary>
		/// Maps each source point by floor(coordinate*scale), clamped to the last column or row.
		/// Consecutive points landing in one grid pixel merge into one OutlinePixel whose start and
		/// stop span their indices. For example, source width 400 to width 100 gives scale 0.25, so
		/// X 0 to 3 all fall in column 0.
		/// </summary>
		private OutlineLine MakeOutline(Line line)
		{
			float scale=(float)width/(float)width0;
			float scaleY=(float)height/(float)height0;
			
			OutlineLine l=new OutlineLine();
			OutlinePixel op=null;
			for(int j=0;j<line.pixels.Count;j++)
			{
				Point p=(Point)line.pixels[j];
				Point pixel=new Point(Math.Min(width-1,(int)Math.Floor(p.X*scale)),Math.Min(height-1,(int)Math.Floor(p.Y*scaleY)));
				if(j==0 || op==null)
				{
					op=new OutlinePixel(pixel.X,pixel.Y);
					op.start=j;
					op.stop=j;
					l.AddPixel(op);
				}
				else if(op.x!=pixel.X || op.y!=pixel.Y)
				{
					Point previousP=(Point)line.pixels[j-1];
					Point previous=new Point(Math.Min(width-1,(int)Math.Floor(previousP.X*scale)),Math.Min(height-1,(int)Math.Floor(previousP.Y*scaleY)));
					op=new OutlinePixel(pixel.X,pixel.Y);
					op.start=j;
					op.stop=j;
					l.AddPixel(op);
					// A diagonal step is routed through one of the two corner pixels, so every
					// recorded link is 4-adjacent. The corner whose centre (+0.5) lies nearer the
					// scaled midpoint of the two source points is used, with ties going to pixel1.
					if(Math.Abs(pixel.X-previous.X)==1 && Math.Abs(pixel.Y-previous.Y)==1)
					{
						Point pixel1=new Point(pixel.X,previous.Y);
						Point pixel2=new Point(previous.X,pixel.Y);
						PointF edge=new PointF((p.X+previousP.X)*0.5f,(p.Y+previousP.Y)*0.5f);
						float distance1=(pixel1.X-edge.X*scale+0.5f)*(pixel1.X-edge.X*scale+0.5f)+(pixel1.Y-edge.Y*scaleY+0.5f)*(pixel1.Y-edge.Y*scaleY+0.5f);
						float distance2=(pixel2.X-edge.X*scale+0.5f)*(pixel2.X-edge.X*scale+0.5f)+(pixel2.Y-edge.Y*scaleY+0.5f)*(pixel2.Y-edge.Y*scaleY+0.5f);
						if(distance1<=distance2)
						{
							Connect(pixel,pixel1);
							Connect(pixel1,previous);
						}
						else
						{
							Connect(pixel,pixel2);
							Connect(pixel2,previous);
						}
					}
					else
					{
						// Connect only records 4-adjacent pairs, so a jump of more than one pixel
						// leaves no link.
						Connect(pixel,previous);
					}
				}
				else
				{
					op.stop=j;
				}
			}
			return l;
		}

		/// <summary>
		/// Decides for each pixel of this line whether the line may occupy it, and updates marked,
		/// marked0 and map for the pixels it takes.
		/// </summary>
		private void IncludeExcludeOutline(OutlineLine outlineLine,int outlineId)
		{
			for(int iPixel=0;iPixel<outlineLine.pixels.Count;iPixel++)
			{
				OutlinePixel pixel=(OutlinePixel)outlineLine.pixels[iPixel];
				if(marked[pixel.x+pixel.y*width]>=2)
				{
					pixel.included=false;
				}
				else if(marked[pixel.x+pixel.y*width]==1 && iPixel!=0 && iPixel!=outlineLine.pixels.Count-1)
				{
					pixel.included=false;
				}
				else if(marked[pixel.x+pixel.y*width]==1)
				{
					pixel.included=true;
					marked[pixel.x+pixel.y*width]=2;
					marked0[pixel.x+pixel.y*width]=true;
					map[pixel.x+pixel.y*width]=outlineId;
				}
				else if(marked[pixel.x+pixel.y*width]==0)
				{
					// A free pixel is rejected when it touches a pixel held by another outline
					// without a recorded link. A diagonal neighbour also counts as linked when
					// either corner path is linked on both steps.
					bool loose=false;
					for(int i=0;i<8;i++)
					{
						if(pixel.x+xp[i]>=0.0 && pixel.x+xp[i]<width && pixel.y+yp[i]>=0.0 && pixel.y+yp[i]<height && marked[pixel.x+xp[i]+(pixel.y+yp[i])*width]>0 && map[pixel.x+xp[i]+(pixel.y+yp[i])*width]!=outlineId)
						{
							Point neighbor=new Point(pixel.x+xp[i],pixel.y+yp[i]);
							if(!Connected(pixel,neighbor))
							{
								if(i%2==1)
								{
									Point neighbor1=new Point(pixel.x,neighbor.Y);
									if(Connected(pixel,neighbor1) && Connected(neighbor1,neighbor))
									{
										continue;
									}
									Point neighbor2=new Point(neighbor.X,pixel.y);
									if(Connected(pixel,neighbor2) && Connected(neighbor2,neighbor))
									{
										continue;
									}
								}
								loose=true;
								break;
							}
						}
					}
					if(!loose)
					{
						pixel.included=true;
						// Ends mark 1 so one more line end can still join here.
						if(iPixel==0 || iPixel==outlineLine.pixels.Count-1)
						{
							marked[pixel.x+pixel.y*width]=1;
							marked0[pixel.x+pixel.y*width]=true;
							map[pixel.x+pixel.y*width]=outlineId;
						}
						else
						{
							marked[pixel.x+pixel.y*width]=2;
							marked0[pixel.x+pixel.y*width]=true;
							map[pixel.x+pixel.y*width]=outlineId;
						}
					}
					else
					{
						pixel.included=false;
					}
				}
			}
		}

		/// <summary>
		/// Works on pixel corners: points are rounded and clamped to width and height, not width-1,
		/// so a node may sit on the far border. Each step between consecutive points becomes one
		/// grid edge, or two through a corner node for a diagonal step. The corner used is the one
		/// with the smaller summed distance to both scaled points. marked0 is not refilled here, so
		/// flags already cleared by SetEdge stay cleared.
		/// </summary>
		public void ComputeEdges()
		{
			float scale=(float)width/(float)width0;
			float scaleY=(float)height/(float)height0;
			edges=new bool[height*(2*width+1)];
			leftPixel.X=-1;
			leftPixel.Y=-1;
			rightPixel.X=-1;
			rightPixel.Y=-1;
			leftPixel0.X=-1;
			leftPixel0.Y=-1;
			rightPixel0.X=-1;
			rightPixel0.Y=-1;
			for (int i=0;i<edges.Length;i++)
			{					
				edges[i]=false;
			}
			for(int i=0;i<hysteresis.lines.Count;i++)
			{
				Line l=(Line)hysteresis.lines[i];
				for(int j=0;j<l.pixels.Count-1;j++)
				{
					Point p=(Point)l.pixels[j];
					Point pixel1=new Point(Math.Min(width,(int)Math.Round(p.X*scale)),Math.Min(height,(int)Math.Round(p.Y*scaleY)));
					Point pnext=(Point)l.pixels[j+1];
					Point pixel2=new Point(Math.Min(width,(int)Math.Round(pnext.X*scale)),Math.Min(height,(int)Math.Round(pnext.Y*scaleY)));
					// Both points rounded to one node give no edge.
					if(pixel1==pixel2)
					{
						continue;
					}
					if(pixel1.X!=pixel2.X && pixel1.Y==pixel2.Y)
					{
						SetEdge(pixel1,pixel2,true);
					}						
					else if(pixel1.X==pixel2.X && pixel1.Y!=pixel2.Y)
					{
						SetEdge(pixel1,pixel2,true);
					}						
					else if(Math.Abs(pixel1.X-pixel2.X)+Math.Abs(pixel1.Y-pixel2.Y)==2)
					{							
						Point pixelA=new Point(pixel1.X,pixel2.Y);
						Point pixelB=new Point(pixel2.X,pixel1.Y);
						double distanceA=Math.Sqrt((p.X*scale-pixelA.X)*(p.X*scale-pixelA.X)+(p.Y*scaleY-pixelA.Y)*(p.Y*scaleY-pixelA.Y))+Math.Sqrt((pnext.X*scale-pixelA.X)*(pnext.X*scale-pixelA.X)+(pnext.Y*scaleY-pixelA.Y)*(pnext.Y*scaleY-pixelA.Y));
						double distanceB=Math.Sqrt((p.X*scale-pixelB.X)*(p.X*scale-pixelB.X)+(p.Y*scaleY-pixelB.Y)*(p.Y*scaleY-pixelB.Y))+Math.Sqrt((pnext.X*scale-pixelB.X)*(pnext.X*scale-pixelB.X)+(pnext.Y*scaleY-pixelB.Y)*(pnext.Y*scaleY-pixelB.Y));
						if(distanceA<distanceB || (distanceA==distanceB && !(pixel2.X>pixel1.X && pixel2.Y<pixel1.Y))) // a tie takes the corner beside the line's pixels
						{
							SetEdge(pixel1,pixelA,true);
							SetEdge(pixelA,pixel2,true);
						}
						else
						{
							SetEdge(pixel1,pixelB,true);
							SetEdge(pixelB,pixel2,true);
						}
					}							
				}					
			}
		}

		private bool Connected(OutlinePixel outlinePixel1,OutlinePixel outlinePixel2)
		{
			Point pixel1=new Point(outlinePixel1.x,outlinePixel1.y);
			Point pixel2=new Point(outlinePixel2.x,outlinePixel2.y);
			return Connected(pixel1,pixel2);
		}

		private bool Connected(OutlinePixel outlinePixel1, Point pixel2)
		{
			Point pixel1=new Point(outlinePixel1.x,outlinePixel1.y);
			return Connected(pixel1,pixel2);
		}

		/// <summary>
		/// Pairs that are not 4-adjacent, diagonals included, report false.
		/// </summary>
		private bool Connected(Point pixel1, Point pixel2)
		{
			if(pixel1.X==pixel2.X && Math.Abs(pixel1.Y-pixel2.Y)==1) // vertical connection
			{
				if(pixel1.X==width-1)
				{
					return connections[2*pixel1.X+Math.Min(pixel1.Y,pixel2.Y)*(2*width-1)];
				}
				else
				{
					return connections[2*pixel1.X+1+Math.Min(pixel1.Y,pixel2.Y)*(2*width-1)];
				}					
			}
			else if(pixel1.Y==pixel2.Y && Math.Abs(pixel1.X-pixel2.X)==1) // horizontal connection
			{
				return connections[2*Math.Min(pixel1.X,pixel2.X)+pixel1.Y*(2*width-1)];
			}
			return false;
		}

		private void Connect(OutlinePixel outlinePixel1,OutlinePixel outlinePixel2)
		{
			Point pixel1=new Point(outlinePixel1.x,outlinePixel1.y);
			Point pixel2=new Point(outlinePixel2.x,outlinePixel2.y);
			Connect(pixel1,pixel2);
		}

		private void Connect(Point pixel1, Point pixel2)
		{
			if(pixel1.X==pixel2.X && Math.Abs(pixel1.Y-pixel2.Y)==1) // vertical connection
			{
				if(pixel1.X==width-1)
				{
					connections[2*pixel1.X+Math.Min(pixel1.Y,pixel2.Y)*(2*width-1)]=true;
				}
				else
				{
					connections[2*pixel1.X+1+Math.Min(pixel1.Y,pixel2.Y)*(2*width-1)]=true;
				}					
			}
			else if(pixel1.Y==pixel2.Y && Math.Abs(pixel1.X-pixel2.X)==1) // horizontal connection
			{
				connections[2*Math.Min(pixel1.X,pixel2.X)+pixel1.Y*(2*width-1)]=true;
			}
			return;
		}

		/// <summary>
		/// Counts the links from a pixel to its up to four neighbours, reading the same slots as
		/// Connected and skipping sides on the border.
		/// </summary>
		private int ConnectionsCount(Point pixel)
		{
			int count=0;
			if(pixel.Y<height-1) // down
			{
				if(pixel.X==width-1)
				{
					if(connections[2*pixel.X+pixel.Y*(2*width-1)])
					{
						count+=1;
					}
				}
				else
				{
					if(connections[2*pixel.X+1+pixel.Y*(2*width-1)])
					{
						count+=1;
					}
				}
			}
			if(pixel.Y>0) // up
			{
				if(pixel.X==width-1)
				{
					if(connections[2*pixel.X+(pixel.Y-1)*(2*width-1)])
					{
						count+=1;
					}
				}
				else
				{
					if(connections[2*pixel.X+1+(pixel.Y-1)*(2*width-1)])
					{
						count+=1;
					}
				}
			}
			if(pixel.X>0) // left
			{
				if(connections[2*(pixel.X-1)+pixel.Y*(2*width-1)])
				{
					count+=1;
				}
			}
			if(pixel.X<width-1) // right
			{
				if(connections[2*pixel.X+pixel.Y*(2*width-1)])
				{
					count+=1;
				}
			}
			return count;
		}

		/// <summary>
		/// Finds the two pixels on either side of the edge from node1 to node2: a vertical edge at
		/// column x touches pixels x-1 and x, and a horizontal edge at row y touches rows y-1 and
		/// y. Border edges have a side outside the grid and are skipped, as are edges with neither
		/// side flagged in marked0. For example, nodes (3,2) and (3,3) give slot 2*2+2*(2*width-1).
		/// </summary>
		private void SetEdge(Point node1,Point node2,bool value)
		{
			if(node1.X==node2.X && node1.Y==node2.Y+1)
			{
				leftPixel.X=node2.X-1;
				leftPixel.Y=node2.Y;
				rightPixel.X=node2.X;
				rightPixel.Y=node2.Y;
			}
			else if(node1.X==node2.X && node1.Y+1==node2.Y)
			{
				leftPixel.X=node1.X;
				leftPixel.Y=node1.Y;
				rightPixel.X=node1.X-1;
				rightPixel.Y=node1.Y;
			}
			else if(node1.X==node2.X+1 && node1.Y==node2.Y)
			{
				leftPixel.X=node2.X;
				leftPixel.Y=node2.Y;
				rightPixel.X=node2.X;
				rightPixel.Y=node2.Y-1;					
			}
			else if(node1.X+1==node2.X && node1.Y==node2.Y)
			{
				leftPixel.X=node1.X;
				leftPixel.Y=node1.Y-1;
				rightPixel.X=node1.X;
				rightPixel.Y=node1.Y;					
			}
			if(leftPixel.X<0 || leftPixel.Y<0 || rightPixel.X<0 || rightPixel.Y<0)
			{
				return;
			}				
			if(leftPixel.X>=width || leftPixel.Y>=height || rightPixel.X>=width || rightPixel.Y>=height)
			{
				return;
			}				
			if(!marked0[leftPixel.X+leftPixel.Y*width] && !marked0[rightPixel.X+rightPixel.Y*width])
			{
				return;
			}
			if(node1.X==node2.X && node1.X>0 && node1.X<width && Math.Abs(node1.Y-node2.Y)==1) // vertical edge
			{
				edges[2*(node1.X-1)+Math.Min(node1.Y,node2.Y)*(2*width-1)]=value;
			}
			else if(node1.Y==node2.Y && node1.Y>0 && node1.Y<height && Math.Abs(node1.X-node2.X)==1) // horizontal edge
			{
				if(Math.Max(node1.X,node2.X)==width)
				{
					edges[2*Math.Min(node1.X,node2.X)+(node1.Y-1)*(2*width-1)]=value;
				}
				else
				{
					edges[2*Math.Min(node1.X,node2.X)+1+(node1.Y-1)*(2*width-1)]=value;
				}
			}
			// Once an edge is set, the previous edge's left pixel loses its marked0 flag unless it
			// is again the left pixel, and likewise for the right one, so a pixel stops enabling
			// edges once the line has moved past it.
			if(leftPixel0!=leftPixel && leftPixel0.X>=0 && leftPixel0.Y>=0 && leftPixel0.X<width && leftPixel0.Y<height)
			{
				marked0[leftPixel0.X+leftPixel0.Y*width]=false;
			}
			if(rightPixel0!=rightPixel && rightPixel0.X>=0 && rightPixel0.Y>=0 && rightPixel0.X<width && rightPixel0.Y<height)
			{
				marked0[rightPixel0.X+rightPixel0.Y*width]=false;
			}
			leftPixel0=leftPixel;
			rightPixel0=rightPixel;
		}
	}
	/// <summary>
	/// Grid pixels of one line in path order, as built by MakeOutline.
	/// </summary>
	public class OutlineLine
	{
		public ArrayList pixels;
		public OutlineLine()
		{
			pixels=new ArrayList();
		}
		public void Dispose()
		{
			pixels.Clear();
		}
		public void AddPixel(OutlinePixel pixel)
		{
			pixels.Add(pixel); 
		}
		public void Smooth()
		{
		}
	}
	/// <summary>
	/// start and stop are the first and last indices in the source Line.pixels that map to this
	/// grid pixel; included is later settled by IncludeExcludeOutline.
	/// </summary>
	public class OutlinePixel
	{
		public int x;
		public int y;
		public int start;
		public int stop;
		public bool included;
		public OutlinePixel(int x,int y)
		{
			this.x=x;
			this.y=y;
			included=true;
		}
	}
}
