/*
 * Read-only row of the three built-in shape coefficients, for beams, plates and solids, together
 * with the Name of the wind heeling moments object they are taken from. Each getter reads the
 * object directly on every access, so the row keeps no values of its own. Properties are excluded
 * from XML serialization and hidden from the property grid.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
	/// <summary>Holds results from wind heeling moment calculation.</summary>
	public class ShapeCoefficientsDefaultResult
	{
        /// <summary>
        /// Held as given with no null check, so a null fails when a getter is first read.
        /// </summary>
        private readonly ShapeCoefficientWindHeelingMoments shapeCoefficientWindHeelingMoments;

        public ShapeCoefficientsDefaultResult(ShapeCoefficientWindHeelingMoments shapeCoefficientWindHeelingMoments)
        {
            this.shapeCoefficientWindHeelingMoments = shapeCoefficientWindHeelingMoments;
        }

        /// <summary>Beam shape coefficient</summary>
        [XmlIgnore]
        [Browsable(false)]
        public double BeamShapeCoefficient
        {
            // Read straight from the moments object, so a later change to the coefficient there
            // shows in this row.
            get { return shapeCoefficientWindHeelingMoments.BeamShapeCoefficient; }
        }

        /// <summary>Plate shape coefficient</summary>
        [XmlIgnore]
        [Browsable(false)]
        public double PlateShapeCoefficient
        {
            get { return shapeCoefficientWindHeelingMoments.PlateShapeCoefficient; }
        }

        /// <summary>Solid shape coefficient</summary>
        [XmlIgnore]
        [Browsable(false)]
        public double SolidShapeCoefficient
        {
            get { return shapeCoefficientWindHeelingMoments.SolidShapeCoefficient; }
        }

        /// <summary>
        /// Name
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public string Name
        {
            get { return shapeCoefficientWindHeelingMoments.Name; }
        }
    }
}
