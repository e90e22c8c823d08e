/*
 * Writes one cross section of the current ship to a 2DL text file: a ship header, a CROSS_SECTION
 * header, one or more PANEL blocks of NODE and SEGMENT lines, and a closing END. Execute clears
 * the error buffer and calls ExportCS, which goes on only when hull geometry exists for the
 * vessel. ExportHullGeometryCS then cuts the hull at the given x, tags each outline segment with a
 * level-1 code from CalculateOSLevel1Position, and writes each outline as an outer-shell panel.
 * ExportCSFromCS instead builds the section from one cross-section data row: shell, inner bottom
 * and side, top wing, girders, stringers, bulkheads and decks. Failures are appended to _errorMsg
 * and reported by a false return, and an empty OutputFile is replaced by a temp-folder path that
 * then stays in _outfile.
 */
using System;
using System.Collections;
using System.Text;
using GALDALOR.Nauticus.Hull.Basis;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.Nauticus.Hull.CsisModel.Commands
{
    /// <summary>
    /// Command that exports the cross section at XPos to the file named by OutputFile and reports
    /// problems through the inherited error buffer.
    /// </summary>
    public class Export2DL:CsisCmdBase
    {
        /// <summary>
        /// An empty string means no target was chosen, and both export paths then substitute a
        /// fixed temp-folder file and keep that path here.
        /// </summary>
        private string _outfile = "";
        /// <summary>
        /// Backing field for XPos, which Execute passes unchanged to ExportCS.
        /// </summary>
        private double _posX;
        /// <summary>
        /// X-coordinate (lcf) of cross section position in meter
        /// </summary>
        public double XPos
        {
            set { _posX = value; }
            get { return _posX; }
        }

        /// <summary>
        /// Path of the 2DL file written by the export; after an export with an empty value, it
        /// holds the temp-file path that was actually used.
        /// </summary>
        public string OutputFile
        {
            get { return _outfile; }
            set { _outfile = value; }
        }
        /// <summary>
        /// A new StringBuilder is created on each run, so messages from an earlier run are dropped
        /// before exporting at XPos.
        /// </summary>
        public override bool Execute()
        {
            _errorMsg = new StringBuilder();
            return ExportCS(XPos);
        }
        /// <summary>
        /// Returns true only when a ship, its data set and at least one cross-section position row
        /// exist; an exception raised while walking these references also gives false.
        /// </summary>
        public override bool CanExecute()
        {
            try
            {
                if (Ship == null) return false;
                if (Ship.ShipData.DataSet == null) return false;
                if (Ship.ShipData.DataSet.CCrossSectPositions.Rows.Count <= 0) return false;
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }
        
        /// <summary>
        /// Only the hull-geometry export is called from here; without hull geometry for the vessel,
        /// a message is appended and false is returned without touching any file.
        /// </summary>
        public bool ExportCS(double xPos)
        {
            if (HullGeometry.Exist(Ship.VesselID))
            {
                bool bRes = ExportHullGeometryCS(xPos);
                return bRes;
            }
            else
            {
                _errorMsg.Append("Hull geometry is not defined.");
                return false;
            }
        }
        /// <summary>
        /// Builds the section from the parameters of one cross-section row instead of from the hull
        /// surface. Writing order is ship header, section header, outer shell, inner bottom and
        /// side, bulkheads and decks, then END. Any exception from the writers, including the
        /// generic one rethrown by WriteOS, is appended to the error text, and the file may then be
        /// left partly written.
        /// </summary>
        private bool ExportCSFromCS(double xPos, ShipDataDS shipDS, ShipDataDS.CCrossSectPositionsRow row)
        {
            bool bRes = true;

            // With no chosen path, a fixed temp file is used and any stale copy is deleted first,
            // so an earlier export is never read back by mistake.
            if (_outfile == "")
            {
                _outfile = Path.Combine(Path.GetTempPath(), "TmpCrossect.2dl");
                if (File.Exists(_outfile)) File.Delete(_outfile);
            }

            ShipDataDS.CVesselPrincipleDataAttr dim = null;
            try
            {
                // The first principal-dimensions row is taken; an empty table or a failed access
                // ends the export with a hint to check the main dimensions input.
                dim = shipDS.CVesselPrincipleDataAttrTable[0];
            }
            catch
            {
                _errorMsg.Append("Main Dimensions not valid!\nPlease check the \"Edit Ship Data\\Main Dimensions\" input form.");
                return false;
            }

            CrossSectionType csType = null;
            int csType_ = -1;
            try
            {
                // Converting the stored type code and looking up its type share one handler, so a
                // failure in either step gives the same message.
                csType_ = Convert.ToInt32(row.mCrossSectionType);
                csType = CrossSectionLib.GetCrossSectionType(csType_);
            }
            catch
            {
                _errorMsg.Append("Cross section type not valid!");
                return false;
            }

            StreamWriter writer = null;
            try
            {
                // The writer replaces any existing file, and the finally block closes it whether
                // or not a write failed.
                writer = new StreamWriter(_outfile);
                WriteShipHeader(writer);
                WriteCSHeader(writer, xPos);
                // Hatches are switched off here, so the hatch branch inside WriteOS is not taken
                // on this path.
                WriteOS(writer, shipDS, row, dim, false);
                WriteInnerBottomSide(writer, row, dim, csType);
                WriteDecsLongs(writer, row, dim, csType);
                End(writer);
            }
            catch (Exception e)
            {
                _errorMsg.Append(e.Message);
                bRes = false;
            }
            finally
            {
                if (writer != null) writer.Close();
            }

            return bRes;
        }
        /// <summary>
        /// Exports the hull outline obtained by intersecting the vessel's hull geometry with a
        /// transverse plane at xPos.
        /// </summary>
        private bool ExportHullGeometryCS(double xPos)
        {
            bool bRes = true;

            if (_outfile == "")
            {
                _outfile = Path.Combine(Path.GetTempPath(), "TmpCrossect.2dl");
                if (File.Exists(_outfile)) File.Delete(_outfile);
            }

            string sErr;
            GALDALOR.Nauticus.Hull.Basis.Trigonometry.PolyLine3DList lstSect = null;
            try
            {
                // A non-empty error string counts as failure even if a section list was also
                // returned.
                lstSect = HullGeometry.GetSection(this.Ship.VesselID, xPos, out sErr);
                if (!String.IsNullOrEmpty(sErr))
                {
                    _errorMsg.Append(sErr);
                    return false;
                }

                // At least one polyline is required, and the first must have four or more points;
                // otherwise the x position is named in the message.
                if (lstSect == null || lstSect.Count < 1 || lstSect[0].Count < 4)
                {
                    _errorMsg.Append("Can't get hull geometry intersection at x " + xPos.ToString() + ".");
                    return false;
                }
            }
            catch (Exception e)
            {
                _errorMsg.Append(e.Message);
                return false;
            }

            StreamWriter writer = null;
            try
            {
                writer = new StreamWriter(_outfile);
                WriteShipHeader(writer);
                WriteCSHeader(writer, xPos);
                // Each intersection polyline becomes its own panel named Outer Shell.
                foreach (PolyLine3D pList in lstSect)
                {
                    // Levels are computed from the two-dimensional form of the polyline, which
                    // keeps the same point count, so WriteOS can pair each point with its code.
                    int[] lv1pos = CalculateOSLevel1Position(Ship, pList.ToPolyLine2D(Axis.X));
                    if (pList.MaxY() < 100) continue; // skip the tiny line for which origem lies in
                    WriteOS(writer, pList, lv1pos);
                }
                // The closing END matches the BEGIN written by WriteCSHeader, so it has to follow
                // the last panel.
                End(writer);
            }
            catch (Exception e)
            {
                _errorMsg.Append(e.Message);
                bRes = false;
            }
            finally
            {
                if (writer != null) writer.Close();
            }

            return bRes;
        }

        /// <summary>
        /// calculate the level-1 position of an array of node/segment.
        /// </summary>
        public static int[] CalculateOSLevel1Position(CsisShip ship, PolyLine2D outerShell)
        {
            // A null outline gives a null array, which WriteOS treats as no levels; a missing ship
            // throws instead.
            if (outerShell == null) return null;
            if (ship == null) throw new Exception("Ship not defined.");

            // One entry per outline point; the loop starts at 1, so entry 0 stays 0, and WriteOS
            // never reads it because the first point is written as a node.
            int[] positions = new int[outerShell.Count];
            // Breadth is multiplied by 1000 before it is compared with outline coordinates.
            double maxB = 1000 * ship.GetDouble(AttrShip.IDAD_SHIP_B);
            ship.GetDouble(AttrShip.IDAD_SHIP_D);
            // A default of 3000 is replaced by the top-of-bilge value only if it is set,
            // non-negative and below half of maxB. Example: breadth 32 gives maxB 32000 and a
            // limit of 16000, so 2500 is used but 20000 falls back to 3000.
            double botLineZ = 3000;
            ShipDataDS.CVesselPrincipleDataAttr attrDs = ship.ShipData.CVesselPrincipleDataAttr;
            if (!attrDs.IsmHullGeoTopOfBilgeNull() && attrDs.mHullGeoTopOfBilge >= 0 && attrDs.mHullGeoTopOfBilge < maxB / 2)
                botLineZ = attrDs.mHullGeoTopOfBilge;
            // Codes are indexed by state 0 to 3; state only grows and stops at 3, so the index
            // never leaves the array.
            int[] Lev1 = { 101, 104, 105, 107 };

            // The first segment counts as turning upward only if its angle exceeds 0.02.
            double prevAngle = 0.02;
            int state = 0;
            // Walks the segments once as a state machine: bottom (101), bilge (104), side (105),
            // deck (107), and each segment gets the code of the state reached after testing it.
            for (int n = 1; n < outerShell.Count; n++)
            {
                LineD l = outerShell.Segment(n);
                // On the bottom, a segment ending above botLineZ jumps straight to the side state;
                // otherwise an angle larger than the previous segment's angle starts the bilge.
                if (state == 0)
                {
                    double angle = l.AngleX;
                    if (l.P2.Z > botLineZ)
                        state += 2;
                    else if (angle > prevAngle)
                        state++;
                    positions[n] = Lev1[state];
                }
                else if (state == 1)
                {
                    // In the bilge, the code stays 104 until a segment ends above botLineZ.
                    if (l.P2.Z > botLineZ)
                        state++;

                    positions[n] = Lev1[state];
                }
                else if (state == 2)
                {
                    double angle = l.AngleX;

                    // The side turns into deck when the segment angle exceeds 135 degrees in
                    // magnitude and its end lies above maxB / 1.6667, about 0.6 of maxB. Example:
                    // maxB 32000 puts that height near 19200.
                    if (Math.Abs(angle) > Math.PI * 3 / 4 && l.P2.Z > maxB / 1.6667)
                        state++;

                    positions[n] = Lev1[state];
                }
                else
                    positions[n] = Lev1[state];

                // The angle is stored after every segment, so the bottom test always compares with
                // the segment just before.
                prevAngle = l.AngleX;
            }
            return positions;
        }

        #region Specific file writting methods
        /// <summary>
        /// Writes the fixed file header with version 3.00 and blank identification fields.
        /// </summary>
        private void WriteShipHeader(StreamWriter writer)
        {
            writer.WriteLine("FILEVERSION \"3.00\"");
            writer.WriteLine("SHIPID");
            writer.WriteLine("BEGIN");
            writer.WriteLine("   PROJNAME \" \"");
            writer.WriteLine("   SHIPID \" \"");
            writer.WriteLine("   DATE \" \"");
            writer.WriteLine("   SIGN \" \"");
            writer.WriteLine("   COMMENTS \" \"");
            writer.WriteLine("END");
        }
        /// <summary>
        /// Opens the CROSS_SECTION block, which End closes, and writes an empty MOMENTS block
        /// inside it. DISTAP is the position divided by 1000 in invariant culture, so 45000 becomes
        /// 45 with a dot as decimal mark; the material and other fields are constants.
        /// </summary>
        private void WriteCSHeader(StreamWriter writer, double fDistAP)
        {
            writer.WriteLine("CROSS_SECTION");
            writer.WriteLine("   BEGIN");
            writer.WriteLine("   IDDATA");
            writer.WriteLine("   NAME \" \"");
            writer.WriteLine("   DATE \" \"");
            writer.WriteLine("   SIGNATURE \" \"");
            writer.WriteLine("   COMMENTS \" \"");
            writer.WriteLine("   POSITION");
            writer.WriteLine("   MIDSHIP");
            string sPos = "   DISTAP " + (fDistAP / 1000).ToString(System.Globalization.CultureInfo.InvariantCulture);
            writer.WriteLine(sPos);
            writer.WriteLine("   MATERIAL");
            writer.WriteLine("   YIELDBOTT \"NV-32\"");
            writer.WriteLine("   YIELDDECK \"NV-32\"");
            writer.WriteLine("   YIELDBETW \"NV-32\"");
            writer.WriteLine("   HHSBOTT 0.0");
            writer.WriteLine("   HHSDECK 0.0");
            writer.WriteLine("   CONTMEMBER");
            writer.WriteLine("   DISTCL 0.0");
            writer.WriteLine("   HBL 0.0");
            writer.WriteLine("   MISC");
            writer.WriteLine("   STRUCTTYPE \"SECTION\"");
            writer.WriteLine("   HSIDE 0.0");
            writer.WriteLine("   STDSPAN 0.0");
            writer.WriteLine("   STDSPACE 0.0");
            writer.WriteLine("   MOMENTS");
            writer.WriteLine("   BEGIN");
            writer.WriteLine("   END");
        }
        /// <summary>
        /// Opens a PANEL and its SHAPE block; every call must be followed by WritePanelEnd, which
        /// closes both. The name is written between quotes as given.
        /// </summary>
        private void WritePanelStart(StreamWriter writer, string panelName)
        {
            writer.WriteLine("PANEL");
            writer.WriteLine("BEGIN");
            string strName = "   NAME \"" + panelName + "\"";
            writer.WriteLine(strName);
            writer.WriteLine("   BENDEFF 100.000000");
            writer.WriteLine("   SHEAREFF 100.000000");
            writer.WriteLine("   SHAPE");
            writer.WriteLine("   BEGIN");
        }
        private void WritePanelEnd(StreamWriter writer)
        {
            writer.WriteLine("   END");
            writer.WriteLine("END");
        }
        /// <summary>
        /// Draws half the shell from the keel at the centreline: bottom (101), bilge arc (104),
        /// side (105), deck corner arc (106), then the deck or hatch to the centreline. Breadth and
        /// depth are multiplied by 1000. Example: breadth 32 and bilge radius 2000 end the bottom
        /// at y 14000 and the bilge arc at (16000, 2000).
        /// </summary>
        private void WriteOS(StreamWriter writer, ShipDataDS shipDS, ShipDataDS.CCrossSectPositionsRow row, ShipDataDS.CVesselPrincipleDataAttr mainDim, 
            bool bCreateHatches)
        {
            double y, z, d;
            int levLast;
            try
            {
                WritePanelStart(writer, "Outer Shell");
                y = 0;
                z = 0;
                // Only the starting point is a node; every later point is a segment ending there.
                WriteNode(writer, y, z, 1);

                d = 0;
                if (!row.IsmBilgeRNull())
                    d = row.mBilgeR;

                y = mainDim.mB * 1000 / 2 - d;
                z = 0;
                levLast = 101;
                WriteSegment(writer, y, z, 1, levLast, 0, "0", "");

                // A bilge arc is written only for a radius above 0.001; otherwise the bottom runs
                // straight out to the side.
                if (d > 0.001)
                {
                    y = mainDim.mB * 1000 / 2;
                    z = d;
                    levLast = 104;
                    WriteSegment(writer, y, z, 2, levLast, 0, row.mBilgeR.ToString(System.Globalization.CultureInfo.InvariantCulture), "");
                }

                double dDeckKnuckleR = 0;
                if (!row.IsmDeckCornerRNull())
                    dDeckKnuckleR = row.mDeckCornerR;
                y = mainDim.mB * 1000 / 2;
                z = mainDim.mD * 1000 - dDeckKnuckleR;
                levLast = 105;
                WriteSegment(writer, y, z, 2, levLast, 0, "0", "");

                // The deck corner arc follows the same 0.001 rule as the bilge, with the radius
                // written as the segment's radius text.
                if (dDeckKnuckleR > 0.001)
                {
                    y = mainDim.mB * 1000 / 2 - dDeckKnuckleR;
                    z = mainDim.mD * 1000;
                    levLast = 106;
                    WriteSegment(writer, y, z, 2, levLast, 0, dDeckKnuckleR.ToString(System.Globalization.CultureInfo.InvariantCulture), "");
                }

                double dHatchW = 0;
                if (!row.IsmHatchWidthNull())
                    dHatchW = row.mHatchWidth / 2;

                // The shell-deck value at half the hatch width is used as the height of the hatch
                // side.
                double dDeckIntersectZ = IntersectOSDeck(row, dHatchW);
                double dCamberKnuckleIdent = 0;
                if (!row.IsmCamberKnuckleNull())
                    dCamberKnuckleIdent = row.mCamberKnuckle;

                double dCamberIdent = 0;
                if (!row.IsmCamberNull())
                    dCamberIdent = row.mCamber;

                // Hatch geometry is drawn only when half the hatch width exceeds 0.001 and hatches
                // were requested.
                if ((dHatchW > 0.001) && (bCreateHatches == true))
                {
                    double dHatchH = 0;
                    if (!row.IsmHatchHeightNull())
                        dHatchH = row.mHatchHeight;

                    // Two layouts are chosen by whether the hatch side lies outboard of the camber
                    // knuckle; both end with a hatch top segment (123) if there is a hatch height,
                    // then run to the centreline (146).
                    if (dHatchW > dCamberKnuckleIdent)
                    {
                        y = dHatchW;
                        z = dDeckIntersectZ;
                        levLast = 107;
                        WriteSegment(writer, y, z, 2, levLast, 0, "0", "");

                        if (dHatchH > 0.001)
                        {
                            y = dHatchW;
                            z = mainDim.mD * 1000 + dCamberIdent + dHatchH;
                            levLast = 123;
                            WriteSegment(writer, y, z, 2, levLast, 0, "0", "");
                        }

                        y = 0;
                        z = mainDim.mD * 1000 + dCamberIdent + dHatchH;
                        levLast = 146;
                        WriteSegment(writer, y, z, 2, levLast, 0, "0", "");
                    }
                    else
                    {
                        y = dCamberKnuckleIdent;
                        z = mainDim.mD * 1000 + dCamberKnuckleIdent;
                        levLast = 107;
                        WriteSegment(writer, y, z, 2, levLast, 0, "0", "");

                        y = dHatchW;
                        z = mainDim.mD * 1000 + dDeckIntersectZ;
                        levLast = 107;
                        WriteSegment(writer, y, z, 2, levLast, 0, "0", "");

                        if (dHatchH > 0.001)
                        {
                            y = dHatchW;
                            z = mainDim.mD * 1000 + dCamberIdent + dHatchH;
                            levLast = 123;
                            WriteSegment(writer, y, z, 2, levLast, 0, "0", "");
                        }

                        y = 0;
                        z = mainDim.mD * 1000 + dCamberIdent + dHatchH;
                        levLast = 146;
                        WriteSegment(writer, y, z, 2, levLast, 0, "0", "");
                    }
                }
                else
                {
                    // Without hatches, the deck goes to the camber knuckle and then level to the
                    // centreline at depth plus camber, or straight to the centreline when there is
                    // no knuckle.
                    if (dCamberKnuckleIdent > 0.001)
                    {
                        y = dCamberKnuckleIdent;
                        z = mainDim.mD * 1000 + dCamberIdent;
                        levLast = 107;
                        WriteSegment(writer, y, z, 2, levLast, 0, "0", "");
                        y = 0;
                        z = mainDim.mD * 1000 + dCamberIdent;
                        levLast = 107;
                        WriteSegment(writer, y, z, 2, levLast, 0, "0", "");

                    }
                    else
                    {
                        y = 0;
                        z = mainDim.mD * 1000 + dCamberIdent;
                        levLast = 107;
                        WriteSegment(writer, y, z, 2, levLast, 0, "0", "");
                    }
                }
            }
            catch
            {
                // Any failure above is rethrown as one generic message for the caller to append,
                // and the panel is then left without its closing lines.
                string strMissingODdata = "Missing Outer Shell data for Cross Section\nPlease check input!";
                throw new Exception(strMissingODdata);
            }
            WritePanelEnd(writer);
        }
        /// <summary>
        /// Level codes are used only when their count equals the point count; otherwise every
        /// segment gets code 0. Example: five points with five codes give the four segments
        /// lev1pos[1] to lev1pos[4].
        /// </summary>
        private void WriteOS(StreamWriter writer, PolyLine3D pList, int[] lev1pos)
        {
            bool lev1ok = lev1pos != null && pList.Count == lev1pos.Length;
            WritePanelStart(writer, "Outer Shell");
            WriteNode(writer, pList[0].Y, pList[0].Z, 1);
            for (int i = 1; i < pList.Count; i++)
            {
                int l1pos = lev1ok ? lev1pos[i] : 0;
                WriteSegment(writer, pList[i].Y, pList[i].Z, 1, l1pos, 0, "0", "");
            }
            WritePanelEnd(writer);
        }
        /// <summary>
        /// The line holds y, z, id, segment code, girder code and radius separated by spaces, with
        /// straightCode appended directly after the radius.
        /// </summary>
        private void WriteSegment(StreamWriter writer, double fY, double fZ, int idNo, int segCode, 
            int girder, string radius, string straightCode)
        {
            string sSegment = "      SEGMENT " + fY.ToString(System.Globalization.CultureInfo.InvariantCulture) 
                + " " + fZ.ToString(System.Globalization.CultureInfo.InvariantCulture)
                + " " + idNo.ToString() + " " + segCode + " " + girder + " " + radius + straightCode;
            writer.WriteLine(sSegment);
        }
        /// <summary>
        /// Coordinates use invariant culture so the file always has a dot as decimal mark.
        /// </summary>
        private void WriteNode(StreamWriter writer, double fY, double fZ, int idNo)
        {
            string sNode = "      NODE " + fY.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " 
                + fZ.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + idNo.ToString();
            writer.WriteLine(sNode);
        }
        /// <summary>
        /// Numbers nodes and segments from 20 upward within this method. One panel normally runs
        /// from the inner bottom through hopper, inner side and top wing to the deck, but it is
        /// split when there is no inner bottom or when a top wing has no inner side. Girders and
        /// stringers follow as separate panels.
        /// </summary>
        private void WriteInnerBottomSide(StreamWriter writer, ShipDataDS.CCrossSectPositionsRow row, ShipDataDS.CVesselPrincipleDataAttr mainDim,
            CrossSectionType type)
        {
            double y, z;
            int levLastCode = 0;
            int girderCode = 0;
            int ID = 20;

            bool bThereArInnerBottom = CsisCmdUtil.HasInnerBottom(row);
            bool bThereArInnerSide = CsisCmdUtil.HasInnerSide(row);
            // Nothing is written when neither an inner bottom nor an inner side exists, so later
            // branches may rely on at least one of them being present.
            if (bThereArInnerBottom == false && bThereArInnerSide == false)
                //No inner bottom or inner side at all
                return;

            double dInnnerSideY = 0;
            if (!row.IsmInnerSideNull())
                dInnnerSideY = row.mInnerSide;

            WritePanelStart(writer, "Inner Bottom and Side");
            if (bThereArInnerBottom == true)
            {
                y = 0;

                double d = 0;
                if (!row.IsmInnerBottomNull())
                    d = row.mInnerBottom;

                // The inner bottom starts on the centreline at its height, or at 0 when none is
                // stored.
                z = d; //coordinates of bottom END node
                WriteNode(writer, y, z, ID++);

                // With a hopper, the inner bottom runs level to the hopper knuckle (110), then
                // slopes up to the inner side or the shell at hopper height (111).
                if (type.CCrossSectionRow.mHasHopper == true)
                {
                    double dHopperKnuckle = 0;
                    if (!row.IsmHopperKnuckleNull())
                        dHopperKnuckle = row.mHopperKnuckle;

                    levLastCode = 110;
                    y = dHopperKnuckle;
                    WriteSegment(writer, y, z, ID++, levLastCode, 0, "0", "");

                    //this is the segment in the hopper
                    if (type.CCrossSectionRow.mHasInnerSide == true)
                        y = dInnnerSideY;
                    else
                        y = (double)(mainDim.mB * 1000 / 2);
                    levLastCode = 111;
                    z = row.mHopperHeight;
                    WriteSegment(writer, y, z, ID++, levLastCode, 0, "0", "");
                }
                else
                {
                    if (bThereArInnerSide == true)
                        y = dInnnerSideY;
                    else
                        y = (double)(mainDim.mB * 1000 / 2);
                    levLastCode = 110;
                    WriteSegment(writer, y, z, ID++, levLastCode, 0, "0", "");
                }
            }
            else
            {
                //no inner bottom therefore inner side is connected to deck (y = 0 make sure of that)
                z = 0;

                // Reaching here means the inner side exists, so the first panel is closed and a
                // new Inner Side panel starts at the inner-side y on the base line.
                if (bThereArInnerSide == true)
                {
                    WritePanelEnd(writer);
                    WritePanelStart(writer, "Inner Side");
                    y = dInnnerSideY;
                    WriteNode(writer, y, z, ID++);
                }
            }

            if (bThereArInnerSide == true)
            {
                levLastCode = 112;
                y = dInnnerSideY;
                // The inner side rises to the deck value at its y (112), or to the top-wing height
                // when the type has a top wing and that height is set.
                z = IntersectOSDeck(row, y);

                if (type.CCrossSectionRow.mHasTopWing == true && (row.IsmTWHeightNull() == false))
                    z = row.mTWHeight;
                WriteSegment(writer, y, z, ID++, levLastCode, 0, "0", "");
            }
            // With no inner side, the top wing gets its own panel starting at the shell, with an
            // optional bottom knuckle inboard. With an inner side, a knuckle is drawn only if it
            // lies more than 0.001 inboard of the inner side. Both then run to the top knuckle
            // (114) and on to the deck at the tank width (108).
            if (type.CCrossSectionRow.mHasTopWing == true)
            {
                z = row.mTWHeight; ;
                if (type.CCrossSectionRow.mHasInnerSide == false)
                {
                    WritePanelEnd(writer);
                    WritePanelStart(writer, "Top Wing Tank");
                    y = (double)(mainDim.mB * 1000 / 2);
                    WriteNode(writer, y, z, ID++);
                    if (row.mTWBotKnuckle > 0.001)
                    {
                        levLastCode = 114;
                        y = mainDim.mB * 1000 / 2 - row.mTWBotKnuckle;
                        WriteSegment(writer, y, z, ID++, levLastCode, 0, "0", "");
                    }
                }
                else //has dce=1 innerside
                {
                    double dAdd = (double)(mainDim.mB * 1000 / 2) - row.mTWBotKnuckle;
                    if ((Math.Abs(dAdd - dInnnerSideY) > 0.001) && dAdd < dInnnerSideY)
                    {
                        levLastCode = 114;
                        y = dAdd;
                        WriteSegment(writer, y, z, ID++, levLastCode, 0, "0", "");
                    }
                }

                double topZ = IntersectOSDeck(row, row.mTWWidth);
                z = topZ - row.mTWTopKnuckle;

                if (row.mTWIsSlanted == true)
                    y = row.mTWDistCLBot;
                else
                    y = row.mTWWidth;
                levLastCode = 114;
                WriteSegment(writer, y, z, ID++, levLastCode, 0, "0", "");


                y = row.mTWWidth;
                z = topZ;
                levLastCode = 108;
                WriteSegment(writer, y, z, ID++, levLastCode, 0, "0", "");
            }
            // Closes whichever shape panel is open at this point.
            WritePanelEnd(writer);

            // Girders are drawn only with an inner bottom, each as a vertical panel from the base
            // line to inner bottom height with codes 101 and 201.
            if (bThereArInnerBottom == true)
            {
                double dTrans = 0;
                z = row.mInnerBottom;

                if (row.mHasCenterGirder)
                {
                    y = 0;
                    WritePanelStart(writer, "Centre girder");
                    WriteNode(writer, y, dTrans, ID++);
                    levLastCode = 101;   //101= single girder
                    girderCode = 201;
                    WriteSegment(writer, y, z, ID++, levLastCode, girderCode, "0", "");
                    WritePanelEnd(writer);
                }

                // The centre girder, if flagged, comes first at y 0; the remaining girders follow
                // in the order of the sorted list, each read with its own error text.
                ArrayList lstGird = GetGirdersSorted(row);
                for (int i = 0; i < lstGird.Count; i++)
                {
                    PositionEntry pe = (PositionEntry)lstGird[i];
                    ShipDataDS.CGirdersRow drGird = (ShipDataDS.CGirdersRow)pe.Entry;
                    y = CsisCmdUtil.GetDouble(drGird._Y_Pos, "Invalid position of girder!\nPlease check input");
                    string strGirder = drGird.Name;
                    WritePanelStart(writer, strGirder);
                    WriteNode(writer, y, dTrans, ID++);
                    levLastCode = 101; //101= single girder
                    girderCode = 201;
                    WriteSegment(writer, y, z, ID++, levLastCode, girderCode, "0", "");
                    WritePanelEnd(writer);
                }
            }

            // Each stringer becomes a level panel at its height, from the inner-side y out to half
            // the breadth, held in dInnerBottom, with codes 105 and 206.
            if (bThereArInnerSide == true)
            {
                double dGird = dInnnerSideY;
                double dInnerBottom = (double)(mainDim.mB * 1000 / 2);

                ArrayList lstStringer = GetStringersSorted(row);
                for (int i = 0; i < lstStringer.Count; i++)
                {
                    PositionEntry pe = (PositionEntry)lstStringer[i];
                    ShipDataDS.CStringersRow drStringer = (ShipDataDS.CStringersRow)pe.Entry;
                    z = CsisCmdUtil.GetDouble(drStringer._Z_Pos, "Invalid position of stringer!\nPlease check input");
                    string strStringer = drStringer.Name;
                    WritePanelStart(writer, strStringer);
                    WriteNode(writer, dGird, z, ID++);
                    levLastCode = 105;
                    girderCode = 206;
                    WriteSegment(writer, dInnerBottom, z, ID++, levLastCode, girderCode, "0", "");
                    WritePanelEnd(writer);
                }
            }
        }
        /// <summary>
        /// Numbers items from 40 upward. Bulkheads are vertical panels from the inner bottom
        /// height, or 0 without one, up to the deck value at their y (108); decks are level panels
        /// from the centreline at their height (117).
        /// </summary>
        private void WriteDecsLongs(StreamWriter writer, ShipDataDS.CCrossSectPositionsRow row, ShipDataDS.CVesselPrincipleDataAttr mainDim,
            CrossSectionType type)
        {
            double y, z, v;
            int levLast = 0;
            int iID = 40;

            bool bThereArInnerBottom = CsisCmdUtil.HasInnerBottom(row);
            bool bThereArInnerSide = CsisCmdUtil.HasInnerSide(row);

            if (bThereArInnerBottom == true)
                v = row.mInnerBottom;
            else
                v = 0;

            // The centre bulkhead, when flagged, stands at y 0 ahead of the sorted bulkhead list.
            if (row.mHasCenterLbhd == true)
            {
                y = 0;
                z = IntersectOSDeck(row, y);
                WritePanelStart(writer, "Centre Bulkhead");
                WriteNode(writer, y, v, iID++);
                levLast = 108;
                WriteSegment(writer, y, z, iID++, levLast, 0, "0", "");
                WritePanelEnd(writer);
            }

            ArrayList lstBulk = GetLongBulkSorted(row);
            for (int i = 0; i < lstBulk.Count; i++)
            {
                PositionEntry pe = (PositionEntry)lstBulk[i];
                ShipDataDS.CLongBulkheadsRow drBulk = (ShipDataDS.CLongBulkheadsRow)pe.Entry;
                y = CsisCmdUtil.GetDouble(drBulk._Y_Pos, "Invalid position of longitudinal bulkhead!\nPlease check input");
                z = IntersectOSDeck(row, y);
                string strGirder = drBulk.Name;
                WritePanelStart(writer, strGirder);
                WriteNode(writer, y, v, iID++);
                levLast = 108;
                WriteSegment(writer, y, z, iID++, levLast, 0, "0", "");
                WritePanelEnd(writer);
            }

            double dDeckEnd;
            if (bThereArInnerSide == true)
                dDeckEnd = row.mInnerBottom;
            else
                dDeckEnd = (double)(mainDim.mB * 1000 / 2);

            double dDeckStart = 0;
            ArrayList lstDeck = GetDecksSorted(row);
            for (int i = 0; i < lstDeck.Count; i++)
            {
                PositionEntry pe = (PositionEntry)lstDeck[i];
                ShipDataDS.CDecksRow drDeck = (ShipDataDS.CDecksRow)pe.Entry;

                z = CsisCmdUtil.GetDouble(drDeck._Z_Pos, "Invalid position of deck!\nPlease check input");
                string strDeckName = drDeck.Name;
                WritePanelStart(writer, strDeckName);
                WriteNode(writer, dDeckStart, z, iID++);
                levLast = 117;
                WriteSegment(writer, dDeckEnd, z, iID++, levLast, 0, "0", "");
                WritePanelEnd(writer);
            }
        }
        /// <summary>
        /// Closes the CROSS_SECTION block opened by WriteCSHeader, so it must be the last line
        /// written.
        /// </summary>
        private void End(StreamWriter writer)
        {
            writer.WriteLine("END");
        }
        #endregion

    }
}
