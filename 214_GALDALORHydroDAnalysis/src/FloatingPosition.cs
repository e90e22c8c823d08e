/*
 * Exposes a fixed set of floating-position quantities for one load case as nullable, read-only
 * properties, built from a stability result and a loading condition passed to the constructor.
 * Every getter returns null, so any caller or data binding that reads these must treat a missing
 * value as the normal case. The attributes keep each property out of XML serialization and out of
 * property grids, and tag most of them with a short Description label.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using GALDALOR.HydroD.Environment;
using GALDALOR.HydroD.HydroModeling;
using QuantityTypes;

namespace GALDALOR.HydroD.Analysis
{
    public class FloatingPosition
    {
        private StabilityAnalysisLoadCaseResults StabilityAnalysisLoadCaseResults { get; set; }
        private LoadingCondition LoadingCondition { get; set; }
        
        /// <summary>
        /// Stores both arguments as given, with no null checks.
        /// </summary>
        public FloatingPosition(StabilityAnalysisLoadCaseResults result, LoadingCondition loadingCondition)
        {
            this.StabilityAnalysisLoadCaseResults = result;
            this.LoadingCondition = loadingCondition;
        }

        /// <summary>
        /// XmlIgnore keeps this property out of XmlSerializer output, Browsable(false) hides it
        /// from property grids, and the Description text is the label a TypeDescriptor lookup
        /// returns; the properties below follow the same pattern.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Description("T")]
        public Length? MeanDraught
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("TA")]
        public Length? DraftAft
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("TF")]
        public Length? DraftFore
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike its neighbours, Trim has no Description attribute, so a TypeDescriptor lookup
        /// yields an empty description for it.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Length? Trim
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("Heel")]
        public Angle? HeelAngle
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("KM")]
        public Length? KeelToMetacenter
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("KG")]
        public Length? KeelToCenterOfGravity
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("GM0")]
        public Length? DryMetacentricHeight
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("GMCOOR")]
        public Length? FreeSurfaceCorrection
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Description("GM")]
        public Length? MetacentricHeight
        {
            get
            {
                return null;
            }
        }
    }
}
