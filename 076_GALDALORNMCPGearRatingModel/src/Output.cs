/*
 * Holds fixed surface hardness ranges per material type and checks a hardness value against them.
 * It also defines the Output container that collects all gear rating results. Output holds general
 * scalars, two-element per-gear arrays and S-N chart axes, plus a list of LoadCaseResult entries
 * that every constructor pre-fills with ten items. Those entries are read by a 1-based index. The
 * whole object is written to and read from files or streams through DataFormatter. Reset empties
 * the load case list and re-zeroes the depth arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.NMCP.Common.Core;
using System.IO;
using System.Xml.Serialization;

namespace GALDALOR.NMCP.GearRating.Model
{
    /// <summary>
    /// Each instance pairs one material type with an inclusive minimum and maximum surface hardness
    /// and the unit those limits are given in.
    /// </summary>
    public class SurfaceHardnessRangesObbebex
    {
        /// <summary>
        /// Static table with eight entries. The case-hardened types use 58 to 63 HRC, and the
        /// nitrided and induction-hardened types use Vickers (HV) limits. Lookup takes the first
        /// match, so if a material type were listed twice, only its earlier entry would ever be
        /// used.
        /// </summary>
        private static readonly IList<SurfaceHardnessRangesObbebex> List = new List<SurfaceHardnessRangesObbebex>
        {
            new SurfaceHardnessRangesObbebex{MaterialTypeObbebex = MaterialType.CaseHardenedHighGrade,
                MaxHardness = 63, MinHardness = 58, Unit = "HRC"},
             new SurfaceHardnessRangesObbebex{MaterialTypeObbebex = MaterialType.CaseHardenedApprovedProcess,
                MaxHardness = 63, MinHardness = 58, Unit = "HRC"},
            new SurfaceHardnessRangesObbebex{MaterialTypeObbebex = MaterialType.CaseHardenedCrNiGenerally,
                MaxHardness = 63, MinHardness = 58, Unit = "HRC"},
            new SurfaceHardnessRangesObbebex{MaterialTypeObbebex = MaterialType.CaseHardenedMnCrGenerally,
                MaxHardness = 63, MinHardness = 58, Unit = "HRC"},
             new SurfaceHardnessRangesObbebex{MaterialTypeObbebex = MaterialType.GasNitridedApprovedGrade,
                MaxHardness = 800, MinHardness = 700, Unit = "HV"},
            new SurfaceHardnessRangesObbebex{MaterialTypeObbebex = MaterialType.BathOrGasNitrided,
                MaxHardness = 700, MinHardness = 500, Unit = "HV"},
             new SurfaceHardnessRangesObbebex{MaterialTypeObbebex = MaterialType.InductionHardenedRoot,
                MaxHardness = 650, MinHardness = 500, Unit = "HV"},
            new SurfaceHardnessRangesObbebex{MaterialTypeObbebex = MaterialType.InductionHardenedFlank,
                MaxHardness = 650, MinHardness = 500, Unit = "HV"},
        };

        public MaterialType MaterialTypeObbebex { get; set; }

        public double MinHardness { get; set; }

        public double MaxHardness { get; set; }

        public string Unit { get; set; }

        /// <summary>
        /// Returns the first table entry whose material type matches. It returns null for any
        /// material type that has no entry, and IsOutOfRange treats that as "not out of range".
        /// </summary>
        private static SurfaceHardnessRangesObbebex GetSurfaceHardnessRange(MaterialType materialType)
        {
            return List.FirstOrDefault(m => m.MaterialTypeObbebex == materialType);
        }

        /// <summary>
        /// Returns true and fills the message only when the material has a range and the hardness
        /// lies outside it. Materials without a range always give false and an empty message. The
        /// hardness must already be in the range's unit, because no conversion between HRC and HV
        /// is done.
        /// </summary>
        public static bool IsOutOfRange(MaterialType materialType, double hardness, StressType type, out string message)
        {
            // The out parameter must be assigned on every path, including the early no-range path,
            // so it starts empty.
            message = string.Empty;
            var range = GetSurfaceHardnessRange(materialType);
            if (range != null)
            {
                var min = range.MinHardness;
                var max = range.MaxHardness;
                var unit = range.Unit;
                // This generic label stays when the stress type is neither Contact nor Bending.
                var tip = "Surface hardness";
                if (type == StressType.Contact)
                {
                    tip = "Minimum flank surface hardness";
                }

                // The two checks are separate ifs, but a type cannot equal both values, so at most
                // one of them replaces the default label.
                if (type == StressType.Bending)
                {
                    tip = "Minimum fillet surface hardness";
                }

                // Bounds are inclusive. For example, CaseHardenedHighGrade with 57 gives 57 < 58,
                // so the method returns true, while 58 or 63 return false. For Contact the message
                // becomes "Minimum flank surface hardness is out of range [58,63]HRC!".
                if (hardness > max || hardness < min)
                {
                    // The message ends with a CRLF so several messages can be appended one per
                    // line.
                    message = string.Concat(tip, $" is out of range [{min},{max}]{unit}!\r\n");
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// XmlRoot fixes the root element name "Output" with no namespace. Saving and loading
    /// themselves go through DataFormatter, with ModelType set to "Output".
    /// </summary>
    [XmlRoot("Output", Namespace="", IsNullable = false)]
    [Serializable]
    public class Output
    {
        //Load Case Result 
        public double XcorrFlIceClassSimple;
        public double RoRedFlIceClassSimple;
        public double Ro2FlIceClassSimple;
        public double Ro1FlIceClassSimple;
        public double XgammaFlIceClassSimple;
        public double GammaFlIceClassSimple;
        public double Cae1IceClassSimple;
        public double Cae2IceClassSimple;

        public double GammaAIceClassSimple;
        public double GammaApIceClassSimple;
        public double GammaBIceClassSimple;
        public double GammaBpIceClassSimple;
        public double GammaDIceClassSimple;
        public double GammaDpIceClassSimple;
        public double GammaEIceClassSimple;
        public double GammaEpIceClassSimple;
        public double GammaFIceClassSimple;
        public double GammaGIceClassSimple;
        public double GammaMIceClassSimple;
        public double GammaHIceClassSimple;
        public double GammaIIceClassSimple;

        //
        //General Output Data
        //
        public double Rho_rel { get; set; }
        public double Rz10 { get; set; }
        public double Epsilon_Alfa { get; set; }
        public bool IsCylGear { get; set; }
        public bool IsISO10300 { get; set; }
        public bool IsISO6336 { get; set; }
        public double CentreDistance_a { get; set; }
        public double M_t_OuterEnd { get; set; }
        public double Alfa_t { get; set; }
        public double Alfa_tw { get; set; }
        public double Beta_b { get; set; }
        public double M_t_TransvMod { get; set; }
        public double CommonToothHeight_y { get; set; }
        public double Rho_C { get; set; }
        public double Epsilon_Beta { get; set; }
        public double Epsilon_Gamma { get; set; }
        public double C_B_param { get; set; }
        public double Z_H_factor { get; set; }
        public double Z_E_factor { get; set; }
        public double Z_epsilon_factor { get; set; }
        public double Z_beta_factor { get; set; }
        public double Z_M_factor { get; set; }
        public double Z_K_factor { get; set; }

        //Depth data
        public double[,] SumD = new double[2, 2];  //ensure all data zero at first
        public double[,] Sact = new double[5, 2];
        public int[,] Imess = new int[2, 2];
        public double[,] DratioH = new double[10, 2];
        public double[,] DratioF = new double[10, 2];

        /// <summary>
        /// Hardening depth limits, with one entry in each two-element array per gear.
        /// </summary>
        public double[] CHD_H_Opt = new double[2];
        public double[] CHD_F_Opt_Max = new double[2];
        public double[] CHD_F_Opt_Min = new double[2];
        public double[] CHD_Max = new double[2];
        public double[] CHD_Min = new double[2];
        public double[] NHD_Max = new double[2];
        public double[] NHD_Min = new double[2];
        /// <summary>
        /// Material classification flags per gear, two entries each, that are false until set.
        /// </summary>
        public bool[] IsIsoSurfaceHardenedMaterialNotIncludeFlameOrInductionHardened = new bool[2];
        public bool[] IsIsoCarburizedAndHardenedGears = new bool[2];
        public bool[] IsIsoNitridedGears = new bool[2];
        public bool[] UndercutExist = new bool[2];

        //All data for one calculation set of all blocks
        public double[] ToothHeight = new double[2];
        public double[] GetReferenceDia_d = new double[2];
        public double[] WorkingPitchDia_d_w = new double[2];
        public double[] BaseDia_d_b = new double[2];
        public double[] Spur_z_n = new double[2];

        public double[] Bev_d_m = new double[2];
        public double[] PitchDiaOuter = new double[2];
        public double[] Bev_d_va = new double[2];
        public double[] Bev_z_v = new double[2];
        public double[] D_soi = new double[2];

        //For checking the profile form
        public bool[] IsCaseHardened = new bool[2];
        public bool[] ActiveFlankOk = new bool[2];
        public double[] EquTipRelief_C_aeq = new double[2];
        public double[] S_an = new double[2];
        public double[] S_Fn_value = new double[2];
        public double[] GetRho_F = new double[2];
        
        public double[] H_Fe_value = new double[2];
        public double[] Q_s_value = new double[2];

        //Material and Allowable Contact and Bending Stress numbers
        public double[] SigmaHlim = new double[2];
        public double[] Sigma_H103 = new double[2];
        public double[] Sigma_H105 = new double[2];
        public double[] SigmaFE = new double[2];
        public double[] SigmaFst = new double[2];
        public double[] Y_N10_factor = new double[2];
        public double[] E_param = new double[2];
        public double[] Theta_param = new double[2];
        public double[] Z_BD_factor = new double[2];
        public double[] Z_L_factor = new double[2];
        public double[] Z_R_factor = new double[2];
        public double[] Y_S_factor = new double[2];
        public double[] Y_B_factor = new double[2];
        public double[] Y_C_factor = new double[2];
        public double[] ContactStressFactorZ_N10 = new double[2];
        public double[] DefaultZnStaticIso = new double[2];
        public double[] DefaultZn1E7Iso = new double[2];
        public double[] DefaultYnStaticIso = new double[2];

        /// <summary>
        /// The list starts empty and is filled with ten entries by InitializeLoadCaseResults in
        /// both constructors.
        /// </summary>
        private List<LoadCaseResult> _loadCaseResults = new List<LoadCaseResult>();

        /// <summary>
        /// Backing arrays for the IceDamageRatio properties, two entries each.
        /// </summary>
        private double[] _iceDamageRatioContactStress = new double[2];
        private double[] _iceDamageRatioToothRootStress = new double[2];

        /// <summary>
        /// Default S-N chart x-axis points in load cycles, the same for both rows: 0, 1e3, 1e5, 5e7
        /// and 1e10. The five columns match the five columns that the int constructor gives
        /// YaxesPointsForContactStressSn.
        /// </summary>
        private double[,] _xaxesPointsForContactStressSn = {
                                                            { 0, 1000.0, 100000.0, 50000000.0,10000000000.0 },
                                                            { 0, 1000.0, 100000.0,50000000.0,10000000000.0}
                                                       };

        /// <summary>
        /// Tooth root x-axis points, with four columns per row (0, 1000, 3e6, 1e10), matching the
        /// [2,4] y-axis array.
        /// </summary>
        private double[,] _xaxesPointsForToothRootSn = {
                                                             { 0, 1000,3000000.0,10000000000.0 },
                                                             { 0, 1000,3000000.0,10000000000.0 }
                                                       };

        /// <summary>
        /// Leaves all Y-axis arrays and XaxesPointsForActualStress null. Only the int constructor
        /// or a setter allocates them.
        /// </summary>
        public Output()
        {
			InitializeLoadCaseResults();
        }

        /// <summary>
        /// Each load block takes two columns in the actual-stress chart arrays. For example, 3
        /// blocks gives arrays of [2,6]. The Sn y-axis arrays get fixed widths that match the
        /// default x-axis points.
        /// </summary>
        public Output(int loadBlockNumbers)
        {
            YaxesPointsForToothRootSn = new double[2, 4];
            YaxesPointsForContactStressSn = new double[2, 5];
            YaxesPointsForToothRoot = new double[2, 2 * loadBlockNumbers];
            YaxesPointsForContactStress = new double[2, 2 * loadBlockNumbers];
            XaxesPointsForActualStress = new double[2, 2 * loadBlockNumbers];

			InitializeLoadCaseResults();
        }

        /// <summary>
        /// Adds ten results, each with its own new pinion and wheel DrivingMemberResult, so code
        /// can write member results without null checks. Each call appends another ten, which is
        /// why only the constructors call it.
        /// </summary>
        private void InitializeLoadCaseResults()
        {
			for (int i = 1; i <= 10; i++)
			{
				_loadCaseResults.Add(new LoadCaseResult { PinionResults = new DrivingMemberResult(), WheelResults = new DrivingMemberResult() });
			}
        }

        /// <summary>
        /// The setter replaces the whole list. A null list makes GetLoadCaseResult return null
        /// instead of throwing.
        /// </summary>
        public List<LoadCaseResult> LoadCaseResults
        {
            get { return _loadCaseResults; }
            set { _loadCaseResults = value; }
        }

        /// <summary>
        /// The index is 1-based: idx 1 returns element 0, and idx 10 returns element 9 of the
        /// default list. With ten entries, idx 11 gives null because 10 &gt;= 11 is false. After
        /// Reset, Count is 0, so every positive idx returns null.
        /// </summary>
        public LoadCaseResult GetLoadCaseResult(int idx)
        {
            if (LoadCaseResults != null && LoadCaseResults.Count >= idx)
            {
                return LoadCaseResults[idx - 1];
            }

            return null;
        }

        /// <summary>
        /// Selects the simplified ice class path whose results are stored in the IceClassSimple
        /// members.
        /// </summary>
        public bool BeSimplifiedWithIceClass { get; set; }

        //Load Case Result 
        public double SafetyFactorScuffingIceClassSimple { get; set; }
        public double ThetaSIceClassSimple { get; set; }
        public double ThetaMbIceClassSimple { get; set; }
        public double ThetaBIceClassSimple { get; set; }

        public int GetScuffingCategoryIceClassSimple { get; set; }
        public double Scu_XsIceClassSimple { get; set; }

        public double Scu_NyOilIceClassSimple { get; set; }
        public double Scu_EtaOilIceClassSimple { get; set; }
        public double Scu_RaIceClassSimple { get; set; }
        public double Scu_VsumCIceClassSimple { get; set; }
        public double Scu_RoRedCIceClassSimple { get; set; }

        public double[] ThetaflmaxIceClassSimple = new double[2];
        public double[] ThetaflAveIceClassSimple = new double[2];
        public double[] Scu_MyIceClassSimple = new double[2];
        public double[] WbtIceClassSimple = new double[2];
        public double[] CeffSIceClassSimple = new double[2];
        public bool[] AdequateProfileModificationPinionIceClassSimple = new bool[2];
        public bool[] AdequateProfileModificationWheelIceClassSimple = new bool[2];

        public double[] KhBetaIceClassSimple = new double[2];
        public double[] KhAlfaIceClassSimple = new double[2];
        public double[] KvSIceClassSimple = new double[2];

        public double[] SigmaHIceClassSimple = new double[2];
        public double[] SigmaFIceClassSimple = new double[2];
        public double[] SigmaHPermissibleIceClassSimple = new double[2];
        public double[] SigmaFPermissibleIceClassSimple = new double[2];
        public double[] SigmaFP3E6IceClassSimple = new double[2];
        public double[] SigmaFPstIceClassSimple = new double[2];
        public double[] SafetyFactorHIceClassSimple = new double[2];
        public double[] SafetyFactorFIceClassSimple = new double[2];
        public double[] SafetyFactorSubsurfIceClassSimple = new double[2];
        public double[] DamageRatioHIceClassSimple = new double[2];
        public double[] DamageRatioFIceClassSimple = new double[2];
        public double[] YnFactorIceClassSimple = new double[2];
        public double[] ZnFactorIceClassSimple = new double[2];
        /// <summary>
        /// Display flags, two entries each, that choose which set of per-gear results is shown.
        /// </summary>
        public bool[] ShowOneSetOfResults = new bool[2];
        public bool[] ShowWorstContactResults = new bool[2];
        public bool[] ShowWorstRootResults = new bool[2];
        public bool ShowSimplifiedIceClassResult { get; set; }

        public bool ShowSimplifiedResult { get; set; }

        /// <summary>
        /// Single values for the pinion and the wheel, held as separate properties rather than as
        /// two-element arrays.
        /// </summary>
        public double MdrContactStressPinion { get; set; }
        public double MdrToothRootStressPinion { get; set; }
        public double MdrContactStressWheel { get; set; }
        public double MdrToothRootStressWheel { get; set; }

        /// <summary>
        /// The setter replaces the whole two-element array rather than copying values into it.
        /// </summary>
        public double[] IceDamageRatioContactStress
        {
            set { _iceDamageRatioContactStress = value; }
            get { return _iceDamageRatioContactStress; }
        }
        public double[] IceDamageRatioToothRootStress
        {
            set { _iceDamageRatioToothRootStress = value; }
            get { return _iceDamageRatioToothRootStress; }
        }

        public double SafetyFactorScuffing { get; set; }

        /// <summary>
        /// Hardness depth results of the simplified ice class path. They mirror the Del arrays of
        /// LoadCaseResult.
        /// </summary>
        public double[] Del550IceClassSimple = new double[2];
        public double[] Del400IceClassSimple = new double[2];
        public double[] Del300IceClassSimple = new double[2];
        public double[] DelHVsurfIceClassSimple = new double[2];
        public double[] DelHVminIceClassSimple = new double[2];
        public double[] SHSubsurfSimple = new double[2];
        public bool[] ShowOneSetOfResultsSubsurf = new bool[2];
        /// <summary>
        /// A 2x2 flag grid, unlike the other display flags, which are one-dimensional.
        /// </summary>
        public bool[,] ShowWorstCaseResultsSubsurf = new bool[2, 2];

        /// <summary>
        /// Starts with the preset cycle counts. Assigning replaces the whole matrix, so a new value
        /// should keep two rows.
        /// </summary>
        public double[,] XaxesPointsForContactStressSn
        {
            set { _xaxesPointsForContactStressSn = value; }
            get { return _xaxesPointsForContactStressSn; }
        }

        public double[,] XaxesPointsForToothRootSn
        {
            set { _xaxesPointsForToothRootSn = value; }
            get { return _xaxesPointsForToothRootSn; }
        }

        /// <summary>
        /// These stay null until the int constructor runs or a caller assigns them, so readers of
        /// an object from the parameterless constructor must check for null.
        /// </summary>
        public double[,] YaxesPointsForContactStressSn { get; set; }

        public double[,] YaxesPointsForToothRootSn { get; set; }

        public double[,] XaxesPointsForActualStress { get; set; }

        public double[,] YaxesPointsForContactStress { get; set; }

        public double[,] YaxesPointsForToothRoot { get; set; }

        /// <summary>
        /// Leaves the load case list with zero entries rather than ten, and gives the five depth
        /// arrays fresh zero values. Every other field and array keeps its current value.
        /// </summary>
        public void Reset()
        {
            LoadCaseResults.Clear();
            SumD = new double[2, 2];  //ensure all data zero at first
            Sact = new double[5, 2];
            Imess = new int[2, 2];
            DratioH = new double[10, 2];
            DratioF = new double[10, 2];

        }

        //DRM Fatigue Check
        public double Y_epsilon_factor { get; set; }

        //
        //Load data from output file
        //
        public bool Load(string file)
        {
            try
            {
                var fileStream = File.Open(file, FileMode.Open);
                LoadFromStream(fileStream);
                fileStream.Close();
                return true;
            }
            catch (Exception)
            {
                Reset();
            }
            return false;
        }

        /// <summary>
        /// DataFormatter fills this existing instance in place and does not return a new one. The
        /// stream is closed here after reading, so callers cannot reuse it. A null stream leaves
        /// the object unchanged and returns false.
        /// </summary>
        public bool LoadFromStream(Stream stream)
        {
           if(stream!=null)
           {
               var df = new DataFormatter();
               df.Deserialize(stream, this);
               stream.Close();
                return true;
            }
            return false;
        }

        #region Save Input
        /// <summary>
        /// Writes through the StreamWriter's underlying stream. It returns false on every completed
        /// path, so problems show up only as exceptions, and those are not caught.
        /// </summary>
        public bool Save(string file)
        {
            var df = new DataFormatter();
            var sw = new StreamWriter(file);
            df.ModelType = "Output";
            df.Serialize(sw.BaseStream, this);
            sw.Close();
            return false;
        }

        /// <summary>
        /// The caller owns the returned MemoryStream and is responsible for disposing of it.
        /// Nothing here resets its position after writing.
        /// </summary>
        public Stream SaveToStream()
        {
            var df = new DataFormatter();
            var memoryStream = new MemoryStream();
            df.ModelType = "Output";
            df.Serialize(memoryStream, this);
            return memoryStream;
        }
        #endregion
    }
    #region Create load cate result data array

    /// <summary>
    /// Results of a single load case, with two-element arrays per gear, scalars shared by the pair,
    /// and separate pinion and wheel member results.
    /// </summary>
    [Serializable]
    public class LoadCaseResult
    {
        public double[] Y_BS_factor = new double[2];

        public double[] ThetaflmaxNormal = new double[2];
        public double[] ThetaflAveNormal = new double[2];

        //Adequate tooth profile modification
        public double[] Scu_My = new double[2];
        public double[] Wbt = new double[2];
        public double[] CeffS = new double[2];
        public bool[] AdequateProfileModificationPinion = new bool[2];
        public bool[] AdequateProfileModificationWheel = new bool[2];
        public double[] KhBeta = new double[2];
        public double[] KhAlfaScufing = new double[2];
        public double KhAlfa { get; set; }
        public double KfAlfa { get; set; }
        public double[] KvS = new double[2];
        public double F_t_TangentLoad { get; set; }
        public double F_bt_TangBaseLoad { get; set; }
        public double F_n { get; set; }
        public double F_r_RadialForce { get; set; }
        public double F_a_AxialForce { get; set; }

        public double LinRefSpeed_v { get; set; }
        public double LinPitchSpeed_v { get; set; }

        public double nE1_speed { get; set; }
        public double Y_Beta_factor { get; set; }
        public bool K_v_Simple { get; set; }
        public bool Bev_Forces { get; set; }

        /// <summary>
        /// These public arrays have a fixed length of 100 no matter how many points a calculation
        /// actually uses.
        /// </summary>
        public double[] _gammaY = new double[100];
        public double[] _Xgamma = new double[100];
        public double[] _flash = new double[100];

        public double C_R_param { get; set; }
        public double L_bm { get; set; }

        public double Z_LS_factor { get; set; }
        public double Y_LS_factor { get; set; }
        public double Epsilon_Beta { get; set; }
        public double Epsilon_Gamma { get; set; }

        /// <summary>
        /// Axial, radial and tilting values are each kept as four separate properties with the
        /// suffixes 11, 12, 21 and 22.
        /// </summary>
        public double Faxial11 { get; set; }
        public double Faxial12 { get; set; }
        public double Faxial21 { get; set; }
        public double Faxial22 { get; set; }

        public double Fradial11 { get; set; }
        public double Fradial12 { get; set; }
        public double Fradial21 { get; set; }
        public double Fradial22 { get; set; }

        public double Tiltm11 { get; set; }
        public double Tiltm12 { get; set; }
        public double Tiltm21 { get; set; }
        public double Tiltm22 { get; set; }

        //
        // Scuffing Factors for Normal Mode
        //
        public double SafetyFactorScuffingNormal { get; set; }
        public double ThetaSNormal { get; set; }
        public double ThetaMbNormal { get; set; }
        public double ThetaBNormal { get; set; }
        public int GetScuffingCategory { get; set; }
        public double Scu_Xs { get; set; }
        public double Scu_NyOil { get; set; }
        public double Scu_EtaOil { get; set; }
        public double Scu_Ra { get; set; }
        public double Scu_VsumC { get; set; }
        public double Scu_RoRedC { get; set; }

        //
        //  Load Case Result 
        //
        public double XcorrFl;
        public double RoRedFl;
        public double Ro2Fl;
        public double Ro1Fl;
        public double XgammaFl;
        public double GammaFl;
        public double Cae1;
        public double Cae2;


        /// <summary>
        /// Output.InitializeLoadCaseResults sets these, but a LoadCaseResult created directly
        /// leaves both null.
        /// </summary>
        public DrivingMemberResult PinionResults { get; set; }
        public DrivingMemberResult WheelResults { get; set; }

        public bool IsOutTheLimitDepthTo550Hv { get; set; }

        //Depth
        public double[] Del550 = new double[2];
        public double[] Del400 = new double[2];
        public double[] Del300 = new double[2];
        public double[] DelHVsurf = new double[2];
        public double[] DelHVmin = new double[2];

        /// <summary>
        /// Per-load-case counterparts of the GammaIceClassSimple fields on Output.
        /// </summary>
        public double GammaA;
        public double GammaAp;
        public double GammaB;
        public double GammaBp;
        public double GammaD;
        public double GammaDp;
        public double GammaE;
        public double GammaEp;
        public double GammaF;
        public double GammaG;
        public double GammaM;
        public double GammaH;
        public double GammaI;

    }
    #endregion
}
