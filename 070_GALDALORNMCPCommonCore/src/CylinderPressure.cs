/*
 * Parses a text file that describes an engine and a table of cylinder pressures, and returns the
 * values through out parameters. Import reads the file twice. The first pass collects header
 * values from the line after each keyword and stops after the MIP line. The second pass finds the
 * CYLINDERPRESSURE table, whose rows hold a crank angle followed by one pressure per MIP column.
 * MIP and pressure values are multiplied by 100000. When crank angle steps are uneven,
 * InterpolatePressure resamples the table onto an even grid. FormatLine and FormatDecimalSeparator
 * normalise whitespace and decimal separators through Localization.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Globalization;
using System.IO;
using System.Linq;

namespace GALDALOR.NMCP.Common.Core
{
    public static class CylinderPressure
    {
        /// <summary>
        /// Validation failures return false and set errorMessage. Any exception ends parsing, and
        /// the method returns true with the outputs filled only as far as parsing got, so
        /// crankAngle or mpi can still be null.
        /// </summary>
        public static bool Import(FileInfo fi,
            out string manufacturer, out string engineType, out int strokes,
            out int numberOfMpi, out double conRodRatio,
            out double[] crankAngle, out double[] mpi, out List<double[]> cylinderPressures,
            out string errorMessage, out bool isNormalFiring)
        {
            manufacturer = "";
            engineType = "";
            strokes = 0;
            numberOfMpi = 0;
            conRodRatio = 0;
            crankAngle = null;
            mpi = null;
            cylinderPressures = new List<double[]>();
            errorMessage = "";
            isNormalFiring = true;
            List<double> tmpCrankAngle = new List<double>(); //before interpolate
            List<List<double>> tmpCylinderPressures = new List<List<double>>(); //before interpolate

            try
            {
                var separators = " ".ToCharArray(); //separator chars

                #region data format
                //MANUFACTURER
                //"...."
                //TYPE
                //"..."
                //STROKES
                //"..."
                //CONNECTINGRODRATIO
                //"..."
                //MIP
                //"..."
                //CYLINDERPRESSURE
                //"..."
                #endregion

                /* read in parameters */
                string line;
                var complete = false; //set to true if all the parameters have been read (use a shortcut)
                var fileLineCt = 0;
                var reader = fi.OpenText();
                // The complete flag is tested only after the next line is read, so header keywords
                // placed after the MIP block are never seen in this pass.
                while ((line = reader.ReadLine()) != null && !complete)
                {
                    fileLineCt += 1;
                    // All spaces are removed before keyword matching, so "CONNECTING ROD RATIO"
                    // matches CONNECTINGRODRATIO.
                    line = line.Replace(" ", "");
                    line = new Localization().FormatDecimalSeparator(line);

                    if (line.StartsWith("//"))
                    {
                        continue; //skip comment lines
                    }

                    #region manufacturer
                    // Matches the keyword exactly as spelled here; a line that does not contain
                    // either spelling leaves manufacturer empty.
                    if (line.ToUpper().IndexOf("MANUFACTURER", StringComparison.Ordinal) >= 0 || line.ToUpper().IndexOf("MANUFACTUER", StringComparison.Ordinal) >= 0)
                    {
                        line = reader.ReadLine();
                        if (line != null) manufacturer = line.Trim();
                    }
                    #endregion

                    #region engine type
                    // Each keyword block tests the current line, which after an earlier match
                    // holds the value line just read. The value of one keyword is therefore what
                    // the following blocks test.
                    if (line != null && line.ToUpper().IndexOf("TYPE", StringComparison.Ordinal) >= 0)
                    {
                        line = reader.ReadLine();
                        if (line != null) engineType = line.Trim();
                    }
                    #endregion

                    #region stroke number
                    if (line != null && line.ToUpper().IndexOf("STROKES", StringComparison.Ordinal) >= 0)
                    {
                        line = reader.ReadLine();
                        // Convert.ToInt32 of null gives 0, so a missing value line fails the
                        // 2-or-4 check. A non-numeric value throws and ends the import.
                        strokes = Convert.ToInt32(line);
                        if (strokes != 2 && strokes != 4)
                        {
                            errorMessage = "Line " + fileLineCt.ToString(CultureInfo.InvariantCulture) + "Strokes must be equal either to 2 or 4";
                            return false;
                        }
                    }
                    #endregion

                    #region connecting rod ratio
                    if (line != null && line.ToUpper().IndexOf("CONNECTINGRODRATIO", StringComparison.Ordinal) >= 0)
                    {
                        line = reader.ReadLine();
                        // The value line was not normalised at the top of the loop, so its decimal
                        // separator is converted here. Values from 0 to 1 inclusive are accepted.
                        line = new Localization().FormatDecimalSeparator(line);
                        conRodRatio = Convert.ToDouble(line);
                        if (conRodRatio < 0 || conRodRatio > 1)
                        {
                            errorMessage = "Line " + fileLineCt.ToString(CultureInfo.InvariantCulture) + ": Connecting rod ratio must be in the range of 0.0 to 1.0";
                            return false;
                        }
                    }
                    #endregion

                    #region MIP
                    // The COSINECOMPONENTS exclusion keeps a heading that contains both words from
                    // being taken as the MIP list.
                    if (line != null && line.ToUpper().IndexOf("MIP", StringComparison.Ordinal) >= 0 && line.ToUpper().IndexOf("COSINECOMPONENTS", StringComparison.Ordinal) < 0)
                    {
                        /*reade in how many cylinders*/
                        line = reader.ReadLine();
                        line = FormatLine(line);
                        string[] strArr = line.Split(separators); //read mip in a string array
                        // The number of values on the MIP line sets the number of cylinder columns
                        // expected in the pressure table. For example, "12.5 13.0" gives
                        // numberOfMpi 2 and mpi {1250000, 1300000}.
                        numberOfMpi = strArr.Length; //initialize 

                        if (numberOfMpi > 0) //initialize mip and read in
                        {
                            mpi = new double[strArr.Length];

                            for (int i = 0; i <= mpi.Length - 1; i++)
                            {
                                mpi[i] = Convert.ToDouble(strArr[i]);
                                mpi[i] = mpi[i] * 100000;
                            }
                        }
                        else
                        {
                            errorMessage = "Line " + fileLineCt.ToString(CultureInfo.InvariantCulture) + ": There is no mean indicated pressure defined.";
                            return false;
                        }

                        complete = true; //all finished
                    }
                    #endregion

                    #region Normal Firing
                    // Firing counts as abnormal only when the MISFIRING line itself contains TRUE,
                    // for example "MISFIRING=TRUE". It must come before the MIP line to be read.
                    if (line != null && line.ToUpper().IndexOf("MISFIRING", StringComparison.Ordinal) >= 0)
                    {
                        /*read in if firing is normal*/
                        isNormalFiring = !line.ToUpper().Contains("TRUE");
                    }
                    #endregion
                }

                /* Read cylinder pressures */
                reader.Close();
                // The file is reopened and the line count reset, so errors from the table report
                // lines counted from the top of the file.
                reader = fi.OpenText();
                fileLineCt = 0;
                for (var i = 0; i < numberOfMpi; i++)
                {
                    tmpCylinderPressures.Add(new List<double>()); //initialize the list
                }

                while ((line = reader.ReadLine()) != null)
                {
                    fileLineCt += 1;
                    line = line.Replace(" ", "");

                    if (line.StartsWith("//"))
                        continue;

                    // Rows are consumed until an empty line or the end of the file. Each row must
                    // have numberOfMpi + 1 fields. With two columns, "0 10.1 9.8" gives angle 0
                    // and pressures 1010000 and 980000.
                    if (line.ToUpper().IndexOf("CYLINDERPRESSURE", StringComparison.Ordinal) >= 0 && line.ToUpper().IndexOf("COSINECOMPONENTS", StringComparison.Ordinal) < 0)
                    {
                        //remove "CYLINDERPRESSURES"
                        var nextLine = reader.ReadLine();
                        if (nextLine != null) line = nextLine.Trim();
                        fileLineCt += 1;

                        int rowCt = 0;
                        while (!string.IsNullOrEmpty(line))
                        {
                            line = line.Trim();
                            line = FormatLine(line);
                            string[] strArr = line.Split(separators); //a string array to read all pressures in one line

                            if (strArr.Length != numberOfMpi + 1)
                            {
                                errorMessage = "Line " + fileLineCt.ToString(CultureInfo.InvariantCulture) + ": Number of cylinder pressure and mean indicated pressure doesn't match.";
                                return false;
                            }

                            tmpCrankAngle.Add(Convert.ToDouble(strArr[0]));
                            for (var j = 0; j < numberOfMpi; j++)
                            {
                                tmpCylinderPressures[j].Add(Convert.ToDouble(strArr[j + 1]) * 100000);
                            }
                            rowCt += 1;

                            // Peek detects the end of the file, and the empty line that follows
                            // stops the row loop.
                            if (reader.Peek() >= 0) //test if it is last line of the file
                            {
                                nextLine = reader.ReadLine();
                                if (nextLine != null) line = nextLine.Trim();
                                fileLineCt += 1;
                            }
                            else
                            {
                                line = "";
                            }
                        }

                        // The largest angle may be at most 360 for two strokes and 720 for four.
                        // When strokes is 0 because no STROKES line was found, this check is
                        // skipped.
                        if ((strokes == 2 && tmpCrankAngle.Max() > 360) || (strokes == 4 && tmpCrankAngle.Max() > 720))
                        {
                            errorMessage = "Line " + fileLineCt.ToString(CultureInfo.InvariantCulture) +
                                           "Crank angle is not inline with stroke number";
                            return false;
                        }
                    }
                }

                /* calculate crank angle interval */
                var crankAngleDelta = new List<double>();
                // Differences between consecutive angles. With fewer than two rows the list is
                // empty, Min throws, and the outer catch ends the import.
                for (var i = 0; i < tmpCrankAngle.Count - 1; i++)
                {
                    crankAngleDelta.Add(tmpCrankAngle[i + 1] - tmpCrankAngle[i]);
                }

                var crankAngleDeltaMin = crankAngleDelta.Min();  //Calculate the minimum and maximum crank angle interval
                var crankAngleDeltaMax = crankAngleDelta.Max();
                crankAngleDelta.Clear();
                // Interpolation is needed when the smallest and largest steps differ by more than
                // 1e-6. Angles 0,1,2,4 give steps 1,1,2, so the table is resampled at step 1.
                var isNeedInterpolate = Math.Abs(crankAngleDeltaMax - crankAngleDeltaMin) > 0.000001; //I use this approcah because i can't use == for double data type to take REAL for equal value OR NOT
                cylinderPressures = InterpolatePressure(numberOfMpi, tmpCrankAngle, out var crankAngleVector, tmpCylinderPressures, crankAngleDeltaMin, isNeedInterpolate);
                crankAngle = crankAngleVector.ToArray();

                // Checked on the angles as read from the file, so any table not starting at 0 is
                // caught.
                if (tmpCrankAngle[0] != 0)
                {
                    errorMessage = "Line " + fileLineCt.ToString(CultureInfo.InvariantCulture) + ": The starting crank angle must be 0 deg.";
                    return false;
                }

                reader.Close();
            }
            catch
            {
            }
            return true;
        }


        /*this function is used to interpolate the cylinder pressure based on a even increment crank angle value*/
        private static List<double[]> InterpolatePressure(int numOfMip, List<double> crankAngle, out List<double> newCrankAngle, List<List<double>> cylinderPressures, double delta, bool needInterpolate)
        {
            // Without interpolation, each column is copied to an array and the original angle list
            // is returned. Otherwise the grid runs 0, delta, 2·delta and so on, and each grid
            // point is linearly interpolated between the table angles around it. Angles 0,1,3 with
            // pressures 10,20,40 and delta 1 give grid 0,1,2,3 and pressures 10,20,30,40.
            List<double[]> newPressures = new List<double[]>();

            if (!needInterpolate)
            {
                for (int i = 0; i < numOfMip; i++)
                {
                    var pressure = cylinderPressures[i].ToArray();
                    newPressures.Add(pressure);
                }
                newCrankAngle = crankAngle;
                return newPressures;
            }

            var pressureCount = Convert.ToInt32(crankAngle.Max() / delta);
            var tmpCrankAngle = new List<double>(pressureCount);

            // Convert.ToInt32 rounds max/delta to the nearest whole number, with halves going to
            // the even number. The grid can therefore end slightly beyond the last angle, and such
            // points take the last pressure.
            for (var p = 0; p <= Convert.ToInt32(crankAngle.Max() / delta); p++)
            {
                tmpCrankAngle.Add(p * delta);
            }

            for (var i = 0; i < numOfMip; i++)
            {
                newPressures.Add(new double[tmpCrankAngle.Count]);
            }

            var j = 0;
            while (j < tmpCrankAngle.Count)
            {
                // Index of the first table angle greater than the grid point. At or beyond the
                // last angle this is -1.
                var next = crankAngle.FindIndex(x => x > tmpCrankAngle[j]);

                if (next > 0) //if not last index
                {
                    var previousCrankAngle = crankAngle[next - 1];
                    var nextCrankAngle = crankAngle[next];

                    for (var mip = 0; mip < numOfMip; mip++)
                    {
                        var preP = cylinderPressures[mip][next - 1];
                        var m = (cylinderPressures[mip][next] - preP) / (nextCrankAngle - previousCrankAngle);
                        var currentP = preP + m * (tmpCrankAngle[j] - previousCrankAngle);
                        newPressures[mip][j] = currentP;
                    }

                }
                else
                {
                    // Also reached when next is 0, that is when the grid point lies below the
                    // first table angle. In both cases the last pressure of each column is used.
                    for (var mip = 0; mip < numOfMip; mip++)
                    {
                        var numRow = cylinderPressures[mip].Count;
                        newPressures[mip][j] = cylinderPressures[mip][numRow - 1];
                    }
                }

                j++;
            }
            newCrankAngle = tmpCrankAngle;
            return newPressures;
        }

        /// <summary>
        /// Turns tabs into spaces and then repeatedly replaces double spaces. Half the original
        /// length plus one rounds is enough to collapse any run, so "1\t\t2.5" becomes "1 2.5". The
        /// decimal separator is converted last.
        /// </summary>
        public static string FormatLine(this string line)
        {
            //this function is used to transform "\t" and repeated " " to a single " "

            var tabCount = line.Length / 2 + 1;
            line = line.Trim();
            line = line.Replace("\t", " "); //make sure that all "\t" are changed to " "
            for (int i = 0; i < tabCount; i++)
            {

                line = line.Replace("  ", " ");  //change the invalid format
            }
            line = new Localization().FormatDecimalSeparator(line);

            return line;
        }

        /// <summary>
        /// Turns '.' or ',' into the decimal separator of the current culture.
        /// </summary>
        public static string FormatDecimalSeparator(this string line)
        {
            return new Localization().FormatDecimalSeparator(line);
        }
    }
}
