using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using QuantityTypes.Csv;
using System.ComponentModel;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// Represents the result of a  stability analysis for progressive flooding.
    /// </summary>
    public class StabilityAnalysisOpeningResult
    {
        /// <summary>
        /// The position
        /// </summary>
        private Position3D position = new Position3D();

        /// <summary>
        /// The rotation angle
        /// </summary>
        private Angle rotationAngle = new Angle();

        /// <summary>
        /// Gets the X.
        /// </summary>
        /// <value>
        /// The X.
        /// </value>
        public Length X
        {
            // X, Y and Z are read-only so that result tables and CSV export show the position as
            // three plain Length columns, while the composite Position stays hidden.
            get
            {
                return this.position.X;
            }
        }

        /// <summary>
        /// Gets the Y.
        /// </summary>
        /// <value>
        /// The Y.
        /// </value>
        public Length Y
        {
            get
            {
                return this.position.Y;
            }
        }

        /// <summary>
        /// Gets the Z.
        /// </summary>
        /// <value>
        /// The Z.
        /// </value>
        public Length Z
        {
            get
            {
                return this.position.Z;
            }
        }

        /// <summary>
        /// Gets or sets the position of the vessel.
        /// </summary>
        [CsvIgnore]
        [IgnoreInDataSource]
        [Browsable(false)]
        public Position3D Position
        {
            // The CsvIgnore, IgnoreInDataSource and Browsable(false) attributes keep this
            // composite value out of CSV export, data sources and property grids; its coordinates
            // reach the tables only through X, Y and Z.
            get
            {
                return this.position;
            }
            set
            {
                this.position = value;
            }
        }

        /// <summary>
        /// Gets or sets the rotation angle.
        /// </summary>
        [Description("H")]
        public Angle RotationAngle
        {
            // The Description attribute supplies the text shown for this column, and the same text
            // is used for AngleOfRotation in WindHeelingMomentResult.
            get
            {
                return this.rotationAngle;
            }
            set
            {
                this.rotationAngle = value;
            }
        }
    }
}
