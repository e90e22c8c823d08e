/*
 * Static helpers for a torsional-vibration model made of inertias (masses) joined by stiffness
 * elements, some of them grouped into components such as diesel engines, clutches, dampers, gears
 * and elastic couplings. Elements are found by linear scans of the model, and the shaft train is
 * walked along stiffness links, following either direction or only upstream or downstream. Editor
 * checks decide whether a selection may be grouped, joined by a new stiffness or deleted. Power
 * methods parse custom load curve files, interpolate them, apply cube or linear laws and share
 * consumer demand among generators. Several methods read TvcDataModel.Current instead of a passed
 * model, SetNode must run before the node-based matrix and lookup methods, and
 * SetLimitedPowerForIPowered fills the LimitedPower caps that the power-balance method reads.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.TorsionalVibration.Model.Unit;
using GALDALOR.NMCP.WorkflowManager.BRUM;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    public static partial class TvcDataModelHelper
    {
        #region property

        /// <summary>
        /// Nesting depth of serialization scopes opened through the IsSerializing setter; each true
        /// adds one and each false removes one, so nested scopes stay "serializing" until the
        /// outermost one closes.
        /// </summary>
        private static int _isSerializingCnt;

        public static bool IsSerializing
        {
            // Reports true while any scope opened here is still open, or while the shared XML
            // serializer helper reports serializing. UpdateCustomCurveData reads this to skip
            // parsing curve files during load.
            get { return _isSerializingCnt > 0 || ObjectXMLSerializerHelper.IsSerializing; }
            set
            {
                // The setter stores no flag; it only moves the counter. Callers must pair every
                // true with exactly one false or the getter stays off balance.
                if (value)
                    _isSerializingCnt++;
                else
                    _isSerializingCnt--;
            }
        }


        #region Property
        public static bool IsUnitTesting
        {
            get;
            set;
        }

        public static bool ContainsCylinder { get; set; }

        /// <summary>
        /// Maps a component to its inertias for scripting use; nothing in this class reads or fills
        /// it.
        /// </summary>
        public static IDictionary<BaseComponent, IList<Inertia>> ScriptElements { get; set; }
        #endregion

        #endregion

        #region IsValidName

        /// <summary>
        /// Name (C# identifier) should be unique in tvc.
        /// </summary>
        public static bool IsValidName(string newName, string oldName)
        {
            // A rename to the same name is always accepted, even if that name would now fail the
            // checks. Any other name must be a valid C# identifier under the shared CodeDom
            // provider and must not match any element name in TvcDataModel.Current, not in a model
            // passed by the caller. For example "2ndShaft" fails because an identifier can't start
            // with a digit, and "Shaft1" fails if any element already has that name.
            return (newName == oldName)
                   || (CSharpProvider.IsValidIdentifier(newName) &&
                       TvcDataModel.Current.Data.Elements.All(e => e.Name != newName));

        }
        #endregion

        #region Method

        #region IsMultiBranchedSystem
        /// <summary>
        /// A system counts as multi-branched as soon as one inertia has more than two neighbours.
        /// For example a gear mass linked to an engine shaft, a propeller shaft and a generator
        /// shaft has three neighbours, so the result is true. Neighbours are counted per stiffness,
        /// so two stiffnesses between the same pair of masses also count as two.
        /// </summary>
        public static bool IsMultiBranchedSystem(ITvcModel model)
        {
            bool isMultiBranch = false;
            var elements = model.GetElements<Inertia>();
            foreach (Inertia currentElem in elements)
            {
                var listConnectedInertia = FindAllConnectedInertia(model, currentElem);
                if (listConnectedInertia.Count > 2)
                {
                    isMultiBranch = true;
                    break;
                }
            }
            return isMultiBranch;
        }

        /// <summary>
        /// Decides whether the axis uses pitch ratio instead of speed. This holds when a
        /// propeller's properties for the given operating mode (the current one when null) hold a
        /// custom load whose pitch-ratio, speed and power lists all have the same nonzero length.
        /// Without a current model the answer is false.
        /// </summary>
        public static bool IsUsePitchRatioForAxis(OperatingMode om = null)
        {
            if (TvcDataModel.Current != null)
            {
                var propellers = TvcDataModel.Current.GetElements<Propeller>();
                if (om == null)
                {
                    om = TvcDataModel.Current.CurrentOperatingMode;
                }
                foreach (Element element in propellers)
                {
                    Propeller p = element as Propeller;
                    // A non-propeller entry ends the scan with false at once, even if a later
                    // propeller would qualify.
                    if (p == null)
                    {
                        return false;
                    }
                    // Picks the operating-mode-dependent properties that match om; when none
                    // match, this propeller is skipped.
                    var omDependProperty = OperatingModeDependentProperties.GetProperties(p.OperatingModeDependentPropertieses, om);
                    if (omDependProperty != null &&
                        omDependProperty.IsCustomLoad && omDependProperty.PitchRatios != null &&
                        omDependProperty.Speeds != null && omDependProperty.Powers != null &&
                        omDependProperty.PitchRatios.Count > 0 &&
                        omDependProperty.PitchRatios.Count == omDependProperty.Speeds.Count &&
                        omDependProperty.PitchRatios.Count == omDependProperty.Powers.Count)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        /// <summary>
        /// A consumer's custom curve is usable only when the flag is set, the speed list is not
        /// empty and the power list is the same length. Pitch ratios are not checked here.
        /// </summary>
        public static bool IsCustomLoadOnConsumer(IPowered consumer)
        {
            return consumer.IsCustomLoad && consumer.Speeds != null && consumer.Speeds.Count > 0 &&
                   consumer.Powers != null && (consumer.Speeds.Count == consumer.Powers.Count);
        }

        /// <summary>
        /// Writes the stored curve bytes to a fixed file name in the user temp folder and points
        /// PowerSpeedCurvePath at it. Any old copy is made writable before deletion because
        /// File.Delete fails on read-only files. When the data is empty the old file is still
        /// deleted, but the path is left as it was.
        /// </summary>
        public static void SaveCustomLoadDataToTempFile(IPowered powered)
        {
            var tempPath = Path.GetTempPath();
            string file = Path.Combine(tempPath, @"TvcCustomLoadData.txt");
            if (File.Exists(file))
            {
                FileVisitor.MakeFileWritable(file);
                File.Delete(file);
            }
            if (powered.PowerSpeedCurveData.Length!=0)
            {
                Utilities.WriteAllBytes(file, powered.PowerSpeedCurveData);
                powered.PowerSpeedCurvePath = file;
            }
        }

        /// <summary>
        /// Writes the stored curve bytes to the caller's path, replacing any file there; nothing is
        /// written when the data is empty.
        /// </summary>
        public static void SaveCustomLoadDataToFile(IPowered powered,string path)
        {
            if (powered.PowerSpeedCurveData.Length != 0)
            {
                Utilities.WriteAllBytes(path, powered.PowerSpeedCurveData);
            }
        }

        /// <summary>
        /// Binds a custom load curve file to the operating-mode properties returned for a null mode
        /// and, outside serialization, loads its data into the powered element. It throws when no
        /// properties are found, when the file is missing or when parsing fails.
        /// </summary>
        public static void UpdateCustomCurveData(List<OperatingModeDependentProperties> operatingModeDependentPropertieses,
            string value, IPowered powered)
        {
            OperatingModeDependentProperties properties =
                OperatingModeDependentProperties.GetProperties(operatingModeDependentPropertieses, null);
            if (properties!=null)
            {
                // The path is recorded only after the file is confirmed to exist, so a missing
                // file throws before anything changes.
                if (File.Exists(value))
                {
                    properties.PowerSpeedCurvePath = value;
                }
                else
                {
                    throw new NmcpException("File does not exist.");
                }
                // During serialization only the path is recorded. The curve lists and bytes are
                // left as they are and the file is not read.
                if (!TvcDataModelHelper.IsSerializing)
                {
                    List<double> speeds, powers, pitchRatios;
                    List<List<double>> entrainedWaters;
                    string errorMessage;
                    // The powered element is changed only after a successful parse, so a malformed
                    // file leaves the old curve in place and throws with the parser's message.
                    if (ParseCustomLoadCurve(new FileInfo(value), out speeds, out powers, out pitchRatios,
                        out entrainedWaters, out errorMessage))
                    {
                        powered.Powers = powers;
                        powered.Speeds = speeds;
                        // The raw file bytes are kept so SaveCustomLoadDataToTempFile and
                        // SaveCustomLoadDataToFile can write the curve back out later, even if the
                        // source file is gone.
                        powered.PowerSpeedCurveData = File.ReadAllBytes(value);
                        powered.PitchRatios = pitchRatios;
                        powered.EntrainedWaters = entrainedWaters;
                    }
                    else
                    {
                        throw new NmcpException(errorMessage);
                    }
                }
            }
            else
            {
                throw new NmcpException("No valid operating mode.");
            }
        }

        /// <summary>
        /// parse custom load curve file and get speeds, powers, pitchRatios, entrainedWaters 
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="speeds"></param>
        /// <param name="powers"></param>
        /// <param name="pitchRatios"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        public static bool ParseCustomLoadCurve(FileInfo fi, out List<double> speeds, out List<double> powers, out List<double> pitchRatios, out List<List<double>> entrainedWaters, out string errorMessage)
        {
            // A table starts at a header line containing both SPEED and POWER; the match ignores
            // case and spaces. Optional PITCHRATIO and ENTRAINEDWATER words add columns. Data rows
            // follow until a blank line or end of file, and more tables later in the file append
            // to the same lists. Lines starting with // are skipped.
            bool succeedParseFile = false;
            speeds = new List<double>();
            powers = new List<double>();
            pitchRatios = new List<double>();
            entrainedWaters = new List<List<double>>();
            List<double> wakeSpeedValues = new List<double>();
            List<double> wakeFractionValues = new List<double>();
            // This prefix gathers the row errors; a successful parse replaces it with an empty
            // string.
            errorMessage = "File format is not correct:\r\n";
            try
            {
                char[] spaceChars = " ".ToCharArray();
                using (StreamReader s = fi.OpenText())
                {
                    string line;
                    while ((line = s.ReadLine()) != null)
                    {
                        // Row counter used in error messages; it is 0 for the first data row of a
                        // table.
                        int lineIndex = 0;
                        // All spaces are removed before the comment and header checks, so " //
                        // note" is a comment and "Pitch Ratio" still matches PITCHRATIO.
                        line = line.Replace(" ", "");
                        line = CylinderPressure.FormatDecimalSeparator(line);
                        if (line.StartsWith("//", StringComparison.Ordinal) == false)
                        {
                            var udpperRow = line.ToUpper();
                            if (udpperRow.IndexOf("SPEED", StringComparison.Ordinal) >= 0 && udpperRow.IndexOf("POWER", StringComparison.Ordinal) >= 0)
                            {
                                bool containPitchRatio = udpperRow.IndexOf("PITCHRATIO", StringComparison.Ordinal) >= 0;
                                bool containEntrainedWater = udpperRow.IndexOf("ENTRAINEDWATER", StringComparison.Ordinal) >= 0;
                                // Data rows are read fresh from the reader, not space-stripped,
                                // because their values must still split on spaces.
                                line = s.ReadLine();
                                while (String.IsNullOrWhiteSpace(line) == false)
                                {
                                    line = CylinderPressure.FormatLine(line);
                                    string[] values = line.Split(spaceChars);
                                    // A row must hold two to four values. For example "100 2500"
                                    // gives speed 100 and power 2500, and a five-value row fails
                                    // with its row number.
                                    if (values.Length < 2 || values.Length > 4)
                                    {
                                        errorMessage = errorMessage + " - Line " + lineIndex.ToString(CultureInfo.InvariantCulture) +
                                                       ": line content doesn't match the required format.\r\n";
                                        errorMessage = errorMessage +
                                                       "Please go to 'Getting Started - Input file example - Nauticus Torsional Vibration - Digitized custom load curve - Nauticus format.txt' for more details.";
                                        return false;
                                    }
                                    int index = 0;
                                    // With a pitch-ratio column, the third value is the pitch
                                    // ratio and index becomes 1, which moves the entrained-water
                                    // column from position 2 to position 3.
                                    if (containPitchRatio)
                                    {
                                        pitchRatios.Add(Convert.ToDouble(values[2]));
                                        index = 1;
                                    }
                                    speeds.Add(Convert.ToDouble(values[0]));
                                    powers.Add(Convert.ToDouble(values[1]));
                                    // Only the first two speeds are compared, so two equal leading
                                    // speeds such as 100 and 100 are rejected unless pitch ratio
                                    // varies instead. In that case speed may stay constant.
                                    if (IsEqualConsequtive(speeds) && !containPitchRatio)
                                    {
                                        errorMessage = errorMessage + "The speed can't be constant.\r\n";
                                        errorMessage = errorMessage +
                                                       "Please go to 'Getting Started - Input file example - Nauticus Torsional Vibration - Digitized custom load curve - Nauticus format.txt' for more details.";
                                        return false;
                                    }
                                    if (containPitchRatio && IsEqualConsequtive(pitchRatios))
                                    {
                                        errorMessage = errorMessage + "The pitch ratio can't be constant.\r\n";
                                        errorMessage = errorMessage +
                                                       "Please go to 'Getting Started - Input file example - Nauticus Torsional Vibration - Digitized custom load curve - Nauticus format.txt' for more details.";
                                        return false;
                                    }
                                    // Entrained water is read only from rows that carry exactly
                                    // one extra column, so the wake lists may end up shorter than
                                    // the speed list.
                                    if (containEntrainedWater && values.Length == 3 + index)
                                    {
                                        if (containPitchRatio)
                                        {
                                            wakeSpeedValues.Add(Convert.ToDouble(values[2]));
                                        }
                                        else
                                        {
                                            // Without a pitch-ratio column, the row speed is the x
                                            // value of the wake curve.
                                            wakeSpeedValues.Add(Convert.ToDouble(values[0]));
                                        }
                                        wakeFractionValues.Add(Convert.ToDouble(values[2 + index]));
                                    }
                                    // Peek guards the end of file: ReadLine would return null
                                    // there and Trim would throw, so an empty string is used to
                                    // end the row loop instead.
                                    line = s.Peek() >= 0 ? s.ReadLine().Trim() : String.Empty;
                                    lineIndex++;
                                }
                                // A header counts as success even when no data rows follow it,
                                // which leaves the lists empty.
                                succeedParseFile = true;
                            }
                        }
                    }
                }
            }
            catch
            {
                errorMessage = errorMessage +
                                   "Please go to 'Getting Started - Input file example - Nauticus Torsional Vibration - Digitized custom load curve - Nauticus format.txt' for more details.";
                return false;
            }
            if (succeedParseFile)
            {
                errorMessage = string.Empty;
                // On success entrainedWaters always has two lists: index 0 holds the x values and
                // index 1 holds the wake fractions. GetEntrainedWater reads them in that order.
                entrainedWaters.Add(wakeSpeedValues);
                entrainedWaters.Add(wakeFractionValues);
            }
            else
            {
                // No header line was found in the file, so the result is false with the generic
                // hint.
                errorMessage = errorMessage +
                                   "Please go to 'Getting Started - Input file example - Nauticus Torsional Vibration - Digitized custom load curve - Nauticus format.txt' for more details.";
            }
            return succeedParseFile;
        }

        /// <summary>
        /// parse torque capacity curve file and get speed ratios, torque ratios 
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="speedRatios"></param>
        /// <param name="torqueRatios"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        public static bool ParseTorqueCapacityCurve(FileInfo fi, out List<double> speedRatios, out List<double> torqueRatios, out string errorMessage)
        {
            // Reads a two-column table of speed ratio and torque ratio. The first line that is not
            // a comment, not empty and does not contain "Speed" starts the table, and the rows run
            // until a blank line. The "Speed" check here is case-sensitive, unlike the custom load
            // parser.
            bool succeedParseFile = false;
            speedRatios = new List<double>();
            torqueRatios = new List<double>();
            errorMessage = "File format is not correct:\r\n";
            try
            {
                char[] spaceChars = " ".ToCharArray();
                using (StreamReader s = fi.OpenText())
                {
                    string line;
                    while ((line = s.ReadLine()) != null)
                    {
                        int lineIndex = 0;
                        line = line.Replace(" ", "");
                        line = CylinderPressure.FormatDecimalSeparator(line);
                        if (line.StartsWith("//", StringComparison.Ordinal) == false && line.Contains("Speed") == false)
                        {
                            if (!line.Equals(""))
                            {
                                while (String.IsNullOrWhiteSpace(line) == false)
                                {
                                    line = CylinderPressure.FormatLine(line);
                                    string[] values = line.Split(spaceChars);
                                    // Each row must split into exactly two values after
                                    // FormatLine; any other count fails with the row number.
                                    if (values.Length != 2)
                                    {
                                        errorMessage = errorMessage + " - Line " + lineIndex.ToString(CultureInfo.InvariantCulture) +
                                                       ": line content doesn't match the required format.\r\n";
                                        errorMessage = errorMessage +
                                                       "Please go to 'Getting Started - Input file example - Nauticus Torsional Vibration - Digitized custom load curve - Nauticus format.txt' for more details.";
                                        return false;
                                    }
                                    speedRatios.Add(Convert.ToDouble(values[0]));
                                    torqueRatios.Add(Convert.ToDouble(values[1]));
                                    // As in the load-curve parser, Peek stops the loop at end of
                                    // file before a null line could reach Trim.
                                    line = s.Peek() >= 0 ? s.ReadLine().Trim() : String.Empty;
                                    lineIndex++;
                                }
                                // Reaching here with at least the first row read marks success;
                                // later blocks in the file append to the same lists.
                                succeedParseFile = true;
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any exception during reading or conversion gives false with the generic hint.
                errorMessage = errorMessage +
                                   "Please go to 'Getting Started - Input file example - Nauticus Torsional Vibration - Digitized custom load curve - Nauticus format.txt' for more details.";
                return false;
            }
            if (succeedParseFile)
            {
                errorMessage = string.Empty;
            }
            else
            {
                errorMessage = errorMessage +
                                   "Please go to 'Getting Started - Input file example - Nauticus Torsional Vibration - Digitized custom load curve - Nauticus format.txt' for more details.";
            }
            return succeedParseFile;
        }

        /// <summary>
        /// Check if the first two data in the list are equal
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        private static bool IsEqualConsequtive(List<double> parameter)
        {
            // The loop body returns on its first pass, so only elements 0 and 1 are ever compared,
            // with exact double equality. Lists with fewer than two entries give false. For
            // example [100, 100, 120] gives true and [100, 120, 120] gives false.
            int i = 0;
            while (i < parameter.Count - 1)
            {
                if (parameter[i] == parameter[i + 1])
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Linear equation interpolation
        /// </summary>
        /// <param name="lstX"></param>
        /// <param name="lstY"></param>
        /// <param name="givenX"></param>
        /// <returns></returns>
        private static double LinearInterpolate(List<double> lstX, List<double> lstY, double givenX, bool propellerLaw = true)
        {
            // The x values are expected in ascending order, with a y value at every index. Any
            // exception, such as indexing an empty list, is rethrown as an NmcpException about the
            // custom load file format.
            try
            {
                double interpolateValue;
                for (int i = 0; i < lstX.Count; i++)
                {
                    // An x within 1e-6 of a table point returns that point's y unchanged, which
                    // avoids a zero-width interval below.
                    if (Math.Abs(lstX[i] - givenX) < 1e-006)
                        return lstY[i];
                }

                interpolateValue = 0;
                // Below the first point with propellerLaw set and a positive first x, y scales
                // with the cube of x from the first point. For example x = [50, 100], y = [200,
                // 1000] and givenX = 25 give 200 / 125000 * 15625 = 25. Otherwise the first y is
                // used.
                if (givenX < lstX[0])
                {
                    if ((lstX[0] > 0) & propellerLaw)
                    {
                        interpolateValue = lstY[0] / Math.Pow(lstX[0], 3) * Math.Pow(givenX, 3);
                    }
                    else
                    {
                        interpolateValue = lstY[0];
                    }
                }
                else
                {
                    // Above the last point the last y is used, with no extrapolation.
                    if (givenX > lstX[lstX.Count - 1]) interpolateValue = lstY[lstX.Count - 1];
                    else
                    {
                        double X0 = lstX[0];
                        double X1 = lstX[0];
                        double Y0 = lstY[0];
                        double Y1 = lstY[0];

                        // Scans for the first x above givenX while keeping the point before it as
                        // the left end. For givenX = 75 with x = [50, 100] the bracket is 50..100.
                        for (int i = 0; i < lstX.Count; i++)
                        {
                            if ((givenX > X0) && (givenX < lstX[i]))
                            {
                                X1 = lstX[i];
                                Y1 = lstY[i];
                                break;
                            }
                            X0 = lstX[i];
                            Y0 = lstY[i];
                        }

                        // Straight-line value between the bracketing points: with y = [200, 1000]
                        // and givenX = 75 this is 200 + 25 * 800 / 50 = 600.
                        interpolateValue = Y0 + (((givenX - X0) * (Y1 - Y0)) / (X1 - X0));
                    }
                }
                return interpolateValue;
            }
            catch (System.Exception)
            {
                throw new NmcpException("Linear interpolate error, the custom load file format is not correct!");
            }

        }

        #region Find Class Element by Guid
        /// <summary>
        /// True when any stiffness joins the two inertias, whichever end is the origin.
        /// </summary>
        internal static bool IsStiffnessExistBetweenInertias(ITvcModel model, Guid src, Guid dst)
        {
            foreach (Element currentElem in model.GetElements<Stiffness>())
            {
                if (src == ((Stiffness)currentElem).OriginalInertiaOid && dst == ((Stiffness)currentElem).DestinationInertiaOid ||
                    dst == ((Stiffness)currentElem).OriginalInertiaOid && src == ((Stiffness)currentElem).DestinationInertiaOid)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first stiffness, in model order, joining the two inertias in either
        /// direction, or null. When two stiffnesses join the same pair, only the first is returned.
        /// </summary>
        public static Stiffness FindStiffnessBetweenInertias(ITvcModel model, Guid src, Guid dst)
        {
            foreach (Element currentElem in model.GetElements<Stiffness>())
            {
                if (src == ((Stiffness)currentElem).OriginalInertiaOid && dst == ((Stiffness)currentElem).DestinationInertiaOid ||
                    dst == ((Stiffness)currentElem).OriginalInertiaOid && src == ((Stiffness)currentElem).DestinationInertiaOid)
                {
                    return ((Stiffness)currentElem);
                }
            }
            return null;
        }

        /// <summary>
        /// Linear scan over all elements for a matching Oid. Returns null for a null model or an
        /// unknown guid. Every guid lookup in this class goes through here, so each graph step
        /// costs a full scan.
        /// </summary>
        public static Element FindElementByGuid(ITvcModel model, Guid guid)
        {
            Element findedElem = null;
            if (model != null)
            {
                foreach (Element currentElem in model.GetElements<Element>())
                {
                    if (currentElem.Oid == guid)
                    {
                        findedElem = currentElem;
                        break;
                    }
                }
            }
            return findedElem;
        }

        /// <summary>
        /// Counts the stiffness ends that touch the inertia. One or none means a free end: a mass
        /// at the end of a shaft line has one shaft and gives true, and a mass between two shafts
        /// gives false. A null model also gives true.
        /// </summary>
        public static bool IsFreeEnd(ITvcModel model, Guid guid)
        {
            int cnt = 0;
            if (model != null)
            {
                foreach (Stiffness currentElem in model.GetElements<Stiffness>())
                {
                    if (currentElem.DestinationInertiaOid == guid ||
                        currentElem.OriginalInertiaOid == guid)
                    {
                        cnt++;
                    }
                }
            }
            if (cnt > 1)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// The scripting service is asked first, and its answer is used only if it is an Element.
        /// Otherwise the first model element with the same ScriptableName is returned, or null when
        /// none matches.
        /// </summary>
        public static Element FindElementByScriptName(ITvcModel model, string scriptName)
        {
            Element result;

            if (model.ScriptingService != null)
            {
                Element getValue = model.ScriptingService.GetValue(scriptName) as Element;
                if (getValue != null)
                    return getValue;
            }

            result = null;
            foreach (Element item in model.GetElements<Element>().Where(element => element.ScriptableName == scriptName))
            {
                result = item;
                break;
            }
            return result;
        }

        /// <summary>
        /// Matches on both type and Index, so FindElementByIndex&lt;Propeller&gt;(model, 3) ignores
        /// a shaft that also has index 3. Throws instead of returning null when nothing matches.
        /// </summary>
        public static T FindElementByIndex<T>(ITvcModel model, int index) where T : Element
        {
            T foundElement = null;
            foreach (Element element in model.GetElements<Element>())
            {
                if (element is T && element.Index == index)
                {
                    foundElement = element as T;
                    break;
                }
            }
            if (foundElement == null)
                throw new NmcpException(string.Format("Cannot find the element with index : {0}", index));
            return foundElement;
        }

        /// <summary>
        /// Returns the first operating mode with the given Index and throws when none has it.
        /// </summary>
        public static OperatingMode FindOperatingModeByIndex(ITvcModel model, int index)
        {
            OperatingMode result = null;
            foreach (OperatingMode om in model.Data.OperatingModes)
            {
                if (om.Index == index)
                {
                    result = om;
                    break;
                }
            }
            if (result == null)
                throw new NmcpException(string.Format("Cannot find the operating mode with index : {0}", index));
            return result;
        }

        /// <summary>
        /// Collects the neighbours of an inertia across every stiffness, in either direction. A
        /// neighbour is listed once per stiffness, so parallel stiffnesses give repeats, and ends
        /// whose guid doesn't resolve to an inertia are dropped.
        /// </summary>
        public static IList<Inertia> FindAllConnectedInertia(ITvcModel model, Inertia startInertia)
        {
            List<Inertia> findedInerList = new List<Inertia>();
            if (model != null)
            {
                foreach (Element currentElem in model.GetElements<Stiffness>())
                {
                    if (((Stiffness)currentElem).DestinationInertiaOid == startInertia.Oid)
                    {
                        Inertia inertia = FindElementByGuid(model, ((Stiffness)currentElem).OriginalInertiaOid) as Inertia;
                        if (inertia != null)
                            findedInerList.Add(inertia);
                    }
                    if (((Stiffness)currentElem).OriginalInertiaOid == startInertia.Oid)
                    {
                        Inertia inertia = FindElementByGuid(model, ((Stiffness)currentElem).DestinationInertiaOid) as Inertia;
                        if (inertia != null)
                            findedInerList.Add(inertia);
                    }
                }
            }
            return findedInerList;
        }

        /// <summary>
        /// Only stiffnesses that end at the start inertia are used, and their origins are returned.
        /// These are the upstream neighbours.
        /// </summary>
        public static IList<Inertia> FindAllPrevioursConnectedInertia(ITvcModel model, Inertia startInertia)
        {
            List<Inertia> findedInerList = new List<Inertia>();
            if (model != null)
            {
                foreach (Element currentElem in model.GetElements<Stiffness>())
                {
                    if (((Stiffness)currentElem).DestinationInertiaOid == startInertia.Oid)
                    {
                        Inertia inertia =
                            FindElementByGuid(model, ((Stiffness)currentElem).OriginalInertiaOid) as Inertia;
                        if (inertia != null)
                            findedInerList.Add(inertia);
                    }
                }
            }
            return findedInerList;
        }

        /// <summary>
        /// Walks upstream from the first list entry while the predecessor is still in the list, and
        /// returns the earliest such inertia. For a chain A→B→C and the list [C, B, A], the walk
        /// goes C to B to A and stops because A has no predecessor, so A is returned.
        /// </summary>
        public static Inertia FindFirstInertia(ITvcModel model, IList<Element> listInertia)
        {
            Inertia previousConnInertia, result = listInertia[0] as Inertia;
            while ((previousConnInertia = FindPreviousConnectedInertia(model, result)) != null)
            {
                if (!listInertia.Contains(previousConnInertia))
                    break;
                result = previousConnInertia;
            }
            return result;
        }

        /// <summary>
        /// Takes the first stiffness in model order that ends at the start inertia (previous) or
        /// begins at it (forward), and returns its other end. At a branch only that first link is
        /// followed. The result is null when there is no such link or the other end isn't an
        /// inertia.
        /// </summary>
        internal static Inertia FindConnectedInertia(ITvcModel model, Inertia startInertia, bool previous)
        {
            if (model == null) return null;
            Inertia findedInertia = null;
            Stiffness findedStiffness = null;
            foreach (Element currentElem in model.GetElements<Stiffness>())
            {
                if ((((Stiffness)currentElem).DestinationInertiaOid == startInertia.Oid && previous) || (((Stiffness)currentElem).OriginalInertiaOid == startInertia.Oid && !previous))
                {
                    findedStiffness = (Stiffness)currentElem;
                    break;
                }
            }
            if (findedStiffness != null)
            {
                if (previous)
                {
                    findedInertia = FindElementByGuid(model, findedStiffness.OriginalInertiaOid) as Inertia;
                }
                else
                {
                    findedInertia = FindElementByGuid(model, findedStiffness.DestinationInertiaOid) as Inertia;
                }
            }
            return findedInertia;
        }

        internal static Inertia FindPreviousConnectedInertia(ITvcModel model, Inertia startInertia)
        {
            return FindConnectedInertia(model, startInertia, true);
        }

        public static Inertia FindForwardConnectedInertia(ITvcModel model, Inertia startInertia)
        {
            return FindConnectedInertia(model, startInertia, false);
        }

        /// <summary>
        /// Turns an element into the inertia a walk starts from. An inertia is used as is. For a
        /// stiffness, a backward walk starts at its origin and a forward walk at its destination,
        /// so the walk begins at the end lying in the walk direction. A component starts at the
        /// first inertia in its list, and any other element gives null.
        /// </summary>
        private static Inertia GetStartInertia(ITvcModel model, Element startElement, bool previous)
        {
            if (model == null) return null;
            if (startElement is Inertia) return startElement as Inertia;
            if (startElement is Stiffness)
            {
                Stiffness ss = startElement as Stiffness;
                return (previous ? FindElementByGuid(model, ss.OriginalInertiaOid) : FindElementByGuid(model, ss.DestinationInertiaOid)) as Inertia;
            }
            if (startElement is BaseComponent)
            {
                BaseComponent bc = startElement as BaseComponent;
                return FindElementByGuid(model, bc.ListInertiaOid[0]) as Inertia;
            }

            return null;
        }

        /// <summary>
        /// Resolves the start inertia as GetStartInertia does, then searches along the chain for
        /// the first inertia of type T.
        /// </summary>
        public static T FindInertiaInSameSubSystem<T>(ITvcModel model, Element startElement, bool previous) where T : Inertia
        {
            if (model == null) return null;
            Inertia parentInertia = GetStartInertia(model, startElement, previous);
            if (parentInertia != null)
            {
                return FindInertiaInSameSubSystem<T>(model, parentInertia, previous);
            }
            return null;
        }

        /// <summary>
        /// Checks the start inertia first, then steps one link at a time in the chosen direction
        /// and returns the first inertia of type T. Each step follows only the first matching link,
        /// so side branches are never searched, and the result is null when the chain ends without
        /// a match.
        /// </summary>
        public static T FindInertiaInSameSubSystem<T>(ITvcModel model, Inertia startInertia, bool previous) where T : Inertia
        {
            // there may be more than one PowerGenerator, now we only consider one   
            if (model == null) return null;
            T foundPowerGenerator = null;
            for (Inertia inertia = startInertia; inertia != null; inertia = previous ? FindPreviousConnectedInertia(model, inertia) : FindForwardConnectedInertia(model, inertia))
            {
                if (inertia is T)
                {
                    foundPowerGenerator = inertia as T;
                    break;
                }
            }

            return foundPowerGenerator;
        }

        /// <summary>
        /// Gives inertias the node numbers 1..n and stiffnesses 1..m, in GetElements order, leaving
        /// 0 unused. GetAdjNode, FindInertiaByNode and the branch search read these numbers, so
        /// this must run first and again after any change to the element list.
        /// </summary>
        public static void SetNode(ITvcModel model)
        {
            List<Inertia> listInertias = model.GetElements<Inertia>().Select(element => element as Inertia).ToList();
            for (int i = 1; i <= listInertias.Count; i++)
            {
                listInertias[i - 1].Node = i;
            }

            List<Stiffness> listStiffnesses = model.GetElements<Stiffness>().Select(element => element as Stiffness).ToList();
            for (int i = 1; i <= listStiffnesses.Count; i++)
            {
                listStiffnesses[i - 1].Node = i;
            }
        }

        /// <summary>
        /// Builds a symmetric 0/1 adjacency matrix of size (n+1)×(n+1) indexed by node number, with
        /// row and column 0 unused. A stiffness between nodes 2 and 3 sets both [2,3] and [3,2].
        /// Stiffnesses whose ends don't resolve to inertias are skipped.
        /// </summary>
        internal static int[,] GetAdjNode(ITvcModel model)
        {
            int noOfInertia = model.GetElements<Inertia>().Count;
            int[,] adjNode = new int[noOfInertia + 1, noOfInertia + 1];
            List<Stiffness> listStiffness = model.GetElements<Stiffness>().Select(ele => (Stiffness)ele).ToList();
            foreach (Stiffness stiffness in listStiffness)
            {
                Inertia orgInertia = FindElementByGuid(model, stiffness.OriginalInertiaOid) as Inertia;
                Inertia dstInertia = FindElementByGuid(model, stiffness.DestinationInertiaOid) as Inertia;

                if (orgInertia != null && dstInertia != null)
                {
                    adjNode[orgInertia.Node, dstInertia.Node] = 1;
                    adjNode[dstInertia.Node, orgInertia.Node] = 1;
                }
            }
            return adjNode;
        }
        /// <summary>
        /// A stiffness flagged for the worst-phase-angle criterion wins. Failing that, the
        /// stiffness between the first propeller and its upstream neighbour is used, looked up in
        /// TvcDataModel.Current instead of the passed model. The result is null when neither
        /// exists.
        /// </summary>
        public static Stiffness GetWorstPhaseAngleRefShaft(ITvcModel model)
        {
            foreach (Stiffness stiffness in model.GetElements<Stiffness>())
            {
                if (stiffness.WorstPhaseAngleCriteria)
                {
                    return stiffness;
                }
            }

            var propeller = model.Data.Elements.OfType<Propeller>().FirstOrDefault();
            if (propeller != null)
            {
                var preInertia = FindPreviousConnectedInertia(TvcDataModel.Current, propeller);
                if (preInertia != null)
                {
                    return FindStiffnessBetweenInertias(TvcDataModel.Current, propeller.Oid, preInertia.Oid);
                }
            }
            return null;
        }

        /// <summary>
        /// Get the adjancent list separate by two branch.
        /// </summary>
        private static void UndirectedGraphTwoBranch(ITvcModel model, int[,] adjNode, Stiffness targetStiffness, ref int[] orgVisitedNode, ref int[] desVisitedNode)
        {
            // Both ends must resolve to inertias with node numbers already set by SetNode.
            int orginalNode = ((FindElementByGuid(model, targetStiffness.OriginalInertiaOid) as Inertia)).Node;
            int desNode = ((FindElementByGuid(model, targetStiffness.DestinationInertiaOid) as Inertia)).Node;

            // Cutting the target edge in the caller's matrix splits the graph, so each search
            // below stays on its own side. If the shaft lies on a closed loop, the two sides
            // overlap.
            adjNode[orginalNode, desNode] = 0;
            adjNode[desNode, orginalNode] = 0;

            int noOfInertia = model.GetElements<Inertia>().Count;

            UndirectedGraphTraversalDFS(noOfInertia, adjNode, ref orgVisitedNode, orginalNode);
            UndirectedGraphTraversalDFS(noOfInertia, adjNode, ref desVisitedNode, desNode);
        }

        /// <summary>
        /// Searched the node, which was start from 1, the value in visitNode is the node.
        /// </summary>
        private static void UndirectedGraphTraversalDFS(int massAmount, int[,] adjNode, ref int[] visitedNode, int startNode)
        {
            // Iterative depth-first search. Each node is pushed at most once, so massAmount+1
            // stack slots are enough, with slot 0 unused and top == 0 meaning empty. The start
            // node is marked 1 and every other reached node is marked with its own number, so any
            // nonzero entry means visited.
            int[] stack = new int[massAmount + 1];
            int top = 1;

            visitedNode[startNode] = 1;
            stack[top] = startNode;

            while (top != 0)
            {
                bool isPush = false;
                // The node on top is scanned again from node 1 each time, and the first unvisited
                // neighbour is pushed. For the chain 1-2-3-4 with edge 2-3 cut and start 3, this
                // pushes 4, then pops 4 and 3, leaving {3, 4} marked.
                startNode = stack[top];
                for (int loopNode = 1; loopNode < massAmount + 1; loopNode++)
                {
                    if (adjNode[startNode, loopNode] == 1 && visitedNode[loopNode] == 0)
                    {
                        top = top + 1;
                        stack[top] = loopNode;
                        visitedNode[loopNode] = loopNode;

                        isPush = true;
                        break;
                    }
                }

                if (isPush == false)
                {
                    top = top - 1;
                }

            }
        }

        /// <summary>
        /// Update the target inertia property
        /// </summary>
        public static void SetTransferedPower(ITvcModel model, Stiffness targetStiffness, bool isMcrPower = true)
        {
            // Renumbers the nodes, cuts the target shaft, sums the power on each side and stores
            // the larger absolute sum as the power the shaft transfers. For example an engine of
            // 1000 kW on one side and a propeller of 1000 kW on the other give +1000 and -1000, so
            // 1000 is stored. TransferredMcrPower is set even when actual power is used.
            SetNode(model);
            int[,] orgAdjNode = GetAdjNode(model);

            int noOfInertia = model.GetElements<Inertia>().Count;
            int[] orgVisitedNode = new int[noOfInertia + 1];
            int[] desVisitedNode = new int[noOfInertia + 1];

            UndirectedGraphTwoBranch(model, orgAdjNode, targetStiffness, ref orgVisitedNode, ref desVisitedNode);

            RateOfEnergy orgBranchPower = new RateOfEnergy(0);
            RateOfEnergy desBranchPower = new RateOfEnergy(0);
            for (int i = 1; i < noOfInertia + 1; i++)
            {
                orgBranchPower += GetPowerInNodes(model, orgVisitedNode, i, isMcrPower);
                desBranchPower += GetPowerInNodes(model, desVisitedNode, i, isMcrPower);
            }

            targetStiffness.TransferredMcrPower.Amount = Math.Max(Math.Abs(orgBranchPower.Amount), Math.Abs(desBranchPower.Amount));
        }

        /// <summary>
        /// Search each inertia available node, and add the node power up.
        /// </summary>
        /// <param name="visitedNode">The array which included all of the inertia, 0 means not in the branch, others means in the branch.</param>
        /// <param name="node">The node, start from 1, end is the inertiaAmount</param>
        private static RateOfEnergy GetPowerInNodes(ITvcModel model, int[] visitedNode, int node, bool isMcrPower)
        {
            // Generators add positive power, consumers add negative power and plain inertias add
            // zero. A cylinder of a Vee-type engine is counted twice: 250 kW MCR gives 500 kW.
            RateOfEnergy power = new RateOfEnergy(0);
            if (visitedNode[node] != 0)
            {
                // The node number is turned back into an inertia through the numbers set by
                // SetNode in the same call.
                Inertia e = FindInertiaByNode(model, node);
                if (e is PowerGenerateInertia)
                {
                    if (e is Cylinder)
                    {
                        Cylinder cylinder = e as Cylinder;
                        DieselEngine helper = Cylinder.ParentDiesel(cylinder);
                        if (helper != null && helper.EngineType == DieselType.Vee)
                        {
                            power = isMcrPower ? cylinder.PowerMCR * 2 : cylinder.ActualPower * 2;
                        }
                        else
                        {
                            power = isMcrPower ? cylinder.PowerMCR : cylinder.ActualPower;
                        }
                    }
                    else
                    {
                        PowerGenerateInertia temp = e as PowerGenerateInertia;
                        power = isMcrPower ? temp.PowerMCR : temp.ActualPower;
                    }
                }     
                else if (e is PowerConsumerInertia)
                {
                    PowerConsumerInertia temp = e as PowerConsumerInertia;
                    power = isMcrPower ? -temp.PowerMCR : -temp.ActualPower;
                }
            }
            return power;
        }

        /// <summary>
        /// get inertia by node
        /// </summary>
        /// <param name="model"></param>
        /// <param name="node"></param>
        /// <returns></returns>
        private static Inertia FindInertiaByNode(ITvcModel model, int node)
        {
            // Returns the first inertia with the given node number, or null. The numbers are only
            // current after the latest SetNode.
            foreach (var tempInertia in model.GetElements<Inertia>().Select(ele => ele as Inertia))
            {
                if (tempInertia != null && tempInertia.Node == node)
                {
                    return tempInertia;
                }
            }
            return null;
        }

        /// <summary>
        /// get stiffness by node
        /// </summary>
        /// <param name="model"></param>
        /// <param name="node1"></param>
        /// /// <param name="node2"></param>
        /// <returns></returns>
        internal static Stiffness FindStiffnessBetweenNodes(ITvcModel model, int node1, int node2)
        {
            // Returns null if either node number has no inertia; otherwise it finds the linking
            // stiffness in either direction.
            var inertia1 = FindInertiaByNode(model, node1);
            var inertia2 = FindInertiaByNode(model, node2);
            if (inertia1 != null && inertia2 != null)
            {
                return FindStiffnessBetweenInertias(model, inertia1.Oid, inertia2.Oid);
            }
            return null;
        }

        /// <summary>
        /// Collects every inertia reachable from the start without crossing a gear Mesh, so each
        /// meshed shaft line forms its own branch. The start inertia comes first in the result.
        /// </summary>
        public static IList<Inertia> GetAllInertiasInSameBranch(ITvcModel model, Inertia inertia)
        {
            var ret = new List<Inertia>();
            var visited = new List<Inertia>();
            GetAllInertiasInSameBranchSub(model, inertia, ret, visited);


            return ret;
        }

        private static void GetAllInertiasInSameBranchSub(ITvcModel model, Inertia inertia, IList<Inertia> ret, IList<Inertia> visited)
        {
            // The visited list stops repeat visits on loops and parallel stiffnesses, which would
            // otherwise recurse without end.
            if (visited.Contains(inertia))
            {
                return;
            }
            ret.Add(inertia);
            visited.Add(inertia);

            foreach (Inertia connectedInertia in FindAllConnectedInertia(model, inertia))
            {
                var st = FindStiffnessBetweenInertias(model, inertia.Oid, connectedInertia.Oid);
                // Mesh links are not followed, which keeps the two sides of a gear mesh in
                // separate branches.
                if (st is Mesh)
                {
                    continue;
                }
                GetAllInertiasInSameBranchSub(model, connectedInertia, ret, visited);
            }
            // Clutch halves are joined to each other with no stiffness between them
            // (CanElementsBeGroupedIntoClutch requires none), so the walk jumps to both halves
            // explicitly to keep them in one branch.
            BaseComponent bc = FindParentGroup(model, inertia);
            if (bc != null && bc is Clutch)
            {
                Clutch clutch = (Clutch)bc;
                GetAllInertiasInSameBranchSub(model, clutch.GetPrimaryInertia(), ret, visited);
                GetAllInertiasInSameBranchSub(model, clutch.GetSecondaryInertia(), ret, visited);

            }


        }

        /// <summary>
        /// Scans in list order. An inertia inside a diesel engine returns the engine, and otherwise
        /// an inertia that is itself powered returns itself. A later entry is never reached once an
        /// earlier one matches.
        /// </summary>
        public static IPowered FindPoweredElement(ITvcModel model, IList<Inertia> listInertias)
        {
            foreach (Inertia inertia in listInertias)
            {
                BaseComponent bc = FindParentGroup(model, inertia);
                if (bc != null && bc is DieselEngine)
                {
                    return bc as DieselEngine;
                }
                if (inertia is IPowered)
                {
                    return inertia as IPowered;
                }
            }
            return null;
        }

        /// <summary>
        /// Same scan as FindPoweredElement, except that only generating inertias qualify on their
        /// own, so consumers such as propellers are passed over.
        /// </summary>
        public static IPowered FindPoweredGenerateElement(ITvcModel model, IList<Inertia> listInertias)
        {
            foreach (Inertia inertia in listInertias)
            {
                BaseComponent bc = FindParentGroup(model, inertia);
                if (bc != null && bc is DieselEngine)
                {
                    return bc as DieselEngine;
                }
                if (inertia is PowerGenerateInertia)
                {
                    return inertia as IPowered;
                }
            }
            return null;
        }

        public static IPowered FindPoweredElement(ITvcModel model, Element inertia, bool previous)
        {
            // there may be more than one PowerGenerator, now we only consider one   
            IPowered foundPowered = null;
            // Finds the nearest generating inertia along the chain in the chosen direction; if it
            // sits in a diesel engine, the engine is returned in its place.
            PowerGenerateInertia powerGenerator = FindInertiaInSameSubSystem<PowerGenerateInertia>(model, inertia, previous);
            if (powerGenerator != null)
            {
                BaseComponent bc = FindParentGroup(model, powerGenerator);
                if (bc != null && bc is DieselEngine)
                {
                    foundPowered = bc as DieselEngine;
                }
                else
                {
                    foundPowered = powerGenerator;
                }
            }
            return foundPowered;
        }

        /// <summary>
        /// True when the element's Oid appears in the inertia list of any component of type T. With
        /// T = BaseComponent, any grouping counts.
        /// </summary>
        public static bool IsInertiaGrouped<T>(ITvcModel model, Element element) where T : BaseComponent
        {
            if (model != null)
            {
                return (
                    from T component in model.GetElements<T>()
                    from id in component.ListInertiaOid
                    select id).Any(id => id == element.Oid);
            }
            return false;
        }

        /// <summary>
        /// Every damper is examined. A damper with a missing ring or casing, missing damper
        /// stiffness or non-viscous type is skipped.
        /// </summary>
        public static bool IsViscousDamperRing(ITvcModel model, Inertia inertia)
        {
            if (model != null)
            {
                foreach (Damper damper in model.GetElements<Damper>())
                {
                    // A damper counts only when it has both a ring and a casing, the two are
                    // joined by a DamperStiffness, and that stiffness is viscous. Only the ring
                    // can then match; the casing gives false.
                    Inertia ring = damper.Ring;
                    Inertia casing = damper.Casing;
                    if (ring == null || casing == null)
                    {
                        continue;
                    }
                    var stiff = FindStiffnessBetweenInertias(model, ring.Oid, casing.Oid) as DamperStiffness;
                    if (stiff == null)
                    {
                        continue;
                    }
                    if (stiff.Type != DamperStiffnessType.Viscous)
                    {
                        continue;
                    }

                    if (inertia.Oid == ring.Oid)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public static bool IsStiffnessGrouped<T>(ITvcModel model, Stiffness element) where T : BaseComponent
        {
            // True only when some single component of type T holds both ends of the stiffness;
            // ends held by two different components give false.
            foreach (T bc in model.GetElements<T>())
            {
                bool hasOrigin = false, hasDestination = false;
                foreach (Guid id in bc.ListInertiaOid)
                {
                    if (id == element.OriginalInertiaOid)
                        hasOrigin = true;
                    if (id == element.DestinationInertiaOid)
                        hasDestination = true;
                }

                if (hasOrigin && hasDestination)
                    return true;
            }
            return false;
        }

        public static BaseComponent FindParentGroup(ITvcModel model, Inertia inertia)
        {
            BaseComponent bcReturn = null;
            if (model != null && inertia != null)
            {
                // No break is used, so when an inertia is listed in more than one component, the
                // last one in model order is returned.
                foreach (BaseComponent bc in model.GetElements<BaseComponent>())
                {
                    if (bc.ListInertiaOid.Any(id => id == inertia.Oid))
                    {
                        bcReturn = bc;
                    }
                }
            }
            return bcReturn;
        }

        public static OperatingMode FindParentOperatingMode(ITvcModel model, LoadCase loadCase)
        {
            OperatingMode returnOm = null;
            // Load cases are compared by reference, and the last operating mode listing the case
            // wins; the result is null when none lists it.
            foreach (OperatingMode om in model.Data.OperatingModes)
            {
                if (om.LoadCaseList.Any(lc => lc == loadCase))
                {
                    returnOm = om;
                }
            }
            return returnOm;
        }

        public static bool IsDisEngaged(ITvcModel model, Element element)
        {
            // A stiffness counts as disengaged when either end is, and a component when any of its
            // inertias is. Other element kinds give false.
            if (element is Inertia)
            {
                return IsDisEngaged(model, element as Inertia);
            }
            if (element is Stiffness)
            {
                Stiffness iv = element as Stiffness;
                Inertia origin = FindElementByGuid(model, iv.OriginalInertiaOid) as Inertia;
                Inertia desti = FindElementByGuid(model, iv.DestinationInertiaOid) as Inertia;
                return IsDisEngaged(model, origin) || IsDisEngaged(model, desti);
            }
            if (element is BaseComponent)
            {
                var bc = element as BaseComponent;
                foreach (var oid in bc.ListInertiaOid)
                {
                    Inertia inertia = FindElementByGuid(model, oid) as Inertia;
                    if (IsDisEngaged(model, inertia))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static bool IsDisEngaged(ITvcModel model, Inertia inertia)
        {
            // Each query gets a fresh cache, so no result carries over from an earlier call while
            // engagement settings may have changed.
            Dictionary<Inertia, bool> visitCache = new Dictionary<Inertia, bool>();
            return IsDisEngaged(model, inertia, visitCache);
        }

        private static bool IsDisEngaged(ITvcModel model, Inertia inertia, IDictionary<Inertia, bool> visitCache)
        {
            if (inertia == null) return false;
            if (visitCache.ContainsKey(inertia))
            {
                return visitCache[inertia];
            }
            // The provisional false entry is stored before any recursion, so a loop back to this
            // inertia reads false and the search ends.
            visitCache.Add(inertia, false);
            // A mass that is itself not engaged is disengaged at once.
            if (!inertia.Enagaged)
            {
                visitCache[inertia] = true;
            }
            else if (IsInertiaGrouped<Clutch>(model, inertia))
            {
                Clutch clutch = FindParentGroup(model, inertia) as Clutch;
                Inertia otherInertia = null;
                if (clutch != null)
                {
                    // Each clutch half reads its own disengage setting. When the clutch is fully
                    // engaged, the half takes the state of the other half, since no stiffness
                    // joins the two.
                    if (clutch.GetPrimaryInertia() == inertia)
                    {
                        if (clutch.EngageSetting == EngageState.PrimaryDisEngaged)
                        {
                            visitCache[inertia] = true;
                        }
                        otherInertia = clutch.GetSecondaryInertia();
                    }
                    else if (clutch.GetSecondaryInertia() == inertia)
                    {
                        if (clutch.EngageSetting == EngageState.SecondaryDisEngaged)
                        {
                            visitCache[inertia] = true;
                        }
                        otherInertia = clutch.GetPrimaryInertia();
                    }
                    if (otherInertia != null)
                    {
                        if (clutch.EngageSetting == EngageState.AllEngaged && !visitCache[inertia])
                        {
                            visitCache[inertia] = IsDisEngaged(model, otherInertia, visitCache);
                        }
                    }
                }
            }
            // A mass not yet known to be disengaged takes the state of its neighbours: one
            // disengaged mass marks the whole linked train. For A-B-C with C not engaged, A asks
            // B, B asks C, C is true, so B and then A become true.
            if (!visitCache[inertia])
            {
                bool isDisEngaged = false;

                foreach (var item in FindAllConnectedInertia(model, inertia))
                {
                    if (IsDisEngaged(model, item, visitCache))
                    {
                        isDisEngaged = true;
                        break;
                    }
                }
                visitCache[inertia] = isDisEngaged;
            }
            return visitCache[inertia];
        }

        public static bool? IsAllMassLinked(ITvcModel model, IList<Element> inertiaList)
        {
            // Null means an empty list. Otherwise a visit limited to the listed inertias counts
            // what can be reached from the first one. For example 5 masses of which 4 are reached
            // give false.
            bool? isAllLinked = null;
            if (inertiaList.Count > 0)
            {
                ElementCountExecute exe = new ElementCountExecute();
                TvcElementVisit visit = new TvcElementVisit(model, exe) { Scope = inertiaList };
                visit.StartVisit(inertiaList[0] as Inertia);
                isAllLinked = exe.Count == inertiaList.Count;
            }
            return isAllLinked;
        }

        public static bool? IsAllMassLinked(ITvcModel model)
        {
            // Checks the whole model's inertias for a single connected train.
            return IsAllMassLinked(model, model.GetElements<Inertia>());
        }

        public static Clutch FindClutch(ITvcModel model, Element element, bool previous)
        {
            Clutch clutch = null;
            // Walks one link at a time in the chosen direction from the resolved start and returns
            // the clutch of the first inertia that belongs to one, or null.
            for (Inertia inertia = GetStartInertia(model, element, previous); inertia != null; inertia = previous ? FindPreviousConnectedInertia(model, inertia) : FindForwardConnectedInertia(model, inertia))
            {
                if (IsInertiaGrouped<Clutch>(model, inertia))
                {
                    clutch = FindParentGroup(model, inertia) as Clutch;
                    break;
                }
            }
            return clutch;
        }

        public static double GetDefaultSpeedMCR(ITvcModel model)
        {
            // On a pitch-ratio axis with any engaged propeller, the first propeller's pitch ratio
            // is returned, whether that propeller is engaged or not.
            if (IsUsePitchRatioForAxis())
            {
                var propellerList = TvcDataModel.Current.GetElements<Propeller>();
                if (propellerList.Any(t => t.Enagaged))
                {
                    return ((Propeller)(propellerList[0])).PitchRatio;
                }
            }

            // Components are searched before single elements, so a powered component with an
            // RpmRatio of exactly 1 wins over elements. The fallback is 1 when nothing qualifies.
            foreach (Element element in model.GetElements<BaseComponent>())
            {
                IPowered iPowered = element as IPowered;
                if (iPowered != null && iPowered.RpmRatio == 1)
                {
                    return iPowered.SpeedMCR.Amount;
                }
            }
            foreach (Element element in model.Data.Elements)
            {
                IPowered iPowered = element as IPowered;
                if (iPowered != null && iPowered.RpmRatio == 1)
                {
                    return iPowered.SpeedMCR.Amount;
                }
            }
            return 1;
        }

        /// <summary>
        /// Orders a selection so components come first, then stiffnesses, then inertias. The
        /// components and stiffnesses that refer to inertia guids are thus removed before the
        /// inertias they name. Duplicates and elements of any other kind are dropped, and the input
        /// order is kept within each kind.
        /// </summary>
        public static IList<Element> SortElementListForDeletion(IList<Element> elements)
        {
            List<Element> listInertia = new List<Element>();
            List<Element> listStiffness = new List<Element>();
            List<Element> listBaseComps = new List<Element>();
            foreach (Element element in elements)
            {
                if (element is Inertia && !(listInertia.Contains(element)))
                {
                    listInertia.Add(element);
                    continue;
                }

                if (element is Stiffness && !(listStiffness.Contains(element)))
                {
                    listStiffness.Add(element);
                    continue;
                }

                if (element is BaseComponent && !(listBaseComps.Contains(element)))
                {
                    listBaseComps.Add(element);
                    continue;
                }
            }

            List<Element> sortElems = new List<Element>();
            sortElems.AddRange(listBaseComps);
            sortElems.AddRange(listStiffness);
            sortElems.AddRange(listInertia);
            return sortElems;
        }

        /// <summary>
        /// Load cases go first, then operating modes (which list load cases), then elements in the
        /// component, stiffness, inertia order. Objects of other kinds are left out.
        /// </summary>
        public static IList<TvcObject> SortTvcObjectListForDeletion(IList<TvcObject> tvcObjects)
        {
            List<TvcObject> listLoadCase = new List<TvcObject>();
            List<TvcObject> listOm = new List<TvcObject>();
            List<TvcObject> listElements = new List<TvcObject>();
            foreach (TvcObject tvcObject in tvcObjects)
            {
                if (tvcObject is LoadCase)
                {
                    listLoadCase.Add(tvcObject);
                    continue;
                }

                if (tvcObject is OperatingMode)
                {
                    listOm.Add(tvcObject);
                    continue;
                }

                if (tvcObject is Element)
                {
                    listElements.Add(tvcObject);
                    continue;
                }
            }

            var elems = listElements.Select(elem => elem as Element).ToList();

            listElements.Clear();
            listElements.AddRange(SortElementListForDeletion(elems));

            List<TvcObject> sortObjects = new List<TvcObject>();
            sortObjects.AddRange(listLoadCase);
            sortObjects.AddRange(listOm);
            sortObjects.AddRange(listElements);
            return sortObjects;
        }

        /// <summary>
        /// One C# CodeDom provider is created when the type is first used; IsValidName checks
        /// identifiers with it.
        /// </summary>
        public static CodeDomProvider CSharpProvider = CodeDomProvider.CreateProvider("C#");

        /// <summary>
        /// A selection can be grouped only if it is not empty and none of its elements is already
        /// listed in any component.
        /// </summary>
        public static bool CanElementsBeGrouped(ITvcModel model, IList<Element> selectedElements)
        {
            if (selectedElements.Count == 0)
            {
                return false;
            }
            foreach (Element element in selectedElements)
            {
                if (IsInertiaGrouped<BaseComponent>(model, element))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Sorts the selection into inertias and stiffnesses; elements of other kinds are ignored.
        /// </summary>
        private static void SpliteSelectedElement(IList<Element> selectedElements, IList<Inertia> listInertia, IList<Stiffness> listStiffness)
        {
            foreach (Element element in selectedElements)
            {
                if (element is Inertia)
                {
                    listInertia.Add(element as Inertia);
                }
                if (element is Stiffness)
                {
                    listStiffness.Add(element as Stiffness);
                }
            }
        }

        public static bool CanElementsBeGroupedIntoClutch(ITvcModel model, IList<Element> selectedElements)
        {
            if (!CanElementsBeGrouped(model, selectedElements))
            {
                return false;
            }
            IList<Inertia> listInertia = new List<Inertia>();
            IList<Stiffness> listStiffness = new List<Stiffness>();
            SpliteSelectedElement(selectedElements, listInertia, listStiffness);
            // A clutch needs exactly two selected inertias and no stiffness.
            if (listInertia.Count != 2 || listStiffness.Count != 0)
            {
                return false;
            }
            // The exact-type check rejects every subclass of Inertia, such as cylinders or
            // propellers, so only plain masses can form a clutch.
            if (listInertia[0].GetType() != typeof(Inertia) || listInertia[1].GetType() != typeof(Inertia))
            {
                return false;
            }
            // The two halves must not already be joined, since a clutch links them without a
            // stiffness.
            Stiffness existStiff = FindStiffnessBetweenInertias(model, listInertia[0].Oid, listInertia[1].Oid);
            if (existStiff != null)
            {
                return false;
            }
            return true;
        }

        public static bool CanElementsBeGroupedIntoDamper(ITvcModel model, IList<Element> selectedElements)
        {
            if (!CanElementsBeGrouped(model, selectedElements))
            {
                return false;
            }
            IList<Inertia> listInertia = new List<Inertia>();
            IList<Stiffness> listStiffness = new List<Stiffness>();
            SpliteSelectedElement(selectedElements, listInertia, listStiffness);
            // A damper needs exactly two plain inertias; any number of stiffnesses may also be in
            // the selection.
            if (listInertia.Count != 2)
            {
                return false;
            }
            if (listInertia[0].GetType() != typeof(Inertia) || listInertia[1].GetType() != typeof(Inertia))
            {
                return false;
            }
            // If the two masses are already joined, the link must be a DamperStiffness; with no
            // link at all the grouping is also allowed.
            Stiffness existStiff = FindStiffnessBetweenInertias(model, listInertia[0].Oid, listInertia[1].Oid);
            if (existStiff != null)
            {
                if (!(existStiff is DamperStiffness))
                {
                    return false;
                }

                if (listStiffness.Count == 0)
                {
                    return true;
                }
                if (listStiffness.Count == 1)
                {
                    return true;
                }
            }
            return true;
        }

        public static bool CanElementsBeGroupedIntoDieselEngine(ITvcModel model, IList<Element> selectedElements)
        {
            if (!CanElementsBeGrouped(model, selectedElements))
            {
                return false;
            }
            IList<Inertia> listInertia = new List<Inertia>();
            IList<Stiffness> listStiffness = new List<Stiffness>();
            SpliteSelectedElement(selectedElements, listInertia, listStiffness);
            bool hasCylinder = false;
            foreach (Inertia inertia in listInertia)
            {
                // Only plain inertias and cylinders may join an engine, and at least one cylinder
                // is required.
                if (inertia.GetType() != typeof(Inertia) && !(inertia is Cylinder))
                {
                    return false;
                }
                if (inertia is Cylinder)
                {
                    hasCylinder = true;
                }
                // Every link between two selected masses must be a plain Stiffness or a
                // Crankthrow; a coupling or mesh inside the selection rejects it.
                foreach (Inertia connectedInertia in FindAllConnectedInertia(model, inertia))
                {
                    if (listInertia.Contains(connectedInertia))
                    {
                        Stiffness existStiff = FindStiffnessBetweenInertias(model, inertia.Oid, connectedInertia.Oid);
                        if (existStiff != null && existStiff.GetType() != typeof(Stiffness) && !(existStiff is Crankthrow))
                        {
                            return false;
                        }
                    }
                }
            }
            if (!hasCylinder)
            {
                return false;
            }
            foreach (Stiffness stiffness in listStiffness)
            {
                if (stiffness.GetType() != typeof(Stiffness) && !(stiffness is Crankthrow))
                {
                    return false;
                }
            }
            return true;
        }

        public static bool CanElementsBeGroupedIntoGear(ITvcModel model, IList<Element> selectedElements)
        {
            if (!CanElementsBeGrouped(model, selectedElements))
            {
                return false;
            }
            IList<Inertia> listInertia = new List<Inertia>();
            IList<Stiffness> listStiffness = new List<Stiffness>();
            SpliteSelectedElement(selectedElements, listInertia, listStiffness);
            // A gear may hold only plain inertias, linked to each other only by plain stiffnesses
            // or meshes; selected stiffnesses follow the same rule.
            foreach (Inertia inertia in listInertia)
            {
                if (inertia.GetType() != typeof(Inertia))
                {
                    return false;
                }
                foreach (Inertia connectedInertia in FindAllConnectedInertia(model, inertia))
                {
                    if (listInertia.Contains(connectedInertia))
                    {
                        Stiffness existStiff = FindStiffnessBetweenInertias(model, inertia.Oid, connectedInertia.Oid);
                        if (existStiff != null && existStiff.GetType() != typeof(Stiffness) && !(existStiff is Mesh))
                        {
                            return false;
                        }
                    }
                }
            }

            foreach (Stiffness stiffness in listStiffness)
            {
                if (stiffness.GetType() != typeof(Stiffness) && !(stiffness is Mesh))
                {
                    return false;
                }
            }
            return true;
        }

        public static bool IsSupportTimeDomainCalculation(ITvcModel model)
        {
            bool support = true;
            // Time-domain calculation is offered only when the model contains at least one
            // propeller.
            var propeller = model.Data.Elements.OfType<Propeller>().FirstOrDefault();
            if (propeller == null)
            {
                support = false;
            }

            return support;
        }

        public static bool CanElementsBeGroupedIntoElasticCoupling(ITvcModel model, IList<Element> selectedElements)
        {
            if (!CanElementsBeGrouped(model, selectedElements))
            {
                return false;
            }
            IList<Inertia> listInertia = new List<Inertia>();
            IList<Stiffness> listStiffness = new List<Stiffness>();
            SpliteSelectedElement(selectedElements, listInertia, listStiffness);
            // An elastic coupling takes only plain inertias. Every link among them, and every
            // selected stiffness, must be a Coupling or a subclass of it.
            foreach (Inertia inertia in listInertia)
            {
                if (inertia.GetType() != typeof(Inertia))
                {
                    return false;
                }
                foreach (Inertia connectedInertia in FindAllConnectedInertia(model, inertia))
                {
                    if (listInertia.Contains(connectedInertia))
                    {
                        Stiffness existStiff = FindStiffnessBetweenInertias(model, inertia.Oid, connectedInertia.Oid);
                        if (existStiff != null && !(existStiff is Coupling))
                        {
                            return false;
                        }
                    }
                }
            }

            foreach (Stiffness stiffness in listStiffness)
            {
                if (!(stiffness is Coupling))
                {
                    return false;
                }
            }
            return true;
        }

        public static bool CanElementsBeDeleted(ITvcModel model, IList<Element> selectedElements)
        {
            bool returnValue = true;
            List<Inertia> listInertia = new List<Inertia>();
            List<Stiffness> listStiffness = new List<Stiffness>();
            List<BaseComponent> listBaseComponent = new List<BaseComponent>();
            // Sorts the selection into inertias, stiffnesses and components. Only the inertias and
            // components are used below, so stiffnesses never block a deletion.
            foreach (Element element in selectedElements)
            {
                if (element is Inertia)
                {
                    listInertia.Add(element as Inertia);
                }
                else
                    if (element is Stiffness)
                    {
                        listStiffness.Add(element as Stiffness);
                    }
                    else
                        if (element is BaseComponent)
                        {
                            listBaseComponent.Add(element as BaseComponent);
                        }
            }
            // A grouped inertia can be deleted only together with the component that holds it;
            // otherwise the whole selection is refused.
            foreach (Inertia inertia in listInertia)
            {
                if (IsInertiaGrouped<BaseComponent>(model, inertia) && !IsInertiaInBaseComponents(inertia, listBaseComponent))
                {
                    returnValue = false;
                    break;
                }
            }
            return returnValue;
        }

        private static bool IsInertiaInBaseComponents(Inertia inertia, IEnumerable<BaseComponent> listComponent)
        {
            return listComponent.Any(baseComponent => baseComponent.ListInertiaOid.Contains(inertia.Oid));
        }

        private static bool IsStiffnessInBaseComponents(Stiffness stiffness, IEnumerable<BaseComponent> listComponent)
        {
            return listComponent.Any(baseComponent => baseComponent.ListInertiaOid.Contains(stiffness.OriginalInertiaOid)
                                                      && baseComponent.ListInertiaOid.Contains(stiffness.DestinationInertiaOid));
        }

        /// <summary>
        /// A new stiffness needs at least two selected inertias, and no two of them may already be
        /// joined. For example selecting A and B that are already joined by a shaft gives false.
        /// </summary>
        private static bool CanStiffnessBeAdded(ITvcModel model, IList<Element> selectedElements)
        {
            IList<Inertia> listInertia = new List<Inertia>();
            IList<Stiffness> listStiffness = new List<Stiffness>();
            SpliteSelectedElement(selectedElements, listInertia, listStiffness);
            if (listInertia.Count < 2)
            {
                return false;
            }
            foreach (Inertia inertia in listInertia)
            {
                foreach (Inertia connectedInertia in FindAllConnectedInertia(model, inertia))
                {
                    if (listInertia.Contains(connectedInertia) &&
                        FindStiffnessBetweenInertias(model, inertia.Oid, connectedInertia.Oid) != null)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public static bool CanShaftBeAdded(ITvcModel model, IList<Element> selectedElements)
        {
            if (!CanStiffnessBeAdded(model, selectedElements))
            {
                return false;
            }
            IList<Inertia> listInertia = new List<Inertia>();
            IList<Stiffness> listStiffness = new List<Stiffness>();
            SpliteSelectedElement(selectedElements, listInertia, listStiffness);
            List<BaseComponent> listCoupling = new List<BaseComponent>();
            // Rejects a new shaft between two selected masses of the same elastic coupling or
            // damper. For example selecting a damper's ring and casing gives false. Each group is
            // counted only once.
            foreach (Inertia inertia in listInertia)
            {
                BaseComponent parentGroup = FindParentGroup(model, inertia);
                if (parentGroup != null)
                {
                    if (parentGroup is ElasticCoupling || parentGroup is Damper)
                    {
                        if (!listCoupling.Contains(parentGroup))
                        {
                            listCoupling.Add(parentGroup);
                            int selectedInertiaCount = 0;

                            foreach (var inertiaOid in parentGroup.ListInertiaOid)
                            {
                                var t = FindElementByGuid(model, inertiaOid) as Inertia;
                                if (t != null && listInertia.Contains(t))
                                {
                                    selectedInertiaCount++;
                                }
                            }

                            if (selectedInertiaCount > 1)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        public static bool CanCouplingBeAdded(ITvcModel model, IList<Element> selectedElements)
        {
            if (!CanStiffnessBeAdded(model, selectedElements))
            {
                return false;
            }
            IList<Inertia> listInertia = new List<Inertia>();
            IList<Stiffness> listStiffness = new List<Stiffness>();
            SpliteSelectedElement(selectedElements, listInertia, listStiffness);

            // Selected masses may share a component only if it is an ElasticCoupling.
            return CheckParentGroup<ElasticCoupling>(model, listInertia);
        }

        public static bool CanCrankthrowBeAdded(ITvcModel model, IList<Element> selectedElements)
        {
            if (!CanStiffnessBeAdded(model, selectedElements))
            {
                return false;
            }
            IList<Inertia> listInertia = new List<Inertia>();
            IList<Stiffness> listStiffness = new List<Stiffness>();
            SpliteSelectedElement(selectedElements, listInertia, listStiffness);

            // Selected masses may share a component only if it is a DieselEngine, which lets a
            // crankthrow join two cylinders of one engine.
            return CheckParentGroup<DieselEngine>(model, listInertia);
        }

        public static bool CanMeshBeAdded(ITvcModel model, IList<Element> selectedElements)
        {
            if (!CanStiffnessBeAdded(model, selectedElements))
            {
                return false;
            }
            IList<Inertia> listInertia = new List<Inertia>();
            IList<Stiffness> listStiffness = new List<Stiffness>();
            SpliteSelectedElement(selectedElements, listInertia, listStiffness);

            // Selected masses may share a component only if it is a Gear.
            return CheckParentGroup<Gear>(model, listInertia);
        }

        public static bool CanDamperStiffnessBeAdded(ITvcModel model, IList<Element> selectedElements)
        {
            if (!CanStiffnessBeAdded(model, selectedElements))
            {
                return false;
            }
            IList<Inertia> listInertia = new List<Inertia>();
            IList<Stiffness> listStiffness = new List<Stiffness>();
            SpliteSelectedElement(selectedElements, listInertia, listStiffness);

            // Selected masses may share a component only if it is a Damper.
            return CheckParentGroup<Damper>(model, listInertia);
        }

        /// <summary>
        /// For every component holding a selected mass that is not of type T, at most one selected
        /// mass may belong to it. For example with T = Gear, two selected masses of one diesel
        /// engine give false, while two masses of one gear pass.
        /// </summary>
        private static bool CheckParentGroup<T>(ITvcModel model, IList<Inertia> listInertia)
        {
            List<BaseComponent> listCoupling = new List<BaseComponent>();
            foreach (Inertia inertia in listInertia)
            {
                BaseComponent parentGroup = FindParentGroup(model, inertia);
                if (parentGroup != null)
                {
                    if (!(parentGroup is T))
                    {
                        if (!listCoupling.Contains(parentGroup))
                        {
                            listCoupling.Add(parentGroup);
                            int selectedInertiaCount = 0;
                            foreach (var inertiaOid in parentGroup.ListInertiaOid)
                            {
                                var t = FindElementByGuid(model, inertiaOid) as Inertia;
                                if (t != null && listInertia.Contains(t))
                                {
                                    selectedInertiaCount++;
                                }
                            }
                            if (selectedInertiaCount > 1)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }
        public static Propeller GetCombinatoryCurvePropeller()
        {
            // Returns the first propeller in TvcDataModel.Current whose custom load has a
            // non-empty pitch-ratio list of the same length as its speeds, or null.
            var allProp = TvcDataModel.Current.GetElements<Propeller>();
            foreach (Element item in allProp)
            {
                var p = item as Propeller;
                if (p != null && p.IsCustomLoad && p.PitchRatios != null && p.PitchRatios.Count > 0
                && p.PitchRatios.Count == p.Speeds.Count)
                {
                    return p;
                }
            }
            return null;
        }


        public static double GetSpeedFromPitchRatio(double givenPitchRatio)
        {
            double speed = 0;
            var prop = GetCombinatoryCurvePropeller();
            if (prop != null)
            {
                // The speed comes from the pitch-to-speed curve, held at its end values outside
                // the table, and is divided by the propeller RpmRatio. For example ratios [0.5,
                // 1.0], speeds [60, 120] and 0.75 give 90, which with an RpmRatio of 2 gives 45.
                // The result is 0 with no such propeller.
                speed = LinearInterpolate(prop.PitchRatios, prop.Speeds, givenPitchRatio, false) / prop.RpmRatio;
            }
            return speed;
        }

        public static double GetEntrainedWater(double givenX, Propeller p)
        {
            if (!IsUsePitchRatioForAxis())
            {
                // Unless the axis uses pitch ratio, the given value is multiplied by RpmRatio
                // before the wake curve is read.
                givenX *= p.RpmRatio;
            }
            // Looks up the wake fraction on the curve built by the parser, with index 0 as x and
            // index 1 as fraction, held at the end values outside the table.
            return LinearInterpolate(p.EntrainedWaters[0], p.EntrainedWaters[1], givenX, false);
        }

        public static double GetPowerRpmCustomLoad(IPowered powered, double givenX, bool correctRpmRatio = true)
        {
            Propeller prop = powered as Propeller;
            // On a pitch-ratio operating mode, power is read against pitch ratio instead of speed.
            // The cube-law extension below the first point stays on by default.
            if (prop != null && prop.IsUsePitchRatioOm)
            {
                return LinearInterpolate(powered.PitchRatios, powered.Powers, givenX);
            }
            // The speed is multiplied by RpmRatio unless the caller turns the correction off. For
            // example speeds [50, 100], powers [200, 1000], RpmRatio 0.5 and givenX 150 give 75
            // rpm, so the power is 600.
            double rpm = correctRpmRatio ? givenX * powered.RpmRatio : givenX;
            return LinearInterpolate(powered.Speeds, powered.Powers, rpm);
        }

        /// <summary>
        /// Calculate power for propeller, generator, standard cube law, or governed speed (constant power or others)
        /// </summary>
        /// <param name="powered"></param>
        /// <param name="speed"></param>
        /// <param name="lc"></param>
        /// <returns></returns>
        private static double GetPowerRpmStandard(IPowered powered, double speed, LoadCase lc)
        {
            // pw is the MCR power in kW times the power setting; rms and spm turn the given speed
            // into a fraction of MCR speed.
            double pw = powered.PowerMCR.ConvertTo(RateOfEnergy.kW) * powered.PowerSetting;
            double rms = powered.RpmRatio;
            double spm = powered.SpeedMCR.ConvertTo(RotationalSpeed.rpm);

            double result = 0;
            // Load case types 0 and 4 use the cube law: with pw = 1000, rms = 1, spm = 100 and
            // speed 50, the result is 1000 * 0.125 = 125.
            if (lc.Type == Utility.LoadCaseSettings[0] || lc.Type == Utility.LoadCaseSettings[4])
            {
                result = pw * Math.Pow((speed * rms) / spm, 3);
            }
            else if (lc.Type == Utility.LoadCaseSettings[1])
            {
                // Type 1 also uses the cube law, scaled by PitchPercent for a propeller and by 1
                // for other elements.
                double pitch = 1;
                if (powered is Propeller)
                {
                    pitch = (powered as Propeller).PitchPercent;
                }
                result = pitch * pw * Math.Pow((speed * rms) / spm, 3);
            }
            else if (lc.Type == Utility.LoadCaseSettings[3])
            {
                // Type 3 is linear in speed: the same numbers give 1000 * 0.5 = 500.
                result = pw * (speed * rms / spm);
            }
            else if (lc.Type == Utility.LoadCaseSettings[2])
            {
                // Type 2 treats the value as a percentage without the RpmRatio, so 50 gives 1000 *
                // 50 / 100 = 500. Unknown types give 0.
                result = pw * speed / 100.0;
            }
            return result;
        }

        /// <summary>
        /// Calculate the power using propeller law
        /// </summary>
        /// <param name="propeller"></param>
        /// <param name="speeds"></param>
        /// <param name="powers"></param>
        public static void SetStandardPropellerLaw(Propeller propeller, out List<double> speeds, out List<double> powers)
        {
            // Builds a cube-law curve in steps of 1 rpm with the constant k fixed at MCR speed. A
            // null propeller gives empty lists.
            speeds = new List<double>();
            powers = new List<double>();
            if (propeller == null)
            {
                return;
            }
            double speedMCR = propeller.SpeedMCR.ConvertTo(RotationalSpeed.rpm);
            double maxSpeed = 0;
            double minSpeed = 1;
            // With a usable custom curve, the range follows the curve's own speeds (starting at no
            // less than 1) and k uses MCR power. Otherwise the range is 1..SpeedMCR and k uses
            // actual power.
            if (IsCustomLoadOnConsumer(propeller))
            {
                maxSpeed = propeller.Speeds.Max();
                minSpeed = Math.Max(1, propeller.Speeds.Min());
            }
            else
            {
                maxSpeed = speedMCR;
            }
            double actualPower = propeller.ActualPower.ConvertTo(RateOfEnergy.kW);
            if (IsCustomLoadOnConsumer(propeller))
            {
                actualPower = propeller.PowerMCR.ConvertTo(RateOfEnergy.kW);
            }
            // k = power / speedMCR³. For example 1000 kW at 100 rpm gives k = 0.001, so 50 rpm
            // gives 125 kW.
            double k = actualPower / (Math.Pow(speedMCR, 3));
            for (double i = minSpeed; i <= maxSpeed; i++)
            {
                speeds.Add(i);
                var power = k * Math.Pow(i, 3);
                powers.Add(power);
            }
        }

        /// <summary>
        /// set limited power on IPowered object according to load case settings
        /// </summary>
        /// <param name="lc"></param>
        /// <param name="powered"></param>
        public static void SetLimitedPowerForIPowered(LoadCase lc, IPowered powered)
        {
            // Each cap is the rated power scaled by powerFactor = 2, and a consumer's cap is
            // further scaled by ratio = total generator power / total consumer demand. For example
            // generators 2000 kW and consumers 1000 kW give ratio 2, so a 1000 kW consumer at
            // setting 1 gets 2000 × 2 = 4000.
            double powerFactor = 2;
            List<IPowered> powerConsumers;
            double totalPower = GetPoweredList(out powerConsumers).Sum(powerGenerater => powerGenerater.ActualPower.ConvertTo(RateOfEnergy.kW));
            double consumerPower = 0;
            foreach (var tempConsumer in powerConsumers)
            {
                if (IsCustomLoadOnConsumer(tempConsumer))
                {
                    if (powered is Propeller &&(powered as Propeller).IsUsePitchRatioOm)
                    {
                        consumerPower += tempConsumer.Powers.Max();
                    }
                    else
                    {
                        consumerPower += GetPowerRpmCustomLoad(tempConsumer, tempConsumer.SpeedMCR.ConvertTo(RotationalSpeed.rpm), false);
                    }
                }
                else
                {
                    if (lc.Type == Utility.LoadCaseSettings[1] && tempConsumer is Propeller)
                    {
                        Propeller tempPropeller = (Propeller)tempConsumer;
                        // A pitch percent of zero or less counts as 1, so it neither removes nor
                        // reverses the propeller's demand.
                        double pitch = tempPropeller.PitchPercent > 0 ? tempPropeller.PitchPercent : 1;
                        consumerPower += tempConsumer.ActualPower.ConvertTo(RateOfEnergy.kW) * pitch;
                    }
                    else
                    {
                        consumerPower += tempConsumer.ActualPower.ConvertTo(RateOfEnergy.kW);
                    }
                }
            }
            // With no demand or no generated power the ratio can't be formed, and LimitedPower
            // keeps its old value.
            if (consumerPower <= 0 || totalPower <= 0)
            {
                return;
            }
            double ratio = totalPower / consumerPower;
            powered.LimitedPower = powered.PowerMCR.ConvertTo(RateOfEnergy.kW) * powered.PowerSetting * powerFactor;
            double tempPower = 0;
            if (powered is Propeller && (powered as Propeller).IsUsePitchRatioOm)
            {
                tempPower = powered.Powers.Max() * powerFactor;
            }
            else if (IsCustomLoadOnConsumer(powered))
            {
                tempPower = GetPowerRpmCustomLoad(powered, powered.SpeedMCR.ConvertTo(RotationalSpeed.rpm), false) * powerFactor;
            }
            // For a custom curve, the cap becomes ratio times the doubled curve power when that
            // exceeds the doubled rated power, and the method stops here.
            if (IsCustomLoadOnConsumer(powered))
            {
                if (tempPower > powered.LimitedPower)
                {
                    powered.LimitedPower = ratio * tempPower;
                    return;
                }
            }
            // A propeller without a custom curve under load case type 1 is also capped by
            // PitchPercent.
            if (powered is Propeller && lc.Type == Utility.LoadCaseSettings[1] && !IsCustomLoadOnConsumer(powered))
            {
                Propeller tempPropeller = (Propeller)powered;
                powered.LimitedPower = ratio * tempPropeller.PowerMCR.ConvertTo(RateOfEnergy.kW) * tempPropeller.PitchPercent * tempPropeller.PowerSetting * powerFactor;
                return;
            }
            // Other consumers get the doubled rated power times the ratio. Non-consumers keep the
            // doubled rated power without the ratio.
            if (powered is PowerConsumerInertia)
            {
                powered.LimitedPower = ratio * powered.LimitedPower;
            }
        }

        /// <summary>
        /// Calculate the power for the specified percentage.
        /// </summary>
        /// <param name="lc"></param>
        /// <param name="powerPercent"></param>
        /// <param name="speed"></param>
        /// <param name="powered"></param>
        /// <returns></returns>
        public static double GetPowerConstantSpeed(LoadCase lc, double powerPercent, double speed, IPowered powered)
        {
            double resultPower = 0;
            double total = 0;
            if (powered is Generator)
            {
                // A generator's share is its actual power times the given percentage.
                resultPower = (powered as Generator).ActualPower.ConvertTo(RateOfEnergy.kW) * powerPercent;
            }
            else if (powered is Propeller)
            {
                Propeller prop = powered as Propeller;
                resultPower = IsCustomLoadOnConsumer(prop)
                    ? GetPowerRpmCustomLoad(prop, speed)
                    : GetPowerRpmStandard(prop, speed, lc);
            }
            else
            {
                // Any other element, such as an engine, carries its share of the total consumer
                // demand in proportion to its actual power. For example two engines of 600 and 400
                // kW against 500 kW demand give the first 600 / 1000 × 500 = 300.
                List<IPowered> powerConsumers;
                List<IPowered> powerGenerators = GetPoweredList(out powerConsumers);
                double powerGenerated = powerGenerators.Sum(engine => engine.ActualPower.ConvertTo(RateOfEnergy.kW));
                foreach (IPowered consumer in powerConsumers)
                {
                    if (consumer is Generator)
                    {
                        double aPowerAmount = (consumer as Generator).ActualPower.ConvertTo(RateOfEnergy.kW);
                        total += aPowerAmount * powerPercent;
                    }
                    else if (consumer is Propeller)
                    {
                        Propeller aPropeller = consumer as Propeller;
                        double pwr = IsCustomLoadOnConsumer(aPropeller)
                            ? GetPowerRpmCustomLoad(aPropeller, speed)
                            : GetPowerRpmStandard(aPropeller, speed, lc);
                        total += pwr;
                    }
                }
                resultPower = powered.ActualPower.ConvertTo(RateOfEnergy.kW) / powerGenerated * total;
            }
            return resultPower;
        }

        public static double GetPowerRpmWithPowerBalance(LoadCase lc, double givenX, IPowered powered, double pitchRatio = 0, bool neglectPowerLimit = false)
        {
            double resultPower;
            // Propellers and generators take their own curve or law power, capped by LimitedPower
            // unless neglectPowerLimit is set. This relies on SetLimitedPowerForIPowered having
            // set the cap.
            if (powered is Propeller || powered is Generator)
            {
                resultPower = IsCustomLoadOnConsumer(powered)
                    ? GetPowerRpmCustomLoad(powered, givenX)
                    : GetPowerRpmStandard(powered, givenX, lc);
                if (!neglectPowerLimit && resultPower >= powered.LimitedPower)
                    return powered.LimitedPower;
                return resultPower;
            }

            double total = 0;
            double powerGenerated = 0;
            List<IPowered> powerConsumers;
            List<IPowered> powerGenerators = GetPoweredList(out powerConsumers);
            // Under load case type 2, generators also take the percentage law directly, without
            // any balance.
            if (lc.Type == Utility.LoadCaseSettings[2])
            {
                return GetPowerRpmStandard(powered, givenX, lc);
            }

            foreach (var consumer in powerConsumers)
            {
                if (IsCustomLoadOnConsumer(consumer))
                {
                    double rpmValue = givenX;
                    var prop = consumer as Propeller;
                    // A consumer on a pitch-ratio operating mode is read at the given pitch ratio
                    // instead of the speed.
                    if (prop != null && prop.IsUsePitchRatioOm)
                    {
                        rpmValue = pitchRatio;
                    }
                    // Each consumer's demand is capped at its own LimitedPower before it is added
                    // to the total.
                    total += (GetPowerRpmCustomLoad(consumer, rpmValue) > consumer.LimitedPower) ? consumer.LimitedPower : GetPowerRpmCustomLoad(consumer, rpmValue);
                }
                else
                {
                    total += (GetPowerRpmStandard(consumer, givenX, lc) > consumer.LimitedPower) ? consumer.LimitedPower : GetPowerRpmStandard(consumer, givenX, lc);
                }
            }

            foreach (IPowered power in powerGenerators)
            {
                powerGenerated += power.ActualPower.ConvertTo(RateOfEnergy.kW);
            }
            // The total is shared among generators by actual power, then capped by this element's
            // limit. For example 300 kW of 1000 kW capacity against 800 kW of demand gives 240.
            resultPower = powered.ActualPower.ConvertTo(RateOfEnergy.kW) / powerGenerated * total;
            if (resultPower > powered.LimitedPower)
            {
                resultPower = powered.LimitedPower;
            }
            return resultPower;
        }

        private static List<IPowered> GetPoweredList(out List<IPowered> powerConsumers)
        {
            // Reads TvcDataModel.Current. Cylinders are skipped, so an engine's power is counted
            // once through the engine itself. Generating inertias and engines are returned, and
            // propellers and generators are placed in powerConsumers.
            var sourceList = TvcDataModel.Current.GetElements<IPowered>();
            List<IPowered> newPoweredList = new List<IPowered>();
            powerConsumers = new List<IPowered>();
            foreach (Element powered in sourceList)
            {
                if (powered is Cylinder)
                {
                    continue;
                }
                if (powered is PowerGenerateInertia || powered is DieselEngine)
                {
                    newPoweredList.Add(powered as IPowered);
                }
                if (powered is Propeller || powered is Generator)
                {
                    powerConsumers.Add(powered as IPowered);
                }
            }
            return newPoweredList;
        }

        /// <summary>
        /// get the speedmcr of reference mass
        /// </summary>
        /// <returns></returns>
        public static double GetConstantSpeed()
        {
            double constantSpeed = 0;
            // Returns the reference mass's MCR speed in rpm, or 0 when the current model has none.
            var refMass = TvcDataModel.Current.GetReferenceMass();
            if (refMass != null)
            {
                constantSpeed = refMass.SpeedMCR.ConvertTo(RotationalSpeed.rpm);
            }
            return constantSpeed;
        }

        public static double GetConsumePower(List<IPowered> powerConsumers, double speed)
        {
            double totalPower = 0;
            // Custom curves are read with the RpmRatio correction. A standard propeller uses the
            // cube law on actual power, and any other consumer adds nothing. For example 1000 kW
            // at SpeedMCR 100, RpmRatio 1 and speed 50 adds 125.
            foreach (IPowered consumer in powerConsumers)
            {
                if (IsCustomLoadOnConsumer(consumer))
                {
                    totalPower += GetPowerRpmCustomLoad(consumer, speed);
                }
                else if (consumer is Propeller && !consumer.IsCustomLoad)
                {
                    totalPower += consumer.ActualPower.ConvertTo(RateOfEnergy.kW) *
                                         Math.Pow(speed * consumer.RpmRatio / consumer.SpeedMCR.ConvertTo(RotationalSpeed.rpm), 3);
                }
            }
            return totalPower;
        }

        /// <summary>
        /// called by solver to set the value for any property
        /// </summary>
        /// <param name="componentType"></param>
        /// <param name="propertyName"></param>
        /// <param name="element"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool SetValue(Type componentType, string propertyName, object element, object value)
        {
            // A null element sets nothing and gives false.
            if (element == null)
            {
                return false;
            }
            bool returnValue = false;
            PropertyInfo info = componentType.GetProperty(propertyName);
            if (info != null)
            {
                // A public property declared on or inherited by componentType is set directly on
                // the element.
                info.SetValue(element, value, null);
                returnValue = true;
            }
            else
            {
                // Otherwise, when ReflectionHelper finds the property deeper in the type, the
                // value is set on the object held by the first public property whose type declares
                // that name. For example element.P.X is set when componentType lacks X but its
                // property P has it.
                info = ReflectionHelper.GetProperty(componentType, propertyName);
                if (info != null)
                {
                    foreach (PropertyInfo pInfo in componentType.GetProperties())
                    {
                        PropertyInfo pro = pInfo.PropertyType.GetProperty(propertyName);
                        if (pro == null)
                        {
                            continue;
                        }
                        object childObj = pInfo.GetValue(element, null);
                        info.SetValue(childObj, value, null);
                        returnValue = true;
                        break;
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// get attribute TvcDisplayFormatAttribute of a property of a type
        /// </summary>
        /// <param name="type"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public static TvcDisplayFormatAttribute GetDisplayFormatAttribute(Type type, string propertyName)
        {
            // Returns the display format attribute that ReflectionHelper finds for the property,
            // if any.
            return ReflectionHelper.GetDisplayFormatAttribute<TvcDisplayFormatAttribute>(type, propertyName);
        }

        /// <summary>
        /// get the display text for a property of a type
        /// </summary>
        /// <param name="componentType"></param>
        /// <param name="propertyName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetDisplayText(Type componentType, string propertyName, object value)
        {
            string displayText = string.Empty;
            // A null value gives an empty string. Otherwise the property's own format attribute is
            // used, or the default formatting with an empty format when the attribute is missing.
            if (value != null)
            {
                TvcDisplayFormatAttribute att = ReflectionHelper.GetDisplayFormatAttribute<TvcDisplayFormatAttribute>(componentType, propertyName);
                displayText = att != null ? att.GetDisplayString(value) : TvcDisplayFormatAttribute.GetDisplayString(value, string.Empty);
            }
            return displayText;
        }

        public static string GetTooltip(Type componentType, Object obj)
        {
            StringBuilder tooltipBuilder = new StringBuilder();
            Dictionary<string, StringBuilder> categoryBuilderDic = new Dictionary<string, StringBuilder>();

            // Lists the public instance properties that are not hidden by Browsable(false) and
            // that carry a ToolTip attribute with ShowToolTip set, grouped under their category
            // names.
            PropertyInfo[] pInfos = componentType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (PropertyInfo info in pInfos)
            {
                BrowsableAttribute browsable = ReflectionHelper.GetAttribute<BrowsableAttribute>(info);
                if (browsable != null && !browsable.Browsable)
                {
                    continue; //hide invisible properties
                }
                ToolTipAttribute toolTipAttr = ReflectionHelper.GetAttribute<ToolTipAttribute>(info);

                if (null == toolTipAttr || false == toolTipAttr.ShowToolTip)
                {
                    continue;// ignore no tooltip properties
                }

                object val = info.GetValue(obj, null);
                string valString = GetDisplayText(componentType, info.Name, val);

                var categoryString = ReflectionHelper.GetAttribute<CategoryAttribute>(info);
                // Carriage returns are stripped from category names so they don't show up in the
                // tooltip text; properties without a category fall under an empty heading.
                string categoryName = categoryString == null ? string.Empty : categoryString.Category.Replace("\r", string.Empty);
                if (!categoryBuilderDic.ContainsKey(categoryName))
                {
                    categoryBuilderDic.Add(categoryName, new StringBuilder());
                }
                // Names are padded to 33 characters so the " : value" parts line up in a column.
                categoryBuilderDic[categoryName].AppendLine(info.Name.PadRight(33) + " : " + valString);
            }

            // Each category prints its heading, then its lines. Because AppendLine adds a newline
            // after text that already ends with one, a blank line follows each group. Categories
            // come in dictionary enumeration order.
            foreach (string key in categoryBuilderDic.Keys)
            {
                tooltipBuilder.AppendLine(key);
                tooltipBuilder.AppendLine(categoryBuilderDic[key].ToString());
            }
            return tooltipBuilder.ToString();
        }

        public static void GetCategoryProperty(Type componentType, Dictionary<string, StringBuilder> categoryPropertyDic)
        {
            // Collects the names of visible, editable properties in the two general data
            // categories and appends them to the caller's dictionary, each name followed by a
            // comma, for example "A,B,".
            PropertyInfo[] pInfos = componentType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (PropertyInfo info in pInfos)
            {
                BrowsableAttribute browsable = ReflectionHelper.GetAttribute<BrowsableAttribute>(info);
                if (browsable != null && !browsable.Browsable)
                {
                    continue; //hide invisible properties
                }

                var readOnlyAttribute = ReflectionHelper.GetAttribute<ReadOnlyAttribute>(info);
                if (readOnlyAttribute != null && readOnlyAttribute.IsReadOnly)
                {
                    continue;
                }

                var categoryString =
                    ReflectionHelper.GetAttribute<CategoryAttribute>(info);
                string categoryName = categoryString == null
                    ? string.Empty
                    : categoryString.Category;

                // The category names carry leading carriage returns, so they must match exactly;
                // Trim removes the carriage returns to give the dictionary key.
                if (categoryName == "\r\r\rGeneral mass data" || categoryName == "\r\r\rGeneral shaft data")
                {
                    string name = categoryName.Trim();
                    if (!categoryPropertyDic.ContainsKey(name))
                    {
                        categoryPropertyDic.Add(name, new StringBuilder());
                    }
                    categoryPropertyDic[name].Append(info.Name + ",");
                }
            }
        }

        public static bool IsHidden(Type componentType, string propertyName)
        {
            // A property counts as hidden when it is marked Browsable(false) or ReadOnly(true),
            // the same two tests GetCategoryProperty uses to skip properties.
            PropertyInfo info = componentType.GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public);
            BrowsableAttribute browsable = ReflectionHelper.GetAttribute<BrowsableAttribute>(info);
            if (browsable != null && !browsable.Browsable)
            {
                return true; //hide invisible properties
            }

            var readOnlyAttribute = ReflectionHelper.GetAttribute<ReadOnlyAttribute>(info);
            if (readOnlyAttribute != null && readOnlyAttribute.IsReadOnly)
            {
                return true;
            }
            return false;
        }

        #endregion
        #endregion
    }
}
