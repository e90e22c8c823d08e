using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.GALRETO;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Model
{
    /// <summary>
    /// The boundary conditions of an FE analysis: the degree-of-freedom codes of the five support sets at the model
    /// ends (as text, one code for each of Dx, Dy, Dz, Rx, Ry, Rz), the neutral axis and the end beam properties.
    /// A value left empty means its default.
    /// </summary>
    public class BoundaryConditions : WorkspaceObject
    {
        public NeutralAxes NeutralAxis;
        public EndBeamProperties EndBeamProperty;
        public Dofs IndependentAft;
        public Dofs IndependentFwd;
        public Dofs LongitudinalAft;
        public Dofs LongitudinalFwd;
        public Dofs PointCLFwd;

        /// <summary>
        /// The default vertical position of the torsional reference point, in metres (stored as text).
        /// </summary>
        [XmlAttribute]
        public string VTorsionalRefDefault = "";

        /// <summary>
        /// True while the analysis is being read or set up, so that changes made then are not taken as user edits.
        /// </summary>
        [XmlIgnore]
        public bool IsLoading { get; private set; } = true;

        public BoundaryConditions()
        {
            InitializeData();
        }

        public void SetInput(BoundaryConditions bc)
        {
            NeutralAxis = bc.NeutralAxis;
            EndBeamProperty = bc.EndBeamProperty;
            IndependentAft = bc.IndependentAft;
            IndependentFwd = bc.IndependentFwd;
            LongitudinalAft = bc.LongitudinalAft;
            LongitudinalFwd = bc.LongitudinalFwd;
            PointCLFwd = bc.PointCLFwd;
            VTorsionalRefDefault = bc.VTorsionalRefDefault;
        }

        public void SetIsLoadingValue(bool isLoading)
        {
            IsLoading = isLoading;
        }

        /// <summary>
        /// Adds the parts that a file of an older version does not hold, with empty values.
        /// </summary>
        public void InitializeData()
        {
            NeutralAxis = NeutralAxis ?? new NeutralAxes();
            EndBeamProperty = EndBeamProperty ?? new EndBeamProperties();
            IndependentAft = IndependentAft ?? new Dofs();
            IndependentFwd = IndependentFwd ?? new Dofs();
            LongitudinalAft = LongitudinalAft ?? new Dofs();
            LongitudinalFwd = LongitudinalFwd ?? new Dofs();
            PointCLFwd = PointCLFwd ?? new Dofs();
        }

        public string GetDefaultValueOfVTorsionalRef()
        {
            return VTorsionalRefDefault;
        }

        /// <summary>
        /// Sets the five support sets to the rules' codes for the cargo hold region.
        /// </summary>
        public void ResetDOFToDefault(CargoRegionEnum region)
        {
            int[][] codes = DefaultCodes(region);
            Dofs[] sets = Sets;
            for (int i = 0; i < sets.Length; i++)
                sets[i].SetCodes(codes[i]);
        }

        /// <summary>
        /// The 30 codes of the five support sets in the order IndependentAft, IndependentFwd, LongitudinalAft,
        /// LongitudinalFwd, PointCLFwd: the rules' codes for the region when asked for the defaults, else the set
        /// values, an empty one taking the rules' code.
        /// </summary>
        public string[] ReadDOFValues(bool defaults, CargoRegionEnum region)
        {
            int[][] codes = DefaultCodes(region);
            return Sets.SelectMany((set, i) => set.Codes.Select((code, j) =>
                defaults || string.IsNullOrEmpty(code) ? codes[i][j].ToString() : code)).ToArray();
        }

        private Dofs[] Sets => new[] { IndependentAft, IndependentFwd, LongitudinalAft, LongitudinalFwd, PointCLFwd };

        private static int[][] DefaultCodes(CargoRegionEnum region)
        {
            int[][] codes = Enumerable.Range(0, 5).Select(i => new int[6]).ToArray();
            GALRETOFEMCommands_BoundaryConditions.GetDefaultBoundaryConditions(region, codes[0], codes[1], codes[2], codes[3], codes[4]);
            return codes;
        }
    }

    /// <summary>
    /// The degree-of-freedom codes of one support set (0 free, 1 fixed, 2 rigidly linked), as text.
    /// </summary>
    public class Dofs
    {
        [XmlAttribute] public string Dx = "";
        [XmlAttribute] public string Dy = "";
        [XmlAttribute] public string Dz = "";
        [XmlAttribute] public string Rx = "";
        [XmlAttribute] public string Ry = "";
        [XmlAttribute] public string Rz = "";

        internal string[] Codes => new[] { Dx, Dy, Dz, Rx, Ry, Rz };

        internal void SetCodes(int[] codes)
        {
            Dx = codes[0].ToString();
            Dy = codes[1].ToString();
            Dz = codes[2].ToString();
            Rx = codes[3].ToString();
            Ry = codes[4].ToString();
            Rz = codes[5].ToString();
        }
    }

    /// <summary>
    /// The neutral axis position (y, z in metres) given by the user, and its default.
    /// </summary>
    public class NeutralAxes
    {
        [XmlAttribute] public string y = "";
        [XmlAttribute] public string z = "";
        [XmlAttribute] public string yDefault = "";
        [XmlAttribute] public string zDefault = "";
    }

    /// <summary>
    /// The moment of inertia and area of the end beams given by the user, and their defaults.
    /// </summary>
    public class EndBeamProperties
    {
        [XmlAttribute] public string MoI = "";
        [XmlAttribute] public string Area = "";
        [XmlAttribute] public string MoIDefault = "";
        [XmlAttribute] public string AreaDefault = "";
    }
}
