/*
 * Builds a table of hydrostatic results for the parent HydroModel by running one load case for
 * each waterline height and each azimuth angle, at one fixed heel and trim. GenerateWaterlines
 * expands the Waterlines intervals into a sorted list of heights without duplicates. UpdateCore
 * walks those heights and the distinct azimuth angles, asks CreateLoadCase for a load case built
 * from the panel model, the Morison model and the water density of the referenced Location, and
 * stores a HydrostaticResult for each load case that yields results. Changes to either list call
 * RequestUpdate, and GetDependencies names the objects whose results this table uses. The Results
 * list is offered to views through GetDataSources and GetDataSourcesByTab.
 */
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Sesam.Commons.IO;
using GALDALOR.Commons.ModelCore;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Hydro;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.HydroD.Environment;
using GALDALOR.HydroD.Core;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Serialization;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    [RequiredParent(typeof(HydroModel)), ConceptIndex(42)]
    public class HydrostaticsTable : ResultsConcept, IDataSourceProvider, ITabDataSourcesMap
    {
        #region Fields

        /// <summary>
        /// Created lazily by AzimuthAngles; stays null until that property is first read.
        /// </summary>
        private ScriptableList<Angle> _azimuthAngles;
        /// <summary>
        /// Replaced as a whole by each UpdateCore run, never edited in place.
        /// </summary>
        private List<HydrostaticResult> _results;
        private RelationalList<WaterlineZInterval> _waterlines;
        private Angle _trimAngle;
        private Angle _heelAngle;
        private Reference<Location> _location;

        #endregion Fields

        #region Constructors

        public HydrostaticsTable()
        {
        }

        public HydrostaticsTable(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        #endregion Constructors

        #region Properties

        [Scriptable(transferOwnership: true), NoDuplicatesValidation]
        public ScriptableList<Angle> AzimuthAngles
        {
            get
            {
                // The list and its change handler are created together on first read, so the
                // handler is subscribed once; any add, remove or replace of an angle then requests
                // a new update.
                if (this._azimuthAngles == null)
                {
                    this._azimuthAngles = new ScriptableList<Angle>(this, "AzimuthAngles");
                    this._azimuthAngles.CollectionChanged += delegate (object sender, NotifyCollectionChangedEventArgs args)
                    {
                        this.RequestUpdate();
                    };
                }
                return this._azimuthAngles;
            }
        }

        [XmlIgnore]
        public List<HydrostaticResult> Results
        {
            get { return this._results; }
            // Private so that only UpdateCore replaces the results; the change notification tells
            // bound views to reload.
            private set
            {
                this._results = value;
                RaisePropertyChanged("Results");
            }
        }

        [Scriptable(transferOwnership: true), NotEmptyList]
        public RelationalList<WaterlineZInterval> Waterlines
        {
            get
            {
                // The helper is handed the handler that requests an update, so editing the
                // interval list triggers a recompute just as editing the azimuth angles does.
                RelationalListHelper.InitializeRelationalList<WaterlineZInterval>(ref this._waterlines, this, "Waterlines",
                    delegate (object sender, NotifyCollectionChangedEventArgs args)
                    {
                        this.RequestUpdate();
                    });
                return this._waterlines;
            }
        }

        #endregion Properties

        #region Methods

        public IEnumerable<DataSource> GetDataSources()
        {
            yield return new DataSource()
            {
                Items = this.Results,
                Name = LocalizationKeys.Results.ToString(),
                Title = this.GetLocalizedString(LocalizationKeys.Results),
                CanPlot = false,
            };
        }

        /// <summary>
        /// The tab id must parse as a Tabs name; any other id, and any tab other than Results,
        /// gives null instead of an exception.
        /// </summary>
        public DataSource GetDataSourcesByTab(string tabId, string resultSet, string subResultSetTitle)
        {
            Tabs tab;
            if (!Enum.TryParse(tabId, out tab))
                return null;

            var dataSources = GetDataSources();

            switch (tab)
            {
                case Tabs.Results:
                    return dataSources.FirstOrDefault(s => s.Name == LocalizationKeys.Results.ToString());
                default:
                    return null;
            }
        }

        /// <summary>
        /// Expands each interval into heights From, From+Step, … up to To, merges all intervals,
        /// sorts them and drops near-duplicates. Example: 0 to 1 by 0.5 and 1 to 2 by 0.5 give 0,
        /// 0.5, 1, 1, 1.5, 2, and the repeated 1 is removed, leaving five heights. Intervals that
        /// would not end are skipped rather than reported.
        /// </summary>
        public IEnumerable<Length> GenerateWaterlines(double epsilon = 0.000001)
        {
            var result = new List<Length>();
            if (this.Waterlines == null)
            {
                return result;
            }
            foreach (var wi in this.Waterlines)
            {
                // A step below epsilon metres, including zero or a negative step, would never
                // reach To, and a From above To gives no heights, so both intervals are skipped.
                if (wi.Step.ConvertTo(Length.Metre) < epsilon || wi.FromWaterlineZ > wi.ToWaterlineZ)
                {
                    continue;
                }
                // An interval with From equal to To yields its single height; the default
                // WaterlineZInterval gives just 0 m.
                if (wi.FromWaterlineZ.Equals(wi.ToWaterlineZ))
                {
                    result.Add(wi.FromWaterlineZ);
                }
                else
                {
                    // The bound is widened by epsilon so that To itself is kept when repeated
                    // addition lands a hair below or above it.
                    for (var waterlineZ = wi.FromWaterlineZ; waterlineZ < wi.ToWaterlineZ + epsilon * Length.Metre; waterlineZ += wi.Step)
                    {
                        // Rounding to 8 decimals in metres is written back to the loop variable,
                        // so float drift does not build up over many steps; for example 0.1 + 0.2
                        // is kept as 0.3 rather than 0.30000000000000004.
                        waterlineZ = Math.Round(waterlineZ.ConvertTo(Length.Metre), 8) * Length.Metre;
                        result.Add(waterlineZ);
                    }
                }
            }
            var orderedResult = result.OrderBy(a => a.Value).ToList();
            // Neighbours closer than epsilon in Value are merged by dropping the earlier one;
            // index is stepped back so the same position is compared again with its new neighbour,
            // which removes runs of three or more close values too.
            for (int index = 0; index + 1 < orderedResult.Count; index++)
            {
                if (Math.Abs(orderedResult[index].Value - orderedResult[index + 1].Value) < epsilon)
                {
                    orderedResult.RemoveAt(index);
                    index--;
                }
            }
            return orderedResult;
        }

        public override void OnReferenceStateChanged(WorkspaceObject source)
        {
            base.OnReferenceStateChanged(source);

            // When the changed object is a Location, the reference is rebuilt from that object's
            // Id.
            if (source is Location)
                this.Location = Reference<Location>.Parse(source.Id);
        }
        #endregion Methods

        #region Enumerables

        public enum LocalizationKeys
        {
            Results
        }

        public enum Tabs
        {
            Results
        }

        /// <summary>
        /// Returns the dependencies in execution-order. That is, if this object depends on result computed upon
        /// other objects, the dependencies returned should be those other objects.
        /// </summary>
        /// <returns>Enumeration of the next object that will be computed.</returns>
        protected override IEnumerable<object> GetDependencies()
        {
            // Yields the panel model, the Morison model and the referenced Location, then each
            // waterline interval, in that order.
            var hm = GetHydroModel();
            yield return hm.GetPanelModel();
            yield return hm.GetMorisonModel();
            yield return this.Location.Value;
            foreach (WaterlineZInterval wz in this.Waterlines)
            {
                yield return wz;
            }
        }

        #endregion

        /// <summary>
        /// Returns null when there is no Location or the Location has no water density; UpdateCore
        /// then skips that combination. Panel and Morison model data are copied into the load case
        /// only when each model exists, so either one may be left unset.
        /// </summary>
        private Sesam.Commons.Hydro.ExecutionModel.LoadCase CreateLoadCase(Angle azimuthAngle, Angle heel, Angle trim,
            Length waterlineZ)
        {
            HydroModel hydroModel = GetHydroModel();
            PanelModel pm = hydroModel.GetPanelModel();
            if (!this.Location.HasValue)
                return null;
            Density? waterDensity = Location.Value.WaterDensity;
            if (!waterDensity.HasValue)
                return null;
            var loadCase = new Sesam.Commons.Hydro.ExecutionModel.LoadCase
            {
                Heel = heel,
                Trim = trim,
                WaterlineZ = waterlineZ,
                RotationAxis = azimuthAngle.ToAzimuthVector3D(),
                WaterDensity = waterDensity.Value,
            };

            if (pm != null)
            {
                loadCase.PanelModel = new Sesam.Commons.Hydro.ExecutionModel.PanelModel(pm.GetModel())
                {
                    SymmetryXZ = pm.SymmetryXZ,
                    SymmetryYZ = pm.SymmetryYZ,
                    Translation = pm.Translation,
                    LengthUnit = pm.GetLengthUnit(),
                    FileName = pm.GetModelPath()
                };
            }
            MorisonModel mm = hydroModel.GetMorisonModel();
            if (mm != null)
            {
                loadCase.MorisonModel = new Sesam.Commons.Hydro.ExecutionModel.MorisonModel(mm.GetModel())
                {
                    Translation = mm.Translation,
                    LengthUnit = mm.GetLengthUnit(),
                    FileName = mm.GetModelPath(),
                    NonBuoyancySectionList = mm.GetNonBuoyancySectionList(),
                    BuoyancySphereList = mm.GetBuoyancySphereList()
                };
            }
            // Initialize runs after every input has been set, just before the load case is handed
            // to UpdateCore.
            loadCase.Initialize();
            return loadCase;
        }

        HydroModel GetHydroModel()
        {
            return FindParent<HydroModel>();
        }

        protected override void UpdateCore(CancellationToken cancellationToken)
        {
            // Without initialised services nothing is computed and the previous Results stay as
            // they were.
            if (!AreServicesInitialized())
                return;

            var results = new List<HydrostaticResult>();

            // Waterline height is the outer loop and azimuth the inner one, so Results are ordered
            // by height and then by angle. Example: heights 0 and 1 with angles 90, 0, 90 give
            // four results: (0, 0), (0, 90), (1, 0), (1, 90). Combinations without a load case or
            // without results are left out, so the count can be smaller.
            foreach (var waterlineZ in GenerateWaterlines())
            {
                // Repeated angles are computed only once, and the angles are sorted by value.
                foreach (var azimuthAngle in AzimuthAngles.Distinct().OrderBy(a => a.Value))
                {
                    var loadCase = CreateLoadCase(azimuthAngle, HeelAngle, TrimAngle, waterlineZ);
                    if (loadCase == null)
                        continue;
                    var loadCaseResults = loadCase.GetResults();
                    if (loadCaseResults == null)
                        continue;
                    results.Add(new HydrostaticResult(loadCaseResults));
                }
            }
            // A single assignment replaces the whole list, so views are notified once per update
            // and not once per result.
            Results = results.ToList();
        }

        /// <summary>
        /// Heel and trim are single values applied to every load case of the table.
        /// </summary>
        [DataMember, Scriptable(transferOwnership: true)]
        public Angle TrimAngle
        {
            get { return this._trimAngle; }
            set { SetValue(ref this._trimAngle, value); }
        }

        [DataMember, Scriptable(transferOwnership: true)]
        public Angle HeelAngle
        {
            get { return this._heelAngle; }
            set { SetValue(ref this._heelAngle, value); }
        }

        [DataMember, Scriptable(transferOwnership: true), RequiredReference]
        public Reference<Location> Location
        {
            // The reference is resolved each time it is read, before it is returned.
            get
            {
                ResolveReference(ref this._location);
                return this._location;
            }
            set { SetReference(ref this._location, value); }
        }
    }
}
