/*
 * Keeps one room of a surface geometry model and links it, through an integer id and a cached row
 * reference, to a compartment row in a CSIS ship data set. Mapping methods add or remove a
 * point-in-tank entry at the room's centre of gravity on the target row. In symmetric models whose
 * geometry part has no starboard extent, they repeat that work for the mirrored room.
 * UpdateCSISCompartmentData copies volume, centre of gravity, bounding box, heel points,
 * cross-section tank geometry and geometry points into the row, writing each column only when the
 * data set allows it. Other methods search for best-fitting rows, build pick lists, estimate a
 * compartment type from watertight face function types, and join or split rows. Geometry values
 * are multiplied by 1000 for the row calls, while frame positions are divided by 1000 on the way
 * back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using System.Text.Json.Serialization;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.Hull.Basis;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ComponentModel;

namespace GALDALOR.Commons.SurfaceGeometry;

/// <summary>
/// Marked for binary serialization, where the [NonSerialized] fields (cells, row reference,
/// geometry part) are dropped; JSON instead skips every member marked JsonIgnore.
/// </summary>
[Serializable]
public class Compartment
{
    /// <summary>
    /// Starts as an empty list when either constructor runs; exposed through Cells, which
    /// EstimateCompartmentType, UpdateCSISCompartmentData and the global model search read.
    /// </summary>
    [NonSerialized] private List<GALDALOR.Commons.RefGeometry.RefCell3D> _cells = new List<GALDALOR.Commons.RefGeometry.RefCell3D>();
    /// <summary>
    /// Cache for GetCorrespondingGlobalModelCompartment; once non-null it is returned without
    /// searching the global model again.
    /// </summary>
    private Compartment _globalModelReference;
    /// <summary>
    /// Row object behind CsisMapping, typed as object and read through casts to CCompartment, so a
    /// value of any other type behaves like no link.
    /// </summary>
    [NonSerialized] private object _csisReference;
    [NonSerialized] private GeometryPart _geometryPart;
    /// <summary>
    /// Filled on first read of IsStarboardTwin and never reset, so it keeps the first answer even
    /// if the bounding box or the symmetry services change later.
    /// </summary>
    private bool? _isStarboardTwin;

    /// <summary>
    /// CsisMapping -1 marks the room as unmapped, and every method here that tests CsisMapping &lt;
    /// 0 treats that as no link. GeometryMappingId takes the part's name, or an empty string for a
    /// null part.
    /// </summary>
    public Compartment(GeometryPart geometryPart)
    {
        CsisMapping = -1;
        Simplified = true;
        GeometryPart = geometryPart;
        GeometryMappingId = geometryPart?.Name ?? "";
    }

    /// <summary>
    /// Used by JSON deserialization; it leaves GeometryPart null, and that property's setter is
    /// private.
    /// </summary>
    [JsonConstructor]
    public Compartment()
    {
        CsisMapping = -1;
        Simplified = true;
        GeometryMappingId = "";
    }

    /// <summary>
    /// Typed view of CsisReference; null when the reference is missing or of another type.
    /// </summary>
    [JsonIgnore]
    public CCompartment CsisComp => CsisReference as CCompartment;

    /// <summary>
    /// Reads the name from the linked row. Deleted or detached rows are not read. Those states, a
    /// missing link and a null name column all yield an empty string.
    /// </summary>
    public string Name
    {
        get
        {
            var csisComp = CsisReference as CCompartment;
            if (csisComp == null || csisComp.RowState == System.Data.DataRowState.Deleted ||
                csisComp.RowState == System.Data.DataRowState.Detached || csisComp.IsmNameNull())
                return "";
            return csisComp.mName;
        }
    }

    /// <summary>
    /// True pairs the room with rows whose Is3DCompartment is false, and false pairs it with 3D
    /// rows. UpdateCSISCompartmentData, the joined-parent update and AddCsisGeometryPoints skip
    /// rows of the other kind.
    /// </summary>
    public bool Simplified { get; set; }

    [JsonIgnore]
    public List<RefCell3D> Cells
    {
        get => _cells;
        set => _cells = value;
    }

    /// <summary>
    /// Id of the linked row, or -1 when unmapped. It can still hold the id of a row that no longer
    /// exists; CSISCompartmentMappingOk resets it in that case.
    /// </summary>
    public int CsisMapping { get; set; }

    [JsonIgnore]
    public object CsisReference
    {
        get => _csisReference;
        set => _csisReference = value;
    }


    public double Volume { get; set; }

    public double CgX { get; set; }

    public double CgY { get; set; }

    public double CgZ { get; set; }

    /// <summary>
    /// Aft and forward frame numbers come from the row, not from the geometry; both properties
    /// return an empty string when there is no usable row.
    /// </summary>
    [JsonIgnore]
    public string PosAftFr
    {
        get
        {
            var csisComp = CsisReference as CCompartment;
            if (csisComp == null || csisComp.RowState == System.Data.DataRowState.Deleted ||
                csisComp.RowState == System.Data.DataRowState.Detached)
                return "";
            return CompartmentsDSF.GetCSISCompartmentFrameNoAftEnd(csisComp);
        }
    }

    [JsonIgnore]
    public string PosFwdFr
    {
        get
        {
            var csisComp = CsisReference as CCompartment;
            if (csisComp == null || csisComp.RowState == System.Data.DataRowState.Deleted ||
                csisComp.RowState == System.Data.DataRowState.Detached)
                return "";
            return CompartmentsDSF.GetCSISCompartmentFrameNoFwdEnd(csisComp);
        }
    }

    /// <summary>
    /// Read directly by the matching, overlap, twin and update methods, so it has to be assigned
    /// before any of them is called.
    /// </summary>
    [JsonIgnore]
    public BoundingBox BoundingBox { get; set; }

    /// <summary>
    /// Point list scanned by the rotated extreme-point methods and copied to the row by
    /// AddCsisGeometryPoints; it is enumerated directly, so it must be assigned first.
    /// </summary>
    [JsonIgnore]
    public List<Point3DS> GeometryPoints { get; set; }

    [JsonIgnore]
    public GeometryPart GeometryPart
    {
        get => _geometryPart;
        private set => _geometryPart = value;
    }

    /// <summary>
    /// Passed together with CgX, CgY and CgZ to every add, delete and lookup of point-in-tank
    /// entries. Changing either one between mapping and unmapping hands different values to the
    /// delete call.
    /// </summary>
    public string GeometryMappingId { get; set; }

    /// <summary>
    /// Outside rooms are never matched: both TryMap methods and
    /// GetCorrespondingGlobalModelCompartment return null for them, and global model candidates
    /// exclude them.
    /// </summary>
    public bool IsOutside { get; set; }

    // for import only
    [JsonIgnore]
    public string ImportedName { get; set; }
    [JsonIgnore]
    public CSRCompartmentTypeEnum ImportedType { get; set; }
    [JsonIgnore]
    public int ImportedHoldNo { get; set; }
    [JsonIgnore]
    public Guid? ImportedGuid { get; set; }

    /// <summary>
    /// Assumes symmetry when no model service is registered; with a service, both geometry parts
    /// and compartments must report symmetry. The mirrored room is looked up only then, and only
    /// when this room's box has MaxPoint.Y below 0.001 and the part's box has MinPoint.Y above
    /// -0.001. Any failed condition or missing mirror returns this instance.
    /// </summary>
    public Compartment GetPortTwin_IfHalfModel()
    {
        var symmetric = true;
        var modelService = ServiceContainer.Current.Resolve<IGlobalGeometryAndRoomsService>();
        if (modelService != null)
        {
            symmetric = modelService.IsSymmetricGeometryParts();
            if (symmetric)
                symmetric = modelService.IsSymmetricCompartments();
        }

        if (symmetric)
            if (BoundingBox.MaxPoint.Y < 0.001)
                if (GeometryPart.BoundingBox.MinPoint.Y > -0.001)
                {
                    var portComp = GeometryPart.GetMirroredCompartment(this);
                    if (portComp != null) return portComp;
                }

        return this;
    }

    /// <summary>
    /// True when GetPortTwin_IfHalfModel yields another compartment than this one; computed on the
    /// first read and cached in _isStarboardTwin.
    /// </summary>
    [JsonIgnore]
    public bool IsStarboardTwin
    {
        get
        {
            if (!_isStarboardTwin.HasValue)
            {
                _isStarboardTwin = this != GetPortTwin_IfHalfModel();
            }

            return _isStarboardTwin.Value;
        }
    }


    /// <summary>
    /// Returns a copy of the point with the largest Z after rotating about the X axis by angle
    /// degrees, scored as Z·cos + Y·sin. For angle 10, a point at Y 5, Z 10 scores about 9.848 +
    /// 0.868 = 10.72. Ties keep the first point because the comparison is strict, and an empty list
    /// returns the origin.
    /// </summary>
    public Point3D GetHighestPointRotatedXaxis(double angle)
    {
        var highestPosition = new Point3DS(0, 0, 0);
        // Start far below any real coordinate so the first point replaces it.
        var rotatedHighestPos = -9.999E+100;
        foreach (var onePoint in GeometryPoints)
        {
            var rotatedPos = onePoint.Z * Math.Cos(angle * Math.PI / 180.0) +
                             onePoint.Y * Math.Sin(angle * Math.PI / 180.0);
            if (rotatedPos > rotatedHighestPos)
            {
                rotatedHighestPos = rotatedPos;
                highestPosition.X = onePoint.X;
                highestPosition.Y = onePoint.Y;
                highestPosition.Z = onePoint.Z;
            }
        }

        return highestPosition;
    }

    /// <summary>
    /// Same search about the Y axis, scored as Z·cos − X·sin, so positive angles favour points with
    /// smaller X. With angle 0 the score is plain Z.
    /// </summary>
    public Point3D GetHighestPointRotatedYaxis(double angle)
    {
        var highestPosition = new Point3DS(0, 0, 0);
        var rotatedHighestPos = -9.999E+100;
        foreach (var onePoint in GeometryPoints)
        {
            var rotatedPos = onePoint.Z * Math.Cos(angle * Math.PI / 180.0) -
                             onePoint.X * Math.Sin(angle * Math.PI / 180.0);
            if (rotatedPos > rotatedHighestPos)
            {
                rotatedHighestPos = rotatedPos;
                highestPosition.X = onePoint.X;
                highestPosition.Y = onePoint.Y;
                highestPosition.Z = onePoint.Z;
            }
        }

        return highestPosition;
    }

    /// <summary>
    /// Counterpart of GetHighestPointRotatedXaxis that keeps the smallest rotated Z; an empty list
    /// again gives the origin.
    /// </summary>
    public Point3D GetLowestPointRotatedXaxis(double angle)
    {
        var lowestPosition = new Point3DS(0, 0, 0);
        var rotatedLowestPos = 9.999E+100;
        foreach (var onePoint in GeometryPoints)
        {
            var rotatedPos = onePoint.Z * Math.Cos(angle * Math.PI / 180.0) +
                             onePoint.Y * Math.Sin(angle * Math.PI / 180.0);
            if (rotatedPos < rotatedLowestPos)
            {
                rotatedLowestPos = rotatedPos;
                lowestPosition.X = onePoint.X;
                lowestPosition.Y = onePoint.Y;
                lowestPosition.Z = onePoint.Z;
            }
        }

        return lowestPosition;
    }

    /// <summary>
    /// Keeps the smallest Z·cos − X·sin about the Y axis; ties keep the first point.
    /// </summary>
    public Point3D GetLowestPointRotatedYaxis(double angle)
    {
        var lowestPosition = new Point3DS(0, 0, 0);
        var rotatedLowestPos = 9.999E+100;
        foreach (var onePoint in GeometryPoints)
        {
            var rotatedPos = onePoint.Z * Math.Cos(angle * Math.PI / 180.0) -
                             onePoint.X * Math.Sin(angle * Math.PI / 180.0);
            if (rotatedPos < rotatedLowestPos)
            {
                rotatedLowestPos = rotatedPos;
                lowestPosition.X = onePoint.X;
                lowestPosition.Y = onePoint.Y;
                lowestPosition.Z = onePoint.Z;
            }
        }

        return lowestPosition;
    }

    /// <summary>
    /// Copies geometric results into a row. The row kind must match the mode: Simplified rooms
    /// update only non-3D rows and 3D rooms only 3D rows, otherwise nothing is written. When the
    /// row is the parent of joined rows, the best-fitting child takes its place; if none fits, a
    /// warning is logged and nothing is written. Geometry points are rebuilt at the end.
    /// </summary>
    public void UpdateCSISCompartmentData(CCompartment masterCsisComp, CsisShip csisShip,
        MCrossSection crossSection)
    {
        var csisComp = masterCsisComp;
        if (csisComp == null)
            return;

        if (Simplified && csisComp.Is3DCompartment)
            return;

        if (!Simplified && !csisComp.Is3DCompartment)
            return;

        // The +10 and −10 degree extreme points depend only on GeometryPoints; both heel branches
        // below use them.
        var highestBowPoint = GetHighestPointRotatedXaxis(10.0);
        var highestSternPoint = GetHighestPointRotatedXaxis(-10.0);

        // Child rows are found with a DataTable filter on the parent OID column, with the row's
        // OID pasted into the quoted filter text.
        var joined = csisComp.Table.Select("mCompParentC_OID ='" + csisComp.C_OID + "'").OfType<CCompartment>()
            .ToArray();
        if (joined.Any())
        {
            // Simplified rooms are compared as a Y-Z rectangle at the box's mid X, 3D rooms as a
            // full box. Coordinates are multiplied by 1000, and only the first fit result is used.
            var matchingCompartment = Simplified
                ? CompartmentsDSF.GetCompartmentsBestFitRectangle(joined,
                    BoundingBox.MinPoint.Y * 1000.0, BoundingBox.MinPoint.Z * 1000.0,
                    BoundingBox.MaxPoint.Y * 1000.0, BoundingBox.MaxPoint.Z * 1000.0,
                    (BoundingBox.MinPoint.X + BoundingBox.MaxPoint.X) / 2.0 * 1000.0).FirstOrDefault()
                : CompartmentsDSF.GetCompartmentsBestFitBox(joined,
                    BoundingBox.MinPoint.X * 1000.0, BoundingBox.MinPoint.Y * 1000.0,
                    BoundingBox.MinPoint.Z * 1000.0,
                    BoundingBox.MaxPoint.X * 1000.0, BoundingBox.MaxPoint.Y * 1000.0,
                    BoundingBox.MaxPoint.Z * 1000.0).FirstOrDefault();

            if (matchingCompartment != null)
                csisComp = matchingCompartment.Item1;
            else
            {
                LogService.WarningMessage("Update compartment",
                    $"Could not update data for joined compartment '{Name}'. Did not find matching original compartments.",
                    true);
                return;
            }
        }

        // length is the geometry box's X extent, while boxLength is the span between the row's end
        // frames after dividing frame positions by 1000. Simplified updates use the frame span in
        // place of the geometry span.
        var length = BoundingBox.MaxPoint.X - BoundingBox.MinPoint.X;
        var posAftFr = CompartmentsDSF.GetCSISCompartmentFrameNoAftEnd(csisComp);
        var posFwdFr = CompartmentsDSF.GetCSISCompartmentFrameNoFwdEnd(csisComp);
        var startPos = csisShip.FrameTable.GetPosOfFrameNo(posAftFr) / 1000.0;
        var endPos = csisShip.FrameTable.GetPosOfFrameNo(posFwdFr) / 1000.0;
        // Math.Abs gives a positive span whichever end frame lies further forward.
        var boxLength = Math.Abs(endPos - startPos);

        // top of air pipe - 0.76 m above the higher of tank top and ship's depth
        if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(csisComp, "mTopOfAirPipe"))
        {
            // With depth 20.0 and a box top of 18.5 this writes 20.76; with a box top of 21.2 it
            // writes 21.96.
            var depth = csisShip.ShipData.GetDouble(AttrShip.IDAD_SHIP_D);
            CompartmentsDSF.SetCSISCompartmentTopOfAirPipe(csisComp,
                RoundTomm(Math.Max(depth, BoundingBox.MaxPoint.Z) + 0.76));
        }


        // filling height, sloshing
        if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(csisComp, "mFillingHeightSloshing"))
            CompartmentsDSF.SetCSISCompartmentFillingHeightSloshing(csisComp,
                RoundTomm(BoundingBox.MinPoint.Z + 0.7 *
                          (BoundingBox.MaxPoint.Z - BoundingBox.MinPoint.Z)));

        // center of gravity
        if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(csisComp, "mCompYcog"))
            CompartmentsDSF.SetCSISCompartmentCentreOfGravityY(csisComp, RoundTomm(CgY));

        // Y and Z centre of gravity come from the geometry in both modes; only the X centre
        // differs between the branches below.
        if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(csisComp, "mCompZcog"))
            CompartmentsDSF.SetCSISCompartmentCentreOfGravityZ(csisComp, RoundTomm(CgZ));

        // bounding box
        if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(csisComp, "mBBoxMinY"))
            CompartmentsDSF.SetCSISCompartmentBoundingBoxMinY(csisComp, RoundTomm(BoundingBox.MinPoint.Y));

        // Y and Z box limits come straight from the geometry, rounded to three decimals; the X
        // limits are written in the mode branches.
        if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(csisComp, "mBBoxMinZ"))
            CompartmentsDSF.SetCSISCompartmentBoundingBoxMinZ(csisComp, RoundTomm(BoundingBox.MinPoint.Z));

        if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(csisComp, "mBBoxMaxY"))
            CompartmentsDSF.SetCSISCompartmentBoundingBoxMaxY(csisComp, RoundTomm(BoundingBox.MaxPoint.Y));

        if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(csisComp, "mBBoxMaxZ"))
            CompartmentsDSF.SetCSISCompartmentBoundingBoxMaxZ(csisComp, RoundTomm(BoundingBox.MaxPoint.Z));

        // overpumping pressure

        if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(csisComp, "mDpDyn"))
            CompartmentsDSF.SetCSISCompartmentOverpumpingPressure(csisComp, 25000.0 / 1000.0);

        // is cellular
        if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(csisComp, "mIsCellular"))
            CompartmentsDSF.SetCSISCompartmentIsCellular(csisComp, Cells.Count > 1);

        // Simplified mode scales the geometric volume by the frame span over the box length:
        // Volume 300, boxLength 10 and length 2 give 1500.0. Length, X centre and X box limits
        // come from the end frames rather than the geometry.
        if (Simplified)
        {
            // volume, length, center of gravity
            if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(csisComp, "mVolume"))
                CompartmentsDSF.SetCSISCompartmentVolume(csisComp,
                    Math.Round(Volume * boxLength / length, 1, MidpointRounding.AwayFromZero));

            if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(csisComp, "mTankLength"))
                CompartmentsDSF.SetCSISCompartmentLength(csisComp, RoundTomm(boxLength));

            // Midpoint of the end-frame positions; frames at 40.0 and 52.0 give 46.0.
            if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(csisComp, "mCompXcog"))
                CompartmentsDSF.SetCSISCompartmentCentreOfGravityX(csisComp, RoundTomm((startPos + endPos) / 2.0));

            // X values in bounding box and heel values taken from the compartment's end frames
            if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(csisComp, "mBBoxMinX"))
                CompartmentsDSF.SetCSISCompartmentBoundingBoxMinX(csisComp, RoundTomm(startPos));
            if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(csisComp, "mBBoxMaxX"))
                CompartmentsDSF.SetCSISCompartmentBoundingBoxMaxX(csisComp, RoundTomm(endPos));

            // Reference X from the principal data: Lrule 200 and Lpp 205 give 100 + 5 = 105.
            var shipLength = csisShip.ShipData.CVesselPrincipleDataAttr.mLrule / 2.0 +
                             (csisShip.ShipData.CVesselPrincipleDataAttr.mLpp -
                              csisShip.ShipData.CVesselPrincipleDataAttr.mLrule);
            // Position stored on the row by an earlier update, compared below against this box's
            // mid X.
            var newXPosClosestToMidShip = CompartmentsDSF.GetCSISCompartmentCSPosClosestToMidShip(csisComp);
            var boxMidX = (BoundingBox.MinPoint.X + BoundingBox.MaxPoint.X) / 2.0;
            var oldDist = Math.Abs(shipLength - newXPosClosestToMidShip);
            var newDist = Math.Abs(shipLength - boxMidX);

            // Heel points and the stored position change only when this room's mid X is nearer the
            // reference, or within 0.100 of the old distance. An old distance of 3.00 and a new
            // one of 3.05 still update; 3.20 does not.
            if (newDist < oldDist || Math.Abs(newDist - oldDist) < 0.100)
            {
                // The same +10 and −10 degree Y and Z values are written for both ends, with the
                // frame positions as each end's X.
                if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(csisComp, "mHeel"))
                    CompartmentsDSF.SetCSISCompartmentMaxPointsInHeelEx(csisComp,
                        RoundTomm(startPos),
                        RoundTomm(highestBowPoint.Y), RoundTomm(highestBowPoint.Z),
                        RoundTomm(highestSternPoint.Y), RoundTomm(highestSternPoint.Z),
                        RoundTomm(endPos), RoundTomm(highestBowPoint.Y), RoundTomm(highestBowPoint.Z),
                        RoundTomm(highestSternPoint.Y), RoundTomm(highestSternPoint.Z));
                // Recorded even when mHeel is not writable, so later rooms on the same row compare
                // against this mid X.
                CompartmentsDSF.SetCSISCompartmentCSPosClosestToMidShip(csisComp, boxMidX);
            }
        }
        else
        {
            // volume, center of gravity
            if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(csisComp, "mVolume"))
                CompartmentsDSF.SetCSISCompartmentVolume(csisComp,
                    Math.Round(Volume, 1, MidpointRounding.AwayFromZero));

            // 3D mode writes the raw geometric volume, length, X centre and X box limits.
            if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(csisComp, "mTankLength"))
                CompartmentsDSF.SetCSISCompartmentLength(csisComp, RoundTomm(length));

            if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(csisComp, "mCompXcog"))
                CompartmentsDSF.SetCSISCompartmentCentreOfGravityX(csisComp, RoundTomm(CgX));

            // X values in bounding box
            if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(csisComp, "mBBoxMinX"))
                CompartmentsDSF.SetCSISCompartmentBoundingBoxMinX(csisComp, RoundTomm(BoundingBox.MinPoint.X));

            if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(csisComp, "mBBoxMaxX"))
                CompartmentsDSF.SetCSISCompartmentBoundingBoxMaxX(csisComp, RoundTomm(BoundingBox.MaxPoint.X));

            // Heel ends use the box X limits instead of frame positions.
            if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(csisComp, "mHeel"))
                CompartmentsDSF.SetCSISCompartmentMaxPointsInHeelEx(csisComp,
                    RoundTomm(BoundingBox.MinPoint.X),
                    RoundTomm(highestBowPoint.Y), RoundTomm(highestBowPoint.Z),
                    RoundTomm(highestSternPoint.Y), RoundTomm(highestSternPoint.Z),
                    RoundTomm(BoundingBox.MaxPoint.X), RoundTomm(highestBowPoint.Y),
                    RoundTomm(highestBowPoint.Z), RoundTomm(highestSternPoint.Y),
                    RoundTomm(highestSternPoint.Z));
        }

        // Cross-section tank geometry follows the same nearer-or-within-0.100 rule as the heel
        // points. The section's X, divided by 1000, is compared with the end-frame midpoint
        // against the position stored on the row.
        if (crossSection != null)
        {
            // Midpoint of the row's end-frame positions, not of the geometry box.
            var centerLength = (startPos + endPos) / 2.0;
            var currentXposClosestToMidLength = CompartmentsDSF.GetCSISCompartmentCSPosClosestToMidLength(csisComp);
            var crossSectionXPos = crossSection.XPos / 1000.0;
            var oldDist = Math.Abs(centerLength - currentXposClosestToMidLength);
            var newDist = Math.Abs(centerLength - crossSectionXPos);

            if (newDist < oldDist || Math.Abs(newDist - oldDist) < 0.100)
            {
                // Derives hopper and top side tank corner values from the section, using the
                // principal data fields mD and mB and this box's MaxPoint.Y; the fifth argument is
                // passed as 0.0.
                CrossSectionUtils.GetCrossSectionCargoHoldData(
                    crossSection, csisShip.ShipData.CVesselPrincipleDataAttr.mD,
                    csisShip.ShipData.CVesselPrincipleDataAttr.mB, BoundingBox.MaxPoint.Y, 0.0,
                    out var centerB,
                    out var centerD,
                    out var hopperBhdB, out var hopperBhdD,
                    out var topSideBhdY, out var topSideBhdZ,
                    out var hopperTopX, out var hopperTopY,
                    out var hopperBottomX, out var hopperBottomY,
                    out var topSidenerX, out var topSidenerZ);

                // The last three hopper values are written as 0.0.
                if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(csisComp, "mHopperTankGeometry"))
                    CompartmentsDSF.SetCSISCompartmentHopperGeometry(csisComp,
                        RoundTomm(hopperBhdB), RoundTomm(hopperBhdD), RoundTomm(centerB),
                        RoundTomm(centerD), 0.0, 0.0, 0.0);

                if (CompartmentsDSF.GetIfProgramAllowedToUpdateColumn(csisComp, "mTopWingTankGeometry"))
                    CompartmentsDSF.SetCSISCompartmentTopSideTankGeometry(csisComp, RoundTomm(topSidenerX),
                        RoundTomm(topSidenerZ), RoundTomm(hopperBottomX), RoundTomm(hopperBottomY), RoundTomm(hopperTopX),
                        RoundTomm(hopperTopY), RoundTomm(topSideBhdY), RoundTomm(topSideBhdZ));

                // Stored even when neither geometry column was writable.
                CompartmentsDSF.SetCSISCompartmentCSPosClosestToMidLength(csisComp, crossSectionXPos);
            }
        }

        // Old geometry points are deleted before the new ones are added, so repeated updates
        // replace rather than add; the add call gets the mode as !Simplified.
        ClearCsisGeometryPoints(csisShip, csisComp);
        AddCsisGeometryPoints(csisShip, csisComp, !Simplified);
    }

    /// <summary>
    /// Refreshes parent rows of joined compartments from their children after a batch of edits. The
    /// input is enumerated once into an array, and a missing data set or frame table ends the call.
    /// Each parent is updated at most once even when several rooms link to it, and only when the
    /// room's mode matches the row kind.
    /// </summary>
    public static void UpdateJoinedCSISCompartmentDataFromChildren(CsisShip csisShip,
        IEnumerable<Compartment> modifiedCompartments)
    {
        var fullModifiedCompartments = modifiedCompartments.ToArray();
        if (!fullModifiedCompartments.Any())
            return;

        if (csisShip?.CompAndLoads?.DataSet == null || csisShip.FrameTable == null)
            return;

        var parentsUpdated = new List<CCompartment>();
        foreach (var oneModifiedCompartment in fullModifiedCompartments)
        {
            var csisComp = oneModifiedCompartment.CsisReference as CCompartment;
            if (csisComp == null)
                continue;

            if (CompartmentsDSF.IsParentOfJoined(csisComp) && !parentsUpdated.Contains(csisComp) &&
                oneModifiedCompartment.Simplified == !csisComp.Is3DCompartment)
            {
                var csisDepth = csisShip.ShipData.GetDouble(AttrShip.IDAD_SHIP_D);
                CompartmentsDSF.UpdateJoinCompartmentsFromChildren(csisComp, csisShip.FrameTable, csisDepth);
                parentsUpdated.Add(csisComp);
            }
        }
    }

    /// <summary>
    /// When the mapped row has become a child of a joined row, moves this room's point-in-tank
    /// entry from the child to the parent and remaps to the parent. Every path returns false, so
    /// callers see the change only through CsisMapping and CsisReference.
    /// </summary>
    public bool UpdateJoinedCSISCompartmentMapping(CsisShip csisShip)
    {
        if (csisShip == null)
            return false;

        if (CsisMapping < 0)
            return false;

        var csisComp = CompartmentsDSF.GetCompartmentByCCompartment_Id(csisShip.CompAndLoads.DataSet, CsisMapping);
        if (csisComp == null)
            return false;

        if (!csisComp.IsmCompParentC_OIDNull() && csisComp.mCompParentC_OID != "")
        {
            var compPar = CompartmentsDSF.GetCompartmentByOID(csisShip.CompAndLoads.DataSet, csisComp.mCompParentC_OID);
            if (compPar != null)
            {
                // Delete runs before add, with the same centre of gravity and mapping id, so the
                // entry moves from the child to the parent.
                CompartmentsDSF.DeletePointInTank(csisComp, CgX, CgY, CgZ, GeometryMappingId);
                CompartmentsDSF.NewCPointInTank(compPar, CgX, CgY, CgZ, GeometryMappingId);
                CsisMapping = compPar.CCompartment_Id;
                CsisReference = compPar;
            }
        }

        return false;
    }

    /// <summary>
    /// Maps this room and, in symmetric models whose geometry part has no starboard extent, also
    /// maps the mirrored room to the mirrored row. Each row that gets mapped has mDataFromUser
    /// cleared.
    /// </summary>
    public void MapToCSISCompartment(CsisShip csisShip, int csisId, bool isSymmetricModel)
    {
        var csisComp = MapToCSISCompartment(csisShip, this, csisId);
        if (GeometryPart != null & isSymmetricModel)
        {
            if (GeometryPart.BoundingBox.HasStarboardExtent() == false)
            {
                var starboardCompartment = GeometryPart.GetMirroredCompartment(this);
                // The mirrored row is looked up from CsisMapping, which the call above has just
                // set to csisId, so this lookup must follow that call.
                var csisStbdComp = CompartmentsDSF.GetMirroredCSISCompartment(csisShip.CompAndLoads.DataSet, CsisMapping);
                if (starboardCompartment != null && csisStbdComp != null)
                {
                    var csisStbdCompNew = MapToCSISCompartment(csisShip, starboardCompartment, csisStbdComp.CCompartment_Id);
                    if (csisStbdCompNew != null)
                        csisStbdCompNew.mDataFromUser = false;
                }
            }
        }
        if (csisComp != null)
            csisComp.mDataFromUser = false;
    }

    /// <summary>
    /// Moves the room's link to csisId. A link to a different id first loses its point-in-tank
    /// entry and reference. CsisMapping takes csisId even when no such row exists; in that case no
    /// entry is added and null is returned.
    /// </summary>
    private static CCompartment MapToCSISCompartment(CsisShip csisShip, Compartment compartment, int csisId)
    {
        if (compartment.CsisMapping >= 0 && compartment.CsisMapping != csisId)
        {
            var oldCsisComp =
                CompartmentsDSF.GetCompartmentByCCompartment_Id(csisShip.CompAndLoads.DataSet, compartment.CsisMapping);
            if (oldCsisComp != null)
                CompartmentsDSF.DeletePointInTank(oldCsisComp, compartment.CgX, compartment.CgY, compartment.CgZ,
                    compartment.GeometryMappingId);
            compartment.CsisReference = null;
        }

        compartment.CsisMapping = csisId;
        var csisComp =
            CompartmentsDSF.GetCompartmentByCCompartment_Id(csisShip.CompAndLoads.DataSet, compartment.CsisMapping);
        if (csisComp != null)
        {
            CompartmentsDSF.NewCPointInTank(csisComp, compartment.CgX, compartment.CgY, compartment.CgZ,
                compartment.GeometryMappingId);
            compartment.CsisReference = csisComp;
        }

        return csisComp;
    }

    /// <summary>
    /// compID is saved because the private overload sets CsisMapping to -1. Rows get mDataFromUser
    /// set to true only when no room in the same geometry part still maps to that id and the row
    /// has no point-in-tank rows left.
    /// </summary>
    public void UndoMapToCSISCompartment(CsisShip csisShip, bool isSymmetricModel = true)
    {
        var compID = CsisMapping;
        var csisComp = UndoMapToCSISCompartment(csisShip, this);
        CCompartment maybeJoinedCsisComp = null;
        if (GeometryPart != null & isSymmetricModel)
        {
            if (GeometryPart.BoundingBox.HasStarboardExtent() == false)
            {
                var starboardCompartment = GeometryPart.GetMirroredCompartment(this);
                if (starboardCompartment != null)
                    maybeJoinedCsisComp = UndoMapToCSISCompartment(csisShip, starboardCompartment);
            }
        }

        if (GeometryPart != null &&
            GeometryPart.Compartments.FirstOrDefault(c => c.CsisMapping == compID) == null &&
            csisComp != null && csisComp.GetCPointInTankRows().Length == 0)
        {
            csisComp.mDataFromUser = true;
            if (maybeJoinedCsisComp != null)
                maybeJoinedCsisComp.mDataFromUser = true;
        }
    }

    /// <summary>
    /// Removes the room's point-in-tank entry from its row and clears the link; the link is cleared
    /// even when the row is gone. Returns the row that lost the entry, or null.
    /// </summary>
    private static CCompartment UndoMapToCSISCompartment(CsisShip csisShip, Compartment compartment)
    {
        CCompartment maybeJoinedCsisComp = null;
        if (compartment.CsisMapping >= 0)
        {
            var csisComp = CompartmentsDSF.GetCompartmentByCCompartment_Id(csisShip.CompAndLoads.DataSet,
                compartment.CsisMapping);
            if (csisComp != null)
            {
                CompartmentsDSF.DeletePointInTank(csisComp, compartment.CgX, compartment.CgY, compartment.CgZ,
                    compartment.GeometryMappingId);
                maybeJoinedCsisComp = csisComp;
            }

            compartment.CsisMapping = -1;
            compartment.CsisReference = null;
        }

        return maybeJoinedCsisComp;
    }

    public bool CSISCompartmentMappingOk(CsisShip csisShip)
    {
        return CSISCompartmentMappingOk(csisShip, out _);
    }

    /// <summary>
    /// Checks the stored id against the data set and updates state as it goes. An unmapped room
    /// clears CsisReference, a missing row resets both fields, and a found row refreshes
    /// CsisReference.
    /// </summary>
    public bool CSISCompartmentMappingOk(CsisShip csisShip, out CCompartment csisCompartment)
    {
        csisCompartment = null;
        if (CsisMapping < 0)
        {
            CsisReference = null;
            return false;
        }

        var res = true;
        csisCompartment =
            CompartmentsDSF.GetCompartmentByCCompartment_Id(csisShip.CompAndLoads.DataSet, CsisMapping);
        if (csisCompartment == null)
        {
            CsisMapping = -1;
            CsisReference = null;
            res = false;
        }
        else
        {
            CsisReference = csisCompartment;
        }

        return res;
    }

    /// <summary>
    /// Searches every row for the best box fit to this room's box multiplied by 1000; the first
    /// result is accepted only when its second item exceeds 80.0.
    /// </summary>
    public CCompartment TryMapCompartment(CsisShip csisShip)
    {
        if (IsOutside)
            return null;

        var compBB = BoundingBox;
        var bestFit = CompartmentsDSF.GetCompartmentsBestFitBox(csisShip.CompAndLoads.DataSet.CCompartmentTable,
            compBB.MinPoint.X * 1000.0, compBB.MinPoint.Y * 1000.0, compBB.MinPoint.Z * 1000.0,
            compBB.MaxPoint.X * 1000.0, compBB.MaxPoint.Y * 1000.0, compBB.MaxPoint.Z * 1000.0).FirstOrDefault();
        if (bestFit != null && bestFit.Item2 > 80.0)
            return bestFit.Item1;

        return null;
    }

    /// <summary>
    /// Same as TryMapCompartment but fits the Y-Z rectangle at the given X, also multiplied by
    /// 1000.
    /// </summary>
    public CCompartment TryMapCrossSectionCompartment(CsisShip csisShip, double xPosInMeter)
    {
        if (IsOutside)
            return null;

        var compBB = BoundingBox;
        var bestFit = CompartmentsDSF.GetCompartmentsBestFitRectangle(csisShip.CompAndLoads.DataSet.CCompartmentTable,
            compBB.MinPoint.Y * 1000.0, compBB.MinPoint.Z * 1000.0, compBB.MaxPoint.Y * 1000.0,
            compBB.MaxPoint.Z * 1000.0, (xPosInMeter) * 1000.0).FirstOrDefault();
        if (bestFit != null && bestFit.Item2 > 80.0)
            return bestFit.Item1;

        return null;
    }


    /// <summary>
    /// Candidates are non-outside global rooms whose boxes overlap this one within Tolerance.Snap.
    /// A single candidate is taken directly; with several, each is cut by the plane X = xPosInMeter
    /// and the one whose section box overlaps this box most wins. A null result leaves the cache
    /// empty, so the next call searches again.
    /// </summary>
    public Compartment GetCorrespondingGlobalModelCompartment(GeometryPart globalModel, double xPosInMeter)
    {
        if (_globalModelReference != null)
            return _globalModelReference;

        if (IsOutside)
            return null;

        var matchingCandidates = globalModel.Compartments
            .Where(c => !c.IsOutside && BoundingBox.IsOverlapping(c.BoundingBox, Tolerance.Snap)).ToList();
        if (matchingCandidates.Count <= 0)
            return null;
        if (matchingCandidates.Count == 1)
        {
            _globalModelReference = matchingCandidates[0];
            return matchingCandidates[0];
        }

        var plane = new PlaneObject(EnumCoordinate.X, xPosInMeter);

        var bestOverlap = 0.0;
        Compartment firstMatchingComp = null;

        foreach (var cand in matchingCandidates)
        {
            var candCrossSectionBoundingBox = new BoundingBox();
            candCrossSectionBoundingBox.Reset();
            // Only the first sub-face of each cell face is intersected with the plane; every edge
            // point found widens the section box.
            foreach (var cand2 in cand.Cells.SelectMany(c => c.Faces))
                foreach (var inter in cand2.Face.Faces[0].IntersectPlane(false, 0, plane)
                             .SelectMany(e => e.EdgePoints))
                    candCrossSectionBoundingBox.Update(inter.Point3D);

            // The section box is stretched to this room's X limits, so both boxes share this
            // room's X span before the overlap is measured.
            candCrossSectionBoundingBox.Update(new Point3D(BoundingBox.MinPoint.X, candCrossSectionBoundingBox.MinPoint.Y,
                candCrossSectionBoundingBox.MinPoint.Z));
            candCrossSectionBoundingBox.Update(new Point3D(BoundingBox.MaxPoint.X, candCrossSectionBoundingBox.MaxPoint.Y,
                candCrossSectionBoundingBox.MaxPoint.Z));

            var overlap = BoundingBox.GetRelativeBoxOverlap(candCrossSectionBoundingBox, EnumCoordinate.X);
            // The strict comparison keeps the first of equally good candidates; if every overlap
            // is 0, null is returned.
            if (overlap > bestOverlap)
            {
                bestOverlap = overlap;
                firstMatchingComp = cand;
            }
        }

        _globalModelReference = firstMatchingComp;
        return firstMatchingComp;
    }


    /// <summary>
    /// True when the row's overlap with this box, multiplied by 1000, is positive; the overload
    /// below tests the Y-Z rectangle at the given X instead.
    /// </summary>
    public bool IsOverlapping(CCompartment csisComp)
    {
        var compBB = BoundingBox;
        return CompartmentsDSF.GetBoxOverlap(csisComp, compBB.MinPoint.X * 1000.0, compBB.MinPoint.Y * 1000.0,
            compBB.MinPoint.Z * 1000.0, compBB.MaxPoint.X * 1000.0, compBB.MaxPoint.Y * 1000.0,
            compBB.MaxPoint.Z * 1000.0) > 0.0;
    }

    public bool IsOverlapping(CCompartment csisComp, double xPosInMeter)
    {
        var compBB = BoundingBox;
        return CompartmentsDSF.GetRectangleOverlap(csisComp, compBB.MinPoint.Y * 1000.0, compBB.MinPoint.Z * 1000.0,
            compBB.MaxPoint.Y * 1000.0, compBB.MaxPoint.Z * 1000.0, (xPosInMeter) * 1000.0) > 0.0;
    }

    /// <summary>
    /// Looks the row up by id without touching CsisMapping or CsisReference, unlike
    /// CSISCompartmentMappingOk.
    /// </summary>
    public CCompartment GetCsisCompartment(CsisShip ship)
    {
        CCompartment csisComp = null;
        if (CsisMapping >= 0)
            csisComp = CompartmentsDSF.GetCompartmentByCCompartment_Id(ship.CompAndLoads.DataSet, CsisMapping);

        return csisComp;
    }

    public List<KeyValuePair<int, string>> GetCSISCompartmentsList(CsisShip csisShip)
    {
        return GetCSisCompartmentsListForCSisMapping(csisShip, CsisMapping, BoundingBox);
    }

    /// <summary>
    /// Builds the pick list of id and label pairs, and child rows of joined compartments are never
    /// listed. Other rows are listed when they apply on this box's X interval and their Y overlap
    /// exceeds Tolerance.Snap. A non-child row whose id equals cSisMapping is listed even when it
    /// fails those tests.
    /// </summary>
    private static List<KeyValuePair<int, string>> GetCSisCompartmentsListForCSisMapping(CsisShip cSisShip,
        int cSisMapping, BoundingBox bb)
    {
        var valueList = new List<KeyValuePair<int, string>>();

        foreach (CCompartment csisComp in cSisShip.CompAndLoads.DataSet.CCompartmentTable.Select())
        {
            if (csisComp.IsmCompParentC_OIDNull() == false && csisComp.mCompParentC_OID != "")
                continue;

            var xFrom = 0.0;
            var xTo = 0.0;
            var fromY = 0.0;
            var fromZ = 0.0;
            var toY = 0.0;
            var toZ = 0.0;
            // The Y and Z limits start at 0.0 and are filled by the interval call through ref, so
            // a row listed only because it is mapped shows whatever that call left in them.
            if (!CompartmentsDSF.IsCompartentApplicableOnXInterval(csisComp, bb.MinPoint.X, bb.MaxPoint.X, ref xFrom,
                    ref fromY, ref fromZ, ref xTo,
                    ref toY, ref toZ) ||
                CompartmentsDSF.GetRelativeOverlap(fromY, toY, bb.MinPoint.Y, bb.MaxPoint.Y) <= Tolerance.Snap)
                if (cSisMapping != csisComp.CCompartment_Id)
                    continue;
            var name = "<no name>";
            if (!csisComp.IsmNameNull())
                name = csisComp.mName;

            // Label values are multiplied by 1000 and rounded to three decimals, so fromY 1.2
            // shows as 1200.
            valueList.Add(new KeyValuePair<int, string>(csisComp.CCompartment_Id,
                $"{name} [y: {RoundTomm(fromY * 1000.0)}/{RoundTomm(toY * 1000.0)}, z: {RoundTomm(fromZ * 1000.0)}/{RoundTomm(toZ * 1000.0)}]"));
        }

        return valueList;
    }

    public CCompartment GetCsisCompartmentByPointInTankYZ(CsisShip csisShip)
    {
        var bb = BoundingBox;
        return CompartmentsDSF.GetCompartmentByPointInTankYZ(csisShip.CompAndLoads.DataSet, CgX, CgY, CgZ,
            bb.MinPoint.X, bb.MaxPoint.X, GeometryMappingId);
    }

    public CCompartment GetCsisCompartmentByPointInTank(CsisShip csisShip)
    {
        return CompartmentsDSF.GetCompartmentByPointInTank(csisShip.CompAndLoads.DataSet, CgX, CgY, CgZ,
            GeometryMappingId);
    }

    /// <summary>
    /// Guesses a type from the function types of the room's watertight faces. Outer shell faces are
    /// reclassified by their mid height against the principal depth, and a missing depth counts as
    /// 0. The rule groups below are tried in order, the first match returns, and with no match the
    /// result is Undefined.
    /// </summary>
    public CSRCompartmentTypeEnum EstimateCompartmentType(CsisShip csisShip)
    {
        var estimatedType = CSRCompartmentTypeEnum.Undefined;
        var depth = csisShip.ShipData.CVesselPrincipleDataAttr.IsmDNull()
            ? 0.0
            : csisShip.ShipData.CVesselPrincipleDataAttr.mD;

        var foundFunctionTypes = new List<EnumSurfaceFunctionType>();

        foreach (var oneCell in Cells)
        {
            foreach (var oneFace in oneCell.Faces)
            {
                if (oneFace.Face.Geometry.Face.Surface.IsWaterTight == false)
                    continue;

                var funcType = oneFace.Face.Geometry.Face.Surface.FunctionType;
                if (oneFace.Face.Geometry.Face.Surface.FunctionType == EnumSurfaceFunctionType.OUTERSHELL)
                {
                    var faceBox = oneFace.Face.GetBoundingBox();
                    var zPos = (faceBox.MinPoint.Z + faceBox.MaxPoint.Z) / 2.0;
                    // With depth 20, a mid Z of 0.1 is below 0.2 and counts as GBOTTOM, 2.0 is
                    // below 3.0 and counts as BILGE, and 5.0 counts as SIDE.
                    if (zPos < 0.01 * depth)
                        funcType = EnumSurfaceFunctionType.GBOTTOM;
                    else if (zPos < 0.15 * depth)
                        funcType = EnumSurfaceFunctionType.BILGE;
                    else
                        funcType = EnumSurfaceFunctionType.SIDE;
                }

                if (!foundFunctionTypes.Contains(funcType))
                    foundFunctionTypes.Add(funcType);
            }
        }


        // A room with HSIDECOAMING or DUMMY_PANEL, with INNERBOTT, with SIDE or INNERSIDE, and
        // with none of GBOTTOM, BILGE, LONGBHD, LSTOOL_LBHD or USTOOLBOT_LBHD is a hold. It
        // becomes CellularContainerHold when the ship data reports a container ship, otherwise
        // CargoHold.
        if (foundFunctionTypes.Contains(EnumSurfaceFunctionType.HSIDECOAMING) ||
            foundFunctionTypes.Contains(EnumSurfaceFunctionType.DUMMY_PANEL))
            if (foundFunctionTypes.Contains(EnumSurfaceFunctionType.INNERBOTT))
                if (foundFunctionTypes.Contains(EnumSurfaceFunctionType.SIDE) ||
                    foundFunctionTypes.Contains(EnumSurfaceFunctionType.INNERSIDE))
                    if (!foundFunctionTypes.Contains(EnumSurfaceFunctionType.GBOTTOM) &&
                        !foundFunctionTypes.Contains(EnumSurfaceFunctionType.BILGE) &&
                        !foundFunctionTypes.Contains(EnumSurfaceFunctionType.LONGBHD) &&
                        !foundFunctionTypes.Contains(EnumSurfaceFunctionType.LSTOOL_LBHD) &&
                        !foundFunctionTypes.Contains(EnumSurfaceFunctionType.USTOOLBOT_LBHD))
                    {
                        if (csisShip.ShipData.IsContainer())
                            estimatedType = CSRCompartmentTypeEnum.CellularContainerHold;
                        else
                            estimatedType = CSRCompartmentTypeEnum.CargoHold;

                        return estimatedType;
                    }

        // Same hold rule, with TOPSIDE taking the place of HSIDECOAMING or DUMMY_PANEL.
        if (foundFunctionTypes.Contains(EnumSurfaceFunctionType.TOPSIDE) &&
            foundFunctionTypes.Contains(EnumSurfaceFunctionType.INNERBOTT))
            if (foundFunctionTypes.Contains(EnumSurfaceFunctionType.SIDE) ||
                foundFunctionTypes.Contains(EnumSurfaceFunctionType.INNERSIDE))
                if (!foundFunctionTypes.Contains(EnumSurfaceFunctionType.GBOTTOM) &&
                    !foundFunctionTypes.Contains(EnumSurfaceFunctionType.BILGE) &&
                    !foundFunctionTypes.Contains(EnumSurfaceFunctionType.LONGBHD) &&
                    !foundFunctionTypes.Contains(EnumSurfaceFunctionType.LSTOOL_LBHD) &&
                    !foundFunctionTypes.Contains(EnumSurfaceFunctionType.USTOOLBOT_LBHD))
                {
                    if (csisShip.ShipData.IsContainer())
                        estimatedType = CSRCompartmentTypeEnum.CellularContainerHold;
                    else
                        estimatedType = CSRCompartmentTypeEnum.CargoHold;

                    return estimatedType;
                }

        // DoubleHull rules follow, and their order matters: a room with INNERSIDE, SIDE, STRDECK
        // and INNERBOTT returns DoubleHull here before reaching the LongitdinalBulkhead rules.
        if (foundFunctionTypes.Contains(EnumSurfaceFunctionType.GBOTTOM) &&
            foundFunctionTypes.Contains(EnumSurfaceFunctionType.INNERBOTT) &&
            foundFunctionTypes.Contains(EnumSurfaceFunctionType.SIDE) &&
            foundFunctionTypes.Contains(EnumSurfaceFunctionType.INNERSIDE))
            return CSRCompartmentTypeEnum.DoubleHull;

        if (foundFunctionTypes.Contains(EnumSurfaceFunctionType.INNERSIDE) &&
            foundFunctionTypes.Contains(EnumSurfaceFunctionType.SIDE))
            return CSRCompartmentTypeEnum.DoubleHull;

        if (foundFunctionTypes.Contains(EnumSurfaceFunctionType.TOPSIDE) &&
            foundFunctionTypes.Contains(EnumSurfaceFunctionType.STRDECK) &&
            !foundFunctionTypes.Contains(EnumSurfaceFunctionType.INNERBOTT))
            return CSRCompartmentTypeEnum.DoubleHull;

        if (foundFunctionTypes.Contains(EnumSurfaceFunctionType.HOPPERTANKTOP))
            if (foundFunctionTypes.Contains(EnumSurfaceFunctionType.GBOTTOM) ||
                foundFunctionTypes.Contains(EnumSurfaceFunctionType.BILGE) ||
                foundFunctionTypes.Contains(EnumSurfaceFunctionType.SIDE))
                if (!foundFunctionTypes.Contains(EnumSurfaceFunctionType.INNERBOTT))
                    return CSRCompartmentTypeEnum.DoubleHull;

        if (foundFunctionTypes.Contains(EnumSurfaceFunctionType.GBOTTOM) &&
            foundFunctionTypes.Contains(EnumSurfaceFunctionType.INNERBOTT))
            return CSRCompartmentTypeEnum.DoubleHull;

        // LongitdinalBulkhead needs either no side type plus LONGBHD, STRDECK and INNERBOTT or
        // GBOTTOM, or else INNERSIDE, STRDECK and INNERBOTT together.
        if (!foundFunctionTypes.Contains(EnumSurfaceFunctionType.INNERSIDE) &&
            !foundFunctionTypes.Contains(EnumSurfaceFunctionType.SIDE) &&
            foundFunctionTypes.Contains(EnumSurfaceFunctionType.LONGBHD) &&
            foundFunctionTypes.Contains(EnumSurfaceFunctionType.STRDECK))
            if (foundFunctionTypes.Contains(EnumSurfaceFunctionType.INNERBOTT) ||
                foundFunctionTypes.Contains(EnumSurfaceFunctionType.GBOTTOM))
                return CSRCompartmentTypeEnum.LongitdinalBulkhead;

        if (foundFunctionTypes.Contains(EnumSurfaceFunctionType.INNERSIDE) &&
            foundFunctionTypes.Contains(EnumSurfaceFunctionType.STRDECK) &&
            foundFunctionTypes.Contains(EnumSurfaceFunctionType.INNERBOTT))
            return CSRCompartmentTypeEnum.LongitdinalBulkhead;

        // TransverseBulkhead rules key on USTOOL_LBHD, LSTOOL_LBHD, USTOOL_TBHD and LSTOOL_TBHD in
        // combination with STRDECK, INNERBOTT or HOPPERTANKTOP.
        if (foundFunctionTypes.Contains(EnumSurfaceFunctionType.STRDECK) &&
            foundFunctionTypes.Contains(EnumSurfaceFunctionType.USTOOL_LBHD) &&
            !foundFunctionTypes.Contains(EnumSurfaceFunctionType.INNERSIDE) &&
            !foundFunctionTypes.Contains(EnumSurfaceFunctionType.INNERBOTT))
            return CSRCompartmentTypeEnum.TransverseBulkhead;

        if (foundFunctionTypes.Contains(EnumSurfaceFunctionType.INNERBOTT) &&
            foundFunctionTypes.Contains(EnumSurfaceFunctionType.LSTOOL_LBHD) &&
            !foundFunctionTypes.Contains(EnumSurfaceFunctionType.INNERSIDE) &&
            !foundFunctionTypes.Contains(EnumSurfaceFunctionType.STRDECK))
            return CSRCompartmentTypeEnum.TransverseBulkhead;

        if (foundFunctionTypes.Contains(EnumSurfaceFunctionType.STRDECK) &&
            foundFunctionTypes.Contains(EnumSurfaceFunctionType.USTOOL_TBHD))
            return CSRCompartmentTypeEnum.TransverseBulkhead;

        if (foundFunctionTypes.Contains(EnumSurfaceFunctionType.INNERBOTT) ||
            foundFunctionTypes.Contains(EnumSurfaceFunctionType.HOPPERTANKTOP))
            if (foundFunctionTypes.Contains(EnumSurfaceFunctionType.LSTOOL_TBHD))
                return CSRCompartmentTypeEnum.TransverseBulkhead;

        return estimatedType;
    }

    /// <summary>
    /// Splits the joined row linked to this room and, when the geometry part has no starboard
    /// extent, the row linked to its mirrored room. The mirror is looked up before either split
    /// runs.
    /// </summary>
    public void UndoJoining(CsisShip csisShip)
    {
        Compartment stbdMatchingDBCompartment = null;
        if (GeometryPart != null)
        {
            if (GeometryPart.BoundingBox.HasStarboardExtent() == false)
            {
                stbdMatchingDBCompartment = GeometryPart.GetMirroredCompartment(this);
            }
        }


        UndoJoining(csisShip, this);
        if (stbdMatchingDBCompartment != null)
        {
            UndoJoining(csisShip, stbdMatchingDBCompartment);
        }
    }

    private static void UndoJoining(CsisShip csisShip, Compartment compartment)
    {
        if (compartment.CsisMapping >= 0)
        {
            var csisComp = CompartmentsDSF.GetCompartmentByCCompartment_Id(csisShip.CompAndLoads.DataSet,
                compartment.CsisMapping);
            if (csisComp != null)
            {
                // ExplodeCompartments takes an ArrayList of rows; only this room's row is passed.
                var partsToExplode = new System.Collections.ArrayList();
                partsToExplode.Add(csisComp);
                CompartmentsDSF.ExplodeCompartments(csisShip.CompAndLoads.DataSet, partsToExplode);
            }
        }
    }

    /// <summary>
    /// A room can join only when mapped to an existing row that is not itself a child and is not
    /// marked mDataFromUser.
    /// </summary>
    public bool CanJoin(CsisShip csisShip)
    {
        if (CsisMapping < 0)
            return false;

        var csisComp = CompartmentsDSF.GetCompartmentByCCompartment_Id(csisShip.CompAndLoads.DataSet, CsisMapping);
        if (csisComp == null)
            return false;

        if (!csisComp.IsmCompParentC_OIDNull() && csisComp.mCompParentC_OID != "")
            return false;

        if (!csisComp.IsmDataFromUserNull() && csisComp.mDataFromUser)
            return false;

        return true;
    }

    /// <summary>
    /// Undoing a join is offered only when the mapped row has at least one child.
    /// </summary>
    public bool CanUndoJoin(CsisShip csisShip)
    {
        if (CsisMapping < 0)
            return false;

        var csisComp = CompartmentsDSF.GetCompartmentByCCompartment_Id(csisShip.CompAndLoads.DataSet, CsisMapping);
        if (csisComp == null)
            return false;

        if (CompartmentsDSF.GetCompartmentChildren(csisComp).Count <= 0)
            return false;

        return true;
    }

    /// <summary>
    /// Rounds to three decimals with halves away from zero: 12.34567 becomes 12.346.
    /// </summary>
    private static double RoundTomm(double value)
    {
        return Math.Round(value, 3, MidpointRounding.AwayFromZero);
    }

    #region TankConnectivity

    /// <summary>
    /// Returns mCSRCompartmentType of the row's first attribute row, or -1 when there is no usable
    /// row, no attribute row, or a null type.
    /// </summary>
    public int GetCompartmentType()
    {
        var csisComp = CsisReference as CCompartment;
        if (csisComp == null || csisComp.RowState == System.Data.DataRowState.Deleted ||
            csisComp.RowState == System.Data.DataRowState.Detached)
            return -1;
        var attr = csisComp.GetCCompAttrRows().FirstOrDefault();
        if (attr != null && !attr.IsmCSRCompartmentTypeNull()) return attr.mCSRCompartmentType;
        return -1;
    }

    /// <summary>
    /// The ship argument is not used; only the row's geometry points are deleted.
    /// </summary>
    public void ClearCsisGeometryPoints(CsisShip ship, CCompartment csisComp)
    {
        if (csisComp != null)
            CompartmentsDSF.DeleteGeometryPoints(csisComp);
    }
    /// <summary>
    /// Writes GeometryPoints to the row only when the mode matches the row kind, and a mismatch
    /// adds nothing. For non-3D rows, points within 0.01 of the box's X limits take the aft or
    /// forward frame position instead. With box min X 10.0 and the aft frame at 9.6, a point at X
    /// 10.005 is stored at 9.6.
    /// </summary>
    public void AddCsisGeometryPoints(CsisShip ship, CCompartment csisComp, bool isFrom3DModel)
    {
        if (csisComp != null)
        {
            var bb = BoundingBox;
            var frameNoAft = CompartmentsDSF.GetCSISCompartmentFrameNoAftEnd(csisComp);
            var frameNoFwd = CompartmentsDSF.GetCSISCompartmentFrameNoFwdEnd(csisComp);
            var posAft = ship.FrameTable.GetPosOfFrameNo(frameNoAft) / 1000.0;
            var posFwd = ship.FrameTable.GetPosOfFrameNo(frameNoFwd) / 1000.0;

            foreach (var pt3D in GeometryPoints)
            {
                if (isFrom3DModel && csisComp.Is3DCompartment)
                    CompartmentsDSF.AddGeometryPoint(csisComp, pt3D.X, pt3D.Y, pt3D.Z);
                else if (!isFrom3DModel && csisComp.Is3DCompartment == false)
                {
                    // replace caisson X pos with frames
                    var xPos = pt3D.X;
                    if (Math.Abs(pt3D.X - bb.MinPoint.X) < 0.01)
                        xPos = posAft;
                    else if (Math.Abs(pt3D.X - bb.MaxPoint.X) < 0.01)
                        xPos = posFwd;
                    CompartmentsDSF.AddGeometryPoint(csisComp, xPos, pt3D.Y, pt3D.Z);
                }
            }
        }
    }

    #endregion
}
