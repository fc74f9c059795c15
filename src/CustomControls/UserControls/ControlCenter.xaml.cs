/*
 * The info panel. Its save button starts disabled and disables itself when clicked; the
 * measurement controller enables it when an annotation is added.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace CustomControls.UserControls
{
    public partial class ControlCenter : UserControl
    {
        public ControlCenter()
        {
            InitializeComponent();
        }

        public ICollectionView SlideProperties
        {
            get { return PropertyList.ItemsSource as ICollectionView; }
            set { PropertyList.ItemsSource = value; }
        }

        public void SetAssociatedImages(IEnumerable<BitmapSource> images)
        {
            AssociatedImageList.ItemsSource = images;
        }

        private void BtnSaveAnnotations_OnClick(object sender, RoutedEventArgs e)
        {
            BtnSaveAnnotations.IsEnabled = false;
        }
    }
}
