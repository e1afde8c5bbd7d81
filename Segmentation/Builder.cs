/*
 * Builds a multi-level segmentation pyramid over an image grid. Level 0 holds one node per pixel
 * with 4-neighbour edges, whose values come from a scaled sketch outline, and each higher level is
 * formed by grouping adjacent, similar nodes of the level below. Builder.Build runs the loop:
 * Linker.Link gives each node of the current level a parent index, BuildPixels adds up area and
 * colour into those parents, Relinker.Relink runs, then BuildEdges merges child edges into parent
 * edges and MapEdges indexes them. All levels share flat arrays in the Pyramid, found through
 * pixelLevelOffset and edgeLevelOffset, and pixelSib holds Linker's labels until BuildPixels
 * rewrites it as sibling links, so the order of these calls matters. Group gathers chosen nodes,
 * averages their colour by area, and writes its id on them and on all their descendants in
 * pixelGroup.
 */
using System;
using System.Collections;
using System.Drawing;
using Sketcher;
using Bubbler;

namespace Segmentation
{
    /// <summary>
    /// Fills the pyramid's shared arrays one level at a time, using size and capacity values copied
    /// from the pyramid when it is constructed.
    /// </summary>
    public class Builder
    {
        /// <summary>
        /// Level-0 grid size; Initiate numbers pixels row by row, so node n of level 0 is row n /
        /// width, column n % width.
        /// </summary>
        int width;
        int height;

        /// <summary>
        /// Index of the level being built while Build runs; after Build succeeds it holds the index
        /// of the top level.
        /// </summary>
        public int level;
        /// <summary>
        /// Capacities: Linker's Cluster fails when a new parent index reaches pixelLength, and
        /// BuildEdges fails when the edge count reaches edgeLength.
        /// </summary>
        public int pixelLength;
        public int edgeLength;
        /// <summary>
        /// Build sets this to null before the Linker copies it.
        /// </summary>
        public Pyramid referencePyramid;
        public Pyramid pyramid;

        /// <summary>
        /// Only copies values; the pyramid's arrays must already be allocated with room for every
        /// level.
        /// </summary>
        public Builder(Pyramid pyramid)
        {
            this.pyramid = pyramid;
            width = pyramid.width;
            height = pyramid.height;
            pixelLength = pyramid.pixelLength;
            edgeLength = pyramid.edgeLength;
        }

        public void Dispose() { pyramid = null; referencePyramid = null; }

        /// <summary>
        /// Returns the top level index, or -1 when Link, Relink or BuildEdges reports failure. Each
        /// pass turns level L-1 into level L. Link writes pixelParent for L-1 and sets
        /// pixelLevelOffset[L+1], which BuildPixels needs, so the order inside the loop cannot
        /// change. The loop stops once the newest level has 4 or fewer nodes. For example, if level
        /// 3 ends with 4 nodes, level becomes 4, the loop exits and 3 is returned. A grid of 4 or
        /// fewer pixels returns 0 without linking.
        /// </summary>
        public int Build()
        {
            referencePyramid = null;
            Initiate();
            // Level-0 edges need edgeMap, edgeReverseMap and edgeReverse before the Linker can
            // walk any node's neighbours.
            MapEdges(0);
            Linker linker = new Linker(this);
            Relinker relinker = new Relinker(this, linker);
            level = 1;
            // For level 0 this is width * height, set by Initiate.
            int numNodes = pyramid.pixelLevelOffset[level] - pyramid.pixelLevelOffset[level - 1];

            while (numNodes > 4)
            {
                if (!(linker.Link(level - 1)))
                {
                    return -1;
                }
                BuildPixels(level);
                if (!(relinker.Relink(level - 1)))
                {
                    return -1;
                }
                if (!(BuildEdges(level))) { return -1; }
                level++;
                // Link(level - 1) already set pixelLevelOffset[level + 1], so this counts the
                // level just built.
                numNodes = pyramid.pixelLevelOffset[level] - pyramid.pixelLevelOffset[level - 1];
            }
            // The loop has advanced level one step past the last level built.
            level--;
            linker.Dispose();
            relinker.Dispose();
            return level;
        }

