/*
 * Builds an SVG inside a caller-supplied XmlDocument: the header, the size, static paths for
 * outlines, colour fills and speech bubbles, and SMIL animations that reveal them stage by stage.
 * The animations chain through element ids, each begin naming an earlier element's ".end"
 * (outlineAnimationN, colorPenMoveN, colorAnimationN, colorPenFinalMotion, bubbleSet, textSetN).
 * The ids written by the Add methods must therefore match those the Change methods and later
 * stages look up. The Change methods either rewrite durations in place or rebuild children of
 * nodes the caller kept from earlier calls. Every number uses a culture-independent format.
 */
using System;
using System.Collections;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Xml;
using System.Reflection;
using Coloring;
using Bubbler;

namespace Svg
{
	class XmlWriter
	{
		#region Variables
		/// <summary>
		/// Every element and attribute is created from this document, and nodes passed to the other
		/// methods must belong to it, since XmlDocument refuses to append nodes created by another
		/// document.
		/// </summary>
		private XmlDocument xml;
		/// <summary>
		/// Shared by every numeric attribute so the output reads the same under any machine
		/// culture.
		/// </summary>
		System.Globalization.NumberFormatInfo numberFormat;
		#endregion

		#region Constructor
		public XmlWriter(XmlDocument xml)
		{
			this.xml = xml;
			numberFormat = new System.Globalization.NumberFormatInfo();
			// SVG and SMIL parse numbers with a dot; under a culture using a comma, values such as
			// 1,5 would break coordinate and duration lists.
			numberFormat.NumberDecimalSeparator = ".";
			// No group separator is ever inserted, so 12000 stays 12000.
			numberFormat.NumberGroupSeparator = "";
		}
		#endregion

		#region Getters
		/// <summary>
		/// Gets total svg XmlDocument
		/// </summary>
		/// <returns>Whole SVG XmlDocument</returns>
		public XmlDocument GetXml()
		{
			// Returns the same document the constructor received, so nodes handed out earlier are
			// part of what gets saved.
			return(xml);
		}
		#endregion

		#region Adders
		/// <summary>
		/// Adds SVG header
		/// </summary>
		/// <param name="addSmil">Adds smil.user.js if true</param>
		/// <returns>Main Svg svg element</returns>
		public XmlNode AddHeader(bool addSmil)
		{
			XmlAttribute xmlAttribute;
			XmlNode svgNode = xml.CreateElement("svg");
			// The namespaces are written as ordinary attributes; the xlink declaration gives a
			// prefix to the xlink:href attributes that the animation methods create.
			xmlAttribute = xml.CreateAttribute("xmlns");
			xmlAttribute.Value = "http://www.w3.org/2000/svg";
			svgNode.Attributes.Append(xmlAttribute);
			xmlAttribute = xml.CreateAttribute("xmlns:xlink");
			xmlAttribute.Value = "http://www.w3.org/1999/xlink";
			svgNode.Attributes.Append(xmlAttribute);
			xmlAttribute = xml.CreateAttribute("version");
			xmlAttribute.Value = "1.1";
			svgNode.Attributes.Append(xmlAttribute);
			xml.AppendChild(svgNode);
			// The script element is always added, and stays empty unless addSmil is set.
			XmlNode script = xml.CreateElement("script");
			xmlAttribute = xml.CreateAttribute("type");
			xmlAttribute.Value = "text/ecmascript";
			script.Attributes.Append(xmlAttribute);
			if(addSmil)
			{
				//read the smil.user.js source and add it to the XmlDocument
				Assembly assembly = Assembly.GetExecutingAssembly();
				// The name must match the embedded resource exactly; if it is absent the stream is
				// null and the StreamReader constructor throws ArgumentNullException.
				string resourceName = "Svg.smil.user.js";
				using(Stream stream = assembly.GetManifestResourceStream(resourceName))
				{
					using(StreamReader reader = new StreamReader(stream))
					{
						script.InnerText = reader.ReadToEnd();
					}
				}
			}
			// The script becomes the first child of svg, and groups appended later follow it.
			svgNode.AppendChild(script);
			// Callers add the size and the groups to the returned root.
			return(svgNode);
		}

		/// <summary>
		/// Adds SVG size
		/// </summary>
		/// <param name="width">SVG width</param>
		/// <param name="height">SVG Height</param>
		/// <param name="node">XmlNode in which the size attributes are added</param>
		public void AddSize(int width, int height, XmlNode node)
		{
			XmlAttribute xmlAttribute;
			xmlAttribute = xml.CreateAttribute("width");
			xmlAttribute.Value = width.ToString(numberFormat);
			node.Attributes.Append(xmlAttribute);
			xmlAttribute = xml.CreateAttribute("height");
			xmlAttribute.Value = height.ToString(numberFormat);
			node.Attributes.Append(xmlAttribute);
		}

		/// <summary>
		/// Overwrites any existing transform rather than composing with it, so a rotate or
		/// translate already on the node is lost. Factors get two decimals, e.g. 640/300 = 2.1333
		/// becomes 2.13, so a 300-unit group renders 639 units wide instead of 640. The transform
		/// scales stroke widths too.
		/// </summary>
		public void SetScale(float scalex, float scaley, XmlNode node)
		{
			XmlAttribute xmlAttribute;
			if(node.Attributes["transform"] != null)
			{
				node.Attributes["transform"].Value = "scale(" + scalex.ToString("F2", numberFormat) + ", " + scaley.ToString("F2", numberFormat) + ")";
			}
			else
			{
				xmlAttribute = xml.CreateAttribute("transform");
				xmlAttribute.Value = "scale(" + scalex.ToString("F2", numberFormat) + ", " + scaley.ToString("F2", numberFormat) + ")";
				node.Attributes.Append(xmlAttribute);
			}
		}
		#endregion

		#region Outlines
		/// <summary>
		/// Adds the original and final Outline
		/// </summary>
		/// <param name="outlines">Outlines of the original picture</param>
		/// <param name="outlinesNode">XmlNode for the original and final Outline</param>
		public void AddOutlines(Outlines outlines, XmlNode outlinesNode)
		{
			if(outlines != null)
			{
				XmlAttribute xmlAttribute;
				XmlNode outlineNode;
				for(int i = 0; i < outlines.list.Count; i++)
				{
					Outline outline = (Outline)outlines.list[i];
					outlineNode = xml.CreateElement("path");
					// AddOutlinesAnimation selects on this class, so the value must stay
					// outlinePath.
					xmlAttribute = xml.CreateAttribute("class");
					xmlAttribute.Value = "outlinePath";
					outlineNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("id");
					xmlAttribute.Value = "outlinePath" + i.ToString(numberFormat);
					outlineNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("fill");
					xmlAttribute.Value = "none";
					outlineNode.Attributes.Append(xmlAttribute);
					// Unfilled black lines one unit wide before any scale transform; SetScale
					// later stretches the stroke along with the geometry.
					xmlAttribute = xml.CreateAttribute("stroke");
					xmlAttribute.Value = "#000000";
					outlineNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("stroke-width");
					xmlAttribute.Value = "1";
					outlineNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("d");
					// The d string is M for the first point and L for each later one, with
					// coordinates rounded to whole units and no spaces; e.g. points (1.4, 2.6) and
					// (10, 3) give M1,3L10,3. Outlines are left open with no z, and a path with no
					// points gives an empty d.
					string path = "";
					PointF[] points = outline.path.PathPoints;
					int nr = points.GetLength(0);
					for(int k = 0; k < nr; k++)
					{
						PointF p = points[k];
						path += k == 0?"M":"L";
						// Math.Round rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4;
						// LengthAlongPath uses the same rounding, which keeps the measured length
						// in step with this d.
						path += System.Math.Round(p.X, 0).ToString("F0", numberFormat);
						path += ",";
						path += System.Math.Round(p.Y, 0).ToString("F0", numberFormat);
					}
					xmlAttribute.Value = path;
					outlineNode.Attributes.Append(xmlAttribute);
					outlinesNode.AppendChild(outlineNode);
				}
			}
		}
		#endregion

