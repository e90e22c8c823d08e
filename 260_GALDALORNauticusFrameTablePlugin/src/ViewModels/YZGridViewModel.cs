/*
 * Backs the editor for a YZ frame-table grid: when a grid is selected it wraps the grid's Y and Z
 * section lists in collection views for the editing tables. It rebuilds the minor and major tick
 * positions that the illustration view model draws. Each section covers the span from the previous
 * section's position up to its own. Positions in millimetres, and workspace bounding-box extents
 * in metres, are divided down by 50 for drawing. The views must exist before the tick rebuild, and
 * the change notifications come last.
 */
using System.ComponentModel;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Geometry;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Nauticus.FrameTable.Plugin.ViewModels
{
    using System.Collections.Generic;
    using System.Windows.Data;

    /// <summary>
    /// Edit view model for a single YZGrid, fed by selection messages through
    /// IEditSelectedViewModel.
    /// </summary>
    public class YZGridViewModel : Observable, IEditSelectedViewModel
    {
        private ListCollectionView _ySpacingSource;

        private ListCollectionView _zSpacingSource;

        public YZGrid YZGrid { get; set; }

        public CoordinateGridIllustrationViewModel IllustrationViewModel { get; private set; }
        #region Implementation of IEditSelectedViewModel
        /// <summary>
        /// Replaces both views with fresh ones over the new grid's section collections, then
        /// redraws the ticks. It raises notifications afterwards because the SpacingSource setters
        /// raise none, so bindings would otherwise keep showing the old views and extents.
        /// </summary>
        public void SelectionChanged(SelectionChanged selectionChanged)
        {
            YZGrid = (selectionChanged.Selected as YZGrid);
            _ySpacingSource = new ListCollectionView(YZGrid.YSections);
            _zSpacingSource = new ListCollectionView(YZGrid.ZSections);
            UpdateYCollection();
            UpdateZCollection();
            RaisePropertyChanged("YSpacingSource");
            RaisePropertyChanged("ZSpacingSource");
            RaisePropertyChanged("MaxHeight");
            RaisePropertyChanged("MaxWidth");
        }
        #endregion
        public YZGridViewModel()
        {
            IllustrationViewModel = new CoordinateGridIllustrationViewModel();
        }

        public ListCollectionView YSpacingSource
        {
            get { return _ySpacingSource; }
            set { _ySpacingSource = value; }
        }

        public ListCollectionView ZSpacingSource
        {
            get { return _zSpacingSource; }
            set { _zSpacingSource = value; }
        }

        /// <summary>
        /// Delegates to the grid, which creates the entry; the returned object is passed back to
        /// the caller untouched.
        /// </summary>
        public object AddNewYSectionEntry()
        {
            return YZGrid.AddNewYSectionEntry();
        }

        public object AddNewZSectionEntry()
        {
            return YZGrid.AddNewZSectionEntry();
        }

        /// <summary>
        /// Max Height of Frame table - Used in Illstrating Grid
        /// </summary>
        public double MaxHeight { get { return convertFromM(GetBoundingBoxMax().Z); } }
        
        /// <summary>
        /// Max Width of Frame table - Used in Illustrating Grid
        /// </summary>
        public double MaxWidth { get { return convertFromM(GetBoundingBoxMax().Y); } }
        
        /// <summary>
        /// Walks the Y sections in ascending position order and emits ticks from the previous
        /// boundary up to and including the current section's position. For example, a first
        /// section at Pos 1000 with minor spacing 250 yields 0, 250, 500, 750 and 1000 mm, stored
        /// as 0, 5, 10, 15 and 20. A section's own position is repeated as the next section's start
        /// tick.
        /// </summary>
        public void UpdateYCollection()
        {
            // Both lists are cleared first, so each call fully rebuilds the ticks instead of
            // appending to them.
            IllustrationViewModel.YMinor.Clear();
            IllustrationViewModel.YMajor.Clear();
            double currentPos = 0.0;
            List<YSectionEntry> sections;
            sections = sortYSections();
            foreach (var section in sections)
            {
                // A spacing of zero or less would keep the loop from advancing, so such sections
                // emit no ticks of that kind but still move the boundary.
                if (section.SpacingMinor > 0.0)
                {
                    for (double pos = currentPos; pos <= section.Pos; pos = pos + section.SpacingMinor)
                    {
                        IllustrationViewModel.YMinor.Add(convertFromMM(pos));
                    }
                }

                if (section.SpacingMajor > 0.0)
                {
                    for (double pos = currentPos; pos <= section.Pos; pos = pos + section.SpacingMajor)
                    {
                        IllustrationViewModel.YMajor.Add(convertFromMM(pos));
                    }
                }
                // The next section starts where this one ends, which is why the sections must be
                // visited in position order.
                currentPos = section.Pos;
            }
        }

        /// <summary>
        /// Same construction as UpdateYCollection, applied to the Z sections and the Z tick lists.
        /// </summary>
        public void UpdateZCollection()
        {
            IllustrationViewModel.ZMinor.Clear();
            IllustrationViewModel.ZMajor.Clear();
            double currentPos = 0.0;
            List<ZSectionEntry> sections;
            sections = sortZSections();
            foreach (var section in sections)
            {
                if (section.SpacingMinor > 0.0)
                {
                    for(double pos = currentPos;pos <= section.Pos;pos = pos + section.SpacingMinor)
                    {
                        IllustrationViewModel.ZMinor.Add(convertFromMM(pos));
                    }
                }
                if (section.SpacingMajor > 0.0)
                {
                    for (double pos = currentPos; pos <= section.Pos; pos = pos + section.SpacingMajor)
                    {
                        IllustrationViewModel.ZMajor.Add(convertFromMM(pos));
                    }
                }
                currentPos = section.Pos;
            }
        }

        /// <summary>
        /// Each call adds another ascending "Pos" description to the Y view's sort list.
        /// </summary>
        public void UpdateYSorting()
        {
            _ySpacingSource.SortDescriptions.Add(new SortDescription("Pos", ListSortDirection.Ascending));
        }

        public void UpdateZSorting()
        {
            _zSpacingSource.SortDescriptions.Add(new SortDescription("Pos", ListSortDirection.Ascending));
        }

        /// <summary>
        /// Selection sort: each outer pass scans the sections not yet taken and appends the one
        /// with the smallest position. Positions are compared after casting to int, so 10.2 and
        /// 10.9 both count as 10, and the earlier one in collection order wins the tie. An empty
        /// collection returns an empty list.
        /// </summary>
        private List<YSectionEntry> sortYSections()
        {
            List<YSectionEntry> sorted = new List<YSectionEntry>();
            int lowest = 0;
            YSectionEntry temp = null;
            foreach (var component in YZGrid.YSections)
            {
                int i = 0;
                foreach(var component2 in YZGrid.YSections)
                {
                    int current = (int)component2.Pos;
                    if (!sorted.Contains(component2))
                    {
                        // The first unsorted entry met in a pass seeds the minimum, so no sentinel
                        // value is needed.
                        if (i == 0)
                        {
                            lowest = current;
                            temp = component2;
                        }
                        if (current < lowest)
                        {
                            lowest = current;
                            temp = component2;
                        }
                        i++;
                    }
                }
                sorted.Add(temp);
            }
            return sorted;
        }

        /// <summary>
        /// Same integer-truncated selection sort as sortYSections, applied to the Z sections.
        /// </summary>
        private List<ZSectionEntry> sortZSections()
        {
            List<ZSectionEntry> sorted = new List<ZSectionEntry>();
            int lowest = 0;
            ZSectionEntry temp = null;
            foreach (var component in YZGrid.ZSections)
            {
                int i = 0;
                foreach (var component2 in YZGrid.ZSections)
                {
                    int current = (int)component2.Pos;
                    if (!sorted.Contains(component2))
                    {
                        if (i == 0)
                        {
                            lowest = current;
                            temp = component2;
                        }
                        if (current < lowest)
                        {
                            lowest = current;
                            temp = component2;
                        }
                        i++;
                    }
                }
                sorted.Add(temp);
            }
            return sorted;
        }

        /// <summary>
        /// Resolves the plugin service on each call and reads the maximum corner of the workspace's
        /// bounding box. It falls back to the origin when the workspace is not a PluginWorkspace or
        /// has no box, so MaxHeight and MaxWidth become 0.
        /// </summary>
        public Point3D GetBoundingBoxMax()
        {
            var pluginService = ServiceContainer.Current.Resolve<IPluginService>();
            var workspace = pluginService.Workspace as PluginWorkspace;
            if(workspace != null)
            {
                IBoundingBox boundingBox = workspace.GetBoundingBox();
                if (boundingBox != null)
                {
                    return boundingBox.MaxPoint;
                }
            }
            // The origin fallback keeps callers free of null checks.
            return new Point3D(0,0,0);
        }
        /// <summary>
        /// Mirrors GetBoundingBoxMax, returning the minimum corner instead.
        /// </summary>
        public Point3D GetBoundingBoxMin()
        {
            var pluginService = ServiceContainer.Current.Resolve<IPluginService>();
            var workspace = pluginService.Workspace as PluginWorkspace;
            if (workspace != null)
            {
                IBoundingBox boundingBox = workspace.GetBoundingBox();
                if (boundingBox != null)
                {
                    return boundingBox.MinPoint;
                }
            }
            return new Point3D(0, 0, 0);
        }

        /// <summary>
        /// Scale a length in mm for the illustration, scale factor 1:50
        /// </summary>
        private double convertFromMM(double input)
        {
            return input / 50.0;
        }

        /// <summary>
        /// Converts metres to millimetres and then applies the 1:50 scale. For example, 12 m
        /// becomes 12000 mm and then 240.
        /// </summary>
        private double convertFromM(double input)
        {
            return convertFromMM(input * 1000);
        }
    }
}
