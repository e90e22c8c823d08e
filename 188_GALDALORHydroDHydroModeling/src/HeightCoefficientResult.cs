/*
 * Read-only row that joins a plain HeightCoefficientItem to its wind heeling moments object. Over,
 * NotExceeding and Value are read from the item on each access, and Name is read from the moments
 * object. The item has ordinary auto-properties, so an assignment to it after construction shows
 * in this row. Both references are kept as given, with no null check.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    public class HeightCoefficientResult
    {
        private readonly ShapeCoefficientWindHeelingMoments shapeCoefficientWindHeelingMoments;
        private readonly HeightCoefficientItem heightCoefficientItem;

        public HeightCoefficientResult(ShapeCoefficientWindHeelingMoments shapeCoefficientWindHeelingMoments, HeightCoefficientItem heightCoefficientItem)
        {
            this.shapeCoefficientWindHeelingMoments = shapeCoefficientWindHeelingMoments;
            this.heightCoefficientItem = heightCoefficientItem;
        }

        /// <summary>Over</summary>
        [XmlIgnore]
        [Browsable(false)]
        public Length Over
        {
            // Reads the item's current bound, so a changed Over on the shared item appears here at
            // once.
            get { return heightCoefficientItem.Over; }
        }

        /// <summary>Not exceeding</summary>
        [XmlIgnore]
        [Browsable(false)]
        public Length NotExceeding
        {
            get { return heightCoefficientItem.NotExceeding; }
        }

        /// <summary>Value</summary>
        [XmlIgnore]
        [Browsable(false)]
        public double Value
        {
            get { return heightCoefficientItem.Value; }
        }

        /// <summary>Name</summary>
        [XmlIgnore]
        [Browsable(false)]
        public string Name
        {
            // Shared by all rows built from one moments object, which lets rows be grouped by the
            // calculation they came from.
            get { return shapeCoefficientWindHeelingMoments.Name; }
        }
    }
}