		#region Colors
		/// <summary>
		/// Adds the colors of the final Outline
		/// </summary>
		/// <param name="fills">Fills containing the colors</param>
		/// <param name="brightness">Brightness of the final Outline</param>
		/// <param name="opacity">Opacity of the colors in the final Outline</param>
		/// <param name="colorsNode">XmlNode in which the colors are added</param>
		public void AddColors(Fills fills, float brightness, float opacity, XmlNode colorsNode)
		{
			if(fills != null)
			{
				XmlAttribute xmlAttribute;
				XmlNode colorNode;
				for(int i = 0; i < fills.list.Count; i++)
				{
					Fill fill = (Fill)fills.list[i];
					//no color if there's no group linked
					string colorHex = "none";
					if(fill.group != null)
					{
						// The three group values are rounded, clamped to 0..255 and stored in a
						// Color's R, G and B slots as Lab channels, not RGB; e.g. 260.4 becomes
						// 255 and -3 becomes 0. Lab2RGB turns them into RGB, each channel goes
						// through Colorer.Overlay with 255 and the brightness, RGB2Lab converts
						// back, and Lab2Hex gives the final hex string.
						Color color = Color.FromArgb(System.Math.Min(255, System.Math.Max(0, (int)System.Math.Round(fill.group.groupValue0))), System.Math.Min(255, System.Math.Max(0, (int)System.Math.Round(fill.group.groupValue1))), System.Math.Min(255, System.Math.Max(0, (int)System.Math.Round(fill.group.groupValue2))));
						Color rgbColor = Coloring.Colorer.Lab2RGB(color);
						rgbColor = Color.FromArgb(
							Coloring.Colorer.Overlay((int)rgbColor.R, 255, brightness, false),
							Coloring.Colorer.Overlay((int)rgbColor.G, 255, brightness, false),
							Coloring.Colorer.Overlay((int)rgbColor.B, 255, brightness, false));
						color = Coloring.Colorer.RGB2Lab(rgbColor);
						colorHex = Lab2Hex(color.R, color.G, color.B);
					}
					colorNode = xml.CreateElement("path");
					xmlAttribute = xml.CreateAttribute("class");
					xmlAttribute.Value = "colorPath";
					colorNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("id");
					xmlAttribute.Value = "colorPath" + i.ToString(numberFormat);
					colorNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("fill-opacity");
					//in SVG, 0 == 0% and 1 == 100%
					if(opacity == 0)
						xmlAttribute.Value = "0";
					else if(opacity == 1)
						xmlAttribute.Value = "1";
					else
						xmlAttribute.Value = opacity.ToString("F2", numberFormat);
					colorNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("fill");
					xmlAttribute.Value = colorHex;
					colorNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("stroke");
					xmlAttribute.Value = colorHex;
					colorNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("stroke-width");
					if(opacity == 0)
						xmlAttribute.Value = "0";
					else if(opacity == 1)
						xmlAttribute.Value = "1";
					colorNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("d");
					// The outer ring is written like an outline but closed with z.
					string path = "";
					PointF[] points = fill.path.PathPoints;
					int nr = points.GetLength(0);
					for(int k = 0; k < nr; k++)
					{
						PointF p = points[k];
						path += k == 0?"M":"L";
						path += System.Math.Round(p.X, 0).ToString("F0", numberFormat);
						path += ",";
						path += System.Math.Round(p.Y, 0).ToString("F0", numberFormat);
					}
					// Each hole is appended to the same d as its own closed subpath. Whether a
					// hole renders as a gap depends on the SVG fill rule, nonzero by default, and
					// on the hole's winding relative to the ring.
					path += "z";
					// fill.holes is an array of paths; an empty array leaves only the outer ring.
					for(int k = 0; k < fill.holes.GetLength(0); k++)
					{
						points = fill.holes[k].PathPoints;
						nr = points.GetLength(0);
						for(int l = 0; l < nr; l++)
						{
							PointF p = points[l];
							path += l == 0?"M":"L";
							path += System.Math.Round(p.X, 0).ToString("F0", numberFormat);
							path += ",";
							path += System.Math.Round(p.Y, 0).ToString("F0", numberFormat);
						}
						path += "z";
					}
					xmlAttribute.Value = path;
					colorNode.Attributes.Append(xmlAttribute);
					colorsNode.AppendChild(colorNode);
				}
			}
		}
		#endregion

		#region Pen
		/// <summary>
		/// Builds the pen that the animations move. penNode gets id pen, which every pen
		/// animateMotion targets, and three paths sharing the caller's d are added. penInkPath is
		/// recoloured by colorPenChange, penAirPath is reshaped by colorPenSqueeze, and
		/// penStrokePath draws the black outline; being last, it paints over the two white fills.
		/// </summary>
		public void AddPen(XmlNode penNode, string path)
		{
			XmlAttribute xmlAttribute;
			XmlNode node;
			xmlAttribute = xml.CreateAttribute("id");
			xmlAttribute.Value = "pen";
			penNode.Attributes.Append(xmlAttribute);

			node = xml.CreateElement("path");
			xmlAttribute = xml.CreateAttribute("id");
			xmlAttribute.Value = "penInkPath";
			node.Attributes.Append(xmlAttribute);
			xmlAttribute = xml.CreateAttribute("fill");
			xmlAttribute.Value = "#ffffff";
			node.Attributes.Append(xmlAttribute);
			xmlAttribute = xml.CreateAttribute("stroke");
			xmlAttribute.Value = "none";
			node.Attributes.Append(xmlAttribute);
			xmlAttribute = xml.CreateAttribute("d");
			// All three paths start from the same shape; only the animations aimed at their ids
			// tell them apart.
			xmlAttribute.Value = path;
			node.Attributes.Append(xmlAttribute);
			penNode.AppendChild(node);


			node = xml.CreateElement("path");
			xmlAttribute = xml.CreateAttribute("id");
			xmlAttribute.Value = "penAirPath";
			node.Attributes.Append(xmlAttribute);
			xmlAttribute = xml.CreateAttribute("fill");
			xmlAttribute.Value = "#ffffff";
			node.Attributes.Append(xmlAttribute);
			xmlAttribute = xml.CreateAttribute("stroke");
			xmlAttribute.Value = "none";
			node.Attributes.Append(xmlAttribute);
			xmlAttribute = xml.CreateAttribute("d");
			xmlAttribute.Value = path;
			node.Attributes.Append(xmlAttribute);
			penNode.AppendChild(node);

			node = xml.CreateElement("path");
			xmlAttribute = xml.CreateAttribute("id");
			xmlAttribute.Value = "penStrokePath";
			node.Attributes.Append(xmlAttribute);
			xmlAttribute = xml.CreateAttribute("fill");
			xmlAttribute.Value = "none";
			node.Attributes.Append(xmlAttribute);
			xmlAttribute = xml.CreateAttribute("stroke");
			xmlAttribute.Value = "#000000";
			node.Attributes.Append(xmlAttribute);
			xmlAttribute = xml.CreateAttribute("stroke-width");
			xmlAttribute.Value = "1";
			node.Attributes.Append(xmlAttribute);
			xmlAttribute = xml.CreateAttribute("d");
			xmlAttribute.Value = path;
			node.Attributes.Append(xmlAttribute);
			penNode.AppendChild(node);
			}
		#endregion

