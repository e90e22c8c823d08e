using System;
using System.Collections.Generic;
using System.Linq;

using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.HSR
{
    /// <summary>
    /// This class is used to write and read the user inputs in the boundary conditions
    /// dialog
    /// </summary>
    public class HSRFEMCommands_BoundaryConditions : FEMCommands_BoundaryConditions
    {
        // The corrosion addition command
        private HSRFEMCommands_CorrosionAdditions _corrAddCmd;
        // The compartments command
        private HSRFEMCommands_Compartments _compCmd;
        // The load conditions command
        private HSRFEMCommands_LoadConditions _loadCmd;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="csisShip">The csisShip</param>
        public HSRFEMCommands_BoundaryConditions(CsisShip csisShip)
            : base(csisShip)
        {
            // The data file name is fixed per class and is combined with GetDataDirectory()
            // whenever the file is written.
            _dataFile           = "HSR_BoundaryConditions.xml";
            // The dependent commands start null and are created on first access, so building this
            // command does not build them.
            _corrAddCmd         = null;
            _compCmd            = null;
            _loadCmd            = null;
        }

        /// <summary>
        /// Another Constructor
        /// </summary>
        /// <param name="command">The FEMCommands Parent</param>
        public HSRFEMCommands_BoundaryConditions(FEMCommands_Parent command)
            : base(command.GetCSISShip())
        {
            // Initialize runs before the fields below are set, so these assignments override
            // anything Initialize set for the same fields.
            base.Initialize(command);

            _dataFile           = "HSR_BoundaryConditions.xml";
            _corrAddCmd         = null;
            _compCmd            = null;
            _loadCmd            = null;
        }

        /// <summary>
        /// Gets or sets the HSR Corrosion Addition command
        /// </summary>
        private HSRFEMCommands_CorrosionAdditions corrAddCmd
        {
            get
            {
                // Lazy creation passes this command as the parent, so the helper is built only
                // when first needed. Assigning null through the setter makes the next read create
                // a fresh one.
                if (_corrAddCmd == null)
                {
                    _corrAddCmd = new HSRFEMCommands_CorrosionAdditions(this);
                }

                return _corrAddCmd;
            }
            set
            {
                _corrAddCmd = value;
            }
        }

        /// <summary>
        /// Gets or sets the HSR Compartments command
        /// </summary>
        private HSRFEMCommands_Compartments compCmd
        {
            get
            {
                // This is created lazily, as with the corrosion addition command, and is first
                // needed when bulkhead positions are requested.
                if (_compCmd == null)
                {
                    _compCmd = new HSRFEMCommands_Compartments(this);
                }

                return _compCmd;
            }
            set
            {
                _compCmd = value;
            }
        }

        /// <summary>
        /// Gets or sets the HSR Load Condition command
        /// </summary>
        private HSRFEMCommands_LoadConditions loadCmd
        {
            get
            {
                // This is created lazily, as with the other commands. Nothing shown in this class
                // reads it.
                if (_loadCmd == null)
                {
                    _loadCmd = new HSRFEMCommands_LoadConditions(this);
                }

                return _loadCmd;
            }
            set
            {
                _loadCmd = value;
            }
        }

        /// <summary>
        /// Gets the default boundary conditions
        /// The magnitudes are returned whereas the stereotypes are not.
        /// </summary>
        /// <param name="cargoRegion">                The given cargo region</param>
        /// <param name="bcIndependentPointAft">      The boundary conditions                at independent point aft</param>
        /// <param name="bcIndependentPointFwd">      The boundary conditions                at independent point fwd</param>
        /// <param name="bcLongitudinalElementsAft">  The boundary conditions               on longitudinal elements aft</param>
        /// <param name="bcLongitudinalElementsFwd">  The boundary conditions               on longitudinal elements fwd</param>
        /// <param name="bcPointCLFwd">               The boundary conditions               at the centerline point fwd</param>
        public static void GetDefaultBoundaryConditions(CargoRegionEnum cargoRegion,
                                                        int[] bcIndependentPointAft,
                                                        int[] bcIndependentPointFwd,
                                                        int[] bcLongitudinalElementsAft,
                                                        int[] bcLongitudinalElementsFwd,
                                                        int[] bcPointCLFwd)
        {
            // The arguments must have the same size
            if (bcIndependentPointAft == null || bcIndependentPointAft.Length < 6)
            {
                return;
            }

            if (bcIndependentPointFwd == null || bcIndependentPointFwd.Length < 6)
            {
                return;
            }

            if (bcLongitudinalElementsAft == null || bcLongitudinalElementsAft.Length < 6)
            {
                return;
            }

            if (bcLongitudinalElementsFwd == null || bcLongitudinalElementsFwd.Length < 6)
            {
                return;
            }

            if (bcPointCLFwd == null || bcPointCLFwd.Length < 6)
            {
                return;
            }

            // The cargo region only decides which independent point gets index 3 set. It is the
            // aft point for AFTER and the fwd point for every other region.
            if (cargoRegion == CargoRegionEnum.AFTER)
            {
                // The default independent point aft
                bcIndependentPointAft[0] = 0;
                // The independent points always set indexes 1 and 2, and indexes 0, 4 and 5 stay
                // 0.
                bcIndependentPointAft[1] = 1;
                bcIndependentPointAft[2] = 1;
                bcIndependentPointAft[3] = 1;
                bcIndependentPointAft[4] = 0;
                bcIndependentPointAft[5] = 0;
                // The default independent point fwd
                bcIndependentPointFwd[0] = 0;
                bcIndependentPointFwd[1] = 1;
                bcIndependentPointFwd[2] = 1;
                bcIndependentPointFwd[3] = 0;
                bcIndependentPointFwd[4] = 0;
                bcIndependentPointFwd[5] = 0;
            }
            else
            {
                // The default independent point aft
                bcIndependentPointAft[0] = 0;
                bcIndependentPointAft[1] = 1;
                bcIndependentPointAft[2] = 1;
                bcIndependentPointAft[3] = 0;
                bcIndependentPointAft[4] = 0;
                bcIndependentPointAft[5] = 0;
                // The default independent point fwd
                bcIndependentPointFwd[0] = 0;
                bcIndependentPointFwd[1] = 1;
                bcIndependentPointFwd[2] = 1;
                bcIndependentPointFwd[3] = 1;
                bcIndependentPointFwd[4] = 0;
                bcIndependentPointFwd[5] = 0;
            }

            // Default longitudinal members aft
            bcLongitudinalElementsAft[0] = 0;
            // Longitudinal members use the value 2 on indexes 1 to 3 at both ends, while
            // independent points use 0 or 1.
            bcLongitudinalElementsAft[1] = 2;
            bcLongitudinalElementsAft[2] = 2;
            bcLongitudinalElementsAft[3] = 2;
            bcLongitudinalElementsAft[4] = 0;
            bcLongitudinalElementsAft[5] = 0;
            // Default longitudinal members fwd
            bcLongitudinalElementsFwd[0] = 0;
            bcLongitudinalElementsFwd[1] = 2;
            bcLongitudinalElementsFwd[2] = 2;
            bcLongitudinalElementsFwd[3] = 2;
            bcLongitudinalElementsFwd[4] = 0;
            bcLongitudinalElementsFwd[5] = 0;
            // The default centerline point fwd
            bcPointCLFwd[0] = 1;
            bcPointCLFwd[1] = 0;
            bcPointCLFwd[2] = 0;
            bcPointCLFwd[3] = 0;
            bcPointCLFwd[4] = 0;
            bcPointCLFwd[5] = 0;
        }

        /// <summary>
        /// Gets the XML string for boundary conditions
        /// </summary>
        /// <param name="aftPos">             The aft position in frame number and tom</param>
        /// <param name="fwdPos">             The fwd position in frame number and tom</param>
        /// <param name="cargoRegion">        The given cargo region</param>
        /// <param name="nay">                The y-coord of neutral axis</param>
        /// <param name="naz">                The z-coord of neutral axis</param>
        /// <param name="bcIndependentAft">   The boundary conditions                               at independent point aft</param>
        /// <param name="bcIndependentFwd">   The boundary conditions                               at independent point fwd</param>
        /// <param name="bcLongitudinalAft">  The boundary conditions                                with longitudinal elements aft</param>
        /// <param name="bcLongitudinalFwd">  The boundary conditions                                with longitudinal elements fwd</param>
        /// <param name="bcPointCLFwd">       The boundary conditions                                at the centerline point fwd</param>
        /// <returns>The XML string</returns>
        public static string WriteXMLString(string aftPos,
                                            string fwdPos,
                                            CargoRegionEnum cargoRegion,
                                            double nay,
                                            double naz,
                                            int[] bcIndependentAft,
                                            int[] bcIndependentFwd,
                                            int[] bcLongitudinalAft,
                                            int[] bcLongitudinalFwd,
                                            int[] bcPointCLFwd)
        {
            // Every array needs at least six entries, one per degree of freedom. Any null or short
            // array yields an empty string, and nothing partial is produced.
            if (bcIndependentAft == null || bcIndependentAft.Length < 6)
            {
                return "";
            }

            if (bcIndependentFwd == null || bcIndependentFwd.Length < 6)
            {
                return "";
            }

            if (bcLongitudinalAft == null || bcLongitudinalAft.Length < 6)
            {
                return "";
            }

            if (bcLongitudinalFwd == null || bcLongitudinalFwd.Length < 6)
            {
                return "";
            }

            if (bcPointCLFwd == null || bcPointCLFwd.Length < 6)
            {
                return "";
            }

            string dataBlock = "<HSR_BoundaryConditions>\n";
            // The region is stored as the enum's integer value, so renumbering CargoRegionEnum
            // would change how existing files are read back.
            dataBlock += "\t<ModelExtent aft=\"" + aftPos + "\" fwd=\"" + fwdPos + "\" region=\"" + ((int)cargoRegion).ToString() + "\"></ModelExtent>\n";
            // The default ToString() uses the current culture, so on a comma-decimal locale the
            // neutral axis is written with a comma.
            dataBlock += "\t<NeutralAxis y=\"" + nay.ToString() + "\" z=\"" + naz.ToString() + "\"></NeutralAxis>\n";
            // The element order here is the order written to the file. ReadXML must find these
            // same element names.
            dataBlock += WriteBoundaryConditionsToXML("IndependentAft", bcIndependentAft);
            dataBlock += WriteBoundaryConditionsToXML("IndependentFwd", bcIndependentFwd);
            dataBlock += WriteBoundaryConditionsToXML("LongitudinalAft", bcLongitudinalAft);
            dataBlock += WriteBoundaryConditionsToXML("LongitudinalFwd", bcLongitudinalFwd);
            dataBlock += WriteBoundaryConditionsToXML("PointCLFwd", bcPointCLFwd);
            dataBlock += "</HSR_BoundaryConditions>\n";
            return dataBlock;
        }

        /// <summary>
        /// Writes the boundary conditions to the XML data file
        /// </summary>
        /// <param name="aftPos">             The aft position in frame number and tom</param>
        /// <param name="fwdPos">             The fwd position in frame number and tom</param>
        /// <param name="cargoRegion">        The given cargo region</param>
        /// <param name="nay">                The y-coord of neutral axis</param>
        /// <param name="naz">                The z-coord of neutral axis</param>
        /// <param name="bcIndependentAft">   The boundary conditions at                       independent point aft</param>
        /// <param name="bcIndependentFwd">   The boundary conditions at                       independent point fwd</param>
        /// <param name="bcLongitudinalAft">  The boundary conditions at                       longitudinal elements aft</param>
        /// <param name="bcLongitudinalFwd">  The boundary conditions at                       longitudinal elements fwd</param>
        /// <param name="bcPointCLFwd">       The boundary conditions at the centerline point fwd</param>
        /// <returns>The flag that indicates the success in writing the xml file</returns>
        public bool WriteXML(string aftPos,
                             string fwdPos,
                             CargoRegionEnum cargoRegion,
                             double nay,
                             double naz,
                             int[] bcIndependentAft,
                             int[] bcIndependentFwd,
                             int[] bcLongitudinalAft,
                             int[] bcLongitudinalFwd,
                             int[] bcPointCLFwd)
        {
            bool ret = false;

            System.IO.StreamWriter file;

            // The file is overwritten, not appended, because the second argument is false. A
            // missing directory or a locked file throws here rather than returning false.
            file = new System.IO.StreamWriter(GetDataDirectory() + "\\" + _dataFile, false);
            // A constructor never returns null, so in practice ret becomes true whenever the
            // writer opens, even if WriteXMLString returned an empty string.
            if (file != null)
            {
                ret = true;

                string dataBlock = WriteXMLString(aftPos, fwdPos, cargoRegion, nay, naz,
                                                  bcIndependentAft, bcIndependentFwd,
                                                  bcLongitudinalAft, bcLongitudinalFwd,
                                                  bcPointCLFwd);

                // Splitting on '\n' and using WriteLine writes platform line endings. The trailing
                // '\n' yields one empty last element, so the file ends with an extra blank line.
                string[] lines = dataBlock.Split('\n');
                if (lines != null)
                {
                    foreach (string line in lines)
                    {
                        file.WriteLine(line);
                    }
                }

                file.Close();
            }

            return ret;
        }

        /// <summary>
        /// Gets the extent of the finite element model
        /// </summary>
        /// <param name="xAft"> x-coord at aft body end</param>
        /// <param name="xFwd"> x-coord at fwd body end.</param>
        /// <returns>The flag that indicates if the read operation is successful</returns>
        public bool GetFEModelExtent(ref double xAft, ref double xFwd)
        {
            // Return flag
            bool ret = false;

            // Varliables to be read
            string aftPos = "";
            string fwdPos = "";

            string nayInput = "";
            string nazInput = "";

            string idxStrInput = "";
            string cutresInput = "";

            CargoRegionEnum cargoRegion = CargoRegionEnum.AFTER;
            double nay = 0.0;
            double naz = 0.0;

            int[] bcIndependentAft = new int[6];
            int[] bcIndependentFwd = new int[6];
            int[] bcLongitudinalAft = new int[6];
            int[] bcLongitudinalFwd = new int[6];
            int[] bcPointCLFwd = new int[6];

            // Only the positions are used here. The other outputs are read because ReadXML fills
            // every field at once.
            if (ReadXML(ref aftPos, ref fwdPos, ref cargoRegion, ref nay, ref naz,
                        bcIndependentAft, bcIndependentFwd, bcLongitudinalAft, bcLongitudinalFwd, bcPointCLFwd,
                        ref nayInput, ref nazInput, ref idxStrInput, ref cutresInput))
            {   // The read encoding was successful
                // An empty aft or fwd position leaves xAft and xFwd untouched and returns false.
                if (aftPos != "" && fwdPos != "")
                {
                    xAft = FrameNoTom(aftPos);
                    xFwd = FrameNoTom(fwdPos);

                    // Success needs the fwd end strictly forward of the aft end. Equal or reversed
                    // positions return false, yet xAft and xFwd have already been overwritten.
                    ret = xFwd > xAft;
                }
            }

            return ret;
        }

        /// <summary>
        /// Gets the cargo region
        /// </summary>
        /// <param name="cargoRegion">Reference to the cargo region</param>
        /// <returns>The flag that indicates if the read operation was successful</returns>
        public bool GetCargoRegion(ref CargoRegionEnum cargoRegion)
        {
            bool ret = false;

            // Varliables to be read
            string aftPos = "";
            string fwdPos = "";

            string nayInput = "";
            string nazInput = "";

            string idxStrInput = "";
            string cutresInput = "";

            double nay = 0.0;
            double naz = 0.0;

            int[] bcIndependentAft = new int[6];
            int[] bcIndependentFwd = new int[6];
            int[] bcLongitudinalAft = new int[6];
            int[] bcLongitudinalFwd = new int[6];
            int[] bcPointCLFwd = new int[6];

            // The caller's cargoRegion is passed straight in, so ReadXML overwrites it in place.
            if (ReadXML(ref aftPos, ref fwdPos, ref cargoRegion, ref nay, ref naz,
                        bcIndependentAft, bcIndependentFwd, bcLongitudinalAft, bcLongitudinalFwd, bcPointCLFwd,
                        ref nayInput, ref nazInput, ref idxStrInput, ref cutresInput))
            {   // The read encoding was successful
                // Success means only that the file was read. cargoRegion holds whatever ReadXML
                // set, or the caller's value if ReadXML did not set it.
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Calculates the neutral axis of the cross section at the cross section
        /// in question.
        /// Note: The Homogeneous cross section tanks in the hold space are retracted from the cross section
        /// </summary>
        /// <param name="x">    The given longitudinal coord</param>
        /// <param name="nay">  The y-coord of the cs neutral axis</param>
        /// <param name="naz">  The z-coord of the cs neutral axis</param>
        public void CalculateNeutralAxis(double x, ref double nay, ref double naz)
        {
            // The true argument and the lazily created corrosion addition command are passed on to
            // the cross-section calculation unchanged.
            crossSecCmd.GetCrossSectionNeutralAxis(x, corrAddCmd, true, ref nay, ref naz);

            // The axis is rounded to three decimals, away from zero on a midpoint, so 1.2345
            // becomes 1.235 and -1.2345 becomes -1.235. The value written to XML then matches what
            // the dialog shows.
            nay = Math.Round(nay, 3, MidpointRounding.AwayFromZero);
            naz = Math.Round(naz, 3, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Creates another input file for CUTRES
        /// Overrides the base version
        /// </summary>
        /// <param name="cutresFileName">The cutres file name</param>
        /// <param name="sinFileDirectory">The sin file directory</param>
        /// <param name="sinFileName">The sin file name</param>
        public override void CreateCutresInputFile(string cutresFileName, string sinFileDirectory, string sinFileName, int segmentsInHold)
        {
            string aftPos   = "";
            string fwdPos   = "";

            string nyString = "";
            string nzString = "";

            string indexString = "";
            string cutresInput = "";

            CargoRegionEnum cargoRegion     = CargoRegionEnum.AFTER;
            double ny                       = 0.0;
            double nz                       = 0.0;

            int[] bcIndependentPointAft     = new int[6];
            int[] bcIndependentPointFwd     = new int[6];
            int[] bcLongitudinalPointAft    = new int[6];
            int[] bcLongitudinalPointFwd    = new int[6];
            int[] bcPointCLFwd              = new int[6];

            // If the data file cannot be read, no CUTRES input file is written and the method
            // returns without telling the caller.
            if (!ReadXML(ref aftPos, ref fwdPos, ref cargoRegion, ref ny, ref nz,
                         bcIndependentPointAft, bcIndependentPointFwd, bcLongitudinalPointAft, bcLongitudinalPointFwd, bcPointCLFwd,
                         ref nyString, ref nzString, ref indexString, ref cutresInput))
            {   // The data can not be read from XML data file
                return;
            }

            // Convert the pos to frame and tom
            double aftx = FrameNoTom(aftPos);
            double fwdx = FrameNoTom(fwdPos);
            // Positions closer than 1e-06 count as no model, so an aft end at or forward of the
            // fwd end writes no file and returns silently.
            if (fwdx - aftx < 1e-06)
            {   // There is no FE model
                return;
            }

            // Get the transverse bulkhead positions
            List<double> transverseBulkheadPositions = new List<double>();
            // The bulkhead list is filled by the compartments command, which is created on first
            // use through the lazy property.
            compCmd.GetMainTransverseBulkheadPositions(aftx, fwdx, transverseBulkheadPositions);

            // With 4.0m splitting point
            CreateCutresInputFile(cutresFileName, sinFileDirectory, sinFileName,
                                  aftx, fwdx, segmentsInHold - 1, transverseBulkheadPositions, 4.0);
        }

    } // public class HSRFEMCommands_BoundaryConditions
} // namespace GALDALOR.ShipRules.HSR
