using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Scripting;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.UndoRedo;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry.Services;

namespace GALDALOR.Commons.StructuralModel.Model
{
    public sealed class Stiffener : ScantlingsObjectBase, ISupportsBoundingBox, IScantlingsObjectWithPathDefinition, IStiffener, IStiffenerSnappableTo, ISnappable
    {
        public const double MaxHorizontalOrVerticalDistance = 0.05;
        private int _idNo;
        private Reference<Stiffener> _globalModelReference;
        private int _materialId;
        private double _webAnglePlateInDegrees;
        private RelationalList<ConnectionConfiguration> _connectionConfigurations;
        private RelationalList<StiffenerConnectionConcept> _stiffenerConnectionConcepts;
        private RelationalProperty<StiffenerConnections> _connections;
        private RelationalList<ProfilePropertiesEntry> _profileEntries;
        private RelationalProperty<PathDefinition> _pathProperty;
        private double _boundaryCondition = -1;
        private int _loadDistribStringer = 1;
        private int _supportFixity = 1;
        private RelationalProperty<EnumParameter<WebOrientations>> _webOrientation;
        private RelationalProperty<EnumParameter<EnumDoubleBottomStressesCategory>> _doubleBottomStressesCategory;
        private RelationalProperty<EnumParameter<WebOrientations>> _psmWebOrientationAft;
        private RelationalProperty<EnumParameter<WebOrientations>> _psmWebOrientationFwd;
        private RelationalProperty<EnumParameter<FlangeOrientations>> _flangeOrientation;
        private RelationalProperty<EnumParameter<PanelSides>> _panelSide;
        private RelationalProperty<BoolParameter> _isLockedForRecalculations;
        private double? _corrAddWebUserSpecifiedStiff;
        private double? _corrAddFlangeUserSpecifiedStiff;
        private RelationalProperty<BoolParameter> _isBucklingStiffener;
        private RelationalProperty<BoolParameter> _disregardMeanStress;
        private RelationalProperty<BoolParameter> _iceFrame;
        private RelationalProperty<BoolParameter> _iceFrameEndBracket;
        private RelationalProperty<StiffenerMainFrameEndBrackets> _mainFrameEndBracketsProperty;
        private RelationalProperty<TransverseStiffenerProperties> _transverseStiffenerPropertiesProperty;
        private double _alpha;
        private int _numberOfTrippingBrackets;
        private bool _inForemostCargoHold;
        private bool _immediatelyAbaftCollBhd;
        private int _frameDistFromCollBhd;
        private bool _isIntact;
        private bool _isRepairedAndInspected;
        private int _designFatigueFactor;
        private RelationalList<StiffenerSpan> _spans;

        /// <summary>
        /// The stiffener's id number is used to order and identify the individual stiffeners, and is editable by
        /// the end-user.
        /// </summary>
        public int IdNo
        {
            get => _idNo;
            set
            {
                // DisplayName is derived from IdNo, so it is notified as well.
                SetValue(ref _idNo, value, () => IdNo);
                RaisePropertyChanged(() => DisplayName);
            }
        }

        /// <summary>
        /// Reference to a matching stiffener in a global model, if this stiffener is part of a cross-section.
        /// </summary>
        [XmlIgnore]
        public Reference<Stiffener> GlobalModelReference
        {
            get => _globalModelReference;
            set => SetReference(ref _globalModelReference, value, () => GlobalModelReference);
        }

        [ScriptingVisible]
        public int MaterialId
        {
            get => _materialId;
            set
            {
                SetValue(ref _materialId, value, () => MaterialId);

                // The _dataFlowEntry will not have been initialised on deserialisation,
                // nor during initial object creation (since serialisation is disabled in the InitializationScope)
                DataFlowEntry?.NotifyChanged(this);
                RaisePropertyChanged(() => MaterialId);
            }
        }

        /// <summary>
        /// A template for the stiffener profiles to be placed within the BasePart when processed.
        /// </summary>
        public LengthParameter Spacing { get; set; }

        /// <summary>
        /// Web angle between attached plate and stiffener web. Typically equal to ZERO, but some ship designs use this.
        /// </summary>
        [ScriptingVisible]
        public double WebAnglePlateInDegrees
        {
            get => _webAnglePlateInDegrees;
            set
            {
                SetValue(ref _webAnglePlateInDegrees, value, () => WebAnglePlateInDegrees);
                RaisePropertyChanged(() => WebAnglePlateInDegrees);
            }
        }

        /// <summary>
        /// True if the WebAnglePlateInDegrees has a meaningful value that is not zero.
        /// </summary>
        [XmlIgnore]
        public bool HasWebAnglePlate => Math.Abs(_webAnglePlateInDegrees) > Tolerance.Default;

        public StiffenerType Type { get; set; } = StiffenerType.Undefined;

        /// <summary>
        /// A list of SurfaceNormal objects, defining the depth and position of the normal.
        /// These are evaluated along the path of the stiffener to give the normal at any point.
        /// </summary>
        [XmlIgnore]
        public List<SurfaceNormalEntry> SurfaceNormals { get; set; } = new List<SurfaceNormalEntry>();

        [XmlIgnore]
        public List<StiffenerSpanPlateIntersection> StiffenerSpanPlateIntersections { get; } = new List<StiffenerSpanPlateIntersection>();

        public Stiffener()
        {
            Init();
        }

        public Stiffener(CompositeConcept parent, string name) : base(parent, name)
        {
            Init();
        }

        private void Init()
        {
            // Defaults are set inside an initialisation scope, so construction does not register
            // changes or notifications.
            using (new InitializationScope())
            {
                WebOrientationValue = WebOrientations.Horizontal;
                PSMWebOrientationAft.Value = WebOrientations.Normal;
                PSMWebOrientationFwd.Value = WebOrientations.Normal;
                FlangeOrientationValue = FlangeOrientations.Left;
                DoubleBottomStressesCategoryValue = EnumDoubleBottomStressesCategory.General;
                PanelSideValue = PanelSides.Undefined;
                UserSpanOverrides = new SpanValues();
                IsLockedForRecalculationsValue = false;
                IceFrameValue = false;
                IceFrameEndBracket.Value = false;
                BucklingStiffenerValue = false;
                IsPlateStiffener = false;
                FatigueDisregardMeanStressValue = false;
                Spacing = new LengthParameter(); 
                // This default is written before Spacing could be used, which is why it is a fixed
                // number.
                Connections.Value.SetDistStiffEdgeAndFaceEnd(8); // Special default; cannot refer to Spacing, since Spacing is not initialised yet.
                IsIntact = true;
                DesignFatigueFactor = 1;
                StiffenerContours = new StiffenerContours();
                ProfileOffset = new ProfileOffset();
            }
        }

        [XmlIgnore]
        public RelationalList<ConnectionConfiguration> ConnectionConfigurations => _connectionConfigurations ?? (_connectionConfigurations = new RelationalList<ConnectionConfiguration>(this, nameof(ConnectionConfigurations), true));

        public RelationalList<StiffenerConnectionConcept> StiffenerConnectionConcepts => _stiffenerConnectionConcepts ?? (_stiffenerConnectionConcepts = new RelationalList<StiffenerConnectionConcept>(this, nameof(StiffenerConnectionConcepts), true));
        public bool ShouldSerializeStiffenerConnectionConcepts()
        {
            // Only connection concepts holding user-defined data cause the list to be serialised.
            return _stiffenerConnectionConcepts?.Any(c => c.IsSomethingUserDefined) == true;
        }

        public ConnectionConfiguration CreateConnectionConfiguration(string id, string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                // A blank name falls back to the id with an "OcxId_" prefix.
                name = "OcxId_" + id;
            }
            ConnectionConfiguration config = new ConnectionConfiguration() { OcxId = id, Name = name };
            ConnectionConfigurations.Add(config);

            return config;
        }

        public StiffenerConnectionConcept CreateStiffenerConnectionConcept()
        {
            StiffenerConnectionConcept c = new StiffenerConnectionConcept();
            StiffenerConnectionConcepts.Add(c);
            return c;
        }
        

        /// <summary>
        /// Distribution strings for connections, etc.
        /// </summary>
        public RelationalProperty<StiffenerConnections> Connections => _connections ?? (_connections = new RelationalProperty<StiffenerConnections>(this, nameof(Connections), () => new StiffenerConnections()));

        /// <summary>
        /// This property with a custom serialisation for backward compatibility.
        /// Converts .ostf element StiffenerConnectionInput into the .ost CalStiffener.Connections.
        /// From August 2018 all distribution strings must be defined in the StiffenerConnectionInput.
        /// </summary>
        public StiffenerConnections ConnectionsSerializationValue
        {
            get => Connections.Value;
            set => Connections.Value = value;
        }

        public RelationalList<ProfilePropertiesEntry> ProfilePropertyEntries => _profileEntries ?? (_profileEntries = new RelationalList<ProfilePropertiesEntry>(this, nameof(ProfilePropertyEntries), true));

        public ProfilePropertiesEntry CreateProfileEntry(string name)
        {
            ProfilePropertiesEntry entry = new ProfilePropertiesEntry { Name = name };
            ProfilePropertyEntries.Add(entry);
            return entry;
        }

        public void DeleteProfileEntry(string name)
        {
            ProfilePropertiesEntry entry = ProfilePropertyEntries.FirstOrDefault(e => e.Name == name);
            if (entry == null)
            {
                return;
            }

            ProfilePropertyEntries.Remove(entry);
        }

        private RelationalProperty<PathDefinition> PathProperty =>
            _pathProperty ?? (_pathProperty = new RelationalProperty<PathDefinition>(this, "Path", () => null));

        public PathDefinition Path
        {
            get => PathProperty.Value;
            set => PathProperty.Value = value;
        }

        public T CreatePath<T>() where T : PathDefinition
        {
            // The path type must have a constructor taking (this stiffener, string). The name is
            // then overwritten with the stiffener name.
            T pathDefinition = (T)Activator.CreateInstance(typeof(T), this, Name + "_Path");
            pathDefinition.Name = Name;
            return pathDefinition;
        }

        /// <summary>
        /// Scripting enumparameter for WebOrientation. Use WebOrientationValue to get and set enum value. Set Expression to set expression value in script model.
        /// </summary>
        [ScriptingVisible]
        [XmlIgnore]
        public EnumParameter<WebOrientations> WebOrientation
        {
            get
            {
                if (_webOrientation == null)
                {
                    // The parameter is created lazily on first access, and its update command is
                    // registered once.
                    _webOrientation = new RelationalProperty<EnumParameter<WebOrientations>>(this, nameof(WebOrientation), CreateParameter<EnumParameter<WebOrientations>>);
                    _webOrientation.Value.SetParameterUpdateCommand();
                }
                return _webOrientation.Value;
            }
            set => WebOrientation.Value = value.Value;
        }

        /// <summary>
        /// Scripting enumparameter for DoubleBottomStressesCategory. Use DoubleBottomStressesCategoryValue to get and set enum value. Set Expression to set expression value in script model.
        /// </summary>
        [ScriptingVisible]
        [XmlIgnore]
        public EnumParameter<EnumDoubleBottomStressesCategory> DoubleBottomStressesCategory
        {
            get
            {
                if (_doubleBottomStressesCategory == null)
                {
                    _doubleBottomStressesCategory = new RelationalProperty<EnumParameter<EnumDoubleBottomStressesCategory>>(this, nameof(DoubleBottomStressesCategory), CreateParameter<EnumParameter<EnumDoubleBottomStressesCategory>>);
                    _doubleBottomStressesCategory.Value.SetParameterUpdateCommand();
                }
                return _doubleBottomStressesCategory.Value;
            }
            set => DoubleBottomStressesCategory.Value = value.Value;
        }

