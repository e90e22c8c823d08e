// Stand-in for the WAMIT reader of the Sesam IO library (MELVENIX.Sesam.Commons.IO.Hydro.WamitFiles): the converter of
// WAMIT panel files (.GDF/.FDF) to FEM files. The reader is not available here, so every conversion reports that it
// failed and writes nothing.
namespace MELVENIX.Sesam.Commons.IO.Hydro.WamitFiles
{
    /// <summary>
    /// The date card (DATE) written at the top of a converted FEM file.
    /// </summary>
    public record DateData(string Date, string Time, string Program, string Version, string Computer, string OperatingSystem, string User, string Domain);

    public class WamitToFemConverterInput
    {
        public string WamitSourceFilePath { get; set; }

        public string OutputFilePath { get; set; }

        public int SuperelementTypeNumber { get; set; }

        public bool ForceCreate { get; set; }

        public DateData DateData { get; set; }
    }

    public static class WamitToFemConverter
    {
        public enum ConversionOutcome
        {
            Success,
            Failure
        }

        public static (ConversionOutcome, string) ConvertWamitFileToFem(WamitToFemConverterInput input)
        {
            return (ConversionOutcome.Failure, "The WAMIT file reader is not available: " + input.WamitSourceFilePath + " was not converted.");
        }
    }
}
