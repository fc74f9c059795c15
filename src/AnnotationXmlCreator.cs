/*
 * Turns annotation submits into an XML document with one Annotations root holding six group
 * elements, one per annotation type, each written even when empty. Every entry carries Description
 * and IsVisible attributes, in that order, and a Points child; counting entries also get a Species
 * list. AnnotationXmlReader reads these attributes by position and takes the first child element
 * as the points, so the order written here must stay in step with it.
 */
using CustomControls.Handling.MeasurementHandling.CountingHandling;
using CustomControls.Handling.MeasurementHandling.ManualMeasurementHandling.Abstract;
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Media.Media3D;
using System.Xml.Linq;

namespace ViewPoint
{
	internal class AnnotationXmlCreator
	{
		public static string Create(System.Collections.Generic.IEnumerable<AAnnotationSubmit> annotations)
		{
			// Each group query enumerates annotations again and keeps only entries of its own
			// type; an annotation of none of the six types is left out of the document.
			XDocument doc = new XDocument(
			new XElement("Annotations",
				new XElement("Markers",
					from annotation in annotations
					where annotation is AnnotationSubmit
					select new XElement("Marker",
						new XAttribute("Description", annotation.Description),
						new XAttribute("IsVisible", annotation.IsVisible),
						new XElement("Points", PointsToStringConverter(annotation.Points))
					)
				),
				new XElement("Lines",
					from annotation in annotations
					where annotation is LineSubmit
					select new XElement("Line",
						new XAttribute("Description", annotation.Description),
						new XAttribute("IsVisible", annotation.IsVisible),
						new XElement("Points", PointsToStringConverter(annotation.Points))
					)
				),
				new XElement("Circles",
					from annotation in annotations
					where annotation is CircleSubmit
					select new XElement("Circle",
						new XAttribute("Description", annotation.Description),
						new XAttribute("IsVisible", annotation.IsVisible),
						new XElement("Points", PointsToStringConverter(annotation.Points))
					)
				),
				new XElement("Polygons",
					from annotation in annotations
					where annotation is PolygonSubmit
					select new XElement("Polygon",
						new XAttribute("Description", annotation.Description),
						new XAttribute("IsVisible", annotation.IsVisible),
						new XElement("Points", PointsToStringConverter(annotation.Points))
					)
				),
				new XElement("Polylines",
					from annotation in annotations
					where annotation is PolylineSubmit
					select new XElement("Polyline",
						new XAttribute("Description", annotation.Description),
						new XAttribute("IsVisible", annotation.IsVisible),
						new XElement("Points", PointsToStringConverter(annotation.Points))
					)
				),
				new XElement("Countings",
					from annotation in annotations
					where annotation is CountingSubmit
					select new XElement("Counting",
						new XAttribute("Description", annotation.Description),
						new XAttribute("IsVisible", annotation.IsVisible),
						new XElement("Points", PointsToStringConverter(annotation.Points)),
						new XElement("Species",
							from species in (annotation as CountingSubmit).Species
							select new XElement("Type",
								new XAttribute("Name", species.Name),
								new XElement("Points", PointsToStringConverter(species.Positions.ToArray()))
							)
						)
					)
				)
			)
		);

			return doc.ToString(SaveOptions.None);
		}


		/// <summary>
		/// Writes each point with the invariant culture as "x,y,z" and separates points by single
		/// spaces, so (1,2,3) and (4.5,0,0) give "1,2,3 4.5,0,0".
		/// </summary>
		private static string PointsToStringConverter(Point3D[] points)
		{
			// Null content leaves an empty Points element, which the reader turns back into an
			// empty array.
			if (points.Length == 0)
				return null;
			StringBuilder sb = new StringBuilder();
			foreach (var point in points)
			{
				sb.Append(point.ToString(CultureInfo.InvariantCulture));
				sb.Append(" ");
			}
			// Drops the trailing space after the last point.
			--sb.Length;
			return sb.ToString();
		}
	}
}
