/*
 * Reads a hydrodynamic results file into one WadamG1SifAllResults container. ReadAllResults parses
 * the file once and rethrows any parse error. It then extracts four record lists from the same
 * parsed file: motion and force responses per wave direction and frequency, and added-mass and
 * damping matrices per frequency. Each list passes through PopulateOrWarn, which fills the
 * matching container list or, when nothing was extracted, adds a warning instead. A missing
 * section therefore does not stop the read. Every extraction uses body condition index 0.
 */
using MELVENIX.Sesam.Telemetry.Logger.Interfaces;
using GALDALOR.Sesam.Commons.IO.Hydro;

namespace GALDALOR.HydroD.Analysis.Wadam;

/// <summary>
/// Provides functionality to parse magnitudes, responses, and masses from Wadam result files
/// using the unified <see cref="HydrodynamicResultsFile"/> native parser.
/// </summary>
public class WadamG1SifReader : IWadamG1SifReader
{
    private readonly ITelemetryLogger? telemetryLogger;

    public WadamG1SifReader(ITelemetryLogger? telemetryLogger = null)
    {
        this.telemetryLogger = telemetryLogger;
    }

    /// <inheritdoc />
    public WadamG1SifAllResults ReadAllResults(string filePath, IProgress<double>? progress = null)
    {
        var resultsContainer = new WadamG1SifAllResults();

        var hydroFile = LoadHydrodynamicResultsFile(filePath, progress);

        PopulateOrWarn(resultsContainer, r => r.MotionResponseRecords,
            ExtractResponseRecords(hydroFile, isMotion: true),
            "File does not contain motion response frequency records.");

        PopulateOrWarn(resultsContainer, r => r.ForceResponseRecords,
            ExtractResponseRecords(hydroFile, isMotion: false),
            "File does not contain force response frequency records.");

        PopulateOrWarn(resultsContainer, r => r.AddedMassMatrixRecords,
            ExtractAddedMassMatrixRecords(hydroFile),
            "File does not contain frequency-independent added mass records.");

        PopulateOrWarn(resultsContainer, r => r.PotentialDampingMatrixRecords,
            ExtractDampingMatrixRecords(hydroFile),
            "File does not contain potential damping records.");

        return resultsContainer;
    }

    /// <summary>
    /// The selector chooses which container list receives the records, so one rule serves both
    /// response and matrix records. An empty extraction adds only the warning text and leaves the
    /// list untouched.
    /// </summary>
    private static void PopulateOrWarn<T>(
        WadamG1SifAllResults resultsContainer,
        Func<WadamG1SifAllResults, List<T>> targetSelector,
        List<T> records,
        string warningMessage)
    {
        if (records.Count > 0)
        {
            targetSelector(resultsContainer).AddRange(records);
        }
        else
        {
            resultsContainer.Warnings.Add(warningMessage);
        }
    }

    private HydrodynamicResultsFile LoadHydrodynamicResultsFile(string filePath, IProgress<double>? progress = null)
    {
        var hydroFile = new HydrodynamicResultsFile();
        // The reader is disposed when this method returns, after parsing has finished.
        using var reader = new StreamReader(filePath);

        hydroFile.ParseOutputFile(reader, progress);

        // A parse error stored on the file object is rethrown here, so a file that failed to parse
        // yields no container at all.
        if (hydroFile.ParsingException is not null)
        {
            throw hydroFile.ParsingException;
        }

        return hydroFile;
    }

    /// <summary>
    /// Surge maps to FX, heave to FZ, pitch to MY and roll to MX. Sway and yaw raise
    /// NotSupportedException, and any other value raises InvalidOperationException.
    /// </summary>
    private static HydrodynamicResultsFile.Component MapToHydroComponent(DegreeOfFreedom dof) => dof switch
    {
        DegreeOfFreedom.Surge => HydrodynamicResultsFile.Component.FX,
        DegreeOfFreedom.Heave => HydrodynamicResultsFile.Component.FZ,
        DegreeOfFreedom.Pitch => HydrodynamicResultsFile.Component.MY,
        DegreeOfFreedom.Roll => HydrodynamicResultsFile.Component.MX,
        DegreeOfFreedom.Sway or DegreeOfFreedom.Yaw => throw new NotSupportedException(
            $"The {dof} degree of freedom is not supported on the current configuration."),
        _ => throw new InvalidOperationException($"Unknown degree of freedom.")
    };