		#region AnimateOutlines
		/// <summary>
		/// Adds the outlines animation
		/// </summary>
		/// <param name="outlines">Outlines of the original picture</param>
		/// <param name="outlinesTotalDuration">Total duration of the outlines animation</param>
		/// <param name="animationNode">XmlNode containing the outline paths</param>
		/// <param name="outlinesAnimationNode">XmlNode in which the outlines animation is added</param>
		/// <param name="penAnimationNode">XmlNode in which the pen animation is added</param>
		public void AddOutlinesAnimation(Outlines outlines, float outlinesTotalDuration, XmlNode animationNode, XmlNode outlinesAnimationNode, XmlNode penAnimationNode)
		{
			if(outlines != null)
			{
				XmlAttribute xmlAttribute;
				XmlNode animateNode;
				// Only direct children with class outlinePath are found, i.e. what AddOutlines
				// wrote into this node; pairing is by index and stops at the shorter of the two
				// lists.
				XmlNodeList list = animationNode.SelectNodes("path[@class='outlinePath']");
				//extend outlinePaths to make ready for animation
				for(int i = 0; i < outlines.list.Count && i < list.Count; i++)
				{
					Outline outline = (Outline)outlines.list[i];
					animateNode = list[i];
					// A dash and a gap each as long as the path, offset by the same amount, hide
					// the whole stroke; animating the offset to 0 reveals it from the start point.
					// round(L+1) is at least L+0.5, so the dash always covers the path; e.g. L =
					// 99.6 gives 101,101 with offset 101.
					double dashLength = LengthAlongPath(outline.path.PathPoints);
					xmlAttribute = xml.CreateAttribute("stroke-dasharray");
					xmlAttribute.Value = System.Math.Round(dashLength+1, 0).ToString("F0", numberFormat) + "," + System.Math.Round(dashLength+1, 0).ToString("F0", numberFormat);
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("stroke-dashoffset");
					xmlAttribute.Value = System.Math.Round(dashLength+1, 0).ToString("F0", numberFormat);
					animateNode.Attributes.Append(xmlAttribute);
					// d is rewritten from the same points with the same rounding as in
					// AddOutlines.
					xmlAttribute = xml.CreateAttribute("d");
					string path = "";
					PointF[] points = outline.path.PathPoints;
					int nr = points.GetLength(0);
					for(int k = 0; k < nr; k++)
					{
						PointF p = points[k];
						path += k == 0?"M":"L";
						path += System.Math.Round(p.X, 0).ToString("F0", numberFormat);
						path += ",";
						path += System.Math.Round(p.Y, 0).ToString("F0", numberFormat);
					}
					xmlAttribute.Value = path;
					animateNode.Attributes.Append(xmlAttribute);
					}
						
				//original Outline animation
				int pointsCountA = 0;
				for(int i = 0; i < outlines.list.Count; i++)
				{
					Outline outline = (Outline)outlines.list[i];
					pointsCountA += outline.path.PointCount;
				}
				for(int i = 0; i < outlines.list.Count; i++)
				{
					Outline outline = (Outline)outlines.list[i];
					animateNode = xml.CreateElement("animate");
					xmlAttribute = xml.CreateAttribute("id");
					xmlAttribute.Value = "outlineAnimation" + i.ToString(numberFormat);
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("class");
					xmlAttribute.Value = "outlineAnimation";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("xlink", "href", "http://www.w3.org/1999/xlink");
					xmlAttribute.Value = "#outlinePath" + i.ToString(numberFormat);
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("attributeName");
					xmlAttribute.Value = "stroke-dashoffset";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("begin");
					// The chain makes the outlines draw one after another, so each id must be
					// unique in the document; skipping or reordering an index breaks every later
					// begin.
					xmlAttribute.Value = i > 0?("outlineAnimation" + (i-1).ToString(numberFormat) + ".end"):"0s";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("from");
					double dashLength = LengthAlongPath(outline.path.PathPoints);
					xmlAttribute.Value = System.Math.Round(dashLength+1, 0).ToString("F0", numberFormat);
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("to");
					xmlAttribute.Value = "0";
					animateNode.Attributes.Append(xmlAttribute);
					//to let the last frame of the highest outlinePath frame remain on the screen
					xmlAttribute = xml.CreateAttribute("fill");
					xmlAttribute.Value = "freeze";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("dur");
					// The duration is this outline's share of the total, rounded to milliseconds;
					// e.g. 30 of 200 points with 10 s in all gives 1.500s. The division is done in
					// float, so if no outline has any points it yields NaN instead of throwing.
					xmlAttribute.Value = System.Math.Round(outline.path.PointCount * outlinesTotalDuration / pointsCountA, 3).ToString("F3", numberFormat) + "s";
					animateNode.Attributes.Append(xmlAttribute);
					outlinesAnimationNode.AppendChild(animateNode);
					}
						
				for(int i = 0; i < outlines.list.Count; i++)
				{
					Outline outline = (Outline)outlines.list[i];
					//pen animation
					animateNode = xml.CreateElement("animateMotion");
					xmlAttribute = xml.CreateAttribute("id");
					xmlAttribute.Value = "penOutlineAnimation" + i.ToString(numberFormat);
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("class");
					xmlAttribute.Value = "penOutlineAnimation";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("dur");
					xmlAttribute.Value = System.Math.Round(outline.path.PointCount * outlinesTotalDuration / pointsCountA, 3).ToString("F3", numberFormat) + "s";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("xlink", "href", "http://www.w3.org/1999/xlink");
					xmlAttribute.Value = "#pen";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("begin");
					// Begins on outlineAnimation rather than penOutlineAnimation, so both chains
					// hang off the same events.
					xmlAttribute.Value = i > 0?("outlineAnimation" + (i-1).ToString(numberFormat) + ".end"):"0s";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("fill");
					xmlAttribute.Value = "freeze";
					animateNode.Attributes.Append(xmlAttribute);
					// mpath takes the motion path from the referenced outline, so the pen moves in
					// that outline's coordinates.
					XmlNode mpathNode = xml.CreateElement("mpath");
					xmlAttribute = xml.CreateAttribute("xlink", "href", "http://www.w3.org/1999/xlink");
					xmlAttribute.Value = "#outlinePath" + i.ToString(numberFormat);
					mpathNode.Attributes.Append(xmlAttribute);
					animateNode.AppendChild(mpathNode);
					penAnimationNode.AppendChild(animateNode);
					}
				}
			}
		#endregion

