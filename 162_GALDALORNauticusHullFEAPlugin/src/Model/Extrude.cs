/*
 * Holds the settings for one extrude export. These cover the available and chosen cross sections
 * and TrvBhd entries, the mesh density, which extras to include, the GeniE workspace and JsName
 * names, and the export mode. Setters go through SetValue for change notification, and several
 * also update linked state. Mesh density is kept both as an expression and as a millimetre value,
 * switching IncludeSets off clears IncludeHglaSets, and each mode flag writes ModelExportMode when
 * set true. The three mode flags are not serialized; ModelExportMode is, and InitializeExtrudeMode
 * rebuilds the flags from it.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;

using System.Xml.Serialization;
using GALDALOR.Nauticus.Hull.FEAPlugin.Annotations;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Model
{
    [XmlInclude(typeof(Bulkheads))]
    public class Extrude : WorkspaceObject
    {
        private ObservableCollection<CrossSectionPart> _availableCrossections;
        private ObservableCollection<CrossSectionPart> _availableTrvBhds;
        [XmlIgnore]
        public LengthParameter MeshDensity = new LengthParameter(0);
        /// <summary>
        /// The frame table is included by default; every other include flag starts false.
        /// </summary>
        private bool _includeFrameTable = true;
        
        /// <summary>
        /// Not persisted, so it has to be filled again after loading.
        /// </summary>
        [XmlIgnore] 
        public ObservableCollection<CrossSectionPart> AvailableCrossSections
        {
            get { return _availableCrossections; }
            set { SetValue(ref _availableCrossections, value, () => AvailableCrossSections); }
        }
        public ObservableCollection<CrossSectionPart> AvailableTrvBhds
        {
            get { return _availableTrvBhds; }
            set { SetValue(ref _availableTrvBhds, value, () => AvailableTrvBhds); }
        }

        private string _jsName;
        public string JsName
        {
            get { return _jsName; }
            set
            {
                // Null or empty input is ignored and the current name is kept, so the name cannot
                // be cleared through this setter.
                if (string.IsNullOrEmpty(value))
                    return;
                // Rejects any character the platform disallows in file names. For example, "a/b"
                // throws and leaves the previous value in place.
                if (value.IndexOfAny(InvalidCharStr) != -1)
                {
                    throw new Exception("Input contains illegal symbols.");
                }
                SetValue(ref _jsName, value, () => JsName);
                RaisePropertyChanged("JsName");
            }
        }

        private bool _enableJs;
        /// <summary>
        /// Not persisted. The setter bypasses SetValue and raises the change event on every
        /// assignment.
        /// </summary>
        [XmlIgnore]
        public bool EnableJs
        {
            get { return _enableJs; }
            set
            {
                _enableJs = value;
                RaisePropertyChanged("EnableJs");
            }
        }

        private string _genieWorkspaceName;
        public string GeniEWorkspaceName
        {
            get { return _genieWorkspaceName; }
            set
            {
                // Same rule as JsName: empty input is ignored and invalid file-name characters
                // throw.
                if (string.IsNullOrEmpty(value))
                    return;
                if (value.IndexOfAny(InvalidCharStr) != -1)
                {
                    throw new Exception("Input contains illegal symbols.");
                }
                SetValue(ref _genieWorkspaceName, value, () => GeniEWorkspaceName);
            }
        }

        private string _selectedCrossSection;
        public string SelectedCrossSection
        {
            get { return _selectedCrossSection; }
            set { SetValue(ref _selectedCrossSection, value, () => SelectedCrossSection); }
        }

        private string _selectedTrvBhd;
        public string SelectedTrvBhd
        {
            get { return _selectedTrvBhd; }
            set { SetValue(ref _selectedTrvBhd, value, () => SelectedTrvBhd); }
        }

        /// <summary>
        /// Persisted form of the mesh density. Setting it hands the text to MeshDensity and caches
        /// MeshDensity.ValueInMillimeter straight into the backing field, so MeshDensityValue
        /// raises no notification here.
        /// </summary>
        public string MeshDensityExpression
        {
            get { return MeshDensity.Expression; }
            set
            {
                MeshDensity.Expression = value;
                _meshDensityValue = MeshDensity.ValueInMillimeter;
            }
        }

        private double _meshDensityValue;

        /// <summary>
        /// Numeric view of the density in millimetres, not persisted. Setting it stores the value,
        /// pushes it into MeshDensity, and then reassigns MeshDensity's resulting expression. That
        /// reassignment re-reads the millimetre value, so expression and number stay in step.
        /// </summary>
        [XmlIgnore]
        public double MeshDensityValue
        {
            get { return _meshDensityValue; }
            set
            {
                SetValue(ref _meshDensityValue, value, () => MeshDensityValue);
                MeshDensity.ValueInMillimeter = value;
                MeshDensityExpression = MeshDensity.Expression;
            }
        }

        public bool IncludeFrameTable
        {
            get { return _includeFrameTable; }
            set { SetValue(ref _includeFrameTable, value, () => IncludeFrameTable); }
        }

        private bool _includeYZGrid;
        public bool IncludeYZGrid
        {
            get { return _includeYZGrid; }
            set { SetValue(ref _includeYZGrid, value, () => IncludeYZGrid); }
        }

        private bool _includeMeshDensity;
        public bool IncludeMeshDensity
        {
            get { return _includeMeshDensity; }
            set { SetValue(ref _includeMeshDensity, value, () => IncludeMeshDensity); }
        }

        private bool _includeBoundaryCondition;
        public bool IncludeBoundaryCondition
        {
            get { return _includeBoundaryCondition; }
            set { SetValue(ref _includeBoundaryCondition, value, () => IncludeBoundaryCondition); }
        }

        private bool _includeWetSurface;
        public bool IncludeWetSurface
        {
            get { return _includeWetSurface; }
            set { SetValue(ref _includeWetSurface, value, () => IncludeWetSurface); }
        }

        private bool _includeSets;
        public bool IncludeSets
        {
            get { return _includeSets; }
            set
            {
                // Switching sets off also switches IncludeHglaSets off, so it is not left on
                // without sets. Switching sets on leaves IncludeHglaSets as it was.
                if (value == false)
                {
                    IncludeHglaSets = false;
                }
                SetValue(ref _includeSets, value, () => IncludeSets);
            }
        }

        private bool _includeHglaSets;
        public bool IncludeHglaSets
        {
            get { return _includeHglaSets; }
            set { SetValue(ref _includeHglaSets, value, () => IncludeHglaSets); }
        }

        private bool _includeStructureTypes;
        public bool IncludeStructureTypes
        {
            get { return _includeStructureTypes; }
            set { SetValue(ref _includeStructureTypes, value, () => IncludeStructureTypes); }
        }

        /// <summary>
        /// Persisted mode code: 0 goes with IsExtrudingModeCrossSection, 1 with Is3dMode and 2 with
        /// IsExtrudingModeTrvBhd.
        /// </summary>
        private int _modelExportMode;
        public int ModelExportMode
        {
            get { return _modelExportMode; }
            set
            {
                SetValue(ref _modelExportMode, value, () => ModelExportMode);
            }
        }

        private bool _Is3dMode;
        [XmlIgnore]
        public bool Is3dMode
        {
            get { return _Is3dMode; }
            set
            {
                // Setting a flag true writes its mode code. Setting false leaves ModelExportMode
                // alone, and none of the three setters clears the other two flags.
                if (value) ModelExportMode = 1;
                SetValue(ref _Is3dMode, value, () => Is3dMode);
            }
        }

        private bool _IsExtrudingModeCrossSection;
        [XmlIgnore]
        public bool IsExtrudingModeCrossSection
        {
            get { return _IsExtrudingModeCrossSection; }
            set
            {
                if (value) ModelExportMode = 0;
                SetValue(ref _IsExtrudingModeCrossSection, value, () => IsExtrudingModeCrossSection);
            }
        }

        private bool _IsExtrudingModeTrvBhd;
        [XmlIgnore]
        public bool IsExtrudingModeTrvBhd
        {
            get { return _IsExtrudingModeTrvBhd; }
            set
            {
                if (value) ModelExportMode = 2;
                SetValue(ref _IsExtrudingModeTrvBhd, value, () => IsExtrudingModeTrvBhd);
            }
        }
        /// <summary>
        /// Rebuilds the three unpersisted flags from ModelExportMode by writing their backing
        /// fields directly. No events fire and no setter rewrites the mode. A code outside 0 to 2
        /// leaves all three flags false.
        /// </summary>
        public void InitializeExtrudeMode()
        {
            _Is3dMode = ModelExportMode == 1;
            _IsExtrudingModeCrossSection = ModelExportMode == 0;
            _IsExtrudingModeTrvBhd = ModelExportMode == 2;
        }

        /// <summary>
        /// Parameterless constructor, as XmlSerializer requires.
        /// </summary>
        [UsedImplicitly]
        public Extrude() { }

        public Extrude(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        /// <summary>
        /// Copies settings from another Extrude through the public setters, so notifications fire
        /// and setter rules apply. An empty JsName or GeniEWorkspaceName in ext keeps this object's
        /// name. An invalid one throws partway, leaving the earlier properties already copied.
        /// </summary>
        public void SetInput(Extrude ext)
        {
            AvailableCrossSections = ext.AvailableCrossSections;
            SelectedCrossSection = ext.SelectedCrossSection;
            AvailableTrvBhds = ext.AvailableTrvBhds;
            SelectedTrvBhd = ext.SelectedTrvBhd;
            MeshDensityExpression = ext.MeshDensityExpression;
            IncludeFrameTable = ext.IncludeFrameTable;
            IncludeYZGrid = ext.IncludeYZGrid;
            IncludeMeshDensity = ext.IncludeMeshDensity;
            IncludeBoundaryCondition = ext.IncludeBoundaryCondition;
            IncludeWetSurface = ext.IncludeWetSurface;
            GeniEWorkspaceName = ext.GeniEWorkspaceName;
            JsName = ext.JsName;
            EnableJs = ext.EnableJs;
            // Only the mode code is copied here; InitializeExtrudeMode at the end derives the
            // three flags from it.
            ModelExportMode = ext.ModelExportMode;
            // Assigned after MeshDensityExpression, so ext's numeric value decides the final
            // expression.
            MeshDensityValue = ext.MeshDensityValue;
            // IncludeSets comes before IncludeHglaSets. If ext has sets off, the setter clears
            // HGLA sets, and the next line then copies ext's own value.
            IncludeSets = ext.IncludeSets;
            IncludeHglaSets = ext.IncludeHglaSets;
            IncludeStructureTypes = ext.IncludeStructureTypes;
            InitializeExtrudeMode();
        }

        /// <summary>
        /// Characters rejected in JsName and GeniEWorkspaceName, taken from the platform's invalid
        /// file-name set.
        /// </summary>
        private static readonly char[] InvalidCharStr = new string(Path.GetInvalidFileNameChars()).ToCharArray();
    }
}