        /// <summary>
        /// Sets up level 0. Every pixel node gets area 1. Edges are written pixel by pixel, first
        /// to the right neighbour and then to the one below, so they are sorted by first endpoint
        /// and each first endpoint is the smaller index; MapEdges and every edge walk depend on
        /// this. A 3x2 grid gives 2*2 + 3*1 = 7 edges.
        /// </summary>
        private void Initiate()
        {
            // initiate value and area for level 0
            pyramid.pixelLevelOffset[0] = 0;
            // Level-1 nodes start right after the width * height pixel nodes.
            pyramid.pixelLevelOffset[1] = width * height;
            pyramid.edgeLevelOffset[0] = 0;
            int k = 0;
            for (int h = 0; h < this.height; h++)
            {
                for (int l = 0; l < this.width; l++)
                {
                    this.pyramid.pixelArea[k] = 1;
                    k++;
                }
            }

            // n is the pixel index and k the edge index; edgePair holds two entries per edge,
            // hence 2 * k.
            int n = 0;
            k = 0;

            for (int h = 0; h < this.height; h++)
            {
                for (int l = 0; l < this.width; l++)
                {

                    // The last column has no right neighbour.
                    if (l < this.width - 1)
                    {
                        this.pyramid.edgePair[2 * k] = n;
                        this.pyramid.edgePair[2 * k + 1] = n + 1;
                        this.pyramid.edgeValue[k] = 0;
                        this.pyramid.edgeArea[k] = 1;
                        k++;
                    }
                    // The last row has no neighbour below.
                    if (h < this.height - 1)
                    {
                        this.pyramid.edgePair[2 * k] = n;
                        this.pyramid.edgePair[2 * k + 1] = n + this.width;
                        this.pyramid.edgeValue[k] = 0;
                        this.pyramid.edgeArea[k] = 1;
                        k++;
                    }
                    n++;
                }
            }

            // outline.edges[m] is applied to edge m directly, so its order must match the
            // right-then-below order built above.
            Outline outline = this.pyramid.sketch.Scale(this.width, this.height);

            outline.ComputeEdges();

            for (int m = 0; m < outline.edges.Length; m++)
            {
                if (outline.edges[m])
                {
                    // Marked edges get the top value 255; all others stay 0.
                    this.pyramid.edgeValue[m] = 255;
                }
            }

            // Level-1 edges start after the level-0 edges, e.g. at 7 for a 3x2 grid.
            pyramid.edgeLevelOffset[1] = k;
            // Base of the prefix sums built by MapEdges; each later level continues from the sum
            // the level before left at its own offset.
            this.pyramid.edgeReverseMap[0] = 0;
        }

        private void SetEdge(int x1, int x2, int y1, int y2, ushort edgeValue)
        {
            if ((x1 == x2) && (x1 > 0) && (Math.Abs(y1 - y2) == 1))
            {
                this.pyramid.edgeValue[2 * (x1 - 1) + Math.Min(y1, y2) * (2 * this.width - 1)] = edgeValue;
            }
            else if ((y1 == y2) && (y1 > 0) && (Math.Abs(x1 - x2) == 1))
            {
                this.pyramid.edgeValue[2 * Math.Min(x1, x2) + 1 + (y1 - 1) * (2 * this.width - 1)] = edgeValue;
            }
        }

        private void DrawEdges()
        {
            System.Drawing.Bitmap bitmap1 = new System.Drawing.Bitmap(this.width * 10, this.height * 10);
            System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap1);
            graphics.Clear(System.Drawing.Color.White);
            System.Drawing.Pen pen1 = new System.Drawing.Pen(System.Drawing.Color.Black);
            int k = 0;
            for (int i = 0; i < this.height; i++)
            {
                for (int j = 0; j < this.width; j++)
                {
                    if (j < this.width - 1)
                    {
                        if (this.pyramid.edgeValue[k] > 0)
                        {
                            graphics.DrawLine(pen1, (j + 1) * 10, i * 10, (j + 1) * 10, (i + 1) * 10);
                        }
                        k++;
                    }
                    if (i < this.height - 1)
                    {
                        if (this.pyramid.edgeValue[k] > 0)
                        {
                            graphics.DrawLine(pen1, j * 10, (i + 1) * 10, (j + 1) * 10, (i + 1) * 10);
                        }
                        k++;
                    } 
                }
            }

            bitmap1.Save("C:\\Documents and Settings\\me\\Desktop\\edges1.tiff", System.Drawing.Imaging.ImageFormat.Tiff);
        }

        /// <summary>
        /// The arguments index pixelValue directly (three entries per node), not node numbers. The
        /// result is the mean absolute channel difference: (10,20,30) against (40,20,0) gives (30 +
        /// 0 + 30) / 3 = 20.
        /// </summary>
        internal double ColorDistance(int indPixelValue1, int indPixelValue2)
        {
            int r = this.pyramid.pixelValue[indPixelValue1] - this.pyramid.pixelValue[indPixelValue2];
            int g = this.pyramid.pixelValue[indPixelValue1 + 1] - this.pyramid.pixelValue[indPixelValue2 + 1];
            int b = this.pyramid.pixelValue[indPixelValue1 + 2] - this.pyramid.pixelValue[indPixelValue2 + 2];
            if (r < 0) { r *= -1; }
            if (g < 0) { g *= -1; }
            if (b < 0) { b *= -1; }
            return (r + g + b) / (3.0);
        }

