/*
 * Turns distributed deck-load rows of a load condition into finite-element surface loads.
 * CreateDeckLoad first finds the deck height and the horizontal application area. It then collects
 * near-horizontal plates in that area, groups them by normal through AddApplicablePlate, and cuts
 * the area at frame positions and at the centre line into cells. Each cell becomes a SurfaceLoad
 * with a polygon and the plate IDs it covers. CreateXmlDeckLoadsAsJavaScript instead writes one
 * XML surface pressure load per row, plus an optional traction load, each carrying a base64 script
 * function and a readable copy in an XML comment. Row coordinates are millimetres and are divided
 * by 1000 before any geometry, and both methods log a summary per load.
 */
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GRAPI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml;
using Altova.Xml;

namespace GALDALOR.ShipRules.Common
{
    public partial class FEMCommands_LoadConditions : FEMCommands_Parent
    {
        /// <summary>
        /// Registers one SurfaceLoad through AddSurfaceLoad for each plate-normal group, frame
        /// span, side of the centre line and resulting polygon, then logs the row; a null row does
        /// nothing.
        /// </summary>
        protected void CreateDeckLoad(CompAndLoadsDS.CDistributedLoadRow deckLoad)
        {
            if (deckLoad == null)
            {
                return;
            }

            // Angle tolerance passed to IsXMLPlateHorizontal; the main-deck case widens it to 10
            // so sloping or cambered plates there still count as horizontal.
            double maxHorizontalPlateAngle = 2.0;

            bool isMainDeckLoad = false;
            // The row stores millimetres; everything below works in metres.
            double zPosition = csisCompAndLoadsDSF.GetDeckLoadZPosInmm(deckLoad) / 1000.0;

            // A 10 mm band around the deck height selects the plates lying at that level.
            double zMin = zPosition - 0.01;
            double zMax = zPosition + 0.01;
            // Loads within 2 m of the moulded depth D count as main-deck loads and get a band from
            // 10 mm below D to 2 m above it. For example, D = 20 gives z from 19.99 to 22.0, so
            // deck plates rising above D are still found.
            if (Math.Abs(zPosition - ShipHM.MainDimensions.D) < 2.0)
            {
                zMin = ShipHM.MainDimensions.D - 0.01;
                zMax = ShipHM.MainDimensions.D + 2.0;
                maxHorizontalPlateAngle = 10.0;
                isMainDeckLoad = true;
            }
            


            double xPositionMin, xPositionMax, yPositionMin, yPositionMax;
            // Becomes false only in the bounding-box fallback; it switches on the inner-side
            // trimming below and selects the "Not specified" log text.
            bool isAppAreaSpecified = true;
            List<(double, double)> loadAreaPolygon = null;

            // The area comes from one of three sources in priority order: a named load area
            // description other than "<default>", then the row's own horizontal application area,
            // then the whole model extent.
            if (!deckLoad.IsmLoadAreaDescriptionNull() && deckLoad.mLoadAreaDescription != "<default>")
            {
                // The closed polygon is intersected with each cell later, while the XMin..YMax
                // rectangle read next only bounds the plate search; null fields read as 0.
                loadAreaPolygon = CargoBlockLoading.GetLoadAreaClosedPolygon(deckLoad.IsmLoadAreaDescriptionNull() ? "" : deckLoad.mLoadAreaDescription,
                    _csisShip?.FrameTable?.CFrametable);
                xPositionMin = deckLoad.IsmXMinNull() ? 0.0 : deckLoad.mXMin/1000.0;
                xPositionMax = deckLoad.IsmXMaxNull() ? 0.0 : deckLoad.mXMax/1000.0;
                yPositionMin = deckLoad.IsmYMinNull() ? 0.0 : deckLoad.mYMin/1000.0;
                yPositionMax = deckLoad.IsmYMaxNull() ? 0.0 : deckLoad.mYMax/1000.0;
            }
            else if (csisCompAndLoadsDSF.GetDeckLoadHorizontalApplicationArea(deckLoad, out xPositionMin, out xPositionMax, out yPositionMin, out yPositionMax))
            {
                xPositionMin /= 1000.0;
                xPositionMax /= 1000.0;
                yPositionMin /= 1000.0;
                yPositionMax /= 1000.0;
            }
            else
            {
                // With no area given, the model's bounding box spans the search in x and y, and
                // each row is later trimmed to the inner side.
                Vector pMin = new Vector();
                Vector pMax = new Vector();
                GetXMLModelBoundingBox(pMin, pMax);
                xPositionMin = pMin.x;
                xPositionMax = pMax.x;
                yPositionMin = pMin.y;
                yPositionMax = pMax.y;
                isAppAreaSpecified = false;
            }

            // create collections of plates in application area
            List<PlatesType> plates = new List<PlatesType>();
            List<KeyValuePair<Vector, List<PlatesType>>> applicablePlates = new List<KeyValuePair<Vector, List<PlatesType>>>();

            // Gathers every plate touching the 3D box formed by the area and the z band.
            PlateCmd.GetXMLPlatesInsideOrPartlyInsideBox(new Vector(xPositionMin, yPositionMin, zMin), new Vector(xPositionMax, yPositionMax, zMax), plates);

            foreach (PlatesType plate in plates)
            {
                if (PlateCmd.IsXMLPlateHorizontal(plate, maxHorizontalPlateAngle))
                {
                    bool addPlatesToList = true; // default
                    // Applies only to loads with no given area that are not on the main deck. A
                    // plate is kept only if its y extent overlaps the span between the inner sides
                    // at its mid x by more than 10 mm. When GetCrossSectionInnerSideY returns 0 or
                    // less, the plate is kept.
                    if (isAppAreaSpecified == false
                        && isMainDeckLoad == false) // Find limits according to topmost shelfplating
                    {
                        Vector pMin = new Vector();
                        Vector pMax = new Vector();
                        PlateCmd.GetXMLPlateBoundingBox(plate, pMin, pMax);
                        double innerSideY = CrossSecCmd.GetCrossSectionInnerSideY((pMin.x + pMax.x) / 2);
                        if (innerSideY > 0.0)
                        {
                            addPlatesToList = GetOverlapLength(-innerSideY, innerSideY, pMin.y, pMax.y) > 0.01;
                        }
                    }

                    if (addPlatesToList)
                    {
                        // Plates are grouped by normal direction so that each group yields its own
                        // load polygons below.
                        AddApplicablePlate(plate, applicablePlates);
                    }
                }
            }

            // create and insert extra frame boundaries
            List<double> xPositions = new List<double>();
            // Frames within 10 mm beyond the area ends are fetched, the area ends are added at
            // both ends, and DoubleListDeleteIdentical is then run on the list with a 0.01
            // tolerance.
            GetFramePositions(xPositionMin - 0.01, xPositionMax + 0.01, xPositions);

            xPositions.Insert(0, xPositionMin);
            xPositions.Add(xPositionMax);

            DoubleListDeleteIdentical(0.01, xPositions);

            // create load elements
            foreach (KeyValuePair<Vector, List<PlatesType>> kp in applicablePlates)
            {
                // Longitudinal y - split at centre line
                for (int p2 = 0; p2 < xPositions.Count - 1; p2++)
                {
                    // Each neighbouring pair of positions is one cell in x, so n positions give
                    // n-1 cells and fewer than two give none.
                    double x1 = xPositions[p2];
                    double x2 = xPositions[p2 + 1];
                    double loadAreaYmin = yPositionMin;
                    double loadAreaYmax = yPositionMax;

                    // The same inner-side trimming is applied here by clamping the cell's y range
                    // at its mid x. For example, an inner side of 12 with an area of -20..20 gives
                    // -12..12.
                    if (isAppAreaSpecified == false
                        && isMainDeckLoad == false) // Find limits according to topmost shelfplating
                    {
                        double innerSideY = CrossSecCmd.GetCrossSectionInnerSideY((x1 + x2) / 2);
                        if (innerSideY > 0.0)
                        {
                            loadAreaYmin = Math.Max(yPositionMin, -innerSideY);
                            loadAreaYmax = Math.Min(yPositionMax, innerSideY);
                        }
                    }

                    // Pass 0 takes the starboard half (y up to 0) and pass 1 the port half (y from
                    // 0). A range of -12..12 gives -12..0 and 0..12, while 3..8 leaves pass 0
                    // empty, which the check below skips.
                    for (int p1 = 0; p1 <= 1; p1++)
                    {
                        Vector pMin = new Vector(x1, 0.0, zMin);
                        Vector pMax = new Vector(x2, 0.0, zMax);
                        switch (p1)
                        {
                            case 0:
                                pMin.y = loadAreaYmin;
                                pMax.y = Math.Min(loadAreaYmax, 0.0);
                                break;
                            case 1:
                                pMin.y = Math.Max(loadAreaYmin, 0.0);
                                pMax.y = loadAreaYmax;
                                break;
                        }
                        if (pMax.y > pMin.y)
                        {
                            // get plates
                            List<PlatesType> kp1 = new List<PlatesType>();
                            // Narrows this normal group's plates to those in the half-cell box;
                            // with none found, the cell gets no load.
                            PlateCmd.GetXMLPlatesInsideOrPartlyInsideBox(pMin, pMax, kp.Value, kp1);
                            if (kp1.Count > 0)
                            {
                                // get load area polygon
                                List<List<Vector>> loadAreaPolygons;
                                if (loadAreaPolygon != null)
                                {
                                    // On the load-area-description path every polygon point uses
                                    // the row's ZPos (0 when null), while the rectangle path takes
                                    // z from the plate plane.
                                    double zPos = deckLoad.IsmZPosNull() ? 0.0 : deckLoad.mZPos/1000.0;
                                    loadAreaPolygons = GetLoadAreaPolygonForCargoBlockLoading(loadAreaPolygon, pMin.x, pMax.x, pMin.y, pMax.y, zPos, kp1);
                                }
                                else
                                {
                                    // Uses a rectangle over the half-cell with corner heights
                                    // taken from the first plate's plane.
                                    List<Vector> singlePolygon = GetLoadAreaPolygon(pMin, pMax, kp1);
                                    loadAreaPolygons = new List<List<Vector>>();
                                    loadAreaPolygons.Add(singlePolygon);
                                }

                                foreach (List<Vector> loadAreaPolygonPoints in loadAreaPolygons)
                                {
                                    // Fewer than three points enclose no area, so such polygons
                                    // are skipped.
                                    if (loadAreaPolygonPoints.Count > 2)
                                    {
                                        // create surface load object
                                        SurfaceLoad sLoad = new SurfaceLoad(deckLoad);

                                        // set load polygon
                                        foreach (Vector polyPoint in loadAreaPolygonPoints)
                                        {
                                            // Every polygon point is given 0.0 as its second
                                            // argument.
                                            sLoad.AddPolygonPoint(new Vector(polyPoint.x, polyPoint.y, polyPoint.z), 0.0);
                                        }

                                        // set applicable plates
                                        foreach (string id in GetPlateIDs(kp1))
                                        {
                                            // GetPlateIDs has already removed repeated truncated
                                            // IDs.
                                            sLoad.AddPlateID(id);
                                        }

                                        // add object to collection
                                        AddSurfaceLoad(sLoad);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Logging runs once per row after load creation, whether any SurfaceLoad was made or
            // not.
            LogFileNewLine(2);
            LogFileHeader2("Deck load", 1);
            LogFileDouble("Deck height from BL", zPosition * 1000, "mm", 0, 0);
            LogFileDouble("Distributed static load", csisCompAndLoadsDSF.GetDeckLoadIntensity(deckLoad), "t/m^2", 2, 0);
            LogFileText("Application area in the horizontal plane:", 0);
            if (isAppAreaSpecified)
            {
                // The x limits are logged as frame numbers and the y limits in millimetres, with
                // minimum y labelled starboard and maximum y labelled port.
                LogFileText("   X Aft", mToFrameNo(xPositionMin), "", 0);
                LogFileText("   X Fwd", mToFrameNo(xPositionMax), "", 0);
                LogFileDouble("   Y Sb", yPositionMin * 1000, "mm", 0, 0);
                LogFileDouble("   Y Po", yPositionMax * 1000, "mm", 0, 0);
            }
            else
            {
                LogFileText("   Not specified", 0);
            }

            // Envelope acceleration.
            if (IsEnvelopeAccApplicableForDeckLoads)
            {
                string printString = "No";
                // This line is printed only when envelope accelerations apply to deck loads at
                // all.
                if (csisCompAndLoadsDSF.GetDeckLoadUseEnvelopeAcceleration(deckLoad))
                {
                    printString = "Yes";
                }

                LogFileText("Use envelope acceleration", printString, "", 0);
            }
        }

        /// <summary>
        /// Writes every live distributed-load row of the condition as one XML surface pressure load
        /// in the current load case, whose pressure is a script from udlScriptCreator. Unlike
        /// CreateDeckLoad it does no plate search or splitting and uses a single outline per row. A
        /// null condition or an empty row set writes nothing.
        /// </summary>
        protected void CreateXmlDeckLoadsAsJavaScript(CompAndLoadsDS.CLoadCondition csisLoadCondition,
            HSRLoadScenarioEnum loadScenarioHsr, HSRLoadCaseEnum loadCase, CommonUdlAndBlockLoadScript udlScriptCreator)
        {
            if (csisLoadCondition == null)
            {
                return;
            }
            CompAndLoadsDS.CDistributedLoadRow[] deckLoads = csisLoadCondition.GetCDistributedLoadRows();
            if (deckLoads == null || deckLoads.Length == 0)
            {
                return;
            }

            // Only the traction-load branch at the end reads this flag.
            bool isHarbourCondition = !GetIsHarbourCondition();
            bool isDryCargoMpvWithLongCargoHold = IsDryCargoMultiPurposeVesselWithLongCargoHold;

            foreach (CompAndLoadsDS.CDistributedLoadRow deckLoad in deckLoads)
            {
                // Reading fields of a deleted DataRow throws in ADO.NET, and detached rows are no
                // longer part of the table, so both kinds are skipped.
                if (deckLoad.RowState == DataRowState.Deleted || deckLoad.RowState == DataRowState.Detached)
                {
                    continue;
                }

                double zPosition = csisCompAndLoadsDSF.GetDeckLoadZPosInmm(deckLoad) / 1000.0;
                double xPositionMin, xPositionMax, yPositionMin, yPositionMax;
                bool isAppAreaSpecified = true;
                List<(double,double)> loadAreaPolygon = null;

                // Uses the same three-way area resolution as CreateDeckLoad, but the description
                // here yields (x, y) tuples that become the load outline directly.
                if (!deckLoad.IsmLoadAreaDescriptionNull() && deckLoad.mLoadAreaDescription != "<default>")
                {
                    loadAreaPolygon = CargoBlockLoading.GetLoadAreaPolygonTuple(deckLoad.IsmLoadAreaDescriptionNull() ? "" : deckLoad.mLoadAreaDescription,
                        _csisShip?.FrameTable?.CFrametable);
                    xPositionMin = deckLoad.IsmXMinNull() ? 0.0 : deckLoad.mXMin/1000.0;
                    xPositionMax = deckLoad.IsmXMaxNull() ? 0.0 : deckLoad.mXMax/1000.0;
                    yPositionMin = deckLoad.IsmYMinNull() ? 0.0 : deckLoad.mYMin/1000.0;
                    yPositionMax = deckLoad.IsmYMaxNull() ? 0.0 : deckLoad.mYMax/1000.0;
                }
                else if (csisCompAndLoadsDSF.GetDeckLoadHorizontalApplicationArea(deckLoad, out xPositionMin, out xPositionMax, out yPositionMin, out yPositionMax))
                {
                    xPositionMin /= 1000.0;
                    xPositionMax /= 1000.0;
                    yPositionMin /= 1000.0;
                    yPositionMax /= 1000.0;
                }
                else
                {
                    Vector pMin = new Vector();
                    Vector pMax = new Vector();
                    GetXMLModelBoundingBox(pMin, pMax);
                    xPositionMin = pMin.x;
                    xPositionMax = pMax.x;
                    yPositionMin = pMin.y;
                    yPositionMax = pMax.y;
                    isAppAreaSpecified = false;
                }

                LogFileNewLine(2);
                LogFileHeader2("Deck load", 1);
                LogFileDouble("Deck height from BL", zPosition * 1000, "mm", 0, 0);
                LogFileDouble("Distributed static load", csisCompAndLoadsDSF.GetDeckLoadIntensity(deckLoad), "t/m^2", 2, 0);
                LogFileText("Application area in the horizontal plane:", 0);
                // When the vessel is not a multi-purpose vessel with a long hold, load type 0
                // sends the pressure to a wet surface set instead of a polygon, so no area is
                // logged.
                if (!isDryCargoMpvWithLongCargoHold && !deckLoad.IsmLoadTypeNull() && deckLoad.mLoadType == 0)
                {
                    LogFileText("   Assigned to wet surface set for deck", 0);
                }
                else if (isAppAreaSpecified)
                {
                    LogFileText("   X Aft", mToFrameNo(xPositionMin), "", 0);
                    LogFileText("   X Fwd", mToFrameNo(xPositionMax), "", 0);
                    LogFileDouble("   Y Sb", yPositionMin * 1000, "mm", 0, 0);
                    LogFileDouble("   Y Po", yPositionMax * 1000, "mm", 0, 0);
                }
                else
                {
                    LogFileText("   Not specified", 0);
                }

                // Envelope acceleration.
                if (IsEnvelopeAccApplicableForDeckLoads)
                {
                    string printString = "No";
                    if (csisCompAndLoadsDSF.GetDeckLoadUseEnvelopeAcceleration(deckLoad))
                    {
                        printString = "Yes";
                    }

                    LogFileText("Use envelope acceleration", printString, "", 0);
                }

                SurfaceLoad sLoad = new SurfaceLoad(deckLoad);
                // All outline points sit at the row's ZPos (0 when null), which can differ from
                // the deck height logged above.
                double zPos = deckLoad.IsmZPosNull() ? 0.0 : deckLoad.mZPos/ 1000.0;
                // set load polygon
                if (loadAreaPolygon == null || loadAreaPolygon.Count < 3)
                {
                    // This rectangle is used when the description polygon is missing or has fewer
                    // than three points. Its corners run (xMin,yMin), (xMax,yMin), (xMax,yMax),
                    // (xMin,yMax). An empty or inverted area adds no points, so the polygon
                    // written later is empty.
                    if (xPositionMin < xPositionMax && yPositionMin < yPositionMax)
                    {
                        sLoad.AddPolygonPoint(new Vector(xPositionMin, yPositionMin, zPos), 0.0);
                        sLoad.AddPolygonPoint(new Vector(xPositionMax, yPositionMin, zPos), 0.0);
                        sLoad.AddPolygonPoint(new Vector(xPositionMax, yPositionMax, zPos), 0.0);
                        sLoad.AddPolygonPoint(new Vector(xPositionMin, yPositionMax, zPos), 0.0);
                    }
                }
                else
                {
                    foreach (var polyPoint in loadAreaPolygon)
                    {
                        sLoad.AddPolygonPoint(new Vector(polyPoint.Item1, polyPoint.Item2, zPos), 0.0);
                    }
                }

                // The first script is the pressure version; the flag is turned on later for the
                // traction script.
                bool isTractionLoad = false;
                bool isFatigueAssessment = loadScenarioHsr == HSRLoadScenarioEnum.Fatigue;
                // The same script text is used twice: base64-encoded in the function node and as
                // plain text in the comment.
                string loadScriptP = udlScriptCreator.GetScriptForUdlPressureP(loadCase, loadScenarioHsr, this, ShipHM, deckLoad, this._rlsdef, HgCmd, isFatigueAssessment, isTractionLoad);

                // create object for the block load
                GRAPI.SurfacePressureLoadType bl = _xmlCurrentLC.SurfacePressureLoad.Append();

                // With a wet surface set, the outline built above is not written for the pressure
                // load.
                if (!isDryCargoMpvWithLongCargoHold && !deckLoad.IsmLoadTypeNull() && deckLoad.mLoadType == 0)
                {
                    bl.WetSurfaces.Append().WetSurface.Append().WetSurfaceId.Value = "UserSelectedWetSurfaceSetForDeck";
                }
                else
                {
                    // set  the polygon area
                    PolygonType polyType = bl.Polygon.Append();
                    // Each point is converted from global to XML model coordinates axis by axis.
                    foreach (PressurePoint pPressurePoint in sLoad.ApplicationAreaPolygon)
                    {
                        PolygonPointType polyPointType = polyType.PolygonPoint.Append();
                        polyPointType.X.Value = xGLOBALtoXML(pPressurePoint.Position.x);
                        polyPointType.Y.Value = yGLOBALtoXML(pPressurePoint.Position.y);
                        polyPointType.Z.Value = zGLOBALtoXML(pPressurePoint.Position.z);
                    }
                }

                // create javascript function of cargo pressure P
                string JSpPressureP64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(loadScriptP));

                // Wrap the data in a CDATA section
                JSPressureFunctionType jsFunction = bl.JSFunction.Append();

                // The CDATA node must be created by the document that owns the load node. Base64
                // keeps characters such as < or & in the script from touching the XML markup.
                XmlDocument doc = bl.Node.OwnerDocument;
                var cdata = doc.CreateCDataSection(JSpPressureP64);
                jsFunction.Node.AppendChild(cdata);

                // Set attribute encoding="base64"
                jsFunction.Encoding.Value = "base64";
                // Add comment with plain text
                string loadCaseText = HSRLoadCase.ShortText(loadCase);
                // The static load case is labelled as harbour in the readable comment.
                if (loadCaseText == "Static")
                {
                    loadCaseText = "Harbour";
                }
                string melvenixReferenceLocation = isFatigueAssessment ? "fatigue" : "strength";
                // The plain script is wrapped between begin and end markers that name the load
                // case, the deck height in metres and the assessment type.
                var plainCommentText1 = $"// ++++++ begin of JS function for {loadCaseText} Deck load at z = {zPosition.ToString()} for {melvenixReferenceLocation} assessment according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.5 [2.3] ++++++ \n" + loadScriptP;
                var plainCommentText = plainCommentText1 + $"// ++++++ end of JS function for {loadCaseText} Deck load at z = {zPosition.ToString()} for {melvenixReferenceLocation} assessment according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.5 [2.3] ++++++ \n";
                // The comment is appended to the load node after its JSFunction child, so the
                // decoded script sits next to the encoded one.
                var commentNode = doc.CreateComment(" This is readable text for the base64 Java script function above: \n" + plainCommentText);
                bl.Node.AppendChild(commentNode);


                // Nauticus uses dry cargo load at manholes as traction load. The load can be in global X-dir or entered in the Rule compliance panel (in GM (9.2) only).
                // This has only been noticed for Nauticus, so not used in the general ShipRules.Rules project.
                if (isDryCargoMpvWithLongCargoHold && !deckLoad.IsmLoadTypeNull() && deckLoad.mLoadType == 1 && isHarbourCondition)
                {
                    // For a multi-purpose vessel with a long hold, load type 1 adds a second,
                    // traction load with the same outline as the pressure load, gated by the flag
                    // set from GetIsHarbourCondition.
                    GRAPI.SurfaceTractionLoadType bltra = _xmlCurrentLC.SurfaceTractionLoad.Append();

                    // set the polygon area
                    PolygonType2 polyType = bltra.Polygon.Append();
                    foreach (PressurePoint pPressurePoint in sLoad.ApplicationAreaPolygon)
                    {
                        PolygonPointType2 polyPointType = polyType.PolygonPoint.Append();
                        polyPointType.X.Value = xGLOBALtoXML(pPressurePoint.Position.x);
                        polyPointType.Y.Value = yGLOBALtoXML(pPressurePoint.Position.y);
                        polyPointType.Z.Value = zGLOBALtoXML(pPressurePoint.Position.z);
                    }

                    // create traction direction at x = 0, y = 0, z = 0, x = 0, y = 1, z = 0
                    LoadDirectionType loadDirection = bltra.LoadDirection.Append();
                    // The direction runs from the origin to (0, 1, 0), which is the global y axis.
                    PointType firstPnt = loadDirection.FirstPoint.Append();
                    firstPnt.X.Value = firstPnt.Y.Value = firstPnt.Z.Value = 0.0;
                    PointType secondPnt = loadDirection.SecondPoint.Append();
                    secondPnt.X.Value = secondPnt.Z.Value = 0.0; secondPnt.Y.Value = 1.0;

                    // Determine force intensity and direction at center of application area 
                    isTractionLoad = true;
                    // The same generator with isTractionLoad set gives the traction intensity; the
                    // document, labels and height text are reused from the pressure load.
                    loadScriptP = udlScriptCreator.GetScriptForUdlPressureP(loadCase, loadScenarioHsr, this, ShipHM, deckLoad, this._rlsdef, HgCmd, isFatigueAssessment, isTractionLoad);

                    // create javascript function of cargo pressure P
                    JSpPressureP64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(loadScriptP));

                    // Wrap the data in a CDATA section
                    jsFunction = bltra.JSFunction.Append();

                    cdata = doc.CreateCDataSection(JSpPressureP64);
                    jsFunction.Node.AppendChild(cdata);

                    // Set attribute encoding="base64"
                    jsFunction.Encoding.Value = "base64";
                    // Add comment with plain text
                    plainCommentText1 = $"// ++++++ begin of JS function for {loadCaseText} Deck traction load at z = {zPosition.ToString()} for {melvenixReferenceLocation} assessment according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.5 [2.3] ++++++ \n" + loadScriptP;
                    plainCommentText = plainCommentText1 + $"// ++++++ end of JS function for {loadCaseText} Deck traction load at z = {zPosition.ToString()} for {melvenixReferenceLocation} assessment according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.5 [2.3] ++++++ \n";
                    commentNode = doc.CreateComment(" This is readable text for the base64 Java script function above: \n" + plainCommentText);
                    bltra.Node.AppendChild(commentNode);
                }
            }
        }

        /// <summary>
        /// Adds the plate to the first group whose key normal is within an angle of 1 of its
        /// normal, or starts a new group. Normals are flipped to point upward first, so plates with
        /// opposite orientation share a group. The key stays the first member's normal, and later
        /// plates are compared only with it.
        /// </summary>
        private void AddApplicablePlate(PlatesType plate, List<KeyValuePair<Vector, List<PlatesType>>> applicablePlates)
        {
            Vector normalVector1 = PlateCmd.GetXMLPlateNormalVector(plate);
            if (normalVector1.z < 0.0)
            {
                normalVector1.scale(-1.0);
            }

            bool added1 = false;
            for (int i1 = 0; i1 < applicablePlates.Count && !(added1); i1++)
            {
                if (normalVector1.angle(applicablePlates[i1].Key) < 1.0)
                {
                    applicablePlates[i1].Value.Add(plate);
                    added1 = true;
                }
            }
            if (!(added1))
            {
                List<PlatesType> newList1 = new List<PlatesType>();
                newList1.Add(plate);
                applicablePlates.Add(new KeyValuePair<Vector, List<PlatesType>>(normalVector1, newList1));
            }
        }

        /// <summary>
        /// Keeps the first occurrence of each truncated ID, in list order.
        /// </summary>
        private List<string> GetPlateIDs(List<PlatesType> plates)
        {
            List<string> ids = new List<string>();
            foreach (PlatesType plate in plates)
            {
                string id = FEMCommands_Plates.GetXMLPlateTruncatedID(plate);
                if (!ids.Contains(id))
                {
                    ids.Add(id);
                }
            }

            return ids;
        }

        /// <summary>
        /// Builds a rectangle from pMin to pMax in x and y, with z taken from the plane of the
        /// first plate only. Callers must pass a non-empty list, which CreateDeckLoad ensures with
        /// its Count check.
        /// </summary>
        private List<Vector> GetLoadAreaPolygon(Vector pMin, Vector pMax, List<PlatesType> plates)
        {
            List<Vector> result = new List<Vector>();

            Vector normalVector1 = PlateCmd.GetXMLPlateNormalVectorSP(plates[0]);
            // The SP-to-EP difference vector is flipped upward. Its cross product with the x axis
            // gives a direction in the y-z plane, and adding that to the SP vector gives the
            // second point used for interpolation.
            Vector normalVector2 = Vector.sub(PlateCmd.GetXMLPlateNormalVectorEP(plates[0]), normalVector1);
            if (normalVector2.z < 0.0)
            {
                normalVector2.scale(-1.0);
            }
            Vector normalVectorPos = new Vector(1.0, 0.0, 0.0);
            Vector av1 = Vector.cross(normalVector2, normalVectorPos);
            Vector av2 = Vector.add(normalVector1, av1);
            // InterpolateValue receives the y and z of the two points above and is evaluated at
            // each y edge. So z1 belongs to the edge at pMin.y and z2 to the edge at pMax.y, and
            // the outline follows a transverse slope but not a longitudinal one.
            double z1 = InterpolateValue(av2.y, normalVector1.y, av2.z, normalVector1.z, pMin.y);
            double z2 = InterpolateValue(av2.y, normalVector1.y, av2.z, normalVector1.z, pMax.y);
            result.Add(new Vector(pMin.x, pMin.y, z1));
            result.Add(new Vector(pMax.x, pMin.y, z1));
            result.Add(new Vector(pMax.x, pMax.y, z2));
            result.Add(new Vector(pMin.x, pMax.y, z2));
            return result;
        }
    }
}
