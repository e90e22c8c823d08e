/*
 * Builds an ordered list of support positions between two x-coordinates in meters and gives each
 * one an end connection id. The positions are either the bulkhead and web frame supports of the
 * girder model, or evenly spaced points when a span override is given. The code also converts
 * between that list and a compact distribution string. ParseDistributionString reads explicit
 * frame:id lists, a WebSpan(...) prefix, or a mix of ids, "..", BH:/WF:/Start:/End: tokens, frame
 * ranges and frame:id pairs, and sets ids on Positions. GenerateDistributionString picks the first
 * matching notation from a fixed sequence. Positions is shared by every instance method, and on a
 * parse exception the code logs the error and restores the default positions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils.Converters;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model
{
    /// <summary>
    /// Holds the support positions between MinX and MaxX and their end connection ids; the frame
    /// table converts between millimeter positions and frame names both ways.
    /// </summary>
    public class EndConnectionDistribution
    {
        /// <summary>
        /// StructureType stays Undefined for positions made by MakePositions(double) and by
        /// explicit frame lists, so BH: and WF: tokens never change them, and any Undefined
        /// position rules out the BH/WF notation in GenerateDistributionString.
        /// </summary>
        public enum TransverseStuctureType
        {
            Undefined,
            Bulkhead,
            WebFrame,
        }
        
        /// <summary>
        /// The two positions enclosing a stiffener, as returned by GetStiffenerEndConnections; both
        /// are fixed once constructed.
        /// </summary>
        public class StiffenerEndConnections
        {
            private readonly EndConnectionDistribution.EndConnPos _fwdEndConnection;
            private readonly EndConnectionDistribution.EndConnPos _aftEndConnection;

            public EndConnectionDistribution.EndConnPos AftEndConnection
            {
                get
                {
                    return _aftEndConnection;
                }
            }

            public EndConnectionDistribution.EndConnPos FwdEndConnection
            {
                get
                {
                    return _fwdEndConnection;
                }
            }

            /// <summary>
            /// The aft position comes first in the argument order, the reverse of the field
            /// declaration order.
            /// </summary>
            public StiffenerEndConnections(EndConnectionDistribution.EndConnPos aftEndConnection, EndConnectionDistribution.EndConnPos fwdEndConnection)
            {
                this._aftEndConnection = aftEndConnection;
                this._fwdEndConnection = fwdEndConnection;
            }
        }

        /// <summary>
        /// One support position with its assigned id; Meter is stored, and PosMM is derived from it
        /// on every read.
        /// </summary>
        public class EndConnPos : EndConnectionDistribution.IEndConnPos
        {
            public int EndConnectionId { get; set; }

            /// <summary>
            /// Rounds meters to whole millimeters, e.g. 12.3456 m gives 12345.6 and then 12346.
            /// </summary>
            public int PosMM
            {
                get
                {
                    return (int)Math.Round(this.Meter * 1000.0);
                }
            }

            public string Frame { get; set; }

            public double Meter { get; set; }

            public string Name { get; set; }

            public EndConnectionDistribution.TransverseStuctureType StructureType { get; set; }

            public override string ToString()
            {
                // Gives the frame, a colon, the id and the structure type, which is close to the
                // frame:id form used in distribution strings.
                return "EndConnPos " + this.Frame + ":" + this.EndConnectionId.ToString() + " " + this.StructureType.ToString();
            }
        }

        /// <summary>
        /// A minimal view of a position in millimeters with its id, which
        /// GenerateDistributionString(IEnumerable) takes and ParseDistributionString returns.
        /// </summary>
        public interface IEndConnPos
        {
            int PosMM { get; }

            int EndConnectionId { get; }
        }

        /// <summary>
        /// Source of the end connection and slot tables; it stays null when no service container
        /// exists, and then the Available* properties return empty arrays.
        /// </summary>
        private CsisShipData _shipData;
        private IFrameTable _frameTable;
        private double _minX;
        private double _maxX;
        /// <summary>
        /// When above 0.0001 mm, positions are spaced evenly at this span instead of being taken
        /// from supports, and moving positions is refused.
        /// </summary>
        private double _spanOverrideMM;
        /// <summary>
        /// Girder model whose entries flagged HasBulkhead or HasWebframe are the supports used by
        /// MakePositions and DefaultPositionsMM.
        /// </summary>
        private GirdersAndBulkheads gb;

        /// <summary>
        /// With a service container, reads ship data, frame table and girder model from the current
        /// workspace, throws if the workspace or the girder model is absent, and builds positions.
        /// Without a container, only the frame table is taken, Positions stays null and
        /// DefaultEndConnectionId keeps the int default of 0.
        /// </summary>
        public EndConnectionDistribution(double minXMeter, double maxXMeter, double spanOverrideMM = 0.0)
        {
            this._minX = minXMeter;
            this._maxX = maxXMeter;
            this._spanOverrideMM = spanOverrideMM;
            if (ServiceContainer.Current != null)
            {
                IWorkspaceService instance = ServiceContainer.Current.Resolve<IWorkspaceService>();
                if (instance != null)
                {
                    ShipData.Plugin.Model.ShipData shipData = ((PluginWorkspace)instance.CurrentWorkspace).Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault<ShipData.Plugin.Model.ShipData>();
                    this._shipData = shipData.CsisShipData;
                    GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable frameTable = ((PluginWorkspace)instance.CurrentWorkspace).Children.OfType<GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable>().FirstOrDefault<GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable>();
                    this._frameTable = frameTable;
                    // Set before MakePositions, so every position built here starts with id -1.
                    this.DefaultEndConnectionId = -1;
                    this.gb = ((PluginWorkspace)instance.CurrentWorkspace).Children.OfType<GirdersAndBulkheads>().FirstOrDefault<GirdersAndBulkheads>();
                    if (this.gb == null)
                    {
                        throw new Exception("Can't edit end connections before bulheads are defined under Ship Data.");
                    }
                    // Must run last because it reads gb, the frame table and
                    // DefaultEndConnectionId, which are all assigned above.
                    this.MakePositions();
                    return;
                }
                throw new Exception("Can't edit end connections before workspace is defined.");
            }
            // In this path, Positions is first created by ParseDistributionString, either through
            // the explicit-list branch or through MakePositions.
            this._frameTable = MeterToFrameConverter.FrameTable;
        }

        /// <summary>
        /// Fills Positions in one of two modes, both starting every id at DefaultEndConnectionId.
        /// With a span override, points are stepped from MinX. Otherwise, the supports from the aft
        /// enclosing support to the forward enclosing support are listed in meter order. A
        /// synthetic support stands in at MinX or MaxX when no real support encloses that end.
        /// </summary>
        private void MakePositions()
        {
            this.Positions = new List<EndConnectionDistribution.EndConnPos>();
            int defaultEndConnectionId = this.DefaultEndConnectionId;
            // The 0.0001 mm threshold treats a zero or negative override as no override.
            if (this._spanOverrideMM > 0.0001)
            {
                double spanM = this._spanOverrideMM / 1000.0;
                int positionNumber = 0;
                double i = this.MinX;
                // Steps continue until the first point past MaxX, less a 0.0001 m margin against
                // drift. Example: MinX 10, MaxX 12, span 700 mm gives points 10, 10.7, 11.4 and
                // 12.1; 12.8 fails since it is not below 12.6999.
                while (i < this.MaxX + spanM - 0.0001)
                {
                    positionNumber++;
                    // GetFrameNoAtPos takes millimeters, hence the factor 1000.
                    string frameNoAtPos = this._frameTable.GetFrameNoAtPos(i * 1000.0);
                    this.Positions.Add(new EndConnectionDistribution.EndConnPos
                    {
                        Frame = frameNoAtPos,
                        Meter = i,
                        Name = "pos" + positionNumber.ToString(),
                        EndConnectionId = defaultEndConnectionId,
                        StructureType = TransverseStuctureType.WebFrame
                    });
                    i += spanM;
                }
                return;
            }
            if (this.gb != null)
            {
                // Only entries that carry a bulkhead or a web frame count as supports.
                List<GirderPosition> supports = this.gb.GirderPositions.LocationList.Where((GirderPosition gp) => gp.HasBulkhead || gp.HasWebframe).ToList<GirderPosition>();
                List<GirderPosition> sortedSupports = supports.OrderBy((GirderPosition p) => p.Meter).ToList<GirderPosition>();
                // The aft support is the last support at or before MinX and the forward support is
                // the first at or beyond MaxX, both searched in LocationList order. Example:
                // supports at 8, 10, 13 and 16 m with MinX 11 and MaxX 14 give 10 and 16, so the
                // positions are 10, 13 and 16.
                GirderPosition aftSupport = supports.LastOrDefault((GirderPosition p) => p.Meter <= this.MinX);
                GirderPosition fwdSupport = supports.FirstOrDefault((GirderPosition p) => p.Meter >= this.MaxX);
                if (aftSupport == null)
                {
                    string aftFrameNo = this._frameTable.GetFrameNoAtPos(this.MinX * 1000.0);
                    aftSupport = new GirderPosition("Aft", aftFrameNo, true, false, false);
                    // No support lies at or before MinX, so every support is forward of it and the
                    // synthetic one belongs at the front.
                    if (sortedSupports.Count > 0)
                    {
                        sortedSupports.Insert(0, aftSupport);
                    }
                    else
                    {
                        sortedSupports.Add(aftSupport);
                    }
                }
                if (fwdSupport == null)
                {
                    string fwdFrameNo = this._frameTable.GetFrameNoAtPos(this.MaxX * 1000.0);
                    fwdSupport = new GirderPosition("Fwd", fwdFrameNo, true, false, false);
                    // No support lies at or beyond MaxX, so the synthetic one belongs at the end.
                    sortedSupports.Add(fwdSupport);
                }
                // One support could be both ends only when it lies between MaxX and MinX, which
                // needs MinX >= MaxX; Positions then stays empty.
                if (aftSupport != null && fwdSupport != null && aftSupport != fwdSupport)
                {
                    int firstIndex = sortedSupports.IndexOf(aftSupport);
                    int lastIndex = sortedSupports.IndexOf(fwdSupport);
                    for (int j = firstIndex; j <= lastIndex; j++)
                    {
                        this.Positions.Add(new EndConnectionDistribution.EndConnPos
                        {
                            Frame = sortedSupports[j].XPosition,
                            Meter = sortedSupports[j].Meter,
                            Name = sortedSupports[j].DynamicName,
                            EndConnectionId = defaultEndConnectionId,
                            StructureType = (sortedSupports[j].HasBulkhead ? TransverseStuctureType.Bulkhead : TransverseStuctureType.WebFrame)
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Used by the WebSpan(...) notation: it steps from MinX while below MaxX + span, so the
        /// first point at or past MaxX is included. These positions get no Name and keep
        /// StructureType Undefined.
        /// </summary>
        private void MakePositions(double webSpanM)
        {
            if (webSpanM < 0.001)
            {
                // Spans under 1 mm are rejected; ParseDistributionString catches this and falls
                // back to the default positions.
                throw new Exception("Web span is less than a millimeter.");
            }
            this.Positions = new List<EndConnectionDistribution.EndConnPos>();
            int defaultEndConnectionId = this.DefaultEndConnectionId;
            for (double i = this.MinX; i < this.MaxX + webSpanM; i += webSpanM)
            {
                this.Positions.Add(new EndConnectionDistribution.EndConnPos
                {
                    Frame = this._frameTable.GetFrameNoAtPos(i * 1000.0),
                    Meter = i,
                    EndConnectionId = defaultEndConnectionId
                });
            }
        }

        /// <summary>
        /// Returns in millimeters the positions that the default layout is compared against in
        /// GenerateDistributionString(IEnumerable). In supports mode, it lists only supports that
        /// lie within 10 mm of the MinX to MaxX range.
        /// </summary>
        public List<int> DefaultPositionsMM()
        {
            List<int> positionsMM = new List<int>();
            if (this._spanOverrideMM > 0.0001)
            {
                double spanM = this._spanOverrideMM / 1000.0;
                double i = this.MinX;
                // The same 0.0001 m rounding margin as in MakePositions keeps the number of values
                // equal to the number of positions.
                while (i < this.MaxX + spanM - 0.0001)
                {
                    // Rounded the same way as PosMM, so the SequenceEqual comparison can match
                    // exactly.
                    positionsMM.Add((int)Math.Round(i * 1000.0));
                    i += spanM;
                }
            }
            else if (this.gb != null)
            {
                foreach (GirderPosition girderPosition in from gp in this.gb.GirderPositions.LocationList
                                                          where gp.HasBulkhead || gp.HasWebframe
                                                          select gp)
                {
                    // The 0.01 m tolerance keeps supports lying at the range ends despite small
                    // rounding differences.
                    if (girderPosition.Meter > this.MinX - 0.01 && girderPosition.Meter < this.MaxX + 0.01)
                    {
                        positionsMM.Add((int)Math.Round(girderPosition.Meter * 1000.0));
                    }
                }
                // Sorted because LocationList order is not relied on and the comparison with given
                // positions depends on order.
                positionsMM.Sort();
            }
            return positionsMM;
        }

        public double MinX
        {
            get
            {
                return this._minX;
            }
        }

        public double MaxX
        {
            get
            {
                return this._maxX;
            }
        }

        /// <summary>
        /// Returns every row of the end connection table, since Select() is called with no filter.
        /// </summary>
        public ShipDataDS.CEndConnectionsRow[] AvailableEndConnections
        {
            get
            {
                if (this._shipData == null)
                {
                    return new ShipDataDS.CEndConnectionsRow[0];
                }
                return (ShipDataDS.CEndConnectionsRow[])this._shipData.DataSet.CEndConnections.Select();
            }
        }

        /// <summary>
        /// Linear search by mId; returns null when no row has that id.
        /// </summary>
        public ShipDataDS.CEndConnectionsRow GetEndConnectionRow(int id)
        {
            return this.AvailableEndConnections.FirstOrDefault((ShipDataDS.CEndConnectionsRow p) => p.mId == id);
        }

        /// <summary>
        /// Uses a DataTable filter expression on mId and returns null when no row matches, e.g. for
        /// the -1 default unless a row has that id.
        /// </summary>
        public ShipDataDS.CEndConnectionsRow DefaultEndConnection
        {
            get
            {
                return this._shipData.DataSet.CEndConnections.Select(string.Format("mId='{0}'", DefaultEndConnectionId)).FirstOrDefault<DataRow>() as ShipDataDS.CEndConnectionsRow;
            }
        }

        public int DefaultEndConnectionId { get; set; }

        public ShipDataDS.CSlotsRow[] AvailableSlotsAndLugs
        {
            get
            {
                if (this._shipData == null)
                {
                    return new ShipDataDS.CSlotsRow[0];
                }
                return (ShipDataDS.CSlotsRow[])this._shipData.DataSet.CSlots.Select();
            }
        }

        /// <summary>
        /// Linear search by mIdNo; returns null when no slot row has that id.
        /// </summary>
        public ShipDataDS.CSlotsRow GetSlotRow(int id)
        {
            return this.AvailableSlotsAndLugs.FirstOrDefault((ShipDataDS.CSlotsRow p) => p.mIdNo == id);
        }

        /// <summary>
        /// Ordered aft to forward when built by MakePositions, and in string order when filled from
        /// an explicit frame list; methods that match by index or take first and last depend on
        /// this order.
        /// </summary>
        public List<EndConnectionDistribution.EndConnPos> Positions { get; private set; }

        /// <summary>
        /// Linear scan keeping the smallest distance; the strict comparison keeps the earlier
        /// position on a tie. Example: positions at 10 and 13 with meter 11.5 give 10. Returns null
        /// when Positions is empty.
        /// </summary>
        public EndConnectionDistribution.EndConnPos Nearest(double meter)
        {
            double nearestDistance = double.MaxValue;
            EndConnectionDistribution.EndConnPos result = null;
            foreach (EndConnectionDistribution.EndConnPos endConnPos in this.Positions)
            {
                double distance = Math.Abs(endConnPos.Meter - meter);
                if (distance < nearestDistance)
                {
                    result = endConnPos;
                    nearestDistance = distance;
                }
            }
            return result;
        }

        /// <summary>
        /// Splits the positions into those at or aft of the point and those forward of it, then
        /// pairs the last aft with the first forward, which relies on ascending Meter order.
        /// Example: positions 10, 13 and 16 with point 13 give the pair (13, 16), so a point
        /// exactly on a support pairs it with the next one forward.
        /// </summary>
        public EndConnectionDistribution.StiffenerEndConnections GetStiffenerEndConnections(double positionInMeters)
        {
            if (this.Positions.Count < 2)
            {
                return null;
            }
            // The dictionary has at most two keys: true for the aft side and false for the forward
            // side.
            Dictionary<bool, IGrouping<bool, EndConnectionDistribution.EndConnPos>> sidesByAft = (from position in this.Positions
                                                                                                  group position by position.Meter <= positionInMeters).ToDictionary((IGrouping<bool, EndConnectionDistribution.EndConnPos> group) => group.Key);
            // Only one key means the point is before the first position or at or after the last,
            // so no enclosing pair exists.
            if (sidesByAft.Count < 2)
            {
                return null;
            }
            EndConnectionDistribution.EndConnPos aftPos = sidesByAft[true].LastOrDefault<EndConnectionDistribution.EndConnPos>();
            EndConnectionDistribution.EndConnPos fwdPos = sidesByAft[false].FirstOrDefault<EndConnectionDistribution.EndConnPos>();
            if (aftPos == null || fwdPos == null)
            {
                return null;
            }
            return new EndConnectionDistribution.StiffenerEndConnections(aftPos, fwdPos);
        }

        /// <summary>
        /// If the given millimeter positions equal the default layout in order and count, their ids
        /// are copied onto Positions by index and the compact notation is produced. Otherwise the
        /// positions have been moved, and an explicit "frame:id" list is written;
        /// ParseDistributionString reads that form back only when frame names start with '#'.
        /// </summary>
        public string GenerateDistributionString(IEnumerable<EndConnectionDistribution.IEndConnPos> xposMM)
        {
            if (xposMM == null || xposMM.Count<EndConnectionDistribution.IEndConnPos>() == 0)
            {
                return string.Empty;
            }
            List<int> givenPositionsMM = xposMM.Select((EndConnectionDistribution.IEndConnPos p) => p.PosMM).ToList<int>();
            List<int> defaultPositionsMM = this.DefaultPositionsMM();
            // Both checks are needed because DefaultPositionsMM can list a different number of
            // points than Positions holds.
            if (givenPositionsMM.SequenceEqual(defaultPositionsMM) && givenPositionsMM.Count == this.Positions.Count)
            {
                int positionIndex = 0;
                foreach (EndConnectionDistribution.IEndConnPos endConnPos in xposMM)
                {
                    // Index copying relies on xposMM being in the same order as Positions, which
                    // the SequenceEqual check above ensures by position.
                    this.Positions[positionIndex++].EndConnectionId = endConnPos.EndConnectionId;
                }
                return this.GenerateDistributionString();
            }
            if (this._spanOverrideMM > 0.0001)
            {
                // Evenly spaced positions cannot be relocated, so any difference from the default
                // layout is an error in this mode.
                throw new ApplicationException("When stiffener span is overridden it should not be possible to modify position of end connections.");
            }
            StringBuilder stringBuilder = new StringBuilder();
            foreach (EndConnectionDistribution.IEndConnPos position in xposMM)
            {
                string frameNoAtPos = this._frameTable.GetFrameNoAtPos(position.PosMM);
                stringBuilder.Append(frameNoAtPos + ":" + position.EndConnectionId.ToString() + " ");
            }
            // TrimEnd drops the space written after the last pair.
            return stringBuilder.ToString().TrimEnd();
        }

        /// <summary>
        /// Chooses one of three forms: an explicit frame list replaces Positions outright;
        /// "WebSpan(x)" rebuilds evenly spaced positions and parses the rest of the string;
        /// anything else rebuilds the default positions and parses the whole string. Any exception
        /// is logged, and the method then restores the default positions with default ids. Returns
        /// Positions, which is also stored on the instance.
        /// </summary>
        public IEnumerable<EndConnectionDistribution.IEndConnPos> ParseDistributionString(string distributionString)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(distributionString) && distributionString.Contains('#') && EndConnectionDistribution.IsExplicitFrameList(distributionString))
                {
                    string[] tokens = distributionString.Split(new char[]
                    {
                        ' ',
                        ',',
                        ':'
                    });
                    // Each frame token must be matched by exactly one other token. Example: "#10:3
                    // #12:5" splits into "#10", "3", "#12" and "5", so 2 times 2 equals 4.
                    if (tokens.Count((string p) => p.StartsWith("#")) * 2 != tokens.Length)
                    {
                        throw new Exception("Incorrect distibution string. " + distributionString);
                    }
                    if (this.Positions == null)
                    {
                        this.Positions = new List<EndConnectionDistribution.EndConnPos>();
                    }
                    else
                    {
                        this.Positions.Clear();
                    }
                    // Starts at 1, the id a frame gets if its next token is not read as an id.
                    int defaultEndConnectionId = 1;
                    for (int i = 0; i < tokens.Length; i++)
                    {
                        string token = tokens[i];
                        if (token.StartsWith("#"))
                        {
                            // Reads the id after the frame token. If that token is not an int,
                            // TryParse sets the id to 0 and i steps back so the token is examined
                            // next.
                            if (!int.TryParse(tokens[++i], out defaultEndConnectionId))
                            {
                                i--;
                            }
                            // GetPosOfFrameNo returns millimeters, converted here to meters;
                            // StructureType stays Undefined.
                            double posOfFrameNo = this._frameTable.GetPosOfFrameNo(token);
                            this.Positions.Add(new EndConnectionDistribution.EndConnPos
                            {
                                Meter = posOfFrameNo / 1000.0,
                                Frame = token,
                                EndConnectionId = defaultEndConnectionId
                            });
                        }
                    }
                }
                else if (!string.IsNullOrWhiteSpace(distributionString) && distributionString.StartsWith("WebSpan(", StringComparison.InvariantCultureIgnoreCase))
                {
                    // "WebSpan(" is 8 characters, so the number lies between index 8 and the first
                    // ')'.
                    int closeParenIndex = distributionString.IndexOf(')');
                    if (closeParenIndex < 0)
                    {
                        throw new Exception("Incorrect distibution string. " + distributionString);
                    }
                    double webSpanM;
                    if (double.TryParse(distributionString.Substring(8, closeParenIndex - 8), NumberStyles.Any, CultureInfo.InvariantCulture, out webSpanM))
                    {
                        // Values above 100 are read as millimeters: "WebSpan(800)" gives 0.8 m,
                        // while "WebSpan(0.8)" stays 0.8 m.
                        if (webSpanM > 100.0)
                        {
                            webSpanM /= 1000.0;
                        }
                        this.MakePositions(webSpanM);
                        // The text after ')' is parsed as id notation against the newly spaced
                        // positions.
                        this.ParseDistributionStringInternal(distributionString.Substring(closeParenIndex + 1));
                    }
                    else
                    {
                        throw new Exception("Incorrect distibution string. Can't read web span. " + distributionString);
                    }
                }
                else
                {
                    this.MakePositions();
                    this.ParseDistributionStringInternal(distributionString);
                }
            }
            catch (Exception exception)
            {
                LogService.Error(exception, true, false);
                // The fallback rebuilds the default positions, and the empty string then resets
                // every id to DefaultEndConnectionId.
                this.MakePositions();
                this.ParseDistributionStringInternal(string.Empty);
            }
            return this.Positions;
        }

        /// <summary>
        /// True when half the tokens start with '#' and no token holds exactly two '#', which is
        /// the range syntax. Example: "#10-#14:3" splits into "#10-#14" and "3"; the count matches,
        /// but the two-'#' token sends it to the general parser.
        /// </summary>
        private static bool IsExplicitFrameList(string distributionString)
        {
            string[] tokens = distributionString.Split(new char[] { ' ', ',', ':' });
            return tokens.Count((string p) => p.StartsWith("#")) * 2 == tokens.Length && !tokens.Any((string p) => Regex.Matches(p, "#").Count == 2);
        }

        /// <summary>
        /// Tries notations in a fixed sequence and keeps the first that fits: a single id; first,
        /// uniform middle and last; BH/WF ids; the longest run collapsed with ".."; and finally
        /// every id listed. Each form reads back through ParseDistributionStringInternal to the
        /// same ids when Positions has the same count and types.
        /// </summary>
        public string GenerateDistributionString()
        {
            if (this.Positions == null || this.Positions.Count == 0)
            {
                return string.Empty;
            }
            string distribution = string.Empty;
            bool notationFound = false;
            if (!notationFound)
            {
                int firstId = this.Positions.First<EndConnectionDistribution.EndConnPos>().EndConnectionId;
                if (this.Positions.All((EndConnectionDistribution.EndConnPos p) => p.EndConnectionId == firstId))
                {
                    // Every position shares one id, e.g. "3", which the parser applies to all
                    // positions.
                    distribution = firstId.ToString();
                    notationFound = true;
                }
            }
            // Needs at least three positions, so that a middle exists, with every middle position
            // sharing one id.
            if (!notationFound && this.Positions.Count > 2)
            {
                int firstPosId = this.Positions.First<EndConnectionDistribution.EndConnPos>().EndConnectionId;
                int lastPosId = this.Positions.Last<EndConnectionDistribution.EndConnPos>().EndConnectionId;
                int endConnectionId = this.Positions[1].EndConnectionId;
                notationFound = true;
                for (int i = 1; i < this.Positions.Count - 1; i++)
                {
                    if (endConnectionId != this.Positions[i].EndConnectionId)
                    {
                        notationFound = false;
                        break;
                    }
                }
                if (notationFound)
                {
                    if (firstPosId == endConnectionId)
                    {
                        // The first id equals the middle one. Example: ids 2 2 2 5 give "2 .. 5";
                        // on parsing, 2 goes first, 5 goes last, and ".." fills the rest with 2.
                        distribution = string.Format("{0} .. {1}", firstPosId, lastPosId);
                    }
                    else if (lastPosId == endConnectionId)
                    {
                        // The last id equals the middle one. Example: ids 1 2 2 2 give "1 2 ..",
                        // and ".." repeats 2 to the end.
                        distribution = string.Format("{0} {1} ..", firstPosId, endConnectionId);
                    }
                    else
                    {
                        // Example: ids 1 2 2 2 5 give "1 2 .. 5".
                        distribution = string.Format("{0} {1} .. {2}", firstPosId, endConnectionId, lastPosId);
                    }
                }
            }
            // Fits only when all bulkheads share one id and all web frames share one id; any
            // Undefined position rules this notation out. A negative id works as the "not yet
            // seen" marker.
            if (!notationFound)
            {
                int webFrameId = -1;
                int bulkheadId = -1;
                notationFound = true;
                foreach (EndConnectionDistribution.EndConnPos endConnPos in this.Positions)
                {
                    if (endConnPos.StructureType == EndConnectionDistribution.TransverseStuctureType.Bulkhead)
                    {
                        if (bulkheadId < 0)
                        {
                            bulkheadId = endConnPos.EndConnectionId;
                            continue;
                        }
                        if (bulkheadId == endConnPos.EndConnectionId)
                        {
                            continue;
                        }
                        notationFound = false;
                        break;
                    }
                    else
                    {
                        if (endConnPos.StructureType != EndConnectionDistribution.TransverseStuctureType.WebFrame)
                        {
                            notationFound = false;
                            break;
                        }
                        if (webFrameId < 0)
                        {
                            webFrameId = endConnPos.EndConnectionId;
                            continue;
                        }
                        if (webFrameId == endConnPos.EndConnectionId)
                        {
                            continue;
                        }
                        notationFound = false;
                        break;
                    }
                }
                if (notationFound)
                {
                    if (webFrameId >= 0 && bulkheadId >= 0)
                    {
                        // Example: "BH:4 WF:2", which the parser applies by StructureType.
                        distribution = string.Format("BH:{0} WF:{1}", bulkheadId, webFrameId);
                    }
                    else if (bulkheadId >= 0)
                    {
                        distribution = string.Format("BH:{0}", bulkheadId);
                    }
                    else if (webFrameId >= 0)
                    {
                        distribution = string.Format("WF:{0}", webFrameId);
                    }
                }
            }
            if (!notationFound)
            {
                // Finds the longest run of equal ids. longestRunRepeats counts repeats after the first element
                // of the run, longestRunStart is the index where the run starts, and longestRunEnd is the index just
                // past its end.
                int longestRunRepeats = 0;
                int longestRunStart = 0;
                int longestRunEnd = 0;
                int runRepeats = 0;
                int runStart = 0;
                int runId = -1;
                int positionIndex = 0;
                foreach (EndConnectionDistribution.EndConnPos endConnPos2 in this.Positions)
                {
                    if (endConnPos2.EndConnectionId == runId)
                    {
                        runRepeats++;
                    }
                    else if (runRepeats >= longestRunRepeats)
                    {
                        longestRunRepeats = runRepeats;
                        longestRunEnd = positionIndex;
                        longestRunStart = runStart;
                        runRepeats = 0;
                        runStart = positionIndex;
                        runId = endConnPos2.EndConnectionId;
                    }
                    else
                    {
                        runRepeats = 0;
                        runStart = positionIndex;
                        runId = endConnPos2.EndConnectionId;
                    }
                    positionIndex++;
                }
                // The final run has no following id change to close it, so it is checked here.
                if (runRepeats >= longestRunRepeats)
                {
                    longestRunRepeats = runRepeats;
                    longestRunEnd = positionIndex;
                    longestRunStart = runStart;
                }
                // Collapses only a run of at least five equal ids. Example: ids 1 2 3 3 3 3 3 4
                // give a run start of 2 and an end of 7, so the output is "1 2 3 .. 4". On
                // parsing, 3 is the last front id, 4 fills the last position, and 3 fills the
                // positions between.
                if (longestRunRepeats > 3)
                {
                    StringBuilder stringBuilder = new StringBuilder();
                    int i;
                    // The <= also writes the run's first element, so the parser has the id that
                    // ".." repeats.
                    for (i = 0; i <= longestRunStart; i++)
                    {
                        stringBuilder.Append(this.Positions[i].EndConnectionId.ToString() + " ");
                    }
                    stringBuilder.Append(".. ");
                    i = longestRunEnd;
                    while (i < this.Positions.Count)
                    {
                        stringBuilder.Append(this.Positions[i].EndConnectionId.ToString() + " ");
                        i++;
                    }
                    distribution = stringBuilder.ToString().TrimEnd();
                    notationFound = true;
                }
            }
            if (!notationFound)
            {
                // The capacity assumes about three characters per id, e.g. "12 ".
                StringBuilder stringBuilder2 = new StringBuilder(this.Positions.Count * 3);
                foreach (EndConnectionDistribution.EndConnPos endConnPos3 in this.Positions)
                {
                    stringBuilder2.Append(endConnPos3.EndConnectionId.ToString() + " ");
                }
                // Example: ids 1 2 1 2 give "1 2 1 2".
                distribution = stringBuilder2.ToString().TrimEnd();
            }
            return distribution;
        }

        /// <summary>
        /// Checks a string without any positions. Empty is valid; range, typed, frame and ".."
        /// tokens pass unchecked; bare ints must lie from 1 to 999, so 0, -1 and 1000 fail. A
        /// non-int token starting with "Span" or "Frame" returns true at once and skips later
        /// tokens; any other non-int returns false.
        /// </summary>
        public static bool ValidateDistributionString(string val)
        {
            if (string.IsNullOrWhiteSpace(val))
            {
                return true;
            }
            string[] tokens = val.Split(new char[]
            {
                ' ',
                ','
            }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < tokens.Length; i++)
            {
                string token = tokens[i];
                // These are the same token categories that ParseDistributionStringInternal sorts
                // tokens into.
                if (Regex.Matches(token, "#").Count != 2 && !token.StartsWith("BH:", StringComparison.InvariantCultureIgnoreCase) && !token.StartsWith("WF:", StringComparison.InvariantCultureIgnoreCase) && !token.StartsWith("Start:", StringComparison.InvariantCultureIgnoreCase) && !token.StartsWith("End:", StringComparison.InvariantCultureIgnoreCase) && (!token.Contains('-') || !token.StartsWith("#", StringComparison.InvariantCultureIgnoreCase)) && !token.StartsWith("#", StringComparison.InvariantCultureIgnoreCase) && !(token == "..") && !(token == "..."))
                {
                    int id;
                    if (int.TryParse(token, out id))
                    {
                        if (id <= 0 || id > 999)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (token.StartsWith("Span", StringComparison.InvariantCultureIgnoreCase))
                        {
                            return true;
                        }
                        if (token.StartsWith("Frame", StringComparison.InvariantCultureIgnoreCase))
                        {
                            return true;
                        }
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Resets every id to DefaultEndConnectionId, then sorts tokens into four kinds. They are
        /// applied in a fixed sequence: plain ids and "..", then frame ranges, then
        /// BH/WF/Start/End, then single frame:id pairs. Later kinds override earlier ones whatever
        /// their place in the string. Example: "2 BH:5 #12:7" sets all positions to 2, then
        /// bulkheads to 5, then frame #12 to 7.
        /// </summary>
        private void ParseDistributionStringInternal(string _distributionString)
        {
            foreach (EndConnectionDistribution.EndConnPos endConnPos in this.Positions)
            {
                endConnPos.EndConnectionId = this.DefaultEndConnectionId;
            }
            if (!string.IsNullOrWhiteSpace(_distributionString))
            {
                List<string> frameTokens = new List<string>();
                List<string> typedTokens = new List<string>();
                List<string> rangeTokens = new List<string>();
                List<string> idTokens = new List<string>();
                string[] tokens = _distributionString.Split(new char[]
                {
                    ' ',
                    ','
                }, StringSplitOptions.RemoveEmptyEntries);
                int i;
                for (int n = 0; n < tokens.Length; n++)
                {
                    string token = tokens[n];
                    // Exactly two '#' marks a range such as "#10-#14:3"; this test comes before
                    // the typed and single-frame tests.
                    if (Regex.Matches(token, "#").Count == 2)
                    {
                        rangeTokens.Add(token);
                    }
                    else if (token.StartsWith("BH:", StringComparison.InvariantCultureIgnoreCase))
                    {
                        typedTokens.Add(token);
                    }
                    else if (token.StartsWith("WF:", StringComparison.InvariantCultureIgnoreCase))
                    {
                        typedTokens.Add(token);
                    }
                    else if (token.StartsWith("Start:", StringComparison.InvariantCultureIgnoreCase))
                    {
                        typedTokens.Add(token);
                    }
                    else if (token.StartsWith("End:", StringComparison.InvariantCultureIgnoreCase))
                    {
                        typedTokens.Add(token);
                    }
                    else if (token.Contains('-') && token.StartsWith("#", StringComparison.InvariantCultureIgnoreCase))
                    {
                        rangeTokens.Add(token);
                    }
                    else if (token.StartsWith("#", StringComparison.InvariantCultureIgnoreCase))
                    {
                        frameTokens.Add(token);
                    }
                    else if (token == ".." || token == "...")
                    {
                        // "..." is treated the same as "..".
                        idTokens.Add("..");
                    }
                    else if (int.TryParse(token, out i))
                    {
                        idTokens.Add(token);
                    }
                    else
                    {
                        LogService.Log.Error("Fail to parse part of end connection distribution string. '" + token + "'");
                    }
                }
                // A single id applies to every position, e.g. "4".
                if (idTokens.Count == 1)
                {
                    if (int.TryParse(idTokens[0], out i))
                    {
                        foreach (string p2 in idTokens)
                        {
                            foreach (EndConnectionDistribution.EndConnPos endConnPos in this.Positions)
                            {
                                endConnPos.EndConnectionId = i;
                            }
                        }
                    }
                }
                else if (idTokens.Count > 1)
                {
                    if (idTokens.Count((string p) => p == "..") > 1)
                    {
                        // Only an error is logged; parsing continues, and the first ".." decides
                        // the fill.
                        LogService.Log.Error("Can't use syntax '..' more than once.");
                    }
                    int positionIndex = 0;
                    // j is the last index not yet filled from the back; positionIndex is the next
                    // index to fill from the front.
                    int j = this.Positions.Count - 1;
                    // A leading ".." therefore fills with the default id.
                    int lastId = i = this.DefaultEndConnectionId;
                    for (int k = 0; k < idTokens.Count; k++)
                    {
                        string idToken = idTokens[k];
                        if (int.TryParse(idToken, out i))
                        {
                            this.Positions[positionIndex++].EndConnectionId = i;
                            lastId = i;
                        }
                        else if (idToken == "..")
                        {
                            // Walks from the last token back to just past "..", assigning from the
                            // last position backward. Example: "1 2 .. 5 6" with six positions
                            // sets position 5 to 6 and position 4 to 5, then the gap is filled
                            // with 2.
                            for (int l = idTokens.Count - 1; l > k; l--)
                            {
                                int endConnectionId;
                                if (int.TryParse(idTokens[l], out endConnectionId))
                                {
                                    this.Positions[j--].EndConnectionId = endConnectionId;
                                }
                                else if (idToken == "..")
                                {
                                    break;
                                }
                            }
                            // Fills the gap between the front and back ids with the last id read
                            // before "..".
                            while (positionIndex <= j)
                            {
                                this.Positions[positionIndex++].EndConnectionId = lastId;
                            }
                        }
                        else
                        {
                            LogService.Log.Error("Fail to parse part of end connection distribution string. '" + idToken + "'");
                        }
                        // Stops once front and back meet, so ids beyond the number of positions
                        // are ignored.
                        if (positionIndex > j)
                        {
                            break;
                        }
                    }
                }
                // A range needs three parts: start frame, end frame and id. Both frames must name
                // existing positions, and every position with Meter between them, inclusive, gets
                // the id. Example: "#10-#14:3" gives "#10", "#14" and "3".
                foreach (string rangeToken in rangeTokens)
                {
                    string[] rangeParts = rangeToken.Split(new char[]
                    {
                        '-',
                        ':'
                    }, StringSplitOptions.RemoveEmptyEntries);
                    if (rangeParts.Length == 3)
                    {
                        EndConnectionDistribution.EndConnPos startPos = this.Positions.FirstOrDefault((EndConnectionDistribution.EndConnPos p) => p.Frame == rangeParts[0]);
                        EndConnectionDistribution.EndConnPos endPos = this.Positions.FirstOrDefault((EndConnectionDistribution.EndConnPos p) => p.Frame == rangeParts[1]);
                        if (startPos != null && endPos != null && int.TryParse(rangeParts[2], out i))
                        {
                            foreach (EndConnectionDistribution.EndConnPos endConnPos2 in this.Positions)
                            {
                                if (endConnPos2.Meter >= startPos.Meter && endConnPos2.Meter <= endPos.Meter)
                                {
                                    endConnPos2.EndConnectionId = i;
                                }
                            }
                        }
                    }
                    else
                    {
                        LogService.Log.Error("Fail to parse end connection distribution string. '" + _distributionString + "'");
                    }
                }
                // BH sets every bulkhead position, WF every web frame position, Start the first
                // position and End the last; e.g. "Start:7".
                foreach (string typedToken in typedTokens)
                {
                    string[] typedParts = typedToken.Split(new char[]
                    {
                        ':'
                    }, StringSplitOptions.RemoveEmptyEntries);
                    if (typedParts.Length == 2)
                    {
                        if (int.TryParse(typedParts[1], out i))
                        {
                            if (string.Equals(typedParts[0], "BH", StringComparison.InvariantCultureIgnoreCase))
                            {
                                foreach (EndConnectionDistribution.EndConnPos bulkheadPos in this.Positions)
                                {
                                    if (bulkheadPos.StructureType == EndConnectionDistribution.TransverseStuctureType.Bulkhead)
                                    {
                                        bulkheadPos.EndConnectionId = i;
                                    }
                                }
                            }
                            else if (string.Equals(typedParts[0], "WF", StringComparison.InvariantCultureIgnoreCase))
                            {
                                foreach (EndConnectionDistribution.EndConnPos webFramePos in this.Positions)
                                {
                                    if (webFramePos.StructureType == EndConnectionDistribution.TransverseStuctureType.WebFrame)
                                    {
                                        webFramePos.EndConnectionId = i;
                                    }
                                }
                            }
                            else if (string.Equals(typedParts[0], "Start", StringComparison.InvariantCultureIgnoreCase))
                            {
                                EndConnectionDistribution.EndConnPos firstPos = this.Positions.FirstOrDefault<EndConnectionDistribution.EndConnPos>();
                                if (firstPos != null)
                                {
                                    firstPos.EndConnectionId = i;
                                }
                            }
                            else if (string.Equals(typedParts[0], "End", StringComparison.InvariantCultureIgnoreCase))
                            {
                                EndConnectionDistribution.EndConnPos lastPos = this.Positions.LastOrDefault<EndConnectionDistribution.EndConnPos>();
                                if (lastPos != null)
                                {
                                    lastPos.EndConnectionId = i;
                                }
                            }
                        }
                    }
                    else
                    {
                        LogService.Log.Error("Fail to parse part of end connection distribution string. '" + typedToken + "'");
                    }
                }
                // Sets only the first position whose Frame equals the name exactly; unknown frames
                // and non-int ids are skipped without a log.
                foreach (string frameToken in frameTokens)
                {
                    string[] frameParts = frameToken.Split(new char[]
                    {
                        ':'
                    }, StringSplitOptions.RemoveEmptyEntries);
                    if (frameParts.Length == 2)
                    {
                        EndConnectionDistribution.EndConnPos framePos = this.Positions.FirstOrDefault((EndConnectionDistribution.EndConnPos p) => p.Frame == frameParts[0]);
                        if (framePos != null && int.TryParse(frameParts[1], out i))
                        {
                            framePos.EndConnectionId = i;
                        }
                    }
                    else
                    {
                        LogService.Log.Error("Fail to parse part of end connection distribution string. '" + frameToken + "'");
                    }
                }
            }
        }

        /// <summary>
        /// Splits on spaces only. For a token with a colon after its first character, it takes the
        /// int after the first colon; otherwise it takes a plain int, and it skips other tokens
        /// such as "..". Example: "BH:4 WF:2" gives 4 and 2, and "1 2 .. 5" gives 1, 2 and 5.
        /// </summary>
        public static List<int> GetEndConIdArray(string distributionString)
        {
            List<int> ids = new List<int>();
            if (string.IsNullOrWhiteSpace(distributionString))
            {
                return ids;
            }
            string[] tokens = distributionString.Split(new char[]
            {
                ' '
            });
            foreach (string token in tokens)
            {
                int colonIndex = token.IndexOf(':');
                int item;
                if (colonIndex > 0)
                {
                    if (int.TryParse(token.Substring(colonIndex + 1), out item))
                    {
                        ids.Add(item);
                    }
                }
                else if (int.TryParse(token, out item))
                {
                    ids.Add(item);
                }
            }
            return ids;
        }
    }
}
