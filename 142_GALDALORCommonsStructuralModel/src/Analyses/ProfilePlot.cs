/*
 * A ProfilePlot holds curve plots, and each ProfileCurvePlot holds plot entries. The New methods
 * create an item, append it and return it for the caller to fill.
 */
using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.StructuralModel.Analyses
{
    public class ProfileCurvePlot
    {
		private List<ProfilePlotEntry> _plotEntries = new List<ProfilePlotEntry>();
		 
        /// <summary>
        /// Exposes the live list, so callers can add or remove entries directly.
        /// </summary>
        public List<ProfilePlotEntry> PlotEntries
        {
            get { return _plotEntries; }
        }

        public ProfilePlotEntry NewEntry()
        {
            var entry = new ProfilePlotEntry();
            _plotEntries.Add(entry);
            return entry;
        }
        /// <summary>
        /// Not initialized, so it stays null until a caller sets it.
        /// </summary>
        public IList<string> ParameterNames { get; set; }
	}

    public class ProfilePlot
    {
		private List<ProfileCurvePlot> _curvePlots = new List<ProfileCurvePlot>();

        public List<ProfileCurvePlot> CurvePlots
        {
            get { return _curvePlots; }
        }

		public ProfileCurvePlot NewCurvePlot()
        {
            var curvePlot = new ProfileCurvePlot();
            _curvePlots.Add(curvePlot);
            return curvePlot;
        }
    }
}
