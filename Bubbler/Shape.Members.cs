/*
 * The other part of Shape: the bubble outline and the rectangle its text goes in, both set by the
 * constructor, and the letters that name the shapes. Each group of four (c u C U, e v E V, l w L W,
 * n x N X, q y Q Y, r z R Z) shares one outline: the second letter of a group is the vertical mirror
 * of the first, and each upper-case letter the horizontal mirror of its lower-case one. o is the
 * plain oval of the default branch.
 */
using System.Drawing;

namespace Bubbler
{
	public partial class Shape
	{
		public System.Drawing.Drawing2D.GraphicsPath path;	// the bubble outline, its bounds at the origin
		public RectangleF textRectangle;	// where the text goes, within the outline's bounds

		public enum Letter
		{
			o,
			c, u, C, U,
			e, v, E, V,
			l, w, L, W,
			n, x, N, X,
			q, y, Q, Y,
			r, z, R, Z
		}
	}
}
