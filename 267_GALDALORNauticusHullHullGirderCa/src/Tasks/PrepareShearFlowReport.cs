/*
 * Builds the data for a shear flow report of a hull cross-section and publishes it to the task
 * execution context under configurable register names. ExecuteTask reads the cross-section, ship,
 * error list and plot folder from the context, then sets up a shear flow model from them. It
 * deletes old plot files, runs the shear flow calculation, and checks which plots were produced.
 * The calculated points are turned into a per-panel, per-plate detail table, a vertical shear
 * force summary, torsional data, and two sets of sectional properties with their percentage
 * difference. The nested classes at the end are plain row types for these outputs, and errors from
 * every stage are collected in one RuleErrorList that is written back at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Weldetec.TaskExecution;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SfCalculation;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.Tasks
{
    /// <summary>
    /// Each TaskProperty below holds a context register name rather than data. ExecuteTask fills
    /// empty ones with defaults and then reads or writes context[name].
    /// </summary>
    public class PrepareShearFlowReport : Task
    {
        #region Public  Properties

        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "CrossSection")]
        public string CrossSection { get; set; }

        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "Ship")]
        public string Ship { get; set; }

        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "PlotImagePath")]
        public string PlotImagePath { get; set; }

        /// <summary>
        /// Marked as both input and output. The same list object is read, appended to by every
        /// stage, and stored back under this name.
        /// </summary>
        [TaskProperty(EnumTaskPropertyType.InputAndOutputContext, EnumUiType.String, "ErrorList")]
        public string ErrorList { get; set; }

        [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.String, "ReportsTypeTitle")]
        public string ReportsTypeTitle { get; set; }

        [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.String, "ShearFlowDetails")]
        public string ShearFlowDetails { get; set; }

        [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.String, "ShearFlowSummary")]
        public string ShearFlowSummary { get; set; }

        [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.String, "TorsionalCrsData")]
        public string TorsionalCrsData { get; set; }

        [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.String, "CrossSectionData")]
        public string CrossSectionData { get; set; }

        [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.String, "SimplifiedCsData")]
        public string SimplifiedCsData { get; set; }

        [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.String, "CsDataDifference")]
        public string CsDataDifference { get; set; }

        /// <summary>
        /// The name of the register that holds the plot options for the shear flow report.
        /// </summary>
        [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.String, "ShearPlotOptions")]
        public string ShearPlotOptions { get; set; }

        #endregion

        #region Public Methods


        /// <summary>
        /// A missing cross-section or ship does not throw. It only adds errors and writes no report
        /// outputs. A null error list is tolerated throughout, and errors are then simply not
        /// recorded.
        /// </summary>
        protected override void ExecuteTask(IExecutionContext context)
        {
            base.ExecuteTask(context);

            // Every empty register name falls back to a default equal to the property name, so the
            // task works with no configuration when the context uses those keys.
            if (string.IsNullOrEmpty(CrossSection))
                CrossSection = "CrossSection";
            if (string.IsNullOrEmpty(Ship))
                Ship = "Ship";
            if (string.IsNullOrEmpty(ErrorList))
                ErrorList = "ErrorList";
            if (string.IsNullOrEmpty(PlotImagePath))
                PlotImagePath = "PlotImagePath";

            if (string.IsNullOrEmpty(ReportsTypeTitle))
                ReportsTypeTitle = "ReportsTypeTitle";
            if (string.IsNullOrEmpty(ShearFlowDetails))
                ShearFlowDetails = "ShearFlowDetails";
            if (string.IsNullOrEmpty(ShearFlowSummary))
                ShearFlowSummary = "ShearFlowSummary";
            if (string.IsNullOrEmpty(TorsionalCrsData))
                TorsionalCrsData = "TorsionalCrsData";
            if (string.IsNullOrEmpty(CrossSectionData))
                CrossSectionData = "CrossSectionData";
            if (string.IsNullOrEmpty(SimplifiedCsData))
                SimplifiedCsData = "SimplifiedCsData";
            if (string.IsNullOrEmpty(CsDataDifference))
                CsDataDifference = "CsDataDifference";
            if (string.IsNullOrEmpty(ShearPlotOptions))
                ShearPlotOptions = "ShearPlotOptions";


            // The "as" casts give null when a register is missing or holds another type, and such
            // a value is handled the same as an absent one by the check below.
            CrossSection.MCrossSection crSect = context[CrossSection] as CrossSection.MCrossSection;
            Ship ship = context[Ship] as Ship;
            RuleErrorList errorList = context[ErrorList] as RuleErrorList;
            string imageFilePath = context[this.PlotImagePath] as string;

            #region Calculate shear flow scantlings

            // Both inputs are needed, because SetUpShearFlowCalc builds the shear flow model from
            // the ship and the cross-section together.
            if (crSect != null && ship != null)
            {
                System.Console.WriteLine("Starting getting data for shearflow report.");
                Dictionary<CrossSection.MSegment, SfSegment> crSectSegmentsRef;
                Dictionary<SfSegment, SfSegment> copyOfReferenceSegments;
                //Sets up basic values for shear flow calculation.
                SfCrossSection shearFlowCrSect = ShearFlow.SfFacade.SfDataTransfer.SetUpShearFlowCalc(ship, crSect, out crSectSegmentsRef, out copyOfReferenceSegments, ref errorList);
                // Setup returns null, with the error listed, when the analysis object is missing.
                if (shearFlowCrSect == null)
                {
                    // The error list is stored before the early return, because the final
                    // write-back and console summary at the end are skipped on this path.
                    context[this.ErrorList] = errorList;
                    return;
                }

                // Sectional properties are read from the shear flow model right after setup,
                // before CalculateShearFlow runs. They are published as CrossSectionData and serve
                // as the reference in the percentage differences below.
                var crsDataAfter = new CrossSectionalData
                {
                    AreaOfLongitudinalElements = shearFlowCrSect.CrossSectionArea.ValueInSquareCentimeter,
                    PosOfCentroidYcg = shearFlowCrSect.GravityCentreY.ValueInMillimeter,
                    PosOfCentroidZcg = shearFlowCrSect.GravityCentreZ.ValueInMillimeter,
                    InertiaAboutHorAxisIh = shearFlowCrSect.Iy.ValueInQuadroMeter,
                    InertiaAboutVerAxisIv = shearFlowCrSect.Iz.ValueInQuadroMeter,
                    InertiaProductAxisIhv = shearFlowCrSect.Iyz.ValueInQuadroMeter
                };

                var sfCalc = new ShearFlow.SfCalculation.SfCalculation();

                //Create list containing plot options to be calculated
                List<PlotToFileOption> plotToFileOptions = CreateListOfPlotFileOptions(imageFilePath, "ShearFlow_");
                // Old plots must go before the calculation. Otherwise a file left from a previous
                // run would look like a fresh plot to ReportMissingPlotFiles.
                DeletePlotFiles(plotToFileOptions, errorList);

                // Important: This is where shear flow information is calculated and put in shearFlowCrSect
                sfCalc.CalculateShearFlow(ref shearFlowCrSect, ref errorList, plotToFileOptions);
                // This check only works because of the deletion above: any file still absent after
                // the calculation was not produced in this run.
                ReportMissingPlotFiles(plotToFileOptions, errorList);
                GroupTable details = GetSectionScantlingShearflowReportGroupTable(shearFlowCrSect);
                List<ShearForceDistribution> summary = GetShearflowSummaryReportItems(shearFlowCrSect);

                // These outputs are filled by CalcInertiaMomentFromSfPoints from the calculated
                // shear flow points. They become crsDataBefore, published as SimplifiedCsData.
                SfAreaValue area;
                SfInertiaValue iy, iz, iyz; SfLengthValue posY, posZ;
                SfUtilities.CalcInertiaMomentFromSfPoints(shearFlowCrSect, out iy, out iz, out iyz, out posY, out posZ, out area);
                var crsDataBefore = new CrossSectionalData
                {
                    AreaOfLongitudinalElements = area.ValueInSquareCentimeter,
                    PosOfCentroidYcg = posY.ValueInMillimeter,
                    PosOfCentroidZcg = posZ.ValueInMillimeter,
                    InertiaAboutHorAxisIh = iy.ValueInQuadroMeter,
                    InertiaAboutVerAxisIv = iz.ValueInQuadroMeter,
                    InertiaProductAxisIhv = iyz.ValueInQuadroMeter
                };

                // Each difference is 100 * (reference - recomputed) / reference, in percent of the
                // setup value. For example, an area of 1000 cm² from setup and 990 cm² recomputed
                // gives 1.0. Any property failing its guard stays at the default 0.
                var resultDiff = new CrossSectionalData();
                if (crsDataAfter.AreaOfLongitudinalElements > 0.0)
                    resultDiff.AreaOfLongitudinalElements = 100 * (crsDataAfter.AreaOfLongitudinalElements - crsDataBefore.AreaOfLongitudinalElements) / crsDataAfter.AreaOfLongitudinalElements;

                // Centroid Y and Ihv are near zero for a symmetric section. Below the 0.00049
                // threshold no percentage is computed, and the field is left at 0.
                if (Math.Abs(crsDataAfter.PosOfCentroidYcg) > 0.00049)
                    resultDiff.PosOfCentroidYcg = 100 * (crsDataAfter.PosOfCentroidYcg - crsDataBefore.PosOfCentroidYcg) / crsDataAfter.PosOfCentroidYcg;

                if (Math.Abs(crsDataAfter.PosOfCentroidZcg) > 0)
                    resultDiff.PosOfCentroidZcg = 100 * (crsDataAfter.PosOfCentroidZcg - crsDataBefore.PosOfCentroidZcg) / crsDataAfter.PosOfCentroidZcg;

                if (crsDataAfter.InertiaAboutHorAxisIh > 0.0)
                    resultDiff.InertiaAboutHorAxisIh = 100 * (crsDataAfter.InertiaAboutHorAxisIh - crsDataBefore.InertiaAboutHorAxisIh) / crsDataAfter.InertiaAboutHorAxisIh;

                if (crsDataAfter.InertiaAboutVerAxisIv > 0.0)
                    resultDiff.InertiaAboutVerAxisIv = 100 * (crsDataAfter.InertiaAboutVerAxisIv - crsDataBefore.InertiaAboutVerAxisIv) / crsDataAfter.InertiaAboutVerAxisIv;

                if (Math.Abs(crsDataAfter.InertiaProductAxisIhv) > 0.00049)
                    resultDiff.InertiaProductAxisIhv = 100 * (crsDataAfter.InertiaProductAxisIhv - crsDataBefore.InertiaProductAxisIhv) / crsDataAfter.InertiaProductAxisIhv;

                // The accumulated forces, Iww and the shear centre come from the model after
                // CalculateShearFlow has filled them in. Shear centre positions are converted to
                // millimetres and It to m^4.
                var torsionalSectionData = new TorsionalSectionData
                {
                    AccumulatedHorForceFy = shearFlowCrSect.AccFy,
                    AccumulatedVerForceFz = shearFlowCrSect.AccFz,
                    AccumulatedTorsionMxx = shearFlowCrSect.AccMx,
                    ShearCentrePositionY = shearFlowCrSect.ShearCentreY.ValueInMillimeter,
                    ShearCentrePositionZ = shearFlowCrSect.ShearCentreZ.ValueInMillimeter,
                    SectorialInertiaMomentIww = shearFlowCrSect.Iww,
                    TorsionalConstantIt = shearFlowCrSect.TorsionI.ValueInQuadroMeter
                };

                System.Console.WriteLine("Getting data for Shearflow report finished.");

                #endregion Calculate shear flow scantlings

                string reportsTypeTitle = "Shear Flow";
                // Title suffixes come only from the hull girder analysis object. If there is none,
                // the title stays plain "Shear Flow".
                HgCrossSection hgCrossSection = crSect.GetAnalysisObject(GALDALOR.Nauticus.Hull.CrossSection.MEnumAnalysisObjectType.HullGirderCalc) as HgCrossSection;
                if (hgCrossSection != null)
                {
                    // CorrosionFraction picks the thickness wording. Below 0.001 gives gross, a
                    // value within 0.1 of 50 gives ", t_n50", and anything else gives net. For
                    // example, 25 with cut-outs subtracted yields "Shear Flow with net thickness
                    // and cut-outs subtracted".
                    double t_n = hgCrossSection.CorrosionFraction;
                    if (t_n < 0.001)
                        reportsTypeTitle += " with gross thickness";
                    else if (t_n > 49.9 && t_n < 50.1)
                        reportsTypeTitle += ", t_n50";
                    else
                        reportsTypeTitle += " with net thickness";

                    if (hgCrossSection.IsCutOutsSubtracted)
                        reportsTypeTitle += " and cut-outs subtracted";
                    else
                        reportsTypeTitle += " and without cut-outs";
                }

                // Outputs are written only on the success path. A later report step reading these
                // registers after a failed run gets whatever they held before.
                context[this.ShearFlowDetails] = details;
                context[this.ShearFlowSummary] = summary;
                context[this.TorsionalCrsData] = torsionalSectionData;
                context[this.CrossSectionData] = crsDataAfter;
                context[this.SimplifiedCsData] = crsDataBefore;
                context[this.CsDataDifference] = resultDiff;
                // The plot option list is published so that the report can pick up the image files
                // by their FileName.
                context[this.ShearPlotOptions] = plotToFileOptions;
                context[this.ReportsTypeTitle] = reportsTypeTitle;
            }
            else
            {
                System.Console.WriteLine("WARNING: Not able to create data for shearflow report!");
                if (errorList != null)
                {
                    // A general error is always added, followed by one specific error for each
                    // missing input. Both specific errors appear if both inputs are absent.
                    errorList.AddError("Not able to run shearflow analysis!", "");
                    if (crSect == null)
                        errorList.AddError("No CrossSection found for shearflow analysis!", "");
                    if (ship == null)
                        errorList.AddError("No Ship found for shearflow analysis!", "");
                }
            }

            context[this.ErrorList] = errorList;
            // Each error is prefixed with a CRLF and joined as Text plus two spaces plus
            // Description. A null or empty list gives "", which is then shown as "Calculation is
            // OK".
            string errorString = errorList == null ? "" : errorList.Aggregate("", (current, errItem) => current + "\r\n" + errItem.Text + "  " + errItem.Description);
            if (string.IsNullOrEmpty(errorString))
                errorString = "Calculation is OK";
            System.Console.WriteLine(errorString);
        }

        ///<summary>Create plot file options and names</summary> 
        static List<PlotToFileOption> CreateListOfPlotFileOptions(string tempDir, string preFix)
        {
            // The folder and prefix are concatenated with no separator added. Path.GetTempPath
            // returns a path ending in a separator, and a caller-supplied folder needs one too for
            // the files to land inside it.
            if (string.IsNullOrEmpty(tempDir))
                tempDir = System.IO.Path.GetTempPath();

            // Seven plots are requested: shear flow force and shear stress for unit Fy and for
            // unit Fz, torsional shear flow for Mx = 1, static sectorial moment, and unit warping.
            // The order here is the order of ShearPlotOptions.
            return new List<PlotToFileOption>()
            {
                    new PlotToFileOption()
                    {
                        // The names are fixed per plot type, so every run writes the same files in
                        // the same folder. This is why the stale copies are deleted first.
                        FileName = tempDir + preFix + "PlotOfQFy1.png",
                        ValueToPlot = SfCrossSection.PlotOptions.PlotQFy  ,
                        HeadingOfPlot= "Shear Flow & Stresses: Shear flow force due to Fy = -1"
                    },
                    new PlotToFileOption()
                    {
                        FileName = tempDir + preFix + "PlotOfTauFy1.png",
                        ValueToPlot = SfCrossSection.PlotOptions.PlotTauFy,
                        HeadingOfPlot= "Shear Flow & Stresses: Shear flow shear stress due to Fy = -1"
                    },
                    new PlotToFileOption()
                    {
                        FileName = tempDir + preFix + "PlotOfQFz1.png",
                        ValueToPlot = SfCrossSection.PlotOptions.PlotQFz,
                        HeadingOfPlot= "Shear Flow & Stresses: Shear flow force due to Fz = -1"
                    },  
                    new PlotToFileOption()
                    {
                        FileName = tempDir + preFix + "PlotOfTauFz1.png",
                        ValueToPlot = SfCrossSection.PlotOptions.PlotTauFz,
                        HeadingOfPlot= "Shear Flow & Stresses: Shear flow shear stress due to Fz = -1"
                    },
                    new PlotToFileOption()
                    {
                        FileName = tempDir + preFix + "PlotOfQt1.png",
                        ValueToPlot = SfCrossSection.PlotOptions.PlotQt1  ,
                        HeadingOfPlot= "Shear Flow & Stresses: Shear Flow force due to Mx = 1"
                    },
                    new PlotToFileOption()
                    {
                        FileName = tempDir + preFix + "PlotOfSwi.png",
                        ValueToPlot = SfCrossSection.PlotOptions.PlotSomega ,
                        HeadingOfPlot= "Shear Flow, Static sectorial moment: S_Omega"
                    },
                    new PlotToFileOption()
                    {
                        FileName = tempDir + preFix + "PlotOfUnitWarp.png",
                        ValueToPlot = SfCrossSection.PlotOptions.PlotUnitWarping ,
                        HeadingOfPlot= "Shear Flow, Stresses: Unit Warping"
                    }
                };
        }

        /// <summary>
        /// Failures are caught one file at a time, so one locked file does not stop the rest from
        /// being deleted.
        /// </summary>
        static void DeletePlotFiles(IEnumerable<PlotToFileOption> plotToFileOptions, RuleErrorList errorList)
        {
            foreach (var option in plotToFileOptions)
            {
                try
                {
                    if (System.IO.File.Exists(option.FileName))
                        System.IO.File.Delete(option.FileName);
                }
                catch (Exception)
                {
                    // A file that could not be deleted still exists afterwards.
                    // ReportMissingPlotFiles will then not flag it even if this run did not redraw
                    // it, which is why the stale plot is reported here instead.
                    errorList?.AddError("Could not delete old shear flow plot: " + option.HeadingOfPlot,
                            "So the plot you see in the report for " + option.ValueToPlot.ToString() + " is most likely from a previous run: " + option.FileName);
                }
            }
        }


        static void ReportMissingPlotFiles(IEnumerable<PlotToFileOption> plotToFileOptions, RuleErrorList errorList)
        {
            // Without an error list there is nowhere to report, so the file checks are skipped
            // entirely.
            if (errorList == null) return;
            foreach (var option in plotToFileOptions)
            {
                if (!System.IO.File.Exists(option.FileName))
                    errorList.AddError("Could not create shear flow plot: " + option.HeadingOfPlot,
                        "No plot was produced for " + option.ValueToPlot.ToString() + ", so the report shows a placeholder instead: " + option.FileName);
            }
        }
        #endregion PublicMethods

        #region helpers

        /// <summary>
        /// Produces one table per panel, each holding plate tables of point rows. Only points
        /// outside cut-outs that lie at a stiffener or node, on plating thicker than 0.1 mm, are
        /// kept. Panels whose ScriptId is "Shear Flow panel" are left out.
        /// </summary>
        private static List<ShearForceUnitLoadTable> GetSectionScantlingShearflowReportItems(SfCrossSection shearFlowCrSect)
        {
            var list = new List<ShearForceUnitLoadTable>();
            foreach (SfPanel panel in shearFlowCrSect.Panels)
            {
                var panelTable = new ShearForceUnitLoadTable();
                // This initial plate table has no PlateId and is never added. It only lets the
                // first kept point compare against a null id and open a real table.
                var plateTable = new ShearForceUnitLoadPlateTable();

                foreach (SfSegment segment in panel.Segments)
                {
                    foreach (SfPoint sfPoint in segment.ShearFlowPoints)
                    {
                        // Points inside cut-outs carry no plating, so they get no row at all.
                        if (!sfPoint.IsInsideCutOut)
                        {
                            var itemTable = new ShearForceUnitLoadItem();
                            // Directions are whole degrees, built from the segment start angle
                            // turned by 180. The angle is flipped a further 180 when the reported
                            // flow sign is negative, then wrapped once by 360. For example, a
                            // start angle of 30.7 gives 210. If -QFy1 is negative, that becomes
                            // 390 and then wraps to 30. The cast truncates the fraction.
                            var horForceDirectionFi0 = (int)(180.0 + segment.StartAngle.ValueInDegrees);
                            var verForceDirectionFi0 = horForceDirectionFi0;
                            var torsionDirectionFiT0 = horForceDirectionFi0;
                            if (-1.0 * sfPoint.QFy1.ValueInNewtonOnMeter < 0) horForceDirectionFi0 += 180;
                            if (-1.0 * sfPoint.QFz1.ValueInNewtonOnMeter < 0) verForceDirectionFi0 += 180;
                            // Torsion uses Qts with a positive factor, while the two force
                            // directions use QFy1 and QFz1 negated. This matches the unit loads Fy
                            // = Fz = -1 and Mx = 1 named in the plot headings.
                            if (1.0 * sfPoint.Qts.ValueInNewtonOnMeter < 0) torsionDirectionFiT0 += 180;
                            if (horForceDirectionFi0 >= 360) horForceDirectionFi0 -= 360;
                            if (verForceDirectionFi0 >= 360) verForceDirectionFi0 -= 360;
                            if (torsionDirectionFiT0 >= 360) torsionDirectionFiT0 -= 360;
                            //all data calculated
                            //now determine (estimated) curvDist for stiffener or node:
                            double sqDistToStart = Math.Pow(((double)segment.StartNode.GetY) - ((double)sfPoint.PosY), 2.0) + Math.Pow(((double)segment.StartNode.GetZ) - ((double)sfPoint.PosZ), 2.0);
                            // Squared distances from the point to both segment end nodes. Below
                            // 1e-6, the point is taken to sit on that node.
                            double sqDistToEnd = Math.Pow(((double)segment.EndNode.GetY) - ((double)sfPoint.PosY), 2.0) + Math.Pow(((double)segment.EndNode.GetZ) - ((double)sfPoint.PosZ), 2.0);
                            //write date to item
                            itemTable.PlateNumber = sfPoint.PlateNo;

                            //Find out if point is outermost point on a plate. Otherwise placed where adjacent plate is thinner.
                            SfLengthValue plateStartDist;
                            bool isPlateSplitAtNode;
                            // Its outputs give the start of the plate the point lies on, which the
                            // position is measured from, and whether the point falls on a plate
                            // split. The plate number it returns is not used here, since
                            // PlateNumber comes from the point itself.
                            GetPlateNumberAtCurveDist(panel, sfPoint.CurveDistance, sfPoint.PlateThicknessForStressCalc,
                                                        out plateStartDist, out isPlateSplitAtNode);

                            itemTable.PointPosition = sfPoint.CurveDistance.ValueInMillimeter - plateStartDist.ValueInMillimeter;
                            itemTable.StiffNoOrNode = "";
                            // Label priority runs as follows: a plate split gives "N", then a
                            // matching end node's ScriptId, then an end node shared by more than
                            // two segments gives "N", then an edge gives "N", then the stiffener
                            // number. If none of these apply, the label stays "" and the point is
                            // dropped below.
                            if (isPlateSplitAtNode)
                            {
                                itemTable.StiffNoOrNode = "N";
                            }
                            else if (sqDistToStart < 1e-6 && !string.IsNullOrEmpty(segment.StartNode.ScriptId))
                            {
                                itemTable.StiffNoOrNode = segment.StartNode.ScriptId;
                            }
                            else if (sqDistToEnd < 1e-6 && !string.IsNullOrEmpty(segment.EndNode.ScriptId))
                            {
                                itemTable.StiffNoOrNode = segment.EndNode.ScriptId;
                            }
                            else if (sqDistToStart < 1e-6 && segment.StartNode.Segments.Count() > 2)
                            {
                                itemTable.StiffNoOrNode = "N";
                            }
                            else if (sqDistToEnd < 1e-6 && segment.EndNode.Segments.Count() > 2)
                            {
                                itemTable.StiffNoOrNode = "N";
                            }
                            else if (sfPoint.EdgeAtPoint)
                            {
                                itemTable.StiffNoOrNode = "N";
                            }
                            else if (sfPoint.StiffAtPoint)
                            {
                                itemTable.StiffNoOrNode = sfPoint.StiffNo.ToString("0");
                            }

                            itemTable.PlateThickness = sfPoint.PlateThicknessForReports.ValueInMillimeter;
                            itemTable.HorForceShearFlowFy = Math.Abs(sfPoint.QFy1.ValueInNewtonOnMillimeter);
                            itemTable.HorForceDirectionFi = horForceDirectionFi0;
                            itemTable.VerForceShearFlowFz = Math.Abs(sfPoint.QFz1.ValueInNewtonOnMillimeter);
                            itemTable.VerForceDirectionFi = verForceDirectionFi0;
                            itemTable.TorsionShearStressQ = Math.Abs(sfPoint.Qt1.ValueInNewtonOnMillimeter);
                            itemTable.TorsionDirectionFiT = torsionDirectionFiT0;
                            itemTable.TorsionStressQsMx1 = Math.Abs(sfPoint.Qts.ValueInNewtonOnMillimeter);
                            itemTable.StaticSectorialMoment = sfPoint.StaticSectorialMoment.ValueInQuadroMeter;
                            itemTable.UnitWarpingOmega = sfPoint.UnitWarping.ValueInSquareMeter;

                            // Zero thickness leaves the per-thickness values at 0 instead of
                            // dividing by zero. Since the force values are in N/mm and the
                            // thickness is in mm, these quotients are stresses in N/mm².
                            if (itemTable.PlateThickness != 0)
                            {
                                itemTable.HorForceShearFlowFyByT = itemTable.HorForceShearFlowFy / itemTable.PlateThickness;
                                itemTable.VerForceShearFlowFzByT = itemTable.VerForceShearFlowFz / itemTable.PlateThickness;
                                itemTable.TorsionShearStressQByT = itemTable.TorsionShearStressQ / itemTable.PlateThickness;
                                itemTable.TorsionStressQsMx1ByT = itemTable.TorsionStressQsMx1 / itemTable.PlateThickness;
                            }

                            //don't take all points, just some
                            if (!string.IsNullOrEmpty(itemTable.StiffNoOrNode) && itemTable.PlateThickness > 0.1)
                            {
                                // The table key combines the plate number with the point's
                                // ScriptId, so two plates sharing a number still get separate
                                // tables.
                                string currentPlateNo = itemTable.PlateNumber + " - " + sfPoint.ScriptId;

                                //start new table?
                                if (plateTable.PlateId != currentPlateNo)
                                {
                                    plateTable = new ShearForceUnitLoadPlateTable { PlateId = currentPlateNo };
                                    panelTable.Objects.Add(plateTable);
                                }
                                plateTable.Objects.Add(itemTable);
                            }
                        }
                    }

                }
                panelTable.PanelId = panel.UserName;
                // The panel is still built even when it is excluded here.
                // GetShearflowSummaryReportItems uses another loop over the same panels and does
                // include it.
                if (panel.ScriptId != "Shear Flow panel")
                    list.Add(panelTable);
            }
            return list;
        }

        /// <summary>
        /// Turns the nested panel and plate lists into a two-level GroupTable. Panel entries carry
        /// no data, and each plate entry holds its rows as an array.
        /// </summary>
        private static GroupTable GetSectionScantlingShearflowReportGroupTable(SfCrossSection shearFlowCrSect)
        {
            var table = new GroupTable();
            var listObjects = GetSectionScantlingShearflowReportItems(shearFlowCrSect);
            foreach (var obj in listObjects)
            {
                var node = table.AddGroupEntry(obj.PanelId, null);
                foreach (var panel in obj.Objects)
                {
                    node.AddGroupEntry(panel.PlateId, panel.Objects.ToArray());
                }
            }
            return table;
        }

        /// <summary>
        /// Plates are numbered by runs of equal ScriptId, so consecutive plates sharing an id count
        /// as one plate. plateStartDist is the curve distance where that run begins. The match is
        /// the first plate ending at or after curveDist whose part thickness equals the given
        /// thickness.
        /// </summary>
        private static int GetPlateNumberAtCurveDist(SfPanel panel, SfLengthValue curveDist, SfLengthValue thickness, out SfLengthValue plateStartDist, out bool isPlateSplitAtNode)
        {
            int plateNumber = 0;
            bool foundPlateNumber = false;
            int firstPlate = 0;
            double firstDist = 0.0;
            plateStartDist = (SfLengthValue)0.0;
            isPlateSplitAtNode = false;

            string scriptId = "";
            foreach (SfPlate plate in panel.Plates)
            {
                if (plate.ScriptId != scriptId)
                {
                    plateNumber++;
                    // Only updated when a new run starts, so within a run it keeps the start of
                    // the run's first plate.
                    plateStartDist = (SfLengthValue)(plate.EndCurveDistance - plate.Breadth);
                }

                // The match is confirmed one iteration later, so that the plate after it can be
                // inspected for a split at the point.
                if (foundPlateNumber)
                {
                    if (plate.ScriptId == scriptId)
                    {
                        //if stiffener with double plate is breaking on each side of it, the plate is considered a single, so we have 2 plates with same thickness which is somewhat incorrect. But the report only shows info for which plate is reached first.
                        if (Math.Abs(plateStartDist - curveDist) < 1e-6 || Math.Abs(plate.EndCurveDistance - curveDist) < 1e-6)
                            isPlateSplitAtNode = true;
                    }
                    plateStartDist = (SfLengthValue)firstDist;
                    return firstPlate;
                }
                // The 1e-6 tolerance lets a point lying exactly on a plate end still match that
                // plate. Requiring equal thickness means that at a shared end the point belongs to
                // the plate with its stress thickness.
                if (plate.EndCurveDistance >= curveDist - 1e-6
                  && Math.Abs(plate.PlatePartThickness - thickness) < 1e-6)
                {
                    foundPlateNumber = true;
                    firstPlate = plateNumber;
                    firstDist = plateStartDist;
                }
                scriptId = plate.ScriptId;
            }
            // This is reached when the match is the last plate or there is no match at all. With
            // no match, plateStartDist is the start of the last run, and the split flag stays
            // false.
            return plateNumber;
        }

        /// <summary>
        /// Integrates the vertical unit-load shear flow over the height of every segment, using the
        /// trapezoidal rule, and reports the force per panel and for all its instances.
        /// </summary>
        private static List<ShearForceDistribution> GetShearflowSummaryReportItems(SfCrossSection shearFlowCrSect)
        {
            var list = new List<ShearForceDistribution>();
            // Running totals include every panel, including those left out of the rows by the
            // threshold below and those left out of the detail table.
            double forceInOnePanel = 0.0;
            double forceInBothSides = 0.0;
            foreach (SfPanel panel in shearFlowCrSect.Panels)
            {
                var item = new ShearForceDistribution();
                double oneSidesForceFromShearFlowInPanel = 0.0; //in N
                foreach (SfSegment segment in panel.Segments)
                {
                    SfPoint last = null;
                    foreach (SfPoint current in segment.ShearFlowPoints)
                    {
                        // The first point only seeds the pair, so segments with fewer than two
                        // points add nothing.
                        if (last == null) { last = current; continue; }
                        double dz = ((double)current.PosZ - (double)last.PosZ);//in mm
                        // Trapezoid step: for example, points at z = 0 and z = 100 mm with QFz1 of
                        // 0.2 and 0.4 N/mm give an average of 0.3. This subtracts 0.3 * 100 = 30 N
                        // from the panel force. The sign is negated to match the Fz = -1 load.
                        SfShearFlowValue averageQ = (SfShearFlowValue)(0.5 * ((double)last.QFz1 + (double)current.QFz1)); //in N/mm
                        oneSidesForceFromShearFlowInPanel -= averageQ * dz; //in N
                        last = current;
                    }
                }
                forceInOnePanel += oneSidesForceFromShearFlowInPanel;
                // Panel instances multiply the force, for example 2 for a panel present on both
                // sides, in the grand total as well as in the row.
                forceInBothSides += oneSidesForceFromShearFlowInPanel * panel.NumberOfInstances;
                item.PanelId = panel.UserName;
                item.ForceInOnePanel = oneSidesForceFromShearFlowInPanel;
                // The count is formatted with the invariant culture, so the report text does not
                // depend on the machine's locale.
                item.NumberOfPanels = panel.NumberOfInstances.ToString(System.Globalization.CultureInfo.InvariantCulture);
                item.ForceInBothSides = oneSidesForceFromShearFlowInPanel * panel.NumberOfInstances;
                // Panels carrying less than 0.0045 N are left out of the rows, but their force
                // stays in the totals above.
                if (Math.Abs(oneSidesForceFromShearFlowInPanel) >= 0.0045)
                    list.Add(item);
            }
            var summaryItem = new ShearForceDistribution
            {
                PanelId = "Sum all panels",
                ForceInOnePanel = forceInOnePanel,
                NumberOfPanels = "",
                ForceInBothSides = forceInBothSides
            };
            // The total row is always appended last, so the list is never empty. With no panels it
            // holds a single row of zeros.
            list.Add(summaryItem);
            return list;
        }

        #endregion helpers

        #region output helpers

        /// <summary>
        /// One row of sectional properties: area in cm², centroid in mm and inertias in m^4. This
        /// task fills only the first six members. The positions and section moduli stay 0 here.
        /// </summary>
        public class CrossSectionalData
        {
            public double AreaOfLongitudinalElements { get; set; }
            public double PosOfCentroidYcg { get; set; }
            public double PosOfCentroidZcg { get; set; }
            public double InertiaAboutHorAxisIh { get; set; }
            public double InertiaAboutVerAxisIv { get; set; }
            public double InertiaProductAxisIhv { get; set; }
            public double PositionAtBottom0 { get; set; }
            public double PositionAtDeckTop { get; set; }
            public double PositionAtShpSide { get; set; }
            public double SectionModulusAtBottom0 { get; set; }
            public double SectionModulusAtDeckTop { get; set; }
            public double SectionModulusAtShpSide { get; set; }
        }

        /// <summary>
        /// Torsional results for the report. Shear centre positions are in mm and It is in m^4,
        /// while Iww and the accumulated values are copied from the model as they are.
        /// </summary>
        public class TorsionalSectionData
        {
            public double ShearCentrePositionY { get; set; }
            public double ShearCentrePositionZ { get; set; }
            public double TorsionalConstantIt { get; set; }
            public double SectorialInertiaMomentIww { get; set; }
            public double AccumulatedHorForceFy { get; set; }
            public double AccumulatedVerForceFz { get; set; }
            public double AccumulatedTorsionMxx { get; set; }
        }

        /// <summary>
        /// One row of the vertical force summary. NumberOfPanels is text so that the total row can
        /// leave it empty.
        /// </summary>
        public class ShearForceDistribution
        {
            public string PanelId { get; set; }
            public string NumberOfPanels { get; set; }
            public double ForceInOnePanel { get; set; }
            public double ForceInBothSides { get; set; }
        }

        /// <summary>
        /// One report row per kept point. Flows are absolute values in N/mm, and their signs are
        /// carried only by the direction angles in whole degrees. The ByT members are those flows
        /// divided by the plate thickness in mm.
        /// </summary>
        public class ShearForceUnitLoadItem
        {
            public int PlateNumber { get; set; }
            public double PointPosition { get; set; }
            public string StiffNoOrNode { get; set; }
            public double PlateThickness { get; set; }
            public double HorForceShearFlowFy { get; set; }
            public double HorForceShearFlowFyByT { get; set; }
            public double HorForceDirectionFi { get; set; }
            public double VerForceShearFlowFz { get; set; }
            public double VerForceShearFlowFzByT { get; set; }
            public double VerForceDirectionFi { get; set; }
            public double TorsionShearStressQ { get; set; }
            public double TorsionShearStressQByT { get; set; }
            public double TorsionDirectionFiT { get; set; }
            public double TorsionStressQsMx1 { get; set; }
            public double TorsionStressQsMx1ByT { get; set; }
            public double UnitWarpingOmega { get; set; }
            public double StaticSectorialMoment { get; set; }
        }

        /// <summary>
        /// A panel's group of plate tables. The list is created in the constructor so that rows can
        /// be added at once.
        /// </summary>
        public class ShearForceUnitLoadTable
        {
            public List<ShearForceUnitLoadPlateTable> Objects { get; set; }
            public string PanelId { get; set; }

            public ShearForceUnitLoadTable()
            {
                Objects = new List<ShearForceUnitLoadPlateTable>();
            }
        }

        /// <summary>
        /// The rows of one plate, keyed by the PlateId text built in
        /// GetSectionScantlingShearflowReportItems.
        /// </summary>
        public class ShearForceUnitLoadPlateTable
        {
            public List<ShearForceUnitLoadItem> Objects { get; set; }
            public string PlateId { get; set; }

            public ShearForceUnitLoadPlateTable()
            {
                Objects = new List<ShearForceUnitLoadItem>();
            }
        }
        #endregion
    }
}
