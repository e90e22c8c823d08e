/*
 * Models one three-dimensional cell of a hull compartment, bounded by the panels that a cut
 * crosses, and computes its volume, centre of gravity and bounding box; a plate capacity model in
 * the same file exposes its fields through the IRpPlate interface. CalculateVolume finds the
 * cross-section extent that owns the cell's compartment and takes its first cross section.
 * IsLongitudinal then picks one of two paths: a prism between two panel positions along x, or a
 * width found from the panels in the transverse direction. Both paths scale the 2D cell's area,
 * and the mirror flag flips signs so a cell on the other side of the centre line reuses the same
 * 2D data. The CG fields and Bounding are written by CalculateVolume, so they are only current
 * after a call, and the transverse path also reads the stored y CG as an input. In the capacity
 * model, the public properties and the explicit IRpPlate members share backing fields, while
 * thickness, yield and end-point coordinates are derived on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.MELVENIX;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    /// <summary>
    /// This is the 3 dimmensional cell between the potential longitudinal bulkhead panels in that cut.
    /// It refres to the 2D cell belonging to the compartment that defines the cell
    /// The bulkheads forms the ends of this cell
    /// </summary>
    public class MCell3D
    {
        /// <summary>
        /// Panels crossed by the cut. The longitudinal path of CalculateVolume needs exactly two
        /// entries, and the transverse path scans all of them by side.
        /// </summary>
        private List<MPanelReference> _panelReferences = new List<MPanelReference>();
        private MCompartment3D _compartment;
        private MCell _cell2D;

        private int _CSIS_Cell3D_ID;
        /// <summary>
        /// Stays -1 until a mirror ID is assigned; nothing in this class sets it.
        /// </summary>
        private int _mirror_CSIS_Cell3D_ID = -1;

        /// <summary>
        /// CalculateVolume overwrites these three CG fields. The transverse path reads _yCG before
        /// writing anything, so the value left by an earlier call or by the YCG setter acts as its
        /// input.
        /// </summary>
        private double _yCG;
        private double _zCG;
        private double _xCG;
        /// <summary>
        /// Defaults to true, which sends CalculateVolume down the path between two panel positions
        /// along x.
        /// </summary>
        private bool _IsLongitudinal = true;
        /// <summary>
        /// When set, CalculateVolume negates the y centroid and mirrors the U bounds of the 2D
        /// cell.
        /// </summary>
        private  bool _IsMirrorObject;
        private int _holdNr = -1;
        private string _GroupText = "";
        private  string _SideText = "";

        private  MCell3D _mirrorCell;

        /// <summary>
        /// CalculateVolume rebuilds this box on each call, and it is created lazily on first use.
        /// </summary>
        private BoundingBox _bounding;
        /// <summary>
        /// This is the local x coordinate of the center of gravity in the Cell3D
        /// </summary>
        public double XCG
        {
            get { return _xCG; }
            set { _xCG = value; }
        }
        /// <summary>
        /// This is the local y coordinate of the center of gravity in the Cell3D
        /// </summary>
        public double YCG
        {
            get { return _yCG; }
            set { _yCG = value; }
        }
        /// <summary>
        /// This is the local z coordinate of the center of gravity in the Cell3D
        /// </summary>
        public double ZCG
        {
            get { return _zCG; }
            set { _zCG = value; }
        }
        public int HoldNr
        {
            get { return _holdNr; }
            set { _holdNr = value; }
        }

        public string GroupText
        {
            get { return _GroupText; }
            set { _GroupText = value; }
        }

        public string SideText
        {
            get { return _SideText; }
            set { _SideText = value; }
        }

        /// <summary>
        /// The Compartment in 3D that this cell is a subset of
        /// </summary>
        public MCompartment3D Compartment
        {
            get { return _compartment; }
            set { _compartment = value; }
        }

        /// <summary>
        /// Those panels intersected by the cut forming the cell
        /// </summary>
        public List<MPanelReference> PanelReferences
        {
            get { return _panelReferences; }
            set { _panelReferences = value; }
        }

        /// <summary>
        /// The 2 dimensional cell defining the inner space of an MCompatment3D
        /// </summary>
        public MCell Cell2D
        {
            get { return _cell2D; }
            set { _cell2D = value; }
        }
        public int CSISCell3DID
        {
            get { return _CSIS_Cell3D_ID; }
            set { _CSIS_Cell3D_ID = value; }
        }
        public int mirrorCSISCell3DID
        {
            get { return _mirror_CSIS_Cell3D_ID; }
            set { _mirror_CSIS_Cell3D_ID = value; }
        }

        public bool IsLongitudinal
        {
            get { return _IsLongitudinal; }
            set { _IsLongitudinal = value; }
        }

        public bool IsMirrorObject
        {
            get
            {
                return _IsMirrorObject;
            }
            set
            {
                _IsMirrorObject = value;
            }
        }

        public MCell3D MirrorCell
        {
            get
            {
                return _mirrorCell;
            }
            set
            {
                _mirrorCell = value;
            }
        }
        public BoundingBox Bounding
        {
            get
            {
                return _bounding;
            }
            set
            {
                _bounding = value;
            }
        }

        /// <summary>
        /// Returns the cell volume and sets the CG fields and Bounding as side effects. It returns
        /// 0 with no other change when Cell2D is null. It returns 0 after Bounding has been reset
        /// when the component is null or no cross section is found. It also returns 0 on the
        /// longitudinal path unless there are exactly two panel references.
        /// </summary>
        public double CalculateVolume(CsisModel.ShipDataDS csisDSShipData, CrossSectionComponent crossSectionComponent)
        {
            double volume = 0;
            if (Cell2D == null)
            {
                return volume;

            }
            // Local copy of the mirror flag, so that every sign flip below uses the value read at
            // the start of the call.
            bool isMirror = false;
            if (IsMirrorObject)
                isMirror = true;

            // An existing box is reset to inverted extremes, with max at MinValue and min at
            // MaxValue, so values from the previous call cannot leak into an early return.
            if (Bounding == null)
                Bounding = new BoundingBox();
            else
            {
                Bounding.MaxX = double.MinValue;
                Bounding.MinX = double.MaxValue;
                Bounding.MaxU = double.MinValue;
                Bounding.MinU = double.MaxValue;
                Bounding.MaxV = double.MinValue;
                Bounding.MinV = double.MaxValue;
            }

            MCrossSectionExtent crossSectionExtent = null;
            if (ReferenceEquals(crossSectionComponent, null))
                return volume;


            // Search for the extent that holds this cell's compartment by reference. The break
            // only leaves the inner loop, so if several extents hold it, the last one wins.
            foreach (MCrossSectionExtent extent in crossSectionComponent.CrossSectionExtents)
            {
                for (int i = 0; i < extent.Compartments3D.Count; i++)
                {
                    MCompartment3D compartment = extent.Compartments3D[i];
                    if (compartment != null && ReferenceEquals(this.Compartment, compartment))
                    {
                        crossSectionExtent = extent;
                        break;
                    }
                }
            }

            MCrossSection crossSection = null;
            // Only the first cross section of the matching extent is used for both paths.
            if (crossSectionExtent != null && crossSectionExtent.CrossSections.Count > 0)
            {
                crossSection = crossSectionExtent.CrossSections[0];
            }

            if (crossSection == null)
                return volume;

            if (_IsLongitudinal)
            {
                // Any count other than two skips the whole calculation. The method then returns 0,
                // and Bounding keeps the reset values.
                if (PanelReferences.Count == 2)
                {
                    double xMin = PanelReferences[0].Pos;
                    double xMax = PanelReferences[1].Pos;
                    // Panel positions can come in either order. For example, Pos values 30 and 20
                    // give MinX 20 and MaxX 30, xLength 10 and an initial _xCG of 25.
                    if (xMin < xMax)
                    {
                        Bounding.MinX = xMin;
                        Bounding.MaxX = xMax;
                    }

                    else
                    {
                        Bounding.MinX = xMax;
                        Bounding.MaxX = xMin;
                    }


                    // The 2D cell's U/V bounds become the box's transverse and vertical extent. On
                    // a mirrored cell U is negated, and min and max swap so that MinU stays below
                    // MaxU, for example U 2..5 becomes -5..-2.
                    BoundingBox cell2DBounds = new BoundingBox();
                    Cell2D.GetBoundingBox(ref cell2DBounds);
                    if (isMirror)
                    {
                        Bounding.MinU = -cell2DBounds.MaxU;
                        Bounding.MaxU = -cell2DBounds.MinU;
                    }

                    else
                    {
                        Bounding.MinU = cell2DBounds.MinU;
                        Bounding.MaxU = cell2DBounds.MaxU;
                    }

                    Bounding.MinV = cell2DBounds.MinV;
                    Bounding.MaxV = cell2DBounds.MaxV;

                    double xLength = Math.Abs(xMax - xMin);
                    _xCG = (xMin + xMax) / 2;
                    if (isMirror)
                    {
                        _yCG = -Cell2D.yCg;
                    }

                    else
                    {
                        // A symmetric 2D cell covers both sides, so its y centroid sits on the
                        // centre line and the box is widened to -MaxU..MaxU. This matches the
                        // factor of 2 applied to the volume below.
                        if (Cell2D.IsSymmetric)
                        {
                            _yCG = 0;
                            // We need to add which contribution from this side too, only the Bounding is used when calculating optimizations
                            Bounding.MinU = -Bounding.MaxU;
                        }

                        else
                            _yCG = Cell2D.yCg;
                    }
                    _zCG = Cell2D.zCg;
                    // Base prism volume. For example, area 4, length 10 and a symmetric cell give
                    // 4*10*2 = 80.
                    double factor = 1;
                    if (Cell2D.IsSymmetric)
                        factor = 2;
                    volume = Cell2D.Area * xLength * factor;
                    double areaAft = 0;
                    double xCGAft = 0;
                    double yCGAft = 0;
                    double zCGAft = 0;

                    double areaFront = 0;
                    double yCGFront = 0;

                    // Despite their names, yMin and yMax hold the ordered x limits. They are
                    // passed by ref to the bulkhead calls, which may move them, and they become
                    // Bounding's final MinX/MaxX.
                    double yMin = 0;
                    double yMax = 0;
                    if (xMin < xMax)
                    {
                        yMin = xMin;
                        yMax = xMax;
                    }

                    else
                    {
                        yMin = xMax;
                        yMax = xMin;
                    }
                    double xStart = 0;
                    double xEnd = 0;
                    // The side passed depends on panel order: the lower-x panel is queried on its
                    // front side and the higher-x panel on its aft side. The x limit that goes by
                    // ref is the matching one of yMin/yMax.
                    if (PanelReferences[0].CrossSection != null)
                    {
                        if (xMin < xMax)
                        {
                            PanelReferences[0].CrossSection.GetTBHDMassPropertiesInsideCell(csisDSShipData, crossSectionExtent,
                                crossSection, this, xMin, MEnumSegmentSide.MFront, ref xStart, ref areaFront, ref yCGFront, ref zCGAft,
                                ref yMin);

                        }

                        else
                        {
                            PanelReferences[0].CrossSection.GetTBHDMassPropertiesInsideCell(csisDSShipData, crossSectionExtent,
                                crossSection, this, xMin, MEnumSegmentSide.MAft, ref xStart, ref areaFront, ref yCGFront, ref zCGAft,
                                ref yMax);
                        }
                    }

                    // Second panel: results land in xEnd, areaAft, yCGAft and xCGAft, and the z
                    // value comes back in xCGAft.
                    if (PanelReferences[1].CrossSection != null)
                    {
                        if (xMin < xMax)
                        {
                            PanelReferences[1].CrossSection.GetTBHDMassPropertiesInsideCell(csisDSShipData, crossSectionExtent,
                                       crossSection, this, xMax, MEnumSegmentSide.MAft, ref xEnd, ref areaAft, ref yCGAft, ref xCGAft,
                                       ref yMax);

                        }

                        else
                        {
                            PanelReferences[1].CrossSection.GetTBHDMassPropertiesInsideCell(csisDSShipData, crossSectionExtent,
                            crossSection, this, xMax, MEnumSegmentSide.MFront, ref xEnd, ref areaAft, ref yCGAft, ref xCGAft,
                            ref yMin);
                        }
                    }


                    // A contribution is merged only when its magnitude exceeds 0.1. As used here,
                    // xStart acts as the added volume, and areaFront, yCGFront and zCGAft act as
                    // its x, y and z centroids. Example: volume 100, _xCG 25, xStart 10, areaFront
                    // 18 gives _xCG = (2500+180)/110 ≈ 24.36 and volume 110.
                    if (Math.Abs(xStart) > 0.1)
                    {
                        // The bulkhead results are on the unmirrored side, so their y centroid is
                        // negated to match this cell's _yCG.
                        if (isMirror)
                        {
                            yCGFront = -yCGFront;
                        }
                        double sum1 = (volume * _xCG + xStart * areaFront);
                        double sum2 = (volume + xStart);
                        _xCG = sum1 / sum2;

                        sum1 = (volume * _yCG + xStart * yCGFront);
                        _yCG = sum1 / sum2;

                        sum1 = (volume * _zCG + xStart * zCGAft);
                        _zCG = sum1 / sum2;

                        volume = sum2;
                    }

                    // Same weighted merge for the other panel. Here xEnd is the added volume, and
                    // areaAft, yCGAft and xCGAft are its x, y and z centroids. It runs after the
                    // first merge, so it weights against the already updated volume.
                    if (Math.Abs(xEnd) > 0.1)
                    {
                        if (isMirror)
                        {
                            yCGAft = -yCGAft;
                        }
                        double sum1 = (volume * _xCG + xEnd * areaAft);
                        double sum2 = (volume + xEnd);
                        _xCG = sum1 / sum2;

                        sum1 = (volume * _yCG + xEnd * yCGAft);
                        _yCG = sum1 / sum2;

                        sum1 = (volume * _zCG + xEnd * xCGAft);
                        _zCG = sum1 / sum2;
                        volume = sum2;
                    }

                    // The x extent is set last, from the limits the bulkhead calls may have
                    // adjusted, and replaces the panel positions written earlier.
                    Bounding.MaxX = yMax;
                    Bounding.MinX = yMin;

                }
            }
            else
            {
                // Transverse path: the 2D cell's U range becomes the x extent of the box, and the
                // width across the ship comes from the panels.
                BoundingBox cCellBounds = new BoundingBox();
                Cell2D.GetBoundingBox(ref cCellBounds);

                double u0 = 0;
                // The stored y CG is used as the probe position. On a mirrored cell its absolute
                // value is used, so the lookup runs on the unmirrored side.
                double y0 = _yCG;
                if (isMirror)
                    y0 = Math.Abs(y0);
                // Each call returns whether a panel on that side was found and writes its
                // equivalent y into u0 (front) or u1 (aft).
                bool front = GeometryBase.GetEquivalentYFromPanels(Cell2D.zCg, y0, crossSection,
                    PanelReferences, MEnumSegmentSide.MFront, isMirror, ref u0);
                double u1 = 0;
                bool back = GeometryBase.GetEquivalentYFromPanels(Cell2D.zCg, y0, crossSection,
                    PanelReferences, MEnumSegmentSide.MAft, isMirror, ref u1);

                double umin = 0;
                double umax = 0;
                // For a mirrored cell the two results swap roles as min and max. On a symmetric
                // section with no front panel, the width is mirrored about the centre line, so
                // umax 5 gives umin -5 and a width of 10.
                if (isMirror)
                {
                    umin = u1;
                    umax = u0;
                    u1 = Math.Abs(u1);
                    u0 = Math.Abs(u0);
                }

                else
                {
                    umin = u0;
                    umax = u1;
                    if (crossSection.IsSymmetric && !front)
                        umin = (umax) * -1;
                }
                double yLength = Math.Abs(umax - umin);

                // The volume is fixed here. The node scans below only widen u0/u1 for the bounding
                // box and do not change the returned volume.
                volume = Cell2D.Area * yLength;

                // Widen the aft limit to the largest panel Y found within the cell's vertical
                // band, starting from the value the lookup gave.
                if (back)
                {
                    double yMax = u1;
                    foreach (MPanelReference pr in PanelReferences)
                    {
                        if (pr.Panel != null && pr.Side == MEnumSegmentSide.MAft)
                        {
                            List<MNode> intersectNodes = new List<MNode>();
                            foreach (MSegment segment in pr.Panel.Segments)
                            {
                                // A segment with this level-2 position value resets yMax to u1,
                                // discarding widening from earlier panels, and stops reading this
                                // panel's segments. Nodes already collected for the panel are
                                // still compared below.
                                if (segment.Level2Position == (MEnumLevel2)201)
                                {
                                    yMax = u1;
                                    break;
                                }
                                // Nodes within 1 of the cell's V band are taken as they are, and a
                                // node already in the list is skipped.
                                if (segment.StartNode.Z < cCellBounds.MaxV + 1 && segment.StartNode.Z > cCellBounds.MinV - 1)
                                {
                                    if (!intersectNodes.Contains(segment.StartNode))
                                        intersectNodes.Add(segment.StartNode);
                                }
                                else if (segment.StartNode.Z < segment.EndNode.Z)
                                {
                                    // A segment that rises through MinV is cut at MinV by linear
                                    // interpolation. Example: start (Y 2, Z 0), end (Y 12, Z 10)
                                    // and band 3..7 give a node at Y = 2 + 3/10*10 = 5, Z 3.
                                    if (segment.StartNode.Z < cCellBounds.MaxV && segment.EndNode.Z > cCellBounds.MinV)
                                    {
                                        MNode startNode = new MNode(segment.StartNode.Y + (cCellBounds.MinV - segment.StartNode.Z) / (segment.EndNode.Z - segment.StartNode.Z) * (segment.EndNode.Y - segment.StartNode.Y), cCellBounds.MinV);
                                        intersectNodes.Add(startNode);
                                    }
                                }
                                else if (segment.StartNode.Z > cCellBounds.MinV && segment.EndNode.Z < cCellBounds.MaxV)
                                {
                                    // The falling case cuts the segment at MaxV instead. The same
                                    // test is repeated for the end node, so a segment crossing the
                                    // whole band gives both cuts. In the example above, the end
                                    // node gives Y = 12 - 3/10*10 = 9 at Z 7.
                                    MNode startNode = new MNode(segment.StartNode.Y - (segment.StartNode.Z - cCellBounds.MaxV) / (segment.StartNode.Z - segment.EndNode.Z) * (segment.StartNode.Y - segment.EndNode.Y), cCellBounds.MaxV);
                                    intersectNodes.Add(startNode);
                                }
                                if (segment.EndNode.Z < cCellBounds.MaxV + 1 && segment.EndNode.Z > cCellBounds.MinV - 1)
                                {
                                    if (!intersectNodes.Contains(segment.EndNode))
                                        intersectNodes.Add(segment.EndNode);
                                }
                                else if (segment.EndNode.Z < segment.StartNode.Z)
                                {
                                    if (segment.EndNode.Z < cCellBounds.MaxV && segment.StartNode.Z > cCellBounds.MinV)
                                    {
                                        MNode startNode = new MNode(segment.EndNode.Y + (cCellBounds.MinV - segment.EndNode.Z) / (segment.StartNode.Z - segment.EndNode.Z) * (segment.StartNode.Y - segment.EndNode.Y), cCellBounds.MinV);
                                        intersectNodes.Add(startNode);
                                    }
                                }
                                else if (segment.EndNode.Z > cCellBounds.MinV && segment.StartNode.Z < cCellBounds.MaxV)
                                {
                                    MNode startNode = new MNode(segment.EndNode.Y - (segment.EndNode.Z - cCellBounds.MaxV) / (segment.EndNode.Z - segment.StartNode.Z) * (segment.EndNode.Y - segment.StartNode.Y), cCellBounds.MaxV);
                                    intersectNodes.Add(startNode);
                                }
                            }
                            foreach (MNode node in intersectNodes)
                            {
                                if (node.Y > yMax)
                                    yMax = node.Y;
                            }
                        }
                    }
                    u1 = yMax;
                }

                // Mirror image of the aft scan: the front limit is lowered to the smallest panel Y
                // found in the band, with the same tolerance, interpolation and reset on that
                // level-2 position.
                if (front)
                {
                    double yMin = u0;
                    foreach (MPanelReference pr in PanelReferences)
                    {
                        if (pr.Panel != null && pr.Side == MEnumSegmentSide.MFront)
                        {
                            List<MNode> intersectNodes = new List<MNode>();
                            foreach (MSegment segment in pr.Panel.Segments)
                            {
                                if (segment.Level2Position == (MEnumLevel2)201)
                                {
                                    yMin = u0;
                                    break;
                                }
                                if (segment.StartNode.Z < cCellBounds.MaxV + 1 && segment.StartNode.Z > cCellBounds.MinV - 1)
                                {
                                    if (!intersectNodes.Contains(segment.StartNode))
                                        intersectNodes.Add(segment.StartNode);
                                }
                                else if (segment.StartNode.Z < segment.EndNode.Z)
                                {
                                    if (segment.StartNode.Z < cCellBounds.MaxV && segment.EndNode.Z > cCellBounds.MinV)
                                    {
                                        MNode startNode = new MNode(segment.StartNode.Y + (cCellBounds.MinV - segment.StartNode.Z) / (segment.EndNode.Z - segment.StartNode.Z) * (segment.EndNode.Y - segment.StartNode.Y), cCellBounds.MinV);
                                        intersectNodes.Add(startNode);
                                    }
                                }
                                else if (segment.StartNode.Z > cCellBounds.MinV && segment.EndNode.Z < cCellBounds.MaxV)
                                {
                                    MNode startNode = new MNode(segment.StartNode.Y - (segment.StartNode.Z - cCellBounds.MaxV) / (segment.StartNode.Z - segment.EndNode.Z) * (segment.StartNode.Y - segment.EndNode.Y), cCellBounds.MaxV);
                                    intersectNodes.Add(startNode);
                                }
                                if (segment.EndNode.Z < cCellBounds.MaxV + 1 && segment.EndNode.Z > cCellBounds.MinV - 1)
                                {
                                    if (!intersectNodes.Contains(segment.EndNode))
                                        intersectNodes.Add(segment.EndNode);
                                }
                                else if (segment.EndNode.Z < segment.StartNode.Z)
                                {
                                    if (segment.EndNode.Z < cCellBounds.MaxV && segment.StartNode.Z > cCellBounds.MinV)
                                    {
                                        MNode startNode = new MNode(segment.EndNode.Y + (cCellBounds.MinV - segment.EndNode.Z) / (segment.StartNode.Z - segment.EndNode.Z) * (segment.StartNode.Y - segment.EndNode.Y), cCellBounds.MinV);
                                        intersectNodes.Add(startNode);
                                    }
                                }
                                else if (segment.EndNode.Z > cCellBounds.MinV && segment.StartNode.Z < cCellBounds.MaxV)
                                {
                                    MNode startNode = new MNode(segment.EndNode.Y - (segment.EndNode.Z - cCellBounds.MaxV) / (segment.EndNode.Z - segment.StartNode.Z) * (segment.EndNode.Y - segment.StartNode.Y), cCellBounds.MaxV);
                                    intersectNodes.Add(startNode);
                                }
                            }
                            foreach (MNode node in intersectNodes)
                            {
                                if (node.Y < yMin)
                                    yMin = node.Y;
                            }
                        }
                    }
                    u0 = yMin;
                }

                // The final U limits are recomputed from the refined values. A mirrored cell
                // negates them and sorts them, for example u0 2 and u1 6 give -6..-2. The
                // unmirrored case repeats the symmetric rule used for the volume.
                if (isMirror)
                {

                    umax = u1 * -1;
                    umin = u0 * -1;
                    if (umax < umin)
                    {
                        double temp = umin;
                        umin = umax;
                        umax = temp;
                    }
                }

                else
                {
                    umin = u0;
                    umax = u1;
                    if (crossSection.IsSymmetric && !front)
                       umin = (umax) * -1;
                }

                // The box axes are crossed on this path: the panel-derived width goes to U, and
                // the 2D cell's U range goes to X.
                Bounding.MaxU = umax;
                Bounding.MinU = umin;
                Bounding.MinX = cCellBounds.MinU;
                Bounding.MaxX = cCellBounds.MaxU;
                Bounding.MinV = cCellBounds.MinV;
                Bounding.MaxV = cCellBounds.MaxV;
            }
            return volume;
        }

    }
    /// <summary>
    /// Plate capacity data that serves as an IRpPlate. Each explicit interface member either shares
    /// a backing field with the matching public property or forwards to a member of this class or
    /// its base.
    /// </summary>
    public class MClassNote301CapacityModel : MCapacityModel, IRpPlate
    {
        private double _E;
        private double _L1;
        private double _Lc;
        private double _uc_Sigma11;
        private double _wc;
        private double _L2;
        private int _plateType;
        private double _ny;
        private int _loadCase;
        private double _sigma11;

        private double _ucUsageFactor;

        public double E
        {
            get
            {
                return _E;
            }
            set
            {
                _E = value;
            }
        }
        public double L1
        {
            get
            {
                return _L1;
            }
            set
            {
                _L1 = value;
            }
        }
        public double Lc
        {
            get
            {
                return _Lc;
            }
            set
            {
                _Lc = value;
            }
        }
        public double UC_Sigma11
        {
            get
            {
                return _uc_Sigma11;
            }
            set
            {
                _uc_Sigma11 = value;
            }
        }
        public double Wc
        {
            get
            {
                return _wc;
            }
            set
            {
                _wc = value;
            }
        }
        public double L2
        {
            get
            {
                return _L2;
            }
            set
            {
                _L2 = value;
            }
        }
        public int plateType
        {
            get
            {
                return _plateType;
            }
            set
            {
                _plateType = value;
            }
        }
        public double ny
        {
            get
            {
                return _ny;
            }
            set
            {
                _ny = value;

            }
        }
        public int loadCase
        {
            get
            {
                return _loadCase;
            }
            set
            {
                _loadCase = value;
            }
        }

        public double Sigma11
        {
            get
            {
                return _sigma11;
            }
            set
            {
                _sigma11 = value;
            }
        }

        public double UCUsageFactor
        {
            get
            {
                return _ucUsageFactor;
            }
            set
            {
                _ucUsageFactor = value;
            }
        }
        #region IRpPlate Members


        /// <summary>
        /// Setting a value through IRpPlate or through the public property changes the same field,
        /// so the two views never differ.
        /// </summary>
        double IRpPlate.E
        {
            get
            {
                return _E;
            }
            set
            {
                _E = value;
            }
        }

        double IRpPlate.Lc
        {
            get
            {
                return _Lc;
            }
            set
            {
                _Lc = value;
            }
        }

        double IRpPlate.UC_Sigma11
        {
            get
            {
                return _uc_Sigma11;
            }
            set
            {
                _uc_Sigma11 = value;
            }
        }

        double IRpPlate.Wc
        {
            get
            {
                return _wc;
            }
            set
            {
                _wc = value;
            }
        }


        /// <summary>
        /// The interface setter ignores the value, because the result is always computed.
        /// </summary>
        double IRpPlate.fy
        {
            get
            {
                return this.fy;
            }
            set
            {
            }
        }

        /// <summary>
        /// Average yield stress
        /// </summary>
        public double fy
        {
            // Each read calls CalculateAverageYieldAndThickness and keeps only its yield output,
            // discarding the thickness.
            get
            {
                double fy = 0;
                double t = 0;
                CalculateAverageYieldAndThickness(out t, out fy);
                return fy;
            }
            // Assignments are ignored, so the value can only change through the data that
            // CalculateAverageYieldAndThickness reads.
            set { }
        }

        double IRpPlate.ny
        {
            get
            {
                return _ny;
            }
            set
            {
                _ny = value;

            }
        }

        int IRpPlate.plateType
        {
            get
            {
                return _plateType;
            }
            set
            {
                _plateType = value;
            }
        }

        double IRpPlate.t
        {
            get
            {
                return this.t;
            }
            set
            {
            }
        }

        /// <summary>
        /// Average thickness
        /// </summary>
        public double t
        {
            // Each read runs the same calculation as fy and keeps only the thickness output. A
            // caller that needs both values pays for two calculations.
            get
            {
                double fy = 0;
                double t = 0;
                CalculateAverageYieldAndThickness(out t, out fy);
                return t;
            }
            set { }
        }

        int IRpPlate.loadCase
        {
            get
            {
                return _loadCase;
            }
            set
            {
                _loadCase = value;
            }
        }

        /// <summary>
        /// ID, PanelID and RowID forward to the base class members of the same names.
        /// </summary>
        int IRpPlate.ID
        {
            get
            {
                return this.ID;
            }
            set
            {
                this.ID = value;
            }
        }

        int IRpPlate.PanelID
        {
            get
            {
                return this.PanelID;
            }
            set
            {
                this.PanelID = value;
            }
        }

        /// <summary>
        /// FrameNo on the interface reads and writes the base XPosition.
        /// </summary>
        double IRpPlate.FrameNo
        {
            get
            {
                return this.XPosition;
            }
            set
            {
                this.XPosition = value;
            }
        }

        int IRpPlate.RowID
        {
            get
            {
                return this.RowID;
            }
            set
            {
                this.RowID = value;
            }
        }

        double IRpPlate.Sigma11
        {
            get
            {
                return _sigma11;
            }
            set
            {
                _sigma11 = value;
            }
        }

        /// <summary>
        /// The interface setters for yEnd, yStart, zEnd and zStart ignore the value, because the
        /// coordinates always come from StartPoint and EndPoint.
        /// </summary>
        double IRpPlate.yEnd
        {
            get
            {
                return this.yEnd;
            }
            set
            {
            }
        }

        /// <summary>
        /// Ending Y ccordinate for the plate
        /// </summary>
        public double yEnd
        {
            // Y of EndPoint. Reading it needs EndPoint to be set, and assigning to this property
            // has no effect.
            get
            {
                return this.EndPoint.Y;
            }
            set { }
        }

        double IRpPlate.yStart
        {
            get
            {
                return this.yStart;
            }
            set
            {
            }
        }

        /// <summary>
        /// Starting Y coordinate for the plate
        /// </summary>
        public double yStart
        {
            // Y of StartPoint; assigning to this property has no effect.
            get
            {
                return this.StartPoint.Y;
            }
            set { }
        }

        double IRpPlate.zEnd
        {
            get
            {
                return this.zEnd;
            }
            set
            {
            }
        }

        /// <summary>
        /// Ending z Coordinate for the plate
        /// </summary>
        public double zEnd
        {
            get
            {
                // Z of EndPoint; assigning to this property has no effect.
                return this.EndPoint.Z;
            }
            set { }
        }

        double IRpPlate.zStart
        {
            get
            {
                return this.zStart;
            }
            set
            {
            }
        }

        /// <summary>
        /// Starting z Coordinate for the plate
        /// </summary>
        public double zStart
        {
            get
            {
                // Z of StartPoint; assigning to this property has no effect.
                return this.StartPoint.Z;
            }
            set { }
        }

        /// <summary>
        /// L1 and L2 share backing fields with the public properties, like the other stored
        /// members.
        /// </summary>
        double IRpPlate.L1
        {
            get
            {
                return _L1;
            }
            set
            {
                _L1 = value;
            }
        }

        double IRpPlate.L2
        {
            get
            {
                return _L2;
            }
            set
            {
                _L2 = value;
            }
        }

        #endregion
    }
}
