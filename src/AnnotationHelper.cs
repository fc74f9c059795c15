/*
 * Saves annotation submits to an XML side file next to an image and reads them back, using
 * AnnotationXmlCreator to write and AnnotationXmlReader to read. Read failures are reported to
 * analytics, and the unreadable file is moved aside.
 */
using ApplicationExtension;
using CustomControls.Handling.MeasurementHandling.ManualMeasurementHandling.Abstract;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ViewPoint
{
	internal class AnnotationHelper
	{
		private readonly string _annotationFileName;

		public AnnotationHelper(string imageFileName)
		{
			// Same directory and base name with a .vpa extension, so scan.tif maps to scan.vpa.
			_annotationFileName = Path.Combine(Path.GetDirectoryName(imageFileName), Path.GetFileNameWithoutExtension(imageFileName)) + ".vpa";
		}

		/// <summary>
		/// Enumearates all elements in given annotation file.
		/// </summary>
		/// <returns>Enumeration as concatination of all deserialized annotation elements as AAnnotationSubmit.</returns>
		public bool TryReadAnnotations(out IEnumerable<AAnnotationSubmit> annotations)
		{
			annotations = null;
			// A missing file is not an error; the method just returns false and leaves annotations
			// null.
			if (File.Exists(_annotationFileName))
			{
				try
				{
					string xml = File.ReadAllText(_annotationFileName);
					annotations = AnnotationXmlReader.Read(xml);
					return true;
				}
				catch (Exception exception)
				{
					// error reading xml -> rename annotation file
					ApplicationEx.Current.AnalyticsClient.TrackException(new NotSupportedException("ReadAnnotations"));
					ApplicationEx.Current.AnalyticsClient.TrackException(exception);
					try
					{
						// Appending "broken" (scan.vpabroken) moves the file out of the way, so
						// the next read finds no file and returns false; a failing rename is
						// ignored.
						File.Move(_annotationFileName, _annotationFileName + "broken");
					}
					catch (Exception)
					{
					}
				}
			}
			return false;
		}

		public bool TrySaveAnnotations(IEnumerable<AAnnotationSubmit> annotations)
		{
			try
			{
				var xmlString = AnnotationXmlCreator.Create(annotations);
				File.WriteAllText(_annotationFileName, xmlString);
				ApplicationEx.Current.AnalyticsClient.TrackEvent("Annotation saved", new Dictionary<string, string>
				{
					{ "Count", annotations.Count().ToString() }
				});
				return true;
			}
			catch (Exception exception)
			{
				ApplicationEx.Current.AnalyticsClient.TrackException(exception);
				return false;
			}
		}
	}
}
