/*
 * A counting: an annotation with the positions counted for each species.
 */
using System;
using System.Linq;
using System.Windows.Media.Media3D;
using CustomControls.Handling.MeasurementHandling.ManualMeasurementHandling.Abstract;

namespace CustomControls.Handling.MeasurementHandling.CountingHandling
{
    /// <summary>
    /// A counting keeps two sets of points: its own annotation points, and the positions listed per
    /// species. The measurement controller draws both sets as dots.
    /// </summary>
    public class CountingSubmit : AAnnotationSubmit
    {
        public CountingSubmit(bool isVisible, string description, Point3D[] points, Tuple<string, Point3D[]>[] species)
            : base(isVisible, description, points)
        {
            // Each tuple becomes one CountedSpecies, in the same order. Its positions array is
            // stored as given, without a copy. A null species array makes Select throw.
            Species = species.Select(type => new CountedSpecies(type.Item1, type.Item2)).ToArray();
        }

        public CountedSpecies[] Species { get; }
    }

    public class CountedSpecies
    {
        public CountedSpecies(string name, Point3D[] positions)
        {
            Name = name;
            Positions = positions;
        }

        public string Name { get; }

        public Point3D[] Positions { get; }
    }
}