        public EnumParameter<WebOrientations> PSMWebOrientationAft
        {
            get
            {
                if (_psmWebOrientationAft == null)
                {
                    _psmWebOrientationAft = new RelationalProperty<EnumParameter<WebOrientations>>(this, nameof(PSMWebOrientationAft), CreateParameter<EnumParameter<WebOrientations>>);
                }
                return _psmWebOrientationAft.Value;
            }
        }

        public EnumParameter<WebOrientations> PSMWebOrientationFwd
        {
            get
            {
                if (_psmWebOrientationFwd == null)
                {
                    _psmWebOrientationFwd = new RelationalProperty<EnumParameter<WebOrientations>>(this, nameof(PSMWebOrientationFwd), CreateParameter<EnumParameter<WebOrientations>>);
                }
                return _psmWebOrientationFwd.Value;
            }
        }

        /// <summary>
        /// Scripting enumparameter for FlangeOrientation. Use FlangeOrientationValue to get and set enum value. Set Expression to set expression value in script model.
        /// Generation 2 (fulll-cross-section) stiffeners lie on the CL or panel edges, and the flange centerlines coincide with the same.
        /// </summary>
        [ScriptingVisible]
        [XmlIgnore]
        public EnumParameter<FlangeOrientations> FlangeOrientation
        {
            get
            {
                if (_flangeOrientation == null)
                {
                    _flangeOrientation = new RelationalProperty<EnumParameter<FlangeOrientations>>(this, nameof(FlangeOrientation), CreateParameter<EnumParameter<FlangeOrientations>>);
                    _flangeOrientation.Value.SetParameterUpdateCommand();
                }
                return _flangeOrientation.Value;
            }
            set => FlangeOrientation.Value = value.Value;
        }

        /// <summary>
        /// Scripting enumparameter for PanelSide. Use PanelSideValue to get and set enum value. Set Expression to set expression value in script model.
        /// </summary>
        [ScriptingVisible]
        [XmlIgnore]
        public EnumParameter<PanelSides> PanelSide
        {
            get
            {
                if (_panelSide == null)
                {
                    _panelSide = new RelationalProperty<EnumParameter<PanelSides>>(this, nameof(PanelSide), CreateParameter<EnumParameter<PanelSides>>);
                    _panelSide.Value.SetParameterUpdateCommand();
                }
                return _panelSide.Value;
            }
            set => PanelSide.Value = value.Value;
        }

        /// <summary>
        /// Scripting boolparameter for IsLockedForRecalculations. Use IsLockedForRecalculationsValue to get and set bool value. Set Expression to set expression value in script model.
        /// </summary>
        [ScriptingVisible]
        [XmlIgnore]
        public BoolParameter IsLockedForRecalculations
        {
            get
            {
                if (_isLockedForRecalculations == null)
                {
                    // This parameter is created without data flow, unlike the others, so toggling
                    // the lock does not trigger recalculation.
                    _isLockedForRecalculations = new RelationalProperty<BoolParameter>(this, nameof(IsLockedForRecalculations), CreateParameterWithoutDataFlow<BoolParameter>);
                    _isLockedForRecalculations.Value.SetParameterUpdateCommand();
                }
                return _isLockedForRecalculations.Value;
            }
            set => IsLockedForRecalculations.Expression = value.Expression;
        }

        [ScriptingVisible]
        /// <summary>
        /// Backend for the corrAdd property in the FrontEnd.
        /// NOTE: should not be used for setting web or flange values! Use CorrAddWebUserSpecifiedStiff and CorrAddFlangeUserSpecifiedStiff instead.
        /// </summary>
        public double? CorrAddWebUserSpecifiedStiff
        {
            get => _corrAddWebUserSpecifiedStiff;
            set
            {
                SetValue(ref _corrAddWebUserSpecifiedStiff, value, () => CorrAddWebUserSpecifiedStiff);
                RaisePropertyChanged(() => CorrAddWebUserSpecifiedStiff);
            }
        }

        /// <summary>
        /// Returns the corrAdd that is going to be used in web thickness calculations
        /// If a CorrAdd value has been set on the stiffener, this value will be used
        /// If a CorrAdd value is updated from AutoDesign, and has not been set on the stiffener, then
        /// the original value is used, i.e. the value on the shell/stiffened plate (or corrugated/tight bulkhead).
        /// </summary>
        [ScriptingVisible]
        [XmlIgnore]
        public double? CorrAddWebUserSpecified
        {
            get
            {
                if (_corrAddWebUserSpecifiedStiff.HasValue) return _corrAddWebUserSpecifiedStiff;
                // The stiffener's own value wins. Otherwise a cross-section part's value is used,
                // and other parts give null.
                if (Panel?.StructuralPart is ICrossSectionPart cross)
                {
                    if (cross.CorrAddUserSpecified.HasValue) return (Panel?.StructuralPart as ICrossSectionPart)?.CorrAddUserSpecified;
                }
                return null;
            }
        }

        /// <summary>
        /// Backend for the corrAdd property in the FrontEnd.
        /// </summary>
        [ScriptingVisible]
        public double? CorrAddFlangeUserSpecifiedStiff
        {
            get => _corrAddFlangeUserSpecifiedStiff;
            set
            {
                SetValue(ref _corrAddFlangeUserSpecifiedStiff, value, () => CorrAddFlangeUserSpecifiedStiff);
                RaisePropertyChanged(() => CorrAddFlangeUserSpecifiedStiff);
            }
        }

        /// <summary>
        /// Returns the corrAdd that is going to be used in flange thickness calculations
        /// If a CorrAdd value has been set on the stiffener, this value will be used
        /// If a CorrAdd value is updated from AutoDesign, and has not been set on the stiffener, then
        /// the original value is used, i.e. the value on the shell/stiffened plate (or corrugated/tight bulkhead).
        /// </summary>
        [ScriptingVisible]
        [XmlIgnore]
        public double? CorrAddFlangeUserSpecified
        {
            get
            {
                if (_corrAddFlangeUserSpecifiedStiff.HasValue) return _corrAddFlangeUserSpecifiedStiff;
                if (Panel?.StructuralPart is ICrossSectionPart cross)
                {
                    if (cross.CorrAddUserSpecified.HasValue) return (Panel?.StructuralPart as ICrossSectionPart)?.CorrAddUserSpecified;
                }
                return null;
            }
        }

        [ScriptingVisible]
        [XmlIgnore]
        public BoolParameter BucklingStiffenerProperty
        {
            get
            {
                if (_isBucklingStiffener == null)
                {
                    _isBucklingStiffener = new RelationalProperty<BoolParameter>(this, nameof(BucklingStiffenerProperty), CreateParameter<BoolParameter>);
                    _isBucklingStiffener.Value.SetParameterUpdateCommand();
                }
                return _isBucklingStiffener.Value;
            }
            set => BucklingStiffenerProperty.Expression = value.Expression;
        }

        [ScriptingVisible]
        [XmlIgnore]
        public BoolParameter FatigueDisregardMeanStressProperty
        {
            get
            {
                if (_disregardMeanStress == null)
                {
                    _disregardMeanStress = new RelationalProperty<BoolParameter>(this, nameof(FatigueDisregardMeanStressProperty), CreateParameter<BoolParameter>);
                    _disregardMeanStress.Value.SetParameterUpdateCommand();
                }
                return _disregardMeanStress.Value;
            }
            set => FatigueDisregardMeanStressProperty.Expression = value.Expression;
        }

        /// <summary>
        /// True for Plate Stiffeners, i.e. stiffeners lying on a rectangular panel with full panel edge property.
        /// </summary>
        public bool IsPlateStiffener { get; set; }

        public bool ShouldSerializeIsPlateStiffener()
        {
            return IsPlateStiffener;
        }

        [ScriptingVisible]
        [XmlIgnore]
        public BoolParameter IceFrame
        {
            get
            {
                if (_iceFrame == null)
                {
                    _iceFrame = new RelationalProperty<BoolParameter>(this, nameof(IceFrame), CreateParameter<BoolParameter>);
                    _iceFrame.Value.SetParameterUpdateCommand();
                }
                return _iceFrame.Value;
            }
            set => IceFrame.Expression = value.Expression;
        }

        [ScriptingVisible]
        public double BoundaryCondition
        {
            // A negative backing value means the boundary condition was never set, and the default
            // is picked lazily from IsLongitudinal on first read. The getter also resets a stored
            // 5 to 0 for longitudinals, so a read can change state.
            get
            {
                if (_boundaryCondition < 0) // BC is not initialised, use the default value
                {
                    if (IsLongitudinal)
                    {
                        _boundaryCondition = 0; // Long. stf's always have simply supported BC (0), unless user overrides
                    }
                    else
                    {
                        _boundaryCondition = 5; // Transverse stiffener Boundary Condition is default 5
                    }
                }
                else if (IsLongitudinal && Math.Abs(_boundaryCondition - 5.0) < 0.1) // BC is 5, but it is a long. stiffener, this is no longer allowed
                {
                    _boundaryCondition = 0;
                }
                // Else we have a longitudinal with BC = 0, or transverse with BC = 0,1,2,3,4, or 5;   all allowed
                return _boundaryCondition;
            }
            set
            {
                SetValue(ref _boundaryCondition, value, "BoundaryCondition");

                // The _dataFlowEntry will not have been initialised on deserialisation,
                // nor during initial object creation (since serialisation is disabled in the InitializationScope)
                DataFlowEntry?.NotifyChanged(this);
                RaisePropertyChanged("BoundaryCondition");
            }
        }

        public BoolParameter IceFrameEndBracket
        {
            get
            {
                if (_iceFrameEndBracket == null)
                {
                    _iceFrameEndBracket = new RelationalProperty<BoolParameter>(this, nameof(IceFrameEndBracket), CreateParameter<BoolParameter>);
                }
                return _iceFrameEndBracket.Value;
            }
        }

        [ScriptingVisible]
        public int LoadDistribStringer
        {
            get => _loadDistribStringer;
            set
            {
                SetValue(ref _loadDistribStringer, value, "LoadDistribStringer");

                // The _dataFlowEntry will not have been initialised on deserialisation,
                // nor during initial object creation (since serialisation is disabled in the InitializationScope)
                DataFlowEntry?.NotifyChanged(this);
                RaisePropertyChanged("LoadDistribStringer");
            }
        }

        [ScriptingVisible]
        public int SupportFixity
        {
            get => _supportFixity;
            set
            {
                SetValue(ref _supportFixity, value, "SupportFixity");

                // The _dataFlowEntry will not have been initialised on deserialisation,
                // nor during initial object creation (since serialisation is disabled in the InitializationScope)
                DataFlowEntry?.NotifyChanged(this);
                RaisePropertyChanged("SupportFixity");
            }
        }

        public EnumDoubleBottomStressesCategory DoubleBottomStressesCategoryValue
        {
            get => DoubleBottomStressesCategory.Value;
            set => DoubleBottomStressesCategory.Value = value;
        }

        public WebOrientations WebOrientationValue
        {
            get => WebOrientation.Value;
            set => WebOrientation.Value = value;
        }

        public WebOrientations PSMWebOrientationAftValue
        {
            get => PSMWebOrientationAft.Value;
            set => PSMWebOrientationAft.Value = value;
        }

        public WebOrientations PSMWebOrientationFwdValue
        {
            get => PSMWebOrientationFwd.Value;
            set => PSMWebOrientationFwd.Value = value;
        }

        public FlangeOrientations FlangeOrientationValue
        {
            get => FlangeOrientation.Value;
            set => FlangeOrientation.Value = value;
        }

        public PanelSides PanelSideValue
        {
            get => PanelSide.Value;
            set => PanelSide.Value = value;
        }

        public bool IsLockedForRecalculationsValue
        {
            get => IsLockedForRecalculations.Value;
            set => IsLockedForRecalculations.Value = value;
        }

