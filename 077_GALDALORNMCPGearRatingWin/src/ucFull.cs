/*
 * Builds the full-output report page as a flow document. The page has a header naming the
 * calculation standards, one summary block per load case, and then a detailed section per load
 * case covering geometry and material (first case only), load case data and scuffing. Calculate
 * gathers case numbers from 1 to the data's load case count and passes them to BuildFlowDocReport,
 * which clears the document and then calls the summary and detail builders in that order. The data
 * and output objects are given once at construction and read throughout, and the current case
 * number is kept in a field while its detail section is written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;

namespace GALDALOR.NMCP.GearRating.Win
{
    public partial class ucFull : TabPageBaseClass
    {
        private readonly Data _data;
        private readonly Output _output;
        /// <summary>
        /// Factor from radians to degrees, about 57.2958; for example, 0.5 rad becomes about 28.65
        /// degrees.
        /// </summary>
        private const double Rad2Deg = 180/Math.PI;
        private System.ComponentModel.IContainer components;
        private FlowDocumentReportWapper fwdMainClassResult;
        private
            double widthFirstColum = 350,
            widthSecondColum = 75,
            widthThirdColum = 90,
            widthFourthColum = 75,
            widthFifthColum = 60,
            widthSixthColum = 40;

        public ucFull(Data data, Output output)
        {
            _data = data;
            _output = output;
            // Called on the shared data object before the controls are built, so anything that
            // reads _data afterwards sees its result.
            Utilities.RemoveExtraLoadCases(_data);
            InitializeComponent();
            Text = "Full output";
        }
        /// <summary>
        /// Only forwards to the base; sealing it means the assignment in the constructor cannot
        /// reach an override in a further derived class.
        /// </summary>
        public sealed override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        public void Calculate()
        {
            var iLoadCases = new List<int>();
            // Case numbers are 1-based; a count of 0 or less leaves the list empty, so only the
            // standards header is written.
            for (var iLc = 1; iLc <= _data.LoadCases; iLc++)
                iLoadCases.Add(iLc);
            BuildFlowDocReport(fwdMainClassResult.FlowDocumentControl, false, iLoadCases);
        }

        private int _iLcNo;

        public void BuildFlowDocReport(System.Windows.Documents.FlowDocument doc, bool charts, IList<int> loadcases)
        {
            // Clearing first lets the report be rebuilt without the earlier content staying below
            // the new one.
            doc.Blocks.Clear();
            CreateMainResultReport(doc, loadcases);
            // Detail sections come after all summaries, in the order of the given list.
            foreach (var iLcNo in loadcases)
                CreateDetailedReportForEachCase(doc, iLcNo);
        }

        public void CreateMainResultReport(System.Windows.Documents.FlowDocument doc, IList<int> loadcases)
        {
            var tbl = AddTableCalculationMethod(doc);
            tbl.RowGroups.Add(new System.Windows.Documents.TableRowGroup());
            // The header row text depends on the standard, the class option and whether ISO 10300
            // applies; each row is added with 14 and true.
            if (_data.CalculationStandard == CalculationStandard.Obbebex)
            {
                FlowDocumentReport.AddTableRow(tbl, new[] { Common.ObbebexStandard }, 14d, true);
            }
            else
            {

                // In both ISO branches the scuffing standard line is added after the strength
                // standard line. The OBBEBEX-only branch adds no scuffing line.
                if (_data.IsIsoAndObbebexClass)
                {
                    if (_output.IsISO10300)
                        FlowDocumentReport.AddTableRow(tbl, new[] { Common.Iso10300WithOBBEBEXClass }, 14d, true);
                    else
                    {
                        // The rule version's description is inserted into the format text, so the
                        // header names the ISO 6336 version in use.
                        var strIso6336AndObbebex = string.Format(Common.Iso6336AndObbebexChecked, EnumHelper.Description<ISO6336RuleVersion>(_data.ISO6336RuleVersion));
                        FlowDocumentReport.AddTableRow(tbl, new[] { strIso6336AndObbebex }, 14d, true);
                    }
                    FlowDocumentReport.AddTableRow(tbl, new[] { Common.IsoStandardScuffing }, 14d, true);
                }
                else
                {
                    if (_output.IsISO10300)
                        FlowDocumentReport.AddTableRow(tbl, new[] { Common.Iso10300WithoutMELVENIXClass }, 14d, true);
                    else
                    {
                        var strIso6336Obbebex = string.Format(Common.Iso6336ObbebexUnchecked, EnumHelper.Description<ISO6336RuleVersion>(_data.ISO6336RuleVersion));
                        FlowDocumentReport.AddTableRow(tbl, new[] { strIso6336Obbebex }, 14d, true);
                    }

                    FlowDocumentReport.AddTableRow(tbl, new[] { Common.IsoStandardScuffing }, 14d, true);
                }
                
            }

            // Separates the header table from the per-case summaries that follow.
            FlowDocumentReport.AppendLine(doc);
            foreach (var iLc in loadcases)
                CreateMainResult(doc, _data.GetLoadData(iLc), iLc);
        }

        private double[] _safetyFactorH = new double[2];
        private double[] _safetyFactorF = new double[2];
        private double[] _safetyFactorSubSurface = new double[2];

        public void CreateDetailedReportForEachCase(System.Windows.Documents.FlowDocument doc, int iLc, Stream pHardnessImage = null, Stream wHardnessImage = null, Stream loadShareImage = null, Stream flashImage = null)
        {
            // Kept so later output steps for this case can read which case is being written.
            _iLcNo = iLc;
            // Geometry and material are written only for case number 1, not for whichever case
            // comes first in the list; a list without case 1 gets no such sections.
            if (iLc == 1)
            {
                OutputGeometry(doc);
                OutputMaterial(doc);
            }

            OutputLoadCase(doc, iLc, pHardnessImage, wHardnessImage);
            OutputScuffingResult(doc, iLc, loadShareImage, flashImage);
        }

        private void OutputScuffingResult(System.Windows.Documents.FlowDocument doc, int iLc, Stream loadShareImage, Stream flashImage)
        {
            // Read here only to test the ice application factor below.
            var ld = _data.GetLoadData(iLc);            
            OutputScuffing(doc, iLc, false, loadShareImage, flashImage);
            // A second scuffing check is added only for ice class runs with an ice application
            // factor above zero. A factor of 0 or below gives just the standard check.
            if (_data.CalculationType == CalculationType.GeneralWithIceClass && ld.ICEApplicationFactor > 0.0)
                OutputScuffing(doc, iLc, true, loadShareImage, flashImage);
        }
    }
}
