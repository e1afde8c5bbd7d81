/*
 * Builds the outline of one segmented group as closed loops from the pyramid's edge data. Compute
 * walks every edge touching the group's nodes down to base-level pixel pairs, collects the pairs
 * that cross into each neighbouring group into a Block, and gets each block's pieces by computing
 * them, by reusing them from the previous run, or from the neighbour's Border. It then chains the
 * pieces end to start into assemblies, bridging gaps along the image frame with RectDist and
 * RectPath. It marks each assembly external or not by its summed angle, and it may append a
 * whole-frame assembly. A Block is shared by the two Borders of a pair and is found by group id in
 * the Borders list, so the order in which borders compute matters.
 */
using System;
using System.Collections;
using System.Drawing;

namespace Segmentation
{
	public class Border
	{
		public int groupId;
		/// <summary>
		/// Sum of the pixel counts of the pieces chained into assemblies; frame bridges from
		/// RectPath are not counted, and Compute adds to the current value.
		/// </summary>
		public int length;
		/// <summary>
		/// Loops built by Compute, each a list of pieces in which every piece's end point is the
		/// next piece's start.
		/// </summary>
		public ArrayList assemblies;
		/// <summary>
		/// Maps a neighbouring group id to the index of its shared Block in blocks; a neighbour
		/// with no entry has no block recorded yet.
		/// </summary>
		public Hashtable blockIds;
		
		private Pyramid pyramid; // Must be new (for new segmentation).
		private int width;
		private int height;
		/// <summary>
		/// Owning collection; its borders list is indexed by group id to reach a neighbour's
		/// blocks.
		/// </summary>
		private Borders borders;
		/// <summary>
		/// Holds both the blocks this border created (rightGroupId == groupId) and those borrowed
		/// from a neighbour's Border.
		/// </summary>
		private ArrayList blocks;
		
		public Border ( Borders borders )
		{
			this.borders = borders;
			this.pyramid = borders.pyramid;
			// The id is the number of borders present at construction, so the border for group k
			// must sit at index k of borders.borders for the neighbour lookups in Compute to land
			// correctly.
			this.groupId = borders.borders.Count;
			this.width = borders.width;
			this.height = borders.height;
			this.blocks = new ArrayList();
			this.assemblies = new ArrayList();
			this.blockIds = new Hashtable();
			this.length = 0;
		}
		