        /// <summary>
        /// Computes area, colour and child lists for the nodes of a level from the nodes one level
        /// below. It needs pixelParent of the lower level and pixelLevelOffset[level + 1], both
        /// written by Link.
        /// </summary>
        internal void BuildPixels(int level)
        {
            int currOffset = this.pyramid.pixelLevelOffset[level];
            int nextOffset = this.pyramid.pixelLevelOffset[level + 1];
            int prevOffset = this.pyramid.pixelLevelOffset[level - 1];
            int currCount = nextOffset - currOffset;

            // Areas are added up with += below, so they must start at zero.
            for (int i = 0; i < currCount; i++)
            {
                this.pyramid.pixelArea[currOffset + i] = 0;
            }

            // A parent's area is the sum of its children's areas; level-0 areas are 1, so area
            // counts base pixels.
            for (int i = prevOffset; i < currOffset; i++)
            {
                int indParent = this.pyramid.pixelParent[i];
                this.pyramid.pixelArea[indParent] += this.pyramid.pixelArea[i];
            }

            for (int i = 0; i < 3 * currCount; i++)
            {
                this.pyramid.pixelValue[3 * currOffset + i] = 0;
            }

            // Area-weighted mean in fixed point: each child adds value * 255 * childArea /
            // parentArea. For a parent of area 3 with children 100 (area 1) and 200 (area 2):
            // 100*85 + 200*170 = 42500. For channel values up to 255 the sum stays at most 255*255
            // = 65025.
            for (int i = prevOffset; i < currOffset; i++)
            {
                int indParent = this.pyramid.pixelParent[i];
                double areaRatio = (255.0 * this.pyramid.pixelArea[i] / this.pyramid.pixelArea[indParent]);
                this.pyramid.pixelValue[3 * indParent] += (ushort)(this.pyramid.pixelValue[3 * i] * areaRatio);
                this.pyramid.pixelValue[3 * indParent + 1] += (ushort)(this.pyramid.pixelValue[3 * i + 1] * areaRatio);
                this.pyramid.pixelValue[3 * indParent + 2] += (ushort)(this.pyramid.pixelValue[3 * i + 2] * areaRatio);
            }

            // Scales back down with rounding: (42500 + 127) / 255 = 167, against an exact mean of
            // 166.67.
            for (int i = 0; i < 3 * currCount; i++)
            {
                this.pyramid.pixelValue[3 * currOffset + i] = (ushort)((this.pyramid.pixelValue[3 * currOffset + i] + 127) / 255);
            }

            // -1 marks a node with no children yet; it ends each sibling chain.
            for (int i = 0; i < currCount; i++)
            {
                this.pyramid.pixelChild[currOffset + i] = -1;
            }

            // Adds each child at the head of its parent's list, so the list runs in falling index
            // order. Writing pixelSib here replaces the labels Linker.Label stored for this lower
            // level, which is why this runs after Link.
            for (int i = prevOffset; i < currOffset; i++)
            {
                this.pyramid.pixelSib[i] = this.pyramid.pixelChild[this.pyramid.pixelParent[i]];
                this.pyramid.pixelChild[this.pyramid.pixelParent[i]] = i;
            }
        }

