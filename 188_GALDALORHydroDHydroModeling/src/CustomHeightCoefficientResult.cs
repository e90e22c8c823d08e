/*
 * Read-only row that joins one CustomHeightCoefficientItem to the wind heeling moments object it
 * belongs to. The bounds and Value are read from the item, and Name is read from the moments
 * object. No values are copied, so each getter shows the item's current state on every read.
 * XmlIgnore and Browsable(false) keep every property out of XML serialization and the property
 * grid.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    public class CustomHeightCoefficientResult
    {
        private readonly ShapeCoefficientWindHeelingMoments shapeCoefficientWindHeelingMoments;
        private readonly CustomHeightCoefficientItem customHeightCoefficientItem;

        /// <summary>
        /// Neither argument is checked for null, so a null shows up only as a
        /// NullReferenceException when a getter that uses it is read.
        /// </summary>
        public CustomHeightCoefficientResult(ShapeCoefficientWindHeelingMoments shapeCoefficientWindHeelingMoments, CustomHeightCoefficientItem customHeightCoefficientItem)
        {
            this.shapeCoefficientWindHeelingMoments = shapeCoefficientWindHeelingMoments;
            this.customHeightCoefficientItem = customHeightCoefficientItem;
        }

        /// <summary>Over</summary>
        [XmlIgnore]
        [Browsable(false)]
        public Length Over
        {
            get { return customHeightCoefficientItem.Over; }
        }

        /// <summary>Not exceeding</summary>
        [XmlIgnore]
        [Browsable(false)]
        public Length NotExceeding
        {
            get { return customHeightCoefficientItem.NotExceeding; }
        }

        /// <summary>Value</summary>
        [XmlIgnore]
        [Browsable(false)]
        public double Value
        {
            get { return customHeightCoefficientItem.Value; }
        }

        /// <summary>Name</summary>
        [XmlIgnore]
        [Browsable(false)]
        public string Name
        {
            // Name comes from the moments object, not the item, so every row built for the same
            // object shows the same Name.
            get { return shapeCoefficientWindHeelingMoments.Name; }
        }
    }
}