		public void Compute ()
		{
			// The previous blocks are kept so that a block for the same neighbour pair can take
			// over its already computed pieces.
			ArrayList oldBlocks = (ArrayList) blocks.Clone();
			blocks = new ArrayList();
			assemblies = new ArrayList();
			blockIds = new Hashtable();
			
			Group g = (Group) pyramid.groups[groupId];
			// Edge indices below the first level offset are base-level edges between two pixels;
			// larger ones are merged edges whose parts are reached through edgeChild.
			int nonEdgeCount = pyramid.edgeLevelOffset[1];
			
			for ( int a = 0; a < g.nodes.Count; a ++ )
			{
				int n = (int) g.nodes[a];
				// Pairs are stored two entries per edge; starting at edgeMap[n], this visits the
				// consecutive edges whose first endpoint is n and skips an edge whose two
				// endpoints are equal.
				for ( int e = 2 * pyramid.edgeMap[n]; e < 2 * pyramid.edgeLength && pyramid.edgePair[e] == n; e += 2 )
					if ( pyramid.edgePair[e] != pyramid.edgePair[e+1] )
					{
						int start = e / 2;
						// Depth-first walk from one edge down to the base-level pixel pairs it
						// covers.
						Stack todo = new Stack();
						todo.Push(start);
						while ( todo.Count > 0 )
						{
							int ep = (int) todo.Pop();
							if ( ep < nonEdgeCount ) // edge
							{
								int p1 = pyramid.edgePair[2*ep]; // first pixel
								int p2 = pyramid.edgePair[2*ep+1]; // second pixel
								int g1 = pyramid.pixelGroup[p1];
								int g2 = pyramid.pixelGroup[p2];
								
								if ( g1 != g2 )
								{
									// A block belongs to the larger group id: its left side is the
									// smaller group, its right side the larger, and its vectors
									// run from the left pixel to the right pixel.
									if ( g1 == groupId )
									{
										if ( blockIds.Contains(g2) )
										{
											if ( g2 < g1 ) // one vector for one border is sufficient
											{
												int block = (int) blockIds[g2]; 
												Block bl = (Block) blocks[block];
												bl.AddVector(p2,p1,width);
											}
										}
										else
										{
											// With g2 < g1 this border owns the block. For
											// example, group 5 meeting group 3 creates a Block
											// with left 3 and right 5 here, and border 3 later
											// borrows it.
											if ( g2 < g1 )
											{
												Block newBlock = new Block(blocks.Count,g2,groupId,width);
												blocks.Add(newBlock);
												blockIds.Add(g2,newBlock.id);
												newBlock.AddVector(p2,p1,width);
											}
											else // look at old blocks
											{
												// The block is taken from the larger neighbour's
												// list only if that neighbour's Compute has already
												// run; when none matches, no id is recorded, so
												// later edges search again.
												Border tempBorder = (Border) borders.borders[g2];
												for ( int temp = 0; temp < tempBorder.blocks.Count; temp ++ )
												{
													Block tmp = (Block) tempBorder.blocks[temp];
													if ( tmp.leftGroupId == g1 )
													{
														blockIds.Add(g2,blocks.Count);
														blocks.Add(tmp);
														break;
													}
												}
											}
										}
									}
									else
									{
										// Mirror case with p1 in the neighbour group; groupId is
										// passed as the right side here.
										if ( blockIds.Contains(g1) )
										{
											if ( g1 < g2 ) // one vector for one border is sufficient
											{
												int block = (int) blockIds[g1]; 
												Block bl = (Block) blocks[block];
												bl.AddVector(p1,p2,width);
											}
										}
										else
										{
											if ( g1 < g2 )
											{
												Block newBlock = new Block(blocks.Count,g1,groupId,width);
												blocks.Add(newBlock);
												blockIds.Add(g1,newBlock.id);
												newBlock.AddVector(p1,p2,width);
											}
											else // look at old blocks
											{
												Border tempBorder = (Border) borders.borders[g1];
												for ( int temp = 0; temp < tempBorder.blocks.Count; temp ++ )
												{
													Block tmp = (Block) tempBorder.blocks[temp];
													if ( tmp.leftGroupId == g2 )
													{
														blockIds.Add(g1,blocks.Count);
														blocks.Add(tmp);
														break;
													}
												}
											}
										}
									}

									// Siblings are followed only from a non-start edge whose
									// pixels lie in different groups, so a same-group pair ends
									// its sibling chain.
									int sib = pyramid.edgeSib[ep];
									if ( sib != -1 && ep != start )
									{
										todo.Push(sib);
									}
								}
							}
							else
							{
								// A merged edge always descends to its child, and it adds its
								// sibling too unless it is the start edge, which is walked only
								// downward.
								if ( ep != start && pyramid.edgeSib[ep] != -1 )
								{
									int sib  = pyramid.edgeSib[ep];
									todo.Push(sib);
									int child = pyramid.edgeChild[ep];
									todo.Push(child);
								}
								else
								{
									int child = pyramid.edgeChild[ep];
									todo.Push(child);
								}
							}
						}
					}
				// A second pass covers the edges where n is the second endpoint, listed through
				// edgeReverse between edgeReverseMap[n] and edgeReverseMap[n+1]. The walk is the
				// same but has no equal-endpoint check.
				for ( int b = pyramid.edgeReverseMap[n]; b < pyramid.edgeReverseMap[n+1]; b ++ )
				{
					int e = 2 * pyramid.edgeReverse[b];
						
					int start = e / 2;
					Stack todo = new Stack();
					todo.Push(start);
					while ( todo.Count > 0 )
					{
						int ep = (int) todo.Pop();
						if ( ep < nonEdgeCount ) // edge
						{
							int p1 = pyramid.edgePair[2*ep]; // first pixel
							int p2 = pyramid.edgePair[2*ep+1]; // second pixel
							int g1 = pyramid.pixelGroup[p1];
							int g2 = pyramid.pixelGroup[p2];
								
							if ( g1 != g2 )
							{
								if ( g1 == groupId )
								{
									if ( blockIds.Contains(g2) )
									{
										if ( g2 < g1 ) // one vector for one border is sufficient
										{
											int block = (int) blockIds[g2]; 
											Block bl = (Block) blocks[block];
											bl.AddVector(p2,p1,width);
										}
									}
									else
									{
										if ( g2 < g1 )
										{
											Block newBlock = new Block(blocks.Count,g2,groupId,width);
											blocks.Add(newBlock);
											blockIds.Add(g2,newBlock.id);
											newBlock.AddVector(p2,p1,width);
										}
										else // look at old blocks
										{
											Border tempBorder = (Border) borders.borders[g2];
											for ( int temp = 0; temp < tempBorder.blocks.Count; temp ++ )
											{
												Block tmp = (Block) tempBorder.blocks[temp];
												if ( tmp.leftGroupId == g1 )
												{
													blockIds.Add(g2,blocks.Count);
													blocks.Add(tmp);
													break;
												}
											}
										}
									}
								}
								else
								{
									if ( blockIds.Contains(g1) )
									{
										if ( g1 < g2 ) // one vector for one border is sufficient
										{
											int block = (int) blockIds[g1]; 
											Block bl = (Block) blocks[block];
											bl.AddVector(p1,p2,width);
										}
									}
									else
									{
										if ( g1 < g2 )
										{
											Block newBlock = new Block(blocks.Count,g1,groupId,width);
											blocks.Add(newBlock);
											blockIds.Add(g1,newBlock.id);
											newBlock.AddVector(p1,p2,width);
										}
										else // look at old blocks
										{
											Border tempBorder = (Border) borders.borders[g1];
											for ( int temp = 0; temp < tempBorder.blocks.Count; temp ++ )
											{
												Block tmp = (Block) tempBorder.blocks[temp];
												if ( tmp.leftGroupId == g2 )
												{
													blockIds.Add(g1,blocks.Count);
													blocks.Add(tmp);
													break;
												}
											}
										}
									}
								}

								int sib = pyramid.edgeSib[ep];
								if ( sib != -1 && ep != start )
								{
									todo.Push(sib);
								}
							}
						}
						else
						{
							if ( ep != start && pyramid.edgeSib[ep] != -1 )
							{
								int sib  = pyramid.edgeSib[ep];
								todo.Push(sib);
								int child = pyramid.edgeChild[ep];
								todo.Push(child);
							}
							else
							{
								int child = pyramid.edgeChild[ep];
								todo.Push(child);
							}
						}
					}
				}
			}

			// Pieces are gathered in Hashtable order, not in block creation order.
			ArrayList pieces = new ArrayList();
			foreach ( Int32 tid in blockIds.Values )
			{
				Block bl = (Block) blocks[tid];
				
				// Only owned blocks get pieces here: a previous block with the same left and right
				// ids hands over its piece list, and otherwise Block.Compute builds them. Borrowed
				// blocks bring the pieces their owner built.
				if ( bl.rightGroupId == groupId )
				{
					if ( oldBlocks.Count != 0 )
					{
						for ( int ob = 0; ob < oldBlocks.Count; ob ++ )
						{
							Block old = (Block) oldBlocks[ob];
							if(  bl.leftGroupId == old.leftGroupId && bl.rightGroupId == old.rightGroupId )
							{
								bl.pieces = old.pieces;
								break;
							}
						}
					}
					if ( bl.pieces.Count == 0 )
					{
						bl.Compute();
					}
				}
				pieces.AddRange(bl.pieces);
			}

			// Each round seeds an assembly with the first leftover piece and chains pieces until
			// the path's end returns to its start point.
			while ( pieces.Count > 0 )
			{
				Assembly assembly = new Assembly(groupId);
				assembly.id = assemblies.Count;
				assemblies.Add(assembly);

				assembly.pieces.Add(pieces[0]);
				pieces.RemoveAt(0);
				Piece p = (Piece) assembly.pieces[0];
				assembly.length += p.pixels.GetLength(0);
				this.length += p.pixels.GetLength(0);
				Point start;
				Point end;
				// A piece whose right group is this one is read forward, and otherwise backward,
				// so pieces from blocks where this group is on the left are walked reversed.
				if ( p.rightGroupId == groupId )
				{
					start = p.pixels[0];
					end = p.pixels[p.pixels.GetLength(0)-1];
				}
				else
				{
					start = p.pixels[p.pixels.GetLength(0)-1];
					end = p.pixels[0];
				}
				
				while ( end != start )
				{
					// When the path ends on the image frame, it moves along the frame to the
					// nearest start point (in RectDist's direction) among the assembly's own start
					// and the starts of the leftover pieces.
					if ( end.X == 0 || end.X == width || end.Y == 0 || end.Y == height )
					{
						// One more than the frame's perimeter, so any frame point found beats it.
						int dist = 2 * ( width + height ) + 1;
						Point nearestStart = new Point(-1,-1);

						if ( start.X == 0 || start.X == width || start.Y == 0 || start.Y == height )
						{
							int temp = RectDist(end,start,width,height);
							if ( temp < dist )
							{
								nearestStart = start;
								dist = temp;
							}
						}
						
						for ( int s = 0; s < pieces.Count; s ++ )
						{
							p = (Piece) pieces[s];
							
							Point pStart;
							if ( p.rightGroupId == groupId )
							{
								pStart = p.pixels[0];
							}
							else
							{
								pStart = p.pixels[p.pixels.GetLength(0)-1];
							}

							if ( pStart.X == 0 || pStart.X == width || pStart.Y == 0 || pStart.Y == height )
							{
								int temp = RectDist(end,pStart,width,height);
								if ( temp < dist )
								{
									nearestStart = pStart;
									dist = temp;
								}
							}
						}

						// The bridge follows the frame through the corners RectPath inserts, and
						// the new end is the chosen start point.
						Piece tempPiece = new Piece(0,-1,groupId,RectPath(end,nearestStart,width,height));
						assembly.pieces.Add(tempPiece);
						end = tempPiece.pixels[tempPiece.pixels.GetLength(0)-1];
					}

					// Appends the first leftover piece that starts exactly at the current end.
					for ( int ot = 0; ot < pieces.Count; ot ++ )
					{
						p = (Piece) pieces[ot];
						
						Point pStart;
						Point pEnd;
						if ( p.rightGroupId == groupId )
						{
							pStart = p.pixels[0];
							pEnd = p.pixels[p.pixels.GetLength(0)-1];
						}
						else
						{
							pStart = p.pixels[p.pixels.GetLength(0)-1];
							pEnd = p.pixels[0];
						}

						if ( pStart == end )
						{
							assembly.pieces.Add(p);
							assembly.length += p.pixels.GetLength(0);
							this.length += p.pixels.GetLength(0);
							end = pEnd;
							pieces.RemoveAt(ot);
							break;
						}
					}
				}
			}

			// Sums the signed piece angles, negating those of reversed pieces, plus the turn at
			// each join, which Piece.Angle computes from the last two points of one piece and the
			// second point of the next.
			for ( int ass = 0; ass < assemblies.Count; ass ++ )
			{
				Assembly assembly = (Assembly) assemblies[ass];
				int angle = 0;
				Piece p = (Piece) assembly.pieces[0];
				Point p1,p2;
				Point pBefLast;
				if ( p.rightGroupId == groupId ) 
				{
					angle += p.angle;
					// pBefLast is the second point of the first piece in walking order and is used
					// for the closing join.
					pBefLast = p.pixels[1];
					p1 = p.pixels[p.pixels.GetLength(0) - 2];
					p2 = p.pixels[p.pixels.GetLength(0) - 1];
				}
				else
				{
					angle -= p.angle;
					pBefLast = p.pixels[p.pixels.GetLength(0) - 2];
					p2 = p.pixels[0];
					p1 = p.pixels[1];
				}
					
				for ( int ap = 1; ap < assembly.pieces.Count; ap ++ )
				{
					p = (Piece) assembly.pieces[ap];
					if ( p.rightGroupId == groupId )
					{
						angle += p.angle;
						Point temp = p.pixels[1];
						angle += p.Angle(p1,p2,temp);
						p1 = p.pixels[p.pixels.GetLength(0) - 2];
						p2 = p.pixels[p.pixels.GetLength(0) - 1];
					}
					else
					{
						angle -= p.angle;
						Point temp = p.pixels[p.pixels.GetLength(0) - 2];
						angle += p.Angle(p1,p2,temp);
						p2 = p.pixels[0];
						p1 = p.pixels[1];
					}
				}
				// Closing turn from the last piece back into the first; a positive total marks the
				// assembly external.
				angle += p.Angle(p1,p2,pBefLast);
				if ( angle > 0 ) assembly.external = true;
				else assembly.external = false;
				// A single-piece loop is rotated to start at its lowest raster index X + Y*width,
				// on the assumption that the array's last point repeats its first.
				if ( assembly.pieces.Count == 1 )
				{
					int pos = 0;
					for ( int q = 1; q < p.pixels.GetLength(0); q ++ )
					{
						if ( p.pixels[q].X + p.pixels[q].Y * width < p.pixels[pos].X + p.pixels[pos].Y * width )
						{
							pos = q;
						}
					}
					// For [A,B,C,D,A] with C lowest, pos is 2: C and D go first, then A and B, and
					// the last slot repeats C, giving [C,D,A,B,C]. The result is written back into
					// the existing pixel array.
					Point[] temp = (Point[]) p.pixels.Clone();
					Array.Copy(p.pixels,pos,temp,0,p.pixels.GetLength(0)-pos-1);
					Array.Copy(p.pixels,0,temp,p.pixels.GetLength(0)-pos-1,pos);
					temp[temp.GetLength(0)-1] = temp[0];
					Array.Copy(temp,0,p.pixels,0,temp.GetLength(0));
				}
			}

			// Stays true only if external loops exist and every point of each non-external loop
			// lies inside some external loop's bounding box.
			bool addExternal = true;
			ArrayList boundaries = new ArrayList();
			for ( int ass = 0; ass < this.assemblies.Count; ass ++ )
			{
				Assembly assembly = (Assembly) assemblies[ass];
				
				if( assembly.external == true )
				{
					// The bounding box grows point by point from a zero-size rectangle at the
					// first point; Right and Bottom are X+Width and Y+Height.
					Rectangle r = new Rectangle();
					for ( int s = 0; s < assembly.pieces.Count; s ++ )
					{
						Piece p = (Piece) assembly.pieces[s];
						for ( int qp = 0; qp < p.pixels.Length; qp ++ )
						{
							if ( s == 0 && qp == 0 )
							{
								r = new Rectangle(p.pixels[qp],new Size(0,0));
							}
							else
							{
								if ( p.pixels[qp].X < r.Left )
								{
									r.Width += ( r.X - p.pixels[qp].X );
									r.X = p.pixels[qp].X;
								}
								else if ( p.pixels[qp].X > r.Right )
								{
									r.Width = ( p.pixels[qp].X - r.X );
								}
								if ( p.pixels[qp].Y < r.Top )
								{
									r.Height += ( r.Y - p.pixels[qp].Y );
									r.Y = p.pixels[qp].Y;
								}
								else if ( p.pixels[qp].Y > r.Bottom )
								{
									r.Height = ( p.pixels[qp].Y - r.Y );
								}
							}
						}
					}
					boundaries.Add(r);
				}
			}

			if ( boundaries.Count == 0 )
			{
				addExternal = false;
			}
			else
			{
				for ( int assembly = 0; assembly < assemblies.Count; assembly ++ )
				{
					Assembly a = (Assembly) assemblies[assembly];
					if ( !a.external )
					{
						for ( int s = 0; s < a.pieces.Count && addExternal != false; s ++ )
						{
							Piece p = (Piece) a.pieces[s];
							for ( int qp = 0; qp < p.pixels.Length && addExternal != false; qp ++ )
							{
								bool within = false;
								for ( int rect = 0; rect < boundaries.Count; rect ++ )
								{
									Rectangle r = (Rectangle) boundaries[rect];
									// Rectangle.Contains excludes the right and bottom edges, so a
									// point on those edges counts as outside.
									if ( r.Contains(p.pixels[qp]) )
									{
										within = true;
										break;
									}
								}
								if( !within )
								{
									addExternal = false;
									break;
								}
							}
						}
					}
				}
			}
			
			// If necessary, add external assemblies.
			if ( !addExternal )
			{
				// The added loop is the whole frame, with its corners in RectDist's walking order,
				// and it is marked external.
				Assembly a = new Assembly(groupId);
				ArrayList corners = new ArrayList();
				corners.Add(new Point(0,0));
				corners.Add(new Point(width,0));
				corners.Add(new Point(width,height));
				corners.Add(new Point(0,height));
				Piece p = new Piece(0,-1,groupId,corners);
				a.pieces.Add(p);
				a.external = true;
				assemblies.Add(a);
			}
		}
		
