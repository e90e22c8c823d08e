/*
 * Read-only row that joins one ShapeCoefficientItem to the wind heeling moments object it was used
 * with. Set, Description, Value and Active are read from the item, and Name from the moments
 * object, on every access with nothing copied. Since ShapeCoefficientItem setters change the same
 * object, edits to the item appear in this row. XmlIgnore and Browsable(false) keep these
 * properties out of serialization and the property grid.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace GALDALOR.HydroD.HydroModeling
{
    public class ShapeCoefficientsCustomResult
    {
        private readonly ShapeCoefficientWindHeelingMoments shapeCoefficientWindHeelingMoments;
        private readonly ShapeCoefficientItem shapeCoefficientItem;

        /// <summary>
        /// Both references are kept as given, and a null only fails when the matching getter is
        /// read.
        /// </summary>
        public ShapeCoefficientsCustomResult(ShapeCoefficientWindHeelingMoments shapeCoefficientWindHeelingMoments, ShapeCoefficientItem shapeCoefficientItem)
        {
            this.shapeCoefficientWindHeelingMoments = shapeCoefficientWindHeelingMoments;
            this.shapeCoefficientItem = shapeCoefficientItem;
        }

        /// <summary>Set</summary>
        [XmlIgnore]
        [Browsable(false)]
        public string Set
        {
            // Returns the raw Set, which may be null, unlike the item's ToString, which returns an
            // empty string.
            get { return shapeCoefficientItem.Set; }
        }

        /// <summary>Description</summary>
        [XmlIgnore]
        [Browsable(false)]
        public string Description
        {
            get { return shapeCoefficientItem.Description; }
        }

        /// <summary>Value</summary>
        [XmlIgnore]
        [Browsable(false)]
        public double Value
        {
            get { return shapeCoefficientItem.Value; }
        }

        /// <summary>Status</summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool Active
        {
            // Shown under the summary Status, but the value is the item's Active flag, true or
            // false.
            get { return shapeCoefficientItem.Active; }
        }

        /// <summary>Name</summary>
        [XmlIgnore]
        [Browsable(false)]
        public string Name
        {
            // Comes from the moments object, so all custom rows built for one calculation share
            // the same Name.
            get { return shapeCoefficientWindHeelingMoments.Name; }
        }
    }
}
