/*
 * Models one connection point where a stiffener meets a panel and resolves each connection
 * property as either a user override or a computed default. Overrides live in UserOverrides as
 * entries keyed by the Overrideables member name. Most Current* methods check those entries first,
 * then fall back to a Default* method, the penetrated plate, the ship-data bracket tables or the
 * slot tables. Geometry-derived state (penetrated plate, web stiffener, master connection) is
 * built lazily by Init, which runs again after a LogicalPosition or PenetratedPanel change because
 * those setters clear _initiated. When MasterConnectionForWebStiff is set, the object acts as a
 * slave and reads its overrides and brackets from that master, while CopyFrom and CreateCopy
 * duplicate a connection with optional point transformation and object mapping.
 */
using OBBEBEX.One.Geometry;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using QuantityTypes;

namespace GALDALOR.Commons.StructuralModel
{
    /// <summary>
    /// Holds the state of a single stiffener-to-panel connection and sits under a Stiffener in its
    /// StiffenerConnectionConcepts list. ParentStiffener comes from GetParent, so most members
    /// assume the object has already been placed under a stiffener. Subclasses extend copying
    /// through CreateNewObjectOfSameType and CopyFromTypeSpecific.
    /// </summary>
    public class StiffenerConnectionConcept : WorkspaceObject, IGraphicModelTrackable
    {
        /// <summary>
        /// Keys for user overrides. Each member's ToString name is the string key stored in
        /// UserOverrides and matched by GetUserValue and GetValueData, so renaming a member makes
        /// stored entries under the old name unreachable. Undefined is rejected by both
        /// SetUserOverride overloads. Only some members have defaults in CurrentValueD or
        /// CurrentValueI; the others are read purely as overrides.
        /// </summary>
        public enum Overrideables
        {
            Undefined = 0,
            PsmThickness,
            PsmMaterial,
            PsmWebAngle,
            StiffenerAttachment,
            WebStifTripBr_Orientation,
            WebStifTripBr_Profile,
            WebStifTripBr_Material,
            SlotType,
            D1,  // L-A-B-A-L
            D2,
            D3,
            D4,
            D5,
            LugThickness,
            LugMaterial,
            Slot_WeldLegLength,  // meltskjærelengde på slot
            Bracket_Toe,  // Recess
            Bracket_Backing,
            Bracket_WeldLegLength,
            ConstructionType, //webstif only
            ConLength_Dw, // Net connecting length on plate [mm]
            ConLength_Dwc, // Net connecting length to web stiffener toe [mm]
            ConLength_Dw_BackBr, // Net connecting length on plate for backing brakcet [mm]
            ConLength_Dwc_BackBr, // Net connecting length to backing brakcet toe [mm]
            GeoStressFactor_Ka_A, // Stress concentration factor [unitless]
            GeoStressFactor_Kb_A,
            GeoStressFactor_Ka_B,
            GeoStressFactor_Kb_B,
            WeldLegLength,
            WeldLegLengthDirect,
            // the classic 3D model import (291's Model3DBuilder and HullModel3D) uses these
            D_RBot,
            D_RTop,
            WT_DB_HBot,
            WT_DB_HTop,
            WT_DB_Material,
            WT_DB_Thickness,
            WT_DB_WidthCollarPlateMinusFlange,
            WT_InnerBottomThickness,
            WT_Material,
            WebAngleToAttachedPlate,
            // names the transverse bulkhead plugin (206) uses
            PenetratedPlateStiffWebAngle,
        }

        /// <summary>
        /// Help the logic to track that something is not right and should be updated...
        /// </summary>
        bool _initiated = false;

        /// <summary>
        /// Gets user set overrides.
        /// </summary>
        public Collection<UserValue> UserOverrides { get; } = new Collection<UserValue>();

        /// <summary>
        /// Constructor. Needed for the serializer.
        /// </summary>
        public StiffenerConnectionConcept()
            : base()
        { }

