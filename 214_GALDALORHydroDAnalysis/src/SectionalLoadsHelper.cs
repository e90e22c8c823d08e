/*
 * Parses a sectional-loads CSV file into a list of WasimSectionalLoadsResults, with one entry per
 * run of consecutive lines that share a time value. GetSectionalLoadsResults filters the lines and
 * sends each one to ParseLineWithTimeStep when its time is non-zero, or to
 * ParseLineWithoutTimeStep otherwise. Both parsers write only into TransverseSection[0], at the
 * plane given by field 1 of the line. Separately, GetOrderedPlanes flattens cross-section planes,
 * sorts them by a key chosen by plane type and renumbers their PostrespName values in place.
 * IsSamePlane and IsSameIntegrationSide compare planes by position, angles, side and origin.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MELVENIX.Sesam.Telemetry.Logger;
using GALDALOR.HydroD.Analysis.StabilityRuleModels.Param;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.IO;
using QuantityTypes;
using QuantityTypes.Csv;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// Class for parsing Hydrod's external loads cross sections result files.
    /// </summary>
    public static class SectionalLoadsHelper
    {
        /// <summary>
        /// Parses the _sectionalLoads.csv 'manually' since there is no way of parsing the csv values in one step.
        /// Example of Time Dependent csv line. Please note that the first column (appearing as empty strings) is 
        /// actually not empty. In reality, it contains the Responses.csv file line number which is ignored in this 
        /// function.
        ///,1002,211,9,3.000E+00,+0.000E+00,+0.000E+00,+0.000E+00,+0.000E+00,+0.000E+00,+0.000E+00,+0.000E+00,+0.000E+00,+0.000E+00,+0.000E+00,+0.000E+00,+0.000E+00,
        /// Example of Frequency Dependent csv line. Please note that the first column (appearing as empty strings) is 
        /// actually not empty. In reality, it contains the Responses.csv file line number which is ignored in this 
        /// function.
        ///,1002,211,9,+0.000E+00,+0.000E+00,+0.000E+00,+0.000E+00,+0.000E+00,+0.000E+00,+0.000E+00,+0.000E+00,+0.000E+00,+0.000E+00,+0.000E+00,+0.000E+00,+0.000E+00,+0.000E+00,
        /// </summary>
        /// <param name="path">Path to the _sectionalLoads.csv</param>
        /// <param name="numberOfSections">Number of sections as provided in user input.</param>
        /// <returns>Parsed results as specified in _sectionalLoads.csv file.</returns>
        public static List<WasimSectionalLoadsResults> GetSectionalLoadsResults(int numberOfSections, string path)
        {
            // Field 4 holds the time and plane data begins at field 6; lines shorter than the
            // minimum are skipped before either parser indexes into them.
            const int TimeStepIndex = 4;
            const int DataIndex = 6;
            const int MinFieldCount = DataIndex + 12; // There are 12 independent results per plane
            string[] columnSeparators = { "," };

            var sectionalLoadsResults = new List<WasimSectionalLoadsResults>();
            // A using declaration, so the file is closed when the method returns or a parse
            // throws. A missing path throws from the StreamReader constructor.
            using var textReader = new StreamReader(path);

            string line;
            while ((line = textReader.ReadLine()) != null)
            {
                // StringSplitOptions.None keeps empty fields, so field positions stay fixed even
                // when the first column or a value is empty.
                var splitLine = line.Split(columnSeparators, StringSplitOptions.None);

                // Only lines with "9" in field 3 are parsed. The length test runs first, so
                // shorter lines are skipped rather than indexed; both example lines in the summary
                // pass.
                if (splitLine.Length <= 3 || splitLine[3] != "9")
                {
                    continue;
                }
                if (splitLine.Length < MinFieldCount)
                {
                    continue; // Not sectional with specified number of sections
                }

                // Two comparison strings come from field 10: each is a fixed text when field 10
                // contains its matching substring, and "-" otherwise. Field 10 exists because at
                // least 18 fields are present.
                var reformatTimePeriod = splitLine[10].Contains("8:000E+00") ? "6:000E+00" : "-";
                var reformatZero = splitLine[10].Contains("+0.000E+00") ? "+0.000E+00" : "-";
                var timeStep = splitLine[TimeStepIndex];
                // A time field equal to "-" or to either comparison string gives 0.0. Anything
                // else goes through double.Parse in the current culture and throws on malformed
                // text. For the summary examples, "3.000E+00" gives 3.0 and "+0.000E+00" gives
                // 0.0.
                double time = timeStep == "-" || timeStep == reformatTimePeriod || timeStep == reformatZero
                                  ? 0.0
                                  : double.Parse(timeStep);

                // WRITE NEW RESULTS STRUCTURE FOR THIS TIME STEP IF NEW TIME STEP IS FOUND
                if (sectionalLoadsResults.Count == 0 || !time.Equals(sectionalLoadsResults[^1].TimeStep))
                {
                    // The time comparison is exact and checks only the newest entry, so times 3,
                    // 3, 0, 3 yield three entries (3, 0, 3), and a value of 3.0000001 would start
                    // its own entry. The plane index read later from field 1 is not checked
                    // against numberOfSections.
                    sectionalLoadsResults.Add(new WasimSectionalLoadsResults(numberOfSections, time, 0.0));
                }
                // A time of 0, including the "-" and comparison-string cases, sends the line to
                // the frequency parser; any other time goes to the time-dependent parser.
                var resultsPerTimeStep = sectionalLoadsResults[^1];

                // ADD PARSED RESULTS TO CORRESPONDING RESULTS STRUCTURE
                if (time != 0)
                {
                    // Time Dependent results are parsed differently
                    ParseLineWithTimeStep(splitLine, resultsPerTimeStep);
                }
                else
                {
                    ParseLineWithoutTimeStep(splitLine, resultsPerTimeStep);
                }
            }

            return sectionalLoadsResults;
        }
        
          /// <summary>
          /// Stores the first six values as damping QX to MZ and the next six as displacement QX to
          /// MZ of one plane in TransverseSection[0]. The plane index is field 1 minus one, so a
          /// field value of 3 selects index 2. Each field has '*' replaced by 'E' before
          /// double.Parse, so "1.5*03" is read as 1.5E03.
          /// </summary>
          private static void ParseLineWithTimeStep(string[] splitLine, WasimSectionalLoadsResults resultsPerTimeStep)
        {
            const int SectionNumberIndex = 1;
            const int DataIndex = 6;
            const int timePeriod = 8;

            var planeNumberString = splitLine[SectionNumberIndex]; // Mandatory by IFI-files
            var planeNumber = int.Parse(planeNumberString) - 1; // Minus 1 since C# is counting from zero
            
            // Data starts at field 6 and runs to field 17, within the fields MinFieldCount checks.
            const int IndicesShift = DataIndex - 1 - timePeriod;

            // TIME DEPENDENT (this will be a single value)
            var dampingQX = double.Parse(splitLine[IndicesShift + timePeriod + 1].Replace("*", "E"));
            // IndicesShift is 6 - 1 - 8 = -3, so each index reduces to 5 + k: damping QX reads
            // field 6, damping QY field 7, and displacement MZ field 17.
            var dampingQY = double.Parse(splitLine[IndicesShift + timePeriod + 2].Replace("*", "E"));
            var dampingQZ = double.Parse(splitLine[IndicesShift + timePeriod + 3].Replace("*", "E"));
            var dampingMX = double.Parse(splitLine[IndicesShift + timePeriod + 4].Replace("*", "E"));
            var dampingMY = double.Parse(splitLine[IndicesShift + timePeriod + 5].Replace("*", "E"));
            var dampingMZ = double.Parse(splitLine[IndicesShift + timePeriod + 6].Replace("*", "E"));

            var displacementQX = double.Parse(splitLine[IndicesShift + timePeriod + 7].Replace("*", "E"));
            var displacementQY = double.Parse(splitLine[IndicesShift + timePeriod + 8].Replace("*", "E"));
            var displacementQZ = double.Parse(splitLine[IndicesShift + timePeriod + 9].Replace("*", "E"));
            var displacementMX = double.Parse(splitLine[IndicesShift + timePeriod + 10].Replace("*", "E"));
            var displacementMY = double.Parse(splitLine[IndicesShift + timePeriod + 11].Replace("*", "E"));
            var displacementMZ = double.Parse(splitLine[IndicesShift + timePeriod + 12].Replace("*", "E"));

            // In order to push this through all nested levels of the Results data structure we need to revert to
            // old fashion assignment of values. Setting only 'TransverseShearPortUnit' would not get transferred upwards in the results structure.
            resultsPerTimeStep.TransverseSection[0].TransverseShearPortUnit[planeNumber].DampingQX.Value =
                dampingQX;
            resultsPerTimeStep.TransverseSection[0].TransverseShearPortUnit[planeNumber].DampingQY.Value =
                dampingQY;
            resultsPerTimeStep.TransverseSection[0].TransverseShearPortUnit[planeNumber].DampingQZ.Value =
                dampingQZ;
            resultsPerTimeStep.TransverseSection[0].TransverseShearPortUnit[planeNumber].DampingMX.Value =
                dampingMX;
            resultsPerTimeStep.TransverseSection[0].TransverseShearPortUnit[planeNumber].DampingMY.Value =
                dampingMY;
            resultsPerTimeStep.TransverseSection[0].TransverseShearPortUnit[planeNumber].DampingMZ.Value =
                dampingMZ;

            resultsPerTimeStep.TransverseSection[0].TransverseShearPortUnit[planeNumber]
                              .DisplacementQX.Value = displacementQX;
            resultsPerTimeStep.TransverseSection[0].TransverseShearPortUnit[planeNumber]
                              .DisplacementQY.Value = displacementQY;
            resultsPerTimeStep.TransverseSection[0].TransverseShearPortUnit[planeNumber]
                              .DisplacementQZ.Value = displacementQZ;
            resultsPerTimeStep.TransverseSection[0].TransverseShearPortUnit[planeNumber]
                              .DisplacementMX.Value = displacementMX;
            resultsPerTimeStep.TransverseSection[0].TransverseShearPortUnit[planeNumber]
                              .DisplacementMY.Value = displacementMY;
            resultsPerTimeStep.TransverseSection[0].TransverseShearPortUnit[planeNumber]
                              .DisplacementMZ.Value = displacementMZ;
        }
        
        /// <summary>
        /// For each of Conf.NUMBER_OF_FREQUENCIES frequencies, reads a block of twelve values (six
        /// real QX to MZ, then six imaginary) and spreads them over DampingOmega[f]. Real values go
        /// into AddsinValue and imaginary values into AddcosValue of each Des[j]. A line needs at
        /// least 6 + (NUMBER_OF_FREQUENCIES - 1) × NUMBER_OF_PORTS6 + 12 fields; with more than one
        /// frequency that exceeds the caller's minimum, and shorter lines throw on indexing.
        /// </summary>
        private static void ParseLineWithoutTimeStep(string[] splitLine, WasimSectionalLoadsResults resultsPerTimeStep)
        {
            const int SectionNumberIndex = 1;
            const int DataIndex = 6;

            // Magnitudes at or below this become 0.0: 3e-25 is stored as zero, while 2e-19 is
            // kept.
            const double NonDenormalThreshold = 1E-20; // Threshold to detect denormal values 
            var planeNumberString = splitLine[SectionNumberIndex]; // Mandatory by IFI-files
            var planeNumber = int.Parse(planeNumberString) - 1; // Minus 1 since C# is counting from zero

            // FREQUENCY DEPENDENT
            double[] realQX = new double[Conf.NUMBER_OF_FREQUENCIES];
            double[] realQY = new double[Conf.NUMBER_OF_FREQUENCIES];
            double[] realQZ = new double[Conf.NUMBER_OF_FREQUENCIES];
            double[] realMX = new double[Conf.NUMBER_OF_FREQUENCIES];
            double[] realMY = new double[Conf.NUMBER_OF_FREQUENCIES];
            double[] realMZ = new double[Conf.NUMBER_OF_FREQUENCIES];

            double[] imagQX = new double[Conf.NUMBER_OF_FREQUENCIES];
            double[] imagQY = new double[Conf.NUMBER_OF_FREQUENCIES];
            double[] imagQZ = new double[Conf.NUMBER_OF_FREQUENCIES];
            double[] imagMX = new double[Conf.NUMBER_OF_FREQUENCIES];
            double[] imagMY = new double[Conf.NUMBER_OF_FREQUENCIES];
            double[] imagMZ = new double[Conf.NUMBER_OF_FREQUENCIES];

            // The block offset for the current frequency. Field 5 + freqShift + k gives fields 6
            // to 17 for the first frequency and 6 + P to 17 + P for the second, where P is
            // Conf.NUMBER_OF_PORTS6.
            var freqShift = 0;

            for (var f = 0; f < Conf.NUMBER_OF_FREQUENCIES; f++)
            {
                realQX[f] = Double.Parse(splitLine[DataIndex - 1 + freqShift + 1].Replace("*", "E"));
                realQY[f] = Double.Parse(splitLine[DataIndex - 1 + freqShift + 2].Replace("*", "E"));
                realQZ[f] = Double.Parse(splitLine[DataIndex - 1 + freqShift + 3].Replace("*", "E"));
                realMX[f] = Double.Parse(splitLine[DataIndex - 1 + freqShift + 4].Replace("*", "E"));
                realMY[f] = Double.Parse(splitLine[DataIndex - 1 + freqShift + 5].Replace("*", "E"));
                realMZ[f] = Double.Parse(splitLine[DataIndex - 1 + freqShift + 6].Replace("*", "E"));

                imagQX[f] = Double.Parse(splitLine[DataIndex - 1 + freqShift + 7].Replace("*", "E"));
                imagQY[f] = Double.Parse(splitLine[DataIndex - 1 + freqShift + 8].Replace("*", "E"));
                imagQZ[f] = Double.Parse(splitLine[DataIndex - 1 + freqShift + 9].Replace("*", "E"));
                imagMX[f] = Double.Parse(splitLine[DataIndex - 1 + freqShift + 10].Replace("*", "E"));
                imagMY[f] = Double.Parse(splitLine[DataIndex - 1 + freqShift + 11].Replace("*", "E"));
                imagMZ[f] = Double.Parse(splitLine[DataIndex - 1 + freqShift + 12].Replace("*", "E"));

                // Regroups the current frequency's values into triplets, so the force loop indexes
                // them by direction and the moment loop by direction minus NUMBER_OF_DIRECTIONS.
                // Each triplet has three entries, so every index the loops produce must be 0 to 2.
                var realQ = new[] { realQX[f], realQY[f], realQZ[f] };
                var imagQ = new[] { imagQX[f], imagQY[f], imagQZ[f] };
                var realM = new[] { realMX[f], realMY[f], realMZ[f] };
                var imagM = new[] { imagMX[f], imagMY[f], imagMZ[f] };

                // Off-diagonal cells flip the sign once when i is 1 or 2 and once more when j is
                // 2. So i = 1, j = 0 gives -1; i = 1, j = 2 gives +1; and i = 0, j = 2 gives -1.
                // Diagonal cells keep the raw value.
                for (int i = 0; i < Conf.NUMBER_OF_DIRECTIONS; i++)
                {
                    var changeSignY = i == 1 ? -1 : 1;
                    var changeSignX = i == 2 ? -1 : 1;
                    for (int j = 0; j < Conf.NUMBER_OF_DIRECTIONS; j++)
                    {
                        var changeSignZ = j == 2 ? -1 : 1;
                        // Denormals are set to zero (there were no such results detected but this is safety procedure)
                        if (i != j)
                        {
                            // Each row of the force block is filled from its own QX, QY or QZ
                            // real and imaginary values.
                            resultsPerTimeStep.TransverseSection[0]
                                              .TransverseShearPortUnit[planeNumber].DampingOmega[f]
                                              .Des[j].AddsinValue[i].Value = Math.Abs(realQ[i]) > NonDenormalThreshold
                                                                                 ? changeSignZ * changeSignY * changeSignX * realQ[i]
                                                                                 : 0.0;

                            resultsPerTimeStep.TransverseSection[0]
                                              .TransverseShearPortUnit[planeNumber].DampingOmega[f]
                                              .Des[j].AddcosValue[i].Value = Math.Abs(imagQ[i]) > NonDenormalThreshold
                                                                                 ? changeSignZ * changeSignY * changeSignX * imagQ[i]
                                                                                 : 0.0;
                        }
                        else
                        {
                            resultsPerTimeStep.TransverseSection[0].TransverseShearPortUnit[planeNumber].DampingOmega[f]
                                              .Des[j].AddsinValue[i].Value = Math.Abs(realQ[i]) > NonDenormalThreshold
                                                                                 ? realQ[i]
                                                                                 : 0.0;
                            resultsPerTimeStep.TransverseSection[0].TransverseShearPortUnit[planeNumber].DampingOmega[f]
                                              .Des[j].AddcosValue[i].Value = Math.Abs(imagQ[i]) > NonDenormalThreshold
                                                                                 ? imagQ[i]
                                                                                 : 0.0;
                        }
                    }
                }

                // The moment block uses directions NUMBER_OF_DIRECTIONS up to
                // NUMBER_OF_DIRECTIONS2, with the signs at indices 4 and 5, and each row is filled
                // from its own MX, MY or MZ value.
                for (int i = Conf.NUMBER_OF_DIRECTIONS; i < Conf.NUMBER_OF_DIRECTIONS2; i++)
                {
                    // Same sign rule as the force block, at indices 4 and 5: i = 4 with j = 5
                    // flips twice and gives +1, while i = 5 with any column other than 5 gives -1.
                    var changeSignY = i == 4 ? -1 : 1;
                    var changeSignX = i == 5 ? -1 : 1;
                    for (int j = Conf.NUMBER_OF_DIRECTIONS; j < Conf.NUMBER_OF_DIRECTIONS2; j++)
                    {
                        var changeSignZ = j == 5 ? -1 : 1;
                        if (i != j)
                        {
                            resultsPerTimeStep.TransverseSection[0]
                                              .TransverseShearPortUnit[planeNumber].DampingOmega[f]
                                              .Des[j].AddsinValue[i].Value = Math.Abs(realM[i - Conf.NUMBER_OF_DIRECTIONS]) > NonDenormalThreshold
                                                                                 ? changeSignZ * changeSignY * changeSignX * realM[i - Conf.NUMBER_OF_DIRECTIONS]
                                                                                 : 0.0;

                            resultsPerTimeStep.TransverseSection[0]
                                              .TransverseShearPortUnit[planeNumber].DampingOmega[f]
                                              .Des[j].AddcosValue[i].Value = Math.Abs(imagM[i - Conf.NUMBER_OF_DIRECTIONS]) > NonDenormalThreshold
                                                                                 ? changeSignZ * changeSignY * changeSignX * imagM[i - Conf.NUMBER_OF_DIRECTIONS]
                                                                                 : 0.0;
                        }
                        else
                        {
                            resultsPerTimeStep.TransverseSection[0].TransverseShearPortUnit[planeNumber].DampingOmega[f]
                                              .Des[j].AddsinValue[i].Value = Math.Abs(realM[i - Conf.NUMBER_OF_DIRECTIONS]) > NonDenormalThreshold
                                                                                 ? realM[i - Conf.NUMBER_OF_DIRECTIONS]
                                                                                 : 0.0;

                            resultsPerTimeStep.TransverseSection[0].TransverseShearPortUnit[planeNumber].DampingOmega[f]
                                              .Des[j].AddcosValue[i].Value = Math.Abs(imagM[i - Conf.NUMBER_OF_DIRECTIONS]) > NonDenormalThreshold
                                                                                 ? imagM[i - Conf.NUMBER_OF_DIRECTIONS]
                                                                                 : 0.0;
                        }
                    }
                }

                // The block start advances by Conf.NUMBER_OF_PORTS6 fields per frequency, whatever
                // the count of twelve fields just read.
                freqShift = freqShift + Conf.NUMBER_OF_PORTS6;
            }
        }

        /// <summary>
        /// Order planes based on plane type
        /// </summary>
        /// <param name="sections"></param>
        /// <param name="type"></param>
        /// <returns>Ordered plane</returns>
        public static List<LoadCrossSectionsPlane> GetOrderedPlanes(List<LoadCrossSections> sections, SectionPlaneType type)
        {
            // Cast throws InvalidCastException if a section holds a plane of another type. The
            // list holds the same plane objects as the sections, so the renaming below changes
            // them there too.
            var planes = sections.SelectMany(x => x.Planes.Cast<LoadCrossSectionsPlane>()).ToList();
            planes = OrderCrossSectionsPlanes(planes, type);
            RenamePostrespName(planes, type);
            return planes;
        }

        private static List<LoadCrossSectionsPlane> OrderCrossSectionsPlanes(List<LoadCrossSectionsPlane> planes, SectionPlaneType type)
        {
            // OrderBy is stable, so planes with equal keys keep their flattened order.
            // Longitudinal planes are grouped by side name. Starboard planes then sort by negated
            // origin, so starboard origins 1 and 3 come out as 3 then 1, while other sides sort
            // ascending. An unknown type throws ArgumentOutOfRangeException.
            planes = type switch
                     {
                         SectionPlaneType.VerticalBased => planes.OrderBy(x => x.PositionX).ToList(),
                         SectionPlaneType.LongitudinalBased => planes.OrderBy(x => x.IntegrationSide)
                                                                     .ThenBy(x => x.IntegrationSide == "STARBOARD" ? -x.ORigin : x.ORigin)
                                                                     .ToList(),
                         SectionPlaneType.HorizontalBased => planes.OrderBy(x => x.PositionZ).ToList(),
                         SectionPlaneType.SkewN => planes.OrderBy(x => x.AngleS1S3).ToList(),
                         SectionPlaneType.SkewZ => planes.OrderBy(x => x.AngleN1N3).ToList(),
                         SectionPlaneType.SkewX => planes.OrderBy(x => x.AngleN2N3).ToList(),
                         _ => throw new ArgumentOutOfRangeException(nameof(type), type, null)
                     };
            return planes;
        }

        /// <summary>
        /// Rebuilds each name from its leading non-digit text, trimmed of dashes, plus a dash and a
        /// counter. The counter restarts at 1 whenever the prefix differs from the previous
        /// plane's, so "SEC-5", "SEC-2", "WL3" become "SEC-1", "SEC-2", "WL-1". Numbering resets
        /// for each consecutive run, so a prefix that reappears later starts again at 1.
        /// </summary>
        private static void RenamePostrespName(List<LoadCrossSectionsPlane> planes, SectionPlaneType type)
        {
            var counter = 1;
            string tempPrefix = null;
            foreach (var plane in planes)
            {
                // reset the plane name counter while prefix changed
                var prefix = plane.PostrespName.TakeWhile(c => !char.IsDigit(c))
                                  .Aggregate("", (current, c) => current + c)
                                  .Trim('-');
                if (tempPrefix != prefix)
                {
                    counter = 1;
                }
                plane.PostrespName = prefix + '-' + counter;
                counter++;
                tempPrefix = prefix;
            }
        }
        
        /// <summary>
        /// Vertical planes match on PositionX alone and horizontal planes on PositionZ alone. For
        /// any other type, a difference in any of the three angles, in side compatibility or in
        /// absolute origin returns false, so origins -2 and 2 pass the origin test.
        /// </summary>
        private static bool IsSamePlane(LoadCrossSectionsPlane planeA, LoadCrossSectionsPlane planeB, SectionPlaneType planeType)
        {
            if (planeType == SectionPlaneType.VerticalBased)
            {
                return MathUtils.IsEqualTo(planeA.PositionX, planeB.PositionX);
            }
            if (planeType == SectionPlaneType.HorizontalBased)
            {
                return MathUtils.IsEqualTo(planeA.PositionZ, planeB.PositionZ);
            }
            if (!MathUtils.IsEqualTo(planeA.AngleS1S3, planeB.AngleS1S3)
                || !MathUtils.IsEqualTo(planeA.AngleN1N3, planeB.AngleN1N3)
                || !MathUtils.IsEqualTo(planeA.AngleN2N3, planeB.AngleN2N3)
                || !IsSameIntegrationSide(planeA, planeB)
                || !MathUtils.IsEqualTo(Math.Abs(planeA.ORigin), Math.Abs(planeB.ORigin)))
            {
                // diagonal plane
                return false;
            }

            if (!MathUtils.IsEqualTo(planeA.PositionX, planeB.PositionX)
                || !MathUtils.IsEqualTo(planeA.PositionZ, planeB.PositionZ))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sides match when the strings are equal, or when each is either "STARBOARD" or "PORT". So
        /// "PORT" against "STARBOARD" matches, while "PORT" against any other text does not.
        /// </summary>
        private static bool IsSameIntegrationSide(LoadCrossSectionsPlane planeA, LoadCrossSectionsPlane planeB)
        {
            return planeA.IntegrationSide == planeB.IntegrationSide
                   || ((planeA.IntegrationSide == "STARBOARD" || planeA.IntegrationSide == "PORT")
                       && (planeB.IntegrationSide == "STARBOARD" || planeB.IntegrationSide == "PORT"));
        }
    }
}
