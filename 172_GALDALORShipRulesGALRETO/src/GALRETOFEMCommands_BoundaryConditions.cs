/*
 * Keeps the boundary-condition settings for a finite element model in an XML file in the data
 * directory, and reads them back. The static helpers fill five six-entry integer arrays with
 * default codes that depend on the cargo region, and render them with the model extent and neutral
 * axis as XML text; WriteXML saves that text to the file. GetFEModelExtent, GetCargoRegion and
 * CreateCutresInputFile each call ReadXML into scratch locals and keep only the values they need.
 * Three helper command objects are built on first use, each receiving this instance.
 */
namespace GALDALOR.ShipRules.GALRETO
{
    using System;
    using System.Collections.Generic;
    using System.Xml.XPath;

    using GALDALOR.ShipRules.Common;
    using GALDALOR.Nauticus.Hull.CsisModel;
    using GALDALOR.Nauticus.Hull.CsisModel.Enums;
    using System.IO;

    //--------------------------------------------------------------------
    //  Class GALRETOFEMCommands_BoundaryConditions
    //--------------------------------------------------------------------
    public class GALRETOFEMCommands_BoundaryConditions : FEMCommands_BoundaryConditions
    {
        private GALRETOFEMCommands_CorrosionAdditions _corrAddCmd;
        /// <summary>
        /// Lazily created on first read and handed this instance; the setter can replace it, or set
        /// it to null so the next read builds a fresh one.
        /// </summary>
        private GALRETOFEMCommands_CorrosionAdditions corrAddCmd
        {
            get
            {
                if (_corrAddCmd == null)
                {
                    _corrAddCmd = new GALRETOFEMCommands_CorrosionAdditions(this);
                }

                return _corrAddCmd;
            }
            set
            {
                _corrAddCmd = value;
            }
        }

        private GALRETOFEMCommands_Compartments _compCmd;
        /// <summary>
        /// Lazily created like corrAddCmd; CreateCutresInputFile uses it to find main transverse
        /// bulkhead positions.
        /// </summary>
        private GALRETOFEMCommands_Compartments compCmd
        {
            get
            {
                if (_compCmd == null)
                {
                    _compCmd = new GALRETOFEMCommands_Compartments(this);
                }

                return _compCmd;
            }
            set
            {
                _compCmd = value;
            }
        }

        private GALRETOFEMCommands_LoadConditions _loadCmd;
        /// <summary>
        /// Lazily created like corrAddCmd; nothing in this class reads it.
        /// </summary>
        private GALRETOFEMCommands_LoadConditions loadCmd
        {
            get
            {
                if (_loadCmd == null)
                {
                    _loadCmd = new GALRETOFEMCommands_LoadConditions(this);
                }

                return _loadCmd;
            }
            set
            {
                _loadCmd = value;
            }
        }
 //--------------------------------------------------------------------
 //  Constructor.
 //--------------------------------------------------------------------

        public GALRETOFEMCommands_BoundaryConditions(CsisShip csisShip) : base(csisShip)
        {
            // WriteXML writes to this file name inside GetDataDirectory(), replacing any existing
            // file.
            _dataFile = "MELVENIX-RV5_BoundaryConditions.xml";
            // Nulling the backing fields makes the lazy properties build their helpers on first
            // access.
            _corrAddCmd = null;
            _compCmd = null;
            _loadCmd = null;
        }

        public GALRETOFEMCommands_BoundaryConditions(FEMCommands_Parent command) : base(command.GetCSISShip())
        {
            // Initialize runs before the assignments below, so these values stand after whatever
            // it sets.
            Initialize(command);
            _dataFile = "MELVENIX-RV5_BoundaryConditions.xml";
            _corrAddCmd = null;
            _compCmd = null;
            _loadCmd = null;
        }

