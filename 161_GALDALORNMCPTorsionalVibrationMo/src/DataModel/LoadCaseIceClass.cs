/*
 * Holds the ice excitation settings of a load case: the Cq coefficient, the Alphai angle, the
 * selected pattern index, the Tmax method text and shared ice data. Two read-only properties
 * derive values from the stored index and method strings. The data paths and TmaxbollardSpeed are
 * XmlIgnore, so they are not stored with the model.
 */
namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    using GALDALOR.Brix.Units;
    using GALDALOR.NMCP.Common.Core;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;

    public class LoadCaseIceClass
    {
        public LoadCaseIceClass()
        {
            this.Cq = 0.0;
            this.Alphai = new Angle(0.0);
            this.IceExcitationPatternIndex = 0;
            this.TmaxMethods = "Use excitation coefficient table - Qmax is constant";
            this.IceCommonDataLC = new IceCommonData();
        }

        public IceCommonData IceCommonDataLC { get; set; }

        public double Cq { get; set; }

        public Angle Alphai { get; set; }

        public bool HasTenSpeedRatios
        {
            get
            {
                // Exact string matches: three of the method texts give true, while the default
                // "Qmax is constant" text and any other value give false.
                if ((this.TmaxMethods == "Qmax is corrected according to propeller law (n^2)") || (this.TmaxMethods == "Use DFT directly - Qmax changes") || (this.TmaxMethods == "Use excitation coefficient table - Qmax changes"))
                {
                    return true;
                }
                return false;
            }
        }

        public int IceExcitationPatternIndex { get; set; }

        public string TmaxMethods { get; set; }

        public string IceExcitationPattern
        {
            get
            {
                // Indices 1 to 4 map to "Case 1" through "Case 4"; the default 0 and any other
                // number give "No Case".
                if (this.IceExcitationPatternIndex == 1)
                {
                    return "Case 1";
                }
                if (this.IceExcitationPatternIndex == 2)
                {
                    return "Case 2";
                }
                if (this.IceExcitationPatternIndex == 3)
                {
                    return "Case 3";
                }
                if (this.IceExcitationPatternIndex == 4)
                {
                    return "Case 4";
                }
                return "No Case";
            }
        }

        [XmlIgnore]
        public string IceExcitationDataPath { get; set; }

        [XmlIgnore]
        public string IceExcitationDataPathWordAdaptedSi { get; set; }

        [XmlIgnore]
        public string IceExcitationDataPathWordAdaptedUs { get; set; }

        [XmlIgnore]
        public double TmaxbollardSpeed { get; set; }
    }
}
