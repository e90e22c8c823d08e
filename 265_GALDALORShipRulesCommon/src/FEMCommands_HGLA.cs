/*
 * Builds, reads and rewrites the plain-text input file for the HGLA tool, and gathers the paths it
 * needs from a Genie workspace, the ship's CSIS folder and JBP_CreateLoadConditions.xml in the
 * data directory. The GetDefault methods find rule-loads, FEM and output locations, and their
 * results fit the path parameters of CreateHGLAInputFile. That method also pulls the offset,
 * region, bulkhead positions and ship-data path from other members of this class.
 * GetHGLAInputFileData parses such a file back, and UpdateHGLAInputFileData rewrites only its
 * recognised key lines; both rely on GetLineValue, which drops "//" comments and matches the short
 * and long key constants. Two further methods create a Sestra input file or patch its INAM and
 * RNAM lines.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Basis;
using System.Globalization;

namespace GALDALOR.ShipRules.Common
{
	/// <summary>
	/// Abstract, so it is used through a derived class; the virtual Get methods below are the
	/// points where that class can feed analysis-specific values into the generated HGLA file.
	/// </summary>
	public abstract class FEMCommands_HGLA : FEMCommands_Parent
	{
        /// <summary>
        /// Name of the XML file read from GetDataDirectory() by the three GetLast methods; each one
        /// reads the file again on every call.
        /// </summary>
        protected const string _copyToXMLFileName = "JBP_CreateLoadConditions.xml";

        /// <summary>
        /// Pairs of short and long keys used by GetLineValue to recognise lines in the HGLA input
        /// file. An empty string means that form is not recognised, because GetLineValue skips
        /// empty keys.
        /// </summary>
        protected const string _keyShipShort = @"-s";
        protected const string _keyShipLong = @"--ship";
        protected const string _keyFemShort = @"-f";
        protected const string _keyFemLong = @"--fem";
        protected const string _keyRuleLoadsShort = @"-r";
        protected const string _keyRuleLoadsLong = @"--rule_loads";
        protected const string _keyCargoRegionShort = @"-h";
        /// <summary>
        /// Region is only recognised in its short form, "-h value".
        /// </summary>
        protected const string _keyCargoRegionLong = "";
        /// <summary>
        /// The torsional reference point and the offset (below) are only recognised in their long
        /// "--key=value" form.
        /// </summary>
        protected const string _keyTorsionalRefPointShort = "";
        protected const string _keyTorsionalRefPointLong = @"--z_r";
        protected const string _keyHGLAOutputDirectoryShort = @"-o";
        protected const string _keyHGLAOutputDirectoryLong = @"--output_path";
        protected const string _keyBulkheadPositionsShort = @"-b";
        protected const string _keyBulkheadPositionsLong = @"--blk";
        protected const string _keyOffsetShort = "";
        protected const string _keyOffsetLong = @"--offset";

        public FEMCommands_HGLA(CsisShip csisShip)
            : base(csisShip)
        {
        }

        /// <summary>
        /// Base value is 0; CreateHGLAInputFile calls this, so an override can supply the analysis'
        /// hold number.
        /// </summary>
        public virtual int GetAnalysisMidHoldNo()
        {
            return 0;
        }

        /// <summary>
        /// The base ignores bhdPos and returns an empty string. The returned string is written
        /// after "--blk=", so an override should return positions in metres separated by spaces,
        /// since GetHGLAInputFileData splits on spaces.
        /// </summary>
        public virtual string GetAnalysisTransverseBulkheadPositions(List<double> bhdPos)
        {
            return "";
        }

        /// <summary>
        /// Base value is empty; the result becomes the "-h" value, such as midship or aft.
        /// </summary>
        public virtual string GetAnalysisRegion()
        {
            return "";
        }

        /// <summary>
        /// Appends to the caller's list and never clears it, so existing entries stay. It returns
        /// without change on a null list, a missing XML file or a missing root or
        /// SelectedLoadConditions element.
        /// </summary>
        public void GetLastLoadingConditionsCopiedToXML(List<CompAndLoadsDS.CLoadCondition> loadingConditions)
        {
            if (loadingConditions == null)
                return;

            // Expected layout: root JBP_CreateLoadConditions with a child SelectedLoadConditions
            // whose child elements each carry an ID attribute.
            string fileName = Path.Combine(GetDataDirectory(), _copyToXMLFileName);
            if (!File.Exists(fileName))
                return;

            XmlDocument doc = new XmlDocument();
            // With no resolver, external entities or DTDs referenced by the file are not fetched
            // while it loads.
            doc.XmlResolver = null;
            doc.Load(fileName);

            XmlNode rootNode = null;
            rootNode = doc.SelectSingleNode("JBP_CreateLoadConditions");
            if (rootNode != null)
            {
                XmlNode lcNode = rootNode.SelectSingleNode("SelectedLoadConditions");
                if (lcNode != null)
                {
                    // The order of the child nodes sets the order of the added conditions.
                    foreach (XmlNode node in lcNode.ChildNodes)
                    {
                        XmlNode idNode = node.Attributes.GetNamedItem("ID");
                        if (idNode != null)
                        {
                            // The ID is looked up as an OID in the load-condition table of
                            // _csisCompAndLoadsDS; IDs with no match are skipped silently.
                            CompAndLoadsDS.CLoadCondition loadCondition = LoadConditionDSF.GetLoadConditionByOID(_csisCompAndLoadsDS.CLoadConditionTable, idNode.Value);
                            if (loadCondition != null)
                            {
                                loadingConditions.Add(loadCondition);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the x attribute of JBP_CreateLoadConditions/Transformation as the FE-model offset.
        /// It returns 0 when the file, the element or the attribute is absent. The value is written
        /// as "--offset" by CreateHGLAInputFile and UpdateHGLAInputFileData.
        /// </summary>
        public double GetLastTransformationCopiedToXML()
        {
            string fileName = Path.Combine(GetDataDirectory(), _copyToXMLFileName);
            if (!File.Exists(fileName))
                return 0;

            double offset = 0;

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(fileName);

            XmlNode rootNode = null;
            rootNode = doc.SelectSingleNode("JBP_CreateLoadConditions");
            if (rootNode != null)
            {
                XmlNode transfNode = null; 
                transfNode = rootNode.SelectSingleNode("Transformation");
                if (transfNode != null)
                {
                    XmlNode xNode = transfNode.Attributes.GetNamedItem("x");
                    if (xNode != null)
                    {
                        offset = FEMCommands_Parent.ConvertStringToDouble(xNode.Value);
                    }
                }
            }

            return offset;
        }       

        /// <summary>
        /// Returns the OutputFile attribute of JBP_CreateLoadConditions/xmlFiles as stored, or ""
        /// when it is missing. Whether that path exists is not checked here; GetDefaultRuleLoadsXML
        /// does that.
        /// </summary>
        public string GetLastRuleLoadsXMLFile()
        {
            string fileName = Path.Combine(GetDataDirectory(), _copyToXMLFileName);
            if (!File.Exists(fileName))
                return "";

            string xmlFile = "";

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(fileName);

            XmlNode rootNode = null;
            rootNode = doc.SelectSingleNode("JBP_CreateLoadConditions");
            if (rootNode != null)
            {
                XmlNode xmlFileNode = null;
                xmlFileNode = rootNode.SelectSingleNode("xmlFiles");
                if (xmlFileNode != null)
                {
                    XmlNode outputNode = xmlFileNode.Attributes.GetNamedItem("OutputFile");
                    if (outputNode != null)
                    {
                        xmlFile = outputNode.Value;
                    }
                }
            }

            return xmlFile;
        }

        /// <summary>
        /// Looks first for "&lt;analysisName&gt;_RuleLoads.xml" in the workspace, or plain
        /// "RuleLoads.xml" when the name is empty. If that file is absent it falls back to the path
        /// recorded in the XML file. For example, with analysisName "A1" it tries
        /// workspace\A1_RuleLoads.xml first.
        /// </summary>
        public string GetDefaultRuleLoadsXML(string analysisName, string genieWorkspace)
        {
            if (genieWorkspace == "")
                return "";

            if (!Directory.Exists(genieWorkspace))
                return "";

            string ruleLoadsXML = "";
            string fileName = "";
            if (analysisName.Length > 0)
                fileName = analysisName + "_";

            fileName += "RuleLoads.xml";
            ruleLoadsXML = Path.Combine(genieWorkspace, fileName);

            // The fallback is used only if it names a file that exists; otherwise the result is
            // "", so the caller never gets a path to a missing file.
            if (!File.Exists(ruleLoadsXML))
            {
                ruleLoadsXML = GetLastRuleLoadsXMLFile();
                if (ruleLoadsXML == "" || !File.Exists(ruleLoadsXML))
                {
                    ruleLoadsXML = "";
                }
            }

            return ruleLoadsXML;
        }

        /// <summary>
        /// Only folders directly under the workspace whose names start with "Analysis" are
        /// searched; it returns "" if there are none or no FEM files are found.
        /// </summary>
        public string GetDefaultFEMFile(string analysisName, string genieWorkspace)
        {
            if (genieWorkspace == "")
                return "";

            if (!Directory.Exists(genieWorkspace))
                return "";

            string femFile = "";

            // Analysis folders are the ones that should have FEM file(s)
            DirectoryInfo di = new DirectoryInfo(genieWorkspace);
            DirectoryInfo[] allAnalysisFolders = di.GetDirectories("Analysis*");
            if (allAnalysisFolders != null && allAnalysisFolders.Length > 0)
            {
                string statFemFileName = "";
                if (analysisName.Length > 0)
                    statFemFileName = analysisName + "_";

                // The static file name is "<analysisName>_T1.FEM", or "T1.FEM" for an empty name.
                // A static file is preferred over any other FEM file found.
                statFemFileName += "T1.FEM";

                List<FileInfo> femFiles = new List<FileInfo>();
                List<FileInfo> statFemFiles = new List<FileInfo>();

                foreach (DirectoryInfo analysisFolder in allAnalysisFolders)
                {
                    // Every FEM file goes into femFiles, including the static one, so femFiles is
                    // a superset used only as the fallback.
                    FileInfo[] analysisFolderFiles = analysisFolder.GetFiles("*.FEM");
                    foreach (FileInfo fi in analysisFolderFiles)
                    {
                        femFiles.Add(fi);
                    }

                    // Static FEM file
                    FileInfo[] statAnalysisFolderFiles = analysisFolder.GetFiles(statFemFileName);
                    foreach (FileInfo fi in statAnalysisFolderFiles)
                    {
                        statFemFiles.Add(fi);
                    }
                }

                // After sorting, index 0 holds the newest file; when several Analysis folders
                // contain a match, the most recently written one wins.
                SortFilesByLastModifiedTime(femFiles);
                SortFilesByLastModifiedTime(statFemFiles);

                if (statFemFiles.Count > 0)
                {
                    femFile = statFemFiles[0].FullName;
                }
                else
                {
                    if (femFiles.Count > 0)
                        femFile = femFiles[0].FullName;
                }
            }

            return femFile;
        }

        /// <summary>
        /// Creates the HGLA subfolder when it is missing, so a non-empty result always names an
        /// existing directory.
        /// </summary>
        public string GetDefaultHGLAOutputDirectory(string genieWorkspace)
        {
            if (genieWorkspace == "")
                return "";

            if (!Directory.Exists(genieWorkspace))
                return "";

            string hglaOutputDirectory = Path.Combine(genieWorkspace, "HGLA");
            if (!Directory.Exists(hglaOutputDirectory))
                Directory.CreateDirectory(hglaOutputDirectory);

            return hglaOutputDirectory;
        }

        /// <summary>
        /// In-place exchange sort into descending LastWriteTime, newest first, in O(n²)
        /// comparisons. Files with equal times are not swapped.
        /// </summary>
        private void SortFilesByLastModifiedTime(List<FileInfo> files)
        {
            if (files == null)
                return;

            // Each pass i compares position i with every later position and swaps in anything
            // newer, so position i ends up holding the newest of the remaining files.
            for (int i = 0; i < files.Count - 1; i++)
            {
                for (int k = i + 1; k < files.Count; k++)
                {
                    FileInfo file1 = files[i];
                    FileInfo file2 = files[k];
                    if (file2.LastWriteTime > file1.LastWriteTime)
                    {
                        files[i] = file2;
                        files[k] = file1;
                    }
                }

            }
        }

        /// <summary>
        /// Writes "&lt;analysisName&gt;_HGLA_Input.txt", or "HGLA_Input.txt", into
        /// hglaOutputDirectory, overwriting any earlier file, and returns its full path. It returns
        /// "" without writing if the directory does not exist.
        /// </summary>
        public string CreateHGLAInputFile(string analysisName, string ruleLoadsXML, string femFile, string hglaOutputDirectory, double torsionalRefPoint)
        {
            if (!Directory.Exists(hglaOutputDirectory))
                return "";

            // Numbers are formatted with the current culture and then this separator is swapped
            // for ".". For example, in a culture using "," the value 59,92 is written as 59.92.
            string decSep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

            string fileName = "";
            if (analysisName != "")
                fileName = analysisName + "_";

            fileName += "HGLA_Input.txt";

            fileName = Path.Combine(hglaOutputDirectory, fileName);

            // Offset, region, bulkhead positions and the ship-data path come from this class, not
            // from the parameters.
            double offset = GetLastTransformationCopiedToXML();

            int midHoldNo = GetAnalysisMidHoldNo();

            List<double> bhdPos = new List<double>();
            string bulkheadPositions = GetAnalysisTransverseBulkheadPositions(bhdPos);

            string analysisRegion = GetAnalysisRegion();

            string shipData = GetShipDataXMLFile();

            // Each explanatory line written below starts with "//" after the tab, so
            // RemoveComments strips it when the file is read back. Only the bare key lines carry
            // values that GetLineValue will find.
            StreamWriter wrtr = new StreamWriter(fileName, false);

            wrtr.WriteLine(@"// Below are all attributes that are utilized by HGLA. You need to set up all REQUIRED PARAMETERS and you can alter how HGLA works, by changing OPTIONAL PARAMETERS.");
            wrtr.WriteLine(@"//*********************************************************************************************************");
            wrtr.WriteLine(@"// REQUIRED PARAMETERS");
            wrtr.WriteLine();

            wrtr.WriteLine(@"	// Input ship data *.xml file path with ship main dimensions and ship type data defined.");
            wrtr.WriteLine(@"	// * {required}");
            wrtr.WriteLine(@"	// * examples:");
            wrtr.WriteLine(@"	//-s path");
            wrtr.WriteLine(@"	//--ship=path");
            // Required values are written in long form, except the region, which uses "-h "
            // because it has no long key.
            wrtr.WriteLine(@"--ship=" + shipData);
            wrtr.WriteLine();

            wrtr.WriteLine(@"	// Input FEM file path with fe model sets and local loads applied.");
            wrtr.WriteLine(@"	// * {required}");
            wrtr.WriteLine(@"	// * examples:");
            wrtr.WriteLine(@"	//-f path");
            wrtr.WriteLine(@"	//--fem=path");
            wrtr.WriteLine(@"--fem=" + femFile);
            wrtr.WriteLine();

            wrtr.WriteLine(@"	// Input rule loads file path with rule load targets applied from Nauticus Hull. It's format should be XML.");
            wrtr.WriteLine(@"	// * {required}");
            wrtr.WriteLine(@"	// * examples:");
            wrtr.WriteLine(@"	//-r path");
            wrtr.WriteLine(@"	//--rule_loads=path");
            wrtr.WriteLine(@"--rule_loads=" + ruleLoadsXML);
            wrtr.WriteLine();

            wrtr.WriteLine(@"	// This parameter defines which region of the vessel your model is. Possible values are: aft, midship, forward, aftmostCargoHold and foremostCargoHold.");
            wrtr.WriteLine(@"	// * {required}");
            wrtr.WriteLine(@"	// * examples:");
            wrtr.WriteLine(@"	//-h midship");
            wrtr.WriteLine(@"-h " + analysisRegion);
            wrtr.WriteLine();

            wrtr.WriteLine(@"	//Vertical coordinate of torsional reference point [m]. Should be 0 for bulk carrier.");
            wrtr.WriteLine(@"	// * {required}");
            wrtr.WriteLine(@"	// * examples:");
            wrtr.WriteLine(@"	//--z_r=9.4");
            // "--z_r" has no short key, so only this long form is read back.
            wrtr.WriteLine(@"--z_r=" + torsionalRefPoint.ToString().Replace(decSep, "."));
            wrtr.WriteLine();

            wrtr.WriteLine(@"	// Output path were application will export log files, charts, updated FEM model.");
            wrtr.WriteLine(@"	// * {required}");
            wrtr.WriteLine(@"	// * default is current directory");
            wrtr.WriteLine(@"	// *-o C:\Data");
            wrtr.WriteLine(@"	// *--output_path=C:\Data\ProdTanker");
            wrtr.WriteLine(@"--output_path=" + hglaOutputDirectory);
            wrtr.WriteLine();

            wrtr.WriteLine(@"	// Bulkhead positions in model coordinates. Has to be inputted in [m] units!");
            wrtr.WriteLine(@"	// * {required}");
            wrtr.WriteLine(@"	// *-b=57.35 78.55 99.75 120.95");
            wrtr.WriteLine(@"	// *--blk=57.35 78.55 99.75 120.95");
            // The separator swap also hits any separator in the override's returned string, so a
            // culture-formatted list becomes dot decimals.
            wrtr.WriteLine(@"--blk=" + bulkheadPositions.Replace(decSep, "."));
            wrtr.WriteLine();

            wrtr.WriteLine(@"//*********************************************************************************************************");
            wrtr.WriteLine(@"// OPTIONAL PARAMETERS");
            wrtr.WriteLine();

            wrtr.WriteLine();

            wrtr.WriteLine(@"	// Yes - HGLA will export an adjusted FEM file (T1.FEM).");
            wrtr.WriteLine(@"	// No - HGLA will not export an adjusted FEM file. (only for calculation purposes)");
            wrtr.WriteLine(@"	// * {optional}");
            wrtr.WriteLine(@"	// * default is Yes");
            wrtr.WriteLine(@"	// * examples:");
            wrtr.WriteLine(@"	//-n=No");
            // Written behind "//", so this option stays inactive until a user edits the file.
            wrtr.WriteLine(@"//--fem_file=Yes");
            wrtr.WriteLine();

            wrtr.WriteLine(@"	// Yes - HGLA will export the applied adjustments to a new FEM file (L1.FEM).");
            wrtr.WriteLine(@"	// No - HGLA will not export a FEM file with adjustments (only for calculation purposes.");
            wrtr.WriteLine(@"	// * {optional}");
            wrtr.WriteLine(@"	// * default is Yes");
            wrtr.WriteLine(@"	// * examples:");
            wrtr.WriteLine(@"	//-l=No");
            // Written active, so the generated file asks HGLA not to export the loads FEM file.
            wrtr.WriteLine(@"--loads_fem_file=No");
            wrtr.WriteLine();

            wrtr.WriteLine(@"	// Offset of your FE model's X coordinates from your ship analysis model.  This is used ONLY for presentation of the results.");
            wrtr.WriteLine(@"	// Log and charts will be presented in ship analysis model, not in FE model coordinates. This parameter is optional. In addition, value");
            wrtr.WriteLine(@"	// will mean that your ship analysis coordinates has to be built by adding the offset to every coordinate from FE model.");
            wrtr.WriteLine(@"	// Please note that all X position parameters input in this configuration file (e.g. positions of targets) should be defined in ship analysis");
            wrtr.WriteLine(@"	// coordinates - offset should be included.");
            wrtr.WriteLine(@"	// * {optional}");
            wrtr.WriteLine(@"	// * examples:");
            wrtr.WriteLine(@"	//--offset=59.92");
            // The offset from the XML file is written active, using 0 when no transformation was
            // stored.
            wrtr.WriteLine(@"--offset=" + offset.ToString().Replace(decSep, "."));
            wrtr.WriteLine();

            wrtr.WriteLine(@"	// Modeling precision [mm] - precision to be used in arithmetic’s.");
            wrtr.WriteLine(@"	// * {optional}");
            wrtr.WriteLine(@"	// * default is 1 [mm]");
            wrtr.WriteLine(@"	// * examples:");
            wrtr.WriteLine(@"	//-m 1");
            wrtr.WriteLine(@"	//--model_precision=1");
            wrtr.WriteLine(@"//--model_precision=1");
            wrtr.WriteLine();

            wrtr.WriteLine(@"	// Density of steel to be used in calculations [t/m^3].");
            wrtr.WriteLine(@"	// * {optional}");
            wrtr.WriteLine(@"	// * default is 7.85");
            wrtr.WriteLine(@"	// * examples:");
            wrtr.WriteLine(@"	//-d 7.85");
            wrtr.WriteLine(@"	//--density=7.85");
            wrtr.WriteLine(@"//--density=7.85");
            wrtr.WriteLine();

            wrtr.WriteLine(@"	// Verbosity - defines how output should be reported.");
            wrtr.WriteLine(@"	// 0 = no console, no log file, no charts, no debug info (slightly speeds up execution).");
            wrtr.WriteLine(@"	// 1 =    console,    log file,    charts, no debug info (default).");
            wrtr.WriteLine(@"	// 2 =    console,    log file,    charts,    debug info (for developers, exports debug data to additional files).");
            wrtr.WriteLine(@"	// * {optional}");
            wrtr.WriteLine(@"	// * default is 1");
            wrtr.WriteLine(@"	// * examples:");
            wrtr.WriteLine(@"	//-v 1");
            wrtr.WriteLine(@"	//--verbosity=1");
            wrtr.WriteLine(@"//--verbosity=1");
            wrtr.WriteLine();

            wrtr.WriteLine(@"	// Print precision, describes how many numeric characters will be printed after decimal point.");
            wrtr.WriteLine(@"	// * {optional}");
            wrtr.WriteLine(@"	// * default is 2");
            wrtr.WriteLine(@"	// * examples:");
            wrtr.WriteLine(@"	//-p 2");
            wrtr.WriteLine(@"	//--print_precision=2");
            wrtr.WriteLine(@"//--print_precision=2");

            // Only the final print-precision option is written, commented out, before the file is
            // closed.
            wrtr.Close();
            return fileName;
        }

        /// <summary>
        /// Rewrites fileName in place. Lines holding a recognised key are replaced with fresh
        /// values, and all other lines are copied unchanged. It does nothing if the name is empty
        /// or the file is missing.
        /// </summary>
        public void UpdateHGLAInputFileData(string fileName, string ruleLoadsXML, string femFile, string hglaOutputDirectory,
                                            string torsionalRefPointStr)
        {            
            if (fileName.Length <= 0 || !File.Exists(fileName))
                return;

            string decSep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

            // The whole file is read into memory and the reader closed before the same path is
            // opened for writing with overwrite, which truncates it.
            StreamReader rdr = new StreamReader(fileName);

            List<string> Lines = new List<string>();
            
            while (!rdr.EndOfStream)
            {
                string line = rdr.ReadLine();
                Lines.Add(line);
            }

            rdr.Close();

            List<double> bhdPos = new List<double>();
            // As in CreateHGLAInputFile, ship data, region, bulkhead positions and offset come
            // from this class; only the paths and the torsional value come from the parameters.
            string bulkheadPositions = GetAnalysisTransverseBulkheadPositions(bhdPos);

            double offset = GetLastTransformationCopiedToXML();

            string analysisRegion = GetAnalysisRegion();

            string shipData = GetShipDataXMLFile();

            // We will write a number of lines
            StreamWriter wr = new StreamWriter(fileName, false);

            // A matched line is replaced whole, so any trailing "//" comment on it is lost.
            // Short-form lines such as "-f path" are rewritten in long form, except the region
            // line.
            foreach (string l in Lines)
            {
                string line = l;
                string stringValue = "";

                // The order of this chain matters: a line is classified by the first key that
                // GetLineValue matches, and the rest are not tested.
                if (GetLineValue(l, _keyShipShort, _keyShipLong, out stringValue))
                {
                    line = "--ship=" + shipData;
                }
                else if (GetLineValue(l, _keyFemShort, _keyFemLong, out stringValue))
                {
                    line = "--fem=" + femFile;
                }
                else if (GetLineValue(l, _keyRuleLoadsShort, _keyRuleLoadsLong, out stringValue))
                {
                    line = "--rule_loads=" + ruleLoadsXML;
                }
                else if (GetLineValue(l, _keyCargoRegionShort, _keyCargoRegionLong, out stringValue))
                {
                    line = "-h " + analysisRegion;
                }
                else if (GetLineValue(l, _keyTorsionalRefPointShort, _keyTorsionalRefPointLong, out stringValue))
                {                    
                    // An empty torsionalRefPointStr leaves the existing "--z_r" line as it was.
                    if (torsionalRefPointStr.Length > 0)
                        line = "--z_r=" + torsionalRefPointStr.Replace(decSep, ".");
                }
                else if (GetLineValue(l, _keyHGLAOutputDirectoryShort, _keyHGLAOutputDirectoryLong, out stringValue))
                {
                    line = "--output_path=" + hglaOutputDirectory;
                }
                else if (GetLineValue(l, _keyBulkheadPositionsShort, _keyBulkheadPositionsLong, out stringValue))
                {
                    line = "--blk=" + bulkheadPositions.Replace(decSep, ".");
                }
                else if (GetLineValue(l, _keyOffsetShort, _keyOffsetLong, out stringValue))
                {
                    line = "--offset=" + offset.ToString().Replace(decSep, ".");
                }

                // Unmatched lines, including all commented lines and optional parameters, are
                // written back verbatim.
                wr.WriteLine(line);
            }

            wr.Close();
        }

        /// <summary>
        /// Reads the values back out of an HGLA input file. Every out parameter is set before the
        /// existence check, so callers get empty strings, zeros and an empty list when the file is
        /// missing.
        /// </summary>
        public void GetHGLAInputFileData(string fileName, out string ruleLoadsXML, out string femFile, out string region, out string hglaOutputDirectory,
                                         out double torsionalRefPoint, out string shipDataFile, out List<double> bhdPos, out double offset)
        {
            ruleLoadsXML = "";
            femFile = "";
            region = "";
            hglaOutputDirectory = "";
            shipDataFile = "";
            torsionalRefPoint = 0;
            bhdPos = new List<double>();
            offset = 0.0;

            if (fileName.Length <= 0 || !File.Exists(fileName))
                return;

            StreamReader rdr = new StreamReader(fileName);

            // Lines are read in order, so if a key appears more than once the last occurrence
            // wins, except for bulkhead positions, which accumulate across lines.
            while (!rdr.EndOfStream)
            {
                string line = rdr.ReadLine();

                string stringValue = "";
                // Same key order as UpdateHGLAInputFileData, so a line is interpreted the same way
                // by both methods.
                if (GetLineValue(line, _keyShipShort, _keyShipLong, out stringValue))
                {
                    shipDataFile = stringValue;
                }
                else if (GetLineValue(line, _keyFemShort, _keyFemLong, out stringValue))
                {
                    femFile = stringValue;
                }
                else if (GetLineValue(line, _keyRuleLoadsShort, _keyRuleLoadsLong, out stringValue))
                {
                    ruleLoadsXML = stringValue;
                }
                else if (GetLineValue(line, _keyCargoRegionShort, _keyCargoRegionLong, out stringValue))
                {
                    region = stringValue;
                }
                else if (GetLineValue(line, _keyTorsionalRefPointShort, _keyTorsionalRefPointLong, out stringValue))
                {
                    torsionalRefPoint = FEMCommands_Parent.ConvertStringToDouble(stringValue);
                }
                else if (GetLineValue(line, _keyHGLAOutputDirectoryShort, _keyHGLAOutputDirectoryLong, out stringValue))
                {
                    hglaOutputDirectory = stringValue;
                }
                else if (GetLineValue(line, _keyBulkheadPositionsShort, _keyBulkheadPositionsLong, out stringValue))
                {
                    // Splits on single spaces and drops empty pieces after trimming, so repeated
                    // spaces do not add zero entries. For example, "57.35 78.55" gives two
                    // positions.
                    char[] delim = { ' ' };
                    string[] bhdPosStr = stringValue.Split(delim);

                    if (bhdPosStr != null && bhdPosStr.Length > 0)
                    {
                        foreach (string s in bhdPosStr)
                        {
                            string ss = s.Trim();
                            if (ss.Length > 0)
                            {
                                bhdPos.Add(FEMCommands_Parent.ConvertStringToDouble(ss));
                            }
                        }
                    }
                }
                else if (GetLineValue(line, _keyOffsetShort, _keyOffsetLong, out stringValue))
                {
                    offset = FEMCommands_Parent.ConvertStringToDouble(stringValue);
                }
            }

            rdr.Close();
        }

        /// <summary>
        /// Cuts the line at its first "//", so a line beginning with "//" becomes empty and an
        /// inline comment after a value is dropped.
        /// </summary>
        private string RemoveComments(string line)
        {
            if (line.Length <= 0)
                return "";

            string newLine = line;
            int tokenPos = line.IndexOf(@"//");
            if (tokenPos >= 0)
            {
                newLine = line.Remove(tokenPos);
            }

            return newLine;
        }

        /// <summary>
        /// Returns true and the trimmed value when the line, with comments removed, contains a
        /// usable key. The short form must be followed by a space, as in "-h midship", which gives
        /// "midship". The long form must be followed by "=", a space or the end of the line, and
        /// its value is everything after the first "=".
        /// </summary>
        private bool GetLineValue(string line, string keyShort, string keyLong, out string stringValue)
        {
            stringValue = "";
            line = RemoveComments(line);

            if (line.Length <= 0)
                return false;

            bool lineDataGot = false;
            int tokenPos = -1;

            // Empty keys are skipped, because IndexOf("") returns 0 and would match every line.
            if (keyShort.Length > 0)
            {
                // Search for short key
                tokenPos = line.IndexOf(keyShort);
                if (tokenPos >= 0)
                {
                    // Get the string value from the short line
                    stringValue = line.Substring(tokenPos + keyShort.Length);

                    // Requiring a space after the short key stops "-s" matching inside "--ship=",
                    // where "hip=" follows.
                    if (stringValue.Length > 0 && stringValue[0] == ' ')
                    {
                        lineDataGot = true;
                        stringValue = stringValue.Trim();
                    }
                    else
                    {
                        stringValue = "";
                        lineDataGot = false; // Have found short key but without a value after it
                    }
                }
            }

            // This runs even after a short-key match; when the long key is found with an "=", its
            // value replaces the short one.
            if (keyLong.Length > 0)
            {
                // Search for long key, followed by "=" or a space, so --fem does not match --fem_file
                tokenPos = line.IndexOf(keyLong);
                // When the key is not found, keyEnd is meaningless, but the tokenPos check below
                // is evaluated first.
                int keyEnd = tokenPos + keyLong.Length;
                if (tokenPos >= 0 && (keyEnd == line.Length || line[keyEnd] == '=' || line[keyEnd] == ' '))
                {
                    // Get the string value from the long line
                    tokenPos = line.IndexOf("=");
                    // A long key without any "=" leaves the short-key result, if any, as the
                    // return value.
                    if (tokenPos >= 0)
                    {
                        stringValue = line.Substring(tokenPos + 1);
                        stringValue = stringValue.Trim();
                        lineDataGot = true;
                    }
                }
            }

            return lineDataGot;
        }

        /// <summary>
        /// Uses HullPath.ShipDir()\&lt;_vesselID&gt;\CSIS when a vessel ID is set. It falls back to
        /// the ship file path from NauticusIniFile plus "CSIS" only when _vesselID is empty.
        /// </summary>
        private string GetCSISDirectory()
        {
            string dir = "";

            if (_vesselID != "")
            {
                dir = HullPath.ShipDir();
                dir = Path.Combine(dir, _vesselID);
                dir = Path.Combine(dir, "CSIS");
            }

            if (dir.Length == 0)
            {
                dir = NauticusIniFile.ReadShipFilePath();
                dir = Path.Combine(dir, "CSIS");
            }

            return dir;
        }

        /// <summary>
        /// The path is built without checking that ShipData.xml exists.
        /// </summary>
        public string GetShipDataXMLFile()
        {
            return Path.Combine(GetCSISDirectory(), "ShipData.xml");
        }

        /// <summary>
        /// Delegates entirely to FEMCommands_RunPrograms with the same arguments.
        /// </summary>
        public void CreateSestraInputFile(string fileName, string iPrefix, string rPrefix)
        {
            FEMCommands_RunPrograms.CreateSestraInputFile(fileName, iPrefix, rPrefix);
        }

        /// <summary>
        /// Rewrites fileName in place. Every line starting with INAM or RNAM is replaced, and all
        /// other lines are kept. It does nothing for an empty name or a missing file.
        /// </summary>
        public void UpdateSestraInputFile(string fileName, string iPrefix, string rPrefix)
        {
            if (fileName == "" || !File.Exists(fileName))
            {
                return;
            }

            StreamReader rdr = new StreamReader(fileName);
            List<string> Lines = new List<string>();
            while (!rdr.EndOfStream)
            {
                string line = rdr.ReadLine();
                Lines.Add(line);
            }
            rdr.Close();

            // The file is read fully and the reader closed before this writer truncates the same
            // path.
            StreamWriter wr = new StreamWriter(fileName, false);

            foreach (string l in Lines)
            {
                if (l.StartsWith("INAM"))
                {
                    wr.WriteLine("INAM  " + iPrefix);
                }
                else if (l.StartsWith("RNAM"))
                {
                    // The RNAM line always gets " NORSAM" after the prefix; every INAM or RNAM
                    // line present is rewritten, not just the first.
                    wr.WriteLine("RNAM  " + rPrefix + " NORSAM");
                }
                else
                {
                    wr.WriteLine(l);
                }
            }

            wr.Close();
        }

    }
}
