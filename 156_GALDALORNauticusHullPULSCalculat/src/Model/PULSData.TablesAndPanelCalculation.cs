/*
 * Supplies PULS plate-buckling data: lazily created helper models and relational tables bound to
 * this object, material names and properties, and the input checks and calculation steps for
 * unstiffened and stiffened panels. Material lookups search the static `_shipData` material list
 * first and then the built-in aluminium grades. The Check methods log range errors to `messageLog`
 * and copy the looked-up material values into the plate properties. The Calculate methods then
 * derive the shear modulus and run the panel calculation. `CallPULSU3` fills a `U3Element` from
 * the properties, runs `HelpPulsCapacityModels.ComputeU3_extended` and writes the results back,
 * with verdicts, errors and warnings.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Weldetec.TaskExecution;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.ShipRules.Common.Puls;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model
{
    public partial class PULSData : GenericDataBaseModel
    {
        #region properties

        /// <summary>
        /// Created on first read with this object as owner. `XmlIgnore` keeps it out of XML
        /// serialization, so after loading it is rebuilt on first access.
        /// </summary>
        [XmlIgnore]
        public PULSCapacityCurvesModel PULSCapacityCurvesModel
        {
            get
            {
                if (_PULSCapacityCurvesModel == null)
                {
                    _PULSCapacityCurvesModel = new PULSCapacityCurvesModel(this);
                }
                return _PULSCapacityCurvesModel;
            }
            // Assigning null is allowed; the next read then builds a fresh model for this object.
            set => _PULSCapacityCurvesModel = value;
        }

        // A reference to rules info
        [XmlIgnore]
        public RulesInfoModel RulesInfoModel
        {
            // Lazily created with this object as owner, in the same way as the capacity curves
            // model.
            get
            {
                if (_rulesInfoModel == null)
                {
                    _rulesInfoModel = new RulesInfoModel(this);
                }
                return _rulesInfoModel;
            }
            set => _rulesInfoModel = value;
        }

        /// <summary>
        /// Builds a tab-separated list that always starts with `cUserDefinedMaterial`. For steel it
        /// appends every ship-data material name in list order, e.g. materials "A" and "B" give
        /// "&lt;user&gt;\tA\tB". With no ship data, or an empty list, only the user-defined entry
        /// is returned. For aluminium it appends two fixed grade names. These must match the names
        /// in `AluMaterialList` for `GetMaterialData` to find them.
        /// </summary>
        public static string GetMaterialList(bool isSteel)
        {
            // prepend User defined material to list
            string iMatList = cUserDefinedMaterial;
            if (isSteel)
            {
                if (((_shipData?.Materials?.MaterialList?.Count ?? 0) > 0))
                {
                    foreach (GALDALOR.Nauticus.ShipData.Plugin.Model.Material obj in _shipData?.Materials?.MaterialList)
                    {
                        iMatList = iMatList + "\t" + obj.Name;
                    }
                }
            }
            else
            {
                iMatList = iMatList + "\t" + "Alu NV6082T6";
                iMatList = iMatList + "\t" + "Alu NV5083H321";
            }
            return iMatList;
        }

        /// <summary>
        /// Exact, case-sensitive comparison with the user-defined entry that heads every list from
        /// `GetMaterialList`.
        /// </summary>
        public static bool IsUserDefinedMaterial(string iName)
        {
            return (iName == cUserDefinedMaterial);
        }

        /// <summary>
        /// `E`, `nu` and `ReH` are ref parameters: they change only on a match, so a caller's
        /// current values survive a false return. The HAZ outputs are reset first, so a steel match
        /// or a miss yields zero reductions and the welded pattern. A steel match takes `E` and
        /// yield from the ship material and always sets nu to 0.3. The aluminium grades are
        /// searched only when the ship material list holds at least one entry and none of them
        /// matched the name.
        /// </summary>
        public static bool GetMaterialData(string iName, ref double oE, ref double oNue, ref double oReH, out double oHAZreductionMIG, out double oHAZreductionTIG, out PEnumHazPattern oHAZpattern)
        {
            oHAZreductionMIG = 0.0;
            oHAZreductionTIG = 0.0;
            oHAZpattern = PEnumHazPattern.hzpWelded;
            // Null, empty or user-defined names return false at once, leaving the caller's values
            // as typed.
            if (string.IsNullOrEmpty(iName) || IsUserDefinedMaterial(iName))
            {
                return false;
            }
            if (((_shipData?.Materials?.MaterialList?.Count ?? 0) > 0))
            {
                foreach (GALDALOR.Nauticus.ShipData.Plugin.Model.Material obj in _shipData?.Materials?.MaterialList)
                {
                    if (iName == obj.Name)
                    {
                        // The first ship material with an equal name wins; later duplicates are
                        // never reached.
                        oReH = obj.Yield;
                        oE = obj.ModulusElasticity;
                        oNue = 0.3;
                        return true;
                    }
                }
                // A ship material with the same name as an aluminium grade is found first, so the
                // grade's HAZ data would not be returned.
                foreach (PULSMaterial mat in _aluMatList)
                {
                    if (iName == mat.Name)
                    {
                        oReH = mat.ReH;
                        oE = mat.E;
                        oNue = mat.nu;
                        oHAZreductionMIG = mat.HAZreductionMIG;
                        oHAZreductionTIG = mat.HAZreductionTIG;
                        oHAZpattern = mat.HAZpattern;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Builds a new list with two aluminium grades on every call. Their E and ReH are on the
        /// same scale as the steel defaults 206000 and 235.0 in `InitDefaultValues`.
        /// </summary>
        private static List<PULSMaterial> AluMaterialList()
        {
            List<PULSMaterial> mat_list = new List<PULSMaterial>();
            // This grade carries the extruded HAZ pattern, which `CheckStiffenedPanelData` turns
            // into the extruded cross-section flag. Its MIG and TIG reduction factors differ (0.65
            // and 0.5).
            PULSMaterial mat1 = new PULSMaterial() { Name = "Alu NV6082T6", E = 70000.0, nu = 0.3, ReH = 240.0, HAZreductionMIG = 0.65, HAZreductionTIG = 0.5, HAZpattern = PEnumHazPattern.hzpExtruded };
            // This grade uses the welded pattern with both HAZ reduction factors at 1.0.
            PULSMaterial mat2 = new PULSMaterial() { Name = "Alu NV5083H321", E = 70000.0, nu = 0.3, ReH = 215.0, HAZreductionMIG = 1.0, HAZreductionTIG = 1.0, HAZpattern = PEnumHazPattern.hzpWelded };
            mat_list.Add(mat1);
            mat_list.Add(mat2);
            return mat_list;
        }

        /// <summary>
        /// Getter-only and created on first read, named "CapacityCurveGraph" under this owner. It
        /// is excluded from XML serialization, unlike `CapacityCurveList` below.
        /// </summary>
        [XmlIgnore]
        public RelationalList<CapacityCurveGraphEntry> CapacityCurveGraph
        {
            get
            {
                if (_capacityCurveGraph == null)
                    _capacityCurveGraph = new RelationalList<CapacityCurveGraphEntry>(this, "CapacityCurveGraph", true);
                return _capacityCurveGraph;
            }
        }

        /// <summary>
        /// Not marked `XmlIgnore`, so XML serialization can include it; it is created lazily in the
        /// same way.
        /// </summary>
        public RelationalList<CapacityCurveEntry> CapacityCurveList
        {
            get
            {
                if (_capacityCurveList == null)
                    _capacityCurveList = new RelationalList<CapacityCurveEntry>(this, "CapacityCurveList", true);
                return _capacityCurveList;
            }
        }

        #endregion

        #region methods

        // Initialize default values
        public override void InitDefaultValues()
        {
            // Replaces any previous dictionary. Keys are property names and values are strings.
            // The defaults select a steel plate (E 206000, nu 0.3, ReH 235.0), an integrated panel
            // with free upper/lower edges, default imperfections and HAZ, MIG welding, extruded
            // cross-section and `PULSType` 1.
            DefaultValues = new Dictionary<string, string>
            {
                { "PULSEtaAllUC", "1.0" },
                { "PULSEtaAllBS", "1.0" },
                { "PULSPlateMatE", "206000" },
                { "PULSPlateMatNue", "0.3" },
                { "PULSPlateMatReH", "235.0" },
                { "PULSIntegratedPanel", "true" },
                { "PULSFreeUpperLowerEdges", "true" },
                { "PULSImperfectionsDefault", "true" },
                { "PULSHeatAfttectedZonesDefault", "true" },
                { "PULSWeldingMethodMIG", "true" },
                { "PULSMaterialClassificationSteel", "true" },
                { "PULSType", "1" },
                { "PULSContinuousStiffeners", "true" },
                { "PULSSecStiffSniped", "true" },
                { "PULSCrossSectionFabricationExtruded", "true" }
            };
        }


        /// <summary>
        /// Serializable lazy table named after its property, owned by this object.
        /// </summary>
        public RelationalList<SingleMainEngineData> MainEngineDataTable
        {
            get
            {
                if (_MainEngineDataTable == null)
                {
                    _MainEngineDataTable = new RelationalList<SingleMainEngineData>(this, "MainEngineDataTable", true);
                }
                return _MainEngineDataTable;
            }
        }

        /// <summary>
        /// Result table created on demand and excluded from XML serialization, like the
        /// detailed-results, limit-state and displacement tables that follow.
        /// </summary>
        [XmlIgnore]
        public RelationalList<PULS_DataStrings> PULS_DataTable
        {
            get
            {
                if (_DataTable == null)
                {
                    _DataTable = new RelationalList<PULS_DataStrings>(this, "PULS_DataTable", true);
                }
                return _DataTable;
            }
        }

        [XmlIgnore]
        public RelationalList<PULS_DetailedResults> PULS_DetailedResultsTable
        {
            get
            {
                if (_DetailedResultsTable == null)
                {
                    _DetailedResultsTable = new RelationalList<PULS_DetailedResults>(this, "PULS_DetailedResultsTable", true);
                }
                return _DetailedResultsTable;
            }
        }

        [XmlIgnore]
        public RelationalList<PULS_StressControlLimitStates> PULS_StressControlLimitStatesTable
        {
            get
            {
                if (_StressControlLimitStatesTable == null)
                {
                    _StressControlLimitStatesTable = new RelationalList<PULS_StressControlLimitStates>(this, "PULS_StressControlLimitStatesTable", true);
                }
                return _StressControlLimitStatesTable;
            }
        }

        [XmlIgnore]
        public RelationalList<PULS_WeakestLinkDisplacements> PULS_WeakestLinkDisplacementsTable
        {
            get
            {
                if (_WeakestLinkDisplacementsTable == null)
                {
                    _WeakestLinkDisplacementsTable = new RelationalList<PULS_WeakestLinkDisplacements>(this, "PULS_WeakestLinkDisplacementsTable", true);
                }
                return _WeakestLinkDisplacementsTable;
            }
        }

        /// <summary>
        /// The three prestress tables share the `SinglePrestress` row type but are separate lists,
        /// each registered under its own property name. None of them is marked `XmlIgnore`.
        /// </summary>
        public RelationalList<SinglePrestress> PrestressS1S2Table
        {
            get
            {
                if (_prestressS1S2Table == null)
                {
                    _prestressS1S2Table = new RelationalList<SinglePrestress>(this, "PrestressS1S2Table", true);
                }
                return _prestressS1S2Table;
            }
        }
        public RelationalList<SinglePrestress> PrestressS1T12Table
        {
            get
            {
                if (_prestressS1T12Table == null)
                {
                    _prestressS1T12Table = new RelationalList<SinglePrestress>(this, "PrestressS1T12Table", true);
                }
                return _prestressS1T12Table;
            }
        }
        public RelationalList<SinglePrestress> PrestressS2T12Table
        {
            get
            {
                if (_prestressS2T12Table == null)
                {
                    _prestressS2T12Table = new RelationalList<SinglePrestress>(this, "PrestressS2T12Table", true);
                }
                return _prestressS2T12Table;
            }
        }

        /// <summary>
        /// The nine matrix tables below share the `PULS_Matrix2DRow` row type and are all excluded
        /// from XML serialization. Each list is registered under a name equal to its property name.
        /// </summary>
        [XmlIgnore]
        public RelationalList<PULS_Matrix2DRow> PULS_ExternalStiffnessCLTable
        {
            get
            {
                if (_externalStiffnessCLTable == null)
                {
                    _externalStiffnessCLTable = new RelationalList<PULS_Matrix2DRow>(this, "PULS_ExternalStiffnessCLTable", true);
                }
                return _externalStiffnessCLTable;
            }
        }
        [XmlIgnore]
        public RelationalList<PULS_Matrix2DRow> PULS_ExternalStiffnessCI_CLTable
        {
            get
            {
                if (_externalStiffnessCI_CLTable == null)
                {
                    _externalStiffnessCI_CLTable = new RelationalList<PULS_Matrix2DRow>(this, "PULS_ExternalStiffnessCI_CLTable", true);
                }
                return _externalStiffnessCI_CLTable;
            }
        }
        [XmlIgnore]
        public RelationalList<PULS_Matrix2DRow> PULS_ExternalStiffnessCU_CLTable
        {
            get
            {
                if (_externalStiffnessCU_CLTable == null)
                {
                    _externalStiffnessCU_CLTable = new RelationalList<PULS_Matrix2DRow>(this, "PULS_ExternalStiffnessCU_CLTable", true);
                }
                return _externalStiffnessCU_CLTable;
            }
        }

        [XmlIgnore]
        public RelationalList<PULS_Matrix2DRow> PULS_BendingStiffnessDLTable
        {
            get
            {
                if (_bendingStiffnessDLTable == null)
                {
                    _bendingStiffnessDLTable = new RelationalList<PULS_Matrix2DRow>(this, "PULS_BendingStiffnessDLTable", true);
                }
                return _bendingStiffnessDLTable;
            }
        }
        [XmlIgnore]
        public RelationalList<PULS_Matrix2DRow> PULS_BendingStiffnessDI_DLTable
        {
            get
            {
                if (_bendingStiffnessDI_DLTable == null)
                {
                    _bendingStiffnessDI_DLTable = new RelationalList<PULS_Matrix2DRow>(this, "PULS_BendingStiffnessDI_DLTable", true);
                }
                return _bendingStiffnessDI_DLTable;
            }
        }
        [XmlIgnore]
        public RelationalList<PULS_Matrix2DRow> PULS_BendingStiffnessDU_DLTable
        {
            get
            {
                if (_bendingStiffnessDU_DLTable == null)
                {
                    _bendingStiffnessDU_DLTable = new RelationalList<PULS_Matrix2DRow>(this, "PULS_BendingStiffnessDU_DLTable", true);
                }
                return _bendingStiffnessDU_DLTable;
            }
        }

        [XmlIgnore]
        public RelationalList<PULS_Matrix2DRow> PULS_NeutralBendingStiffnessDLNTable
        {
            get
            {
                if (_neutralBendingStiffnessDLNTable == null)
                {
                    _neutralBendingStiffnessDLNTable = new RelationalList<PULS_Matrix2DRow>(this, "PULS_NeutralBendingStiffnessDLNTable", true);
                }
                return _neutralBendingStiffnessDLNTable;
            }
        }
        [XmlIgnore]
        public RelationalList<PULS_Matrix2DRow> PULS_NeutralBendingStiffnessDIN_DLNTable
        {
            get
            {
                if (_neutralBendingStiffnessDIN_DLNTable == null)
                {
                    _neutralBendingStiffnessDIN_DLNTable = new RelationalList<PULS_Matrix2DRow>(this, "PULS_NeutralBendingStiffnessDIN_DLNTable", true);
                }
                return _neutralBendingStiffnessDIN_DLNTable;
            }
        }
        [XmlIgnore]
        public RelationalList<PULS_Matrix2DRow> PULS_NeutralBendingStiffnessDUN_DLNTable
        {
            get
            {
                if (_neutralBendingStiffnessDUN_DLNTable == null)
                {
                    _neutralBendingStiffnessDUN_DLNTable = new RelationalList<PULS_Matrix2DRow>(this, "PULS_NeutralBendingStiffnessDUN_DLNTable", true);
                }
                return _neutralBendingStiffnessDUN_DLNTable;
            }
        }

        /// <summary>
        /// Returns true only if no message was added during the call, because it compares the
        /// `messageLog` count before and after. Range errors are logged but do not stop the
        /// material lookup. The checks run on the values as they stand, before the material record
        /// overwrites them. When `updateAluProperties` and default HAZ are set, the HAZ factor
        /// follows the welding method. For "Alu NV6082T6" with MIG it becomes 0.65; for a steel or
        /// unknown material it becomes 0.0.
        /// </summary>
        private bool CheckUnstiffenedPanelData(bool updateAluProperties)
        {
            // Snapshot of the log size; any entry added below, from any check, makes the result
            // false.
            int errcount = messageLog.Count;
            // Usage limits must be positive. Lengths, thickness, E and yield must exceed 1.0, and
            // nu must exceed 0.00001.
            if (PULSEtaAllUC <= 0.00001)
                messageLog.AddError("ERROR", "PULSEtaAllUC", null);
            if (PULSEtaAllBS <= 0.00001)
                messageLog.AddError("ERROR", "PULSEtaAllBS", null);
            if (PULSL1 <= 1.0)
                messageLog.AddError("ERROR", "PULSL1", null);
            if (PULSL2 <= 1.0)
                messageLog.AddError("ERROR", "PULSL2", null);
            if (PULStp <= 1.0)
                messageLog.AddError("ERROR", "PULStp", null);
            if (PULSPlateMatE <= 1.0)
                messageLog.AddError("ERROR", "PULSPlateMatE", null);
            if (PULSPlateMatNue <= 0.00001)
                messageLog.AddError("ERROR", "PULSPlateMatNue", null);
            if (PULSPlateMatReH <= 1.0)
                messageLog.AddError("ERROR", "PULSPlateMatReH", null);

            // Get material values
            double E = PULSPlateMatE, nu = PULSPlateMatNue, ReH = PULSPlateMatReH;
            // The HAZ pattern is discarded here; only the stiffened-panel check uses it.
            GetMaterialData(PULSPlateMat, ref E, ref nu, ref ReH, out double HAZreductionMIG, out double HAZreductionTIG, out PEnumHazPattern _);
            PULSPlateMatE = E;
            PULSPlateMatNue = nu;
            PULSPlateMatReH = ReH;
            if (updateAluProperties && PULSHeatAfttectedZonesDefault)
            {
                if (PULSWeldingMethodMIG)
                {
                    PULSHAZReductionFactor = HAZreductionMIG;
                }
                else
                {
                    PULSHAZReductionFactor = HAZreductionTIG;
                }
            }

            return (messageLog.Count == errcount);
        }

        /// <summary>
        /// Shear modulus comes from G = E / (2(1 + nu)), e.g. 206000 / 2.6 ≈ 79230.8. An
        /// out-of-range G is logged but the calculation still runs. A usage factor above its
        /// allowable gives "not OK": with a limit of 1.0, 0.95 is "OK" and 1.02 is "not OK". If the
        /// U3 call fails, both verdicts become "not OK".
        /// </summary>
        private void CalculateUnstiffenedPanel()
        {
            PULSPlateMatG = PULSPlateMatE / (2.0 * (1.0 + PULSPlateMatNue));
            if (PULSPlateMatG <= 1.0)
                messageLog.AddError("ERROR", "PULSPlateMatG", null);

            if (CallPULSU3())
            {
                PULSUltimateCapacityOK = "OK";
                if (PULSUltimateCapacity > PULSEtaAllUC) PULSUltimateCapacityOK = "not OK";

                PULSBucklingStrengthOK = "OK";
                if (PULSBucklingStrength > PULSEtaAllBS) PULSBucklingStrengthOK = "not OK";
            }
            else
            {
                PULSUltimateCapacityOK = "not OK";
                PULSBucklingStrengthOK = "not OK";
            }
        }

        /// <summary>
        /// Returns false either when the boundary conditions are inconsistent, before any
        /// calculation, or when the U3 computation reports errors. Otherwise it writes all results
        /// into the PULS properties and returns true.
        /// </summary>
        private bool CallPULSU3()
        {
            U3Element u3 = new U3Element();
            RuleErrorList errors = new RuleErrorList();

            // ==> common data for both integrated and girder panels
            u3.AllowableUsageBS = PULSEtaAllBS;
            u3.AllowableUsageUC = PULSEtaAllUC;
            u3.PlateLength = PULSL1;
            u3.PlateWidth = PULSL2;
            u3.PlateThickness = PULStp;
            u3.YieldStressPlate = PULSPlateMatReH;
            u3.EModulus = PULSPlateMatE;
            u3.PoissonsRatio = PULSPlateMatNue;
            u3.Sigma11 = PULSSig11;
            u3.Sigma12 = PULSSig12;
            u3.Sigma21 = PULSSig21;
            u3.Sigma22 = PULSSig22;
            u3.Tau12 = PULSTau12;
            u3.Pressure = PULSPressure;
            // Pressure mode code: 0 by default, 2 for bending-only pressure and 1 for
            // membrane-only pressure. The bending flag is tested first, so it wins if both are
            // set.
            u3.PurePressure = 0;
            if (PULSOnlyBendingPressure)
            {
                u3.PurePressure = 2;
            }
            else
            {
                if (PULSOnlyMembranePressure)
                {
                    u3.PurePressure = 1;
                }
            }
            // <== common data for both integrated and girder panels

            // ==> specific stiffened panel data
            if (PULSIntegratedPanel)
            {
                // An integrated panel takes precedence over the girder-panel flags. For a girder
                // panel, free upper/lower edges give support code 1 and free left/right edges give
                // 2. Any other combination fails.
                u3.InPlaneSupport = 0;
            }
            else
            {
                if (PULSGirderPanel)
                {
                    if (PULSFreeUpperLowerEdges)
                    {
                        u3.InPlaneSupport = 1;
                    }
                    else
                    {
                        if (PULSFreeLeftRight)
                        {
                            u3.InPlaneSupport = 2;
                        }
                        else
                        {
                            // Marks both usage factors -1.0 and blanks the requirement verdicts.
                            // No U3 computation runs, so the earlier mode and stress arrays keep
                            // their previous values.
                            messageLog.AddError("ERROR", "U3Calc, ERROR: Boundary conditions were not set correctly.", null);
                            PULSUltimateCapacity = -1.0;
                            PULSBucklingStrength = -1.0;
                            PULSPlateAspectRatioOK = " ";
                            PULSPlateSlendernessOK = " ";
                            return false;
                        }
                    }
                }
                else
                {
                    messageLog.AddError("ERROR", "U3Calc, ERROR: Boundary conditions were not set correctly.", null);
                    PULSUltimateCapacity = -1.0;
                    PULSBucklingStrength = -1.0;
                    PULSPlateAspectRatioOK = " ";
                    PULSPlateSlendernessOK = " ";
                    return false;
                }
            }

            // Each edge maps its support text to 0 (simply supported), 1 (clamped) or 2 (user
            // defined, which also passes the stiffness value). The comparison is exact and
            // case-sensitive. Text that matches none of the three leaves that edge's `U3Element`
            // field unassigned.
            if (mPULSRotationalSupportLeft == "Simply supported")
            {
                u3.RotationalSupportLeft = 0;
            }
            else if (mPULSRotationalSupportLeft == "Clamped")
            {
                u3.RotationalSupportLeft = 1;
            }
            else if (mPULSRotationalSupportLeft == "User defined")
            {
                u3.RotationalSupportLeft = 2;
                u3.RotationalSupportLeftValue = PULSRotationalStiffnessLeft;
            }

            if (mPULSRotationalSupportRight == "Simply supported")
            {
                u3.RotationalSupportRight = 0;
            }
            else if (mPULSRotationalSupportRight == "Clamped")
            {
                u3.RotationalSupportRight = 1;
            }
            else if (mPULSRotationalSupportRight == "User defined")
            {
                u3.RotationalSupportRight = 2;
                u3.RotationalSupportRightValue = PULSRotationalStiffnessRight;
            }

            if (mPULSRotationalSupportLower == "Simply supported")
            {
                u3.RotationalSupportLower = 0;
            }
            else if (mPULSRotationalSupportLower == "Clamped")
            {
                u3.RotationalSupportLower = 1;
            }
            else if (mPULSRotationalSupportLower == "User defined")
            {
                u3.RotationalSupportLower = 2;
                u3.RotationalSupportLowerValue = PULSRotationalStiffnessLower;
            }

            if (mPULSRotationalSupportUpper == "Simply supported")
            {
                u3.RotationalSupportUpper = 0;
            }
            else if (mPULSRotationalSupportUpper == "Clamped")
            {
                u3.RotationalSupportUpper = 1;
            }
            else if (mPULSRotationalSupportUpper == "User defined")
            {
                u3.RotationalSupportUpper = 2;
                u3.RotationalSupportUpperValue = PULSRotationalStiffnessUpper;
            }

            // A vertically corrugated panel overrides the edge choices above: left and right
            // become code 3, lower and upper become 0, and all four values are zeroed.
            if (PULSVertCorrPanel)
            {
                u3.RotationalSupportLeft = 3;
                u3.RotationalSupportLeftValue = 0.0;
                u3.RotationalSupportRight = 3;
                u3.RotationalSupportRightValue = 0.0;
                u3.RotationalSupportLower = 0;
                u3.RotationalSupportLowerValue = 0.0;
                u3.RotationalSupportUpper = 0;
                u3.RotationalSupportUpperValue = 0.0;
            }
            // Runs after the vertical block, so if both corrugation flags are set, the horizontal
            // pattern (lower/upper code 3) is the one passed on.
            if (PULSHorCorrPanel)
            {
                u3.RotationalSupportLeft = 0;
                u3.RotationalSupportLeftValue = 0.0;
                u3.RotationalSupportRight = 0;
                u3.RotationalSupportRightValue = 0.0;
                u3.RotationalSupportLower = 3;
                u3.RotationalSupportLowerValue = 0.0;
                u3.RotationalSupportUpper = 3;
                u3.RotationalSupportUpperValue = 0.0;
            }
            // <== specific stiffened panel data

            // Material input data
            u3.MatType = EnumMatType.matSteel;
            // Steel is the default. Only aluminium passes the HAZ reduction factor to the element.
            if (PULSMaterialClassificationAluminium)
            {
                u3.MatType = EnumMatType.matAluminium;
                u3.HazRedFactor = PULSHAZReductionFactor;
            }

            // Imperfection data
            if (PULSImperfectionsUser)
            {
                // User imperfections send flag 1 with the plate imperfection value. Otherwise the
                // flag is 0 and no imperfection value is assigned.
                u3.UserImperfections = 1;
                u3.ImperfectionPlate = PULSImperfectionsPlate;
            }
            else
            {
                u3.UserImperfections = 0;
            }

            // Heat affected Zone
            if (PULSMaterialClassificationAluminium)
            {
                u3.HazRedFactor = PULSHAZReductionFactor;
            }

            // Do calculations
            HelpPulsCapacityModels hpcm = new HelpPulsCapacityModels();
            double[,] eigenModes = null, modelImperfection = null, capacityMode = null, platePressureResults = null, plateNormalX1Results = null, plateNormalX2Results = null, plateShearStresses = null, plateVonMises = null;
            // `u3` is passed by ref and carries back usage factors, per-stress results,
            // requirement codes and error and warning codes. The arrays come back through the out
            // parameters, and problems are added to `errors`.
            hpcm.ComputeU3_extended(ref u3, out eigenModes, out modelImperfection, out plateNormalX1Results, out plateNormalX2Results, out plateShearStresses, out plateVonMises, out capacityMode, out platePressureResults, ref errors);
            // Results are copied before the error check, so they are stored even when the run then
            // returns false. The global, web and stiffness-matrix results have no plate-only
            // counterpart and are set to null. This clears anything an earlier stiffened-panel run
            // left behind.
            PULSEigenModes = eigenModes;
            PULSEigenModesGlobal = null;
            PULSWebEigenModes = null;
            PULSModelImperfection = modelImperfection;
            PULSModelImperfectionGlobal = null;
            PULSWebImperfection = null;
            PULSUltimateCapacityMode = capacityMode;
            PULSUltimateCapacityModeGlobal = null;
            PULSUltimateCapacityModeTotal = null;
            PULSExternalStiffnessCL = null;
            PULSExternalStiffnessCI_CL = null;
            PULSExternalStiffnessCU_CL = null;
            PULSBendingStiffnessDL = null;
            PULSBendingStiffnessDI_DL = null;
            PULSBendingStiffnessDU_DL = null;
            PULSNeutralBendingStiffnessDLN = null;
            PULSNeutralBendingStiffnessDUN_DLN = null;
            PULSNeutralBendingStiffnessDIN_DLN = null;
            PULSWebCapacityMode = null;
            PULSPressureResults = platePressureResults;
            PULSNormalX1Results = plateNormalX1Results;
            PULSNormalX2Results = plateNormalX2Results;
            PULSShearStresses = plateShearStresses;
            PULSVonMises = plateVonMises;
            // The deformation shown is the same array as the ultimate capacity mode.
            PULSDeformation = capacityMode;
            PULSUltimateCapacity = u3.UCUsageFactor;
            PULSBucklingStrength = u3.BSUsageFactor;
            // Blanked here and replaced below only when the run succeeds and returns a known
            // requirement code.
            PULSPlateAspectRatioOK = " ";
            PULSPlateSlendernessOK = " ";
            PULSBSSigma11 = u3.BSSigma11;
            PULSBSSigma12 = u3.BSSigma12;
            PULSBSSigma21 = u3.BSSigma21;
            PULSBSSigma22 = u3.BSSigma22;
            PULSBSTau12 = u3.BSTau12;
            PULSUCSigma11 = u3.UCSigma11;
            PULSUCSigma12 = u3.UCSigma12;
            PULSUCSigma21 = u3.UCSigma21;
            PULSUCSigma22 = u3.UCSigma22;
            PULSUCTau12 = u3.UCTau12;
            PULSLEBSigma11 = u3.LEBSigma11;
            PULSLEBSigma12 = u3.LEBSigma12;
            PULSLEBSigma21 = u3.LEBSigma21;
            PULSLEBSigma22 = u3.LEBSigma22;
            PULSLEBTau12 = u3.LEBTau12;
            // Catch warnings and errors
            if (errors.Count != 0 || u3.ErrorCode > 0)
            {
                // The run fails when the error list is non-empty or `ErrorCode` is positive. A
                // nonzero code is turned into text with `GetErrorString`; otherwise a generic
                // "U3Calc" error is logged.
                if (u3.ErrorCode != 0)
                {
                    PulsCommando.GetErrorString(u3.ErrorCode, out string errorText);
                    messageLog.AddError("ERROR", "U3Calc, ErrorCode = " + u3.ErrorCode.ToString() + ", " + errorText, null);
                }
                else
                {
                    messageLog.AddError("ERROR", "U3Calc", null);
                }
                return false;
            }
            else
            {
                // Requirement codes map 0 to "Not OK", 1 to "OK" and 2 to "N/A". Any other code
                // leaves the blank set above.
                if (u3.AspectRatioReqOK == 0)
                {
                    PULSPlateAspectRatioOK = "Not OK";
                }
                else if (u3.AspectRatioReqOK == 1)
                {
                    PULSPlateAspectRatioOK = "OK";
                }
                else if (u3.AspectRatioReqOK == 2)
                {
                    PULSPlateAspectRatioOK = "N/A";
                }

                if (u3.SlendernessReqOK == 0)
                {
                    PULSPlateSlendernessOK = "Not OK";
                }
                else if (u3.SlendernessReqOK == 1)
                {
                    PULSPlateSlendernessOK = "OK";
                }
                else if (u3.SlendernessReqOK == 2)
                {
                    PULSPlateSlendernessOK = "N/A";
                }

                if (u3.WarningCode > 0)
                {
                    // Warnings do not fail the run. They are logged as "WNG", with text built from
                    // the warning code, pressure, plate dimensions and yield stress.
                    PulsCommando.GetWarningStringU3(PULSPressure, PULSL1, PULSL2, PULStp, PULSPlateMatReH, u3.WarningCode, out string warningText);
                    messageLog.AddWarning("WNG", "U3Calc, WarningCode = " + u3.WarningCode.ToString() + ", " + warningText, null);
                }
                return true;
            }
        }

        /// <summary>
        /// Unlike the unstiffened check, it returns nothing, so callers must inspect `messageLog`
        /// themselves. `PULSL2` is not range-checked here; `CalculateStiffenedPanel` derives it
        /// from the stiffener spacing. With `updateAluProperties`, the HAZ pattern picks the
        /// cross-section flag. An extruded grade sets the extruded flag. A welded grade, steel or
        /// unknown material sets the welded flag, because the lookup then reports the welded
        /// pattern. Only the matching flag is set to true; the other is not assigned here.
        /// </summary>
        private void CheckStiffenedPanelData(bool updateAluProperties)
        {
            if (PULSEtaAllUC <= 0.00001)
                messageLog.AddError("ERROR", "PULSEtaAllUC", null);
            if (PULSEtaAllBS <= 0.00001)
                messageLog.AddError("ERROR", "PULSEtaAllBS", null);
            if (PULSL1 <= 1.0)
                messageLog.AddError("ERROR", "PULSL1", null);
            if (PULStp <= 1.0)
                messageLog.AddError("ERROR", "PULStp", null);
            if (PULSPlateMatE <= 1.0)
                messageLog.AddError("ERROR", "PULSPlateMatE", null);
            if (PULSPlateMatNue <= 0.00001)
                messageLog.AddError("ERROR", "PULSPlateMatNue", null);
            if (PULSPlateMatReH <= 1.0)
                messageLog.AddError("ERROR", "PULSPlateMatReH", null);

            // Get material values
            double E = PULSPlateMatE, nu = PULSPlateMatNue, ReH = PULSPlateMatReH;
            GetMaterialData(PULSPlateMat, ref E, ref nu, ref ReH, out double HAZreductionMIG, out double HAZreductionTIG, out PEnumHazPattern pattern);
            PULSPlateMatE = E;
            PULSPlateMatNue = nu;
            PULSPlateMatReH = ReH;
            if (updateAluProperties)
            {
                if (PULSHeatAfttectedZonesDefault)
                {
                    if (PULSWeldingMethodMIG)
                    {
                        PULSHAZReductionFactor = HAZreductionMIG;
                    }
                    else
                    {
                        PULSHAZReductionFactor = HAZreductionTIG;
                    }
                }
                if (pattern == PEnumHazPattern.hzpExtruded)
                {
                    PULSCrossSectionFabricationExtruded = true;
                }
                else
                {
                    PULSCrossSectionFabricationWelded = true;
                }
            }
            // Reuses `E`, `nu` and `ReH`, which hold the plate values on entry. Only the
            // stiffener's yield stress is kept, and only when the lookup succeeds. Otherwise
            // `PULSStiffenerMatReH` keeps its current value.
            if (GetMaterialData(PULSStiffenerMaterial, ref E, ref nu, ref ReH, out HAZreductionMIG, out HAZreductionTIG, out PEnumHazPattern _))
            {
                PULSStiffenerMatReH = ReH;
            }
        }

        private void CalculateStiffenedPanel()
        {
            // All requirement verdicts are blanked first, so a failed run does not show verdicts
            // from an earlier one.
            PULSPlateAspectRatioOK = " ";
            PULSPlateSlendernessOK = " ";
            PULSWebSlendernessReqOK = " ";
            PULSFlangeSlendernessReqOK = " ";
            PULSWebFlangeSlendernessReqOK = " ";

            // Same shear-modulus formula and check as for the unstiffened panel.
            PULSPlateMatG = PULSPlateMatE / (2.0 * (1.0 + PULSPlateMatNue));
            if (PULSPlateMatG <= 1.0)
                messageLog.AddError("ERROR", "PULSPlateMatG", null);

            // Total panel width is the spacing times the number of fields, which is one more than
            // the number of stiffeners. For example, 800 spacing with 3 stiffeners gives 3200. It
            // is set before `CallPULSS3` runs.
            PULSL2 = PULSStiffenerSpacing * (PULSNumberOfStiffeners + 1);

            // Verdicts follow the same rule as the unstiffened panel: a usage factor above its
            // allowable, or a failed call, gives "not OK".
            if (CallPULSS3())
            {
                PULSUltimateCapacityOK = "OK";
                if (PULSUltimateCapacity > PULSEtaAllUC) PULSUltimateCapacityOK = "not OK";

                PULSBucklingStrengthOK = "OK";
                if (PULSBucklingStrength > PULSEtaAllBS) PULSBucklingStrengthOK = "not OK";
            }
            else
            {
                PULSUltimateCapacityOK = "not OK";
                PULSBucklingStrengthOK = "not OK";
            }
        }

        #endregion
    }
}