        //--------------------------------------------------------------------
        //   Get the Default Boundary Conditions
        //   
        //   Fills the arrays with the boundary condition codes
        //   as described in the MELVENIX rules
        //--------------------------------------------------------------------
        public static void GetDefaultBoundaryConditions(CargoRegionEnum cargoRegion, int[] bcIndependentPointAft,
                                                         int[] bcIndependentPointFwd, int[] bcLongitudinalElementsAft,
                                                         int[] bcLongitudinalElementsFwd, int[] bcPointCLFwd)
        {
            // Every array is checked before any is written, so a null or short array leaves all
            // five untouched rather than half filled.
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

            // Only the two independent-point arrays depend on the region: for the midship cargo
            // area entry 3 is 1 at the aft point and 0 at the forward point, and any other region
            // swaps these two values.
            if (cargoRegion == CargoRegionEnum.MidshipCargoArea)
            {
                bcIndependentPointAft[0] = 0;
                bcIndependentPointAft[1] = 1;
                bcIndependentPointAft[2] = 1;
                bcIndependentPointAft[3] = 1;
                bcIndependentPointAft[4] = 0;
                bcIndependentPointAft[5] = 0;

                bcIndependentPointFwd[0] = 0;
                bcIndependentPointFwd[1] = 1;
                bcIndependentPointFwd[2] = 1;
                bcIndependentPointFwd[3] = 0;
                bcIndependentPointFwd[4] = 0;
                bcIndependentPointFwd[5] = 0;
            }
            else
            {
                bcIndependentPointAft[0] = 0;
                bcIndependentPointAft[1] = 1;
                bcIndependentPointAft[2] = 1;
                bcIndependentPointAft[3] = 0;
                bcIndependentPointAft[4] = 0;
                bcIndependentPointAft[5] = 0;

                bcIndependentPointFwd[0] = 0;
                bcIndependentPointFwd[1] = 1;
                bcIndependentPointFwd[2] = 1;
                bcIndependentPointFwd[3] = 1;
                bcIndependentPointFwd[4] = 0;
                bcIndependentPointFwd[5] = 0;
            }

            // The longitudinal arrays get the same codes at both ends whatever the region:
            // 0,2,2,2,0,0.
            bcLongitudinalElementsAft[0] = 0;
            bcLongitudinalElementsAft[1] = 2;
            bcLongitudinalElementsAft[2] = 2;
            bcLongitudinalElementsAft[3] = 2;
            bcLongitudinalElementsAft[4] = 0;
            bcLongitudinalElementsAft[5] = 0;

            bcLongitudinalElementsFwd[0] = 0;
            bcLongitudinalElementsFwd[1] = 2;
            bcLongitudinalElementsFwd[2] = 2;
            bcLongitudinalElementsFwd[3] = 2;
            bcLongitudinalElementsFwd[4] = 0;
            bcLongitudinalElementsFwd[5] = 0;

            // Only entry 0 of the centre-line forward point is set; the other five are 0.
            bcPointCLFwd[0] = 1;
            bcPointCLFwd[1] = 0;
            bcPointCLFwd[2] = 0;
            bcPointCLFwd[3] = 0;
            bcPointCLFwd[4] = 0;
            bcPointCLFwd[5] = 0;
        }

        //--------------------------------------------------------------------
        //  WriteXMLString
        //--------------------------------------------------------------------
        public static string WriteXMLString(string aftPos, string fwdPos, 
                                            CargoRegionEnum cargoRegion, double nay, double naz, int[] bcIndependentAft, 
                                            int[] bcIndependentFwd, int[] bcLongitudinalAft, int[] bcLongitudinalFwd, int[] bcPointCLFwd)
        {
            // Uses the same guard as GetDefaultBoundaryConditions, but returns an empty string
            // instead of partial XML when any array is null or has fewer than six entries.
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

            string data = "<HSR_BoundaryConditions>\n";

            // The region is written as the integer value of the enum, not its name.
            data += "\t<ModelExtent aft=\"" + aftPos + "\" fwd=\"" + fwdPos + "\" region=\"" + ((int)(cargoRegion)).ToString() + "\"></ModelExtent>\n";

            data += "\t<NeutralAxis y=\"" + nay.ToString() + "\" z=\"" + naz.ToString() + "\"></NeutralAxis>\n";

            // The five blocks are always written in this fixed order, each under its own tag name.
            data += WriteBoundaryConditionsToXML("IndependentAft", bcIndependentAft);
            data += WriteBoundaryConditionsToXML("IndependentFwd", bcIndependentFwd);
            data += WriteBoundaryConditionsToXML("LongitudinalAft", bcLongitudinalAft);
            data += WriteBoundaryConditionsToXML("LongitudinalFwd", bcLongitudinalFwd);
            data += WriteBoundaryConditionsToXML("PointCLFwd", bcPointCLFwd);

            data += "</HSR_BoundaryConditions>\n";

            return data;
        }

