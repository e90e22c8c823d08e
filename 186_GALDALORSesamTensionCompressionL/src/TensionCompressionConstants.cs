namespace GALDALOR.Sesam.TensionCompression.Library
{
    /// <summary>
    /// TensionCompressionConstants
    /// </summary>
    public static class TensionCompressionConstants
    {
        /// <summary>
        /// Gets the name of the sestra.
        /// </summary>        
        public const string Sestra = "Sestra";
        public const string TensionCompression = "TensionCompression.exe";
        /// <summary>
        /// These prefix constants match the literals that the splitter and the merger write, so
        /// changing one and not the other breaks file matching.
        /// </summary>
        public const string TensionCompressionPrefix = "TC_";
        public const string MergePrefix = "MRG_";
        /// <summary>
        /// Gets the name of the TensionCompressionAnalysisFolder.
        /// </summary>       
        public const string TensionCompressionAnalysisFolder = "TCAnalysis";
        /// <summary>
        /// Gets the name of the SestraControlDataDefaultName.
        /// </summary>        
        public const string SestraControlDataDefaultName = "sestra.inp";

        /// <summary>
        /// Gets the name of the TensionCompressionControlDataDefaultName.
        /// </summary>
        public const string TensionCompressionControlDataDefaultName = "tc.inp";

        /// <summary>
        /// Gets the name of the TensionCompressionDriverLogFile.
        /// </summary>
        public const string TensionCompressionDriverLogFile = "TensionCompressionDriver.log";

        /// <summary>
        /// Gets the name of the TensionCompressionDriverLogFileBak.
        /// </summary>
        public const string TensionCompressionDriverLogFileBak = "TensionCompressionDriver.log.BAK";
        /// <summary>
        /// Constant for the MFR_Parameter.DAT file
        /// </summary>
        public const string MfrParameterDat = "MFR_Parameter.DAT";
        /// <summary>
        /// Gets the log file name.
        /// </summary>
        public const string LogFileName = "TCLogFile.txt";
        /// <summary>
        /// Gets the name of the sestra for007 file.
        /// </summary>
        public const string SestraFor007File = "FOR007";
        /// <summary>
        /// The name of the Sestra 64-bit listing file
        /// </summary>
        public const string SestraLisFile = "SESTRA.LIS";
        public const string SestraMntFile = "SESTRA.MNT";
        public const string SiftoolMlgFile = "SIFTOOL.MLG";
        public const string TensionCompressionLisFile = "TensionCompression.lis";
        /// <summary>
        /// This folder name is combined with Bin under the Sestra install folder to find the
        /// TensionCompression executable.
        /// </summary>
        public const string TcDriver = "TC";
        /// <summary>
        /// Sestra Control Data Tag for Tension Load Cases
        /// </summary>
        public const string TcLoadCases = "TCLOADCASES";
        /// <summary>
        /// Sestra Control Data Tag for FEM Filename
        /// </summary>
        public const string FemFileName = "FEMFILENAME";
        /// <summary>
        /// Sestra Control Data Tag for Folder Path
        /// </summary>
        public const string FolderPath = "FOLDERPATH";
        /// <summary>
        /// Sestra Control Data Tag for SIN-file name
        /// </summary>
        public const string ResultFileName = "RESULTFILENAME";
        /// <summary>
        /// Sestra Control Data Tag for input file name
        /// </summary>
        public const string InputFile = "INPUTFILE";

        public const string Bin = "bin";
        public const string X64 = "64";

        /// <summary>
        /// FEM file suffix
        /// </summary>
        public const string FemFileSuffix = ".FEM";
        /// <summary>
        /// SIN file suffix
        /// </summary>
        public const string SinFileSuffix = ".SIN";

        /// <summary>
        /// BAK file suffix
        /// </summary>
        public const string BakFileSuffix = ".BAK";

        /// <summary>
        /// Result file numbering prefix
        /// </summary>
        public const string ResultfileNumberPrefix = "R";
        /// <summary>
        /// Load file numbering prefix
        /// </summary>
        public const string LoadFileNumberPrefix = "L";
        /// <summary>
        /// Model file numbering prefix
        /// </summary>
        public const string ModelFileNumberPrefix = "T";
        /// <summary>
        /// Model file Id
        /// </summary>
        public const string ModelFileId = "0";        

        /// <summary>
        /// The four keys accepted on the command line are also the keys InterpretControlData
        /// handles, apart from INPUTFILE, which is handled separately.
        /// </summary>
        public static bool IsKeyWord(string key)
        {
            bool foundKeyWord = false;
            switch (key.ToUpperInvariant())
            {
                case TensionCompressionConstants.TcLoadCases:
                case TensionCompressionConstants.FemFileName:
                case TensionCompressionConstants.ResultFileName:
                case TensionCompressionConstants.FolderPath:
                    foundKeyWord = true;
                    break;
                default:
                    break;
            }
            return foundKeyWord;
        }
    }
}
