/*
 * Allocates a node pyramid for image segmentation as flat parallel arrays: one set for pixel
 * nodes, one for edges, each indexed by node or edge number, plus the offset where each level
 * starts. Only level 0 is filled here. Each picture pixel becomes node k = x + y * width, with its
 * three Lab values at pixelValue[3k] to pixelValue[3k + 2]. The code that receives these arrays,
 * such as Builder, Linker and Relinker, builds the higher levels, edges and links.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using Sketcher;
using Coloring;

namespace Segmentation
{
    public class Pyramid
    {
        public int width;
        public int height;
        public int pixelLength;
        public int edgeLength;

        public int[] pixelLevelOffset;
        public int[] edgeLevelOffset;

        public int[] pixelArea;
        public ushort[] pixelValue;
        public int[] pixelParent;
        public int[] pixelChild;
        public int[] pixelSib;
        public int[] pixelGroup;

        public int[] edgePair;
        public ushort[] edgeValue;
        public int[] edgeArea;
        public int[] edgeParent;
        public int[] edgeChild;
        public int[] edgeSib;
        public int[] edgeMap;
        public int[] edgeReverseMap;
        public int[] edgeReverse;

        public Sketch sketch;
        public ArrayList groups;

        /// <summary>
        /// Length of both level-offset arrays, so this bounds the level count:
        /// pixelLevelOffset[level + 1] must exist for the top level.
        /// </summary>
        int maxLevels = 1024;

        // Level 0 holds the pixels of picture, packed as Lab by Colorer.RGB2Lab (0..255 per channel);
        // capacity is the number of nodes the pyramid can hold per pixel (edges: twice as many).
        public unsafe Pyramid(Bitmap picture, Sketch sketch, float capacity)
        {
            this.width = picture.Width;
            this.height = picture.Height;
            this.sketch = sketch;
            this.groups = new ArrayList();

            int pixels = width * height;
            // Example: a 100 x 100 picture with capacity 4 gives 40016 pixel nodes and 80016
            // edges; the extra 16 are slack beyond the product.
            pixelLength = (int)(capacity * pixels) + 16;
            edgeLength = (int)(2 * capacity * pixels) + 16;

            pixelLevelOffset = new int[maxLevels];
            edgeLevelOffset = new int[maxLevels];

            pixelArea = new int[pixelLength];
            pixelValue = new ushort[3 * pixelLength];
            pixelParent = new int[pixelLength];
            pixelChild = new int[pixelLength];
            pixelSib = new int[pixelLength];
            pixelGroup = new int[pixelLength];
            edgeMap = new int[pixelLength];
            // One longer than pixelLength so that node i's reverse edges run from
            // edgeReverseMap[i] to edgeReverseMap[i + 1], which is how Relinker reads them.
            edgeReverseMap = new int[pixelLength + 1];

            // Two ints per edge: the node pair of edge e sits at 2e and 2e + 1.
            edgePair = new int[2 * edgeLength];
            edgeValue = new ushort[edgeLength];
            edgeArea = new int[edgeLength];
            edgeParent = new int[edgeLength];
            edgeChild = new int[edgeLength];
            edgeSib = new int[edgeLength];
            edgeReverse = new int[edgeLength];

            for (int i = 0; i < pixelLength; i++)
            {
                // -1 marks a node in no group; Segmentator paints such pixels white.
                pixelGroup[i] = -1;
            }

            BitmapData data = picture.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            byte* scan0 = (byte*)(void*)data.Scan0;
            // -1 can never equal a 24-bit colour, so the first pixel is always converted, and
            // later runs of one colour reuse lab.
            int last = -1;
            Color lab = Color.Black;
            int k = 0;
            for (int y = 0; y < height; y++)
            {
                byte* row = scan0 + y * data.Stride;
                for (int x = 0; x < width; x++)
                {
                    // Format32bppArgb lies in memory as blue, green, red, alpha, so this rebuilds
                    // 0xRRGGBB and drops alpha.
                    int rgb = (row[4 * x + 2] << 16) | (row[4 * x + 1] << 8) | row[4 * x];
                    if (rgb != last)
                    {
                        lab = Colorer.RGB2Lab(Color.FromArgb(rgb | unchecked((int)0xFF000000)));
                        last = rgb;
                    }
                    pixelValue[3 * k] = lab.R;
                    pixelValue[3 * k + 1] = lab.G;
                    pixelValue[3 * k + 2] = lab.B;
                    k++;
                }
            }
            picture.UnlockBits(data);
        }
    }
}