        //--------------------------------------------------------------------
        //  WriteXML
        //--------------------------------------------------------------------
        public bool WriteXML(string aftPos, string fwdPos,
                             CargoRegionEnum cargoRegion, double nay, double naz, int[] bcIndependentAft, 
                             int[] bcIndependentFwd, int[] bcLongitudinalAft, int[] bcLongitudinalFwd, int[] bcPointCLFwd)
        {
            bool bResult = false;
            StreamWriter outFile = null;

             // The target path is the data directory joined with the file name set in the
             // constructor.
             string path    = Path.Combine(GetDataDirectory(),  _dataFile);
            // The second argument false opens the file for overwrite, so the previous contents are
            // lost.
            outFile = new StreamWriter(path, false);

            // bResult becomes true once the file is open, even when WriteXMLString returns an
            // empty string because an array was too short.
            if (outFile != null)
            {
                bResult = true;
                string data = WriteXMLString(aftPos, fwdPos, cargoRegion, nay, naz,
                                             bcIndependentAft, bcIndependentFwd, bcLongitudinalAft, bcLongitudinalFwd, bcPointCLFwd);

                // Splitting on '\n' and calling WriteLine on each piece turns the line breaks into
                // the writer's newline. The trailing '\n' yields a final empty piece, so "a\nb\n"
                // becomes "a", "b" and "" and three lines are written.
                string[] sData = data.Split('\n');

                if (sData != null)
                {
                    foreach (string dataString in sData)
                    {
                        outFile.WriteLine(dataString);
                    }
                }

                // Close flushes the buffered text to disk; an exception before this point leaves
                // the writer open.
                outFile.Close();
            }

            return bResult;
        }

//--------------------------------------------------------------------
//  Get fe-model extent
//--------------------------------------------------------------------
public bool GetFEModelExtent(ref double xAft, ref double xFwd)
{
        // Returns true only when the read succeeds and both positions are non-empty; otherwise
        // xAft and xFwd keep the caller's values.
        bool bResult = false;

        // Read in existing data
        string strAftPos = "";
        string strFwdPos = "";

        // Read in existing data
        string strYAft = "";
        string strZAft = "";
        string strYFwd = "";
        string strZFwd = "";

        // The rest
        CargoRegionEnum cargoRegion = CargoRegionEnum.MidshipCargoArea;
        double neutralAxisY = 0.0;
        double neutralAxisZ = 0.0;
        int[] bcIndependentAft = new int[6];
        int[] bcIndependentFwd = new int[6];
        int[] bcLongitudinalAft = new int[6];
        int[] bcLongitudinalFwd = new int[6];
        int[] bcPointCLFwd = new int[6];

        // ReadXML fills every argument, but only the aft and forward position strings are used
        // here.
        bool bReadSuccess = ReadXML(ref strAftPos, ref strFwdPos, ref cargoRegion, ref neutralAxisY, ref neutralAxisZ, 
                                   bcIndependentAft, bcIndependentFwd, bcLongitudinalAft, bcLongitudinalFwd, bcPointCLFwd,
                                   ref strYAft, ref strZAft, ref strYFwd, ref strZFwd);

        if (bReadSuccess)
        {
            if (strAftPos != "" && strFwdPos != "")
            {
                bResult = true;

                // FrameNoTom turns each stored position string into the double handed back to the
                // caller.
                xAft = FrameNoTom(strAftPos);
                xFwd = FrameNoTom(strFwdPos);
            }
        }

        return bResult;
}

//--------------------------------------------------------------------
//  Get CargoRegion
//--------------------------------------------------------------------
public bool GetCargoRegion(ref CargoRegionEnum cargoRegion)
{
        // The region is read straight into the caller's variable by ReadXML; the result only
        // reports whether the read succeeded.
        bool bResult = false;

        string strAftPos = "";
        string strFwdPos = "";
        double neutralAxisY = 0.0;
        double neutralAxisZ = 0.0;

        // Read in existing data
        string strYAft = "";
        string strZAft = "";
        string strYFwd = "";
        string strZFwd = "";

        int[] bcIndependentAft = new int[6];
        int[] bcIndependentFwd = new int[6];
        int[] bcLongitudinalAft = new int[6];
        int[] bcLongitudinalFwd = new int[6];
        int[] bcPointCLFwd = new int[6];

        bool bReadSuccess = ReadXML(ref strAftPos, ref strFwdPos, ref cargoRegion, ref neutralAxisY, ref neutralAxisZ, 
                                   bcIndependentAft, bcIndependentFwd, bcLongitudinalAft, bcLongitudinalFwd, bcPointCLFwd,
                                   ref strYAft, ref strZAft, ref strYFwd, ref strZFwd);

        if (bReadSuccess)
        {
            bResult = true;
        }

        return bResult;
}

public void CalculateNeutralAxis(double x, ref double nay, ref double naz)
{
    // The neutral axis at x is taken from the cross section, with the lazily created
    // corrosion-addition helper and the flag true.
    crossSecCmd.GetCrossSectionNeutralAxis(x, corrAddCmd, true, ref nay, ref naz);
    // Rounded to three decimals with midpoints away from zero, so 0.0625 becomes 0.063 rather than
    // 0.062, the result banker's rounding would give.
    nay = Math.Round(nay, 3, MidpointRounding.AwayFromZero);
    naz = Math.Round(naz, 3, MidpointRounding.AwayFromZero);
}

//--------------------------------------------------------------------
//  Cutres input file
//  cutresFileName is the dat-file
//---------------------------------------------------------------------*/
public override void CreateCutresInputFile(string cutresFileName,
                                           string sinFileDirectory,
                                           string sinFileName, 
                                           int    segmentsInHold)
{
    string strAftPos = "";
    string strFwdPos = "";

    // Read in existing data
    string strYAft = "";
    string strZAft = "";
    string strYFwd = "";
    string strZFwd = "";

    // The rest
    CargoRegionEnum cargoRegion = CargoRegionEnum.MidshipCargoArea;
    double neutralAxisY = 0.0;
    double neutralAxisZ = 0.0;
    int[] bcIndependentAft = new int[6];
    int[] bcIndependentFwd = new int[6];
    int[] bcLongitudinalAft = new int[6];
    int[] bcLongitudinalFwd = new int[6];
    int[] bcPointCLFwd = new int[6];
    // One less than the number of segments in a hold is passed on, so a value of 4 becomes 3.
    int segments = segmentsInHold - 1;

    // No input file is produced if the stored boundary-condition data cannot be read.
    if (!ReadXML(ref strAftPos, ref strFwdPos, ref cargoRegion, ref neutralAxisY, ref neutralAxisZ, 
                                 bcIndependentAft, bcIndependentFwd, bcLongitudinalAft, bcLongitudinalFwd, bcPointCLFwd,
                                 ref strYAft, ref strZAft, ref strYFwd, ref strZFwd))
     {
        return;
     }

    double startFrame = FrameNoTom(strAftPos); 
    double endFrame   = FrameNoTom(strFwdPos); 

    // Also stops when the forward end does not lie at least 1e-6 beyond the aft end, which covers
    // equal or reversed positions.
    if ((endFrame - startFrame) < 0.000001)
    {
        return;
    }

    //  Get main transverse positions
    List<double> mainTransverseBulkheadPositions = new List<double>();
    // Collects into the list the main transverse bulkhead positions between the two ends of the
    // model extent.
    compCmd.GetMainTransverseBulkheadPositions(startFrame, endFrame, mainTransverseBulkheadPositions);
  
    // The base overload receives the numeric extent, the reduced segment count and the bulkhead
    // list in place of the position strings read from the file.
    base.CreateCutresInputFile(cutresFileName, sinFileDirectory, sinFileName,  
                          startFrame,  endFrame, segments, mainTransverseBulkheadPositions, 
                          4.0);
}

} // End Class GALRETOFEMCommands_BoundaryConditions

} // End namespace GALDALOR.ShipRules.GALRETO
