using BitMiracle.LibTiff.Classic;

namespace ViewPoint
{
	// http://stackoverflow.com/questions/16791826/how-to-modify-existing-tag-with-libtiff-net

	class TffExt
	{

		const TiffTag _TIFFTAG_PP_ANNOTATIO_METADATA = (TiffTag)42112;

		static Tiff.TiffExtendProc m_parentExtender;

		public static void TagExtender(Tiff tif)
		{
			TiffFieldInfo[] tiffFieldInfo =
				{
				new TiffFieldInfo(_TIFFTAG_PP_ANNOTATIO_METADATA, -1, -1, TiffType.ASCII, FieldBit.Custom, true, false, "PPAnnotationMetadata")
			};

			tif.MergeFieldInfo(tiffFieldInfo, tiffFieldInfo.Length);

			if (m_parentExtender != null)
			{
				m_parentExtender(tif);
			}
		}

		/// <summary>
		///  Reads annotation-xml-string from .vpi-image-file.
		/// </summary>
		/// <param name="filename">File to read from.</param>
		/// <param name="xml">Returnes the readed XML.</param>
		public static bool TryReadAnnotationXml(string filename, out string xml)
		{
			xml = null;
			using (Tiff image = Tiff.Open(filename, "r"))
			{
				var field = image.GetField(_TIFFTAG_PP_ANNOTATIO_METADATA);
				if (field != null)
				{
					xml = field[0].ToString();
					return true;
				}
			}
			return false;
		}

		public static void SaveAnnotationXml(string filename, string xml)
		{
			// 'using' statement closes the file and therefore save all data (must not be explizitly closed)
			using (Tiff image = Tiff.Open(filename, "a"))
			{
				image.SetDirectory(0); // set to first image directory
				image.SetField(_TIFFTAG_PP_ANNOTATIO_METADATA, xml);
				image.CheckpointDirectory();
			}
		}

		public static void test(string filename)
		{
			using (Tiff image = Tiff.Open(filename, "r"))
			{
				var field = image.GetField(_TIFFTAG_PP_ANNOTATIO_METADATA);
			}

			// 'using' statement closes the file and therefore save all data (must not be explizitly closed)
			using (Tiff image = Tiff.Open(filename, "a"))
			{
				image.SetDirectory(0); // set to first image directory
				string asc = "<Annotations><line>20 </line > </Annotations>";
				image.SetField(_TIFFTAG_PP_ANNOTATIO_METADATA, asc);
				image.CheckpointDirectory();
			}
		}

		public static bool CanSaveAnnotations(string filename)
		{
			bool save = false;
			using (Tiff image = Tiff.Open(filename, "r"))
			{
				if (image != null)
				{
					//this is to handle extender to ensure that all already set fields
					//and new fields are correct; on a later call the previous extender is
					//TagExtender itself, which must not become its own parent
					Tiff.TiffExtendProc previousExtender = Tiff.SetTagExtender(TagExtender);
					if (previousExtender != (Tiff.TiffExtendProc)TagExtender)
						m_parentExtender = previousExtender;
					save = true;
				}
			}
			return save;
		}
	}
}
