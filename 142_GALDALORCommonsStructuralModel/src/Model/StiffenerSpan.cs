/*
 * Models one span of a stiffener as two end points, optional references to the objects at each
 * end, spacing values and a keyed list of user overrides. Geometry queries such as chord length,
 * extended end points, midpoint, straightness and web direction read the parent stiffener's curve,
 * and fall back to matching spans on other stiffeners of the same panel. Each User* property reads
 * and writes the shared UserOverrides list, and GetSpacingAndSpanValues gives each override
 * precedence over the rule value computed from spacing and geometry. End connections are found
 * first by explicit reference, then by snapping to panel UV nodes or connection concepts near the
 * end points.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;

namespace GALDALOR.Commons.StructuralModel.Model
{
    /// <summary>
    /// A span is a child workspace object whose parent is expected to be a Stiffener;
    /// ParentStiffener, WebDirection, GlobalModelReference and the geometry helpers all go through
    /// that parent.
    /// </summary>
    public class StiffenerSpan : WorkspaceObject
    {
        /// <summary>
        /// Objects the span starts and ends at; kept as references so OnDeserialized can resolve
        /// them after loading, and used ahead of point snapping by StartConnectedObject and
        /// EndConnectedObject.
        /// </summary>
        private Reference<WorkspaceObject> _start;
        private Reference<WorkspaceObject> _end;
        private StiffenerEndFixity _endFixity;
        private Point3D _startPoint;
        private Point3D _endPoint;

        /// <summary>
        /// Backing store for every User* property: one entry per override key, present only while
        /// the override holds a non-null, non-zero value.
        /// </summary>
        public Collection<UserKeyValue> UserOverrides { get; } = new Collection<UserKeyValue>();
        /// <summary>
        /// Used as the web angle whenever UserWebAnglePlate has no stored override.
        /// </summary>
        public double WebAnglePlate { get; set; } = 90.0; //Defaults to 90 degrees

        public StiffenerSpan(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        public StiffenerSpan()
        {
        }

        public Reference<WorkspaceObject> Start
        {
            get { return _start; }
            set { SetReference(ref _start, value, () => Start); }
        }

        public Reference<WorkspaceObject> End
        {
            get { return _end; }
            set { SetReference(ref _end, value, () => End); }
        }

        public StiffenerEndFixity EndFixity
        {
            get { return _endFixity; }
            set
            {
                // UserSpacing is notified too, so anything bound to it refreshes when the end
                // fixity changes.
                SetValue(ref _endFixity, value, () => EndFixity);
                RaisePropertyChanged(() => UserSpacing);
            }
        }

        public bool IsSomethingUserDefined
        {
            get
            {
                // Becomes false again once every override has been set to null or 0, since
                // SetUserOverride removes the entry in that case.
                return UserOverrides.Count > 0;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public Reference<StiffenerSpan> GlobalModelReference
        {
            get
            {
                // Picks, among the spans of the parent's global-model stiffener, the one whose end
                // points lie nearest this span's; with no global stiffener the null-conditional
                // yields null, but a missing ParentStiffener would throw here.
                var globalStiffener = ParentStiffener.GlobalModelReference.Value;
                return globalStiffener?.Spans.GetObjectWithMinValue<StiffenerSpan>(DistanceSquaredToSpan);
            }
        }

        /// <summary>
        /// Each of this span's end points is matched to the nearer end of the other span, and the
        /// two squared distances are averaged, so direction does not matter. Example: this span
        /// (0,0,0)-(2,0,0) against (2,0,0)-(0,0,1) gives d1 = 1, d2 = 0, result 0.5.
        /// </summary>
        private double DistanceSquaredToSpan(StiffenerSpan otherSpan)
        {
            var d1 = Math.Min(StartPoint.DistanceToSquared(otherSpan.StartPoint), StartPoint.DistanceToSquared(otherSpan.EndPoint));
            var d2 = Math.Min(EndPoint.DistanceToSquared(otherSpan.StartPoint), EndPoint.DistanceToSquared(otherSpan.EndPoint));

            return (d1 + d2) / 2;
        }

        public Point3D StartPoint
        {
            get { return _startPoint; }
            set { SetValue(ref _startPoint, value, () => StartPoint); }
        }

        public Point3D EndPoint
        {
            get { return _endPoint; }
            set { SetValue(ref _endPoint, value, () => EndPoint); }
        }

        [System.Xml.Serialization.XmlIgnore]
        public Vector3D WebDirection
        {
            get { return ParentStiffener.GetStiffenerWebDirection(); }
        }

        /// <summary>
        /// Excluded from XML serialization, unlike SpacingUpper and SpacingLower.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double Spacing { get; set; }

        public double SpacingUpper { get; set; }
        public double SpacingLower { get; set; }
        /// <summary>
        /// Same scaling by 1000 as GetSpacingRuleValue, ignoring any UserSpacing override.
        /// </summary>
        public double SpacingInMillimeter => Spacing * 1000;

        public Stiffener ParentStiffener
        {
            // Null when the parent is not a Stiffener; most members below dereference this without
            // checking.
            get { return this.GetParent() as Stiffener; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public StiffenerSpanGroupSuggestionData stiffenerSpanGroupSuggestionData { get; set; }

        protected override void OnDeserialized()
        {
            // References stored by the serializer are re-resolved after loading so Start and End
            // point at the live objects again.
            ResolveReference(ref _end);
            ResolveReference(ref _start);
        }

        /// <summary>
        /// Get chord length of span
        /// </summary>
        public double GetChordLength()
        {
            // Straight-line distance between the end points, not the length along a curved
            // stiffener.
            return StartPoint.DistanceTo(EndPoint);
        }

        /// <summary>
        /// Get start point of extended span on Stiffener
        /// </summary>
        public Point3D GetStartPointOnStiffener()
        {
            // Only the first span of the stiffener is extended: if the curve's first point lies
            // farther than the snap tolerance from StartPoint, that curve point is returned, so
            // the first span covers any leading part of the stiffener before it. Every other case
            // returns StartPoint.
            var stiffener = ParentStiffener;
            if (stiffener != null && stiffener.Spans[0] == this)
            {
                var stiffenerCurve = stiffener.GetCurve();
                if (stiffenerCurve != null)
                {
                    if (stiffenerCurve.CurvePoints.Count > 0
                        && stiffenerCurve.CurvePoints[0].DistanceToSquared(StartPoint) > Tolerance.SnapSquared)
                    {
                        return (stiffenerCurve.CurvePoints[0] as CurvePoint).Point3D;
                    }
                }
            }
            
            return StartPoint;
        }

        /// <summary>
        /// Get start point of extended span on Stiffener
        /// </summary>
        public Point3D GetStartPointOnStiffener(out bool isOnSpanStart)
        {
            // Same rule as the overload above; isOnSpanStart is false only when the curve's first
            // point replaced StartPoint, which IsStraight uses to decide whether neighbouring
            // stiffeners must also be checked.
            var stiffener = ParentStiffener;
            if (stiffener != null && stiffener.Spans[0] == this)
            {
                var stiffenerCurve = stiffener.GetCurve();
                if (stiffenerCurve != null)
                {
                    if (stiffenerCurve.CurvePoints.Count > 0
                        && stiffenerCurve.CurvePoints[0].DistanceToSquared(StartPoint) > Tolerance.SnapSquared)
                    {
                        isOnSpanStart = false;
                        return (stiffenerCurve.CurvePoints[0] as CurvePoint).Point3D;
                    }
                }
            }

            isOnSpanStart = true;
            return StartPoint;
        }

        /// <summary>
        /// Get end point of extended span on Stiffener
        /// </summary>
        public Point3D GetEndPointOnStiffener()
        {
            // Mirror of the start case: only the last span is extended, to the curve's last point,
            // when that point lies beyond the snap tolerance from EndPoint.
            var stiffener = ParentStiffener;
            if (stiffener != null && stiffener.Spans[stiffener.Spans.Count - 1] == this)
            {
                var stiffenerCurve = stiffener.GetCurve();
                if (stiffenerCurve != null)
                {
                    if (stiffenerCurve.CurvePoints.Count > 0
                        && stiffenerCurve.CurvePoints[stiffenerCurve.CurvePoints.Count - 1].DistanceToSquared(EndPoint) > Tolerance.SnapSquared)
                    {
                        return (stiffenerCurve.CurvePoints[stiffenerCurve.CurvePoints.Count - 1] as CurvePoint).Point3D;
                    }
                }
                
            }

            return EndPoint;
        }

        /// <summary>
        /// Get end point of extended span on Stiffener
        /// </summary>
        public Point3D GetEndPointOnStiffener(out bool isOnSpanEnd)
        {
            // isOnSpanEnd is false only when the curve's last point was returned in place of
            // EndPoint.
            var stiffener = ParentStiffener;
            if (stiffener != null && stiffener.Spans[stiffener.Spans.Count - 1] == this)
            {
                var stiffenerCurve = stiffener.GetCurve();
                if (stiffenerCurve != null)
                {
                    if (stiffenerCurve.CurvePoints.Count > 0
                        && stiffenerCurve.CurvePoints[stiffenerCurve.CurvePoints.Count - 1].DistanceToSquared(EndPoint) > Tolerance.SnapSquared)
                    {
                        isOnSpanEnd = false;
                        return (stiffenerCurve.CurvePoints[stiffenerCurve.CurvePoints.Count - 1] as CurvePoint).Point3D;
                    }
                }

            }

            isOnSpanEnd = true;
            return EndPoint;
        }

        public void CopyFrom(StiffenerSpan originalSpan, TransformationInfo transInfo, ICopyMappings copyMap)
        {
            // End references are remapped to their copies when the map holds one, otherwise the
            // copy keeps pointing at the original objects; a null map keeps the originals.
            Start = copyMap?.GetCopy<WorkspaceObject>(originalSpan.Start.Value) ?? originalSpan.Start.Value;
            End = copyMap?.GetCopy<WorkspaceObject>(originalSpan.End.Value) ?? originalSpan.End.Value;
            // Points go through the transformation when one is given, so a mirrored or moved copy
            // keeps its geometry consistent with the copied stiffener.
            StartPoint = transInfo != null ? transInfo.TransformPoint(originalSpan.StartPoint) : originalSpan.StartPoint;
            EndPoint = transInfo != null ? transInfo.TransformPoint(originalSpan.EndPoint) : originalSpan.EndPoint;
            Spacing = originalSpan.Spacing;
            SpacingUpper = originalSpan.SpacingUpper;
            SpacingLower = originalSpan.SpacingLower;
            WebAnglePlate = originalSpan.WebAnglePlate;
            // Overrides are copied last through SetUserOverride, so each copied key replaces any
            // existing entry with the same key; keys the copy already has but the source lacks are
            // kept.
            CopyUserPropertiesFrom(originalSpan);
        }

        public void CopyUserPropertiesFrom(StiffenerSpan originalSpan)
        {
            // Each source override is added through SetUserOverride, which also raises the
            // structure-properties notification once per key.
            foreach (UserKeyValue keyValue in originalSpan.UserOverrides)
            {
                SetUserOverride(keyValue.Key, keyValue.Value);
            }
            // Written to the field rather than through EndFixity, so neither EndFixity nor
            // UserSpacing change notifications are raised by the copy.
            this._endFixity = originalSpan.EndFixity; //note, this is an internal value for the end as a whole, not split per span.
        }

        /// <summary>
        ///  Returns an snappable object referenced by the node if any are referenced from conceptual model path
        ///  </summary>
        private static object GetSnappableObjectAtNode(UVNode uvNode, Point3D point)
        {
            // The node counts only when its squared distance to the point is below Tolerance.Snap.
            // Lookup order: snap object in U, then V, then the master node's snappable ancestor if
            // it differs from this node's, then the first slave whose ancestor is a different
            // Stiffener.
            if (uvNode.CurvePoint.Point3D.DistanceToSquared(point) < Tolerance.Snap)
            {
                var snapObject = uvNode.GetSnapObjectU() ?? uvNode.GetSnapObjectV();
                if (snapObject != null) return snapObject;
                if (uvNode.MasterNode.HasValue)
                {
                    // The node might have a master node which is not part of the same stiffener.
                    if (uvNode.MasterNode.Value.SnappableAncestor != uvNode.SnappableAncestor)
                        return uvNode.MasterNode.Value.SnappableAncestor;
                }
                // The node might have slave nodes. (End nodes on other stiffeners in the same panel)
                foreach (var slave in uvNode.GetSlaves())
                {
                    // Only slaves on a Stiffener other than the node's own ancestor qualify, so
                    // the stiffener never reports itself as connected.
                    if (slave.SnappableAncestor is Stiffener s &&
                        slave.SnappableAncestor != uvNode.SnappableAncestor)
                        return slave.SnappableAncestor;
                }
            }
            return null;
        }
        public static object GetSnappableObjectAtPoint(Stiffener stiffener, Point3D point)
        {
            // Only stiffeners whose path is a GeneralUVPath can be resolved; the panel's first UV
            // node is tried before its last, and anything else yields null.
            if (stiffener.Path is GeneralUVPath uvCurve)
            {
                return GetSnappableObjectAtNode(uvCurve.GeneralPanel.UVNodes.First(), point)
                       ?? GetSnappableObjectAtNode(uvCurve.GeneralPanel.UVNodes.Last(), point);
            }
            return null;
        }
        /// <summary>
        /// An explicit Start reference wins; otherwise the object is found by snapping StartPoint
        /// against the parent stiffener's UV nodes, which may give null.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public object StartConnectedObject => Start.HasValue ? Start.Value : GetSnappableObjectAtPoint(ParentStiffener, StartPoint);
        [System.Xml.Serialization.XmlIgnore]
        public object EndConnectedObject => End.HasValue ? End.Value : GetSnappableObjectAtPoint(ParentStiffener, EndPoint);
        public bool IsConnectedObjectPanel(object connectedObject)
        {
            // Both the structural Panel type and any surface concept count as a panel connection.
            return connectedObject is Panel || connectedObject is SurfaceConceptBase;
        }
        public bool IsConnectedObjectStiffener(object connectedObject)
        {
            return connectedObject is Stiffener;
        }
        public bool IsConnectedObjectLongitudinalStiffener(object connectedObject)
        {
            var stiffener = connectedObject as Stiffener;
            return stiffener != null && stiffener.Type == StiffenerType.Longitudinal;
        }
        [System.Xml.Serialization.XmlIgnore]
        private bool IsSniped => false;
        /// <summary>
        /// IsSniped is constant false here, so the result depends only on whether either end
        /// resolves to no connected object.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool HasLooseEnds => IsSniped || (StartConnectedObject == null || EndConnectedObject == null);
        /// <summary>
        /// Each User* property below follows one pattern: the getter reads UserOverrides, the
        /// setter updates its private field, then stores or clears the override and raises a change
        /// notification.
        /// </summary>
        private double? _userSpacing = 0;
        [System.Xml.Serialization.XmlIgnore]
        public double? UserSpacing
        {
            // Returns null when no override is stored, which GetSpacingAndSpanValues reads as "use
            // the rule value".
            get { return GetUserOverride(StiffenerSpanOverrideables.Spacing); }
            set { SetValue(ref _userSpacing, value, () => UserSpacing); SetUserOverride(StiffenerSpanOverrideables.Spacing, value); RaisePropertyChanged(() => UserSpacing); }
        }
        private double? _userSpacingUpper = 0;
        [System.Xml.Serialization.XmlIgnore]
        public double? UserSpacingUpper
        {
            get { return GetUserOverride(StiffenerSpanOverrideables.SpacingUpper); }
            set { SetValue(ref _userSpacingUpper, value, () => UserSpacingUpper); SetUserOverride(StiffenerSpanOverrideables.SpacingUpper, value); RaisePropertyChanged(() => UserSpacingUpper); }
        }
        private double? _userSpacingLower = 0;
        [System.Xml.Serialization.XmlIgnore]
        public double? UserSpacingLower
        {
            get { return GetUserOverride(StiffenerSpanOverrideables.SpacingLower); }
            set { SetValue(ref _userSpacingLower, value, () => UserSpacingLower); SetUserOverride(StiffenerSpanOverrideables.SpacingLower, value); RaisePropertyChanged(() => UserSpacingLower); }
        }
        private double? _userWebAnglePlate = 0;
        [System.Xml.Serialization.XmlIgnore]
        public double? UserWebAnglePlate
        {
            get { return GetUserOverride(StiffenerSpanOverrideables.WebAnglePlate); }
            set { SetValue(ref _userWebAnglePlate, value, () => UserWebAnglePlate); SetUserOverride(StiffenerSpanOverrideables.WebAnglePlate, value); RaisePropertyChanged(() => UserWebAnglePlate); }
        }
        private double? _userSpan = 0;
        [System.Xml.Serialization.XmlIgnore]
        public double? UserSpan
        {
            get { return GetUserOverride(StiffenerSpanOverrideables.Span); }
            set { SetValue(ref _userSpan, value, () => UserSpan); SetUserOverride(StiffenerSpanOverrideables.Span, value); RaisePropertyChanged(() => UserSpan); }
        }
        private double? _userBendingSpan = 0;
        [System.Xml.Serialization.XmlIgnore]
        public double? UserBendingSpan
        {
            get { return GetUserOverride(StiffenerSpanOverrideables.BendingSpan); }
            set { SetValue(ref _userBendingSpan, value, () => UserBendingSpan); SetUserOverride(StiffenerSpanOverrideables.BendingSpan, value); RaisePropertyChanged(() => UserBendingSpan); }
        }
        private double? _userShearSpan = 0;
        [System.Xml.Serialization.XmlIgnore]
        public double? UserShearSpan
        {
            get { return GetUserOverride(StiffenerSpanOverrideables.ShearSpan); }
            set { SetValue(ref _userShearSpan, value, () => UserShearSpan); SetUserOverride(StiffenerSpanOverrideables.ShearSpan, value); RaisePropertyChanged(() => UserShearSpan); }
        }
        /// <summary>
        /// These two setters store the override before updating the field, and raise no extra
        /// notification after it.
        /// </summary>
        private double? _user_Xe_HS1 = null;
        [System.Xml.Serialization.XmlIgnore]
        public double? User_Xe_HS1
        {
            get { return GetUserOverride(StiffenerSpanOverrideables.Xe_HS1); }
            set { SetUserOverride(StiffenerSpanOverrideables.Xe_HS1, value); SetValue(ref _user_Xe_HS1, value, () => User_Xe_HS1); }
        }
        private double? _user_Xe_HS2 = null;
        [System.Xml.Serialization.XmlIgnore]
        public double? User_Xe_HS2
        {
            get { return GetUserOverride(StiffenerSpanOverrideables.Xe_HS2); }
            set { SetUserOverride(StiffenerSpanOverrideables.Xe_HS2, value); SetValue(ref _user_Xe_HS2, value, () => User_Xe_HS2); }
        }
        private double? _user_f_bdg = 0;
        [System.Xml.Serialization.XmlIgnore]
        public double? User_f_bdg
        {
            get { return GetUserOverride(StiffenerSpanOverrideables.f_bdg); }
            // Values other than 0 outside 1 to 12 are dropped with no change and no notice; 0 and
            // null pass and clear the override. Example: 0.5 is ignored, 8 is stored, 0 removes
            // it.
            set { if (value != 0 && (value < 1 || value > 12)) return; SetValue(ref _user_f_bdg, value, () => User_f_bdg); SetUserOverride(StiffenerSpanOverrideables.f_bdg, value); RaisePropertyChanged(() => User_f_bdg); }
        }
        private double? _user_f_shr = 0;
        [System.Xml.Serialization.XmlIgnore]
        public double? User_f_shr
        {
            get { return GetUserOverride(StiffenerSpanOverrideables.f_shr); }
            // Same guard with a 0.2 to 1 range: 0.1 is ignored, 0.63 is stored, 0 or null clears
            // the override.
            set { if (value != 0 && (value < 0.2 || value > 1)) return; SetValue(ref _user_f_shr, value, () => User_f_shr); SetUserOverride(StiffenerSpanOverrideables.f_shr, value); RaisePropertyChanged(() => User_f_shr); }
        }

        private bool HasUserOverride(StiffenerSpanOverrideables type)
        {
            // Undefined is never a stored key, so it is answered false without searching.
            if (type == StiffenerSpanOverrideables.Undefined) return false;
            return UserOverrides.Any(z => z.Key == type);
        }

        private void SetUserOverride(StiffenerSpanOverrideables type, double? value)
        {
            // Undefined marks "not found" in the lookups below, so it may never be stored.
            if (type == StiffenerSpanOverrideables.Undefined) throw new Exception("Set undefined user value is not allowed.");
            var item = UserOverrides.FirstOrDefault(z => z.Key == type);
            // A lookup that finds nothing is recognised by its Undefined key; any real entry for
            // this key is removed so each key appears at most once.
            if (item.Key != StiffenerSpanOverrideables.Undefined)
            {
                UserOverrides.Remove(item);
            }
            // Null and 0 both leave the key absent, so setting either clears the override rather
            // than storing a zero.
            if (value.HasValue && value.Value != 0)
            {
                UserOverrides.Add(new UserKeyValue(type, value.Value));
            }
            // Raised on every call, including when the value did not change.
            NotifyStructurePropertiesChanged();
        }

        private double? GetUserOverride(StiffenerSpanOverrideables type)
        {
            // A missing key yields null; a stored value is returned as is, never 0, because zeros
            // are not stored.
            var item = UserOverrides.FirstOrDefault(z => z.Key == type);
            if (item.Key == StiffenerSpanOverrideables.Undefined) return null;
            return item.Value;
        }

        public void CheckInputValues(double? valueShear, double? valueBending)
        {
            // Each given value is compared with the span override when one exists, otherwise with
            // the chord-based span in millimetres; nothing happens when both are null.
            if (!valueShear.HasValue && !valueBending.HasValue) return;

            var showMessageShear = false;
            if (valueShear.HasValue)
            {
                // The override, not the rule span, is the limit when set. Example: override 2000
                // with shear 2100 warns even if the chord gives 2400.
                var userSpan = GetUserOverride(StiffenerSpanOverrideables.Span);
                var ruleSpan = GetSpanRuleValue();
                if (userSpan != null)
                {
                    if (valueShear > userSpan)
                    {
                        showMessageShear = true;
                    }
                }
                else if (valueShear > ruleSpan)
                {
                    showMessageShear = true;
                }
            }

            var showMessageBending = false;
            if (valueBending.HasValue)
            {
                var userSpan = GetUserOverride(StiffenerSpanOverrideables.Span);
                var ruleSpan = GetSpanRuleValue();
                if (userSpan != null)
                {
                    if (valueBending > userSpan)
                    {
                        showMessageBending = true;
                    }
                }
                else if (valueBending > ruleSpan)
                {
                    showMessageBending = true;
                }
            }

            string message = "";

            // Both exceedances produce one combined warning box and message rather than two.
            if (showMessageShear && showMessageBending)
            {
                V20MessageBox.Show("Shear and bending span are greater than span", "Stiffener span value", V20MessageBoxButton.OK, V20MessageBoxImage.Warning);
                message = "Shear and Bending span specified should be equal or less than span of stiffener. Please see the rules Ch.3 Sec.7 [1.1].";
            }
            else if (showMessageShear)
            {
                V20MessageBox.Show("Shear span is greater than span", "Stiffener rule shear span value", V20MessageBoxButton.OK, V20MessageBoxImage.Warning);
                message = "Shear span specified should be equal or less than span of stiffener - spacing/2. Please see the rules Ch.3 Sec.7 [1.1].";
            }
            else if (showMessageBending)
            {
                V20MessageBox.Show("Bending span is greater than span", "Stiffener span value", V20MessageBoxButton.OK, V20MessageBoxImage.Warning);
                message = "Bending span specified should be equal or less than span of stiffener. Please see the rules Ch.3 Sec.7 [1.1].";
            }

            if (!string.IsNullOrEmpty(message))
            {
                // The warning also goes to the workspace message list when a workspace instance is
                // present.
                PluginWorkspace.CurrentInstance()?.AddMessage(GALDALOR.Common.MessageType.Warning, "Stiffener properties", message);
            }
        }

        public double GetSpacingRuleValue()
        {
            // Rule spacing is Spacing scaled by 1000; 0.6 gives 600.
            return Spacing * 1000;
        }

        public double GetSpacingUpperRuleValue()
        {
            // Falls back to the plain spacing when SpacingUpper is not above the snap tolerance.
            // Example: SpacingUpper 0 and Spacing 0.6 give 600.
            return SpacingUpper > Tolerance.Snap ? SpacingUpper * 1000 : Spacing * 1000;
        }

        public double GetSpacingLowerRuleValue()
        {
            return SpacingLower > Tolerance.Snap ? SpacingLower * 1000 : Spacing * 1000;
        }

        public double GetSpanRuleValue()
        {
            // Rule span is the chord length scaled by 1000, so a curved span uses its straight
            // end-to-end distance.
            return GetChordLength() * 1000;
        }

        public double GetShearSpanRuleValue(double spacingInMillimeter, double spanInMillimeter)
        {
            // Span minus half the spacing, clamped at 0. Example: span 2400 and spacing 600 give
            // 2100; span 200 and spacing 600 give 0.
            return Math.Max(0, spanInMillimeter - spacingInMillimeter / 2);
        }

        /// <summary>
        /// Horizontal when the end points' Z values differ by less than 0.02; this chooses the
        /// factors below.
        /// </summary>
        private bool IsHorizontal => Math.Abs(StartPoint.Z - EndPoint.Z) < 0.02;

        //fraction / factor for bending span
        public double GetF_bdgRuleValue()
        {
            // Example: ends at Z 1.00 and 1.01 count as horizontal and give 8; a vertical span
            // gives 7.5.
            return IsHorizontal ? 8 : 7.5;
        }

        //fraction / factor for shear span
        public double GetF_shrRuleValue()
        {
            // Horizontal gives 0.63, otherwise 0.7.
            return IsHorizontal ? 0.63 : 0.7;
        }

        public void GetSpacingAndSpanValues(out double spacingInMillimeter, out double spacingUpperInMillimeter, out double spacingLowerInMillimeter, out double webAnglePlate, out double spanInMillimeter, out double bendingSpanInMillimeter, out double shearSpanInMillimeter)
        {
            // Each output takes its user override when present, otherwise the rule value. Example
            // with no overrides, Spacing 0.6 and chord 2.4: spacing 600, span 2400, bending 2400,
            // shear 2100.
            spacingInMillimeter = UserSpacing.HasValue ? UserSpacing.Value : GetSpacingRuleValue();
            spacingUpperInMillimeter = UserSpacingUpper.HasValue ? UserSpacingUpper.Value : GetSpacingUpperRuleValue();
            spacingLowerInMillimeter = UserSpacingLower.HasValue ? UserSpacingLower.Value : GetSpacingLowerRuleValue();
            webAnglePlate = UserWebAnglePlate.HasValue ? UserWebAnglePlate.Value : WebAnglePlate;
            spanInMillimeter = UserSpan.HasValue ? UserSpan.Value : GetSpanRuleValue();
            // Bending span defaults to the resolved span, so a UserSpan override also moves the
            // default bending span.
            bendingSpanInMillimeter = UserBendingSpan.HasValue ? UserBendingSpan.Value : spanInMillimeter;
            // Shear span is derived from the already resolved spacing and span, so their overrides
            // feed into it.
            shearSpanInMillimeter = UserShearSpan.HasValue ? UserShearSpan.Value : GetShearSpanRuleValue(spacingInMillimeter, spanInMillimeter);
        }

        

        /// <summary>
        /// The StiffenerConnectionConcept found at the start of the span
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public StiffenerConnectionConcept Start_StiffenerConnection
        {
            get
            {
                // Computed on every read; nothing is cached.
                return GetConnectionConceptAtStart();
            }
        }

        /// <summary>
        /// The StiffenerConnectionConcept found at the end of the span
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public StiffenerConnectionConcept End_StiffenerConnection
        {
            get
            {
                return GetConnectionConceptAtEnd();
            }
        }

        /// <summary>
        /// Returns the StiffenerConnectionConcept found at the start of the span.
        /// If none are found, the other end on a span originating from another stiffener is returned.
        /// </summary>
        private StiffenerConnectionConcept GetConnectionConceptAtStart()
        {
            // A concept on the own stiffener at StartPoint wins; only when none is found are other
            // stiffeners that refer to the Start object searched.
            var conn = this.GetConnectionAtPoint(StartPoint);
            if (conn == null)
            {
                conn = GetStartConnectionOnDifferentStiffener();
            }

            return conn;
        }

        /// <summary>
        /// Returns the StiffenerConnectionConcept found at the end of the span.
        /// If none are found, the other end on a span originating from another stiffener is returned.
        /// </summary>
        private StiffenerConnectionConcept GetConnectionConceptAtEnd()
        {
            var conn = this.GetConnectionAtPoint(EndPoint);
            if (conn == null)
            {
                conn = GetEndConnectionOnDifferentStiffener();
            }

            return conn;
        }

        private StiffenerConnectionConcept GetConnectionOnDifferentStiffener(IRelationalObject reference, Point3D point)
        {
            // Spans that list the reference object among their referrers are gathered; a null
            // reference or no referrers gives null.
            var referringObjects = reference?.GetReferrers()?.OfType<StiffenerSpan>();
            if (referringObjects == null)
            {
                return null;
            }

            var thisStiff = ParentStiffener;
            // For each other stiffener only its first and last connection concepts are considered,
            // and the first one within 0.1 of the point is returned.
            return referringObjects.Select(s => s.ParentStiffener)
                .Where(ss => ss != thisStiff)
                .SelectMany(s => new List<StiffenerConnectionConcept> { s?.StiffenerConnectionConcepts.FirstOrDefault(), s?.StiffenerConnectionConcepts.LastOrDefault() })
                .Where(c => c != null)
                .FirstOrDefault(p => p.LogicalPosition.DistanceTo(point) < 0.1);
        }

        private StiffenerConnectionConcept GetStartConnectionOnDifferentStiffener()
        {
            // Start.Value is passed as is; a reference without a value leads to null through the
            // null-conditional above.
            return GetConnectionOnDifferentStiffener(Start.Value, StartPoint);
            
        }

        private StiffenerConnectionConcept GetEndConnectionOnDifferentStiffener()
        {
            return GetConnectionOnDifferentStiffener(End.Value, EndPoint);
        }

        /// <summary>
        /// Find and return a connection concept at given point on stiffener
        /// </summary>
        private StiffenerConnectionConcept GetConnectionAtPoint(Point3D point)
        {
            // Uses ParentStiffener without a null check.
            return GetConnectionAtPoint(ParentStiffener, point);
        }

        private static StiffenerConnectionConcept GetConnectionAtPoint(Stiffener stiff, Point3D point)
        {
            // First connection concept whose logical position lies within 0.1 of the point; null
            // when none does.
            return stiff.StiffenerConnectionConcepts.FirstOrDefault(p => p.LogicalPosition.DistanceTo(point) < 0.1);
        }

        public Point3D GetMidPoint()
        {
            // Midpoint is measured between the extended end points, so the first and last spans
            // include any curve portion beyond their own points.
            var stiffenerCurve = ParentStiffener.GetCurve();
            var startPoint = GetStartPointOnStiffener();
            var endPoint = GetEndPointOnStiffener();

            // A two-point curve is a straight segment, so the linear midpoint is exact.
            if(stiffenerCurve.CurvePoints.Count == 2)
            {
                return Point3D.Interpolate(startPoint, endPoint, 0.5);
            }

            double startTRatio;
            int startSubIndex;
            // Both ends must be located on the curve to get their parameter and segment index; if
            // either fails, the linear midpoint is used as a fallback.
            if (!stiffenerCurve.ICurvePointOnCurve(new CurvePoint(startPoint), out startTRatio, out int _, out startSubIndex, Tolerance.Snap))
            {
                return Point3D.Interpolate(startPoint, endPoint, 0.5);
            }
            
            double endTRatio;
            int endSubIndex;
            if (!stiffenerCurve.ICurvePointOnCurve(new CurvePoint(endPoint), out endTRatio, out _, out endSubIndex, Tolerance.Snap))
            {
                return Point3D.Interpolate(startPoint, endPoint, 0.5);
            }

            // Returns the curve point halfway between the two located parameters, so a curved span
            // gets a midpoint on the curve.
            return stiffenerCurve.GetPointAtT(startSubIndex, endSubIndex, startTRatio, endTRatio, 0.5);
        }

        public bool IsStraight()
        {
            // The out flags tell whether either end was extended to the curve's end points.
            var startPoint = GetStartPointOnStiffener(out bool isOnSpanStart);
            var endPoint = GetEndPointOnStiffener(out bool isOnSpanEnd);

            if(!ParentStiffener.GetCurve().IsStraightOnInterval(startPoint, endPoint)) { return false; }

            // When an end was extended, equal spans on the other stiffeners of the panel must each
            // be straight too, and all their end points must lie on one line within the snap
            // tolerance.
            if (!isOnSpanStart || !isOnSpanEnd)
            {
                var equalSpans = GetEqualSpansOnOtherStiffeners();
                List<Point3D> points = new List<Point3D>();
                
                foreach (var eqSpan in equalSpans)
                {
                    var start = eqSpan.GetStartPointOnStiffener();
                    var end = eqSpan.GetEndPointOnStiffener();
                    
                    if (!eqSpan.ParentStiffener.GetCurve().IsStraightOnInterval(start, end))
                    {
                        return false;
                    }

                    points.Add(start);
                    points.Add(end);
                }

                // The gathered end points are wrapped as curve points so the collinearity helper
                // can be used.
                return points.Select(p => new GALDALOR.Commons.SurfaceGeometry.CurvePoint(p)).ToList().ArePointsOnLine(Tolerance.Snap);
            }

            return true;
        }

        public void GetStiffenerWebDirection(Point3D point, out Vector3D pathDirection, out Vector3D webDirection, bool adjustToWebOrientation = true)
        {
            // The parent's answer is kept when its web direction has non-zero length.
            ParentStiffener.GetStiffenerWebDirection(point, out pathDirection, out webDirection, adjustToWebOrientation);
            if (webDirection.LengthSquared > 0)
            {
                return;//In some rare occurrences, we are missing midplane, so we need to continue the hunt for the web direction.
            }

            // Otherwise equal spans on other stiffeners are tried in order and the first non-zero
            // web direction is kept; if none gives one, the outputs hold the last call's values.
            var equalSpans = GetEqualSpansOnOtherStiffeners();
            foreach (var eqSpan in equalSpans)
            {
                eqSpan.ParentStiffener.GetStiffenerWebDirection(point, out pathDirection, out webDirection, adjustToWebOrientation);
                if (webDirection.LengthSquared > 0)
                {
                    return;//In some rare occurrences, we are missing midplane, so we need to continue the hunt for the web direction.
                }
            }
        }

        public List<StiffenerSpan> GetEqualSpansOnOtherStiffeners()
        {
            // Each other stiffener in the same panel contributes at most its first span matching
            // this one; with no parent stiffener an empty list is returned.
            var thisStiff = ParentStiffener;
            if (thisStiff != null)
            {
                //Find equal span on other stiffeners
                return thisStiff.Panel.GetAllStiffeners().Where(ts => ts != thisStiff)
                    .Select(b => b.Spans.FirstOrDefault(ss => AreSpansEqual(ss, this))).Where(s => s != null)
                    .ToList();
            }

            return new List<StiffenerSpan>();
        }

        private static bool AreSpansEqual(StiffenerSpan span1, StiffenerSpan span2)
        {
            // Spans are equal when both end pairs match within the snap tolerance in either
            // direction, so a span and its reverse count as the same.
            if (span1.StartPoint.DistanceToSquared(span2.StartPoint) < Tolerance.SnapSquared &&
                span1.EndPoint.DistanceToSquared(span2.EndPoint) < Tolerance.SnapSquared)
            {
                return true;
            }

            if (span1.StartPoint.DistanceToSquared(span2.EndPoint) < Tolerance.SnapSquared &&
                span1.EndPoint.DistanceToSquared(span2.StartPoint) < Tolerance.SnapSquared)
            {
                return true;
            }

            return false;
        }
    }
}