        public bool BucklingStiffenerValue
        {
            get => BucklingStiffenerProperty.Value;
            set => BucklingStiffenerProperty.Value = value;
        }

        public bool IceFrameValue
        {
            get => IceFrame.Value;
            set => IceFrame.Value = value;
        }

        public bool IceFrameEndBracketValue
        {
            get => IceFrameEndBracket.Value;
            set => IceFrameEndBracket.Value = value;
        }

        public bool FatigueDisregardMeanStressValue
        {
            get => FatigueDisregardMeanStressProperty.Value;
            set => FatigueDisregardMeanStressProperty.Value = value;
        }

        public StiffenerPurpose Purpose { get; set; }

        [XmlIgnore]
        public string DisplayName => Type.ToString() + " " + IdNo;

        [XmlIgnore]
        public string LongName
        {
            get
            {
                if (Panel?.StructuralPart != null)
                {
                    return "stiffener " + IdNo + " (" + Name + ") on " + Panel.StructuralPart.Name + " \"" +
                           Panel.Name + "\"";
                }
                return "stiffener " + IdNo + " (" + Name + ")";
            }
        }

        /// <summary>
        /// Boolean value that indicates whether the connection geometry (welds, slots, lugs) can be shown in 3D graphics.
        /// Cache, indicating the state of Connections.DbConnectionsCanBeShownIn3D() when generateJobData was last run.
        /// The property DbConnectionsCanBeShownIn3D is found in the model assembly and depends on graphics refactoring on NPGUI side,
        /// but the PanelUtilities in Cal can not depend on NPGUI and access this property in the GraphicsUtilities of the GALDALOR.Commons.StructuralModel library.
        /// </summary>
        [XmlIgnore]
        public bool CanShowConnectionsIn3DGraphics { get; set; }

        [XmlIgnore]
        public StiffenerContours StiffenerContours { get; private set; }

        [XmlIgnore]
        public ProfileOffset ProfileOffset { get; set; }

        public bool TransverseSpacingIsValid()
        {
            double dummy;
            return TransverseSpacingIsValid(out dummy);
        }

        public bool TransverseSpacingIsValid(out double spacingInMillimeter)
        {
            spacingInMillimeter = GetTransverseSpacing().ValueInMillimeter;
            // A spacing of 1 mm or less counts as invalid.
            return spacingInMillimeter > 1;
        }

        /// <summary>
        /// The transverse spacing is the distance between the transverse stiffener and the transverse projection on the
        /// nearest parallel transverse stiffener.
        /// </summary>
        public LengthParameter GetTransverseSpacing()
        {
            if (Path is PathPositions path)
            {
                // For a global X reference, the spacing is the larger distance from the position
                // to either end of the parent part box. For example, x = 4 in a box 0..10 gives 6.
                if (path.StartPosition.DistanceReference.Value == EnumDistRef.GLOBALX)
                {
                    double xInMeter = path.StartPosition.DistanceValue.ValueInMeter;
                    var bbox = ParentPart.BoundingBox;
                    return new LengthParameter(Math.Max(bbox.MaxPoint.X - xInMeter, xInMeter - bbox.MinPoint.X));
                }

                return path.StartPosition.DistanceValue;
            }

            return Spacing;
        }

        /// <summary>
        /// The transverse spacing is the distance between the transverse stiffener and the transverse projection on the
        /// nearest parallel transverse stiffener.
        /// Set Connections.Value.DistStiffEdgeAndFaceEndDistributionString
        /// </summary>
        public void SetTransverseSpacing(string value)
        {
            SetTransverseSpacing(value, EnumDistRef.DISTCURVE);
        }

        private void SetTransverseSpacing(string value, EnumDistRef distRef)
        {
            // Setting transverse spacing. This is done on group level since they target the entire group of transverse frames.
            // The spacing is set along the shortest longitudinal. All transverse frames may not have an equal length.
            ParentGroup?.SetTransverseSpacing(value, distRef);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            if (ImportOptions.IsImporting && !ImportOptions.IsResourceImporting)
            {
                // Update Progress in batch operation
                ImportOptions.UpdateProgress("Creating Stiffener", "");
                ImportOptions.PostCountStiffener = ImportOptions.PostCountStiffener + 1;
            }
        }

        protected override void AddChild(Concept concept)
        {
            if (concept is PathDefinition path)
            {
                Path = path;
            }
        }

