/*
 * Opens a slide file: decodes its images off the UI thread with WPF's bitmap decoder, and for
 * TIFF-based files reads the scale and the other properties from the first directory's
 * ImageDescription. The first image is the slide; the others are its associated images.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using BitMiracle.LibTiff.Classic;
using CustomControls.UserControls;

namespace SlidedirConnector
{
    public class ConnectionController : IDisposable
    {
        private List<BitmapSource> _images;

        public bool HasMetaData { get; private set; }

        public double PixelPerMicron { get; set; }

        public List<SlideProperty> Properties { get; } = new List<SlideProperty>();

        /// <summary>
        /// Returns false, without throwing, when the file can't be decoded.
        /// </summary>
        public async Task<bool> LoadAsync(string fileName)
        {
            try
            {
                _images = await Task.Run(() => Decode(fileName));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private List<BitmapSource> Decode(string fileName)
        {
            using (var stream = File.OpenRead(fileName))
            {
                var decoder = BitmapDecoder.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                if (decoder is TiffBitmapDecoder)
                    ReadImageDescription(fileName);
                var images = new List<BitmapSource>();
                foreach (var frame in decoder.Frames)
                {
                    frame.Freeze();
                    images.Add(frame);
                }
                return images;
            }
        }

        /// <summary>
        /// The description holds '|'-separated "key = value" entries; an MPP entry is the scale in
        /// microns per pixel.
        /// </summary>
        private void ReadImageDescription(string fileName)
        {
            using (var tiff = Tiff.Open(fileName, "r"))
            {
                var description = tiff?.GetField(TiffTag.IMAGEDESCRIPTION)?[0].ToString() ?? "";
                foreach (var entry in description.Split('|'))
                {
                    var pair = entry.Split(new[] { '=' }, 2);
                    if (pair.Length == 2)
                        Properties.Add(new SlideProperty(pair[0].Trim(), pair[1].Trim()));
                }
            }
            var mpp = Properties.FirstOrDefault(property => property.Name == "MPP");
            if (mpp != null && double.TryParse(mpp.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var micronsPerPixel))
            {
                HasMetaData = true;
                PixelPerMicron = 1 / micronsPerPixel;
            }
        }

        /// <summary>
        /// Adds one viewport showing the slide.
        /// </summary>
        public void InitializeViewports(ObservableCollection<VirtualMicroscopeViewport> viewports)
        {
            viewports.Add(new VirtualMicroscopeViewport(_images[0]));
        }

        /// <summary>
        /// The file's images other than the slide, such as its label and overview.
        /// </summary>
        public Task<IEnumerable<BitmapSource>> GetAssociatedImagesAsync()
        {
            return Task.FromResult(_images.Skip(1));
        }

        public void Dispose()
        {
            _images = null;
        }
    }
}