		#region AnimateColors
		/// <summary>
		/// Adds the colors animation
		/// </summary>
		/// <param name="fills">Fills containing the colors</param>
		/// <param name="vipColorsCount">Number of Fills with visually important colors</param>
		/// <param name="outlinesCount">Number of Outlines</param>
		/// <param name="lastOutlinesPoint">Last point of the last outline</param>
		/// <param name="vipColorDuration">Animation duration of visually important colors</param>
		/// <param name="remainingColorsDuration">Animation duration of less visually important colors</param>
		/// <param name="colorPenChangeDuration">Animation duration of the pen switching colors</param>
		/// <param name="squeezingValues">Animation values of the pen squeezing the paint bottle</param>
		/// <param name="colorsAnimationNode">XmlNode in which the colors animation is added</param>
		/// <param name="penColorsAnimationNode">XmlNode in which the pen's color animation is added</param>
		public void AddColorsAnimation(Fills fills, int vipColorsCount, int outlinesCount, PointF lastOutlinesPoint, float vipColorDuration,
		                               float remainingColorsDuration, float colorPenChangeDuration, string squeezingValues, XmlNode colorsAnimationNode, XmlNode penColorsAnimationNode)
		{
			if(fills != null)
			{
				XmlAttribute xmlAttribute;
				XmlNode animateNode;
				for(int i = 0; i < fills.list.Count; i++)
				{
					animateNode = xml.CreateElement("animate");
					xmlAttribute = xml.CreateAttribute("class");
					xmlAttribute.Value = "colorAnimation";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("id");
					xmlAttribute.Value = "colorAnimation" + i.ToString(numberFormat);
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("xlink", "href", "http://www.w3.org/1999/xlink");
					xmlAttribute.Value = "#colorPath" + i.ToString(numberFormat);
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("attributeName");
					xmlAttribute.Value = "fill-opacity";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("begin");
					// Fills below vipColorsCount wait for the pen to reach their centre, and all
					// later fills begin together when the last visited fill ends. E.g. with 5
					// fills and vipColorsCount 3, fills 0..2 begin at colorPenMove0..2.end and
					// fills 3 and 4 both begin at colorAnimation2.end.
					xmlAttribute.Value = i < vipColorsCount?("colorPenMove" + i.ToString(numberFormat) + ".end"):("colorAnimation" + (vipColorsCount-1).ToString(numberFormat) + ".end");
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("from");
					xmlAttribute.Value = "0";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("to");
					xmlAttribute.Value = "1";
					animateNode.Attributes.Append(xmlAttribute);
					//to let the last frame remain on the screen
					xmlAttribute = xml.CreateAttribute("fill");
					xmlAttribute.Value = "freeze";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("dur");
					// Durations use the general format, e.g. 1.5 gives 1.5s.
					xmlAttribute.Value = i < vipColorsCount?(vipColorDuration.ToString(numberFormat) + "s"):(remainingColorsDuration.ToString(numberFormat) + "s");
					animateNode.Attributes.Append(xmlAttribute);
					colorsAnimationNode.AppendChild(animateNode);
					// With dur 0s and freeze, the set takes effect as this fill's fade ends and
					// keeps stroke-width at 1 afterwards.
					animateNode = xml.CreateElement("set");
					xmlAttribute = xml.CreateAttribute("xlink", "href", "http://www.w3.org/1999/xlink");
					xmlAttribute.Value = "#colorPath" + i.ToString(numberFormat);
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("attributeName");
					xmlAttribute.Value = "stroke-width";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("begin");
					xmlAttribute.Value = "colorAnimation" + i.ToString(numberFormat) + ".end";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("to");
					xmlAttribute.Value = "1";
					animateNode.Attributes.Append(xmlAttribute);
					//to let the last frame remain on the screen
					xmlAttribute = xml.CreateAttribute("fill");
					xmlAttribute.Value = "freeze";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("dur");
					xmlAttribute.Value = "0s";
					animateNode.Attributes.Append(xmlAttribute);
					colorsAnimationNode.AppendChild(animateNode);
					}
						
				// The pen's first move starts where the outline drawing left it.
				PointF lastPoint = lastOutlinesPoint;
				PointF center;
				// Fills are indexed up to vipColorsCount, so vipColorsCount must not exceed the
				// number of fills, otherwise ArrayList throws ArgumentOutOfRangeException.
				for(int i = 0; i < vipColorsCount; i++)
				{
					Fill fill = (Fill)fills.list[i];
					//no color if there's no group linked
					string colorHex = "none";
					if(fill.group != null)
					{
						// Uses the group values directly, without the clamping and brightness
						// overlay applied in AddColors, so the ink colour can differ from the
						// final fill colour.
						colorHex = Lab2Hex(fill.group.groupValue0, fill.group.groupValue1, fill.group.groupValue2);
					}
					animateNode = xml.CreateElement("animateMotion");
					xmlAttribute = xml.CreateAttribute("class");
					xmlAttribute.Value = "colorPenMove";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("id");
					xmlAttribute.Value = "colorPenMove" + i.ToString(numberFormat);
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("xlink", "href", "http://www.w3.org/1999/xlink");
					xmlAttribute.Value = "#pen";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("dur");
					xmlAttribute.Value = colorPenChangeDuration.ToString(numberFormat) + "s";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("fill");
					xmlAttribute.Value = "freeze";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("path");
					// Rounding to one decimal and then casting to int truncates, leaving the
					// centre in whole units; e.g. 12.96 gives 13, but 12.94 gives 12.9 and then
					// 12.
					center = new PointF((int)System.Math.Round(fill.center.X, 1), (int)System.Math.Round(fill.center.Y, 1));
					// lastPoint is written in general format and can keep decimals on the first
					// move, e.g. M10.5,3L13,20; later moves start from whole-unit centres.
					xmlAttribute.Value = "M" + lastPoint.X.ToString(numberFormat) + "," + lastPoint.Y.ToString(numberFormat) + "L" + center.X.ToString(numberFormat) + "," + center.Y.ToString(numberFormat);
					lastPoint = center;
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("begin");
					// The first move follows the last outline, or starts at 0s when there are no
					// outlines. Each later move waits for the previous fill's fade, so moves and
					// fades alternate.
					if(outlinesCount == 0)
						xmlAttribute.Value = (i==0 ? "0s" : ("colorAnimation" + (i - 1).ToString(numberFormat) + ".end"));
					else
						xmlAttribute.Value =(i==0 ? ("outlineAnimation" + (outlinesCount-1).ToString(numberFormat) + ".end" ): ("colorAnimation" + (i-1).ToString(numberFormat) + ".end"));
					animateNode.Attributes.Append(xmlAttribute);
					penColorsAnimationNode.AppendChild(animateNode);
					
					//change pen color
					animateNode = xml.CreateElement("animate");
					xmlAttribute = xml.CreateAttribute("class");
					xmlAttribute.Value = "colorPenChange";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("id");
					xmlAttribute.Value = "colorPenChange" + i.ToString(numberFormat);
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("xlink", "href", "http://www.w3.org/1999/xlink");
					xmlAttribute.Value = "#penInkPath";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("attributeName");
					xmlAttribute.Value = "fill";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("dur");
					xmlAttribute.Value = colorPenChangeDuration.ToString(numberFormat) + "s";
					animateNode.Attributes.Append(xmlAttribute);
					//to let the last frame of the highest outlinePath frame remain on the screen
					xmlAttribute = xml.CreateAttribute("fill");
					xmlAttribute.Value = "freeze";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("begin");
					// Tied to the move's begin and lasting as long as the move, so the ink changes
					// while the pen travels.
					xmlAttribute.Value = "colorPenMove" + i.ToString(numberFormat) +  ".begin";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("to");
					xmlAttribute.Value = colorHex;
					animateNode.Attributes.Append(xmlAttribute);
					penColorsAnimationNode.AppendChild(animateNode);
					
					//pen squeezing animation
					animateNode = xml.CreateElement("animate");
					xmlAttribute = xml.CreateAttribute("class");
					xmlAttribute.Value = "colorPenSqueeze";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("attributeName");
					xmlAttribute.Value = "d";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("xlink", "href", "http://www.w3.org/1999/xlink");
					xmlAttribute.Value = "#penAirPath";
					animateNode.Attributes.Append(xmlAttribute);
					// When a values list is present SMIL ignores from and to, so squeezingValues
					// decides the shapes.
					xmlAttribute = xml.CreateAttribute("from");
					xmlAttribute.Value = "M25,-32L32,-25z";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("to");
					xmlAttribute.Value = "M25,-32L7,-14L0,0L14,-7L32,-25z";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("values");
					xmlAttribute.Value = squeezingValues;
					animateNode.Attributes.Append(xmlAttribute);
					//to let the last frame of the highest outlinePath frame remain on the screen
					xmlAttribute = xml.CreateAttribute("fill");
					xmlAttribute.Value = "freeze";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("dur");
					// Same begin and duration as colorAnimation{i}, so the squeeze lasts exactly
					// as long as the fill's fade.
					xmlAttribute.Value = vipColorDuration.ToString(numberFormat) + "s";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("begin");
					xmlAttribute.Value = "colorPenMove" + i.ToString(numberFormat) +  ".end";
					animateNode.Attributes.Append(xmlAttribute);
					penColorsAnimationNode.AppendChild(animateNode);
					}
				//final motion
				if(fills.list.Count > vipColorsCount)
				{
					animateNode = xml.CreateElement("animateMotion");
					xmlAttribute = xml.CreateAttribute("id");
					xmlAttribute.Value = "colorPenFinalMotion";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("xlink", "href", "http://www.w3.org/1999/xlink");
					xmlAttribute.Value = "#pen";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("dur");
					xmlAttribute.Value = remainingColorsDuration.ToString(numberFormat) + "s";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("fill");
					xmlAttribute.Value = "freeze";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("path");
					// The final motion is a fixed 15-point polyline laid out on a 0 to 100 grid,
					// scaled to the fills' size less 32, with y shifted down by 32. E.g. fills 432
					// wide and 232 high give factors 4 and 2, so the first point is M8.0,79.0.
					PointF mrBPath = new PointF(0.01f * (fills.width-32), 0.01f * (fills.height-32));
					xmlAttribute.Value = "M" + (2*mrBPath.X).ToString("F1", numberFormat) + "," + (23.5*mrBPath.Y+32).ToString("F1", numberFormat) +
						"L" + (12.75*mrBPath.X).ToString("F1", numberFormat) + "," + (3*mrBPath.Y+32).ToString("F1", numberFormat) +
						"L" + (7.375*mrBPath.X).ToString("F1", numberFormat) + "," + (47.25*mrBPath.Y+32).ToString("F1", numberFormat) +
						"L" + (36.75*mrBPath.X).ToString("F1", numberFormat) + "," + (3*mrBPath.Y+32).ToString("F1", numberFormat) +
						"L" + (28.25*mrBPath.X).ToString("F1", numberFormat) + "," + (31.75*mrBPath.Y+32).ToString("F1", numberFormat) +
						"L" + (58*mrBPath.X).ToString("F1", numberFormat) + "," + (3*mrBPath.Y+32).ToString("F1", numberFormat) +
						"L" + (10.25*mrBPath.X).ToString("F1", numberFormat) + "," + (95.5*mrBPath.Y+32).ToString("F1", numberFormat) +
						"L" + (78.75*mrBPath.X).ToString("F1", numberFormat) + "," + (6.75*mrBPath.Y+32).ToString("F1", numberFormat) +
						"L" + (39.5*mrBPath.X).ToString("F1", numberFormat) + "," + (95.5*mrBPath.Y+32).ToString("F1", numberFormat) +
						"L" + (71.25*mrBPath.X).ToString("F1", numberFormat) + "," + (55.25*mrBPath.Y+32).ToString("F1", numberFormat) +
						"L" + (57.75*mrBPath.X).ToString("F1", numberFormat) + "," + (95.5*mrBPath.Y+32).ToString("F1", numberFormat) +
						"L" + (95.75*mrBPath.X).ToString("F1", numberFormat) + "," + (39.75*mrBPath.Y+32).ToString("F1", numberFormat) +
						"L" + (82.5*mrBPath.X).ToString("F1", numberFormat) + "," + (87*mrBPath.Y+32).ToString("F1", numberFormat) +
						"L" + (95.75*mrBPath.X).ToString("F1", numberFormat) + "," + (74.25*mrBPath.Y+32).ToString("F1", numberFormat) +
						"L" + (85*mrBPath.X).ToString("F1", numberFormat) + "," + (98*mrBPath.Y+32).ToString("F1", numberFormat);
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("begin");
					xmlAttribute.Value = "colorAnimation" + (vipColorsCount - 1).ToString(numberFormat) + ".end";
					animateNode.Attributes.Append(xmlAttribute);
					penColorsAnimationNode.AppendChild(animateNode);
					}
				}
			}

		/// <summary>
		/// Changes the Outline animation duration
		/// </summary>
		/// <param name="outlines">Outlines containing the Outlines</param>
		/// <param name="outlinesDuration">New outlines animation duration</param>
		/// <param name="outlinesAnimationNode">XmlNode in which the outlines animation is stored</param>
		/// <param name="penAnimationNode">XmlNode in which the pen's movement is stored</param>
		/// <returns>True if successful</returns>
		public bool ChangeOutlinesDuration(Outlines outlines, float outlinesDuration, XmlNode outlinesAnimationNode, XmlNode penAnimationNode)
		{
			if(xml != null)
			{
				int pointsCountA = 0;
				for(int i = 0; i < outlines.list.Count; i++)
				{
					Outline outline = (Outline)outlines.list[i];
					pointsCountA += outline.path.PointCount;
				}
				// Every animate child is taken in document order, so this node must hold only the
				// outlineAnimation elements, in the order they were added.
				XmlNodeList outlinesAnimationNodes = outlinesAnimationNode.SelectNodes("animate");
				XmlNodeList penOutlineAnimationNodes = penAnimationNode.SelectNodes("animateMotion[@class='penOutlineAnimation']");
				for(int i = 0; i < outlines.list.Count && (i < outlinesAnimationNodes.Count) && (i < penOutlineAnimationNodes.Count); i++)
				{
					Outline outline = (Outline)outlines.list[i];
					XmlNode node1 = outlinesAnimationNodes[i];
					XmlNode node2 = penOutlineAnimationNodes[i];
					// E.g. a 30-point outline out of 200 points with a new total of 20 s gets
					// 3.000s for both the stroke and the pen.
					node1.Attributes["dur"].Value = System.Math.Round(outline.path.PointCount * outlinesDuration / pointsCountA, 3).ToString("F3", numberFormat) + "s";
					node2.Attributes["dur"].Value = System.Math.Round(outline.path.PointCount * outlinesDuration / pointsCountA, 3).ToString("F3", numberFormat) + "s";
					}
				return(true);
				}
			return(false);
			}

