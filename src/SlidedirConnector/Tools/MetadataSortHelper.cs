/*
 * Orders a slide's properties by name for the info panel.
 */
using System.Collections.Generic;
using System.Linq;

namespace SlidedirConnector.Tools
{
    public static class MetadataSortHelper
    {
        public static List<SlideProperty> Sort(IEnumerable<SlideProperty> properties)
        {
            return properties.OrderBy(property => property.Name).ToList();
        }
    }
}