        /// <summary>
        /// Builds the edges of a level by merging the edges of the level below. Each child edge
        /// maps to the parent edge that joins its two endpoints' parents, and the parent edge is
        /// created when first needed. Returns false when edgeLength is reached.
        /// </summary>
        private bool BuildEdges(int level)
        {
            int currPixOffset = this.pyramid.pixelLevelOffset[level];
            int nextPixOffset = this.pyramid.pixelLevelOffset[level + 1];

            int prevOffset = this.pyramid.pixelLevelOffset[level - 1];

            int currEdgeOffset = this.pyramid.edgeLevelOffset[level];
            int prevEdgeOffset = this.pyramid.edgeLevelOffset[level - 1];

            // nextEdge and edge count edgePair entries (two per edge); currEdge counts edges.
            int nextEdge = 2 * currEdgeOffset;
            int edge = 2 * prevEdgeOffset;
            int revEdge = prevEdgeOffset;
            int currEdge = currEdgeOffset;
            int firstEdge = 0;
            int existing = 0;

            // Parents are handled in rising order, and firstEdge marks where parent i's new edges
            // begin, so the new level stays sorted by first endpoint.
            for (int i = currPixOffset; i < nextPixOffset; i++)
            {
                existing = nextEdge;
                firstEdge = nextEdge;
                int currChild = this.pyramid.pixelChild[i];
                while (currChild != -1)
                {
                    // Forward edges of the child: from its edgeMap entry for as long as the first
                    // endpoint is the child. The currEdgeOffset bound keeps the walk inside the
                    // lower level.
                    edge = 2 * this.pyramid.edgeMap[currChild];
                    while ((edge < 2 * currEdgeOffset) && (this.pyramid.edgePair[edge] == currChild))
                    {
                        int otherChild = this.pyramid.edgePair[edge + 1];
                        int otherParent = this.pyramid.pixelParent[otherChild];

                        // A child edge is touched from both of its ends. It is merged only from
                        // the side of the lower-indexed parent, so every parent edge has first
                        // endpoint <= second. When both ends share parent i, it becomes the
                        // self-loop (i, i).
                        if (i <= otherParent)
                        {
                            existing = firstEdge;
                            // Linear search among the edges already made for parent i, for one
                            // that reaches the same other parent.
                            while (existing < nextEdge)
                            {
                                if (this.pyramid.edgePair[existing + 1] == otherParent)
                                {
                                    this.pyramid.edgeParent[edge / 2] = existing / 2;
                                    break;
                                }
                                existing += 2;
                            }

                            if (existing >= nextEdge) // didn't find the edge
                            {
                                this.pyramid.edgePair[nextEdge] = i;
                                this.pyramid.edgePair[nextEdge + 1] = otherParent;
                                this.pyramid.edgeParent[edge / 2] = currEdge;
                                nextEdge += 2;
                                currEdge++;
                                // No room for another edge; Build then returns -1.
                                if (currEdge == this.edgeLength)
                                {
                                    return false;
                                }
                            }
                        }
                        edge += 2; // go to the next edge
                    }
                    // Reverse edges of the child: edges whose second endpoint is the child, listed
                    // by MapEdges. These never include self-loops, which the forward walk above
                    // handles.
                    revEdge = this.pyramid.edgeReverseMap[currChild];
                    while (revEdge < (this.pyramid.edgeReverseMap[currChild + 1]))
                    {
                        int ind = this.pyramid.edgeReverse[revEdge];
                        int uChild = this.pyramid.edgePair[2 * ind];
                        int uParent = this.pyramid.pixelParent[uChild];

                        if (i <= uParent)
                        {
                            existing = firstEdge;
                            while (existing < nextEdge)
                            {
                                if (this.pyramid.edgePair[existing + 1] == uParent)
                                {
                                    this.pyramid.edgeParent[this.pyramid.edgeReverse[revEdge]] = existing / 2;
                                    break;
                                }
                                existing += 2;
                            }

                            if (existing >= nextEdge) // didn't find the edge
                            {
                                this.pyramid.edgePair[nextEdge] = i;
                                this.pyramid.edgePair[nextEdge + 1] = uParent;
                                this.pyramid.edgeParent[this.pyramid.edgeReverse[revEdge]] = currEdge;
                                nextEdge += 2;
                                currEdge++;
                                if (currEdge == this.edgeLength)
                                {
                                    return false;
                                }
                            }
                        }
                        revEdge++; // go to the next reverse-edge
                    }
                    currChild = pyramid.pixelSib[currChild]; // go to the next child
                }
            }

            // Marks the end of this level's edges; MapEdges and the next Link read it.
            pyramid.edgeLevelOffset[level + 1] = currEdge;
            int nextEdgeOffset = this.pyramid.edgeLevelOffset[level + 1];
            int projectedEdgeCount = nextEdgeOffset - currEdgeOffset;

            for (int i = 0; i < projectedEdgeCount; i++)
            {
                this.pyramid.edgeArea[currEdgeOffset + i] = 0;
            }

            // Level-0 edges all have area 1, so counting gives the same result as adding areas.
            if (level == 1)
            {
                for (int i = prevEdgeOffset; i < currEdgeOffset; i++)
                {
                    int indParent = this.pyramid.edgeParent[i];
                    this.pyramid.edgeArea[indParent]++;
                }
            }
            else
            {
                for (int i = prevEdgeOffset; i < currEdgeOffset; i++)
                {
                    int indParent = this.pyramid.edgeParent[i];
                    this.pyramid.edgeArea[indParent] += this.pyramid.edgeArea[i];
                }
            }

            for (int i = 0; i < projectedEdgeCount; i++)
            {
                this.pyramid.edgeValue[currEdgeOffset + i] = 0;
            }

            // Fixed-point area-weighted mean like BuildPixels. For a parent of three level-0 edges
            // with one at 255, the ratio is 85, giving 255 * 85 = 21675, which divides by 255 to
            // 85. The division below floors instead of adding 127.
            if (level == 1)
            {
                for (int i = prevEdgeOffset; i < currEdgeOffset; i++)
                {
                    double areaRatio = (255.0) / this.pyramid.edgeArea[this.pyramid.edgeParent[i]];
                    this.pyramid.edgeValue[this.pyramid.edgeParent[i]] += (ushort)(this.pyramid.edgeValue[i] * areaRatio);
                }
            }
            else
            {
                for (int i = prevEdgeOffset; i < currEdgeOffset; i++)
                {
                    double areaRatio = (this.pyramid.edgeArea[i] * 255.0) / (this.pyramid.edgeArea[this.pyramid.edgeParent[i]]);
                    this.pyramid.edgeValue[this.pyramid.edgeParent[i]] += (ushort)(this.pyramid.edgeValue[i] * areaRatio);
                }
            }

            for (int i = 0; i < projectedEdgeCount; i++)
            {
                this.pyramid.edgeValue[currEdgeOffset + i] /= 255;
            }

            for (int i = 0; i < projectedEdgeCount; i++)
            {
                this.pyramid.edgeChild[currEdgeOffset + i] = -1;
            }

            // Same head-insertion child and sibling lists as for pixels.
            for (int i = prevEdgeOffset; i < currEdgeOffset; i++)
            {
                this.pyramid.edgeSib[i] = this.pyramid.edgeChild[this.pyramid.edgeParent[i]];
                this.pyramid.edgeChild[this.pyramid.edgeParent[i]] = i;
            }

            // Indexes the new edges so the next Link and BuildEdges can walk them.
            this.MapEdges(level);

            return true;
        }

