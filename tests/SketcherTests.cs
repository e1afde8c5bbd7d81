/*
 * Tests of Sketcher (job 29): the outline sketch of drawn shapes through Sketch and Outline as the
 * segmentation uses them, hand-drawn and erased lines, and the settings snapshot.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Sketcher;
using Xunit;

namespace Tests
{
	public class SketcherTests
	{
		// 240x160 (sigma 0.4): a grey ground and rectangles given as x, y, width, height, grey
		private static Bitmap Picture(int ground, params int[] rectangles)
		{
			Bitmap bitmap = new Bitmap(240, 160);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.FromArgb(ground, ground, ground));
				for (int i = 0; i < rectangles.Length; i += 5)
				{
					using (SolidBrush brush = new SolidBrush(Color.FromArgb(rectangles[i + 4], rectangles[i + 4], rectangles[i + 4])))
					{
						g.FillRectangle(brush, rectangles[i], rectangles[i + 1], rectangles[i + 2], rectangles[i + 3]);
					}
				}
			}
			return bitmap;
		}

		// the light rectangle whose border runs along the corners x 60..180, y 40..120, and a light
		// one-pixel speck at 20,20 whose two-point line the final sketch drops as noise
		private static Sketch Rectangle(float threshold)
		{
			Sketch sketch = new Sketch(Picture(30, 60, 40, 120, 80, 220, 20, 20, 1, 1, 220));
			sketch.Make(threshold);
			return sketch;
		}

		private static bool OnBorder(Point p)
		{
			return ((p.X == 60 || p.X == 180) && p.Y >= 40 && p.Y <= 120) || ((p.Y == 40 || p.Y == 120) && p.X >= 60 && p.X <= 180);
		}

		// edge between pixels (x-1,y) and (x,y)
		private static bool Vertical(Outline outline, int x, int y)
		{
			return outline.edges[2 * (x - 1) + y * (2 * outline.width - 1)];
		}

		// edge between pixels (x,y-1) and (x,y)
		private static bool Horizontal(Outline outline, int x, int y)
		{
			return outline.edges[2 * x + 1 + (y - 1) * (2 * outline.width - 1)];
		}

		private static int PointsWhere(Sketch sketch, Predicate<Point> where)
		{
			int count = 0;
			foreach (Line line in sketch.hysteresis.lines)
			{
				foreach (Point p in line.pixels)
				{
					if (where(p))
					{
						count++;
					}
				}
			}
			return count;
		}

		[Fact]
		public void LightShapeIsOutlinedAlongItsBorderByOneOrderedClosedLine()
		{
			Sketch sketch = Rectangle(0.3f);
			Assert.Equal(1, sketch.hysteresis.lines.Count);
			Line line = (Line)sketch.hysteresis.lines[0];
			Assert.True(line.pixels.Count > 390, line.pixels.Count + " points on a border of 400");
			Assert.Equal(line.pixels[0], line.pixels[line.pixels.Count - 1]);
			for (int i = 0; i < line.pixels.Count; i++)
			{
				Point p = (Point)line.pixels[i];
				Assert.True(OnBorder(p), p + " off the border");
				if (i > 0)
				{
					Point q = (Point)line.pixels[i - 1];
					Assert.True(Math.Max(Math.Abs(p.X - q.X), Math.Abs(p.Y - q.Y)) == 1, q + " then " + p);
				}
			}
			Assert.True(line.strength > 0.6f * line.pixels.Count * 190 / 255f, "strength " + line.strength);
		}

		// A two-tone shape (light top half, dark bottom half) and a dark rectangle of the bottom
		// half's contrast: the shape's weak bottom border joins its strong top border and stays while
		// the lone weak rectangle goes; the higher the threshold, the fewer the lines.
		[Fact]
		public void HigherThresholdKeepsFewerLinesAndWeakBordersJoinedToStrongOnes()
		{
			Sketch sketch = new Sketch(Picture(40, 20, 30, 80, 50, 220, 20, 80, 80, 50, 100, 140, 30, 80, 100, 100));
			sketch.Make(0.1f);
			int low = sketch.hysteresis.lines.Count;
			Assert.True(PointsWhere(sketch, p => p.X > 145 && p.X < 215 && p.Y == 130) > 60);
			sketch.Make(0.4f);
			int middle = sketch.hysteresis.lines.Count;
			Assert.Equal(0, PointsWhere(sketch, p => p.X >= 135));
			Assert.True(PointsWhere(sketch, p => p.X > 25 && p.X < 95 && p.Y == 130) > 60);
			sketch.Make(0.8f);
			Assert.True(low > middle && middle > 0, low + " lines, then " + middle);
			Assert.Equal(0, sketch.hysteresis.lines.Count);
		}

		// A black-to-white step reaches near the strongest possible edge, so the initial threshold
		// (mean magnitude over the strongest possible) is near 1 and Make keeps the border with it.
		[Fact]
		public void InitialThresholdIsAFractionOfTheStrongestEdgeThatMakeAccepts()
		{
			Sketch sketch = new Sketch(Picture(0, 60, 40, 120, 80, 255));
			float threshold = sketch.GetInitialThreshold(5);
			Assert.InRange(threshold, 0.75f, 1.05f);
			sketch.Make(threshold);
			Assert.True(PointsWhere(sketch, OnBorder) > 390);
		}

		[Fact]
		public void ScaledOutlineMarksTheEdgesAlongTheBorderAtHalfSize()
		{
			Outline outline = Rectangle(0.3f).Scale(120, 80);
			outline.ComputeEdges();
			for (int i = 22; i < 58; i++)
			{
				Assert.True(Vertical(outline, 30, i) && Vertical(outline, 90, i), "left/right edge at y " + i);
			}
			for (int i = 32; i < 88; i++)
			{
				Assert.True(Horizontal(outline, i, 20) && Horizontal(outline, i, 60), "top/bottom edge at x " + i);
			}
			for (int y = 22; y < 58; y++)
			{
				for (int x = 32; x < 88; x++)
				{
					Assert.False(Vertical(outline, x, y) || Horizontal(outline, x, y), "edge inside at " + x + "," + y);
				}
			}
		}

		// At the sketch's own size every step of a light disc's outline (diagonal steps in all four
		// directions) gives its pixel edges (two for a diagonal), but for the step that closes it.
		[Fact]
		public void SameSizeOutlineMarksEveryStepOfARoundShape()
		{
			Bitmap picture = Picture(30);
			using (Graphics g = Graphics.FromImage(picture))
			{
				g.FillEllipse(Brushes.White, 60, 30, 120, 100);
			}
			Sketch sketch = new Sketch(picture);
			sketch.Make(0.3f);
			Outline outline = sketch.Scale(240, 160);
			outline.ComputeEdges();
			Assert.Equal(1, sketch.hysteresis.lines.Count);
			Line line = (Line)sketch.hysteresis.lines[0];
			int steps = 0, marked = 0;
			for (int i = 1; i < line.pixels.Count; i++)
			{
				Point p = (Point)line.pixels[i], q = (Point)line.pixels[i - 1];
				steps += Math.Abs(p.X - q.X) + Math.Abs(p.Y - q.Y);
			}
			foreach (bool edge in outline.edges)
			{
				marked += edge ? 1 : 0;
			}
			Assert.InRange(marked, steps - 2, steps);
		}

		[Fact]
		public void OutlineAddsADrawnLineAndRemovesErasedPixels()
		{
			Sketch sketch = Rectangle(0.3f);
			Outline outline = sketch.Scale(240, 160);
			outline.Add(new ArrayList(new object[] { new Point(10, 10), new Point(30, 10), new Point(50, 10) }));
			Assert.Equal(2, outline.lines.Count);
			Line drawn = (Line)sketch.hysteresis.lines[1];
			Assert.Equal(41, drawn.pixels.Count);
			outline.ComputeEdges();
			for (int x = 10; x < 50; x++)
			{
				Assert.True(Horizontal(outline, x, 10), "drawn edge at x " + x);
			}
			// erase the drawn line, and three points of the rectangle's top, which splits its line
			ArrayList erased = new ArrayList(drawn.pixels);
			erased.Add(new Point(119, 40));
			erased.Add(new Point(120, 40));
			erased.Add(new Point(121, 40));
			outline.Remove(erased);
			Assert.Equal(2, outline.lines.Count);
			Assert.Equal(0, PointsWhere(sketch, p => p.Y < 40 || (p.Y == 40 && p.X >= 119 && p.X <= 121)));
			outline.ComputeEdges();
			Assert.False(Horizontal(outline, 30, 10) || Horizontal(outline, 120, 40));
			Assert.True(Horizontal(outline, 100, 40) && Horizontal(outline, 140, 40));
		}

		[Fact]
		public void SnapshotRebuildsASketchWithTheSameOutline()
		{
			Sketch sketch = Rectangle(0.3f);
			MemoryStream stream = new MemoryStream();
			new BinaryFormatter().Serialize(stream, new SketchSerializable(sketch));
			stream.Position = 0;
			Sketch rebuilt = new Sketch((SketchSerializable)new BinaryFormatter().Deserialize(stream));
			Assert.Equal(sketch.threshold, rebuilt.threshold);
			Assert.Equal(sketch.sigma, rebuilt.sigma);
			Outline outline = sketch.Scale(200, 130);
			Outline again = rebuilt.Scale(200, 130);
			outline.ComputeEdges();
			again.ComputeEdges();
			Assert.Equal(outline.edges, again.edges);
			Assert.Equal(outline.marked, again.marked);
			again.Add(new ArrayList(new object[] { new Point(10, 10), new Point(50, 10) }));
			Assert.Equal(outline.lines.Count + 1, again.lines.Count);
		}
	}
}
