/*
 * Tests of Bubbler.Shape (job 28): the outline of every letter, its mirrored variants and its
 * text rectangle.
 */
using System;
using System.Drawing;
using Bubbler;
using Xunit;

namespace Tests
{
	public class BubblerTests
	{
		/// <summary>
		/// Every Shape.Letter value is checked. Bounds lie within 0.01 of the origin, so the path's
		/// width and height are also its right and bottom edges, and the text rectangle must fit
		/// inside them.
		/// </summary>
		[Fact]
		public void EveryPathStartsAtTheOriginAndHoldsItsTextRectangle()
		{
			foreach (Shape.Letter letter in Enum.GetValues(typeof(Shape.Letter)))
			{
				Shape shape = new Shape(letter);
				RectangleF bounds = shape.path.GetBounds();
				RectangleF text = shape.textRectangle;
				Assert.True(Math.Abs(bounds.X) < 0.01 && Math.Abs(bounds.Y) < 0.01, letter + " starts at " + bounds.Location);
				Assert.True(text.X >= 0 && text.Y >= 0 && text.Right <= bounds.Width + 0.01 && text.Bottom <= bounds.Height + 0.01, letter + ": " + text + " not in " + bounds);
			}
		}

		// Per group: the second letter is the vertical mirror, the upper-case first letter the
		// horizontal mirror and the upper-case second letter both.
		[Theory]
		[InlineData("c", "u", "C", "U")]
		[InlineData("e", "v", "E", "V")]
		[InlineData("l", "w", "L", "W")]
		[InlineData("n", "x", "N", "X")]
		[InlineData("q", "y", "Q", "Y")]
		[InlineData("r", "z", "R", "Z")]
		public void MirroredLettersMirrorThePlainLetter(string plain, string vertical, string horizontal, string both)
		{
			Shape shape = Make(plain);
			Mirrors(shape, Make(vertical), false, true);
			Mirrors(shape, Make(horizontal), true, false);
			Mirrors(shape, Make(both), true, true);
		}

		/// <summary>
		/// Enum.Parse without ignoreCase is case-sensitive, so "c" and "C" name two different
		/// letters, which the mirror groups rely on.
		/// </summary>
		static Shape Make(string letter)
		{
			return new Shape((Shape.Letter)Enum.Parse(typeof(Shape.Letter), letter));
		}

		/// <summary>
		/// The mirror must hold the same number of points, in the same order as the plain path,
		/// each reflected across the plain bounds. For example, with width 100, a point at x = 30
		/// must appear at x = 70. A flipped rectangle's new left edge is width minus the old Right,
		/// and its size must not change.
		/// </summary>
		static void Mirrors(Shape plain, Shape mirror, bool flipX, bool flipY)
		{
			RectangleF bounds = plain.path.GetBounds();
			PointF[] p = plain.path.PathPoints;
			PointF[] q = mirror.path.PathPoints;
			Assert.Equal(p.Length, q.Length);
			for (int i = 0; i < p.Length; i++)
			{
				float x = flipX ? bounds.Width - p[i].X : p[i].X;
				float y = flipY ? bounds.Height - p[i].Y : p[i].Y;
				Assert.True(Math.Abs(x - q[i].X) < 0.01 && Math.Abs(y - q[i].Y) < 0.01, "point " + i + ": " + q[i] + " is not " + new PointF(x, y));
			}
			RectangleF t = plain.textRectangle;
			RectangleF u = mirror.textRectangle;
			Assert.True(Math.Abs((flipX ? bounds.Width - t.Right : t.X) - u.X) < 0.01 && Math.Abs((flipY ? bounds.Height - t.Bottom : t.Y) - u.Y) < 0.01 && t.Size == u.Size, u + " does not mirror " + t);
		}
	}
}