    private static List<ResponseFrequencyRecord> ExtractResponseRecords(HydrodynamicResultsFile hydroFile, bool isMotion)
    {
        var records = new List<ResponseFrequencyRecord>();
        // The direction and frequency counts come from the first dimension of the wave-angle and
        // pulsation arrays. If either count is zero the list stays empty, and ReadAllResults
        // records a warning.
        int nBetas = hydroFile.WaveAngle.GetDimension(0)!.V.Count();
        int nFreqs = hydroFile.PulsationW.GetDimension(0)!.V.Count();

        int bodyConditionIndex = 0; // Representing Restrained | free

        for (int dirIdx = 0; dirIdx < nBetas; dirIdx++)
        {
            // All four components are fetched once per direction and then sliced per frequency, so
            // records are ordered direction first. With 3 directions and 20 frequencies, the 21st
            // record holds direction index 1, frequency index 0.
            var componentResponses = FetchAllComponentResponses(hydroFile, bodyConditionIndex, dirIdx, isMotion);

            for (int freqIdx = 0; freqIdx < nFreqs; freqIdx++)
            {
                records.Add(BuildResponseRecord(componentResponses, freqIdx, hydroFile.WaveAngle.GetValue(dirIdx)));
            }
        }

        return records;
    }

    private static FrequencyResponse[][] FetchAllComponentResponses(
        HydrodynamicResultsFile hydroFile, int bodyConditionIndex, int directionIndex, bool isMotion)
    {
        var components = isMotion
            ? new[] { DegreeOfFreedom.Surge, DegreeOfFreedom.Heave, DegreeOfFreedom.Pitch, DegreeOfFreedom.Roll }
            : new[] { DegreeOfFreedom.Surge, DegreeOfFreedom.Heave, DegreeOfFreedom.Pitch, DegreeOfFreedom.Roll };

        // Rows are in the order surge, heave, pitch, roll, and BuildResponseRecord reads the
        // amplitudes in that order.
        var results = new FrequencyResponse[4][];

        for (int i = 0; i < 4; i++)
        {
            results[i] = isMotion
                ? hydroFile.GetBodyMotion(MapToHydroComponent(components[i]), bodyConditionIndex, directionIndex)
                : hydroFile.GetWaveForce(MapToHydroComponent(components[i]), bodyConditionIndex, directionIndex);
        }

        return results;
    }

    private static ResponseFrequencyRecord BuildResponseRecord(FrequencyResponse[][] componentResponses, int freqIndex, double directionRads)
    {
        // The frequency is taken from the surge row at this index, and the four amplitudes keep
        // the row order of the fetched components.
        return new ResponseFrequencyRecord(
            AngularFrequency: componentResponses[0][freqIndex].Pulsation,
            DirectionRadians: directionRads,
            Amplitudes:
            [
                componentResponses[0][freqIndex].CoefficientAmplitude,
                componentResponses[1][freqIndex].CoefficientAmplitude,
                componentResponses[2][freqIndex].CoefficientAmplitude,
                componentResponses[3][freqIndex].CoefficientAmplitude
            ]);
    }

    private static List<MatrixFrequencyRecord> ExtractAddedMassMatrixRecords(HydrodynamicResultsFile hydroFile) =>
        ExtractMatrixRecords(hydroFile, hydroFile.GetAddedMass());

    private static List<MatrixFrequencyRecord> ExtractDampingMatrixRecords(HydrodynamicResultsFile hydroFile) =>
        ExtractMatrixRecords(hydroFile, hydroFile.GetDamping());

    /// <summary>
    /// Produces one record per frequency, pairing the pulsation value with the matrix at [0,
    /// frequency index] of the given array.
    /// </summary>
    private static List<MatrixFrequencyRecord> ExtractMatrixRecords(HydrodynamicResultsFile hydroFile, HydrodynamicMatrix[,] matrix)
    {
        var records = new List<MatrixFrequencyRecord>();
        int nFreqs = hydroFile.PulsationW.GetDimension(0)!.V.Count();
        int bodyConditionIndex = 0; // 0 = fixed/restrained

        for (int freqIndex = 0; freqIndex < nFreqs; freqIndex++)
        {
            // 6x6 per-body matrix at this frequency
            var hydroMatrix = HydrodynamicMatrix.From(matrix[bodyConditionIndex, freqIndex]);

            records.Add(new MatrixFrequencyRecord(
                AngularFrequency: hydroFile.PulsationW.GetValue(freqIndex),
                Matrix: hydroMatrix));
        }

        return records;
    }
}