		/// <summary>
		/// Distance walked along the frame from pt1 to pt2, going up the left side, right along the
		/// top, down the right side and left along the bottom. A corner belongs to the first side
		/// tested (left, top, right, bottom), and a point off the frame gives 0.
		/// </summary>
		private int RectDist ( Point pt1, Point pt2, int width, int height )
		{
			int result = 0;

			if ( pt1.X == 0 )
			{
				if ( pt2.X == 0 ) 
				{
					// When pt2 lies behind pt1 on the same side, the walk is a full lap: with
					// width 10 and height 8, (0,2) to (0,5) gives 2*18 + 2 - 5 = 33.
					if ( pt1.Y >= pt2.Y ) result = pt1.Y - pt2.Y;
					else result = 2*(width+height)+pt1.Y-pt2.Y;
				}
				else if ( pt2.Y == 0 ) 
				{
					// Example with width 10 and height 8: (0,5) to (4,0) is 5 up plus 4 along the
					// top, giving 9.
					result = pt1.Y + pt2.X;
				}
				else if ( pt2.X == width ) 
				{
					result = pt1.Y + width + pt2.Y;
				}
				else if ( pt2.Y == height ) 
				{
					result = pt1.Y + 2 *width + height - pt2.X;
				}
			}

			else if ( pt1.Y == 0 )
			{
				if ( pt2.X == 0 ) 
				{
					result = 2*width - pt1.X + 2 * height - pt2.Y;
				}
				else if ( pt2.Y == 0 ) 
				{
					if ( pt2.X >= pt1.X ) result = pt2.X - pt1.X;
					else result = 2*(width+height)+pt2.X-pt1.X;
				}
				else if ( pt2.X == width ) 
				{
					result = width - pt1.X + pt2.Y;
				}
				else if ( pt2.Y == height ) 
				{
					result = width - pt1.X + height + width - pt2.X;
				}
			}

			else if ( pt1.X == width )
			{
				if ( pt2.X == 0 ) 
				{
					result = height - pt1.Y + width + height - pt2.Y;
				}
				else if ( pt2.Y == 0 ) 
				{
					result = 2 * height - pt1.Y + width + pt2.X;
				}
				else if ( pt2.X == width ) 
				{
					if ( pt2.Y >= pt1.Y ) result = pt2.Y - pt1.Y;
					else result = 2*(width+height)+pt2.Y-pt1.Y;
				}
				else if ( pt2.Y == height ) 
				{
					result = height - pt1.Y + width - pt2.X;
				}
			}

			else if ( pt1.Y == height )
			{
				if ( pt2.X == 0 ) 
				{
					result = pt1.X + height - pt2.Y;
				}
				else if ( pt2.Y == 0 ) 
				{
					result = pt1.X + height + pt2.X;
				}
				else if ( pt2.X == width ) 
				{
					result = pt1.X + height + width + pt2.Y;
				}
				else if ( pt2.Y == height ) 
				{
					if ( pt1.X >= pt2.X ) result = pt1.X - pt2.X;
					else result = 2*(width+height)+pt1.X-pt2.X;
				}
			}

			return result;					
		}

