/*
 * Gathers the parameters of one load condition (draught, metacentric height, roll radius of
 * gyration, probability level, load case, displacement, water plane area, hogging and harbour
 * flags) into four parameter records, and helps build liquid-cargo compartment loads in the GRAPI
 * XML model. Each setter copies its value into every record that needs it, while each getter reads
 * it back from just one record. Static helpers read single values from CSIS load-condition rows
 * and return 0, "" or false when a row or column is missing. Interpolation helpers derive
 * displacement and water plane area from prescribed conditions by aft draught. The XML, Patran and
 * settings copy methods are empty hooks here, and the helper command objects are created lazily on
 * first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using GRAPI;

using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.ShipRules.Common
{
    public partial class FEMCommands_LoadConditions : FEMCommands_Parent
    {
        /// <summary>
        /// Shared parameter records. SetDraught, SetProbLevel, SetGM and Setkr write the same value
        /// into several of them, but each getter reads only one (draught, GM and kr from _rlsdef,
        /// probability level from _lo), so a record field assigned directly instead of through a
        /// setter can leave the records out of step.
        /// </summary>
        protected RLOAD_SCENARIO_dummy _rlsdef;
        protected RLOADS_dummy _lo;
        protected RHULLGIR_dummy _rhullgir;
        protected RFATLOAD_GLOBALDATA_dummy _fatigueLoadActual;

        public string FeAnalysisId { get; set; }

        public bool IsPatranExport { get; set; }
        public bool IsBDF { get; set; }

        /// <summary>
        /// Identifiers gathered by AddCSISLoadConditionID, in call order; duplicates are kept.
        /// </summary>
        protected List<string> _csisLoadConditionIDs;
        /// <summary>
        /// Stays null until a caller assigns XmlCurrentLoadCase; both constructors reset it to
        /// null.
        /// </summary>
        protected GRAPI.LoadConditionType _xmlCurrentLC;
        public GRAPI.LoadConditionType XmlCurrentLoadCase
        {
            get
            {
                return _xmlCurrentLC;
            }
            set
            {
                _xmlCurrentLC = value;
            }
        }

        protected List<PointLoad> _pointLoads;
        protected List<LineLoad> _lineLoads;
        protected List<SurfaceLoad> _surfaceLoads;
        protected double _pointLoadPosTolerance = 0.5;
        protected double _lineLoadPosTolerance = 0.5;

        private FEMCommands_Plates _plateCmd = null;
        /// <summary>
        /// Lazily built on first read with this object as the parent command, then reused on later
        /// reads; the setter lets a caller supply its own instance, and assigning null makes the
        /// next read build a fresh one. The five properties that follow behave the same way.
        /// </summary>
        protected FEMCommands_Plates PlateCmd
        {
            get
            {
                if (_plateCmd == null)
                {
                    _plateCmd = new FEMCommands_Plates(this);
                }
                return _plateCmd;
            }
            set
            {
                _plateCmd = value;
            }
        }

        private FEMCommands_Stiffeners _stiffCmd = null;
        protected FEMCommands_Stiffeners StiffCmd
        {
            get
            {
                if (_stiffCmd == null)
                {
                    _stiffCmd = new FEMCommands_Stiffeners(this);
                }
                return _stiffCmd;
            }
            set
            {
                _stiffCmd = value;
            }
        }

        private FEMCommands_CrossSections _crossSecCmd = null;
        protected FEMCommands_CrossSections CrossSecCmd
        {
            get
            {
                if (_crossSecCmd == null)
                {
                    _crossSecCmd = new FEMCommands_CrossSections(this);
                }
                return _crossSecCmd;
            }
            set
            {
                _crossSecCmd = value;
            }
        }

        private FEMCommands_TransverseBulkheads _transBhdCmd = null;
        protected FEMCommands_TransverseBulkheads TransBhdCmd
        {
            get
            {
                if (_transBhdCmd == null)
                {
                    _transBhdCmd = new FEMCommands_TransverseBulkheads(this);
                }
                return _transBhdCmd;
            }
            set
            {
                _transBhdCmd = value;
            }
        }

        private FEMCommands_Containers _contCmd = null;
        protected FEMCommands_Containers ContCmd
        {
            get
            {
                if (_contCmd == null)
                {
                    _contCmd = new FEMCommands_Containers(this);
                }
                return _contCmd;
            }
            set
            {
                _contCmd = value;
            }
        }

        private FEMCommands_HatchCovers _hatchCmd = null;
        protected FEMCommands_HatchCovers HatchCmd
        {
            get
            {
                if (_hatchCmd == null)
                {
                    _hatchCmd = new FEMCommands_HatchCovers(this);
                }
                return _hatchCmd;
            }
            set
            {
                _hatchCmd = value;
            }
        }

        /// <summary>
        /// Starts empty in both constructors and is keyed by string.
        /// </summary>
        protected Dictionary<string, Vector> _cachedLoadPoints;

        /// <summary>
        /// Always throws in this class, so only subclasses that override it can return a
        /// prescriptive load command.
        /// </summary>
        public virtual PrescriptiveLoadsInterface PrescriptiveLoadCommand
        {
            get
            {
                throw new Exception("This function is implemented in the CSR and MELVENIX classes");
            }
        }

        protected const double IsZeroTolerance = 1E-6;
        private FEMCommands_HullGeometry _hgCmd = null;

        /// <summary>
        /// Builds a command straight from the ship and starts with empty load lists, fresh
        /// parameter records, no cached helper commands and Patran export turned off.
        /// </summary>
        public FEMCommands_LoadConditions(CsisShip csisShip)
            : base(csisShip)
        {
            _csisLoadConditionIDs = new List<string>();
            _xmlCurrentLC = null;

            _rlsdef = new RLOAD_SCENARIO_dummy();
            _lo = new RLOADS_dummy();
            _rhullgir = new RHULLGIR_dummy();
            _fatigueLoadActual = new RFATLOAD_GLOBALDATA_dummy();

            _pointLoads = new List<PointLoad>();
            _lineLoads = new List<LineLoad>();
            _surfaceLoads = new List<SurfaceLoad>();

            _pointLoadPosTolerance = 0.5;
            _lineLoadPosTolerance = 0.5;

            _cachedLoadPoints = new Dictionary<string, Vector>();

            _plateCmd = null;
            _stiffCmd = null;
            _crossSecCmd = null;
            _transBhdCmd = null;
            _contCmd = null;
            _hatchCmd = null;

            IsPatranExport = false;
        }
        /// <summary>
        /// Builds a command for the same ship as an existing command, resetting the local state
        /// before Initialize receives that command.
        /// </summary>
        public FEMCommands_LoadConditions(FEMCommands_Parent command)
            : base(command.GetCSISShip())
        {
            FeAnalysisId = "";
            _csisLoadConditionIDs = new List<string>();
            _xmlCurrentLC = null;

            _rlsdef = new RLOAD_SCENARIO_dummy();
            _lo = new RLOADS_dummy();
            _rhullgir = new RHULLGIR_dummy();
            _fatigueLoadActual = new RFATLOAD_GLOBALDATA_dummy();

            _pointLoads = new List<PointLoad>();
            _lineLoads = new List<LineLoad>();

            _pointLoadPosTolerance = 0.5;
            _lineLoadPosTolerance = 0.5;

            _cachedLoadPoints = new Dictionary<string, Vector>();

            _plateCmd = null;
            _stiffCmd = null;
            _crossSecCmd = null;
            _transBhdCmd = null;
            _contCmd = null;
            _hatchCmd = null;

            // Runs last, after every field above has been given its starting value.
            this.Initialize(command);
        }

        /// <summary>
        /// Does nothing in this class; subclasses that override it may write load conditions to
        /// XML.
        /// </summary>
        public virtual void CopyLoadConditionsToXML()
        {
        }
        /// <summary>
        /// Appends a new reference point to the liquid load and places it at the origin (0, 0, 0);
        /// every call appends one more point.
        /// </summary>
        protected void SetXmlReferencePointToOriginForJavaScriptLoads(GRAPI.LiquidCargoLoadType xmlLiquidCargoLoad)
        {
            var refPoint = xmlLiquidCargoLoad.ReferencePoint.Append();
            refPoint.X.Value = 0.0;
            refPoint.Y.Value = 0.0;
            refPoint.Z.Value = 0.0;
        }

        /// <summary>
        /// Does nothing in this class; a hook for subclasses.
        /// </summary>
        public virtual void CopyHglaSettingsToXml()
        {
        }

        /// <summary>
        /// Appends a new liquid-cargo load under the compartment load and returns it so the caller
        /// can go on to add an acceleration vector or a reference point. The density is passed
        /// through densityRULEtoXML, and both angles fix and fiy are written as 0 through
        /// angleRULEtoXML.
        /// </summary>
        protected GRAPI.LiquidCargoLoadType AppendAndReturnXmlLiquidCargoLoad(GRAPI.CompartmentLoadType compLoad, double density,
                                                                               CompLoadTypeEnum loadType)
        {
            var xmlLiquidCargoLoad = compLoad.LiquidCargoLoad.Append();

            xmlLiquidCargoLoad.Density2.Value = densityRULEtoXML(density);
            xmlLiquidCargoLoad.fix.Value = angleRULEtoXML(0.0);
            xmlLiquidCargoLoad.fiy.Value = angleRULEtoXML(0.0);

            // Maps the compartment load type to a liquid name: WB gives "WaterBallast", Oil gives
            // "Oil", the three bunker types give "FuelOil", and FuelGas and every other type give
            // "Liquid".
            switch (loadType)
            {
                case CompLoadTypeEnum.WB:
                    {
                        xmlLiquidCargoLoad.TypeOfLiquid.Value = "WaterBallast";
                        break;
                    }
                case CompLoadTypeEnum.Oil:
                    {
                        xmlLiquidCargoLoad.TypeOfLiquid.Value = "Oil";
                        break;
                    }
                case CompLoadTypeEnum.BunkerC:
                case CompLoadTypeEnum.BunkerD:
                case CompLoadTypeEnum.BunkerF:
                    {
                        xmlLiquidCargoLoad.TypeOfLiquid.Value = "FuelOil";
                        break;
                    }
                case CompLoadTypeEnum.FuelGas:
                    {
                        xmlLiquidCargoLoad.TypeOfLiquid.Value = "Liquid";
                        break;
                    }
                default:
                    {
                        xmlLiquidCargoLoad.TypeOfLiquid.Value = "Liquid";
                        break;
                    }
            }

            return xmlLiquidCargoLoad;
        }

        /// <summary>
        /// Appends one acceleration vector to the liquid load, with each of the three components
        /// passed through accelerationRULEtoXML; calling it twice appends two vectors.
        /// </summary>
        protected void AppendAccelerationVectorToLiquidLoad(GRAPI.LiquidCargoLoadType xmlLiquidCargoLoad,
                                                            double ax, double ay, double az)
        {
            var xmlAccelVector = xmlLiquidCargoLoad.AccelerationVector.Append();
            xmlAccelVector.X.Value = accelerationRULEtoXML(ax);
            xmlAccelVector.Y.Value = accelerationRULEtoXML(ay);
            xmlAccelVector.Z.Value = accelerationRULEtoXML(az);
        }
        /// <summary>
        /// Works out how the liquid-load reference point is chosen. The defaults are GenieCalc with
        /// coordinates (0, 0, 0); a stored setting on the attribute row replaces them; and
        /// GenieCalc falls back to NhDefault when the program named by GenieName does not meet the
        /// required minimum version.
        /// </summary>
        protected void GetCsisReferencePointSettings(CCompLoadAttr compLoadAttr,
                                                     out HsrReferencePointCalcEnum refPointSelection,
                                                     out double refPointX, out double refPointY, out double refPointZ)
        {
            refPointSelection = HsrReferencePointCalcEnum.GenieCalc;
            refPointX = 0.0;
            refPointY = 0.0;
            refPointZ = 0.0;

            // A null attribute row makes the null-conditional yield null, which is not equal to
            // false, so both a null row and a null column keep the defaults.
            if (compLoadAttr?.IsmReferencePointLoadTopNull() == false)
            {
                HsrReferencePointCalculation.StorageStringToReferencePointInput(compLoadAttr.mReferencePointLoadTop,
                                                                                out refPointSelection,
                                                                                out refPointX,
                                                                                out refPointY,
                                                                                out refPointZ);
            }

            // Reached either by the default or by a stored GenieCalc setting; any other stored
            // selection skips the version check and is returned as parsed.
            if (refPointSelection == HsrReferencePointCalcEnum.GenieCalc)
            {
                string oldGenieVersion;
                bool hasOlgGenieVersionInstalled;
                // Without the required version the selection becomes NhDefault while the
                // coordinates stay as they were. The warning is logged at level 1 and differs
                // depending on whether an older version was found installed.
                if (!FEMCommands_RunPrograms.IsCorrectMinimumVersionInstalled(GenieName, "8.11", out oldGenieVersion, out hasOlgGenieVersionInstalled))
                {
                    refPointSelection = HsrReferencePointCalcEnum.NhDefault;
                    if(hasOlgGenieVersionInstalled)
                    {
                        LogFileText(string.Format("Warning: Please note that the latest {0} version must be set as default to let {0} calculate liquid loads reference point.", GenieName), 1);
                    }
                    else
                    {
                        LogFileText(string.Format("Warning: Please note that {0} version 8.11 or later need to be installed to let {0} calculate liquid loads reference point.", GenieName), 1);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the position labels stored in the mTargetVBMstr column of the load conditions,
        /// read from the first condition that holds more than one entry. An empty list comes back
        /// when there are no conditions, no such column, or no condition with at least two entries.
        /// </summary>
        public List<string> GetBmTargetPositions()
        {
            var targetZumList = new List<string>();

            var csisLcs = new List<CLoadCondition>();
            this.GetCSISLoadingConditions(false, csisLcs);
            if (csisLcs.Count > 0)
            {
                // The column index is looked up once in the table of the first row and then used
                // for every row, so all rows are read from the same column position.
                int index = csisLcs[0].Table.Columns.IndexOf("mTargetVBMstr");
                if (index > -1)
                {
                    foreach (CLoadCondition csisLc in csisLcs)
                    {
                        var value = csisLc.ItemArray[index] as string;
                        if (!string.IsNullOrEmpty(value))
                        {
                            // The stored text is a semicolon-separated list of label:value pairs.
                            // For example "A:1.5;B:2.0" splits into two pairs and yields the
                            // labels "A" and "B".
                            var zumAndValues = value.Split(';').ToList();
                            // A single entry such as "A:1.5" gives one part and is skipped, and
                            // the search moves on to the next condition.
                            if (zumAndValues.Count > 1)
                            {
                                //just get the zums
                                foreach (var zum in zumAndValues)
                                {
                                    // Keeps the text before the first colon; a part without a
                                    // colon is kept whole.
                                    var strZum = zum.Split(':')[0];
                                    targetZumList.Add(strZum);
                                }
                                // Stops after the first condition that qualifies, so labels from
                                // later conditions are never merged in.
                                break;
                            }
                        }
                    }
                }
            }

            return targetZumList;
        }

        public virtual void CopyLoadConditionsToPatran(string sessionFileName, LengthUnit lengthUnit, ForceUnit forceUnit, double xAft, double xFwd)
        {
        }

        /// <summary>
        /// Writes the draught into all four parameter records, including the mid draught TlcMid;
        /// GetDraught reads it back from _rlsdef.Tlc.
        /// </summary>
        public virtual void SetDraught(double draught)
        {
            _rlsdef.TlcMid = draught;
            _rlsdef.Tlc = draught;
            _rhullgir.Tlc = draught;
            _lo.Tlc = draught;
            _fatigueLoadActual.T_act = draught;
        }
        public double GetDraught()
        {
            return _rlsdef.Tlc;
        }

        /// <summary>
        /// Writes to _rlsdef and _lo, while GetProbLevel reads from _lo.
        /// </summary>
        public virtual void SetProbLevel(short probLevel)
        {
            _rlsdef.probLevel = probLevel;
            _lo.probLevel = probLevel;
        }
        public short GetProbLevel()
        {
            return _lo.probLevel;
        }

        public void SetLoadCase(short loadCase)
        {
            _rlsdef.dynLoadCaseNo = loadCase;
        }
        public short GetLoadCase()
        {
            return _rlsdef.dynLoadCaseNo;
        }

        /// <summary>
        /// Writes GM into _rlsdef, _rhullgir and _fatigueLoadActual; GetGM reads it from _rlsdef.
        /// </summary>
        public virtual void SetGM(double GM)
        {
            _rlsdef.GM = GM;
            _rhullgir.GM = GM;
            _fatigueLoadActual.GM_act = GM;
        }
        public double GetGM()
        {
            return _rlsdef.GM;
        }

        /// <summary>
        /// Writes the roll radius of gyration into three records under three different field names;
        /// Getkr reads _rlsdef.r_rollGyr.
        /// </summary>
        public virtual void Setkr(double kr)
        {
            _rlsdef.r_rollGyr = kr;
            _rhullgir.kr = kr;
            _fatigueLoadActual.kr_act = kr;
        }
        public double Getkr()
        {
            return _rlsdef.r_rollGyr;
        }

        /// <summary>
        /// Linear interpolation of displacement against aft draught (mTAft) over prescribed
        /// conditions; only for MELVENIX or CSR IACS rules, otherwise 0. The list must be sorted by
        /// ascending mTAft, because the clamping below reads the first and last entries as the
        /// bounds.
        /// </summary>
        public double InterpolateDisplacement(Ship shipHM, double draught, List<CLoadCondition> lcsPrescr)
        {
            // The rule check comes first, so for other rule sets the result is 0 whatever the list
            // holds.
            if (shipHM.ApplicableRules.IsMelvenix_IACS || shipHM.ApplicableRules.IsCsr_IACS)
            {
                // A null or empty list falls back to the displacement in the ship's main
                // dimensions.
                if (lcsPrescr == null || lcsPrescr.Count <= 0)
                    return shipHM.MainDimensions.Displacement;

                if (draught <= lcsPrescr.FirstOrDefault().mTAft)
                    return lcsPrescr.FirstOrDefault().mDisplacement;

                if (draught >= lcsPrescr.LastOrDefault().mTAft)
                    return lcsPrescr.LastOrDefault().mDisplacement;

                // Finds the first pair of neighbouring rows whose aft draughts enclose the
                // draught. If none does, which can only happen with an unsorted list, the ship's
                // main-dimension displacement is returned instead.
                for (int i = 0; i < (lcsPrescr.Count - 1); i++)
                {
                    if (draught >= lcsPrescr[i].mTAft && draught <= lcsPrescr[i + 1].mTAft)
                    {
                        double x1 = lcsPrescr[i].mTAft;
                        double x2 = lcsPrescr[i + 1].mTAft;

                        double y1 = lcsPrescr[i].mDisplacement;
                        double y2 = lcsPrescr[i + 1].mDisplacement;

                        // Guards against dividing by a near-zero draught difference; rows whose
                        // aft draughts lie within 0.001 of each other give the lower row's
                        // displacement.
                        if (Math.Abs(x2 - x1) > 0.001)
                        {
                            // Straight-line interpolation rounded to a whole number, with halves
                            // rounded away from zero. For example, rows (8.0, 40000) and (10.0,
                            // 50000) with draught 9.3 give 40000 + 10000 / 2.0 × 1.3 = 46500.
                            return Math.Round(y1 + ((y2 - y1) / (x2 - x1) * (draught - x1)), 0, MidpointRounding.AwayFromZero);
                        }
                        else
                        {
                            return lcsPrescr[i].mDisplacement;
                        }
                    }
                }

                return shipHM.MainDimensions.Displacement;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Works like InterpolateDisplacement but on mWaterPlaneArea, falling back to the ship's
        /// FlareArea.AreaOfWaterplane and returning 0 when neither rule applies. The list must be
        /// sorted by ascending mTAft for the end clamping to hold.
        /// </summary>
        public double InterpolateWaterPlaneArea(Ship shipHM, double draught, List<CLoadCondition> lcsPrescr)
        {
            if (shipHM.ApplicableRules.IsMelvenix_IACS || shipHM.ApplicableRules.IsCsr_IACS)
            {
                if (lcsPrescr == null || lcsPrescr.Count <= 0)
                    return shipHM.FlareArea.AreaOfWaterplane;

                if (draught <= lcsPrescr.FirstOrDefault().mTAft)
                    return lcsPrescr.FirstOrDefault().mWaterPlaneArea;

                if (draught >= lcsPrescr.LastOrDefault().mTAft)
                    return lcsPrescr.LastOrDefault().mWaterPlaneArea;

                for (int i = 0; i < (lcsPrescr.Count - 1); i++)
                {
                    if (draught >= lcsPrescr[i].mTAft && draught <= lcsPrescr[i + 1].mTAft)
                    {
                        double x1 = lcsPrescr[i].mTAft;
                        double x2 = lcsPrescr[i + 1].mTAft;

                        double y1 = lcsPrescr[i].mWaterPlaneArea;
                        double y2 = lcsPrescr[i + 1].mWaterPlaneArea;

                        // Rows whose aft draughts lie within 0.001 of each other give the lower
                        // row's area, which avoids a near-zero divisor.
                        if (Math.Abs(x2 - x1) > 0.001)
                        {
                            // For example, rows (8.0, 1800) and (10.0, 2000) with draught 8.5 give
                            // 1800 + 200 / 2.0 × 0.5 = 1850, rounded to a whole number with halves
                            // away from zero.
                            return Math.Round(y1 + ((y2 - y1) / (x2 - x1) * (draught - x1)), 0, MidpointRounding.AwayFromZero);
                        }
                        else
                        {
                            return lcsPrescr[i].mWaterPlaneArea;
                        }
                    }
                }

                return shipHM.FlareArea.AreaOfWaterplane;
            }
            else
            {
                return 0;
            }
        }

        public void SetDisplacement(double displacement)
        {
            _rlsdef.displacement = displacement;
        }
        public double GetDisplacement()
        {
            return _rlsdef.displacement;
        }

        public void SetWaterPlaneArea(double waterPlaneArea)
        {
            _rlsdef.waterPlaneArea = waterPlaneArea;
        }
        public double GetWaterPlaneArea()
        {
            return _rlsdef.waterPlaneArea;
        }

        /// <summary>
        /// Stores the bending state as code 20 for hogging and 10 otherwise.
        /// </summary>
        public void SetIsHoggingCondition(bool hogging)
        {
            if (hogging)
                _rlsdef.swBendingState = 20;
            else
                _rlsdef.swBendingState = 10;
        }
        /// <summary>
        /// True only for code 20, so any other stored code reads as not hogging.
        /// </summary>
        public bool GetIsHoggingCondition()
        {
            return _rlsdef.swBendingState == 20;
        }

        /// <summary>
        /// Stores the load scenario as 1 for harbour and 2 otherwise; the getter is true only for
        /// 1.
        /// </summary>
        public void SetIsHarbourCondition(bool harbour)
        {
            if (harbour)
                _rlsdef.loadScenario = 1;
            else
                _rlsdef.loadScenario = 2;
        }
        public bool GetIsHarbourCondition()
        {
            return _rlsdef.loadScenario == 1;
        }

        public void AddCSISLoadConditionID(string id)
        {
            _csisLoadConditionIDs.Add(id);
        }

        /// <summary>
        /// The single-row getters below share one pattern: a null row or a null column gives a
        /// neutral value ("", 0, false or SBD) rather than an exception, so a caller cannot tell a
        /// missing value from a real zero.
        /// </summary>
        public static string GetCSISLoadConditionName(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
                return "";

            if (csisLoadCondition.IsmNameNull())
                return "";

            return csisLoadCondition.mName;
        }
        public static string GetCSISLoadConditionID(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
                return "";

            if (csisLoadCondition.IsC_OIDNull())
                return "";

            return csisLoadCondition.C_OID;
        }
        public static double GetCSISLoadConditionDraught(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
                return 0;

            if (csisLoadCondition.IsmDraughtNull())
                return 0;

            return csisLoadCondition.mDraught;
        }
        public static double GetCSISLoadConditionRollRadiusOfGyration(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
                return 0;
            if (csisLoadCondition.IsmRollRadiusOfGyrationNull())
                return 0;
            return csisLoadCondition.mRollRadiusOfGyration;
        }
        /// <summary>
        /// Returns the roll radius of gyration from the first live row, in table order, that has
        /// the given condition type and loading type and a non-null radius. It returns 0 when the
        /// data set is null or no row matches.
        /// </summary>
        public static double GetCSISLoadConditionRollRadiusOfGyration(CompAndLoadsDS csisCompAndLoadsDs, LoadConditionTypeEnum loadCondType, LoadingTypeEnum condition)
        {
            if (csisCompAndLoadsDs == null)
                return 0;

            double radiusOfGyration = 0;
            bool found = false;

            int rows = csisCompAndLoadsDs.CLoadConditionTable.Count;
            // The found flag in the loop condition ends the scan at the first match, so later
            // matching rows are ignored.
            for (int idx = 0; idx < rows && !found; idx++)
            {
                var csisCompAndLoad = csisCompAndLoadsDs.CLoadConditionTable[idx];
                // Deleted and detached rows are skipped before any column is read, because a
                // System.Data row in those states cannot be read through its current values.
                if (csisCompAndLoad == null ||
                    csisCompAndLoad.RowState == DataRowState.Deleted ||
                    csisCompAndLoad.RowState == DataRowState.Detached)
                {
                    continue; //from for
                }

                if (csisCompAndLoad.IsmTypeNull() || csisCompAndLoad.mType != (int)loadCondType)
                    continue;//from for

                if (csisCompAndLoad.IsmLoadingTypeNull() || csisCompAndLoad.mLoadingType != (int)condition)
                    continue;//from for

                // A matching row with no radius does not end the search; the scan goes on to later
                // rows.
                if (csisCompAndLoad.IsmRollRadiusOfGyrationNull())
                {
                    continue; //possible value // from for
                }

                //found
                found = true;
                radiusOfGyration = csisCompAndLoad.mRollRadiusOfGyration;
            }

            return radiusOfGyration;
        }
        /// <summary>
        /// Same search as the overload above, with the extra rule that the row's density type must
        /// also match; rows with a null density type are skipped.
        /// </summary>
        public static double GetCSISLoadConditionRollRadiusOfGyration(CompAndLoadsDS csisCompAndLoadsDS, LoadConditionTypeEnum loadCondType, LoadingTypeEnum condition, HSRDensityTypeEnum densityType)
        {
            if (csisCompAndLoadsDS == null)
                return 0;

            double radiusOfGyration = 0;
            bool found = false;

            int rows = csisCompAndLoadsDS.CLoadConditionTable.Count;
            for (int idx = 0; idx < rows && !found; idx++)
            {
                var csisCompAndLoad = csisCompAndLoadsDS.CLoadConditionTable[idx];
                if (csisCompAndLoad == null ||
                    csisCompAndLoad.RowState == DataRowState.Deleted ||
                    csisCompAndLoad.RowState == DataRowState.Detached)
                {
                    continue; //from for
                }

                if (csisCompAndLoad.IsmTypeNull() || csisCompAndLoad.mType != (int)loadCondType)
                    continue;//from for

                if (csisCompAndLoad.IsmLoadingTypeNull() || csisCompAndLoad.mLoadingType != (int)condition)
                    continue;//from for

                if (csisCompAndLoad.IsmDensityTypeNull() || csisCompAndLoad.mDensityType != (int)densityType)
                    continue;

                if (csisCompAndLoad.IsmRollRadiusOfGyrationNull())
                {
                    continue; //possible value // from for
                }

                //found
                found = true;
                radiusOfGyration = csisCompAndLoad.mRollRadiusOfGyration;
            }

            return radiusOfGyration;
        }
        /// <summary>
        /// Rounds GM to six decimals with halves away from zero, so a stored 1.23456789 comes back
        /// as 1.234568.
        /// </summary>
        public static double GetCSISLoadConditionMetacentricHeight(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
                return 0;
            if (csisLoadCondition.IsmGMNull())
                return 0;

            return System.Math.Round(csisLoadCondition.mGM, 6, System.MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Returns the GM of the first live row, in table order, whose condition type and loading
        /// type match and whose GM is set, rounded to six decimals. It returns 0 when nothing
        /// matches.
        /// </summary>
        public static double GetCSISLoadConditionMetacentricHeight(CompAndLoadsDS csisCompAndLoadsDS, LoadConditionTypeEnum loadCondType, LoadingTypeEnum condition)
        {
            if (csisCompAndLoadsDS == null)
                return 0;

            double gmValue = 0;
            bool found = false;

            int rows = csisCompAndLoadsDS.CLoadConditionTable.Count;
            for (int idx = 0; idx < rows && !found; idx++)
            {
                var csisCompAndLoad = csisCompAndLoadsDS.CLoadConditionTable[idx];
                if (csisCompAndLoad == null ||
                    csisCompAndLoad.RowState == DataRowState.Deleted ||
                    csisCompAndLoad.RowState == DataRowState.Detached)
                {
                    continue; //from for
                }

                if (csisCompAndLoad.IsmTypeNull() || csisCompAndLoad.mType != (int)loadCondType)
                    continue;//from for

                if (csisCompAndLoad.IsmLoadingTypeNull() || csisCompAndLoad.mLoadingType != (int)condition)
                    continue;//from for

                if (csisCompAndLoad.IsmGMNull())
                {
                    continue; //possible value // from for
                }

                //found
                found = true;
                // Uses the same six-decimal rounding as the single-row getter, so both paths give
                // the same value for the same row.
                gmValue = System.Math.Round(csisCompAndLoad.mGM, 6, System.MidpointRounding.AwayFromZero);
            }

            return gmValue;
        }
        /// <summary>
        /// Adds a density-type match to the GM search above; the first row that meets every
        /// condition decides the result.
        /// </summary>
        public static double GetCSISLoadConditionMetacentricHeight(CompAndLoadsDS csisCompAndLoadsDS, LoadConditionTypeEnum loadCondType, LoadingTypeEnum condition, HSRDensityTypeEnum densityType)
        {
            if (csisCompAndLoadsDS == null)
                return 0;

            double gmValue = 0;
            bool found = false;

            int rows = csisCompAndLoadsDS.CLoadConditionTable.Count;
            for (int idx = 0; idx < rows && !found; idx++)
            {
                var csisCompAndLoad = csisCompAndLoadsDS.CLoadConditionTable[idx];
                if (csisCompAndLoad == null ||
                    csisCompAndLoad.RowState == DataRowState.Deleted ||
                    csisCompAndLoad.RowState == DataRowState.Detached)
                {
                    continue; //from for
                }

                if (csisCompAndLoad.IsmTypeNull() || csisCompAndLoad.mType != (int)loadCondType)
                    continue;//from for

                if (csisCompAndLoad.IsmLoadingTypeNull() || csisCompAndLoad.mLoadingType != (int)condition)
                    continue;//from for

                if (csisCompAndLoad.IsmDensityTypeNull() || csisCompAndLoad.mDensityType != (int)densityType)
                    continue;

                if (csisCompAndLoad.IsmGMNull())
                {
                    continue; //possible value // from for
                }

                //found
                found = true;
                gmValue = System.Math.Round(csisCompAndLoad.mGM, 6, System.MidpointRounding.AwayFromZero);
            }

            return gmValue;
        }
        public static double GetCSISLoadConditionDisplacement(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
                return 0;
            if (csisLoadCondition.IsmDisplacementNull())
                return 0;
            return csisLoadCondition.mDisplacement;
        }
        public static double GetCSISLoadConditionWaterPlaneArea(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
                return 0;
            if (csisLoadCondition.IsmWaterPlaneAreaNull())
                return 0;
            return csisLoadCondition.mWaterPlaneArea;
        }
        public static int GetCSISLoadConditionType(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
                return 0;
            if (csisLoadCondition.IsmTypeNull())
                return 0;
            return csisLoadCondition.mType;
        }
        public static int GetCSISLoadConditionSeaPressureType(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
                return 0;
            if (csisLoadCondition.IsmSeaPressureTypeNull())
                return 0;
            return csisLoadCondition.mSeaPressureType;
        }
        public static int GetCSISLoadConditionLoadCase(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
                return 0;
            if (csisLoadCondition.IsmLoadCaseNull())
                return 0;
            return csisLoadCondition.mLoadCase;
        }
        public static bool GetCSISLoadConditionSaggingCondition(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
                return false;
            if (csisLoadCondition.IsmSaggingConditionNull())
                return false;
            return csisLoadCondition.mSaggingCondition;
        }
        public static int GetCSISLoadConditionMidHoldNo(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
                return 0;
            if (csisLoadCondition.IsmMidHoldNoNull())
                return 0;
            return csisLoadCondition.mMidHoldNo;
        }
        /// <summary>
        /// A null row or a null loading type gives SBD. Otherwise the stored integer is cast to
        /// LoadingTypeEnum without a range check, so an integer the enum does not define passes
        /// through unchanged.
        /// </summary>
        public static LoadingTypeEnum GetCSISLoadConditionCondition(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
                return LoadingTypeEnum.SBD;
            if (csisLoadCondition.IsmLoadingTypeNull())
                return LoadingTypeEnum.SBD;
            return (LoadingTypeEnum)csisLoadCondition.mLoadingType;
        }
    }
}
