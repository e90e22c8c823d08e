/*
 * Wraps a file-handler File record as a mass-elastic engine file. It uses the same attribute
 * scheme as the crankshaft wrapper, with ten attribute types. The static ReadManEngineFile turns a
 * text file into a script. It scans the file line by line, collecting engine properties and, for
 * each mass line, one mass plus a shaft to the previous mass. It then regroups the collected
 * statements into commented sections so that objects are created before their properties are set.
 * The parsed engine type, crank throw and cylinder count come back through ref arguments.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using GALDALOR.BRIX.FileHandler;
using GALDALOR.NMCP.Common.Core;
using File = GALDALOR.BRIX.FileHandler.File;

namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    public class MANMassElasticFile
    {
        /// <summary>
        /// The wrapped record; the properties and the handler calls work on it directly.
        /// </summary>
        readonly File _file;
        /// <summary>
        /// Maps each known attribute type to the FileAttribute holding its value, sharing those
        /// objects with the record's attribute array.
        /// </summary>
        readonly Dictionary<string, FileAttribute> _fileAttributes = new Dictionary<string, FileAttribute>();

        private void AddAttribute(string type)
        {
            // Adds an empty placeholder; registering a type twice makes Dictionary.Add throw.
            _fileAttributes.Add(type, new FileAttribute(){type = type});
        }
        
        public MANMassElasticFile() : this(new File()) { }

        public MANMassElasticFile(File file)
        {
            this._file = file;

            // These keys must exist before the branch below reads the record, and the properties
            // look them up by these literal names.
            AddAttribute("ID");
            AddAttribute("DataFormat");
            AddAttribute("EngineType");
            AddAttribute("CrankThrow");
            AddAttribute("CrankpinBore");
            AddAttribute("Cylinders");
            AddAttribute("FiringId");
            AddAttribute("FileName");
            AddAttribute("LastModifiedBy");
            AddAttribute("LastModifiedDate");
                 
            // Set for every wrapped record, loaded ones included.
            this._file.origin = enumOrigin.Other;

            if (file.attributes == null)
            {
                // create the attributes
                var attr = new FileAttribute[_fileAttributes.Count];
                _fileAttributes.Values.CopyTo(attr, 0);

                _file.attributes = attr;
            }
            else
            {
                // If attributes are not null get the attribute values available in customerFile
                // some of the attributes may not be available
                foreach (FileAttribute attr in file.attributes)
                {
                    // Attributes of unknown types are ignored. If a type occurs twice, the later
                    // one wins. A known type the record lacks keeps its placeholder, which is
                    // added to file.attributes below.
                    if (_fileAttributes.ContainsKey(attr.type))
                        _fileAttributes[attr.type] = attr;
                }
                var missing = _fileAttributes.Values.Except(file.attributes).ToArray();
                if (missing.Length > 0)
                    _file.attributes = file.attributes.Concat(missing).ToArray();
            }

        }
        public string FileType
        {
             get
             {
                 return _file.type;
             }
             set
             {
                 if (_file.type != value)
                     _file.type = value;
             }
        }
        public string FileName
        {
             get
             {
                 return _file.name;
             }
             set
             {
                 if (_file.name != value)
                     _file.name = value;
             }
        }
        
        /// <summary>
        /// Reads the record's guid rather than the ID attribute, just as FileName reads the
        /// record's name rather than the FileName attribute.
        /// </summary>
        public Guid ID
        {
            get
            {
                return _file == null ? Guid.Empty : _file.guid;
            }
            protected set
            {
                if (_file != null)
                    _file.guid = value;
            }
        }

        public string DataFormat
        {
            get { return _fileAttributes["DataFormat"].value; }
            set { if (_fileAttributes["DataFormat"].value != value) _fileAttributes["DataFormat"].value = value; }
        }

        public string EngineType
        {
            get { return _fileAttributes["EngineType"].value; }
            set { if (_fileAttributes["EngineType"].value != value) _fileAttributes["EngineType"].value = value; }
        }

        public string CrankThrow
        {
            get { return _fileAttributes["CrankThrow"].value; }
            set { if (_fileAttributes["CrankThrow"].value != value) _fileAttributes["CrankThrow"].value = value; }
        }

        public string CrankpinBore
        {
            get { return _fileAttributes["CrankpinBore"].value; }
            set { if (_fileAttributes["CrankpinBore"].value != value) _fileAttributes["CrankpinBore"].value = value; }
        }

        public string Cylinders
        {
            get { return _fileAttributes["Cylinders"].value; }
            set { if (_fileAttributes["Cylinders"].value != value) _fileAttributes["Cylinders"].value = value; }
        }

        public string FiringId
        {
            get { return _fileAttributes["FiringId"].value; }
            set { if (_fileAttributes["FiringId"].value != value) _fileAttributes["FiringId"].value = value; }
        }

        public string LastModifiedBy
        {
            get { return _fileAttributes["LastModifiedBy"].value; }
            set { if (_fileAttributes["LastModifiedBy"].value != value) _fileAttributes["LastModifiedBy"].value = value; }
        }
        public DateTime LastModifiedDate
        {
            // The out argument overwrites temp, so a missing or unparseable value gives
            // DateTime.MinValue, not the current time. Parsing uses the invariant culture, matching
            // the form the setter writes.
            get
            {
                var temp = DateTime.Now;
                DateTime.TryParse(_fileAttributes["LastModifiedDate"].value, CultureInfo.InvariantCulture, DateTimeStyles.None, out temp);
                return temp;
            }
            set
            {
                // The invariant general format keeps whole seconds only, so a value read back
                // loses any fraction of a second.
                var temp = value.ToString(CultureInfo.InvariantCulture);
                if (_fileAttributes["LastModifiedDate"].value != temp) _fileAttributes["LastModifiedDate"].value = temp;
            }
        }
        
        public void AddFile(IFileHandler fileHandler, byte[] originalFile)
        {
            if (fileHandler == null)
                throw new ArgumentNullException("fileHandler");

            // A null handler throws before the content and record are handed over.
            fileHandler.AddFile(originalFile, _file, true);
        }

        public void Update(IFileHandler fileHandler)
        {
            if (fileHandler == null)
                throw new ArgumentNullException("fileHandler");

            fileHandler.UpdateFileData(_file);
        }

        public void Modify(IFileHandler fileHandler, out bool isCheckedOut, out string editors)
        {
            if (fileHandler == null)
                throw new ArgumentNullException("fileHandler");

            // The out values describe the state before this call. When the group is free, it is
            // checked out for the current Windows user without refreshing them.
            fileHandler.GetCheckOutStatus(_file.group, out isCheckedOut, out editors);
            if (isCheckedOut == false)
            {
                fileHandler.CheckOut(_file.group, Environment.UserName);
            }
        }


        /// <summary>
        /// Returns null when no mass line was found, an empty string when any step throws (missing
        /// file, unreadable number, cylinder number outside the firing order, too few firing
        /// angles), and otherwise the script. The ref arguments are set as their lines are read.
        /// They may therefore already be changed when null or empty is returned, and they keep
        /// their incoming values when their keywords never appear.
        /// </summary>
        public static string ReadManEngineFile(string path,ref string engineType, ref string crankThrow,ref string cylinders)
        {
            try
            {
                // text builds the final script, starting with a commented header and a commented
                // echo of every input line. outText gathers the generated statements in file order
                // and is only regrouped into text at the end.
                var text = new StringBuilder();
                var outText = new StringBuilder();
                // Set once any line becomes a mass; if it stays false the method returns null.
                var inertiaStiffness = false;

                text.AppendLine("// Importing file MAN mass-elastic file from");
                text.AppendLine("// " + path);
                text.AppendLine("//");
                using (var file = new StreamReader(path))
                {
                    var revPerProp = 0.0;
                    var maxPropRpm = 0.0;
                    // Counts the masses created so far: the mass made at count k is named M(k+1),
                    // and the shaft before it is S(k), joining M(k) and M(k+1).
                    var severity = 0;
                    // Counts cylinder masses and picks each one's angle from firingAngle in order.
                    var crankNo = 0;
                    // Built from FIRORD, it is indexed by cylinder number minus one; from FIRANG
                    // it is filled in listed order.
                    var firingAngle = new List<string>();
                    var tdc = new List<string>();
                    // Records for each mass, by position, whether it is a cylinder; this decides
                    // the shaft type between neighbours.
                    var isCylinder = new List<bool>();
                 
                    outText.AppendLine("ManDieselEngine.NumberOfStrokes = \"2\";");

                    string line;
                    while ((line = file.ReadLine()) != null)
                    {
                        // The echo keeps the raw line; all parsing below uses the line returned by
                        // FormatLine.
                        text.AppendLine("// " + line);
                        line = CylinderPressure.FormatLine(line);
                        // Splitting on single spaces keeps empty entries, so every field index
                        // below assumes exactly one space between fields.
                        var splitLine = line.Split(Convert.ToChar(" "));
                        
                        // Keywords are found anywhere in the line, not only in the first field,
                        // and the checks are not exclusive, so one line can feed several blocks.
                        if (line.Contains("ENGDIM"))
                        {
                            var bore = Convert.ToDouble(splitLine[2]);
                            var stroke = Convert.ToDouble(splitLine[3]);
                            var rationd =  Math.Round(bore / 2 / stroke, 2);
                            var ratio = rationd.ToString();
                            outText.AppendLine("ManDieselEngine.Bore = " + splitLine[1].Replace(",", ".") + " mm;");                         
                            outText.AppendLine("ManDieselEngine.StrokeLength = " + splitLine[2].Replace(",", ".") + " mm;");
                            outText.AppendLine("ManDieselEngine.ConnectingRodRatio = " + ratio.Replace(",", ".") + ";");
                        }
                        if (line.Contains("BUILDER"))
                        {
                            outText.AppendLine("ManDieselEngine.Manufacturer = '" + splitLine[1] + "';");
                        }
                        if (line.Contains("REMARK"))
                        {
                            // The last field becomes the crank throw; a later REMARK line
                            // overwrites it.
                            crankThrow = splitLine.LastOrDefault();
                        }
                        if (line.Contains("ENGINE"))
                        {
                            outText.AppendLine("ManDieselEngine.TypeDesignation = '" + splitLine[1] + "';");
                            // Field 1 is both written as the type designation and returned as the
                            // engine type; a later ENGINE line overwrites it.
                            engineType = splitLine[1];
                        }
                        if (line.Contains("OSCMAS"))
                        {
                            outText.AppendLine("ManDieselEngine.ReciprocatingMass = " + splitLine[1].Replace(",", ".") + " kg;");
                        }
                        if (line.Contains("PRESSU"))
                        {
                            outText.AppendLine("ManDieselEngine.ExcitationData.PressureMax = " + splitLine[1].Replace(",", ".") + " bar;");
                        }
                        if (line.Contains("MCRPOW"))
                        {
                            outText.AppendLine("ManDieselEngine.PowerMCR = " + splitLine[1].Replace(",", ".") + " kW;");
                            outText.AppendLine("ManDieselEngine.SpeedMCR = " + splitLine[2].Replace(",", ".") + " rpm;");
                            maxPropRpm = Convert.ToDouble(splitLine[2]);
                        }
                        if (line.Contains("PROPOW"))
                        {
                            revPerProp = Convert.ToDouble(splitLine[2]);
                        }
                        if (line.Contains("FIRORD"))
                        {
                            // Counts the fields after the keyword, so "FIRORD 1 3 4 2" gives "4
                            // cylinders".
                            cylinders = (splitLine.Length - 1) + " cylinders";

                            for (var i = 1; i < splitLine.Length; i++)
                            {
                                // Entries are appended, so a second FIRORD line extends the list
                                // rather than replacing it.
                                tdc.Add(splitLine[i]);
                            }

                            if (tdc.Count > 0)
                            {
                                // Cylinders fire at equal spacing in the listed order: for four
                                // entries, step = 360 / 4 = 90. The step is rounded to two
                                // decimals, so seven cylinders use 51.43.
                                var step = Math.Round(360.0 / tdc.Count, 2);
                                var delta = 0;

                                for (var i = 0; i < tdc.Count; i++)
                                {
                                    // Placeholders make every cylinder index addressable before
                                    // the out-of-order writes below.
                                    firingAngle.Add("0");
                                }
                                // GET FIRING ANGLE
                                foreach (var tDc in tdc)
                                {
                                    // For "1 3 4 2", cylinders 1, 3, 4 and 2 get 0, 90, 180 and
                                    // 270, so firingAngle becomes [0, 270, 90, 180]. A listed
                                    // number outside 1 to count throws, and the method returns an
                                    // empty string.
                                    firingAngle[Convert.ToInt32(tDc) - 1] = (delta * step).ToString();
                                    delta++;
                                }
                            }
                        }
                        if (line.Contains("FIRANG"))
                        {
                            for (var i = 1; i < splitLine.Length; i++)
                            {
                                // Angles are taken as written and appended after any angles from
                                // FIRORD.
                                firingAngle.Add(splitLine[i]);
                            }
                        }
                        if (line.Contains("INERTI") || (line.Contains("CYLIND")  || (line.Contains("VYLIND"))))
                        {
                            // Only lines with exactly nine fields become masses; other lines with
                            // these keywords are echoed but produce no statements.
                            if (splitLine.Length == 9)
                            {
                                inertiaStiffness = true;
                                for (var i = 0; i < splitLine.Length; i++)
                                {
                                    // replace "####" by "0"
                                    if (splitLine[i].Contains("#"))
                                        splitLine[i] = "0";
                                }
                                
                                var isRelativeDamping = false;
                                // Field 6 is scaled by 0.01 and rounded to four decimals, so 5
                                // becomes 0.05; it is written as this mass's
                                // DynamicMagnifierPercent.
                                var damping = Convert.ToDouble(splitLine[6]);
                                damping = damping * 0.01;
                                splitLine[6] = Math.Round(damping, 4).ToString();
                                var moc = Convert.ToDouble(splitLine[7]);
                                // A negative field 7 marks relative damping: its absolute value is
                                // scaled the same way (-2 becomes 0.02) and written as the shaft's
                                // DynamicMagnifierPercent. A non-negative value is written
                                // unchanged as RelDamping.
                                if (moc < 0) // relative damping
                                {
                                    moc = Math.Abs(moc);
                                    moc = moc * 0.01;
                                    isRelativeDamping = true;
                                    splitLine[7] = Math.Round(moc, 4).ToString();
                                }

                                
                                // colA is only used from the second mass on, where it names the
                                // previous mass; colB names the mass created now.
                                var colA = "M" + severity;
                                var colB = "M" + (severity + 1);

                                // Masses are laid out left to right, 50 units apart: the first at
                                // X=50, the second at X=100.
                                var shift = 50 + 50 * severity;
                                var place = " { X=" + shift + "; Y=100 }";
                                // The type comes from field 0 alone, so a line matched through
                                // another field becomes an Inertia.
                                if (splitLine[0].Contains("CYLIND") || splitLine[0].Contains("VYLIND"))
                                {
                                   outText.AppendLine("dataModel.Add(" + colB + " = new Cylinder()" + place + ");");
                                   // Cylinders take angles in the order they appear, so the list
                                   // needs at least as many entries as there are cylinder lines;
                                   // fewer make the indexer throw and the method returns an empty
                                   // string.
                                   outText.AppendLine(colB + ".FiringAngleBankA = " + firingAngle[crankNo].Replace(",", ".") + " deg;");
                                   crankNo++;
                                   isCylinder.Add(true);
                                } else
                                {
                                    outText.AppendLine("dataModel.Add(" + colB + " = new Inertia()" + place + ");");
                                    isCylinder.Add(false);
                                }

                                outText.AppendLine(colB + ".MomentOfInertia = " + splitLine[2].Replace(",", ".") + " kg*m^2;");
                                outText.AppendLine(colB + ".DynamicMagnifierPercent = " + splitLine[6].Replace(",", ".") + ";");
                                outText.AppendLine(colB + ".Description='" + splitLine[0] + "';");
                                
                                // The first mass has no shaft. Each later mass is joined to the
                                // previous one, and the shaft's flexibility, diameters and damping
                                // come from the current line's fields 3, 4, 5 and 7.
                                if (severity > 0)
                                {

                                    var isCrankShaft = "S" + severity;
                                    // A Crankthrow needs cylinders on both sides; any Inertia
                                    // neighbour makes it a Stiffness.
                                    if (isCylinder[severity - 1] && isCylinder[severity])
                                    {
                                        outText.AppendLine("dataModel.Add(" + isCrankShaft + " = new Crankthrow(" + colA + "," + colB + "));");
                                    }
                                    else
                                    {
                                        outText.AppendLine("dataModel.Add(" + isCrankShaft + " = new Stiffness(" + colA + "," + colB + "));");
                                    }
                                    outText.AppendLine(isCrankShaft + ".DiamOuter = " + splitLine[4].Replace(",", ".") + " mm;");
                                    outText.AppendLine(isCrankShaft + ".DiamInner = " + splitLine[5].Replace(",", ".") + " mm;");
                                    outText.AppendLine(isCrankShaft + ".TorsionalFlexibility = " + splitLine[3].Replace(",", ".") + ";");
                                    if (isRelativeDamping)
                                    {
                                        outText.AppendLine(isCrankShaft + ".DynamicMagnifierPercent = " + splitLine[7].Replace(",", ".") + ";");
                                    }
                                    else
                                    {
                                        outText.AppendLine(isCrankShaft + ".RelDamping = " + splitLine[7].Replace(",", ".") + " N*s*m/rad;");
                                    }

                                   
                                                                        
                                }
                                // Every mass is also added to the engine, in file order.
                                outText.AppendLine("ManDieselEngine.Add(" + colB + ");");
                                // Increases only for lines that became masses.
                                severity++;
                            }
                        }   
                        
                    }
                    // Written once after the last line, even when no mass was found, though that
                    // case returns null below.
                    outText.AppendLine("dataModel.Add(ManDieselEngine);");
                } // end using
                // nothing found
                if (inertiaStiffness == false) return null;
                
                text.AppendLine();
                // AppendLine ends each line with Environment.NewLine, so splitting on it recovers
                // each statement; the final entry is empty.
                var lines = outText.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                // The sections below pick statements by substring and fix the script order,
                // creating objects before any property refers to them; each section keeps file
                // order.
                text.AppendLine("// Create inertias");
                foreach (var line in lines)
                {
                    if (line.Contains("= new Inertia()") || line.Contains("= new Cylinder()"))
                    {
                        text.AppendLine(line);
                    }
                }
                text.AppendLine("");
                text.AppendLine("// Add mass description");
                foreach (var line in lines)
                {
                    // Every mass description starts with its M name, so this keeps all of them.
                    if (line.Contains("Description") && line.Contains("M"))
                    {
                        text.AppendLine(line);
                    }
                }
                text.AppendLine("");
                text.AppendLine("// Mass moment of inertia");
                foreach (var line in lines)
                {
                    if (line.Contains("MomentOfInertia"))
                    {
                        text.AppendLine(line);
                    }
                }
                text.AppendLine("");
                text.AppendLine("// Mass damping");
                foreach (var line in lines)
                {
                    // Among these statements, a capital S appears only in shaft names. Its absence
                    // here keeps the mass damping, and its presence in the shaft section keeps
                    // only shaft damping.
                    if (line.Contains("DynamicMagnifierPercent") && !line.Contains("S"))
                    {
                        text.AppendLine(line);
                    }
                }
                text.AppendLine("");
                text.AppendLine("// Add stiffness");
                foreach (var line in lines)
                {

                    // Shafts are created after all masses, because each constructor refers to two
                    // masses by name.
                    if (line.Contains("= new Crankthrow(") || line.Contains("= new Stiffness("))
                    {
                        text.AppendLine(line);
                    }
                }
                text.AppendLine("");
                text.AppendLine("// Torsional Flexibility");
                foreach (var line in lines)
                {
                    if (line.Contains("TorsionalFlexibility"))
                    {
                        text.AppendLine(line);
                    }
                }
                text.AppendLine("");
                text.AppendLine("// Shaft damping");
                foreach (var line in lines)
                {
                    if (line.Contains("DynamicMagnifierPercent") || line.Contains("RelDamping"))
                    {
                        // Both DynamicMagnifierPercent and RelDamping shaft lines carry an S name,
                        // so both damping forms land in this section.
                        if (line.Contains("S"))
                        {
                            text.AppendLine(line);
                        }
                    }
                }
                text.AppendLine("");
                text.AppendLine("// Outer diameter");
                foreach (var line in lines)
                {
                    if (line.Contains("DiamOuter"))
                    {
                        text.AppendLine(line);
                    }
                }
                text.AppendLine("");
                text.AppendLine("// Inner diameter");
                foreach (var line in lines)
                {
                    if (line.Contains("DiamInner"))
                    {
                        text.AppendLine(line);
                    }
                }
                text.AppendLine("");
                text.AppendLine("// Group into diesel engine");
                // The engine object is created here, ahead of the collected Add statements, which
                // include dataModel.Add(ManDieselEngine).
                text.AppendLine("ManDieselEngine = new DieselEngine();");
                foreach (var line in lines)
                {
                    if (line.Contains("ManDieselEngine") && line.Contains("Add"))
                    {
                        text.AppendLine(line);
                    }
                }
                text.AppendLine("");
                text.AppendLine("// Engine Properties");
                foreach (var line in lines)
                {
                    // Engine properties, including the NumberOfStrokes line written first, follow
                    // the engine's creation.
                    if (line.Contains("ManDieselEngine") && !line.Contains("Add"))
                    {
                        text.AppendLine(line);
                    }
                }
                text.AppendLine("");
                text.AppendLine("// Firing Angle");
                foreach (var line in lines)
                {
                    // Firing angles come last, after every cylinder they refer to exists.
                    if (line.Contains("FiringAngleBank"))
                    {
                        text.AppendLine(line);
                    }
                }
                return text.ToString();

                }
            catch (Exception)
            {
                // Any exception gives an empty string, which callers can tell apart from the null
                // returned when no mass was found.
                return string.Empty;
            }
                    }


    }
}