		/// <summary>
		/// Lists the points from pt1 to pt2 along the frame in RectDist's direction, inserting each
		/// corner passed; for example, (0,5) to (4,0) gives (0,5), (0,0), (4,0).
		/// </summary>
		private ArrayList RectPath ( Point pt1, Point pt2, int width, int height )
		{
			ArrayList result = new ArrayList();
			result.Add(pt1);

			if ( pt1.X == 0 )
			{
				if ( pt2.X == 0 ) 
				{
					// When pt2 is below pt1 on the left side, the path takes a full lap through
					// all four corners, while equal points give just pt1 and pt2.
					if ( pt1.Y < pt2.Y )
					{
						result.Add(new Point(0,0));
						result.Add(new Point(width,0));
						result.Add(new Point(width,height));
						result.Add(new Point(0,height));
					}
				}
				else if ( pt2.Y == 0 ) 
				{
					result.Add(new Point(0,0));
				}
				else if ( pt2.X == width ) 
				{
					result.Add(new Point(0,0));
					result.Add(new Point(width,0));
				}
				else if ( pt2.Y == height ) 
				{
					result.Add(new Point(0,0));
					result.Add(new Point(width,0));
					result.Add(new Point(width,height));
				}
			}

			else if ( pt1.Y == 0 )
			{
				if ( pt2.X == 0 ) 
				{
					result.Add(new Point(width,0));
					result.Add(new Point(width,height));
					result.Add(new Point(0,height));
				}
				else if ( pt2.Y == 0 ) 
				{
					if ( pt2.X < pt1.X )
					{
						result.Add(new Point(width,0));
						result.Add(new Point(width,height));
						result.Add(new Point(0,height));
						result.Add(new Point(0,0));
					}
				}
				else if ( pt2.X == width ) 
				{
					result.Add(new Point(width,0));
				}
				else if ( pt2.Y == height ) 
				{
					result.Add(new Point(width,0));
					result.Add(new Point(width,height));
				}
			}

			else if ( pt1.X == width )
			{
				if ( pt2.X == 0 ) 
				{
					result.Add(new Point(width,height));
					result.Add(new Point(0,height));
				}
				else if ( pt2.Y == 0 ) 
				{
					result.Add(new Point(width,height));
					result.Add(new Point(0,height));
					result.Add(new Point(0,0));
				}
				else if ( pt2.X == width ) 
				{
					if ( pt2.Y < pt1.Y )
					{
						result.Add(new Point(width,height));
						result.Add(new Point(0,height));
						result.Add(new Point(0,0));
						result.Add(new Point(width,0));
					}
				}
				else if ( pt2.Y == height ) 
				{
					result.Add(new Point(width,height));
				}
			}

			else if ( pt1.Y == height )
			{
				if ( pt2.X == 0 ) 
				{
					result.Add(new Point(0,height));
				}
				else if ( pt2.Y == 0 ) 
				{
					result.Add(new Point(0,height));
					result.Add(new Point(0,0));
				}
				else if ( pt2.X == width ) 
				{
					result.Add(new Point(0,height));
					result.Add(new Point(0,0));
					result.Add(new Point(width,0));
				}
				else if ( pt2.Y == height )
				{
					if ( pt1.X < pt2.X )
					{
						result.Add(new Point(0,height));
						result.Add(new Point(0,0));
						result.Add(new Point(width,0));
						result.Add(new Point(width,height));
					}
				}
			}
			result.Add(pt2);

			return result;
		}
	}
}
