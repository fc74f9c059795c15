/*
 * Parses the XML written by AnnotationXmlCreator back into annotation submits, building one query
 * per group element and joining the results in marker, line, circle, polygon, polyline, counting
 * order. Attributes are read by position, index 0 as Description and index 1 as IsVisible, and the
 * first child element is taken as the points text. A file whose attribute or element order differs
 * yields wrong values or an exception.
 */
using CustomControls.Handling.MeasurementHandling.CountingHandling;
using CustomControls.Handling.MeasurementHandling.ManualMeasurementHandling.Abstract;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Media.Media3D;
using System.Xml.Linq;

namespace ViewPoint
{
	internal class AnnotationXmlReader
	{
		public static IEnumerable<AAnnotationSubmit> Read(string xmlString)
		{
			var xRoot = XElement.Parse(xmlString);

			// Element returns null when a group is missing, so all six groups must exist for the
			// queries to be built.
			var markers = from submit in xRoot.Element("Markers").Elements()
							   select new AnnotationSubmit(
								   Convert.ToBoolean(submit.Attributes().ToArray()[1].Value),
								   submit.Attributes().ToArray()[0].Value,
								   StringToPointsConverter(submit.Elements().First().Value)
							   );
			var lines = from submit in xRoot.Element("Lines").Elements()
							   select new LineSubmit(
								   Convert.ToBoolean(submit.Attributes().ToArray()[1].Value),
								   submit.Attributes().ToArray()[0].Value,
								   StringToPointsConverter(submit.Elements().First().Value)
							   );
			var circles = from submit in xRoot.Element("Circles").Elements()
							   select new CircleSubmit(
								   Convert.ToBoolean(submit.Attributes().ToArray()[1].Value),
								   submit.Attributes().ToArray()[0].Value,
								   StringToPointsConverter(submit.Elements().First().Value)
							   );
			var polygons = from submit in xRoot.Element("Polygons").Elements()
							   select new PolygonSubmit(
								   Convert.ToBoolean(submit.Attributes().ToArray()[1].Value),
								   submit.Attributes().ToArray()[0].Value,
								   StringToPointsConverter(submit.Elements().First().Value)
							   );
			var polylines = from submit in xRoot.Element("Polylines").Elements()
							   select new PolylineSubmit(
								   Convert.ToBoolean(submit.Attributes().ToArray()[1].Value),
								   submit.Attributes().ToArray()[0].Value,
								   StringToPointsConverter(submit.Elements().First().Value)
							   );
			var countings = from submit in xRoot.Element("Countings").Elements()
							   select new CountingSubmit(
								   Convert.ToBoolean(submit.Attributes().ToArray()[1].Value),
								   submit.Attributes().ToArray()[0].Value,
								   StringToPointsConverter(submit.Elements().First().Value),
									(from species in submit.Element("Species").Elements()
									select Tuple.Create(species.Attributes().ToArray()[0].Value, StringToPointsConverter(species.Elements().First().Value))).ToArray()
								   );
			// ToList runs all queries here, so malformed content throws inside this call rather
			// than later, when the caller enumerates the result.
			return markers.Concat<AAnnotationSubmit>(lines).Concat(circles).Concat(polygons).Concat(polylines).Concat(countings).ToList();
		}


		/// <summary>
		/// Splits the text on spaces into points, then splits each point on commas into X, Y and Z
		/// parsed with the invariant culture, so "1,2,3 4.5,0,0" gives two points.
		/// </summary>
		private static Point3D[] StringToPointsConverter(string stringData)
		{
			// Annotations can have no points
			if (string.IsNullOrEmpty(stringData))
				return new Point3D[0];

			string[] points = stringData.Split(' ');
			var pointList = new List<Point3D>();

			foreach (var point in points)
			{
				var xyz = point.Split(',');
				Point3D conv = new Point3D();
				conv.X = Convert.ToDouble(xyz[0], CultureInfo.InvariantCulture);
				conv.Y = Convert.ToDouble(xyz[1], CultureInfo.InvariantCulture);
				conv.Z = Convert.ToDouble(xyz[2], CultureInfo.InvariantCulture);
				pointList.Add(conv);
			}
			return pointList.ToArray();
		}
	}
}
