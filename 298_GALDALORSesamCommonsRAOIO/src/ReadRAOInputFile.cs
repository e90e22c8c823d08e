/*
 * Reads a delimited text file of RAO data into the static DataStorage, which must already hold the
 * file location, delimiter and logger before ReadAndParseInputFile is called. Each line is either
 * a named card that sets a scalar, a flag, a point or one axis vector, or a 14-field data row that
 * becomes an RAOValue. Any other line is skipped. After the whole file is read,
 * CheckCoordinateSystem completes and logs the motion-reference and super-element axis sets. A
 * fatal flag from that check stops the import before any RAO values are stored. Otherwise
 * rotational amplitudes are converted from degrees unless a card says they are radians, and the
 * values are stored sorted by heading and then by falling frequency.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GALDALOR.Commons.Geometry;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.RAO.Analysis;
using RAOValue = GALDALOR.Sesam.Commons.RAO.Analysis.RAOValue;

namespace GALDALOR.Sesam.Commons.RAO.IO
{
    /// <summary>
    /// Reads a 'standard' Wadam rao file
    /// </summary>
    public class ReadRAOInputFile : Common
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the data storage.
        /// An initialized data storage class with all properties required set.
        /// </summary>
        /// <value>
        /// The data storage.
        /// </value>
        public static DataStorage DataStorage { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Reads the input file.
        /// </summary>
        public static void ReadAndParseInputFile()
        {
            // The path is the prefix and the file name joined by a backslash.
            string filename = DataStorage.InputFilePrefix + "\\" + DataStorage.InputFileName;
            // A missing file is not thrown as an exception: it is logged, the shared fatal flag is
            // raised and the method returns with no data stored.
            if (!File.Exists(filename))
            {
                string text = "The file " + filename + " does not exist";
                DataStorage.Logger.WriteLine(text);
                DataStorage.FatalErrorOccurred = true;
                return;
            }

            // The reader is closed explicitly on both normal exit paths further down.
            var reader = new StreamReader(filename);
            char delimiter = DataStorage.Delimiter;

            // These defaults hold unless a matching card later in the file overrides them, so card
            // order in the file does not matter for them.
            DataStorage.Gravity = 9.81; //the gravitational constant
            // Assume that the doppler number is zero, so that water wave
            // frequency  = the wave encounter frequency
            DataStorage.FroudeNumber = 0.0;
            // Default values if CALC_FLUCT_GRAVITY_RAD or CALC_FLUCT_GRAVITY_SIN are
            // not set.
            DataStorage.ResponseAmplitudeOperatorsAreInRadians = false;
            // With neither fluctuating-gravity card present, the feature stays off and the mode
            // string still reads RAD.
            DataStorage.CalculateFluctuatingGravity = false;
            DataStorage.CalculateFluctuatingGravityRadOrSin = "RAD";

            // These two holders collect the axis vectors from the unit-coordinate cards, and their
            // IsDefined flags record which axes were given. CheckCoordinateSystem later relies on
            // those flags.
            var motionReferencePointUnitCoordinatesInGlobalCoordinates = new LocalCoordinatesInGlobalCoordinates();
            var superElementUnitCoordinatesInGlobalCoordinates = new LocalCoordinatesInGlobalCoordinates();
            // Data rows are gathered here in file order and sorted only after the whole file has
            // been read.
            var raoValues = new List<RAOValue>();

            while (!reader.EndOfStream)
            {
                var line = reader.ReadLine();
                if (line == null)
                {
                    // ReadLine returns null only at end of stream, so this guard just skips that
                    // case before the split.
                    continue;
                }

                // Every field, including the card code, comes from one split on the configured
                // delimiter. A card code with surrounding blanks still matches because of the
                // trims on the next line.
                var inputs = line.Split(delimiter);
                var cardCode = inputs[0].TrimEnd().TrimStart();

                // Each card is recognised by a case-insensitive match against the Description
                // attribute of its enum value, read through GetDescription. A matched card ends
                // the iteration with continue, so it is never treated as a data row.
                if (string.Compare(cardCode,
                        RAOInputCardTypes.GravitationalConstant.GetDescription(),
                        StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    // The invariant culture means values must be written with a decimal point,
                    // whatever the machine's regional settings are.
                    DataStorage.Gravity = Convert.ToDouble(inputs[1], CultureInfo.InvariantCulture);
                    continue;
                }

                if (string.Compare(cardCode,
                        RAOInputCardTypes.FroudeNumber.GetDescription(),
                        StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    DataStorage.FroudeNumber = Convert.ToDouble(inputs[1], CultureInfo.InvariantCulture);
                    continue;
                }

                if (string.Compare(cardCode,
                        RAOInputCardTypes.CharacteristicLengthOfHydroModel.GetDescription(),
                        StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    DataStorage.CharacteristicLengthOfHydroModel = Convert.ToDouble(inputs[1], CultureInfo.InvariantCulture);
                    continue;
                }

                if (string.Compare(cardCode,
                        RAOInputCardTypes.SuperElementNo.GetDescription(),
                        StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    // Convert.ToInt32 on a string accepts only integer text, so a value such as
                    // "3.0" throws a FormatException here.
                    DataStorage.SuperElementNo = Convert.ToInt32(inputs[1], CultureInfo.InvariantCulture);
                    continue;
                }

                if (string.Compare(cardCode,
                        RAOInputCardTypes.LoadCaseOffset.GetDescription(),
                        StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    DataStorage.OffsetInLoadCaseNumber = Convert.ToInt32(inputs[1], CultureInfo.InvariantCulture);
                    continue;
                }

                if (string.Compare(cardCode,
                        RAOInputCardTypes.CalculateFluctuatingGravityRad.GetDescription(),
                        StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    // The RAD and SIN cards set the same two fields, so if both appear, the one
                    // later in the file decides the mode.
                    DataStorage.CalculateFluctuatingGravity = true;
                    DataStorage.CalculateFluctuatingGravityRadOrSin = "RAD";
                    continue;
                }

                if (string.Compare(cardCode,
                        RAOInputCardTypes.CalculateFluctuatingGravitySin.GetDescription(),
                        StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    DataStorage.CalculateFluctuatingGravity = true;
                    DataStorage.CalculateFluctuatingGravityRadOrSin = "SIN";
                    continue;
                }

                if (string.Compare(cardCode,
                        RAOInputCardTypes.WaterDepth.GetDescription(),
                        StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    // Parsed as a floating-point number, so a depth written as "50.5" is kept as
                    // given.
                    DataStorage.WaterDepth = Convert.ToDouble(inputs[1], CultureInfo.InvariantCulture);
                    continue;
                }

                if (string.Compare(cardCode,
                        RAOInputCardTypes.ResponseAmplitudeOperatorsAreInRadians.GetDescription(),
                        StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    // The card's presence alone sets the flag. Any values written after the code
                    // are ignored.
                    DataStorage.ResponseAmplitudeOperatorsAreInRadians = true;
                    continue;
                }

                if (string.Compare(cardCode,
                        RAOInputCardTypes.MotionReferencePointInGlobalCoordinates.GetDescription(),
                        StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    // The card needs three values after the code. With fewer fields the index
                    // access throws.
                    var tmp = new double[3];
                    tmp[0] = Convert.ToDouble(inputs[1], CultureInfo.InvariantCulture);
                    tmp[1] = Convert.ToDouble(inputs[2], CultureInfo.InvariantCulture);
                    tmp[2] = Convert.ToDouble(inputs[3], CultureInfo.InvariantCulture);
                    DataStorage.MotionReferencePointInGlobalCoordinates = new Vector3D(tmp[0], tmp[1], tmp[2]);
                    continue;
                }

                if (string.Compare(cardCode,
                        RAOInputCardTypes.SuperElementOriginInGlobalCoordinates.GetDescription(),
                        StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    var tmp = new double[3];
                    tmp[0] = Convert.ToDouble(inputs[1], CultureInfo.InvariantCulture);
                    tmp[1] = Convert.ToDouble(inputs[2], CultureInfo.InvariantCulture);
                    tmp[2] = Convert.ToDouble(inputs[3], CultureInfo.InvariantCulture);
                    DataStorage.SuperElementOriginInGlobalCoordinates = new Vector3D(tmp[0], tmp[1], tmp[2]);
                    continue;
                }

                if (string.Compare(cardCode,
                        RAOInputCardTypes.MrpUnitXCoord.GetDescription(),
                        StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    // The three components of one axis are read from fields 1 to 3. Setting the
                    // matching IsDefined flag tells CheckCoordinateSystem that this axis was given
                    // and need not be derived.
                    var tmp = new double[3];
                    for (var i = 0; i < 3; i++)
                    {
                        tmp[i] = Convert.ToDouble(inputs[i + 1], CultureInfo.InvariantCulture);
                    }

                    motionReferencePointUnitCoordinatesInGlobalCoordinates.X = new Vector3D(tmp[0], tmp[1], tmp[2]);
                    motionReferencePointUnitCoordinatesInGlobalCoordinates.XIsDefined = true;
                    continue;
                }

                if (string.Compare(cardCode,
                        RAOInputCardTypes.MrpUnitYCoord.GetDescription(),
                        StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    var tmp = new double[3];
                    for (var i = 0; i < 3; i++)
                    {
                        tmp[i] = Convert.ToDouble(inputs[i + 1], CultureInfo.InvariantCulture);
                    }

                    motionReferencePointUnitCoordinatesInGlobalCoordinates.Y = new Vector3D(tmp[0], tmp[1], tmp[2]);
                    motionReferencePointUnitCoordinatesInGlobalCoordinates.YIsDefined = true;
                    continue;
                }

                if (string.Compare(cardCode,
                        RAOInputCardTypes.MrpUnitZCoord.GetDescription(),
                        StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    var tmp = new double[3];
                    for (var i = 0; i < 3; i++)
                    {
                        tmp[i] = Convert.ToDouble(inputs[i + 1], CultureInfo.InvariantCulture);
                    }

                    motionReferencePointUnitCoordinatesInGlobalCoordinates.Z = new Vector3D(tmp[0], tmp[1], tmp[2]);
                    motionReferencePointUnitCoordinatesInGlobalCoordinates.ZIsDefined = true;
                    continue;
                }

                if (string.Compare(cardCode,
                        RAOInputCardTypes.SupElUnitXCoord.GetDescription(),
                        StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    var tmp = new double[3];
                    for (var i = 0; i < 3; i++)
                    {
                        tmp[i] = Convert.ToDouble(inputs[i + 1], CultureInfo.InvariantCulture);
                    }

                    superElementUnitCoordinatesInGlobalCoordinates.X = new Vector3D(tmp[0], tmp[1], tmp[2]);
                    superElementUnitCoordinatesInGlobalCoordinates.XIsDefined = true;
                    continue;
                }

                if (string.Compare(cardCode,
                        RAOInputCardTypes.SupElUnitYCoord.GetDescription(),
                        StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    var tmp = new double[3];
                    for (var i = 0; i < 3; i++)
                    {
                        tmp[i] = Convert.ToDouble(inputs[i + 1], CultureInfo.InvariantCulture);
                    }

                    superElementUnitCoordinatesInGlobalCoordinates.Y = new Vector3D(tmp[0], tmp[1], tmp[2]);
                    superElementUnitCoordinatesInGlobalCoordinates.YIsDefined = true;
                    continue;
                }

                if (string.Compare(cardCode,
                        RAOInputCardTypes.SupElUnitZCoord.GetDescription(),
                        StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    var tmp = new double[3];
                    for (var i = 0; i < 3; i++)
                    {
                        tmp[i] = Convert.ToDouble(inputs[i + 1], CultureInfo.InvariantCulture);
                    }

                    superElementUnitCoordinatesInGlobalCoordinates.Z = new Vector3D(tmp[0], tmp[1], tmp[2]);
                    superElementUnitCoordinatesInGlobalCoordinates.ZIsDefined = true;
                    continue;
                }

                // A data row has exactly 14 fields: heading, frequency and six amplitude/phase
                // pairs. Any unmatched line of another length, such as a header, a blank line or
                // an unknown card, is skipped silently.
                if (inputs.Length != 14)
                {
                    continue;
                }

                var heading = Convert.ToDouble(inputs[0], CultureInfo.InvariantCulture);
                // The heading is read in degrees and also kept in radians, for example 90 becomes
                // about 1.5708.
                var headingRad = heading * Math.PI / 180.0;
                var weFrequency = Convert.ToDouble(inputs[1], CultureInfo.InvariantCulture);
                var amplitude = new double[6];
                var phase = new double[6];
                var phaseRad = new double[6];

                int j;
                for (j = 0; j < 6; j++)
                {
                    // Pair j occupies fields 2j+2 and 2j+3, so degree of freedom 0 uses fields 2
                    // and 3, and degree of freedom 5 uses fields 12 and 13.
                    amplitude[j] = Convert.ToDouble(inputs[2 * j + 2], CultureInfo.InvariantCulture);
                    phase[j] = Convert.ToDouble(inputs[2 * j + 3], CultureInfo.InvariantCulture);
                    phaseRad[j] = phase[j] * Math.PI / 180.0;
                }

                // The shifted frequency is set to the wave frequency unchanged, whatever
                // FroudeNumber was read above. Both acceleration arrays start as six zeros.
                var rao = new RAOValue
                {
                    Heading = heading,
                    HeadingRad = headingRad,
                    WaveFrequency = weFrequency,
                    DopplerShiftedWaveFrequency = weFrequency,
                    Amplitude = amplitude,
                    Phase = phase,
                    PhaseRad = phaseRad,
                    RealAcceleration = new double[6],
                    ImaginaryAcceleration = new double[6]
                };
                raoValues.Add(rao);
            }

            // Both coordinate sets are checked before the fatal flag is tested, so the log shows
            // results for both even if the first one fails.
            CheckCoordinateSystem(motionReferencePointUnitCoordinatesInGlobalCoordinates, "Motion reference");
            CheckCoordinateSystem(superElementUnitCoordinatesInGlobalCoordinates, "Super element");

            // On a fatal error from the file or the axis checks, the collected rows are dropped
            // and DataStorage.RaoValues is left as it was.
            if (DataStorage.FatalErrorOccurred)
            {
                reader.Close();
                return;
            }

            var normXMotion = motionReferencePointUnitCoordinatesInGlobalCoordinates.X;
            normXMotion.Normalize();

            var normYMotion = motionReferencePointUnitCoordinatesInGlobalCoordinates.Y;
            normYMotion.Normalize();

            var normZMotion = motionReferencePointUnitCoordinatesInGlobalCoordinates.Z;
            normZMotion.Normalize();

            // The stored object is the one that CheckCoordinateSystem filled with default axes or
            // completed with a derived third axis.
            DataStorage.MotionReferencePointUnitCoordinatesInGlobalCoordinates = motionReferencePointUnitCoordinatesInGlobalCoordinates;

            var normXSe = superElementUnitCoordinatesInGlobalCoordinates.X;
            normXSe.Normalize();

            var normYSe = superElementUnitCoordinatesInGlobalCoordinates.Y;
            normYSe.Normalize();

            var normZSe = superElementUnitCoordinatesInGlobalCoordinates.Z;
            normZSe.Normalize();

            DataStorage.SuperElementUnitCoordinatesInGlobalCoordinates = superElementUnitCoordinatesInGlobalCoordinates;

            // Rotation are input as degrees, must convert to rad

            if (!DataStorage.ResponseAmplitudeOperatorsAreInRadians)
            {
                // Only the amplitudes at indices 3 to 5, the rotational ones, are scaled, for
                // example 2 degrees per unit becomes about 0.0349. Phases need no change because
                // their radian form was already kept in PhaseRad.
                foreach (var r in raoValues)
                {
                    for (var i = 3; i < 6; i++)
                    {
                        r.Amplitude[i] *= (Math.PI / 180.0);
                    }
                }
            }

            // The order is heading ascending, then frequency descending within a heading. For
            // example, rows (90, 0.2), (0, 0.2) and (0, 0.5) become (0, 0.5), (0, 0.2), (90, 0.2).
            DataStorage.RaoValues = raoValues.OrderBy(x => x.Heading).ThenByDescending(x => x.WaveFrequency).ToList();
            reader.Close();
        }

        /// <summary>
        /// Writes coordinate system information and warnings to the filehandler.
        /// </summary>
        /// <param name="coordinates">Representing coordinates.</param>
        /// <param name="name">Identification.</param>
        public static void CheckCoordinateSystem(
            LocalCoordinatesInGlobalCoordinates coordinates,
            string name)
        {
            // With no axis given at all, the global unit axes are used as the default.
            if (!coordinates.XIsDefined && !coordinates.YIsDefined && !coordinates.ZIsDefined)
            {
                coordinates.X = new Vector3D(1.0, 0.0, 0.0);
                coordinates.Y = new Vector3D(0.0, 1.0, 0.0);
                coordinates.Z = new Vector3D(0.0, 0.0, 1.0);
            }
            else
            {
                if (!coordinates.XIsDefined || !coordinates.YIsDefined || !coordinates.ZIsDefined)
                {
                    // A missing third axis is derived by a cyclic cross product, so the result is
                    // right-handed: X=(1,0,0) and Y=(0,1,0) give Z=(0,0,1). The derived axis does
                    // not get its IsDefined flag set.
                    if (coordinates.XIsDefined && coordinates.YIsDefined)
                    {
                        coordinates.Z = Vector3D.CrossProduct(coordinates.X, coordinates.Y);
                    }
                    else if (coordinates.XIsDefined && coordinates.ZIsDefined)
                    {
                        coordinates.Y = Vector3D.CrossProduct(coordinates.Z, coordinates.X);
                    }
                    else if (coordinates.YIsDefined && coordinates.ZIsDefined)
                    {
                        coordinates.X = Vector3D.CrossProduct(coordinates.Y, coordinates.Z);
                    }
                    else
                    {
                        // Exactly one given axis cannot fix the other two, so the error and a
                        // blank line are logged, the fatal flag is raised and the method returns
                        // without logging any norms.
                        var message = name + ": Only one coordinate is input. Must be 0 (default is employed), 2 (the third is calculated) or 3.";
                        DataStorage.Logger.WriteLine(message);
                        message = string.Empty;
                        DataStorage.Logger.WriteLine(message);
                        DataStorage.FatalErrorOccurred = true;
                        return;
                    }
                }
            }

            // For orthonormal axes each of these logged norms, and each pairwise cross-product
            // norm below, is 1. Other values show axes that are not unit length or not
            // perpendicular.
            string text = string.Format(
                CultureInfo.InvariantCulture,
                "{0} x in global coordinates: Norm = {1}",
                name,
                coordinates.X.Length);
            DataStorage.Logger.WriteLine(text);

            text = string.Format(
                CultureInfo.InvariantCulture,
                "{0} y in global coordinates: Norm = {1}",
                name,
                coordinates.Y.Length);
            DataStorage.Logger.WriteLine(text);

            text = string.Format(
                CultureInfo.InvariantCulture,
                "{0} z in global coordinates: Norm = {1}",
                name,
                coordinates.Z.Length);
            DataStorage.Logger.WriteLine(text);

            text = string.Format(
                CultureInfo.InvariantCulture,
                "{0} x X y in global coordinates: Norm = {1}",
                name,
                Vector3D.CrossProduct(coordinates.X, coordinates.Y).Length);
            DataStorage.Logger.WriteLine(text);

            text = string.Format(
                CultureInfo.InvariantCulture,
                "{0} y X z in global coordinates: Norm = {1}",
                name,
                Vector3D.CrossProduct(coordinates.Y, coordinates.Z).Length);
            DataStorage.Logger.WriteLine(text);

            text = string.Format(
                CultureInfo.InvariantCulture,
                "{0} z X x in global coordinates: Norm = {1}",
                name,
                Vector3D.CrossProduct(coordinates.Z, coordinates.X).Length);
            DataStorage.Logger.WriteLine(text);

            // The triple product x·(y×z) is 1 for the default axes. Only a positive value is
            // reported as right-handed, so zero is logged as left-handed too.
            double dot = Vector3D.DotProduct(coordinates.X, Vector3D.CrossProduct(coordinates.Y, coordinates.Z));

            text = string.Format(
                CultureInfo.InvariantCulture,
                dot > 0.0 ? "{0} x dot (y X z) in global coordinates = {1}: Right handed" : "{0} x dot (y X z) in global coordinates = {1}: Left handed",
                    name,
                    dot);
            DataStorage.Logger.WriteLine(text);

            // A blank log line separates the report for one coordinate system from the next.
            text = string.Empty;
            DataStorage.Logger.WriteLine(text);
        }

        #endregion
    }
}
