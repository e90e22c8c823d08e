/*
 * Provides a shared base for finite-element command classes that read and write an XML model
 * through GRAPI, converting between the XML model's units and origin and the units used by rule
 * calculations. A command is built around a CsisShip, and a follow-on command copies documents,
 * units, offsets, hull model, directories and shared UI objects from an existing one through
 * Initialize. Loading a model reads the units declared in its Admin section so later conversions
 * use them, while SetXMLUnits and SetXMLRuleCategory write that section back. Log helpers either
 * append to a file or buffer lines until LogFileSaveContent, and static helpers handle zones,
 * polygons, frame positions and paths.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.IO;
using System.Xml;

using GRAPI;

using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// Abstract, so it is used only through derived command classes; none of its members is
    /// abstract, and the virtual GetVesselData is the hook that derived classes can override.
    /// </summary>
    public abstract class FEMCommands_Parent
    {
        /// <summary>
        /// The root is the first GRAPI3 element of the document; the save, unit-writing and
        /// rule-writing methods do nothing unless both document and root are set.
        /// </summary>
        protected GRAPI2 _GRAPIDoc;
        protected GRAPIType _GRAPIRoot;

        /// <summary>
        /// Offsets for x, y and z at indices 0 to 2. The conversions below add them after an XML
        /// length has been converted to rule units, so as used here they are in rule length units.
        /// A new array is all zeros, so XML and global coordinates then differ only by unit.
        /// </summary>
        protected double[] _xmlTransformation;

        protected CsisShip _csisShip;
        protected string _vesselID;
        /// <summary>
        /// Taken from _csisShip.CompAndLoads.DataSet in the constructor and in SetCSISShip; setting
        /// a null ship leaves the previous dataset reference here.
        /// </summary>
        protected CompAndLoadsDS _csisCompAndLoadsDS;

        /// <summary>
        /// Built lazily by ShipHM and shared by reference with commands initialised from this one.
        /// </summary>
        protected Ship _shipHM;

        /// <summary>
        /// When true, the header, text, number and new-line log helpers add lines to _logContent
        /// instead of writing them; those lines reach the file only through LogFileSaveContent.
        /// </summary>
        protected bool _logAccumulateInMemory; 

        protected LengthUnit _xmlLengthUnit;     // XML   Length units LengthUnit    (mm,m,ft)
        protected LengthUnit _ruleLengthUnit;    // RULES Length units LengthUnit    (mm,m)
        protected MassUnit _ruleMassUnit;        // RULES Mass units   MassUnit      [kg | t | long ton | short ton | lbm ]
        protected ForceUnit _xmlForceUnit;       // XML   Force units  ForceUnit     (N,kN,MN)
        protected ForceUnit _ruleForceUnit;      // RULES Force units  ForceUnit     (N,kN)
        protected AngleUnit _xmlAngleUnit;       // XML   Angle units  AngleUnit     (degree,radians)
        protected AngleUnit _ruleAngleUnit;      // RULES Angle units  AngleUnit     (degree,radians)
        protected TimeUnit _xmlTimeUnit;         // XML   Time units   TimeUnit      (s,min,hr)
        protected TimeUnit _ruleTimeUnit;        // RULES Time units   TimeUnit      (s,min,hr)

        /// <summary>
        /// Created empty in the constructor and not among the values Initialize copies from another
        /// command.
        /// </summary>
        protected INSHIPGEN_dummy _vessel;

        protected CrossSectionComponent _crossSectionComponent;
        protected ProgressBar _progressBar;

        protected const String GenieName = "GeniE";
        protected const String MinimumGenieVersionForRuleloadsHglaAdj = "8.12.0";

        /// <summary>
        /// Log and data locations start empty; file logging writes only when _logDirectory exists
        /// and _logFile names the file inside it.
        /// </summary>
        protected string _logDirectory = "";
        protected string _logFile = "";
        /// <summary>
        /// Buffer for in-memory logging; LogFileSaveContent writes it out and then clears it.
        /// </summary>
        protected List<string> _logContent = new List<string>();

        protected string _dataDirectory = "";
        protected string _dataFile = "";

        /// <summary>
        /// csisShip must not be null, since its CompAndLoads dataset is read at once. The GRAPI
        /// document and root stay null until a load, SetGRAPIDoc/SetGRAPIRoot or Initialize
        /// supplies them.
        /// </summary>
        protected FEMCommands_Parent(CsisShip csisShip)
        {
            _GRAPIDoc = null;
            _GRAPIRoot = null;

            _xmlTransformation = new double[3];

            _csisShip = csisShip;
            _csisCompAndLoadsDS = csisShip.CompAndLoads.DataSet;

            _shipHM = null;

            _vessel = new INSHIPGEN_dummy();

            //----------------------------
            // xml-model default units 
            //----------------------------
            _xmlLengthUnit = LengthUnit.m;
            _xmlForceUnit = ForceUnit.N;
            _xmlAngleUnit = AngleUnit.deg;
            _xmlTimeUnit = TimeUnit.s;

            //-----------------------------------------
            // Rules calculations default units
            //------------------------------------------
            _ruleLengthUnit = LengthUnit.m;
            _ruleMassUnit = MassUnit.t;
            // With these defaults forceXMLtoRULE turns 5000 N into 5 kN, while lengths pass
            // through unchanged because both sides use metres.
            _ruleForceUnit = ForceUnit.kN;
            _ruleAngleUnit = AngleUnit.deg;
            _ruleTimeUnit = TimeUnit.s;

            _crossSectionComponent = null;

            _progressBar = null;
        }


        /// <summary>
        /// Creates the hull model on first access in a fixed order: CsisShip is assigned, then Init
        /// runs, then the partial-analysis flag is set. Later reads return the same instance,
        /// including one inherited through Initialize. Rule-type properties such as
        /// ClassNotationContainerCarrier, GrabLoadingIBxNotation and the fallback branches of
        /// IsTanker and IsBulkCarrier go through this getter, so reading them can trigger the
        /// build.
        /// </summary>
        public Ship ShipHM
        {
            get
            {
                if (_shipHM == null)
                {
                    _shipHM = new Ship();
                    _shipHM.CsisShip = _csisShip;
                    _shipHM.Init();
                    _shipHM.Calculations.IsPartialShipStructuralAnalysis = true;
                }

                return _shipHM;
            }
        }




        /// <summary>
        /// Copies the state a follow-on command needs from an existing command; a null argument
        /// leaves this command unchanged. Only the XML units are copied, so rule units keep this
        /// command's own values, and the log file name and in-memory logging flag are not copied
        /// either. Ship, vessel ID, XML units, offsets and directories are in place before
        /// GetVesselData runs, so an override sees them.
        /// </summary>
        public void Initialize(FEMCommands_Parent command)
        {
            if (command == null)
                return;

            // Initialize from parent
            SetGRAPIDoc(command.GetGRAPIDoc());
            SetGRAPIRoot(command.GetGRAPIRoot());

            SetXMLLengthUnit(command.GetXMLLengthUnit());
            SetXMLForceUnit(command.GetXMLForceUnit());
            SetXMLAngleUnit(command.GetXMLAngleUnit());
            SetXMLTimeUnit(command.GetXMLTimeUnit());

            // The offsets come out through the ref getter into locals because each command owns
            // its own array; later changes to one command's offsets do not affect the other.
            double tx=0; double ty=0; double tz=0;
            command.GetXMLTransformation(ref tx,ref ty,ref tz);
            SetXMLTransformation(tx,ty,tz);

            SetCSISShip(command.GetCSISShip());
            SetVesselID(command.GetVesselID());
            // Assigned directly instead of through ShipHM, so a source command that never built
            // its hull model passes null here and this command builds its own on first use.
            _shipHM = command._shipHM;

            SetLogDirectory(command.GetLogDirectory());
            SetDataDirectory(command.GetDataDirectory());

            GetVesselData();

            // The cross-section component and progress bar are assigned only after GetVesselData,
            // so an override that reads CrossSectionComponent gets this command's own, possibly
            // newly built, component, which is then replaced by the shared one.
            _crossSectionComponent = command._crossSectionComponent;
            _progressBar = command._progressBar;
        }


        /// <summary>
        /// Builds the component from _csisShip on first read and loads its extents; the setter can
        /// share an existing instance, or set null so the next read builds a fresh one.
        /// </summary>
        public CrossSectionComponent CrossSectionComponent
        {
            get
            {
                if (_crossSectionComponent == null)
                {
                    _crossSectionComponent = new CrossSectionComponent();
                    _crossSectionComponent.Ship = _csisShip;
                    _crossSectionComponent.LoadCrossectionExtents();
                }
                return _crossSectionComponent;
            }
            set
            {
                _crossSectionComponent = value;
            }
        }

        public ProgressBar ProgressBar
        {
            get
            {
                return _progressBar;
            }
            set
            {
                _progressBar = value;
            }
        }

        /// <summary>
        /// The three progress helpers do nothing when no progress bar is attached, so commands can
        /// call them whether or not a bar was set.
        /// </summary>
        protected void SetProgressBarMaximum(int maximum)
        {
            if (_progressBar != null)
            {
                _progressBar.Maximum = maximum;
            }
        }

        protected void IncrementProgressBar()
        {
            if (_progressBar != null)
            {
                _progressBar.Increment(1);
                // TabIndex is advanced by one alongside the bar, held to at most int.MaxValue - 1.
                _progressBar.TabIndex = Math.Min(_progressBar.TabIndex + 1, int.MaxValue - 1);

            }
        }

        protected void ResetProgressBar()
        {
            if (_progressBar != null)
            {
                _progressBar.Value = 0;
            }
        }

        /// <summary>
        /// Write-only switch; set it before logging starts, because lines already written to the
        /// file are not pulled back into memory, and lines buffered while it was on stay buffered
        /// until LogFileSaveContent.
        /// </summary>
        public bool AccumulateLogContentInMemory
        {
            set
            {
                _logAccumulateInMemory = value;
            }
        }

        /// <summary>
        /// Empty in this class; Initialize calls it after ship, units, offsets and directories have
        /// been copied from the source command, so an override runs with those values set.
        /// </summary>
        public virtual void GetVesselData()
        {
        }

        #region public_interface

        // ------- GRAPI doc --------
        public void SetGRAPIDoc(GRAPI.GRAPI2 grapiDoc)
        {
            _GRAPIDoc = grapiDoc;
        }

        public GRAPI.GRAPI2 GetGRAPIDoc()
        {
            return _GRAPIDoc;
        }

        public void SetGRAPIRoot(GRAPI.GRAPIType GRAPIRoot)
        {
            _GRAPIRoot = GRAPIRoot;
        }

        public GRAPI.GRAPIType GetGRAPIRoot()
        {
            return _GRAPIRoot;
        }

        // -------------- Csis ------------
        public void SetCSISShip( CsisShip shipXML )
        {
            // Keeps _csisCompAndLoadsDS in step with the ship; the rule-type properties below read
            // _csisShip.ShipData without a null check, so they require a non-null ship.
            _csisShip = shipXML;
            if ( _csisShip != null )
            {
                _csisCompAndLoadsDS = _csisShip.CompAndLoads.DataSet;
            }
        }

        public CsisShip GetCSISShip()
        {
            return _csisShip;
        }


        // ------- Set VesselID --------
        public void SetVesselID(string ID)
        {
            _vesselID = ID;
        }

        // ------- Get VesselID --------
        public string GetVesselID()
        {
            return _vesselID;
        }

        // -------------------------
        // FEMcommand XML transformation (xml model length units)
        // [0] : xMinGlobal
        // [1] : yMinGlobal
        // [2] : zMinGlobal
        // This is equivalent to [basic_origo_x_offset, basic_origo_y_offset, basic_origo_z_offset] before XML tranformation process
        // 		basic_origo_x_offset = [cfg_aft_perpendicular]
        // 		basic_origo_y_offset = [cfg_starboard]
        // 		basic_origo_z_offset = [cfg_baseline]
        // -------------------------
        public void SetXMLTransformation(double dx, double dy, double dz)
        {
            // Callers must give these in the rule length unit, since they are added after
            // conversion: with XML mm, rule m and dx = 5, an XML x of 12000 becomes global 17.
            _xmlTransformation[0] = dx;
            _xmlTransformation[1] = dy;
            _xmlTransformation[2] = dz;
        }

        public void GetXMLTransformation(ref double dx, ref double dy, ref double dz)
        {
            dx = _xmlTransformation[0];
            dy = _xmlTransformation[1];
            dz = _xmlTransformation[2];
        }


        // ------- XML file units --------
        public void SetXMLLengthUnit(LengthUnit unit)
        {
            _xmlLengthUnit = unit;
        }

        public LengthUnit GetXMLLengthUnit()
        {
            return _xmlLengthUnit;
        }

        // ------- Rules length unit --------
        public void SetRULELengthUnit(LengthUnit unit)
        {
            _ruleLengthUnit = unit;          
        }

        public LengthUnit GetRULELengthUnit()
        {
            return _ruleLengthUnit;
        }

        // ------- Rules Mass unit --------
        public void SetRULEMassUnit(MassUnit unit)
        {
            _ruleMassUnit = unit;
        }

        public MassUnit GetRULEMassUnit()
        {
            return _ruleMassUnit;
        }

        // ------- XML Force unit --------
        public void SetXMLForceUnit(ForceUnit unit)
        {
            _xmlForceUnit = unit;
        }

        public ForceUnit GetXMLForceUnit()
        {
            return _xmlForceUnit;
        }

        // ------- Rules Force unit --------
        public void SetRULEForceUnit(ForceUnit unit)
        {
            _ruleForceUnit = unit;
        }

        public ForceUnit GetRULEForceUnit()
        {
            return _ruleForceUnit;
        }

        // ------- XML Angle units --------
        // degree or radians
        public void SetXMLAngleUnit(AngleUnit unit)
        {
            _xmlAngleUnit = unit;
        }

        public AngleUnit GetXMLAngleUnit()
        {
            return _xmlAngleUnit;
        }

        // ------- Rule Angle units --------
        // degree or radians
        public void SetRULEAngleUnit(AngleUnit unit)
        {
            _ruleAngleUnit = unit;
        }

        public AngleUnit GetRULEAngleUnit()
        {
            return _ruleAngleUnit;
        }

        // ------- XML time units --------
        // 's' or 'min' or 'hr'
        public void SetXMLTimeUnit(TimeUnit unit)
        {
            _xmlTimeUnit = unit;
        }

        public TimeUnit GetXMLTimeUnit()
        {
            return _xmlTimeUnit;
        }

        // ------- Rule time units --------
        // 's' or 'min' or 'hr'
        public void SetRULETimeUnit(TimeUnit unit)
        {
            _ruleTimeUnit = unit;
        }

        public TimeUnit GetRULETimeUnit()
        {
            return _ruleTimeUnit;
        }

        public void SetLogDirectory(string directory)
        {
            _logDirectory = directory;
        }

        public void SetLogFile(string filename)
        {
            _logFile = filename;
        }

        public string GetLogDirectory()
        {
            return _logDirectory;
        }

        // ------- Data directory --------
        public void SetDataDirectory(string directory)
        {
            _dataDirectory = directory;
        }

        public string GetDataDirectory()
        {
            return _dataDirectory;
        }

        // ------- FrameToM --------
        public double FrameNoTom(string frameNo)
        {
            // Null or empty frame text gives 0. Anything from a dot or comma after the first
            // character is cut before lookup, so '#170.5' is looked up as '#170'. The frame table
            // returns millimetres, divided by 1000 here for metres; without a CsisShip the result
            // is 0 as well.
            if (string.IsNullOrEmpty(frameNo))
            {
                return 0.0;
            }

            double frame_mm = 0;
            if (_csisShip != null)
            {
                int dot = frameNo.IndexOf('.');
                if (dot > 0)
                    frameNo = frameNo.Substring(0, dot);
                int comma = frameNo.IndexOf(',');
                if (comma > 0)
                    frameNo = frameNo.Substring(0, comma);

                frame_mm = csisFrameTableDSF.FrameNoToMM(_csisShip.FrameTable.CFrametable, frameNo);
            }

            return frame_mm/1000;
        }

        // ------- MToFrame -------- 
        public string mToFrameNo(double x)
        {
            string frameNo = "";
            if (_csisShip != null)
            {
                // The position in metres is scaled to millimetres for the frame-table lookup; with
                // no CsisShip an empty string is returned.
                frameNo = csisFrameTableDSF.MMToFrameNo(_csisShip.FrameTable.CFrametable, _csisShip.FrameTable.CFrametable.GetCFrameSectionRows(), x * 1000.0);
                // Remove decimal parts of decimal frames
                // to allow transformation from 'frame' to 'm' and back from 'm' to 'frame' without loss of information (e.g. "169.99...999" -> "170")
                int dot = frameNo.IndexOf(".");
                if (dot > 0)
                    frameNo = frameNo.Remove(dot);
                // Also cuts at the culture decimal separator, covering text formatted with a
                // comma; when that separator is '.', the previous cut has already removed it and
                // this finds nothing.
                int comma = frameNo.IndexOf(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                if (comma > 0)
                    frameNo = frameNo.Remove(comma);
            }
            return frameNo;
        }

        protected int GetFrameNoAtPosition(double xPos)
        {
            // Turns the frame text back into an integer: after a leading '#', digits are
            // collected, a '-' is accepted only as the first collected character, and any other
            // character ends the scan. '#199' gives 199, '#-3' gives -3 and '#12-4' gives 12. Text
            // without a leading '#', a lone '#', or a result that does not parse such as '#-'
            // gives 0.
            int frameNo = 0;
            // Get frames at positions
            string strFrame = this.mToFrameNo(xPos); // ("#199.0")

            if ((strFrame.Length > 1) && (strFrame.IndexOf("#") == 0))
            {
                // Parse string to find decimal number
                bool bDone = false;
                string str = "";
                for (int i = 1; (i < strFrame.Length) && (!bDone); ++i)
                {
                    if (((strFrame[i] >= '0') && (strFrame[i] <= '9')) || (strFrame[i] == '-'))
                    {
                        if (strFrame[i] == '-')
                        {
                            if (str.Length == 0)
                            {
                                str += strFrame[i];
                            }
                            else
                            {
                                bDone = true;
                            }
                        }
                        else
                        {
                            str += strFrame[i];
                        }
                    }
                    else
                    {
                        bDone = true;
                    }
                }

                if (str.Length > 0)
                {
                    int.TryParse(str, out frameNo);
                }
            }
            return frameNo;
        }

        // ------- Delete Log -------- 
        protected void LogFileFlush()
        {
            // delete existing log file - log file
            if (Directory.Exists(_logDirectory))
            {
                // Opening with append set to false truncates the log file to zero length, so
                // following writes start a fresh log; nothing happens when the log directory does
                // not exist, and buffered _logContent is left as it is.
                StreamWriter writer = new StreamWriter(Path.Combine(_logDirectory, _logFile), false);
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }

        // ------- Log Header-1 -------- 
        protected void LogFileHeader1( string header, int newLines = 1)
        {
            // Each log helper builds its lines first and then routes them in one step: into
            // _logContent when in-memory logging is on, otherwise to the file through
            // LogFileLines. Here the header sits between two dashed rules and is followed by
            // newLines empty lines; zero or a negative count adds none.
            List<string> lines = new List<string>();
            lines.Add("----------------------------------------------------");
            lines.Add(header);
            lines.Add("----------------------------------------------------");
            for (int i = 0; i < newLines; i++)
            {
                lines.Add("");
            }
            if (_logAccumulateInMemory)
            {
                _logContent.AddRange(lines);
            }
            else
            {
                LogFileLines(lines);
            }
        }


        // ------- Log Header-2 -------- 
        public void LogFileHeader2(string header, int newLines = 1)
        {
            List<string> lines = new List<string>();
            // One-line header with the text between short dash runs, for example '------ Loads
            // ------'.
            lines.Add("------ " + header + " ------");
            for (int i = 0; i < newLines; i++)
            {
                lines.Add("");
            }
            if (_logAccumulateInMemory)
            {
                _logContent.AddRange(lines);
            }
            else
            {
                LogFileLines(lines);
            }
        }

        // ------- Log New Lines -------- 
        public void LogFileNewLine( int newLines = 1)
        {
            // Zero or a negative count produces no lines; in file mode LogFileLines then returns
            // without opening the file.
            List<string> lines = new List<string>();
            for (int i = 0; i < newLines; i++)
            {
                lines.Add("");
            }
            if (_logAccumulateInMemory)
            {
                _logContent.AddRange(lines);
            }
            else
            {
                LogFileLines(lines);
            }
        }


        // ------- Log Text -------- 
        public void LogFileText(string description, string textValue, string units = "", int newLines = 0)
        {
            List<string> lines = new List<string>();
            // Units follow after a space even when empty, so a call without units leaves a
            // trailing space on the line.
            lines.Add(description + ": " + textValue + " " + units);
            for (int i = 0; i < newLines; i++)
            {
                lines.Add("");
            }
            if (_logAccumulateInMemory)
            {
                _logContent.AddRange(lines);
            }
            else
            {
                LogFileLines(lines);
            }
        }

        protected void LogFileText(string text, int newLines = 0)
        {
            List<string> lines = new List<string>();
            char[] separators = { '\n' };
            // Text is split on line feeds only, so a carriage return before each line feed stays
            // at the end of its line; text must not be null.
            lines.AddRange(text.Split(separators));
            for (int i = 0; i < newLines; i++)
            {
                lines.Add("");
            }
            if (_logAccumulateInMemory)
            {
                _logContent.AddRange(lines);
            }
            else
            {
                LogFileLines(lines);
            }
        }

        // ------- Log Double -------- 
        public void LogFileDouble(string description, double doubleValue, string units, int precision = 3, int newLines = 0)
        {
            List<string> lines = new List<string>();
            // Builds a fixed-point format with a two-digit precision: 3 gives 'F03' and 12 gives
            // 'F12', each meaning that many decimals. 1.23456 with precision 3 is written as
            // '1.235', with the current culture's decimal separator.
            string format = "F";
            if (precision < 10)
                format += "0";
            format += precision.ToString();
            lines.Add(description + ": " + doubleValue.ToString(format) + " " + units);
            for (int i = 0; i < newLines; i++)
            {
                lines.Add("");
            }
            if (_logAccumulateInMemory)
            {
                _logContent.AddRange(lines);
            }
            else
            {
                LogFileLines(lines);
            }
        }

        // ------- Log Int -------- 
        protected void LogFileInt(string description, int intValue, string units, int newLines)
        {
            List<string> lines = new List<string>();
            // Unlike the other value helpers, newLines has no default here, so every call must
            // give it.
            lines.Add(description + ": " + intValue.ToString() + " " + units);
            for (int i = 0; i < newLines; i++)
            {
                lines.Add("");
            }
            if (_logAccumulateInMemory)
            {
                _logContent.AddRange(lines);
            }
            else
            {
                LogFileLines(lines);
            }
        }


        protected void LogFileLines(List<string> lines)
        {
            // Appends each line to the log file, opening and closing it on every call; null or
            // empty lists return early. Nothing is written when the log directory does not exist,
            // and any exception during the write is discarded, so a failed write loses those lines
            // without notice.
            if (lines == null)
                return;
            if (lines.Count <= 0)
                return;
            try
            {
                if (Directory.Exists(_logDirectory))
                {
                    StreamWriter writer = new StreamWriter(Path.Combine(_logDirectory, _logFile), true);
                    if (writer != null)
                    {
                        foreach (string line in lines)
                        {
                            writer.WriteLine(line);
                        }
                        writer.Close();
                    }
                }
            }
            catch { }
        }

        protected void LogFileSaveContent()
        {
            // Writes the whole buffer in one append and then clears it, so a second call does not
            // repeat lines; when the log directory does not exist the buffer is still cleared and
            // its lines are gone.
            if (_logContent == null)
                return;
            if (_logContent.Count <= 0)
                return;
            LogFileLines(_logContent);
            _logContent.Clear();
        }

        public int LogFileCountStringOccurrences(string str)
        {
            // Counts non-overlapping matches in the whole log file: after each hit the search
            // resumes just past it, so 'aa' in 'aaaa' counts 2. An empty search text, an absent
            // directory or an absent file gives 0.
            if (str.Length <= 0)
            {
                return 0;
            }
            int occurrences = 0;
            if (Directory.Exists(_logDirectory))
            {
                string fullFileName = Path.Combine(_logDirectory, _logFile);
                if (File.Exists(fullFileName))
                {
                    StreamReader reader = new StreamReader(fullFileName);
                    if (reader != null)
                    {
                        string content = reader.ReadToEnd();
                        for (int pos=0, iterations = 0; content.IndexOf(str,pos)>=0 && iterations < 10000; pos = content.IndexOf(str,pos) + str.Length)
                        {
                            occurrences++;
                        }
                        reader.Close();
                    }
                }
            }
            return occurrences;
        }

        public bool DataFileExist()
        {
            // Checks the data directory combined with _dataFile; GetDataDirectory supplies the
            // directory part.
            return File.Exists(Path.Combine(GetDataDirectory(),_dataFile));
        }

        #endregion


        // FEMcommand XML transformation
        // [0] : xMinGlobal
        // [1] : yMinGlobal
        // [2] : zMinGlobal
        // This is equivalent to [basic_origo_x_offset, basic_origo_y_offset, basic_origo_z_offset] before XML tranformation process
        // 		basic_origo_x_offset = [cfg_aft_perpendicular]
        // 		basic_origo_y_offset = [cfg_starboard]
        // 		basic_origo_z_offset = [cfg_baseline]

        protected double xXMLtoGLOBAL(double xmlx) // nauticus local in meter
        {
            // Converts the XML length to rule units first and then adds the offset, so the offset
            // counts in rule units: with XML mm, rule m and offset 5, 12000 becomes 17. The y and
            // z versions follow the same pattern with offsets 1 and 2.
            return this.lengthXMLtoRULE( xmlx ) + _xmlTransformation[0];
        }

        protected double yXMLtoGLOBAL(double xmly) // nauticus local in meter
        {
            return this.lengthXMLtoRULE( xmly ) + _xmlTransformation[1];
        }

        protected double zXMLtoGLOBAL(double xmlz) // nauticus local in meter
        {
            return this.lengthXMLtoRULE( xmlz ) + _xmlTransformation[2];
        }

        // FEMcommand XML transformation
        // [0] : xMinGlobal
        // [1] : yMinGlobal
        // [2] : zMinGlobal
        // This is equivalent to [basic_origo_x_offset, basic_origo_y_offset, basic_origo_z_offset] before XML tranformation process
        // 		basic_origo_x_offset = [cfg_aft_perpendicular]
        // 		basic_origo_y_offset = [cfg_starboard]
        // 		basic_origo_z_offset = [cfg_baseline]

        protected internal double xGLOBALtoXML(double globalx) 
        {
            // Inverse of xXMLtoGLOBAL apart from rounding: the offset is subtracted in rule units
            // before converting, so 17 with offset 5 gives 12000 mm again, then lengthRULEtoXML
            // snaps and rounds it.
            return this.lengthRULEtoXML( globalx - _xmlTransformation[0]);
        }

        protected internal double yGLOBALtoXML(double globaly)  
        {
            return this.lengthRULEtoXML( globaly - _xmlTransformation[1]);
        }

        protected internal double zGLOBALtoXML(double globalz)  
        {
            return this.lengthRULEtoXML( globalz - _xmlTransformation[2]);
        }

        protected internal double XGlobalToXmlInMeter(double xGlobalNauticusHullValue)
        {
            // Like xGLOBALtoXML but the result is always in metres whatever the XML length unit,
            // and it is neither snapped to zero nor rounded; with rule unit mm, global 17000 and
            // offset 5000 it gives 12.
            return UnitConverter.ConvertLength(xGlobalNauticusHullValue - _xmlTransformation[0], _ruleLengthUnit, LengthUnit.m);
        }


        protected internal double YGlobalToXmlInMeter(double yGlobalNauticusHullValue)
        {
            return UnitConverter.ConvertLength(yGlobalNauticusHullValue - _xmlTransformation[1], _ruleLengthUnit, LengthUnit.m);
        }

        protected internal double ZGlobalToXmlInMeter(double zGlobalNauticusHullValue)
        {
            return UnitConverter.ConvertLength(zGlobalNauticusHullValue - _xmlTransformation[2], _ruleLengthUnit, LengthUnit.m);
        }
        protected internal double lengthXMLtoRULE(double xmlLength)
        {
            // No rounding in this direction, so values reach rule calculations at full precision.
            return UnitConverter.ConvertLength(xmlLength, _xmlLengthUnit, _ruleLengthUnit);
        }

        protected internal double lengthRULEtoXML(double ruleLength)
        {
            // Magnitudes below 1e-7 become exactly 0, then the value is rounded to five decimals
            // with halves going away from zero: 3.1415926 becomes 3.14159 and 5e-8 becomes 0. The
            // force, angle, acceleration and moment conversions to XML use the same
            // snap-and-round.
            double xmlLength = UnitConverter.ConvertLength(ruleLength, _ruleLengthUnit, _xmlLengthUnit);
            if (Math.Abs(xmlLength) < 1.0e-7) xmlLength = 0; 
            return Math.Round(xmlLength, 5, MidpointRounding.AwayFromZero);
        }

        protected internal void roundVectortoXML(ref Vector vector, double eps, int numDigits) 
        {
            // Changes the vector's own components: each one below eps in magnitude becomes 0, then
            // all are rounded to numDigits, so with eps 1e-7 and 2 digits, (1e-9, 0.125, -3.456)
            // becomes (0, 0.13, -3.46).
            vector.x = Math.Abs(vector.x) < eps ? 0.0 : vector.x;
            vector.y = Math.Abs(vector.y) < eps ? 0.0 : vector.y;
            vector.z = Math.Abs(vector.z) < eps ? 0.0 : vector.z;
            vector.x = Math.Round(vector.x, numDigits, MidpointRounding.AwayFromZero);
            vector.y = Math.Round(vector.y, numDigits, MidpointRounding.AwayFromZero);
            vector.z = Math.Round(vector.z, numDigits, MidpointRounding.AwayFromZero);
        }

        protected internal double normalVectortoXML(double xyz) 
        {
            // Snaps and rounds one component to five decimals with no unit conversion, as used for
            // normal-vector components.
            double val = xyz;
            if (Math.Abs(val) < 1.0e-7) val = 0; 
            return Math.Round(val, 5, MidpointRounding.AwayFromZero);
        }

        protected double massXMLtoRULE(double xmlMass)
        {
            // The XML side has no mass unit of its own; its mass follows from the force, time and
            // length units, and the result is in _ruleMassUnit. With the defaults N, s, m and rule
            // t, an XML mass of 1000 becomes 1.
            return UnitConverter.ConvertMass(xmlMass, _xmlForceUnit, _xmlTimeUnit, _xmlLengthUnit, _ruleMassUnit);
        }

        protected double massRULEtoXML(double ruleMass)
        {
            // No snapping or rounding in this direction, unlike lengths and forces.
            return UnitConverter.ConvertMass(ruleMass, _ruleMassUnit, _xmlForceUnit, _xmlTimeUnit, _xmlLengthUnit);
        }

        protected double forceXMLtoRULE(double xmlForce)
        {
            return UnitConverter.ConvertForce(xmlForce, _xmlForceUnit, _ruleForceUnit);
        }

        protected internal double forceRULEtoXML(double ruleForce)
        {
            double xmlForce = UnitConverter.ConvertForce(ruleForce, _ruleForceUnit, _xmlForceUnit);
            if (Math.Abs(xmlForce) < 1.0e-7) xmlForce = 0; 
            // Snapped and rounded like lengths; with rule kN and XML N, 1.2345678 kN becomes
            // 1234.5678 N.
            return Math.Round(xmlForce, 5, MidpointRounding.AwayFromZero);
        }

        protected double angleXMLtoRULE(double xmlAngle)
        {
            return UnitConverter.ConvertAngle(xmlAngle, _xmlAngleUnit, _ruleAngleUnit);
        }

        protected double angleRULEtoXML(double ruleAngle)
        {
            double xmlAngle = UnitConverter.ConvertAngle(ruleAngle, _ruleAngleUnit, _xmlAngleUnit);
            // Angles keep six decimals instead of five; with degrees on both sides only the snap
            // and rounding change the value.
            if (Math.Abs(xmlAngle) < 1.0e-7) xmlAngle = 0;
            return Math.Round(xmlAngle, 6, MidpointRounding.AwayFromZero);
        }

        protected double timeXMLtoRULE(double xmlTime)
        {
            return UnitConverter.ConvertTime(xmlTime, _xmlTimeUnit, _ruleTimeUnit);
        }

        protected double timeRULEtoXML(double ruleTime)
        {
            // Time values go back to XML without snapping or rounding.
            return UnitConverter.ConvertTime(ruleTime, _ruleTimeUnit, _xmlTimeUnit);
        }

        protected double accelerationXMLtoRULE(double xmlAcceleration)
        {
            // Acceleration is length per time squared, so both unit pairs take part; with XML mm,
            // rule m and equal time units, 9810 becomes 9.81.
            return UnitConverter.ConvertAcceleration(xmlAcceleration, _xmlLengthUnit, _xmlTimeUnit, _ruleLengthUnit, _ruleTimeUnit);
        }

        protected double accelerationRULEtoXML(double ruleAcceleration)
        {
            double xmlAcceleration = UnitConverter.ConvertAcceleration(ruleAcceleration, _ruleLengthUnit, _ruleTimeUnit, _xmlLengthUnit, _xmlTimeUnit);
            if (Math.Abs(xmlAcceleration) < 1.0e-7) xmlAcceleration = 0;
            return Math.Round(xmlAcceleration, 5, MidpointRounding.AwayFromZero);
        }

        protected double pressureXMLtoRULE(double xmlPressure)
        {
           // Pressure is force per area, built from the force and length units; neither direction
           // rounds.
           return UnitConverter.ConvertPressure( xmlPressure, _xmlLengthUnit, _xmlForceUnit, _ruleLengthUnit, _ruleForceUnit);
        }

        protected double pressureRULEtoXML(double rulePressure)
        {
            return UnitConverter.ConvertPressure(rulePressure, _ruleLengthUnit, _ruleForceUnit,_xmlLengthUnit, _xmlForceUnit);
        }

        protected double pressureFactorXMLtoRULE(double xmlPressureFactor)
        {
            return UnitConverter.ConvertPressureFactor(xmlPressureFactor, _xmlLengthUnit, _xmlForceUnit, _ruleLengthUnit, _ruleForceUnit);
        }

        protected double pressureFactorRULEtoXML(double rulePressureFactor)
        {
            return UnitConverter.ConvertPressureFactor(rulePressureFactor, _ruleLengthUnit, _ruleForceUnit, _xmlLengthUnit, _xmlForceUnit);
        }

        protected double volumeXMLtoRULE(double xmlVolume)
        {
            return UnitConverter.ConvertVolume(xmlVolume,_xmlLengthUnit,_ruleLengthUnit);
        }

        protected double volumeRULEtoXML(double ruleVolume)
        {
            // Rounding depends on size: below 10 keeps six decimals, below 1000 three, below
            // 100000 one, and larger values none. So 12345.678 becomes 12345.7 and 250000.4
            // becomes 250000; negative volumes fall into the first band, and there is no snap to
            // zero.
            double xmlVolume = UnitConverter.ConvertVolume(ruleVolume, _ruleLengthUnit, _xmlLengthUnit);
            if (xmlVolume < 10.0)
                return Math.Round(xmlVolume, 6, MidpointRounding.AwayFromZero);
            else if (xmlVolume < 1.0e3)
                return Math.Round(xmlVolume, 3, MidpointRounding.AwayFromZero);
            else if (xmlVolume < 1.0e5)
                return Math.Round(xmlVolume, 1, MidpointRounding.AwayFromZero);
            else
                return Math.Round(xmlVolume, 0, MidpointRounding.AwayFromZero);
        }


        protected double momentXMLtoRULE(double xmlMoment)
        {
            return UnitConverter.ConvertMoment(xmlMoment, _xmlLengthUnit, _xmlForceUnit, _ruleLengthUnit, _ruleForceUnit);
        }

        protected internal double momentRULEtoXML(double ruleMoment)
        {
            // Moment is force times length, converted with both units, then snapped and rounded to
            // five decimals.
            double xmlMoment = UnitConverter.ConvertMoment(ruleMoment, _ruleLengthUnit, _ruleForceUnit, _xmlLengthUnit, _xmlForceUnit);
            if (Math.Abs(xmlMoment) < 1.0e-7) xmlMoment = 0;
            return Math.Round(xmlMoment, 5, MidpointRounding.AwayFromZero);
        }

        protected double densityXMLtoRULE(double xmlDensity)
        {
            // Rule density uses the rule mass and length units, while the XML side expresses mass
            // through force, time and length, as massXMLtoRULE does.
            return UnitConverter.ConvertDensity(xmlDensity, _xmlForceUnit, _xmlTimeUnit, _xmlLengthUnit, _ruleMassUnit, _ruleLengthUnit);
        }

        protected double densityRULEtoXML(double ruleDensity)
        {
            // Rounded to twelve decimals; a value such as 7.85e-9 still keeps three significant
            // digits at that precision.
            return Math.Round(UnitConverter.ConvertDensity(ruleDensity, _ruleMassUnit, _ruleLengthUnit, _xmlForceUnit, _xmlTimeUnit, _xmlLengthUnit), 12, MidpointRounding.AwayFromZero);
        }

        protected double springStiffnessXMLtoRULE(double xmlStiffness)
        {
            return UnitConverter.ConvertForcePerLength(xmlStiffness, _xmlForceUnit, _xmlLengthUnit, _ruleForceUnit, _ruleLengthUnit);
        }

        protected double springStiffnessRULEtoXML(double ruleStiffness)
        {
            // Stiffness is force per length; the XML value is rounded to six decimals without
            // snapping.
            return Math.Round(UnitConverter.ConvertForcePerLength(ruleStiffness, _ruleForceUnit, _ruleLengthUnit, _xmlForceUnit, _xmlLengthUnit), 6, MidpointRounding.AwayFromZero);
        }


        //
        // Resource loading functions

        #region loading_and_saving_xml_files
        // load eXtensible Markup Language (XML) file into the string or the XML documnet specified by filename.
        public bool LoadXMLFromString(string XML)
        {
            // Parses the text, takes the first GRAPI3 element as root and reads its model units,
            // so later conversions use the units the document declares. It returns true whenever
            // it returns; parsing errors are not caught here and reach the caller.
            bool status = true;
            _GRAPIDoc = GRAPI2.LoadFromString( XML );
            _GRAPIRoot = _GRAPIDoc.GRAPI3.First;

            GetXMLUnits();

            return status;
        }

        public bool LoadXML(string fileName)
        {
            // Returns false when the file does not exist or loading throws; the exception is
            // written to the console and not rethrown. On success the units found in the file
            // replace the current XML units.
            bool status = false;
            if (File.Exists(fileName))
            {
                try
                {
                    _GRAPIDoc = GRAPI2.LoadFromFile(fileName);
                    _GRAPIRoot = _GRAPIDoc.GRAPI3.First;

                    GetXMLUnits();

                    status = true;
                }
                catch (Exception e)
                {
                    System.Console.WriteLine(e);
                }
            };
            return status;
        }


        public bool SaveXMLToString(ref string XML)
        {
            // Needs both document and root; without them it returns false and leaves XML
            // untouched.
            bool status = false;
            if (_GRAPIDoc != null && _GRAPIRoot != null)
            {
                XML = _GRAPIDoc.SaveToString(true); 
                status = true;
            }
            return status;
        }

        public bool SaveXML(string fileName)
        {
            bool status = false;
            if (_GRAPIDoc != null && _GRAPIRoot != null)
            {
                // Creates or overwrites the file, writes an XML declaration and then the root
                // element's subtree, indented and in ASCII encoding, so nodes outside the root
                // element are not written. The writer is closed before returning true; without a
                // document and root nothing is written and false is returned.
                XmlTextWriter writer = new XmlTextWriter(fileName, System.Text.Encoding.ASCII);
                if (writer != null)
                {
                    writer.Formatting = System.Xml.Formatting.Indented;
                    writer.WriteStartDocument();
                    writer.WriteNode(_GRAPIRoot.Node.CreateNavigator(), true);
                    writer.Flush();
                    writer.Close();
                    status = true;
                }
            }
            return status;
        }


        #endregion


        #region read_write_XML_units
        public void SetXMLRuleCategory()
        {
            // Finds the first Admin and Rules elements, creating each when absent, then writes a
            // rule label chosen by RuleCategory. Categories 3 and 4 choose between two labels
            // using IsTanker or the hull model's ESP flag. Category 5 matches no case, so the Rule
            // value stays as it was, or unset on newly created elements; without a document and
            // root nothing changes.
            if (_GRAPIDoc != null && _GRAPIRoot != null)
            {
                AdminType admin;
                if (_GRAPIRoot.Admin.Count > 0)
                {
                    admin = _GRAPIRoot.Admin.First;
                }
                else
                {
                    admin = _GRAPIRoot.Admin.Append();
                }

                RulesType rules = null;
                if (admin.Rules.Count > 0)
                {
                    rules = admin.Rules.First;
                }
                else
                {
                    rules = admin.Rules.Append();
                }

                if (rules != null)
                {
                    switch (RuleCategory)
                    {
                        case 0:
                            rules.Rule.Value = "CSR-Tank";
                            break;
                        case 1:
                            rules.Rule.Value = "CSR-Bulk";
                            break;
                        case 2:
                            rules.Rule.Value = "MELVENIX-1A1";
                            break;
                        case 3:
                            if (IsTanker)
                                rules.Rule.Value = "HSR-Tank";
                            else
                                rules.Rule.Value = "HSR-Bulk";
                            break;
                        case 4:
                            if (ShipHM.ApplicableRules.IsESPVessel)
                                rules.Rule.Value = "OBBEBEX-ESP";
                            else
                                rules.Rule.Value = "OBBEBEX";
                            break;
                    }
                }
            }
        }

        public void SetXMLUnits()
        {
            // Replaces the model-units entry with one holding the current XML units, creating
            // Admin and Units when absent. Length, force and angle fall back to 'm', 'N' and 'deg'
            // for values not listed; the time switch has no default, so an unlisted time unit
            // leaves time unset on the new element. GetXMLUnits reads the same strings back, so
            // inc round-trips through 'in'.
            if (_GRAPIDoc != null && _GRAPIRoot != null)
            {
                AdminType admin;
                if (_GRAPIRoot.Admin.Count > 0)
                {
                    admin = _GRAPIRoot.Admin.First;
                }
                else
                {
                    admin = _GRAPIRoot.Admin.Append();
                }

                UnitsType units;
                if (admin.Units.Count > 0)
                {
                    units = admin.Units.First;
                }
                else
                {
                    units = admin.Units.Append();
                }

                // An existing entry is removed before a new one is appended, so stale unit values
                // from an earlier write are not kept alongside the new ones.
                if (units.ModelUnits.Count > 0)
                {
                    units.ModelUnits.Remove();
                }
                ModelUnitsType modelUnits = units.ModelUnits.Append();

                switch (_xmlLengthUnit)
                {
                    case LengthUnit.mm: modelUnits.length.Value = "mm"; break;
                    case LengthUnit.cm: modelUnits.length.Value = "cm"; break;
                    case LengthUnit.dm: modelUnits.length.Value = "dm"; break;
                    case LengthUnit.m: modelUnits.length.Value = "m"; break;
                    case LengthUnit.inc: modelUnits.length.Value = "in"; break;
                    case LengthUnit.ft: modelUnits.length.Value = "ft"; break;
                    default: modelUnits.length.Value = "m"; break;
                }

                switch (_xmlForceUnit)
                {
                    case ForceUnit.N: modelUnits.force.Value = "N"; break;
                    case ForceUnit.kN: modelUnits.force.Value = "kN"; break;
                    case ForceUnit.MN: modelUnits.force.Value = "MN"; break;
                    case ForceUnit.kgf: modelUnits.force.Value = "kgf"; break;
                    case ForceUnit.kipf: modelUnits.force.Value = "kipf"; break;
                    case ForceUnit.lbf: modelUnits.force.Value = "lbf"; break;
                    default: modelUnits.force.Value = "N"; break;
                }

                switch (_xmlAngleUnit)
                {
                    case AngleUnit.deg: modelUnits.angle.Value = "deg"; break;
                    case AngleUnit.rad: modelUnits.angle.Value = "rad"; break;
                    default: modelUnits.angle.Value = "deg"; break;
                }

                switch (_xmlTimeUnit)
                {
                    case TimeUnit.s: modelUnits.time.Value = "s"; break;
                    case TimeUnit.min: modelUnits.time.Value = "min"; break;
                    case TimeUnit.hr: modelUnits.time.Value = "hr"; break;
                }
            }
        }

        protected void GetXMLUnits()
        {
            // Reads only the first Admin, Units and ModelUnits elements. Each unit is matched
            // case-sensitively against the strings SetXMLUnits writes; an absent element or an
            // unknown string keeps the current unit, so a file declaring 'M' for length keeps the
            // previous length unit.
            if (_GRAPIDoc == null || _GRAPIRoot == null)
                return;

            if (_GRAPIRoot.Admin != null && _GRAPIRoot.Admin.Count > 0)
            {
                AdminType admin = _GRAPIRoot.Admin.First;
                if (admin.Units != null && admin.Units.Count > 0)
                {
                    UnitsType units = admin.Units.First;
                    if (units.ModelUnits != null && units.ModelUnits.Count > 0)
                    {
                        ModelUnitsType modelUnits = units.ModelUnits.First;
                        if (modelUnits.length != null)
                        {
                            if (modelUnits.length.Value.Equals("mm"))
                                _xmlLengthUnit = LengthUnit.mm;
                            else if (modelUnits.length.Value.Equals("cm"))
                                _xmlLengthUnit = LengthUnit.cm;
                            else if (modelUnits.length.Value.Equals("dm"))
                                _xmlLengthUnit = LengthUnit.dm;
                            else if (modelUnits.length.Value.Equals("m"))
                                _xmlLengthUnit = LengthUnit.m;
                            else if (modelUnits.length.Value.Equals("in"))
                                _xmlLengthUnit = LengthUnit.inc;
                            else if (modelUnits.length.Value.Equals("ft"))
                                _xmlLengthUnit = LengthUnit.ft;
                        }

                        if (modelUnits.force != null)
                        {
                            if (modelUnits.force.Value.Equals("N"))
                                _xmlForceUnit = ForceUnit.N;
                            else if (modelUnits.force.Value.Equals("kN"))
                                _xmlForceUnit = ForceUnit.kN;
                            else if (modelUnits.force.Value.Equals("MN"))
                                _xmlForceUnit = ForceUnit.MN;
                            else if (modelUnits.force.Value.Equals("kgf"))
                                _xmlForceUnit = ForceUnit.kgf;
                            else if (modelUnits.force.Value.Equals("kipf"))
                                _xmlForceUnit = ForceUnit.kipf;
                            else if (modelUnits.force.Value.Equals("lbf"))
                                _xmlForceUnit = ForceUnit.lbf;
                        }

                        if (modelUnits.angle != null)
                        {
                            if (modelUnits.angle.Value.Equals("deg"))
                                _xmlAngleUnit = AngleUnit.deg;
                            else if (modelUnits.angle.Value.Equals("rad"))
                                _xmlAngleUnit = AngleUnit.rad;
                        }

                        if (modelUnits.time != null)
                        {
                            if (modelUnits.time.Value.Equals("s"))
                                _xmlTimeUnit = TimeUnit.s;
                            else if (modelUnits.time.Value.Equals("min"))
                                _xmlTimeUnit = TimeUnit.min;
                            else if (modelUnits.time.Value.Equals("hr"))
                                _xmlTimeUnit = TimeUnit.hr;
                        }
                    }
                }
            }
        }
        #endregion

        protected void GetXMLModelBoundingBox(ref double xmin, ref double ymin, ref double zmin, ref double xmax, ref double ymax, ref double zmax)
        {
            // Reads the first model bounding box and converts both corners to global coordinates.
            // An absent Pmin or Pmax leaves that corner at 0, and with no root the outputs are
            // left unchanged.
            if (_GRAPIRoot == null)
                return;

            // Local bounding cordinates
            double xMin = 0.0, yMin = 0.0, zMin = 0.0, xMax = 0.0, yMax = 0.0, zMax = 0.0;

            if (_GRAPIRoot.System2 != null && _GRAPIRoot.System2.Count > 0 && _GRAPIRoot.System2.First.MainDimensions != null && _GRAPIRoot.System2.First.MainDimensions.Count > 0)
            {
                MainDimensionsType mainDimensions = _GRAPIRoot.System2.First.MainDimensions.First;
                if (mainDimensions.ModelBoundingBox != null && mainDimensions.ModelBoundingBox.Count > 0)
                {
                    BoundingBoxType boundingBox = mainDimensions.ModelBoundingBox.First;
                    if (boundingBox.Pmax != null && boundingBox.Pmax.Count > 0)
                    {
                        PointType pmax = boundingBox.Pmax.First;
                        xMax = xXMLtoGLOBAL(pmax.X.Value);
                        yMax = yXMLtoGLOBAL(pmax.Y.Value);
                        zMax = zXMLtoGLOBAL(pmax.Z.Value);
                    }
                    if (boundingBox.Pmin != null && boundingBox.Pmin.Count > 0)
                    {
                        PointType pmin = boundingBox.Pmin.First;
                        xMin = xXMLtoGLOBAL(pmin.X.Value);
                        yMin = yXMLtoGLOBAL(pmin.Y.Value);
                        zMin = zXMLtoGLOBAL(pmin.Z.Value);
                    }
                }
            }

            // The Min/Max calls order each axis, so corners stored as x 100 and 0 give xmin 0 and
            // xmax 100 after conversion with equal units and zero offset.
            xmin = Math.Min(xMax, xMin);
            ymin = Math.Min(yMax, yMin);
            zmin = Math.Min(zMax, zMin);
            xmax = Math.Max(xMax, xMin);
            ymax = Math.Max(yMax, yMin);
            zmax = Math.Max(zMax, zMin);
        }

        protected void GetXMLModelBoundingBox(Vector pmin, Vector pmax)
        {
            // Fills the two vectors in place through their x, y and z fields; a null vector skips
            // the whole call.
            if (pmin == null)
                return;
            if (pmax == null)
                return;
            GetXMLModelBoundingBox(ref pmin.x, ref pmin.y, ref pmin.z, ref pmax.x, ref pmax.y, ref pmax.z);
        }

        protected static void AddZone(System.Xml.XmlNode xmlNode, string parent, Zone zone)
        {
            if (xmlNode == null)
                return;
            if (zone == null)
                return;

            // The same string is used as XPath for the lookup and as the element name when the
            // container is created, so parent must be a plain element name for later lookups to
            // find it. Each call appends one Zone element and keeps existing ones, so overlapping
            // zones can build up until GetZones merges them.
            System.Xml.XmlNode node0 = xmlNode.SelectSingleNode(parent);
            if (node0 == null)
            {
                node0 = (xmlNode).OwnerDocument.CreateElement(parent);
                xmlNode.AppendChild(node0);
            }

            if (node0 != null)
            {
                XmlNode node1 = node0.OwnerDocument.CreateElement("Zone");
                node0.AppendChild(node1);

                XmlAttribute attr_minCoord = node1.OwnerDocument.CreateAttribute("minCoord");
                attr_minCoord.Value = zone.minCoord.ToString();
                node1.Attributes.Append(attr_minCoord);
                XmlAttribute attr_maxCoord = node1.OwnerDocument.CreateAttribute("maxCoord");
                attr_maxCoord.Value = zone.maxCoord.ToString();
                node1.Attributes.Append(attr_maxCoord);
                XmlAttribute attr_value = node1.OwnerDocument.CreateAttribute("value");
                attr_value.Value = zone.value.ToString();
                node1.Attributes.Append(attr_value);
            }
        }

        protected static void GetZones(System.Xml.XmlNode xmlNode, string parent, List<Zone> zones)
        {
            if (xmlNode == null)
                return;
            if (zones == null)
                return;

            // Flattens possibly overlapping zones into non-overlapping ones: all zone ends become
            // break points, each segment between neighbouring breaks takes the largest value of
            // any zone covering its midpoint, and neighbours with equal values are joined. Zones
            // 0–10 of 5 and 5–15 of 8 give breaks 0, 5, 10, 15 and values 5, 8, 8, joined into 0–5
            // of 5 and 5–15 of 8. Results are appended to zones without clearing it.
            double tol = 0.001;

            // Get original zones
            List<double> zMin = new List<double>();
            List<double> zMax = new List<double>();
            List<double> zVal = new List<double>();

            System.Xml.XmlNode node = xmlNode.SelectSingleNode(parent);
            if (node != null)
            {
                foreach (System.Xml.XmlNode node1 in node.ChildNodes)
                {
                    XmlNode node_minCoord = node1.Attributes.GetNamedItem("minCoord");
                    XmlNode node_maxCoord = node1.Attributes.GetNamedItem("maxCoord");
                    XmlNode node_Value = node1.Attributes.GetNamedItem("value");
                    // Children lacking any of the three attributes are skipped.
                    if (node_minCoord != null && node_maxCoord != null && node_Value != null)
                    {
                        zMin.Add(Convert.ToDouble(node_minCoord.Value));
                        zMax.Add(Convert.ToDouble(node_maxCoord.Value));
                        zVal.Add(Convert.ToDouble(node_Value.Value));
                    }
                }

            }

            // Break up into zones so we have all min/max boundaries defined
            List<double> break_locations = new List<double>();
            break_locations.AddRange(zMin);
            break_locations.AddRange(zMax);
            // Exchange sort into increasing order, in place.
            for (int n = 0; n < break_locations.Count - 1; n++)
            {
                for (int nn = n + 1; nn < break_locations.Count; nn++)
                {
                    double tmp0 = break_locations[n];
                    double tmp1 = break_locations[nn];
                    if (tmp1 < tmp0)
                    {
                        break_locations[n] = tmp1;
                        break_locations[nn] = tmp0;
                    }
                }
            }
            // Break points closer than tol are merged, keeping the earlier, smaller one.
            for (int n = 0; n < break_locations.Count - 1; n++)
            {
                for (int nn = n + 1; nn < break_locations.Count; nn++)
                {
                    double t0 = break_locations[n];
                    double t1 = break_locations[nn];
                    if (Math.Abs(t0 - t1) < tol)
                    {
                        break_locations.RemoveAt(nn);
                        nn--;
                    }
                }
            }

            // Set segment values
            List<double> minCoord = new List<double>();
            List<double> maxCoord = new List<double>();
            List<double> maximumValue = new List<double>();
            for (int n = 0; n < break_locations.Count - 1; n++)
            {
                double smin = break_locations[n];
                double smax = break_locations[n + 1];
                double scoo = (smin + smax) / 2.0;

                // Starting from 0 means a gap covered by no zone gets 0, and negative zone values
                // never take a segment below 0. The midpoint test is strict, so only zones
                // covering the segment's interior count.
                double maxVal = 0.0;
                for (int ii = 0; ii < zMin.Count; ii++)
                {
                    if (scoo > zMin[ii] && scoo < zMax[ii])
                        maxVal = Math.Max(maxVal, zVal[ii]);
                }
                minCoord.Add(smin);
                maxCoord.Add(smax);
                maximumValue.Add(maxVal);
            }

            // Remove redundant zones
            for (int n = 0; n < minCoord.Count - 1; n++)
            {
                // After a merge n steps back so the joined segment is compared with its new
                // neighbour.
                if (Math.Abs(maximumValue[n] - maximumValue[n + 1]) < tol)
                {
                    maxCoord[n] = maxCoord[n + 1];
                    minCoord.RemoveAt(n + 1);
                    maxCoord.RemoveAt(n + 1);
                    maximumValue.RemoveAt(n + 1);
                    n--;
                }
            }

            // Update output of zones
            for (int n = 0; n < minCoord.Count; n++)
            {
                Zone zone = new Zone(minCoord[n], maxCoord[n], maximumValue[n]);
                zones.Add(zone);
            }
        }

        protected static void DeleteZones(System.Xml.XmlNode xmlNode, string parent)
        {
            if (xmlNode == null)
                return;

            // Get original zones
            System.Xml.XmlNode node = xmlNode.SelectSingleNode(parent);
            if (node != null)
            {
                // Removes only the first matching child; if several containers share the name, the
                // others stay.
                xmlNode.RemoveChild(node);
            }
        }


        public static void DoubleListSort(bool increasing, List<double> ar)
        {
            // Sorts in place by exchanging out-of-order pairs, with quadratic cost; increasing set
            // to false gives descending order, and a null list is ignored.
            if (ar == null)
                return;

            for (int i = 0; i < ar.Count - 1; i++)
            {
                for (int j = i + 1; j < ar.Count; j++)
                {
                    double t0 = ar[i];
                    double t1 = ar[j];
                    if (increasing == true && t1 < t0 || increasing == false && t0 < t1)
                    {
                        ar[i] = t1;
                        ar[j] = t0;
                    }
                }
            }
        }

        public static void DoubleListDeleteIdentical(double tol, List<double> ar)
        {
            if (ar == null)
                return;
            

            // Keeps the first of each group and removes later entries within tol of it, preserving
            // order. Each test is against the kept entry, so with tol 0.1, [1.0, 1.05, 1.12] loses
            // 1.05 but keeps 1.12.
            for (int i = 0; i < ar.Count - 1; i++)
            {
                for (int j = i + 1; j < ar.Count; j++)
                {
                    double t0 = ar[i];
                    double t1 = ar[j];
                    if (Math.Abs(t0 - t1) < tol)
                    {
                        ar.RemoveAt(j);
                        j--;
                    }
                }
            }
        }

        public static double GetOverlapLength(double s1, double e1, double s2, double e2)
        {
            // Endpoints may come in either order. The overlap is the sum of both lengths minus the
            // span from the smallest start to the largest end, floored at 0: [0,10] and [6,20]
            // give 10 + 14 − 20 = 4, while [0,2] and [5,7] give −3, returned as 0.
            double start1 = Math.Min(s1,e1);
            double end1   = Math.Max(s1,e1);
            double start2 = Math.Min(s2,e2);
            double end2   = Math.Max(s2,e2);

            //------------------
            //   2 start ---- 2 end
            // 1 start --------- 1 end
            //------------------
            double start = Math.Min(start1, start2);
            double end = Math.Max(end1, end2);
            double overlap = Math.Max( end1-start1 + end2-start2 - (end-start),0.0);

            return overlap;
        }

        public int RuleCategory
        {
            get
            {
                // Maps the stored class-notation category to the small index used by
                // SetXMLRuleCategory and the ship-type properties. An absent value reads as 0 and
                // so, like any value up to 20, maps to 2; 30, 40, 50 and 60 map to 0, 1, 3 and 4,
                // and anything else to 5. Requires a non-null _csisShip and is recomputed on every
                // read.
                int mRuleCategory = 0;
                if ((_csisShip.ShipData.CVesselClassNotationsAttr.IsmRuleCategoryNull() == false))
                {
                    mRuleCategory = _csisShip.ShipData.CVesselClassNotationsAttr.mRuleCategory;
                }
                int _ruleCategory = 5; // Undefined
                if (mRuleCategory <= 20)
                {
                    _ruleCategory = 2; // CSR-H
                }
                else
                {
                    switch (mRuleCategory)
                    {
                        case 30: _ruleCategory = 0; break; // CSR-T
                        case 40: _ruleCategory = 1; break; // CSR-O
                        case 50: _ruleCategory = 3; break; // HSRDBT
                        case 60: _ruleCategory = 4; break; // OBBEBEX-CN30.1
                        default: _ruleCategory = 5; break; // Undefined
                    }
                }
                return _ruleCategory;
            }
        }

        public int RuleEdition
        {
            get
            {
                // An absent edition reads as 0.
                int ruleEdition = 0;
                if ((_csisShip.ShipData.CVesselPrincipleDataAttr.IsmRuleEditionNull() == false))
                {
                    ruleEdition = _csisShip.ShipData.CVesselPrincipleDataAttr.mRuleEdition;
                }
                return ruleEdition;
            }
        }

        public int ClassNotationBulkCarrier 
        {
            get
            {
                // An absent notation reads as 0; ClassNotationTanker below works the same way.
                int _classNotationBulkCarrier = 0;
                if ((_csisShip.ShipData.CVesselClassNotationsAttr.IsmBulkCarrierNull() == false))
                {
                    _classNotationBulkCarrier = _csisShip.ShipData.CVesselClassNotationsAttr.mBulkCarrier;
                }
                return _classNotationBulkCarrier;
            }
        }

        public int ClassNotationTanker 
        {
            get
            {
                int _classNotationTanker = 0;
                if ((_csisShip.ShipData.CVesselClassNotationsAttr.IsmTankerNull() == false))
                {
                    _classNotationTanker = _csisShip.ShipData.CVesselClassNotationsAttr.mTanker;
                }
                return _classNotationTanker;
            }
        }

        public bool ClassNotationOreCarrier 
        {
            get
            {
                // Reading this builds the hull model through ShipHM when it does not exist yet.
                bool _classNotationOreCarrier = this.ShipHM.ApplicableRules.IsOreCarrier;
                return _classNotationOreCarrier;
            }
        }

        public bool ClassNotationBarge
        {
            get
            {
                bool _classNotationBarge = false;
                if ((this._csisShip.ShipData.CVesselClassNotationsAttr.IsmBargeNull() == false))
                {
                    _classNotationBarge = this._csisShip.ShipData.CVesselClassNotationsAttr.mBarge;
                }
                return _classNotationBarge;
            }
        }

        public bool ClassNotationContainerCarrier 
        {
            get
            {
                bool _classNotationContainerCarrier = this.ShipHM.ApplicableRules.IsContainerCarrier;
                return _classNotationContainerCarrier;
            }
        }

        /// <summary>
        /// Only categories 2 and 4 qualify, and the hull model is consulted only when the category
        /// test passes, because &amp;&amp; stops early; RuleCategory is read up to twice, each time
        /// from ship data.
        /// </summary>
        public bool IsContainerCarrier
        {
            get
            {
                // Container Notation Only Applicable for CSR-Bulk, MELVENIX-1A1, and OBBEBEX
                return (((RuleCategory == 2) || (RuleCategory == 4)) && (ClassNotationContainerCarrier == true));
            }
        }
        public bool IsBulkCarrier
        {
            get
            {
                // Category 0 is never bulk and category 1 always is; every other category,
                // including 5, uses the hull model's flag and so may build it.
                bool isBulkCarrier = false;
                switch (this.RuleCategory)
                {
                    case 0: isBulkCarrier = false; break;
                    case 1: isBulkCarrier = true; break;
                    default: isBulkCarrier = ShipHM.ApplicableRules.IsBulkCarrier; break;
                }
                return isBulkCarrier;
            }
        }

        public bool IsDryCargoShip
        {
            get
            {
                // Only category 4 consults the hull model; every other category reports false.
                bool isDryCargoShip = false;
                if (this.RuleCategory == 4)
                {
                    isDryCargoShip = this.ShipHM.ApplicableRules.IsDryCargo;
                }
                return isDryCargoShip;
            }
        }

        public bool IsTanker
        {
            get
            {
                // Mirror of IsBulkCarrier: category 0 is always a tanker, 1 never, and others take
                // the hull model's flag. SetXMLRuleCategory relies on this for category 3.
                bool isTanker = false;
                switch (RuleCategory)
                {
                    case 0: isTanker = true; break;
                    case 1: isTanker = false; break;
                    default: isTanker = this.ShipHM.ApplicableRules.IsTanker; break;
                }
                return isTanker;
            }
        }

        public GrabLoadingIBxTypes.Types GrabLoadingIBxNotation
        {
            get
            {
                // Passes through the hull model's grab-loading notation, building the model if
                // needed.
                return this.ShipHM.ApplicableRules.GrabLoadingNotation;
            }
        }

        protected bool IsDryCargoMultiPurposeVesselWithLongCargoHold
        {
            get
            {
                // Null-conditional access turns an absent ApplicableRules into false instead of an
                // exception; a null _csisShip also skips the hold check, because a null result is
                // not equal to false.
                bool isDryCargoShip = this.ShipHM?.ApplicableRules?.IsDryCargo == true;
                bool isLongCentreCargoHold = false;
                if ((this._csisShip?.ShipData.CVesselClassNotationsAttr.IsmLongCentreCargoHoldNull() == false))
                {
                    isLongCentreCargoHold = this._csisShip.ShipData.CVesselClassNotationsAttr.mLongCentreCargoHold;
                }
                return (isDryCargoShip && isLongCentreCargoHold);
            }
        }

        public static double ConvertStringToDouble(string stringValue)
        {
            // Parses loosely, accepting either '.' or ',' as the decimal mark: both become '.',
            // then only digits, the first '.', the first E and sign characters are kept, with '.'
            // turned back into the culture separator for double.TryParse. '1,5 m' gives 1.5, and
            // '1.234,5' becomes '1.234.5' and keeps only the first point, giving 1.2345. Text that
            // leaves nothing parseable, such as 'abc' or '5-3', gives 0.
            string decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            double value = 0.0;
            string numberString = "";
            stringValue = stringValue.Replace(decimalSeparator, ".");
            stringValue = stringValue.Replace(",", ".");
            int decimalPoints = 0;
            int exponents = 0;
            foreach (char c in stringValue)
            {
                switch (c)
                {
                    case '0':
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                    case '8':
                    case '9':
                        numberString += c;
                        break;
                    case '.':
                        decimalPoints++;
                        if (decimalPoints == 1)
                            numberString += decimalSeparator;
                        break;
                    case 'E':
                    case 'e':
                        exponents++;
                        if (exponents == 1)
                            numberString += "E";
                        break;
                    case '+':
                        numberString += "+";
                        break;
                    case '-':
                        numberString += "-";
                        break;
                }
            }
            if (numberString.Length > 0)
            {
                double.TryParse(numberString, out value);
            }
            return value;
        }

        public static string GetValidGenieName(string name)
        {
            // Produces a name of ASCII letters, digits and underscores: hyphens become
            // underscores, spaces are dropped, other characters are discarded, a leading digit
            // gets an underscore in front, and an empty result becomes '_noName'. '2nd-Deck #1'
            // gives '_2nd_Deck1'.
            name = name.Replace("-", "_");
            name = name.Replace(" ", "");
            string validCharacters = "abcdefghijklmnopqrstuvwxzy";
            string digits = "0123456789";
            validCharacters += validCharacters.ToUpper();
            validCharacters += digits;
            validCharacters += "_";
            string validName = "";
            foreach (char c in name)
            {
                if (validCharacters.IndexOf(c) >= 0)
                {
                    validName += c;
                    // A name must not start with a digit
                    if (validName.Length == 1 && digits.IndexOf(c) >= 0)
                    {
                        validName = "_" + validName;
                    }
                }
            }
            if (validName == "")
            {
                validName = "_noName";
            }
            return validName;
        }

        public static List<MNode> CopyPolygon(List<MNode> polygon)
        {
            // Creates new nodes carrying only Y and Z, so edits to the copy's list or nodes leave
            // the original polygon alone; a null input gives an empty list.
            List<MNode> copy = new List<MNode>();
            if (polygon == null)
                return copy;

            foreach (MNode node in polygon)
            {
                copy.Add(new MNode(node.Y, node.Z));
            }
            return copy;
        }

        public static double CalcualteAreaPolygon(List<MNode> nodes, ref double yCg, ref double zCg)
        {
            yCg = 0.0;
            zCg = 0.0;
            if (nodes == null)
                return 0.0;
            if (nodes.Count < 3)
                return 0.0;

            // Builds a closed ring of segments, the last joining back to the first node, on a
            // throwaway panel and cell, then lets MCell compute area and centroid. Null or fewer
            // than three nodes give 0 with the centroid at 0. The area is signed:
            // CreatePolygonFromSegments reverses a polygon whose area comes out negative.
            MPanel panel = new MPanel("Dummy Panel");
            MCell cell = new MCell();
            for (int i = 0; i < nodes.Count; i++)
            {
                MSegment segment = new MSegment();
                segment.StartNode = nodes[i];
                if (i + 1 < nodes.Count)
                    segment.EndNode = nodes[i + 1];
                else
                    segment.EndNode = nodes[0];
                segment.Panel = panel;
                segment.LeftCell = cell;
                cell.Segments.Add(segment);
            }
            cell.CalcArea();
            yCg = cell.yCg;
            zCg = cell.zCg;
            return cell.Area;
        }

        public static void CalcualtePolygonBounding(List<MNode> nodes, ref BoundingBox bounding)
        {
            if (nodes == null)
                return;
            if (bounding == null)
                return;
            if (nodes.Count < 3)
                return;

            // Same ring construction as CalcualteAreaPolygon; the box is filled by MCell and left
            // untouched for a null list or box, or fewer than three nodes.
            MPanel panel = new MPanel("Dummy Panel");
            MCell cell = new MCell();
            for (int i = 0; i < nodes.Count; i++)
            {
                MSegment segment = new MSegment();
                segment.StartNode = nodes[i];
                if (i + 1 < nodes.Count)
                    segment.EndNode = nodes[i + 1];
                else
                    segment.EndNode = nodes[0];
                segment.Panel = panel;
                segment.LeftCell = cell;
                cell.Segments.Add(segment);
            }
            cell.GetBoundingBox(ref bounding);
        }

        public static void CreatePolygonFromSegments(List<MSegment> segments, List<MNode> polygon)
        {
            if (segments == null)
                return;
            if (segments.Count < 3)
                return;
            if (polygon == null)
                return;

            // Keep only segments connected to other segments at both ends
            List<MSegment> connectedSegments = new List<MSegment>();
            // Keeps only segments whose start and end both appear as ends of some other segment,
            // so dangling branches never enter the walk; fewer than three survivors leave polygon
            // unchanged.
            for (int i = 0; i < segments.Count; i++)
            {
                MSegment segment = segments[i];
                MNode startNode = segment.StartNode;
                MNode endNode = segment.EndNode;
                List<MNode> otherNodes = new List<MNode>();
                for (int j = 0; j < segments.Count; j++)
                {
                    if (i != j)
                    {
                        MSegment other = segments[j];
                        otherNodes.Add(other.StartNode);
                        otherNodes.Add(other.EndNode);
                    }
                }
                if (otherNodes.Contains(startNode) && otherNodes.Contains(endNode))
                {
                    connectedSegments.Add(segment);
                }
            }
            if (connectedSegments.Count < 3)
                return;

            // Walk along the segments until the polygon is closed
            polygon.Add(connectedSegments[0].StartNode);
            polygon.Add(connectedSegments[0].EndNode);
            // The walk starts from the first kept segment and at each step takes the first
            // remaining segment touching the current node in either direction, removing it so it
            // is not reused. For segments AB, BC, CD, DA the polygon becomes A, B, C, D, and
            // reaching A again ends the walk without repeating it. Nodes are appended to the
            // caller's list, which should be empty on entry.
            MNode firstNode = connectedSegments[0].StartNode;
            MNode currentNode = connectedSegments[0].EndNode;
            connectedSegments.RemoveAt(0);
            int iterations = 0;
            // The loop stops on closure, on a dead end where the current node is set to null, or
            // after 1000 steps.
            while (currentNode != firstNode && currentNode != null && iterations < 1000)
            {
                iterations++;
                bool found = false;
                for (int k = 0; k < connectedSegments.Count && !found; k++)
                {
                    MNode startNode = connectedSegments[k].StartNode;
                    MNode endNode = connectedSegments[k].EndNode;
                    if (startNode == currentNode)
                    {
                        found = true;
                        currentNode = endNode;
                        connectedSegments.RemoveAt(k);
                    }
                    else if (endNode == currentNode)
                    {
                        found = true;
                        currentNode = startNode;
                        connectedSegments.RemoveAt(k);
                    }
                    if (found && currentNode != firstNode)
                    {
                        polygon.Add(currentNode);
                    }
                }
                if (!found)
                {
                    currentNode = null;
                }
            }

            // An open chain clears the whole list, including anything the caller had put in it, so
            // failure shows as an empty polygon.
            if (currentNode != firstNode)
            {
                polygon.Clear();
                return;
            }

            // Ensure positive orientation
            double yCg = 0.0;
            double zCg = 0.0;
            // A negative signed area reverses the node order so the result has positive area.
            if (CalcualteAreaPolygon(polygon, ref yCg, ref zCg) < 0.0)
            {
                polygon.Reverse();
            }
        }

        public static void TrimPolygonY(List<MNode> polygon, double yValue, bool keepPositiveSide)
        {
            if (polygon == null)
                return;
            if (polygon.Count < 3)
                return;

            // Insert nodes where the edges cross the trim line
            for (int i = 0; i < polygon.Count; i++)
            {
                // Two passes: first a node on the line Y = yValue is inserted in each edge
                // crossing it by more than 1.0 on both sides, then nodes more than 2.0 beyond the
                // line on the discarded side are removed. Edge ends are swapped only for the
                // interpolation and the new node goes after index i, so ring order is kept. From
                // (0,0) to (10,20) with yValue 5 the new node is (5,10).
                MNode node1 = polygon[i];
                MNode node2 = null;
                if (i + 1 < polygon.Count)
                    node2 = polygon[i + 1];
                else
                    node2 = polygon[0];
                if (node2.Y < node1.Y)
                {
                    MNode tmp = node1;
                    node1 = node2;
                    node2 = tmp;
                }
                if (node1.Y < yValue - 1.0 && node2.Y > yValue + 1.0)
                {
                    double z = node1.Z + (node2.Z - node1.Z) * (yValue - node1.Y) / (node2.Y - node1.Y);
                    MNode newNode = new MNode(yValue, z);
                    if (i + 1 < polygon.Count)
                        polygon.Insert(i + 1, newNode);
                    else
                        polygon.Add(newNode);
                }
            }

            // Remove nodes on the discarded side
            for (int i = 0; i < polygon.Count; i++)
            {
                MNode node = polygon[i];
                // Nodes within 2.0 of the line survive on either side, so points near the cut are
                // kept; with keepPositiveSide false, nodes above yValue + 2.0 are removed.
                if (keepPositiveSide && node.Y < yValue - 2.0 || !keepPositiveSide && node.Y > yValue + 2.0)
                {
                    polygon.RemoveAt(i);
                    i--;
                }
            }
        }

        public static void TrimPolygonZ(List<MNode> polygon, double zValue, bool keepPositiveSide)
        {
            if (polygon == null)
                return;
            if (polygon.Count < 3)
                return;

            // Insert nodes where the edges cross the trim line
            for (int i = 0; i < polygon.Count; i++)
            {
                // Same two passes as TrimPolygonY with Y and Z exchanged, cutting along Z = zValue
                // with the same 1.0 and 2.0 margins.
                MNode node1 = polygon[i];
                MNode node2 = null;
                if (i + 1 < polygon.Count)
                    node2 = polygon[i + 1];
                else
                    node2 = polygon[0];
                if (node2.Z < node1.Z)
                {
                    MNode tmp = node1;
                    node1 = node2;
                    node2 = tmp;
                }
                if (node1.Z < zValue - 1.0 && node2.Z > zValue + 1.0)
                {
                    // Interpolates Y on the crossing edge: from (0,0) to (20,10) with zValue 5
                    // gives y = 10.
                    double y = node1.Y + (node2.Y - node1.Y) * (zValue - node1.Z) / (node2.Z - node1.Z);
                    MNode newNode = new MNode(y, zValue);
                    if (i + 1 < polygon.Count)
                        polygon.Insert(i + 1, newNode);
                    else
                        polygon.Add(newNode);
                }
            }

            // Remove nodes on the discarded side
            for (int i = 0; i < polygon.Count; i++)
            {
                MNode node = polygon[i];
                if (keepPositiveSide && node.Z < zValue - 2.0 || !keepPositiveSide && node.Z > zValue + 2.0)
                {
                    polygon.RemoveAt(i);
                    i--;
                }
            }
        }

        public double InterpolateValue(double pos1, double pos2, double val1, double val2, double pos)
        {
            // Straight-line interpolation that also extrapolates beyond the two positions; equal
            // positions return val1 instead of dividing by zero. Positions 0 and 10 with values 2
            // and 12 give 4.5 at 2.5.
            double intVal = val1;
            if (Math.Abs(pos1 - pos2) > 0.0)
            {
                intVal = val1 + (pos - pos1) / (pos2 - pos1) * (val2 - val1);
            }
            return intVal;
        }

        public static bool IsInsideBoundingBox(Vector pmin, Vector pmax, Vector pt)
        {
            if ( pmin==null || pmax==null || pt==null )
                return false;
            
            // Strict comparisons widened by 0.001 on every face, so points just on or slightly
            // outside a face still count; any null argument gives false.
            return pt.x > pmin.x-0.001 && pt.x < pmax.x+0.001 &&
                   pt.y > pmin.y-0.001 && pt.y < pmax.y+0.001 &&
                   pt.z > pmin.z-0.001 && pt.z < pmax.z+0.001;
        }

        protected void GetFramePositions(double xAft, double xFwd, List<double> framePositions)
        {
            if (framePositions == null)
                return;

            // Probes from one frame before the frame at xAft to one after the frame at xFwd,
            // converts each to metres and appends, in frame order, those within 0.001 of the
            // range; the list is not cleared first. If xAft lies at frame 10 and xFwd at frame 20,
            // frames 9 to 21 are probed. The '#' prefix matches the form mToFrameNo returns and
            // GetFrameNoAtPosition parses.
            int iframe1 = this.GetFrameNoAtPosition(xAft) - 1;
            int iframe2 = this.GetFrameNoAtPosition(xFwd) + 1;
            for (Int32 iframe = iframe1; iframe <= iframe2; ++iframe)
            {
                double x = this.FrameNoTom("#" + iframe);
                if (x > (xAft-0.001) && x < (xFwd+0.001))
                {
                    framePositions.Add(x);
                }
            }
        }
        public static string GetRelativePath(String refPath, String curPath)
        {
            // Splits on backslashes and compares segments without regard to case. Paths whose
            // first segments differ, such as different drives, return curPath unchanged, and equal
            // paths give an empty string. From C:\A\B to C:\A\C\D the shared part is C: and A, B
            // becomes '..', and the result is '..\C\D'.
            if (refPath == "") return curPath;
            if (curPath == "") return "";
            if (refPath.ToLower() == curPath.ToLower()) return "";
            char[] psep = { '\\' };
            string[] rpath = refPath.Split(psep, System.StringSplitOptions.RemoveEmptyEntries);
            string[] cpath = curPath.Split(psep, System.StringSplitOptions.RemoveEmptyEntries);
            string relpath = "";
            if (rpath[0].ToLower() != cpath[0].ToLower())
            {
                relpath = curPath;
            }
            else
            {
                // isep counts the leading segments both paths share; each remaining reference
                // segment adds one '..'.
                int isep = 0;
                bool isepok = true;
                for (int i = 0; i < Math.Min(rpath.Length, cpath.Length) && isepok; i++)
                {
                    isepok = rpath[i].ToLower() == cpath[i].ToLower();
                    if (isepok) isep++;
                }

                bool sepok = true;
                for (int i = isep; i < rpath.Length; i++)
                {
                    if (!sepok) relpath += "\\";
                    relpath += "..";
                    sepok = false;
                }

                for (int i = isep; i < cpath.Length; i++)
                {
                    if (!sepok) relpath += "\\";
                    relpath += cpath[i];
                    sepok = false;
                }
            }
            return relpath;
        }
        public static String GetAbsolutePath(String refPath, String relPath)
        {
            // Returns relPath as it is when it names an existing directory, starts with a double
            // backslash, or has a colon after the first character of its first segment. Otherwise
            // every '..' segment, wherever it appears, drops one trailing segment of refPath, and
            // the other segments are joined in order after what remains: refPath C:\A\B with
            // ..\C\D gives C:\A\C\D.
            if (refPath == "") return "";
            if (relPath == "") return refPath;
            if (Directory.Exists(relPath)) return relPath;
            if (relPath.StartsWith(@"\\")) return relPath;
            char[] psep = { '\\' };
            string[] rpath = refPath.Split(psep, System.StringSplitOptions.RemoveEmptyEntries);
            string[] cpath = relPath.Split(psep, System.StringSplitOptions.RemoveEmptyEntries);
            if (cpath[0].IndexOf(":") > 0) return relPath;
            string upStr = "";
            Int32 pos = rpath.Length - 1;
            for (int i = 0; i < cpath.Length; i++)
            {
                if (cpath[i] == "..")
                {
                    pos--;
                }
                else
                {
                    if (upStr.Length > 0) upStr += "\\";
                    upStr += cpath[i];
                }
            }
            string absPath = "";
            for (int i = 0; i <= Math.Min(pos, rpath.Length - 1); i++)
            {
                if (absPath.Length > 0) absPath += "\\";
                absPath += rpath[i];
            }
            if (upStr.Length > 0)
            {
                if (absPath.Length > 0) absPath += "\\";
                absPath += upStr;
            }
            return absPath;
        }

        public static void SeparatePathAndFileName(string pathAndFileName, out string path, out string fileName)
        {
            // Splits at the last backslash when it lies beyond index 1, so 'C:\dir\file.xml' gives
            // 'C:\dir' and 'file.xml'; without such a backslash the whole text is the file name
            // and path stays empty, and empty input gives two empty strings.
            path = "";
            fileName = "";
            if (pathAndFileName != "")
            {
                fileName = pathAndFileName;
                int pos = pathAndFileName.LastIndexOf('\\');
                if (pos > 1)
                {
                    path = pathAndFileName.Substring(0,pos);
                    fileName = pathAndFileName.Substring(pos + 1, pathAndFileName.Length - pos - 1);
                }
            }
        }

        /// <summary>
        /// Codes are explicit and not sequential, so member order carries no meaning, and no two
        /// members share a code. Plating kinds are grouped by the surrounding comments, followed by
        /// coaming and hatch-cover codes, frame codes from 300 and tank-boundary and access codes
        /// from 400.
        /// </summary>
        public enum StructureTypeEnum
        {
            // Shell Models
            TRANSVBHD = 115,    // Transverse bulkhead plating
            TWASHBHD = 116,    // Transverse wash bulkhead plating
            LSTOOL_TBHD = 127,    // Transverse bulkhead plating LowerStool  inner 
            USTOOL_TBHD = 128,    // Transverse bulkhead plating UpperStool inner 
            LSTOOLTOP_TBHD = 130,    // Transverse bulkhead plating LowerStool Top
            USTOOLBOT_TBHD = 132,    // Transverse bulkhead plating UpperStool Bot 
            TGIRDER = 202,    // Transverse girder plating (web plating)
            FLOOR = 207,    // Floor plating (web plating)

            LONGBHD = 108,    // Longitudinal bulkhead plating
            LWASHBHD = 109,    // Longitudinal wash bulkhead plating
            HOPPERTANKTOP = 111,    // Hopper tank top plating
            INNERSIDE = 112,    // Inner side plating
            TOPSIDE = 114,    // Top side plating
            LSTOOL_LBHD = 125,    // Long. bulkhead plating LowerStool  inner 
            USTOOL_LBHD = 126,    // Long. bulkhead plating UpperStool inner 
            LSTOOLTOP_LBHD = 129,    // Long. bulkhead plating LowerStool Top
            USTOOLBOT_LBHD = 131,    // Long. bulkhead plating UpperStool Bot 
            CASING = 145,    // Casing   
            LGIRDER = 201,    // Long. girder plating (web plating)

            STRDECK = 107,   // Strength deck plating   

            INNERDECK = 113, // Inner deck plating
            TWEENDECK = 117,   // Tween deck plating

            CARGODECK = 118,   // Cargo deck plating
            WEATHERDECK = 119,   // Weather deck plating
            DECKHATCH = 120,   // Deckhatch plating
            FCLE_DECK = 121,   // Fcle deck plating
            POOP_DECK = 122,   // Poop deck plating
            ACCOM_DECK = 143,   // Accom deck plating
            PLATFORM_ENG = 144,   // Platform eng plating

            INNERBOTT = 110, // Inner bottom Plating
            STRINGER_DECK = 148, // Stringer deck plating 
            STRINGER = 206, // Stringer plating
            GBOTTOM = 101, // Ground bottom plating
            BILGE = 104,     // Bilge plating     
            WETDECK = 160,     // Wetdeck plating    
            SIDE = 105,     // Side plating
            SHEER = 106,     // Sheer strake plating
            LWEBFRAME = 205, // Longitudinal web frame
            TWEBFRAME = 204, // Transverse web frame
            CROSSTIE = 208, // Cross tie


            // Hatch coamings
            HENDCOAMING = 124, // Hatch coaming plating
            HSIDECOAMING = 123, // Hatch coaming plating
            HATCHCOVER_WD = 146,
            HATCHCOVER_SD = 147,

            FACEPLATEOFPSM = 301,   // Face Plate at the Hold Frame :
            SIDEFRAME = 300,     // Side Frame  :

            // COTs
            HeatedCOTSlopTankBoundaryToWBTPlateSurface = 400,
            HeatedCOTSlopTankBoundaryToWBTStiffener = 401,
            // Names the GALRETO FE load-condition commands (172) use, numbered on from the last code.
            BulkCargoHopperSideDoubleHullOrInnerHullOuterHullAftWTBSheerStrakeShellPlates = 402,
            BulkCargoHopperSideDoubleHullOrInnerHullOuterHullForeWTBSheerStrakeShellPlates = 403,
            BulkheadSlopingAboveDeckForWatertightAccess = 404,
            ShedderOrSlopingPlate = 405,
            ShedderOrSlopingPlateAboveDeckForWatertightAccess = 406,
            SlopingPlateAboveDeckForWatertightAccess = 407,
            StepInBulkheadAboveDeckForWatertightAccessAft = 408,
            StepInBulkheadAboveDeckForWatertightAccessFore = 409,
            StepInBulkheadBelowDeckForWatertightAccess = 410,
            WatertightAccessAboveDeck = 411
        };
    }
}
