/*
 * Holds a stiffener's scantling and section properties for two hot spots, with HotSpot (1 or 2)
 * choosing the slot that most properties read and write. Thickness and section properties use
 * four-slot arrays, where slots 0–1 serve hot spots 1 and 2 while UseGross is false and slots 2–3
 * serve them while it is true, the offset being grossfactor. Geometry values such as b_eff, x_e,
 * x, l_bdg and UnitWarping, plus EndConnID and IsMirrored, use two slots and ignore UseGross.
 * Callers therefore set HotSpot, and UseGross where it matters, before touching any indexed
 * property.
 */
namespace GALDALOR.Nauticus.Hull.FatigueComponent
{
    using GALDALOR.Nauticus.Hull.CrossSection;

    public class FatigueStiffener : MAnalysisObject
    {
        /// <summary>
        /// One-based; the default of 0 makes every indexed property throw IndexOutOfRangeException
        /// until HotSpot is set to 1 or 2.
        /// </summary>
        public int HotSpot { get; set; }


        /// <summary>
        /// Setting this switches every four-slot property to the other half of its array, so one
        /// object keeps both sets side by side.
        /// </summary>
        public bool UseGross
        {
            get => _useGross;
            set
            {
                if (value == true)
                {
                    grossfactor = 2;
                    _useGross = value;
                }
                else
                {
                    grossfactor = 0;
                    _useGross = value;
                }
            }
        }



        private bool _useGross;
        /// <summary>
        /// Starts at 0, so before UseGross is ever set the four-slot properties use slots 0 and 1.
        /// </summary>
        private int grossfactor;


        /// <summary>
        /// A plain field, unaffected by HotSpot or UseGross.
        /// </summary>
        public double BruttoPlateThickness;
        private double[] _tC_plate = new double[4];
        private double[] _tC_web = new double[4];
        private double[] _tC_flange = new double[4];
        private double[] _tw_net50 = new double[4];
        private double[] _tf_net50 = new double[4];
        private double[] _b_eff = new double[2];
        private double[] _l_bdg = new double[2];
        private double[] _x_e = new double[2];
        private double[] _x = new double[2];
        private double[] _momentOfInertia = new double[4];
        private double[] _neutralAxis = new double[4];
        private double[] _distanceFromNeutralAxisToFlange = new double[4];
        private double[] _sectionModulus = new double[4];
        private double[] _Z_net_fullPlateBreadth = new double[4];
        private double[] _unitWarping = new double[2];

        /// <summary>
        /// Indexed by HotSpot - 1 only, so each hot spot keeps exactly one value here.
        /// </summary>
        private int[] _endConnID = new int[2];
        private bool[] _isMirrored = new bool[2];


        public int EndConnID
        {
            get => _endConnID[HotSpot - 1]; set => _endConnID[HotSpot - 1] = value;
        }

        public bool IsMirrored
        {
            get => _isMirrored[HotSpot - 1]; set => _isMirrored[HotSpot - 1] = value;
        }
        public double tC_plate
        {
            // Example: with HotSpot 2 and UseGross true the index is 2 - 1 + 2 = 3, the last slot.
            get => _tC_plate[HotSpot - 1 + grossfactor]; set => _tC_plate[HotSpot - 1 + grossfactor] = value;
        }

        public double tC_web
        {
            get => _tC_web[HotSpot - 1 + grossfactor]; set => _tC_web[HotSpot - 1 + grossfactor] = value;
        }
        public double tC_flange
        {
            get => _tC_flange[HotSpot - 1 + grossfactor]; set => _tC_flange[HotSpot - 1 + grossfactor] = value;
        }
        public double tw_net50
        {
            get => _tw_net50[HotSpot - 1 + grossfactor]; set => _tw_net50[HotSpot - 1 + grossfactor] = value;
        }
        public double tf_net50
        {
            get => _tf_net50[HotSpot - 1 + grossfactor]; set => _tf_net50[HotSpot - 1 + grossfactor] = value;
        }
        public double b_eff
        {
            // Index is HotSpot - 1 regardless of UseGross, so the same value is seen in both
            // modes.
            get => _b_eff[HotSpot - 1]; set => _b_eff[HotSpot - 1] = value;
        }
        public double x_e
        {
            get => _x_e[HotSpot - 1]; set => _x_e[HotSpot - 1] = value;
        }
        public double x
        {
            get => _x[HotSpot - 1]; set => _x[HotSpot - 1] = value;
        }
        public double l_bdg
        {
            get => _l_bdg[HotSpot - 1]; set => _l_bdg[HotSpot - 1] = value;
        }
        public double MomentOfInertia
        {
            get => _momentOfInertia[HotSpot - 1 + grossfactor]; set => _momentOfInertia[HotSpot - 1 + grossfactor] = value;
        }

        public double NeutralAxis
        {
            get => _neutralAxis[HotSpot - 1 + grossfactor]; set => _neutralAxis[HotSpot - 1 + grossfactor] = value;
        }
        public double DistanceFromNutralAxisToFlange
        {
            get => _distanceFromNeutralAxisToFlange[HotSpot - 1 + grossfactor]; set => _distanceFromNeutralAxisToFlange[HotSpot - 1 + grossfactor] = value;
        }
        public double SectionModulus
        {
            get => _sectionModulus[HotSpot - 1 + grossfactor]; set => _sectionModulus[HotSpot - 1 + grossfactor] = value;
        }
        public double Z_net_fullPlateBreadth
        {
            get => _Z_net_fullPlateBreadth[HotSpot - 1 + grossfactor]; set => _Z_net_fullPlateBreadth[HotSpot - 1 + grossfactor] = value;
        }
        public double UnitWarping
        {
            get => _unitWarping[HotSpot - 1]; set => _unitWarping[HotSpot - 1] = value;
        }


        /// <summary>
        /// Read-only views of fixed slots that ignore HotSpot: slot 0 is what the indexed property
        /// stores when HotSpot is 1, slot 1 when HotSpot is 2.
        /// </summary>
        public double x_eAft { get => _x_e[0]; }
        public double x_eFwd { get => _x_e[1]; }
        public double l_bdgAft { get => _l_bdg[0]; }
        public double l_bdgFwd { get => _l_bdg[1]; }
        /// <summary>
        /// These follow UseGross but not HotSpot: w1 and MomentOfInertia1 read hot spot 1's slot
        /// and w2 and MomentOfInertia2 hot spot 2's, within the currently selected half.
        /// </summary>
        public double w1 { get => _sectionModulus[grossfactor]; }
        public double w2 { get => _sectionModulus[1 + grossfactor]; }
        public double MomentOfInertia1 { get => _momentOfInertia[grossfactor]; }
        public double MomentOfInertia2 { get => _momentOfInertia[1 + grossfactor]; }

    }
}
