/*
 * Models one edge of a panel's node loop, running between a start and an end UVNode, with its
 * shape and classification parameters (watertight, straight, alternative round centre, two
 * function-type levels, radius) held as lazily created relational parameters. Each GUI setter runs
 * its writes inside one undo scope with the data-flow service suspended. Most of them copy the
 * value to the segment at the same index on the parent panel's other panels. Afterwards
 * PublishModelModified either rebuilds the 3D panel and publishes a CrossSectionChanged event, or
 * asks the data-flow service for an async "Geometry" update. Splitting turns a split definition
 * into one split point per panel and lets the parent panel insert the node, committing the undo
 * scope only when that succeeds. Static helpers check minimum radii and whether a chain of spline
 * segments can be replaced by one circle arc.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.GeneralPanels;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.One.Geometry;
using OBBEBEX.Sigma.ApplicationCore;
using ModelCore = GALDALOR.Commons.ModelCore;

namespace GALDALOR.Commons.SurfaceConcepts
{
    /// <summary>
    /// Its position in ParentPanel.UVSegments is what links it to its counterparts on other panels;
    /// OtherSegments, the default Name and BoundingBoxSegmentFace all look it up by that index.
    /// </summary>
    public class UVSegment : Concept
    {
        /// <summary>
        /// Explicit name; when it is null or whitespace and a 3D panel exists, Name builds a
        /// default instead.
        /// </summary>
        private string name;

        /// <summary>
        /// Geometry-side copy of this segment, created on first read of GeometrySegment and filled
        /// by SetProperties.
        /// </summary>
        private ConnectionNodeSurfaceSegment geometrySegment;

        private ModelCore.Reference<UVNode> _startNode;

        private ModelCore.Reference<UVNode> _endNode;

        /// <summary>
        /// The relational-property fields below stay null until their public property is first
        /// read, which creates them with CreateParameter.
        /// </summary>
        private ModelCore.RelationalProperty<BoolParameter> _isWaterTight;

        private ModelCore.RelationalProperty<BoolParameter> _isStraight;

        private ModelCore.RelationalProperty<BoolParameter> _useAlternativeRoundCentre;

        private ModelCore.RelationalProperty<EnumParameter<EnumSurfaceFunctionType>> _functionType;

        private ModelCore.RelationalProperty<EnumParameter<EnumSurfaceFunctionTypeLevel2>> _functionTypeLevel2;

        private ModelCore.RelationalProperty<LengthParameter> _radius;

        /// <summary>
        /// View state only; it is not a parameter and is not copied to other segments.
        /// </summary>
        private bool _isHighlighted;

        /// <summary>
        /// Gets or sets the name of the segment. 
        /// </summary>
        public string Name
        {
            get
            {
                // The default is built from the 3D panel name and the zero-based index in the
                // parent panel, e.g. a 3D panel "P1" and index 2 give "P1 - Segment 2". A non-null
                // ParentPanel3D implies a non-null ParentPanel, because it is found through that
                // panel.
                if (string.IsNullOrWhiteSpace(this.name) && ParentPanel3D != null)
                {
                    return ParentPanel3D.Name + " - Segment " + ParentPanel.UVSegments.IndexOf(this);
                }               
                return this.name; 
            }
            set { this.name = value; }
        }

        /// <summary>
        /// Gets the containing part. 
        /// </summary>
        public GeneralPanel ParentPanel => this.GetParent() as GeneralPanel;
        
        /// <summary>
        /// Gets the containing 3d-part. 
        /// </summary>
        public GeneralPanel3DBase ParentPanel3D
        {
            get
            {
                GeneralPanel panel = this.ParentPanel;
                // Null when the segment has no GeneralPanel parent or that panel has no
                // GeneralPanel3DBase ancestor.
                return panel?.GetAncestor<GeneralPanel3DBase>();
            }
        }

        /// <summary>
        /// Gets the part beeing calculated
        /// </summary>
        [XmlIgnore]
        public GeometryPartConceptModel AncestorPart
        {
            get
            {
                return this.GetAncestor<GeometryPartConceptModel>();
            }
        }

        /// <summary>
        /// Does nothing while the data-flow service is suspended, which is why the setters in this
        /// class call it only after their SuspendDataFlowServiceScope has been disposed.
        /// </summary>
        public void PublishModelModified()
        {
            if (!GetDataFlowService().IsSuspended)
            {
                // Cross-section calculation parts get an immediate timestamp, a synchronous
                // geometry rebuild and an event; any other ancestor part only gets an async
                // "Geometry" update request.
                ICrossSectionCalculationPart calculationPart = this.AncestorPart as ICrossSectionCalculationPart;
                if (calculationPart != null)
                {
                    GeometryPartConceptModel part = calculationPart as GeometryPartConceptModel;
                    if (part != null)
                        part.LastModified = System.DateTime.Now;
                    // The 3D panel is rebuilt before CrossSectionChanged is published, so the
                    // event is raised after the new geometry build has been started through
                    // GeometryAsyncService.
                    this.ParentPanel3D.BuildGeometry(GeometryAsyncService.Service);
                    ServiceContainer.Current.Resolve<IEventAggregator>().Publish(new CrossSectionChanged(CrossSectionChangeAction.Modified, CrossSectionChangeMode.Geometry, calculationPart));
                }
                else
                {
                    this.GetDataFlowService().UpdateAsync("Geometry");
                }
            }
        }

        [XmlIgnore]
        public ConnectionNodeSurfaceSegment GeometrySegment
        {
            get
            {
                // Created lazily, so this getter never returns null unless null was assigned
                // through the setter.
                if (geometrySegment == null)
                    geometrySegment = new ConnectionNodeSurfaceSegment();
                return geometrySegment;
            }
            set { geometrySegment = value; }
        }

        [XmlIgnore]
        public List<UVSegment> OtherSegments
        {
            get
            {
                // For each panel in ParentPanel.OtherPanels, takes the segment at this segment's
                // own index, so those panels must have at least as many segments as this one. A
                // new list is built on every read.
                return ParentPanel.OtherPanels.Select(p => p.UVSegments[ParentPanel.UVSegments.IndexOf(this)]).ToList();
            }
        }

        public ModelCore.Reference<UVNode> StartNode
        {
            get { return this._startNode; }
            // Node references go through SetReference with no extra change flags; the geometry
            // copy is only refreshed when SetProperties runs.
            set { this.SetReference(ref _startNode, value, "StartNode", ModelCore.PropertyChangedFlags.None); }
        }

        public ModelCore.Reference<UVNode> EndNode
        {
            get { return this._endNode; }
            set { this.SetReference(ref _endNode, value, "EndNode", ModelCore.PropertyChangedFlags.None); }
        }

        public BoolParameter IsWaterTight
        {
            get
            {
                // The string passed is the property name the relational property is registered
                // under; the parameter itself comes from CreateParameter on first access.
                if (_isWaterTight == null)
                    _isWaterTight = new ModelCore.RelationalProperty<BoolParameter>(this, "IsWaterTight", CreateParameter<BoolParameter>);
                return _isWaterTight.Value;
            }
        }

        /// <summary>
        /// String form of the parameter; unlike the GUI properties it is not marked XmlIgnore.
        /// </summary>
        public string IsWaterTightExpression
        {
            get { return IsWaterTight.Expression; }
            set { IsWaterTight.Expression = value; }
        }

        [XmlIgnore]
        public bool IsWaterTightGUIExpression
        {
            get { return IsWaterTight.Value; }
            set
            {
                // Watertightness is copied to every other segment whether or not the panels are
                // master/slave, unlike IsStraight and the round-centre flag.
                using (var undoScope = BeginUndoScope())
                {
                    using (new SuspendDataFlowServiceScope(false, false))
                    {
                        IsWaterTight.Value = value;
                        foreach (var otherSegment in OtherSegments)
                        {
                            otherSegment.IsWaterTight.Value = value;
                        }
                    }
                    // Completion is reached only when no write threw; otherwise the undo scope is
                    // disposed without Complete being called.
                    undoScope.Complete();
                }

                // One publish for the whole group of writes, made after both scopes have closed so
                // the suspended check in PublishModelModified passes.
                PublishModelModified();
            }
        }

        public BoolParameter IsStraight
        {
            get
            {
                if (_isStraight == null)
                    _isStraight = new ModelCore.RelationalProperty<BoolParameter>(this, "IsStraight", CreateParameter<BoolParameter>);
                return _isStraight.Value;
            }
        }

        public string IsStraightExpression
        {
            get { return IsStraight.Expression; }
            set { IsStraight.Expression = value; }
        }

        public BoolParameter UseAlternativeRoundCentre
        {
            get
            {
                if (_useAlternativeRoundCentre == null)
                    _useAlternativeRoundCentre = new ModelCore.RelationalProperty<BoolParameter>(this, "UseAlternativeRoundCentre", CreateParameter<BoolParameter>);
                return _useAlternativeRoundCentre.Value;
            }
        }

        public string UseAlternativeRoundCentreExpression
        {
            get { return UseAlternativeRoundCentre.Expression; }
            set { UseAlternativeRoundCentre.Expression = value; }
        }

        [XmlIgnore]
        public bool IsCircleArcDirectionClockwiseGUIExpression
        {
            // The GUI flag is the inverse of the stored parameter: clockwise true means
            // UseAlternativeRoundCentre is false, and vice versa.
            get { return !UseAlternativeRoundCentre.Value; }
            set
            {
                using (var undoScope = BeginUndoScope())
                {
                    using (new SuspendDataFlowServiceScope(false, false))
                    {
                        UseAlternativeRoundCentre.Value = !value;

                        // The round-centre choice is copied to the other segments only for
                        // master/slave panel groups.
                        if (ParentPanel.IsMasterSlavePanels)
                        {
                            foreach (var otherSegment in OtherSegments)
                            {
                                otherSegment.UseAlternativeRoundCentre.Value = !value;
                            }
                        }
                    }
                    undoScope.Complete();
                }

                PublishModelModified();
            }
        }

        /// <summary>
        /// Shared body of the IsStraightGUIExpression setter; it copies to other segments only for
        /// master/slave panels and then publishes once.
        /// </summary>
        private void SetIsStraightGUIExpression(bool value)
        {
            using (var undoScope = BeginUndoScope())
            {
                using (new SuspendDataFlowServiceScope(false, false))
                {
                    IsStraight.Value = value;

                    if (ParentPanel.IsMasterSlavePanels)
                    {
                        foreach (var otherSegment in OtherSegments)
                        {
                            otherSegment.IsStraight.Value = value;
                        }
                    }
                }
                undoScope.Complete();
            }

            PublishModelModified();
        }

        [XmlIgnore]
        public bool IsStraightGUIExpression
        {
            get { return IsStraight.Value; }
            set { SetIsStraightGUIExpression(value); }
        }

        public EnumParameter<EnumSurfaceFunctionType> FunctionType
        {
            get
            {
                if (_functionType == null)
                    _functionType = new ModelCore.RelationalProperty<EnumParameter<EnumSurfaceFunctionType>>(this, "FunctionType", CreateParameter<EnumParameter<EnumSurfaceFunctionType>>);
                return _functionType.Value;
            }
        }

        /// <summary>
        /// Holds the enum value itself, not an expression string, even though the name ends in
        /// Expression.
        /// </summary>
        public EnumSurfaceFunctionType FunctionTypeExpression
        {
            get { return FunctionType.Value; }
            set { FunctionType.Value = value; }
        }

        [XmlIgnore]
        public EnumSurfaceFunctionType FunctionTypeGUIExpression
        {
            // Reads the field directly; this works because Init reads FunctionType during
            // construction, which creates the field.
            get { return _functionType.Value.Value; } 
            set
            {
                using (var undoScope = BeginUndoScope())
                {
                    using (new SuspendDataFlowServiceScope(false, false))
                    {
                        FunctionType.Value = value;
                        foreach (var otherSegment in OtherSegments)
                        {
                            otherSegment.FunctionType.Value = value;
                        }
                    }
                    undoScope.Complete();
                }

                PublishModelModified();
            }
        }

        [XmlIgnore]
        public List<string> FunctionTypeDescriptionList
        {
            // The description list is requested for the "Longitudinal" key of the enum helper.
            get { return EnumAttributeHelper<EnumSurfaceFunctionType>.GetFunctionTypeDescriptionList("Longitudinal"); }
        }

        [XmlIgnore]
        public string SelectedFunctionTypeDescription
        {
            get { return FunctionTypeGUIExpression.ToName(); }
            // Converting the description back to the enum routes through the full GUI setter, so
            // it also copies to the other segments and publishes.
            set { FunctionTypeGUIExpression = value.FromName<EnumSurfaceFunctionType>(); }
        }

        public EnumParameter<EnumSurfaceFunctionTypeLevel2> FunctionTypeLevel2
        {
            get
            {
                if (null == _functionTypeLevel2)
                    _functionTypeLevel2 = new ModelCore.RelationalProperty<EnumParameter<EnumSurfaceFunctionTypeLevel2>>(this, "_functionTypeLevel2", CreateParameter<EnumParameter<EnumSurfaceFunctionTypeLevel2>>);
                return _functionTypeLevel2.Value;
            }
        }

        public EnumSurfaceFunctionTypeLevel2 FunctionTypeLevel2Expression
        {
            get { return FunctionTypeLevel2.Value; }
            set { FunctionTypeLevel2.Value = value; }
        }

        [XmlIgnore]
        public EnumSurfaceFunctionTypeLevel2 FunctionTypeLevel2GUIExpression
        {
            // Like FunctionTypeGUIExpression, this depends on Init having created the field
            // through FunctionTypeLevel2.
            get { return _functionTypeLevel2.Value.Value; }
            set
            {
                using (var undoScope = BeginUndoScope())
                {
                    using (new SuspendDataFlowServiceScope(false, false))
                    {
                        FunctionTypeLevel2.Value = value;
                        foreach (var otherSegment in OtherSegments)
                        {
                            otherSegment.FunctionTypeLevel2.Value = value;
                        }
                    }
                    undoScope.Complete();
                }

                PublishModelModified();
            }
        }

        [XmlIgnore]
        public List<string> FunctionTypeDescriptionListLevel2
        {
            get { return EnumAttributeHelper<EnumSurfaceFunctionTypeLevel2>.GetFunctionTypeDescriptionList("Longitudinal"); }
        }

        [XmlIgnore]
        public string SelectedFunctionTypeDescriptionLevel2
        {
            get { return FunctionTypeLevel2GUIExpression.ToName(); }
            set { FunctionTypeLevel2GUIExpression = value.FromName<EnumSurfaceFunctionTypeLevel2>(); }
        }

        [XmlIgnore]
        public Type FunctionEnumType { get { return typeof(EnumSurfaceFunctionType); } }

        [XmlIgnore]
        public Type FunctionLevel2EnumType { get { return typeof(EnumSurfaceFunctionTypeLevel2); } }

        public LengthParameter Radius
        {
            get
            {
                // Init sets the radius to 0 m. A radius of 0 means no round, and both Text and
                // CanBeModelledAsCircleArc test for a value above 0.
                if (_radius == null)
                    _radius = new ModelCore.RelationalProperty<LengthParameter>(this, "Radius", CreateParameter<LengthParameter>);
                return _radius.Value;
            }
        }

        public string RadiusExpression
        {
            get { return Radius.Expression; }
            set { Radius.Expression = value; }
        }

        [XmlIgnore]
        public string RadiusGUIExpression
        {
            get { return Radius.Expression; }
            // GUI edits always validate against and update this segment and all of its
            // counterparts; see SetRadiusGUIExpression.
            set { SetRadiusGUIExpression(value, setAll: true); }
        }

        //-------------------------------------------------------------------------------------------------------

        public bool IsRadiusValid(string radiusExpression)
        {
            // Needs both node references to hold values, because the nodes are dereferenced to
            // compute the chord.
            return IsRadiusValid(StartNode.Value, EndNode.Value, radiusExpression);
        }

        //-------------------------------------------------------------------------------------------------------

        public static bool IsRadiusValid(UVNode start, UVNode end, string radiusExpression)
        {
            // A throwaway parameter is used only to evaluate the expression in metres; no model
            // parameter is touched.
            LengthParameter radius = new LengthParameter() { Expression = radiusExpression };

            // The minimum is chord / √2. A chord c = 2r·sin(θ/2) with r = c/√2 gives θ = 90°, so a
            // valid radius never makes the arc longer than a quarter circle. For a 1 m chord the
            // minimum is about 0.7071 m.
            var minRadius = GetMinRadiusInMeter(start, end);
            double minRadiusTolerance = minRadius - Tolerance.Default;

            // A radius fails only when it is below the minimum less Tolerance.Default and is not
            // (near) zero. With a 2 m chord (min ≈ 1.414 m), 1.2 m fails, 1.5 m passes and 0
            // passes as "no radius". A negative value fails unless it lies within Snap1D of zero.
            if ((radius.ValueInMeter < minRadiusTolerance) && (Math.Abs(radius.ValueInMeter) > Tolerance.Snap1D))
                return false;

            return true;
        }

        //-------------------------------------------------------------------------------------------------------

        public double GetMinRadiusInMeter()
        {
            var minPossibleRadius =  this.SegmentStraightLength() / Math.Sqrt(2);
            return minPossibleRadius;
        }
        //-------------------------------------------------------------------------------------------------------

        private static double GetMinRadiusInMeter(UVNode start, UVNode end)
        {
            var minPossibleRadius = SegmentStraightLength(start, end) / Math.Sqrt(2);
            return minPossibleRadius;
        }
        //-------------------------------------------------------------------------------------------------------

        public bool IsRadiusValidForAll(string radius)
        {
            // All() on an empty OtherSegments list is true, so a panel with no counterparts only
            // checks itself.
            return IsRadiusValid(radius) && OtherSegments.All(s => s.IsRadiusValid(radius));
        }

        //-------------------------------------------------------------------------------------------------------

        public string GetRadiusToolTip()
        {
            // The metre minimum is converted to millimetres and rounded, e.g. 0.7071 m gives
            // "Radius must be at least 707 mm".
            return "Radius must be at least " + string.Format("{0} mm", (GetMinRadiusInMeter() * 1000).ToString("F0"));
        }

        //-------------------------------------------------------------------------------------------------------

        private void SetRadiusGUIExpression(string value, bool setAll)
        {
            // Validation happens before any write, so a rejected value leaves this segment and its
            // counterparts unchanged and only logs a warning.
            if (!IsRadiusValidForAll(value))
            {
                LogService.WarningMessage(Constants.LogServiceModellingCategory, "Could not set radius " + value + ". Segment radius too small", true, false);
                return;
            }
            using (var undoScope = BeginUndoScope())
            {
                using (new SuspendDataFlowServiceScope(false, false))
                {
                    // The expression is written, not a value, so a parametric radius stays
                    // parametric.
                    Radius.Expression = value;

                    if (setAll)
                    {
                        foreach (var otherSegment in OtherSegments)
                        {
                            otherSegment.Radius.Expression = value;
                        }
                    }
                }
                undoScope.Complete();
            }

            // Publishing is tied to setAll; the only caller in this class passes true, so a GUI
            // edit always publishes once.
            if (setAll)
            {
                PublishModelModified();
            }
        }

        //-------------------------------------------------------------------------------------------------------

        private double SegmentStraightLength()
        {
            return SegmentStraightLength(this.StartNode.Value, this.EndNode.Value);
        }

        private static double SegmentStraightLength(UVNode startNode, UVNode endNode)
        {
            // Uses the node's curve point when it has one, otherwise the point derived from its
            // initial UV, and returns the straight chord length, not an arc length.
            var start = startNode.CurvePoint?.Point3D ?? startNode.GetInitialXYZFromUV();
            var end = endNode.CurvePoint?.Point3D ?? endNode.GetInitialXYZFromUV();            
            return (end - start).Length;
        }

        //-------------------------------------------------------------------------------------------------------

        [XmlIgnore]
        public string Text
        {
            get
            {
                // The panel-supplied position and watertight text comes first, and the segment
                // kind is appended to it.
                string text = this.ParentPanel3D != null ? this.ParentPanel3D.GetPositionAndWatertightString(this) : "";

                // Radius wins over the straight flag: a segment with a 500 mm radius and
                // IsStraight true still reads "Radius".
                if (this.Radius.ValueInMillimeter > 0)
                    text += "Radius";
                else if (IsStraight.Value)
                    text += "Straight";
                else
                    text += "Spline";

                return text;
            }
        }

        [XmlIgnore]
        public bool IsHighlighted
        {
            get => this._isHighlighted;
            set
            {
                // Raises the change on every assignment, even when the value is the same.
                this._isHighlighted = value;
                RaisePropertyChanged(nameof(IsHighlighted));
            }           
        }
        //-------------------------------------------------------------------------------------------------------

        /// <summary>
        /// Splits the segment in half. 
        /// </summary>
        public void Split()
        {
            // Midpoint split; GetMidPoint decides whether the midpoint is measured along the curve
            // or along the chord.
            Split(UVSegmentSplitDefinition.CreateMidPointSplit());
        }

        public bool SplitAtU(LengthParameter u)
        {
            return Split(UVSegmentSplitDefinition.CreateUAxisSplit(u));
        }

        public bool SplitAtV(LengthParameter v)
        {
            return Split(UVSegmentSplitDefinition.CreateVAxisSplit(v));
        }

        public bool SplitAtU(LengthParameter u, out UVNode node)
        {
            return Split(UVSegmentSplitDefinition.CreateUAxisSplit(u), out node);
        }

        public bool SplitAtV(LengthParameter v, out UVNode node)
        {
            return Split(UVSegmentSplitDefinition.CreateVAxisSplit(v), out node);
        }

        /// <summary>
        /// The snap flag is passed on to the split definition and is not read in this class.
        /// </summary>
        public bool SplitAtSegment(UVSegment segment, bool snap = true)
        {
            return Split(UVSegmentSplitDefinition.CreateSegmentSplit(segment, snap));
        }

        public bool SplitAtSegment(UVSegment segment, bool snap, out UVNode node)
        {
            return Split(UVSegmentSplitDefinition.CreateSegmentSplit(segment, snap), out node);
        }

        /// <summary>
        /// Splits against a temporary segment; IsSplitMethodSupported records no script command for
        /// this kind.
        /// </summary>
        internal bool SplitAtTempSegment(TempUVSegment segment, out UVNode node)
        {
            return Split(UVSegmentSplitDefinition.CreateTempSegmentSplit(segment), out node);
        }

        public bool SplitAtPanel(GeneralPanel3DBase panel)
        {
            return Split(UVSegmentSplitDefinition.CreatePanelSplit(panel, true));
        }

        public bool SplitAtPanel(GeneralPanel3DBase panel, out UVNode node)
        {
            return Split(UVSegmentSplitDefinition.CreatePanelSplit(panel, true), out node);
        }

        /// <summary>
        /// Runs the split and discards the inserted node.
        /// </summary>
        private bool Split(UVSegmentSplitDefinition splitDef)
        {
            UVNode node;
            return Split(splitDef, out node);
        }

        private bool Split(UVSegmentSplitDefinition splitDef, out UVNode nodeAtSplit)
        {
            // Stays null unless the parent panel reports an inserted node.
            nodeAtSplit = null;

            try
            {
                // Besides rejecting unknown definitions, this produces the script text used in the
                // undo label.
                if (!IsSplitMethodSupported(splitDef, out var command))
                    return false;

                bool didSplit = false;

                // The undo label is ScriptableName followed by the command text; for a
                // temp-segment split the command is null, so the label is just ScriptableName.
                using (new SuspendDataFlowServiceScope(false, false))
                using (var undoScope = BeginUndoScope(ScriptableName + command))
                {
                    // Null when any panel's segment cannot be split, in which case no node is
                    // inserted anywhere.
                    Dictionary<GeneralPanel, UVSegmentIntersectionPoint> splitPoints = FindSplitPoints(splitDef);

                    if (splitPoints != null && splitPoints.Any())
                    {
                        didSplit = ParentPanel.InsertNode(this, splitDef, splitPoints, out nodeAtSplit);
                    }

                    // An undo scope left uncompleted covers the case where the panel declined the
                    // insert.
                    if (didSplit)
                    {
                        undoScope.Complete();
                    }
                }

                if (didSplit)
                {
                    // Published only after a successful split and after both scopes are gone, so
                    // the data flow is no longer suspended.
                    PublishModelModified();
                }

                return didSplit;                
            }
            catch (Exception e)
            {
                LogService.Error("Error splitting UVSegment" + e.Message, true, false);                

                Console.WriteLine("Splitting of segment failed");
            }

            return false;
        }

        /// <summary>
        /// Builds the call text that would reproduce the split in a script. It returns false only
        /// for an unrecognised definition.
        /// </summary>
        private static bool IsSplitMethodSupported(UVSegmentSplitDefinition splitDef, out string command)
        {
            command = null;

            if (splitDef.IsMidpointType())
            {
                command = ".Split();";
            }
            else if (splitDef.IsUAxisType(out var u))
            {
                // For a U expression of "2.5" the text is .SplitAtU(new LengthParameter("2.5"));.
                command = ".SplitAtU(new LengthParameter(\"" + u.Expression + "\"));";
            }
            else if (splitDef.IsVAxisType(out var v))
            {
                command = ".SplitAtV(new LengthParameter(\"" + v.Expression + "\"));";
            }
            else if (splitDef.IsSegmentType(out var segment))
            {
                command = ".SplitAtSegment(" + segment.ScriptableName + "));";
            }
            else if (splitDef.IsPanelType(out var panel))
            {
                command = ".SplitAtPanel(" + panel.ScriptableName + "));";
            }
            else if (splitDef.IsTempSegmentType(out _))
            {
                // Not meant for scripting.
            }
            else
            {
                Console.WriteLine("Split method undefined.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// All or nothing: one intersection point per panel, keyed by panel, for this segment and
        /// every counterpart. A single miss makes the whole result null.
        /// </summary>
        private Dictionary<GeneralPanel, UVSegmentIntersectionPoint> GetSplitPoints(UVSegmentSplitDefinition splitDef)
        {
            var ret = new Dictionary<GeneralPanel, UVSegmentIntersectionPoint>();

            var intersection = GetSplitPoint(splitDef);

            if (intersection == null)
                return null;

            // Dictionary.Add throws if the same panel key appears twice.
            ret.Add(this.ParentPanel, intersection);

            foreach (var otherSegment in OtherSegments)
            {
                intersection = otherSegment.GetSplitPoint(splitDef);

                if (intersection == null)
                    return null;


                ret.Add(otherSegment.ParentPanel, intersection);
            }

            return ret;
        }

        private UVSegmentIntersectionPoint GetSplitPoint(UVSegmentSplitDefinition splitDef)
        {
            // When a branch's type matches but its guard fails (for example a U split on a
            // straight segment lying at constant U), no later branch matches either, so the result
            // is null.
            if (splitDef.IsMidpointType())
            {
                return UVSegmentIntersectionPoint.Create(GetMidPoint(), this);
            }
            else if (splitDef.IsUAxisType(out var u) && !IsSegmentConstantInU())
            {
                return UVSegmentIntersectionPoint.Create(IntersectU(u), this, u.Expression, null);
            }
            else if (splitDef.IsVAxisType(out var v) && !IsSegmentConstantInV())
            {
                return UVSegmentIntersectionPoint.Create(IntersectV(v), this, null, v.Expression);
            }
            else if (splitDef.IsSegmentType(out var segment) && !IsSegmentOverlappingWith(segment))
            {
                // The intersecting segment is passed along with its index in its own panel, which
                // later selects the counterpart on a panel in the same plane.
                return UVSegmentIntersectionPoint.Create(IntersectSegment(segment.ParentPanel, segment.ParentPanel.UVSegments.IndexOf(segment)), this, intersectingSegment: segment);

            }
            else if (splitDef.IsPanelType(out var panel))
            {
                return UVSegmentIntersectionPoint.Create(IntersectPanel(panel), this, intersectingPanel: panel);
            }
            else if (splitDef.IsTempSegmentType(out var tempSegment))
            {
                return UVSegmentIntersectionPoint.Create(Intersect(tempSegment), this, intersectingSegment: tempSegment);
            }

            return null;
        }

        /// <summary>
        /// Only straight segments can count as constant in U. The node X value is compared as the U
        /// coordinate within Snap1D.
        /// </summary>
        private bool IsSegmentConstantInU()
        {
            if (IsStraight.Value)
            {
                return Math.Abs(StartNode.Value.X - EndNode.Value.X) < Tolerance.Snap1D;
            }
            return false;
        }

        private bool IsSegmentConstantInV()
        {
            // Same test as for U, using the node Y value as the V coordinate.
            if (IsStraight.Value)
            {
                return Math.Abs(StartNode.Value.Y - EndNode.Value.Y) < Tolerance.Snap1D;
            }
            return false;
        }

        internal bool IsSegmentConstantOnUParameter(out string uExpression)
        {
            // True only when the segment is constant in U, the start node's U position is not a
            // simple expression, and both nodes carry exactly the same U expression text.
            if (IsSegmentConstantInU() && !StartNode.Value.UPos.HasSimpleExpression() && StartNode.Value.UPos.Expression == EndNode.Value.UPos.Expression)
            {
                uExpression = StartNode.Value.UPos.Expression;
                return true;
            }
            uExpression = null;
            return false;
        }

        internal bool IsSegmentConstantOnVParameter(out string vExpression)
        {
            if (IsSegmentConstantInV() && !StartNode.Value.VPos.HasSimpleExpression() && StartNode.Value.VPos.Expression == EndNode.Value.VPos.Expression)
            {
                vExpression = StartNode.Value.VPos.Expression;
                return true;
            }
            vExpression = null;
            return false;
        }

        //-------------------------------------------------------------------------------------------------------

        /// <summary>
        /// Checks if two segments are at the same location on the panel/plane and if the this segment is overlapping the other segment
        /// </summary>
        /// <param name="otherSegment"></param>
        /// <returns></returns>
        private bool IsSegmentOverlappingWith(UVSegment otherSegment)
        {
            bool needsSplitting;
            return IsSegmentOverlappingWith(otherSegment, out needsSplitting);
        }

        // ---------------------------------------------------------------------------------------

        /// <summary>
        /// Checks if two segments are at the same location on the panel/plane and if the this segment is overlapping the other segment
        /// </summary>
        /// <param name="otherSegment"></param>
        /// <returns></returns>
        private bool IsSegmentOverlappingWith(UVSegment otherSegment, out bool needsSplitting)
        {
            //assuming that the segments are made of the same number of panels
            needsSplitting = false;

            // The comparison is positional: both segments need the same number of counterparts,
            // and counterpart i of each must lie on the same plane value within Snap1D.
            if (OtherSegments.Count != otherSegment.OtherSegments.Count)
                return false;

            //check if the panels are at the same location
            for (int i = 0; i < OtherSegments.Count; i++)
            {
                if (Math.Abs(OtherSegments[i].ParentPanel.LocationPlaneValue.ValueInMeter - otherSegment.OtherSegments[i].ParentPanel.LocationPlaneValue.ValueInMeter) > Tolerance.Snap1D)
                    return false;
            }

            // check if the segments are overlapping
            if (this.IsStraight.Value && otherSegment.IsStraight.Value)
            {
                // Matching start-to-start and end-to-end within the squared snap tolerance means
                // the segments coincide, and needsSplitting stays false.
                if (StartNode.Value.CurvePoint.DistanceToSquared(otherSegment.StartNode.Value.CurvePoint) < Tolerance.SnapSquared)
                    if (EndNode.Value.CurvePoint.DistanceToSquared(otherSegment.EndNode.Value.CurvePoint) < Tolerance.SnapSquared)
                        return true;
            }

            // if the segments are crossing or if one segment is completely overlapping the other a split of the current segment is needed
            // in order to add the required segments (in the grid, on the model)
            if (this.IsStraight.Value && otherSegment.IsStraight.Value)
            {
                // Both ends of this segment lie on the other one, so this one is contained in it
                // and needs no split.
                if (Poly3D.IsPointOnLineSegment(this.GetStartCurvePoint().Point3D, otherSegment.GetStartCurvePoint().Point3D, otherSegment.GetEndCurvePoint().Point3D, Tolerance.Snap)
                    && Poly3D.IsPointOnLineSegment(this.GetEndCurvePoint().Point3D, otherSegment.GetStartCurvePoint().Point3D, otherSegment.GetEndCurvePoint().Point3D, Tolerance.Snap))
                    return true;

                // Both ends of the other segment lie on this one, so this segment must be split at
                // those points.
                if (Poly3D.IsPointOnLineSegment(otherSegment.GetStartCurvePoint().Point3D, this.GetStartCurvePoint().Point3D, this.GetEndCurvePoint().Point3D, Tolerance.Snap)
                    && Poly3D.IsPointOnLineSegment(otherSegment.GetEndCurvePoint().Point3D, this.GetStartCurvePoint().Point3D, this.GetEndCurvePoint().Point3D, Tolerance.Snap))
                {
                    needsSplitting = true;
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Checks the segments of the other surface-connected panels in the same part. The first
        /// overlap found returns true, and the split dictionaries are filled only when this segment
        /// contains that other segment.
        /// </summary>
        public bool IsSegmentOverlappingOtherSegments(out Dictionary<GeneralPanel, UVNode> splitStart, out Dictionary<GeneralPanel, UVNode> splitEnd)
        {
            splitStart = null;
            splitEnd = null;

            // Null when there is no 3D panel or parent part, which is reported as no overlap.
            List<UVSegment> segmentsOnOtherPanels = ParentPanel3D?.ParentPart?.GetDescendantsOfTypeGeneralPanelConnectedToSurface().Where(gp => gp != ParentPanel).SelectMany(gp => gp.UVSegments).ToList();

            if (segmentsOnOtherPanels == null)
                return false;

            foreach (var otherSegment in segmentsOnOtherPanels)
            {
                bool needsSplitting;
                if (IsSegmentOverlappingWith(otherSegment, out needsSplitting))
                {
                    // Squared distances from this start to the other segment's two ends decide
                    // which end of the other segment is met first along this one.
                    double startDistance = (otherSegment.GetStartCurvePoint().Point3D - GetStartCurvePoint().Point3D).LengthSquared;
                    double endDistance = (otherSegment.GetEndCurvePoint().Point3D - GetStartCurvePoint().Point3D).LengthSquared;
                    // For this segment from 0 to 10 on a line and another from 8 to 3:
                    // startDistance = 64 and endDistance = 9. This takes the else branch, so
                    // splitStart uses the other's end node (at 3) and splitEnd its start node (at
                    // 8).
                    if (needsSplitting && startDistance < endDistance)
                    {
                        // An end that already coincides (squared distance within Snap1D) needs no
                        // split, so its dictionary stays null.
                        if (Math.Abs(startDistance) > Tolerance.Snap1D)
                        {
                            // Each dictionary maps this panel and every counterpart panel to the
                            // matching node of the other segment's counterpart at the same
                            // position.
                            splitStart = new Dictionary<GeneralPanel, UVNode>() { { ParentPanel, otherSegment.StartNode.Value } };
                            for (int i = 0; i < OtherSegments.Count; i++)
                            {
                                splitStart.Add(OtherSegments[i].ParentPanel, otherSegment.OtherSegments[i].StartNode.Value);
                            }
                        }

                        if (Math.Abs((otherSegment.GetEndCurvePoint().Point3D - GetEndCurvePoint().Point3D).LengthSquared) > Tolerance.Snap1D)
                        {
                            splitEnd = new Dictionary<GeneralPanel, UVNode>() { { ParentPanel, otherSegment.EndNode.Value } };
                            for (int i = 0; i < OtherSegments.Count; i++)
                            {
                                splitEnd.Add(OtherSegments[i].ParentPanel, otherSegment.OtherSegments[i].EndNode.Value);
                            }
                        }
                    }
                    else if (needsSplitting)
                    {
                        if (Math.Abs(endDistance) > Tolerance.Snap1D)
                        {
                            splitStart = new Dictionary<GeneralPanel, UVNode>() { { ParentPanel, otherSegment.EndNode.Value } };
                            for (int i = 0; i < OtherSegments.Count; i++)
                            {
                                splitStart.Add(OtherSegments[i].ParentPanel, otherSegment.OtherSegments[i].EndNode.Value);
                            }
                        }

                        if (Math.Abs((otherSegment.GetStartCurvePoint().Point3D - GetEndCurvePoint().Point3D).LengthSquared) > Tolerance.Snap1D)
                        {
                            splitEnd = new Dictionary<GeneralPanel, UVNode>() { { ParentPanel, otherSegment.StartNode.Value } };
                            for (int i = 0; i < OtherSegments.Count; i++)
                            {
                                splitEnd.Add(OtherSegments[i].ParentPanel, otherSegment.OtherSegments[i].StartNode.Value);
                            }
                        }
                    }

                    return true;
                }
            }

            return false;
        }
        // ---------------------------------------------------------------------------------------

        public UVSegment()
        {
            // Both constructors run Init, so every instance has its radius and event handlers set
            // up.
            Init();
        }

        public UVSegment(CompositeConcept parent, string name) : base(parent, name)
        {
            Init();
        }
        private void Init()
        {
            // Runs inside an initialization scope. Reading the parameters here creates their
            // relational properties, which is what makes the direct field reads in the GUI getters
            // work.
            using (new InitializationScope(false, false))
            {
                // Starts with no round radius.
                Radius.ValueInMeter = 0;
                this.IsWaterTight.PropertyChanged += OnWaterTightChanged;
                this.FunctionType.PropertyChanged += OnFunctionTypeChanged;
                this.FunctionTypeLevel2.PropertyChanged += OnFunctionTypeLevel2Changed;
            }
        }

        /// <summary>
        /// Relays the parameter change and also refreshes Text, which can depend on the panel's
        /// watertight string.
        /// </summary>
        private void OnWaterTightChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            RaisePropertyChanged("IsWaterTight");
            RaisePropertyChanged("Text");
        }

        private void OnFunctionTypeChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            RaisePropertyChanged("FunctionType");
            RaisePropertyChanged("Text");
        }

        private void OnFunctionTypeLevel2Changed(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            RaisePropertyChanged("FunctionTypeLevel2");
            RaisePropertyChanged("Text");
        }

        /// <summary>
        /// Only IsStraight and UseAlternativeRoundCentre are added as data-flow references here, on
        /// top of the base relations.
        /// </summary>
        public override void UpdateDataFlowRelations()
        {
            base.UpdateDataFlowRelations();

            this.AddReference(this.IsStraight);
            this.AddReference(this.UseAlternativeRoundCentre);
        }

        /// <summary>
        /// Copies the current parameter values into GeometrySegment. Both node references must hold
        /// values. Without an explicit plane, the parent panel's plane is used, or Undefined when
        /// there is no panel.
        /// </summary>
        public void SetProperties(EnumProjection locationPlane = EnumProjection.Undefined)
        {
            if (locationPlane == EnumProjection.Undefined)
            {
                locationPlane = ParentPanel?.LocationPlane ?? EnumProjection.Undefined;
            }

            GeometrySegment.Start = StartNode.Value.CurvePoint;
            GeometrySegment.End = EndNode.Value.CurvePoint;
            GeometrySegment.RoundRadius = Radius.ValueInMeter;
            GeometrySegment.IsStraight = this.IsStraight.Value;
            GeometrySegment.UseAlternativeRoundCentre = this.UseAlternativeRoundCentre.Value;
            GeometrySegment.FunctionType = FunctionType.Value;
            GeometrySegment.FunctionTypeLevel2 = FunctionTypeLevel2.Value;
            GeometrySegment.IsWaterTight = IsWaterTight.Value;
            // The angle conditions are set after the endpoints and shape flags have been assigned.
            GeometrySegment.SetAngleConditionsAtStartAndEnd(locationPlane);
        }

        public override void PerformAction(IDataFlowSource[] sourceArray)
        {
            // Nothing to do on a SegmentSource
        }

        /// <summary>
        /// Copies the parameters from another segment without publishing, then refreshes the
        /// geometry copy.
        /// </summary>
        public void CopyFrom(UVSegment originalSegment, TransformationInfo transInfo)
        {
            using (new SuspendDataFlowServiceScope(false, false))
            {
                // Straight flag, watertight flag and radius are copied as expressions, which keeps
                // them parametric. The enums and the round-centre flag are copied as values.
                IsStraight.Expression = originalSegment.IsStraight.Expression;
                IsWaterTight.Expression = originalSegment.IsWaterTight.Expression;
                FunctionType.Value = originalSegment.FunctionType.Value;
                FunctionTypeLevel2.Value = originalSegment.FunctionTypeLevel2.Value;
                Radius.Expression = originalSegment.Radius.Expression;
                UseAlternativeRoundCentre.Value = originalSegment.UseAlternativeRoundCentre.Value;

                var panel = this.GetParent() as GeneralPanel;

                // The curve was mirrored -> a change in circle centre should be done as a workaround
                if (panel != null && transInfo != null &&
                    transInfo.Modification == EnumTransformationType.Reflection &&
                    panel.LocationPlane != transInfo.Axis.ToEnumProjection())
                {
                    UseAlternativeRoundCentre.Value = !UseAlternativeRoundCentre.Value;
                }

                SetProperties();
            }
        }

        /// <summary>
        /// Returns the midpoint of the segment, measured along the panel curve where possible
        /// </summary>
        /// <returns></returns>
        public Point3D? GetMidPoint()
        {
            GeneralPanel panel = this.ParentPanel;
            // Curved or radiused segments whose two nodes lie on the panel curve get the curve
            // point halfway in arc length. With arc lengths 2.0 and 6.0 that is the point at 4.0.
            // Everything else gets the chord midpoint.
            if ((!IsStraight.Value || Radius.ValueInMeter > 0) && panel.Curve.IsCurvePointOnCurve(StartNode.Value.CurvePoint, Tolerance.Snap) && panel.Curve.IsCurvePointOnCurve(EndNode.Value.CurvePoint, Tolerance.Snap))
            {
                double startArc = panel.Curve.GetArcLengthAtPoint(StartNode.Value.CurvePoint.Point3D);
                double endArc = panel.Curve.GetArcLengthAtPoint(EndNode.Value.CurvePoint.Point3D);
                return panel.Curve.GetPointAtArcLength((endArc + startArc) / 2);
            }

            return StartNode.Value.CurvePoint.Point3D + (EndNode.Value.CurvePoint.Point3D - StartNode.Value.CurvePoint.Point3D) * 0.5;
        }

        private Dictionary<GeneralPanel, UVSegmentIntersectionPoint> FindSplitPoints(UVSegmentSplitDefinition splitDef)
        {
            return this.GetSplitPoints(splitDef);
        }

        internal Dictionary<GeneralPanel, UVSegmentIntersectionPoint> FindSplitPointsU(LengthParameter u)
        {
            return this.GetSplitPoints(UVSegmentSplitDefinition.CreateUAxisSplit(u));
        }

        internal Dictionary<GeneralPanel, UVSegmentIntersectionPoint> FindSplitPointsV(LengthParameter v)
        {
            return this.GetSplitPoints(UVSegmentSplitDefinition.CreateVAxisSplit(v));
        }

        public Point3D? IntersectU(LengthParameter u)
        {
            var panel = this.ParentPanel;
            // Intersects the panel curve with the plane where the panel's U axis equals u, looking
            // only between this segment's endpoints. The result is null when there is no panel, no
            // curve or no hit.
            var intersection = panel?.Curve?.IntersectAxis(panel.UAxis().ToEnumIntersectPlane(), u.ValueInMeter, StartNode.Value.CurvePoint.Point3D, EndNode.Value.CurvePoint.Point3D);
            return intersection?.Point3D;
        }

        public Point3D? IntersectV(LengthParameter v)
        {
            var panel = this.ParentPanel;
            var intersection = panel?.Curve?.IntersectAxis(panel.VAxis().ToEnumIntersectPlane(), v.ValueInMeter, StartNode.Value.CurvePoint.Point3D, EndNode.Value.CurvePoint.Point3D);
            return intersection?.Point3D;
        }

        public Point3D? IntersectAxis(double value, EnumCoordinate axis)
        {
            if (ParentPanel == null)
                return null;

            // An axis normal to the panel's plane cannot cut the segment in-plane, so null is
            // returned.
            if (axis == ParentPanel.LocationPlane.ToEnumCoordinate())
                return null;

            // A raw value is wrapped as a LengthParameter and routed to the U or V intersection,
            // depending on which panel axis it matches.
            if (ParentPanel.UAxis() == axis)
                return IntersectU(new LengthParameter(value));

            if (ParentPanel.VAxis() == axis)
                return IntersectV(new LengthParameter(value));

            return null;
        }
        
        private Point3D? IntersectSegment(GeneralPanel intersectingPanel, int segmentIndex)
        {
            return this.IntersectPanel(intersectingPanel.NodeSurface, segmentIndex);
        }

        internal Point3D? IntersectSegment(UVSegment segment)
        {
            return this.IntersectPanel(segment.ParentPanel3D, segment.ParentPanel.UVSegments.IndexOf(segment));
        }

        private Point3D? Intersect(TempUVSegment tempSeg)
        {
            var parentPanel = this.ParentPanel;
            // The temp segment itself is used when it lies in this panel's plane at the same
            // position. Otherwise the first matching one of its other temp segments is used.
            if (tempSeg.LocationPlane == parentPanel.LocationPlane && 
                Math.Abs(tempSeg.LocationPlaneValue - parentPanel.LocationPlaneValue.ValueInMeter) < Tolerance.Snap1D)
            {
                return this.IntersectTempSegment(tempSeg);
            }

            foreach (var otherTemp in tempSeg.OtherTempSegments)
            {
                if (otherTemp.LocationPlane == parentPanel.LocationPlane &&
                    Math.Abs(otherTemp.LocationPlaneValue - parentPanel.LocationPlaneValue.ValueInMeter) < Tolerance.Snap1D)
                {
                    return this.IntersectTempSegment(otherTemp);
                }
            }

            return null;
        }

        private Point3D? IntersectPanel(GeneralPanel3DBase intersectingPanel)
        {
            return this.IntersectPanel(intersectingPanel, -1);
        }

        /// <summary>
        /// Picks the first panel of the 3D panel that lies in the same plane at the same position
        /// as this one, then intersects with it; null when none matches.
        /// </summary>
        private Point3D? IntersectPanel(GeneralPanel3DBase intersectingPanel, int segmentIndex)
        {
            var panel =  this.ParentPanel;
            foreach (GeneralPanel p in intersectingPanel.GeneralPanels)
            {
                if (p.LocationPlane == panel.LocationPlane && Math.Abs(p.LocationPlaneValue.ValueInMeter - panel.LocationPlaneValue.ValueInMeter) < Tolerance.Snap1D)
                {
                    return this.IntersectPanel(p, segmentIndex);
                }
            }
            return null;
        }

        private Point3D? IntersectPanel(GeneralPanel panel, CurvePoint start = null, CurvePoint end = null)
        {
            // Intersects this panel's curve between this segment's endpoints with the other
            // panel's curve, optionally limited to the start to end range, and returns the first
            // point found.
            List<CurvePoint> inter = this.ParentPanel.Curve.IntersectCurveCurve(panel.Curve, GetStartCurvePoint(), GetEndCurvePoint(), start, end, 1, 1, Tolerance.Snap);
            if (inter == null || inter.Count == 0)
            {
                return null;
            }
            return inter[0].Point3D;
        }

        private Point3D? IntersectTempSegment(TempUVSegment tempSeg)
        {
            List<CurvePoint> inter = ParentPanel?.Curve?.IntersectCurveCurve(tempSeg.Curve, GetStartCurvePoint(), GetEndCurvePoint(), tempSeg.Start, tempSeg.End, 1, 1, Tolerance.Snap);
            if (inter == null || inter.Count == 0)
            {
                return null;
            }
            return inter[0].Point3D;
        }
        
        /// <summary>
        /// The first curve whose plane value lies within Tolerance.Default of this panel's decides
        /// the result. Later curves are not tried even when that curve gives no intersection.
        /// </summary>
        internal Point3D? IntersectCurve(List<Curve> curves, CurvePoint start = null, CurvePoint end = null)
        {
            foreach (var curve in curves)
            {
                var curveTuple = curve.GetCoordinatePlaneFromLocation();

                if (Math.Abs(this.ParentPanel.LocationPlaneValue.ValueInMeter - curveTuple.Item2) >= Tolerance.Default)
                    continue;

                var inter = this.ParentPanel.Curve.IntersectCurveCurve(curve, this.GetStartCurvePoint(), this.GetEndCurvePoint(), start, end, 1, 1, Tolerance.Snap);
                if (inter == null || inter.Count == 0)
                {
                    return null;
                }

                return inter.First().Point3D;
            }

            return null;
        }

        private Point3D? IntersectPanel(GeneralPanel panel, int segmentIndex)
        {
            // An index of -1 (a whole-panel split) or any out-of-range index intersects with the
            // whole curve of the other panel.
            if (segmentIndex < 0 || segmentIndex >= panel.UVSegments.Count)
            {
                return IntersectPanel(panel);
            }
            UVSegment otherSegment = panel.UVSegments[segmentIndex];
            // Overlapping segments have no single crossing point, so null is returned and the
            // split is skipped.
            if (this.IsSegmentOverlappingWith(otherSegment))
            {
                return null;
            }

            return IntersectPanel(panel, otherSegment.GetStartCurvePoint(), otherSegment.GetEndCurvePoint());
        }

        internal CurvePoint GetStartCurvePoint()
        {
            // Null when no start node is referenced, instead of throwing.
            if (!StartNode.HasValue)
                return null;

            return StartNode.Value.CurvePoint;
        }

        internal CurvePoint GetEndCurvePoint()
        {
            if (!EndNode.HasValue)
                return null;

            return EndNode.Value.CurvePoint;
        }

        public List<GeneralPanel3DBase> GetPossibleSplitPanels()
        {
            List<GeneralPanel3DBase> intersectingPanels = new List<GeneralPanel3DBase>();

            // The box only spans the two endpoints, not any bulge of a curved segment.
            BoundingBox bBox = this.BoundingBox;

            foreach (GeneralPanel3DBase panel in this.ParentPanel.ParentPart.GetDescendantsOfTypeGeneralPanel3DBase())
            {
                // The segment's own 3D panel is skipped. Other panels qualify when their boxes
                // overlap or touch this one, using 0.5 as the margin.
                if (panel != this.ParentPanel3D && bBox.IsOverlappingOrTouching(panel.GetBoundingBox(EnumSurfaceFunctionType.UNDEFINED), 0.5))
                {
                    intersectingPanels.Add(panel);
                }
            }
            return intersectingPanels;
        }

        public bool CanBeDeleted(out string errorMessage)
        {
            // Without a part the segment is treated as detached and deletion is refused with a
            // message. Otherwise the part decides for this one segment.
            GeometryPartConceptModel part = this.ParentPanel?.ParentPart;
            if (part == null)
            {
                errorMessage = "Segment not connected to the model. Please refresh the 2D view and try again.";
                return false;
            }
            return part.CanDeleteSegments(this.ParentPanel, new List<UVSegment>() { this }, out errorMessage);
        }

        public BoundingBox BoundingBox
        {
            get
            {
                BoundingBox bbox = new BoundingBox();
                bbox.Reset();
                Point3D start = StartNode.Value.CurvePoint.Point3D;
                bbox.Update(start.X, start.Y, start.Z);
                Point3D end = EndNode.Value.CurvePoint.Point3D;
                bbox.Update(end.X, end.Y, end.Z);
                return bbox;
            }
        }

        public BoundingBox BoundingBoxSegmentFace
        {
            get
            {
                // When there are counterparts, the face box is the union of this segment's box and
                // theirs.
                if (OtherSegments.Any())
                {
                    var bb = this.BoundingBox;
                    foreach (var otherSegment in OtherSegments)
                    {
                        bb.Update(otherSegment.BoundingBox);
                    }

                    return bb;
                }

                // Without counterparts, the surface face at this segment's index is used when it
                // exists, otherwise the endpoint box.
                var index = this.ParentPanel.UVSegments.IndexOf(this);

                if (this.ParentPanel3D.Surface.Faces.Count > index)
                {
                    return this.ParentPanel3D.Surface.Faces[index].BoundingBox;
                }

                return this.BoundingBox;
            }
        }

        public override string ToString()
        {
            return "UVSegment: " + StartNode.Value?.ToString() + " -> " + EndNode.Value?.ToString();
        }

        public double Length()
        {
            // Straight segments use the chord. Anything else, including radiused segments, uses
            // the arc length along the panel curve between the endpoints.
            if (this.IsStraight.Value)
            {
                return SegmentStraightLength();
            }

            return this.ParentPanel.Curve.GetArcLengthBetweenPoints(this.StartNode.Value.CurvePoint.Point3D, this.EndNode.Value.CurvePoint.Point3D);
        }

        /// <summary>
        /// Checks if a chain of segments forms a circle arc
        /// </summary>
        /// <param name="panel"> The panel witht the chain of segments</param>
        /// <param name="segments">The segments in the chain in ascending order</param>
        /// <param name="radius">The calculated radius if the segments can be modelled as a circle arc</param>
        /// <param name="segmentsStartIndex"> Index of the first segment in the chain, in the panel's UV segment collection</param>
        /// <param name="segmentsEndIndex">Index of the las segment in the chain, in the panel's UV segment collection</param>
        /// <returns></returns>
        public static bool CanBeModelledAsCircleArc(GeneralPanel panel, List<UVSegment> segments, out LengthParameter radius, out int segmentsStartIndex, out int segmentsEndIndex)
        {
            radius = null;
            segmentsStartIndex = int.MaxValue;
            segmentsEndIndex = int.MinValue;
            
            // A chain needs at least two segments.
            if (segments == null || segments.Count <= 1)
            {
                return false;
            }

            if (segments.Any(s => s.ParentPanel != panel))
            {
                return false;
            }

            // Only spline segments (neither straight nor radiused) can be merged into an arc.
            if (segments.Any(s => s.IsStraight.Value || s.Radius.ValueInMeter > 0))
            {
                return false;
            }

            GetMinAndMaxIndexOfSegments(panel, segments, out segmentsStartIndex, out segmentsEndIndex);

            // The selection must be contiguous: indices 3, 4 and 5 span 2, which is within count −
            // 1 = 2, while 3 and 5 span 2, which exceeds 1.
            if (segmentsEndIndex - segmentsStartIndex > segments.Count - 1)
                return false;

            var startPoint = panel.UVSegments[segmentsStartIndex].GetStartCurvePoint();
            var endPoint = panel.UVSegments[segmentsEndIndex].GetEndCurvePoint();

            Point3D center;
            // The centre comes from the curve normals at the chain's two outer endpoints.
            if (TryGetPotentialCircleCentre(panel.Curve, startPoint, endPoint, out center))
            {
                List<UVNode> nodesInArc = new List<UVNode> {panel.UVSegments[segmentsStartIndex].StartNode.Value};

                double standardRadius = startPoint.DistanceTo(center);
                double radiusAlt = endPoint.DistanceTo(center);

                // The two endpoints must lie within 0.001 of the same distance from the centre.
                if (Math.Abs(standardRadius - radiusAlt) > 0.001)
                {
                    return false;
                }

                for (int j = segmentsStartIndex + 1; j <= segmentsEndIndex; j++)
                {
                    var node = panel.UVSegments[j].StartNode.Value;
                    var radiusToStart = panel.UVSegments[j].GetStartCurvePoint().DistanceTo(center);

                    // Interior nodes linked by master/slave must lie within 0.001 of the radius
                    // and are kept as arc nodes. Unlinked nodes only need to lie within 0.07 and
                    // are left out of the radius check below.
                    if (node.MasterNode.HasValue || node.GetSlaves().Any())
                    {
                        if (Math.Abs(radiusToStart - standardRadius) > 0.001)
                        {
                            return false;
                        }
                        nodesInArc.Add(node);
                    }
                    else
                    {
                        if (Math.Abs(radiusToStart - standardRadius) > 0.07)
                        {
                            return false;
                        }
                    }
                }

                nodesInArc.Add(panel.UVSegments[segmentsEndIndex].EndNode.Value);

                // The start-based radius is tried first; if any kept pair fails the minimum-radius
                // rule, the end-based radius is tried.
                radius = new LengthParameter(standardRadius);
                var radiusOk = true;

                for (int i = 0; i < nodesInArc.Count - 1; i++)
                {
                    var start = nodesInArc[i];
                    var end = nodesInArc[i + 1];

                    // Each consecutive pair of kept nodes must allow the radius, so no span
                    // between them exceeds a quarter circle.
                    if (!IsRadiusValid(start, end, radius.Expression))
                    {
                        radiusOk = false;
                        break;
                    }
                }

                if (radiusOk)
                    return true;

                radius = new LengthParameter(radiusAlt);

                for (int i = 0; i < nodesInArc.Count - 1; i++)
                {
                    var start = nodesInArc[i];
                    var end = nodesInArc[i + 1];

                    if (!IsRadiusValid(start, end, radius.Expression))
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        private static void GetMinAndMaxIndexOfSegments(GeneralPanel panel, List<UVSegment> segments, out int segmentsStartIndex, out int segmentsEndIndex)
        {
            // With out-of-order selections the smallest and largest panel indices still bound the
            // chain.
            segmentsStartIndex = int.MaxValue;
            segmentsEndIndex = int.MinValue;

            foreach (var selected in segments)
            {
                int index = panel.UVSegments.IndexOf(selected);
                if (index < segmentsStartIndex)
                {
                    segmentsStartIndex = index;
                }

                if (index > segmentsEndIndex)
                {
                    segmentsEndIndex = index;
                }
            }
        }

        private static bool TryGetPotentialCircleCentre(Curve curve, CurvePoint startPoint, CurvePoint endPoint, out Point3D centre)
        {
            centre = new Point3D();

            var dirStart = curve.GetDirectionVector(startPoint.Point3D);
            var dirEnd = curve.GetDirectionVector(endPoint.Point3D);

            // Tangent directions more than 90.001 apart are rejected, in line with the
            // quarter-circle limit on a radius.
            if (Vector3D.AngleBetween(dirStart, dirEnd) > 90.001)
                return false;

            var start = startPoint.Point3D;
            var end = endPoint.Point3D;

            // (0, −dz, dy) is the tangent turned 90° within the YZ plane. For a tangent (0, 1, 0)
            // this gives (0, 0, 1).
            Vector3D transformedStart = new Vector3D(0, -dirStart.Z, dirStart.Y);
            Vector3D transformedEnd = new Vector3D(0, -dirEnd.Z, dirEnd.Y);

            Point3D p0 = start + transformedStart;
            Point3D p1 = end + transformedEnd;

            Point3D possibleCentre = default;
            // Each normal line keeps its endpoint's X, so the centre is found in a constant-X
            // plane as the point where the two normal lines meet within Tolerance.Snap.
            if (Poly3D.IntersectTwoInfiniteLines(start, new Point3D(start.X, p0.Y, p0.Z), end, new Point3D(end.X, p1.Y, p1.Z), Tolerance.Snap, out possibleCentre))
            {
                centre = possibleCentre;
                return true;
            }

            return false;
        }
    }
}
