/*
 * Builds a still SVG of the sketch. The constructor creates the root with its size and three empty
 * groups. AddData writes outlines, colour fills and bubbles into those groups through XmlWriter,
 * then scales each group from pyrWidth by pyrHeight up to the output size. ToFile saves the
 * result. A second AddData call appends another set of paths.
 */
using Sketcher;
using Coloring;

namespace Svg
{
	public class StillSvg
	{
		private Outlines outlines;
		private Fills fills;
		private System.Collections.ArrayList bubbles = new System.Collections.ArrayList();
		private int width;
		private int height;

		private System.Xml.XmlDocument xml;
		private XmlWriter xmlWriter;

		private System.Xml.XmlNode svgNode;
		private System.Xml.XmlNode outlinesNode;
		private System.Xml.XmlNode colorsNode;
		private System.Xml.XmlNode bubblesNode;
		private float brightness;

		public StillSvg (int width, int height, float brightness)
		{
			this.width = width;
			this.height = height;
			this.brightness = brightness;

			xml = new System.Xml.XmlDocument();
			xmlWriter = new XmlWriter(xml);

			svgNode = xmlWriter.AddHeader(false);

			// GetElementsByTagName returns nodes in document order, so g[0], g[1] and g[2] are
			// these groups. Colours come first and are painted beneath outlines and bubbles.
			for (int i = 0; i <= 2; i++)
			{
				System.Xml.XmlNode node = xml.CreateElement("g");
				xml.GetElementsByTagName("svg")[0].AppendChild(node);
			}

			svgNode = xml.GetElementsByTagName("svg")[0];

			colorsNode = xml.GetElementsByTagName("g")[0];
			outlinesNode = xml.GetElementsByTagName("g")[1];
			bubblesNode = xml.GetElementsByTagName("g")[2];

			xmlWriter.AddSize(width, height, svgNode);
		}

		public void AddData (Outlines outlines, Fills fills, System.Collections.ArrayList bubbles, int pyrWidth, int pyrHeight)
		{
			this.outlines = outlines;
			this.fills = fills;
			this.bubbles = bubbles;

			// E.g. an output 800 wide over a pyrWidth of 200 gives 4.00.
			float xMul = (float)width/(float)pyrWidth;
			float yMul = (float)height/(float)pyrHeight;

			xmlWriter.AddOutlines(outlines, outlinesNode);
			xmlWriter.AddColors(fills, brightness, 1, colorsNode);
			xmlWriter.AddBubbles(bubbles, pyrWidth, pyrHeight, bubblesNode);

			xmlWriter.SetScale(xMul, yMul, outlinesNode);
			xmlWriter.SetScale(xMul, yMul, colorsNode);
			xmlWriter.SetScale(xMul, yMul, bubblesNode);
		}

		public void ToFile(string fileName)
		{
			if (fileName != null && fileName != "")
			{
				xmlWriter.GetXml().Save(fileName);
			}
		}
	}
}
