using QuantityTypes;

namespace GALDALOR.Sesam.Commons.Quantities
{
    using Rect3D = OBBEBEX.One.Geometry.Rect3D;

    /// <summary>
    ///     A rectanguler box in 3D.
    /// </summary>
    public struct Rectangle3D
    {
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="unit"></param>
        public Rectangle3D(Rect3D rect, Length unit) : this()
        {
            // Origin and size are scaled by the same unit, so sizes 2, 3, 4 with a unit of 1 mm
            // give 2 mm, 3 mm, 4 mm. Negative sizes are copied unchanged.
            X = rect.X*unit;
            Y = rect.Y*unit;
            Z = rect.Z*unit;
            SizeX = rect.SizeX*unit;
            SizeY = rect.SizeY*unit;
            SizeZ = rect.SizeZ*unit;
        }

        /// <summary>
        ///     The x component of the rectangle size.
        /// </summary>
        public Length SizeX { get; set; }

        /// <summary>
        ///     The y component of the rectangle size.
        /// </summary>
        public Length SizeY { get; set; }

        /// <summary>
        ///     The z component of the rectangle size.
        /// </summary>
        public Length SizeZ { get; set; }

        /// <summary>
        ///     The x component of the rectangle origin.
        /// </summary>
        public Length X { get; set; }

        /// <summary>
        ///     The y component of the rectangle origin.
        /// </summary>
        public Length Y { get; set; }

        /// <summary>
        ///     The z component of the rectangle origin.
        /// </summary>
        public Length Z { get; set; }
    }
}