		/// <summary>
		/// Changes the colors animation duration
		/// </summary>
		/// <param name="fills">Fills containing the colors</param>
		/// <param name="vipColorsCount">Number of Fills with visually important colors</param>
		/// <param name="outlinesCount">Number of Outlines</param>
		/// <param name="lastOutlinesPoint">Last point of the last outline</param>
		/// <param name="vipColorDuration">Animation duration of visually important colors</param>
		/// <param name="remainingColorsDuration">Animation duration of less visually important colors</param>
		/// <param name="colorPenChangeDuration">Animation duration of the pen changing colors</param>
		/// <param name="squeezingValues">Values of the pen squeezing the paint bottle</param>
		/// <param name="colorsAnimationNode">XmlNode containing the colors animation</param>
		/// <param name="penColorsAnimationNode">XmlNode containing the pen's color animation</param>
		/// <returns>True if successful</returns>
		public bool ChangeColorsDuration(Fills fills, int vipColorsCount, int outlinesCount, PointF lastOutlinesPoint, float vipColorDuration,
		                                 float remainingColorsDuration, float colorPenChangeDuration, string squeezingValues, XmlNode colorsAnimationNode, XmlNode penColorsAnimationNode)
		{
			if(xml != null)
			{
				XmlAttribute xmlAttribute;
				XmlNode animateNode;
				//change the final animateMotion using the visually less important colors
				XmlNode finalMotionNode = penColorsAnimationNode.SelectSingleNode("animateMotion[@id='colorPenFinalMotion']");
				if(finalMotionNode != null)
				{
					// Both dur and begin must already exist, as AddColorsAnimation writes them; a
					// missing attribute makes the indexer return null and the assignment throws.
					finalMotionNode.Attributes["dur"].Value = remainingColorsDuration.ToString(numberFormat) + "s";
					finalMotionNode.Attributes["begin"].Value = "colorAnimation" + (vipColorsCount-1).ToString(numberFormat) + ".end";
				}
				//remove all old coloranimations
				colorsAnimationNode.RemoveAll();
				//remove all color animations of the pen
				XmlNodeList nodes = penColorsAnimationNode.SelectNodes("animateMotion[@class='colorPenMove']");
				foreach(XmlNode node in nodes)
				{
					penColorsAnimationNode.RemoveChild(node);
				}
				nodes = penColorsAnimationNode.SelectNodes("animate[@class='colorPenChange']");
				foreach(XmlNode node in nodes)
				{
					penColorsAnimationNode.RemoveChild(node);
				}
				nodes = penColorsAnimationNode.SelectNodes("animate[@class='colorPenSqueeze']");
				foreach(XmlNode node in nodes)
				{
					penColorsAnimationNode.RemoveChild(node);
				}
				
				for(int i = 0; i < fills.list.Count; i++)
				{
					animateNode = xml.CreateElement("animate");
					xmlAttribute = xml.CreateAttribute("class");
					xmlAttribute.Value = "colorAnimation";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("id");
					xmlAttribute.Value = "colorAnimation" + i.ToString(numberFormat);
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("xlink", "href", "http://www.w3.org/1999/xlink");
					xmlAttribute.Value = "#colorPath" + i.ToString(numberFormat);
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("attributeName");
					xmlAttribute.Value = "fill-opacity";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("begin");
					xmlAttribute.Value = i < vipColorsCount?("colorPenMove" + i.ToString(numberFormat) + ".end"):("colorAnimation" + (vipColorsCount-1).ToString(numberFormat) + ".end");
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("from");
					xmlAttribute.Value = "0";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("to");
					xmlAttribute.Value = "1";
					animateNode.Attributes.Append(xmlAttribute);
					//to let the last frame remain on the screen
					xmlAttribute = xml.CreateAttribute("fill");
					xmlAttribute.Value = "freeze";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("dur");
					xmlAttribute.Value = i < vipColorsCount?(vipColorDuration.ToString(numberFormat) + "s"):(remainingColorsDuration.ToString(numberFormat) + "s");
					animateNode.Attributes.Append(xmlAttribute);
					colorsAnimationNode.AppendChild(animateNode);
					animateNode = xml.CreateElement("set");
					xmlAttribute = xml.CreateAttribute("xlink", "href", "http://www.w3.org/1999/xlink");
					xmlAttribute.Value = "#colorPath" + i.ToString(numberFormat);
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("attributeName");
					xmlAttribute.Value = "stroke-width";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("begin");
					xmlAttribute.Value = "colorAnimation" + i.ToString(numberFormat) + ".end";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("to");
					xmlAttribute.Value = "1";
					animateNode.Attributes.Append(xmlAttribute);
					//to let the last frame remain on the screen
					xmlAttribute = xml.CreateAttribute("fill");
					xmlAttribute.Value = "freeze";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("dur");
					xmlAttribute.Value = "0s";
					animateNode.Attributes.Append(xmlAttribute);
					colorsAnimationNode.AppendChild(animateNode);
					}
						
				PointF lastPoint = lastOutlinesPoint;
				PointF center;
				for(int i = 0; i < vipColorsCount; i++)
				{
					Fill fill = (Fill)fills.list[i];
					//no color if there's no group linked
					string colorHex = "none";
					if(fill.group != null)
					{
						colorHex = Lab2Hex(fill.group.groupValue0, fill.group.groupValue1, fill.group.groupValue2);
					}
					animateNode = xml.CreateElement("animateMotion");
					xmlAttribute = xml.CreateAttribute("class");
					xmlAttribute.Value = "colorPenMove";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("id");
					xmlAttribute.Value = "colorPenMove" + i.ToString(numberFormat);
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("xlink", "href", "http://www.w3.org/1999/xlink");
					xmlAttribute.Value = "#pen";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("dur");
					xmlAttribute.Value = colorPenChangeDuration.ToString(numberFormat) + "s";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("fill");
					xmlAttribute.Value = "freeze";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("path");
					center = new PointF((int)System.Math.Round(fill.center.X, 1), (int)System.Math.Round(fill.center.Y, 1));
					xmlAttribute.Value = "M" + lastPoint.X.ToString(numberFormat) + "," + lastPoint.Y.ToString(numberFormat) + "L" + center.X.ToString(numberFormat) + "," + center.Y.ToString(numberFormat);
					lastPoint = center;
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("begin");
					if(outlinesCount == 0)
						xmlAttribute.Value = (i==0 ? "0s" : ("colorAnimation" + (i - 1).ToString(numberFormat) + ".end"));
					else
						xmlAttribute.Value =(i==0 ? ("outlineAnimation" + (outlinesCount-1).ToString(numberFormat) + ".end" ): ("colorAnimation" + (i-1).ToString(numberFormat) + ".end"));
					animateNode.Attributes.Append(xmlAttribute);
					penColorsAnimationNode.AppendChild(animateNode);
					animateNode = xml.CreateElement("animate");
					xmlAttribute = xml.CreateAttribute("class");
					xmlAttribute.Value = "colorPenChange";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("id");
					xmlAttribute.Value = "colorPenChange" + i.ToString(numberFormat);
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("xlink", "href", "http://www.w3.org/1999/xlink");
					xmlAttribute.Value = "#penInkPath";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("attributeName");
					xmlAttribute.Value = "fill";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("dur");
					xmlAttribute.Value = colorPenChangeDuration.ToString(numberFormat) + "s";
					animateNode.Attributes.Append(xmlAttribute);
					//to let the last frame of the highest outlinePath frame remain on the screen
					xmlAttribute = xml.CreateAttribute("fill");
					xmlAttribute.Value = "freeze";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("begin");
					xmlAttribute.Value = "colorPenMove" + i.ToString(numberFormat) +  ".begin";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("to");
					xmlAttribute.Value = colorHex;
					animateNode.Attributes.Append(xmlAttribute);
					penColorsAnimationNode.AppendChild(animateNode);
					
					//pen squeezing animation
					animateNode = xml.CreateElement("animate");
					xmlAttribute = xml.CreateAttribute("class");
					xmlAttribute.Value = "colorPenSqueeze";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("attributeName");
					xmlAttribute.Value = "d";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("xlink", "href", "http://www.w3.org/1999/xlink");
					xmlAttribute.Value = "#penAirPath";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("from");
					xmlAttribute.Value = "M25,-32L32,-25z";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("to");
					xmlAttribute.Value = "M25,-32L7,-14L0,0L14,-7L32,-25z";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("values");
					xmlAttribute.Value = squeezingValues;
					animateNode.Attributes.Append(xmlAttribute);
					//to let the last frame of the highest outlinePath frame remain on the screen
					xmlAttribute = xml.CreateAttribute("fill");
					xmlAttribute.Value = "freeze";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("dur");
					xmlAttribute.Value = vipColorDuration.ToString(numberFormat) + "s";
					animateNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("begin");
					xmlAttribute.Value = "colorPenMove" + i.ToString(numberFormat) +  ".end";
					animateNode.Attributes.Append(xmlAttribute);
					penColorsAnimationNode.AppendChild(animateNode);
				}
				return(true);
				}
			return(false);
			}
		#endregion