        /// <summary>
        /// Constructor.
        /// </summary>
        public StiffenerConnectionConcept(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        #region Tag for graphic model

        /// <summary>
        /// Gets or sets the payload used to tag this object in the oobject to presentation object table.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<object> TagForGraphicModel { get; set; }
        #endregion

        /// <summary>
        /// Clear things that we cache. Eg PsmWebAngle, IsPenetration
        /// </summary>
        public void ClearCachedValues()
        {
            // Resetting both caches to null makes PsmWebAngle recompute through
            // ComputePsmWebAngle, and IsPenetration through IsStiffenerPenetrating, on their next
            // read. _initiated is left untouched, so the penetrated plate and web stiffener are
            // not recomputed by this call.
            _psmWebAngle = null;
            _isPenetration = null;
        }

        /// <summary>
        /// Clear all cache and overrides.
        /// </summary>
        public void ClearAll()
        {
            // Removing every override and the master link turns a slave back into an independent
            // connection. Because _initiated is not reset, Init will not search for a new master
            // until LogicalPosition or PenetratedPanel is assigned again.
            ClearCachedValues();
            UserOverrides.Clear();
            MasterConnectionForWebStiff = null;
        }

        /// <summary>
        /// Calculates the penetrated plate and the web stiffener. 
        /// Should be called after _logicalPosition, _penetratedPanel and ParentStiffener are finalized.
        /// Also calculates MasterConnectionForWebStiff.
        /// </summary>
        void Init()
        {
            // The plate is recomputed on every run. An already assigned web stiffener is kept, so
            // a WebStiffener set from outside, for example by CopyFrom, survives
            // re-initialization.
            _penetratedPlate = GetPlateAtPoint(PenetratedPanel, LogicalPosition);
            if (!_webStiffener.HasValue)
            {
                _webStiffener = GetStiffenerAtPoint(PenetratedPanel, LogicalPosition);
            }

            // The master lookup only happens for terminated connections on a stiffener whose part
            // is a global model. In all other cases Init just resolves the plate and the web
            // stiffener.
            if ((ParentStiffener?.ParentPart?.IsGlobalModel ?? false) && IsTerminated)
            {
                if (MasterConnectionForWebStiff == null)
                {
                    var masterStiff = WebStiffener.Value;
                    if (masterStiff != null)
                    {
                        if (CurrentStiffenerAttachment() == StiffenerAttachmentTypes.WebStiff)
                        {
                            // Straight-line distance between the path ends, used only to decide
                            // which end LogicalPosition is nearer to.
                            var stiffenerLength = ParentStiffener.Path.StartPoint.DistanceTo(ParentStiffener.Path.EndPoint);

                            // A direction vector with squared length below 0.0001 at the position
                            // gives no usable direction, so no master connection is attempted.
                            if (!(ParentStiffener.GetDirectionVector(LogicalPosition).LengthSquared < 0.0001))
                            {
                                // Exclusion radius around the web stiffener's own ends: snap
                                // tolerance plus its web height in metres. With a 0.3 web height,
                                // a position within about 0.3 of either end of the web stiffener
                                // counts as meeting that end rather than its side, and no master
                                // is created.
                                var dist = Tolerance.SnapTolerant + masterStiff.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter;
                                if (!(LogicalPosition.DistanceTo(masterStiff.Path.StartPoint) < dist) && !(LogicalPosition.DistanceTo(masterStiff.Path.EndPoint) < dist))
                                {
                                    var dirVec = GetStiffenerDirection();
                                    // The direction is negated when the connection lies in the
                                    // half nearer the path end point. For a 4.0 long stiffener
                                    // with LogicalPosition 0.5 from its end point, 0.5 < 2.0, so
                                    // dirVec is flipped. Terminations at opposite ends are
                                    // therefore compared with opposite senses of the direction.
                                    if (ParentStiffener.Path.EndPoint.DistanceTo(LogicalPosition) < stiffenerLength / 2.0)
                                    {
                                        dirVec *= -1;
                                    }

                                    // Web direction of the master stiffener at this point, using
                                    // the retry at the nearest curve point when the direct
                                    // evaluation fails.
                                    var wsDirVec = GetStiffenerWebDirectionNearPoint(masterStiff, LogicalPosition);

                                    // Only when the possibly flipped stiffener direction lies
                                    // within 45 of the master's web direction is the connection
                                    // treated as sitting against that web. The angle is in the
                                    // same units as the 90 threshold in
                                    // DefaultStiffenerAttachmentOrientation.
                                    if (Vector3D.AngleBetween(dirVec, wsDirVec) < 45)
                                    {
                                        // Make connection
                                        double dist2 = 0;
                                        // Projects LogicalPosition onto the master stiffener's
                                        // curve, searching within dist, to get the point handed to
                                        // CreateMasterConnection.
                                        var pt = masterStiff.Path.GetCurve().NearestPointOnCurve(LogicalPosition, dist, out dist2);
                                        CreateMasterConnection(masterStiff, pt);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Set even when no master was found, so the lazy getters do not repeat the geometric
            // search. Only the LogicalPosition and PenetratedPanel setters clear it again.
            _initiated = true;
        }

        /// <summary>
        /// Entry point for callers that need PenetratedPlate, WebStiffener and
        /// MasterConnectionForWebStiff resolved before they read them. It does nothing once Init
        /// has run.
        /// </summary>
        public void InitIfNeeded()
        {
            if (!_initiated)
            {
                Init();
            }
        }

        /// <summary>
        /// Create a slave for this connection.
        /// </summary>
        void CreateMasterConnection(Stiffener masterStiff, Point3D position)
        {
            
            // Make sure that the connection is not already created. Eg by having been created as a master connection from the other stiffener being the computation.
            var existingSlave = masterStiff.StiffenerConnectionConcepts.FirstOrDefault(p => p.LogicalPosition.DistanceTo(LogicalPosition) < Tolerance.SnapTolerant + p.ParentStiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter);
            // A connection on the master stiffener within snap tolerance plus that connection's
            // own web height is reused directly only if it already has a penetrated panel.
            // Otherwise spans are created for the master stiffener and its list is searched a
            // second time.
            if (existingSlave != null && existingSlave.PenetratedPanel.HasValue)
            {
                MasterConnectionForWebStiff = existingSlave;
                return;
            }

            StiffenerSpansCreator.CreateSpansWithInitializationScope(new List<Stiffener>() { masterStiff });
            
            var stiffHeight = masterStiff.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter;
            // The second search uses the master stiffener's web height plus snap tolerance as its
            // radius, whereas the first uses each candidate's parent web height. Here a match is
            // linked even if it has no penetrated panel.
            var c = masterStiff.StiffenerConnectionConcepts.FirstOrDefault(p => p.LogicalPosition.DistanceTo(LogicalPosition) < Tolerance.SnapTolerant + stiffHeight );
            if (c != null )
            {
                // Avoid setting it if it does not exist. Then it should maybe not be a slave connection...
                MasterConnectionForWebStiff = c;
            }
        }

        /// <summary>
        /// From a panel and a position, find the plate that penetrates (if none, return null)
        /// </summary>
        static Plate GetPlateAtPoint(Panel panel, Point3D pt)
        {
            // Returns the first plate, across all valid plate groups in enumeration order, whose
            // faces contain the point. A null panel or no containing face gives null.
            if (panel != null)
            {
                foreach (var pg in panel.GetAllValidPlateGroups())
                {
                    foreach (var plate in pg.Plates)
                    {
                        if (plate.Faces.IsPointInFaceGroup(pt))
                        {
                            return plate;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// From a panel and a position, find the stiffener that it is penetrating (if none, return null)
        /// </summary>
        Stiffener GetStiffenerAtPoint(Panel panel, Point3D pt)
        {
            // Two passes. First, any valid stiffener on the panel whose path intersects the parent
            // stiffener's path is returned. Failing that, a stiffener whose start or end lies
            // within snap tolerance plus this stiffener's web height of LogicalPosition is
            // returned. Without a panel or a parent stiffener the result is null.
            if (panel != null && ParentStiffener != null)
            {
                var stiffeners = panel.GetAllValidStiffeners();

                // Find any that can be associated with intersections with a stiffener,
                // which means that this one will be valid as well.
                foreach (var stiff in stiffeners)
                {
                    if (stiff.Path.Intersect(this.ParentStiffener.Path).Any())
                    {
                        return stiff;
                    }
                }

                // Radius for the second pass: a web height of 0.25 gives 0.25 plus snap tolerance
                // around LogicalPosition.
                var myStiffHeight = ParentStiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter;

                foreach (var stiff in stiffeners)
                {
                    if (stiff.Path.StartPoint.DistanceTo(LogicalPosition) < Tolerance.SnapTolerant + myStiffHeight)
                    {
                        return stiff;
                    }
                    else if (stiff.Path.EndPoint.DistanceTo(LogicalPosition) < Tolerance.SnapTolerant + myStiffHeight)
                    {
                        return stiff;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets a name for this... 
        /// </summary>
        [XmlIgnore]
        public string Name
        {
            get
            {
                // Built as "C" followed by the one-based panel-wide index. If earlier stiffeners
                // on the panel own 3 connections and this one is at Index 1 on its own stiffener,
                // the index is 4 and the name is C5. When the index is null, the nullable sum is
                // null and prints as empty, giving just "C".
                var stiff = "C";
                var i = GetIndexOnPanel();
                var ii = i + 1; // Want index starting at 1 (instead of 0)

                return stiff + ii.ToString();
            }
        }

        /// <summary>
        /// Sums the connection counts of all stiffeners that come before ParentStiffener in
        /// GetAllStiffeners order, then adds this object's Index. The numbering stays stable only
        /// as long as that enumeration order does.
        /// </summary>
        private int? GetIndexOnPanel()
        {
            var panel = ParentStiffener?.ParentGroup.ParentPanel;
            var ind = 0;
            if (panel != null)
            {
                var stiffs = panel.GetAllStiffeners(); // Get all valid stiffeners in a deterministic order...
                foreach (var s in stiffs)
                {
                    if (s == ParentStiffener)
                    {
                        break;
                    }
                    ind += s.StiffenerConnectionConcepts.Count;
                }
            }

            // Index is null when there is no parent stiffener, and adding null makes the whole
            // result null.
            var indexOnPanel = ind + Index;

            return indexOnPanel;
        }

        /// <summary>
        /// Position of this object in its parent stiffener's connection list, or null when there is
        /// no parent stiffener or no list.
        /// </summary>
        public int? Index
        {
            get
            {
                return ParentStiffener?.StiffenerConnectionConcepts?.IndexOf(this);
            }
        }

        /// <summary>
        /// The physical||logical point that is the center of the "slot".
        /// </summary>
        public Point3D LogicalPosition
        {
            get
            {
                return _logicalPosition;
            }
            set
            {
                // Moving the connection invalidates the cached penetration flag and forces Init to
                // rerun on the next lazy read. The cached web angle is not cleared here;
                // ClearCachedValues does that.
                _isPenetration = null;
                _initiated = false;
                SetValue(ref _logicalPosition, value, () => this.LogicalPosition);
            }
        }
        private Point3D _logicalPosition;


        /// <summary>
        /// The panel that this stiffener is attached to. Can be zero.
        /// </summary>
        [XmlIgnore]
        public Reference<Panel> PenetratedPanel
        {
            get
            {
                return _penetratedPanel;
            }

            set
            {
                // The reference is stored first, then the penetration cache and the initialized
                // flag are cleared. The next PenetratedPlate, IsSlave or ToolTipInfo call
                // therefore re-runs Init against the new panel.
                SetReference(ref _penetratedPanel, value, () => this.PenetratedPanel);
                _isPenetration = null;
                _initiated = false;
            }
        }

        private Reference<Panel> _penetratedPanel;


        /// <summary>
        /// The plate that this stiffener is penetrating. Lazy loaded! Can be zero.
        /// </summary>
        public Plate PenetratedPlate
        {
            get
            {
                // Reading this property triggers Init whenever the connection has been
                // invalidated. That can also create or link a master connection on another
                // stiffener as a side effect.
                if (!_initiated)
                {
                    Init();
                }
                return _penetratedPlate;
            }
        }

        Plate _penetratedPlate;

        /// <summary>
        /// The stiffener that this one is attached to, lazy...
        /// </summary>
        [XmlIgnore]
        public Reference<Stiffener> WebStiffener
        {
            get
            {
                return _webStiffener;
            }
            set
            {
                // Unlike the position and panel setters, this does not clear _initiated. Init only
                // fills the web stiffener when no reference value is present.
                SetReference(ref _webStiffener, value, () => this.WebStiffener);
            }
        }
        Reference<Stiffener> _webStiffener;

        /// <summary>
        /// In some cases there will be two Stiffener connections at the same position. This can happen if the stiffener is penetrating both sides of a high height stiffener. 
        /// This property is set to be the other StiffenerCOnnectionConcept (on the other side of the Stiffener web)
        /// </summary>
        [XmlIgnore]
        public StiffenerConnectionConcept MasterConnectionForWebStiff
        {
            // Set only inside CreateMasterConnection and CopyFrom, and cleared by ClearAll. When
            // non-null, override reads, bracket choices and the User_Bracket_* setters are
            // forwarded to this object.
            get;
            private set;
        } 

        /// <summary>
        /// A slave connection does not have a Plate or profile defined. It will be replaced by the master connection.
        /// </summary>
        public bool IsSlave
        {
            get
            {
                // Init must run first because the master link is established there.
                if (!_initiated)
                {
                    Init();
                }
                return MasterConnectionForWebStiff != null;
            }
        }

        /// <summary>
        /// Null whenever the object is not parented under a Stiffener. IsTerminated then reports
        /// true and Name reports a plain "C".
        /// </summary>
        public Stiffener ParentStiffener
        {
            get
            {
                return this.GetParent() as Stiffener;
            }
        }

        /// <summary>
        /// The span that ends within 0.01 of LogicalPosition, while SpanFront is the one starting
        /// there. Either is null at a stiffener end with no span on that side, and both assume
        /// ParentStiffener is set.
        /// </summary>
        public StiffenerSpan SpanBehind
        {
            get
            {
                return ParentStiffener.Spans.FirstOrDefault(p => p.EndPoint.DistanceTo(LogicalPosition) < 0.01);
            }
        }

        public StiffenerSpan SpanFront
        {
            get
            {
                return ParentStiffener.Spans.FirstOrDefault(p => p.StartPoint.DistanceTo(LogicalPosition) < 0.01);
            }
        }

        #region Get override value or default value
        /// <summary>
        /// The override comes first; otherwise DefaultSlotType, which returns None.
        /// </summary>
        public PrimarySlotTypes CurrentPrimarySlotType()
        {
            var type = User_SlotType;
            if (type != null)
            {
                return type.Value;
            }

            return DefaultSlotType();
        }
        public SlotTypes CurrentSlotType()
        {
            var type = CurrentPrimarySlotType();
            if (ParentStiffener?.ProfilePropertyEntries[0].Properties.IsAsymetric??false)
            {
                // For asymmetric profiles, primary types with numeric value 2 or more shift by 4
                // into the extended SlotTypes range, so primary value 2 becomes SlotTypes value 6
                // and 3 becomes 7. Values 0 and 1, and all symmetric profiles, cast across
                // unchanged, so the two enums must keep those numeric positions aligned.
                if ((int)type >= 2)
                {
                    return (SlotTypes)((int)type + 4);
                }
            }

            return (SlotTypes)type;
        }

        /// <summary>
        /// The material id resolves through CurrentValueI (override, then the penetrated plate's
        /// material) and falls back to id 1 when neither exists.
        /// </summary>
        public string CurrentPsmMaterialName()
        {
            return Materials.GetNameFromId(CurrentValueI(Overrideables.PsmMaterial) ?? 1);
        }

        /// <summary>
        /// Thickness in millimetres from the override or the penetrated plate; 0 when neither is
        /// available.
        /// </summary>
        public double CurrentPsmThickness()
        {
            var thickness = CurrentValueD(Overrideables.PsmThickness);
            if (thickness != null)
            {
                return thickness.Value;
            }

            return 0;
        }


        /// <summary>
        /// Through CurrentValueD, the lug thickness falls back to the PSM thickness chain when no
        /// lug override exists, and to 0 when nothing is known.
        /// </summary>
        public double CurrentLugThickness()
        {
            var thickness = CurrentValueD(Overrideables.LugThickness);
            if (thickness != null)
            {
                return thickness.Value;
            }

            return 0;
        }

        public SlotTemplate CurrentSlotTemplate()
        {
            var slots = Slots.CurrentInstance();
            if (ParentStiffener != null && slots != null)
            {
                var type = CurrentPrimarySlotType();
                // The template is looked up by the first profile entry's web height in
                // millimetres, the current primary slot type and the asymmetry flag. The result is
                // null without a parent stiffener or a slot table instance.
                var slotTemplate = slots.GetSlotTemplate(ParentStiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMillimeter, type, ParentStiffener.ProfilePropertyEntries[0].Properties.IsAsymetric);
                return slotTemplate;
            }

            return null;
        }

        /// <summary>
        /// An override that does not parse as an attachment type counts as absent, because
        /// User_StiffenerAttachment returns null for it.
        /// </summary>
        public StiffenerAttachmentTypes CurrentStiffenerAttachment()
        {
            var attachmentType = User_StiffenerAttachment;
            if (attachmentType == null)
            {
                return DefaultStiffenerAttachment();
            }

            return attachmentType.Value;
        }

        public BracketTemplate CurrentToeBracket()
        {
            // Slaves ignore their own settings and return the master's toe bracket, recursively if
            // the master is itself a slave.
            if (MasterConnectionForWebStiff != null)
            {
                return MasterConnectionForWebStiff.CurrentToeBracket();
            }

            // The override is a bracket id stored as text. Non-numeric text, missing ship data, an
            // unknown id, or a bracket rejected by IsToeBracketValid all fall through to
            // Default_ToeBracket.
            if (int.TryParse(User_Bracket_Toe, out var id))
            {
                // A negative id is the explicit choice of no toe bracket and returns null without
                // consulting defaults.
                if (id < 0)
                {
                    return null;
                }

                var shipData = ShipData.CurrentInstance();
                if (shipData != null)
                {
                    var tmp = shipData.BracketTemplates.BracketList.FirstOrDefault(p => p.mId == id);
                    if (IsToeBracketValid(tmp))
                    {
                        return tmp;
                    }
                }
            }
            return Default_ToeBracket();
        }

        /// <summary>
        /// Validity depends on the current attachment. Web-stiffener and tripping-bracket
        /// attachments check their own toe flags. Any other attachment accepts the bracket only
        /// when this connection is terminated and the bracket is valid for terminated ends. A null
        /// bracket is invalid.
        /// </summary>
        private bool IsToeBracketValid(BracketTemplate br)
        {
            if (br != null)
            {
                var att = CurrentStiffenerAttachment();
                if (att == StiffenerAttachmentTypes.WebStiff)
                {
                    var yes = br.IsValidForWebStiffToe;
                    return yes; // both profile or flat
                }
                if (att == StiffenerAttachmentTypes.TripBracket)
                {
                    var yes = br.IsValidForTrippingBracketToe;
                    return yes;
                }

                if (IsTerminated)
                {
                    var yes = br.IsValidForTerminated;
                    return yes;
                }
            }
            return false;
        }

        /// <summary>
        /// The WebStifTripBr_Profile override is free text and wins whenever it is not blank.
        /// Otherwise a web-stiffener attachment reports the web stiffener's first profile name, a
        /// tripping-bracket attachment reports the name of the first tripping bracket in ship data,
        /// and anything else gives an empty string.
        /// </summary>
        public string CurrentWSTBProfile()
        {
            var user = User_WSTBProfile;
            if (!string.IsNullOrWhiteSpace(user))
            {
                return user;
            }

            var type = CurrentStiffenerAttachment();
            if (WebStiffener.HasValue && type == StiffenerAttachmentTypes.WebStiff)
            {
                return WebStiffener.Value.ProfilePropertyEntries.FirstOrDefault()?.Properties.ProfileName;
            }

            if (type == StiffenerAttachmentTypes.TripBracket)
            {
                return DefaultTrippingBracket()?.mName;
            }

            return string.Empty;
        }

        /// <summary>
        /// The override comes first, else DefaultStiffenerAttachmentOrientation.
        /// </summary>
        public StiffenerAttachmentOrientatations CurrentWSTBOrientation()
        {
            var att = User_WSTBOrientation;
            if (att != null)
            {
                return att.Value;
            }

            return DefaultStiffenerAttachmentOrientation();
        }
        /// <summary>
        /// Resolution order: the material override, then the web stiffener's MaterialId when the
        /// attachment is a web stiffener, then material id 1.
        /// </summary>
        public int CurrentWSTBMaterialId()
        {
            var mat = User_WSTBMaterial;
            if (mat != null)
            {
                return mat.Value;
            }

            var type = CurrentStiffenerAttachment();
            if (type == StiffenerAttachmentTypes.WebStiff)
            {
                if (WebStiffener.HasValue)
                {
                    mat = WebStiffener.Value.MaterialId;
                }
            }

            if (mat == null)
            {
                mat = 1;
            }

            return mat.Value;
        }

        public BracketTemplate CurrentBackingBracket()
        {
            if (MasterConnectionForWebStiff != null)
            {
                return MasterConnectionForWebStiff.CurrentBackingBracket();
            }

            // Uses the same id-as-text scheme as the toe bracket, but without a validity check,
            // and an unknown id returns null instead of the default. Only non-numeric text or
            // missing ship data reaches Default_BackingBracket.
            if (int.TryParse(User_Bracket_Backing, out var id))
            {
                if (id < 0)
                {
                    return null;
                }

                var shipData = ShipData.CurrentInstance();
                if (shipData != null)
                {
                    var tmp = shipData.BracketTemplates.BracketList.FirstOrDefault(p => p.mId == id);
                    return tmp;
                }
            }
            return Default_BackingBracket();
        }
        /// <summary>
        /// Only tripping-bracket attachments get a result; any other attachment returns null. The
        /// profile override is read as a table id here: a negative id means none, and an id is
        /// matched only among tripping-bracket entries. Blank or non-numeric text falls back to
        /// DefaultTrippingBracket.
        /// </summary>
        public BracketTemplate CurrentTrippingBracket()
        {
            if (CurrentStiffenerAttachment() == StiffenerAttachmentTypes.TripBracket)
            {
                var user = User_WSTBProfile; // Id for table
                if (!string.IsNullOrWhiteSpace(user))
                {
                    if (int.TryParse(user, out var id))
                    {
                        if (id < 0)
                        {
                            return null;
                        }

                        var shipData = ShipData.CurrentInstance();
                        if (shipData != null)
                        {
                            var tmp = shipData.BracketTemplates.BracketList.FirstOrDefault(p => p.mId == id && p.mAttachmentType == StiffenerAttachmentTypes.TripBracket);
                            return tmp;
                        }
                    }
                }

                return DefaultTrippingBracket();
            }

            return null;
        }

        /// <summary>
        /// The ConstructionType override is honoured only for web-stiffener attachments and only
        /// when it parses. Otherwise the single-skin default applies.
        /// </summary>
        public StiffConConstructionTypes CurrentConstructionType()
        {
            if (CurrentStiffenerAttachment() == StiffenerAttachmentTypes.WebStiff && Enum.TryParse<StiffConConstructionTypes>(GetUserOverride(Overrideables.ConstructionType), out var constructionType))
            {
                return constructionType;
            }

            return DefaultConstructionType();
        }


        /// <summary>
        /// Generic numeric resolver. An override for any key is returned first, so the switch is
        /// reached only when no override exists. Keys not listed in the switch, such as the
        /// connecting lengths and stress factors, throw NotImplementedException rather than
        /// returning null, so those must be read through their User_ properties.
        /// </summary>
        public Double? CurrentValueD(Overrideables type)
        {
            // Check if there is a user override
            var user = GetUserOverrideD(type);
            if (user != null)
            {
                return user;
            }

            // The D1 to D5 defaults come from the current slot template and are null when no
            // template is found.
            switch (type)
            {
                case Overrideables.D1:
                    var t = GetUserOverrideD(Overrideables.D1);
                    return t != null ? t : CurrentSlotTemplate()?.mD1;
                case Overrideables.D2:
                    t = GetUserOverrideD(Overrideables.D2);
                    return t != null ? t : CurrentSlotTemplate()?.mD2;
                case Overrideables.D3:
                    t = GetUserOverrideD(Overrideables.D3);
                    return t != null ? t : CurrentSlotTemplate()?.mD3;
                case Overrideables.D4:
                    t = GetUserOverrideD(Overrideables.D4);
                    return t != null ? t : CurrentSlotTemplate()?.mD4;
                case Overrideables.D5:
                    t = GetUserOverrideD(Overrideables.D5);
                    return t != null ? t : CurrentSlotTemplate()?.mD5;


                case Overrideables.PsmThickness:
                    t = GetUserOverrideD(Overrideables.PsmThickness);
                    return t != null ? t : PsmThickness;
                case Overrideables.LugThickness:
                    t = GetUserOverrideD(Overrideables.LugThickness);
                    // Lug thickness defaults to the full PSM thickness resolution, including any
                    // PsmThickness override.
                    return t != null ? t : CurrentValueD(Overrideables.PsmThickness);
                case Overrideables.PsmWebAngle:
                    t = GetUserOverrideD(Overrideables.PsmWebAngle);
                    return t != null ? t : PsmWebAngle;






                // These two keys have no computed default, so they resolve to the override or
                // null.
                case Overrideables.Slot_WeldLegLength:
                    return User_Slot_WeldLegLength;
                case Overrideables.Bracket_WeldLegLength:
                    return User_Bracket_WeldLegLength;
                // the stiffener weld leg lengths have no default: only a user override gives one
                case Overrideables.WeldLegLength:
                case Overrideables.WeldLegLengthDirect:
                    return null;
                default: throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Integer counterpart of CurrentValueD. The override comes first. PsmMaterial then falls
        /// back to the plate material, LugMaterial to the PSM chain, and the web-stiffener or
        /// tripping-bracket material to CurrentWSTBMaterialId, which never returns null. Other keys
        /// throw.
        /// </summary>
        public int? CurrentValueI(Overrideables type)
        {
            // Check if there is a user override
            var user = GetUserOverrideI(type);
            if (user != null)
            {
                return user;
            }

            switch (type)
            {
                case Overrideables.PsmMaterial:
                    var t = GetUserOverrideI(Overrideables.PsmMaterial);
                    return t != null ? t : PsmMaterialId;
                case Overrideables.LugMaterial:
                    t = GetUserOverrideI(Overrideables.LugMaterial);
                    return t != null ? t : CurrentValueI(Overrideables.PsmMaterial);
                case Overrideables.WebStifTripBr_Material:
                    return CurrentWSTBMaterialId();
                default: throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Return a normalized vector that runs in the direction of the stiffener (flange to flange). Note that this direction is at LogicalPosition.
        /// </summary>
        public Vector3D GetStiffenerDirection()
        {
            return ParentStiffener.GetDirectionVector(LogicalPosition);
        }

        /// <summary>
        /// Return a normalized vector that runs in the direction of the stiffener web (perpendicular to the flange axis that crosses the web). Note that this direction is at LogicalPosition.
        /// </summary>
        public Vector3D GetStiffenerWebDirection()
        {
            return GetStiffenerWebDirectionNearPoint(ParentStiffener, LogicalPosition);
        }

        /// <summary>
        /// Return a normalized vector that runs in the direction of the stiffener web (perpendicular to the flange axis that crosses the web).
        /// </summary>
        public static Vector3D GetStiffenerWebDirectionNearPoint(Stiffener st, Point3D pt)
        {
            Vector3D out1, out2;
            st.GetStiffenerWebDirection(pt, out out1, out out2); // First direction is on plane and along the strip, second direction is mostly along the stiffener web 
            // An undefined or near-zero second vector triggers one retry at the nearest point on
            // the stiffener curve. The retry result is returned as is.
            if (Vector3D.IsUndefined(out2) || out2.LengthSquared < Tolerance.Snap)
            {
                // Fails for instance if the Stiffener is a broken line and the pt is at a the border of two segments.
                var cpt = st.Path.GetCurve().NearestPointOnCurve(pt);
                st.GetStiffenerWebDirection(cpt, out out1, out out2);
            }
            return out2;
        }

        /// <summary>
        /// Angle between the stiffener's own panel normal and the penetrated panel's normal at the
        /// position, rounded to a whole number, so perpendicular panels give 90. Null when either
        /// argument is missing.
        /// </summary>
        internal static double? ComputePsmWebAngle(Stiffener stiffener, Point3D position, Panel penetratedPanel)
        {
            if (penetratedPanel != null && stiffener != null)
            {
                var panel2 = penetratedPanel.GetPanelNormal(position);
                return Math.Round(Vector3D.AngleBetween(stiffener.Panel.GetPanelNormal(position), panel2));
            }

            return null;
        }

        /// <summary>
        /// Lets code in this assembly seed both caches with precomputed values so the getters skip
        /// their geometry. ClearCachedValues clears both again, while a LogicalPosition or
        /// PenetratedPanel change clears only the penetration flag.
        /// </summary>
        internal void SetPenetrationAndWebAngle(bool isPenetrating, double? psmWebAngle)
        {
            _isPenetration = isPenetrating;
            _psmWebAngle = psmWebAngle;
        }

        /// <summary>
        /// Decides penetration by shifting the whole stiffener path along its web direction and
        /// testing whether the shifted curve crosses any surface of the panel. A null intersection
        /// result counts as no crossing, and a missing stiffener or panel returns false.
        /// </summary>
        internal static bool IsStiffenerPenetrating(Stiffener stiffener, Point3D point, Panel intersectingPanel)
        {
            if (intersectingPanel == null || stiffener == null)
            {
                return false;
            }

            var dir = StiffenerConnectionConcept.GetStiffenerWebDirectionNearPoint(stiffener, point);
            dir = 0.2 * dir.Normalized(); // 0.2 m (20 cm) offset in either direction
            var curveAtWeb = stiffener.Path.GetCurve().Offset(dir);

            return intersectingPanel.GetSurfaces().Any(s =>
               {
                   var points = s.IntersectCurve(curveAtWeb, false);
                   if (points == null)
                   {
                       return false;
                   }
                   else
                   {
                       return points.Any(); // Intersection points excluding the ends of the curve 
                   }
               });
        }

        /// <summary>
        /// Three-state cache for IsPenetration, where null means not yet computed.
        /// </summary>
        bool? _isPenetration;

        /// <summary>
        /// If the stiffener is penetrating the panel, or of its end point is attached to the panel.
        /// </summary>
        [XmlIgnore]
        public bool IsPenetration
        {
            get
            {
                var st = ParentStiffener;
                if (st?.ParentPart is ICrossSectionPart crasec)
                {
                    // Set it to penetrated always to avoid stiffener from accidental web connections
                    if (crasec.UseGen2ConnectionsOnLongitudinalStiffeners) return true;
                }

                // Without a penetrated panel, or at a terminated end, the result is false, and the
                // cache is neither read nor written.
                if (!PenetratedPanel.HasValue || IsTerminated)
                {
                    return false;
                }

                if (_isPenetration == null)
                {
                    _isPenetration = IsStiffenerPenetrating(st, LogicalPosition, PenetratedPanel);
                }

                return _isPenetration.Value;
            }
        }

        /// <summary>
        /// True if there IS NO profile over the attachment point. Could be at end or at internal attachment point.
        /// </summary>
        public bool IsTerminated
        {
            get
            {
                var s = ParentStiffener;
                if (s == null)
                {
                    return true;
                }

                // Gen2 cross-section parts are never terminated, matching the always-true
                // penetration that IsPenetration reports for them.
                if (s.ParentPart is ICrossSectionPart crasec)
                {
                    if (crasec.UseGen2ConnectionsOnLongitudinalStiffeners) return false;
                }

                // If this is an end point. Then it is terminated.
                var i = s.StiffenerConnectionConcepts.IndexOf(this);
                // Only the first or last entry, or one missing from the list, is tested. An
                // interior connection counts as continuous even if it lies on a path end.
                if (i <= 0 || i == s.StiffenerConnectionConcepts.Count - 1) // First or last or not in list
                {
                    // Squared distances are compared against SnapSquared; lying on either path end
                    // makes the connection terminated.
                    if (LogicalPosition.DistanceToSquared(s.Path.StartPoint) < Tolerance.SnapSquared || LogicalPosition.DistanceToSquared(s.Path.EndPoint) < Tolerance.SnapSquared)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Display text derived only from IsTerminated.
        /// </summary>
        public string Continuity
        {
            get
            {
                if (IsTerminated)
                {
                    return "Terminated";
                }
                return "Continuous";
            }
        }

        /// <summary>
        /// Runs Init through PenetratedPlate if needed; without a plate the answer is false rather
        /// than null.
        /// </summary>
        public bool? IsWatertight
        {

            get
            {
                if (PenetratedPlate != null)
                {
                    return Utilities.GetWatertight(PenetratedPlate);
                }

                return false;
            }
        }

        [XmlIgnore]
        public double? PsmThickness
        {
            get
            {
                if (PenetratedPlate != null)
                {
                    // ThicknessExpression is parsed as a Length and converted to millimetres.
                    return new Length(PenetratedPlate.ThicknessExpression, null).ConvertTo(Length.Millimetre);
                }
                return null;
            }
        }

        [XmlIgnore]
        public int? PsmMaterialId
        {
            get
            {
                if (PenetratedPlate != null)
                {
                    return PenetratedPlate.MaterialId;
                }

                return null;
            }
        }

        /// <summary>
        /// Cache for PsmWebAngle, where null means not computed. It is filled by the getter,
        /// SetPenetrationAndWebAngle or CopyFrom.
        /// </summary>
        double? _psmWebAngle;

        [XmlIgnore]
        public double? PsmWebAngle
        {
            get
            {
                if (_psmWebAngle != null)
                {
                    return _psmWebAngle;
                }
                // Stiffeners with generation-2 connections report a fixed 90 without touching the
                // cache. Otherwise the computed angle is cached, but a null result is computed
                // again on each read.
                if (ParentStiffener?.SupportsGeneration2Connections ?? false)
                {
                    return 90;
                }

                _psmWebAngle = StiffenerConnectionConcept.ComputePsmWebAngle(ParentStiffener, LogicalPosition, PenetratedPanel);
                return _psmWebAngle;
            }
        }



        /// <summary>
        /// Same lookup as CurrentSlotTemplate, but it ignores the slot type override.
        /// </summary>
        public SlotTemplate DefaultSlotTemplate()
        {
            var slots = Slots.CurrentInstance();
            if (ParentStiffener != null && slots != null)
            {
                var type = DefaultSlotType();
                var slotTemplate = slots.GetSlotTemplate(ParentStiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMillimeter, type, ParentStiffener.ProfilePropertyEntries[0].Properties.IsAsymetric);
                return slotTemplate;
            }

            return null;
        }


        public PrimarySlotTypes DefaultSlotType()
        {
            return PrimarySlotTypes.None;
        }

        public StiffConConstructionTypes DefaultConstructionType()
        {
            return StiffConConstructionTypes.SingleSkin;
        }

        /// <summary>
        /// WebStiff is the default only when a web stiffener is known and the connection either
        /// penetrates or terminates. Everything else, including a continuous stiffener that does
        /// not penetrate, gets None.
        /// </summary>
        public StiffenerAttachmentTypes DefaultStiffenerAttachment()
        {
            if (WebStiffener.HasValue == false || (!IsPenetration && !IsTerminated))
            {
                return StiffenerAttachmentTypes.None;
            }
            return StiffenerAttachmentTypes.WebStiff;
        }

        /// <summary>
        /// Terminated connections, and those without a web stiffener, default to Head. For
        /// continuous ones the parent stiffener direction is compared with the web stiffener's web
        /// direction: above 90 gives Head and 90 or less gives Tail, so 120 gives Head and 30 gives
        /// Tail.
        /// </summary>
        public StiffenerAttachmentOrientatations DefaultStiffenerAttachmentOrientation()
        {
            if (IsTerminated == false)
            {
                var s = WebStiffener.Value;
                if (s != null)
                {
                    var v1 = ParentStiffener.GetDirectionVector(LogicalPosition);
                    var v2 = StiffenerConnectionConcept.GetStiffenerWebDirectionNearPoint(s, LogicalPosition);

                    if (Vector3D.AngleBetween(v2, v1) > 90)
                    {
                        return StiffenerAttachmentOrientatations.Head;
                    }

                    return StiffenerAttachmentOrientatations.Tail;
                }
            }

            return StiffenerAttachmentOrientatations.Head;
        }

        /// <summary>
        /// The first bracket in ship data flagged as a tripping bracket, or null without ship data.
        /// </summary>
        public BracketTemplate DefaultTrippingBracket()
        {
            var shipData = ShipData.CurrentInstance();
            if (shipData == null)
            {
                return null;
            }

            return shipData.BracketTemplates.BracketList.FirstOrDefault(p => p.IsTrippingBracket);
        }

        /// <summary>
        /// Slaves forward to their master. Otherwise the first StraightSH bracket whose attachment
        /// type matches the current attachment is chosen; other attachments, or missing ship data,
        /// give null.
        /// </summary>
        public BracketTemplate Default_ToeBracket()
        {
            if (MasterConnectionForWebStiff != null)
            {
                return MasterConnectionForWebStiff.Default_ToeBracket();
            }
            var shipData = ShipData.CurrentInstance();
            if (shipData == null)
            {
                return null;
            }

            var att = CurrentStiffenerAttachment();
            if (att == StiffenerAttachmentTypes.WebStiff)
            {
                return shipData.BracketTemplates.BracketList.FirstOrDefault(p => p.mAttachmentType == StiffenerAttachmentTypes.WebStiff && p.mBracketType == BracketTypes.StraightSH);
            }
            if (att == StiffenerAttachmentTypes.TripBracket)
            {
                return shipData.BracketTemplates.BracketList.FirstOrDefault(p => p.mAttachmentType == StiffenerAttachmentTypes.TripBracket && p.mBracketType == BracketTypes.StraightSH);
            }
            return null;
        }

        /// <summary>
        /// Slaves forward to their master; an independent connection has no default backing
        /// bracket.
        /// </summary>
        public BracketTemplate Default_BackingBracket()
        {
            if (MasterConnectionForWebStiff != null)
            {
                return MasterConnectionForWebStiff.Default_BackingBracket();
            }
            return null;
        }
        #endregion  Get override value or default value


        /// <summary>
        /// Evaluates a string on this connection to see if it is matched.
        /// Supported string format: 
        ///  "webstif" or "noweb" means that CurrentStiffenerAttachment is or is not webstif
        ///  "-50 &lt; z &lt; 50" = is its Z position closer to keel than 50 mm
        /// </summary>
        bool IsCriteria(string mCriteria)
        {
            // Null never matches, and a lone "*" matches before any parsing.
            if (mCriteria == null)
                return false;
            if (mCriteria == "*")
                return true;

            // Lower-casing makes keywords such as WebStif or OR case-insensitive.
            mCriteria = mCriteria.ToLower();

            bool iscriteria = false;
            double from = 0;
            double to = 0;
            // Parsing splits first on "|" or " or ", then each part on "&" or "and", then each
            // term on "<" and ">". For "-50 < z < 50" the last split gives "-50 ", " z " and "
            // 50", which the first branch parses as a range.
            var orSplit = mCriteria.Split(new[] { "|", " or " }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var orItem in orSplit)
            {
                var andSplit = orItem.Split(new[] { "&", "and" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var maIitem in andSplit)
                {
                    var split = maIitem.Split(new[] { "<", ">" }, StringSplitOptions.RemoveEmptyEntries);
                    if (split.Length == 3 && split[1].Trim() == "z" && Double.TryParse(split[0], out from) && Double.TryParse(split[2], out to))
                    {
                        // -50 < z < 50
                        double v = LogicalPosition.Z * 1000;
                        // Z is scaled by 1000, so the bounds are millimetres while positions are
                        // metres. Z of 0.02 gives 20, inside -50 to 50, so the term matches; both
                        // bounds are exclusive.
                        iscriteria = v > from && v < to;
                    }
                    else if (split.Length == 2 && Double.TryParse(split[0], out from))
                    {
                        if (split[0].Trim() == "hw")
                        {
                            iscriteria = 150 > to;
                        }
                        else if (split[0].Trim() == "z")
                        {
                            iscriteria = LogicalPosition.Z * 1000 < from;
                        }
                    }
                    else if (split.Length == 2 && Double.TryParse(split[1], out to))
                    {
                        if (split[0].Trim() == "hw")
                        {
                            iscriteria = 150 > to;
                        }
                        else if (split[0].Trim() == "z")
                        {
                            iscriteria = LogicalPosition.Z * 1000 < to;
                        }
                    }
                    else if (split.Length == 1)
                    {
                        // Single-word terms test the current attachment, with "noweb" checked
                        // before "webstif".
                        if (split[0].Contains("noweb"))
                        {
                            iscriteria = CurrentStiffenerAttachment() != StiffenerAttachmentTypes.WebStiff;
                        }
                        else if (split[0].Contains("webstif"))
                        {
                            iscriteria = CurrentStiffenerAttachment() == StiffenerAttachmentTypes.WebStiff;
                        }
                        else
                        {
                            // An unrecognised single term is logged and leaves the running result
                            // unchanged.
                            LogService.InfoMessage("Stiffener connection", "Unknown keyword: '" + split[0] + "'.", doWriteConsole: true);
                        }
                    }
                }
            }

            return iscriteria;
        }


        /// <summary>
        /// Counts only this object's own UserOverrides, not those of a master connection that its
        /// reads are forwarded to.
        /// </summary>
        public virtual bool IsSomethingUserDefined
        {
            get
            {
                return this.UserOverrides.Count > 0;
            }
        }

        #region Properties that wraps the "UserOverrides" dictionary
        /// <summary>
        /// Each User_ property reads through GetUserValue, which forwards to the master for slaves.
        /// It writes through SetUserOverride into this object's own list and then stores the value
        /// in a private backing field through SetValue. The getters never read that backing field.
        /// </summary>
        [XmlIgnore]
        public double? User_PsmThickness
        {
            get
            {
                return GetUserOverrideD(Overrideables.PsmThickness);
            }
            set
            {
                SetUserOverride(Overrideables.PsmThickness, value);
                SetValue(ref _user_PsmThickness, value, () => this.User_PsmThickness);

            }
        }
        double? _user_PsmThickness;

        [XmlIgnore]
        public int? User_PsmMaterial
        {
            get
            {
                return GetUserOverrideI(Overrideables.PsmMaterial);
            }
            set
            {
                SetUserOverride(Overrideables.PsmMaterial, value);
                SetValue(ref _user_PsmMaterial, value, () => this.User_PsmMaterial);
            }
        }
        int? _user_PsmMaterial;

        [XmlIgnore]
        public double? User_PsmWebAngle
        {
            get
            {
                return GetUserOverrideD(Overrideables.PsmWebAngle);
            }
            set
            {
                SetUserOverride(Overrideables.PsmWebAngle, value);
                SetValue(ref _user_PsmWebAngle, value, () => this.User_PsmWebAngle);
            }
        }
        double? _user_PsmWebAngle;

        public string User_ConstructionType
        {
            get
            {
                return GetUserOverride(Overrideables.ConstructionType);
            }
            set
            {
                SetUserOverride(Overrideables.ConstructionType, value);
                SetValue(ref _user_ConstructionType, value, () => this.User_ConstructionType);
            }
        }
        string _user_ConstructionType;

        /// <summary>
        /// Enum overrides are stored by member name, so a stored string that no longer parses reads
        /// back as null. Setting null removes the entry.
        /// </summary>
        [XmlIgnore]
        public StiffenerAttachmentTypes? User_StiffenerAttachment
        {
            get
            {
                var val = GetUserOverride(Overrideables.StiffenerAttachment);
                return Enum.TryParse<StiffenerAttachmentTypes>(val, out var value) ? value : null;
            }
            set
            {
                SetUserOverride(Overrideables.StiffenerAttachment, value == null ? null : value.ToString());
                SetValue(ref _user_StiffenerAttachment, value, () => this.User_StiffenerAttachment);
            }
        }
        StiffenerAttachmentTypes? _user_StiffenerAttachment;


        [XmlIgnore]
        public StiffenerAttachmentOrientatations? User_WSTBOrientation
        {
            get
            {
                var val = GetUserOverride(Overrideables.WebStifTripBr_Orientation);
                return Enum.TryParse<StiffenerAttachmentOrientatations>(val, out var value) ? value : null;
            }
            set
            {
                SetUserOverride(Overrideables.WebStifTripBr_Orientation, value == null ? null : value.ToString());
                SetValue(ref _user_WSTBOrientation, value, () => this.User_WSTBOrientation);
            }
        }
        StiffenerAttachmentOrientatations? _user_WSTBOrientation;


        /// <summary>
        /// Holds either a profile name, read by CurrentWSTBProfile, or, for tripping brackets, a
        /// bracket table id as text, read by CurrentTrippingBracket.
        /// </summary>
        [XmlIgnore]
        public string User_WSTBProfile
        {
            get
            {
                return GetUserOverride(Overrideables.WebStifTripBr_Profile);
            }
            set
            {
                SetUserOverride(Overrideables.WebStifTripBr_Profile, value);
                SetValue(ref _user_WSTBProfile, value, () => this.User_WSTBProfile);
            }
        }
        string _user_WSTBProfile;


        [XmlIgnore]
        public int? User_WSTBMaterial
        {
            get
            {
                return GetUserOverrideI(Overrideables.WebStifTripBr_Material);
            }
            set
            {
                SetUserOverride(Overrideables.WebStifTripBr_Material, value);
                SetValue(ref _user_WSTBMaterial, value, () => this.User_WSTBMaterial);
            }
        }
        int? _user_WSTBMaterial;


        [XmlIgnore]
        public PrimarySlotTypes? User_SlotType
        {
            get
            {
                var val = GetUserOverride(Overrideables.SlotType);
                return Enum.TryParse<PrimarySlotTypes>(val, out var value) ? value : null;
            }
            set
            {
                SetUserOverride(Overrideables.SlotType, value == null ? null : value.ToString());
                SetValue(ref _User_SlotType, value, () => this.User_SlotType);
            }
        }
        PrimarySlotTypes? _User_SlotType;

        [XmlIgnore]
        public double? User_D1
        {
            get
            {
                return GetUserOverrideD(Overrideables.D1);
            }
            set
            {
                SetUserOverride(Overrideables.D1, value);
                SetValue(ref _user_D1, value, () => this.User_D1);
            }
        }
        double? _user_D1;



        [XmlIgnore]
        public double? User_D2
        {
            get
            {
                return GetUserOverrideD(Overrideables.D2);
            }
            set
            {
                SetUserOverride(Overrideables.D2, value);
                SetValue(ref _user_D2, value, () => this.User_D2);
            }
        }
        double? _user_D2;


        [XmlIgnore]
        public double? User_D3
        {
            get
            {
                return GetUserOverrideD(Overrideables.D3);
            }
            set
            {
                SetUserOverride(Overrideables.D3, value);
                SetValue(ref _user_D3, value, () => this.User_D3);
            }
        }
        double? _user_D3;


        [XmlIgnore]
        public double? User_D4
        {
            get
            {
                return GetUserOverrideD(Overrideables.D4);
            }
            set
            {
                SetUserOverride(Overrideables.D4, value);
                SetValue(ref _user_D4, value, () => this.User_D4);
            }
        }
        double? _user_D4;


        [XmlIgnore]
        public double? User_D5
        {
            get
            {
                return GetUserOverrideD(Overrideables.D5);
            }
            set
            {
                SetUserOverride(Overrideables.D5, value);
                SetValue(ref _user_D5, value, () => this.User_D5);
            }
        }
        double? _user_D5;


        [XmlIgnore]
        public double? User_LugThickness
        {
            get
            {
                return GetUserOverrideD(Overrideables.LugThickness);
            }
            set
            {
                SetUserOverride(Overrideables.LugThickness, value);
                SetValue(ref _user_LugThickness, value, () => this.User_LugThickness);
            }
        }
        double? _user_LugThickness;

        [XmlIgnore]
        public int? User_LugMaterial
        {
            get
            {
                return GetUserOverrideI(Overrideables.LugMaterial);
            }
            set
            {
                SetUserOverride(Overrideables.LugMaterial, value);
                SetValue(ref _user_LugMaterial, value, () => this.User_LugMaterial);
            }
        }
        int? _user_LugMaterial;




        [XmlIgnore]
        public double? User_Slot_WeldLegLength
        {
            get
            {
                return GetUserOverrideD(Overrideables.Slot_WeldLegLength);
            }
            set
            {
                SetUserOverride(Overrideables.Slot_WeldLegLength, value);
                SetValue(ref _user_Slot_WeldLegLength, value, () => this.User_Slot_WeldLegLength);
            }
        }
        double? _user_Slot_WeldLegLength;






        /// <summary>
        /// Reads and writes go to the master when this connection is a slave, so both sides of a
        /// two-sided connection share one toe bracket choice. The text is a bracket id, and a
        /// negative id means none.
        /// </summary>
        [XmlIgnore]
        public string User_Bracket_Toe
        {
            get
            {
                if (MasterConnectionForWebStiff == null) return GetUserOverride(Overrideables.Bracket_Toe);
                else return MasterConnectionForWebStiff.User_Bracket_Toe;
            }
            set
            {
                if (MasterConnectionForWebStiff != null)
                {
                    MasterConnectionForWebStiff.User_Bracket_Toe = value;
                }
                else
                {
                    SetUserOverride(Overrideables.Bracket_Toe, value);
                    SetValue(ref _user_Bracket_Toe, value, () => this.User_Bracket_Toe);
                }
            }
        }
        string _user_Bracket_Toe;

        /// <summary>
        /// Forwards to the master exactly like User_Bracket_Toe, so the backing bracket choice is
        /// also shared between master and slave.
        /// </summary>
        [XmlIgnore]
        public string User_Bracket_Backing
        {
            get
            {
                if (MasterConnectionForWebStiff == null) return GetUserOverride(Overrideables.Bracket_Backing);
                else return MasterConnectionForWebStiff.User_Bracket_Backing;
            }
            set
            {
                if (MasterConnectionForWebStiff != null)
                {
                    MasterConnectionForWebStiff.User_Bracket_Backing = value;
                }
                else
                {
                    SetUserOverride(Overrideables.Bracket_Backing, value);
                    SetValue(ref _user_Bracket_Backing, value, () => this.User_Bracket_Backing);
                }
            }
        }
        string _user_Bracket_Backing;


        [XmlIgnore]
        public double? User_Bracket_WeldLegLength
        {
            get
            {
                return GetUserOverrideD(Overrideables.Bracket_WeldLegLength);
            }
            set
            {
                SetUserOverride(Overrideables.Bracket_WeldLegLength, value);
                SetValue(ref _user_Bracket_WeldLegLength, value, () => this.User_Bracket_WeldLegLength);
            }
        }
        double? _user_Bracket_WeldLegLength;




        [XmlIgnore]
        public double? User_ConLength_Dw
        {
            get
            {
                return GetUserOverrideD(Overrideables.ConLength_Dw);
            }
            set
            {
                SetUserOverride(Overrideables.ConLength_Dw, value);
                SetValue(ref _user_ConLength_Dw, value, () => this.User_ConLength_Dw);
            }
        }
        double? _user_ConLength_Dw;


        [XmlIgnore]
        public double? User_ConLength_Dwc
        {
            get
            {
                return GetUserOverrideD(Overrideables.ConLength_Dwc);
            }
            set
            {
                SetUserOverride(Overrideables.ConLength_Dwc, value);
                SetValue(ref _user_ConLength_Dwc, value, () => this.User_ConLength_Dwc);
            }
        }
        double? _user_ConLength_Dwc;


        [XmlIgnore]
        public double? User_ConLength_Dw_BackBr
        {
            get
            {
                return GetUserOverrideD(Overrideables.ConLength_Dw_BackBr);
            }
            set
            {
                SetUserOverride(Overrideables.ConLength_Dw_BackBr, value);
                SetValue(ref _user_ConLength_Dw_BackBr, value, () => this.User_ConLength_Dw_BackBr);
            }
        }
        double? _user_ConLength_Dw_BackBr;


        [XmlIgnore]
        public double? User_ConLength_Dwc_BackBr
        {
            get
            {
                return GetUserOverrideD(Overrideables.ConLength_Dwc_BackBr);
            }
            set
            {
                SetUserOverride(Overrideables.ConLength_Dwc_BackBr, value);
                SetValue(ref _user_ConLength_Dwc_BackBr, value, () => this.User_ConLength_Dwc_BackBr);
            }
        }
        double? _user_ConLength_Dwc_BackBr;




        [XmlIgnore]
        public double? User_GeoStressFactor_Ka_A
        {
            get
            {
                return GetUserOverrideD(Overrideables.GeoStressFactor_Ka_A);
            }
            set
            {
                SetUserOverride(Overrideables.GeoStressFactor_Ka_A, value);
                SetValue(ref _user_GeoStressFactor_Ka_A, value, () => this.User_GeoStressFactor_Ka_A);
            }
        }
        double? _user_GeoStressFactor_Ka_A;


        [XmlIgnore]
        public double? User_GeoStressFactor_Kb_A
        {
            get
            {
                return GetUserOverrideD(Overrideables.GeoStressFactor_Kb_A);
            }
            set
            {
                SetUserOverride(Overrideables.GeoStressFactor_Kb_A, value);
                SetValue(ref _user_GeoStressFactor_Kb_A, value, () => this.User_GeoStressFactor_Kb_A);
            }
        }
        double? _user_GeoStressFactor_Kb_A;


        [XmlIgnore]
        public double? User_GeoStressFactor_Ka_B
        {
            get
            {
                return GetUserOverrideD(Overrideables.GeoStressFactor_Ka_B);
            }
            set
            {
                SetUserOverride(Overrideables.GeoStressFactor_Ka_B, value);
                SetValue(ref _user_GeoStressFactor_Ka_B, value, () => this.User_GeoStressFactor_Ka_B);
            }
        }
        double? _user_GeoStressFactor_Ka_B;


        [XmlIgnore]
        public double? User_GeoStressFactor_Kb_B
        {
            get
            {
                return GetUserOverrideD(Overrideables.GeoStressFactor_Kb_B);
            }
            set
            {
                SetUserOverride(Overrideables.GeoStressFactor_Kb_B, value);
                SetValue(ref _user_GeoStressFactor_Kb_B, value, () => this.User_GeoStressFactor_Kb_B);
            }
        }
        double? _user_GeoStressFactor_Kb_B;
        #endregion Properties that wraps the "UserOverrides" dictionary  


        /// <summary>
        /// True if no element should be shown/created for this connection: an end point of an imported model,
        /// or a connection without a penetrated panel in a global model.
        /// </summary>
        public bool IsHidden
        {
            get
            {
                // Imported OCX connections hide only their end points. Otherwise a connection with
                // a penetrated panel is shown, and one without a panel is hidden only when its
                // part is a global model.
                if (IsImportedOcx)
                {
                    // This will be solved in CreateAPI do not create elements.
                    return IsTerminated; // So it is an end point!
                }

                if (PenetratedPanel.HasValue)
                {
                    return false;
                }

                var isHidden = ParentStiffener?.ParentPart?.IsGlobalModel ?? false;
                return isHidden;
            }
        }

        /// <summary>
        /// True with a penetrated panel, or for stiffeners supporting generation-2 connections even
        /// without one.
        /// </summary>
        public bool IsConnectedToPanel
        {
            get
            {
                if (PenetratedPanel.HasValue)
                {
                    return true;
                }

                return ParentStiffener?.SupportsGeneration2Connections ?? false;
            }
        }

        /// <summary>
        /// Looks only at this object's own list, unlike GetUserValue, which forwards to a master.
        /// </summary>
        private bool HasUserOverride(Overrideables type)
        {
            if (type == Overrideables.Undefined)
            {
                return false;
            }

            var typeStr = type.ToString();
            return UserOverrides.Any(z => z.Key == typeStr);

        }

        /// <summary>
        /// Writes into this object's own list even for a slave, whereas GetUserValue reads a
        /// slave's values from its master. Requires ParentStiffener and its ParentPart, whose
        /// LastModified is stamped on every call that gets past the equality check.
        /// </summary>
        public void SetUserOverride(Overrideables type, string value)
        {
            if (type == Overrideables.Undefined)
            {
                throw new Exception("Set undefined user value is not allowed.");
            }

            var typeStr = type.ToString();
            var tmp = UserOverrides.FirstOrDefault(z => z.Key == typeStr);
            // The existing entry is found by its key name; an entry with an empty key counts as
            // none.
            if (!string.IsNullOrEmpty(tmp.Key))
            {
                // Check if it is the same... (such that we don't change the modifiedDate)
                if (tmp.IsSameValue(value))
                {
                    // Returning before the timestamp update means re-setting an unchanged value
                    // does not mark the part as modified.
                    return;
                }

                UserOverrides.Remove(tmp);
            }

            // Blank text only removes the old entry, which is how a text override is cleared.
            if (!string.IsNullOrWhiteSpace(value))
            {
                UserOverrides.Add(new UserValue(type, value));
            }
            // Save date on part. This way we catch all changes.
            ParentStiffener.ParentPart.LastModified = DateTime.Now;
        }

        /// <summary>
        /// Numeric variant. Null clears the entry, and an equal value leaves both the list and
        /// LastModified alone. Clearing a key that has no entry still stamps LastModified.
        /// </summary>
        private void SetUserOverride(Overrideables type, double? value)
        {
            if (type == Overrideables.Undefined)
            {
                throw new Exception("Set undefined user value is not allowed.");
            }

            var typeStr = type.ToString();

            var tmp = UserOverrides.FirstOrDefault(z => z.Key == typeStr);
            if (!string.IsNullOrEmpty(tmp.Key))
            {
                // Check if it is the same... (such that we don't change the modifiedDate)
                if (value != null && tmp.IsSameValue(value.Value))
                {
                    return;
                }

                UserOverrides.Remove(tmp);
            }

            if (value != null)
            {
                UserOverrides.Add(new UserValue(type, value.Value));
            }
            // Save date on part. This way we catch all changes.
            ParentStiffener.ParentPart.LastModified = DateTime.Now;
        }

        public string GetUserOverride(Overrideables type)
        {
            return GetUserValue(type).Value;
        }

        public double? GetUserOverrideD(Overrideables type)
        {
            var tmp = GetUserValue(type);
            return tmp.ValueD;
        }
        public int? GetUserOverrideI(Overrideables type)
        {
            var tmp = GetUserValue(type);
            return tmp.ValueI;
        }

        /// <summary>
        /// Follows the master chain to a connection without a master, then finds the entry by
        /// Overrideables name. A missing entry comes back as whatever FirstOrDefault yields, which
        /// the callers treat as empty.
        /// </summary>
        UserValue GetUserValue(Overrideables type)
        {
            if (MasterConnectionForWebStiff != null)
            {
                return MasterConnectionForWebStiff.GetUserValue(type);
            }

            var typeStr = type.ToString();
            var val = UserOverrides.FirstOrDefault(z => z.Key == typeStr);
            return val;
        }

        /// <summary>
        /// Only the penetrated panel reference is re-resolved after loading; the plate and caches
        /// are rebuilt later by Init and the lazy getters.
        /// </summary>
        protected override void OnDeserialized()
        {
            base.OnDeserialized();
            ResolveReference(ref _penetratedPanel);
        }

        /// <summary>
        /// Returns a string identifying the position X, Y or Z coordinate.
        /// </summary>
        public string GetPosInfo()
        {
            // Chooses the axis the stiffener runs along at this point, where one component must
            // exceed the sum of the other two. For direction (0.9, 0.3, 0.1), 0.9 > 0.4 picks x;
            // for (0.6, 0.5, 0.2) no axis dominates and the result is empty.
            var dir = ParentStiffener.Path.GetCurve().GetDirectionVector(LogicalPosition);
            var abs_dirx = Math.Abs(dir.X);
            var abs_diry = Math.Abs(dir.Y);
            var abs_dirz = Math.Abs(dir.Z);

            if ((abs_dirx > (abs_diry + abs_dirz)))
            {
                var ft = FrameTable.CurrentInstance();
                if (ft != null)
                {
                    // The frame table receives the x position converted to millimetres, as
                    // invariant-culture text, and its answer is shown after "#".
                    var formattedFrame = ft.Convert_PosToFrame((LogicalPosition.X * 1000).ToString(System.Globalization.CultureInfo.InvariantCulture));
                    return " (#" + formattedFrame + ")";
                }
                else
                {
                    // Without a frame table, x is shown in metres with three decimals, while y and
                    // z below are shown in whole millimetres.
                    return string.Format("at x={0:F3}", LogicalPosition.X);
                }
            }
            if ((abs_diry > abs_dirx + abs_dirz))
            {
                return string.Format(" (y={0:0})", LogicalPosition.Y * 1000);
            }
            if ((abs_dirz > abs_dirx + abs_diry))
            {
                return string.Format(" (z={0:0})", LogicalPosition.Z * 1000);
            }
            // Not perpendicular to any main direction
            return string.Empty;
        }

        /// <summary>
        /// Looks up an override by raw key string in this object's own list, so keys must match
        /// Overrideables names such as "D1". Otherwise the default is formatted with the current
        /// culture, and an empty string is returned when both are missing.
        /// </summary>
        public string GetValueData(string v, double? defValue)
        {
            var t = UserOverrides.FirstOrDefault(b => b.Key == v);
            if (t.Value != null)
            {
                return t.Value;
            }

            if (defValue != null)
            {
                return defValue.ToString();
            }

            return "";
        }

        public string GetSlotDimensionText()
        {
            string q = string.Empty;
            var template = CurrentSlotTemplate();
            if (template != null)
            {
                var d1 = GetValueData("D1", template.mD1);
                var d2 = GetValueData("D2", template.mD2);
                var d3 = GetValueData("D3", template.mD3);
                var d4 = GetValueData("D4", template.mD4);
                var d5 = GetValueData("D5", template.mD5);

                // The number of listed values depends on the resolved slot type: ID3 gives four,
                // ID4 five, ID6 three, and the other ID types two. With template D1 30 and D2 40
                // and a D1 override of 35, an ID1 slot gives "35,40". Types outside ID1 to ID8
                // give an empty string.
                var slotType = CurrentSlotType();

                if (slotType == SlotTypes.ID1)
                {
                    q = d1 + "," + d2;
                }
                else if (slotType == SlotTypes.ID2)
                {
                    q = d1 + "," + d2;
                }
                else if (slotType == SlotTypes.ID3)
                {
                    q = d1 + "," + d2 + "," + d3 + "," + d4;
                }
                else if (slotType == SlotTypes.ID4)
                {
                    q = d1 + "," + d2 + "," + d3 + "," + d4 + "," + d5;
                }
                else if (slotType == SlotTypes.ID5)
                {
                    q = d1 + "," + d2;
                }
                else if (slotType == SlotTypes.ID6)
                {
                    q = d1 + "," + d2 + "," + d3;
                }
                else if (slotType == SlotTypes.ID7)
                {
                    q = d1 + "," + d2;
                }
                else if (slotType == SlotTypes.ID8)
                {
                    q = d1 + "," + d2;
                }
            }
            return q;
        }

        /// <summary>
        /// Lug slots are ID3 to ID6; ID1, ID2, ID7, ID8 and any other type are not.
        /// </summary>
        bool IsLug()
        {
            var slotType = CurrentSlotType();
            if (slotType == SlotTypes.ID1 ||
                slotType == SlotTypes.ID2 ||
                slotType == SlotTypes.ID7 ||
                slotType == SlotTypes.ID8)
            {
                return false;
            }
            if (slotType == SlotTypes.ID3 ||
                slotType == SlotTypes.ID4 ||
                slotType == SlotTypes.ID5 ||
                slotType == SlotTypes.ID6)
            {
                return true;
            }

            return false;
        }

        public string GetLugText()
        {
            if (!IsLug())
            {
                return string.Empty;
            }

            // Thickness and material fall back from the lug override, to the PSM override, to the
            // penetrated plate, without going through CurrentValueD. For example, no lug
            // thickness, a PSM override of 12 and a plate of 10 gives t=12.
            var lugThickness = User_LugThickness != null ? User_LugThickness : (User_PsmThickness != null ? User_PsmThickness : PsmThickness);
            var lugMaterial = User_LugMaterial != null ? User_LugMaterial : (User_PsmMaterial != null ? User_PsmMaterial : PsmMaterialId);

            string q = string.Empty;
            if (lugThickness != null || lugMaterial != null)
            {
                if (lugThickness != null)
                {
                    q += "t=" + lugThickness;
                }
                if (lugMaterial != null)
                {
                    // The material label is looked up by id in Materials.MaterialSelectionList.
                    q += (string.IsNullOrEmpty(q) ? "" : " , ") + Materials.MaterialSelectionList.FirstOrDefault(b => b.Key == lugMaterial).Value;
                }
            }
            if (!string.IsNullOrEmpty(q))
            {
                q = "Lug: " + q;
            }

            return q;
        }


        // Only used to display part of the data in a tool tip.
        public string ToolTipInfo()
        {
            // Init runs first so the plate, web stiffener and master link used below are current.
            if (!_initiated)
            {
                Init();
            }

            var sb = new List<String>();

            bool attachmentFound = false;

            sb.Add("ID: " + Name);
            if (PenetratedPanel.HasValue)
            {
                sb.Add(PenetratedPanel.ToString());
            }
            else
            {
                sb.Add("Panel: None");
            }

            // Only penetrating, non-terminated connections list slot, plate and attachment
            // details; terminated ones go straight to the bracket lines.
            if (IsTerminated)
            {
                sb.Add("Terminated");
                attachmentFound = true;
            }
            else if (!IsPenetration)
            {
                sb.Add("Not penetrating");
            }
            else
            {
                sb.Add("Slot: " + CurrentPrimarySlotType().ToName());
                var slotDim = GetSlotDimensionText();
                if (!string.IsNullOrEmpty(slotDim))
                {
                    sb.Add("Dim: " + slotDim);
                }

                var plt = PenetratedPlate;
                var attType = CurrentStiffenerAttachment();

                var psmMatId = CurrentPsmMaterialName();
                var psmThickness = CurrentValueD(Overrideables.PsmThickness);
                var psmAngle = CurrentValueD(Overrideables.PsmWebAngle);

                string q = string.Empty;
                if (PenetratedPlate != null)
                {
                    if (psmThickness != null)
                    {
                        q += "t=" + psmThickness.Value.ToString("F1");
                    }
                    if (psmMatId != null)
                    {
                        q += (string.IsNullOrEmpty(q) ? "" : " , ") + psmMatId;
                    }
                    if (psmAngle != null)
                    {
                        q += (string.IsNullOrEmpty(q) ? "" : " , ") + psmAngle.ToString() + " deg";
                    }
                }
                if (!string.IsNullOrEmpty(q))
                {
                    sb.Add("Plate: " + q);
                }

                if (attType == StiffenerAttachmentTypes.TripBracket)
                {
                    sb.Add("Attachment: Tripping bracket");
                    attachmentFound = true;
                }
                else if (attType == StiffenerAttachmentTypes.WebStiff)
                {
                    sb.Add("Attachment: Web stiffener");
                    attachmentFound = true;
                }
                else
                {
                    sb.Add("Attachment: None");
                }
            }

            // Bracket lines appear for terminated connections and for penetrating ones with a
            // web-stiffener or tripping-bracket attachment.
            if (attachmentFound)
            {
                var bracket = CurrentToeBracket();
                if (bracket != null)
                {
                    sb.Add("Connection detail: " + bracket.Group1Text + " " + bracket.Group2Text);
                }
                bracket = CurrentBackingBracket();
                if (bracket != null)
                {
                    sb.Add("Backing bracket: " + bracket.GroupBackingBracket);
                }
            }
            return string.Join("\n", sb);
        }




        /// <summary>
        /// Returns the other part of a two part connection. Returns null if none.
        /// -Based on position and WebStiffener-
        /// </summary>
        public StiffenerConnectionConcept TryFindSlaveConnection()
        {
            return TryFindSlaveConnection(this);
        }


        /// <summary>
        /// Returns the other part of a two part connection. Returns null if none.
        /// -Based on position and WebStiffener-
        /// </summary>
        public static StiffenerConnectionConcept TryFindSlaveConnection(StiffenerConnectionConcept conn)
        {
            // Searches the web stiffener's own connections for one within the parent stiffener's
            // web height plus 0.01 of this position, so within 0.31 for a 0.3 web. A null or
            // terminated connection, a missing web stiffener, or any exception during the search
            // gives null.
            try
            {
                if (conn?.IsTerminated == false)
                {
                    Stiffener webStiffener = conn.WebStiffener.Value;
                    if (webStiffener != null)
                    {
                        var distanceTolerance = conn.ParentStiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter + 0.01;
                        var res = webStiffener.StiffenerConnectionConcepts.FirstOrDefault(c =>
                                       ((c.LogicalPosition.DistanceTo(conn.LogicalPosition) < distanceTolerance))
                                       );
                        return res;
                    }
                }
            }
            catch
            {
            }
            return null;
        }


        /// <summary>
        /// Field-by-field copy used for cloning and undo. References go through copyMap, so with a
        /// null map the panel, web stiffener, master and plate become null. The position goes
        /// through transInfo, or is copied as is.
        /// </summary>
        public void CopyFrom(StiffenerConnectionConcept originalConcept, TransformationInfo transInfo, GALDALOR.Commons.Plugin.Interfaces.ICopyMappings copyMap)
        {
            this.PenetratedPanel = copyMap?.GetCopy(originalConcept._penetratedPanel.Value);
            // Assigned after the PenetratedPanel setter, which clears the penetration cache, so
            // the copied value survives.
            this._isPenetration = originalConcept._isPenetration;
            this.WebStiffener = copyMap?.GetCopy(originalConcept._webStiffener.Value);

            this.MasterConnectionForWebStiff = copyMap?.GetCopy(originalConcept.MasterConnectionForWebStiff); // May not have been created yet.
            // Written to the field directly so the LogicalPosition setter does not clear the
            // caches just copied.
            this._logicalPosition = transInfo?.TransformPoint(originalConcept._logicalPosition) ?? originalConcept._logicalPosition;
            this._psmWebAngle = originalConcept._psmWebAngle;
            this._penetratedPlate = copyMap?.GetCopy(originalConcept._penetratedPlate);


            // Overrides are duplicated as new entries appended to this object's list.
            foreach (var p in originalConcept.UserOverrides)
            {
                this.UserOverrides.Add(new UserValue(p.Key, p.Value) );
            }

            // Avoid updating items on copy if possible. Added for undo.
            if (originalConcept._initiated)
            {
                // The copy is marked initialized only when the panel, plate and web stiffener are
                // the same objects as in the original. Reading PenetratedPlate here runs Init on
                // the copy, because _initiated is still false at this point.
                if (this.PenetratedPanel.Value == originalConcept.PenetratedPanel.Value && this.PenetratedPlate == originalConcept.PenetratedPlate)
                {
                    if (this.WebStiffener.Value == originalConcept.WebStiffener.Value)
                    {
                        this._initiated = true;
                    }
                }
            }

            CopyFromTypeSpecific(originalConcept);
        }

        /// <summary>
        /// Hook called last by CopyFrom so subclasses copy their own fields after the base state is
        /// in place.
        /// </summary>
        protected virtual void CopyFromTypeSpecific(StiffenerConnectionConcept originalConcept)
        {
            ;
        }

        /// <summary>
        /// In case this connection is made for an imported ocx model.
        /// </summary>
        [XmlIgnore]
        public ConnectionConfiguration ConnectionConfiguration { get; set; }

        /// <summary>
        /// Indicates if this is an imported ocx model.
        /// </summary>
        public bool IsImportedOcx
        {
            get
            {
                return (ConnectionConfiguration != null);
            }
        }

        /// <summary>
        /// Subclasses override this so CreateCopy returns an instance of their own type.
        /// </summary>
        protected virtual StiffenerConnectionConcept CreateNewObjectOfSameType()
        {
            return new StiffenerConnectionConcept();
        }

        /// <summary>
        /// Creates a blank instance of the runtime type and fills it through CopyFrom with the
        /// given transformation and mapping.
        /// </summary>
        public StiffenerConnectionConcept CreateCopy(TransformationInfo transInfo, GALDALOR.Commons.Plugin.Interfaces.ICopyMappings mapping)
        {
            var newConnection = CreateNewObjectOfSameType();
            newConnection.CopyFrom(this, transInfo, mapping);
            return newConnection;
        }
    }
}
