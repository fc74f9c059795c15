/*
 * Cancels the display's DPI scaling for its content by applying the inverse device transform as a
 * layout transform once loaded.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ViewPoint
{
	// found here http://stackoverflow.com/questions/3211932/wpf-blurred-text-on-scalettransform
	public class DpiDecorator : Decorator
	{
		public DpiDecorator()
		{
			Loaded += (s, e) =>
			{
				var m = PresentationSource.FromVisual(this).CompositionTarget.TransformToDevice;
				// At 144 DPI M11 is 1.5, giving a scale of 0.667.
				var dpiTransform = new ScaleTransform(1.0 / m.M11, 1.0 / m.M22, 0.5, 0.5);
				if (dpiTransform.CanFreeze)
				{
					dpiTransform.Freeze();
				}
				LayoutTransform = dpiTransform;
			};
		}
	}
}