		#region AnimateText
		/// <summary>
		/// Adds the text animation
		/// </summary>
		/// <param name="text">ArrayList of text strings to write</param>
		/// <param name="fontFamily">Family of the font used for the text</param>
		/// <param name="textFillColor">Fill color of the text</param>
		/// <param name="textStrokeColor">Stroke color of the text</param>
		/// <param name="width">Width of the SVG</param>
		/// <param name="height">Height of the SVG</param>
		/// <param name="textAnimationDuration">Animation duration for each text</param>
		/// <param name="textSetDuration">Duration of a text</param>
		/// <param name="begin">XmlNode.InnerText where the animation has to begin</param>
		/// <param name="textNode">XmlNode in which the text is added</param>
		/// <param name="textAnimationNode">XmlNode in which the text animation is added</param>
		public void AddText(ArrayList text, string fontFamily, Color textFillColor, Color textStrokeColor, int width, int height, float textAnimationDuration, float textSetDuration, string begin, XmlNode textNode, XmlNode textAnimationNode)
		{
			XmlAttribute xmlAttribute;
			XmlNode node;
			for(int i = 0; i < text.Count; i++)
			{
				node = xml.CreateElement("text");
				node.InnerText = (string)text[i];
				xmlAttribute = xml.CreateAttribute("id");
				xmlAttribute.Value = "text" + i.ToString(numberFormat);
				node.Attributes.Append(xmlAttribute);
				xmlAttribute = xml.CreateAttribute("class");
				xmlAttribute.Value = "text";
				node.Attributes.Append(xmlAttribute);
				//invisible because this text will appear literally when the previous one is written entirely
				xmlAttribute = xml.CreateAttribute("visibility");
				xmlAttribute.Value = "hidden";
				node.Attributes.Append(xmlAttribute);
				//let it be in the center of the picture
				xmlAttribute = xml.CreateAttribute("x");
				// Integer division, so an odd width loses half a unit; e.g. 301 gives x = 150.
				xmlAttribute.Value = (width / 2).ToString(numberFormat);
				node.Attributes.Append(xmlAttribute);
				xmlAttribute = xml.CreateAttribute("y");
				xmlAttribute.Value = (height / 2).ToString(numberFormat);
				node.Attributes.Append(xmlAttribute);
				xmlAttribute = xml.CreateAttribute("text-anchor");
				xmlAttribute.Value = "middle";
				node.Attributes.Append(xmlAttribute);
				//let the text be in the center of the picture
				xmlAttribute = xml.CreateAttribute("dominant-baseline");
				xmlAttribute.Value = "central";
				node.Attributes.Append(xmlAttribute);
				xmlAttribute = xml.CreateAttribute("fill");
				// The RGB colour is converted to Lab and then to hex through Lab2Hex, the same
				// path the fill colours take.
				Color labColor = Coloring.Colorer.RGB2Lab(textFillColor);
				xmlAttribute.Value = Lab2Hex(labColor.R, labColor.G, labColor.B);
				node.Attributes.Append(xmlAttribute);
				xmlAttribute = xml.CreateAttribute("font-family");
				xmlAttribute.Value = fontFamily;
				node.Attributes.Append(xmlAttribute);
				xmlAttribute = xml.CreateAttribute("font-size");
				xmlAttribute.Value = "0"; //Will be animated below
				node.Attributes.Append(xmlAttribute);
				xmlAttribute = xml.CreateAttribute("stroke");
				labColor = Coloring.Colorer.RGB2Lab(textStrokeColor);
				xmlAttribute.Value = Lab2Hex(labColor.R, labColor.G, labColor.B);
				node.Attributes.Append(xmlAttribute);
				xmlAttribute = xml.CreateAttribute("stroke-width");
				xmlAttribute.Value = "1";
				node.Attributes.Append(xmlAttribute);
				textNode.AppendChild(node);
				
				// The string is measured at a 1000-unit font on a screen graphics context, and all
				// three objects are disposed before the next string. maxSize is then the font size
				// that would make the text as wide as the SVG, given that width grows linearly
				// with size.
				Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
				FontFamily family = new FontFamily(fontFamily);
				Font font = new Font(family, 1000.0f);
				SizeF textSize = graphics.MeasureString((string)text[i], font);
				font.Dispose();
				family.Dispose();
				graphics.Dispose();
				// E.g. width 400 and a measured width of 8000 give maxSize 50 and minSize 16.7, so
				// the animation runs from 10 to 50; a long string measuring 40000 gives 10 and
				// 3.3, so it runs from 3 to 10.
				double maxSize = 1000 * width / textSize.Width;
				double minSize = maxSize / 3;
				
				//font-size: of a text must start small and grow thereafter
				node = xml.CreateElement("animate");
				xmlAttribute = xml.CreateAttribute("id");
				xmlAttribute.Value = "textAnimation" + i.ToString(numberFormat);
				node.Attributes.Append(xmlAttribute);
				xmlAttribute = xml.CreateAttribute("xlink", "href", "http://www.w3.org/1999/xlink");
				xmlAttribute.Value = "#text" + i.ToString(numberFormat);
				node.Attributes.Append(xmlAttribute);
				xmlAttribute = xml.CreateAttribute("attributeName");
				xmlAttribute.Value = "font-size";
				node.Attributes.Append(xmlAttribute);
				xmlAttribute = xml.CreateAttribute("from");
				// from is capped at 10 and to at 50, both rounded to whole units.
				xmlAttribute.Value = ((int)System.Math.Round(System.Math.Min(10, minSize))).ToString(numberFormat);
				node.Attributes.Append(xmlAttribute);
				xmlAttribute = xml.CreateAttribute("to");
				xmlAttribute.Value = ((int)System.Math.Round(System.Math.Min(50, maxSize))).ToString(numberFormat);
				node.Attributes.Append(xmlAttribute);
				xmlAttribute = xml.CreateAttribute("begin");
				// The first text waits for the caller's begin value; each later text waits for the
				// previous textSet to end.
				xmlAttribute.Value = i==0 ? begin : ("textSet" + (i - 1).ToString(numberFormat) + ".end");
				node.Attributes.Append(xmlAttribute);
				xmlAttribute = xml.CreateAttribute("dur");
				xmlAttribute.Value = textAnimationDuration.ToString(numberFormat) + "s";
				node.Attributes.Append(xmlAttribute);
				xmlAttribute = xml.CreateAttribute("fill");
				xmlAttribute.Value = "freeze";
				node.Attributes.Append(xmlAttribute);
				node.Attributes.Append(xmlAttribute);
				textAnimationNode.AppendChild(node);
				// This set has no fill, so the text returns to hidden when textSetDuration
				// elapses, and that end event starts the next text. E.g. textAnimationDuration 2
				// and textSetDuration 3 show text0 growing for 2 s and holding for 1 s, then text1
				// begins at 3 s.
				node = xml.CreateElement("set");
				xmlAttribute = xml.CreateAttribute("id");
				xmlAttribute.Value = "textSet" + i.ToString(numberFormat);
				node.Attributes.Append(xmlAttribute);
				xmlAttribute = xml.CreateAttribute("xlink", "href", "http://www.w3.org/1999/xlink");
				xmlAttribute.Value = "#text" + i.ToString(numberFormat);
				node.Attributes.Append(xmlAttribute);
				xmlAttribute = xml.CreateAttribute("attributeName");
				xmlAttribute.Value = "visibility";
				node.Attributes.Append(xmlAttribute);
				xmlAttribute = xml.CreateAttribute("to");
				xmlAttribute.Value = "visible";
				node.Attributes.Append(xmlAttribute);
				xmlAttribute = xml.CreateAttribute("begin");
				// Starting at the grow animation's begin shows the text from its first frame.
				xmlAttribute.Value = "textAnimation" + i.ToString(numberFormat) + ".begin";
				node.Attributes.Append(xmlAttribute);
				xmlAttribute = xml.CreateAttribute("dur");
				xmlAttribute.Value = textSetDuration.ToString(numberFormat) + "s";
				node.Attributes.Append(xmlAttribute);
				textAnimationNode.AppendChild(node);
				}
			}

