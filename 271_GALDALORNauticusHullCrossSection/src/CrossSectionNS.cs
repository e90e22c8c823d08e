/*
 * Builds the drawable compartment tree for a cross-section sheet. GrMCompartments holds one
 * GrMCompartment per added compartment, and each of those holds one GrCell per cell or
 * bounding-box row. Compartments given as MCompartment are drawn from their own cell segments.
 * Compartments given as CCompartment become axis-aligned rectangles, one per bounding-box row,
 * projected onto the Y–Z, X–Z or X–Y plane depending on the method called, each with a fill region
 * and four selectable edges. Cells copy the container's ViewOnlyPositiveY, and in projections that
 * draw Y, a row almost symmetric about Y=0 is cut to its positive half. Every Add method swallows
 * exceptions, so a failure part-way keeps whatever was already attached.
 */
using System;
using System.Linq;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing;
using GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using ElementID = GALDALOR.Nauticus.Hull.CsisModel.ECsisElementID;
using GALDALOR.Nauticus.Hull.CrossSectionComponent;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    /// <summary>
    /// Container whose GraphicsObjects list holds GrMCompartment children; every Add method appends
    /// to that list, and drawing and bounding are left to the base class.
    /// </summary>
    public class GrMCompartments : GraphicsObject
    {
        public GrMCompartments()
        {
        }

        /// <summary>
        /// The compartments layer is made current on the sheet before the base class draws the
        /// children, so they all land on that layer; the layer is not restored afterwards and stays
        /// current for whatever draws next.
        /// </summary>
        public override void Draw(Graphics gr, DrawInfo inf)
        {
            Layer layer = inf.Sheet.GetLayer(EnumLayers.Compartments);
            inf.Sheet.CurrentLayer = layer;

            base.Draw(gr, inf);
        }

        /// <summary>
        /// Adds nothing of its own: the box comes entirely from the base class, which works over
        /// the children added by the Add methods.
        /// </summary>
        public override void GetBoundingBox(ref RectangleF bounding)
        {
            base.GetBoundingBox(ref bounding);
        }

        /// <summary>
        /// Draws a compartment from its stored cell geometry, naming it by ScriptId and tagging
        /// both the compartment and its cells with ExtentName. A null compartment throws on reading
        /// ScriptId before anything is added, and the exception is swallowed, so nothing changes.
        /// </summary>
        public void AddCompartment(MCompartment compartment, String ExtentName, bool stretchXCoord = false)
        {
            try
            {
                GrMCompartment grCompartment = new GrMCompartment();
                grCompartment.TwoLevelSelection = true; //select cell 

                grCompartment.Compartment = compartment;
                grCompartment.Name = compartment.ScriptId;
                grCompartment.ExtentName = ExtentName;

                // The compartment is attached before its cells are built, so an exception in a
                // later cell leaves it in the list with only the cells made so far.
                GraphicsObjects.Add(grCompartment);


                // Read once and reused for every cell, so with stretching all cells share the
                // compartment's X extent rather than their own.
                BoundingBox compartmentBBox = compartment.Bounding;


                foreach (MCell cell in compartment.Cells)
                {
                    GrCell grCell = new GrCell();
                    grCell.ViewOnlyPositiveY = this.ViewOnlyPositiveY;
                    grCell.Cell = cell;
                    grCell.ExtentName = ExtentName;

                    grCompartment.GraphicsObjects.Add(grCell);


                    // The stretched path passes the compartment's MinX and MaxX to both the region
                    // and the selection graphics so the two stay aligned; the plain path uses the
                    // segments as they are.
                    if (stretchXCoord)
                    {
                        grCell.AddGraphicRegionFromSegmentsStretchX(cell.Segments, compartmentBBox.MinX, compartmentBBox.MaxX);
                        grCell.GenerateSelectedGraphicsStretchX(compartmentBBox.MinX, compartmentBBox.MaxX);
                    }
                    else
                    {
                        grCell.AddGraphicRegionFromSegments(cell.Segments);
                        grCell.GenerateSelectedGraphics();
                    }
                }
            }
            catch { }
        }


        /// <summary>
        /// Builds a fresh MCompartment from the CCompartment's name and id and draws each
        /// bounding-box row as a rectangle with Y horizontal and Z vertical. The compartment gets
        /// an empty ExtentName while its cells take the container's ExtentName; there is no
        /// duplicate check, so repeated calls add repeated entries.
        /// </summary>
        public void AddCompartmentX(CCompartment compartment)
        {

            try
            {
                // One cell is made per row, so an empty array still adds a compartment, just with
                // no cells.
                CBoundingBox[] boundingBox = compartment.GetCBoundingBoxRows();

                GrMCompartment grCompartment = new GrMCompartment();
                grCompartment.TwoLevelSelection = true; //select cell 

                grCompartment.Compartment = new MCompartment();
                grCompartment.Compartment.Name = compartment.mName;
                grCompartment.Compartment.ScriptId = compartment.CCompartment_Id.ToString();
                grCompartment.Compartment.CSISCompID = compartment.CCompartment_Id;
                grCompartment.Name = compartment.mName;
                grCompartment.ExtentName = "";
                grCompartment.UserDefined = true;


                GraphicsObjects.Add(grCompartment);

                foreach (CBoundingBox box in boundingBox)
                {

                    GrCell grCell = new GrCell();
                    grCell.ViewOnlyPositiveY = ViewOnlyPositiveY;
                    grCell.Cell = new MCell();
                    grCell.ExtentName = ExtentName;

                    // bboxMinY replaces the row's lower Y bound in the region and all four edges,
                    // so the outline always matches the fill.
                    double bboxMinY = box.mBBoxMinY;

                    // Clips only when the sum of the Y bounds is under 0.9 in size. Example: MinY
                    // -5, MaxY 5 gives sum 0, so MinY becomes 0 and the width is 5. MinY -5, MaxY
                    // 4.5 gives 0.5 and is also clipped. MinY 2, MaxY 8 gives 10 and is left
                    // alone.
                    if (ViewOnlyPositiveY && System.Math.Abs(box.mBBoxMinY + box.mBBoxMaxY) < 0.9 )
                    {
                        bboxMinY = System.Math.Max(box.mBBoxMinY, 0.0);
                    }


                    grCompartment.GraphicsObjects.Add(grCell);


                    // RectangleF takes (x, y, width, height), so Y is horizontal and Z vertical.
                    // Example: Y 0..5 and Z 1..3 give the rectangle (0, 1, 5, 2). The double
                    // values are narrowed to float here.
                    Region regione = new Region(new RectangleF((float)bboxMinY,
                                                               (float)box.mBBoxMinZ,
                                                               (float)(box.mBBoxMaxY - bboxMinY),
                                                               (float)(box.mBBoxMaxZ - box.mBBoxMinZ)));
                    grCell.AddGraphicRegion(regione);


                    GrLineSegment segment;

                    // Four edges go bottom, right, top and left, closing the loop at the start
                    // point. Each is marked IsSelectObject so the cell outline can be picked.
                    segment = new GrLineSegment(new MPoint(bboxMinY, box.mBBoxMinZ), new MPoint(box.mBBoxMaxY, box.mBBoxMinZ));
                    segment.IsSelectObject = true;
                    grCell.Add(segment);
                    segment = new GrLineSegment(new MPoint(box.mBBoxMaxY, box.mBBoxMinZ), new MPoint(box.mBBoxMaxY, box.mBBoxMaxZ));
                    segment.IsSelectObject = true;
                    grCell.Add(segment);
                    segment = new GrLineSegment(new MPoint(box.mBBoxMaxY, box.mBBoxMaxZ), new MPoint(bboxMinY, box.mBBoxMaxZ));
                    segment.IsSelectObject = true;
                    grCell.Add(segment);
                    segment = new GrLineSegment(new MPoint(bboxMinY, box.mBBoxMaxZ), new MPoint(bboxMinY, box.mBBoxMinZ));
                    segment.IsSelectObject = true;
                    grCell.Add(segment);

                }
            }
            catch { }
        }

        /// <summary>
        /// Projects each bounding-box row onto X horizontal and Z vertical. Y is not drawn here, so
        /// no positive-Y clipping is applied even when ViewOnlyPositiveY is set. The compartment
        /// takes the container's ExtentName and each cell gets an empty one, the reverse of
        /// AddCompartmentX.
        /// </summary>
        public void AddCompartmentY(CCompartment compartment, CrossSectionComponent csComponenet)
        {

            try
            {
                CBoundingBox[] boundingBox = compartment.GetCBoundingBoxRows();

                GrMCompartment grCompartment = new GrMCompartment();
                grCompartment.TwoLevelSelection = true; //select cell 

                grCompartment.Compartment = new MCompartment();
                grCompartment.Compartment.Name = compartment.mName;
                grCompartment.Compartment.ScriptId = compartment.CCompartment_Id.ToString();
                grCompartment.Compartment.CSISCompID = compartment.CCompartment_Id;
                grCompartment.Name = compartment.mName;
                grCompartment.ExtentName = ExtentName;
                grCompartment.UserDefined = true;


                GraphicsObjects.Add(grCompartment);

                foreach (CBoundingBox box in boundingBox)
                {

                    GrCell grCell = new GrCell();
                    grCell.ViewOnlyPositiveY = ViewOnlyPositiveY;
                    grCell.Cell = new MCell();
                    grCell.ExtentName = "";


                    grCompartment.GraphicsObjects.Add(grCell);


                    // Example: X 10..14 and Z 0..2 give the rectangle (10, 0, 4, 2).
                    Region regione = new Region(new RectangleF((float)box.mBBoxMinX,
                                                               (float)box.mBBoxMinZ,
                                                               (float)(box.mBBoxMaxX - box.mBBoxMinX),
                                                               (float)(box.mBBoxMaxZ - box.mBBoxMinZ)));
                    grCell.AddGraphicRegion(regione);


                    GrLineSegment segment;

                    // Same bottom, right, top, left loop as the other projections, in X–Z
                    // coordinates.
                    segment = new GrLineSegment(new MPoint(box.mBBoxMinX, box.mBBoxMinZ), new MPoint(box.mBBoxMaxX, box.mBBoxMinZ));
                    segment.IsSelectObject = true;
                    grCell.Add(segment);
                    segment = new GrLineSegment(new MPoint(box.mBBoxMaxX, box.mBBoxMinZ), new MPoint(box.mBBoxMaxX, box.mBBoxMaxZ));
                    segment.IsSelectObject = true;
                    grCell.Add(segment);
                    segment = new GrLineSegment(new MPoint(box.mBBoxMaxX, box.mBBoxMaxZ), new MPoint(box.mBBoxMinX, box.mBBoxMaxZ));
                    segment.IsSelectObject = true;
                    grCell.Add(segment);
                    segment = new GrLineSegment(new MPoint(box.mBBoxMinX, box.mBBoxMaxZ), new MPoint(box.mBBoxMinX, box.mBBoxMinZ));
                    segment.IsSelectObject = true;
                    grCell.Add(segment);

                }
            }
            catch { }
        }

        /// <summary>
        /// Projects rows onto X horizontal and Y vertical. CSISCompID is set to -1 while ScriptId
        /// still carries the id text, so the duplicate check in the two-argument Y and Z overloads
        /// matches this entry only against an MCompartment whose CSISCompID is also -1.
        /// </summary>
        public void AddCompartmentZ(CCompartment compartment)
        {

            try
            {
                CBoundingBox[] boundingBox = compartment.GetCBoundingBoxRows();

                GrMCompartment grCompartment = new GrMCompartment();
                grCompartment.TwoLevelSelection = true; //select cell 

                grCompartment.Compartment = new MCompartment();
                grCompartment.Compartment.Name = compartment.mName;
                grCompartment.Compartment.ScriptId = compartment.CCompartment_Id.ToString();
                grCompartment.Compartment.CSISCompID = -1;
                grCompartment.Name = compartment.mName;
                grCompartment.ExtentName = ExtentName;
                grCompartment.UserDefined = true;


                GraphicsObjects.Add(grCompartment);

                foreach (CBoundingBox box in boundingBox)
                {

                    GrCell grCell = new GrCell();
                    grCell.ViewOnlyPositiveY = ViewOnlyPositiveY;
                    grCell.Cell = new MCell();
                    grCell.ExtentName = "";

                    grCompartment.GraphicsObjects.Add(grCell);

                    double bboxMinY = box.mBBoxMinY;

                    // Here Y is the vertical axis, so the clip trims the bottom of the rectangle.
                    // Example: MinY -3, MaxY 3 gives sum 0, and the rectangle runs from Y 0 to 3
                    // with height 3.
                    if (ViewOnlyPositiveY && System.Math.Abs(box.mBBoxMinY + box.mBBoxMaxY) < 0.9 )
                    {
                        bboxMinY = System.Math.Max(box.mBBoxMinY, 0.0);

                    }

                    // Example: X 2..6 with clipped Y 0..3 gives the rectangle (2, 0, 4, 3).
                    Region regione = new Region(new RectangleF((float)box.mBBoxMinX,
                                                               (float)bboxMinY,
                                                               (float)(box.mBBoxMaxX - box.mBBoxMinX),
                                                               (float)(box.mBBoxMaxY - bboxMinY)));
                    grCell.AddGraphicRegion(regione);

                    GrLineSegment segment;

                    // Both edges that touch the lower Y bound use the clipped value, so the
                    // outline ends where the fill ends.
                    segment = new GrLineSegment(new MPoint(box.mBBoxMinX, bboxMinY), new MPoint(box.mBBoxMaxX, bboxMinY));
                    segment.IsSelectObject = true;
                    grCell.Add(segment);
                    segment = new GrLineSegment(new MPoint(box.mBBoxMaxX, bboxMinY), new MPoint(box.mBBoxMaxX, box.mBBoxMaxY));
                    segment.IsSelectObject = true;
                    grCell.Add(segment);
                    segment = new GrLineSegment(new MPoint(box.mBBoxMaxX, box.mBBoxMaxY), new MPoint(box.mBBoxMinX, box.mBBoxMaxY));
                    segment.IsSelectObject = true;
                    grCell.Add(segment);
                    segment = new GrLineSegment(new MPoint(box.mBBoxMinX, box.mBBoxMaxY), new MPoint(box.mBBoxMinX, bboxMinY));
                    segment.IsSelectObject = true;
                    grCell.Add(segment);

                }
            }
            catch { }
        }


        /// <summary>
        /// Same Y–Z drawing and positive-Y clip as the one-argument AddCompartmentX, but attaches
        /// the MCompartment the caller passes instead of building one. Like that overload it does
        /// no duplicate check.
        /// </summary>
        public void AddCompartmentX(CCompartment compartment, MCompartment mCompartment)
        {

            try
            {
                CBoundingBox[] boundingBox = compartment.GetCBoundingBoxRows();

                GrMCompartment grCompartment = new GrMCompartment();
                grCompartment.TwoLevelSelection = true; //select cell 

                // Only the display name is taken from the CCompartment; all other model data comes
                // from mCompartment.
                grCompartment.Compartment = mCompartment;
                grCompartment.Name = compartment.mName;
                grCompartment.ExtentName = "";
                grCompartment.UserDefined = true;


                GraphicsObjects.Add(grCompartment);

                foreach (CBoundingBox box in boundingBox)
                {

                    GrCell grCell = new GrCell();
                    grCell.ViewOnlyPositiveY = ViewOnlyPositiveY;
                    grCell.Cell = new MCell();
                    grCell.ExtentName = ExtentName;

                    double bboxMinY = box.mBBoxMinY;

                    // Same rule as the other Y–Z path: a row with Y bounds summing to under 0.9 in
                    // size is cut to start at 0.
                    if (ViewOnlyPositiveY && System.Math.Abs(box.mBBoxMinY + box.mBBoxMaxY) < 0.9 )
                    {
                        bboxMinY = System.Math.Max(box.mBBoxMinY, 0.0);
                    }


                    grCompartment.GraphicsObjects.Add(grCell);


                    // Rectangle is (clipped MinY, MinZ, MaxY − clipped MinY, MaxZ − MinZ),
                    // matching the four edges below.
                    Region regione = new Region(new RectangleF((float)bboxMinY,
                                                               (float)box.mBBoxMinZ,
                                                               (float)(box.mBBoxMaxY - bboxMinY),
                                                               (float)(box.mBBoxMaxZ - box.mBBoxMinZ)));
                    grCell.AddGraphicRegion(regione);


                    GrLineSegment segment;

                    segment = new GrLineSegment(new MPoint(bboxMinY, box.mBBoxMinZ), new MPoint(box.mBBoxMaxY, box.mBBoxMinZ));
                    segment.IsSelectObject = true;
                    grCell.Add(segment);
                    segment = new GrLineSegment(new MPoint(box.mBBoxMaxY, box.mBBoxMinZ), new MPoint(box.mBBoxMaxY, box.mBBoxMaxZ));
                    segment.IsSelectObject = true;
                    grCell.Add(segment);
                    segment = new GrLineSegment(new MPoint(box.mBBoxMaxY, box.mBBoxMaxZ), new MPoint(bboxMinY, box.mBBoxMaxZ));
                    segment.IsSelectObject = true;
                    grCell.Add(segment);
                    segment = new GrLineSegment(new MPoint(bboxMinY, box.mBBoxMaxZ), new MPoint(bboxMinY, box.mBBoxMinZ));
                    segment.IsSelectObject = true;
                    grCell.Add(segment);

                }
            }
            catch { }
        }



        /// <summary>
        /// X–Z drawing like the other AddCompartmentY, but it first skips the whole call when a
        /// compartment with the same CSISCompID is already present.
        /// </summary>
        public void AddCompartmentY(CCompartment compartment, MCompartment mCompartment)
        {

            try
            {
                // Scans only the direct children. Non-compartment objects are passed over through
                // the as-cast, and the return leaves the method before the CCompartment's rows are
                // read or anything is added.
                foreach (GraphicsObject go in GraphicsObjects)
                {
                    GrMCompartment gc = go as GrMCompartment;
                    if (gc != null)
                    {
                        if (gc.Compartment.CSISCompID == mCompartment.CSISCompID)
                            return;
                    }
                }
                // Reached only when no existing compartment shares the id. Every row then becomes
                // an X–Z rectangle with no Y clipping.
                CBoundingBox[] boundingBox = compartment.GetCBoundingBoxRows();

                GrMCompartment grCompartment = new GrMCompartment();
                grCompartment.TwoLevelSelection = true; //select cell 

                grCompartment.Compartment = mCompartment;
                grCompartment.Name = compartment.mName;
                // The compartment carries the container's ExtentName and its cells an empty one,
                // as in the other X–Z overload.
                grCompartment.ExtentName = ExtentName;
                grCompartment.UserDefined = true;


                GraphicsObjects.Add(grCompartment);

                foreach (CBoundingBox box in boundingBox)
                {

                    GrCell grCell = new GrCell();
                    grCell.ViewOnlyPositiveY = ViewOnlyPositiveY;
                    grCell.Cell = new MCell();
                    grCell.ExtentName = "";


                    grCompartment.GraphicsObjects.Add(grCell);


                    // Example: X 5..9 and Z -1..1 give the rectangle (5, -1, 4, 2).
                    Region regione = new Region(new RectangleF((float)box.mBBoxMinX,
                                                               (float)box.mBBoxMinZ,
                                                               (float)(box.mBBoxMaxX - box.mBBoxMinX),
                                                               (float)(box.mBBoxMaxZ - box.mBBoxMinZ)));
                    grCell.AddGraphicRegion(regione);


                    GrLineSegment segment;

                    // Edges run bottom, right, top, left in X–Z coordinates, each selectable.
                    segment = new GrLineSegment(new MPoint(box.mBBoxMinX, box.mBBoxMinZ), new MPoint(box.mBBoxMaxX, box.mBBoxMinZ));
                    segment.IsSelectObject = true;
                    grCell.Add(segment);
                    segment = new GrLineSegment(new MPoint(box.mBBoxMaxX, box.mBBoxMinZ), new MPoint(box.mBBoxMaxX, box.mBBoxMaxZ));
                    segment.IsSelectObject = true;
                    grCell.Add(segment);
                    segment = new GrLineSegment(new MPoint(box.mBBoxMaxX, box.mBBoxMaxZ), new MPoint(box.mBBoxMinX, box.mBBoxMaxZ));
                    segment.IsSelectObject = true;
                    grCell.Add(segment);
                    segment = new GrLineSegment(new MPoint(box.mBBoxMinX, box.mBBoxMaxZ), new MPoint(box.mBBoxMinX, box.mBBoxMinZ));
                    segment.IsSelectObject = true;
                    grCell.Add(segment);

                }
            }
            catch { }
        }

        /// <summary>
        /// X–Y drawing like the other AddCompartmentZ, with the same duplicate-id skip as the
        /// two-argument AddCompartmentY. The CSISCompID comes from mCompartment rather than being
        /// forced to -1.
        /// </summary>
        public void AddCompartmentZ(CCompartment compartment, MCompartment mCompartment)
        {

            try
            {
                // Same early return: a matching CSISCompID among the direct children ends the call
                // before any rows are read.
                foreach (GraphicsObject go in GraphicsObjects)
                {
                    GrMCompartment gc = go as GrMCompartment;
                    if (gc != null)
                    {
                        if (gc.Compartment.CSISCompID == mCompartment.CSISCompID)
                            return;
                    }
                }
                CBoundingBox[] boundingBox = compartment.GetCBoundingBoxRows();

                GrMCompartment grCompartment = new GrMCompartment();
                grCompartment.TwoLevelSelection = true; //select cell 

                // The caller's MCompartment is attached as given and its CSISCompID is what later
                // duplicate checks compare against.
                grCompartment.Compartment = mCompartment;
                grCompartment.Name = compartment.mName;
                grCompartment.ExtentName = ExtentName;
                grCompartment.UserDefined = true;


                GraphicsObjects.Add(grCompartment);

                foreach (CBoundingBox box in boundingBox)
                {

                    GrCell grCell = new GrCell();
                    grCell.ViewOnlyPositiveY = ViewOnlyPositiveY;
                    grCell.Cell = new MCell();
                    grCell.ExtentName = "";

                    grCompartment.GraphicsObjects.Add(grCell);

                    double bboxMinY = box.mBBoxMinY;

                    // Y is vertical here, so a near-symmetric row loses its lower half. Example:
                    // MinY -4, MaxY 4.2 gives sum 0.2, and the rectangle spans Y 0 to 4.2.
                    if (ViewOnlyPositiveY && System.Math.Abs(box.mBBoxMinY + box.mBBoxMaxY) < 0.9 )
                    {
                        bboxMinY = System.Math.Max(box.mBBoxMinY, 0.0);
                    }

                    // Rectangle is (MinX, clipped MinY, MaxX − MinX, MaxY − clipped MinY).
                    Region regione = new Region(new RectangleF((float)box.mBBoxMinX,
                                                               (float)bboxMinY,
                                                               (float)(box.mBBoxMaxX - box.mBBoxMinX),
                                                               (float)(box.mBBoxMaxY - bboxMinY)));
                    grCell.AddGraphicRegion(regione);

                    GrLineSegment segment;

                    // The bottom edge and the closing left edge use the clipped lower Y, keeping
                    // the outline on the drawn fill.
                    segment = new GrLineSegment(new MPoint(box.mBBoxMinX, bboxMinY), new MPoint(box.mBBoxMaxX, bboxMinY));
                    segment.IsSelectObject = true;
                    grCell.Add(segment);
                    segment = new GrLineSegment(new MPoint(box.mBBoxMaxX, bboxMinY), new MPoint(box.mBBoxMaxX, box.mBBoxMaxY));
                    segment.IsSelectObject = true;
                    grCell.Add(segment);
                    segment = new GrLineSegment(new MPoint(box.mBBoxMaxX, box.mBBoxMaxY), new MPoint(box.mBBoxMinX, box.mBBoxMaxY));
                    segment.IsSelectObject = true;
                    grCell.Add(segment);
                    segment = new GrLineSegment(new MPoint(box.mBBoxMinX, box.mBBoxMaxY), new MPoint(box.mBBoxMinX, bboxMinY));
                    segment.IsSelectObject = true;
                    grCell.Add(segment);

                }
            }
            catch { }
        }

    }

    public class GrPanelArrows
    {
        public GrPanelArrows()
        {
        }

    }
}
