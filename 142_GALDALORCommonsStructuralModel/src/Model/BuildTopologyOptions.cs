/*
 * Carries the switches for one topology build as a single bag of settable options. A copy
 * constructor lets a caller start from another set and change only some of them. Four flags start
 * true, and the rest start at their type defaults.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.StructuralModel.Model
{
    public class BuildTopologyOptions
    {
        public bool DeleteFailingObjects { get; set; } = true;
        public bool UpdateNumbering { get; set; }
        public bool AdjustLastPlateStrake { get;set; } = true;
        public bool AllowSplittingAndMergingPlates { get; set; }
        public bool CreateStiffenerSpans { get; set; } = true;
        public bool UseGeometricalFaceToPlateMapping { get; set; }
        public bool RemoveReferencesToLooseSeams { get; set; }
        public bool RecreateScantlingsPaths { get; set; } = true;
        public ScantlingsChange ScantlingsChange { get; set; }
        /// <summary>
        /// Null unless a caller sets it.
        /// </summary>
        public IEnumerable<Plate> PlatesToDelete { get; set; }

        public BuildTopologyOptions() { }

        public BuildTopologyOptions(BuildTopologyOptions otherOptions)
        {
            DeleteFailingObjects = otherOptions.DeleteFailingObjects;
            UpdateNumbering = otherOptions.UpdateNumbering;
            AdjustLastPlateStrake = otherOptions.AdjustLastPlateStrake;
            AllowSplittingAndMergingPlates = otherOptions.AllowSplittingAndMergingPlates;
            UseGeometricalFaceToPlateMapping = otherOptions.UseGeometricalFaceToPlateMapping;
            RemoveReferencesToLooseSeams = otherOptions.RemoveReferencesToLooseSeams;
            CreateStiffenerSpans = otherOptions.CreateStiffenerSpans;
            ScantlingsChange = otherOptions.ScantlingsChange;
            RecreateScantlingsPaths = otherOptions.RecreateScantlingsPaths;
            // This is a plain assignment, so the copy and the source refer to the same sequence
            // object rather than to separate lists.
            PlatesToDelete = otherOptions.PlatesToDelete;
        }
    }
}
