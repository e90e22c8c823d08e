/*
 * Describes one selectable item of a report content tree: whether its table and plot are chosen,
 * whether it is a summary, and a pipe-separated path naming frame, group and result table. The
 * name and type properties re-split Path on every read, so they always reflect the current Path. A
 * group's kind is decided by how its name starts.
 */
namespace GALDALOR.Nauticus.Hull.Report.ObjectModel
{
    public class WordReportContentLeaf
    {
        public bool TableSelected { get; set; }
        public bool PlotSelected { get; set; }
        /// <summary>
        /// The path is pipe-separated, for example "Frame 5|Plate A|Results". It must not be null,
        /// because every derived property splits it.
        /// </summary>
        public string Path { get; set; }
        public string PlotFile { get; set; }
        public bool IsSummary { get; set; }

        /// <summary>
        /// For the example path this yields "Frame 5". An empty Path splits into one empty element,
        /// so the result is then empty.
        /// </summary>
        public string FrameName
        {
            get 
            {
                if (PathArray.Length > 0)
                {
                    return PathArray[0];
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Returns the second element, "Plate A" in the example, or empty when the path has fewer
        /// than two parts. All the Is checks below test this value.
        /// </summary>
        public string GroupName
        {
            get
            {
                if (PathArray.Length > 1)
                {
                    return PathArray[1];
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string ResultTable
        {
            get
            {
                if (PathArray.Length > 2)
                {
                    return PathArray[2];
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public bool IsPlate
        {
            get
            {
                // StartsWith is case-sensitive, so "plate A" does not count as a plate. Likewise
                // "Transverse stiffener" groups do not start with "Stiffener", so they count only
                // for IsTrvStiffener.
                if (GroupName.StartsWith("Plate"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public bool IsStiffener
        {
            get
            {
                if (GroupName.StartsWith("Stiffener"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public bool IsConnection2PSM
        {
            get
            {
                if (GroupName.StartsWith("Connection of stiffeners to PSM"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public bool IsTrvStiffener
        {
            get
            {
                if (GroupName.StartsWith("Transverse stiffener"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public bool IsMainFrame
        {
            get
            {
                if (GroupName.StartsWith("Main frame"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// True only for a single-element path such as "Frame 5". An empty Path also splits into
        /// one element, so it counts as a root too.
        /// </summary>
        public bool IsRootLeaf
        {
            get 
            {
                if (PathArray.Length == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Split builds a new array on every access, so changing the returned array never affects
        /// Path.
        /// </summary>
        public string[] PathArray 
        {
            get { return Path.Split('|');}
        }

        public WordReportContentLeaf(bool tableSelected, bool plotSelected, bool isSummary, string path, string plotFile)
        {
            TableSelected = tableSelected;
            PlotSelected = plotSelected;
            IsSummary = isSummary;
            Path = path;
            PlotFile = plotFile;
        }
    }
}
