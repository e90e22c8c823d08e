/*
 * Drives a single panel fatigue check. It builds per-load-condition lists of SIN result case slots
 * and fills them with result case numbers read from a SIN file. It then reads and transforms
 * element stresses around a hot spot for each slot and hands the assembled data to the rule
 * handler for the fatigue calculation. High cycle and low cycle data follow parallel paths through
 * separate SIN files, lists and stress collections. One SIF handler is shared, and each read
 * reopens it on the file it needs. Result case slots must therefore be built and mapped before
 * stresses are read, or every slot keeps result case number 0 and gets no stresses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.Model;

using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.SinglePanelFatigueModel.Enums;
using GALDALOR.Common;

using OBBEBEX.Sesam.Commons.SifTool;

namespace GALDALOR.Nauticus.Hull.SinglePanelFatigueModel
{
    /// <summary>
    /// Holds the ship, a rule handler built from the client passed in, and the SIF handler for
    /// whichever SIN file was opened last.
    /// </summary>
    public class SinglePanelFatigue
    {
        private Ship _theShip;
        private RuleHandler _ruleHandler;
        /// <summary>
        /// Created only by ReadSIF; stays null until one of the reading methods or ReadSIF has run.
        /// </summary>
        private SIFToolHandler _sifHandler;
        /// <summary>
        /// When true, Calculate passes a Results.h5 path in the ship's report folder to the rule
        /// handler; starts false.
        /// </summary>
        public bool GenerateHDF5 { get; set; }

        public SinglePanelFatigue(Ship theShip, RuleInprocClient ruleClient)
        {
            _ruleHandler = new RuleHandler(ruleClient);
            _theShip = theShip;
            GenerateHDF5 = false;
        }

        /// <summary>
        /// Keys 1 to 6 match the number at the start of each label.
        /// </summary>
        public static Dictionary<int, string> FillWeldJointCategories = new Dictionary<int, string>() {
            { 1, "1: Cruciform joints, transverse T-joints, plates with transverse attachments"},
            { 2, "2: Transverse butt welds"},
            { 3, "3: Longitudinal welds or attachments to plate edges"},
            { 4, "4: Longitudinal attachments on the flat bar or bulb profile"},
            { 5, "5: Longitudinal attachments and doubling plates"},
            { 6, "6: Longitudinal attachments and doubling plates supported longitudinally"},
        };
        /// <summary>
        /// Keys are running numbers, not the label numbers: key 2 is labelled "2.1" and key 5 is
        /// "2.4".
        /// </summary>
        public static Dictionary<int, string> NonWeldJointCategories = new Dictionary<int, string>() {
            { 1, "1: Rolled or extruded plates and sections"},
            { 2, "2.1: Machine cut smoothed edges."},
            { 3, "2.2: Machine cut edges, broken or rounded"},
            { 4, "2.3: Machine cut edges, not treated"},
            { 5, "2.4: Manually thermally cut edges"},
        };

        #region GenereateLoadConditions

        /// <summary>
        /// Returns the rule handler's success flag; its warning list is not passed on to the
        /// caller.
        /// </summary>
        public bool GenerateLoadConditionsAndCases(FEMFatigueGeneralData generalData)
        {
            // The load case list is refreshed before generation and again afterwards. The SIN
            // slots built below come from the list as it stands after generation.
            generalData.UpdateLoadCaseList();
            List<string> warningList;
            bool success = _ruleHandler.GenerateLoadConditions(_theShip, generalData, out warningList);
            // Slots are built here only when no result file is available; with a result file,
            // ReadResultCasesFromSIN builds and maps them.
            if (success && !generalData.ResultFileAvailable)
            {
                generalData.UpdateLoadCaseList();

                MakeSINObjectsOnLoadConds(generalData);
            }

            return success;
        }

        #endregion GenereateLoadConditions

        #region High cycle fatigue

        /// <summary>
        /// Returns false, leaving the general data untouched, if the result cases cannot be read;
        /// the high cycle SIN file stays open afterwards.
        /// </summary>
        public bool ReadResultCasesFromSIN(FEF_Model fef)
        {
            ReadSIF(fef.SinFile);
            List<ResultCase> resultCaseDictionary;
            if (!_sifHandler.ReadResultCasesFromSin(out resultCaseDictionary))
                return false;
            
            fef.GeneralData.ResultCaseDictionary = resultCaseDictionary;

            // Rebuilding the slots gives fresh entries with result case number 0, so the mapping
            // must come after this call.
            MakeSINObjectsOnLoadConds(fef.GeneralData);
            MapSinResultCases(resultCaseDictionary, fef.GeneralData.LoadConditions);

            return true;
        }

        /// <summary>
        /// Low cycle counterpart of ReadResultCasesFromSIN, working on the low cycle SIN file and
        /// the low cycle lists.
        /// </summary>
        public bool ReadResultCasesFromSINLowCycle(FEF_Model fef)
        {
            ReadSIF(fef.SinFileLowCycle);
            List<ResultCase> resultCaseDictionary;
            if (!_sifHandler.ReadResultCasesFromSin(out resultCaseDictionary))
                return false;

            fef.GeneralData.ResultCaseDictionaryLowCycle = resultCaseDictionary;

            // Builds one "Static" slot per condition in LoadConditions, while the mapping below
            // searches LoadConditionsLowCycle.
            MakeSINObjectsOnLoadConds_LowCycle(fef.GeneralData);
            MapSinResultCasesLowCycle(resultCaseDictionary, fef.GeneralData.LoadConditionsLowCycle);
            return true;
        }


        public void MakeSINObjectsOnLoadConds(FEMFatigueGeneralData generalData)
        {
            foreach (FEMFatigueLoadCondition loadCond in generalData.LoadConditions)
            {
                MakeSINObjectsOnLoadCond(generalData, loadCond);
            }
        }

        /// <summary>
        /// For each load case name in the list, adds two slots, e.g. "BSRP" gives "BSRP-1" and
        /// "BSRP-2". Which list gets them depends on ResultFileAvailable, and the other list is set
        /// to null. Every slot starts with result case number 0.
        /// </summary>
        public void MakeSINObjectsOnLoadCond(FEMFatigueGeneralData generalData, FEMFatigueLoadCondition loadCond)
        {
            if (generalData.ResultFileAvailable)
            {
                loadCond.SINResultCaseNumbers = new List<SINResultCaseNumber>();
                
                // Only one of the two slot lists is non-null at a time. Stress reading iterates
                // SINResultCaseNumbers, so it needs the result file branch.
                loadCond.ResultCaseNumbers_NoResultFile = null;
                foreach (string loadCase in generalData.LoadCaseList)
                {


                    SINResultCaseNumber resN1 = new SINResultCaseNumber();
                    loadCond.SINResultCaseNumbers.Add(resN1);
                    resN1.LoadCase = loadCase + "-1";
                    SINResultCaseNumber resN2 = new SINResultCaseNumber();
                    loadCond.SINResultCaseNumbers.Add(resN2);
                    resN2.LoadCase = loadCase + "-2";
                }
            }
            else
            {
                loadCond.SINResultCaseNumbers = null;
                loadCond.ResultCaseNumbers_NoResultFile = new List<SINResultCaseNumber>();
                foreach (string loadCase in generalData.LoadCaseList)
                {
                    SINResultCaseNumber resN1 = new SINResultCaseNumber();
                    loadCond.ResultCaseNumbers_NoResultFile.Add(resN1);
                    resN1.LoadCase = loadCase + "-1";
                    SINResultCaseNumber resN2 = new SINResultCaseNumber();
                    loadCond.ResultCaseNumbers_NoResultFile.Add(resN2);
                    resN2.LoadCase = loadCase + "-2";

                }
            }
        }
        #endregion High cycle fatigue

        #region Low cycle fatigue
        private void MakeSINObjectsOnLoadConds_LowCycle(FEMFatigueGeneralData generalData)
        {
            foreach (FEMFatigueLoadCondition loadCond in generalData.LoadConditions)
            {
                MakeSINObjectsOnLoadCond_LowCycle(loadCond);
            }
        }

        /// <summary>
        /// Replaces any earlier low cycle slots with a single one, so earlier mapped numbers are
        /// lost.
        /// </summary>
        public void MakeSINObjectsOnLoadCond_LowCycle(FEMFatigueLoadCondition loadCond)
        {
            loadCond.SINResultCaseNumbersLowCycle = new List<SINResultCaseNumber>();
            SINResultCaseNumber resN1 = new SINResultCaseNumber();
            loadCond.SINResultCaseNumbersLowCycle.Add(resN1);
            resN1.LoadCase = "Static"; //Always Static in low cycle

        }
        #endregion Low cycle fatigue

        #region Read stresses directly welded joints

        /// <summary>
        /// Fills each element's StressList with one stress record per load condition and SIN slot.
        /// It also sets the element width, both weld normal directions, the average yield strength
        /// and, for the welded types, the average thickness. Free edge hot spots take the beam path
        /// instead. Warnings are appended to the caller's list, which must not be null.
        /// </summary>
        public void ReadStressesForHotSpot(FEF_Model fef, HotSpotBase hotSpot, ref List<string> warningList)
        {
            if (hotSpot.Type == FEMFatigueHotSpotType.FreeEdge)
            {
                ReadStressesForFreeEdge(fef, (HotSpotFreeEdge)hotSpot, ref warningList);
                return;
            }

            // Reopens the high cycle SIN file even if another file was read last.
            ReadSIF(fef.SinFile);

            FEMFatigueStressTransformation trans = new FEMFatigueStressTransformation();

            double avgt1 = 0;
            double avgYield = 0;

            double[] cornerArray_v0_u0 = null;
            double[] cornerArray_v0_u1 = null;
            int elementNumber_v0_u0 = 0;
            int elementNumber_v0_u1 = 0;

            double[] cornerArray_v1_u0 = null;
            double[] cornerArray_v1_u1 = null;
            int elementNumber_v1_u0 = 0;
            int elementNumber_v1_u1 = 0;
            // Negative start value so the first element is never compared with a previous width.
            double widthOneElement = -1000;

            bool elementsAreNotMatching = false;
            bool elementIsNotQuadratic = false;

            foreach (FEMFatigueElement el in hotSpot.ElementList)
            {
                // Any earlier stresses on the element are discarded.
                el.StressList = new List<FEMFatigueStresses>();

                int topologyNumber;
                int surfaceDefinitionNumber;
                double usageFactor;
                double thickness;
                double yieldStress;
                double[] cornerCoordinatesArray;

                if (!_sifHandler.GetElInfo(fef.SinLengthUnit, fef.SinStressUnit, el.elementNumber, out topologyNumber, out surfaceDefinitionNumber, out usageFactor, out thickness, out yieldStress, out cornerCoordinatesArray))
                    throw new Exception("High cycle fatigue: Failed reading info for element " + el.elementNumber.ToString());

                avgt1 += thickness;
                avgYield += yieldStress;

                // Overwritten for every element, so the hot spot keeps the width of the last
                // element in the list.
                hotSpot.ElementWidth = CalcElementWidth(cornerCoordinatesArray, ref elementIsNotQuadratic); //Should be the same for all elements.

                // Widths differing by more than 1 length unit between consecutive elements set the
                // warning flag, e.g. 50 and 51.5.
                if (widthOneElement > 0 && Math.Abs(widthOneElement - hotSpot.ElementWidth) > 1)
                {
                    elementsAreNotMatching = true;
                }
                widthOneElement = hotSpot.ElementWidth;

                // Only elements at v and u equal to 0 or 1 supply corner arrays; others still
                // count toward the averages and get stresses. A later element at the same position
                // replaces an earlier one.
                if (el.v == 0)
                {
                    if (el.u == 0)
                    {
                        cornerArray_v0_u0 = cornerCoordinatesArray;
                        elementNumber_v0_u0 = el.elementNumber;
                    }
                    else if (el.u == 1)
                    {
                        cornerArray_v0_u1 = cornerCoordinatesArray;
                        elementNumber_v0_u1 = el.elementNumber;
                    }
                }
                else if (el.v == 1)
                {
                    if (el.u == 0)
                    {
                        cornerArray_v1_u0 = cornerCoordinatesArray;
                        elementNumber_v1_u0 = el.elementNumber;
                    }
                    else if (el.u == 1)
                    {
                        cornerArray_v1_u1 = cornerCoordinatesArray;
                        elementNumber_v1_u1 = el.elementNumber;
                    }
                }
            }

            // An empty element list also ends here, so the averages below never divide by zero.
            if (cornerArray_v0_u0 == null || cornerArray_v0_u1 == null)
                throw new Exception("High cycle fatigue: Can not calculate normal vector for elements with v = 0");
            if (cornerArray_v1_u0 == null || cornerArray_v1_u1 == null)
                throw new Exception("High cycle fatigue: Can not calculate normal vector for elements with v = 1");

            // Each row's direction is the vector along the edge shared by its u = 0 and u = 1
            // elements.
            hotSpot.WeldNormalLineDirection_v0 = CalculateNormalVector(elementNumber_v0_u0, cornerArray_v0_u0, elementNumber_v0_u1, cornerArray_v0_u1);
            hotSpot.WeldNormalLineDirection_v1 = CalculateNormalVector(elementNumber_v1_u0, cornerArray_v1_u0, elementNumber_v1_u1, cornerArray_v1_u1);

            foreach (FEMFatigueElement el in hotSpot.ElementList)
            {
                // Elements in row v = 1 use that row's direction; all others, including rows other
                // than 0 and 1, use the v = 0 direction.
                double[] normalVector = hotSpot.WeldNormalLineDirection_v0;
                if (el.v == 1)
                    normalVector = hotSpot.WeldNormalLineDirection_v1;

                foreach (FEMFatigueLoadCondition loadCond in fef.GeneralData.LoadConditions)
                {
                    // Records follow the order of conditions and then slots, so each element's
                    // list lines up index by index with the slot lists.
                    foreach (SINResultCaseNumber res in loadCond.SINResultCaseNumbers)
                    {
                        FEMFatigueStresses stresses = new FEMFatigueStresses();
                        stresses.LoadCondition = loadCond.Name;
                        stresses.LoadCase = res.LoadCase;
                        // Slots left at 0 were never mapped to a SIN result case; their record
                        // keeps only the condition and case names.
                        if (res.ResultCaseNumber != 0)
                        {
                            Double[,] sigma = new double[3, 3];

                            // Screening hot spot types are flagged so the SIF handler reads
                            // stresses for a screening analysis.
                            bool bIsScreeningAnalysis = hotSpot.Type == FEMFatigueHotSpotType.ScreeningBracketToe || hotSpot.Type == FEMFatigueHotSpotType.ScreeningKnuckleDetail;

                            if (_sifHandler.GetStresses4Load(bIsScreeningAnalysis, hotSpot.SurfaceOfWeld, res.ResultCaseNumber, el.elementNumber, fef.SinStressUnit, stresses, sigma))
                            {

                                Matrix3D localStress = new Matrix3D(sigma);

                                // The 3x3 stress tensor from the SIN file is rotated so its x axis
                                // follows the weld normal direction of the element's row, and the
                                // results are written into the record.
                                trans.AlignXWithWeldNormalLine(stresses, localStress, normalVector);
                            }
                        }

                        // Added even when no stresses were read, keeping the list aligned with the
                        // slots.
                        el.StressList.Add(stresses);
                    }
                }
            }

            // Plain averages over all elements, e.g. thicknesses 12 and 14 give 13.
            avgt1 = avgt1 / hotSpot.ElementList.Count();
            hotSpot.MinYieldStrength = avgYield / hotSpot.ElementList.Count();
            if (hotSpot.Type == FEMFatigueHotSpotType.CruciformFlange)
            {
                // The property is set only when the object is of the class matching its Type;
                // otherwise the average thickness is not stored. Undefined types store no
                // thickness.
                HotSpotCruciformFlange hs = hotSpot as HotSpotCruciformFlange;
                if (hs != null)
                    hs.Thickness_t1_net50 = avgt1;
            }
            else if (hotSpot.Type == FEMFatigueHotSpotType.CruciformWeb)
            {
                HotSpotCruciformWeb hotSpot1 = hotSpot as HotSpotCruciformWeb;
                if (hotSpot1 != null)
                    hotSpot1.Thickness_t3_net50 = avgt1;
            }
            else if (hotSpot.Type == FEMFatigueHotSpotType.WeldedDetail)
            {
                HotSpotWeldedTypea hs = hotSpot as HotSpotWeldedTypea;
                if (hs != null)
                    hs.Thickness_t1_net50 = avgt1;
            }
            else if (hotSpot.Type == FEMFatigueHotSpotType.ScreeningBracketToe)
            {
                HotSpotScreeningBracketToe hs = hotSpot as HotSpotScreeningBracketToe;
                if (hs != null)
                    hs.Thickness_t1_net50 = avgt1;
            }
            else if (hotSpot.Type == FEMFatigueHotSpotType.ScreeningKnuckleDetail)
            {
                HotSpotScreeningKnuckleDetail hs = hotSpot as HotSpotScreeningKnuckleDetail;
                if (hs != null)
                    hs.Thickness_t1_net50 = avgt1;
            }
            else if (hotSpot.Type == FEMFatigueHotSpotType.CrackPropagationAnalysis)
            {
                HotSpotWeldedTypeaCrProp hs = hotSpot as HotSpotWeldedTypeaCrProp;
                if (hs != null)
                    hs.Thickness_t1_net50 = avgt1;
            }
            else if (hotSpot.Type == FEMFatigueHotSpotType.FractureMechanics)
            {
                HotSpotWeldedTypeaFractMech hs = hotSpot as HotSpotWeldedTypeaFractMech;
                if (hs != null)
                    hs.Thickness_t1_net50 = avgt1;
            }

            // The two flags are collected over all elements, so one warning of each kind is added
            // at most.
            if (elementsAreNotMatching)
            {
                warningList.Add("High cycle fatigue: The width of one or more elements are not matching.");
            }
            if (elementIsNotQuadratic)
            {
                warningList.Add("High cycle fatigue: One or more elements are not quadratic.");
            }
        }


        /// <summary>
        /// Same steps as the high cycle read, but on the low cycle SIN file, the low cycle
        /// condition and slot lists, and each element's StressList_Static_lowCycleFat. It sets the
        /// weld normal directions but leaves the element width, yield strength and thickness of the
        /// hot spot unchanged.
        /// </summary>
        public void ReadStressesForHotSpotLowCycle(FEF_Model fef, HotSpotBase hotSpot, ref List<string> warningList)
        {
            // This replaces the open high cycle file, so a later high cycle read reopens its own
            // file.
            ReadSIF(fef.SinFileLowCycle);

            FEMFatigueStressTransformation trans = new FEMFatigueStressTransformation();

            double[] cornerArray_v0_u0 = null;
            double[] cornerArray_v0_u1 = null;
            int elementNumber_v0_u0 = 0;
            int elementNumber_v0_u1 = 0;

            double[] cornerArray_v1_u0 = null;
            double[] cornerArray_v1_u1 = null;
            int elementNumber_v1_u0 = 0;
            int elementNumber_v1_u1 = 0;
            double widthOneElement = -1000;

            bool elementsAreNotMatching = false;
            bool elementIsNotQuadratic = false;

            foreach (FEMFatigueElement el in hotSpot.ElementList)
            {
                el.StressList_Static_lowCycleFat = new List<FEMFatigueStresses>();

                int topologyNumber;
                int surfaceDefinitionNumber;
                double usageFactor;
                double thickness;
                double yieldStress;
                double[] cornerCoordinatesArray;

                if (!_sifHandler.GetElInfo(fef.SinLengthUnit, fef.SinStressUnit, el.elementNumber, out topologyNumber, out surfaceDefinitionNumber, out usageFactor, out thickness, out yieldStress, out cornerCoordinatesArray))
                    throw new Exception("Low cycle fatigue: Failed reading info for element " + el.elementNumber.ToString());

                // The width is kept locally; the hot spot's ElementWidth must stay the value from
                // the high cycle read for the check at the end.
                double elmWidth = CalcElementWidth(cornerCoordinatesArray, ref elementIsNotQuadratic);
                if (widthOneElement > 0 && Math.Abs(widthOneElement - elmWidth) > 1)
                {
                    elementsAreNotMatching = true;
                }
                widthOneElement = elmWidth;

                if (el.v == 0)
                {
                    if (el.u == 0)
                    {
                        cornerArray_v0_u0 = cornerCoordinatesArray;
                        elementNumber_v0_u0 = el.elementNumber;
                    }
                    else if (el.u == 1)
                    {
                        cornerArray_v0_u1 = cornerCoordinatesArray;
                        elementNumber_v0_u1 = el.elementNumber;
                    }
                }
                else if (el.v == 1)
                {
                    if (el.u == 0)
                    {
                        cornerArray_v1_u0 = cornerCoordinatesArray;
                        elementNumber_v1_u0 = el.elementNumber;
                    }
                    else if (el.u == 1)
                    {
                        cornerArray_v1_u1 = cornerCoordinatesArray;
                        elementNumber_v1_u1 = el.elementNumber;
                    }
                }
            }

            if (cornerArray_v0_u0 == null || cornerArray_v0_u1 == null)
                throw new Exception("Low cycle fatigue: Can not calculate normal vector for elements with v = 0");
            if (cornerArray_v1_u0 == null || cornerArray_v1_u1 == null)
                throw new Exception("Low cycle fatigue: Can not calculate normal vector for elements with v = 1");

            hotSpot.WeldNormalLineDirection_v0 = CalculateNormalVector(elementNumber_v0_u0, cornerArray_v0_u0, elementNumber_v0_u1, cornerArray_v0_u1);
            hotSpot.WeldNormalLineDirection_v1 = CalculateNormalVector(elementNumber_v1_u0, cornerArray_v1_u0, elementNumber_v1_u1, cornerArray_v1_u1);

            foreach (FEMFatigueElement el in hotSpot.ElementList)
            {
                double[] normalVector = hotSpot.WeldNormalLineDirection_v0;
                if (el.v == 1)
                    normalVector = hotSpot.WeldNormalLineDirection_v1;

                // Records follow the low cycle conditions and their slots in order.
                foreach (FEMFatigueLoadCondition loadCond in fef.GeneralData.LoadConditionsLowCycle)
                {
                    foreach (SINResultCaseNumber res in loadCond.SINResultCaseNumbersLowCycle)
                    {
                        FEMFatigueStresses stresses = new FEMFatigueStresses();
                        stresses.LoadCondition = loadCond.Name;
                        stresses.LoadCase = res.LoadCase;
                        if (res.ResultCaseNumber != 0)
                        {
                            Double[,] sigma = new double[3, 3];

                            bool bIsScreeningAnalysis = hotSpot.Type == FEMFatigueHotSpotType.ScreeningBracketToe || hotSpot.Type == FEMFatigueHotSpotType.ScreeningKnuckleDetail;

                            if (_sifHandler.GetStresses4Load(bIsScreeningAnalysis, hotSpot.SurfaceOfWeld, res.ResultCaseNumber, el.elementNumber, fef.SinStressUnit, stresses, sigma))
                            {

                                Matrix3D localStress = new Matrix3D(sigma);

                                trans.AlignXWithWeldNormalLine(stresses, localStress, normalVector);
                            }
                        }

                        // Added even for unmapped slots, so each element's list lines up with the
                        // low cycle slots.
                        el.StressList_Static_lowCycleFat.Add(stresses);
                    }
                }
            }

            if (elementsAreNotMatching)
            {
                warningList.Add("Low cycle fatigue: The width of one or more elements are not matching.");
            }
            if (elementIsNotQuadratic)
            {
                warningList.Add("Low cycle fatigue: One or more elements are not quadratic.");
            }
            // Relative check of the last low cycle element width against the high cycle width,
            // e.g. 50.1 against 50 gives 0.002 and a warning. A meaningful result needs
            // ReadStressesForHotSpot to have run first.
            if (Math.Abs(widthOneElement - hotSpot.ElementWidth) / hotSpot.ElementWidth > 0.001)
                warningList.Add("Low cycle fatigue: The element width for SIN-file for low cycle fatigue is not matching the SIN-file for high cycle fatigue. This will affect calculations.");

        }

        #endregion Read stresses for directly welded joints

        #region Read stresses for free edges

        /// <summary>
        /// Reads beam element data for a free edge hot spot. There are no corner arrays and no weld
        /// normal transformation, and only the yield strength is averaged.
        /// </summary>
        private void ReadStressesForFreeEdge(FEF_Model fef, HotSpotFreeEdge hotSpot, ref List<string> warningList)
        {
            // The ref parameter is replaced with a new empty list, so the caller's variable no
            // longer holds warnings added before this call.
            warningList = new List<string>();
            ReadSIF(fef.SinFile);

            double avgYield = 0;
            

            foreach (FEMFatigueElement el in hotSpot.ElementList)
            {
                // Earlier stresses on the element are discarded.
                el.StressList = new List<FEMFatigueStresses>();

                int topologyNumber;
                int surfaceDefinitionNumber;
                double usageFactor;
                double yieldStress;

                // The returned success value is not checked; the yield stress it gives is summed
                // as is.
                _sifHandler.GetBeamElInfo(fef.SinStressUnit, el.elementNumber, out topologyNumber, out surfaceDefinitionNumber, out usageFactor, out yieldStress);

                avgYield += yieldStress;

                foreach (FEMFatigueLoadCondition loadCond in fef.GeneralData.LoadConditions)
                {
                    foreach (SINResultCaseNumber res in loadCond.SINResultCaseNumbers)
                    {
                        FEMFatigueStresses stresses = new FEMFatigueStresses();
                        stresses.LoadCondition = loadCond.Name;
                        stresses.LoadCase = res.LoadCase;
                        // Only mapped slots are read; unmapped ones keep just the condition and
                        // case names.
                        if (res.ResultCaseNumber != 0)
                        {
                            _sifHandler.GetBeamStresses4Load(res.ResultCaseNumber, el.elementNumber, fef.SinStressUnit, stresses);
                        }

                        // Added for every slot, keeping the element's list aligned with the slot
                        // lists.
                        el.StressList.Add(stresses);
                    }
                }
            }

            // With an empty element list this is 0/0 in double arithmetic, so the yield strength
            // becomes NaN.
            hotSpot.MinYieldStrength = avgYield / hotSpot.ElementList.Count();

        }

        #endregion Read stresses for free edges

        #region General helpers

        /// <summary>
        /// Corner arrays are flat x, y, z triples. Every node of A is compared with every node of
        /// B. The first shared node found is the start point and the last shared node found is the
        /// end point. For shared nodes (0,50,0) then (0,0,0) the result is (0,50,0). The vector is
        /// not normalised, and its sign follows A's node order.
        /// </summary>
        public static double[] CalculateNormalVector(int elmAno, double[] elmA, int elmBno, double[] elmB)
        {
            // Trailing values that do not make up a full triple are ignored.
            int nnA = elmA.Length / 3;
            double[] nodeA_common = null;
            double[] nodeB_common = null;
            for (int i = 0; i < nnA; i++)
            {
                double Ax = elmA[i * 3];
                double Ay = elmA[i * 3 + 1];
                double Az = elmA[i * 3 + 2];

                int nnB = elmB.Length / 3;
                for (int j = 0; j < nnB; j++)
                {
                    double Bx = elmB[j * 3];
                    double By = elmB[j * 3 + 1];
                    double Bz = elmB[j * 3 + 2];

                    // Nodes count as the same when each coordinate differs by less than 0.0001.
                    if (Math.Abs(Bx - Ax) < 0.0001 &&
                        Math.Abs(By - Ay) < 0.0001 &&
                        Math.Abs(Bz - Az) < 0.0001)
                    {
                        if (nodeA_common == null)
                        {
                            nodeA_common = new double[] { Ax, Ay, Az };
                        }
                        else
                        {
                            // With more than two shared nodes, later matches overwrite this, so
                            // the last one found is used.
                            nodeB_common = new double[] { Ax, Ay, Az };
                        }
                    }
                }
            }

            // Fewer than two shared nodes throws, including the case of exactly one shared node.
            if (nodeA_common == null || nodeB_common == null)
            {
                throw new Exception("The elements " + elmAno.ToString() + " and " + elmBno.ToString() + " has no matching nodes. Not able to calculate normal vector.");
            }

            return new double[] { nodeA_common[0] - nodeB_common[0], nodeA_common[1] - nodeB_common[1], nodeA_common[2] - nodeB_common[2] };
        }

        /// <summary>
        /// Walks the closed outline of the element, starting with the edge from the last node back
        /// to the first. For corners (0,0),(50,0),(50,60),(0,60) the edges are 60, 50, 60, 50. The
        /// flag is set and the result is 50. The result is the length of the edge ending at the
        /// last node.
        /// </summary>
        private double CalcElementWidth(double[] CornerArray, ref bool elementIsNotQuadratic)
        {
            // Negative start so the first edge is not compared with anything; an empty array
            // returns this -10.
            double lastLen = -10;

            int nodes = CornerArray.Length / 3;
            for (int i = 0; i < nodes; i++)
            {
                double len = 0;
                double difX;
                double difY;
                double dif;
                if (i == 0)
                {
                    difX = CornerArray[0] - CornerArray[(nodes - 1) * 3];
                    difY = CornerArray[1] - CornerArray[(nodes - 1) * 3 + 1];
                    dif = CornerArray[2] - CornerArray[(nodes - 1) * 3 + 2];
                }
                else
                {
                    difX = CornerArray[i * 3] - CornerArray[(i - 1) * 3];
                    difY = CornerArray[i * 3 + 1] - CornerArray[(i - 1) * 3 + 1];
                    dif = CornerArray[i * 3 + 2] - CornerArray[(i - 1) * 3 + 2];
                }
                len = System.Math.Sqrt(difX * difX + difY * difY + dif * dif);

                // The flag is only ever set to true here, never reset, so it accumulates over all
                // elements the caller measures.
                if (lastLen > 0 && Math.Abs(len - lastLen) > 1) // Quadratic elements should be respected
                    elementIsNotQuadratic = true;

                lastLen = len;
            }
            return lastLen;
        }


        #endregion General helpers

        #region Calculations

        /// <summary>
        /// Returns the rule handler's message log. Without GenerateHDF5 the file name passed stays
        /// empty.
        /// </summary>
        public MessageLog Calculate(FEMFatigueGeneralData generalData, HotSpotBase hotSpotData)
        {
            string h5fileName = "";
            if (GenerateHDF5)
            {
                // The file name is joined with a backslash, giving a Windows-style path.
                h5fileName = _theShip.ReportFolder() + "\\Results.h5";
            }

            return _ruleHandler.CalculateFatigue(h5fileName, _theShip, generalData, hotSpotData);


        }

        /// <summary>
        /// Closes whichever SIN file the last ReadSIF opened; it needs a prior read, because the
        /// handler is created there.
        /// </summary>
        public void CloseSinFile()
        {
            _sifHandler.CloseSif();
        }

        #endregion Calculations

        #region Helpers

        /// <summary>
        /// Fills result case numbers into the high cycle slots by parsing SIN result case names
        /// split on underscores. Names with fewer than six parts, or whose third part is not "F",
        /// are skipped. Names whose condition or slot cannot be found are skipped as well.
        /// </summary>
        private void MapSinResultCases(List<ResultCase> resultCaseDictionary, List<FEMFatigueLoadCondition> loadConditions)
        {
            foreach (ResultCase resultCase in resultCaseDictionary)
            {
                string[] split = resultCase.Name.Split('_');
                if (split.Length >= 6 && split[2] == "F")
                {
                    // The second part is the condition code, e.g. "LC1" becomes "Homogeneous".
                    string lcName = GetLoadConditionName(split[1]);
                    // The fifth and sixth parts give the load case, e.g. "BSR" and "1P" become
                    // "BSR-1P", which becomes "BSRP-1" to match a slot name.
                    string loadCaseName = GetLoadCaseName(split[4] + "-" + split[5].Trim());
                    var lc = loadConditions.Find(l => l.Name == lcName);
                    if (lc != null)
                    {
                        // This list is null when no result file is available, which makes Find
                        // throw; the result file branch must have built it.
                        var rc = lc.SINResultCaseNumbers.Find(lc => lc.LoadCase == loadCaseName);
                        if (rc != null)
                        {
                            // A later SIN case with the same parsed names overwrites an earlier
                            // number.
                            rc.ResultCaseNumber = resultCase.Num;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same parsing as MapSinResultCases, but matched against low cycle conditions and their
        /// low cycle slots.
        /// </summary>
        private void MapSinResultCasesLowCycle(List<ResultCase> resultCaseDictionary, List<FEMFatigueLoadCondition> loadConditions)
        {
            foreach (ResultCase resultCase in resultCaseDictionary)
            {
                string[] split = resultCase.Name.Split('_');
                if (split.Length >= 6 && split[2] == "F")
                {
                    string lcName = GetLoadConditionName(split[1]);
                    string loadCaseName = GetLoadCaseName(split[4] + "-" + split[5].Trim());
                    var lc = loadConditions.Find(l => l.Name == lcName);
                    if (lc != null)
                    {
                        // The only low cycle slot is named "Static", so only a parsed load case
                        // name of "Static" finds it.
                        var rc = lc.SINResultCaseNumbersLowCycle.Find(lc => lc.LoadCase == loadCaseName);
                        if (rc != null)
                        {
                            rc.ResultCaseNumber = resultCase.Num;
                        }

                    }
                }
            }

        }

        /// <summary>
        /// Several codes share a name, e.g. "LC1", "A1" and "B1" all give "Homogeneous".
        /// </summary>
        private string GetLoadConditionName(string LC)
        {
            if (LC == "LC1")
            {
                return "Homogeneous";
            }
            else if (LC == "LC2")
            {
                return "Alternate";
            }
            else if (LC == "LC3")
            {
                return "NormalBallast";
            }
            else if (LC == "LC6")
            {
                return "HeavyBallast";
            }
            else if (LC == "A1" || LC == "B1")
            {
                return "Homogeneous";
            }
            else if (LC == "A2" || LC == "B2")
            {
                return "NormalBallast";
            }
            // Codes not listed give an empty name.
            return "";
        }

        /// <summary>
        /// Moves the side letter in front of the dash for the listed cases, e.g. "OST-2S" becomes
        /// "OSTS-2"; any other name is returned unchanged.
        /// </summary>
        private string GetLoadCaseName(string loadcase)
        {
            if (loadcase == "BSR-1P")
                return "BSRP-1";
            else if (loadcase == "BSR-2P")
                return "BSRP-2";
            else if (loadcase == "BSR-1S")
                return "BSRS-1";
            else if (loadcase == "BSR-2S")
                return "BSRS-2";

            else if (loadcase == "BSP-1P")
                return "BSPP-1";
            else if (loadcase == "BSP-2P")
                return "BSPP-2";
            else if (loadcase == "BSP-1S")
                return "BSPS-1";
            else if (loadcase == "BSP-2S")
                return "BSPS-2";

            else if (loadcase == "OST-1P")
                return "OSTP-1";
            else if (loadcase == "OST-2P")
                return "OSTP-2";
            else if (loadcase == "OST-1S")
                return "OSTS-1";
            else if (loadcase == "OST-2S")
                return "OSTS-2";

            return loadcase;
        }

        /// <summary>
        /// Closes any open handler before creating a new one, so only one SIN file is open at a
        /// time and earlier reads are replaced.
        /// </summary>
        public void ReadSIF(string SINFile)
        {
            if (_sifHandler != null)
            {
                _sifHandler.CloseSif();
            }
            _sifHandler = new SIFToolHandler();
            _sifHandler.ReadSIF(SINFile);
        }

        #endregion Helpers

    }

    /// <summary>
    /// Links a load case name to a SIN result case number.
    /// </summary>
    public class SINResultCaseNumber
    {

        #region Properties
        public string LoadCase { get; set; }
        /// <summary>
        /// The value 0 marks a slot that no SIN result case has been mapped to; stress reading
        /// skips such slots.
        /// </summary>
        public int ResultCaseNumber { get; set; }
        #endregion  Properties

        #region Constructors
        public SINResultCaseNumber() { }

        #endregion  Constructors

    }

}
