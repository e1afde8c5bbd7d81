/*
 * Turns a photo into a cartoon of flat-coloured areas and keeps an undo history of the edits. The
 * constructor shrinks the photo to a working picture of at most 250000 pixels and maps every
 * output pixel onto working pixels. MakePyramid must run next, then SetLevel, which makes one
 * group per pyramid node of the chosen level. Split, Merge and SetColor never change a group; they
 * mark it not current, add new groups to pyramid.groups and record a Step, which Undo and Redo
 * replay through Apply. Each such change sets labelsChanged, so the next GroupAt or SetImage
 * rebuilds labels with Smooth before Draw paints image.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using Sketcher;
using Coloring;

namespace Segmentation
{
    public class Segmentator
    {
        /// <summary>
        /// The output bitmap, photo size times par. GetImage hands out this same object, so each
        /// later Draw or Select changes what the caller holds.
        /// </summary>
        public Bitmap image;
        /// <summary>
        /// When false, Draw paints every area white and only the outlines show, if those are on.
        /// </summary>
        public bool colors;
        /// <summary>
        /// When true, Draw adds the sketch's lines in black over the areas.
        /// </summary>
        public bool outlines;
        public bool generateTutorial;
        public TextWriter tw;
        public float stringScale;

        /// <summary>
        /// Output size in pixels; every x, y passed to the public methods is in this space.
        /// </summary>
        int imageWidth;
        int imageHeight;
        int width; // working size: the photo reduced to at most maxPixels
        int height;
        /// <summary>
        /// Cap on working pixels; the sketch, the pyramid, labels and Smooth all work at the
        /// reduced size.
        /// </summary>
        int maxPixels = 250000;
        Bitmap picture;
        Sketch sketch;
        Pyramid pyramid;
        /// <summary>
        /// Highest level Builder built; MakePyramid chooses among levels 0 to topLevel.
        /// </summary>
        int topLevel;
        int[] levels; // pyramid level shown at each slider value
        int details; // present Step 1 slider value, -1 until the first SetLevel
        int smoothness;
        int[] labels; // group of each working pixel as drawn (smoothed)
        /// <summary>
        /// Set by every change of groups and cleared by Smooth, so labels is recomputed once per
        /// change and only when needed.
        /// </summary>
        bool labelsChanged;
        Hashtable colorTable; // group id -> Color given with SetColor
        ArrayList steps;
        int stepCount; // steps done; steps beyond it can be redone
        /// <summary>
        /// Per output column and row, from MakeMaps: the two working pixels around it, the second
        /// one's weight in 1/256 and the nearest one; Label and Draw read them.
        /// </summary>
        int[] column0, column1, columnWeight, columnNearest;
        int[] row0, row1, rowWeight, rowNearest;
        /// <summary>
        /// Thickness in output pixels of Select's blue border: about one working pixel, at least 3.
        /// Example: 2000 output columns over 500 working columns give 4.
        /// </summary>
        int selectWidth;

        /// <summary>
        /// par scales the output image against the photo; 1 keeps the photo's size.
        /// </summary>
        public Segmentator(Bitmap photo, float par)
        {
            // Math.Max keeps at least one pixel when par or the photo is very small.
            imageWidth = Math.Max(1, (int)(photo.Width * par));
            imageHeight = Math.Max(1, (int)(photo.Height * par));
            image = new Bitmap(imageWidth, imageHeight, PixelFormat.Format32bppArgb);
            Graphics g = Graphics.FromImage(image);
            // The image stays white until the first Draw, which SetImage starts.
            g.Clear(Color.White);
            g.Dispose();

            // Example: a 1000 x 1000 photo gives sqrt(250000 / 1000000) = 0.5 and a 500 x 500
            // working picture; Math.Min with 1.0 means a smaller photo is never enlarged.
            double scale = Math.Min(1.0, Math.Sqrt((double)maxPixels / ((double)photo.Width * photo.Height)));
            width = Math.Max(1, (int)Math.Round(photo.Width * scale));
            height = Math.Max(1, (int)Math.Round(photo.Height * scale));
            picture = Reduce(photo, width, height);

            MakeMaps(imageWidth, width, out column0, out column1, out columnWeight, out columnNearest);
            MakeMaps(imageHeight, height, out row0, out row1, out rowWeight, out rowNearest);
            selectWidth = Math.Max(3, (int)Math.Round((double)imageWidth / width));

            colors = true;
            outlines = false;
            // -1 tells SetLevel that the next change of level is the first, and the first records
            // no step.
            details = -1;
            smoothness = 0;
            colorTable = new Hashtable();
            steps = new ArrayList();
            stepCount = 0;
        }

        // the sketch and the pyramid of the working picture
        public void MakePyramid()
        {
            sketch = new Sketch(picture);
            float threshold = sketch.GetInitialThreshold(10.0f);
            sketch.Make(threshold);

            // The loop treats a -1 from Build as failure and builds a new pyramid with twice the
            // capacity (4, 8, 16 and so on) until a build returns its top level.
            float capacity = 4.0f;
            topLevel = -1;
            while (topLevel == -1)
            {
                pyramid = new Pyramid(picture, sketch, capacity);
                Builder builder = new Builder(pyramid);
                topLevel = builder.Build();
                builder.Dispose();
                capacity *= 2;
            }

            // details 6 shows the level whose node count is nearest to 150 (on a log scale), each step
            // toward 3 (More Details) the level nearest to three times as many, and always a lower one
            levels = new int[8];
            // d = 7 aims at 50 nodes, 6 at 150, 5 at 450, 4 at 1350 and 3 at 4050. For target 150,
            // a count of 200 (distance 0.29) beats 100 (0.41). An empty level gives infinity and
            // is never chosen.
            for (int d = 7; d >= 3; d--)
            {
                double nearest = double.MaxValue;
                for (int level = 0; level <= topLevel; level++)
                {
                    int count = pyramid.pixelLevelOffset[level + 1] - pyramid.pixelLevelOffset[level];
                    double distance = Math.Abs(Math.Log(count / (150.0 * Math.Pow(3, 6 - d))));
                    if (distance < nearest)
                    {
                        nearest = distance;
                        levels[d] = level;
                    }
                }
                // Example: levels 5 and 5 for d = 7 and 6 become 5 and 4; the clamp at 0 lets
                // several values share level 0.
                if (d < 7 && levels[d] >= levels[d + 1])
                {
                    levels[d] = Math.Max(0, levels[d + 1] - 1);
                }
            }

            // The new pyramid starts with an empty groups list, so the old steps and the
            // colorTable ids refer to nothing and are dropped.
            details = -1;
            steps.Clear();
            stepCount = 0;
            colorTable.Clear();
            labelsChanged = true;
        }

        // the areas become the nodes of the level the slider selects (3 More Details .. 7 Fewer Details)
        public void SetLevel(int details)
        {
            // MakePyramid fills only indexes 3 to 7; indexes 0 to 2 stay 0 and would select level
            // 0, where every pixel is an area of its own.
            int level = levels[details];
            // Every current group is replaced, whatever edits made it, so one change of level
            // undoes splits, merges and colours together in a single undoable step.
            ArrayList removed = CurrentGroups();
            for (int i = 0; i < removed.Count; i++)
            {
                ((Group)pyramid.groups[(int)removed[i]]).current = false; // the new groups cover its pixels
            }
            ArrayList added = new ArrayList();
            for (int node = pyramid.pixelLevelOffset[level]; node < pyramid.pixelLevelOffset[level + 1]; node++)
            {
                ArrayList nodes = new ArrayList();
                nodes.Add(node);
                added.Add(AddGroup(nodes));
            }
            // The first level after MakePyramid records no step, so Undo never goes back to a
            // picture with no areas.
            if (this.details != -1)
            {
                AddStep(removed, added, this.details, details);
            }
            this.details = details;
            // Needed here too, since the first call makes no step and AddStep is what otherwise
            // sets the flag.
            labelsChanged = true;
        }

        // 0 (Less Smooth) .. 10 (More Smooth): how smooth the boundaries between areas are drawn
        public void SetSmoothness(int smoothness)
        {
            // labels is rebuilt at once, but nothing is drawn until SetImage.
            this.smoothness = smoothness;
            Smooth();
        }

        public void SetImage()
        {
            // Only stale labels are recomputed; a redraw after switching colors or outlines reuses
            // them.
            if (labelsChanged)
            {
                Smooth();
            }
            Draw(new Rectangle(0, 0, imageWidth, imageHeight));
        }

        public void UpdateImage()
        {
            SetImage();
        }

        public Bitmap GetImage()
        {
            return image;
        }

        // the area under the point is replaced by areas made of its nodes' children
        public void Split(int x, int y)
        {
            // GroupAt clamps the point into the image and gives -1 where the pixel has no group.
            int id = GroupAt(x, y);
            if (id < 0)
            {
                return;
            }
            ArrayList nodes = ((Group)pyramid.groups[id]).nodes;
            ArrayList areas;
            ArrayList pixels;
            while (true)
            {
                areas = new ArrayList();
                pixels = new ArrayList();
                for (int i = 0; i < nodes.Count; i++)
                {
                    int node = (int)nodes[i];
                    // Nodes below pixelLevelOffset[1] are level-0 pixels, which have no children;
                    // they are gathered into one leftover area.
                    if (node < pyramid.pixelLevelOffset[1])
                    {
                        pixels.Add(node);
                        continue;
                    }
                    for (int child = pyramid.pixelChild[node]; child != -1; child = pyramid.pixelSib[child])
                    {
                        ArrayList area = new ArrayList();
                        area.Add(child);
                        areas.Add(area);
                    }
                }
                if (areas.Count == 0)
                {
                    return; // an area of single pixels stays as it is
                }
                // Example: a group of node 500, whose only child 300 has children 10 and 11,
                // yields [[300]] on the first pass, goes down, and yields [[10], [11]] on the
                // second.
                if (areas.Count > 1 || pixels.Count > 0)
                {
                    break;
                }
                nodes = (ArrayList)areas[0]; // one child only: go down until the area splits
            }
            if (pixels.Count > 0)
            {
                // All leftover pixels form one extra area rather than one area each.
                areas.Add(pixels);
            }

            ArrayList removed = new ArrayList();
            removed.Add(id);
            ((Group)pyramid.groups[id]).current = false; // the new groups cover its pixels
            ArrayList added = new ArrayList();
            for (int i = 0; i < areas.Count; i++)
            {
                added.Add(AddGroup((ArrayList)areas[i]));
            }
            // -1 marks a step that is no change of level, so Undo and Redo leave the slider alone.
            AddStep(removed, added, -1, -1);
        }

        // the area at the second point joins the one at the first, in the area-weighted mean colour
        public void Merge(int x1, int y1, int x2, int y2)
        {
            int id1 = GroupAt(x1, y1);
            int id2 = GroupAt(x2, y2);
            // Nothing happens when either point has no group or both points lie in the same area.
            if (id1 < 0 || id2 < 0 || id1 == id2)
            {
                return;
            }
            Group group1 = (Group)pyramid.groups[id1];
            Group group2 = (Group)pyramid.groups[id2];
            // Cloned so that AddRange leaves group1's own node list, which Undo brings back, as it
            // was.
            ArrayList nodes = (ArrayList)group1.nodes.Clone();
            nodes.AddRange(group2.nodes);
            group1.current = false; // the new group covers their pixels
            group2.current = false;
            int id = AddGroup(nodes);
            Group group = (Group)pyramid.groups[id];
            // Example: areas 30 and 10 with L values 100 and 60 give (3000 + 600) / 40 = 90. The
            // merged group has no colorTable entry, so it is drawn from this Lab mean.
            float area = (float)group1.groupArea + group2.groupArea;
            group.groupValue0 = (group1.groupValue0 * group1.groupArea + group2.groupValue0 * group2.groupArea) / area;
            group.groupValue1 = (group1.groupValue1 * group1.groupArea + group2.groupValue1 * group2.groupArea) / area;
            group.groupValue2 = (group1.groupValue2 * group1.groupArea + group2.groupValue2 * group2.groupArea) / area;

            ArrayList removed = new ArrayList();
            removed.Add(id1);
            removed.Add(id2);
            ArrayList added = new ArrayList();
            added.Add(id);
            AddStep(removed, added, -1, -1);
        }

        // the boundary of the area under the point in blue, drawn into image at once
        public unsafe void Select(int x, int y)
        {
            int id = GroupAt(x, y);
            if (id < 0)
            {
                return;
            }
            // Same rectangle as UnSelect computes while labels is unchanged, so UnSelect repaints
            // every pixel this can turn blue.
            Rectangle bounds = Bounds(id, selectWidth + 1);
            int w = bounds.Width;
            int h = bounds.Height;
            int t = selectWidth;
            bool[] inside = new bool[w * h];
            int[] run = new int[Math.Max(w, h) + 1];
            for (int j = 0; j < h; j++)
            {
                for (int i = 0; i < w; i++)
                {
                    // Label gives each output pixel the group Draw gave it, so the border follows
                    // the area as drawn.
                    inside[i + j * w] = (Label(bounds.X + i, bounds.Y + j) == id);
                }
            }
            // inner: every pixel within t (horizontally, then vertically) is inside the area
            bool[] across = new bool[w * h];
            for (int j = 0; j < h; j++)
            {
                run[0] = 0;
                for (int i = 0; i < w; i++)
                {
                    // run[i] counts outside pixels left of i, so run[i + t + 1] - run[i - t]
                    // counts them in the window i - t to i + t; 0 means the whole window is
                    // inside. Pixels within t of the rectangle's left or right edge never count.
                    run[i + 1] = run[i] + (inside[i + j * w] ? 0 : 1);
                }
                for (int i = 0; i < w; i++)
                {
                    across[i + j * w] = (i - t >= 0) && (i + t < w) && (run[i + t + 1] - run[i - t] == 0);
                }
            }
            // the whole image is locked: GDI+ under Mono writes a locked part back to the wrong place
            BitmapData data = image.LockBits(new Rectangle(0, 0, imageWidth, imageHeight), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            byte* scan0 = (byte*)(void*)data.Scan0 + bounds.Y * data.Stride + 4 * bounds.X;
            for (int i = 0; i < w; i++)
            {
                run[0] = 0;
                for (int j = 0; j < h; j++)
                {
                    // Same count down each column of across: a pixel is inner only if its whole
                    // (2t + 1) square is inside, an erosion done in two passes.
                    run[j + 1] = run[j] + (across[i + j * w] ? 0 : 1);
                }
                for (int j = 0; j < h; j++)
                {
                    bool inner = (j - t >= 0) && (j + t < h) && (run[j + t + 1] - run[j - t] == 0);
                    // Inside pixels that are not inner form a band about t wide along the area's
                    // edge. They go straight into image, not into labels, so only a redraw removes
                    // them.
                    if (inside[i + j * w] && !inner)
                    {
                        *(int*)(scan0 + j * data.Stride + 4 * i) = Color.Blue.ToArgb();
                    }
                }
            }
            image.UnlockBits(data);
        }

        // the area under the point drawn again, without its blue boundary
        public void UnSelect(int x, int y)
        {
            int id = GroupAt(x, y);
            if (id < 0)
            {
                return;
            }
            // Bounds with the same margin as Select gives the same rectangle, so Draw covers the
            // whole blue band.
            Draw(Bounds(id, selectWidth + 1));
        }

        public Color GetColor(int x, int y)
        {
            int id = GroupAt(x, y);
            if (id < 0)
            {
                // A point without a group reads as white, the colour Draw gives it.
                return Color.White;
            }
            return GroupColor(id);
        }

        // the area is drawn in the colour from now on
        public void SetColor(Color color, int x, int y)
        {
            int id = GroupAt(x, y);
            if (id < 0)
            {
                return;
            }
            Group group = (Group)pyramid.groups[id];
            // A new group rather than a changed one, so Undo can bring back the old colour by
            // switching groups.
            group.current = false; // the new group covers its pixels
            int newId = AddGroup((ArrayList)group.nodes.Clone());
            Group newGroup = (Group)pyramid.groups[newId];
            // The Lab values let a later Merge average this colour. colorTable keeps the exact
            // RGB, so drawing does not pass it through Lab2RGB.
            Color lab = Colorer.RGB2Lab(color);
            newGroup.groupValue0 = lab.R;
            newGroup.groupValue1 = lab.G;
            newGroup.groupValue2 = lab.B;
            // FromArgb with three values drops the chosen colour's alpha and makes it opaque.
            colorTable[newId] = Color.FromArgb(color.R, color.G, color.B);

            ArrayList removed = new ArrayList();
            removed.Add(id);
            ArrayList added = new ArrayList();
            added.Add(newId);
            AddStep(removed, added, -1, -1);
        }

        // returns the slider value restored when the step was a change of level, else -1
        public int Undo()
        {
            if (!Undoable())
            {
                return -1;
            }
            // stepCount is the number of steps done, so the step to undo is the one just below it.
            stepCount--;
            Step step = (Step)steps[stepCount];
            // Reversed: the step's added groups are switched off and its removed groups on again.
            Apply(step.added, step.removed);
            if (step.detailsBefore == -1)
            {
                return -1;
            }
            // details follows the restored level; the returned value lets the caller move its
            // slider to match.
            details = step.detailsBefore;
            return details;
        }

        public int Redo()
        {
            if (!Redoable())
            {
                return -1;
            }
            // The next step to redo sits at index stepCount, before the count moves up.
            Step step = (Step)steps[stepCount];
            stepCount++;
            Apply(step.removed, step.added);
            if (step.detailsAfter == -1)
            {
                return -1;
            }
            details = step.detailsAfter;
            return details;
        }

        public bool Undoable()
        {
            return stepCount > 0;
        }

        public bool Redoable()
        {
            return stepCount < steps.Count;
        }

        private void Apply(ArrayList off, ArrayList on)
        {
            for (int i = 0; i < off.Count; i++)
            {
                ((Group)pyramid.groups[(int)off[i]]).Void();
            }
            for (int i = 0; i < on.Count; i++)
            {
                ((Group)pyramid.groups[(int)on[i]]).Update();
            }
            // labels is marked stale, so the next GroupAt or SetImage smooths again.
            labelsChanged = true;
        }

        private void AddStep(ArrayList removed, ArrayList added, int detailsBefore, int detailsAfter)
        {
            // Drops the steps that were undone: with 5 steps and stepCount 3, steps 3 and 4 go and
            // the new step becomes step 3. Their groups stay in pyramid.groups, since this class
            // only adds to that list.
            steps.RemoveRange(stepCount, steps.Count - stepCount);
            Step step = new Step();
            step.removed = removed;
            step.added = added;
            step.detailsBefore = detailsBefore;
            step.detailsAfter = detailsAfter;
            steps.Add(step);
            stepCount = steps.Count;
            labelsChanged = true;
        }

        private int AddGroup(ArrayList nodes)
        {
            // The returned id serves everywhere as the group's index in pyramid.groups and as its
            // colorTable key.
            Group group = new Group(pyramid, nodes);
            pyramid.groups.Add(group);
            return group.id;
        }

        private ArrayList CurrentGroups()
        {
            ArrayList current = new ArrayList();
            // Checks every group ever made, so the cost grows with the number of edits.
            for (int i = 0; i < pyramid.groups.Count; i++)
            {
                if (((Group)pyramid.groups[i]).current)
                {
                    current.Add(i);
                }
            }
            return current;
        }

        private Color GroupColor(int id)
        {
            // A colour given with SetColor wins. Otherwise the Lab mean is clamped to bytes,
            // packed as L, a and b into R, G and B, and turned back into RGB by Colorer.
            if (colorTable.Contains(id))
            {
                return (Color)colorTable[id];
            }
            Group group = (Group)pyramid.groups[id];
            return Colorer.Lab2RGB(Color.FromArgb(Byte(group.groupValue0), Byte(group.groupValue1), Byte(group.groupValue2)));
        }

        private static int Byte(float value)
        {
            // Rounds, then clamps to 0..255: 255.6 gives 255 and -0.4 gives 0. Math.Round sends
            // halves to the even number, so 2.5 gives 2.
            return Math.Max(0, Math.Min(255, (int)Math.Round(value)));
        }

        // the group drawn at the image point
        private int GroupAt(int x, int y)
        {
            if (labelsChanged)
            {
                Smooth();
            }
            // Clamping maps a point outside the image to the nearest edge pixel.
            return Label(Math.Max(0, Math.Min(imageWidth - 1, x)), Math.Max(0, Math.Min(imageHeight - 1, y)));
        }

        // the group of an image pixel: nearest working pixel at smoothness 0, else the group with
        // the largest bilinear weight among the four working pixels around it
        private int Label(int x, int y)
        {
            if (smoothness == 0)
            {
                // The output pixel takes the group of the working pixel its centre falls in.
                return labels[columnNearest[x] + rowNearest[y] * width];
            }
            int r0 = row0[y] * width;
            int r1 = row1[y] * width;
            int a = labels[column0[x] + r0];
            int b = labels[column1[x] + r0];
            int c = labels[column0[x] + r1];
            int d = labels[column1[x] + r1];
            // Inside an area all four agree, and no weights are needed.
            if (a == b && a == c && a == d)
            {
                return a;
            }
            int wx = columnWeight[x];
            int wy = rowWeight[y];
            // The four weights are in 1/65536 and add up to 65536. Example: wx 64 and wy 128 give
            // 24576, 8192, 24576 and 8192, so a = b = 1 with c = d = 2 tie at 32768.
            int wa = (256 - wx) * (256 - wy);
            int wb = wx * (256 - wy);
            int wc = (256 - wx) * wy;
            int wd = wx * wy;
            int best = a;
            // Each distinct group is weighed once by adding the weights of all corners that share
            // it; the conditions below skip a corner already counted.
            int bestWeight = wa + (b == a ? wb : 0) + (c == a ? wc : 0) + (d == a ? wd : 0);
            if (b != a)
            {
                int weight = wb + (c == b ? wc : 0) + (d == b ? wd : 0);
                // Strict > leaves a tie with the earlier corner, so the tie above returns a's
                // group.
                if (weight > bestWeight) { best = b; bestWeight = weight; }
            }
            if (c != a && c != b)
            {
                int weight = wc + (d == c ? wd : 0);
                if (weight > bestWeight) { best = c; bestWeight = weight; }
            }
            if (d != a && d != b && d != c)
            {
                if (wd > bestWeight) { best = d; }
            }
            return best;
        }

        // the groups of the working pixels, smoothed by a majority filter over a disc whose radius
        // grows with smoothness; only pixels near a boundary can change
        private void Smooth()
        {
            int n = width * height;
            int[] map = new int[n];
            // Pyramid stores working pixel x + y * width as node k, so the first n entries of
            // pixelGroup are the pixels' groups.
            for (int i = 0; i < n; i++)
            {
                map[i] = pyramid.pixelGroup[i];
            }
            labelsChanged = false;
            // Smoothness 1 gives radius 0.5 and r 0, so 0 and 1 both leave the groups unfiltered;
            // 10 gives radius 5.
            float radius = smoothness / 2.0f;
            int r = (int)radius;
            if (r < 1)
            {
                labels = map;
                return;
            }

            // pixels within r of a boundary
            bool[] boundary = new bool[n];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int k = x + y * width;
                    // A boundary pixel has a 4-neighbour in another group.
                    boundary[k] = (x + 1 < width && map[k + 1] != map[k]) || (y + 1 < height && map[k + width] != map[k])
                        || (x > 0 && map[k - 1] != map[k]) || (y > 0 && map[k - width] != map[k]);
                }
            }
            bool[] near = new bool[n];
            int[] run = new int[Math.Max(width, height) + 1];
            for (int y = 0; y < height; y++)
            {
                run[0] = 0;
                for (int x = 0; x < width; x++)
                {
                    run[x + 1] = run[x] + (boundary[x + y * width] ? 1 : 0);
                }
                for (int x = 0; x < width; x++)
                {
                    // Prefix counts widen the marks by r along each row, in place, and then along
                    // each column into near. A pixel is near when a boundary pixel lies within r
                    // in both x and y.
                    boundary[x + y * width] = run[Math.Min(width, x + r + 1)] - run[Math.Max(0, x - r)] > 0;
                }
            }
            for (int x = 0; x < width; x++)
            {
                run[0] = 0;
                for (int y = 0; y < height; y++)
                {
                    run[y + 1] = run[y] + (boundary[x + y * width] ? 1 : 0);
                }
                for (int y = 0; y < height; y++)
                {
                    near[x + y * width] = run[Math.Min(height, y + r + 1)] - run[Math.Max(0, y - r)] > 0;
                }
            }

            ArrayList disc = new ArrayList();
            for (int dy = -r; dy <= r; dy++)
            {
                for (int dx = -r; dx <= r; dx++)
                {
                    // Offsets within the radius: radius 1 gives the 5-point cross, and radius 1.5
                    // all 9 pixels of the 3 x 3 square.
                    if (dx * dx + dy * dy <= radius * radius)
                    {
                        disc.Add(new Point(dx, dy));
                    }
                }
            }
            int[] ids = new int[disc.Count];
            int[] counts = new int[disc.Count];
            labels = new int[n];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int k = x + y * width;
                    labels[k] = map[k];
                    // A pixel that is not near has only its own group in the disc, so its vote
                    // could not change it.
                    if (!near[k])
                    {
                        continue;
                    }
                    int found = 0;
                    for (int i = 0; i < disc.Count; i++)
                    {
                        Point p = (Point)disc[i];
                        int xi = x + p.X;
                        int yi = y + p.Y;
                        // Offsets off the picture are skipped, so the vote shrinks near the
                        // picture's edge.
                        if (xi < 0 || yi < 0 || xi >= width || yi >= height)
                        {
                            continue;
                        }
                        // Votes are read from map, not labels, so one changed pixel does not sway
                        // its neighbours.
                        int id = map[xi + yi * width];
                        int j = 0;
                        while (j < found && ids[j] != id)
                        {
                            j++;
                        }
                        if (j == found)
                        {
                            ids[j] = id;
                            counts[j] = 0;
                            found++;
                        }
                        counts[j]++;
                    }
                    int best = 0;
                    for (int j = 1; j < found; j++)
                    {
                        if (counts[j] > counts[best])
                        {
                            best = j;
                        }
                    }
                    // the pixel keeps its own group on a tie
                    for (int j = 0; j < found; j++)
                    {
                        if (ids[j] == map[k] && counts[j] == counts[best])
                        {
                            best = j;
                        }
                    }
                    labels[k] = ids[best];
                }
            }
        }

        // draws the areas (and outlines) inside the rectangle of image
        private unsafe void Draw(Rectangle bounds)
        {
            // Nothing is drawn before the first Smooth has made labels.
            if (labels == null)
            {
                return;
            }
            int white = Color.White.ToArgb();
            // One ARGB value per group id. Groups that are not current stay white, and so do all
            // groups when colors is off.
            int[] table = new int[pyramid.groups.Count];
            for (int i = 0; i < table.Length; i++)
            {
                table[i] = white;
                if (colors && ((Group)pyramid.groups[i]).current)
                {
                    table[i] = GroupColor(i).ToArgb();
                }
            }
            // 32 bits ARGB, the format GDI+ under Mono keeps its bitmaps in, so LockBits copies nothing;
            // the whole image is locked, as GDI+ under Mono writes a locked part back to the wrong place
            BitmapData data = image.LockBits(new Rectangle(0, 0, imageWidth, imageHeight), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            byte* scan0 = (byte*)(void*)data.Scan0 + bounds.Y * data.Stride + 4 * bounds.X;
            // fixed pins the arrays so the inner loop can read them through pointers.
            fixed (int* map = labels, first = column0, second = column1, nearest = columnNearest)
            {
                for (int j = 0; j < bounds.Height; j++)
                {
                    int* pixel = (int*)(scan0 + j * data.Stride);
                    int y = bounds.Y + j;
                    int* r0 = map + row0[y] * width;
                    int* r1 = map + row1[y] * width;
                    int* rn = map + rowNearest[y] * width;
                    for (int x = bounds.X; x < bounds.Right; x++)
                    {
                        // id is -1 where a working pixel has no group, and such pixels are painted
                        // white.
                        int id;
                        if (smoothness == 0)
                        {
                            id = rn[nearest[x]];
                        }
                        else
                        {
                            id = r0[first[x]];
                            // Same shortcut as Label: only a pixel whose four working pixels
                            // differ needs the weighted vote.
                            if (id != r0[second[x]] || id != r1[first[x]] || id != r1[second[x]])
                            {
                                id = Label(x, y);
                            }
                        }
                        *pixel = id < 0 ? white : table[id];
                        pixel++;
                    }
                }
            }
            image.UnlockBits(data);

            if (outlines && sketch != null && sketch.hysteresis != null)
            {
                // The sketch is made from the working picture, so its points are scaled by output
                // size over working size.
                float scalex = (float)imageWidth / sketch.width;
                float scaley = (float)imageHeight / sketch.height;
                Graphics g = Graphics.FromImage(image);
                // The clip keeps a partial redraw, as from UnSelect, from drawing lines outside
                // its rectangle.
                g.SetClip(bounds);
                // Pen width is the mean scale, at least 1: a 4-times enlargement gives 4-pixel
                // lines.
                Pen pen = new Pen(Color.Black, Math.Max(1.0f, (scalex + scaley) / 2));
                pen.LineJoin = LineJoin.Round;
                pen.StartCap = LineCap.Round;
                pen.EndCap = LineCap.Round;
                Brush brush = new SolidBrush(Color.Black);
                for (int i = 0; i < sketch.hysteresis.lines.Count; i++)
                {
                    Line line = (Line)sketch.hysteresis.lines[i];
                    PointF[] points = new PointF[line.pixels.Count];
                    for (int j = 0; j < points.Length; j++)
                    {
                        Point p = (Point)line.pixels[j];
                        // Points go to pixel centres: with scale 4, point (10, 20) becomes (42,
                        // 82).
                        points[j] = new PointF((p.X + 0.5f) * scalex, (p.Y + 0.5f) * scaley);
                    }
                    if (points.Length > 1)
                    {
                        g.DrawLines(pen, points);
                    }
                    else if (points.Length == 1)
                    {
                        // DrawLines needs two points, so a one-point line becomes a filled square
                        // as wide as the pen.
                        g.FillRectangle(brush, points[0].X - pen.Width / 2, points[0].Y - pen.Width / 2, pen.Width, pen.Width);
                    }
                }
                brush.Dispose();
                pen.Dispose();
                g.Dispose();
            }
        }

        // the image rectangle around the group, with a margin
        private Rectangle Bounds(int id, int margin)
        {
            int left = width;
            int top = height;
            int right = -1;
            int bottom = -1;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    if (labels[x + y * width] == id)
                    {
                        if (x < left) { left = x; }
                        if (x > right) { right = x; }
                        if (y < top) { top = y; }
                        if (y > bottom) { bottom = y; }
                    }
                }
            }
            // No working pixel carries the group, so the whole image is returned.
            if (right < 0)
            {
                return new Rectangle(0, 0, imageWidth, imageHeight);
            }
            // One working pixel more on each side covers output pixels that Label's vote gives the
            // group from a neighbour. Example: left 10 and right 20, with 500 working and 2000
            // output columns and margin 5, give x0 = 36 - 5 = 31 and x1 = 88 + 5 = 93.
            int x0 = Math.Max(0, (int)Math.Floor((left - 1.0) * imageWidth / width) - margin);
            int y0 = Math.Max(0, (int)Math.Floor((top - 1.0) * imageHeight / height) - margin);
            int x1 = Math.Min(imageWidth, (int)Math.Ceiling((right + 2.0) * imageWidth / width) + margin);
            int y1 = Math.Min(imageHeight, (int)Math.Ceiling((bottom + 2.0) * imageHeight / height) + margin);
            return new Rectangle(x0, y0, x1 - x0, y1 - y0);
        }

        // for each image column (or row): the two working pixels around it, the weight of the
        // second in 1/256, and the nearest working pixel
        private static void MakeMaps(int size, int workingSize, out int[] first, out int[] second, out int[] weight, out int[] nearest)
        {
            first = new int[size];
            second = new int[size];
            weight = new int[size];
            nearest = new int[size];
            for (int i = 0; i < size; i++)
            {
                // f is the centre of output pixel i in working coordinates. Example: with 2000
                // output pixels over 500 working pixels, i = 5 gives f = 0.875, first 0, second 1,
                // weight 224 and nearest 1; i = 0 gives f = -0.375, clamped to first 0 and weight
                // 0.
                double f = (i + 0.5) * workingSize / size - 0.5;
                int f0 = (int)Math.Floor(f);
                int w = (int)((f - f0) * 256);
                if (f0 < 0)
                {
                    f0 = 0;
                    w = 0;
                }
                // At the far edge, both working pixels are the last one and the weight is 0, so no
                // index passes workingSize - 1.
                if (f0 >= workingSize - 1)
                {
                    f0 = workingSize - 1;
                    w = 0;
                }
                first[i] = f0;
                second[i] = Math.Min(workingSize - 1, f0 + 1);
                weight[i] = w;
                nearest[i] = Math.Min(workingSize - 1, (int)((i + 0.5) * workingSize / size));
            }
        }

        // the photo reduced to width x height by averaging the pixels that fall on each pixel
        private static unsafe Bitmap Reduce(Bitmap photo, int width, int height)
        {
            int pw = photo.Width;
            int ph = photo.Height;
            int[] sum = new int[4 * width * height];
            int[] columns = new int[pw];
            for (int x = 0; x < pw; x++)
            {
                // Each photo column falls on one working column: a 1000-pixel row reduced to 500
                // sends photo columns 0 and 1 to working column 0. The product is taken in long.
                columns[x] = Math.Min(width - 1, (int)((long)x * width / pw));
            }
            BitmapData source = photo.LockBits(new Rectangle(0, 0, pw, ph), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            byte* scan0 = (byte*)(void*)source.Scan0;
            for (int y = 0; y < ph; y++)
            {
                byte* pixel = scan0 + y * source.Stride;
                int row = Math.Min(height - 1, (int)((long)y * height / ph)) * width;
                for (int x = 0; x < pw; x++)
                {
                    int k = 4 * (row + columns[x]);
                    // Format32bppArgb stores blue, green, red, alpha; only the three colours are
                    // summed, and sum[k + 3] counts the pixels.
                    sum[k] += pixel[0];
                    sum[k + 1] += pixel[1];
                    sum[k + 2] += pixel[2];
                    sum[k + 3]++;
                    pixel += 4;
                }
            }
            photo.UnlockBits(source);

            Bitmap reduced = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            BitmapData target = reduced.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            scan0 = (byte*)(void*)target.Scan0;
            for (int y = 0; y < height; y++)
            {
                byte* pixel = scan0 + y * target.Stride;
                for (int x = 0; x < width; x++)
                {
                    int k = 4 * (x + y * width);
                    // Math.Max guards the division for a working pixel that no photo pixel fell
                    // on; adding count / 2 rounds to the nearest value.
                    int count = Math.Max(1, sum[k + 3]);
                    pixel[0] = (byte)((sum[k] + count / 2) / count);
                    pixel[1] = (byte)((sum[k + 1] + count / 2) / count);
                    pixel[2] = (byte)((sum[k + 2] + count / 2) / count);
                    // Alpha is set opaque, whatever the photo's alpha was.
                    pixel[3] = 255;
                    pixel += 4;
                }
            }
            reduced.UnlockBits(target);
            return reduced;
        }
    }

    // one undoable step: the groups it replaced and the groups it made, and for a change of level
    // the slider values before and after it (else -1)
    class Step
    {
        /// <summary>
        /// Ids into pyramid.groups; Undo switches removed back on and added off, and Redo does the
        /// opposite.
        /// </summary>
        public ArrayList removed;
        public ArrayList added;
        public int detailsBefore;
        public int detailsAfter;
    }
}
