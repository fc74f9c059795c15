/*
 * Stand-in for the outside window library: maps its XAML namespace to the controls and names the
 * assembly's own Themes/Generic.xaml as the home of their default styles.
 */
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