        /// <summary>
        /// Builds the lookup tables for one level's edges. edgeMap[p] is the first edge whose first
        /// endpoint is p. edgeReverse holds, for each node, a bucket of edge indices that end at
        /// it, and edgeReverseMap[p] to edgeReverseMap[p + 1] bounds that bucket. It requires edges
        /// sorted by first endpoint, and edgeReverseMap[currPixOffset] already set.
        /// </summary>
        private void MapEdges(int level)
        {
            int currPixOffset = pyramid.pixelLevelOffset[level];
            int nextPixOffset = pyramid.pixelLevelOffset[level + 1];
            int currEdgeOffset = pyramid.edgeLevelOffset[level];
            int nextEdgeOffset = pyramid.edgeLevelOffset[level + 1];
            int totalPixel = nextPixOffset - currPixOffset;
            int totalEdge = nextEdgeOffset - currEdgeOffset;

            int i;

            // edgeMap is first used as a count of incoming edges per node.
            for (i = 0; i < totalPixel; i++)
            {
                pyramid.edgeMap[i + currPixOffset] = 0;
            }

            // Self-loops are not counted, so they never show up in reverse buckets.
            for (i = 0; i < totalEdge; i++)
            {
                if (pyramid.edgePair[2 * currEdgeOffset + 2 * i + 1] != pyramid.edgePair[2 * currEdgeOffset + 2 * i])
                {
                    pyramid.edgeMap[pyramid.edgePair[2 * currEdgeOffset + 2 * i + 1]]++;
                }
            }

            // Prefix sums give bucket bounds. With a start value of 5 and counts 0, 1, 2, the
            // bounds become 5, 5, 6, 8, so the second node owns slot 5 and the third owns slots 6
            // and 7.
            for (i = 1; i <= totalPixel; i++)
            {
                pyramid.edgeReverseMap[currPixOffset + i] = pyramid.edgeReverseMap[currPixOffset + i - 1] + pyramid.edgeMap[currPixOffset + i - 1];
            }

            // -1 marks a free slot in a bucket.
            for (i = 0; i < totalEdge; i++)
            {
                pyramid.edgeReverse[currEdgeOffset + i] = -1;
            }

            int pixNo;
            int currLevelNode2;
            int indCheck;
            int ind1;
            // Each edge goes into the first free slot of its second endpoint's bucket, so every
            // bucket is in rising edge order.
            for (ind1 = 0; ind1 < totalEdge; ind1++)
            {
                if (pyramid.edgePair[2 * currEdgeOffset + 2 * ind1] != pyramid.edgePair[2 * currEdgeOffset + 2 * ind1 + 1])
                {
                    currLevelNode2 = pyramid.edgePair[2 * currEdgeOffset + 2 * ind1 + 1];
                    indCheck = pyramid.edgeReverseMap[currLevelNode2];
                    while (pyramid.edgeReverse[indCheck] != -1)
                    {
                        indCheck++;
                    }
                    pyramid.edgeReverse[indCheck] = ind1 + currEdgeOffset;
                }
            }

            // edgeMap is reused as the forward start. A node with no forward edges gets the index
            // of the next edge, whose first endpoint differs, so the edgePair[edge] == node checks
            // in callers stop at once. The last node's start is recorded without scanning further.
            ind1 = 2 * currEdgeOffset;
            for (pixNo = currPixOffset; pixNo < nextPixOffset; pixNo++)
            {
                pyramid.edgeMap[pixNo] = ind1 / 2;
                while ((pyramid.edgePair[ind1] == pixNo) && (pixNo < nextPixOffset - 1))
                {
                    ind1 += 2;
                }
            }
        }
    }

    /// <summary>
    /// A set of node indices from any levels, with their area-weighted mean colour and total area,
    /// whose id is written into pixelGroup for those nodes and all their descendants.
    /// </summary>
    public class Group
    {
        public int id;
        public ArrayList nodes;
        public float groupValue0;
        public float groupValue1;
        public float groupValue2;
        public int groupArea;
        public bool current;

        int width;
        int height;
        Pyramid pyramid;

        public Group(Pyramid pyramid, ArrayList nodes)
        {
            this.pyramid = pyramid;
            // The id is the number of groups already held in pyramid.groups.
            this.id = pyramid.groups.Count;
            this.nodes = nodes;
            this.width = pyramid.width;
            this.height = pyramid.height;

            // Nodes at or above this index are above level 0 and have children to visit.
            int baseOffset = pyramid.pixelLevelOffset[1];

            groupValue0 = 0;
            groupValue1 = 0;
            groupValue2 = 0;
            groupArea = 0;

            // Float mean weighted by area: nodes of area 1 with value 10 and area 3 with value 50
            // give (10 + 150) / 4 = 40.
            for (int i = 0; i < nodes.Count; i++)
            {
                int indNode = (int)nodes[i];
                int area = pyramid.pixelArea[indNode];
                groupValue0 += pyramid.pixelValue[3 * indNode] * area;
                groupValue1 += pyramid.pixelValue[3 * indNode + 1] * area;
                groupValue2 += pyramid.pixelValue[3 * indNode + 2] * area;
                groupArea += area;
            }
            // An empty node list leaves the colour and area at 0.
            if (groupArea > 0)
            {
                groupValue0 /= groupArea;
                groupValue1 /= groupArea;
                groupValue2 /= groupArea;
            }


            for (int i = 0; i < nodes.Count; i++)
            {
                pyramid.pixelGroup[(int)nodes[i]] = this.id;
                if ((int)nodes[i] >= baseOffset) // if it is not the minimum resolution then
                // go to the previous resolution and explore groups
                {
                    // Depth-first walk of the subtree. Each popped node pushes its next sibling
                    // and, if it is above level 0, its first child. Linker puts every parent's
                    // centre node under it, so a node above level 0 always has a child.
                    Stack indStack = new Stack();
                    indStack.Push(pyramid.pixelChild[(int)nodes[i]]);
                    while (indStack.Count > 0)
                    {
                        int currNode = (int)indStack.Pop();
                        pyramid.pixelGroup[currNode] = this.id;

                        if (pyramid.pixelSib[currNode] != -1)
                        {
                            indStack.Push(pyramid.pixelSib[currNode]);
                        }
                        if (currNode >= baseOffset)
                        {
                            indStack.Push(pyramid.pixelChild[currNode]);
                        }
                    }
                }
            }
            current = true;
        }

        public void Dispose()
        {
            nodes.Clear(); nodes = null; pyramid = null;
        }

        /// <summary>
        /// Writes the id again over the same nodes and descendants, without recomputing colour or
        /// area.
        /// </summary>
        public void Update()
        {
            int baseOffset = pyramid.pixelLevelOffset[1];
            for (int i = 0; i < nodes.Count; i++)
            {
                pyramid.pixelGroup[(int)nodes[i]] = this.id;
                if ((int)nodes[i] >= baseOffset) // if it is not the minimum resolution then
                // go to the previous resolution and explore groups
                {
                    Stack indStack = new Stack();
                    indStack.Push(pyramid.pixelChild[(int)nodes[i]]);
                    while (indStack.Count > 0)
                    {
                        int currNode = (int)indStack.Pop();
                        pyramid.pixelGroup[currNode] = this.id;

                        if (pyramid.pixelSib[currNode] != -1)
                        {
                            indStack.Push(pyramid.pixelSib[currNode]);
                        }
                        if (currNode >= baseOffset)
                        {
                            indStack.Push(pyramid.pixelChild[currNode]);
                        }
                    }
                }
            }
            current = true;
        }

        /// <summary>
        /// Sets the same nodes and descendants to -1. A node also held by another group loses its
        /// mark too.
        /// </summary>
        public void Void()
        {
            int baseOffset = pyramid.pixelLevelOffset[1];
            for (int i = 0; i < nodes.Count; i++)
            {
                pyramid.pixelGroup[(int)nodes[i]] = -1;
                if ((int)nodes[i] >= baseOffset) // if it is not the minimum resolution then
                // go to the previous resolution and explore groups
                {
                    Stack indStack = new Stack();
                    indStack.Push(pyramid.pixelChild[(int)nodes[i]]);
                    while (indStack.Count > 0)
                    {
                        int currNode = (int)indStack.Pop();
                        pyramid.pixelGroup[currNode] = -1;

                        if (pyramid.pixelSib[currNode] != -1)
                        {
                            indStack.Push(pyramid.pixelSib[currNode]);
                        }
                        if (currNode >= baseOffset)
                        {
                            indStack.Push(pyramid.pixelChild[currNode]);
                        }
                    }
                }
            }
            current = false;
        }
    }

    /// <summary>
    /// Gives every node of one level a parent among new indices that start at the next level's
    /// offset. A node joins adjacent, unassigned nodes whose similarity distance is at most the
    /// level's threshold.
    /// </summary>
    public class Linker
    {
        int pixelLength;
        int edgeLength;
        /// <summary>
        /// Scratch lists for one centre's candidates and the ones accepted; they double in size
        /// when full.
        /// </summary>
        int[] neighbours;
        int[] accepted;
        int maxNeighbours = 100;
        /// <summary>
        /// Distance cut-off for the level being linked, set by Link.
        /// </summary>
        internal double threshold;
        int level;
        int pixelOffset;
        int pixelOffsetNext;
        int pixelSpan;
        int edgeOffset;
        int edgeOffsetNext;
        int edgeSpan;
        Pyramid referencePyramid;
        Pyramid pyramid;

        public Linker(Builder builder)
        {
            pyramid = builder.pyramid;
            referencePyramid = builder.referencePyramid;
            pixelLength = builder.pixelLength;
            edgeLength = builder.edgeLength;
            neighbours = new int[maxNeighbours];
            accepted = new int[maxNeighbours];
        }

        public void Dispose() { neighbours = null; accepted = null; referencePyramid = null; pyramid = null; }

        /// <summary>
        /// Needs the level's edges indexed by MapEdges. It writes pixelParent for every node of the
        /// level and sets pixelLevelOffset[level + 2]. Returns false when the parent indices run
        /// out.
        /// </summary>
        public bool Link(int level)
        {
            this.level = level;
            pixelOffset = pyramid.pixelLevelOffset[level];
            pixelOffsetNext = pyramid.pixelLevelOffset[level + 1];
            pixelSpan = pixelOffsetNext - pixelOffset;
            edgeOffset = pyramid.edgeLevelOffset[level];
            edgeOffsetNext = pyramid.edgeLevelOffset[level + 1];
            edgeSpan = edgeOffsetNext - edgeOffset;

            threshold = this.Threshold(0.25);

            Label();

            if (!(Cluster())) { return false; }

            return true;
        }

        /// <summary>
        /// Stores a label per node in pixelSib; Random(0) gives the same labels on every run. Above
        /// level 0 the label is area * 1000 plus 0 to 999, so a larger area always wins: area 3
        /// gets 3000 to 3999 and area 2 gets 2000 to 2999, while equal areas are ordered at random.
        /// </summary>
        private void Label()
        {
            System.Random random;

            if (level == 0)
            {
                random = new System.Random(0);
                for (int i = 0; i < pixelSpan; i++)
                {
                    this.pyramid.pixelSib[pixelOffset + i] = random.Next(1000000);
                }
            }
            else
            {
                System.Random random1 = new System.Random(0);
                for (int i = 0; i < pixelSpan; i++)
                {
                    this.pyramid.pixelSib[pixelOffset + i] = pyramid.pixelArea[pixelOffset + i] * 1000 + random1.Next(1000);
                }
            }
        }

        /// <summary>
        /// Runs passes over the range of nodes still unassigned. A node that has a similar,
        /// unassigned neighbour with a higher label waits for a later pass; otherwise it becomes
        /// the centre of a new parent. Each pass assigns at least the unassigned node with the
        /// highest label, so the loop ends.
        /// </summary>
        private bool Cluster()
        {
            int currentParent = pixelOffsetNext;
            int i;

            // -1 marks a node with no parent yet.
            for (i = 0; i < pixelSpan; i++)
            {
                this.pyramid.pixelParent[i + pixelOffset] = -1;
            }

            int nextStart = pixelOffset;
            int nextEnd = pixelOffsetNext;

            while (nextStart != -1)
            {
                int end = nextEnd;
                int start = nextStart;
                nextStart = -1;
                nextEnd = -1;

                for (i = start; i < end; i++)
                {
                    if (this.pyramid.pixelParent[i] == -1)
                    {
                        int parent = -1;
                        int neighbourCount = FindNeighbors(i, ref parent);
                        // The node waits; the next pass scans from the first to the last waiting
                        // node.
                        if (neighbourCount == -1)
                        {
                            if (nextStart == -1)
                            {
                                nextStart = i;
                            }
                            nextEnd = i + 1;
                        }
                        else
                        {
                            ClusterNeighbours(i, ref currentParent, neighbourCount);
                            // Parent indices reached the pixel capacity.
                            if (currentParent == pixelLength)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            // New parents fill the range from pixelLevelOffset[level + 1] to here, which is the
            // size of the next level.
            this.pyramid.pixelLevelOffset[level + 2] = currentParent;
            return true;
        }

        /// <summary>
        /// Swaps so node1 is the lower index, because edges run from lower to higher endpoint, then
        /// scans node1's forward edges; returns 0 when the two share no edge.
        /// </summary>
        private double Similarity(int node1, int node2)
        {
            if (node1 > node2)
            {
                int temp = node1;
                node1 = node2;
                node2 = temp;
            }

            int edge = 0;
            edge = 2 * this.pyramid.edgeMap[node1];

            while ((edge < (2 * edgeOffsetNext)) && (this.pyramid.edgePair[edge] == node1))
            {
                if (this.pyramid.edgePair[edge + 1] == node2)
                {
                    return this.Similarity(edge);
                }
                edge += 2;
            }

            return 0;
        }

        /// <summary>
        /// The argument is an index into edgePair (twice the edge index). The result is a distance,
        /// lower meaning more alike: an edge value of 255 with identical colours gives 127.5, and
        /// an edge value of 0 with a colour distance of 40 gives 20.
        /// </summary>
        internal double Similarity(int indEdgePair)
        {
            double weight = 0.50;
            double edgeDistance = 0;
            double colorDistance = 0;
            double overAllSimilarity = 0;

            int indEdge = indEdgePair / 2;

            edgeDistance = this.pyramid.edgeValue[indEdge];

            colorDistance = ColorDistance(3 * this.pyramid.edgePair[indEdgePair], 3 * this.pyramid.edgePair[indEdgePair + 1]);

            overAllSimilarity = (weight) * edgeDistance + (1.0 - weight) * colorDistance;

            return overAllSimilarity;
        }

        private double ColorDistance(int indPixelValue1, int indPixelValue2)
        {
            int r = this.pyramid.pixelValue[indPixelValue1] - this.pyramid.pixelValue[indPixelValue2];
            int g = this.pyramid.pixelValue[indPixelValue1 + 1] - this.pyramid.pixelValue[indPixelValue2 + 1];
            int b = this.pyramid.pixelValue[indPixelValue1 + 2] - this.pyramid.pixelValue[indPixelValue2 + 2];
            if (r < 0) { r *= -1; }
            if (g < 0) { g *= -1; }
            if (b < 0) { b *= -1; }
            return (r + g + b) / (3.0);
        }

        /// <summary>
        /// Returns one more than the histogram bin where the cumulative count of the level's
        /// non-loop edges first reaches portion of the total. For 100 edges at 0.25, if bins 0 to 8
        /// hold 20 and bins 0 to 9 hold 30, the result is 10. The cast value must lie from 0 to 255
        /// to index the histogram.
        /// </summary>
        private double Threshold(double portion)
        {
            int[] histogram = new int[256];

            int i;

            for (i = 0; i < histogram.GetLength(0); i++)
            {
                histogram[i] = 0;
            }

            int sum = 0;
            int ind = 2 * this.edgeOffset;
            int similarity;

            for (i = 0; i < this.edgeSpan; i++)
            {
                if (this.pyramid.edgePair[ind] != this.pyramid.edgePair[ind + 1])
                {
                    similarity = (int)this.Similarity(ind);
                    histogram[similarity]++;
                    sum++;
                }
                ind += 2;
            }

            int cumSum = 0;
            // The last bin is never checked; if the target is not reached by bin 254, 255 is
            // returned. With no non-loop edges the sum is 0 and the result is 1.
            for (int value = 0; value < histogram.GetLength(0) - 1; value++)
            {
                cumSum += histogram[value];
                if (cumSum >= sum * portion)
                {
                    return ((double)(value + 1));
                }
            }
            return 255;
        }

        /// <summary>
        /// The new arrays are empty, so any caller part-way through filling them must start over.
        /// </summary>
        private void ExpandNeighbours()
        {
            maxNeighbours *= 2;
            neighbours = new int[maxNeighbours];
            accepted = new int[maxNeighbours];
        }

        /// <summary>
        /// Returns -1 when an unassigned neighbour within the threshold has a higher label than the
        /// centre. Otherwise returns how many unassigned neighbours within the threshold were
        /// stored at the front of neighbours.
        /// </summary>
        private int FindNeighbors(int center, ref int parent)
        {
            parent = -1;
            int centerLabel = pyramid.pixelSib[center];
            int edge = 0;
            int revEdge = 0;
            int neighbourCount = 0;

            edge = 2 * pyramid.edgeMap[center];

            while ((edge < (2 * edgeOffsetNext)) && (pyramid.edgePair[edge] == center))
            {
                if (pyramid.edgePair[edge] != pyramid.edgePair[edge + 1])
                {
                    // The slot is filled before the checks and kept only when the count goes up;
                    // otherwise the next candidate overwrites it.
                    neighbours[neighbourCount] = pyramid.edgePair[edge + 1];
                    if ((centerLabel < pyramid.pixelSib[neighbours[neighbourCount]])
                        && (pyramid.pixelParent[neighbours[neighbourCount]] == -1)
                        && (Similarity(edge) <= threshold))
                    {
                        return -1;
                    }

                    if ((Similarity(edge) <= threshold) && (pyramid.pixelParent[neighbours[neighbourCount]] == -1)
                        && (Similarity(edge) <= threshold))
                    {
                        neighbourCount++;
                        if (neighbourCount >= this.maxNeighbours)
                        {
                            ExpandNeighbours();
                            // The buffers were replaced, so the search runs again from the start
                            // with the larger size.
                            return FindNeighbors(center, ref parent);
                        }
                    }
                }

                edge += 2;
            }
            // Reverse edges reach lower-indexed neighbours, whose index is the first endpoint.
            revEdge = pyramid.edgeReverseMap[center];

            while ((revEdge < pyramid.edgeReverseMap[center + 1]))
            {
                edge = 2 * pyramid.edgeReverse[revEdge];
                neighbours[neighbourCount] = pyramid.edgePair[edge];
                if ((centerLabel < pyramid.pixelSib[neighbours[neighbourCount]])
                && (pyramid.pixelParent[neighbours[neighbourCount]] == -1)
                && (Similarity(edge) <= threshold))
                {
                    return -1;
                }

                if ((Similarity(edge) <= threshold) && (pyramid.pixelParent[neighbours[neighbourCount]] == -1)
                    && (Similarity(edge) <= threshold))
                {
                    neighbourCount++;
                    if (neighbourCount >= this.maxNeighbours)
                    {
                        ExpandNeighbours();
                        return FindNeighbors(center, ref parent);
                    }
                }

                revEdge++;
            }

            return neighbourCount;
        }

        /// <summary>
        /// At level 0 every candidate is accepted. Above it, a candidate is rejected if one of its
        /// edges, in either direction, leads to an already accepted node with a distance above the
        /// threshold. Candidates are tried in order, so earlier ones win. Rejected candidates stay
        /// unassigned for later centres or passes.
        /// </summary>
        private int ClusterNeighbours(int center, ref int currentParent, int neighbourCount)
        {
            int neighbourParent = -1;
            int edge = 0;
            int revEdge = 0;
            int acceptedCount = 0;
            for (int i = 0; i < neighbourCount; i++)
            {
                bool accept = true;

                int neighbour = neighbours[i];

                if (level > 0)
                {
                    edge = 2 * pyramid.edgeMap[neighbour];
                    while ((edge < 2 * edgeOffsetNext) && (pyramid.edgePair[edge] == neighbour))
                    {
                        int check = pyramid.edgePair[edge + 1];
                        for (int j = 0; j < acceptedCount; j++)
                        {
                            if (check == accepted[j])
                            {
                                if (Similarity(edge) > threshold)
                                {
                                    accept = false;
                                }
                                break;
                            }
                        }
                        if (!accept) { break; }
                        edge += 2;
                    }

                    if (accept)
                    {
                        revEdge = pyramid.edgeReverseMap[neighbour];
                        while (revEdge < pyramid.edgeReverseMap[neighbour + 1])
                        {
                            edge = 2 * (pyramid.edgeReverse[revEdge]);
                            int check = pyramid.edgePair[edge];
                            for (int j = 0; j < acceptedCount; j++)
                            {
                                if (check == accepted[j])
                                {
                                    if (Similarity(edge) > threshold)
                                    {
                                        accept = false;
                                    }
                                    break;
                                }
                            }
                            if (!accept) { break; }
                            revEdge += 1;
                        }
                    }
                }

                if (accept)
                {
                    accepted[acceptedCount] = neighbour;
                    acceptedCount += 1;
                }
            }

            int parent;
            if (neighbourParent != -1)
            {
                parent = neighbourParent;
            }
            else
            {
                parent = currentParent;
            }

            // The centre and every accepted neighbour share the new parent index.
            pyramid.pixelParent[center] = parent;
            for (int i = 0; i < acceptedCount; i++)
            {
                pyramid.pixelParent[accepted[i]] = parent;
            }

            if (neighbourParent == -1)
            {
                // The next new parent gets the following index.
                currentParent = currentParent + 1;
            }
            return acceptedCount;
        }
    }
}
