using System.ComponentModel;
using System.Xml.Serialization;

using GALDALOR.Sesam.Commons.ConceptCore;

using QuantityTypes;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// Per-damage-case summary of the floating position; the fields are hidden from the property
    /// grid and left out of XML.
    /// </summary>
    public class DamageCaseSummaryResult : ResultObject
    {
        private string damageCaseName;
        /// <summary>
        /// The Draft of the (free) waterline relative to the mean waterline
        /// </summary>
        private Length? draft;
        /// <summary>
        /// The Trim of the waterline relative to the mean waterline
        /// </summary>
        private Length? trim;
        /// <summary>
        /// The Heel angle
        /// </summary>
        private Angle? heel;

        [Browsable(false)]
        [XmlIgnore]
        public string DamageCaseName
        {
            get { return damageCaseName; }
            set { damageCaseName = value; }
        }


        /// <summary>
        /// The Draft of the (free) waterline relative to the mean waterline
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Length? Draft
        {
            get { return draft; }
            set { draft = value; }
        }

        /// <summary>
        /// The Trim of the waterline relative to the mean waterline
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public Length? Trim
        {
            get { return trim; }
            set { trim = value; }
        }

        /// <summary>
        /// The Heel angle
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Angle? Heel
        {
            get { return heel; }
            set { heel = value; }
        }
    }
}
