/*
 * Collects the charts and text results chosen for a report in one static list shared by the whole
 * program. The static Add overloads build an entry, skip it when IsResultAdded finds a match, and
 * otherwise append it. ChartReportResults and TextReportResults return filtered copies of that
 * list. Some result names are treated as independent of the operating condition and are stored
 * once under index -1, whatever condition they were added for. RemoveIrrelevantResult later prunes
 * open-shaft and whirling or axial results for a condition that does not need them, and Clear
 * empties the list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public class ResultReport
    {
        /// <summary>
        /// Both constants are -1, so ToString prints no condition number for all-condition or
        /// condition-independent entries.
        /// </summary>
        public const int AllOperatingConditionIndex = -1;
        public const int NonDepedentConditionResultsIndex = -1;
        
        private List<Stream> _image = new List<Stream>();

        private ResultReport(string name, int ocIdx, Stream image)
        {
            ResultName = name;
            OperatingConditionIndex = ocIdx;
            _image.Add(image);
            IsChart = true;
        }


        private ResultReport(string name, int ocIdx, TextResult result)
        {
            ResultName = name;
            OperatingConditionIndex = ocIdx;
            Text = result;
            IsChart = false;
        }

        public string ResultName { get; set; }
        public int OperatingConditionIndex { get; set; }

        private static readonly List<ResultReport> ListResultReport = new List<ResultReport>();

        public bool IsChart { get; set; }

        public bool IsChecked { get; set; }

        public static bool ContainOpenShaftResults(ResultReport report)
        {
            // Matching is by substring and is case-sensitive, so the name must contain these exact
            // words.
            return report.ResultName.Contains("open shaft") ||
                report.ResultName.Contains("Gap and sag");
        }

        public static bool ContainWirlingAxialResults(ResultReport report)
        {
            return report.ResultName.Contains("Whirling") || 
                report.ResultName.Contains("Axial");
        }

        public bool IsNonConditionDepedentResult
        {
            get { return IsNonConditionDependentResultName(ResultName); }
        }

        public static bool IsNonConditionDependentResultName(string resultName)
        {
            if (resultName.Contains("Bearing reactions in vertical (all conditions)") ||
                resultName.Contains("Shaft generator reactions (selected conditions)") ||
                resultName.Contains("Input data - all data") ||
                resultName.Contains("Input data - compressed table") ||
                resultName.Contains("Material list"))
            {
                return true;
            }

            return false;
        }

        public List<Stream> Image
        {
            get { return _image; }
            set { _image = value; }
        }

        public TextResult Text { get; set; }

        public static List<ResultReport> ReportResults
        {
            get { return ListResultReport; }
        }

        public static List<ResultReport> ChartReportResults
        {
            // Each call builds a new list, so removing from it leaves ReportResults unchanged.
            get { return ReportResults.Where(report => report.IsChart).ToList(); }
        }

        public static List<ResultReport> TextReportResults
        {
            get { return ReportResults.Where(report => !report.IsChart).ToList(); }
        }

        public static void Clear()
        {
            ListResultReport.Clear();
        }

        /// <summary>
        /// A stored entry matches when name, condition index and kind all agree, or when it is
        /// condition independent and only the name agrees; for example, a stored Material list at
        /// index -1 blocks adding Material list for condition 3.
        /// </summary>
        static bool IsResultAdded(ResultReport resultReport)
        {
            bool isResultAdded = false;
            foreach (ResultReport report in ReportResults)
            {
                if (report.ResultName == resultReport.ResultName &&
                    report.OperatingConditionIndex == resultReport.OperatingConditionIndex &&
                    report.IsChart == resultReport.IsChart)
                {
                    isResultAdded = true;
                    break;
                }
                else if (report.IsNonConditionDepedentResult && report.ResultName == resultReport.ResultName)
                {
                    isResultAdded = true;
                    break;
                }
            }

            return isResultAdded;
        }

        public static void Add(string name, int ocIdx, Stream image, bool isChecked)
        {
            var result = new ResultReport(name, ocIdx, image);

            if (!IsResultAdded(result))
                ReportResults.Add(result);

            result.IsChecked = isChecked;
        }

        public static void Add(string name, int ocIdx, TextResult result, bool isChecked)
        {
            var rep = new ResultReport(name, ocIdx, result);

            if (!IsResultAdded(rep))
            {
                // The index is rewritten only after the duplicate check, which compares with the
                // caller's index; the second match rule in IsResultAdded still catches a repeat.
                if (rep.IsNonConditionDepedentResult)
                    rep.OperatingConditionIndex = NonDepedentConditionResultsIndex;

                ReportResults.Add(rep);
            }
            rep.IsChecked = isChecked;
        }

        public static void RemoveIrrelevantResult(int ocIdx, bool isOpenConditon, bool isWhirlingResult)
        {
            // Iterating from the end keeps the indices of unvisited entries valid while entries
            // are removed.
            for (var index = ReportResults.Count - 1; index >= 0; index--)
            {
                ResultReport report = ReportResults[index];

                if (report.OperatingConditionIndex == ocIdx)
                {
                    if (ContainOpenShaftResults(report) && !isOpenConditon)
                        ReportResults.Remove(report);

                    if (ContainWirlingAxialResults(report) && !isWhirlingResult)
                        ReportResults.Remove(report); 
                }
            }
        }

        public static bool HasOperatingCondition(int ocIndex)
        {
            var hasOc = false;
            foreach (ResultReport rep in ListResultReport)
            {
                if (rep.OperatingConditionIndex == ocIndex)
                {
                    hasOc = true;
                    break;
                }
            }

            return hasOc;
        }

        public override String ToString()
        {
            // For example, a result named Shaft deflection at condition 2 prints as Shaft
            // deflection - Condition 2.
            var name = OperatingConditionIndex != AllOperatingConditionIndex
                           ? ResultName + " - Condition " + OperatingConditionIndex
                           : ResultName;

            return name;
        }

        public String AltText(int jackIndex)
        {
            // Trim removes the leading carriage return that the jack load names carry, and the
            // jack number is appended only when the report holds at least one image.
            var altText = ToString().Trim();
            if ((ResultName == "\rJack loads") || (ResultName == "\rJack loads - With vs. Without Magnetic Force"))
            {
                if (Image.Count > 0)
                    altText += string.Format(" - Jack {0}", jackIndex);
            }

            return altText;
        }
    }
}