		/// <summary>
		/// Changes the text animation
		/// </summary>
		/// <param name="text">ArrayList of text strings to write</param>
		/// <param name="fontFamily">Family of the font used for the text</param>
		/// <param name="textFillColor">Fill color of the text</param>
		/// <param name="textStrokeColor">Stroke color of the text</param>
		/// <param name="width">New width of the SVG</param>
		/// <param name="height">New height of the SVG</param>
		/// <param name="textAnimationDuration">Animation duration for each text</param>
		/// <param name="textSetDuration">Duration of a text</param>
		/// <param name="begin">XmlNode.InnerText where the animation has to begin</param>
		/// <param name="textNode">XmlNode in which the text is kept</param>
		/// <param name="textAnimationNode">XmlNode in which the text animation is kept</param>
		/// <returns>True if successful</returns>
		public bool ChangeText(ArrayList text, string fontFamily, Color textFillColor, Color textStrokeColor, int width, int height, float textAnimationDuration, float textSetDuration, string begin, XmlNode textNode, XmlNode textAnimationNode)
		{
			if(xml != null && textNode != null && textAnimationNode != null)
			{
				textNode.RemoveAll();
				textAnimationNode.RemoveAll();
				AddText(text, fontFamily, textFillColor, textStrokeColor, width, height, textAnimationDuration, textSetDuration, begin, textNode, textAnimationNode);
				return(true);
				}
			return(false);
			}

		/// <summary>
		/// Changes the text animation duration
		/// </summary>
		/// <param name="textAnimationDuration">Animation duration for each text</param>
		/// <param name="textSetDuration">Duration of a text</param>
		/// <param name="textAnimationNode">XmlNode in which the text animation is kept</param>
		/// <returns>True if successful</returns>
		public bool ChangeTextDuration(float textAnimationDuration, float textSetDuration, XmlNode textAnimationNode)
		{
			if(xml != null)
			{
				XmlNodeList nodeList = textAnimationNode.SelectNodes("animate");
				foreach(XmlNode node in nodeList)
				{
					node.Attributes["dur"].Value = textAnimationDuration.ToString(numberFormat) + "s";
				}
				nodeList = textAnimationNode.SelectNodes("set");
				foreach(XmlNode node in nodeList)
				{
					node.Attributes["dur"].Value = textSetDuration.ToString(numberFormat) + "s";
				}
				return(true);
				}
			return(false);
			}

		/// <summary>
		/// Changes the animation color of the text
		/// </summary>
		/// <param name="fillColor">Fill color of the text</param>
		/// <param name="strokeColor">Stroke color of the text</param>
		/// <param name="textNode">XmlNode in which the text is kept</param>
		/// <returns>True if successful</returns>
		public bool ChangeTextColor(Color fillColor, Color strokeColor, XmlNode textNode)
		{
			Color labFillColor = Coloring.Colorer.RGB2Lab(fillColor);
			string fillColorHex = Lab2Hex(labFillColor.R, labFillColor.G, labFillColor.B);
			Color labStrokeColor = Coloring.Colorer.RGB2Lab(strokeColor);
			string strokeColorHex = Lab2Hex(labStrokeColor.R, labStrokeColor.G, labStrokeColor.B);
			if(xml != null)
			{
				XmlNodeList nodeList = textNode.SelectNodes("text[@class='text']");
				foreach(XmlNode node in nodeList)
				{
					node.Attributes["fill"].Value = fillColorHex;
					node.Attributes["stroke"].Value = strokeColorHex;
					}
				return(true);
				}
			return(false);
			}
		#endregion

		#region End
		/// <summary>
		/// Adds a point to freeze everything at the end of the SVG
		/// </summary>
		/// <param name="outlinesCount">Number of Outlines</param>
		/// <param name="fillsCount">Number of Fills</param>
		/// <param name="bubblesCount">Number of Bubbles</param>
		/// <param name="textsCount">Number of texts</param>
		/// <param name="endNode">XmlNode in which the ending will be stored</param>
		public void AddEnd(int outlinesCount, int fillsCount, int bubblesCount, int textsCount, XmlNode endNode)
		{
			endNode.RemoveAll();
			XmlNode node;
			XmlAttribute xmlAttribute;
			node = xml.CreateElement("path");
			xmlAttribute = xml.CreateAttribute("id");
			xmlAttribute.Value = "end";
			node.Attributes.Append(xmlAttribute);
			xmlAttribute = xml.CreateAttribute("visibility");
			xmlAttribute.Value = "hidden";
			node.Attributes.Append(xmlAttribute);
			endNode.AppendChild(node);
			
			node = xml.CreateElement("set");
			xmlAttribute = xml.CreateAttribute("id");
			xmlAttribute.Value = "endset";
			node.Attributes.Append(xmlAttribute);
			xmlAttribute = xml.CreateAttribute("xlink", "href", "http://www.w3.org/1999/xlink");
			xmlAttribute.Value = "#end";
			node.Attributes.Append(xmlAttribute);
			xmlAttribute = xml.CreateAttribute("attributeName");
			xmlAttribute.Value = "visibility";
			node.Attributes.Append(xmlAttribute);
			xmlAttribute = xml.CreateAttribute("to");
			xmlAttribute.Value = "visible";
			node.Attributes.Append(xmlAttribute);
			xmlAttribute = xml.CreateAttribute("fill");
			xmlAttribute.Value = "freeze";
			node.Attributes.Append(xmlAttribute);
			xmlAttribute = xml.CreateAttribute("begin");
			string begin = "0s";
			if(textsCount > 0)
				begin = "textSet" + (textsCount - 1).ToString(numberFormat) + ".end";
			else if(bubblesCount > 0)
				begin = "bubbleSet.end";
			else if(fillsCount > 0)
				begin = "colorPenFinalMotion.end";
			else if(outlinesCount > 0)
				begin = "outlineAnimation" + (outlinesCount-1).ToString(numberFormat) + ".end";
			xmlAttribute.Value = begin;
			node.Attributes.Append(xmlAttribute);
			endNode.AppendChild(node);
			}
		#endregion

		#region Bubbles
		/// <summary>
		/// Adds the bubbles
		/// </summary>
		/// <param name="bubbles">ArrayList of Bubblers with position, shape and text data</param>
		/// <param name="width">SVG width</param>
		/// <param name="height">SVG height</param>
		/// <param name="bubblesNode">XmlNode in which the bubbles are added</param>
		/// <returns>Bubble count</returns>
		public int AddBubbles(ArrayList bubbles, int width, int height, XmlNode bubblesNode)
		{
			int count = bubbles.Count;
			XmlAttribute xmlAttribute;
			XmlNode svgBubbleNode, svgBubbleTextNode;
			// foreach casts each entry to Bubble, so any other object in the list throws
			// InvalidCastException.
			foreach(Bubble bubble in bubbles)
			{
				svgBubbleNode = xml.CreateElement("path");
				xmlAttribute = xml.CreateAttribute("class");
				xmlAttribute.Value = "bubblePath";
				svgBubbleNode.Attributes.Append(xmlAttribute);
				xmlAttribute = xml.CreateAttribute("fill");
				xmlAttribute.Value = "#ffffff";
				svgBubbleNode.Attributes.Append(xmlAttribute);
				xmlAttribute = xml.CreateAttribute("stroke");
				xmlAttribute.Value = "#000000";
				svgBubbleNode.Attributes.Append(xmlAttribute);
				xmlAttribute = xml.CreateAttribute("stroke-width");
				xmlAttribute.Value = "1";
				svgBubbleNode.Attributes.Append(xmlAttribute);
				xmlAttribute = xml.CreateAttribute("d");
				string path = "";
				// Same d format as the outlines: M then L, whole units, not closed.
				PointF[] points = bubble.GetPath(bubble.x * width, bubble.y * height, width, height).PathPoints;
				int nr = points.GetLength(0);
				for(int i = 0; i < nr; i++)
				{
					PointF p = points[i];
					path += i==0?"M":"L";
					path += System.Math.Round(p.X, 0).ToString("F0", numberFormat);
					path += ",";
					path += System.Math.Round(p.Y, 0).ToString("F0", numberFormat);
					}
				xmlAttribute.Value = path;
				svgBubbleNode.Attributes.Append(xmlAttribute);
				bubblesNode.AppendChild(svgBubbleNode);
				//write text
				string[] lines = bubble.text.Split(new char[] {'\n', '\r'}, StringSplitOptions.RemoveEmptyEntries);
				float fontSize = bubble.font.Size;
				// The line pitch is 1.75 times the font size.
				float spacing = fontSize * 1.75f;
				RectangleF rectangle = bubble.GetTextRectangle(bubble.x * width, bubble.y * height, width, height);
				for(int i = 0; i < lines.Length; i++)
				{
					svgBubbleTextNode = xml.CreateElement("text");
					xmlAttribute = xml.CreateAttribute("class");
					xmlAttribute.Value = "bubbleText";
					svgBubbleTextNode.Attributes.Append(xmlAttribute);
					svgBubbleTextNode.InnerText = lines[i];
					xmlAttribute = xml.CreateAttribute("x");
					xmlAttribute.Value = (rectangle.X + rectangle.Width / 2f).ToString("F2", numberFormat);
					svgBubbleTextNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("y");
					// Lines are placed around the rectangle's centre at (i - n/2 + 0.7) pitches;
					// e.g. two lines at size 10 (pitch 17.5) sit 5.25 above and 12.25 below the
					// centre.
					xmlAttribute.Value = (rectangle.Y + rectangle.Height / 2f + (i - 0.5 * lines.Length + 0.7) * spacing).ToString("F2", numberFormat);
					svgBubbleTextNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("text-anchor");
					xmlAttribute.Value = "middle";
					svgBubbleTextNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("dominant-baseline");
					xmlAttribute.Value = "central";
					svgBubbleTextNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("fill");
					xmlAttribute.Value = "#000000";
					svgBubbleTextNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("stroke");
					xmlAttribute.Value = "none";
					svgBubbleTextNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("font-size");
					// The size is written in points with two decimals, e.g. 12 gives 12.00pt.
					xmlAttribute.Value = fontSize.ToString("F2", numberFormat) + "pt";
					svgBubbleTextNode.Attributes.Append(xmlAttribute);
					xmlAttribute = xml.CreateAttribute("font-family");
					// GetName(0) asks for the family name in the neutral language.
					xmlAttribute.Value = bubble.font.FontFamily.GetName(0);
					svgBubbleTextNode.Attributes.Append(xmlAttribute);
					bubblesNode.AppendChild(svgBubbleTextNode);
					}
				}
			return(count);
			}

