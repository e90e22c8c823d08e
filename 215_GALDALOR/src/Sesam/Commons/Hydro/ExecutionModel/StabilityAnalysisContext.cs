/*
 * Holds the settings and collected results of one stability analysis in an XML-serializable
 * object. Public read-write members such as heel angles, free trim, cut-off, heeling forces, mass
 * models and deck edge points are written by XmlSerializer. Members marked XmlIgnore carry runtime
 * data only: results, progress and status strings, the loading condition and compartment model
 * objects. Initialize must be called with a resource locator before the heeling forces are used,
 * because it hands that locator to each heeling force context. Setting LoadCase also adds this
 * context to that load case's own list, linking the two both ways.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.Mathematics;
using OBBEBEX.One.Geometry;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.Sesam.Commons.ExecutionModel;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules;
using GALDALOR.Sesam.Commons.IO;
using QuantityTypes;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;
using GALDALOR.Belvara.Commons.Hydro.ExecutionModel;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// XmlInclude registers these types with XmlSerializer so that members declared with a base
    /// type can hold instances of them and still be written and read back.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(LoadCase))]
    [XmlInclude(typeof(MassInfo))]
    [XmlInclude(typeof(UserDefinedWindHeelingMomentsContext))]
    [XmlInclude(typeof(UserDefinedWindHeelingForcesContext))]
    [XmlInclude(typeof(ProjectedAreaWindHeelingMomentsContext))]
    [XmlInclude(typeof(ShapeCoefficientWindHeelingMomentsContext))]
    [XmlInclude(typeof(StabilityAnalysisInitialCondition))]
    [XmlInclude(typeof(CutOff))]
    [XmlInclude(typeof(SingleThrusterModel))]
    [XmlInclude(typeof(HeelingMomentCurvePoint))]
    [XmlType]
    public class StabilityAnalysisContext
    {
        /// <summary>
        /// Starts as an empty list, and its property has only a private setter, so outside code can
        /// fill this list but cannot replace it.
        /// </summary>
        private List<HeelingMomentResult> windHeelingResults = new List<HeelingMomentResult>();

        #region Fields

        /// <summary>
        /// Has no public property, so XmlSerializer does not write it; after deserialization it
        /// stays null until Initialize is called again.
        /// </summary>
        private IResourceLocator superElementModelLocator;

        private bool autoDetectRotationAxis;
        private MobileOffshoreDrillingUnitTypes mobileOffshoreDrillingUnitType;
        private bool freeTrim;
        private CutOff cutOff;
        private StabilityAnalysisInitialCondition initialConditionChoice;
        private List<Angle> heelAngles;
        private List<Angle> windHeelAngles;
        private Angle? heelingForceAzimuth;

        private List<HeelingForceContext> heelingForces;

        private LoadCase intactLoadCase = null;

        private LoadCase loadCase = null;

        private List<StabilityAnalysisHeelResults> results = new List<StabilityAnalysisHeelResults>();

        private Length? verticalDistanceToLateralCenterOfResistance;

        private Area? projectedAreaAbove;

        private string startupString;

        private string rightingArmProgressFormatString;

        private string heelingMomentProgressFormatString;

        private string completedString;

        private string faultedString;

        private string name;

        private string listingFile;

        private bool parallelize;

        /// <summary>
        /// Starts as null, unlike the mass model lists below which start empty, so readers of
        /// RightingHeelingMomentIntercepts must allow for null.
        /// </summary>
        private List<Angle> rightingHeelingMomentIntercepts = null;

        /// <summary>
        /// Both lists start empty, but their public setters also accept null.
        /// </summary>
        private List<MassInfo> deadWeightMassModels = new List<MassInfo>();
        private List<MassInfo> lightWeightMassModels = new List<MassInfo>();

        private List<Point3D> deckEdgePoints;

        private Vector3D rotationAxis;

        #endregion Fields




        #region Constructors



        public StabilityAnalysisContext()
        {
        }


        #endregion Constructors




        #region Properties



        public bool AutoDetectRotationAxis
        {
            get { return autoDetectRotationAxis; }
            set { autoDetectRotationAxis = value; }
        }


        public MobileOffshoreDrillingUnitTypes MobileOffshoreDrillingUnitType
        {
            get { return mobileOffshoreDrillingUnitType; }
            set { mobileOffshoreDrillingUnitType = value; }
        }


        public bool FreeTrim
        {
            get { return freeTrim; }
            set { freeTrim = value; }
        }


        public CutOff CutOff
        {
            get { return cutOff; }
            set { cutOff = value; }
        }


        public StabilityAnalysisInitialCondition InitialConditionChoice
        {
            get { return initialConditionChoice; }
            set { initialConditionChoice = value; }
        }


        public List<Angle> HeelAngles
        {
            get { return heelAngles; }
            set { heelAngles = value; }
        }


        public List<Angle> WindHeelAngles
        {
            get { return windHeelAngles; }
            set { windHeelAngles = value; }
        }


        public Angle? HeelingForceAzimuth
        {
            get { return heelingForceAzimuth; }
            set { heelingForceAzimuth = value; }
        }


        /// <summary>
        /// Built anew on each read from heelingForces, skipping forces that have no wind context;
        /// it is null when heelingForces is null, and adding to the returned list does not change
        /// heelingForces.
        /// </summary>
        public List<WindHeelingMomentsContext> WindHeelingMoments
        {
            get
            {
                return heelingForces?.Select(h => h.WindHeelingMomentsContext).Where(w => w != null).ToList();
            }
        }


        public List<HeelingForceContext> HeelingForces
        {
            get { return heelingForces; }
            set { heelingForces = value; }
        }


        [XmlIgnore]
        public Pressure? WindPressure
        {
            // Takes the wind pressure of the first projected-area context only. For example,
            // contexts [shape coefficient, projected area with p1, projected area with p2] give
            // p1. The cast to Pressure? makes FirstOrDefault return null, not a default Pressure,
            // when no such context exists.
            get { return WindHeelingMoments?.OfType<ProjectedAreaWindHeelingMomentsContext>().Select(w => (Pressure?)w.WindPressure).FirstOrDefault(); }
        }


        public LoadCase IntactLoadCase
        {
            get { return intactLoadCase; }
            set { intactLoadCase = value; }
        }


        /// <summary>
        /// The load case keeps the contexts analysed on it, so its results can be found from it.
        /// </summary>
        public LoadCase LoadCase
        {
            get { return loadCase; }
            // Any non-null value also gets this context added to its StabilityAnalysisContexts,
            // including when XmlSerializer sets the property during deserialization. Setting null
            // changes only this field. Setting a different load case does not remove this context
            // from the previous one's list.
            set { loadCase = value; value?.StabilityAnalysisContexts.Add(this); }
        }

        /// <summary>
        /// The loading condition and compartment model of the analysis model this context was built from.
        /// </summary>
        [XmlIgnore]
        public object LoadingCondition { get; set; }

        [XmlIgnore]
        public object CompartmentModel { get; set; }

        /// <summary>
        /// Starts empty and is not serialized, so results read back from XML have no compartment
        /// results.
        /// </summary>
        [XmlIgnore]
        public List<CompartmentResult> CompartmentResult { get; set; } = new List<CompartmentResult>();


        /// <summary>
        /// Not serialized, so after deserialization the axis must be set again, while
        /// AutoDetectRotationAxis is kept.
        /// </summary>
        [XmlIgnore]
        public Vector3D RotationAxis
        {
            get { return rotationAxis; }
            set { rotationAxis = value; }
        }


        [XmlIgnore]
        public List<StabilityAnalysisHeelResults> Results
        {
            // The private setter means callers add entries to this one list rather than swap in
            // another.
            get { return results; }
            private set { results = value; }
        }

        [XmlIgnore]
        public List<HeelingMomentResult> WindHeelingResults
        {
            get { return windHeelingResults; }

            private set { windHeelingResults = value; }
        }

        [XmlIgnore]
        public Length? VerticalDistanceToLateralCenterOfResistance
        {
            get { return verticalDistanceToLateralCenterOfResistance; }
            // Only code in this assembly can set this value; it is not serialized.
            internal set { verticalDistanceToLateralCenterOfResistance = value; }
        }


        [XmlIgnore]
        public Area? ProjectedAreaAbove
        {
            get { return projectedAreaAbove; }
            // Like VerticalDistanceToLateralCenterOfResistance, only this assembly sets it, and it
            // is lost on serialization.
            internal set { projectedAreaAbove = value; }
        }


        [XmlIgnore]
        public string StartupString
        {
            // The display and status strings in this group are all XmlIgnore, so a deserialized
            // context has them null until they are set again.
            get { return startupString; }
            set { startupString = value; }
        }


        [XmlIgnore]
        public string RightingArmProgressFormatString
        {
            get { return rightingArmProgressFormatString; }
            set { rightingArmProgressFormatString = value; }
        }


        [XmlIgnore]
        public string HeelingMomentProgressFormatString
        {
            get { return heelingMomentProgressFormatString; }
            set { heelingMomentProgressFormatString = value; }
        }


        [XmlIgnore]
        public string CompletedString
        {
            get { return completedString; }
            set { completedString = value; }
        }


        [XmlIgnore]
        public string FaultedString
        {
            get { return faultedString; }
            set { faultedString = value; }
        }


        [XmlIgnore]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }


        [XmlIgnore]
        public string ListingFile
        {
            get { return listingFile; }
            set { listingFile = value; }
        }


        /// <summary>
        /// Unlike the strings above, this flag is serialized with the settings.
        /// </summary>
        public bool Parallelize
        {
            get { return parallelize; }
            set { parallelize = value; }
        }


        [XmlIgnore]
        public List<Angle> RightingHeelingMomentIntercepts
        {
            get { return rightingHeelingMomentIntercepts; }
            set { rightingHeelingMomentIntercepts = value; }
        }


        public List<MassInfo> DeadWeightMassModels
        {
            get { return deadWeightMassModels; }
            set { deadWeightMassModels = value; }
        }

        public List<MassInfo> LightWeightMassModels
        {
            get { return lightWeightMassModels; }
            set { lightWeightMassModels = value; }
        }


        public List<Point3D> DeckEdgePoints
        {
            get { return deckEdgePoints; }
            set { deckEdgePoints = value; }
        }



        #endregion Properties




        #region Public Methods




        public IResourceLocator GetResourceLocator()
        {
            // Returns null until Initialize has been called.
            return superElementModelLocator;
        }



        #endregion Public Methods



        #region Internal Methods

        internal void Initialize(IResourceLocator superElementModelLocator)
        {
            // Stores the locator first so GetResourceLocator returns it, then passes the same
            // locator to every heeling force. A null heelingForces list is skipped by the
            // null-conditional call. Calling again replaces the locator and initializes each
            // heeling force again.
            this.superElementModelLocator = superElementModelLocator;
            heelingForces?.ForEach(h => h.Initialize(superElementModelLocator));
        }


        #endregion Internal Methods
    }
}
