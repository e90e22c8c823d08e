/*
 * Splits every panel of a cross-section into consecutive stretches between stiffened nodes,
 * decides the capacity model type of each stretch, and builds the matching model object into the
 * panel's CapacityModels collection. MakeCapacityModels drives the walk. AnalyseBucklingPanel
 * merges the per-segment verdicts of AnalyseSegment into one type and may shorten the stretch.
 * AnalyseSegment relies on segmentIsFreeFlange, DetermineStiffenerOrientation and the cut-out size
 * tests. One of the Make...CapacityModel methods then fills in geometry and stiffener data.
 * Problems are reported as formatted text in the caller's error and warning lists, and the
 * cross-section given to the constructor supplies the panels, the standard longitudinal span and
 * the symmetry flag.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.MELVENIX;
using System;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    /// <summary>
    /// Contains all data that determine which CapacityModel should be made where and by which components. Also handles method 
    /// for making Capacity models
    /// </summary>
    public class MCapacityModelGenerator
    {
        /// <summary>
        /// Cross-section whose panels receive the generated models. Its StdLongSpan is the fallback
        /// model length and its IsSymmetric flag controls mirroring about the centre line. It is
        /// only assigned in the constructor.
        /// </summary>
        private MCrossSection _crossSection;

        /// <summary>
        /// Cap on loop passes per panel. The while test allows passes while the counter before
        /// incrementing is at most 1000, so at most 1001 stretches are processed. A counter of 1001
        /// afterwards marks the panel as not fully covered.
        /// </summary>
        private const int _maxIterations = 1000;

        /// <summary>
        ///  Creates a MCapacityModelGenerator from a cross-section
        /// </summary>
        /// <param name="crossSection">Cross-section containing the buckling panels</param>
        public MCapacityModelGenerator(MCrossSection crossSection)
        {
            // Nothing is computed here; all generation happens in MakeCapacityModels.
            _crossSection = crossSection;
        }

        /// <summary>
        /// Decides which sub method to call for all buckling panels
        /// </summary>
        /// <param name="errorList">Error list</param>
        /// <param name="warningList">Warning list</param>
        public bool MakeCapacityModels(MEnumHULSAnalysisType analysistype, MList<string> errorList, MList<string> warningList)
        {
            // A span below TOLERANCE is treated as unset. It only raises a warning, because the
            // value is still used later as a length: as the fallback in lengthOfCapacityModel and
            // as the panel length for transverse girder models.
            if (_crossSection.StdLongSpan < MConst.TOLERANCE)
                warningList.Add("The standard span of longitudinals in the Cross-section name and position dialog is not set. This might result in errors.");

            // Spacing warnings are collected in a separate list first and then appended, so they
            // appear together ahead of any warning produced during model generation.
            MList<string> spacingWarnings = new MList<string>();
            foreach (MPanel panel in _crossSection.Panels)
            {
                // Stiffener spacing is computed for every panel before any capacity model is built
                // from stiffener data, so this loop must stay ahead of the generation loop below.
                panel.CalcSpacingForStiffeners(spacingWarnings);
            }
            foreach (string warning in spacingWarnings)
            {
                warningList.Add(warning);
            }
            
            // The iterator and the 1-based counter pi advance together. pi is the panel sequence
            // number that every builder stores as iPan.
            MContainerIterator<MPanel> itp = _crossSection.Panels.InitIterator();
            for (int pi = 1; pi <= _crossSection.Panels.GetItemsInContainer(); ++pi, ++itp)
            {
                MPanel panel = itp.Current();
                
                // Replaces the panel's collection, so each run regenerates its models from
                // scratch. ScriptIds below are chosen against this fresh collection.
                panel.CapacityModels = new MPanelCollection<MCapacityModel>();

                // Curve distances along the panel that bound the current stretch. The first
                // stretch starts at 0, the panel start.
                double cDistBpStart = 0;
                double cDistBpEnd = 0;
                MNode endNode = null;
                MNode startNode = null;
                // Both lookups query 0.1 beyond the current start. The previous stiff node is then
                // the one at the start, and the next stiff node is the first one after it, which
                // becomes the tentative end of the stretch.
                panel.GetPrevStiffNode(cDistBpStart + 0.1, out startNode);
                panel.GetNextStiffNode(cDistBpStart + 0.1, out endNode);
                // generatedCapacityModels limits passes to _maxIterations. failedGeneration counts
                // stretches whose type could not be determined; the loop stops at the sixth.
                int generatedCapacityModels = 0;
                int failedGeneration = 0;

                // The loop ends normally when the next stiff node lookup returns the same node as
                // the start, which means no stiff node lies beyond it.
                while (startNode != endNode && generatedCapacityModels <= _maxIterations && failedGeneration <= 5)
                {
                    generatedCapacityModels++;
                    // Tentative end of the stretch. AnalyseBucklingPanel may move both this
                    // distance and endNode back to where a curved and a non-curved part meet.
                    cDistBpEnd = panel.curLen(endNode);

                    
                    // A gap under 1 in either direction only warns; the message calls this unit
                    // mm. The error branch is reached only when the end lies at least 1 before the
                    // start. Example: start 500 and end 500.4 gives the warning; start 500 and end
                    // 300 gives the geometry error. Neither case stops model generation.
                    if (Math.Abs(cDistBpEnd - cDistBpStart) < 1)
                        warningList.Add(MakeErrorWarningString(panel, startNode, endNode, "The distance between the nodes are less than 1 mm. Please check if there are two nodes at the point."));
                    else if (cDistBpEnd - cDistBpStart < 1)
                        errorList.Add(MakeErrorWarningString(panel, startNode, endNode, "Geometry error. Please check the segments and consider to re-model."));
                    

                    // Reset for each stretch. successResult stays true unless one of the
                    // transverse builders reports failure.
                    MEnumElementType elementType = MEnumElementType.Undefined;
                    Boolean successResult = true;

                    // Passed by ref because the analysis can cut the stretch short at a curvature
                    // change. In that case the next pass resumes from the shortened end.
                    elementType = AnalyseBucklingPanel(panel, cDistBpStart, ref cDistBpEnd, ref endNode, analysistype, errorList, warningList);

                    // Dispatch on the merged element type. Each builder creates its own model type
                    // and registers it in panel.CapacityModels.
                    if (elementType == MEnumElementType.CurvedElement)
                    {
                        MakeCurvedCapacityModel(pi, panel, cDistBpStart, cDistBpEnd, errorList, warningList);
                    }
                    else if (elementType == MEnumElementType.U3element)
                    {
                        // Plain and cut-out U3 stretches share one builder and differ only in the
                        // element type stored on the model.
                        MakeU3CapacityModel(pi, panel, cDistBpStart, cDistBpEnd, MEnumElementType.U3element);
                    }
                    else if (elementType == MEnumElementType.CutOutU3)
                    {
                        MakeU3CapacityModel(pi, panel, cDistBpStart, cDistBpEnd, MEnumElementType.CutOutU3);
                    }
                    else if (elementType == MEnumElementType.S3longitudinal)
                    {
                        // S3longitudinal and CutOutLongStiffened both go to MakeS3CapacityModel,
                        // which creates one model per longitudinal stiffener in the stretch.
                        MakeS3CapacityModel(pi, panel, cDistBpStart, cDistBpEnd, MEnumElementType.S3longitudinal, errorList, warningList);
                    }
                    else if (elementType == MEnumElementType.CutOutLongStiffened)
                    {
                        MakeS3CapacityModel(pi, panel, cDistBpStart, cDistBpEnd, MEnumElementType.CutOutLongStiffened, errorList, warningList);
                    }
                    else if (elementType == MEnumElementType.CutOutTransvStiffenedWithSecStiff)
                    {
                        // Only the transverse builder's result is checked. A false result aborts
                        // the whole run at the test below.
                        successResult = MakeS3TransverseCapacityModel(pi, panel, cDistBpStart, cDistBpEnd,
                            MEnumElementType.CutOutTransvStiffenedWithSecStiff, errorList, warningList);
                    }
                    else if (elementType == MEnumElementType.CutOutTransvStiffened)
                    {
                        successResult = MakeS3TransverseCapacityModel(pi, panel, cDistBpStart, cDistBpEnd,
                            MEnumElementType.CutOutTransvStiffened, errorList, warningList);
                    }
                    else if (elementType == MEnumElementType.CutOutCN301)
                    {
                        // Builds one parent model with two free-edge parts on either side of the
                        // cut-out.
                        MakeCutOutCN301CapacityModel(pi, panel, cDistBpStart, cDistBpEnd, MEnumElementType.CutOutCN301, errorList, warningList);
                    }
                    else if (elementType == MEnumElementType.S3transverse)
                    {
                        successResult = MakeS3TransverseCapacityModel(pi, panel, cDistBpStart, cDistBpEnd,
                            MEnumElementType.S3transverse, errorList, warningList);
                    }
                    else if (elementType == MEnumElementType.FreeEdgeElement)
                    {
                        // Free edges get a single model covering the whole stretch.
                        MakeFreeEdgeCapacityModel(pi, panel, MEnumElementType.FreeEdgeElement, cDistBpStart, cDistBpEnd, errorList, warningList);
                    }
                    else if (elementType != MEnumElementType.DummyPanel){
                        failedGeneration++;
                        errorList.Add(MakeErrorWarningString(panel, startNode, endNode, "Did not manage to determine capacity model type."));
                    }

                    // Returning here leaves the remaining panels unprocessed, so they keep the
                    // collections they had before this call.
                    if (!successResult)
                    {
                        return false;
                    }

                    // The next stretch starts where this one ended. This may be the node chosen by
                    // AnalyseBucklingPanel rather than the stiff node found before, so stretches
                    // tile the panel without gaps.
                    startNode = endNode;
                    cDistBpStart = cDistBpEnd;
                    panel.GetNextStiffNode(cDistBpStart + 0.1, out endNode);
                }
                // If the loop stopped early, through the failure or iteration cap, before reaching
                // the panel's end node, the whole panel is flagged.
                if (endNode != panel.EndNode ||
                    generatedCapacityModels > _maxIterations)
                    errorList.Add(MakeErrorWarningString(panel, panel.StartNode, panel.EndNode, "It has not been generated capacity models for the whole panel. Please check the panel thoroughly."));
            }
            // True is returned even when errors were added, so callers must inspect errorList to
            // know whether the models are usable.
            return true;
        }

        /// <summary>
        /// Returns a string describing an error or a warning located at a certain position and with one segment.
        /// </summary>
        /// <param name="panel">The panel the error/warning concerns</param>
        /// <param name="start">The position of the error/warning</param>
        /// <param name="end">The position of the error/warning</param>
        /// <param name="errorString">The actual error or warning message</param>
        /// <returns></returns>
        public static string MakeErrorWarningString(MPanel panel, MPoint start, MPoint end, string errorString)
        {
            // Produces "Name, (y, z) -> (y, z): message" with coordinates rounded to whole
            // numbers. Math.Round rounds halves to even. Example: start (1234.6, 0.4) and end
            // (2000.2, 15.5) on panel "Deck" give "Deck, (1235, 0) -> (2000, 16): " followed by
            // the message.
            string retString = panel.Name + ", (";
            retString += Math.Round(start.Y, 0) + ", " + Math.Round(start.Z, 0) + ") -> (";
            retString += Math.Round(end.Y, 0) + ", " + Math.Round(end.Z, 0) + "): ";
            retString += errorString;
            return retString;
        }

        /// <summary>
        /// Making capacity model with one cut-out CN 30.1 Capacity Model - Main Panel With One Cut-Out - CN_301_MPOC shd
        /// </summary>
        /// <param name="iPan">Panel number in cross-section</param>
        /// <param name="panel"></param>
        /// <param name="cDistBpStart">Start of capacity model on panel in curve distance</param>
        /// <param name="cDistBpEnd">End of capacity model on the panel in curve distance</param>
        /// <param name="mEnumElementType"></param>
        /// <param name="errorList"></param>
        /// <param name="warningList"></param>
        private void MakeCutOutCN301CapacityModel(int iPan, MPanel panel, double cDistBpStart, double cDistBpEnd,
                                                  MEnumElementType mEnumElementType, MList<string> errorList,
                                                  MList<string> warningList)
        {
            // Finds the cut-out that overlaps the stretch. Strict comparisons mean a cut-out that
            // only touches an end of the stretch does not count. The first overlapping cut-out is
            // used; each further one adds an error.
            MCutOut cutout = null;
            for (MPanelIterator<MCutOut> iteratorCutout = panel.Cutouts.InitIterator(); iteratorCutout.Current() != null; iteratorCutout++)
            {
                MCutOut co = iteratorCutout.Current();
                if (cDistBpEnd > co.CurveDistance && cDistBpStart < co.getEndCurveDistance())
                {
                    if (cutout == null)
                        cutout = co;
                    else
                    {
                        MPoint aPoint = new MPoint();
                        panel.curNewPoint(cDistBpStart, ref aPoint);
                        MPoint bpPoint = new MPoint();
                        panel.curNewPoint(cDistBpEnd, ref bpPoint);
                        errorList.Add(MakeErrorWarningString(panel, aPoint, bpPoint, "More than one cut out on capacity model is not supported"));
                    }
                }
            }

            // The cut-out's own extent in curve distance splits the stretch into the two parts
            // built below.
            double cutOutStart = cutout.CurveDistance;
            double cutOutEnd = cutout.getEndCurveDistance();


            // The parent model is registered on the panel. The two parts are created by
            // FreeEdgeCapacityModel, which does not add them to the panel collection, so they
            // exist only as Part1 and Part2.
            MCutOutCN301CapacityModel capacityModel = new MCutOutCN301CapacityModel();
            capacityModel.InitializeCapacityModel(0, panel, 0, iPan, 0, MEnumElementType.CutOutCN301, cDistBpStart, cDistBpEnd);
            capacityModel.ScriptId = MPilotObject.GetUniqueScriptID(panel.CapacityModels.GetArrayList(), "CapacityModel");
            panel.CapacityModels.Add(capacityModel);
            // Part1 runs from the stretch start to the cut-out start, and Part2 from the cut-out
            // end to the stretch end.
            capacityModel.Part1 = FreeEdgeCapacityModel(iPan, panel, MEnumElementType.CutOutCN301, cDistBpStart, cutOutStart, warningList);
            capacityModel.Part2 = FreeEdgeCapacityModel(iPan, panel, MEnumElementType.CutOutCN301, cutOutEnd, cDistBpEnd, warningList);

            // Overrides the L1 set in FreeEdgeCapacityModel with four thirds of the cut-out
            // breadth. Example: a 600 wide cut-out gives L1 = 800 for both parts.
            capacityModel.Part1.L1 = 4.0 / 3.0 * cutout.Breadth;
            capacityModel.Part2.L1 = 4.0 / 3.0 * cutout.Breadth;
        }

        /// <summary>
        /// Making capacity model with two main panel without cut-out FrMPWoCs_CN301 shd
        /// </summary>
        /// <param name="iPan">Panel number in cross-section</param>
        /// <param name="panel"></param>
        /// <param name="elementType">Capacity model of type MEnumElementType.FreeEdgeElement</param>
        /// <param name="cDistBpStart">Start of capacity model on panel in curve distance</param>
        /// <param name="cDistBpEnd">End of capacity model on the panel in curve distance</param>
        /// <param name="warningList"></param>
        private void MakeFreeEdgeCapacityModel(int iPan, MPanel panel, MEnumElementType elementType, double cDistBpStart,
                                               double cDistBpEnd, MList<string> errorList, MList<string> warningList)
        {
            // Thin wrapper that builds the free-edge model and registers it. The ScriptId is
            // chosen before Add, so it is compared only with models already on the panel.
            MClassNote301CapacityModel capacityModel = FreeEdgeCapacityModel(iPan, panel, elementType, cDistBpStart, cDistBpEnd, warningList);
            capacityModel.ScriptId = MPilotObject.GetUniqueScriptID(panel.CapacityModels.GetArrayList(), "CapacityModel");
            panel.CapacityModels.Add(capacityModel);
        }

        /// <summary>
        /// Makes a MClassNote301CapacityModel that covers a free edge
        /// </summary>
        /// <param name="iPan">Which panel the free edge element is on</param>
        /// <param name="panel">Which panel the free edge element is on</param>
        /// <param name="elementType">Which type of element the free edge element is of</param>
        /// <param name="cDistBpStart">Where the element starts</param>
        /// <param name="cDistBpEnd">Where the element ends</param>
        /// <param name="warningList">Warning list</param>
        /// <returns>The MClassNote301CapacityModel</returns>
        private MClassNote301CapacityModel FreeEdgeCapacityModel(int iPan, MPanel panel, MEnumElementType elementType, double cDistBpStart,
                                                double cDistBpEnd, MList<string> warningList)
        {
            // The model's length L1 comes from lengthOfCapacityModel, which gives rigid-frame
            // spacing or the standard span. Its width L2 is the breadth that
            // InitializeCapacityModel derived from the start and end distances.
            MClassNote301CapacityModel capacityModel = new MClassNote301CapacityModel();
            capacityModel.InitializeCapacityModel(0, panel, 0, iPan, 0, elementType, cDistBpStart, cDistBpEnd);
            ((IRpPlate)capacityModel).L1 = lengthOfCapacityModel(panel, cDistBpStart, cDistBpEnd);
            ((IRpPlate)capacityModel).L2 = capacityModel.Breadth;
            ((IRpPlate)capacityModel).plateType = 2;

            // Set when any longitudinal stiffener lies wholly inside the range; both ends are
            // inclusive. Such stiffeners are still put in the model's list, but the user is
            // warned. A stiffener that crosses either boundary is neither listed nor warned about.
            bool warningGiven = false;
            foreach (MStiffener stiffener in panel.Stiffeners)
            {
                if (stiffener.CurveDistance >= cDistBpStart && stiffener.getEndCurveDistance() <= cDistBpEnd)
                {
                    warningGiven = true;
                    capacityModel.Stiffeners.Add(stiffener);
                }
            }
            if (warningGiven)
            {
                MPoint aPoint = new MPoint();
                panel.curNewPoint(cDistBpStart, ref aPoint);
                MPoint bpPoint = new MPoint();
                panel.curNewPoint(cDistBpEnd, ref bpPoint);
                warningList.Add(MakeErrorWarningString(panel, aPoint, bpPoint, "There are at least one stiffener on the free edge element, and it will not be included in the CN 30.1 calculations. Please consider to remodel the stiffener with plate elements."));
            }
            return capacityModel;
        }

        /// <summary>
        /// Makes a one span transverse strengthened capacity model
        /// </summary>
        /// <param name="iPan">Panel sequence number</param>
        /// <param name="thePanel"></param>
        /// <param name="cStart">Buckling panel start</param>
        /// <param name="cEnd">Buckling panel end</param>
        /// <param name="elementType"></param>
        /// <param name="errorList"></param>
        /// <param name="warningList"></param>
        /// <returns></returns>
        private Boolean MakeS3TransverseCapacityModel(int iPan, MPanel thePanel, double cStart, double cEnd, MEnumElementType elementType, MList<string> errorList, MList<string> warningList)
        {
            // Looks for one transverse stiffener that covers the whole stretch, allowing 0.01
            // slack at each end.
            MTransverseStiffener transStiff = null;

            foreach (MTransverseStiffener t in thePanel.TransverseStiffeners)
            {
                // Example: a stiffener from 1000 to 3000 covers a stretch from 1000.005 to
                // 3000.008, because 1000 <= 1000.015 and 3000.01 >= 3000.008.
                if (t.CurveDistance <= cStart + 0.01 && t.getEndCurveDistance() + 0.01 >= cEnd)
                {
                    // A second covering stiffener is an error, and the method returns false, which
                    // makes MakeCapacityModels stop for all remaining panels.
                    if (transStiff == null)
                        transStiff = t;
                    else
                    {
                        MPoint aPoint = new MPoint();
                        thePanel.curNewPoint(cStart, ref aPoint);
                        MPoint bpPoint = new MPoint();
                        thePanel.curNewPoint(cEnd, ref bpPoint);
                        errorList.Add(MakeErrorWarningString(thePanel, aPoint, bpPoint, "There are several transverse stiffeners on the capacity model. This is not supported."));
                        return false;
                    }
                }
            }
            // With no covering stiffener, the method counts partly overlapping ones (strict
            // overlap) only to word the error. It then fails, so no model is built.
            if (transStiff == null)
            {
                int numberOfTransverseStiffeners = 0;
                foreach (MTransverseStiffener t in thePanel.TransverseStiffeners)
                {
                    if (t.CurveDistance < cEnd &&
                        cStart < t.getEndCurveDistance())
                        numberOfTransverseStiffeners++;
                }
                MPoint aPoint = new MPoint();
                thePanel.curNewPoint(cStart, ref aPoint);
                MPoint bpPoint = new MPoint();
                thePanel.curNewPoint(cEnd, ref bpPoint);
                string errorString = "";
                if (numberOfTransverseStiffeners > 0)
                {
                    errorString = "There are " + numberOfTransverseStiffeners.ToString() + " transverse stiffener type(s) on the capacity model. Please check the capacity model and re-model to reduce number of transverse stiffeners.";
                }
                else
                {
                    errorString = "No transverse stiffeners found on the capacity model. Please check the capacity model.";
                }
                errorList.Add(MakeErrorWarningString(thePanel, aPoint, bpPoint, errorString));
                return false;
            }

            // The model is registered before its properties are filled. Errors raised further down
            // leave it in the panel collection with whatever values were set.
            MPulsS3CapacityModel cmodel = new MPulsS3CapacityModel();
            cmodel.InitializeCapacityModel(0, thePanel, 0, iPan, 0, elementType, cStart, cEnd);
            cmodel.ScriptId = MPilotObject.GetUniqueScriptID(thePanel.CapacityModels.GetArrayList(), "CapacityModel");
            thePanel.CapacityModels.Add(cmodel);
            cmodel.Stiffeners = new MList<MStiffener>();
            cmodel.TransverseStiffeners = new MList<MTransverseStiffener>();
            cmodel.TransverseStiffeners.Add(transStiff);
            // Panel length is the stretch breadth, doubled when the stretch is mirrored about the
            // centre line.
            cmodel.PanelLength = WidthOfCapacityModel(cmodel);
            cmodel.StiffenerSpacing = transStiff.Spacing;
            // For ordinary transverse stiffeners the section data come from the stiffener's
            // properties and material. A count below 1 is reported, but the model is kept.
            if (transStiff.ElementType != MEnumLevel3Element.TGIRDER)
            {
                cmodel.NoPrimaryStiffeners = transStiff.NumberOfTrStiffeners;
                if(cmodel.NoPrimaryStiffeners < 1)
                {
                    errorList.Add(MakeErrorWarningString(thePanel, cmodel.StartPoint, cmodel.EndPoint, "Number of transverse stiffeners were not specified. Please specify and recalculate."));
                }
                string errorText = "";
                // Unknown profile types fall back to a flat bar; the accompanying message is
                // turned into an error.
                cmodel.StiffenerType = GetPULSStiffenerType(transStiff.Properties.StType, out errorText);
                if (errorText != "")
                {
                    errorList.Add(MakeErrorWarningString(thePanel, cmodel.StartPoint, cmodel.EndPoint, errorText));
                }
                cmodel.StiffenerHeight = transStiff.Properties.h;
                cmodel.TiltAngle = 0;
                cmodel.YieldStressStiffener = transStiff.Material.SigmaF;
                cmodel.WebThickness = transStiff.Properties.tw;
                cmodel.FlangeWidth = transStiff.Properties.bf;
                cmodel.FlangeThickness = transStiff.Properties.tf;
            }
            else
            {
                // Transverse girders take their dimensions from TransverseFrameHULS. Without it
                // only an error is added and the stiffener fields keep their defaults.
                if (transStiff.TransverseFrameHULS == null)
                {
                    string errorText = "The dimensions of the transverse frame is not specified.";
                    errorList.Add(MakeErrorWarningString(thePanel, cmodel.StartPoint, cmodel.EndPoint, errorText));
                }
                else
                {
                    // The number of primary stiffeners is the count of frame spacings in the
                    // standard span, minus one. Example: span 3200 and spacing 800 give ceil(3.99)
                    // - 1 = 3. Span 3250 gives ceil(4.0525) - 1 = 4. The 0.01 tolerance stops an
                    // exact multiple that carries floating-point noise, such as 4.0000001, from
                    // rounding up to 5.
                    double panelLength = _crossSection.StdLongSpan;
                    double tol = 0.01;
                    cmodel.NoPrimaryStiffeners = (int) Math.Ceiling(panelLength/cmodel.StiffenerSpacing - tol) - 1;
                    // Frame profile letters map to stiffener types. Any other letter is reported,
                    // and StiffenerType keeps its prior value.
                    if (transStiff.TransverseFrameHULS.StiffenerType == 'F')
                    {
                        cmodel.StiffenerType = MEnumPulsStiffenerType.stFlatbar;
                    }
                    else if (transStiff.TransverseFrameHULS.StiffenerType == 'L')
                    {
                        cmodel.StiffenerType = MEnumPulsStiffenerType.stAngle;
                    }
                    else if (transStiff.TransverseFrameHULS.StiffenerType == 'T')
                    {
                        cmodel.StiffenerType = MEnumPulsStiffenerType.stT;
                    }
                    else
                    {
                        string errorText = "The stiffener profile type of the transverse frame is not supported.";
                        errorList.Add(MakeErrorWarningString(thePanel, cmodel.StartPoint, cmodel.EndPoint, errorText));
                    }

                    cmodel.StiffenerHeight = transStiff.TransverseFrameHULS.GirderHeight;
                    cmodel.TiltAngle = 0;
                    cmodel.YieldStressStiffener = transStiff.TransverseFrameHULS.SigmaF;
                    cmodel.WebThickness = transStiff.TransverseFrameHULS.GirderThickness;

                    // For Floors the flange is taken as half the girder height wide and as thick
                    // as the girder web. Other frame types use the frame's own flange values.
                    if (transStiff.TransverseFrameHULS.FrameType == MEnumTransverseFrameTypeHULS.Floors)
                    {
                        cmodel.FlangeWidth = transStiff.TransverseFrameHULS.GirderHeight / 2;
                        cmodel.FlangeThickness = transStiff.TransverseFrameHULS.GirderThickness;
                    }
                    else
                    {
                        cmodel.FlangeWidth = transStiff.TransverseFrameHULS.FlangeWidth;
                        cmodel.FlangeThickness = transStiff.TransverseFrameHULS.FlangeThickness;
                    }
                }
            }

            // Longitudinal stiffeners strictly inside the stretch are the secondary stiffeners.
            // The first one found supplies their dimensions; later ones are only compared with it.
            int iStif = 0;
            bool flangeDimensionsDiffer = false;
            foreach (MStiffener s in thePanel.Stiffeners)
            {
                if (s.CurveDistance > cStart && s.getEndCurveDistance() < cEnd)
                {
                    iStif++;
                    if (iStif == 1)
                    {
                        //First stiffener = secondary stiffener
                        string errorText = "";
                        cmodel.SecondaryStiffenerType = (int)GetPULSStiffenerType(s.Properties.StType, out errorText);
                        if (errorText != "")
                        {
                            errorList.Add(MakeErrorWarningString(thePanel, cmodel.StartPoint, cmodel.EndPoint, errorText));
                        }
                        cmodel.SecondaryStiffenerHeight = s.Properties.h;
                        cmodel.SecondaryStiffenerWebThickness = s.Properties.tw;
                        cmodel.SecondaryStiffenerFlangeWidth = s.Properties.bf;
                        cmodel.SecondaryStiffenerFlangeThickness = s.Properties.tf;
                    }
                    else
                    {
                        //Subsequent stiffeners should have the same dimensions, otherwise warning
                        string errorText = "";
                        MEnumPulsStiffenerType currentStiffenerType = GetPULSStiffenerType(s.Properties.StType, out errorText);
                        if (errorText != "")
                        {
                            errorList.Add(MakeErrorWarningString(thePanel, cmodel.StartPoint, cmodel.EndPoint, errorText));
                        }
                        // Exact comparison of dimensions and type. Any mismatch raises a single
                        // warning after the loop, not one per stiffener.
                        if (cmodel.SecondaryStiffenerHeight != s.Properties.h ||
                            cmodel.SecondaryStiffenerWebThickness != s.Properties.tw ||
                            cmodel.SecondaryStiffenerFlangeWidth != s.Properties.bf ||
                            cmodel.SecondaryStiffenerFlangeThickness != s.Properties.tf ||
                            cmodel.SecondaryStiffenerType != (int) currentStiffenerType)
                        {
                            flangeDimensionsDiffer = true;
                        }
                    }
                    // Every inside stiffener is listed on the model, whether or not its dimensions
                    // match the first.
                    cmodel.Stiffeners.Add(s);
                }
            }


            if (flangeDimensionsDiffer)
            {
                string errorText = "The dimensions of the secondary stiffeners on the panel are different. The dimensions of the first stiffener are used in the calculations.";
                MPoint aPoint = new MPoint();
                thePanel.curNewPoint(cStart, ref aPoint);
                MPoint bpPoint = new MPoint();
                thePanel.curNewPoint(cEnd, ref bpPoint);
                warningList.Add(MakeErrorWarningString(thePanel, aPoint, bpPoint, errorText));
            }
            // The secondary count is the number of longitudinal stiffeners strictly inside the
            // stretch.
            cmodel.NoSecondaryStiffeners = iStif;

            return true;
        }

        /// <summary>
        /// Returns if one of the lonstiffeners of the capacity model is on the CL
        /// </summary>
        private bool IsOneOfTheStiffenersOnCL(MBuckPanel aBuckPn)
        {
            // Checks stiffeners iStFirst to iStFirst + nStifReg - 1 by sequence number. These
            // fields must first be set by MakePulsBucklingPanelAt. A Y below TOLERANCE counts as
            // lying on the centre line.
            for (int i = 1; i <= aBuckPn.nStifReg; ++i)
            {
                if (aBuckPn.Panel.GetStiffenerNo(aBuckPn.iStFirst + i - 1).Position.Y < MConst.TOLERANCE)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Counts the stiffeners on the buckling panel and finds the first of them
        /// </summary>
        /// <param name="bpData"></param>
        private Boolean MakePulsBucklingPanelAt(MBuckPanel bpData)
        {
            Boolean errorFound = false;

            //calculates nStifReg and iStFirst
            bool ready = false;
            // Walks stiffeners in iteration order and stops at the first one beyond the buckling
            // panel end. The result is right only if stiffeners come in increasing curve distance.
            MPanelIterator<MStiffener> it = bpData.Panel.Stiffeners.InitIterator();
            bpData.nStifReg = 0;
            bool firstFound = false;
            while (it.Current() != null && !ready)
            {
                MStiffener s = it.Current();
                // A stiffener exactly at the end distance is still counted, so both ends of the
                // range are inclusive.
                if (s.CurveDistance > bpData.getEndCurveDistance())
                {
                    ready = true;
                }
                else
                {
                    // The start is inclusive within TOLERANCE. Example: a range from 1000 to 3400
                    // with stiffeners at 800, 1000, 1800, 2600, 3400 and 4200 gives nStifReg = 4
                    // and iStFirst set to the stiffener at 1000. The scan stops at 4200.
                    if (s.CurveDistance > bpData.CurveDistance - MConst.TOLERANCE)
                    {
                        if (!firstFound)
                        {
                            firstFound = true;
                            // Callers later address the counted stiffeners as iStFirst plus an
                            // offset, which assumes their sequence numbers are consecutive.
                            bpData.iStFirst = s.GetStiffenerSeqNo();
                        }

                        bpData.nStifReg++;
                    }
                    it++;
                }
            }
            return errorFound;
        }

        /// <summary>
        /// Returns the plate of a stiffener and the extent of its virtual plate within the buckling panel
        /// </summary>
        /// <param name="stiffener">&nbsp;</param>
        /// <param name="bucklingPanelStart"></param>
        /// <param name="bucklingPanelEnd"></param>
        /// <param name="s1VPlate"></param>
        /// <param name="s2VPlate"></param>
        private MPlate GetVirtualPlate(MStiffener stiffener, double bucklingPanelStart, double bucklingPanelEnd, ref double s1VPlate, ref double s2VPlate)
        {
            //get plate info
            MPlate plate = stiffener.GetPlate();

            //get virtual plate info
            MPanelIterator<MStiffener> it = stiffener.Panel.Stiffeners.InitIterator();
            // The ±0.001 offsets make the LEQ and GEQ lookups skip the stiffener itself and return
            // its previous and next neighbours.
            double sPos = stiffener.CurveDistance;
            MStiffener stiffnode1 = it.getObjectAt(sPos - 0.001, MEnumComparison.LEQ);
            MStiffener stiffnode2 = it.getObjectAt(sPos + 0.001, MEnumComparison.GEQ);
            if (stiffnode1 != null)
            {
                // A neighbour outside the buckling panel is ignored, so the virtual plate then
                // ends at the panel boundary instead.
                if (stiffnode1.CurveDistance < bucklingPanelStart)
                    stiffnode1 = null;
            }
            if (stiffnode2 != null)
            {
                if (stiffnode2.CurveDistance > bucklingPanelEnd)
                    stiffnode2 = null;
            }
            if (stiffnode1 == null)
            {
                s1VPlate = bucklingPanelStart;
            }
            else
            {
                // Otherwise each edge lies halfway to the neighbour. Example: in a range from 1000
                // to 3400 with stiffeners at 1000, 1800 and 2600, the stiffener at 1800 gets 1400
                // to 2200. The stiffener at 1000 gets 1000 to 1400, because any neighbour before
                // 1000 is dropped.
                s1VPlate = 0.5 * (stiffnode1.CurveDistance + sPos);
            }
            if (stiffnode2 == null)
            {
                s2VPlate = bucklingPanelEnd;
            }
            else
            {
                s2VPlate = 0.5 * (sPos + stiffnode2.CurveDistance);
            }
            return plate;
        }

        /// <summary>
        /// Retruns true if the segment is on the free flange
        /// </summary>
        /// <param name="aSeg">&nbsp;</param>
        /// <returns>&nbsp;</returns>
        private bool segmentIsFreeFlange(MSegment aSeg)
        {
            bool retVal = false;
            // A node joined to fewer than two segments is a free end. In a symmetric section, a
            // free end on the centre line (Y within TOLERANCE) continues into the mirrored half
            // and is not free. The exception is a segment with both nodes on the centre line.
            if (aSeg.StartNode.Segments.GetItemsInContainer() < 2)
            {
                if (!aSeg.Panel.CrossSection.IsSymmetric)
                    retVal = true;
                else if (Math.Abs(aSeg.StartNode.Y) > MConst.TOLERANCE)
                    retVal = true;
                else if (Math.Abs(aSeg.StartNode.Y) < MConst.TOLERANCE &&
                         Math.Abs(aSeg.EndNode.Y) < MConst.TOLERANCE)
                    retVal = true;
            }
            else if (aSeg.EndNode.Segments.GetItemsInContainer() < 2)
            {
                // The end node is examined only when the start node has two or more segments, so a
                // start node that is free but lies on the centre line decides the result alone.
                if (!aSeg.Panel.CrossSection.IsSymmetric)
                    retVal = true;
                else if (Math.Abs(aSeg.EndNode.Y) > MConst.TOLERANCE)
                    retVal = true;
                else if (Math.Abs(aSeg.StartNode.Y) < MConst.TOLERANCE &&
                         Math.Abs(aSeg.EndNode.Y) < MConst.TOLERANCE)
                    retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Determines if a panel is unstiffened or longitudinally stiffened
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="aSeg"></param>
        /// <param name="analysistype"></param>
        /// <param name="panelIsUnstiffened"></param>
        /// <param name="nLongStiff"></param>
        /// <param name="longStiffType"></param>
        /// <param name="nTransStiff"></param>
        /// <param name="transStiffType"></param>
        /// <param name="errorList"></param>
        /// <param name="warningList"></param>
        private void DetermineStiffenerOrientation(MPanel panel, MSegment aSeg, MEnumHULSAnalysisType analysistype, out bool panelIsUnstiffened, out int nLongStiff,
                                                   out HgEnumStiffeningGrad longStiffType, out int nTransStiff, out HgEnumStiffeningGrad transStiffType, MList<string> errorList, MList<string> warningList)
        {
            // Defaults give Undefined types and a stiffened panel. If a transverse girder lacks
            // frame data, the caller therefore sees no usable classification.
            nLongStiff = 0;
            nTransStiff = 0;
            longStiffType = HgEnumStiffeningGrad.Undefined;
            transStiffType = HgEnumStiffeningGrad.Undefined;
            panelIsUnstiffened = false;
            MTransverseStiffener transStiff = null;
            // A transverse stiffener counts for the segment only if it covers the whole segment
            // within TOLERANCE. The first one found is used for classification; further ones are
            // only counted.
            foreach (MTransverseStiffener t in panel.TransverseStiffeners)
            {
                if (t.CurveDistance < aSeg.CurveDistance + MConst.TOLERANCE &&
                    t.getEndCurveDistance() + MConst.TOLERANCE > aSeg.getEndCurveDistance())
                {
                    if (transStiff == null)
                        transStiff = t;
                    nTransStiff++;
                }
            }
            // More than one covering transverse stiffener is reported, but classification
            // continues with the first.
            if (nTransStiff > 1)
            {
                string errorString = "There are more than one transverse stiffeners on this segment. Please check the segment.";
                errorString = MakeErrorWarningString(panel, aSeg.StartPoint, aSeg.EndPoint, errorString);
                errorList.Add(errorString);
            }

            // hMax is the tallest longitudinal stiffener on the segment and nBuckStif the number
            // of buckling stiffeners. Both feed the primary or secondary decision below.
            double hMax = 0.0;
            int nBuckStif = 0;
            foreach (MStiffener s in panel.Stiffeners)
            {
                // Stiffeners strictly inside the segment count. One at a segment end counts only
                // if that end node is not a stiff node, so stiffeners at stretch boundaries are
                // not counted.
                bool segmentCoversStiffener = s.CurveDistance > aSeg.CurveDistance && s.CurveDistance < aSeg.getEndCurveDistance();
                if (!segmentCoversStiffener)
                {
                    if (Math.Abs(s.CurveDistance - aSeg.CurveDistance) < MConst.TOLERANCE)
                    {
                        if (!aSeg.StartNode.IsStiffNode())
                            segmentCoversStiffener = true;
                    }
                    else if (Math.Abs(s.CurveDistance - aSeg.getEndCurveDistance()) < MConst.TOLERANCE)
                    {
                        if (!aSeg.EndNode.IsStiffNode())
                            segmentCoversStiffener = true;
                    }
                }
                if (segmentCoversStiffener)
                {
                    nLongStiff++;
                    hMax = Math.Max(hMax, s.Properties.h);
                    if (s.IsBucklingStiffener)
                        nBuckStif++;
                }
            }

            // Transverse girders are classified by frame type. RigidFrame makes longitudinals
            // primary, or makes the panel unstiffened when there are none. Floors and DeepGirder
            // mark a TransverseFrame and leave the longitudinal type Undefined.
            if (transStiff != null)
            {
                if (transStiff.ElementType == MEnumLevel3Element.TGIRDER)
                {
                    if (transStiff.TransverseFrameHULS == null)
                    {
                        string errorString = "Transverse frame data for HULS is not specified. Please specify.";
                        errorString = MakeErrorWarningString(panel, aSeg.StartPoint, aSeg.EndPoint, errorString);
                        errorList.Add(errorString);
                    }
                    else if (transStiff.TransverseFrameHULS.FrameType == MEnumTransverseFrameTypeHULS.Undefined)
                    {
                        string errorString = "The transverse frame type for HULS is not specified. Please specify." + "\n";
                        errorString = MakeErrorWarningString(panel, aSeg.StartPoint, aSeg.EndPoint, errorString);
                        errorList.Add(errorString);
                    }
                    else if (transStiff.TransverseFrameHULS.FrameType == MEnumTransverseFrameTypeHULS.RigidFrame)
                    {
                        if (nLongStiff > 0)
                            longStiffType = HgEnumStiffeningGrad.Primary;
                        else
                            panelIsUnstiffened = true;
                    }
                    else if (transStiff.TransverseFrameHULS.FrameType == MEnumTransverseFrameTypeHULS.Floors ||
                             transStiff.TransverseFrameHULS.FrameType == MEnumTransverseFrameTypeHULS.DeepGirder)
                    {
                        transStiffType = HgEnumStiffeningGrad.TransverseFrame;
                    }
                }
                else if (nLongStiff == 0)
                    transStiffType = HgEnumStiffeningGrad.Primary;
                else if ((transStiff.Properties.h > hMax))
                {
                    longStiffType = HgEnumStiffeningGrad.Secondary;
                    transStiffType = HgEnumStiffeningGrad.Primary;
                }
                else if (Math.Abs(transStiff.Properties.h - hMax)< MConst.TOLERANCE && nLongStiff == nBuckStif)
                {
                    longStiffType = HgEnumStiffeningGrad.Secondary;
                    transStiffType = HgEnumStiffeningGrad.Primary;
                }
                else
                {
                    longStiffType = HgEnumStiffeningGrad.Primary;
                    transStiffType = HgEnumStiffeningGrad.Secondary;
                }
            }
            else if (nLongStiff > 0)
                longStiffType = HgEnumStiffeningGrad.Primary;
            else
                panelIsUnstiffened = true;

            // This warning applies only to efficiency analysis and only when primary longitudinals
            // include buckling stiffeners.
            if (longStiffType == HgEnumStiffeningGrad.Primary && nBuckStif > 0 && analysistype == MEnumHULSAnalysisType.Efficiency)
            {
                string errorString = "There are longitudinal buckling stiffeners on this segment. All longitudinals will be treated as continuous primary stiffeners in efficiency calculations, but the buckling stiffeners will not be included in the area summation.";
                errorString = MakeErrorWarningString(panel, aSeg.StartPoint, aSeg.EndPoint, errorString);
                warningList.Add(errorString);
            }
        }

        /// <summary>
        /// Returns the width of a capacity model
        /// </summary>
        private double WidthOfCapacityModel(MCapacityModel capModel)
        {
            // A stretch mirrored about the centre line is modelled at twice its breadth. Example:
            // a breadth of 1500 next to the centre line gives a width of 3000.
            if (IsToBeMirroredAboutCL(capModel.Panel, capModel.getSegmentAtStartPoint().StartNode, capModel.getSegmentAtEndPoint().EndNode))
            {
                return 2 * capModel.Breadth;
            }
            return capModel.Breadth;

        }

        /// <summary>
        /// Sets true if a capacity models need to be mirrored about the CL. Calls another method somewhat similar.
        /// </summary>
        private bool IsToBeMirroredAboutCL(MPanel panel, MNode startNode, MNode endNode)
        {
            // Only symmetric sections can mirror. Exactly one of the two nodes must lie on the
            // centre line, and that node must be a free end with a single segment.
            if (_crossSection.IsSymmetric)
            {
                if ((startNode.Y < MConst.TOLERANCE && endNode.Y > MConst.TOLERANCE) ||
                    (endNode.Y < MConst.TOLERANCE && startNode.Y > MConst.TOLERANCE))
                {
                    MNode nextToCLNode = null;
                    if (startNode.Y < MConst.TOLERANCE)
                    {
                        nextToCLNode = startNode;
                    }
                    else if (endNode.Y < MConst.TOLERANCE)
                    {
                        nextToCLNode = endNode;
                    }
                    if (nextToCLNode.Segments.GetItemsInContainer() == 1)
                    {
                        // The panel direction at the centre-line node, in degrees, must lie within
                        // 10 of 0 or of 180. Example: 175 mirrors because |175 - 180| = 5; 90 does
                        // not.
                        double angle = MUtil.uniqueAngle(MEnumAngMode.DEGREES, panel.curAngle(nextToCLNode));
                        if (Math.Abs(angle) < 10 || Math.Abs(angle - 180) < 10)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Makes a curved panel and puts it into the cross-section
        /// </summary>
        private void MakeCurvedCapacityModel(int iPan, MPanel thePanel, double cStart, double cEnd, MList<string> errorList, MList<string> warningList)
        {
            // The model is registered first and then filled through its IRpShell view.
            MCurvedCapacityModel cmodel = new MCurvedCapacityModel();
            cmodel.InitializeCapacityModel(0, thePanel, 0, iPan, 0, MEnumElementType.CurvedElement, cStart, cEnd);
            cmodel.ScriptId = MPilotObject.GetUniqueScriptID(thePanel.CapacityModels.GetArrayList(), "CapacityModel");
            thePanel.CapacityModels.Add(cmodel);
            cmodel.Stiffeners = new MList<MStiffener>();
            IRpShell shell = cmodel;
            // Panel points at the stretch ends, used only to locate messages.
            MPoint start = new MPoint();
            thePanel.curNewPoint(cStart, ref start);
            MPoint end = new MPoint();
            thePanel.curNewPoint(cEnd, ref end);
            bool stiffenersDiffer = false;
            foreach (MStiffener s in thePanel.Stiffeners)
            {
                // Only stiffeners strictly inside the stretch are used. The first one supplies the
                // shell stiffener data.
                if (s.CurveDistance > cStart && s.getEndCurveDistance() < cEnd)
                {
                    cmodel.Stiffeners.Add(s);
                    if (cmodel.Stiffeners.Count == 1)
                    {
                        int stfType;
                        string errorString = "";
                        if (!getProfileDataForCurvedPanel(s.Properties, out stfType, out errorString))
                            errorList.Add(MakeErrorWarningString(thePanel, start, end, errorString));
                        shell.stiffenerType = stfType;
                        // Web height is taken as the total profile height minus the flange
                        // thickness.
                        shell.hw = s.Properties.h - s.Properties.tf;
                        shell.tw = s.Properties.tw;
                        shell.bf = s.Properties.bf;
                        shell.tf = s.Properties.tf;
                        shell.fys = s.Material.SigmaF;
                        shell.L = s.WebDist;
                        shell.s = s.bplate;
                        shell.bucklingMode = 2; // bContinous
                    }
                    else
                    {
                        int stfType;
                        string errorString = "";
                        // Later stiffeners are compared exactly on every property except spacing.
                        // Spacing may differ by up to 1 before it counts as a mismatch.
                        if (!getProfileDataForCurvedPanel(s.Properties, out stfType, out errorString))
                            errorList.Add(MakeErrorWarningString(thePanel, start, end, errorString));
                        if (shell.hw != s.Properties.h - s.Properties.tf ||
                            shell.tw != s.Properties.tw ||
                            shell.bf != s.Properties.bf ||
                            shell.tf != s.Properties.tf ||
                            shell.stiffenerType != stfType ||
                            shell.fys != s.Material.SigmaF ||
                            shell.L != s.WebDist ||
                            Math.Abs(shell.s - s.bplate) > 1)
                            stiffenersDiffer = true;
                    }
                }
            }
            if (stiffenersDiffer)
            {
                string errorString = "The dimensions, spacing and/or span of the stiffeners on the curved panel are different. The properties for the first stiffener are used in the calculations.";
                warningList.Add(MakeErrorWarningString(thePanel, start, end, errorString));
            }
            // Without stiffeners, the unstiffened mode uses lengthOfCapacityModel as length and
            // the model width, doubled if mirrored, as spacing.
            if (cmodel.Stiffeners.Count == 0)
            {
                shell.L = lengthOfCapacityModel(thePanel, cStart, cEnd);
                shell.s = WidthOfCapacityModel(cmodel);
                shell.bucklingMode = 1;    // bNoStiffener
            }
            // The shell radius is the breadth-weighted mean radius of the segments that start
            // within the stretch. Example: breadth 1000 at radius 3000 and breadth 500 at radius
            // 3600 give (3,000,000 + 1,800,000) / 1500 = 3200.
            MPanelIterator<MSegment> it = thePanel.Segments.InitIterator();
            bool b = true;
            double totfr_0 = 0, totfr = 0;
            for (; (it.Current() != null) & b; ++it)
            {
                MSegment seg = it.Current();
                if (seg.CurveDistance + MConst.TOLERANCE > cStart && seg.CurveDistance + 0.1 < cEnd)
                {
                    totfr_0 += seg.Radius * seg.Breadth;
                    totfr += seg.Breadth;
                }
                // The scan stops after the first segment that reaches the stretch end, within 0.1.
                if (seg.getEndCurveDistance() + 0.1 > cEnd)
                    b = false;
            }
            // With no matching segment, shell.r keeps whatever value the model had.
            if (totfr > 0)
                shell.r = totfr_0 / totfr;
        }
        
        /// <summary>
        /// Makes a U3 capacity model
        /// </summary>
        /// <param name="iPan">Panel seqnr</param>
        /// <param name="thePanel"></param>
        /// <param name="cStart"></param>
        /// <param name="cEnd"></param>
        /// <param name="elementType"></param>
        private void MakeU3CapacityModel(int iPan, MPanel thePanel, double cStart, double cEnd, MEnumElementType elementType)
        {
            MPulsU3CapacityModel capacityModel = new MPulsU3CapacityModel();
            capacityModel.InitializeCapacityModel(0, thePanel, 0, iPan, 0, elementType, cStart, cEnd);
            capacityModel.ScriptId = MPilotObject.GetUniqueScriptID(thePanel.CapacityModels.GetArrayList(), "CapacityModel");
            thePanel.CapacityModels.Add(capacityModel);
            // Width is doubled when the stretch is mirrored about the centre line.
            capacityModel.PlateWidth = WidthOfCapacityModel(capacityModel);
            // Length is the frame spacing or standard span, capped at 20 times the width. Example:
            // width 800 and span 20000 give min(20000, 16000) = 16000.
            capacityModel.PlateLength = Math.Min(lengthOfCapacityModel(thePanel, cStart, cEnd), 20*(capacityModel.PlateWidth));
        }

        /// <summary>
        /// Analyse the current buckling panel
        /// </summary>
        /// <param name="thePanel">current panel</param>
        /// <param name="cDistBpStart">start of buckling panel</param>
        /// <param name="cDistBpEnd">end of buckling panel, function sets this value</param>
        /// <param name="errorList"></param>
        /// <param name="warningList"></param>
        private MEnumElementType AnalyseBucklingPanel(MPanel thePanel, double cDistBpStart, ref double cDistBpEnd, ref MNode endNode, MEnumHULSAnalysisType analysistype,
                                                      MList<string> errorList, MList<string> warningList)
        {
            // The stretch type starts Undefined and is set by the first segment. Each later
            // segment either agrees, merges by the rules below, or ends the scan.
            MEnumElementType elementType = MEnumElementType.Undefined;
            MPanelIterator<MSegment> itSeg = thePanel.Segments.InitIterator();
            for (bool loop = true; (itSeg.Current() != null) & loop; ++itSeg)
            {
                MSegment aSeg = itSeg.Current();
                // Segments count when their start lies from TOLERANCE before the stretch start up
                // to 0.1 short of the tentative end.
                if (aSeg.CurveDistance + MConst.TOLERANCE > cDistBpStart && aSeg.CurveDistance + 0.1 < cDistBpEnd)
                {
                    if (elementType == MEnumElementType.Undefined)
                    {
                        elementType = AnalyseSegment(thePanel, aSeg, analysistype, errorList, warningList);
                    }
                    else
                    {
                        MEnumElementType elementTypeNew = AnalyseSegment(thePanel, aSeg, analysistype, errorList, warningList);
                        if (elementType != elementTypeNew)
                        {
                            // A change between curved and non-curved parts splits the stretch at
                            // this segment's start. The type found so far is returned, and the
                            // caller resumes from the returned node.
                            if (elementType == MEnumElementType.CurvedElement || elementTypeNew == MEnumElementType.CurvedElement)
                            {
                                cDistBpEnd = aSeg.CurveDistance;
                                endNode = aSeg.StartNode;
                                loop = false;
                            }
                            else if ((elementType == MEnumElementType.DummyPanel && elementTypeNew != MEnumElementType.DummyPanel) ||
                                (elementType != MEnumElementType.DummyPanel && elementTypeNew == MEnumElementType.DummyPanel))
                            {
                                // Mixing dummy and real segments turns the whole stretch into a
                                // dummy. No model is built, and the scan carries on with
                                // DummyPanel as the current type.
                                string errorString = "One or more segments in capacity model are dummy panels. \n";
                                errorString += "The capacity model will not be included in calculations. \n";
                                errorString = MakeErrorWarningString(thePanel, aSeg.StartPoint, aSeg.EndPoint, errorString);
                                errorList.Add(errorString);
                                elementType = MEnumElementType.DummyPanel;
                            }
                            else if ((elementType == MEnumElementType.S3longitudinal && elementTypeNew == MEnumElementType.U3element) ||
                                     (elementType == MEnumElementType.U3element && elementTypeNew == MEnumElementType.S3longitudinal))
                            {
                                // A longitudinally stiffened part absorbs unstiffened plate and
                                // transverse-stiffened parts, so the stretch stays S3longitudinal.
                                elementType = MEnumElementType.S3longitudinal;
                            }
                            else if ((elementType == MEnumElementType.S3longitudinal && elementTypeNew == MEnumElementType.S3transverse) ||
                                     (elementType == MEnumElementType.S3transverse && elementTypeNew == MEnumElementType.S3longitudinal))
                            {
                                elementType = MEnumElementType.S3longitudinal;
                                // Keep longitudinally stiffened
                            }
                            else if ((elementType == MEnumElementType.CutOutCN301 && elementTypeNew == MEnumElementType.U3element) ||
                                     (elementType == MEnumElementType.U3element && elementTypeNew == MEnumElementType.CutOutCN301))
                            {
                                // For a cut-out mixed with plain plate, the cut-out size is judged
                                // against the whole stretch, not one segment. This decides between
                                // the CN301 and U3 cut-out models.
                                if (cutOutIsMoreThan10Percent(thePanel, cDistBpStart, cDistBpEnd, errorList))
                                {
                                    elementType = MEnumElementType.CutOutCN301;
                                }
                                else
                                {
                                    elementType = MEnumElementType.CutOutU3;
                                }
                            }
                            else if ((elementType == MEnumElementType.CutOutU3 && elementTypeNew == MEnumElementType.U3element) ||
                                     (elementType == MEnumElementType.U3element && elementTypeNew == MEnumElementType.CutOutU3))
                            {
                                elementType = MEnumElementType.CutOutU3;
                            }
                            else
                            {
                                // Any other combination is reported, and the stretch becomes
                                // Undefined. The caller then counts it as a failed generation.
                                MPoint aPoint = new MPoint();
                                thePanel.curNewPoint(cDistBpStart, ref aPoint);
                                MPoint bpPoint = new MPoint();
                                thePanel.curNewPoint(cDistBpEnd, ref bpPoint);
                                string errorText = "The capacity model consists of several types of elements. Please check capacity model and consider to re-model if necessary.";
                                errorText = MakeErrorWarningString(thePanel, aPoint, bpPoint, errorText);
                                errorList.Add(errorText);
                                loop = false;
                                elementType = MEnumElementType.Undefined;
                            }
                        }
                    }
                    // Stops once a segment reaches the stretch end, within 0.1.
                    if (aSeg.getEndCurveDistance() + 0.1 > cDistBpEnd)
                        loop = false;
                }
            }
            return elementType;
        }

        /// <summary>
        /// Returns the elementtype if the analysis reveals it is of a valid type, else undefined
        /// </summary>
        /// <param name="mPanel"></param>
        /// <param name="aSeg">The segment</param>
        /// <param name="errorList"></param>
        /// <param name="warningList"></param>
        private MEnumElementType AnalyseSegment(MPanel mPanel, MSegment aSeg, MEnumHULSAnalysisType analysistype, MList<string> errorList, MList<string> warningList)
        {
            // A deleted-rectangle position marks a dummy segment before any other test.
            if (aSeg.Level1Position == MEnumLevel1.POSCSDELRECT)
                return MEnumElementType.DummyPanel;

            // A free edge always yields FreeEdgeElement. A curved free edge or one with a cut-out
            // is reported as unsupported but is still classified this way.
            if (segmentIsFreeFlange(aSeg))
            {
                if (aSeg.Radius > 0 && aSeg.Radius < 4000)
                {
                    string errorString = "Curved free edge is not supported. Please check current capacity model.";
                    errorString = MakeErrorWarningString(mPanel, aSeg.StartPoint, aSeg.EndPoint, errorString);
                    errorList.Add(errorString);
                }
                else if (mPanel.CutOutOnSegment(aSeg))
                {
                    string errorString = "Free edge element with cut-out is not supported. Please check current capacity model.";
                    errorString = MakeErrorWarningString(mPanel, aSeg.StartPoint, aSeg.EndPoint, errorString);
                    errorList.Add(errorString);
                }
                return MEnumElementType.FreeEdgeElement;
            }

            // Any radius strictly between 0 and 4000 counts as curved. A cut-out on a curved
            // segment is only reported.
            if ((aSeg.Radius > 0 && aSeg.Radius < 4000))
            {
                if (mPanel.CutOutOnSegment(aSeg))
                {
                    string errorString = "Curved element with cut-out is not supported. Please check current capacity model.";
                    errorString = MakeErrorWarningString(mPanel, aSeg.StartPoint, aSeg.EndPoint, errorString);
                    errorList.Add(errorString);
                }
                return MEnumElementType.CurvedElement;
            }

            // Segments with a cut-out get the cut-out variants of each classification.
            if (mPanel.CutOutOnSegment(aSeg))
            {
                bool panelIsUnstiffened = true;
                HgEnumStiffeningGrad longStiffType = HgEnumStiffeningGrad.Undefined;
                HgEnumStiffeningGrad transStiffType = HgEnumStiffeningGrad.Undefined;
                int nLongStiff = 0;
                int nTransStiff = 0;
                DetermineStiffenerOrientation(mPanel, aSeg, analysistype, out panelIsUnstiffened, out nLongStiff, out longStiffType, out nTransStiff, out transStiffType, errorList, warningList);
                // Unstiffened plate with a cut-out uses the CN301 model only when the cut-out is
                // wider than 10% of the segment breadth.
                if (panelIsUnstiffened)
                {
                    if (cutOutIsMoreThan10Percent(mPanel, aSeg, errorList))
                    {
                        return MEnumElementType.CutOutCN301;
                    }
                    return MEnumElementType.CutOutU3;
                }
                // Floors and deep girders give a transverse cut-out type. It carries secondary
                // stiffeners when longitudinals are present, and switches to CN301 for a large
                // cut-out otherwise.
                if (transStiffType == HgEnumStiffeningGrad.TransverseFrame)
                {
                    if (nLongStiff > 0)
                    {
                        return MEnumElementType.CutOutTransvStiffenedWithSecStiff;
                    }
                    if (cutOutIsMoreThan10Percent(mPanel, aSeg, errorList))
                    {
                        return MEnumElementType.CutOutCN301;
                    }
                    return MEnumElementType.CutOutTransvStiffened;
                }
                if (longStiffType == HgEnumStiffeningGrad.Primary && transStiffType == HgEnumStiffeningGrad.Primary)
                {
                    string errorString = "Both the longitudinal and transverse stiffeners are primary stiffeners. \n";
                    errorString += "Panel will be treated as longitudinally stiffened. \n";
                    errorString = MakeErrorWarningString(mPanel, aSeg.StartPoint, aSeg.EndPoint, errorString);
                    errorList.Add(errorString);
                    return MEnumElementType.CutOutLongStiffened;
                }
                // Primary longitudinals take precedence over any transverse stiffening.
                if (longStiffType == HgEnumStiffeningGrad.Primary)
                {
                    return MEnumElementType.CutOutLongStiffened;
                }
                // A primary transverse stiffener with secondary longitudinals uses the variant
                // with secondary stiffeners. Otherwise the cut-out size decides.
                if (transStiffType == HgEnumStiffeningGrad.Primary)
                {
                    if (nLongStiff > 0 && longStiffType == HgEnumStiffeningGrad.Secondary)
                    {
                        return MEnumElementType.CutOutTransvStiffenedWithSecStiff;
                    }
                    if (cutOutIsMoreThan10Percent(mPanel, aSeg, errorList))
                    {
                        return MEnumElementType.CutOutCN301;
                    }
                    return MEnumElementType.CutOutTransvStiffened;
                }
            }
            else
            {
                // The same decision tree without cut-outs: unstiffened, transverse frame,
                // longitudinal primary, or transverse primary.
                bool panelIsUnstiffened = true;
                HgEnumStiffeningGrad longStiffType = HgEnumStiffeningGrad.Undefined;
                HgEnumStiffeningGrad transStiffType = HgEnumStiffeningGrad.Undefined;
                int nLongStiff = 0;
                int nTransStiff = 0;
                DetermineStiffenerOrientation(mPanel, aSeg, analysistype, out panelIsUnstiffened, out nLongStiff, out longStiffType, out nTransStiff, out transStiffType, errorList, warningList);
                if (panelIsUnstiffened)
                {
                    return MEnumElementType.U3element;
                }
                if (transStiffType == HgEnumStiffeningGrad.TransverseFrame)
                {
                    return MEnumElementType.S3transverse;
                }
                if (longStiffType == HgEnumStiffeningGrad.Primary && transStiffType == HgEnumStiffeningGrad.Primary)
                {
                    string errorString = "Both the longitudinal and transverse stiffeners are primary stiffeners. \n";
                    errorString += "Panel will be treated as longitudinally stiffened. \n";
                    errorString = MakeErrorWarningString(mPanel, aSeg.StartPoint, aSeg.EndPoint, errorString);
                    errorList.Add(errorString);
                    return MEnumElementType.S3longitudinal;
                }
                if (longStiffType == HgEnumStiffeningGrad.Primary)
                {
                    return MEnumElementType.S3longitudinal;
                }
                if (transStiffType == HgEnumStiffeningGrad.Primary)
                {
                    return MEnumElementType.S3transverse;
                }
            }
            // Reached when the stiffener classification gave no usable result, for example with
            // missing transverse frame data.
            return MEnumElementType.Undefined;
        }

        /// <summary>
        /// Makes an S3 capacity model between cStart and cEnd
        /// </summary>
        /// <param name="iPan"></param>
        /// <param name="thePanel"></param>
        /// <param name="cStart"></param>
        /// <param name="cEnd"></param>
        private Boolean MakeS3CapacityModel(int iPan, MPanel thePanel, double cStart, double cEnd, MEnumElementType elementType, MList<string> errorList, MList<string> warningList)
        {
            // Transverse stiffeners that overlap the stretch (strict overlap) are candidates for
            // the per-stiffener checks below.
            MPanelCollection<MTransverseStiffener> transStiffeners = new MPanelCollection<MTransverseStiffener>();
            foreach (MTransverseStiffener t in thePanel.TransverseStiffeners)
            {
                if (t.getEndCurveDistance() > cStart && t.CurveDistance < cEnd)
                {
                    transStiffeners.Add(t);
                }
            }
            // Dedicated for PULS

            MBuckPanel bpData;
            // Temporary buckling panel over the stretch, used to count its longitudinal stiffeners
            // and find the first one.
            bpData = new MBuckPanel();
            bpData.Panel = thePanel;
            bpData.move(cStart);
            bpData.Breadth = cEnd- cStart;
            MakePulsBucklingPanelAt(bpData);

            // Dedicated for PULS
            int nStifReg = 0;
            // A mirrored stretch doubles the stiffener count. A stiffener on the centre line would
            // be counted twice, so one is subtracted. Example: 3 stiffeners with one at Y = 0 give
            // 6 - 1 = 5.
            if (IsToBeMirroredAboutCL(bpData.Panel, bpData.getSegmentAtStartPoint().StartNode, bpData.getSegmentAtEndPoint().EndNode))
            {
                nStifReg = bpData.nStifReg * 2;
                if (IsOneOfTheStiffenersOnCL(bpData))
                {
                    nStifReg--;
                }
            }
            else
            {
                nStifReg = bpData.nStifReg;
            }

            // One model is made per longitudinal stiffener. Each covers the stiffener's virtual
            // plate, halfway to its neighbours and clipped to the stretch.
            for (int i = 1; i <= bpData.nStifReg; i ++)
            {
                MStiffener stiffener = thePanel.GetStiffenerNo(bpData.iStFirst + i - 1);
                double plateStart = 0;
                double plateEnd = 0;
                GetVirtualPlate(stiffener, cStart, cEnd, ref plateStart, ref plateEnd);
                MPulsS3CapacityModel cmodel = new MPulsS3CapacityModel();
                cmodel.InitializeCapacityModel(0, thePanel, 0, iPan, 0, elementType, plateStart, plateEnd);
                cmodel.ScriptId = MPilotObject.GetUniqueScriptID(thePanel.CapacityModels.GetArrayList(), "CapacityModel");
                thePanel.CapacityModels.Add(cmodel);
                cmodel.Stiffeners = new MList<MStiffener>();
                cmodel.TransverseStiffeners = new MList<MTransverseStiffener>();
                cmodel.Stiffeners.Add(stiffener);
                // Panel length starts as the stiffener's web distance. A covering rigid frame
                // below replaces it with the frame spacing.
                cmodel.PanelLength = stiffener.WebDist;
                cmodel.StiffenerSpacing = stiffener.bplate;
                cmodel.YieldStressStiffener = stiffener.Material.SigmaF;
                // Every model of this stretch carries the same total stiffener count, including
                // any mirrored ones.
                cmodel.NoPrimaryStiffeners = nStifReg;
                string errorText = "";
                cmodel.StiffenerType = GetPULSStiffenerType(stiffener.Properties.StType, out errorText);
                if (errorText != "")
                {
                    errorList.Add(MakeErrorWarningString(thePanel, cmodel.StartPoint, cmodel.EndPoint, errorText));
                }
                // Tilt is 90 minus the web-to-plate angle, capped at 45. Example: an angle of 90
                // gives 0; an angle of 30 gives 60, capped to 45.
                cmodel.TiltAngle = Math.Min(90-stiffener.webPlateAngle(), 45);
                cmodel.StiffenerHeight = stiffener.Properties.h;
                cmodel.WebThickness = stiffener.Properties.tw;
                cmodel.FlangeWidth = stiffener.Properties.bf;
                cmodel.FlangeThickness = stiffener.Properties.tf;
                foreach (MTransverseStiffener t in transStiffeners)
                {
                    // Only transverse stiffeners spanning this model's longitudinal stiffener
                    // position, within TOLERANCE, apply to it.
                    if (t.CurveDistance < cmodel.Stiffeners[0].CurveDistance + MConst.TOLERANCE && t.getEndCurveDistance() + MConst.TOLERANCE > cmodel.Stiffeners[0].CurveDistance)
                    {
                        if (t.ElementType != MEnumLevel3Element.TGIRDER)
                        {
                            // The first ordinary transverse stiffener sets the secondary count and
                            // dimensions. All of them are still listed on the model.
                            if (cmodel.TransverseStiffeners.Count < 1)
                            {
                                cmodel.NoSecondaryStiffeners = t.NumberOfTrStiffeners;
                                cmodel.SecondaryStiffenerType = (int)GetPULSStiffenerType(t.Properties.StType, out errorText);
                                if (errorText != "")
                                {
                                    errorList.Add(MakeErrorWarningString(thePanel, cmodel.StartPoint, cmodel.EndPoint, errorText));
                                }
                                cmodel.SecondaryStiffenerHeight = t.Properties.h;
                                cmodel.SecondaryStiffenerWebThickness = t.Properties.tw;
                                cmodel.SecondaryStiffenerFlangeWidth = t.Properties.bf;
                                cmodel.SecondaryStiffenerFlangeThickness = t.Properties.tf;
                            }
                            cmodel.TransverseStiffeners.Add(t);
                        }
                        else if (t.TransverseFrameHULS == null)
                        {
                            string errorString = "The HULS dimensions for the floor/deep girder is not specified. Please specify.";
                            errorString = MakeErrorWarningString(thePanel, cmodel.StartPoint, cmodel.EndPoint, errorString);
                            errorList.Add(errorString);
                        }
                        else if (t.TransverseFrameHULS.FrameType == MEnumTransverseFrameTypeHULS.Undefined)
                        {
                            string errorString = "The transverse frame type for HULS is not specified. Please specify." + "\n";
                            errorString = MakeErrorWarningString(thePanel, cmodel.StartPoint, cmodel.EndPoint, errorString);
                            errorList.Add(errorString);
                        }
                        else if(t.TransverseFrameHULS.FrameType == MEnumTransverseFrameTypeHULS.RigidFrame)
                        {
                            // A rigid frame sets the panel length to its spacing and is not listed
                            // as a transverse stiffener.
                            cmodel.PanelLength = t.Spacing;
                        }
                        else
                        {
                            string errorString = "The floor/deep girder is only covering parts of the current capacity model. Hence, the floor/deep girder is not included in the current capacity model.";
                            errorString = MakeErrorWarningString(thePanel, cmodel.StartPoint, cmodel.EndPoint, errorString);
                            warningList.Add(errorString);
                        }
                    }
                }
                // With several listed transverse stiffeners, the secondary data stay those of the
                // first.
                if (cmodel.TransverseStiffeners.Count > 1)
                {
                    string errorString = "More than one transverse stiffener on the capacity model. Using one of them in the capacity model.";
                    errorString = MakeErrorWarningString(thePanel, cmodel.StartPoint, cmodel.EndPoint, errorString);
                    errorList.Add(errorString);
                }
                if (cmodel.TransverseStiffeners.Count > 0)
                {
                    // Zero web dimensions disable the secondary stiffeners. continue moves to the
                    // next longitudinal stiffener and skips the count check below.
                    if (cmodel.SecondaryStiffenerHeight < MConst.TOLERANCE ||
                        cmodel.SecondaryStiffenerWebThickness < MConst.TOLERANCE)
                    {
                        string errorString = "No dimensions on secondary stiffener web. Ignoring the stiffener.";
                        errorString = MakeErrorWarningString(thePanel, cmodel.StartPoint, cmodel.EndPoint, errorString);
                        errorList.Add(errorString);
                        cmodel.NoSecondaryStiffeners = 0;
                        continue;
                    }
                }
                if (cmodel.TransverseStiffeners.Count > 0 && cmodel.NoSecondaryStiffeners < 1)
                {
                    string errorString = "Number of transverse stiffeners were not specified. Please specify and recalculate.";
                    errorString = MakeErrorWarningString(thePanel, cmodel.StartPoint, cmodel.EndPoint, errorString);
                    errorList.Add(errorString);
                }
            }
            // Errors are reported only through the lists, so the result is true on every path.
            return true;
        }

        private bool getProfileDataForCurvedPanel(MStiffenerProperties stiffenerProp, out int stiffenerType, out string errorString)
        {
            // Maps the profile's library category to the shell's integer stiffener code. This
            // mapping is separate from GetPULSStiffenerType and uses its own target values.
            GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileType profileType =
                GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileTypeEnums.GetProfileTypeEnumFromIntegerValue(stiffenerProp.StType, GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileType.AllProfiles);
            GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileCategory pc =
                GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileTypeEnums.GetCategoryFromType(profileType);
            errorString = "";
            if (pc == GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileCategory.FlatBarsCategory) // 1
            {
                stiffenerType = 3; // Flat bar
            }
            else if (pc == GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileCategory.BulbsCategory) // 4
            {
                stiffenerType = 2; // Bulb
            }
            else if (pc == GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileCategory.LprofilesCategory) // 3
            {
                stiffenerType = 1; // Angle
            }
            else if (pc == GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileCategory.TprofilesCategory) // 2
            {
                // T-Bar
                if (stiffenerProp.StType == 21 || stiffenerProp.StType == 28) // ooT, T 
                {
                    stiffenerType = 2; // Bulb
                }
                else
                {
                    stiffenerType = 1; // Angle
                }
            }
            else
            {
                // Unsupported categories return false with code 0. The caller reports the error
                // but still stores the 0.
                errorString = "The stiffener profile is not supported for curved panels";
                stiffenerType = 0;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the PULS stiffener type based on stiffener type
        /// </summary>
        /// <param name="stiffType">Stiffener type</param>
        public MEnumPulsStiffenerType GetPULSStiffenerType(int stiffType, out string errorString)
        {
            // Maps the profile's library category to MEnumPulsStiffenerType. A non-empty
            // errorString tells the caller that the fallback was used.
            GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileType profileType =
                GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileTypeEnums.GetProfileTypeEnumFromIntegerValue(stiffType, GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileType.AllProfiles);
            GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileCategory pc =
                GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileTypeEnums.GetCategoryFromType(profileType);
            errorString = "";
            if (pc == GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileCategory.FlatBarsCategory) // 1
            {
                return MEnumPulsStiffenerType.stFlatbar; // Flat bar
            }
            else if (pc == GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileCategory.TprofilesCategory) // 2
            {
                // Within T-profiles, the same two type codes select stDoubleBulb and all others
                // select stBulb.
                if (stiffType == 21 || stiffType == 28) // ooT, T 
                {
                    return MEnumPulsStiffenerType.stDoubleBulb;
                }
                else
                {
                    return MEnumPulsStiffenerType.stBulb;
                }

            }
            else if (pc == GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileCategory.LprofilesCategory) // 3
            {
                return MEnumPulsStiffenerType.stAngle; // Angle
            }
            else if (pc == GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel.ProfileCategory.BulbsCategory) // 4
            {
                return MEnumPulsStiffenerType.stT;
            }
            else
            {
                // Unknown categories fall back to a flat bar, and the message is set so that
                // callers can raise it as an error.
                errorString = "Could not set the PULS stiffener type. Setting the type to flatbar.";
                return MEnumPulsStiffenerType.stFlatbar;
            }
        }

        /// <summary>
        /// Returns the length of a capacity model on a section of a panel. Uses the rules for span of transverse frames.
        /// </summary>
        /// <returns>Length equal to spacing of floors/deep girders if only one in capacity model. Otherwise, standard span of cross-section.</returns>
        private double lengthOfCapacityModel(MPanel panel, double start, double end)
        {
            // The first transverse stiffener that covers the whole range (within TOLERANCE) and is
            // a rigid frame with positive spacing gives the length. Example: a covering rigid
            // frame at spacing 2400 gives 2400; otherwise the standard span is used, such as 3200.
            foreach (MTransverseStiffener transStiff in panel.TransverseStiffeners)
            {
                if (transStiff.CurveDistance < start + MConst.TOLERANCE && transStiff.getEndCurveDistance() + MConst.TOLERANCE > end)
                {
                    if (transStiff.TransverseFrameHULS != null && 
                        transStiff.TransverseFrameHULS.FrameType == MEnumTransverseFrameTypeHULS.RigidFrame &&
                        transStiff.Spacing > 0)
                    {
                        return transStiff.Spacing;
                    }
                }
            }
            return _crossSection.StdLongSpan;
        }

        /// <summary>
        /// Calculates if there is a cut out on a segment, and if its width is more than 10% of the segment width
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="aSeg">Segment to check</param>
        /// <param name="errorList"></param>
        /// <returns>True if there is a cut out, and its width is more than 10% of the segment width</returns>
        private bool cutOutIsMoreThan10Percent(MPanel panel, MSegment aSeg, MList<string> errorList)
        {
            // Only segments that carry a cut-out can return true.
            if (panel.CutOutOnSegment(aSeg))
            {
                MCutOut cutOut = null;
                for (MPanelIterator<MCutOut> cutIter = panel.Cutouts.InitIterator(); cutIter.Current() != null; ++cutIter)
                {
                    MCutOut hole = cutIter.Current();
                    // The first cut-out overlapping the segment is compared; each further one is
                    // reported.
                    if (aSeg.getEndCurveDistance() > hole.CurveDistance && aSeg.CurveDistance < hole.getEndCurveDistance())
                    {
                        if (cutOut == null)
                            cutOut = hole;
                        else
                        {
                            errorList.Add(MakeErrorWarningString(panel, aSeg.StartPoint, aSeg.EndNode, "More than one cut out on capacity model is not supported"));
                        }
                    }
                }
                // Strictly wider than one tenth of the segment breadth. Example: on a 2000
                // segment, a 250 cut-out gives true and a 200 cut-out gives false.
                if (cutOut.Breadth > (aSeg.Breadth / 10.0))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Calculates if there is a cut out covering the capacity model on a segment, and if its width is more than 10% of the segment width
        /// </summary>
        /// <param name="thePanel"></param>
        /// <param name="cDistBpStart"></param>
        /// <param name="cDistBpEnd"></param>
        /// <param name="errorList"></param>
        /// <returns>True of the width of the cut-out is more than 10% of the width covered by the capacity model</returns>
        private bool cutOutIsMoreThan10Percent(MPanel thePanel, double cDistBpStart, double cDistBpEnd, MList<string> errorList)
        {
            // Range variant, used when a stretch mixes cut-out and plain segments. Only segments
            // lying wholly inside the range and carrying a cut-out are examined.
            MCutOut cutOut = null;
            MPanelIterator<MSegment> itSeg = thePanel.Segments.InitIterator();
            for (bool loop = true; (itSeg.Current() != null) & loop; ++itSeg)
            {
                MSegment aSeg = itSeg.Current();
                if (aSeg.CurveDistance + MConst.TOLERANCE > cDistBpStart &&
                    aSeg.getEndCurveDistance() < cDistBpEnd + MConst.TOLERANCE && thePanel.CutOutOnSegment(aSeg))
                {
                    for (MPanelIterator<MCutOut> cutIter = thePanel.Cutouts.InitIterator(); cutIter.Current() != null; ++cutIter)
                    {
                        MCutOut hole = cutIter.Current();
                        // The same cut-out seen again through another segment is not reported.
                        // Only a second, different cut-out overlapping the range raises the error.
                        if (cDistBpEnd > hole.CurveDistance && cDistBpStart < hole.getEndCurveDistance())
                        {
                            if (cutOut == null)
                                cutOut = hole;
                            else if (cutOut != hole)
                            {
                                MPoint aPoint = new MPoint();
                                thePanel.curNewPoint(cDistBpStart, ref aPoint);
                                MPoint bpPoint = new MPoint();
                                thePanel.curNewPoint(cDistBpEnd, ref bpPoint);
                                errorList.Add(MakeErrorWarningString(thePanel, aPoint, bpPoint, "More than one cut-out on capacity model is not supported"));
                            }
                        }

                    }
                }
            }
            // Compares with one tenth of the whole range length. Example: for a range of 3000, a
            // 350 cut-out gives true and a 300 cut-out gives false.
            if (cutOut != null &&
                cutOut.Breadth > ((cDistBpEnd - cDistBpStart) / 10))
            {
                return true;
            }
            return false;
        }
    }
}
