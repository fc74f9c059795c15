/*
 * Stand-in for the outside library's themes: accents registered by name and one light base theme,
 * whose resource dictionaries are merged into the application's resources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace MahApps.Metro
{
    public class Accent
    {
        internal Accent(ResourceDictionary resources)
        {
            Resources = resources;
        }

        internal ResourceDictionary Resources { get; }
    }

    public class AppTheme
    {
        internal AppTheme(ResourceDictionary resources)
        {
            Resources = resources;
        }

        internal ResourceDictionary Resources { get; }
    }

    public static class ThemeManager
    {
        private static readonly Dictionary<string, Accent> _accents = new Dictionary<string, Accent>();
        private static readonly AppTheme _baseLight = new AppTheme(new ResourceDictionary { ["WhiteBrush"] = Brushes.White });

        public static void AddAccent(string name, Uri resourceAddress)
        {
            _accents[name] = new Accent(new ResourceDictionary { Source = resourceAddress });
        }

        public static Accent GetAccent(string name)
        {
            return _accents.TryGetValue(name, out var accent) ? accent : null;
        }

        /// <summary>
        /// The light base is the only one there is, so it is the base theme in use.
        /// </summary>
        public static Tuple<AppTheme, Accent> DetectAppStyle(Application app)
        {
            var merged = app.Resources.MergedDictionaries;
            return Tuple.Create(_baseLight, _accents.Values.FirstOrDefault(accent => merged.Contains(accent.Resources)));
        }

        public static void ChangeAppStyle(Application app, Accent newAccent, AppTheme newTheme)
        {
            var merged = app.Resources.MergedDictionaries;
            foreach (var accent in _accents.Values)
                merged.Remove(accent.Resources);
            merged.Remove(_baseLight.Resources);
            merged.Add(newAccent.Resources);
            merged.Add(newTheme.Resources);
        }
    }
}
