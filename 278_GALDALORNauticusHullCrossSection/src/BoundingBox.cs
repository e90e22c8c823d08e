/*
 * Stores the minimum and maximum extents of a region along the X, U and V axes, using plain
 * settable properties. Each minimum starts at the largest double and each maximum at the most
 * negative one. ToString prints the extents as whole numbers.
 */
using System;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    public class BoundingBox
    {
        /// <summary>
        /// Extents start inverted, so a box that has never been set reports a minimum above its
        /// maximum on every axis.
        /// </summary>
        private double _minU = Double.MaxValue;
        private double _maxU = Double.MinValue;
        private double _minV = Double.MaxValue;
        private double _maxV = Double.MinValue;

        private double _minX = Double.MaxValue;
        private double _maxX = Double.MinValue;

        public double MinU { get => _minU; set => _minU = value; }
        public double MaxU { get => _maxU; set => _maxU = value; }
        public double MinV { get => _minV; set => _minV = value; }
        public double MaxV { get => _maxV; set => _maxV = value; }
        public double MinX { get => _minX; set => _minX = value; }
        public double MaxX { get => _maxX; set => _maxX = value; }

        public override string ToString()
        {
            // The output is ordered X, then U, then V, each rounded to no decimals; for example, X
            // from 12.6 to 80.2 prints as "13 - 80".
            return string.Format("Bounding {0} - {1} / {2} - {3} / {4} - {5}",
                _minX.ToString("F0"), _maxX.ToString("F0"),
                _minU.ToString("F0"), _maxU.ToString("F0"),
                _minV.ToString("F0"), _maxV.ToString("F0"));
        }

    }
}
