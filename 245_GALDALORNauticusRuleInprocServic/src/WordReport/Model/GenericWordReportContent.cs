/*
 * Holds a static tree of report elements and selects the summary tables that receive result status
 * plots. ResultStatusElementList walks the tree depth-first. It keeps named summary elements whose
 * name starts with one of five group prefixes and does not end with the all-positions suffix.
 * Every kept element is flagged for plotting, and because the list is rebuilt on each read, the
 * flags are set again each time.
 */
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.RuleInprocService.WordReport.Model
{
    public class GenericWordReportContent
    {
        private const string PlatesPrefix = "Plates";
        private const string StiffenersPrefix = "Stiffeners";
        private const string ConnectionPrefix = "Connection of stiffeners to PSM";
        private const string TransverseStiffenersPrefix = "Transverse stiffeners";
        private const string MainFramesPrefix = "Main frames";
        private const string AllPositionsSummarySuffix = " (All positions) (summary)";
        public static List<GenericWordReportElement> ResultStatusElementList => GetResultStatusElements(ElementList);

        /// <summary>
        /// Shared through a static property, so replacing or filling it changes what the next
        /// ResultStatusElementList read returns.
        /// </summary>
        public static List<GenericWordReportElement> ElementList { get; set; } = new List<GenericWordReportElement>();

        private static List<GenericWordReportElement> GetResultStatusElements(List<GenericWordReportElement> elementList)
        {
            var allElements = elementList.SelectMany(GetAllElements);
            var elements = allElements.Where(e => !string.IsNullOrEmpty(e.Name) && IsResultStatusElement(e)).ToList();

            foreach (var genericWordReportElement in elements)
            {
                genericWordReportElement.IsSelectedPlot = true;
            }

            return elements;
        }

        private static bool IsResultStatusElement(GenericWordReportElement el)
        {
            // Example: a summary element named Plates (All positions) (summary) is dropped by the
            // suffix test, while a summary named Plates frame 10 is kept.
            return (el.Name.StartsWith(PlatesPrefix) ||
                   el.Name.StartsWith(StiffenersPrefix) ||
                   el.Name.StartsWith(ConnectionPrefix) ||
                   el.Name.StartsWith(TransverseStiffenersPrefix) ||
                   el.Name.StartsWith(MainFramesPrefix)) &&
                   !el.Name.EndsWith(AllPositionsSummarySuffix) &&
                    el.IsSummary;
        }

        private static IEnumerable<GenericWordReportElement> GetAllElements(GenericWordReportElement element)
        {
            // Yields each element before its descendants (pre-order); a null Children list ends
            // that branch.
            yield return element;
            if (element.Children != null)
                foreach (var e in element.Children.SelectMany(GetAllElements))
                {
                    yield return e;
                }
        }
    }
}