        protected override void OnDeserialized()
        {
            base.OnDeserialized();
            ((IRelationalObject)Path)?.OnDeserialized();
            if (Path is PathPositions path)
            {
                // Ensure that any position on a transverse has UsingForeignLDH==true
                foreach (Position position in path.Positions)
                {
                    if (Type == StiffenerType.Transverse)
                    {
                        position.DistanceReferenceDirection.Value = EnumDistRefDirection.Forward;
                    }
                }
            }
            foreach (StiffenerSpan span in Spans)
            {
                ((IRelationalObject)span).OnDeserialized();
            }

            foreach (StiffenerConnectionConcept stiffenerConnection in StiffenerConnectionConcepts)
            {
                ((IRelationalObject)stiffenerConnection).OnDeserialized();
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            TagForGraphicModel = null;
        }

        public IBoundingBox GetBoundingBox()
        {
            return Path.GetBoundingBox();
        }

        public bool CanMirror()
        {
            if (Path?.Wire?.CoEdges?.Any() != true)
            {
                return false;
            }

            double min = Path.GetBoundingBox().MinPoint.Y;
            // Mirroring needs the path to lie on the positive Y side, with at least part of it
            // clear of the centre line.
            return Path.GetBoundingBox().MaxPoint.Y > Tolerance.Snap1D && min > -Tolerance.Snap1D;
        }

        public bool IsOnCL()
        {
            if (Path?.Wire?.CoEdges?.Any() != true)
            {
                return false;
            }

            double min = Path.GetBoundingBox().MinPoint.Y;
            double max = Path.GetBoundingBox().MaxPoint.Y;
            // The path is on the centre line when its whole Y extent is within Snap1D of zero.
            if (min > -Tolerance.Snap1D && max < Tolerance.Snap1D)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines if all or parts of the stiffener path overlaps the panel boundary.
        /// </summary>
        /// <returns>True, if the stiffener path is on the panel boundary</returns>
        public bool IsOnPanelBoundary()
        {
            Curve curve = Path?.GetCurve();
            if (curve == null)
            {
                return false;
            }

            Surface panelSurface = ParentGroup?.ParentPanel?.PlateTopology.GeometryPart.Surfaces.FirstOrDefault();
            if (panelSurface == null)
            {
                return false;
            }

            panelSurface.GetBoundary(out var panelPolygon, out var panelEdges);
            List<Curve> allPanelCurves = panelPolygon.ToList();
            allPanelCurves.AddRange(panelEdges.Select(e => e.CreateCurveFromEdge()));
            // minRelativeT and maxRelativeT start inverted so that the first overlap sets both;
            // they widen across boundaries until the combined coverage reaches 0 and 1.
            double minRelativeT = 1; // Initially set to largest valid value
            double maxRelativeT = 0; // Initially set to smallest valid value
            foreach (Curve boundary in allPanelCurves)
            {
                if (boundary.IsOverlapping(curve, Tolerance.Snap, Tolerance.Snap, out var intersectionPoint1, out var intersectionPoint2,
                    out bool intersectionIsACurve, out double intersectionLength))
                {
                    // One of the panel boundaries overlaps the curve. If the overlap is a curve, then the curve is on the
                    // panel boundary
                    if (intersectionIsACurve)
                    {
                        return true;
                    }
                    // If the curve only intersects a panel boundary in two points, or by fully or partially covering several
                    // panel boundaries
                    if (curve.TryGetRelativeTAtPoint(new CurvePoint(intersectionPoint1), out double relativeTStart) && relativeTStart < minRelativeT)
                        minRelativeT = relativeTStart;

                    if (curve.TryGetRelativeTAtPoint(new CurvePoint(intersectionPoint2), out double relativeTEnd) && relativeTEnd > maxRelativeT)
                        maxRelativeT = relativeTEnd;

                    // If the three overlaps combined are the entire curve, the curve is on the knee of the panel boundary
                    if (Math.Abs(minRelativeT) < Tolerance.Default && Math.Abs(maxRelativeT - 1) < Tolerance.Default)
                    {
                        // A curve overlap means the stiffener runs along the boundary, so one
                        // overlap is enough to return true.
                        return true;
                    }
                }
            }
            return false;
        }

        public void CopyFrom(Stiffener stiffener, TransformationInfo transInfo = null, ICopyMappings mapping = null, bool copyPath = true, bool copySpansAndConnections = true)
        {
            // Everything is copied inside an initialisation scope, so the many setters do not each
            // create undo or data-flow entries.
            using (var context = new InitializationScope(this.GetUndoRedoService(), this.GetDataFlowService(), GetJournalService(), GeometryAsyncService.Service))
            {
                IdNo = stiffener.IdNo;
                Validity = stiffener.Validity;
                ExternalReference = stiffener.ExternalReference;
                if (stiffener.GlobalModelReference.HasValue) GlobalModelReference = (Reference<Stiffener>)stiffener.GlobalModelReference.Value;
                Connections.Value.EndConnectionDistributionString = stiffener.Connections.Value.EndConnectionDistributionString;
                Connections.Value.SlotsAndLugsDistributionString = stiffener.Connections.Value.SlotsAndLugsDistributionString;
                Connections.Value.WeldingLegLengthDirectConnDistributionString = stiffener.Connections.Value.WeldingLegLengthDirectConnDistributionString;
                Connections.Value.WeldingLegLengthShearConnDistributionString = stiffener.Connections.Value.WeldingLegLengthShearConnDistributionString;
                Connections.Value.WeldingUserOverriddenTgapDistributionString = stiffener.Connections.Value.WeldingUserOverriddenTgapDistributionString;
                CopyConnectionConfigurations(stiffener);
                CopyProfileProperties(stiffener);
                if (copyPath)
                {
                    stiffener.Path?.CreatePathCopy(this, transInfo, mapping);
                }

                if (copySpansAndConnections)
                {
                    CopySpansFrom(stiffener, transInfo, mapping);
                    CopyConnectionsFrom(stiffener, transInfo, mapping);
                }

                WebOrientationValue = stiffener.WebOrientationValue;
                DoubleBottomStressesCategoryValue = stiffener.DoubleBottomStressesCategoryValue;
                // Flange orientation is transformed for non-transverse stiffeners only. Transverse
                // flanges keep their orientation.
                if (transInfo != null && stiffener.Type != StiffenerType.Transverse)
                {
                    FlangeOrientationValue = transInfo.TransformFlangeOrientation(stiffener.FlangeOrientationValue);
                }
                else
                {
                    FlangeOrientationValue = stiffener.FlangeOrientationValue;
                }
                PanelSideValue = stiffener.PanelSideValue;
                IsLockedForRecalculationsValue = stiffener.IsLockedForRecalculationsValue;
                CorrAddWebUserSpecifiedStiff = stiffener.CorrAddWebUserSpecifiedStiff;
                CorrAddFlangeUserSpecifiedStiff = stiffener.CorrAddFlangeUserSpecifiedStiff;
                Type = stiffener.Type;
                Connections.Value.IsEndConDoubleSkinDistributionString = stiffener.Connections.Value.IsEndConDoubleSkinDistributionString;
                MaterialId = stiffener.MaterialId;
                IceFrameValue = stiffener.IceFrameValue;
                IceFrameEndBracket.Value = stiffener.IceFrameEndBracket.Value;
                BoundaryCondition = stiffener.BoundaryCondition;
                SupportFixity = stiffener.SupportFixity;
                NumberOfTrippingBrackets = stiffener.NumberOfTrippingBrackets;
                PSMWebOrientationFwdValue = stiffener.PSMWebOrientationFwdValue;
                PSMWebOrientationAftValue = stiffener.PSMWebOrientationAftValue;
                BucklingStiffenerValue = stiffener.BucklingStiffenerValue;
                FatigueDisregardMeanStressValue = stiffener.FatigueDisregardMeanStressValue;
                IsPlateStiffener = stiffener.IsPlateStiffener;
                if (stiffener.MainFrameEndBrackets != null)
                {
                    MainFrameEndBrackets = new StiffenerMainFrameEndBrackets();
                    MainFrameEndBrackets.CopyFrom(stiffener.MainFrameEndBrackets);
                }
                IsMainFrameStiffener = stiffener.IsMainFrameStiffener;
                // Cargo hold and collision bulkhead data are copied only when the copy is itself a
                // main frame.
                if (IsMainFrameStiffener)
                {
                    InForemostCargoHold = stiffener.InForemostCargoHold;
                    ImmediatelyAbaftCollBhd = stiffener.ImmediatelyAbaftCollBhd;
                    FrameDistFromCollBhd = stiffener.FrameDistFromCollBhd;
                }
                Purpose = stiffener.Purpose;
                // A zero web angle is not copied, so the target keeps its own value.
                if (stiffener.HasWebAnglePlate)
                {
                    WebAnglePlateInDegrees = stiffener.WebAnglePlateInDegrees;
                }
                if (stiffener.Type == StiffenerType.Transverse)
                {
                    TransverseStiffenerProperties.CopyFrom(stiffener.TransverseStiffenerProperties);
                }
                if (stiffener.UserSpanOverrides != null)
                    UserSpanOverrides = new SpanValues(stiffener.UserSpanOverrides);
                if (transInfo != null && transInfo.IsReflectionAboutCentreLine())
                {
                    // Reflecting about the centre line marks the source as not mirrored and the
                    // copy as reflected, so the source is changed as well.
                    stiffener.Symmetry.Value = EnumSymmetry.P;
                    Symmetry.Value = EnumSymmetry.S;
                }
                Connections.Value.DistStiffEdgeAndFaceEndDistributionString = stiffener.Connections.Value.DistStiffEdgeAndFaceEndDistributionString;
                Connections.Value.StressFactorDistributionString = stiffener.Connections.Value.StressFactorDistributionString;
                Connections.Value.ThicknessEffectDistributionString = stiffener.Connections.Value.ThicknessEffectDistributionString;
                Connections.Value.WarpingEffectFactorDistributionString = stiffener.Connections.Value.WarpingEffectFactorDistributionString;
                Connections.Value.WeldingLegLengthDirectConnDistributionString = stiffener.Connections.Value.WeldingLegLengthDirectConnDistributionString;
                Connections.Value.WeldingLegLengthShearConnDistributionString = stiffener.Connections.Value.WeldingLegLengthShearConnDistributionString;
                Connections.Value.WeldingUserOverriddenTgapDistributionString = stiffener.Connections.Value.WeldingUserOverriddenTgapDistributionString;
                Connections.Value.PSMWebAngleToAttachedPlateDistributionString = stiffener.Connections.Value.PSMWebAngleToAttachedPlateDistributionString;
                Connections.Value.PsmDistributionString = stiffener.Connections.Value.PsmDistributionString;
                IsIntact = stiffener.IsIntact;
                IsRepairedAndInspected = stiffener.IsRepairedAndInspected;
                DesignFatigueFactor = stiffener.DesignFatigueFactor;
                if (stiffener.ExternalReference != null)
                {
                    ExternalReference = new ExternalReference { Name = stiffener.ExternalReference.Name, ID = stiffener.ExternalReference.ID, GuidID = stiffener.ExternalReference.GuidID };
                }
                // Contours are shared by reference, not duplicated.
                StiffenerContours = stiffener.StiffenerContours;
                ProfileOffset = stiffener.ProfileOffset != null ? new ProfileOffset(stiffener.ProfileOffset.UInMm, stiffener.ProfileOffset.VInMm) : new ProfileOffset();
            }
        }

        private void CopySpansFrom(Stiffener stiffener, TransformationInfo transInfo, ICopyMappings mapping)
        {
            if (stiffener.Spans == null || Spans == null)
            {
                return;
            }
            foreach (StiffenerSpan existingSpan in stiffener.Spans)
            {
                StiffenerSpan newSpan = CreateSpan();
                newSpan.CopyFrom(existingSpan, transInfo, mapping);

                if (mapping != null)
                {
                    mapping.AddNewMapping(existingSpan, newSpan);
                }
            }
        }

        private void CopyConnectionsFrom(Stiffener stiffener, TransformationInfo transInfo, ICopyMappings mapping)
        {
            if (stiffener.StiffenerConnectionConcepts == null || StiffenerConnectionConcepts == null)
            {
                return;
            }
            foreach (StiffenerConnectionConcept existingConnections in stiffener.StiffenerConnectionConcepts)
            {
                StiffenerConnectionConcept newConnections = existingConnections.CreateCopy(transInfo, mapping);
                StiffenerConnectionConcepts.Add(newConnections);

                if (mapping != null)
                {
                    mapping.AddNewMapping(existingConnections, newConnections);
                }
            }
        }

        public void CopyProfileProperties(Stiffener stiffener)
        {
            // Existing entries are cleared first, so this replaces the profile entries instead of
            // merging them.
            ProfilePropertyEntries.Clear();
            foreach (ProfilePropertiesEntry existingProfileEntry in stiffener.ProfilePropertyEntries)
            {
                CopyProfileEntry(existingProfileEntry);
            }
        }

        private void CopyConnectionConfigurations(Stiffener stiffener)
        {
            foreach (ConnectionConfiguration existingCCfg in stiffener.ConnectionConfigurations)
            {
                ConnectionConfiguration ccfg = CreateConnectionConfiguration(existingCCfg.OcxId, existingCCfg.Name);
                ccfg.CopyFrom(existingCCfg);
            }
        }

        private RelationalProperty<StiffenerMainFrameEndBrackets> MainFrameEndBracketsProperty => _mainFrameEndBracketsProperty ?? (_mainFrameEndBracketsProperty = new RelationalProperty<StiffenerMainFrameEndBrackets>(this, "MainFrameEndBrackets", () => null));

        public StiffenerMainFrameEndBrackets MainFrameEndBrackets
        {
            get => MainFrameEndBracketsProperty.Value;
            set => MainFrameEndBracketsProperty.Value = value;
        }

        private RelationalProperty<TransverseStiffenerProperties> TransverseStiffenerPropertiesProperty => _transverseStiffenerPropertiesProperty ?? (_transverseStiffenerPropertiesProperty = new RelationalProperty<TransverseStiffenerProperties>(this, "TransverseStiffenerProperties", () => new TransverseStiffenerProperties()));

        public TransverseStiffenerProperties TransverseStiffenerProperties
        {
            get => TransverseStiffenerPropertiesProperty.Value;
            set => TransverseStiffenerPropertiesProperty.Value = value;
        }

        [XmlIgnore]
        [Obsolete]
        public double Alpha
        {
            get => _alpha;
            set
            {
                SetValue(ref _alpha, value, "Alpha");
                RaisePropertyChanged("Alpha");
            }
        }

        public int NumberOfTrippingBrackets
        {
            get => _numberOfTrippingBrackets;
            set
            {
                SetValue(ref _numberOfTrippingBrackets, value, "NumberOfTrippingBrackets");
                RaisePropertyChanged("NumberOfTrippingBrackets");
            }
        }

        public bool InForemostCargoHold
        {
            get => _inForemostCargoHold;
            set
            {
                SetValue(ref _inForemostCargoHold, value, "InForemostCargoHold");
                RaisePropertyChanged("InForemostCargoHold");
            }
        }

        public bool ImmediatelyAbaftCollBhd
        {
            get => _immediatelyAbaftCollBhd;
            set
            {
                SetValue(ref _immediatelyAbaftCollBhd, value, "ImmediatelyAbaftCollBhd");
                RaisePropertyChanged("ImmediatelyAbaftCollBhd");
            }
        }

        public int FrameDistFromCollBhd
        {
            get => _frameDistFromCollBhd;
            set
            {
                SetValue(ref _frameDistFromCollBhd, value, "FrameDistFromCollBhd");
                RaisePropertyChanged("FrameDistFromCollBhd");
            }
        }

        public bool IsIntact
        {
            get => _isIntact;
            set
            {
                SetValue(ref _isIntact, value, () => IsIntact);
                RaisePropertyChanged(() => IsIntact);
            }
        }

        public bool IsRepairedAndInspected
        {
            get => _isRepairedAndInspected;
            set
            {
                SetValue(ref _isRepairedAndInspected, value, () => IsRepairedAndInspected);
                RaisePropertyChanged(() => IsRepairedAndInspected);
            }
        }

        public int DesignFatigueFactor
        {
            get => _designFatigueFactor;
            set
            {
                SetValue(ref _designFatigueFactor, value, () => DesignFatigueFactor);
                RaisePropertyChanged(() => DesignFatigueFactor);
            }
        }

        [XmlIgnore]
        public StiffenerGroup ParentGroup { get; set; }

        public bool IsMainFrameStiffener { get; set; }

        [XmlIgnore]
        public Panel Panel { get; set; }

        private void CopyProfileEntry(ProfilePropertiesEntry existingProfileEntry)
        {
            // First create a profilepropertiesentry with all standard properties
            ProfilePropertiesEntry newPPE = CreateProfileEntry("PE_" + ProfilePropertyEntries.Count);
            // Then copy the current properties
            newPPE.CopyProperties(existingProfileEntry.Properties);
            // Then update the position
            newPPE.SetPosition(existingProfileEntry.Position);
        }

        protected override void DeleteChildrenFromDataFlow()
        {
            base.DeleteChildrenFromDataFlow();
            DataFlowService.Service?.UnRegister(Spacing, "Geometry");
        }

        public override void UpdateDataFlowRelations()
        {
            AddReference(PanelSide);
            AddReference(WebOrientation);
            AddReference(DoubleBottomStressesCategory);
            AddReference(FlangeOrientation);
            base.UpdateDataFlowRelations();
        }

        public SpanValues UserSpanOverrides { get; set; }

        public void NotifySpansChanged()
        {
            // Do nothing
        }

        public bool AreSpansOutOfDate()
        {
            return true;
        }

        public RelationalList<StiffenerSpan> Spans
        {
            get
            {
                // Spans stays null until a Path exists, so callers iterating Spans before a path
                // is set will get null. CreateSpan guards this with ?.
                if (_spans == null && Path != null)
                {
                    _spans = new RelationalList<StiffenerSpan>(this, nameof(Spans), true);
                }

                return _spans;
            }
        }

        public bool ShouldSerializeSpans()
        {
            StructuralPartModel sp = Panel?.StructuralPart;
            if (sp != null && sp.CanCreateStiffenerSpansAutomatically(Panel) && (sp is ITransverseBulkheadPart))
            {
                return true;
            }

            return _spans?.Any(c => c.IsSomethingUserDefined) == true;
        }

        public void GetSpanOverrides(out double? spanLength, out double? bending, out double? shear,
           out double? xeAft, out double? xeFwd)
        {
            spanLength = null;
            shear = null;
            bending = null;
            xeAft = null;
            xeFwd = null;
            if (UserSpanOverrides.HasSpan)
            {
                spanLength = UserSpanOverrides.Span;
            }

            if (UserSpanOverrides.HasBendingSpan)
            {
                bending = UserSpanOverrides.BendingSpan;
            }
            if (UserSpanOverrides.HasShearSpan)
            {
                shear = UserSpanOverrides.ShearSpan;
            }

            if (UserSpanOverrides.HasXe_HS1)
            {
                xeAft = UserSpanOverrides.Xe_HS1;
            }

            if (UserSpanOverrides.HasXe_HS2)
            {
                xeFwd = UserSpanOverrides.Xe_HS2;
            }
        }

        /// <summary>
        /// Get distribution strings for connections
        /// </summary>
        /// <param name="endConnectionString"></param>
        /// <param name="shearConnectionString"></param>
        /// <param name="standardSpanProvider">Optional paramater for when the stiffner is used as a placeholder rather than
        /// actually being added to the panel</param>
        public void GetConnectionDistributionStrings(out string endConnectionString, out string shearConnectionString,
            IStandardSpanProvider standardSpanProvider)
        {
            if (ConnectionConfigurations.Count > 0)
            {
                // Aft configuration is looked up at XEnd and forward at XStart, and both are
                // converted from millimetres to metres to match LogicalPosition.X. For example,
                // XEnd = 12500 mm matches a configuration at X = 12.5 m.
                ConnectionConfiguration cConfigurationAftEnd = GetAtPosition(standardSpanProvider.XEndInMillimeter / 1000);
                ConnectionConfiguration cConfigurationFwdEnd = 
                    GetAtPosition(standardSpanProvider.XStartInMillimeter / 1000);

                // The strings are ordered forward first, then aft. A missing configuration gives
                // "-1", and a shear library id of zero or less is also written as "-1".
                endConnectionString = (cConfigurationFwdEnd?.LibraryId.ToString() ?? "-1") + " " +
                                         (cConfigurationAftEnd?.LibraryId.ToString() ?? "-1");
                shearConnectionString =
                    (cConfigurationFwdEnd == null || cConfigurationFwdEnd.ShearConnectionLibraryId <= 0
                        ? "-1"
                        : cConfigurationFwdEnd.ShearConnectionLibraryId.ToString()) + " " +
                    (cConfigurationAftEnd == null || cConfigurationAftEnd.ShearConnectionLibraryId <= 0
                        ? "-1"
                        : cConfigurationAftEnd.ShearConnectionLibraryId.ToString());
            }
            else
            {
                endConnectionString = Connections.Value.EndConnectionDistributionString;
                shearConnectionString = Connections.Value.SlotsAndLugsDistributionString;
            }
        }

        private ConnectionConfiguration GetAtPosition(double position)
        {
            return ConnectionConfigurations.FirstOrDefault(x => Math.Abs(x.LogicalPosition.X - position) < Tolerance.Snap);
        }

        /// <summary>
        /// Get the aft and fwd points from the path wire of the stiffener.
        /// </summary>
        public void GetRelevantConnectionPoints(out Point3D secondAft, out Point3D aft, out Point3D fwd, out Point3D secondFwd)
        {
            // Generation 2 stiffeners must not carry more than one connection concept here.
            if (StiffenerConnectionConcepts.Count > 1 && IsGeneration2)
            {
                throw new ApplicationException("Should not come here");
            }

            aft = Path.StartPoint;
            fwd = Path.EndPoint;
            // If user has inputted points from aft to fwd, we revert these two points or we might get glitches as
            // we mix up the positions of the two points while creating the connection weld.
            if (aft.X > fwd.X)
            {
                Point3D temp = fwd;
                Point3D temp2 = aft;
                aft = temp;
                fwd = temp2;
            }

            // A PSM distribution string replaces the X of all four points while keeping the Y and
            // Z of the path ends.
            if (!string.IsNullOrEmpty(Connections.Value.PsmDistributionString))
            {
                GetPSMPosition(Connections.Value.PsmDistributionString, out var t1x, out var t2x, out var p2x, out var p3x);
                secondAft = new Point3D(t1x, aft.Y, aft.Z);
                aft = new Point3D(t2x, aft.Y, aft.Z);
                fwd = new Point3D(p2x, fwd.Y, fwd.Z);
                secondFwd = new Point3D(p3x, fwd.Y, fwd.Z);
            }
            else
            {
                secondAft = new Point3D(Panel.StructuralPart.SecondXStartInMillimeter / 1000, aft.Y, aft.Z);
                secondFwd = new Point3D(Panel.StructuralPart.SecondXEndInMillimeter / 1000, fwd.Y, fwd.Z);
            }
        }

        public StiffenerSpan GetSpanAtX(double xMeter)
        {
            double tol = Tolerance.Snap1D;
            foreach (StiffenerSpan span in Spans)
            {
                // Spans drawn in decreasing X are handled separately, so that a span matches x
                // whichever direction it runs. Both branches test against xMeter + tol.
                if (span.StartPoint.X > span.EndPoint.X)
                {
                    if (!(span.StartPoint.X > xMeter + tol))
                    {
                        continue;
                    }
                    if (!(span.EndPoint.X < xMeter + tol))
                    {
                        continue;
                    }
                    return span;
                }
                if (span.StartPoint.X < xMeter + tol)
                {
                    if (span.EndPoint.X > xMeter + tol)
                    {
                        return span;
                    }
                }
            }
            return null;
        }

        internal StiffenerSpan GetStiffenerSpanClosestToPoint(Point3D point)
        {
            StiffenerSpan closestSpan = null;
            double distance = double.MaxValue;
            foreach (StiffenerSpan span in Spans)
            {
                Point3D spanCenter = StiffenerSpansCreator.GetMidPoint(span);
                double dTest = point.DistanceTo(spanCenter);
                if (dTest < distance)
                {
                    closestSpan = span;
                    distance = dTest;
                }
            }

            return closestSpan;
        }

        private static void GetPSMPosition(string distribution, out double x2ndStart, out double xStart, out double xEnd, out double x2ndEnd)
        {
            x2ndStart = 0;
            xStart = 0;
            x2ndEnd = 0;
            xEnd = 0;
            // The string is split on single spaces, so double spaces produce empty parts and a
            // count other than four. Any count other than four leaves all four outputs at 0.
            string[] parts = distribution.Split(" ".ToCharArray());
            if (parts.Length != 4)
                return;
            if (parts.Length >= 1)
                x2ndStart = new LengthParameter { Expression = parts[0] }.ValueInMeter;
            if (parts.Length >= 2)
                xStart = new LengthParameter { Expression = parts[1] }.ValueInMeter;
            if (parts.Length >= 3)
                xEnd = new LengthParameter { Expression = parts[2] }.ValueInMeter;
            if (parts.Length >= 4)
                x2ndEnd = new LengthParameter { Expression = parts[3] }.ValueInMeter;
        }

        public bool IsTransverse()
        {
            if (Type == StiffenerType.Transverse)
                return true;
            if (Panel != null)
            {
                // A panel with no X extent (within 0.01) is never treated as transverse unless
                // Type says so explicitly.
                if (Math.Abs(Panel.BoundingBox.MinPoint.X - Panel.BoundingBox.MaxPoint.X) < 0.01)
                {
                    return false;
                }
            }
            // For an undefined type, transverse means the path endpoints differ in X by less than
            // 0.01 m.
            return Type == StiffenerType.Undefined &&
                   Math.Abs(Path.StartPoint.X - Path.EndPoint.X) < 0.01;
        }

        public StiffenerSpan CreateSpan()
        {
            StiffenerSpan span = new StiffenerSpan();
            Spans?.Add(span);
            return span;
        }

        public void CorrectSlaveValuesFromMasterStiffener(Stiffener masterStiffener)
        {
            using (new InitializationScope())
            {
                NumberOfTrippingBrackets = masterStiffener.NumberOfTrippingBrackets;
                if (MainFrameEndBrackets != null && masterStiffener.MainFrameEndBrackets != null)
                {
                    MainFrameEndBrackets.CopyFrom(masterStiffener.MainFrameEndBrackets);
                }
                if (IsMainFrameStiffener && masterStiffener.IsMainFrameStiffener)
                {
                    InForemostCargoHold = masterStiffener.InForemostCargoHold;
                    ImmediatelyAbaftCollBhd = masterStiffener.ImmediatelyAbaftCollBhd;
                    FrameDistFromCollBhd = masterStiffener.FrameDistFromCollBhd;
                }
            }
        }

        public bool HasError()
        {
            if (Type == StiffenerType.Transverse)
            {
                if (!TransverseSpacingIsValid())
                {
                    return true;
                }
            }
            return false;
        }

        public override IEnumerable<ISortableObject> GetSources()
        {
            return Path?.GetSources() ?? new List<ISortableObject>();
        }

        /// <summary>
        /// Determines if this stiffeners spans and connections should be modelled on generation 2 API objects for all stiffener types, or only transverse stiffeners.
        /// </summary>
        public bool IsGeneration2
        {
            get
            {
                // Undefined and transverse types always count as generation 2, and longitudinals count only when
                // their part enables it.
                return (Type == StiffenerType.Undefined) || (Type == StiffenerType.Transverse) || SupportsGeneration2Connections;
            }
        }

        /// <summary>
        /// Check whether the spans on this stiffener are on Generation2 (full cross-section)
        /// </summary>
        public bool SupportsGeneration2Spans
        {
            get
            {
                // Main frames and buckling stiffeners have invalid IncludesRelievingSpan values, which would make this rule fail.
                return (Type == StiffenerType.Undefined || Type == StiffenerType.Transverse) && !IsMainFrameStiffener && !BucklingStiffenerValue;
            }
        }

        /// <summary>
        /// Check whether the connections on this stiffener are on Generation2 (full cross-section).
        /// If SupportsGeneration2Connections is true, then IsGeneration2 should also be true.
        /// This is used to upgrade old gensav's to new generation2 models: those which still return value true.
        /// </summary>
        public bool SupportsGeneration2Connections
        {
            get
            {
                if (Type == StiffenerType.Longitudinal)
                {
                    // Panel must be set for longitudinal stiffeners, or this throws.
                    if (Panel.StructuralPart is ICrossSectionPart web)
                    {
                        return web.UseGen2ConnectionsOnLongitudinalStiffeners;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The IsLongitudinal property determines whether an attached transverse stiffener can safely compute the
        /// panel side associated with a longitudinal stiffener.  At the moment the document is not clear on how
        /// to perform this business logic.
        /// </summary>
        public bool IsLongitudinal
        {
            get
            {
                if (Type == StiffenerType.Longitudinal)
                {
                    return true;
                }
                // For an undefined type, the path is longitudinal when its X extent exceeds the
                // sum of its Y and Z extents. For example, dX = 3, dY = 1, dZ = 1 gives
                // longitudinal.
                return Type == StiffenerType.Undefined && Path != null && Math.Abs(Path.EndPoint.X - Path.StartPoint.X) > Math.Abs(Path.EndPoint.Y - Path.StartPoint.Y) + Math.Abs(Path.EndPoint.Z - Path.StartPoint.Z);
            }
        }

        public override string ToString()
        {
            return "Stiffener: " + ScriptableName;
        }

        public Vector3D GetDirectionVector(Point3D nearPoint)
        {
            return Path.GetCurve().GetDirectionVector(nearPoint);
        }

        #region Stiffener Web Data

        /// <summary>
        /// Determines the web direction of the stiffener. 
        /// </summary>
        /// <returns>The web direction of the stiffener. The web direction is determined by the panel normal 
        /// at the first point returned from TransverseStiffenerGeometry.GetGeometry().</returns>
        public Vector3D GetStiffenerWebDirection()
        {
            var cp = new List<CurvePoint>();
            var pVectors = new List<Vector3D>();
            var nVectors = new List<Vector3D>();
            TransverseStiffenerGeometry.GetGeometry(this, cp, pVectors, nVectors, false);
            return GetStiffenerWebDirectionFromGeometry(nVectors);
        }

        /// <summary>
        /// Get the vectors of this stiffener at the specified point.
        /// </summary>
        /// <param name="point">The point at which the stiffener vectors should be calculated</param>
        /// <param name="pathDirection">The tangent along the stiffener direction</param>
        /// <param name="webDirection">The normal vector to points from the stiffener to the web end</param>
        /// <param name="adjustToWebOrientation">If true, the normal vector is flipped for reversed web orientation. Default value is true.</param>
        public void GetStiffenerWebDirection(Point3D point, out Vector3D pathDirection, out Vector3D webDirection, bool adjustToWebOrientation = true)
        {
            TransverseStiffenerGeometry.GetDirectionsAtPoint(this, point, out pathDirection, out webDirection, out _, adjustToWebOrientation);
        }

        /// <summary>
        /// This assumes that the stiffener side has been set, as it adjusts based on this.
        /// </summary>
        /// <param name="point"></param>
        /// <param name="webDirection"></param>
        /// <param name="adjustToWebOrientation"></param>
        /// <returns></returns>
        private void GetStiffenerWebDirection_WithoutAnyPathGeometry(Point3D point, out Vector3D webDirection, bool adjustToWebOrientation = true)
        {
            Vector3D panelNormal = this.GetAncestor<Panel>().GetPanelNormal(point);

            if (adjustToWebOrientation)
                panelNormal = TransverseStiffenerGeometry.AdjustVectorToWebOrientation(this, panelNormal, GetCurve());

            webDirection = panelNormal;

            // Apply panel side to web direction (back side is opposite web direction)
            if (this.PanelSideValue == PanelSides.BackSide)
                webDirection *= -1;
        }

        private static Vector3D GetStiffenerWebDirectionFromGeometry(List<Vector3D> normalVectors)
        {
            // just pick the first normal vector
            if (normalVectors.Count > 0)
            {
                return normalVectors[0];
            }
            return Vector3D.Undefined;
        }

        public Vector3D GetApproximateWebDirectionForGraphics(Point3D point, out Vector3D panelNormal, CurveReference cRefSpecified = null)
        {
            panelNormal = Path.GetApproximateNormalVectorForGraphics(point, cRefSpecified);

            if (PanelSide.Value == PanelSides.BackSide)
                return (-1.0) * panelNormal;

            return panelNormal;
        }

        /// <summary>
        /// Creates parallel curve with geometry defined in list of CurvePoints and Vector3D objects. <br/>
        /// Parallel curve is based on the web height of the stiffener's profile properties entry.
        /// </summary>
        /// <param name="newValue">New distance between the stiffener and the cloned curve</param>
        /// <param name="curvePoints">The curve points</param>
        /// <param name="normalVectors">Normal vectors collected by <see cref="TransverseStiffenerGeometry.GetGeometry"/></param>
        private Curve CreateParallelCurve(double newValue, List<CurvePoint> curvePoints, List<Vector3D> normalVectors)
        {
            // If unable to obtain curve points and normal vectors, just return the current curve *without offset*
            if (normalVectors.Count <= 0 || curvePoints.Count != normalVectors.Count)
                return Path.GetCurve();

            var parallelCurve = Curve.CreateIntersectionCurve();
            for (int i = 0; i < curvePoints.Count; i++)
            {
                CurvePoint curvePoint = new CurvePoint(curvePoints[i]);
                // Each point is moved along its own normal by newValue. For example, a web height
                // of 0.3 along (0,0,1) shifts z by 0.3.
                curvePoint.Point3D = curvePoints[i].Point3D + newValue * normalVectors[i];
                parallelCurve.AddCurvePoint(curvePoint);
            }
            parallelCurve.CreateCurveSegments();
            return parallelCurve;
        }

        private static bool SameSideAsWeb(Point3D insertPoint, Vector3D normal, Point3D otherPoint)
        {
            Vector3D vector = otherPoint - insertPoint;
            if (Vector3D.DotProduct(normal, vector) >= 0.0 - Tolerance.Default)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Method checks that a point on this stiffener is at the first or last point on the stiffener, 
        /// and also that the same point on the other stiffener has a web pointing away from this stiffener.
        /// </summary>
        /// <param name="pointOnThisStiffener">Point on this stiffener</param>
        /// <param name="pointOnWebStiffener">The same point on the other stiffener</param>
        /// <param name="iWebStiffener">The other stiffener</param>
        /// <returns>True if the checks applies</returns>
        private bool IsAtStartOrEndPointingAwayFromThisStiffener(Point3D pointOnThisStiffener, 
            Point3D pointOnWebStiffener, IStiffener iWebStiffener)
        {
            if (!(iWebStiffener is Stiffener stiffener))
            {
                return false;
            }

            Curve curve = GetCurve();
            Point3D startPoint = curve.CurvePoints[0].Point3D;
            Vector3D webDirection;
            // Start and end points are compared by squared distance against SnapSquared, which
            // avoids a square root.
            if (pointOnThisStiffener.DistanceToSquared(startPoint) < Tolerance.SnapSquared)
            {
                stiffener.GetStiffenerWebDirection_WithoutAnyPathGeometry(pointOnWebStiffener, 
                    out webDirection);

                // Is there an angle between the second stiffener and the web stiffener web direction?
                if (Vector3D.AngleBetween(curve.GetDirectionAtStartPoint(), webDirection) > 90.0)
                {
                    return true;
                }
            }

            Point3D endPoint = curve.CurvePoints[curve.CurvePoints.Count - 1].Point3D;
            if (pointOnThisStiffener.DistanceToSquared(endPoint) < Tolerance.SnapSquared)
            {
                stiffener.GetStiffenerWebDirection_WithoutAnyPathGeometry(pointOnWebStiffener, 
                    out webDirection);

                // Is there an angle between the second stiffener and the web stiffener web direction?
                if (Vector3D.AngleBetween(-curve.GetDirectionAtEndPoint(), webDirection) > 90.0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Retrieves the curve of the stiffener
        /// </summary>
        public Curve GetCurve()
        {
            return Path.GetCurve();
        }
        
        /// <summary>
        /// Gets the web curve of the stiffener, the webside is chosen from point.
        /// NOTE: If point lies on panel surface, instead of along the web curve, it will throw an assert.
        /// </summary>
        /// <param name="point"></param>
        /// <param name="otherPoint"> Used in combination with the parameters uAxis, vAxis. </param>
        /// <param name="uAxis"> The objects X-axis (forward stiffener), using the orientation of the other object (secondary stiffener)</param>
        /// <param name="vAxis"> The objects Y-axis (up stiffener), using the orientation of the other object (secondary stiffener)</param>
        /// <returns></returns>
        public Curve GetCurveWithOffset(Point3D point, Point3D otherPoint, IStiffener webStiffener, EnumCoordinate uAxis, EnumCoordinate vAxis)
        {
            Curve curve = GetCurve();
            if (curve == null)
                return null;

            Point3D curvePointToBeConvertedToLocalUV = point;
            GetStiffenerWebDirection(point, out _, out var planenormal);

            // It came out undefined, try again with something already definitely on this stiffener
            if (Vector3D.IsUndefined(planenormal))
            {
                Point3D nearestPointOnCurve = curve.NearestPointOnCurve(point);
                curvePointToBeConvertedToLocalUV = nearestPointOnCurve;

                // If the point lies on the CL, or outside the curve, the direction vector is undefined.
                // Test again on points already on the curve, there might now be a defined normal, on the proper side.
                GetStiffenerWebDirection(nearestPointOnCurve, out _, out planenormal);
            }

            // If not same side as web return original curve
            if (!SameSideAsWeb(point, planenormal, otherPoint))
                return curve; // negative side of web

            // If we are on one endpoint of the curve semi-parallel with the webstiffener,
            //    but the normal is pointing away on the opposite side, return the original curve
            if (IsAtStartOrEndPointingAwayFromThisStiffener(curvePointToBeConvertedToLocalUV, point, webStiffener))
            {
                return curve;
            }

            var points = new List<CurvePoint>();
            var nVectors = new List<Vector3D>();
            var pVectors = new List<Vector3D>();
            TransverseStiffenerGeometry.GetGeometry(this, points, nVectors, pVectors, true);

            // If unable to obtain curve points and web vectors, return the original curve
            if (pVectors.Count <= 0 || points.Count != pVectors.Count)
                return curve;

            // Flip normals for back side, if any.
            if (pVectors.Count > 0 && PanelSide.Value == PanelSides.BackSide)
            {
                for (int i = 0; i < pVectors.Count; i++)
                    pVectors[i] *= -1;
            }

            // When every web point lies within MaxHorizontalOrVerticalDistance (0.05 m) of
            // otherPoint along one axis, the points are snapped onto that coordinate and the web
            // vectors are made axis-aligned. This yields a straight horizontal or vertical offset
            // curve.
            if (uAxis != EnumCoordinate.Undefined && vAxis != EnumCoordinate.Undefined) // Coordinate spaces are not undefined
            {
                // Check if adjustment for vertical/horizontal is needed, with use of the 
                // distance to the closest point in the other stiffener.
                double uDelta = points.Max(cp => Math.Abs(cp.GetCoordinate(uAxis) - otherPoint.GetCoordinate(uAxis)));
                double vDelta = points.Max(cp => Math.Abs(cp.GetCoordinate(vAxis) - otherPoint.GetCoordinate(vAxis)));
                if (uDelta < MaxHorizontalOrVerticalDistance)
                {
                    // The distance is small enough for a horizontal to be made.
                    // Create a direction normal to the Z-axis of the point. I.e. 0 if .Z is 1, +/-1 if .X or .Y is 1. 
                    int multiplier = (planenormal.GetComponent(vAxis) > 0 ? 1 : -1);
                    Vector3D dir = GetUnitVector(vAxis);

                    // Move all the points so that they are inline with each other on the Z-axis of the otherPoint
                    for (int i = 0; i < points.Count; i++)
                    {
                        CurvePoint nPoint = new CurvePoint(points[i]);
                        nPoint.SetCoordinate(uAxis, otherPoint.GetCoordinate(uAxis));
                        points[i] = nPoint;
                        pVectors[i] = multiplier * dir;
                    }
                }
                else if (vDelta < MaxHorizontalOrVerticalDistance)
                {
                    // The distance is small enough for a vertical to be made.
                    // Create a direction normal to the X-axis of the point. I.e. 0 if .X is 1, +/-1 if .Y or .Z is 1. 
                    int multiplier = (planenormal.GetComponent(uAxis) > 0 ? 1 : -1);
                    Vector3D dir = GetUnitVector(uAxis);

                    // Move all the points so that they are inline with each other on the X-axis of the otherPoint
                    for (int i = 0; i < points.Count; i++)
                    {
                        CurvePoint nPoint = new CurvePoint(points[i]);
                        nPoint.SetCoordinate(vAxis, otherPoint.GetCoordinate(vAxis));
                        points[i] = nPoint;
                        pVectors[i] = multiplier * dir;
                    }
                }
            }

            // Compensate for the web height.
            double webHeight = ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter;

            return CreateParallelCurve(webHeight, points, pVectors);
        }

        private static Vector3D GetUnitVector(EnumCoordinate axis)
        {
            switch(axis)
            {
                case (EnumCoordinate.X): return Vector3D.UnitX;
                case (EnumCoordinate.Y): return Vector3D.UnitY;
                case (EnumCoordinate.Z): return Vector3D.UnitZ;
                default:
                    throw new ArgumentOutOfRangeException(nameof(axis), axis, null);
            }
        }

        public Curve GetCurveCopy()
        {
            return GetCurve().CreateCopy();
        }

        /// <summary>
        /// Creates Curve with the points of the Stiffener's path <see cref="Stiffener.Path"/> and adds offset
        /// to the vertical axis with the value of the web height of its profile properties entry.
        /// </summary>
        public Curve GetFlangeCurve()
        {
            var listOfStiffenerCurvePoints = new List<CurvePoint>();
            var nVectors = new List<Vector3D>();
            var rVectors = new List<Vector3D>();
            TransverseStiffenerGeometry.GetGeometry(this, listOfStiffenerCurvePoints, nVectors, rVectors, true);

            // If unable to obtain curve points and normal vectors, just return the current curve.
            if (rVectors.Count <= 0 || listOfStiffenerCurvePoints.Count != rVectors.Count)
            {
                return Path.GetCurve();
            }

            // A back-side panel flips the offset sign, so the flange curve lies on the opposite
            // side of the plate.
            double multiplier = PanelSideValue == PanelSides.BackSide ? -1.0 : 1.0;

            GetStiffenerWebDirectionFromGeometry(rVectors);

            double flangeOffset = multiplier * ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter;
            return CreateParallelCurve(flangeOffset,listOfStiffenerCurvePoints,rVectors);
        }

        #endregion Stiffener Web Data

        #region Snapping

        public bool AllowSnappingTo(IObjectSnappableTo otherObject)
        {
            if (otherObject is Stiffener otherStiffener)
            {
                if (Panel == otherStiffener.Panel)
                {
                    // Stiffeners on the same panel may always snap to each other. Across panels,
                    // snapping is refused when this panel is a source of the other panel, to avoid
                    // a dependency loop.
                    return true;
                }
                return !otherStiffener.Panel.GetSources().Contains(Panel);
            }

            if (!(otherObject is SurfaceConceptBase surface))
            {
                return false;
            }
            // A surface may be snapped to unless it belongs to this stiffener's own panel.
            return surface.ScantlingsPanel == null || surface.ScantlingsPanel != Panel;
        }

        public void GetPointsAndWebDirectionsBetweenPoints(Point3D startPoint, Point3D endPoint, out List<CurvePoint> points, out List<Vector3D> webDirections)
        {
            points = new List<CurvePoint>();
            // Points are sampled keeping knuckles. The 6 and 0.01 are passed through to the
            // sampler as given.
            GetCurve().GetPointList3DKnucklePreserving(points, startPoint, endPoint, 6, 0.01, true);
            webDirections = new List<Vector3D>();
            GetWebDirectionsAtPoints(points, webDirections);
        }

        private void GetWebDirectionsAtPoints(List<CurvePoint> pointsOnStiffener, List<Vector3D> webDirections)
        {
            foreach (CurvePoint pointOnStiffener in pointsOnStiffener)
            {
                Vector3D webDirection = GetApproximateWebDirectionForGraphics(pointOnStiffener.Point3D, out _);
                webDirections.Add(webDirection);
            }
        }

        public IEnumerable<IObjectSnappableTo> GetAllowedSnapObjects(IObjectSnappingContext context)
        {
            SurfaceConceptBase[] surfaces = context.GetSurfacesToSnapTo().ToArray();
            var snapObjects = new List<IObjectSnappableTo>();
            snapObjects.AddRange(surfaces);
            foreach (Panel panel in GetPanels(surfaces))
            {
                snapObjects.AddRange(panel.GetAllValidStiffeners());
            }
            // This stiffener is excluded so it never offers itself as a snap target.
            snapObjects.AddRange(Panel.GetAllValidStiffeners().Where(s => s != this));
            return snapObjects;
        }

        private static IEnumerable<Panel> GetPanels(IEnumerable<SurfaceConceptBase> surfaces)
        {
            var panels = new HashSet<Panel>();
            foreach (SurfaceConceptBase surface in surfaces)
            {
                if (surface?.ScantlingsPanel is Panel panel)
                {
                    panels.Add(panel);
                }
                else if (surface?.GetCombinedTargets().FirstOrDefault()?.ScantlingsPanel is Panel targetPanel)
                {
                    panels.Add(targetPanel);
                }
            }
            return panels.ToList();
        }

        /// <summary>
        /// Checks whether any UV node of this stiffener's path snaps to one of the given stiffeners, or has one of their
        /// nodes as master node. If delete is true, these references are replaced or removed.
        /// </summary>
        public bool HasStiffenerReference(List<Stiffener> modifiedStiffeners, bool delete)
        {
            if (!(Path is GeneralUVPath uvPath))
            {
                return false;
            }

            bool hasReference = false;
            foreach (UVNode uvNode in uvPath.GeneralPanel.UVNodes)
            {
                if (uvNode.GetSnapObjectU() is Stiffener stiffenerU && modifiedStiffeners.Contains(stiffenerU))
                {
                    if (delete)
                    {
                        Panel panel = stiffenerU.GetAncestor<Panel>();
                        SurfaceConceptBase surface = panel.GetSurfaceConceptsOnPanel().FirstOrDefault(s => s != null && AllowSnappingTo(s));
                        Vector3D normal = panel.GetPanelNormal(uvNode.CurvePoint.Point3D);
                        Point2D uv = uvNode.GetUVFromXYZ(new Point3D(normal.X, normal.Y, normal.Z));
                        // When the V direction is free and the panel normal has no U component,
                        // the U stiffener snap is moved to a V snap on a surface. Otherwise only
                        // the U snap is replaced, by a surface or by the default.
                        if (surface != null && uvNode.GetSnapObjectV() == null && Math.Abs(uv.X) < Tolerance.Snap1D)
                        {
                            uvNode.SnapPanelU = UVNode.SnapPanelDefault;
                            uvNode.SnapPanelV = surface.ScriptableName;
                        }
                        else
                        {
                            uvNode.SnapPanelU = surface != null ? surface.ScriptableName : UVNode.SnapPanelDefault;
                        }
                    }
                    hasReference = true;
                }

                if (uvNode.GetSnapObjectV() is Stiffener stiffenerV && modifiedStiffeners.Contains(stiffenerV))
                {
                    if (delete)
                    {
                        Panel panel = stiffenerV.GetAncestor<Panel>();
                        SurfaceConceptBase surface = panel.GetSurfaceConceptsOnPanel().FirstOrDefault(s => s != null && AllowSnappingTo(s));
                        Vector3D normal = panel.GetPanelNormal(uvNode.CurvePoint.Point3D);
                        Point2D uv = uvNode.GetUVFromXYZ(new Point3D(normal.X, normal.Y, normal.Z));
                        if (surface != null && uvNode.GetSnapObjectU() == null && Math.Abs(uv.Y) < Tolerance.Snap1D)
                        {
                            uvNode.SnapPanelU = surface.ScriptableName;
                            uvNode.SnapPanelV = UVNode.SnapPanelDefault;
                        }
                        else
                        {
                            uvNode.SnapPanelV = surface != null ? surface.ScriptableName : UVNode.SnapPanelDefault;
                        }
                    }
                    hasReference = true;
                }

                // Master node links into nodes of the modified stiffeners are cleared as well, so
                // no node follows a path that is being changed.
                if (uvNode.MasterNode.HasValue && modifiedStiffeners.Any(s => s.Path is GeneralUVPath path && path.GeneralPanel.UVNodes.Contains(uvNode.MasterNode.Value)))
                {
                    if (delete)
                    {
                        uvNode.MasterNode = (Reference<UVNode>)null;
                    }
                    hasReference = true;
                }
            }
            return hasReference;
        }

        /// <summary>
        /// Moves the UV nodes of this stiffener's path that snap to one of the given longitudinal stiffeners onto those stiffeners.
        /// </summary>
        public void UpdateReferencingUVNodes(List<Stiffener> stiffeners)
        {
            if (!(Path is GeneralUVPath uvPath))
            {
                return;
            }

            foreach (UVNode uvNode in uvPath.GeneralPanel.UVNodes)
            {
                if (uvNode.GetSnapObjectU() is Stiffener stiffenerU && stiffenerU.Type == StiffenerType.Longitudinal && stiffeners.Contains(stiffenerU))
                {
                    UpdateUVNode(uvNode, stiffenerU);
                }

                if (uvNode.GetSnapObjectV() is Stiffener stiffenerV && stiffenerV.Type == StiffenerType.Longitudinal && stiffeners.Contains(stiffenerV))
                {
                    UpdateUVNode(uvNode, stiffenerV);
                }
            }
        }

        private static void UpdateUVNode(UVNode uvNode, Stiffener stiffener)
        {
            Curve curve = stiffener.GetCurve();
            if (curve != null && curve.CurvePoints.Count > 0)
            {
                PlaneObject plane = uvNode.ParentPanel?.GetPlane();
                // The node is placed where the stiffener crosses the panel plane. Without a plane
                // it falls back to the first curve point.
                PointObject pointOnStiffener = plane != null ? curve.Intersect(curve.Segments, plane) : curve.CurvePoints[0];
                Point2D uv = uvNode.GetUVFromXYZ(pointOnStiffener.Point3D);
                uvNode.UPos.ValueInMeter = uv.X;
                uvNode.VPos.ValueInMeter = uv.Y;
            }
        }

        #endregion Snapping

        #region To serialize

        public double StartPointY => Path.StartPoint.Y;

        public double EndPointY => Path.EndPoint.Y;

        public double StartPointZ => Path.StartPoint.Z;

        public double EndPointZ => Path.EndPoint.Z;

        #endregion To serialize

        public double MinYValue()
        {
            double value1 = Path.GetBoundingBox().MinPoint.Y;
            double value2 = Path.GetBoundingBox().MaxPoint.Y;
            return Math.Min(value1, value2);
        }

        public double MaxYValue()
        {
            double value1 = Path.GetBoundingBox().MinPoint.Y;
            double value2 = Path.GetBoundingBox().MaxPoint.Y;
            return Math.Max(value1, value2);
        }

        public double MinZValue()
        {
            double value1 = Path.GetBoundingBox().MinPoint.Z;
            double value2 = Path.GetBoundingBox().MaxPoint.Z;
            return Math.Min(value1, value2);
        }

        public double MaxZValue()
        {
            double value1 = Path.GetBoundingBox().MinPoint.Z;
            double value2 = Path.GetBoundingBox().MaxPoint.Z;
            return Math.Max(value1, value2);
        }

        public bool Split(ScantlingsSplitAtDefinition splitDef, bool updateTopology = true, bool useUndoScope = true)
        {
            try
            {
                using (new SuspendDataFlowServiceScope())
                {
                    // The panel is captured before the stiffener is deleted, because topology is
                    // rebuilt afterwards.
                    Panel panel = ParentGroup.ParentPanel;

                    if (!Path.IsTrimPointValid(splitDef, out CurvePoint newCurvePoint))
                    {
                        return false;
                    }

                    string command = splitDef.GetSplitCommand(this);
                    var updateType = useUndoScope ? PanelUpdateTypeInUndoTransaction.BuildTopology : PanelUpdateTypeInUndoTransaction.None;
                    using (var undoScope = Panel.BeginScantlingsUndoScope(command, ScantlingsChange.StiffenersOnly, updateType))
                    {
                        // Two copies are created and the original is deleted afterwards. Each copy
                        // first takes the full path and is then trimmed on one side at the same
                        // validated point.
                        var stf1 = ParentGroup.CreateStiffener(Name);
                        var stf2 = ParentGroup.CreateStiffener(Name);
                        using (new InitializationScope())
                        {
                            stf1.CopyFrom(this);
                            stf1.Name = Name + "_1";
                            // Copied co-edges are added before trimming, since both trims work on
                            // the complete wire.
                            stf1.Path.Wire.CoEdges.AddRange(Path.Wire.CoEdges);

                            stf2.CopyFrom(this);
                            stf2.Name = Name + "_2";
                            stf2.Path.Wire.CoEdges.AddRange(Path.Wire.CoEdges);

                            // An early return here leaves the undo scope uncompleted, so the
                            // partial split is not committed.
                            if (!stf1.Path.TrimEnd(splitDef, newCurvePoint))
                            {
                                return false;
                            }

                            if (!stf2.Path.TrimStart(splitDef, newCurvePoint))
                            {
                                return false;
                            }
                            // Link the two splits
                            ConnectUVPathSplits(stf1.Path, stf2.Path);
                        }
                        // Deletion comes after both copies are fully trimmed and linked, so the
                        // original data stays available while copying.
                        DeleteStiffenerHelper.DeleteStiffener(this);

                        undoScope?.Complete();
                    }

                    if (updateTopology)
                    {
                        BuildTopologyOptions buildTopologyOptions = new BuildTopologyOptions { ScantlingsChange = ScantlingsChange.StiffenersOnly };
                        panel.BuildTopology(buildTopologyOptions);
                    }
                    return true;
                }
            }
            catch (Exception err)
            {
                LogService.Error(Constants.LogServiceModellingCategory, "Error in Stiffener.Split(...)", err);
                return false;
            }
        }

        public bool Trim(ScantlingsSplitAtDefinition splitDef, bool keepEnd, bool updateTopology = true, bool useUndoScope = true)
        {
            using (new SuspendDataFlowServiceScope())
            {
                Panel panel = ParentGroup.ParentPanel;

                string command = splitDef.GetTrimCommand(this, keepEnd);
                var updateType = useUndoScope ? PanelUpdateTypeInUndoTransaction.BuildTopology : PanelUpdateTypeInUndoTransaction.None;
                using (var undoScope = Panel.BeginScantlingsUndoScope(command, ScantlingsChange.StiffenersOnly, updateType))
                {
                    // keepEnd keeps the part after the split point by trimming the start.
                    // Otherwise the end is trimmed.
                    if (keepEnd)
                    {
                        if (!Path.TrimStart(splitDef))
                        {
                            return false;
                        }
                    }
                    else
                    {

                        if (!Path.TrimEnd(splitDef))
                        {
                            return false;
                        }
                    }

                    undoScope?.Complete();
                }

                if (updateTopology)
                {
                    BuildTopologyOptions buildTopologyOptions = new BuildTopologyOptions { ScantlingsChange = ScantlingsChange.StiffenersOnly };
                    panel.BuildTopology(buildTopologyOptions);
                }
                return true;
            }
        }

        private static void ConnectUVPathSplits(PathDefinition path1, PathDefinition path2)
        {
            // Can only connect UV-paths, just return for other path types
            if (!(path1 is GeneralUVPath path1UV) || !(path2 is GeneralUVPath path2UV))
                return;

            path2UV.GeneralPanel.UVNodes.First().SetMasterNode(path1UV.GeneralPanel.UVNodes.Last(), true, true);
        }

        public void Split(EnumCoordinate coordinate, LengthParameter value)
        {
            SplitAtCoordinatePlaneDefinition splitDef = new SplitAtCoordinatePlaneDefinition(coordinate, value);
            Split(splitDef);
        }

        public void Split(SurfaceConceptBase surface)
        {
            SplitAtSurfaceDefinition splitDef = new SplitAtSurfaceDefinition(surface);
            Split(splitDef);
        }

        public void Split(Stiffener stiffener)
        {
            SplitAtScantlingsObjectDefinition splitDef = new SplitAtScantlingsObjectDefinition(stiffener);
            Split(splitDef);
        }

        public void Trim(EnumCoordinate coordinate, LengthParameter value, bool keepEnd)
        {
            SplitAtCoordinatePlaneDefinition splitDef = new SplitAtCoordinatePlaneDefinition(coordinate, value);
            Trim(splitDef, keepEnd);
        }

        public void Trim(SurfaceConceptBase surface, bool keepEnd)
        {
            SplitAtSurfaceDefinition splitDef = new SplitAtSurfaceDefinition(surface);
            Trim(splitDef, keepEnd);
        }

        public void Trim(Stiffener stiffener, bool keepEnd)
        {
            SplitAtScantlingsObjectDefinition splitDef = new SplitAtScantlingsObjectDefinition(stiffener);
            Trim(splitDef, keepEnd);
        }

        #region IStiffener methods

        public Guid GetResultId()
        {
            return this.Id;
        }

        public List<Stiffener> GetCorrespondingCrossSectionStiffenersIfExisting()
        {
            return this.GetCorrespondingCrossSectionObjectsIfExisting<Stiffener>();
        }

        public Stiffener GetCorrespondingGlobalModelStiffenerIfExisting()
        {
            // Without a global reference the stiffener stands for itself.
            return GlobalModelReference.Value ?? this;
        }

        public bool IsConnectedTo(Stiffener otherStiffener)
        {
            if (this == otherStiffener)
            {
                return true;
            }
            // Connection is checked in one direction only: when this stiffener has a global
            // reference, the other stiffener's own reference is not looked at.
            if (GlobalModelReference.HasValue)
            {
                return GlobalModelReference.Value == otherStiffener;
            }
            if (otherStiffener.GlobalModelReference.HasValue)
            {
                return otherStiffener.GlobalModelReference.Value == this;
            }
            return false;
        }

        #endregion

        #region Methods for exporting the Definition Script

        /// <summary>
        /// Scripting visible property to set the profile from a string matching the profile sketcher name convention.
        /// NOTE: Only stiffener profiles defined in the PTB libraries are supported.
        /// </summary>
        [ScriptingVisible]
        [XmlIgnore]
        public string Profile
        {
            set { StiffenerProfileUtilities.UpdateStiffenerProfileFromString(this, value); }
        }

        public void AddProfilePropertyToScript(StringBuilder builder, string profile, string scriptNameOverride = null)
        {
            AddStringValueToScript(builder, nameof(Profile), profile, scriptNameOverride);
        }

        private void AddValueToScript(StringBuilder builder, string propertyName, string value,
            string scriptNameOverride = null)
        {
            if (scriptNameOverride != null)
                builder.Append($"{scriptNameOverride}");
            else
                builder.Append($"{ScriptableName}");
            builder.Append($".{propertyName} = {value};");
            builder.AppendLine();
        }

        private void AddStringValueToScript(StringBuilder builder, string propertyName, string str,
            string scriptNameOverride = null)
        {
            // The value is wrapped in quotes without escaping, so a profile name containing quotes
            // would break the script line.
            AddValueToScript(builder, propertyName, $"\"{str}\"", scriptNameOverride);
        }

        private void AddIntValueToScript(StringBuilder builder, string propertyName, int value, string scriptNameOverride = null)
        {
            AddValueToScript(builder, propertyName, $"{value}", scriptNameOverride);
        }

        private void AddEnumParameterValueToScript<T>(StringBuilder builder, string propertyName, EnumParameter<T> value,
            string scriptNameOverride = null)
        {
            AddValueToScript(builder, propertyName, value.GetEnumValue(), scriptNameOverride);
        }

        public string GetDefinitionScript(Stiffener properties = null)
        {
            StringBuilder builder = new StringBuilder();

            bool propertiesObjectProvided = properties != null;
            // As default value, read the properties of the stiffener. They are written into the script
            if (properties == null)
            {
                properties = GetPropertiesObjectForScripting(builder);
            }

            if (Panel != null)
            {
                if (Path is GeneralUVPath generalUVPath)
                {
                    builder.Append($"{ScriptableName} = ");
                    builder.Append(GeometryScriptCommandsBase.GetScriptCommand("InitializeStiffener", null,
                        new object[] { Utilities.GetPanelObjectForScriptCommandInput(Panel), IdNo, properties }));
                    builder.AppendLine();

                    // Create UV-nodes in the same order as in the path
                    foreach (var uvNode in generalUVPath.GeneralPanel.UVNodes)
                    {
                        builder.Append(generalUVPath.GetScriptCommand(uvNode.UPos.Expression, uvNode.VPos.Expression, uvNode.GetSnapObjectU(), uvNode.GetSnapObjectV()));
                        builder.AppendLine();
                    }
                }

                if (Path is PathPositions path)
                {
                    Position startPos = path.StartPosition;
                    Position endPos = path.EndPosition;

                    builder.Append($"{ScriptableName} = ");
                    builder.Append(GeometryScriptCommandsBase.GetScriptCommand("CreateStiffener", null, new object[]
                        {
                            Utilities.GetPanelObjectForScriptCommandInput(Panel),
                            properties,
                            IdNo,
                            startPos.DistanceReference.Value.ToEnumCoordinate(),
                            startPos.DistanceValue,
                            startPos.GetLimitObjectFromPosition<StiffenerLimitObject>(),
                            endPos.GetLimitObjectFromPosition<StiffenerLimitObject>(),
                            GetStiffenerSortCriterionFromPositions(path)
                        }));
                    builder.AppendLine();
                }

                // Add line space between definition scripts, but only if it was called from PanelStructuralModel
                if (!propertiesObjectProvided)
                {
                    builder.AppendLine();
                }
            }
            return builder.ToString();
        }

        internal Stiffener GetPropertiesObjectForScripting(StringBuilder builder)
        {
            using (new InitializationScope())
            {
                Stiffener newProperties = CreateStiffenerProperties(this);
                builder.Append("stiffenerProperties = CreateStiffenerProperties();");
                builder.AppendLine();

                if (ProfilePropertyEntries.Any())
                    AddProfilePropertyToScript(builder, ProfilePropertyEntries[0].Properties.ProfileName,
                        scriptNameOverride: "stiffenerProperties");
                AddIntValueToScript(builder, nameof(MaterialId), MaterialId, scriptNameOverride: "stiffenerProperties");
                AddEnumParameterValueToScript(builder, nameof(FlangeOrientation), FlangeOrientation,
                    scriptNameOverride: "stiffenerProperties");
                AddEnumParameterValueToScript(builder, nameof(PanelSide), PanelSide,
                    scriptNameOverride: "stiffenerProperties");
                AddEnumParameterValueToScript(builder, nameof(WebOrientation), WebOrientation,
                    scriptNameOverride: "stiffenerProperties");

                return newProperties;
            }
        }

        private static EnumCoordinate GetStiffenerSortCriterionFromPositions(PathPositions path)
        {
            // The start position axis takes priority, then the end axis, then NONE.
            if (path.StartPosition.StructureReference.PositionAxis != EnumCoordinate.Undefined)
            {
                return path.StartPosition.StructureReference.PositionAxis;
            }

            if (path.EndPosition.StructureReference.PositionAxis != EnumCoordinate.Undefined)
            {
                return path.EndPosition.StructureReference.PositionAxis;
            }

            return EnumCoordinate.Undefined;
        }

        public static Stiffener CreateStiffenerProperties(Stiffener existingProperties = null)
        {
            using (new InitializationScope())
            {
                // Data flow is suspended so that the throwaway template never registers with the
                // service.
                using (new SuspendDataFlowServiceScope(true, true))
                {
                    // Create a new stiffener object from the current one for properties only
                    Stiffener newProperties = new Stiffener();
                    // The template has one zero-sized profile entry, so index 0 exists before
                    // CopyFrom replaces the entries.
                    newProperties.ProfilePropertyEntries.Add(new ProfilePropertiesEntry());
                    ProfileProperties newProfileProperties = newProperties.ProfilePropertyEntries[0].Properties;
                    newProfileProperties.WebHeight.ValueInMeter = 0.0;
                    newProfileProperties.WebThickness.ValueInMeter = 0.0;
                    newProfileProperties.FlangeBreadth.ValueInMeter = 0.0;
                    newProfileProperties.FlangeThickness.ValueInMeter = 0.0;

                    newProperties.ScriptableName = "stiffenerProperties";

                    if (existingProperties != null)
                    {
                        // The path is not copied, so the template holds properties only.
                        newProperties.CopyFrom(existingProperties, copyPath: false);
                    }

                    return newProperties;
                }
            }
        }

        #endregion
    }
}
