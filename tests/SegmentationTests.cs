/*
 * Tests of Segmentation (jobs 2 and 4 to 12): the Segmentator as Photo calls it, on pictures drawn
 * here (flat colour areas, a soft gradient), and the rules Builder and Relinker rest on.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using Coloring;
using Segmentation;
using Sketcher;
using Xunit;

namespace Tests
{
    public class SegmentationTests
    {
        /// <summary>
        /// Four far-apart colours, so that each flat area of Flat is clearly its own; Near later
        /// checks the image against them with a tolerance of 3.
        /// </summary>
        static Color red = Color.FromArgb(200, 40, 40);
        static Color blue = Color.FromArgb(40, 60, 200);
        static Color yellow = Color.FromArgb(230, 210, 50);
        static Color green = Color.FromArgb(20, 140, 60);

        // 120 x 80: left half red with a green disc, right half blue above yellow
        static Bitmap Flat()
        {
            Bitmap bitmap = new Bitmap(120, 80, PixelFormat.Format32bppArgb);
            Graphics g = Graphics.FromImage(bitmap);
            g.Clear(red);
            g.FillRectangle(new SolidBrush(blue), 60, 0, 60, 40);
            g.FillRectangle(new SolidBrush(yellow), 60, 40, 60, 40);
            // The disc spans x 12 to 48 and y 20 to 56, centred at (30, 38), so it lies wholly
            // inside the red half, which ends at x 60.
            g.FillEllipse(new SolidBrush(green), 12, 20, 36, 36);
            // The Graphics is released before the bitmap is returned.
            g.Dispose();
            return bitmap;
        }

        // 120 x 90, a soft gradient: red grows to the right, green downwards
        static Bitmap Gradient()
        {
            Bitmap bitmap = new Bitmap(120, 90, PixelFormat.Format32bppArgb);
            for (int y = 0; y < 90; y++)
            {
                for (int x = 0; x < 120; x++)
                {
                    // Integer division makes red climb by 1 and 2 in turn: at x = 119 it is 40 +
                    // 357 / 2 = 218, and at y = 89 green is 40 + 178 = 218. Every channel
                    // therefore stays within a byte, and neighbouring pixels differ only a little.
                    bitmap.SetPixel(x, y, Color.FromArgb(40 + 3 * x / 2, 40 + 2 * y, 120));
                }
            }
            return bitmap;
        }

        // as Photo: load (par 2), MakePyramid, SetLevel, SetSmoothness, SetImage
        static Segmentator Cartoon(Bitmap picture, int details)
        {
            // These are the steps the later tests start from. Smoothness 0 is the rough image that
            // SmoothnessChangesOnlyBoundaryPixels compares a smoothed one against.
            Segmentator segmentator = new Segmentator(picture, 2);
            segmentator.MakePyramid();
            segmentator.SetLevel(details);
            segmentator.SetSmoothness(0);
            segmentator.SetImage();
            return segmentator;
        }

        static int[] Pixels(Bitmap bitmap)
        {
            int[] pixels = new int[bitmap.Width * bitmap.Height];
            for (int y = 0; y < bitmap.Height; y++)
            {
                for (int x = 0; x < bitmap.Width; x++)
                {
                    // Row-major order, x + y * width, is the same indexing the tests use with x +
                    // y * 240.
                    pixels[x + y * bitmap.Width] = bitmap.GetPixel(x, y).ToArgb();
                }
            }
            return pixels;
        }

        static ArrayList Changed(int[] before, int[] after)
        {
            ArrayList changed = new ArrayList();
            for (int i = 0; i < before.Length; i++)
            {
                if (before[i] != after[i]) { changed.Add(i); }
            }
            return changed;
        }

        // connected runs of one colour (4-neighbours)
        static int Areas(int[] pixels, int width)
        {
            // A nonzero mark means the pixel already belongs to a counted area, so each pixel is
            // pushed once at most.
            int[] seen = new int[pixels.Length];
            int areas = 0;
            Stack stack = new Stack();
            for (int i = 0; i < pixels.Length; i++)
            {
                if (seen[i] != 0) { continue; }
                areas++;
                seen[i] = 1;
                stack.Push(i);
                while (stack.Count > 0)
                {
                    int k = (int)stack.Pop();
                    // The left and right neighbours are set to -1 at the row's ends so a run
                    // cannot wrap onto the next row. For example, with width 240 and k = 240
                    // (start of row 1), the neighbours are -1, 241, 0 and 480. Up and down may
                    // fall outside the array; the range test below drops them.
                    int[] next = { k % width > 0 ? k - 1 : -1, k % width < width - 1 ? k + 1 : -1, k - width, k + width };
                    foreach (int n in next)
                    {
                        if (n >= 0 && n < pixels.Length && seen[n] == 0 && pixels[n] == pixels[k])
                        {
                            seen[n] = 1;
                            stack.Push(n);
                        }
                    }
                }
            }
            return areas;
        }

        // within distance pixels of a place where the colour changes
        static bool NearBoundary(int[] pixels, int width, int i, int distance)
        {
            int height = pixels.Length / width;
            int x = i % width, y = i / width;
            // The window is clipped to height - 2 and width - 2, so that k + 1 and k + width below
            // never leave the array.
            for (int v = Math.Max(0, y - distance); v <= Math.Min(height - 2, y + distance); v++)
            {
                for (int u = Math.Max(0, x - distance); u <= Math.Min(width - 2, x + distance); u++)
                {
                    int k = u + v * width;
                    // A colour change at k means it differs from its right or its lower neighbour.
                    if (pixels[k] != pixels[k + 1] || pixels[k] != pixels[k + width]) { return true; }
                }
            }
            return false;
        }

        static void Near(Color expected, Color actual, int tolerance)
        {
            // Only R, G and B are compared; alpha is ignored.
            Assert.True(Math.Abs(expected.R - actual.R) <= tolerance && Math.Abs(expected.G - actual.G) <= tolerance
                && Math.Abs(expected.B - actual.B) <= tolerance, expected + " != " + actual);
        }

        [Fact]
        public void ImageShowsTheAreasInTheirColours()
        {
            Segmentator segmentator = new Segmentator(Flat(), 2);
            segmentator.MakePyramid();
            segmentator.SetLevel(6);
            segmentator.SetSmoothness(3);
            segmentator.SetImage();
            Bitmap image = segmentator.GetImage();
            // The tests read the image as twice the picture's size: (10, 140) lies over picture
            // point (5, 70), in the red half. Likewise (60, 76) lies over the disc's centre, (180,
            // 30) over blue, and (180, 130) over yellow.
            Near(red, image.GetPixel(10, 140), 3);
            Near(green, image.GetPixel(60, 76), 3);
            Near(blue, image.GetPixel(180, 30), 3);
            Near(yellow, image.GetPixel(180, 130), 3);
            // GetColor takes the same image coordinates as GetPixel and gives the area's colour
            // there.
            Near(yellow, segmentator.GetColor(180, 130), 3);
        }

        [Fact]
        public void MoreDetailsGiveMoreAreas()
        {
            Segmentator segmentator = Cartoon(Gradient(), 7);
            // 240 is the image width, twice the gradient's 120.
            int previous = Areas(Pixels(segmentator.image), 240);
            Assert.True(previous > 1);
            // Each step down from level 7 to 3 must give strictly more areas than the one before.
            for (int details = 6; details >= 3; details--)
            {
                segmentator.SetLevel(details);
                segmentator.SetImage();
                int areas = Areas(Pixels(segmentator.image), 240);
                Assert.True(areas > previous, "details " + details + ": " + areas + " <= " + previous);
                previous = areas;
            }
        }

        [Fact]
        public void SplitDividesOnlyTheAreaUnderThePointDownToPixels()
        {
            Segmentator segmentator = Cartoon(Gradient(), 6);
            int[] before = Pixels(segmentator.image);
            // The colour of the area under the image's centre, (120, 90).
            int old = before[120 + 90 * 240];
            segmentator.Split(120, 90);
            segmentator.UpdateImage();
            int[] after = Pixels(segmentator.image);
            ArrayList changed = Changed(before, after);
            Assert.NotEmpty(changed);
            // Every changed pixel had the split area's old colour, so no other colour was touched.
            foreach (int i in changed) { Assert.Equal(old, before[i]); }
            Assert.True(Areas(after, 240) > Areas(before, 240));

            // down to an area of single pixels, which stays as it is
            for (int i = 0; i < 30; i++) { segmentator.Split(120, 90); }
            // In these tests each edit is followed by UpdateImage before the image is read again.
            segmentator.UpdateImage();
            before = Pixels(segmentator.image);
            segmentator.Split(120, 90);
            segmentator.UpdateImage();
            // A split of a single-pixel area changes nothing.
            Assert.Empty(Changed(before, Pixels(segmentator.image)));
        }

        [Fact]
        public void MergeJoinsTwoAreasInTheirAreaWeightedMeanColour()
        {
            Segmentator segmentator = Cartoon(Gradient(), 5);
            int[] before = Pixels(segmentator.image);
            // Merging an area with itself must leave every pixel as it was.
            segmentator.Merge(20, 20, 20, 20);
            segmentator.UpdateImage();
            Assert.Empty(Changed(before, Pixels(segmentator.image)));

            // Points at opposite corners of the gradient, so their areas have different colours at
            // level 5.
            int c1 = before[20 + 20 * 240], c2 = before[220 + 150 * 240];
            segmentator.Merge(20, 20, 220, 150);
            segmentator.UpdateImage();
            int[] after = Pixels(segmentator.image);
            // a1 and a2 count the changed image pixels of each old colour; they serve as the two
            // areas' weights in the mean.
            int a1 = 0, a2 = 0;
            foreach (int i in Changed(before, after))
            {
                Assert.True(before[i] == c1 || before[i] == c2);
                Assert.Equal(after[20 + 20 * 240], after[i]);
                if (before[i] == c1) { a1++; } else { a2++; }
            }
            // Both areas must have been repainted, or the merge did nothing to one of them.
            Assert.True(a1 > 0 && a2 > 0);
            Assert.Equal(after[20 + 20 * 240], after[220 + 150 * 240]);
            // RGB2Lab returns the Lab components in a Color's R, G and B. The mean is weighted by
            // a1 and a2, rounded per channel and converted back. The tolerance of 4 allows for
            // rounding in the two conversions.
            Color lab1 = Colorer.RGB2Lab(Color.FromArgb(c1)), lab2 = Colorer.RGB2Lab(Color.FromArgb(c2));
            Color mean = Colorer.Lab2RGB(Color.FromArgb((int)Math.Round((lab1.R * a1 + lab2.R * a2) / (double)(a1 + a2)),
                (int)Math.Round((lab1.G * a1 + lab2.G * a2) / (double)(a1 + a2)), (int)Math.Round((lab1.B * a1 + lab2.B * a2) / (double)(a1 + a2))));
            Near(mean, Color.FromArgb(after[20 + 20 * 240]), 4);
        }

        [Fact]
        public void SetColorRepaintsTheAreaAndGetColorReturnsIt()
        {
            Segmentator segmentator = Cartoon(Gradient(), 6);
            int[] before = Pixels(segmentator.image);
            Color color = Color.FromArgb(10, 200, 30);
            // Before the repaint, GetColor agrees with the drawn pixel.
            Assert.Equal(before[60 + 60 * 240], segmentator.GetColor(60, 60).ToArgb());
            segmentator.SetColor(color, 60, 60);
            segmentator.UpdateImage();
            int[] after = Pixels(segmentator.image);
            Assert.Equal(color.ToArgb(), segmentator.GetColor(60, 60).ToArgb());
            Assert.Equal(color.ToArgb(), after[60 + 60 * 240]);
            // Only pixels of the repainted area's old colour changed, and all of them now show the
            // new colour.
            foreach (int i in Changed(before, after))
            {
                Assert.Equal(before[60 + 60 * 240], before[i]);
                Assert.Equal(color.ToArgb(), after[i]);
            }
        }

        [Fact]
        public void SelectDrawsTheBoundaryInBlueAndUnSelectRemovesIt()
        {
            // the area in a colour of its own, so that its pixels are known
            Segmentator segmentator = Cartoon(Gradient(), 6);
            // White marks the area's own pixels, so every pixel the selection changes can be
            // checked to have been white.
            segmentator.SetColor(Color.White, 120, 90);
            segmentator.UpdateImage();
            int[] before = Pixels(segmentator.image);
            // The image is read straight after Select, with no UpdateImage.
            segmentator.Select(120, 90);
            int[] selected = Pixels(segmentator.image);
            ArrayList changed = Changed(before, selected);
            Assert.NotEmpty(changed);
            foreach (int i in changed)
            {
                Assert.Equal(Color.White.ToArgb(), before[i]);
                Assert.Equal(Color.Blue.ToArgb(), selected[i]);
                // Blue pixels lie within 4 pixels of a colour change, that is, along the area's
                // edge.
                Assert.True(NearBoundary(before, 240, i, 4));
            }
            segmentator.UnSelect(120, 90);
            // UnSelect restores every pixel exactly.
            Assert.Empty(Changed(before, Pixels(segmentator.image)));
        }

        [Fact]
        public void UndoRedoRestoreTheImageAndReturnTheLevelOfLevelSteps()
        {
            Segmentator segmentator = Cartoon(Gradient(), 6);
            // The level set through Cartoon leaves nothing to undo.
            Assert.False(segmentator.Undoable());
            int[] level6 = Pixels(segmentator.image);
            segmentator.Split(120, 90);
            segmentator.UpdateImage();
            int[] split = Pixels(segmentator.image);
            // Undoing an edit such as Split returns -1, and restores the level 6 image.
            Assert.Equal(-1, segmentator.Undo());
            segmentator.UpdateImage();
            Assert.Empty(Changed(level6, Pixels(segmentator.image)));
            Assert.Equal(-1, segmentator.Redo());
            segmentator.UpdateImage();
            Assert.Empty(Changed(split, Pixels(segmentator.image)));
            // After the one redo there is nothing left to redo.
            Assert.False(segmentator.Redoable());

            // A level change is a step of its own in the same history as the edits.
            segmentator.SetLevel(4);
            segmentator.SetImage();
            int[] level4 = Pixels(segmentator.image);
            // Undoing a level step returns the level it goes back to, 6, and the image comes back
            // with the split in it.
            Assert.Equal(6, segmentator.Undo());
            segmentator.UpdateImage();
            Assert.Empty(Changed(split, Pixels(segmentator.image)));
            // Redoing a level step returns the level it goes to, 4.
            Assert.Equal(4, segmentator.Redo());
            segmentator.UpdateImage();
            Assert.Empty(Changed(level4, Pixels(segmentator.image)));

            // Undo goes back to level 6 with the split, leaving the level 4 step to redo.
            Assert.Equal(6, segmentator.Undo());
            Assert.True(segmentator.Redoable());
            // A new edit after an undo drops the steps that could have been redone.
            segmentator.Merge(20, 20, 220, 150);
            Assert.False(segmentator.Redoable());
            // The two undos take back the merge and then the split; each is an edit, so each
            // returns -1.
            Assert.Equal(-1, segmentator.Undo());
            Assert.Equal(-1, segmentator.Undo());
            Assert.False(segmentator.Undoable());
        }

        [Fact]
        public void ColorsOffGiveWhiteAreasAndOutlinesDrawTheSketchInBlack()
        {
            Segmentator segmentator = Cartoon(Flat(), 6);
            int[] colours = Pixels(segmentator.image);
            int black = Color.Black.ToArgb();
            // The flat colours contain no black, so any black pixel later can only come from the
            // outlines.
            Assert.DoesNotContain(black, colours);

            // SetImage reads the outlines and colors flags, so the image is drawn again after each
            // change.
            segmentator.outlines = true;
            segmentator.SetImage();
            int[] outlined = Pixels(segmentator.image);
            ArrayList changed = Changed(colours, outlined);
            // More than 100 black pixels shows that whole outlines were drawn, not a few stray
            // points.
            Assert.True(changed.Count > 100);
            foreach (int i in changed)
            {
                Assert.Equal(black, outlined[i]);
                Assert.True(NearBoundary(colours, 240, i, 4));
            }

            segmentator.outlines = false;
            segmentator.colors = false;
            segmentator.SetImage();
            // With colours and outlines both off, every pixel is white.
            foreach (int pixel in Pixels(segmentator.image)) { Assert.Equal(Color.White.ToArgb(), pixel); }
        }

        [Fact]
        public void SmoothnessChangesOnlyBoundaryPixels()
        {
            Segmentator segmentator = Cartoon(Flat(), 6);
            int[] rough = Pixels(segmentator.image);
            segmentator.SetSmoothness(10);
            segmentator.SetImage();
            int[] smooth = Pixels(segmentator.image);
            ArrayList changed = Changed(rough, smooth);
            Assert.NotEmpty(changed);
            // ArrayList.Contains compares the boxed ints by value.
            ArrayList colours = new ArrayList(rough);
            foreach (int i in changed)
            {
                // A radius of 12, wider than the 4 used elsewhere, is allowed, since smoothness 10
                // can move boundary pixels further.
                Assert.True(NearBoundary(rough, 240, i, 12));
                // Smoothing only re-assigns existing area colours; it makes no new ones.
                Assert.True(colours.Contains(smooth[i]));
            }
        }

        [Fact]
        public void BuilderLinksEveryNodeToOneParentWithItsAreaAndColourAndEveryPixelToOneArea()
        {
            Bitmap picture = Flat();
            Graphics g = Graphics.FromImage(picture);
            // The gradient is scaled into the top-right 60 x 45, so the picture mixes flat areas
            // with soft colour.
            g.DrawImage(Gradient(), 60, 0, 60, 45);
            g.Dispose();
            Sketch sketch = new Sketch(picture);
            sketch.Make(sketch.GetInitialThreshold(10));
            Pyramid pyramid = new Pyramid(picture, sketch, 4);
            // Build returns the index of the top level.
            int top = new Builder(pyramid).Build();
            Assert.True(top > 2);
            for (int level = 1; level <= top; level++)
            {
                // The array is indexed by node number, and sums the areas of each node's children
                // as seen through pixelParent.
                int[] area = new int[pyramid.pixelLength];
                // Nodes of level L are numbered from pixelLevelOffset[L] up to pixelLevelOffset[L
                // + 1] - 1; the level below holds the children.
                for (int i = pyramid.pixelLevelOffset[level - 1]; i < pyramid.pixelLevelOffset[level]; i++)
                {
                    int parent = pyramid.pixelParent[i];
                    Assert.InRange(parent, pyramid.pixelLevelOffset[level], pyramid.pixelLevelOffset[level + 1] - 1);
                    area[parent] += pyramid.pixelArea[i];
                }
                for (int node = pyramid.pixelLevelOffset[level]; node < pyramid.pixelLevelOffset[level + 1]; node++)
                {
                    // No node of a built level is left without children.
                    Assert.NotEqual(-1, pyramid.pixelChild[node]);
                    int listed = 0;
                    double[] value = new double[3];
                    // Children form a singly linked list: it starts at pixelChild, continues
                    // through pixelSib and ends at -1.
                    for (int child = pyramid.pixelChild[node]; child != -1; child = pyramid.pixelSib[child])
                    {
                        Assert.Equal(node, pyramid.pixelParent[child]);
                        listed += pyramid.pixelArea[child];
                        for (int c = 0; c < 3; c++) { value[c] += pyramid.pixelArea[child] * pyramid.pixelValue[3 * child + c]; }
                    }
                    // The stored area must match both the sum through parent links and the sum
                    // along the child list.
                    Assert.Equal(area[node], pyramid.pixelArea[node]);
                    Assert.Equal(area[node], listed);
                    // the colour is the area-weighted mean of the children's, rounded
                    for (int c = 0; c < 3; c++) { Assert.InRange(pyramid.pixelValue[3 * node + c], value[c] / listed - 0.75, value[c] / listed + 0.75); }
                }
            }

            // Areas count picture pixels, so the groups must cover 120 x 80.
            int middle = top / 2, pixels = 120 * 80, total = 0;
            for (int node = pyramid.pixelLevelOffset[middle]; node < pyramid.pixelLevelOffset[middle + 1]; node++)
            {
                ArrayList nodes = new ArrayList();
                nodes.Add(node);
                // A group of one middle-level node takes that node's area as groupArea.
                Group group = new Group(pyramid, nodes);
                pyramid.groups.Add(group);
                total += group.groupArea;
            }
            Assert.Equal(pixels, total);
            int[] count = new int[pyramid.groups.Count];
            // pixelGroup maps each picture pixel to the index of its group in pyramid.groups, in
            // the order the groups were added.
            for (int i = 0; i < pixels; i++) { count[pyramid.pixelGroup[i]]++; }
            for (int i = 0; i < count.Length; i++) { Assert.Equal(((Group)pyramid.groups[i]).groupArea, count[i]); }
        }

        [Fact]
        public void RelinkerMovesNodesToCloserParentsButLeavesNoParentChildless()
        {
            // a row of four pixels: parents X = {0}, A = {1, 2}, Y = {3}; colours 0, 0, 100, 100
            Pyramid pyramid = new Pyramid(new Bitmap(4, 1), null, 4);
            // Nodes 0 to 3 are the pixels; 4, 5 and 6 are X, A and Y. A's colour 50 is the mean of
            // 0 and 100.
            int[] value = { 0, 0, 100, 100, 0, 50, 100 };
            int[] parent = { 4, 5, 5, 6 };
            int[] area = { 1, 1, 1, 1, 1, 2, 1 };
            for (int i = 0; i < 7; i++)
            {
                // All three channels get the same value, so distances depend only on this one
                // number.
                pyramid.pixelValue[3 * i] = pyramid.pixelValue[3 * i + 1] = pyramid.pixelValue[3 * i + 2] = (ushort)value[i];
                pyramid.pixelArea[i] = area[i];
                pyramid.edgeMap[i] = Math.Min(i, 3);
                pyramid.edgeReverseMap[i] = Math.Max(0, i - 1);
                if (i < 4) { pyramid.pixelParent[i] = parent[i]; }
                // Edge i joins pixels i and i + 1, giving three edges in the row.
                if (i < 3) { pyramid.edgePair[2 * i] = i; pyramid.edgePair[2 * i + 1] = i + 1; pyramid.edgeReverse[i] = i; }
            }
            // Level 1 holds nodes 4 to 6, and level 0 holds edges 0 to 2.
            pyramid.pixelLevelOffset[1] = 4;
            pyramid.pixelLevelOffset[2] = 7;
            pyramid.edgeLevelOffset[1] = 3;

            // a Linker that has linked nothing: its threshold lets through the edges of similarity 0
            Builder builder = new Builder(pyramid);
            // The test expects Relink to report true, since pixel 1 moves.
            Assert.True(new Relinker(builder, new Linker(builder)).Relink(0));
            // pixel 1 joins X, whose colour is its own; pixel 2 is closer to Y, but A would be left childless
            Assert.Equal(new int[] { 4, 4, 5, 6 }, new int[] { pyramid.pixelParent[0], pyramid.pixelParent[1], pyramid.pixelParent[2], pyramid.pixelParent[3] });
            // X now holds pixels 0 and 1, and A holds only pixel 2.
            Assert.Equal(new int[] { 2, 1, 1 }, new int[] { pyramid.pixelArea[4], pyramid.pixelArea[5], pyramid.pixelArea[6] });
            // Index 12 is X's first channel, 3 * 4: the mean of 0 and 0 is 0. Index 15 is A's
            // first channel, 3 * 5, which now equals its one pixel, 100.
            Assert.Equal(0, pyramid.pixelValue[12]);
            Assert.Equal(100, pyramid.pixelValue[15]);
            Assert.Equal(2, pyramid.pixelChild[5]);
            Assert.Equal(-1, pyramid.pixelSib[2]);
            // The moved pixel 1 goes to the head of X's child list, ahead of pixel 0.
            Assert.Equal(1, pyramid.pixelChild[4]);
            Assert.Equal(0, pyramid.pixelSib[1]);

            // the gradient's halves, of near colour, parted by the outline between rows 44 and 45 (its sketch
            // drawn ten times as wide, so that the outline, scaled to the picture, runs from border to border):
            // at no level does a node hold pixels of both halves
            Bitmap drawing = new Bitmap(1200, 90);
            Graphics g = Graphics.FromImage(drawing);
            g.Clear(Color.White);
            // The top 45 rows are black and the rest white, so the only colour change lies between
            // rows 44 and 45.
            g.FillRectangle(Brushes.Black, 0, 0, 1200, 45);
            g.Dispose();
            Sketch sketch = new Sketch(drawing);
            sketch.Make(0.5f);
            pyramid = new Pyramid(Gradient(), sketch, 4);
            int top = new Builder(pyramid).Build();
            int[] node = new int[120 * 90];
            // Level 0 nodes are the pixels themselves, so each pixel starts as its own node.
            for (int i = 0; i < node.Length; i++) { node[i] = i; }
            for (int level = 1; level <= top; level++)
            {
                int[] halves = new int[pyramid.pixelLength];
                for (int i = 0; i < node.Length; i++)
                {
                    // Each pass climbs one level, from a node to its parent.
                    node[i] = pyramid.pixelParent[node[i]];
                    // 45 * 120 = 5400 is the first pixel of row 45. Bit 1 marks the top half and
                    // bit 2 the bottom half.
                    halves[node[i]] |= (i < 45 * 120) ? 1 : 2;
                }
                // A value of 3 would mean that a node holds pixels of both halves.
                Assert.True(Array.IndexOf(halves, 3) == -1, "level " + level);
            }
        }
    }
}
