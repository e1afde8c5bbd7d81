/*
 * Thins the edge map from NMS to lines one pixel wide. A pixel is removed only when it has 2 to 6
 * set neighbours forming one connected group, so line ends and connectivity survive. Among
 * removable neighbours the weaker one, by gradient magnitude in XY, goes first: it is pushed on a
 * stack and decided before the scan moves on. Neighbours outside the grid count as set.
 */
using System.Collections;

namespace Sketcher
{
	public class Thin
	{
		public bool[] pixels;
		private bool[] pixels0;
		private float[] XY;
		private int width;
		private int height;
		private ushort[] p=new ushort[8];
		private short[] xp=new short[]{-1,-1,0,1,1,1,0,-1};
		private short[] yp=new short[]{0,-1,-1,-1,0,1,1,1};
		public Thin(float[] XY,bool[] pixels0,int width, int height)
		{
			this.width=width;
			this.height=height;
			this.pixels0=pixels0;
			this.XY=XY;
			pixels=new bool[width*height];
			Compute();
		}

		public void Dispose()
		{
			pixels=null;
			p=null;
			xp=null;
			yp=null;
		}
		public unsafe void Compute()
		{
			fixed(bool* source=pixels0,target=pixels)
			{
				bool* o=source;
				bool* n=target;
				// Works on a copy, so pixels0 is left unchanged.
				for(int i=0;i<width*height;i++)
				{
					*((sbyte*)n)=*((sbyte*)o);
					n++;
					o++;
				}
				Stack removalCandidates=new Stack();
				int i0=0;
				fixed(bool* ptrPixels=pixels)
				{
					fixed(float* ptrXY=XY)
					{
						fixed(ushort* pPointer=p)
						{
							fixed(short* xpPointer=xp,ypPointer=yp)
							{
								bool* pixelPointer=ptrPixels;
								// Runs until the scan has passed every pixel and the stack is
								// empty. The scan advances only once the current pixel is kept or
								// removed, so a pixel is retested after its weaker neighbour has
								// been handled.
								while(i0<width*height || removalCandidates.Count>0)
								{
									if(removalCandidates.Count>0)
									{
										int i=(int)removalCandidates.Pop();
										if(RemovalCandidate(i,ptrPixels,pPointer,xpPointer,ypPointer))
										{
											int bestRemovalCandidate=BetterRemovalCandidate(i,ptrPixels,ptrXY,pPointer,xpPointer,ypPointer);
											if(bestRemovalCandidate==i)
											{
												ptrPixels[i]=false;
											}
											else
											{
												// i goes back under its weaker neighbour, so the
												// neighbour is decided first and i is retested
												// afterwards.
												removalCandidates.Push(i);
												removalCandidates.Push(bestRemovalCandidate);
											}
										}
									}
									else
									{
										if(*((sbyte*)pixelPointer)!=0)
										{
											if(RemovalCandidate(i0,ptrPixels,pPointer,xpPointer,ypPointer))
											{
												int bestRemovalCandidate=BetterRemovalCandidate(i0,ptrPixels,ptrXY,pPointer,xpPointer,ypPointer);
												if(bestRemovalCandidate==i0)
												{
													*pixelPointer=false;
													pixelPointer++;
													i0++;
												}
												else
												{
													removalCandidates.Push(bestRemovalCandidate);
												}
											}
											else
											{
												pixelPointer++;
												i0++;
											}
										}
										else
										{
											pixelPointer++;
											i0++;
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Fills p with the 8 neighbours in xp/yp order, 1 meaning set or outside the grid, then
		/// counts set neighbours and clear-to-set breaks going round. A clear diagonal between two
		/// set side neighbours is not a break, since those neighbours touch. One break and 2 to 6
		/// neighbours mean removal keeps the neighbours joined, and the pixel is neither an end nor
		/// enclosed.
		/// </summary>
		public unsafe bool RemovalCandidate(int position,bool* pixelsPointer,ushort* pPointer,short* xpPointer,short* ypPointer)
		{
			int x=position%width;
			int y=position/width;
			ushort* p0=pPointer;
			short* xp0=xpPointer;
			short* yp0=ypPointer;
			for(int i=0;i<8;i++)
			{
				if(x+(*xp0)<0 || x+(*xp0)>width-1 || y+(*yp0)<0 || y+(*yp0)>height-1)
				{
					*((short*)p0)=1;
				}
				else if(*((sbyte*)(pixelsPointer+x+(*xp0)+(y+(*yp0))*width))!=0)
				{
					*((short*)p0)=1;
				}
				else
				{
					*((short*)p0)=0;
				}
				p0++;
				xp0++;
				yp0++;
			}
			ushort nNeighbors=0;
			ushort nBlackWhite=0;
			p0=pPointer;
			for(int i=0;i<8;i++)
			{
				if(*((short*)p0)==1)
				{
					nNeighbors++;
				}
				else if(*((short*)p0)==0 && *(pPointer+((i+1)%8))==1)
				{
					if(i%2==0 || *(pPointer+((i+7)%8))==0)
					{
						nBlackWhite++;
					}
				}
				p0++;
			}
			if(nNeighbors>=2 && nNeighbors<=6 && nBlackWhite==1)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the first set neighbour, in xp/yp order, whose XY value is strictly lower and
		/// which is itself removable; otherwise returns position.
		/// </summary>
		public unsafe int BetterRemovalCandidate(int position,bool* pixelsPointer,float* XYPointer,ushort* pPointer,short* xpPointer,short* ypPointer)
		{
			int x=position%width;
			int y=position/width;
			short* xp0=xpPointer;
			short* yp0=ypPointer;
			for(int i=0;i<8;i++)
			{
				if((x+(*xp0)>=0 && x+(*xp0)<=width-1) && (y+(*yp0)>=0 && y+(*yp0)<=height-1))
				{
					if(*((sbyte*)(pixelsPointer+x+(*xp0)+(y+(*yp0))*width))!=0)
					{
						if(*(XYPointer+x+(*xp0)+width*(y+(*yp0)))<*(XYPointer+position))
						{
							if(RemovalCandidate(x+(*xp0)+(y+(*yp0))*width,pixelsPointer,pPointer,xpPointer,ypPointer))
							{
								return x+(*xp0)+(y+(*yp0))*width;
							}
						}
					}
				}
				xp0++;
				yp0++;
			}
			return position;
		}
	}
}
