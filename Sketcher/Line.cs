/*
 * Pairs an untyped list of pixels with a float strength, initially zero.
 */
using System.Collections;

namespace Sketcher
{
	public class Line
	{
		public ArrayList pixels;
		public float strength;
		public Line()
		{
			pixels=new ArrayList();
			strength=0;
		}
	}
}
