using GALDALOR.Brix.Units;
using System.Xml.Serialization;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    /// <summary>
    /// The input names the report writer groups its warnings by: the propeller diameter as Dp,
    /// the spindle arms and the root section radius ratio as entered (in metres and as a ratio).
    /// </summary>
    public partial class DataModel
    {
        [XmlIgnore]
        public Length Dp => PropellerDiameter;

        [XmlIgnore]
        public double RSFfFacade
        {
            get { return RSFf.ConvertTo(Length.Meter); }
            set { RSFf = value * Length.Meter; }
        }

        [XmlIgnore]
        public double RSFbFacade
        {
            get { return RSFb.ConvertTo(Length.Meter); }
            set { RSFb = value * Length.Meter; }
        }

        [XmlIgnore]
        public double RSFexFacade
        {
            get { return RSFex.ConvertTo(Length.Meter); }
            set { RSFex = value * Length.Meter; }
        }

        /// <summary>
        /// The propeller terminal (cylindrical root section) radius over the propeller radius, r/Rp.
        /// </summary>
        [XmlIgnore]
        public double PropellerDiamterRatio => PropellerDiameter.Amount > 0 ? 2.0 * RcylrootSection.Amount / PropellerDiameter.Amount : 0.0;
    }
}