		/// <summary>
		/// Adds the bubble animation
		/// </summary>
		/// <param name="outlinesCount">Number of Outlines</param>
		/// <param name="fillsCount">Number of Fills</param>
		/// <param name="bubblesDuration">Animation duration of each bubble</param>
		/// <param name="bubblesNode">XmlNode in which the bubbles are stored</param>
		public void AddBubblesAnimation(int outlinesCount, int fillsCount, float bubblesDuration, XmlNode bubblesNode)
		{
			int count = 0;
			XmlAttribute xmlAttribute;
			XmlNode node;
			XmlNode setNode;
			string begin = "0s";
			if(fillsCount > 0)
				begin = "colorPenFinalMotion.end";
			else if(outlinesCount > 0)
				begin = "outlineAnimation" + (outlinesCount - 1).ToString(numberFormat) + ".end";
			
			// Takes every direct path child of bubblesNode, whatever wrote it.
			XmlNodeList nodeList = bubblesNode.SelectNodes("path");
			if(nodeList != null)
				count = nodeList.Count;
			// Each set is appended inside its path, which is why ChangeBubblesDuration searches
			// below path.
			for(int i = 0; i < count; i++)
			{
				node = nodeList[i];
				xmlAttribute = xml.CreateAttribute("visibility");
				xmlAttribute.Value = "hidden";
				node.Attributes.Append(xmlAttribute);
				setNode = xml.CreateElement("set");
				xmlAttribute = xml.CreateAttribute("attributeName");
				xmlAttribute.Value = "visibility";
				setNode.Attributes.Append(xmlAttribute);
				if(i==0)
				{
					xmlAttribute = xml.CreateAttribute("id");
					xmlAttribute.Value = "bubbleSet";
					setNode.Attributes.Append(xmlAttribute);
					}
				xmlAttribute = xml.CreateAttribute("to");
				xmlAttribute.Value = "visible";
				setNode.Attributes.Append(xmlAttribute);
				xmlAttribute = xml.CreateAttribute("dur");
				xmlAttribute.Value = bubblesDuration.ToString("F2", numberFormat) + "s";
				setNode.Attributes.Append(xmlAttribute);
				xmlAttribute = xml.CreateAttribute("fill");
				xmlAttribute.Value = "freeze";
				setNode.Attributes.Append(xmlAttribute);
				xmlAttribute = xml.CreateAttribute("begin");
				xmlAttribute.Value = begin;
				setNode.Attributes.Append(xmlAttribute);
				node.AppendChild(setNode);
				}
			// count is reused for the text elements.
			nodeList = bubblesNode.SelectNodes("text");
			if(nodeList != null)
				count = nodeList.Count;
			for(int i = 0; i < count; i++)
			{
				node = nodeList[i];
				xmlAttribute = xml.CreateAttribute("visibility");
				xmlAttribute.Value = "hidden";
				node.Attributes.Append(xmlAttribute);
				setNode = xml.CreateElement("set");
				xmlAttribute = xml.CreateAttribute("attributeName");
				xmlAttribute.Value = "visibility";
				setNode.Attributes.Append(xmlAttribute);
				xmlAttribute = xml.CreateAttribute("to");
				xmlAttribute.Value = "visible";
				setNode.Attributes.Append(xmlAttribute);
				xmlAttribute = xml.CreateAttribute("begin");
				xmlAttribute.Value = begin;
				setNode.Attributes.Append(xmlAttribute);
				node.AppendChild(setNode);
				}
			}

		/// <summary>
		/// Changes the bubble animation
		/// </summary>
		/// <param name="bubblesDuration">Animation duration of each bubble</param>
		/// <param name="bubblesNode">XmlNode in which the bubbles are stored</param>
		/// <returns>True if successful</returns>
		public bool ChangeBubblesDuration(float bubblesDuration, XmlNode bubblesNode)
		{
			if(xml != null)
			{
				XmlNode node = bubblesNode.SelectSingleNode("path//set[@id='bubbleSet']");
				if(node != null)
				{
					node.Attributes["dur"].Value = bubblesDuration.ToString("F2", numberFormat) + "s";
					}
				return(true);
				}
			return(false);
			}
		#endregion

		#region Calculations
		/// <summary>
		/// Calculates the length of the Outline
		/// </summary>
		/// <param name="points">PointF[] of the points of the Outline Path</param>
		/// <returns>Length of the Outline</returns>
		private double LengthAlongPath(PointF[] points)
		{
			double length = 0.0;
			//start with 1 instead of 0
			for(int i = 1; i < points.GetLength(0); i++)
			{
				int x1 = (int)System.Math.Round(points[i].X);
				int y1 = (int)System.Math.Round(points[i].Y);
				int x2 = (int)System.Math.Round(points[i-1].X);
				int y2 = (int)System.Math.Round(points[i-1].Y);
				length += System.Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
				}
			return(length);
			}
		#endregion

		#region Conversions
		/// <summary>
		/// Calculates the HTML hexadecimal value of the Lab value given
		/// e.g.: #EEEEEE
		/// </summary>
		/// <param name="value1">Value of color 1</param>
		/// <param name="value2">Value of color 2</param>
		/// <param name="value3">value of color 3</param>
		/// <returns>Hex value of the color</returns>
		private static string Lab2Hex(float value1, float value2, float value3)
		{
			double delta = 6.0 / 29.0;
			double fy = (value1 + 16.0 - 128.0) / 116.0;
			double fx = fy + (value2 - 128.0) / 500.0;
			double fz = fy - (value3 - 128.0) / 200.0;
			double tmpX = fx > delta ? 0.9505 * (fx * fx * fx) : (fx - 16.0 / 116.0) * 3 * (delta * delta) * 0.9505;
			double tmpY = fy > delta ? 1.0000 * (fy * fy * fy) : (fy - 16.0 / 116.0) * 3 * (delta * delta) * 1.0000;
			double tmpZ = fz > delta ? 1.0890 * (fz * fz * fz) : (fz - 16.0 / 116.0) * 3 * (delta * delta) * 1.0890;
			double[] tmpRGB = new double[3];
			tmpRGB[0] = tmpX * 3.2410 - tmpY*1.5374 - tmpZ*0.4986;
			tmpRGB[1] = -tmpX * 0.9692 + tmpY*1.8760 + tmpZ*0.0416;
			tmpRGB[2] = tmpX * 0.0556 - tmpY*0.2040 + tmpZ*1.0570;
			for(int i = 0; i < 3; i++)
			{
				// Values at or below 0.0031308, including all negatives, take the linear branch,
				// so Pow never sees a negative base.
				tmpRGB[i] = (tmpRGB[i] <= 0.0031308) ? 12.92 * tmpRGB[i] : 1.055 * System.Math.Pow(tmpRGB[i], (1.0/2.4)) - 0.055;
				}
			// Clamped to 0..1 before scaling and rounding, so out-of-gamut colours saturate to 00
			// or FF.
			ushort r = (ushort) System.Math.Round(System.Math.Max(0, System.Math.Min(1, tmpRGB[0]) * 255));
			ushort g = (ushort) System.Math.Round(System.Math.Max(0, System.Math.Min(1, tmpRGB[1]) * 255));
			ushort b = (ushort) System.Math.Round(System.Math.Max(0, System.Math.Min(1, tmpRGB[2]) * 255));
			tmpRGB = null;
			// X2 gives two uppercase hex digits per channel.
			return("#" + r.ToString("X2") + g.ToString("X2") + b.ToString("X2"));
			}
		#endregion
		}
	}
